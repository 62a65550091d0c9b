using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace App.DesignTime
{
    /// <summary>
    /// The clipboard's HTML format (CF_HTML): a header of "Name:value" lines before the markup,
    /// whose StartFragment and EndFragment give the byte offsets of the part that was copied.
    /// </summary>
    internal class Clipboard
    {
        private Clipboard(string fragment)
        {
            Fragment = fragment;
        }

        /// <summary>
        /// The copied markup, or null when the header gives no valid fragment offsets.
        /// </summary>
        public string Fragment { get; private set; }

        public static Clipboard GetText()
        {
            return new Clipboard(GetFragment(System.Windows.Forms.Clipboard.GetText(TextDataFormat.Html)));
        }

        private static string GetFragment(string data)
        {
            Match start = Regex.Match(data, @"^StartFragment:\s*(\d+)", RegexOptions.Multiline);
            Match end = Regex.Match(data, @"^EndFragment:\s*(\d+)", RegexOptions.Multiline);
            if (!start.Success || !end.Success)
            {
                return null;
            }

            // The offsets count bytes of the format's UTF-8 text. Text that the framework decoded
            // with the system code page (see ConversionSettings) is cut in that code page and
            // stays so, to be decoded again by the caller.
            Encoding encoding = CssRules.ConversionSettings.IsUtf8DecodingRequired ? Encoding.Default : Encoding.UTF8;
            byte[] bytes = encoding.GetBytes(data);
            int startIndex, endIndex;
            if (!int.TryParse(start.Groups[1].Value, out startIndex) || !int.TryParse(end.Groups[1].Value, out endIndex)
                || startIndex > endIndex || endIndex > bytes.Length)
            {
                return null;
            }
            return encoding.GetString(bytes, startIndex, endIndex - startIndex);
        }
    }
}
