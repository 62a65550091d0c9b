/*
 * Captures the clipboard at construction as HTML for a paste. HTML on the clipboard takes
 * priority; otherwise plain text is converted to HTML. Handlers can replace PastingHtml or set
 * Cancel, and IsModified records whether a replacement actually happened.
 */
#region

using System;
using System.Windows.Forms;

#endregion

// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    public class PastingHtmlEventArgs : EventArgs
    {
        #region Constructors

        public PastingHtmlEventArgs()
        {
            if (Clipboard.ContainsText(TextDataFormat.Html))
            {
                App.DesignTime.Clipboard clipBoard = null;
                // Any exception from this helper is swallowed here.
                try
                {
                    clipBoard = App.DesignTime.Clipboard.GetText();
                    _pastingHtml = clipBoard.Fragment;
                }
                catch
                {
                }

                // Reached when the helper threw, returned null or found no fragment; in those
                // cases the raw HTML clipboard text is used instead.
                if (clipBoard == null || clipBoard.Fragment == null)
                {
                    _pastingHtml = Clipboard.GetText(TextDataFormat.Html);
                }

                if (CssRules.ConversionSettings.IsUtf8DecodingRequired)
                {
                    // Takes the string's bytes in the system default code page and decodes them
                    // again as UTF-8. For example, on a Windows-1252 system "Ã©" becomes the bytes
                    // C3 A9, which decode to "é".
                    _pastingHtml = System.Text.Encoding.UTF8.GetString(System.Text.Encoding.Default.GetBytes(_pastingHtml));
                }
            }
            else if (Clipboard.ContainsText(TextDataFormat.Text) || Clipboard.ContainsText(TextDataFormat.UnicodeText))
            {
                // When both formats are present, Unicode text is preferred over the ANSI Text
                // format.
                if (Clipboard.ContainsText(TextDataFormat.UnicodeText))
                {
                    _pastingHtml = Clipboard.GetText(TextDataFormat.UnicodeText);
                }
                else if (Clipboard.ContainsText(TextDataFormat.Text))
                {
                    _pastingHtml = Clipboard.GetText(TextDataFormat.Text);
                }

                _pastingHtml = App.DesignTime.HtmlTextEncoder.EncodeHtmlWhitespace(_pastingHtml);
            }

            // If the clipboard held neither HTML nor text, _pastingHtml stays null.
            IsModified = false;
        }

        #endregion

        #region Instance Variables

        private string _pastingHtml;

        #endregion

        #region Properties

        /// <summary>
        /// The pasted document HTML. If not modified by delegate, the editor will ignore its value.
        /// </summary>
        public string PastingHtml
        {
            get { return _pastingHtml; }
            set
            {
                // While Cancel is true, assignments are silently dropped, so a handler that sets
                // Cancel first cannot change the HTML afterwards.
                if (!Cancel)
                {
                    // Assigning an equal string leaves IsModified false.
                    if (_pastingHtml != value)
                    {
                        _pastingHtml = value;
                        IsModified = true;
                    }
                }
            }
        }

        public bool Cancel { get; set; }
        public bool IsModified { get; private set; }

        #endregion
    }
}
