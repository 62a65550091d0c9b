/*
 * Edits an image element through the shared property layout. Each field is bound by a getter and
 * setter lambda to one ImageElement property, so Element must be set before the dialog is shown.
 * Most fields pass strings through unchanged. Border goes through the nullable-number parsing, and
 * BorderColor goes through HTML colour text. The browse button fills the source box from a file
 * picker.
 */
using System.Drawing;
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default image dialog: source, size, alignment, border and attributes of an image.
    /// </summary>
    public class ImageDialog : PropertyDialog, IImageDialog
    {
        private readonly TextBox _src;
        private readonly Button _browse;

        public ImageDialog()
            : base("Image")
        {
            _src = AddText("SrcUrl", "Source", () => Element.SrcUrl, value => Element.SrcUrl = value);
            AddText("AlternativeText", "Alternative text", () => Element.AlternativeText, value => Element.AlternativeText = value);
            AddText("Title", "Tooltip", () => Element.Title, value => Element.Title = value);
            AddText("Width", "Width", () => Element.Width, value => Element.Width = value);
            AddText("Height", "Height", () => Element.Height, value => Element.Height = value);
            // This is an editable list, so a value the user types outside the suggestions is
            // written as it is.
            AddChoice("Align", "Alignment", new[] { "left", "right", "top", "middle", "bottom" }, () => Element.Align, value => Element.Align = value);
            // The text "3" is saved as 3. Empty text, or text that is not a whole number such as
            // "3px", is saved as null.
            AddNumber("Border", "Border", () => Element.Border, value => Element.Border = value);
            AddChoice("BorderStyle", "Border style", TablePropertiesDialog.BorderStyles, () => Element.BorderStyle, value => Element.BorderStyle = value);
            // The colour is shown as HTML text; for example, ARGB red 255, green 0, blue 0 appears
            // as "#FF0000". On OK the text is parsed back and empty text gives null. Text that
            // FromHtml rejects throws, and Accept reports it while the dialog stays open.
            AddText("BorderColor", "Border colour",
                    () => Element.BorderColor.HasValue ? ColorTranslator.ToHtml(Element.BorderColor.Value) : null,
                    value => Element.BorderColor = value == null ? (Color?)null : ColorTranslator.FromHtml(value));
            AddText("ID", "ID", () => Element.ID, value => Element.ID = value);
            AddText("Name", "Name", () => Element.Name, value => Element.Name = value);
            AddText("CSSClassName", "CSS class", () => Element.CSSClassName, value => Element.CSSClassName = value);
            AddText("CSSStyle", "Style", () => Element.CSSStyle, value => Element.CSSStyle = value);
            AddText("OnClickJavascript", "On click (script)", () => Element.OnClickJavascript, value => Element.OnClickJavascript = value);

            _browse = AddButton("Browse", "Local file...", (sender, e) => BrowseFile());
        }

        public ImageElement Element { get; set; }

        public bool IsLocalResourceSelectionDisabled { get; set; }

        protected override void OnFilling()
        {
            // Runs before the fields are filled on each show, so a flag the caller sets just
            // before showing takes effect.
            _browse.Enabled = !IsLocalResourceSelectionDisabled;
        }

        private void BrowseFile()
        {
            using (var dialog = new OpenFileDialog { Filter = "Images (*.png;*.jpg;*.jpeg;*.gif;*.bmp)|*.png;*.jpg;*.jpeg;*.gif;*.bmp|All files (*.*)|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    _src.Text = dialog.FileName;
                }
            }
        }
    }
}
