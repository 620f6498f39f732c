/*
 * Hosts the app's master-detail shell: a menu page as master and a detail area that is replaced
 * whenever a menu entry is picked. Construction wires the menu list's ItemSelected to
 * OnItemSelected and loads the home page in the current language; each time the page appears it
 * shows a loading dialog and asks the menu to load for that language. OnItemSelected lets an open
 * Schedule page close itself, then builds the page matching the entry's TargetType, wraps it in a
 * NavigationPage as the new Detail, clears the selection and closes the menu.
 */
namespace torderex.edu.lb.pages
{
    using System;

    using Acr.UserDialogs;

    using torderex.edu.lb.listview;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using Plugin.DeviceInfo;
    using Com.OneSignal;

    public partial class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Only the constructors set it; a later change reaches the menu, loading text and home
        /// page only when OnAppearing, showLoading or a HomePage selection next reads it.
        /// </summary>
        public int CurrentLanguage = 1;
        /// <summary>
        /// Profile given to the two-argument constructor; stays null when the parameterless
        /// constructor is used.
        /// </summary>
        public UserProfile member; 
        public int ENEnabled = 1;
        public int FREnabled = 1;
        public int AREnabled = 1;
        public string EventsTitle = "";
        public string NewsTitle = "";
        public string ClubsTitle = "";
        public string ClassphotosTitle = "";
        public string ActivitiesTitle = "";

        public MainPage()
        {
            CurrentLanguage = 1;
            // InitializeComponent creates the XAML-named menuPage and homePage, so the
            // subscription and language load below must come after it.
            InitializeComponent();
            // Subscribing here rather than in OnAppearing attaches the handler once per MainPage,
            // even though the page may appear many times.
            menuPage.ListView.ItemSelected += OnItemSelected;
                homePage.loadlanguage( CurrentLanguage);
        }
        /// <summary>
        /// Runs on every appearance, so the menu is reloaded each time; the loading dialog shown
        /// first stays up until HideLoading is called.
        /// </summary>
        protected override void OnAppearing()
        {
            this.showLoading();
            menuPage.loadMenustarter(CurrentLanguage);
        }
        /// <summary>
        /// Works like the parameterless constructor but takes a profile and a language;
        /// CurrentLanguage is set both before and after InitializeComponent.
        /// </summary>
        public MainPage(UserProfile m, int lang)
        {
            CurrentLanguage = lang;

            InitializeComponent();
            member = m;
            CurrentLanguage = lang;


            menuPage.ListView.ItemSelected += OnItemSelected;
                homePage.loadlanguage(lang);
        }
        /// <summary>
        /// Gives other code access to the menu page created from XAML.
        /// </summary>
        public MenuPage GetMenu()
        {
            return menuPage;
        }
        /// <summary>
        /// async void because it is an event handler, so the ListView cannot await it and
        /// exceptions from closing_func or a page constructor are not returned to the sender.
        /// </summary>
        private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
	        var item = e.SelectedItem as listview.Menuitem;
	        // Clearing SelectedItem below raises ItemSelected again with a null item; this check
	        // turns that second call into a no-op.
	        if (item != null)
	        {
		        // An entry without a page type does not navigate and falls through to the info
		        // alert at the end.
		        if (item.TargetType != null)
		        {
			        // Only the root page of the current detail stack is checked, so a Schedule
			        // pushed deeper is not asked to close.
			        if (Detail.Navigation.NavigationStack.Count > 0)
			        {
				        Page P = Detail.Navigation.NavigationStack[0];
				        // On an exact type match the Schedule runs closing_func with this MainPage
				        // as sender, and it is awaited before Detail is replaced.
				        if (P.GetType() == typeof(Schedule))
				        {
					        await ((Schedule) P).closing_func(this, null);
				        }
			        }

			        // Each branch builds a new page instance, so reopening an entry constructs its
			        // page again; branch order does not matter because each test is an exact type
			        // comparison.
			        if (item.TargetType == typeof(Administration))
			        {
				        Detail =
					        new NavigationPage(new Administration(item, ""))
						        ;
                         // Setting SelectedItem to null lets the same entry be chosen again, since
                         // ItemSelected fires only when the selection changes.
                         menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(Agenda))
			        {
				        Detail =
					        new NavigationPage(new Agenda(item, ""))
						        ;
                         menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(Contactus))
			        {
				        Detail =
					        new NavigationPage(new Contactus(item, ""))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(Departement))
			        {
				        Detail =
					        new NavigationPage(new Departement(item, ""))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(events))
			        {
				        // SubCategoryId picks the kind of event: "Conférences" has 2 and yields
				        // new events(item, 2, "", 1), while "All event" has 0.
				        int subcat = item.SubCategoryId;


				        Detail =
					        new NavigationPage(new events(item, subcat, "", 1))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(myaccount))
			        {
				        Detail =
					        new NavigationPage(new myaccount(item, ""))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(news))
			        {
				        int subcat = item.SubCategoryId;


				        Detail =
					        new NavigationPage(new news(item, subcat, "", 1))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(notifications))
			        {
				        Detail =
					        new NavigationPage(new notifications(item, ""))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(SecondDepartment))
			        {
				        Detail =
					        new NavigationPage(new SecondDepartment(item, ""))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(Settingspage))
			        {
				        Detail =
					        new NavigationPage(new Settingspage(item, ""))
						        ;
                         menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(ShowPage))
			        {
				        // PageId selects the content page; for example "Historique" opens ShowPage
				        // with 13.
				        int pageId = item.PageId;


				        Detail =
					        new NavigationPage(new ShowPage(item, pageId, ""))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(ShowPdf))
			        {

				        // param carries the PDF location from the menu entry as the page's second
				        // argument.
				        Detail =
					        new NavigationPage(new ShowPdf(item, item.param))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(Teachers))
			        {
				        Detail =
					        new NavigationPage(new Teachers(item, ""))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(activities))
			        {
				        // activities, classphotos and clubs each receive both SubCategoryId and
				        // param from the entry.
				        Detail =
					        new NavigationPage(new activities(item, item.SubCategoryId, item.param))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(classphotos))
			        {
				        Detail =
					        new NavigationPage(new classphotos(item, item.SubCategoryId, item.param))
						        ;
                                       menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(clubs))
			        {
				        Detail =
					        new NavigationPage(new clubs(item, item.SubCategoryId, item.param))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(HomePage))
			        {
				        // HomePage takes only the current language, not the menu entry.
				        Detail = new NavigationPage(new HomePage(this.CurrentLanguage));
                         menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else
			        {
				        UserDialogs.Instance.Alert("fuck");
			        }
		        }
		        else
		        {
			        // Reached by entries such as "Photos de classe" or "M U N", which have no
			        // TargetType.
			        UserDialogs.Instance.Alert("Info", "you have selected " + item.ItemTitle, "OK");
		        }
	        }
        }
        /// <summary>
        /// Shows a loading dialog with a clear mask, its text chosen by Constants.ld for
        /// CurrentLanguage; any exception from showing it is caught, so OnAppearing still goes on
        /// to load the menu.
        /// </summary>
        public void showLoading()
        {
            try
            {
                UserDialogs.Instance.ShowLoading(Constants.ld(this.CurrentLanguage), MaskType.Clear);

            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }

        /// <summary>
        /// Closes the dialog opened by showLoading.
        /// </summary>
        public void HideLoading()
        {
            UserDialogs.Instance.HideLoading();

        }
    }

}
