// Stand-in for the Syncfusion.SfPdfViewer.XForms package, which NuGet does not serve here: a
// viewer that keeps the loaded document's bytes and shows itself as text (page count and size)
// through Describe(); it draws nothing.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : View
    {
        byte[] document;

        /// <summary>Reads the stream from its position to the end; the stream stays open.</summary>
        public void LoadDocument(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            document = copy.ToArray();
            OnPropertyChanged(nameof(PageCount));
        }

        /// <summary>
        /// The number of page objects ("/Type /Page" or "/Type/Page", not "/Pages"); 0 when
        /// nothing is loaded or the bytes don't start with "%PDF-". Pages inside compressed
        /// object streams are not seen.
        /// </summary>
        public int PageCount
        {
            get
            {
                if (document == null)
                    return 0;
                // Latin-1 maps every byte to one char, so binary parts can't break the search.
                string text = Encoding.GetEncoding("ISO-8859-1").GetString(document);
                if (!text.StartsWith("%PDF-", StringComparison.Ordinal))
                    return 0;
                return Regex.Matches(text, @"/Type ?/Page(?![A-Za-z0-9])").Count;
            }
        }

        public string Describe()
        {
            if (document == null)
                return "no document";
            return "PDF document: " + PageCount + " pages, " + document.Length + " bytes";
        }
    }
}
