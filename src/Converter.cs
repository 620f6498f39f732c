/*
 * Converts each kind of content record between two shapes: the model the pages use and a flattened
 * *Local form whose image and video collections are strings. Each ConvertTo* method turns a stored
 * list into an array, rebuilding collections with Utils and marking each result as successful.
 * Each ConvertToLocal* method turns an array into a list presized to its length, serializing
 * collections with Utils and reducing HomeImage to a string. The methods share no state and keep
 * input order, so element i of the input becomes element i of the output. Menu items are the
 * exception: they rely on a category list passed alongside them to recover their Category objects.
 */
using System;
using System.Collections.Generic;
using torderex.edu.lb.listview;
using Xamarin.Forms;

namespace torderex.edu.lb
{
    /// <summary>
    /// Has no fields, so one instance can run any of these conversions in any order and any number
    /// of times.
    /// </summary>
    public class Converter
    {
        /// <summary>
        /// Builds news models from stored records. Each list entry becomes one array slot at the
        /// same index. An empty list yields an empty array, while a null list throws when its Count
        /// is read.
        /// </summary>
        public News[] ConvertToNews(List<NewsLocal> newslocal)
        {
            News[] retNews = new News[newslocal.Count];
           

            for (int i = 0; i < newslocal.Count; i++)
            {
                News no = new News();
                no.NewsId = newslocal[i].NewsId;
                no.Title = newslocal[i].Title;
                no.Description = newslocal[i].Description;
                no.Longdescription = newslocal[i].Longdescription;
                no.Newsdate = newslocal[i].Newsdate;
                no.Categoryid = newslocal[i].Categoryid;
                no.Language = newslocal[i].Language;
                no.Path = newslocal[i].Path;
                
                // The stored image and video strings are parsed back into lists here. The News
                // HomeImage and getImage members start from this images list, so it decides which
                // picture the item shows.
                no.images=Utils.stringToImages(newslocal[i].imageslist);
                no.videos = Utils.stringToVideos(newslocal[i].YoutubeVideolist);
                no.Category = newslocal[i].Category;
                no.Categoryfr = newslocal[i].Categoryfr;
                no.Categoryar = newslocal[i].Categoryar;
                // The stored record supplies no Status or Error, so every item loaded this way is
                // marked successful with an empty Error.
                no.Status = true;
                no.Error = "";
                retNews[i] = no;

            }


            return retNews;

        }

        /// <summary>
        /// Flattens news for storage, the reverse of ConvertToNews, except that Status and Error
        /// are not kept and HomeImage is saved as text. An empty array gives an empty list.
        /// </summary>
        public List<NewsLocal> ConvertToLocalNews(News[] newslist)
        {
            var retNews = new List<NewsLocal>(newslist.Length);
            for (int i = 0; i < newslist.Length; i++)
            {
                NewsLocal no = new NewsLocal();
                no.NewsId = newslist[i].NewsId;
                no.Title = newslist[i].Title;
                no.Description = newslist[i].Description;
                no.Longdescription = newslist[i].Longdescription;
                no.Newsdate = newslist[i].Newsdate;
                no.Categoryid = newslist[i].Categoryid;
                no.Language = newslist[i].Language;
                no.Path = newslist[i].Path;
                // Images and videos are serialized with Utils into the string form that
                // stringToImages and stringToVideos read back in ConvertToNews.
                no.imageslist = Utils.ImagesToString(newslist[i].images);
                no.YoutubeVideolist = Utils.VideosToString(newslist[i].videos);
                no.Category = newslist[i].Category;
                no.Categoryfr = newslist[i].Categoryfr;
                no.Categoryar = newslist[i].Categoryar;

                // Reading HomeImage runs the News getter, which chooses the home image and builds
                // its full address from the site URL, Path and file name.
                ImageSource src = newslist[i].HomeImage;

                // GetValue reads the Uri property whether HomeImage returned a UriImageSource or
                // the FileImageSource fallback. On the fallback that property is unset, so val
                // comes back null.
                var val = src.GetValue(UriImageSource.UriProperty);
                string value = "";
                if (val == null)
                {
                    // Example: a news item with an empty images list gets the menupic.png file
                    // source from HomeImage, so that same placeholder name is stored instead of a
                    // URL.
                    value = "menupic.png";
                }
                else
                {
                    // For a URL source, the whole address is stored as text, so the stored value
                    // is already a full link rather than a file name relative to Path.
                    value = val.ToString();
                }

                no.HomeImage =  src != null  ? value : "";
                retNews.Add(no);
            }
            return retNews;
        }

