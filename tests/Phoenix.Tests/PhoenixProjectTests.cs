/*
 * Drives the project commands of the main window as a user would, and checks the results in
 * Globals.Project, in the solution tree, on the tabs and in the .phx files on disk.
 * PhoenixRun.NewProject answers the New Project dialog from a timer and returns the expected .phx
 * path. OpenDisk writes bytes into the project folder and opens them as a "Disk" pane. Dispose
 * ends each test with no project loaded. Projects can outlive a test in the shared projects
 * folder, so each test names its own with a random title.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Phoenix.Tests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets its own started window and
    /// title, and Dispose runs after each one.
    /// </summary>
    public class PhoenixProjectTests : IDisposable
    {
        private readonly Main main = PhoenixRun.StartMain();
        /// <summary>
        /// "Test " plus the first 8 hex digits of a GUID, for example "Test 3f2a9c1b", so every
        /// test writes to a project folder of its own.
        /// </summary>
        private readonly string title = "Test " + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Stop clears DocChanged on the open panes so they close without asking, disposes the
        /// window and sets Globals.Project to null.
        /// </summary>
        public void Dispose() { PhoenixRun.Stop(main); }

        [Fact]
        public void NewProjectMakesItsFolderAndPhxAndTheSandboxIsThere()
        {
            // The sandbox project is already on disk when the window starts, before any New
            // Project.
            Assert.True(File.Exists(Path.Combine(Globals.ProjectsFolder, "My Sandbox Project", "My Sandbox Project.phx")));

            string phx = PhoenixRun.NewProject(main, title);

            Assert.True(File.Exists(phx));
            Assert.Equal(phx, Globals.Project.SolutionContainerPath);
            Assert.Equal("Ann Author", Globals.Project.ProjectMeta.Author);
            Assert.Equal("App", Globals.Project.ProjectMeta.Type);
            // Today plus 90 days is the deadline the dialog gives a new project.
            Assert.Equal(DateTime.Today.AddDays(90), Globals.Project.ProjectMeta.Deadline);
            // The new project is listed under the tree's first root node, matched on its .phx path
            // in the node's Tag.
            Assert.NotNull(PhoenixRun.ProjectNode(main, phx));
        }

        [Fact]
        public void SavedProjectOpensAgainWithItsFilesAndPanes()
        {
            string phx = PhoenixRun.NewProject(main, title);
            PhoenixRun.OpenDisk(main, "a.dsk", new byte[] { 1, 2 });
            PhoenixRun.OpenDisk(main, "b.dsk", new byte[] { 3 });
            // The project must be saved before it is closed, or the reopen below would find no
            // file list.
            main.tidybar_SaveAll.PerformClick();
            main.appmenu_CloseProject.PerformClick();
            Assert.Empty(main.MdiChildren);

            TreeNode node = PhoenixRun.ProjectNode(main, phx);
            // Reopening is done by calling the tree's click handler with a left click on the
            // project node.
            main.clicked_solution_container(main.SolutionTree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));

            Assert.Equal(title, Globals.Project.ProjectMeta.Title);
            // The node is looked up again, so the check reads the tree as it stands after the
            // reopen.
            node = PhoenixRun.ProjectNode(main, phx);
            Assert.Equal(new[] { "a.dsk", "b.dsk" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal(2, main.XtraTabbedMdiManager1.Pages.Count);
            // The .phx keeps only the file names (see the test below), so the reopened pane's path
            // is joined back onto the solution folder.
            Assert.Equal(Path.Combine(Globals.Project.SolutionFolder, "b.dsk"), ((SubClass_MyBase)main.XtraTabbedMdiManager1.Pages[1].MdiChild.Tag).DocPath);
        }

        [Fact]
        public void SaveAllSavesEveryPaneAndTheProjectAndABundleHoldsTheFiles()
        {
            string phx = PhoenixRun.NewProject(main, title);
            SubClass_MyBase a = PhoenixRun.OpenDisk(main, "a.dsk", new byte[] { 1, 2, 3 });
            SubClass_MyBase b = PhoenixRun.OpenDisk(main, "b.dsk", new byte[] { 4 });
            // Both panes are marked changed, so Save All has to save each of them.
            a.DocChanged = b.DocChanged = true;

            main.tidybar_SaveAll.PerformClick();

            Assert.False(a.DocChanged || b.DocChanged);
            // Read back from disk, not from Globals.Project, so this checks what was written.
            class_Project saved = (class_Project)Globals.LoadSerializedObject(phx);
            // Each spec stores just the file name, relative to the project folder.
            Assert.Equal(new[] { "a.dsk", "b.dsk" }, saved.FileSpecs.Select(s => s.DocPath));
            Assert.All(saved.FileSpecs, s => Assert.True(s.PreloadEditor));

            // The true argument makes a bundle: a .phx in a new directory under the temp path.
            main.SaveAll(true);

            // Single throws unless exactly one temp subdirectory holds a file named title +
            // ".phx".
            string bundle = Directory.GetDirectories(Path.GetTempPath()).Select(d => Path.Combine(d, title + ".phx")).Single(File.Exists);
            class_Project bundled = (class_Project)Globals.LoadSerializedObject(bundle);
            // FileContents holds each file's bytes as Base64, in the FileSpecs order.
            Assert.Equal(new[] { "AQID", "BA==" }, bundled.FileContents.Select(c => c.Base64Contents));
            Directory.Delete(Path.GetDirectoryName(bundle), true);
            // Making the bundle leaves the live spec of pane a pointing at its file in the
            // solution folder.
            Assert.Equal(Path.Combine(Globals.Project.SolutionFolder, "a.dsk"), Globals.SpecsForEditor(a).DocPath);
        }

        [Fact]
        public void CloseProjectLeavesNoPaneOpen()
        {
            PhoenixRun.NewProject(main, title);
            PhoenixRun.OpenDisk(main, "a.dsk", new byte[] { 1 });
            PhoenixRun.OpenDisk(main, "b.dsk", new byte[] { 2 });

            main.appmenu_CloseProject.PerformClick();

            // Closing removes every MDI child and tab page, empties the property grid and unloads
            // the project.
            Assert.Empty(main.MdiChildren);
            Assert.Equal(0, main.XtraTabbedMdiManager1.Pages.Count);
            Assert.Null(main.fileprop.SelectedObject);
            Assert.Null(Globals.Project);
        }

        [Fact]
        public void PropertyChangedInTheGridIsInThePhxAfterSave()
        {
            string phx = PhoenixRun.NewProject(main, title);
            SubClass_MyBase pane = PhoenixRun.OpenDisk(main, "a.dsk", new byte[] { 1 });
            // The pane opened last becomes the property grid's object.
            Assert.Same(pane, main.fileprop.SelectedObject);

            // What the grid does on an edit: set the value, then raise PropertyValueChanged.
            TypeDescriptor.GetProperties(pane)["Switches"].SetValue(pane, "-v");
            // OnPropertyValueChanged is protected, so it is called on the grid by reflection. The
            // next line checks that the edit reached the pane's spec.
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(main.fileprop, new object[] { new PropertyValueChangedEventArgs(null, null) });

            Assert.Equal("-v", Globals.SpecsForEditor(pane).Switches);
            main.tidybar_SaveAll.PerformClick();
            // FileSpecs[0] is a.dsk, the only file opened before this save.
            Assert.Equal("-v", ((class_Project)Globals.LoadSerializedObject(phx)).FileSpecs[0].Switches);

            // A new DocFont leaves the source editor filling its pane.
            File.WriteAllText(Path.Combine(Globals.Project.SolutionFolder, "a.src"), "one");
            // ClassName "SourceCode" opens the file in a source editor pane.
            SubClass_MyBase source = main.OpenEditor(new Class_FileSpecs { ClassName = "SourceCode", DocPath = Path.Combine(Globals.Project.SolutionFolder, "a.src") });
            TypeDescriptor.GetProperties(source)["DocFont"].SetValue(source, new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 14f));
            Control editor = ((Control_SourceCode)source.Control).syntaxedit;
            // The editor is as tall as its parent's client area after the font change.
            Assert.Equal(editor.Parent.ClientSize.Height, editor.Height);
        }

        [Fact]
        public void SwitchingTabsChangesTheGridsObject()
        {
            PhoenixRun.NewProject(main, title);
            SubClass_MyBase a = PhoenixRun.OpenDisk(main, "a.dsk", new byte[] { 1 });
            SubClass_MyBase b = PhoenixRun.OpenDisk(main, "b.dsk", new byte[] { 2 });
            // The pane opened last, b, is selected.
            Assert.Same(b, main.fileprop.SelectedObject);

            // Selecting the first tab moves the grid to pane a, and the panel caption becomes
            // "Properties - " plus the file name.
            main.XtraTabbedMdiManager1.SelectedPage = main.XtraTabbedMdiManager1.Pages[0];
            Assert.Same(a, main.fileprop.SelectedObject);
            Assert.Equal("Properties - a.dsk", main.Panel_Properties.Text);

            // Closing a's form leaves one page, and the grid returns to b.
            main.XtraTabbedMdiManager1.Pages[0].MdiChild.Close();
            Assert.Equal(1, main.XtraTabbedMdiManager1.Pages.Count);
            Assert.Same(b, main.fileprop.SelectedObject);
        }

        [Fact]
        public void AProjectThatCantBeReadIsInTheErrorLog()
        {
            // This is where NewProject would put the file, but its text is not a serialized
            // project.
            string phx = Path.Combine(Globals.ProjectsFolder, title, title + ".phx");
            Directory.CreateDirectory(Path.GetDirectoryName(phx));
            File.WriteAllText(phx, "not a project");
            // The tree is rebuilt here so it lists the folder just made, which ProjectNode must
            // find.
            main.ShowSolutionTree();
            string shown = null;
            // The error box is modal and blocks the click below, so it is answered from a timer
            // set up first. The handler records the box's caption and closes it.
            PhoenixRun.OnDialog(form => { shown = form.Text; form.Close(); });

            main.clicked_solution_container(main.SolutionTree, new TreeNodeMouseClickEventArgs(PhoenixRun.ProjectNode(main, phx), MouseButtons.Left, 1, 0, 0));

            Assert.Equal("Error", shown);
            // The log is in AppDataFolder, which StartMain placed under the test's temp root.
            Assert.Contains("Can't open the project " + phx, File.ReadAllText(Path.Combine(Globals.AppDataFolder, "ErrorLog.txt")));
        }
    }
}
