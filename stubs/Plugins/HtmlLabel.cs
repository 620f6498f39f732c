// Stand-in for the Xam.Plugin.HtmlLabel package (LabelHtml.Forms.Plugin), which NuGet does not
// serve here: a Label whose Text is HTML, with PlainText giving that text without its tags.
// No namespace here may start with "HtmlLabel": it would hide the type in the app's pages.
using System.Net;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace LabelHtml.Forms.Plugin.Abstractions
{
    public class HtmlLabel : Label
    {
        /// <summary>
        /// Text without tags: br, p, div and li start new lines, other tags are dropped, runs of
        /// spaces (and source line breaks) become one space, entities are decoded.
        /// </summary>
        public string PlainText
        {
            get
            {
                if (string.IsNullOrEmpty(Text))
                    return "";
                string s = Regex.Replace(Text, @"\s+", " ");
                s = Regex.Replace(s, @"<\s*/?\s*(br|p|div|li)\b[^>]*>", "\n", RegexOptions.IgnoreCase);
                s = Regex.Replace(s, @"<[^>]*>", "");
                s = WebUtility.HtmlDecode(s);
                s = Regex.Replace(s, @"[ \t\u00A0]*\n[ \t\u00A0\n]*", "\n");
                return s.Trim();
            }
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == TextProperty.PropertyName)
                OnPropertyChanged(nameof(PlainText));
        }
    }
}
