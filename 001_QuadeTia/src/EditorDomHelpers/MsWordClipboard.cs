using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace EditorDomHelpers
{
    /// <summary>
    /// Content that Microsoft Word put on the clipboard.
    /// </summary>
    internal static class MsWordClipboard
    {
        /// <summary>
        /// True when the clipboard's HTML was written by Word: it declares Word's XML namespace or
        /// names Word as its generator.
        /// </summary>
        public static bool msWordInClipboard()
        {
            if (!Clipboard.ContainsText(TextDataFormat.Html))
            {
                return false;
            }
            string html = Clipboard.GetText(TextDataFormat.Html);
            return html.IndexOf("urn:schemas-microsoft-com:office:word", StringComparison.OrdinalIgnoreCase) >= 0
                   || Regex.IsMatch(html, "<meta[^>]+content=\"?Microsoft Word", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// The clipboard's Unicode text, as HTML that shows it with its line breaks and spaces.
        /// </summary>
        public static string GetUnicodeText()
        {
            return App.DesignTime.HtmlTextEncoder.EncodeHtmlWhitespace(Clipboard.GetText(TextDataFormat.UnicodeText));
        }
    }
}
