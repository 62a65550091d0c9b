/*
 * Edits a YouTubeVideoElement with one text field per property, each bound by a getter that fills
 * it and a setter that stores it.
 */
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default YouTube video dialog: the video's address, size and attributes.
    /// </summary>
    public class YouTubeVideoInsertDialog : PropertyDialog, IYouTubeVideoInsertDialog
    {
        public YouTubeVideoInsertDialog()
            : base("YouTube Video")
        {
            AddText("URL", "Video address", () => Element.URL, value => Element.URL = value);
            // Width and height are text fields here, unlike the number fields of the table
            // dialogs, so they take text rather than a number.
            AddText("Width", "Width", () => Element.Width, value => Element.Width = value);
            AddText("Height", "Height", () => Element.Height, value => Element.Height = value);
            AddText("Title", "Title", () => Element.Title, value => Element.Title = value);
            AddText("ID", "ID", () => Element.ID, value => Element.ID = value);
            AddText("Name", "Name", () => Element.Name, value => Element.Name = value);
            AddText("CSSClassName", "CSS class", () => Element.CSSClassName, value => Element.CSSClassName = value);
            AddText("CSSStyle", "Style", () => Element.CSSStyle, value => Element.CSSStyle = value);
        }

        /// <summary>
        /// Read by the bindings when they run, so it must be set before the dialog fills its
        /// fields.
        /// </summary>
        public YouTubeVideoElement Element { get; set; }
    }
}