        /// <summary>
        /// Follows the same field mapping as ConvertToNews, applied to events, with EventId and
        /// Eventdate in place of the news id and date.
        /// </summary>
        public Events[] ConvertToEvents(List<EventsLocal> eventslocal)
        {
            Events[] retEvents = new Events[eventslocal.Count];


            for (int i = 0; i < eventslocal.Count; i++)
            {
                Events no = new Events();
                no.EventId = eventslocal[i].EventId;
                no.Title = eventslocal[i].Title;
                no.Description = eventslocal[i].Description;
                no.Longdescription = eventslocal[i].Longdescription;
                no.Eventdate = eventslocal[i].Eventdate;
                no.Categoryid = eventslocal[i].Categoryid;
                no.Language = eventslocal[i].Language;
                no.Path = eventslocal[i].Path;

                // Image and video strings go through the same Utils parsers as news, so both kinds
                // of record share one serialized format.
                no.images = Utils.stringToImages(eventslocal[i].imageslist);
                no.videos = Utils.stringToVideos(eventslocal[i].YoutubeVideolist);
                no.Category = eventslocal[i].Category;
                no.Categoryfr = eventslocal[i].Categoryfr;
                no.Categoryar = eventslocal[i].Categoryar;
                // Events loaded from storage are likewise marked successful with an empty Error,
                // because the stored form supplies neither value.
                no.Status = true;
                no.Error = "";
                retEvents[i] = no;

            }


            return retEvents;

        }

        /// <summary>
        /// Reverse of ConvertToEvents. Each event's HomeImage is stored as the text of its Uri, or
        /// as menupic.png when the source has no Uri.
        /// </summary>
        public List<EventsLocal> ConvertToLocalEvents(Events[] eventslist)
        {
            var retEvents = new List<EventsLocal>(eventslist.Length);
            for (int i = 0; i < eventslist.Length; i++)
            {
                EventsLocal no = new EventsLocal();
                no.EventId = eventslist[i].EventId;
                no.Title = eventslist[i].Title;
                no.Description = eventslist[i].Description;
                no.Longdescription = eventslist[i].Longdescription;
                no.Eventdate = eventslist[i].Eventdate;
                no.Categoryid = eventslist[i].Categoryid;
                no.Language = eventslist[i].Language;
                no.Path = eventslist[i].Path;
                no.imageslist = Utils.ImagesToString(eventslist[i].images);
                no.YoutubeVideolist = Utils.VideosToString(eventslist[i].videos);
                no.Category = eventslist[i].Category;
                no.Categoryfr = eventslist[i].Categoryfr;
                no.Categoryar = eventslist[i].Categoryar;

                ImageSource src = eventslist[i].HomeImage;

                // A source without a Uri value, such as a file image, leads to the placeholder
                // name below rather than an address.
                var val = src.GetValue(UriImageSource.UriProperty);
                string value = "";
                if (val == null)
                {
                    value = "menupic.png";
                }
                else
                {
                    value = val.ToString();
                }

                no.HomeImage = src != null ? value : "";
                retEvents.Add(no);
            }
            return retEvents;
        }

        /// <summary>
        /// Maps stored activities to models field by field, with ActivityId and Activitydate as the
        /// record-specific fields and the same Utils parsing of media strings.
        /// </summary>
        public Activities[] ConvertToActivities(List<ActivitiesLocal> activitiesLocal)
        {
            Activities[] retActivities = new Activities[activitiesLocal.Count];


            for (int i = 0; i < activitiesLocal.Count; i++)
            {
                Activities no = new Activities();
                no.ActivityId = activitiesLocal[i].ActivityId;
                no.Title = activitiesLocal[i].Title;
                no.Description = activitiesLocal[i].Description;
                no.Longdescription = activitiesLocal[i].Longdescription;
                no.Activitydate = activitiesLocal[i].Activitydate;
                no.Categoryid = activitiesLocal[i].Categoryid;
                no.Language = activitiesLocal[i].Language;
                no.Path = activitiesLocal[i].Path;

                // Media strings are expanded into lists exactly as for news and events, keeping
                // one serialized format across record types.
                no.images = Utils.stringToImages(activitiesLocal[i].imageslist);
                no.videos = Utils.stringToVideos(activitiesLocal[i].YoutubeVideolist);
                no.Category = activitiesLocal[i].Category;
                no.Categoryfr = activitiesLocal[i].Categoryfr;
                no.Categoryar = activitiesLocal[i].Categoryar;
                // Status and Error are set, not copied, because the stored activity carries
                // neither.
                no.Status = true;
                no.Error = "";
                retActivities[i] = no;

            }

            return retActivities;

        }

