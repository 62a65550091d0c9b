using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default image dialog: source, size, alignment, border and attributes of an image.
    /// </summary>
    public class ImageDialog : Form, IImageDialog
    {
        public ImageElement Element { get; set; }

        public bool IsLocalResourceSelectionDisabled { get; set; }
    }
}
