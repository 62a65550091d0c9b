/*
 * Lets a property grid pick a dictionary file path through a modal save dialog limited to .dic
 * files; without an IWindowsFormsEditorService the value comes back unchanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace QuadeTia.HtmlEditorControl.Domain.DesignTime.UITypeEditors
{
    public class DictionarySaveFileNameEditor : UITypeEditor
    {
        /// <summary>
        /// Created on first use and reused by later edits through the same editor instance.
        /// </summary>
        SaveFileDialog saveFileDialog;
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
           if (provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
                != null)
            {
                if (saveFileDialog == null)
                {
                    // OverwritePrompt is off, so picking an existing file asks no question.
                    saveFileDialog = new SaveFileDialog()
                                         {
                                             AddExtension = true,
                                             DefaultExt = ".dic",
                                             Filter = "Dictionary Files (*.dic) | *.dic",
                                             OverwritePrompt = false
                                         };
                }
                // A string value pre-fills the dialog; OK returns the chosen path, any other
                // result the original value.
                if (value is String)
                {
                    saveFileDialog.FileName = (string)value;
                }

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    value = saveFileDialog.FileName;
                }
            }
            return value;
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
