namespace torderex.edu.lb.pages
{
    using System;
    using pages = torderex.edu.lb;

    using Acr.UserDialogs;

    using torderex.edu.lb.listview;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    using Plugin.DeviceInfo;
    using Com.OneSignal;

    public partial class MainPage : MasterDetailPage
    {
        /// <summary>
        /// Language code passed to the home page, menu and loading text; 1 is the default.
        /// </summary>
        public int CurrentLanguage = 1;
        public UserProfile member; 
        public int ENEnabled = 1;
        public int FREnabled = 1;
        public int AREnabled = 1;
        public string EventsTitle = "";
        public string NewsTitle = "";
        public string ClubsTitle = "";
        public string ClassphotosTitle = "";
        public string ActivitiesTitle = "";

        /// <summary>
        /// Default entry: language 1 and no member profile.
        /// </summary>
        public MainPage()
        {
            CurrentLanguage = 1;
            InitializeComponent();
            menuPage.ListView.ItemSelected += OnItemSelected;
                // Home page loads its language text before the first appearance.
                homePage.loadlanguage( CurrentLanguage);
        }
        /// <summary>
        /// Shows the loading dialog, then loads the menu in the current language; the dialog is
        /// closed through HideLoading.
        /// </summary>
        protected override void OnAppearing()
        {
            this.showLoading();
            menuPage.loadMenustarter(CurrentLanguage);
        }
        /// <summary>
        /// Entry with a signed-in profile and a chosen language; lang is stored before
        /// InitializeComponent so anything built during it sees the same value.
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
        public MenuPage GetMenu()
        {
            return menuPage;
        }
        /// <summary>
        /// Replaces the detail with a fresh NavigationPage for the tapped item, so back navigation
        /// never returns to the previous section.
        /// </summary>
        private async void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
	        var item = e.SelectedItem as listview.Menuitem;
	        if (item != null)
	        {
		        if (item.TargetType != null)
		        {
			        // If the detail's root page is a Schedule, its closing routine is awaited
			        // before the page is replaced.
			        if (Detail.Navigation.NavigationStack.Count > 0)
			        {
				        Page P = Detail.Navigation.NavigationStack[0];
				        if (P.GetType() == typeof(pages.Schedule))
				        {
					        await ((Schedule) P).closing_func(this, null);
				        }
			        }

			        // Every branch clears the selection so the same row can be tapped again to
			        // reload it, and closes the side menu.
			        if (item.TargetType == typeof(Administration))
			        {
				        String lang = "";
				        Detail =
					        new NavigationPage(new Administration(item, lang))
						        ;
                         menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(Agenda))
			        {
				        String lang = "";
				        Detail =
					        new NavigationPage(new pages.Agenda(item, lang))
						        ;
                         menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(Contactus))
			        {
				        String lang = "";
				        Detail =
					        new NavigationPage(new pages.Contactus(item, lang))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(Departement))
			        {
				        String lang = "";
				        Detail =
					        new NavigationPage(new pages.Departement(item, lang))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(events))
			        {
				        // SubCategoryId 0 is the all-events entry; 1 to 7 filter by event kind.
				        int subcat = item.SubCategoryId;
				        String lang = "";


				        Detail =
					        new NavigationPage(new pages.events(item, subcat, lang, 1))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(myaccount))
			        {
				        String lang = "";
				        Detail =
					        new NavigationPage(new pages.myaccount(item, lang))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(news))
			        {
				        // SubCategoryId 0 is the all-news entry; 1 to 6 filter by news kind.
				        int subcat = item.SubCategoryId;
				        String lang = "";


				        Detail =
					        new NavigationPage(new pages.news(item, subcat, lang, 1))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(notifications))
			        {
				        String lang = "";
				        Detail =
					        new NavigationPage(new pages.notifications(item, lang))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(SecondDepartment))
			        {
				        String lang = "";
				        Detail =
					        new NavigationPage(new pages.SecondDepartment(item, lang))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(Settingspage))
			        {
				        String lang = "";
				        Detail =
					        new NavigationPage(new pages.Settingspage(item, lang))
						        ;
                         menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(ShowPage))
			        {
				        // PageId picks which content page to fetch.
				        int pageId = item.PageId;
				        String lang = "";


				        Detail =
					        new NavigationPage(new pages.ShowPage(item, pageId, lang))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(ShowPdf))
			        {

				        var dt = item.param;
				        Detail =
					        new NavigationPage(new pages.ShowPdf(item, item.param))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(Teachers))
			        {
				        String lang = "";
				        Detail =
					        new NavigationPage(new pages.Teachers(item, lang))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(activities))
			        {
				        var dt = item.param;
				        var p = item.SubCategoryId;
				        Detail =
					        new NavigationPage(new pages.activities(item, p, dt))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(classphotos))
			        {
				        var dt = item.param;
				        var p = item.SubCategoryId;
				        Detail =
					        new NavigationPage(new pages.classphotos(item, p, dt))
						        ;
                                       menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(clubs))
			        {
				        var dt = item.param;
				        var p = item.SubCategoryId;
				        Detail =
					        new NavigationPage(new pages.clubs(item, p, dt))
						        ;
                                 menuPage.ListView.SelectedItem = null;
				        IsPresented = false;
			        }
			        else if (item.TargetType == typeof(HomePage))
			        {
				        // Home is rebuilt with the current language rather than reusing the page
				        // from start-up.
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
			        // Rows without a target page only show their title.
			        UserDialogs.Instance.Alert("Info", "you have selected " + item.ItemTitle, "OK");
		        }
	        }
        }
        /// <summary>
        /// Any exception from the loading dialog is swallowed so a failed spinner never blocks the
        /// caller.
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

        public void HideLoading()
        {
            UserDialogs.Instance.HideLoading();

        }
    }

}
