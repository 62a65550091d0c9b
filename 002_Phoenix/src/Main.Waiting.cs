using DevExpress.XtraBars;

namespace Phoenix
{
	/// <summary>
	/// Main's handlers whose jobs belong to later issues. Each waits here, wired and empty, with the
	/// title of the issue that fills it in place.
	/// </summary>
	public partial class Main : DevExpress.XtraBars.Ribbon.RibbonForm
	{
		// Issue "Source and text editors; edit, find and print commands".
		/// <summary>The edit and print commands go to the pane of the selected document tab.</summary>
		private static void ToActiveEditor(System.Action<SubClass_MyBase> command)
		{
			SubClass_MyBase editor = Globals.GetActiveEditor();
			if (editor != null) {
				command(editor);
			}
		}

		private void _Find(object sender, ItemClickEventArgs e)
		{
			ToActiveEditor(editor => editor.Find());
		}

		private void CutToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
			ToActiveEditor(editor => editor.CutSelection());
		}

		private void CopyToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
			ToActiveEditor(editor => editor.CopySelection());
		}

		private void PasteToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
			ToActiveEditor(editor => editor.PasteSelection());
		}

		private void DeleteToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
			ToActiveEditor(editor => editor.DeleteSelection());
		}

		private void UndoToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
			ToActiveEditor(editor => editor.Undo());
		}

		private void RedoToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
			ToActiveEditor(editor => editor.Redo());
		}

		private void SelectAllToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
			ToActiveEditor(editor => editor.SelectAll());
		}

		private void _PageSetup(object sender, ItemClickEventArgs e)
		{
			ToActiveEditor(editor => editor.PageSetupDialog());
		}

		private void _PrintPreview(object sender, ItemClickEventArgs e)
		{
			ToActiveEditor(editor => editor.PrintPreviewDialog());
		}

		private void _Print(object sender, ItemClickEventArgs e)
		{
			ToActiveEditor(editor => editor.PrintDialog());
		}

		private void tbNewSourceFile_Click(object sender, ItemClickEventArgs e)
		{
			AddDocument("SourceCode", "New Source File", "Source Code|*.src|Source Code|*.*", true);
		}

		private void tbNewMacSourceFile_Click(object sender, ItemClickEventArgs e)
		{
			AddDocument("MacSource", "New Mac Source File", "Source Code|*.src|Source Code|*.*", true);
		}

		private void tbNewLinuxSourceFile_Click(object sender, ItemClickEventArgs e)
		{
			AddDocument("LinuxSource", "New Linux Source File", "Source Code|*.src|Source Code|*.*", true);
		}

		private void tbNewTextFile_Click(object sender, ItemClickEventArgs e)
		{
			AddDocument("Text", "New Text File", "Text File|*.txt|Text File|*.*", true);
		}

		private void tbOpenSourceFile_Click(object sender, ItemClickEventArgs e)
		{
			AddDocument("SourceCode", "Open Source File", "Source Code|*.src|Source Code|*.*", false);
		}

		private void tbOpenTextFile_Click(object sender, ItemClickEventArgs e)
		{
			AddDocument("Text", "Open Text File", "Text File|*.txt|Text File|*.*", false);
		}

		/// <summary>
		/// Adds a file to the project and opens it in the pane of its class: an existing file
		/// picked in an open dialog, or a new one named in a save dialog and made empty.
		/// </summary>
		private void AddDocument(string classname, string title, string filter, bool create)
		{
			if (Globals.Project == null) {
				return;
			}
			using (System.Windows.Forms.FileDialog dialog = create ? (System.Windows.Forms.FileDialog)new System.Windows.Forms.SaveFileDialog() : new System.Windows.Forms.OpenFileDialog()) {
				dialog.Title = title;
				dialog.Filter = filter;
				dialog.InitialDirectory = Globals.Project.SolutionFolder;
				if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
					return;
				}
				if (create) {
					System.IO.File.WriteAllText(dialog.FileName, "");
				}
				OpenEditor(new Class_FileSpecs { ClassName = classname, DocPath = dialog.FileName });
			}
		}

		// Issue "Hex editor, hex viewer, bitmap font editor and virtual disk panes".
		private void tbNewHexFile_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("HexEditor", new System.Windows.Forms.SaveFileDialog { Title = "New Hex File", Filter = "Binary|*.bin|Binary|*.*" });
		}

		private void tbOpenHexFile_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("HexEditor", new System.Windows.Forms.OpenFileDialog { Title = "Open Hex File", Filter = "Binary|*.bin|Binary|*.*" });
		}

		private void _tbOpenHexViewer(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("HexViewer", new System.Windows.Forms.OpenFileDialog { Title = "View Hex File", Filter = "Binary|*.bin|Binary|*.*" });
		}

		private void _newBitmapFont(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("BitmapFont", new System.Windows.Forms.SaveFileDialog { Title = "New Bitmap Font", Filter = "Bitmap Font|*.*" });
		}

		private void tbOpenBitmapFont_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("BitmapFont", new System.Windows.Forms.OpenFileDialog { Title = "Open Bitmap Font", Filter = "Bitmap Font|*.*" });
		}

		private void _newDisk(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("Disk", new System.Windows.Forms.SaveFileDialog { Title = "New Virtual Disk", Filter = "Drive Pak|*.*" });
		}

		private void menuOpenDisk(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("Disk", new System.Windows.Forms.OpenFileDialog { Title = "Open Virtual Disk", Filter = "Drive Pak|*.*" });
		}

		/// <summary>
		/// Picks a file, starting in the project's folder, and opens it in the pane of this class;
		/// a file picked for a new document is made empty first. A file of the project keeps its
		/// specs, another joins the project.
		/// </summary>
		private void OpenPickedFile(string classname, System.Windows.Forms.FileDialog dialog)
		{
			using (dialog) {
				if (Globals.Project == null) {
					return;
				}
				dialog.InitialDirectory = Globals.Project.SolutionFolder;
				if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
					return;
				}
				if (dialog is System.Windows.Forms.SaveFileDialog) {
					System.IO.File.WriteAllBytes(dialog.FileName, new byte[0]);
				}
				Class_FileSpecs specs = Globals.Project.FileSpecs.Find(s => s.DocPath == dialog.FileName && s.ClassName == classname && s.EditorForm == null);
				OpenEditor(specs ?? new Class_FileSpecs { ClassName = classname, DocPath = dialog.FileName });
			}
		}

		// Issue "Tools: tool list, configure tools, toolbox gallery, launching, Go".
		/// <summary>
		/// Go saves everything, then carries out the active document's Action: "None" does
		/// nothing, "Copy" copies the document to its Object in the project's folder, and
		/// "Build" (or no action) runs the tool its Builder names. The tool's CLI Syntax gives the
		/// arguments: %switches% stands for the switches of the document's ticked Functions (the
		/// builder's own ticks when the document has none) and its Switches, %source% for the
		/// document and %object% for its Object.
		/// </summary>
		private void _GoRun(object sender, ItemClickEventArgs e)
		{
			SubClass_MyBase editor = Globals.GetActiveEditor();
			if (editor == null) {
				return;
			}
			SaveAll(false);
			try {
				if (editor.Action == "None") {
					return;
				}
				if (editor.Action == "Copy") {
					string target = System.IO.Path.Combine(Globals.Project.SolutionFolder, editor.Object);
					System.IO.File.Copy(editor.DocPath, target, true);
					Readout.AppendText("Copied " + editor.DocPath + " to " + target + System.Environment.NewLine);
					return;
				}
				class_Tool tool = Globals.Tools.FindByName(editor.Builder);
				if (tool == null) {
					Readout.AppendText("Go: no tool is named " + editor.Builder + System.Environment.NewLine);
					return;
				}
				System.Collections.Specialized.StringCollection functions = editor.Functions == null || editor.Functions.Count == 0 ? tool.Functions : editor.Functions;
				string switches = "";
				foreach (string function in functions) {
					string[] parts = function.Split(new string[] { "::" }, System.StringSplitOptions.None);
					bool ticked = false;
					if (parts.Length > 3 && bool.TryParse(parts[3], out ticked) && ticked) {
						switches += parts[2] + " ";
					}
				}
				switches += editor.Switches;
				string arguments = (tool.Arguments ?? "").Replace("%switches%", switches.Trim()).Replace("%source%", "\"" + editor.DocPath + "\"").Replace("%object%", "\"" + editor.Object + "\"");
				LaunchTool(tool.Nickname, arguments);
			} catch (System.Exception ex) {
				Readout.AppendText("Go: " + ex.Message + System.Environment.NewLine);
			}
		}

		private void _ConfigureTools(object sender, ItemClickEventArgs e)
		{
			Phoenix.My.MyProject.Forms.Dialog_Tools.InitialTool = null;
			Phoenix.My.MyProject.Forms.Dialog_Tools.ShowDialog();
			ToolGalleryLoad();
		}

		private void bmi_ResetTools_ItemClick(object sender, ItemClickEventArgs e)
		{
			Globals.Tools = new class_Tools();
			Globals.Tools.Save();
			ToolGalleryLoad();
		}

		/// <summary>After a drop in the toolbox gallery, the tools take the gallery's order and are saved.</summary>
		private void ToolboxReordered(object sender, System.Windows.Forms.DragEventArgs e)
		{
			System.Collections.Generic.List<class_Tool> rest = new System.Collections.Generic.List<class_Tool>(Globals.Tools.ToolBox);
			System.Collections.Generic.List<class_Tool> ordered = new System.Collections.Generic.List<class_Tool>();
			foreach (DevExpress.XtraBars.Ribbon.GalleryItemGroup group in GalleryControl_Toolbox.Gallery.Groups) {
				foreach (DevExpress.XtraBars.Ribbon.GalleryItem item in group.Items) {
					class_Tool tool = rest.Find(t => t.Nickname == item.Caption);
					rest.Remove(tool);
					ordered.Add(tool);
				}
			}
			Globals.Tools.ToolBox = ordered;
			Globals.Tools.Save();
		}

		/// <summary>
		/// Starts a tool's program with these arguments and the tool's environment variables
		/// ("NAME=value") in the project's folder; what it prints comes into the Readout box.
		/// </summary>
		private void LaunchTool(string nickname, string arguments)
		{
			class_Tool tool = Globals.Tools.FindByName(nickname);
			System.Diagnostics.Process process = new System.Diagnostics.Process();
			process.StartInfo.FileName = System.IO.Path.Combine(tool.Folder, System.IO.Path.GetFileName(tool.Pathname));
			process.StartInfo.Arguments = arguments;
			process.StartInfo.WorkingDirectory = Globals.Project == null ? Globals.ProjectsFolder : Globals.Project.SolutionFolder;
			process.StartInfo.UseShellExecute = false;
			process.StartInfo.RedirectStandardOutput = true;
			process.StartInfo.RedirectStandardError = true;
			foreach (string variable in tool.EnvironmentVars) {
				int equals = variable.IndexOf('=');
				if (equals > 0) {
					process.StartInfo.EnvironmentVariables[variable.Substring(0, equals)] = variable.Substring(equals + 1);
				}
			}
			System.Diagnostics.DataReceivedEventHandler show = (s, e) => {
				if (e.Data != null) {
					try {
						Readout.BeginInvoke(new System.Action(() => Readout.AppendText(e.Data + System.Environment.NewLine)));
					} catch (System.InvalidOperationException ex) {
						//Phoenix closed while the tool ran
					}
				}
			};
			process.OutputDataReceived += show;
			process.ErrorDataReceived += show;
			Readout.AppendText("> " + process.StartInfo.FileName + " " + arguments + System.Environment.NewLine);
			process.Start();
			process.BeginOutputReadLine();
			process.BeginErrorReadLine();
		}

		// Issue "The HTML editor control WinFormHtmlEditor, and Phoenix's HTML pane".
		private void tbNewHtmlEditor_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("HTML", new System.Windows.Forms.SaveFileDialog { Title = "New HTML File", Filter = "HTML|*.htm;*.html|HTML|*.*" });
		}

		private void tbOpenHTMLEditor_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("HTML", new System.Windows.Forms.OpenFileDialog { Title = "Open HTML File", Filter = "HTML|*.htm;*.html|HTML|*.*" });
		}

		private void tbOpenHTMLViewer_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("HTMLViewer", new System.Windows.Forms.OpenFileDialog { Title = "View HTML File", Filter = "HTML|*.htm;*.html|HTML|*.*" });
		}

		// Issue "Remaining ribbon commands".
		private void tbOpenAudio_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbOpenImage_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbNewTileMap_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void _SpriteEditor(object sender, ItemClickEventArgs e)
		{
		}

		private void ribbon_ShowCustomizationMenu(object sender, DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventArgs e)
		{
		}

		// Issue "FTP: the control's upload of local images, and Phoenix's project upload" wires
		// FTPUploadProject (Main.2.Designer.cs) to an item.
	}
}
