using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default YouTube video dialog: the video's address and size.
    /// </summary>
    public class YouTubeVideoInsertDialog : Form, IYouTubeVideoInsertDialog
    {
        public YouTubeVideoElement Element { get; set; }
    }
}
