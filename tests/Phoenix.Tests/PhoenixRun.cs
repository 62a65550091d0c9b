using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Phoenix;

namespace Phoenix.Tests
{
    /// <summary>
    /// Starts Phoenix's main window for a test, with the program's folders (and so its settings
    /// file) in a temp dir, set through Globals before Main is built.
    /// </summary>
    internal static class PhoenixRun
    {
        private static string root;

        internal static Main StartMain()
        {
            if (root == null)
            {
                root = Path.Combine(Path.GetTempPath(), "phoenix-tests-" + Guid.NewGuid().ToString("N"));
                Globals.AppDataFolder = Path.Combine(root, "AppData");
                Globals.ProjectsFolder = Path.Combine(root, "Projects");
                Globals.ToolsFolder = Path.Combine(root, "AppData", "Tools");
                Globals.SyntaxSchemesFolder = Path.Combine(root, "AppData", "SyntaxSchemes");
                Globals.SyntaxSettingsFolder = Path.Combine(root, "AppData", "SyntaxSettings");
            }
            Main main = Phoenix.My.MyProject.Forms.Main;
            main.Show();
            Application.DoEvents();
            return main;
        }

        /// <summary>The test's panes close without asking, then the window goes.</summary>
        internal static void Stop(Main main)
        {
            if (Globals.Project != null)
                foreach (Class_FileSpecs specs in Globals.Project.FileSpecs)
                    if (specs.EditorForm != null) ((SubClass_MyBase)specs.EditorForm.Tag).DocChanged = false;
            main.Dispose();
            Globals.Project = null;
        }

        /// <summary>Runs an action on the next modal dialog (or message box), from a timer, while the test waits in it.</summary>
        internal static void OnDialog(Action<Form> action)
        {
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                    if (form.Modal)
                    {
                        timer.Dispose();
                        action(form);
                        return;
                    }
            };
            timer.Start();
        }

        /// <summary>The pages a shown print preview holds (its StartPage stops at the last; none counts as one).</summary>
        internal static int PreviewPages(PrintPreviewDialog dialog)
        {
            dialog.PrintPreviewControl.Refresh();
            dialog.PrintPreviewControl.StartPage = int.MaxValue;
            return dialog.PrintPreviewControl.StartPage + 1;
        }

        /// <summary>The lines of text a PostScript file shows (each Tj or TJ, its kerning left out).</summary>
        internal static string[] PrintedLines(string file)
        {
            return Regex.Matches(File.ReadAllText(file), @"\[?((?:\([^)]*\)\s*-?[\d.]*\s*)+)\]?T[jJ]\b").Cast<Match>()
                .Select(m => string.Concat(Regex.Matches(m.Groups[1].Value, @"\(([^)]*)\)").Cast<Match>().Select(t => t.Groups[1].Value)))
                .ToArray();
        }

        /// <summary>Makes a project as a user does: New Project, then its dialog. Returns the .phx path.</summary>
        internal static string NewProject(Main main, string title)
        {
            OnDialog(form =>
            {
                Dialog_CreateProject dialog = (Dialog_CreateProject)form;
                dialog.NewProjectName.Text = title;
                dialog.NewProjectAuthor.Text = "Ann Author";
                dialog.OK_Button.PerformClick();
            });
            main.appmenu_NewProject.PerformClick();
            return Path.Combine(Globals.ProjectsFolder, title, title + ".phx");
        }

        /// <summary>A virtual disk file of the project, opened in its pane.</summary>
        internal static SubClass_MyBase OpenDisk(Main main, string name, byte[] contents)
        {
            string path = Path.Combine(Globals.Project.SolutionFolder, name);
            File.WriteAllBytes(path, contents);
            return main.OpenEditor(new Class_FileSpecs { ClassName = "Disk", DocPath = path });
        }

        internal static TreeNode ProjectNode(Main main, string phx)
        {
            foreach (TreeNode node in main.SolutionTree.Nodes[0].Nodes)
                if ((string)node.Tag == phx) return node;
            return null;
        }
    }
}
