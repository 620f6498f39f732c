/*
 * Shows one page of news, either all news or one subcategory. loadnews fetches the page through
 * Core.GetNews, then HideLoading picks server or cached data. It refreshes the local cache, fills
 * the header and rows, and updates the paging footer. The parameterless constructor lists all news
 * with a title in the current language. The other constructor takes its title and subcategory from
 * a menu item and opens at a given page. Refresh, load more and item selection follow the same
 * paging rules as the event list, and selection opens Newsdetails.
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
    public partial class news : ContentPage
    {
        public static ConnectionManager c = new ConnectionManager();
        public News[] newslist;
        public Converter convo = new Converter();
        public NewsService service = new NewsService();
        public LocalDatabase db = new LocalDatabase(c.getConnection());
        /// <summary>
        /// Initialized so that a detail page opened from the parameterless constructor still
        /// receives a Menuitem.
        /// </summary>
        public Menuitem currentMenu = new Menuitem();
        public int currentlang;
        public int CurrentPage = 1;
        public int NbofPages = 1;
        public int SubCategoryId;
        public int Totalrows;
        public int NewsId;
        public news()
        {
            InitializeComponent();
            currentlang = ((MainPage)App.Current.MainPage).CurrentLanguage;
            // Only languages 1 and 2 set a title; any other language keeps the title defined by
            // the page markup.
            if (currentlang == 1)
            {
                Title = " What's new / All news";
            }
            if (currentlang == 2)
            {
                Title = "Quoi de Neuf / Tous les nouvelles ";

            }
            // A SubCategoryId of 0 makes a failed fetch read all cached news instead of a single
            // subcategory.
            SubCategoryId = 0;
            listView.ItemsSource = null;
            loadnews();
            listView.ItemSelected += OnItemSelected;
            listView.Refreshing += OnRefresh;
            pagetotal.IsVisible = true;
            loadmore.IsVisible = true;
        }


        public news(Menuitem m, int SubCategoryId, string param, int page)
        {
            InitializeComponent();
            Title = m.Category.CategoryTitle + " / " + m.ItemTitle;
            currentlang = ((MainPage)App.Current.MainPage).CurrentLanguage;
            currentMenu = m;

            // page is the first page requested, so returning from a news detail can restore the
            // same page.
            CurrentPage = page;
            this.SubCategoryId = SubCategoryId;
            listView.ItemsSource = null;
            loadnews();
            listView.ItemSelected += OnItemSelected;
            listView.Refreshing += OnRefresh;
            pagetotal.IsVisible = true;
            loadmore.IsVisible = true;
        }



        private void OnRefresh(object sender, EventArgs e)
        {
            listView.ItemsSource = null;
            CurrentPage = 1;
            loadnews();



        }

        private async void loadnews()
        {




            showLoading();

            service = new NewsService();
            // Same filter format as the event list, e.g. language 1 gives "0,1,2,3,1". The awaited
            // result replaces the service object created above.
            service = await Core.GetNews(CurrentPage, SubCategoryId, NewsId,"0,1,2,3,"+ currentlang);
            newslist = service.listnews;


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

            // Unlike the rest of this method, this call is outside the try block, so an exception
            // here leaves HideLoading before the list is updated.
            UserDialogs.Instance.HideLoading();
            var newnews = new List<News> { };

            try
            {
                // An empty array, or a single element with Status false, counts as a failed fetch
                // and falls back to the local cache.
                if (newslist.Length == 0 || (newslist.Length == 1 && !newslist[0].Status))
                {
                    if (SubCategoryId != 0)
                    {
                        var localnews = db.GetNewsLocal(SubCategoryId);
                        newslist = convo.ConvertToNews(localnews);
                        


                    }
                    else
                    {
                        var localnews = db.GetNewsLocal();
                        newslist = convo.ConvertToNews(localnews);
                    }

                }
                else
                {

                    //save data to database here
                    if (CurrentPage == 1)
                    {
                        // Loading page 1 replaces the cached news, while later pages are added to
                        // the existing cache.
                        db.DeleteAllLocalNews();
                    }



                    var localnews = convo.ConvertToLocalNews(newslist);
                    foreach (var item in localnews)
                    {
                        db.SaveNews(item);

                    }


                }

            }
            catch (Exception ex)
            {
                // Errors while caching or reading the cache are reported under "news", and display
                // continues with the current newslist.
                Reporter.ReportError(ex, "news");
            }

            var header = (Label)listView.Header;



            // Three display cases: no items shows the no-data text, a single failed item shows its
            // Title, and anything else fills the rows.
            if (newslist.Length == 0)
            {


                header.IsVisible = true;
                header.Text = (currentlang == 1) ? Constants.Nodatastr : Constants.NodatastrFR;
            }
            else if (newslist.Length == 1 && !newslist[0].Status)
            {


                header.IsVisible = true;
                header.Text = newslist[0].Title;

            }
            else
            {


                // A non-empty header is set to a single space so it stays visible without text
                // above the rows.
                if (header.Text != "")
                {
                    header.Text = " ";
                    header.IsVisible = true;
                }
                for (var i = 0; i < newslist.Length; i++)
                {
                    newnews.Add(newslist[i]);
                }
                listView.ItemsSource = newnews;
            }
            // Paging fields and the footer change only when the service reports success, so after
            // a failed fetch they keep their earlier values.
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




        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as News;
            if (item != null)
            {
                ((MainPage)Application.Current.MainPage).Detail = new NavigationPage(new Newsdetails(item, currentMenu, SubCategoryId, CurrentPage));

                ((MainPage)Application.Current.MainPage).IsPresented = false;
                // Resetting the selection lets the same news item be chosen again.
                listView.SelectedItem = null;
            }
        }

        /// <summary>
        /// When the last row appears, the footer and the load-more control are shown.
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


            // Past the last page the counter wraps to 1. For example, with 4 pages, page 4 becomes
            // 5 and is reset to 1.
            CurrentPage++;
            if (CurrentPage > NbofPages)
            {
                CurrentPage = 1;
            }

            // The old rows are cleared so only the newly fetched page is shown once loading
            // finishes.
            listView.ItemsSource = null;

            loadnews();

        }




        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }


    }
}