        /// <summary>
        /// Reverse of ConvertToActivities. Media lists are serialized with Utils, and HomeImage is
        /// reduced to its Uri text or the placeholder file name.
        /// </summary>
        public List<ActivitiesLocal> ConvertToLocalActivities(Activities[] activitieslist)
        {
            var retActivities = new List<ActivitiesLocal>(activitieslist.Length);
            for (int i = 0; i < activitieslist.Length; i++)
            {
                ActivitiesLocal no = new ActivitiesLocal();
                no.ActivityId = activitieslist[i].ActivityId;
                no.Title = activitieslist[i].Title;
                no.Description = activitieslist[i].Description;
                no.Longdescription = activitieslist[i].Longdescription;
                no.Activitydate = activitieslist[i].Activitydate;
                no.Categoryid = activitieslist[i].Categoryid;
                no.Language = activitieslist[i].Language;
                no.Path = activitieslist[i].Path;
                no.imageslist = Utils.ImagesToString(activitieslist[i].images);
                no.YoutubeVideolist = Utils.VideosToString(activitieslist[i].videos);
                no.Category = activitieslist[i].Category;
                no.Categoryfr = activitieslist[i].Categoryfr;
                no.Categoryar = activitieslist[i].Categoryar;

                ImageSource src = activitieslist[i].HomeImage;

                // Reads the Uri from the home image source. It is null when the source is not
                // URL-based, which selects menupic.png below.
                var val = src.GetValue(UriImageSource.UriProperty);
                string value = "";
                if (val == null)
                {
                    value = "menupic.png";
                }
                else
                {
                    value = val.ToString();
                }

                no.HomeImage = src != null ? value : "";
                retActivities.Add(no);
            }
            return retActivities;
        }

        /// <summary>
        /// Maps stored class photo records to models, using ClassphotoId and Classphotodate
        /// alongside the common title, description, category and media fields.
        /// </summary>
        public Classphotos[] ConvertToClassphotos(List<ClassphotosLocal> classphotosLocal)
        {
            Classphotos[] retClassphotos = new Classphotos[classphotosLocal.Count];


            for (int i = 0; i < classphotosLocal.Count; i++)
            {
                Classphotos no = new Classphotos();
                no.ClassphotoId = classphotosLocal[i].ClassphotoId;
                no.Title = classphotosLocal[i].Title;
                no.Description = classphotosLocal[i].Description;
                no.Longdescription = classphotosLocal[i].Longdescription;
                no.Classphotodate = classphotosLocal[i].Classphotodate;
                no.Categoryid = classphotosLocal[i].Categoryid;
                no.Language = classphotosLocal[i].Language;
                no.Path = classphotosLocal[i].Path;

                // The images string is parsed back into a list, which is what gives each class
                // photo record its pictures once it is a model again.
                no.images = Utils.stringToImages(classphotosLocal[i].imageslist);
                no.videos = Utils.stringToVideos(classphotosLocal[i].YoutubeVideolist);
                no.Category = classphotosLocal[i].Category;
                no.Categoryfr = classphotosLocal[i].Categoryfr;
                no.Categoryar = classphotosLocal[i].Categoryar;
                // Every loaded class photo record is marked successful with an empty Error, as
                // nothing about status is kept in storage.
                no.Status = true;
                no.Error = "";
                retClassphotos[i] = no;

            }


            return retClassphotos;

        }

