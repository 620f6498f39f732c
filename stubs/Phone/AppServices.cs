// Stand-in for the phone (stubs/Phone): the app's platform services, IPathManager (the database folder, errors printed) and IDownloader (an HTTP download).
using System;
using System.IO;
using System.Net.Http;
using torderex.edu.lb;

namespace Phone
{
    /// <summary>
    /// The platform's IPathManager: the app's data folder (where torderex.db3 lives) and its error
    /// reports, written to the phone's output as "[error] page: message".
    /// </summary>
    public sealed class PhonePathManager : IPathManager
    {
        readonly PhoneScreen phone;

        public PhonePathManager(PhoneScreen phone)
        {
            this.phone = phone;
        }

        /// <summary>The data folder, whatever is asked (the app asks with "").</summary>
        public string getpath(string text)
        {
            Directory.CreateDirectory(phone.DataFolder);
            return phone.DataFolder;
        }

        public void reportError(Exception ex, string page)
        {
            phone.WriteLine("[error] " + page + ": " + (ex == null ? "" : ex.Message));
        }
    }

    /// <summary>The platform's IDownloader: an HTTP GET of the URL, the body as a MemoryStream.</summary>
    public sealed class PhoneDownloader : IDownloader
    {
        static readonly HttpClient http = new HttpClient();

        public Stream DownloadPdfStream(string URL, string documentName)
        {
            // The app calls this on the main thread and uses the stream at once, as a phone's
            // downloader blocks; HttpClient does not need the main thread to finish.
            byte[] body = http.GetByteArrayAsync(URL).GetAwaiter().GetResult();
            return new MemoryStream(body);
        }
    }
}
