/*
 * Shows a PDF from a URL. The constructor sets the title from the menu item and starts loadpdf
 * without waiting for it. loadpdf shows the loading dialog, downloads on a worker thread through
 * the registered IDownloader, hides the dialog, then either alerts or hands the stream to the
 * viewer.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Acr.UserDialogs;
using torderex.edu.lb.listview;
using torderex.edu.lb.pages;
using Xamarin.Forms;

namespace torderex.edu.lb
{
    /// <summary>
    /// A PDF document (the menu item's param is its URL), downloaded by the platform's IDownloader
    /// and shown in the PDF viewer.
    /// </summary>
    public partial class ShowPdf : ContentPage
    {
        public int CurrentLanguage;

        public ShowPdf(Menuitem item, string url)
        {
            InitializeComponent();
            CurrentLanguage = ((MainPage)App.Current.MainPage).CurrentLanguage;
            Title = item.Category.CategoryTitle + " / " + item.ItemTitle;
            // loadpdf is async void, so the constructor returns before the download ends, and
            // failures go to the alert rather than being thrown.
            loadpdf(url);
        }

        private async void loadpdf(string url)
        {
            try { UserDialogs.Instance.ShowLoading(Constants.ld(CurrentLanguage), MaskType.Black); } catch (Exception e) { e.Message.ToString(); }
            Stream stream = null;
            string error = "";
            try
            {
                // A URL that is not absolute throws here, and its message ends up in the alert.
                string name = Path.GetFileName(new Uri(url).AbsolutePath);
                // The download blocks, so it runs off the UI thread.
                stream = await Task.Run(() => DependencyService.Get<IDownloader>().DownloadPdfStream(url, name));
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            try { UserDialogs.Instance.HideLoading(); } catch (Exception e) { e.Message.ToString(); }
            // Both a thrown download and a downloader returning null land here; in the null case
            // the error text stays empty.
            if (stream == null)
            {
                // Language 1 gets English; every other language gets French.
                UserDialogs.Instance.Alert((CurrentLanguage == 1 ? "The document could not be downloaded. " : "Le document n'a pas pu être téléchargé. ") + error, CurrentLanguage == 1 ? "Error" : "Erreur", "ok");
                return;
            }
            pdfViewer.LoadDocument(stream);
        }
    }
}
