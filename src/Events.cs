/*
 * Holds one event record as received for the event pages and derives display values from it: a
 * list thumbnail, a category name in the current language and a readable date. HomeImage and
 * getImage build a remote image address from Constants.WebSiteURL, Path and an image's N value.
 * When the image list has no entries they fall back to the bundled "menupic.png". NCategory
 * depends on the application's main page being a MainPage, because it reads the current language
 * from there.
 */
using System;
using System.Collections.Generic;

using Xamarin.Forms;

using torderex.edu.lb.pages;
namespace torderex.edu.lb
{
    public class Events
    {


        public string EventId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Longdescription { get; set; }
        public string Eventdate { get; set; }
        public int Categoryid { get; set; }
        public int Language { get; set; }
        public string Path { get; set; }
        public List<Images> images { get; set; }
        public List<Videos> videos { get; set; }
        public string Category { get; set; }
        public string Categoryfr { get; set; }
        public string Categoryar { get; set; }
        public bool Status { get; set; }
        public string Error { get; set; }

        public ImageSource HomeImage
        {
            get
            {
                // Picks the first image whose H is "1", otherwise the first image. For example,
                // with H values "0","1","1" the second image is used; with "0","0" the first is
                // used.
                if (images.Count > 0)
                {
                    var imagename = "";
                    for (var i = 0; i < images.Count; i++)
                    {
                        if (images[i].H == "1")
                        {
                            imagename = images[i].N;
                            // Setting i to Count ends the loop right after the first match, so
                            // later images with H "1" are ignored.
                            i = images.Count;
                        }
                    }
                    if (imagename == "")
                    {
                        imagename = images[0].N;


                    }


                    // The Uri converts implicitly to an ImageSource; the address is plain
                    // concatenation, so Path must carry any separators, e.g. "/ev/" plus "a.jpg".
                    return new Uri(Constants.WebSiteURL + Path + imagename);
                }

                else
                {
                    return new FileImageSource { File = "menupic.png" };
                }
            }
        }

        public Events()
        {
            EventId = "";
            Title = " ";
            Description = " ";
            Longdescription = " ";
            // A newly built event defaults to today's date in "yy-MMM-dd ddd" form, which EDate
            // parses again.
            Eventdate = DateTime.Now.ToString("yy-MMM-dd ddd");
            Categoryid = 0;
            Language = 0;
            Path = " ";
            images = null;
            videos = null;
            Status = true;
            Error = " ";
        }
        public ImageSource getImage(int index)
        {
            // The index is not range-checked, so callers must pass 0 <= index < images.Count.
            if (images.Count > 0)
            {
                return new Uri(Constants.WebSiteURL + Path + images[index].N);
            }
            else
            {
                return new FileImageSource { File = "menupic.png" };
            }
        }

        public string NCategory
        {
            get
            {
                // Language 1 maps to Category, 2 to Categoryfr and 3 to Categoryar; any other
                // value returns an empty string.
                var currentlang = ((MainPage)App.Current.MainPage).CurrentLanguage;
                var cat = "";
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
        public string EDate
        {
            get
            {
                DateTime dDate;
                // If parsing fails, dDate stays DateTime.MinValue and the result is "January 01,
                // 0001". Parsing uses the current culture.
                DateTime.TryParse(Eventdate, out dDate);
                return dDate.ToString("MMMM dd, yyyy");
            }
        }


    }

}