        /// <summary>
        /// Reverse of ConvertToClassphotos, flattening media lists to strings and the home image
        /// source to a single string per record.
        /// </summary>
        public List<ClassphotosLocal> ConvertToLocalClassphotos(Classphotos[] classphotoslist)
        {
            var retClassphotos = new List<ClassphotosLocal>(classphotoslist.Length);
            for (int i = 0; i < classphotoslist.Length; i++)
            {
                ClassphotosLocal no = new ClassphotosLocal();
                no.ClassphotoId = classphotoslist[i].ClassphotoId;
                no.Title = classphotoslist[i].Title;
                no.Description = classphotoslist[i].Description;
                no.Longdescription = classphotoslist[i].Longdescription;
                no.Classphotodate = classphotoslist[i].Classphotodate;
                no.Categoryid = classphotoslist[i].Categoryid;
                no.Language = classphotoslist[i].Language;
                no.Path = classphotoslist[i].Path;
                no.imageslist = Utils.ImagesToString(classphotoslist[i].images);
                no.YoutubeVideolist = Utils.VideosToString(classphotoslist[i].videos);
                no.Category = classphotoslist[i].Category;
                no.Categoryfr = classphotoslist[i].Categoryfr;
                no.Categoryar = classphotoslist[i].Categoryar;

                ImageSource src = classphotoslist[i].HomeImage;

                // Same Uri extraction as the other record types: the Uri text when present,
                // otherwise the placeholder menupic.png.
                var val = src.GetValue(UriImageSource.UriProperty);
                string value = "";
                if (val == null)
                {
                    value = "menupic.png";
                }
                else
                {
                    value = val.ToString();
                }

                no.HomeImage = src != null ? value : "";
                retClassphotos.Add(no);
            }
            return retClassphotos;
        }
        /// <summary>
        /// Maps stored clubs to models with ClubId and Clubdate, following the same pattern as
        /// news, events, activities and class photos.
        /// </summary>
        public Clubs[] ConvertToClubs(List<ClubsLocal> clubslocal)
        {
            Clubs[] retClubs = new Clubs[clubslocal.Count];


            for (int i = 0; i < clubslocal.Count; i++)
            {
                Clubs no = new Clubs();
                no.ClubId = clubslocal[i].ClubId;
                no.Title = clubslocal[i].Title;
                no.Description = clubslocal[i].Description;
                no.Longdescription = clubslocal[i].Longdescription;
                no.Clubdate = clubslocal[i].Clubdate;
                no.Categoryid = clubslocal[i].Categoryid;
                no.Language = clubslocal[i].Language;
                no.Path = clubslocal[i].Path;

                // Club media strings are parsed with the same Utils helpers, so the image list
                // feeds the model's pictures in the same way.
                no.images = Utils.stringToImages(clubslocal[i].imageslist);
                no.videos = Utils.stringToVideos(clubslocal[i].YoutubeVideolist);
                no.Category = clubslocal[i].Category;
                no.Categoryfr = clubslocal[i].Categoryfr;
                no.Categoryar = clubslocal[i].Categoryar;
                // Loaded clubs are marked successful with an empty Error, since neither value is
                // stored.
                no.Status = true;
                no.Error = "";
                retClubs[i] = no;

            }


            return retClubs;

        }

        /// <summary>
        /// Reverse of ConvertToClubs. The three category name variants are copied as they are, and
        /// HomeImage becomes a string.
        /// </summary>
        public List<ClubsLocal> ConvertToLocalClubs(Clubs[] clubslist)
        {
            var retClubs = new List<ClubsLocal>(clubslist.Length);
            for (int i = 0; i < clubslist.Length; i++)
            {
                ClubsLocal no = new ClubsLocal();
                no.ClubId = clubslist[i].ClubId;
                no.Title = clubslist[i].Title;
                no.Description = clubslist[i].Description;
                no.Longdescription = clubslist[i].Longdescription;
                no.Clubdate = clubslist[i].Clubdate;
                no.Categoryid = clubslist[i].Categoryid;
                no.Language = clubslist[i].Language;
                no.Path = clubslist[i].Path;
                no.imageslist = Utils.ImagesToString(clubslist[i].images);
                no.YoutubeVideolist = Utils.VideosToString(clubslist[i].videos);
                no.Category = clubslist[i].Category;
                no.Categoryfr = clubslist[i].Categoryfr;
                no.Categoryar = clubslist[i].Categoryar;

                ImageSource src = clubslist[i].HomeImage;

                // Extracts the Uri of the club's home image. A null result means no URL-based
                // picture, and menupic.png is stored instead.
                var val = src.GetValue(UriImageSource.UriProperty);
                string value = "";
                if (val == null)
                {
                    value = "menupic.png";
                }
                else
                {
                    value = val.ToString();
                }

                no.HomeImage = src != null ? value : "";
                retClubs.Add(no);
            }
            return retClubs;
        }

