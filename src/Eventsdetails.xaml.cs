/*
 * Shows one event's details: an HTML description, a date line, embedded videos, a two-column image
 * grid and a full-screen image preview. There are two ways in. The (Events, Menuitem, SubCatId,
 * page) constructor passes data it already has to LoadEventFromData. The (EventId, page)
 * constructor fetches the event through Core.GetEvents, then HideLoading either shows a no-data
 * message with a home button or renders the single returned event under a fixed menu item. Tapping
 * a grid image hides contentLayout and shows HiddLayout with the preview, and closing reverses
 * this. The back button rebuilds the events list from currentMenu, SubCategoryId and CurrentPage.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using LabelHtml.Forms.Plugin.Abstractions;
using torderex.edu.lb.listview;
using torderex.edu.lb.pages;
using Acr.UserDialogs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torderex.edu.lb
{
    public partial class Eventsdetails : ContentPage
    {
        /// <summary>
        /// On the EventId path this is still 0 when GetEvents runs, because that constructor never
        /// sets it.
        /// </summary>
        public int SubCategoryId;
        private Menuitem currentMenu;
        private EventsService service;
        public Events[] eventlist;
        /// <summary>
        /// Both constructors copy the language from MainPage, and a value of 1 selects
        /// Constants.Nodatastr instead of NodatastrFR.
        /// </summary>
        public int CurrentLanguage = 1, CurrentPage = 1;
        /// <summary>
        /// Builds only the XAML, with no handlers wired and no content loaded.
        /// </summary>
        public Eventsdetails()
        {
            InitializeComponent();
        }
        public Eventsdetails(int EventId,int page)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)Application.Current.MainPage).CurrentLanguage;
            CurrentPage = page;
            // loadevent is async void, so the constructor returns before any data arrives and the
            // loading dialog covers the wait.
            loadevent(EventId);
        }
        private async void loadevent(int EventId)
        {
            showLoading();           
            service = new EventsService();
            // HideLoading both closes the dialog and renders eventlist, so it has to run after
            // eventlist is assigned.
            service = await Core.GetEvents(1, SubCategoryId, EventId,"0,1,2,3");
            eventlist = service.listevents;
            HideLoading();
        }
        /// <summary>
        /// Builds every dynamic part of the page, inserting children into EventContent at fixed
        /// indexes 0, 1 and 2 onward. Calling it also changes the caller's e.images list in place.
        /// </summary>
        public void LoadEventFromData(Events e,Menuitem menu,int SubCatId)
        {
            Title = menu.Category.CategoryTitle + " / " + menu.ItemTitle;
            currentMenu = menu;
            SubCategoryId = SubCatId;
            GoBackbtn.Text = UiLang.GoBackBtnText(CurrentLanguage);
            GoBackbtn.Clicked += OnButtonClicked;
            CloseBtn.Clicked += OnCloseClicked;
            helplbl.Text = UiLang.CloseHelpText(CurrentLanguage);
            List<ImagesList> list = new List<ImagesList>();
           
            // Images are laid out two per row. Five images give rows (0,1), (2,3) and (4,null).
            // Images with an empty name are left out first, so they take no place in a row.
            e.images.RemoveAll(x => x.N == "");
            for (int i = 0; i < e.images.Count; i = i + 2)
            {
                if (e.images[i].N != "")
                {
                    ImagesList row = new ImagesList();
                    // The URL is the site root, then e.Path, then the image name. Passing it
                    // through Uri throws UriFormatException when it is malformed, and that is only
                    // caught when HideLoading is the caller.
                    row.Image = new Uri((Constants.WebSiteURL + e.Path + e.images[i].N)).ToString();
                    // With 3 images the loop reaches i = 2, and 3 < 3 is false, so Image1 is null
                    // for that last row.
                    row.Image1 = (i + 1) < e.images.Count ? new Uri((Constants.WebSiteURL + e.Path + e.images[i + 1].N)).ToString() : null;
                    list.Add(row);
                }
            }
            // The video size comes from MainPage: width minus 10, and a third of the height minus
            // 10. A 400 by 800 page gives 390 by about 256.67.
            double VideoW = ((MainPage)Application.Current.MainPage).Width - 10;
            double VideoH = ((MainPage)Application.Current.MainPage).Height / 3 - 10;
            HtmlLabel txLabel = new HtmlLabel();
            txLabel.FontSize = 14;
            double txMarg = 20;
            txLabel.Margin = new Thickness(txMarg, 10, txMarg, 10);
            txLabel.Text = e.Longdescription;
            txLabel.IsVisible = true;
            txLabel.VerticalOptions = LayoutOptions.StartAndExpand;
            
            EventContent.Children.Insert(0, txLabel);
            Label dateLabel = new Label();
            
            dateLabel.Margin = new Thickness(txMarg,1,txMarg,1);
            dateLabel.FontSize = 11;
            dateLabel.TextColor = Color.FromHex("#666666");
            dateLabel.Text = "Date : " + e.EDate;
            EventContent.Children.Insert(1, dateLabel);

            int videoIndex = 2;
            for (int i = 0; i < e.videos.Count; i++)
            {           
                // Videos whose URL is null, empty or the literal text "Null" are skipped and take
                // no index.
                if (e.videos[i].URL != null && e.videos[i].URL != "" && e.videos[i].URL != "Null")
                {
                    var wv = new WebView();
                    var s = new HtmlWebViewSource();
                    wv.IsVisible = true;
                    var link = Utils.convertVideoYoutubeLink(e.videos[i].URL);  
                  
                    // The iframe uses the same width and height that the WebView requests, so the
                    // player fills the view.
                    s.Html = "<iframe width=\""+ VideoW + "\" height=\"" + VideoH + "\" src=\"" + link + "\" frameborder=\"0\" allowfullscreen></iframe>";
                    wv.Source = s;
                    wv.WidthRequest = VideoW;
                    wv.HeightRequest = VideoH;
                    wv.VerticalOptions = LayoutOptions.FillAndExpand;
                    wv.HorizontalOptions = LayoutOptions.CenterAndExpand;
                    // Videos go in from index 2 onward, in their order, below the description (0)
                    // and the date (1) and above the children already declared in XAML.
                    EventContent.Children.Insert(videoIndex++, wv);
                }            
            }
            // The title goes into a label looked up by name inside the list view's XAML.
            lstView.FindByName<Label>("SmallTextlbl").Text = e.Title;
            lstView.ItemsSource = list;
        }
        public Eventsdetails(Events e,Menuitem menu,int SubCatId,int page)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)Application.Current.MainPage).CurrentLanguage;
            CurrentPage = page;
            LoadEventFromData(e, menu, SubCatId);
        }
        /// <summary>
        /// Any failure to show the dialog is swallowed, and loading carries on.
        /// </summary>
        public void showLoading()
        {
            try
            {
                UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), MaskType.Black);
            }
            catch (Exception ex)
            {
                ex.Message.ToString();
            }
        }
        public void HideLoading()
        {
            try
            {
                UserDialogs.Instance.HideLoading();
                // A fixed menu item gives the EventId path a title and back target. It overwrites
                // currentMenu and resets SubCategoryId to 0.
                Menuitem mnu = new Menuitem
                {
                    ItemId = 1,
                    ItemTitle = Utils.GetTous(CurrentLanguage),

                    TargetType = typeof(events),
                    SubCategoryId = 0,
                    Category = new Category
                    {
                        CategoryId = 3,
                        CategoryTitle = Utils.GetTitleEvents(CurrentLanguage),
                        IconSource = "arrowright.png"
                    }
                };
                currentMenu = mnu;
                SubCategoryId = 0;
                // A null or empty result shows the no-data text and wires the home button instead
                // of the list button.
                if (eventlist == null || eventlist.Length == 0)
                {
                    lstView.FindByName<Label>("SmallTextlbl").Text = CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR;
                    GoBackbtn.Text = UiLang.GoBackBtnText(CurrentLanguage);
                    GoBackbtn.Clicked += OnButtonHomeClicked;
                    
                    Title = mnu.Category.CategoryTitle + "   " + mnu.ItemTitle;
                }
                else if (eventlist.Length == 1 && eventlist[0].Status == false)
                {
                    lstView.FindByName<Label>("SmallTextlbl").Text = CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR;
                    GoBackbtn.Text = UiLang.GoBackBtnText(CurrentLanguage);
                    GoBackbtn.Clicked += OnButtonHomeClicked;
                    
                    Title = mnu.Category.CategoryTitle + "   " + mnu.ItemTitle;
                } 
                else if (eventlist.Length == 1 && eventlist[0].Status == true)
                {
                    var e = eventlist[0];
                    // LoadEventFromData sets the title again, with " / " as the separator, and
                    // wires GoBackbtn to OnButtonClicked.
                    LoadEventFromData(e, mnu, 0);
                }
            }
            catch (Exception es)
            {
                UserDialogs.Instance.Alert("error:" + es.Message.ToString());
            }
        }
        /// <summary>
        /// Sets a fresh NavigationPage as MainPage.Detail instead of popping, which resets the back
        /// stack to the events list.
        /// </summary>
        private void OnButtonClicked(object sender, EventArgs e)
        {
            (Application.Current.MainPage as MainPage).Detail =
            new NavigationPage(new events(currentMenu,SubCategoryId,"",CurrentPage));
        }
        private void OnButtonHomeClicked(object sender, EventArgs e)
        {
            (Application.Current.MainPage as MainPage).Detail =
            new NavigationPage(new HomePage(CurrentLanguage));
        }
        async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            try
            {
                // The sender is expected to be a CachedImage from a grid row. A failed cast lands
                // in the catch and is shown as an alert.
                var image = ((CachedImage)sender);
                // The preview is blanked for 200 ms before it takes the tapped image's source.
                PreviewImage.Source = null;
                await Task.Delay(200);
                PreviewImage.Source = image.Source;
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
        /// The cast to Image has no other use. A sender that is not an Image throws, and the catch
        /// alerts instead of closing.
        /// </summary>
        void OnPreviewTapped(object sender, EventArgs args)
        {
            try
            {
                var image = ((Image)sender);
                OnCloseClicked(null, null);

            }catch (Exception ex)
            {
                UserDialogs.Instance.Alert("error:" + ex.Message.ToString());
            }
        }
       
        /// <summary>
        /// Reverses the visibility changes made in OnTapGestureRecognizerTapped, and also runs from
        /// CloseBtn and from OnPreviewTapped.
        /// </summary>
        void OnCloseClicked(object sender, EventArgs e)
        {
            try { 
                PreviewImage.IsVisible = false;
                HiddLayout.IsVisible = false;
                contentLayout.IsVisible = true;

            }
            catch (Exception ex)
            {
                UserDialogs.Instance.Alert("error:" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Adds nothing beyond the base behaviour, so no handlers are unwired when the page leaves.
        /// </summary>
        protected override void OnDisappearing()
        {
            
            base.OnDisappearing();
        }
    }
    /// <summary>
    /// One row of the image grid. Image1 is null when the image count is odd and this is the last
    /// row.
    /// </summary>
    public class ImagesList
    {
            public string Image { get; set; }
            public String Image1 { get; set; }
    }
}
