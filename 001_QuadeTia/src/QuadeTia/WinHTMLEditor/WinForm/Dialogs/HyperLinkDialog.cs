using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default hyperlink dialog: address, text, target and attributes of a link.
    /// </summary>
    public class HyperLinkDialog : Form, IHyperlinkDialog
    {
        public HyperlinkElement Element { get; set; }

        public bool IsLocalResourceSelectionDisabled { get; set; }

        public bool RemoveLink { get; set; }
    }
}
