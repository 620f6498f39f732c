/*
 * Builds a home screen by fetching one HomepageService object through Core.GetHomepage for the
 * current language number, then rendering five sections (events, news, activities, clubs, class
 * photos) into StackLayouts declared in XAML. loadhomepage drives the flow: it shows a loading
 * dialog, trims each stack back to its first two children, fetches, copies the five arrays into
 * fields, runs the five display methods, and shows errorstack with a reload button when every
 * section ends up hidden. Each display method inserts item views starting at child index 2 and
 * ends with a "See more" link that opens the full list page. The service field is shared state:
 * display methods, tap handlers and SetAppTitles read titles and flags from it, so they depend on
 * loadhomepage having assigned it first. After rendering, the service is also used to offer an app
 * update and to push language flags and section titles onto the MainPage.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using torderex.edu.lb.pages;
using torderex.edu.lb.listview;
using System.IO;
using Acr.UserDialogs;

using Syncfusion.SfCalendar.XForms;
using Syncfusion.SfSchedule.XForms;

namespace torderex.edu.lb
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Starts as an empty instance and is replaced by the fetched result in loadhomepage;
        /// display methods and tap handlers read section titles from whichever object it holds at
        /// that moment.
        /// </summary>
        private HomepageService service = new HomepageService();
        /// <summary>
        /// Language number: 1 selects English strings, 2 French, and 3 has its own texts in the
        /// update dialog and end-aligned item titles. Its string form is what Core.GetHomepage
        /// receives.
        /// </summary>
        public int CurrentLanguage;
        /// <summary>
        /// Copied from the service on each load; when null, the matching display method adds no
        /// items and hides its section.
        /// </summary>
        public Events[] eventlist;
        public News[] newslist;
        public Activities[] activitieslist;
        public Clubs[] clubslist;
        public Classphotos[] classphotoslist;
        public double w = 0.0;
        public double h = 0.0;

        /// <summary>
        /// Empty override, so showing the page again does not refetch; data loads only from the
        /// language constructor, loadlanguage or the reload button.
        /// </summary>
        protected override void OnAppearing()
        {
        }

        /// <summary>
        /// Builds the XAML tree but loads no data, leaving CurrentLanguage at 0.
        /// </summary>
        public HomePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The language must be stored before loadhomepage runs, because both the title and the
        /// fetch request depend on it.
        /// </summary>
        public HomePage(int lang)
        {
            InitializeComponent();

            CurrentLanguage = lang;
            // The base OnDisappearing runs through this handler; the class's own OnDisappearing
            // override has an empty body.
            Disappearing += (sender, e) =>
            {
                base.OnDisappearing();
            };

            // Any value other than 1, including 3, gets the French title.
            Title = lang == 1 ? "Homepage" : "Page Principale";

            // loadhomepage is async void, so the constructor returns before the fetch finishes and
            // the sections fill in later on.
            loadhomepage();
        }

        /// <summary>
        /// Removes children from the end down to index, so earlier positions never shift during
        /// removal. Example: with 7 children and index 2, it removes positions 6, 5, 4, 3 and 2,
        /// leaving children 0 and 1. When Count is at most index, nothing is removed.
        /// </summary>
        public void RemoveChildren(StackLayout s, int index)
        {
            for (int c = s.Children.Count - 1; c >= index; c--)
            {
                s.Children.RemoveAt(c);
            }
        }

        /// <summary>
        /// Full reload of the page. It can be called repeatedly, from the constructor, loadlanguage
        /// or the reload button, because it first clears the views from the previous run. The two
        /// views kept in each stack stay in place, and new items are inserted after them.
        /// </summary>
        private async void loadhomepage()
        {
            // Shown before the try, and hidden after the catch, so the dialog closes whether the
            // fetch and rendering succeed or throw.
            showLoading();
            try
            {
                // Visibility is reset here because a previous run may have hidden the section;
                // each display method hides it again if no item qualifies.
                eventsstack.IsVisible = true;
                RemoveChildren(eventsstack, 2);
                newsstack.IsVisible = true;
                RemoveChildren(newsstack, 2);
                activitiesstack.IsVisible = true;
                RemoveChildren(activitiesstack, 2);
                clubsstack.IsVisible = true;
                RemoveChildren(clubsstack, 2);
                classphotosstack.IsVisible = true;
                RemoveChildren(classphotosstack, 2);

                // Left visible during the load; it is set again after the five display methods
                // decide whether any section has content.
                errorstack.IsVisible = true;

                service = new HomepageService();

                
                // If this await throws, control jumps to the catch, and the field keeps the empty
                // instance created just above.
                service = await Core.GetHomepage(CurrentLanguage.ToString());

                // The arrays are copied into fields because the display methods iterate these
                // fields rather than the service.
                eventlist = service.listevents;
                newslist = service.listnews;
                activitieslist = service.listactivities;
                clubslist = service.listclubs;
                classphotoslist = service.listclassphotos;

                // Each method sets its own section title label and visibility independently, so
                // their order only affects which section is built first.
                displayEvents();
                displaynews();
                displayActivities();
                displayClubs();
                displayClasses();

                // The no-data view appears only when all five sections were hidden, either because
                // their list was null or because no entry passed the Status and id checks.
                if ((!eventsstack.IsVisible) && (!newsstack.IsVisible) && (!activitiesstack.IsVisible) && (!clubsstack.IsVisible) && (!classphotosstack.IsVisible))
                {
                    // Clearing first keeps repeated loads from stacking duplicate messages and
                    // buttons.
                    errorstack.Children.Clear();
                    Label msg = new Label
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Text = CurrentLanguage == 1 ? Constants.NodataHomestr : Constants.NodataHomestrFR,
                        TextColor = Color.FromHex("#0071b0"),
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 16,
                    };
                    errorstack.Children.Insert(0, msg);

                    // Text is assigned only for languages 1 and 2.
                    Button bt = new Button();
                    if (CurrentLanguage == 1)
                        bt.Text = "Reload";
                    if (CurrentLanguage == 2)
                        bt.Text = "Recharger";

                    bt.TextColor = Color.FromHex("#FFFFFF");
                    bt.BackgroundColor = Color.FromHex("#2BA7CD");
                    bt.HorizontalOptions = LayoutOptions.FillAndExpand;
                    bt.VerticalOptions = LayoutOptions.FillAndExpand;
                    bt.Margin = new Thickness(20, 10, 20, 10);
                    // The reload reinitialises the menu on the MainPage with the same language,
                    // hides this error view, and reruns the whole load, which clears the sections
                    // and fetches again.
                    bt.Clicked += (sender, e) =>
                    {
                        MenuPage mnp = ((MainPage)Application.Current.MainPage).GetMenu();
                        mnp.loadMenustarter(CurrentLanguage);
                        errorstack.IsVisible = false;
                        loadhomepage();
                    };
                    // Index 1 places the button directly below the message inserted at index 0.
                    errorstack.Children.Insert(1, bt);
                    errorstack.IsVisible = true;
                }
                else
                    errorstack.IsVisible = false;

                // These three steps sit inside the try, so they run only when the fetch and all
                // five display methods completed without throwing.
                checkForUpdates(service);
                SetEnabledLanguages(service);
                SetAppTitles(service);

            }
            catch (Exception ex)
            {
                // Any exception from clearing, fetching or rendering is passed to Reporter with
                // the "Homepage" tag, and the remaining steps of the try are skipped.
                Reporter.ReportError(ex, "Homepage");
            }

            HideLoading();
        }

        /// <summary>
        /// Offers an update when Constants.compareVersion returns false for this service. It is
        /// async void and is not awaited by loadhomepage, so the language and title steps run while
        /// the dialog is still open.
        /// </summary>
        public async void checkForUpdates(HomepageService s)
        {
            // The platform string picks both the version shown in the message (through
            // s.getVersion) and the store link opened.
            string os = Xamarin.Forms.Device.RuntimePlatform;
            if (!Constants.compareVersion(s))
            {
                try
                {
                    string mstr = "";
                    string update = "";
                    string cancel = "";
                    // The dialog title stays "Info" unless the language is 3. For a language
                    // outside 1 to 3, the message and both button texts stay empty strings.
                    string titledilog = "Info";
                    if (CurrentLanguage == 2)
                    {
                        mstr = "Une nouvelle version est disponible (" + s.getVersion(os) + "), cliquez sur mise à jour pour mettre à jour votre application";
                        update = "Mettre à jour";
                        cancel = "Annuler";
                    }

                    if (CurrentLanguage == 3)
                    {
                        titledilog = "هام";
                        mstr = "يتوفر إصدار جديد (" + s.getVersion(os) + "), انقر على تحديث لترقية التطبيق الخاص بك";

                        update = "تحديث";
                        cancel = "إلغاء";
                    }
                    if (CurrentLanguage == 1)
                    {
                        mstr = "A new version is available (" + s.getVersion(os) + "), click on update to upgrade your application";
                        update = "Update";
                        cancel = "Cancel";
                    }

                    ConfirmConfig cc = new ConfirmConfig
                    {
                        Title = titledilog,
                        Message = mstr,
                        OkText = update,
                        CancelText = cancel,
                    };

                    // ConfirmAsync resolves to true only when the user presses the OK button,
                    // which carries the update text here.
                    var answerup = await UserDialogs.Instance.ConfirmAsync(cc);
                    if (answerup)
                    {
                        string link = s.linkIOS;
                        string linkd = s.linkDroid;
                        // iOS and UWP both open linkIOS and Android opens linkDroid; any other
                        // platform string opens nothing.
                        switch (os)
                        {
                            case "iOS":
                                OpenBrowser(link);
                                break;
                            case "Android":
                                OpenBrowser(linkd);
                                break;
                            case "UWP":
                                OpenBrowser(link);
                                break;

                        }
                    }




                }
                catch (Exception e)
                {
                    // Any exception from building or showing the dialog ends here, so it never
                    // reaches loadhomepage's catch.
                    e.Message.ToString();
                }
            }
        }

        /// <summary>
        /// Writes the en, fr and ar flags onto the MainPage. It reads them from the service field,
        /// which loadhomepage has set to the same object it passes in.
        /// </summary>
        public void SetEnabledLanguages(HomepageService s)
        {
            ((MainPage)Application.Current.MainPage).ENEnabled = service.en;
            ((MainPage)Application.Current.MainPage).FREnabled = service.fr;
            ((MainPage)Application.Current.MainPage).AREnabled = service.ar;
        }
        /// <summary>
        /// Copies the five section titles from the service field onto the MainPage properties of
        /// the same names.
        /// </summary>
        public void SetAppTitles(HomepageService s)
        {
            ((MainPage)Application.Current.MainPage).EventsTitle = service.EventsTitle;
            ((MainPage)Application.Current.MainPage).NewsTitle = service.NewsTitle;
            ((MainPage)Application.Current.MainPage).ClubsTitle = service.ClubsTitle;
            ((MainPage)Application.Current.MainPage).ClassphotosTitle = service.ClassphotosTitle;
            ((MainPage)Application.Current.MainPage).ActivitiesTitle = service.ActivitiesTitle;
        }

        /// <summary>
        /// Opens the URL with the platform's handler. A null or malformed string makes the Uri
        /// constructor throw, and the catch then shows a "Not Supported" alert instead.
        /// </summary>
        public void OpenBrowser(string url)
        {
            try
            {
                Device.OpenUri(new Uri(url));
            }
            catch (Exception e)
            {
                e.Message.ToString();
                UserDialogs.Instance.Alert("Not Supported", "Info", "ok");
            }
        }

        /// <summary>
        /// Renders the qualifying events into eventsstack at increasing positions tracked by t,
        /// starting at 2. Each event adds a title, a video WebView, an optional image, a category
        /// and date row, and a separator. Example: one event with an image fills positions 2
        /// (title), 3 (video), 4 (image), 5 (row) and 6 (separator), and the "See more" link lands
        /// at 7.
        /// </summary>
        public void displayEvents()
        {
            // Stays true until at least one event qualifies; if it is still true at the end, the
            // whole section is hidden.
            bool be = true;
            // The section title is set even when the list is null, so it is ready if the section
            // is shown later.
            EventsTitlelbl.Text = service.EventsTitle;
            if (eventlist != null)
            {
                int t = 2;
                for (int i = 0; i < eventlist.Length; i++)
                {
                    // An event is shown only when Status is true and EventId is not the empty
                    // string.
                    if (eventlist[i].Status == true && eventlist[i].EventId != "")
                    {
                        be = false;
                        TapGestureRecognizer tc = new TapGestureRecognizer();
                        // Copied to a local so the tap lambda captures this event. Capturing i
                        // would read past the end of the array once the loop has finished.
                        Events curentev = eventlist[i];
                        // A tap replaces the MainPage Detail with a new NavigationPage holding
                        // Eventsdetails for this event. The Menuitem passed along names the events
                        // category 3 and the current section title.
                        tc.Tapped += (s, e) =>
                        {

                            Menuitem menu = new Menuitem
                            {
                                ItemId = 1,
                                ItemTitle = CurrentLanguage == 1 ? Constants.mEventsTitle_en : Constants.mEventsTitle_fr,
                                TargetType = typeof(events),
                                SubCategoryId = 0,
                                Category = new Category
                                {
                                    CategoryId = 3,
                                    CategoryTitle = service.EventsTitle,
                                    IconSource = "arrowright.png"
                                },
                            };

                            var ma = ((MainPage)Application.Current.MainPage);
                            ma.Detail = new NavigationPage(new Eventsdetails(curentev, menu, 0, 1));

                        };

                        Label evtitle = new Label
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,

                        };

                        // Entries whose Language is 3 have their title aligned to the end instead
                        // of filling from the start.
                        if (eventlist[i].Language == 3)
                            evtitle.HorizontalOptions = LayoutOptions.EndAndExpand;
                        // The same recognizer is added to both the title and the image, so tapping
                        // either opens the details page.
                        evtitle.GestureRecognizers.Add(tc);
                        evtitle.VerticalOptions = LayoutOptions.FillAndExpand;
                        evtitle.Text = eventlist[i].Title;
                        evtitle.TextColor = Color.FromHex("#0071b0");
                        evtitle.FontAttributes = FontAttributes.Bold;
                        evtitle.FontSize = 16;
                        eventsstack.Children.Insert(t, evtitle);
                
                        t++;

                        // ShowVideo always returns a WebView, so this slot is used even when the
                        // event has no video. Without a video, the view has no source and no
                        // height request.
                        eventsstack.Children.Insert(t, ShowVideo(eventlist[i].videos));
                        t++;

                        // GetHomeImage returns null when the event has no image names; the insert
                        // and the t increment are then skipped, so later views move up one
                        // position.
                        var img = GetHomeImage(eventlist[i].Path, eventlist[i].images);
                        if (img != null)
                        {
                            eventsstack.Children.Insert(t, img);
                            img.GestureRecognizers.Add(tc);
                            t++;
                        }




                        // Horizontal row with the category label first (index 0) and the date
                        // label second (index 1).
                        StackLayout datestack = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Orientation = StackOrientation.Horizontal
                        };

                        Label evca = new Label
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.StartAndExpand,
                        };

                        evca.Text = eventlist[i].NCategory;
                        evca.TextColor = Color.FromHex("#0071b0");
                        evca.FontSize = 12;
                        datestack.Children.Insert(0, evca);

                        Label evda = new Label
                        {
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            VerticalOptions = LayoutOptions.EndAndExpand,
                        };

                        evda.Text = eventlist[i].EDate;
                        evda.TextColor = Color.FromHex("#666666");
                        evda.FontSize = 10;
                        datestack.Children.Insert(1, evda);
                        eventsstack.Children.Insert(t, datestack);
                        t++;
                        eventsstack.Children.Insert(t, getBox());
                        t++;
                    }



                }
                // The link is added whenever the list is non-null, even if no event qualified; in
                // that case the hidden section keeps it out of view.
                eventsstack.Children.Insert(t, AddViewAllEvents(service.EventsTitle));
                t++;
            }
            if (be)
                eventsstack.IsVisible = false;

        }

        /// <summary>
        /// Same layout as displayEvents, applied to newsstack. Here null entries are skipped,
        /// NewsId is checked instead of EventId, dates come from NDate, and a tap opens Newsdetails
        /// with a menu naming category 4.
        /// </summary>
        public void displaynews()
        {
            bool bn = true;
            NewsTitlelbl.Text = service.NewsTitle;
            if (newslist != null)
            {
                int t = 2;
                
                for (int i = 0; i < newslist.Length; i++)
                {
                    // Null entries are skipped, so a sparse array does not throw here.
                    if (newslist[i] != null)
                    {
                        if (newslist[i].Status == true && newslist[i].NewsId != "")
                        {
                            bn = false;
                            TapGestureRecognizer tw = new TapGestureRecognizer();
                            // Local copy so each tap handler opens its own news item rather than
                            // reading the loop index after the loop ends.
                            News curentnews = newslist[i];
                            tw.Tapped += (s, e) =>
                            {
                                Menuitem menu = new Menuitem
                                {
                                    ItemId = 1,
                                    ItemTitle = CurrentLanguage == 1 ? Constants.mNewsTitle_en : Constants.mNewsTitle_fr,
                                    TargetType = typeof(events),
                                    SubCategoryId = 0,
                                    Category = new Category
                                    {
                                        CategoryId = 4,
                                        CategoryTitle = service.NewsTitle,
                                        IconSource = "arrowright.png"
                                    },
                                };
                                var ma = ((MainPage)Application.Current.MainPage);
                                // The last two arguments, 0 and 1, match those passed to
                                // Eventsdetails in displayEvents.
                                ma.Detail = new NavigationPage(new Newsdetails(curentnews, menu, 0, 1));
                            };

                            Label newsTitle = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                
                            };

                            if (newslist[i].Language == 3)
                                newsTitle.HorizontalOptions = LayoutOptions.EndAndExpand;
                            newsTitle.GestureRecognizers.Add(tw);
                            newsTitle.VerticalOptions = LayoutOptions.FillAndExpand;
                            newsTitle.Text = newslist[i].Title;
                            newsTitle.TextColor = Color.FromHex("#0071b0");
                            newsTitle.FontAttributes = FontAttributes.Bold;
                            newsTitle.FontSize = 16;
                            newsstack.Children.Insert(t, newsTitle);
                            t++;
                            
                            // Always inserted; see ShowVideo for when it actually gets content.
                            newsstack.Children.Insert(t, ShowVideo(newslist[i].videos));                            
                            t++;

                            // When this returns null, t is not advanced, so the date row takes the
                            // position the image would have used.
                            var img_news = GetHomeImage(newslist[i].Path, newslist[i].images);
                            if (img_news != null)
                            {
                                newsstack.Children.Insert(t, img_news);
                                img_news.GestureRecognizers.Add(tw);
                                t++;
                            }

                            StackLayout datestack = new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Orientation = StackOrientation.Horizontal
                            };

                            Label newscategory = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.StartAndExpand,
                            };

                            newscategory.Text = newslist[i].NCategory;
                            newscategory.TextColor = Color.FromHex("#0071b0");
                            newscategory.FontSize = 12;
                            datestack.Children.Insert(0, newscategory);

                            Label newsdate = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.EndAndExpand,

                            };

                            newsdate.Text = newslist[i].NDate;
                            newsdate.TextColor = Color.FromHex("#666666");
                            newsdate.FontSize = 10;
                            datestack.Children.Insert(1, newsdate);
                            newsstack.Children.Insert(t, datestack);
                            t++;
                            newsstack.Children.Insert(t, getBox());
                            t++;
                        }
                    }


                }
                // Added after all items whenever the list is non-null; it stays out of view when
                // bn hides the section.
                newsstack.Children.Insert(t, AddViewAllNews(service.NewsTitle));
                t++;
            }
            // Hidden only when no entry passed the null, Status and NewsId checks.
            if (bn)
                newsstack.IsVisible = false;
        }

        /// <summary>
        /// Same layout as the news section, applied to activitiesstack. It checks ActivityId, takes
        /// dates from ADate, and on tap opens Activitiesdetails, whose constructor takes three
        /// arguments instead of four.
        /// </summary>
        public void displayActivities()
        {
            bool ba = true;
            ActivitiesTitlelbl.Text = service.ActivitiesTitle;
            if (activitieslist != null)
            {
                int t = 2;
                for (int i = 0; i < activitieslist.Length; i++)
                {
                    if (activitieslist[i] != null)
                    {
                        if (activitieslist[i].Status == true && activitieslist[i].ActivityId != "")
                        {
                            ba = false;
                            TapGestureRecognizer tw = new TapGestureRecognizer();
                            // Local copy so each handler keeps its own activity.
                            Activities curentact = activitieslist[i];
                            tw.Tapped += (s, e) =>
                            {
                                Menuitem menu = new Menuitem
                                {
                                    ItemId = 1,
                                    ItemTitle = CurrentLanguage == 1 ? Constants.mActivitiesTitle_en : Constants.mActivitiesTitle_fr,
                                    TargetType = typeof(activities),
                                    SubCategoryId = 0,
                                    Category = new Category
                                    {
                                        CategoryId = 4,
                                        CategoryTitle = service.ActivitiesTitle,
                                        IconSource = "arrowright.png"
                                    },
                                };
                                var ma = ((MainPage)Application.Current.MainPage);
                                ma.Detail = new NavigationPage(new Activitiesdetails(curentact, menu, 0));
                            };

                            Label activitytitle = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand
                            };

                            if (activitieslist[i].Language == 3)
                                activitytitle.HorizontalOptions = LayoutOptions.EndAndExpand;
                            activitytitle.GestureRecognizers.Add(tw);
                            activitytitle.VerticalOptions = LayoutOptions.FillAndExpand;
                            activitytitle.Text = activitieslist[i].Title;
                            activitytitle.TextColor = Color.FromHex("#0071b0");
                            activitytitle.FontAttributes = FontAttributes.Bold;
                            activitytitle.FontSize = 16;
                            activitiesstack.Children.Insert(t, activitytitle);
                            t++;

                            activitiesstack.Children.Insert(t, ShowVideo(activitieslist[i].videos));
                            t++;

                            // A null return skips both the insert and the increment.
                            var img_activit = GetHomeImage(activitieslist[i].Path, activitieslist[i].images);
                            if (img_activit != null)
                            {
                                activitiesstack.Children.Insert(t, img_activit);
                                img_activit.GestureRecognizers.Add(tw);
                                t++;
                            }

                            StackLayout datestack = new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Orientation = StackOrientation.Horizontal
                            };

                            Label activityCategory = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.StartAndExpand,
                            };

                            activityCategory.Text = activitieslist[i].NCategory;
                            activityCategory.TextColor = Color.FromHex("#0071b0");
                            activityCategory.FontSize = 12;
                            datestack.Children.Insert(0, activityCategory);

                            Label activitydate = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.EndAndExpand,

                            };

                            activitydate.Text = activitieslist[i].ADate;
                            activitydate.TextColor = Color.FromHex("#666666");
                            activitydate.FontSize = 10;
                            datestack.Children.Insert(1, activitydate);
                            // The row goes in at the current t, and t moves past it before the
                            // separator is inserted.
                            activitiesstack.Children.Insert(t, datestack);

                            t++;
                            activitiesstack.Children.Insert(t, getBox());
                            t++;
                        }
                    }

                }
                // Follows the last activity, or sits directly at index 2 when none qualified and
                // the section is hidden.
                activitiesstack.Children.Insert(t, AddViewAllActivities(service.ActivitiesTitle));
                t++;
            }
            if (ba)
                activitiesstack.IsVisible = false;

        }

        /// <summary>
        /// Same layout applied to clubsstack. It checks ClubId, takes dates from CDate, and on tap
        /// opens Clubsdetails with the current club.
        /// </summary>
        public void displayClubs()
        {
            bool bc = true;
            ClubsTitlelbl.Text = service.ClubsTitle;
            if (clubslist != null)
            {
                int t = 2;

                for (int i = 0; i < clubslist.Length; i++)
                {
                    if (clubslist[i] != null)
                    {
                        if (clubslist[i].Status == true && clubslist[i].ClubId != "")
                        {
                            bc = false;
                            TapGestureRecognizer tw = new TapGestureRecognizer();
                            // Local copy so each handler keeps its own club.
                            Clubs curentclub = clubslist[i];
                            tw.Tapped += (s, e) =>
                            {
                                Menuitem menu = new Menuitem
                                {
                                    ItemId = 1,
                                    ItemTitle = CurrentLanguage == 1 ? Constants.mClubsTitle_en : Constants.mClubsTitle_fr,
                                    TargetType = typeof(clubs),
                                    SubCategoryId = 0,

                                    Category = new Category
                                    {
                                        CategoryId = 4,
                                        CategoryTitle = service.ClubsTitle,
                                        IconSource = "arrowright.png"
                                    },
                                };
                                var ma = ((MainPage)Application.Current.MainPage);
                                ma.Detail = new NavigationPage(new Clubsdetails(curentclub, menu, 0));
                            };

                            Label clubtitle = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,

                            };

                            if (clubslist[i].Language == 3)
                                clubtitle.HorizontalOptions = LayoutOptions.EndAndExpand;
                            clubtitle.GestureRecognizers.Add(tw);
                            clubtitle.VerticalOptions = LayoutOptions.FillAndExpand;
                            clubtitle.Text = clubslist[i].Title;
                            clubtitle.TextColor = Color.FromHex("#0071b0");
                            clubtitle.FontAttributes = FontAttributes.Bold;
                            clubtitle.FontSize = 16;
                            clubsstack.Children.Insert(t, clubtitle);
                            t++;

                            clubsstack.Children.Insert(t, ShowVideo(clubslist[i].videos));
                            t++;


                            // When this returns null, the club shows no image, and its row and
                            // separator shift up one position.
                            var img_clubs = GetHomeImage(clubslist[i].Path, clubslist[i].images);
                            if (img_clubs != null)
                            {
                                clubsstack.Children.Insert(t, img_clubs);
                                img_clubs.GestureRecognizers.Add(tw);
                                t++;
                            }

                            StackLayout datestack = new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Orientation = StackOrientation.Horizontal
                            };

                            Label clubcat = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.StartAndExpand,

                            };

                            clubcat.Text = clubslist[i].NCategory;
                            clubcat.TextColor = Color.FromHex("#0071b0");
                            clubcat.FontSize = 12;
                            datestack.Children.Insert(0, clubcat);

                            Label gdate = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.EndAndExpand,

                            };

                            gdate.Text = clubslist[i].CDate;
                            gdate.TextColor = Color.FromHex("#666666");
                            gdate.FontSize = 10;
                            datestack.Children.Insert(1, gdate);
                            clubsstack.Children.Insert(t, datestack);
                            t++;
                            clubsstack.Children.Insert(t, getBox());
                            t++;
                        }
                    }

                }
                // Added whenever clubslist is non-null.
                clubsstack.Children.Insert(t, AddViewAllClubs(service.ClubsTitle));
                t++;
            }
            if (bc)
                clubsstack.IsVisible = false;

        }

        /// <summary>
        /// Same layout applied to classphotosstack. It checks ClassphotoId, takes dates from CDate,
        /// and on tap opens Classphotosdetails.
        /// </summary>
        public void displayClasses()
        {
            bool bc = true;
            ClassphotosTitlelbl.Text = service.ClassphotosTitle;
            if (classphotoslist != null)
            {
                int t = 2;

                for (int i = 0; i < classphotoslist.Length; i++)
                {
                    if (classphotoslist[i] != null)
                    {
                        if (classphotoslist[i].Status == true && classphotoslist[i].ClassphotoId != "")
                        {
                            bc = false;
                            TapGestureRecognizer tw = new TapGestureRecognizer();
                            // Local copy so each handler keeps its own class photo entry.
                            Classphotos curentclas = classphotoslist[i];
                            tw.Tapped += (s, e) =>
                            {
                                Menuitem menu = new Menuitem
                                {
                                    ItemId = 1,
                                    ItemTitle = CurrentLanguage == 1 ? Constants.mClassphotosTitle_en : Constants.mClassphotosTitle_fr,
                                    TargetType = typeof(clubs),
                                    SubCategoryId = 0,

                                    Category = new Category
                                    {
                                        CategoryId = 4,
                                        CategoryTitle = service.ClassphotosTitle,
                                        IconSource = "arrowright.png"
                                    },
                                };
                                var ma = ((MainPage)Application.Current.MainPage);
                                ma.Detail = new NavigationPage(new Classphotosdetails(curentclas, menu, 0));
                            };


                            Label classstitle = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                
                            };

                            if (classphotoslist[i].Language == 3)
                                classstitle.HorizontalOptions = LayoutOptions.EndAndExpand;
                            classstitle.GestureRecognizers.Add(tw);
                            classstitle.VerticalOptions = LayoutOptions.FillAndExpand;
                            classstitle.Text = classphotoslist[i].Title;
                            classstitle.TextColor = Color.FromHex("#0071b0");
                            classstitle.FontAttributes = FontAttributes.Bold;
                            classstitle.FontSize = 16;
                            classphotosstack.Children.Insert(t, classstitle);
                            t++;

                            classphotosstack.Children.Insert(t, ShowVideo(classphotoslist[i].videos));
                            t++;


                            // When this returns null, the entry shows no image, and t is not
                            // advanced.
                            var img_clas = GetHomeImage(classphotoslist[i].Path, classphotoslist[i].images);
                            if (img_clas != null)
                            {
                                classphotosstack.Children.Insert(t, img_clas);
                                img_clas.GestureRecognizers.Add(tw);
                                t++;
                            }

                            StackLayout datestack = new StackLayout
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                Orientation = StackOrientation.Horizontal
                            };

                            Label classcat = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.StartAndExpand,

                            };

                            classcat.Text = classphotoslist[i].NCategory;
                            classcat.TextColor = Color.FromHex("#0071b0");
                            classcat.FontSize = 12;
                            datestack.Children.Insert(0, classcat);

                            Label gdate = new Label
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.EndAndExpand,

                            };

                            gdate.Text = classphotoslist[i].CDate;
                            gdate.TextColor = Color.FromHex("#666666");
                            gdate.FontSize = 10;
                            datestack.Children.Insert(1, gdate);
                            classphotosstack.Children.Insert(t, datestack);
                            t++;
                            classphotosstack.Children.Insert(t, getBox());
                            t++;
                        }
                    }

                }
                // Added whenever classphotoslist is non-null, after all inserted entries.
                classphotosstack.Children.Insert(t, AddViewAllClassphotos(service.ClassphotosTitle));
                t++;
            }
            // Hidden when no entry qualified.
            if (bc)
                classphotosstack.IsVisible = false;

        }

        /// <summary>
        /// Builds the end-aligned "See more &gt;&gt;" link for events. Text is assigned only for
        /// languages 1 and 2, and the font is 24 on tablets or 12 elsewhere. A tap sets the
        /// MainPage Detail to a new NavigationPage with the events list page. The title argument
        /// becomes the category title of the Menuitem passed to that page.
        /// </summary>
        public Label AddViewAllEvents(String title)
        {
            Label link = new Label()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#0071b0"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12
            };

            if (Device.Idiom == TargetIdiom.Tablet)
                link.FontSize = 24;
            if (CurrentLanguage == 1)
                link.Text = "See more >>";
            if (CurrentLanguage == 2)
                link.Text = "Voir plus >>";

            var moreevents = new TapGestureRecognizer();
            moreevents.Tapped += (sender, e) =>
            {
                Menuitem menu = new Menuitem
                {
                    ItemId = 1,
                    ItemTitle = CurrentLanguage == 1 ? Constants.mEventsTitle_en : Constants.mEventsTitle_fr,
                    TargetType = typeof(events),
                    SubCategoryId = 0,
                    Category = new Category
                    {
                        CategoryId = 3,
                        CategoryTitle = title,
                        IconSource = "arrowright.png"
                    },
                };
                var ma = ((MainPage)Application.Current.MainPage);
                // The list page gets the menu, 0, an empty string and 1, the same trailing pattern
                // the item handlers use for Eventsdetails.
                ma.Detail = new NavigationPage(new events(menu, 0, "", 1));
            };
            link.GestureRecognizers.Add(moreevents);

            return link;
        }
        /// <summary>
        /// Same link construction as AddViewAllEvents, but the tap opens the news list page with
        /// category id 4.
        /// </summary>
        public Label AddViewAllNews(String title)
        {
            Label link = new Label()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#0071b0"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12
            };

            if (Device.Idiom == TargetIdiom.Tablet)
                link.FontSize = 24;
            if (CurrentLanguage == 1)
                link.Text = "See more >>";
            if (CurrentLanguage == 2)
                link.Text = "Voir plus >>";

            var morenews = new TapGestureRecognizer();
            morenews.Tapped += (sender, e) =>
            {
                Menuitem menu = new Menuitem
                {
                    ItemId = 1,
                    ItemTitle = (CurrentLanguage == 1 ? Constants.mNewsTitle_en : Constants.mNewsTitle_fr),
                    TargetType = typeof(news),
                    SubCategoryId = 0,
                    Category = new Category
                    {
                        CategoryId = 4,
                        CategoryTitle = title,
                        IconSource = "arrowright.png"
                    },
                };
                var ma = ((MainPage)Application.Current.MainPage);
                ma.Detail = new NavigationPage(new news(menu, 0, "", 1));
            };
            link.GestureRecognizers.Add(morenews);

            return link;
        }
        /// <summary>
        /// Same link construction; the tap opens the activities list page, whose constructor takes
        /// three arguments.
        /// </summary>
        public Label AddViewAllActivities(String title)
        {
            Label link = new Label()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#0071b0"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12
            };

            if (Device.Idiom == TargetIdiom.Tablet)
                link.FontSize = 24;
            if (CurrentLanguage == 1)
                link.Text = "See more >>";
            if (CurrentLanguage == 2)
                link.Text = "Voir plus >>";

            var moreactivities = new TapGestureRecognizer();
            moreactivities.Tapped += (sender, e) =>
            {
                Menuitem menu = new Menuitem
                {
                    ItemId = 1,
                    ItemTitle = (CurrentLanguage == 1 ? Constants.mActivitiesTitle_en : Constants.mActivitiesTitle_fr),
                    TargetType = typeof(activities),
                    SubCategoryId = 0,
                    Category = new Category
                    {
                        CategoryId = 4,
                        CategoryTitle = title,
                        IconSource = "arrowright.png"
                    },
                };
                var ma = ((MainPage)Application.Current.MainPage);
                ma.Detail = new NavigationPage(new activities(menu, 0, ""));
            };
            link.GestureRecognizers.Add(moreactivities);
            return link;
        }
        /// <summary>
        /// Same link construction; the tap opens the clubs list page with the menu, 0 and an empty
        /// string.
        /// </summary>
        public Label AddViewAllClubs(String title)
        {
            Label link = new Label()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#0071b0"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12
            };

            if (Device.Idiom == TargetIdiom.Tablet)
                link.FontSize = 24;
            if (CurrentLanguage == 1)
                link.Text = "See more >>";
            if (CurrentLanguage == 2)
                link.Text = "Voir plus >>";

            var moreclubs = new TapGestureRecognizer();
            moreclubs.Tapped += (sender, e) =>
            {
                Menuitem menu = new Menuitem
                {
                    ItemId = 1,
                    ItemTitle = (CurrentLanguage == 1 ? Constants.mClubsTitle_en : Constants.mClubsTitle_fr),
                    TargetType = typeof(news),
                    SubCategoryId = 0,
                    Category = new Category
                    {
                        CategoryId = 4,
                        CategoryTitle = title,
                        IconSource = "arrowright.png"
                    },
                };
                var ma = ((MainPage)Application.Current.MainPage);
                ma.Detail = new NavigationPage(new clubs(menu, 0, ""));
            };
            link.GestureRecognizers.Add(moreclubs);

            return link;
        }
        /// <summary>
        /// Same link construction; the tap opens the classphotos list page with the menu, 0 and an
        /// empty string.
        /// </summary>
        public Label AddViewAllClassphotos(String title)
        {
            Label link = new Label()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.FromHex("#0071b0"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 12
            };

            if (Device.Idiom == TargetIdiom.Tablet)
                link.FontSize = 24;
            if (CurrentLanguage == 1)
                link.Text = "See more >>";
            if (CurrentLanguage == 2)
                link.Text = "Voir plus >>";

            var moreclassphotos = new TapGestureRecognizer();
            moreclassphotos.Tapped += (sender, e) =>
            {
                Menuitem menu = new Menuitem
                {
                    ItemId = 1,
                    ItemTitle = (CurrentLanguage == 1 ? Constants.mClassphotosTitle_en : Constants.mClassphotosTitle_fr),
                    TargetType = typeof(news),
                    SubCategoryId = 0,
                    Category = new Category
                    {
                        CategoryId = 4,
                        CategoryTitle = title,
                        IconSource = "arrowright.png"
                    },
                };
                var ma = ((MainPage)Application.Current.MainPage);
                ma.Detail = new NavigationPage(new classphotos(menu, 0, ""));
            };
            link.GestureRecognizers.Add(moreclassphotos);

            return link;
        }

        /// <summary>
        /// Grey separator one unit high, inserted after every item. In a vertical StackLayout, the
        /// default Fill horizontal option stretches it across the width despite the 1-unit width
        /// request.
        /// </summary>
        public BoxView getBox()
        {
            BoxView box = new BoxView()
            {
                BackgroundColor = Color.FromHex("#e9ebec"),
                HeightRequest = 1,
                WidthRequest = 1
            };
            return box;

        }

        /// <summary>
        /// Picks one image and returns a CachedImage loading it from Constants.WebSiteURL + Path +
        /// name, joined with no separator added. The name is taken from the first entry with H
        /// equal to "1", otherwise from the first entry, and when there is none the method returns
        /// null. A null list throws on list.Count, which ends the load in loadhomepage's catch.
        /// </summary>
        public FFImageLoading.Forms.CachedImage GetHomeImage(string Path, System.Collections.Generic.List<Images> list)
        {
            String imgname = "";
            FFImageLoading.Forms.CachedImage img = new FFImageLoading.Forms.CachedImage();
            img.Margin = new Thickness(5, 5, 5, 5);            
            img.Aspect = Aspect.AspectFill;

            // On Android this sets FixedOnMeasureBehavior, a static that affects every
            // CachedImage, and sizes the image from the page's current size. Example: on a 400 by
            // 900 page, the request is 390 wide (width minus the 5 + 5 margin) and 290 high (900 /
            // 3 - 10).
            if (Device.RuntimePlatform == "Android")
            {
                FFImageLoading.Forms.CachedImage.FixedOnMeasureBehavior = true;
                img.WidthRequest = Width - 10;
                img.HeightRequest = Height / 3 - 10;
            }

            img.TransformPlaceholders = false;
            img.DownsampleToViewSize = true;
            // Decoding is downsampled to the page width minus 10 and a height of 150, independent
            // of the Android size request above.
            img.DownsampleWidth = Width - 10;
            img.DownsampleHeight = 150;
            img.HorizontalOptions = LayoutOptions.CenterAndExpand;
            img.VerticalOptions = LayoutOptions.StartAndExpand;
            img.LoadingPlaceholder = "loading.png";
            img.ErrorPlaceholder = "error.png";

            // Example: entries a (H "0"), b (H "1") and c (H "1") give b, because setting i to
            // list.Count stops the loop after the first match.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].H == "1")
                {
                    imgname = list[i].N;
                    i = list.Count;
                }
            }
            // Fallback when no entry is marked with H "1": use the first entry's name, if there is
            // one.
            if (list.Count > 0 && imgname == "")
                imgname = list[0].N;


            // An empty name, either from an empty list or from entries whose N is empty, makes the
            // method return null, so the caller inserts nothing.
            if (imgname == "")
            {
                imgname = "menupic.png";
                img = null;
            }
            else
            {
                // The Uri constructor throws if the joined string is not an absolute URI, and
                // loadhomepage's catch handles that.
                Uri u = new Uri(Constants.WebSiteURL + Path + imgname);
                img.Source = ImageSource.FromUri(u);


            }

            return img;
        }

        /// <summary>
        /// Returns a WebView embedding the first video whose H is "1" in an iframe; unlike
        /// GetHomeImage, there is no fallback to the first entry. Sizes come from the page at call
        /// time. Example: on a 400 by 900 page, the iframe is 380 wide and 290 high, and the view
        /// requests a height of 290.
        /// </summary>
        public WebView ShowVideo(System.Collections.Generic.List<Videos> list)
        {
            string linkv = "";            

            WebView wv = new WebView();
            wv.HorizontalOptions = LayoutOptions.FillAndExpand;
            wv.VerticalOptions = LayoutOptions.StartAndExpand;

            double w = Width - 20;
            double h = Height / 3 - 10;

            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].H == "1")
                {
                    linkv = list[i].URL;
                    // Setting i to list.Count ends the loop after the first match.
                    i = list.Count;
                }
            }
            // With no marked video, the WebView is returned without a source or a height request.
            if (linkv != "")
            {
                HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                wv.IsVisible = true;
                // The marked URL is passed through Utils.convertVideoYoutubeLink, and the result
                // becomes the iframe src.
                string embedLink = Utils.convertVideoYoutubeLink(linkv);
                htmlSource.Html = "<iframe width=\"" + w + "\" height=\"" + h + "\" src=\"" + embedLink + "\" frameborder=\"0\" allowfullscreen></iframe>";
                wv.Source = htmlSource;
                wv.HeightRequest = h;
            }
          
            return wv;
        }

        /// <summary>
        /// Switches the language and reloads everything. The title changes only for 1 and 2, so any
        /// other value keeps the previous title.
        /// </summary>
        public void loadlanguage(int lang)
        {
            CurrentLanguage = lang;
            if (lang == 2)
            {
                Title = "Page Principale";
            }
            if (lang == 1)
            {
                Title = "Homepage";
            }

            loadhomepage();
        }

        /// <summary>
        /// Shows a black-masked loading dialog with text from Constants.ld for the current
        /// language. Exceptions are swallowed so that a dialog failure does not stop the load.
        /// </summary>
        public void showLoading()
        {
            try
            {
                UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), MaskType.Black);
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }

        /// <summary>
        /// Paired with showLoading at the end of loadhomepage; failures are swallowed the same way.
        /// </summary>
        public void HideLoading()
        {
            try
            {
                UserDialogs.Instance.HideLoading();
                
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }

        }

        /// <summary>
        /// Empty override; the Disappearing handler from the language constructor is where
        /// base.OnDisappearing gets called.
        /// </summary>
        protected override void OnDisappearing()
        {
        }
    }
}
