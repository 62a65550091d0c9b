/*
 * Edits a Font property in a property grid through CssHtmlUtils.FontDialog, shown modally by the
 * editor service. The incoming font, or Arial 12 when the value is not a Font, seeds the dialog.
 * On OK a new Font is built from the dialog's family, size and style flags.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace QuadeTia.HtmlEditorControl.Domain.DesignTime.UITypeEditors
{
    public class FontDialogEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            #region Validations
            // Without the editor service the edit returns null rather than the incoming value.
            IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (svc == null)
            {
                return null;
            }
            #endregion

            Font theFont;
            if (value != null && value is Font)
            {
                theFont = (Font)value;
            }
            else
            {
                theFont = new Font("Arial", 12f);
            }
            // Flags are read from the enum's text: Bold | Italic prints "Bold, Italic", so Bold
            // and Italic come out true.
            string theStyle = theFont.Style.ToString();
            var theIsBold = theStyle.Contains("Bold");
            var theIsItalic = theStyle.Contains("Italic");
            var theIsUnderline = theStyle.Contains("Underline");
            var theIsStrikeOut = theStyle.Contains("Strikeout");

            var theFontDialog = new CssHtmlUtils.FontDialog(theFont.FontFamily.Name, theFont.Size, theIsBold, theIsItalic, theIsUnderline, theIsStrikeOut) { Dock = DockStyle.Fill };
            if (svc.ShowDialog(theFontDialog) == DialogResult.OK)
            {
                FontStyle theFontStyle = FontStyle.Regular;
                if (theFontDialog.Bold)
                {
                    theFontStyle |= FontStyle.Bold;
                }
                if (theFontDialog.Italic)
                {
                    theFontStyle |= FontStyle.Italic;
                }
                if (theFontDialog.StrikeThrough)
                {
                    theFontStyle |= FontStyle.Strikeout;
                }
                if (theFontDialog.Underline)
                {
                    theFontStyle |= FontStyle.Underline;
                }
                // RemoveStyle overrides the chosen style and the edit returns null.
                if(theFontDialog.RemoveStyle)
                {
                    return null;
                }

                return new Font(theFontDialog.FontFamily, theFontDialog.FontSize, theFontStyle);
            }
            // Cancel returns the seed font, which is the new Arial 12 default when the incoming
            // value was not a Font.
            return theFont;
        }
    }
}
