using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Phoenix
{
	/// <summary>
	/// The start, the project (open, load, close), the document panes and their tabs, and the
	/// property grid that follows the active pane.
	/// </summary>
	public partial class Main : DevExpress.XtraBars.Ribbon.RibbonForm
	{
		private DevExpress.XtraBars.Ribbon.RibbonPage editorpage;

		/// <summary>The project file that the last SaveAll(true) wrote in its temp folder.</summary>
		internal string BundledProjectPath;

		private void Main_Load(object sender, EventArgs e)
		{
			Globals.CreateFolders();
			SolutionFileWatcher.Path = Globals.ProjectsFolder;
			SolutionFileWatcher.EnableRaisingEvents = true;
			ToolGalleryLoad();
			//the licensed items are enabled only for a verified key
			etavitca();
			//a start with no project opens the sandbox
			CreateSandboxSolution();
		}

		public void OpenSolution(string path)
		{
			CloseSolution();
			if (Globals.Project == null) {
				LoadProject(path);
			}
		}

		/// <summary>
		/// Reads the project from its .phx file, lists its files in the solution tree and reopens
		/// the files whose editors were open when it was saved.
		/// </summary>
		public void LoadProject(string path)
		{
			try {
				Globals.Project = (class_Project)Globals.LoadSerializedObject(path);
			} catch (Exception ex) {
				modErrorHandler.WriteError("Can't open the project " + path + ": " + ex.Message);
				return;
			}
			Globals.Project.SolutionContainerPath = path;
			//the DocPaths were saved relative to the solution folder
			foreach (Class_FileSpecs thisfilespecs in Globals.Project.FileSpecs) {
				if (!string.IsNullOrEmpty(thisfilespecs.DocPath) && !Globals.isUrl(thisfilespecs.DocPath)) {
					thisfilespecs.DocPath = Path.GetFullPath(Path.Combine(Globals.Project.SolutionFolder, thisfilespecs.DocPath));
				}
			}
			Text = "Phoenix - " + Globals.Project.ProjectMeta.Title;
			ShowSolutionTree();
			foreach (Class_FileSpecs thisfilespecs in Globals.Project.FileSpecs.ToArray()) {
				if (thisfilespecs.PreloadEditor) {
					OpenEditor(thisfilespecs);
				}
			}
		}

		/// <summary>
		/// Closes every pane of the project through its CloseProperly, then the project. A pane
		/// that refuses to close keeps the project open.
		/// </summary>
		public void CloseSolution()
		{
			if (Globals.Project == null) {
				return;
			}
			foreach (Class_FileSpecs thisfilespecs in Globals.Project.FileSpecs) {
				if (thisfilespecs.EditorForm != null && !thisfilespecs.EditorForm.IsDisposed) {
					thisfilespecs.EditorForm.Close();
					if (thisfilespecs.EditorForm != null) {
						return;
					}
				}
			}
			Globals.Project = null;
			fileprop.SelectedObject = null;
			Text = "Phoenix";
			ShowSolutionTree();
		}

		public void SaveSettings()
		{
			Phoenix.My.MySettings.Default.Save();
		}

		public string GetParentFolderOrDefault(string path, string defaultfolder)
		{
			try {
				string folder = Path.GetDirectoryName(path);
				if (Directory.Exists(folder)) {
					return folder;
				}
			} catch (Exception ex) {
			}
			return defaultfolder;
		}

		/// <summary>The tab of a pane shows its document's name.</summary>
		public void UpdateDocNameIndicators(SubClass_MyBase editor)
		{
			Class_FileSpecs specs = Globals.SpecsForEditor(editor);
			if (specs != null && specs.EditorForm != null) {
				specs.EditorForm.Text = editor.DocName;
			}
		}

		/// <summary>The pane for a document's class; each pane's issue adds its class here.</summary>
		private SubClass_MyBase NewEditor(Class_FileSpecs specs)
		{
			switch (specs.ClassName) {
				case "Disk":
					return new SuperClass_CoCoDrivePak(specs);
				case "HexEditor":
					return new SuperClass_HexEditor(specs);
				case "HexViewer":
					return new SuperClass_HexViewer(specs);
				case "BitmapFont":
					return new SuperClass_BitmapFont(specs);
				case "SourceCode":
				case "Text":
					return new SuperClass_SourceCode(specs);
				case "LinuxSource":
					SuperClass_SourceCode linux = new SuperClass_SourceCode(specs);
					linux.editor.syntaxedit.Lines.LineTerminator = "\n";
					return linux;
				case "MacSource":
					return new SuperClass_MacSource(specs);
				case "HTML":
					return new SuperClass_HTMLeditor(specs);
				case "HTMLViewer":
					// The HTML viewer is the HTML pane showing its page in the editor's preview.
					SuperClass_HTMLeditor viewer = new SuperClass_HTMLeditor(specs);
					viewer.editor.WinFormHtmlEditor1.EditorMode = QuadeTia.HtmlEditorControl.Domain.BOs.EditorModes.ReadOnly_Preview;
					return viewer;
				case "Image":
					return new SuperClass_ImageViewer(specs);
			}
			return null;
		}

		/// <summary>
		/// Opens a document of the project in a pane: the pane's control sits in an XtraForm whose
		/// Tag is the pane, shown as an MDI child, that is one document tab. The document joins the
		/// project if it isn't in it yet.
		/// </summary>
		internal SubClass_MyBase OpenEditor(Class_FileSpecs specs)
		{
			SubClass_MyBase editor = NewEditor(specs);
			if (editor == null) {
				return null;
			}
			if (!string.IsNullOrEmpty(specs.DocPath) && !editor.Load(specs.DocPath)) {
				//the pane isn't shown, so its control goes now
				editor.Control.Dispose();
				return null;
			}
			if (!Globals.Project.FileSpecs.Contains(specs)) {
				Globals.Project.FileSpecs.Add(specs);
				ShowSolutionTree();
			}
			DevExpress.XtraEditors.XtraForm editorform = new DevExpress.XtraEditors.XtraForm();
			editorform.Tag = editor;
			editorform.Text = editor.DocName;
			editorform.Controls.Add(editor.Control);
			editorform.FormClosing += EditorForm_Closing;
			editorform.FormClosed += (sender, e) => specs.EditorForm = null;
			specs.EditorForm = editorform;
			editorform.MdiParent = this;
			editorform.Show();
			return editor;
		}

		private void EditorForm_Closing(object sender, FormClosingEventArgs e)
		{
			SubClass_MyBase editor = (SubClass_MyBase)((Form)sender).Tag;
			if (!editor.CloseProperly()) {
				e.Cancel = true;
			}
		}

		/// <summary>Lists the open project's files under its node of the solution tree.</summary>
		private void ShowProjectFiles()
		{
			if (Globals.Project == null || SolutionTree.Nodes.Count == 0) {
				return;
			}
			foreach (TreeNode node in SolutionTree.Nodes[0].Nodes) {
				if (string.Equals(node.Tag as string, Globals.Project.SolutionContainerPath)) {
					node.NodeFont = new System.Drawing.Font(SolutionTree.Font, System.Drawing.FontStyle.Bold);
					foreach (Class_FileSpecs thisfilespecs in Globals.Project.FileSpecs) {
						node.Nodes.Add(Path.GetFileName(thisfilespecs.DocPath)).Tag = thisfilespecs.DocPath;
					}
				}
			}
		}

		/// <summary>The property grid and the ribbon show the active pane.</summary>
		private void ShowActiveEditor()
		{
			SubClass_MyBase editor = Globals.GetActiveEditor();
			fileprop.SelectedObject = editor;
			DevExpress.XtraBars.Ribbon.RibbonPage page = editor == null ? null : editor.RibbonPage;
			if (page != editorpage) {
				if (editorpage != null) {
					RibbonControl_Main.Pages.Remove(editorpage);
				}
				editorpage = page;
				if (page != null) {
					RibbonControl_Main.Pages.Add(page);
					RibbonControl_Main.SelectedPage = page;
				}
			}
			if (editor != null && editor.FocusControl != null) {
				editor.FocusControl.Focus();
			}
		}

		private void SaveToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
			SubClass_MyBase editor = Globals.GetActiveEditor();
			if (editor != null) {
				editor.Save();
				UpdateDocNameIndicators(editor);
			}
		}

		private void _SaveAllToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
			SaveAll(false);
		}

		private void _SaveAndExit(object sender, ItemClickEventArgs e)
		{
			SaveAll(false);
			Close();
		}

		private void _CloseProject(object sender, ItemClickEventArgs e)
		{
			CloseSolution();
		}

		private void TabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			ShowActiveEditor();
		}

		private void TabControl_Clicked(object sender, MouseEventArgs e)
		{
			ShowActiveEditor();
		}

		private void cTabControl_ControlAdded(object sender, DevExpress.XtraTabbedMdi.MdiTabPageEventArgs e)
		{
			SubClass_MyBase editor = e.Page.MdiChild.Tag as SubClass_MyBase;
			if (editor != null) {
				UpdateDocNameIndicators(editor);
			}
		}

		private void cTabControl_ControlRemoved(object sender, DevExpress.XtraTabbedMdi.MdiTabPageEventArgs e)
		{
			SubClass_MyBase editor = e.Page.MdiChild.Tag as SubClass_MyBase;
			if (editor != null && editor.RibbonPage != null && editor.RibbonPage == editorpage) {
				RibbonControl_Main.Pages.Remove(editorpage);
				editorpage = null;
			}
			if (XtraTabbedMdiManager1.Pages.Count == 0) {
				fileprop.SelectedObject = null;
			}
		}

		private void PropertyGrid1_SelectedObjectsChanged(object sender, EventArgs e)
		{
			SubClass_MyBase editor = fileprop.SelectedObject as SubClass_MyBase;
			Panel_Properties.Text = editor == null ? "Properties" : "Properties - " + editor.DocName;
		}

		/// <summary>A property changed in the grid goes back into the document's specs.</summary>
		private void filepropertychanged(object sender, PropertyValueChangedEventArgs e)
		{
			Globals.FetchAllSpecs();
		}

		private void PostBuildPropertyChanged(object sender, PropertyValueChangedEventArgs e)
		{
			Globals.FetchAllSpecs();
		}
	}
}
