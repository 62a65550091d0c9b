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
			OpenPickedFile("SourceCode", new System.Windows.Forms.SaveFileDialog { Title = "New Source File", Filter = "Source Code|*.src|Source Code|*.*" });
		}

		private void tbNewMacSourceFile_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("MacSource", new System.Windows.Forms.SaveFileDialog { Title = "New Mac Source File", Filter = "Source Code|*.src|Source Code|*.*" });
		}

		private void tbNewLinuxSourceFile_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("LinuxSource", new System.Windows.Forms.SaveFileDialog { Title = "New Linux Source File", Filter = "Source Code|*.src|Source Code|*.*" });
		}

		private void tbNewTextFile_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("Text", new System.Windows.Forms.SaveFileDialog { Title = "New Text File", Filter = "Text File|*.txt|Text File|*.*" });
		}

		private void tbOpenSourceFile_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("SourceCode", new System.Windows.Forms.OpenFileDialog { Title = "Open Source File", Filter = "Source Code|*.src|Source Code|*.*" });
		}

		private void tbOpenTextFile_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("Text", new System.Windows.Forms.OpenFileDialog { Title = "Open Text File", Filter = "Text File|*.txt|Text File|*.*" });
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
		/// <summary>Plays a sound file, picked starting in the project's folder, in the background.</summary>
		private void tbOpenAudio_Click(object sender, ItemClickEventArgs e)
		{
			using (System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog { Title = "Open Audio", Filter = "Wave Audio|*.wav|Wave Audio|*.*" }) {
				dialog.InitialDirectory = Globals.Project == null ? Globals.ProjectsFolder : Globals.Project.SolutionFolder;
				if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK) {
					return;
				}
				try {
					//waiting for the sound to end would hang where there is no sound card
					Phoenix.My.MyProject.Computer.Audio.Play(dialog.FileName, Microsoft.VisualBasic.AudioPlayMode.Background);
				} catch (System.Exception ex) {
					modErrorHandler.WriteError("Can't play " + dialog.FileName + ": " + ex.Message);
				}
			}
		}

		private void tbOpenImage_Click(object sender, ItemClickEventArgs e)
		{
			OpenPickedFile("Image", new System.Windows.Forms.OpenFileDialog { Title = "Open Image", Filter = "Image|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff;*.ico|Image|*.*" });
		}

		/// <summary>This version of Phoenix holds no tile map editor, and says so.</summary>
		private void tbNewTileMap_Click(object sender, ItemClickEventArgs e)
		{
			Microsoft.VisualBasic.Interaction.MsgBox("This version of Phoenix has no tile map editor.", Microsoft.VisualBasic.MsgBoxStyle.Information, "New Tile Map");
		}

		/// <summary>This version of Phoenix holds no sprite editor, and says so.</summary>
		private void _SpriteEditor(object sender, ItemClickEventArgs e)
		{
			Microsoft.VisualBasic.Interaction.MsgBox("This version of Phoenix has no sprite editor.", Microsoft.VisualBasic.MsgBoxStyle.Information, "Sprite Editor");
		}

		/// <summary>The ribbon's right-click menu offers what the ribbon can change: where its quick access toolbar is, and minimizing it.</summary>
		private void ribbon_ShowCustomizationMenu(object sender, DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventArgs e)
		{
			DevExpress.XtraBars.Ribbon.RibbonControl ribbon = (DevExpress.XtraBars.Ribbon.RibbonControl)sender;
			bool below = ribbon.ToolbarLocation == DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Below;
			BarButtonItem toolbar = new BarButtonItem { Caption = below ? "Show Quick Access Toolbar Above the Ribbon" : "Show Quick Access Toolbar Below the Ribbon" };
			toolbar.ItemClick += (s, a) => ribbon.ToolbarLocation = below ? DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Above : DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Below;
			BarButtonItem minimize = new BarButtonItem { Caption = ribbon.Minimized ? "Expand the Ribbon" : "Minimize the Ribbon" };
			minimize.ItemClick += (s, a) => ribbon.Minimized = !ribbon.Minimized;
			e.CustomizationMenu.ItemLinks.AddRange(new BarItem[] { toolbar, minimize });
		}

		/// <summary>The skins gallery lists the skins that the look and feel can apply; a click applies one to Phoenix's windows.</summary>
		private void RibbonGallery_Skins_ItemClick(object sender, DevExpress.XtraBars.Ribbon.GalleryItemClickEventArgs e)
		{
			DefaultLookAndFeel1.LookAndFeel.SkinName = e.Item.Caption;
		}

		/// <summary>The dock layouts: the sides of the project panel and of the properties panel (the post launch panel goes with it); the readout stays at the bottom.</summary>
		private static readonly string[] PanelLayoutNames = { "Standard", "Mirrored", "Panels Left", "Panels Right" };
		private static readonly System.Windows.Forms.DockStyle[][] PanelLayouts = {
			new[] { System.Windows.Forms.DockStyle.Left, System.Windows.Forms.DockStyle.Right },
			new[] { System.Windows.Forms.DockStyle.Right, System.Windows.Forms.DockStyle.Left },
			new[] { System.Windows.Forms.DockStyle.Left, System.Windows.Forms.DockStyle.Left },
			new[] { System.Windows.Forms.DockStyle.Right, System.Windows.Forms.DockStyle.Right }
		};

		/// <summary>Fills the layouts gallery: each layout with its thumbnail and its larger hover image, both drawn here.</summary>
		private void PanelLayoutGalleryLoad()
		{
			DevExpress.XtraBars.Ribbon.GalleryItemGroup group = new DevExpress.XtraBars.Ribbon.GalleryItemGroup { Caption = "Layouts" };
			for (int i = 0; i < PanelLayouts.Length; i++) {
				PanelLayoutThumbnails.Images.Add(DrawPanelLayout(PanelLayouts[i], new System.Drawing.Size(32, 24)));
				PanelLayoutHoverImages.Images.Add(DrawPanelLayout(PanelLayouts[i], new System.Drawing.Size(160, 120)));
				group.Items.Add(new DevExpress.XtraBars.Ribbon.GalleryItem { Caption = PanelLayoutNames[i], Image = PanelLayoutThumbnails.Images[i], HoverImage = PanelLayoutHoverImages.Images[i] });
			}
			RibbonGallery_Layouts.Gallery.Groups.Add(group);
		}

		/// <summary>A picture of the window in a layout: the ribbon, the side panels, the readout and the white document area.</summary>
		private static System.Drawing.Bitmap DrawPanelLayout(System.Windows.Forms.DockStyle[] layout, System.Drawing.Size size)
		{
			System.Drawing.Bitmap image = new System.Drawing.Bitmap(size.Width, size.Height);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image)) {
				System.Drawing.Rectangle rest = new System.Drawing.Rectangle(0, 0, size.Width - 1, size.Height - 1);
				g.FillRectangle(System.Drawing.Brushes.White, rest);
				rest = CutPanel(g, rest, System.Windows.Forms.DockStyle.Top, size.Height / 5, System.Drawing.Brushes.SteelBlue);
				rest = CutPanel(g, rest, layout[0], size.Width / 4, System.Drawing.Brushes.Gray);
				rest = CutPanel(g, rest, layout[1], size.Width / 4, System.Drawing.Brushes.DarkGray);
				CutPanel(g, rest, System.Windows.Forms.DockStyle.Bottom, size.Height / 5, System.Drawing.Brushes.Silver);
				g.DrawRectangle(System.Drawing.Pens.Black, 0, 0, size.Width - 1, size.Height - 1);
			}
			return image;
		}

		/// <summary>Paints a panel docked to a side of an area, as wide or high as given, and returns what is left of the area.</summary>
		private static System.Drawing.Rectangle CutPanel(System.Drawing.Graphics g, System.Drawing.Rectangle area, System.Windows.Forms.DockStyle side, int extent, System.Drawing.Brush brush)
		{
			System.Drawing.Rectangle panel = area;
			switch (side) {
				case System.Windows.Forms.DockStyle.Top:
					panel.Height = extent;
					area = System.Drawing.Rectangle.FromLTRB(area.Left, area.Top + extent, area.Right, area.Bottom);
					break;
				case System.Windows.Forms.DockStyle.Bottom:
					panel = System.Drawing.Rectangle.FromLTRB(area.Left, area.Bottom - extent, area.Right, area.Bottom);
					area.Height -= extent;
					break;
				case System.Windows.Forms.DockStyle.Left:
					panel.Width = extent;
					area = System.Drawing.Rectangle.FromLTRB(area.Left + extent, area.Top, area.Right, area.Bottom);
					break;
				default:
					panel = System.Drawing.Rectangle.FromLTRB(area.Right - extent, area.Top, area.Right, area.Bottom);
					area.Width -= extent;
					break;
			}
			g.FillRectangle(brush, panel);
			g.DrawRectangle(System.Drawing.Pens.Black, panel);
			return area;
		}

		/// <summary>The layouts gallery docks the panels as the chosen layout says.</summary>
		private void RibbonGallery_Layouts_ItemClick(object sender, DevExpress.XtraBars.Ribbon.GalleryItemClickEventArgs e)
		{
			System.Windows.Forms.DockStyle[] layout = PanelLayouts[System.Array.IndexOf(PanelLayoutNames, e.Item.Caption)];
			DockPanel_Shared2.Dock = layout[0];
			Panel_Properties.Dock = layout[1];
			Panel_PostLaunch.Dock = layout[1];
		}
	}
}
