/*
 * Shows the details of one activity, either handed in ready or fetched by id. The id constructor
 * calls loadactivities, which shows a loader, awaits Core.GetActivities and then calls
 * HideLoading. HideLoading hides the loader, builds a fixed Menuitem and picks a case: no item, or
 * one item with Status false, shows the no-data text, while one item with Status true goes to
 * LoadActivitiesFromData. LoadActivitiesFromData fills in the description, the date, the videos
 * and a two-per-row image list. currentMenu and SubCategoryId are kept for the back button, which
 * swaps the main page's Detail for the activities list, and tapping an image opens a full-size
 * preview that closes again on a tap or the close button.
 */
using FFImageLoading.Forms;
using LabelHtml.Forms.Plugin.Abstractions;
using torderex.edu.lb.listview;
using torderex.edu.lb.pages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Xamarin.Forms;
namespace torderex.edu.lb
{
	public partial class Activitiesdetails : ContentPage
	{
        /// <summary>
        /// Sub-category passed back to the activities list by the back button; HideLoading resets
        /// it to 0 and LoadActivitiesFromData takes it from its argument.
        /// </summary>
        public int SubCategoryId = 0;
        /// <summary>
        /// Menu entry handed to the activities list by OnButtonClicked; it stays null until
        /// HideLoading or LoadActivitiesFromData sets it.
        /// </summary>
        Menuitem currentMenu;
        /// <summary>
        /// Read from MainPage by the two loading constructors; 1 picks Constants.Nodatastr and any
        /// other value NodatastrFR. It keeps 1 when the parameterless constructor is used.
        /// </summary>
        public int CurrentLanguage = 1;
        ActivitiesService service;
        /// <summary>
        /// Fetch result that HideLoading reads to choose what the page shows.
        /// </summary>
        public Activities[] activitieslist;


        /// <summary>
        /// Builds only the XAML layout: no data is loaded and no button handler is attached.
        /// </summary>
        public Activitiesdetails()
		{
			InitializeComponent();            
        }


      
        public Activitiesdetails(int ActivityId)
        {
            InitializeComponent();
            // The language has to be set before loading starts, because the loader text and every
            // label below are chosen from it.
            CurrentLanguage = ((MainPage)Application.Current.MainPage).CurrentLanguage;
            loadactivities(ActivityId);
        }
        /// <summary>
        /// Runs as async void from the constructor, so the constructor returns before the data
        /// arrives and HideLoading fills the page later. SubCategoryId is still 0 at this point,
        /// since nothing has set it yet.
        /// </summary>
        private async void loadactivities(int ActivityId)
        {
            showLoading();
            service = await Core.GetActivities(1, SubCategoryId, ActivityId, "0,1,2,3");
            activitieslist = service.listactivities;
            HideLoading();
        }
        public void showLoading()
        {
            try
            {
                // Any failure while showing the loader is swallowed, so loading goes on without
                // it.
                Acr.UserDialogs.UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), Acr.UserDialogs.MaskType.Black);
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
                // The loader is hidden before anything else, so the mask cannot stay up if a later
                // step throws into the catch, which shows the error.
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
              // Fixed entry for the activities list, with item 1 and category 3; the back button
              // returns to it whichever activity was loaded.
              Menuitem mnu = new Menuitem() 
                {
                    //Example static data
                    ItemId = 1,
                    ItemTitle = (Utils.GetTous(CurrentLanguage)),
                    TargetType = typeof(activities),
                    SubCategoryId =0 ,
                    Category = new Category()
                    {
                        CategoryId = 3,
                       CategoryTitle= (Utils.GetTitleActivities(CurrentLanguage)),
                        IconSource = "arrowright.png"
                    },
                    


                };
                currentMenu = mnu;
                SubCategoryId = 0;

