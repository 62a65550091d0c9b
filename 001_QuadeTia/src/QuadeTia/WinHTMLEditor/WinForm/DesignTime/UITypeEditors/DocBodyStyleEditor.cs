using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.WinHTMLEditor.WinForm.Dialogs.StyleBuilder;

namespace QuadeTia.WinHTMLEditor.WinForm.DesignTime.UITypeEditors
{
    /// <summary>
    /// Edits the body style (HTMLEditorActionList.BodyStyle) in the style builder, as the toolbar's
    /// body style button does: "Remove style" gives an empty style, cancel keeps the old one.
    /// </summary>
    public class DocBodyStyleEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var svc = provider == null ? null : (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (svc == null)
            {
                return value;
            }

            using (var styleBuilder = new WinStyleBuilder())
            {
                styleBuilder.ParseStyleArgument(value as string, ParsingTolerence.TolerateUnknownTags);
                if (svc.ShowDialog(styleBuilder) == DialogResult.OK)
                {
                    return styleBuilder.RemoveStyle ? string.Empty : styleBuilder.CSSTextValue;
                }
            }
            return value;
        }
    }
}
