/*
 * Edits a hyperlink element through the shared property layout. Each field reads and writes one
 * HyperlinkElement property through a getter and setter lambda, so Element must be set before the
 * dialog is shown, because filling the fields reads it. The two extra buttons sit with OK and
 * Cancel. One ends the dialog with RemoveLink set; the other fills the address from a file picker.
 */
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default hyperlink dialog: address, text, target and attributes of a link. "Remove link"
    /// closes with OK and RemoveLink set, so the caller unlinks instead.
    /// </summary>
    public class HyperLinkDialog : PropertyDialog, IHyperlinkDialog
    {
        private readonly TextBox _href;
        private readonly Button _browse;

        public HyperLinkDialog()
            : base("Hyperlink")
        {
            _href = AddText("HrefUrl", "Address", () => Element.HrefUrl, value => Element.HrefUrl = value);
            AddText("InnerHtml", "Text", () => Element.InnerHtml, value => Element.InnerHtml = value);
            AddChoice("Target", "Target", new[] { "_blank", "_self", "_parent", "_top" }, () => Element.Target, value => Element.Target = value);
            AddText("Title", "Tooltip", () => Element.Title, value => Element.Title = value);
            AddText("ID", "ID", () => Element.ID, value => Element.ID = value);
            AddText("Name", "Name", () => Element.Name, value => Element.Name = value);
            AddText("CSSClassName", "CSS class", () => Element.CSSClassName, value => Element.CSSClassName = value);
            AddText("CSSStyle", "Style", () => Element.CSSStyle, value => Element.CSSStyle = value);
            AddText("OnClickJavascript", "On click (script)", () => Element.OnClickJavascript, value => Element.OnClickJavascript = value);

            // Sets DialogResult directly instead of calling Accept, so no field is written back to
            // Element. The caller sees OK and must check RemoveLink.
            AddButton("RemoveLink", "Remove link", (sender, e) =>
            {
                RemoveLink = true;
                DialogResult = DialogResult.OK;
            });
            _browse = AddButton("Browse", "Local file...", (sender, e) => BrowseFile());
        }

        public HyperlinkElement Element { get; set; }

        public bool IsLocalResourceSelectionDisabled { get; set; }

        public bool RemoveLink { get; set; }

        protected override void OnFilling()
        {
            // Cleared on every show, before the fields are filled, so a dialog that is reused
            // after a removal does not report the removal again.
            RemoveLink = false;
            _browse.Enabled = !IsLocalResourceSelectionDisabled;
        }

        private void BrowseFile()
        {
            using (var dialog = new OpenFileDialog { Filter = "All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // This only changes the text box. The path reaches Element on OK, as a changed
                    // field.
                    _href.Text = dialog.FileName;
                }
            }
        }
    }
}