                //liste vide
                if (activitieslist == null || activitieslist.Length == 0)
                {
                    var lbl = lstView.FindByName<Label>("SmallTextlbl");
                    lbl.Text = CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR;

                    GoBackbtn.Text = UiLang.GoBackBtnText(CurrentLanguage);
                    // In both no-data cases only the back button is wired; the close button and
                    // the help text are set only by LoadActivitiesFromData.
                    GoBackbtn.Clicked += OnButtonClicked;

                    // Here the two titles are joined by three spaces, while LoadActivitiesFromData
                    // joins them with " / ".
                    Title = mnu.Category.CategoryTitle + "   " + mnu.ItemTitle;
                }
                else if (activitieslist.Length == 1 && activitieslist[0].Status == false) //afficher pas des donnees SVP
                {
                    var lbl = lstView.FindByName<Label>("SmallTextlbl");
                    lbl.Text = CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR;

                    GoBackbtn.Text = UiLang.GoBackBtnText(CurrentLanguage);
                    GoBackbtn.Clicked += OnButtonClicked;

                    Title = mnu.Category.CategoryTitle + "   " + mnu.ItemTitle;
                }
                else if (activitieslist.Length == 1 && activitieslist[0].Status == true) //charger l'activité
                {
                    var item = activitieslist[0];
                    LoadActivitiesFromData(item, mnu, 0);
                }
              
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("error:" + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Fills the page from one activity; it is also called directly by the constructor that
        /// takes an Activities. The RemoveAll below changes e.images in place, so the caller's
        /// object also loses its empty-named images.
        /// </summary>
        public void LoadActivitiesFromData(Activities e, Menuitem menu, int SubCatId)
        {
          
            Title = menu.Category.CategoryTitle + " / " + menu.ItemTitle;
            
            currentMenu = menu;
            SubCategoryId = SubCatId;
            
          
            GoBackbtn.Text = UiLang.GoBackBtnText(CurrentLanguage);
            GoBackbtn.Clicked += OnButtonClicked;
            CloseBtn.Clicked += OnCloseClicked;
            helplbl.Text = UiLang.CloseHelpText(CurrentLanguage);

            List<ImagesList> list = new List<ImagesList>();
            // Images are paired two per row, so 5 images give rows (0,1), (2,3) and (4,null).
            // Images with an empty name are left out first, so they take no place in a row.
            e.images.RemoveAll(x => x.N == "");
            for (int i = 0; i < e.images.Count; i+=2)
            {
                if (e.images[i].N != "")
                {
                    
                    ImagesList row = new ImagesList();
                    // new Uri throws on a string that is not an absolute URI; on the HideLoading
                    // path the catch then shows that as an error alert.
                    row.Image =  (new Uri(Constants.WebSiteURL + e.Path + e.images[i].N)).ToString();
                    // With an odd count, the last row gets a null second image.
                    row.Image1 = i+1 < e.images.Count ? (new Uri(Constants.WebSiteURL + e.Path + e.images[i + 1].N)).ToString() : null;

                    list.Add(row);
                }
            }

            HtmlLabel txLabel = new HtmlLabel();
            txLabel.FontSize = 14;
            double txMarg = 20;
            // Example: a 400 by 900 main page gives a width of 390 and a height of 900 / 3 - 10 =
            // 290, which size each video.
            double width = ((MainPage)Application.Current.MainPage).Width - 10;
            double height = ((MainPage)Application.Current.MainPage).Height / 3-10;
            txLabel.Margin = new Thickness(txMarg, 10, txMarg, 10);
            txLabel.Text = e.Longdescription;
            txLabel.IsVisible = true;
            txLabel.VerticalOptions = LayoutOptions.StartAndExpand;
            // Insert rather than Add puts the description ahead of any children DetailsContent
            // already has.
            DetailsContent.Children.Insert(0, txLabel);

            Label dateLabel = new Label();
            dateLabel.Margin = new Thickness(txMarg, 1, txMarg, 1);
            dateLabel.FontSize = 11;
            dateLabel.TextColor = Color.FromHex("#666666");
            dateLabel.Text = "Date : "+e.ADate;
            DetailsContent.Children.Insert(1, dateLabel);

            int videoIndex = 2;
            for (int i = 0; i < e.videos.Count; i++)
            {
                // Skips a null URL, an empty one and the literal text "Null".
                if(e.videos[i].URL != null && e.videos[i].URL != "" && e.videos[i].URL != "Null" )
                {
                    WebView webview = new WebView();
                    HtmlWebViewSource htmlSource = new HtmlWebViewSource();
                    webview.IsVisible = true;
                    string link = Utils.convertVideoYoutubeLink(e.videos[i].URL);
                    // The same width and height go into both the iframe attributes and the WebView
                    // requests, so the frame matches the view.
                    htmlSource.Html = "<iframe width=\"" + width + "\" height=\"" + height + "\" src=\"" + link + "\" frameborder=\"0\" allowfullscreen></iframe>";
               
                    webview.Source = htmlSource;
                    webview.WidthRequest = width;
                    webview.HeightRequest = height;
                    webview.VerticalOptions = LayoutOptions.FillAndExpand;
                    webview.HorizontalOptions = LayoutOptions.CenterAndExpand;

                    // Example: with three videos where the second has no URL, the web views go to
                    // positions 2 and 3.
                    DetailsContent.Children.Insert(videoIndex++, webview);
                }
            }

            // The title goes into the label found by name inside lstView, and the image rows
            // become that list's items.
            var lbl = lstView.FindByName<Label>("SmallTextlbl");
            lbl.Text = e.Title;
            lstView.ItemsSource = list;
        }
        /// <summary>
        /// Shows an activity that is already in hand, with no fetch and no loader.
        /// </summary>
        public Activitiesdetails(Activities e,Menuitem menu, int SubCatId)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)Application.Current.MainPage).CurrentLanguage;
            LoadActivitiesFromData(e, menu, SubCatId);
        }
        /// <summary>
        /// Rebuilds the activities list for the stored menu and sub-category and sets it, inside a
        /// new NavigationPage, as MainPage's Detail.
        /// </summary>
        private void OnButtonClicked(object sender, EventArgs e)
        {
        
            ((MainPage)Application.Current.MainPage).Detail = new NavigationPage(new activities(currentMenu, SubCategoryId, ""));
        }

        /// <summary>
        /// Opens the preview overlay for the tapped image; a sender that is not a CachedImage fails
        /// the cast and ends in the alert.
        /// </summary>
        async void OnTapGestureRecognizerTapped(object sender, EventArgs args)
        {
            try
            {
                CachedImage ima = (CachedImage)sender;
                PreviewImage.Source = null;
                // The source is cleared and only reassigned after 200 ms, so the preview passes
                // through an empty state even when the same image is tapped again.
                await Task.Delay(200);
                PreviewImage.Source = ima.Source;
                PreviewImage.IsVisible = true;
                // HiddLayout holds the preview, and contentLayout is hidden so that only the
                // overlay shows.
                HiddLayout.IsVisible = true;
                contentLayout.IsVisible = false;
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("error:" + ex.Message.ToString());
            }
        }
        void OnPreviewTapped(object sender, EventArgs args)
        {
            try
            {
                // The cast comes first, so a sender that is not an Image ends in the alert and
                // leaves the preview open.
                var image = (Image)sender;
                // Null arguments are passed because OnCloseClicked does not read them.
                OnCloseClicked(null, null);
            }
            catch (Exception ex)
            {
                Acr.UserDialogs.UserDialogs.Instance.Alert("error:" + ex.Message.ToString());
            }
        }
        void OnCloseClicked(object sender, EventArgs e)
        {
            try
            {

                // Undoes what OnTapGestureRecognizerTapped shows; the image source stays set until
                // the next tap clears it.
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
