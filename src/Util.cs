/*
 * Holds the data shapes for the app's content lists. There is a holder for menu items and
 * categories, and a flat local row for class photos. Three parallel item types (activities, clubs,
 * class photos) share one layout and compute display values from their raw fields: a home image
 * URL chosen from the image list, a formatted date, and a category name picked by the language
 * currently set on `MainPage`. Three service classes wrap an array of one item type together with
 * row and page counts and a status/error pair.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using torderex.edu.lb.listview;
using SQLite;

using torderex.edu.lb.pages;
namespace torderex.edu.lb
{
    /// <summary>
    /// Carries menu items and categories with a status flag and an error text. Both collections
    /// start as empty observable collections, so views bound to them see items added later.
    /// </summary>
    public class DynamicMenuData
    {
        public IList<Menuitem> DataItems { get; set; }
        public IList<Category> CategoryItems { get; set; }
        public bool status { get; set; }
        public string error { get; set; }

        public DynamicMenuData()
        {
            DataItems = new ObservableCollection<Menuitem>();
            CategoryItems = new ObservableCollection<Category>();
            
        }
    }
    /// <summary>
    /// A flat counterpart of `Classphotos` with the same text fields plus an `AutoId`. The image
    /// list, the video list and the home image are each held as a single string instead of lists or
    /// a computed image source.
    /// </summary>
    public class ClassphotosLocal
    {
        public int AutoId { get; set; }
        public string ClassphotoId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Longdescription { get; set; }
        public string Classphotodate { get; set; }
        public int Categoryid { get; set; }
        public int Language { get; set; }
        public string Path { get; set; }
        public string imageslist { get; set; }
        public string YoutubeVideolist { get; set; }
        public string Category { get; set; }
        public string Categoryfr { get; set; }
        public string Categoryar { get; set; }
        public string HomeImage { get; set; }

    }
    /// <summary>
    /// One activity item. The image and video lists hold the media file names and links used by
    /// `HomeImage` and `getImage`. `Category`, `Categoryfr` and `Categoryar` carry the category
    /// name per language.
    /// </summary>
    public class Activities
    {
        public string ActivityId {get;set;}
        public string Title { get; set; }
        public string Description { get; set; }
        public string Longdescription { get; set; }
        public string Activitydate { get; set; }
        public int Categoryid { get; set; }
        public int Language { get; set; }
        public string Path { get; set; }
        public List <Images> images { get; set; }
        public List < Videos > videos {get;set;}
        public string Category { get; set; }
        public string Categoryfr { get; set; }
        public string Categoryar { get; set; }
        public bool Status { get; set; }
        public string Error { get; set; }


        /// <summary>
        /// The text fields start as a single space and the date as the current time in "yy-MMM-dd
        /// ddd" form. `Status` starts true. `images` and `videos` start null, so a list must be
        /// assigned before `HomeImage` or `getImage` is read.
        /// </summary>
        public Activities()
        {
            ActivityId = "";
            Title = " ";
            Description = " ";
            Longdescription = " ";
            Activitydate = DateTime.Now.ToString("yy-MMM-dd ddd");
            Categoryid = 0;
            Language = 0;
            Path = " ";
            images = null;
            videos = null;
            Status = true;
            Error = " ";


        }
        /// <summary>
        /// Picks the first image whose `H` flag is "1"; setting `i` to `Count` ends the loop at
        /// that first match. For example, flags "0","1","1" give the second image's name. The URL
        /// is `WebSiteURL` + `Path` + name and is turned into an image source by `Uri`'s
        /// conversion. An empty list gives the bundled `menupic.png` instead.
        /// </summary>
        public Xamarin.Forms.ImageSource HomeImage
        {
            get
            {
                if (images.Count > 0)
                {
                    string s = "";
                    for(int i=0; i< images.Count ; i++)
                    {
                        if(images[i].H == "1")
                        {
                            s = images[i].N;
                            i = images.Count;
                        }
                    }
                    // This fallback also applies when no image is flagged, or when the flagged
                    // image has an empty name.
                    if(s == "")
                    {
                        s = images[0].N;
                    }
                    return new Uri(Constants.WebSiteURL + Path + s);
                }
                else
                {

                    return new Xamarin.Forms.FileImageSource(){ File = "menupic.png" };
                }
            }
        }

        /// <summary>
        /// Builds the URL for the image at `index`. The index is not checked against `Count`, so it
        /// must lie within the list. An empty list returns the placeholder whatever the index is.
        /// </summary>
        public Xamarin.Forms.ImageSource getImage(int index)
        {
            if (images.Count > 0)
            {
                return new Uri(Constants.WebSiteURL + Path + images[index].N);
            }
            else
            {
                return new Xamarin.Forms.FileImageSource() { File = "menupic.png" };
            }
        }

        /// <summary>
        /// When `Activitydate` does not parse, `t` keeps the default `DateTime`, so the getter
        /// returns that default date instead of throwing. The output gives the full month name, the
        /// day and the year, following the current culture.
        /// </summary>
        public string ADate
        {
            get {

                DateTime t = new DateTime();
                 DateTime.TryParse(Activitydate, out t);
                return t.ToString("MMMM dd, yyyy");
            }
        }

        /// <summary>
        /// Language 1 picks `Category`, 2 picks `Categoryfr`, and 3 picks `Categoryar`. Any other
        /// value returns an empty string. The language is read from `MainPage` on every get, so the
        /// result follows a language change at the next read.
        /// </summary>
        public string NCategory
        {
            get
            {
                var currentlang = ((MainPage)Xamarin.Forms.Application.Current.MainPage).CurrentLanguage;
                string cat = "";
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

    /// <summary>
    /// One club item, with the same fields and defaults as `Activities`. The date field is
    /// `Clubdate` and its formatted form is `CDate`.
    /// </summary>
    public class Clubs
    {
        public string ClubId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Longdescription { get; set; }
        public string Clubdate { get; set; }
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


        public Clubs()
        {
            ClubId = "";
            Title = " ";
            Description = " ";
            Longdescription = " ";
            Clubdate = DateTime.Now.ToString("yy-MMM-dd ddd");
            Categoryid = 0;
            Language = 0;
            Path = " ";
            images = null;
            videos = null;
            Status = true;
            Error = " ";


        }
        /// <summary>
        /// Same selection as for activities: the first image flagged "1", else the first image,
        /// else the bundled placeholder when the list is empty.
        /// </summary>
        public Xamarin.Forms.ImageSource HomeImage
        {
            get
            {
                if (images.Count > 0)
                {
                    string s = "";
                    for (int i = 0; i < images.Count; i++)
                    {
                        if (images[i].H == "1")
                        {
                            s = images[i].N;
                            i = images.Count;
                        }
                    }
                    if (s == "")
                    {
                        s = images[0].N;
                    }
                    return new Uri(Constants.WebSiteURL + Path + s);
                }
                else
                {

                    return new Xamarin.Forms.FileImageSource() { File = "menupic.png" };
                }
            }
        }

        /// <summary>
        /// The index must lie within the image list, and an empty list yields the placeholder.
        /// </summary>
        public Xamarin.Forms.ImageSource getImage(int index)
        {
            if (images.Count > 0)
            {
                return new Uri(Constants.WebSiteURL + Path + images[index].N);
            }
            else
            {
                return new Xamarin.Forms.FileImageSource() { File = "menupic.png" };
            }
        }

        /// <summary>
        /// When `Clubdate` does not parse, the default `DateTime` is formatted instead.
        /// </summary>
        public string CDate
        {
            get
            {

                DateTime t = new DateTime();
                DateTime.TryParse(Clubdate, out t);
                return t.ToString("MMMM dd, yyyy");
            }
        }

        /// <summary>
        /// Uses the same language mapping as activities, and any language other than 1, 2 or 3
        /// gives an empty string.
        /// </summary>
        public string NCategory
        {
            get
            {
                var currentlang = ((MainPage)Xamarin.Forms.Application.Current.MainPage).CurrentLanguage;
                string cat = "";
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

    /// <summary>
    /// One class-photo item, shaped like `Activities`, with `Classphotodate` and `CDate` as its
    /// date fields. `ClassphotosLocal` stores the same text fields in flat form.
    /// </summary>
    public class Classphotos
    {
        public string ClassphotoId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Longdescription { get; set; }
        public string Classphotodate { get; set; }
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


        /// <summary>
        /// Starts with null image and video lists, so both must be assigned before the image
        /// getters run.
        /// </summary>
        public Classphotos()
        {
            ClassphotoId = "";
            Title = " ";
            Description = " ";
            Longdescription = " ";
            Classphotodate = DateTime.Now.ToString("yy-MMM-dd ddd");
            Categoryid = 0;
            Language = 0;
            Path = " ";
            images = null;
            videos = null;
            Status = true;
            Error = " ";


        }
        /// <summary>
        /// The flagged image wins; otherwise the first image is used, or `menupic.png` when there
        /// are none.
        /// </summary>
        public Xamarin.Forms.ImageSource HomeImage
        {
            get
            {
                if (images.Count > 0)
                {
                    string s = "";
                    for (int i = 0; i < images.Count; i++)
                    {
                        if (images[i].H == "1")
                        {
                            s = images[i].N;
                            i = images.Count;
                        }
                    }
                    if (s == "")
                    {
                        s = images[0].N;
                    }
                    return new Uri(Constants.WebSiteURL + Path + s);
                }
                else
                {

                    return new Xamarin.Forms.FileImageSource() { File = "menupic.png" };
                }
            }
        }

        public Xamarin.Forms.ImageSource getImage(int index)
        {
            if (images.Count > 0)
            {
                return new Uri(Constants.WebSiteURL + Path + images[index].N);
            }
            else
            {
                return new Xamarin.Forms.FileImageSource() { File = "menupic.png" };
            }
        }

        /// <summary>
        /// An unparsable `Classphotodate` falls back to formatting the default `DateTime`.
        /// </summary>
        public string CDate
        {
            get
            {

                DateTime t = new DateTime();
                DateTime.TryParse(Classphotodate, out t);
                return t.ToString("MMMM dd, yyyy");
            }
        }

        public string NCategory
        {
            get
            {
                var currentlang = ((MainPage)Xamarin.Forms.Application.Current.MainPage).CurrentLanguage;
                string cat = "";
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


    /// <summary>
    /// Wraps one page of activities with the total row count, the number of pages, the current
    /// page, and a status/error pair.
    /// </summary>
    public class ActivitiesService
    {
        public Activities[] listactivities { get; set; }
        public int Totalrows { get; set; }
        public int NbofPages { get; set; }
        public int Page { get; set; }
        public bool Status { get; set; }
        public string Error { get; set; }
        /// <summary>
        /// The array starts with one null slot rather than empty, so its `Length` is 1 before
        /// results are assigned. `Status` is false until it is set.
        /// </summary>
        public ActivitiesService()
        {
            listactivities = new Activities[1];
            Totalrows = 0;
            NbofPages = 0;
            Page = 1;
            Status = false;
            Error = "";
        }
    }
    /// <summary>
    /// Same paging wrapper for clubs. Its constructor also leaves a one-element array holding null.
    /// </summary>
    public class ClubsService
    {
        public Clubs[] listclubs { get; set; }
        public int Totalrows { get; set; }
        public int NbofPages { get; set; }
        public int Page { get; set; }
        public bool Status { get; set; }
        public string Error { get; set; }
        public ClubsService()
        {
            listclubs = new Clubs[1];
            Totalrows = 0;
            NbofPages = 0;
            Page = 1;
            Status = false;
            Error = "";
        }
    }
    /// <summary>
    /// Same paging wrapper for class photos. Its status defaults to false and its page to 1.
    /// </summary>
    public class ClassphotosService
    {
        public Classphotos[] listclassphotos { get; set; }
        public int Totalrows { get; set; }
        public int NbofPages { get; set; }
        public int Page { get; set; }
        public bool Status { get; set; }
        public string Error { get; set; }
        public ClassphotosService()
        {
            listclassphotos = new Classphotos[1];
            Totalrows = 0;
            NbofPages = 0;
            Page = 1;
            Status = false;
            Error = "";
        }
    }
}
