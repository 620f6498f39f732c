/*
 * Holds one news item as the app shows it and derives display values from it: a home picture built
 * from the site URL, Path and an image file name, a formatted date, and the category name in the
 * current app language. The images list must be set before HomeImage or getImage is read, because
 * both start from its Count.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace torderex.edu.lb
{
    public class News
    {

        public string NewsId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Longdescription { get; set; }
        public string Newsdate { get; set; }
        public int Categoryid { get; set; }
        public int Language { get; set; }
        public String Path { get; set; }

        public List<Images> images { get; set; }
        public List<Videos> videos { get; set; }

        public String Category
        {
            get;
            set;
        }
        public String Categoryfr
        {
            get;
            set;
        }
        public String Categoryar
        {
            get;
            set;
        }

        public bool Status { get; set; }
        public String Error { get; set; }


        /// <summary>
        /// Uses the first image whose H is "1", or the first image if none has it. Example: H
        /// values "0", "1" and "1" pick the second image. With no images, the bundled menupic.png
        /// file is returned instead of a URL.
        /// </summary>
        public ImageSource HomeImage 
        {   
            get 
            {
                if (images.Count > 0)
                {
                    string imagename = "";
                    for (int i = 0; i < images.Count; i++)
                    {
                        if (images[i].H == "1")
                        {
                            imagename = images[i].N;
                            // Setting i to Count ends the loop at the first match.
                            i = images.Count;
                        }
                    }
                    if (imagename =="")
                    {
                        imagename = images[0].N;
                    }
                    
                    return new UriImageSource
                    {
                        Uri = new Uri(Constants.WebSiteURL + Path + imagename)
                    };
                }
                else
                {
                    return new FileImageSource { File = "menupic.png" };
                }
            }
        }

        /// <summary>
        /// Defaults leave images and videos null and date the item today, in the form yy-MMM-dd
        /// ddd.
        /// </summary>
        public News()    
        {   
            NewsId = ""; 
            Title = " "; 
            Description = " "; 
            Longdescription = " ";
            Newsdate = DateTime.Now.ToString("yy-MMM-dd ddd");
            Categoryid = 0; 
            Language = 0; 
            Path = " ";
            images = null;
            videos = null;
            Status = true;
            Error = " ";

        }
        /// <summary>
        /// index must be below images.Count. An empty list returns the placeholder file instead.
        /// </summary>
        public ImageSource getImage(int index)
        {
            if (images.Count > 0)
            {

                return new UriImageSource
                {
                    Uri = new Uri(Constants.WebSiteURL + Path + images[index].N)
                };
            }
            else
            {
                return new FileImageSource { File = "menupic.png" };
            }
        }
        public string NDate
        {
            get
            {
                DateTime dt;
                // If Newsdate does not parse, dt stays DateTime.MinValue and the text reads
                // January 01, 0001.
                DateTime.TryParse(Newsdate, out dt);
                return dt.ToString("MMMM dd, yyyy");
            }
        }

        public string NCategory
        {
            get
            {
                // Requires the application's MainPage to be pages.MainPage, whose CurrentLanguage
                // picks the name: 1 gives Category, 2 Categoryfr, 3 Categoryar, and any other
                // value an empty string.
                int currentlang = ((pages.MainPage)Application.Current.MainPage).CurrentLanguage;
                String cat = "";
                switch (currentlang)
                {
                    case 1:
                        cat = Category;
                        break;
                    case 2:
                        cat = Categoryfr;
                        break;
                    case 3:
                        cat = Categoryar;
                        break;
                }
                return cat;
            }
        }
    }
}