        /// <summary>
        /// Staff records have no image or video lists, so every stored field is copied directly,
        /// including the Fr and Ar variants of position and category name. Only Status and Error
        /// are set rather than copied.
        /// </summary>
        public Staff[] ConvertToStaff(List<StaffLocal> stafflocal)
        {
            Staff[] retStaff = new Staff[stafflocal.Count];


            for (int i = 0; i < stafflocal.Count; i++)
            {
                Staff no = new Staff();

                no.Staffid=stafflocal[i].Staffid;
                no.Staffname=stafflocal[i].Staffname;
                no.Staffphone=stafflocal[i].Staffphone;
                no.Staffemail=stafflocal[i].Staffemail;
                no.Image=stafflocal[i].Image;
                no.Imagelink=stafflocal[i].Imagelink;
                no.Datecreated = stafflocal[i].Datecreated;
                no.Categoryid=stafflocal[i].Categoryid;
                no.Staffposition=stafflocal[i].Staffposition;
                no.StaffpositionFr = stafflocal[i].StaffpositionFr;
                no.StaffpositionAr = stafflocal[i].StaffpositionAr;
                no.Staffcode=stafflocal[i].Staffcode;
                no.Categoryname=stafflocal[i].Categoryname;
                no.CategorynameFr = stafflocal[i].CategorynameFr;
                no.CategorynameAr = stafflocal[i].CategorynameAr;
                no.Status = true;
                no.Error = "";
                retStaff[i] = no;

            }


            return retStaff;

        }

        /// <summary>
        /// Reverse of ConvertToStaff. No home image is derived here: Image and Imagelink are stored
        /// exactly as the model holds them, and Status and Error are not kept.
        /// </summary>
        public List<StaffLocal> ConvertToLocalStaff(Staff[] stafflist)
        {
            var retStaff = new List<StaffLocal>(stafflist.Length);
            for (int i = 0; i < stafflist.Length; i++)
            {
                StaffLocal no = new StaffLocal();
                no.Staffid = stafflist[i].Staffid;
                no.Staffname = stafflist[i].Staffname;
                no.Staffphone = stafflist[i].Staffphone;
                no.Staffemail = stafflist[i].Staffemail;
                no.Image = stafflist[i].Image;
                no.Imagelink = stafflist[i].Imagelink;
                no.Datecreated = stafflist[i].Datecreated;
                no.Categoryid = stafflist[i].Categoryid;
                no.Staffposition = stafflist[i].Staffposition;
                no.StaffpositionFr = stafflist[i].StaffpositionFr;
                no.StaffpositionAr = stafflist[i].StaffpositionAr;
                no.Staffcode = stafflist[i].Staffcode;
                no.Categoryname = stafflist[i].Categoryname;
                no.CategorynameFr = stafflist[i].CategorynameFr;
                no.CategorynameAr = stafflist[i].CategorynameAr;
      
                retStaff.Add(no);
            }
            return retStaff;
        }
        /// <summary>
        /// Pages carry a single Youtubevideo value and a Languageid instead of media lists, so
        /// every field is copied and nothing goes through Utils.
        /// </summary>
        public Pages[] ConvertToPages(List<PagesLocal> pageslocal)
        {
            Pages[] retPages = new Pages[pageslocal.Count];
            for (int i = 0; i < pageslocal.Count; i++)
            {
                Pages no = new Pages();
                no.Pageid = pageslocal[i].Pageid;
                no.Pagetitle = pageslocal[i].Pagetitle;
                no.Pagedescription = pageslocal[i].Pagedescription;
                no.Pagelongdescription = pageslocal[i].Pagelongdescription;
                no.Youtubevideo = pageslocal[i].Youtubevideo;
                no.Languageid = pageslocal[i].Languageid;
                no.Image = pageslocal[i].Image;
                no.Imagelink = pageslocal[i].Imagelink;
                no.Datecreated = pageslocal[i].Datecreated;
                no.Pagecode = pageslocal[i].Pagecode;
                // As with the other record types, a page loaded from storage is marked successful
                // with an empty Error.
                no.Status = true;
                no.Error = "";
                retPages[i] = no;

            }
            return retPages;

        }

