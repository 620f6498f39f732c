/*
 * Shows the details of one news item. The page is either built from a `News` object it is given,
 * or it fetches the item by id. When fetching, `loadnews` shows a loading dialog and awaits
 * `Core.GetNews`. `HideLoading` then either shows a no-data message with a home button, or hands
 * the single item to `LoadNewsFromData`. That method fills the title, pairs the images into rows
 * for `lstView`, and inserts the HTML body, the date and the video frames into `DetailsContent`.
 * `currentMenu`, `SubCategoryId` and `CurrentPage` are kept so the back button can rebuild the
 * news list at the same category and page, and tapping an image opens a full-screen preview until
 * it is closed.
 */
using Acr.UserDialogs;
using LabelHtml.Forms.Plugin.Abstractions;
using torderex.edu.lb.listview;
using torderex.edu.lb.pages;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace torderex.edu.lb
{
    public partial class Newsdetails : ContentPage
    {
        /// <summary>
        /// Set by `HideLoading` or `LoadNewsFromData`, and read together with `currentMenu` by
        /// `OnButtonClicked` to rebuild the news list for the same menu and subcategory.
        /// </summary>
        public int SubCategoryId = 0;
        private Menuitem currentMenu = null;
        /// <summary>
        /// Copied from `MainPage` in the data-loading constructors. The value 1 selects `Nodatastr`
        /// here, and any other value selects `NodatastrFR`.
        /// </summary>
        public int CurrentLanguage;
        private NewsService service;
        public News[] newslist;
        /// <summary>
        /// Handed back to the news list page on the way back, so that list reopens at the page the
        /// user came from.
        /// </summary>
        public int CurrentPage = 1;
        /// <summary>
        /// Only builds the XAML. No data is loaded, so the fields keep their defaults.
        /// </summary>
        public Newsdetails()
        {
            InitializeComponent();

        }
        public Newsdetails(int NewsId, int page)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)Application.Current.MainPage).CurrentLanguage;
            CurrentPage = page;

           // `loadnews` is async void and is not awaited, so the constructor returns while the
           // fetch is still running.
           loadnews(NewsId);

        }

        /// <summary>
        /// `HideLoading` both dismisses the spinner and renders the result. Calling it only after
        /// the await means the page is filled only once `newslist` has arrived.
        /// </summary>
        private async void loadnews(int NewsId)
        {
            showLoading();
            service = new NewsService();
            service = await Core.GetNews(1, 0, NewsId, "0,1,2,3");
            newslist = service.listnews;
            HideLoading();
        }
        public void showLoading()
        {
            try
            {
                // Any exception from the dialog is caught, so a failure to show the spinner does
                // not stop the fetch.
                UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), MaskType.Gradient);
            }
            catch (Exception e)
            {
                e.Message.ToString();
            }
        }
        public void HideLoading()
        {
            try
            {
                UserDialogs.Instance.HideLoading();
                // A fixed menu entry (item 1, category 4, with the news page as target) supplies
                // the title. It also becomes `currentMenu` for back navigation.
                Menuitem mnu = new Menuitem { ItemId = 1, ItemTitle = Utils.GetTous(CurrentLanguage), TargetType = typeof(news), SubCategoryId = 0, Category = new Category { CategoryId = 4, CategoryTitle = Utils.GetTitleNews(CurrentLanguage),IconSource="arrowright.png" } };
                currentMenu = mnu;
                SubCategoryId = 0;

                // A null or empty result shows the no-data text, and the back button leads to the
                // home page rather than the news list.
                if (newslist == null || newslist.Length == 0)
                {
                    lstView.FindByName<Label>("SmallTextlbl").Text = CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR;
                    GoBackbtn.Text = UiLang.GoBackBtnText(CurrentLanguage);
                    GoBackbtn.Clicked += OnButtonHomeClicked;
                    Title = mnu.Category.CategoryTitle + " / " + mnu.ItemTitle;

                }
                else if (newslist.Length == 1 && !newslist[0].Status)
                {
                    // A single item whose `Status` is false is treated exactly like an empty
                    // result.
                    lstView.FindByName<Label>("SmallTextlbl").Text = CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR;
                    GoBackbtn.Text = UiLang.GoBackBtnText(CurrentLanguage);
                    GoBackbtn.Clicked += OnButtonHomeClicked;
                    Title = mnu.Category.CategoryTitle + " / " + mnu.ItemTitle;

                }
                else if (newslist.Length == 1 && newslist[0].Status)
                {
                    // A single item with `Status` true is rendered using the fixed menu entry and
                    // subcategory 0.
                    News n = newslist[0];
                    LoadNewsFromData(n, mnu, 0);

                }
            }
            catch (Exception e)
            {
                // Any exception thrown while rendering is reported to the user as an alert.
                UserDialogs.Instance.Alert("error:" + e.Message.ToString());
            }
        }


        /// <summary>
        /// Fills the page from one `News` item. The title is only changed when the menu has an
        /// `ItemTitle`. The back button is wired to return to the news list, and `CloseBtn` closes
        /// the image preview.
        /// </summary>
        public void LoadNewsFromData(News n, Menuitem menu, int SubCatId)
        {
            if (menu.ItemTitle != null)
            {
                Title = menu.Category.CategoryTitle + " / " + menu.ItemTitle;
            }

            currentMenu = menu;
            SubCategoryId = SubCatId;
            GoBackbtn.Text = UiLang.GoBackBtnText(CurrentLanguage);
            GoBackbtn.Clicked += OnButtonClicked;
            CloseBtn.Clicked += OnCloseClicked;
            helplbl.Text = UiLang.CloseHelpText(CurrentLanguage);
            List<ImagesList> list = new List<ImagesList>();

            // Images are grouped two per row (Image, Image1); with 5 images the rows are (0,1),
            // (2,3), (4,null). Images with an empty name are left out first, so they take no
            // place in a row.
            n.images.RemoveAll(x => x.N == "");
            for (int i = 0; i < n.images.Count; i += 2)
            {
                if (n.images[i].N != "")
                {
                   

                    ImagesList row = new ImagesList();
                    // Each image URL is `WebSiteURL` followed by the item's `Path` and the file
                    // name. It is passed through `Uri` and back to a string.
                    row.Image = new Uri(Constants.WebSiteURL + n.Path + n.images[i].N) + "";
                    // With an odd number of images, the last row gets a null second slot.
                    row.Image1 = i+1 < n.images.Count ? new Uri(Constants.WebSiteURL + n.Path + n.images[i+1].N)+"" :null ;

                    list.Add(row);

                }

            }
             var  myHtml = new HtmlLabel();
            myHtml.FontSize = 14;
            double txMarg = 20;
            // Every video frame is sized from the main page: its width minus 10, and a third of
            // its height minus 10. For example, a 400×900 page gives 390×290.
            double width = ((MainPage)Application.Current.MainPage).Width - 10;
            double height = ((MainPage)Application.Current.MainPage).Height / 3 - 10;
            myHtml.Margin = new Thickness(txMarg, 10, txMarg, 10);
            myHtml.Text = n.Longdescription;
            myHtml.IsVisible = true;
            myHtml.VerticalOptions = LayoutOptions.StartAndExpand;
            // Fixed order: the HTML body goes at position 0, the date at 1, and videos from
            // position 2 on, one after the other.
            DetailsContent.Children.Insert(0, myHtml);
            var myLabel = new Label();
            myLabel.Margin = new Thickness(txMarg, 1, txMarg, 1);
            myLabel.FontSize = 11;
            myLabel.TextColor = Color.FromHex("#666666");
            myLabel.Text = "Date : " + n.NDate;
            DetailsContent.Children.Insert(1, myLabel);

            // `videoIndex` only advances for videos that are kept, so skipped entries leave no
            // gaps after the date label.
            int videoIndex = 2;
            for (int i = 0; i < n.videos.Count; i++)
            {
                // Entries whose URL is null, empty or the literal text "Null" are skipped.
                if (n.videos[i].URL != null && n.videos[i].URL != "" && n.videos[i].URL != "Null")
                {
                    WebView w = new WebView();
                    HtmlWebViewSource html = new HtmlWebViewSource();
                    w.IsVisible = true;
                    string url = Utils.convertVideoYoutubeLink(n.videos[i].URL);
                    // The iframe is given the same width and height as the `WebView`'s size
                    // request, so the frame fills the view.
                    html.Html = "<iframe width=\"" + width + "\" height=\"" + height + "\" src=\"" + url + "\" frameborder=\"0\" allowfullscreen></iframe>";

                    w.Source = html;
                    w.WidthRequest = width;
                    w.HeightRequest = height;
                    w.VerticalOptions = LayoutOptions.FillAndExpand;
                    w.HorizontalOptions = LayoutOptions.CenterAndExpand;

                    DetailsContent.Children.Insert(videoIndex++, w);
                }
            }

           


            // The item title goes into the `SmallTextlbl` label found inside `lstView`, and the
            // paired image rows become the list's items.
            lstView.FindByName<Label>("SmallTextlbl").Text = n.Title;
            lstView.ItemsSource = list;
       
        }
        /// <summary>
        /// Used when the caller already has the item, so there is no fetch and no loading dialog.
        /// </summary>
        public Newsdetails(News n, Menuitem menu, int SubCatId,int page)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)Application.Current.MainPage).CurrentLanguage;
            CurrentPage = page;
            LoadNewsFromData(n, menu, SubCatId);
        }
        /// <summary>
        /// Replaces `MainPage`'s `Detail` with a new navigation page for the news list, rather than
        /// popping back to an existing one.
        /// </summary>
        void OnButtonClicked(object sender, EventArgs e)
        {

            ((MainPage)Application.Current.MainPage).Detail = new NavigationPage(new news(currentMenu, SubCategoryId, "",CurrentPage));

        }
        void OnButtonHomeClicked(object sender, EventArgs e)
        {
            ((MainPage)Application.Current.MainPage).Detail = new NavigationPage(new HomePage(CurrentLanguage));

        }
        /// <summary>
        /// Shows the tapped image full screen. The source is cleared and set again after 200 ms, so
        /// the preview is assigned anew on every tap. The content layout is then hidden behind the
        /// overlay. A sender that is not a `CachedImage` throws on the cast, and that exception is
        /// shown as an alert.
        /// </summary>
        async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            try
            {
                var c = (FFImageLoading.Forms.CachedImage)sender;
                PreviewImage.Source = null;
                await Task.Delay(200);
                PreviewImage.Source = c.Source;
                PreviewImage.IsVisible = true;
                HiddLayout.IsVisible = true;
                contentLayout.IsVisible = false;
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Alert("error:" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Tapping the preview closes it by calling `OnCloseClicked` directly. The cast to `Image`
        /// throws for any other sender, and that is caught.
        /// </summary>
        private void OnPreviewTapped(object sender, EventArgs args)
        {
            try
            {
                var c = (Image)sender;
                OnCloseClicked(null, null);
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("error:" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Reverses the tap handler: it hides the preview and its overlay and shows the content
        /// again.
        /// </summary>
        private void OnCloseClicked(object sender, EventArgs e)
        {
            try
            {
                PreviewImage.IsVisible = false;
                HiddLayout.IsVisible = false;
                contentLayout.IsVisible = true;
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("error:" + ex.Message.ToString());
            }
        }


       

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        
    }
}
