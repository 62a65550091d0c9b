/*
 * Drives the editor's design-time support without a designer process: the example host drops a
 * WinFormHtmlEditor on a DesignSurface and hands back its smart tag, whose properties are then set
 * by name. For each UI type editor, a handler is registered with PhoenixRun.OnDialog (or
 * HtmlEditorRun.OnFileDialog) before the editor is called, because the modal ShowDialog inside
 * EditValue blocks until that handler closes the dialog. Each handler reads what the dialog first
 * shows, changes some fields, and confirms. The test then checks both the shown values and the
 * value the editor returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.DesignTime;
using QuadeTia.HtmlEditorControl.Domain.DesignTime.UITypeEditors;
using QuadeTia.WinHTMLEditor.WinForm;
using Xunit;
using Host = DesignTimeHost.Program;

namespace Phoenix.Tests
{
    /// <summary>
    /// The control at design time: on the design surface of the example host (001_QuadeTia/examples),
    /// and its UI type editors as a designer's property grid runs them, each modal dialog filled and
    /// closed from a timer.
    /// </summary>
    public class DesignTimeTests
    {
        /// <summary>A designer's editor service: it shows a UI type editor's dialog modally.</summary>
        private sealed class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            /// <summary>
            /// Only IWindowsFormsEditorService is served, by this object itself; any other service
            /// type gives null, so an editor that asks for more gets nothing.
            /// </summary>
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            /// <summary>
            /// The dialog is shown without an owner window.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }
            /// <summary>
            /// Editors that open a drop-down instead of a dialog cannot run with this service: both
            /// drop-down calls throw.
            /// </summary>
            public void DropDownControl(Control control) { throw new NotSupportedException(); }
            public void CloseDropDown() { throw new NotSupportedException(); }
        }

        private static Control Find(Form form, string name)
        {
            // Searches all nested controls and takes the first match; a name that is not found
            // throws on the empty array rather than returning null.
            return form.Controls.Find(name, true)[0];
        }

        [Fact]
        public void SmartTagPropertiesChangeTheControlAndMarkTheFormChanged()
        {
            using (var surface = new DesignSurface(typeof(Form)))
            {
                WinFormHtmlEditor editor = Host.DropEditor(surface);
                DesignerActionList smartTag = Host.SmartTag(surface, editor);
                // Collects the member name of every ComponentChanged the surface reports, in
                // order, so the assertion below can check which changes the designer saw.
                var changed = new List<string>();
                ((IComponentChangeService)surface.GetService(typeof(IComponentChangeService))).ComponentChanged += (s, e) => changed.Add(e.Member.Name);

                Host.SetProperty(smartTag, "EditorMode", EditorModes.HTML_Edit);
                Host.SetProperty(smartTag, "ShowZeroBorderGuideline", true);
                Assert.Equal(EditorModes.HTML_Edit, editor.EditorMode);
                Assert.True(editor.Options.ShowZeroBorderGuideline);
                // The ShowZeroBorderGuideline change is reported under the member name z__ignore,
                // so that exact name is expected second. Only changes up to this point are
                // checked.
                Assert.Equal(new[] { "EditorMode", "z__ignore" }, changed);

                // The body style's "..." opens the style builder through DocBodyStyleEditor.
                Host.SetProperty(smartTag, "EditorMode", EditorModes.WYSIWYG_Design);
                // Set directly on the control, so the style builder must read its starting margin
                // from the current value; shownMargin checks this.
                editor.BodyStyle = "margin: 4px";
                PropertyDescriptor bodyStyle = TypeDescriptor.GetProperties(smartTag)["BodyStyle"];
                string shownMargin = null;
                PhoenixRun.OnDialog(form =>
                {
                    shownMargin = Find(form, "margin").Text;
                    Find(form, "color").Text = "navy";
                    ((Button)form.AcceptButton).PerformClick();
                });
                var styleEditor = (UITypeEditor)bodyStyle.GetEditor(typeof(UITypeEditor));
                // The editor runs with a null context and the local service, as a property grid
                // would call it, and its result is written back through the smart tag's
                // descriptor.
                bodyStyle.SetValue(smartTag, styleEditor.EditValue(null, new EditorService(), bodyStyle.GetValue(smartTag)));
                Assert.Equal("4px", shownMargin);
                // Spaces are stripped so the checks do not depend on how the builder spaces "name:
                // value" pairs.
                string style = editor.BodyStyle.Replace(" ", string.Empty);
                Assert.Contains("margin:4px", style);
                Assert.Contains("color:navy", style);
            }
        }

        [Fact]
        public void FontDialogEditorReturnsTheChosenFont()
        {
            string shownFamily = null;
            bool shownBold = false;
            PhoenixRun.OnDialog(form =>
            {
                var families = (ListBox)Find(form, "spiceFontListBoxFontFamily");
                shownFamily = families.Text;
                shownBold = ((CheckBox)Find(form, "chkBold")).Checked;
                // FindStringExact gives -1 if DejaVu Serif is not installed, which would clear the
                // selection and fail the family assertion.
                families.SelectedIndex = families.FindStringExact("DejaVu Serif");
                ((ListBox)Find(form, "lbFontSize")).SelectedIndex = 20;
                ((CheckBox)Find(form, "chkItalic")).Checked = true;
                ((Button)Find(form, "btnOK")).PerformClick();
            });
            // The starting font is DejaVu Sans 12 pt bold. The dialog must show that family and
            // the bold box ticked, and the result keeps bold while adding the ticked italic.
            var font = (Font)new FontDialogEditor().EditValue(null, new EditorService(), new Font("DejaVu Sans", 12f, FontStyle.Bold));
            Assert.Equal("DejaVu Sans", shownFamily);
            Assert.True(shownBold);
            Assert.Equal("DejaVu Serif", font.FontFamily.Name);
            // The item at index 20 of the size list is expected to give 20 points.
            Assert.Equal(20f, font.Size);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, font.Style);
        }

        [Fact]
        public void DictionaryFileEditorReturnsThePickedPath()
        {
            // The editor is taken from the type's property, so no DictionaryFileInfo instance is
            // needed.
            PropertyDescriptor userDictionary = TypeDescriptor.GetProperties(typeof(DictionaryFileInfo))["UserDictionaryFilePath"];
            var fileEditor = (UITypeEditor)userDictionary.GetEditor(typeof(UITypeEditor));
            // A fresh name under the temp folder, so the returned path cannot be mistaken for an
            // earlier run's or for the "old.dic" passed in.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "-words.dic");
            HtmlEditorRun.OnFileDialog(path);
            Assert.Equal(path, fileEditor.EditValue(null, new EditorService(), "old.dic"));
        }
    }
}
