using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Acr.UserDialogs;
using LabelHtml.Forms.Plugin.Abstractions;
using torderex.edu.lb.listview;
using torderex.edu.lb.pages;
using Xamarin.Forms;

namespace torderex.edu.lb
{
    /// <summary>
    /// A content page of the school's site (menu PageId): title, image, HTML text and video.
    /// The static helpers also serve Departement.
    /// </summary>
    public partial class ShowPage : ContentPage
    {
        public int CurrentLanguage;

        public ShowPage(Menuitem item, int PageId, string param)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
            Title = item.Category.CategoryTitle + " / " + item.ItemTitle;
            loadpage(PageId);
        }

        private async void loadpage(int PageId)
        {
            try { UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), MaskType.Black); } catch (Exception e) { e.Message.ToString(); }
            Pages p = await LoadPage(PageId);
            try
            {
                if (p == null)
                {
                    msglbl.IsVisible = true;
                    msglbl.Text = CurrentLanguage == 1 ? Constants.Nodatastr : Constants.NodatastrFR;
                }
                else
                {
                    Render(p, content, true);
                }
            }
            catch (Exception ex)
            {
                Reporter.ReportError(ex, "ShowPage");
            }
            try { UserDialogs.Instance.HideLoading(); } catch (Exception e) { e.Message.ToString(); }
        }

        /// <summary>
        /// Fetches the page and replaces its cached row; when the server fails (no entry, or a
        /// single entry with Status false) the cached copy is returned, or null when there is none.
        /// </summary>
        public static async Task<Pages> LoadPage(int PageId)
        {
            Pages[] list = await Core.GetPage(PageId);
            try
            {
                LocalDatabase db = new LocalDatabase(new ConnectionManager().getConnection());
                Converter convo = new Converter();
                if (list.Length == 0 || (list.Length == 1 && !list[0].Status))
                {
                    PagesLocal local = db.getLocalPage(PageId);
                    return local == null ? null : convo.ConvertToPages(new List<PagesLocal> { local })[0];
                }
                PagesLocal old = db.getLocalPage(PageId);
                if (old != null)
                {
                    db.DeleteLocalPage(old.AutoId);
                }
                db.SavePage(convo.ConvertToLocalPages(new[] { list[0] })[0]);
            }
            catch (Exception ex)
            {
                Reporter.ReportError(ex, "ShowPage");
            }
            return list.Length > 0 && list[0].Status ? list[0] : null;
        }

        /// <summary>
        /// Adds the page's title and HTML long description to the layout, and with media its image
        /// and YouTube video as the detail pages show them.
        /// </summary>
        public static void Render(Pages p, StackLayout layout, bool media)
        {
            double padding = 20;
            layout.Children.Add(new Label { Text = p.Pagetitle, FontSize = 18, FontAttributes = FontAttributes.Bold, Margin = new Thickness(padding, 10, padding, 0) });
            if (media && !string.IsNullOrEmpty(p.Image))
            {
                layout.Children.Add(new Image { Source = ImageSource.FromUri(new Uri(Constants.WebSiteURL + p.Image)), Aspect = Aspect.AspectFit });
            }
            var myHtml = new HtmlLabel();
            myHtml.FontSize = 14;
            myHtml.Margin = new Thickness(padding, 10, padding, 10);
            myHtml.Text = p.Pagelongdescription;
            myHtml.VerticalOptions = LayoutOptions.StartAndExpand;
            layout.Children.Add(myHtml);
            // The literal text "Null" is a missing video, as in the detail pages.
            if (media && !string.IsNullOrEmpty(p.Youtubevideo) && p.Youtubevideo != "Null")
            {
                double width = ((MainPage)Application.Current.MainPage).Width - 10;
                double height = ((MainPage)Application.Current.MainPage).Height / 3 - 10;
                string url = Utils.convertVideoYoutubeLink(p.Youtubevideo);
                HtmlWebViewSource html = new HtmlWebViewSource();
                html.Html = "<iframe width=\"" + width + "\" height=\"" + height + "\" src=\"" + url + "\" frameborder=\"0\" allowfullscreen></iframe>";
                layout.Children.Add(new WebView { Source = html, WidthRequest = width, HeightRequest = height, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.CenterAndExpand });
            }
        }
    }
}