        /// <summary>
        /// Reverse of ConvertToPages, copying the ten stored fields one for one. Status and Error
        /// are not kept.
        /// </summary>
        public List<PagesLocal> ConvertToLocalPages(Pages[] pageslist)
        {
            var retPages = new List<PagesLocal>(pageslist.Length);
            for (int i = 0; i < pageslist.Length; i++)
            {
                PagesLocal no = new PagesLocal();
                no.Pageid = pageslist[i].Pageid;
                no.Pagetitle = pageslist[i].Pagetitle;
                no.Pagedescription = pageslist[i].Pagedescription;
                no.Pagelongdescription = pageslist[i].Pagelongdescription;
                no.Youtubevideo = pageslist[i].Youtubevideo;
                no.Languageid = pageslist[i].Languageid;
                no.Image = pageslist[i].Image;
                no.Imagelink = pageslist[i].Imagelink;
                no.Datecreated = pageslist[i].Datecreated;
                no.Pagecode = pageslist[i].Pagecode;
                retPages.Add(no);
            }
            return retPages;
        }
        //Category    
        public Category[] ConvertToCategory(List<CategoryLocal> categorylocal)
        {
            // Copies only id, title and icon. The stored category's LangId has no counterpart on
            // the model and is not carried over.
            Category[] retCategory = new Category[categorylocal.Count];
            for (int i = 0; i < categorylocal.Count; i++)
            {
                Category no = new Category();
                no.CategoryId = categorylocal[i].CategoryId;
                no.CategoryTitle = categorylocal[i].CategoryTitle;
                no.IconSource = categorylocal[i].IconSource;
                retCategory[i] = no;

            }
            return retCategory;

        }

        /// <summary>
        /// The model holds no language, so the lang argument is written onto every stored category.
        /// Each entry in one call gets the same value.
        /// </summary>
        public List<CategoryLocal> ConvertToLocalCategory(Category[] catlist, int lang)
        {
            var retCat = new List<CategoryLocal>(catlist.Length);
            for (int i = 0; i < catlist.Length; i++)
            {
                CategoryLocal no = new CategoryLocal();
                no.CategoryId = catlist[i].CategoryId;
                no.CategoryTitle = catlist[i].CategoryTitle;
                no.IconSource = catlist[i].IconSource;
                no.LangId = lang;
                retCat.Add(no);
            }
            return retCat;
        }

        /// <summary>
        /// Rebuilds menu items from storage. Only the category id was stored, so each item's
        /// Category is recovered by searching cats for a matching CategoryId.
        /// </summary>
        public Menuitem[] ConvertToMenuItem(List<MenuitemLocal> menuitemlocal,List<CategoryLocal> cats)
        {
            Menuitem[] retMenuitem = new Menuitem[menuitemlocal.Count];
            for (int i = 0; i < menuitemlocal.Count; i++)
            {
                Menuitem no = new Menuitem();
                no.ItemId = menuitemlocal[i].ItemId;
                no.ItemTitle = menuitemlocal[i].ItemTitle;

                // The scan runs through the whole list without stopping, so if two entries share
                // an id the later one wins, and with no match this loop assigns no Category.
                // Example: CategoryIdlocal 4 with cats ids 2, 4 and 7 gives a new Category copied
                // from the second entry.
                for (int n = 0; n < cats.Count;n++)
                {
                    if(menuitemlocal[i].CategoryIdlocal == cats[n].CategoryId)
                    {
                        Category cat = new Category();
                        cat.CategoryId = cats[n].CategoryId;
                        cat.CategoryTitle = cats[n].CategoryTitle;
                        cat.IconSource = cats[n].IconSource;
                        no.Category = cat;
                    }
                }
                no.IconSource = menuitemlocal[i].IconSource;
                // TargetType was stored as a type name string (see ConvertToLocalMenuitem), and
                // Utils.GetTheType turns it back into a type.
                no.TargetType = Utils.GetTheType(menuitemlocal[i].TargetType);
                no.PageType = menuitemlocal[i].PageType;
                no.cycle = menuitemlocal[i].cycle;
                no.PageId = menuitemlocal[i].PageId;
                no.SubCategoryId = menuitemlocal[i].SubCategoryId;
                no.param = menuitemlocal[i].param;
                no.Allparam = menuitemlocal[i].Allparam;

                retMenuitem[i] = no;
            }
            return retMenuitem;

        }

