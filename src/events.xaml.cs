/*
 * Shows one page of events for a subcategory. loadevents fetches the page through Core.GetEvents,
 * then HideLoading chooses the data. An empty or failed response falls back to the local database;
 * a good one is cached locally, and loading page 1 clears the cache first. HideLoading then fills
 * the list header and rows and updates the paging footer. Pull-to-refresh returns to page 1. Load
 * more moves to the next page and wraps to 1 after the last. Tapping an event opens Eventsdetails
 * with the current menu, subcategory and page, so that page can return here.
 */
using torderex.edu.lb.listview;
using Syncfusion.SfCalendar.XForms;
using System;
using System.Collections;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Acr.UserDialogs;
using torderex.edu.lb.pages;

namespace torderex.edu.lb
{
    public partial class events : ContentPage
    {
        /// <summary>
        /// Static, so one ConnectionManager is shared by every instance. It is initialized before
        /// the instance field db that uses it.
        /// </summary>
        public static ConnectionManager c = new ConnectionManager();
        public Events[] eventlist;
        public Converter convo = new Converter();
        public EventsService service = new EventsService();
        public LocalDatabase db = new LocalDatabase(c.getConnection());
        public Menuitem currentMenu;
        public int currentlang;
        public int CurrentPage = 1;
        public int NbofPages = 1;
        public int SubCategoryId;
        public int Totalrows;
        /// <summary>
        /// Nothing in this class assigns EventId, so unless it is set from outside, every request
        /// passes 0.
        /// </summary>
        public int EventId;
        public events()
        {
            InitializeComponent();

            
        }


        /// <summary>
        /// page is the first page requested, which lets the list reopen at the page the user left.
        /// </summary>
        public events(Menuitem m, int SubCategoryId, string param, int page)
        {
            InitializeComponent();
            currentMenu = m;
            // The language must be read before loadevents, because both the request filter and the
            // loading text use it.
            currentlang = ((MainPage)App.Current.MainPage).CurrentLanguage;

            Title = m.Category.CategoryTitle + " / " + m.ItemTitle;


            CurrentPage = page;


            this.SubCategoryId = SubCategoryId;
            listView.ItemsSource = null;
            loadevents();
            listView.ItemSelected += OnItemSelected;
            listView.Refreshing += OnRefresh;
            pagetotal.IsVisible = true;
            loadmore.IsVisible = true;

        }



        private void OnRefresh(object sender, EventArgs e)
        {
            listView.ItemsSource = null;
            CurrentPage = 1;
            loadevents();



        }

        private async void loadevents()
        {





            showLoading();

            service = new EventsService();
            // The last argument is "0,1,2,3," followed by the language, e.g. language 2 gives
            // "0,1,2,3,2". The EventsService created above is replaced by the awaited result.
            service = await Core.GetEvents(CurrentPage, SubCategoryId, EventId, "0,1,2,3,"+ currentlang);
            eventlist = service.listevents;


            HideLoading();
        }

        public void showLoading()
        {

            IsBusy = true;
            listView.IsRefreshing = true;
            UserDialogs.Instance.ShowLoading(Constants.ld(currentlang), MaskType.Black);


        }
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
            var newevents = new List<Events> { };

            try
            {
                // An empty array, or a single element whose Status is false, counts as a failed
                // fetch. The page then shows cached events, filtered by subcategory when
                // SubCategoryId is not 0.
                if (eventlist.Length == 0 || (eventlist.Length == 1 && !eventlist[0].Status))
                {
                    if (SubCategoryId != 0)
                    {
                        var localevents = db.GetEventsLocal(SubCategoryId);
                        eventlist = convo.ConvertToEvents(localevents);

                    }
                    else
                    {
                        var localevents = db.GetEventsLocal();
                        eventlist = convo.ConvertToEvents(localevents);
                    }

                }
                else
                {

                    //save data to database here
                    if (CurrentPage == 1)
                    {
                        // Page 1 replaces the cache, while later pages are added to it. The cache
                        // therefore holds the pages browsed since page 1 was last loaded.
                        db.DeleteAllLocalEvents();
                    }



                    var localevents = convo.ConvertToLocalEvents(eventlist);
                    foreach (var item in localevents)
                    {
                        db.SaveEvent(item);

                    }


                }

            }
            catch (Exception ex)
            {
                // Any failure while caching or reading the cache is reported, and rendering
                // continues with whatever eventlist holds at that point.
                Reporter.ReportError(ex, "Events");
            }



            var header = (Label)listView.Header;



            if (eventlist.Length == 0)
            {


                header.IsVisible = true;
                // Only language 1 gets the English text; every other language gets the French one.
                header.Text = (currentlang == 1) ? Constants.Nodatastr : Constants.NodatastrFR;
            }
            else if (eventlist.Length == 1 && !eventlist[0].Status)
            {


                header.IsVisible = true;
                // For a failed single-element result, that element's Title is shown as the
                // message.
                header.Text = eventlist[0].Title;

            }
            else
            {


                // A non-empty header is reduced to a single space, which keeps it visible but
                // blank above the rows.
                if (header.Text != "")
                {
                    header.Text = " ";
                    header.IsVisible = true;
                }
                for (var i = 0; i < eventlist.Length; i++)
                {
                    newevents.Add(eventlist[i]);
                }
                // A new list is assigned each time, so the rows show only the page just loaded
                // rather than adding to earlier pages.
                listView.ItemsSource = newevents;
            }
            // Paging values change only on a successful service response. With 25 rows on page 2
            // of 3, the footer reads the pgfooter text followed by "25 Page 2 / 3".
            if (service.Status)
            {
                CurrentPage = service.Page;
                NbofPages = service.NbofPages;
                Totalrows = service.Totalrows;
                pagetotal.Text = Constants.pgfooter(currentlang) + Totalrows + " Page " + CurrentPage + " / " + NbofPages;
            }


            IsBusy = false;
            listView.IsRefreshing = false;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

        }



        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as Events;
            if (item != null)
            {
                ((MainPage)Application.Current.MainPage).Detail = new NavigationPage(new Eventsdetails(item, currentMenu, SubCategoryId, CurrentPage));




                ((MainPage)Application.Current.MainPage).IsPresented = false;
                // Clearing the selection lets the same event be tapped again after returning.
                listView.SelectedItem = null;
            }
        }

        /// <summary>
        /// Shows the footer and the load-more control once the last row appears.
        /// </summary>
        void ListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = listView.ItemsSource as IList;
            if (items != null && e.Item == items[items.Count - 1])
            {
                pagetotal.IsVisible = true;
                loadmore.IsVisible = true;
            }
        }
        void OnLoadMoreClicked(object sender, EventArgs e)
        {


            // Wraps around. For example, with NbofPages 3, page 3 becomes 4, which exceeds 3, so
            // the page resets to 1.
            CurrentPage++;
            if (CurrentPage > NbofPages)
            {
                CurrentPage = 1;
            }

            // The rows are cleared before fetching so the old page is not shown while the new one
            // loads.
            listView.ItemsSource = null;

            loadevents();

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }



    }
}
