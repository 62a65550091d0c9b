using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.WinHTMLEditor.WinForm;

namespace DesignTimeHost
{
    /// <summary>
    /// What a forms designer does with WinFormHtmlEditor: a design surface (the framework's
    /// DesignSurface gives the sites, the designer host and the component change service) holds a
    /// form; the control is dropped on it, its designer (HTMLEditorDesigner, named by the control's
    /// [Designer] attribute) gives the smart tag's action list, and properties are set through that
    /// list as the smart-tag panel sets them.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            using (var surface = new DesignSurface(typeof(Form)))
            {
                WinFormHtmlEditor editor = DropEditor(surface);
                DesignerActionList smartTag = SmartTag(surface, editor);
                SetProperty(smartTag, "EditorMode", EditorModes.HTML_Edit);
                SetProperty(smartTag, "ShowZeroBorderGuideline", true);
                SetProperty(smartTag, "BodyStyle", "background-color: yellow");
                Console.WriteLine("EditorMode: " + editor.EditorMode);
                Console.WriteLine("Options.ShowZeroBorderGuideline: " + editor.Options.ShowZeroBorderGuideline);
                Console.WriteLine("BodyStyle: " + editor.BodyStyle);
            }
        }

        /// <summary>Drops the control on the surface's form, as a drag from the toolbox does.</summary>
        public static WinFormHtmlEditor DropEditor(DesignSurface surface)
        {
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            var editor = (WinFormHtmlEditor)host.CreateComponent(typeof(WinFormHtmlEditor), "winFormHtmlEditor1");
            ((Form)host.RootComponent).Controls.Add(editor);
            return editor;
        }

        /// <summary>The control's own smart-tag list: the designer adds it after the base lists.</summary>
        public static DesignerActionList SmartTag(DesignSurface surface, IComponent component)
        {
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            DesignerActionListCollection lists = ((ComponentDesigner)host.GetDesigner(component)).ActionLists;
            return lists[lists.Count - 1];
        }

        /// <summary>Sets a smart-tag property through its descriptor, as the panel's field does.</summary>
        public static void SetProperty(DesignerActionList smartTag, string name, object value)
        {
            TypeDescriptor.GetProperties(smartTag)[name].SetValue(smartTag, value);
        }
    }
}