        /// <summary>
        /// Flattens menu items for storage, keeping only the category id and tagging each row with
        /// lang. Every item needs a non-null Category and TargetType, because both are
        /// dereferenced.
        /// </summary>
        public List<MenuitemLocal> ConvertToLocalMenuitem(Menuitem[] menulist,int lang)
        {
            var retMenuitem = new List<MenuitemLocal>(menulist.Length);
            for (int i = 0; i < menulist.Length; i++)
            {
                MenuitemLocal no = new MenuitemLocal();
                no.ItemId = menulist[i].ItemId;
                no.ItemTitle = menulist[i].ItemTitle;
                no.CategoryIdlocal = menulist[i].Category.CategoryId;
                no.LangId = lang;
                no.IconSource = menulist[i].IconSource;
                // The namespace prefix is stripped before storing. For example,
                // "torderex.edu.lb.NewsPage" is saved as "NewsPage", and GetTheType must accept
                // that form.
                no.TargetType = menulist[i].TargetType.ToString().Replace("torderex.edu.lb.", "");
                no.PageType = menulist[i].PageType;
                no.cycle = menulist[i].cycle;
                no.PageId = menulist[i].PageId;
                no.SubCategoryId = menulist[i].SubCategoryId;
                no.param = menulist[i].param;
                no.Allparam = menulist[i].Allparam;

                retMenuitem.Add(no);
            }
            return retMenuitem;
        }
        /// <summary>
        /// Each section is built through the four-argument constructor from the stored id, name,
        /// cycle and section, rather than by setting properties.
        /// </summary>
        public ClassSections[] ConvertToClassSections(List<ClassSectionsLocal> classsectionslocal)
        {
            ClassSections[] retClassSections = new ClassSections[classsectionslocal.Count];
            for (int i = 0; i < classsectionslocal.Count; i++)
            {
                ClassSectionsLocal cs = classsectionslocal[i];
                ClassSections no = new ClassSections(cs.SectionId,cs.SectionName,cs.cycle,cs.section);
                retClassSections[i] = no;

            }
            return retClassSections;

        }

        /// <summary>
        /// Reverse of ConvertToClassSections, copying the same four values back onto a new stored
        /// record.
        /// </summary>
        public List<ClassSectionsLocal> ConvertToLocalClassSections(ClassSections[] sectionlist)
        {
            var retSections = new List<ClassSectionsLocal>(sectionlist.Length);
            for (int i = 0; i < sectionlist.Length; i++)
            {
                ClassSectionsLocal no = new ClassSectionsLocal();
                no.SectionId = sectionlist[i].SectionId;
                no.SectionName = sectionlist[i].SectionName;
                no.cycle = sectionlist[i].cycle;
                no.section = sectionlist[i].section;
                retSections.Add(no);
            }
            return retSections;
        }
        /// <summary>
        /// Calendar entries pass Summary, Type, ID, Cycle and Section to the constructor.
        /// ClassSectionId is assigned afterwards because the constructor call does not include it.
        /// </summary>
        public googleCalendar[] ConvertTogoogleCalendar(List<googleCalendarLocal> callocal)
        {
            googleCalendar[] retCalendar = new googleCalendar[callocal.Count];
            for (int i = 0; i < callocal.Count; i++)
            {
                googleCalendarLocal cl = callocal[i];
                googleCalendar no = new googleCalendar(cl.Summary,cl.Type,cl.ID,cl.Cycle,cl.Section);
                no.ClassSectionId = cl.ClassSectionId;
                retCalendar[i] = no;
            }

            return retCalendar;
        }

        /// <summary>
        /// Reverse of ConvertTogoogleCalendar, copying all six fields, including ClassSectionId,
        /// one by one.
        /// </summary>
        public List<googleCalendarLocal> ConvertToLocalgoogleCalendar(googleCalendar[] calendarlist)
        {
            var retCalendar = new List<googleCalendarLocal>(calendarlist.Length);
            for (int i = 0; i < calendarlist.Length; i++)
            {
                googleCalendarLocal no = new googleCalendarLocal();
                no.Summary = calendarlist[i].Summary;
                no.ClassSectionId = calendarlist[i].ClassSectionId;
                no.ID = calendarlist[i].ID;
                no.Cycle = calendarlist[i].Cycle;
                no.Type = calendarlist[i].Type;
                no.Section = calendarlist[i].Section;
                retCalendar.Add(no);
            }
            return retCalendar;
        }
    }
}
