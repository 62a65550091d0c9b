using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuadeTia.WinHTMLEditor.WinForm;

namespace Phoenix.Tests
{
    /// <summary>
    /// Phoenix's HTML pane for a test: a page of the sandbox project opened from the ribbon's
    /// "Open HTML Editor" item, and the user's hands on its editor (keys typed into the design
    /// view, file dialogs answered, the toolbar's timer let run).
    /// </summary>
    internal static class HtmlEditorRun
    {
        /// <summary>Answers the next file dialog (Mono's own form) with this path, from a timer.</summary>
        internal static void OnFileDialog(string path)
        {
            PhoenixRun.OnDialog(form =>
            {
                form.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                ((Button)form.AcceptButton).PerformClick();
            });
        }

        internal static string ProjectFile(string name)
        {
            return Path.Combine(Globals.Project.SolutionFolder, Guid.NewGuid().ToString("N").Substring(0, 8) + name);
        }

        /// <summary>Writes the page into the project's folder and opens it in an HTML pane.</summary>
        internal static SuperClass_HTMLeditor OpenPage(Main main, string html)
        {
            string path = ProjectFile("page.htm");
            File.WriteAllText(path, html);
            OnFileDialog(path);
            main.BarButtonItem19.PerformClick();
            return (SuperClass_HTMLeditor)Globals.GetActiveEditor();
        }

        /// <summary>The editor of a pane opened on a page with this body.</summary>
        internal static WinFormHtmlEditor OpenBody(Main main, string body)
        {
            return OpenPage(main, "<html><head><title>Page</title></head><body>" + body + "</body></html>").editor.WinFormHtmlEditor1;
        }

        /// <summary>Calls one of Main's ribbon handlers, as a licensed item's click would.</summary>
        internal static void CallHandler(Main main, string name)
        {
            typeof(Main).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, null });
        }

        /// <summary>The text view of the editor's design browser.</summary>
        internal static TextBox DesignView(Control control)
        {
            foreach (Control child in control.Controls)
            {
                if (child is TextBox && child.Parent.GetType().Name == "SpiceEditorWebBrowser")
                    return (TextBox)child;
                TextBox found = DesignView(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>Types the text into a control as the keyboard does, one key press a character.</summary>
        internal static void Type(Control control, string text)
        {
            MethodInfo onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char key in text)
                onKeyPress.Invoke(control, new object[] { new KeyPressEventArgs(key) });
        }

        /// <summary>Lets the window's timers and messages run until the condition holds (at most 3 s).</summary>
        internal static bool Pump(Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(3);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return until();
        }

        internal static string Body(WinFormHtmlEditor editor)
        {
            return editor.Content.GetBodyHtml(false);
        }
    }
}
