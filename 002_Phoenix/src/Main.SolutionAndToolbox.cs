/*
 * Drives the solution tree, project creation and saving, FTP upload, and the tool gallery of the
 * main ribbon form. CreateSolution and CreateSandboxSolution build a fresh Globals.Project, then
 * save it with SaveAll and open it with LoadProject. SaveAll calls Save on each open editor, makes
 * DocPaths relative for serialization, and restores them to absolute afterwards. A bundled save
 * also embeds each local file's bytes as Base64 in a temporary folder, and records the result in
 * BundledProjectPath, which FTPUploadProject then sends. The toolbox gallery is filled from
 * Globals.Tools.ToolBox, keyed by caption, and its items can be dragged between groups or
 * galleries.
 */
namespace Phoenix
{
	public partial class Main : DevExpress.XtraBars.Ribbon.RibbonForm
	{
		/// <summary>
		/// Handles clicks on the solution tree; ShowSolutionTree stores each project's full path in
		/// the node's Tag.
		/// </summary>
		public void clicked_solution_container(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left) {
				// Left mouse button event
				try {
					// A node without a Tag, such as the root, throws here; the exception is
					// caught, so the click does nothing.
					string myfile = e.Node.Tag.ToString();
					// Only .phx containers are opened; other tagged nodes are ignored on left
					// click.
					if (myfile.EndsWith(".phx")) {
						OpenSolution(myfile);
					}
				} catch (System.Exception ex) {
				}
			}else if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				// Right mouse button event
				try {
					// Selecting the node first means the popup's commands act on the node that was
					// right-clicked.
					SolutionTree.SelectedNode = e.Node;
					System.Drawing.Point p = System.Windows.Forms.Cursor.Position;
					System.Drawing.Point clientpoint = this.PointToClient(p);
					// Converting to client coordinates and back to screen coordinates gives the
					// cursor's screen position, where the project popup opens.
					popup_ProjectRightClicked.ShowPopup(PointToScreen(clientpoint));
				} catch (System.Exception ex) {	
				}
			}
		}

		/// <summary>
		/// The dialog is preset to type "App" each time it opens, so it never keeps a previous
		/// choice.
		/// </summary>
		private void CreateSolution(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectType.EditValue = "App";
			System.Windows.Forms.DialogResult result = Phoenix.My.MyProject.Forms.Dialog_CreateProject.ShowDialog();
			if (result == System.Windows.Forms.DialogResult.OK) {
				//First we close this solution (if it is open)
				CloseSolution();

				//Then a new Project Object instance is created
				Globals.Project = new Phoenix.class_Project();
				Globals.Project.ProjectMeta = new Phoenix.class_ProjectMeta();

				// Goes on only when the name and type editors both hold non-empty values;
				// otherwise the old solution is already closed and nothing new is created.
				if (Microsoft.VisualBasic.CompilerServices.Operators.ConditionalCompareObjectGreater(Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectName.EditValue, "", false) && Microsoft.VisualBasic.CompilerServices.Operators.ConditionalCompareObjectGreater(Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectType.EditValue, "", false)) {
					// Each field is copied only when its text is non-empty, so an empty field
					// keeps the ProjectMeta default.
					if (Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectAuthor.Text.Length > 0) {
						Globals.Project.ProjectMeta.Author = Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectAuthor.Text;
					}
					if (Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectName.Text.Length > 0) {
						Globals.Project.ProjectMeta.Title = Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectName.Text;
					}
					if (Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectType.Text.Length > 0) {
						Globals.Project.ProjectMeta.Type = Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectType.Text;
					}
					if (Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectCompany.Text.Length > 0) {
						Globals.Project.ProjectMeta.Company = Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectCompany.Text;
					}
					if (Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectDeadlineDate.Text.Length > 0) {
						Globals.Project.ProjectMeta.Deadline = Phoenix.My.MyProject.Forms.Dialog_CreateProject.NewProjectDeadlineDate.Value;
					}

					//Create a new directory in MyDocs/MyPhoenixProjects
					string newfolder = System.IO.Path.Combine(Globals.ProjectsFolder, Globals.Project.ProjectMeta.Title);
					// The folder is named after the title: a title "Demo" gives
					// ProjectsFolder\Demo, and the container below becomes
					// ProjectsFolder\Demo\Demo.phx.
					System.IO.Directory.CreateDirectory(newfolder);

					// Must be set before SaveAll, which otherwise writes to "unknown.phx" in
					// ProjectsFolder.
					Globals.Project.SolutionContainerPath = System.IO.Path.Combine(newfolder, Globals.Project.ProjectMeta.Title + ".phx");
					//save all stuff
					SaveAll(false);

					//Loads the project (which opens the folder it is in)
					LoadProject(Globals.Project.SolutionContainerPath);
				}
			}
		}

		/// <summary>
		/// Same sequence as CreateSolution with fixed metadata and no dialog, so every sandbox
		/// lands in the same "My Sandbox Project" folder.
		/// </summary>
		private void CreateSandboxSolution()
		{
			CloseSolution();

			//Then a new Project Object instance is created
			Globals.Project = new Phoenix.class_Project();
			Globals.Project.ProjectMeta = new Phoenix.class_ProjectMeta();

			Globals.Project.ProjectMeta.Author = "Mr. Sandbox";
			Globals.Project.ProjectMeta.Title = "My Sandbox Project";
			Globals.Project.ProjectMeta.Type = "App";
			Globals.Project.ProjectMeta.Company = "Sandbox Software, Inc.";
			// Deadline is 90 days after the moment of creation.
			Globals.Project.ProjectMeta.Deadline = Microsoft.VisualBasic.DateAndTime.DateAdd(Microsoft.VisualBasic.DateInterval.Day, 90, System.DateTime.Now);


			//Create a new directory in MyDocs/MyPhoenixProjects
			string newfolder = System.IO.Path.Combine(Globals.ProjectsFolder, Globals.Project.ProjectMeta.Title);
			System.IO.Directory.CreateDirectory(newfolder);

			Globals.Project.SolutionContainerPath = System.IO.Path.Combine(newfolder, Globals.Project.ProjectMeta.Title + ".phx");
			//save all stuff
			SaveAll(false);

			//Loads the project (which opens the folder it is in)
			LoadProject(Globals.Project.SolutionContainerPath);
		}

		/// <summary>
		/// With Bundled false, writes the project to SolutionContainerPath. With Bundled true,
		/// writes a copy with embedded file contents to a new temporary folder and records it in
		/// BundledProjectPath.
		/// </summary>
		public void SaveAll(bool Bundled)
		{
			//* FIRST: saves all the stuff to disk
			SaveSettings();

			if ((Globals.Project != null))
			{
				//* SECOND: Call 'Save' within each editor
				if ((Globals.Project.FileSpecs != null))
				{
					foreach (Phoenix.Class_FileSpecs thisfilespecs in Globals.Project.FileSpecs)
					{
						DevExpress.XtraEditors.XtraForm editorform = thisfilespecs.EditorForm;
						if (((editorform != null))) {
							object myeditor_control = editorform.Tag;
							if (((object)myeditor_control != null))
							{
								try {
									// Editors are reached through the form's Tag and called by
									// late binding, so any control with a parameterless Save
									// method works; a failing Save is swallowed and the rest still
									// run.
									Microsoft.VisualBasic.CompilerServices.NewLateBinding.LateCall(myeditor_control, null, "Save", new object[] {}, null, null, null, true);
								} catch (System.Exception ex){
								}
							}
						}
					}
				}

				//* THIRD: Save all the Doc.Content
				if ((Globals.Project.ProjectMeta != null)) {//If we have a blank,empty project, we never assigned it a .SolutionContainerPath in the Dialog_CreateProject

					//Declare local variable
					string L_SolutionContainerPathname = Globals.Project.SolutionContainerPath;
					// CompareString treats null as an empty string, so an unset path also takes
					// the fallback.
					if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(L_SolutionContainerPathname, "", false) == 0) {
						//Sets it to the default profile directory....
						L_SolutionContainerPathname = System.IO.Path.Combine(Globals.ProjectsFolder, "unknown.phx");
					}

					//Set the current dir so we can get standard directories
					try {
						// Failure here is ignored; the current directory then stays where it was.
						System.IO.Directory.SetCurrentDirectory(Globals.Project.SolutionFolder);
					} catch (System.Exception ex){
					}

					//I should do this better... The UI objects change the .Doc.Content property...
					Globals.FetchAllSpecs();

					//We clear this automatically now, should have been empty all along
					if ((Globals.Project.FileContents != null)) {
						// Emptied on every save so contents embedded by an earlier bundled save
						// are not written into a plain save.
						Globals.Project.FileContents.Clear();
					}

					//If Bundled, apply contents to .FileContents and change their DocPath...
					if (Bundled) {
						//open up a temp folder - where we'll store our copies BEFORE we bundle it
						try {
							// A new GUID folder under the temp path keeps each bundle apart; only
							// the output path moves there, and the file name is kept.
							string path = System.IO.Path.GetTempPath();
							string foldername = System.Guid.NewGuid().ToString();
							path = System.IO.Path.Combine(path, foldername);
							L_SolutionContainerPathname = System.IO.Path.Combine(path, System.IO.Path.GetFileName(L_SolutionContainerPathname));
							System.IO.Directory.CreateDirectory(path);

							//Open it for debugging!! (explorer.exe is on Windows only)
							System.IO.Directory.SetCurrentDirectory(path);
							if (System.Environment.OSVersion.Platform == System.PlatformID.Win32NT) {
								System.Diagnostics.Process.Start("explorer.exe", path);
							}
						} catch (System.Exception ex) {
							Microsoft.VisualBasic.Interaction.MsgBox("There was a problem trying to create a temporary folder to store your serialized project", Microsoft.VisualBasic.MsgBoxStyle.Exclamation, null);
						}


						// This must run before the loop below, because it reads each file through
						// its still-absolute DocPath.
						if ((Globals.Project.FileSpecs != null)) {
							foreach (Phoenix.Class_FileSpecs thisfilespecs in Globals.Project.FileSpecs) {
								string myfile = thisfilespecs.DocPath;
								// URL entries have no local bytes and are stored by path only.
								if (!Globals.isUrl(myfile))
								{
									//Process ...
									Phoenix.Class_FileContents thisfilecontent = new Phoenix.Class_FileContents();
									System.IO.FileStream f = new System.IO.FileStream(myfile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
									// Buffer length equals the file length; only the file name,
									// not its folder, is stored with the Base64 text.
									byte[] mybuff = new byte[(int)f.Length - 1 + 1];
									f.Read(mybuff, 0, System.Convert.ToInt32(f.Length));
									f.Close();

									thisfilecontent.FileName = System.IO.Path.GetFileName(myfile);
									thisfilecontent.Base64Contents = Globals.ToBase64(mybuff);
									Globals.Project.FileContents.Add(thisfilecontent);
								}
							}
						}
					}

					//Now save ALL the UI objects....
					if ((Globals.Project.FileSpecs != null)) {
						foreach (Phoenix.Class_FileSpecs thisfilespecs in Globals.Project.FileSpecs) {
							thisfilespecs.PreloadEditor = !(thisfilespecs.EditorForm == null);
							//set this because when unserialized, it doesn't know if an editor for it was loaded or not (these are the ones that WERE loaded)

							//prior to sequencing the project into a stream of text, make DocPaths relative to this solution
							thisfilespecs.DocPath = Globals.LocalizedPathname(thisfilespecs.DocPath);
							// The rest of the loop then uses the localized path.
							string myfile = thisfilespecs.DocPath;

							try {
								if (!Globals.isUrl(myfile))
								{
									// Slashes are normalized, then a case-insensitive prefix match
									// strips the solution folder plus one separator. For a
									// SolutionFolder of 10 characters, the first 11 are removed,
									// leaving e.g. "docs\a.txt". Paths outside the folder are kept
									// whole.
									string testfile = myfile.Replace("/", System.IO.Path.DirectorySeparatorChar.ToString());
									if (testfile.ToLower().StartsWith(Globals.Project.SolutionFolder.ToLower())) {
										thisfilespecs.DocPath = testfile.Remove(0, Globals.Project.SolutionFolder.Length + 1);
									}
								}
							} catch (System.Exception ex){                       
							}
						}
					}

					//S A V E  T H E  P R O J E C T
					Globals.SaveSerializedObject(Globals.Project, L_SolutionContainerPathname);
					// FTPUploadProject reads the upload from this path.
					if (Bundled) {
						BundledProjectPath = L_SolutionContainerPathname;
					}

					// Restores absolute paths so the in-memory project keeps working after
					// serialization.
					if ((Globals.Project.FileSpecs != null))
					{
						foreach (Phoenix.Class_FileSpecs thisfilespecs in Globals.Project.FileSpecs)
						{
							//Make the pathname absolute once again
							try {
								if (!Globals.isUrl(thisfilespecs.DocPath)) {
									// Path.Combine returns the second part when it is already
									// rooted, so paths that were never made relative come back
									// unchanged apart from GetFullPath normalization.
									thisfilespecs.DocPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(Globals.Project.SolutionFolder, thisfilespecs.DocPath));
								}
							} catch (System.Exception ex){
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Any change reported by the file watcher rebuilds the whole tree.
		/// </summary>
		private void SolutionFileWatcher1(System.Object sender, System.IO.FileSystemEventArgs e)
		{
			ShowSolutionTree();
		}

		private void FTPUploadProject(System.Object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try {
				// The bundled save produces the file uploaded below and sets BundledProjectPath.
				SaveAll(true);

				byte[] BinaryData = null;
				// The FTPServer setting is joined to the file name by plain concatenation, so it
				// must end with its own separator.
				System.Net.FtpWebRequest FtpRequest = (System.Net.FtpWebRequest)System.Net.WebRequest.Create(Phoenix.My.MySettingsProperty.Settings.FTPServer + System.IO.Path.GetFileName(Globals.Project.SolutionContainerPath));
				FtpRequest.Method = "STOR";
				FtpRequest.UsePassive = true;
				FtpRequest.Credentials = new System.Net.NetworkCredential(Phoenix.My.MySettingsProperty.Settings.FTPUserName, Phoenix.My.MySettingsProperty.Settings.FTPPassword);

				//the bundle SaveAll(true) has just written, as it is (the project is binary)
				BinaryData = System.IO.File.ReadAllBytes(BundledProjectPath);

				// ContentLength is set before the request stream is opened, since FtpWebRequest
				// sends it with the STOR command.
				FtpRequest.ContentLength = BinaryData.Length;
				System.IO.Stream OutputStream = FtpRequest.GetRequestStream();
				OutputStream.Write(BinaryData, 0, BinaryData.Length);
				OutputStream.Close();

				System.Net.FtpWebResponse FtpResponse = (System.Net.FtpWebResponse)FtpRequest.GetResponse();
				// Shows the server's reply text; any failure above lands in the catch and shows
				// the exception instead.
				Microsoft.VisualBasic.Interaction.MsgBox(FtpResponse.StatusDescription, Microsoft.VisualBasic.MsgBoxStyle.OkOnly, null);
				FtpResponse.Close();
			} catch (System.Exception ex) {
				Microsoft.VisualBasic.Interaction.MsgBox(ex.ToString(), Microsoft.VisualBasic.MsgBoxStyle.OkOnly, null);
			}

			// Runs whether or not the upload worked: it rewrites the normal container, and because
			// SaveAll clears FileContents first, that file holds no embedded contents.
			SaveAll(false);


		}

		/// <summary>
		/// Rebuilds the tree from scratch: one root node labelled with the solutions folder, with
		/// one child per .phx file found anywhere under ProjectsFolder.
		/// </summary>
		public void ShowSolutionTree()
		{
			//Opens the tree view container
			SolutionTree.Nodes.Clear();

			//*--- default SolutionsFolder ---
			string mydocs = string.Empty;
			mydocs = System.IO.Path.Combine(Globals.AppDataFolder, Phoenix.My.MySettings.Default.SolutionsFolder);

			System.Windows.Forms.TreeNode maintree = SolutionTree.Nodes.Add(mydocs);
			//now we have a "root" node which is the solutions folder

			//Now we list out all C:\Users\User\Documents\PhoenixProjects
			string[] files;
			files = System.IO.Directory.GetFiles(Globals.ProjectsFolder, "*.phx", System.IO.SearchOption.AllDirectories);


			foreach (string eachfile in files) {
				// Nodes[0] is the root just added, because the collection was cleared above. The
				// child shows the name without extension, while the Tag keeps the full path for
				// clicked_solution_container.
				System.Windows.Forms.TreeNode node = SolutionTree.Nodes[0].Nodes.Add(System.IO.Path.GetFileNameWithoutExtension(eachfile));

				node.Tag = eachfile;
				node.ForeColor = System.Drawing.Color.DarkBlue;

			}
			// Project files are added after the solution list, and ExpandAll then opens every
			// level.
			ShowProjectFiles();
			SolutionTree.ExpandAll();
		}

		/// <summary>
		/// Rebuilds the toolbox gallery, putting every tool in the first group.
		/// </summary>
		private void ToolGalleryLoad()
		{
			GalleryControl_Toolbox.Gallery.DestroyItems();

			foreach (Phoenix.class_Tool thistool in Globals.Tools.ToolBox) {
				DevExpress.XtraBars.Ribbon.GalleryItem toolitem = new DevExpress.XtraBars.Ribbon.GalleryItem();
				// The caption is the only link back to the tool: LaunchTool and Dialog_Tools both
				// look tools up by it.
				toolitem.Caption = thistool.Nickname;
				try {
					//relative tool paths live in the tools folder
					string toolpath = thistool.Pathname;
					// Example: a Pathname "x.exe" becomes ToolsFolder\x.exe, while a rooted path
					// is used as it is.
					if (!System.IO.Path.IsPathRooted(toolpath)) {
						toolpath = System.IO.Path.Combine(Globals.ToolsFolder, toolpath);
					}
					System.Drawing.Icon toolicon = Globals.ReturnIcon(toolpath, 0, false);
					// When no icon is returned or an error occurs, the item is still added, just
					// without an image.
					if (toolicon != null) {
						toolitem.Image = toolicon.ToBitmap();
					}
				} catch (System.Exception ex) {
				}
				GalleryControl_Toolbox.Gallery.Groups[0].Items.Add(toolitem);
			}
			GalleryControl_Toolbox.Refresh();
		}

		private void _toolbox_itemclicked(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Right-click on an item opens the tool dialog on that tool; clicks on empty gallery
			// space are ignored.
			if (e.Button == System.Windows.Forms.MouseButtons.Right) {
				DevExpress.XtraBars.Ribbon.ViewInfo.RibbonHitInfo hitinfo = GalleryControl_Toolbox.CalcHitInfo(e.Location);
				if (hitinfo.InGalleryItem) {
					DevExpress.XtraBars.Ribbon.GalleryItem toolitem = hitinfo.GalleryItem;
					Phoenix.My.MyProject.Forms.Dialog_Tools.InitialTool = toolitem.Caption;
					// Hiding first lets ShowDialog run even if the dialog is still visible, since
					// WinForms will not show an already visible form modally.
					Phoenix.My.MyProject.Forms.Dialog_Tools.Hide();
					Phoenix.My.MyProject.Forms.Dialog_Tools.ShowDialog();
					// Reloads afterwards so edits made in the dialog appear in the gallery.
					ToolGalleryLoad();
				}
			}
		}

		private void GalleryControlGallery1_ItemClick(object sender, DevExpress.XtraBars.Ribbon.GalleryItemClickEventArgs e)
		{
			Microsoft.VisualBasic.Interaction.Beep();
			try {
				DevExpress.XtraBars.Ribbon.GalleryItem toolitem = e.Item;
				// Launches by caption, with an empty second argument.
				LaunchTool(toolitem.Caption, "");
			} catch (System.Exception ex) {
				Microsoft.VisualBasic.Interaction.MsgBox("There was a problem with launching a tool", Microsoft.VisualBasic.MsgBoxStyle.Exclamation, null);
			}
		}

		private void GalleryControl_Toolbox_GiveFeedback(object sender, System.Windows.Forms.GiveFeedbackEventArgs e)
		{
			// Turning off default cursors lets the item's own image, built in
			// galleryControl1_MouseDown, serve as the drag cursor.
			e.UseDefaultCursors = false;
			if ((e.Effect & System.Windows.Forms.DragDropEffects.Move) == System.Windows.Forms.DragDropEffects.Move) {
				System.Windows.Forms.Cursor.Current = DragDropCursor;
			} else {
				System.Windows.Forms.Cursor.Current = DragDropCursor;
			}
		}

		/// <summary>
		/// Records the pressed item for galleryControl1_MouseMove; a press off any item clears it,
		/// so no drag can start.
		/// </summary>
		private void galleryControl1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DevExpress.XtraBars.Ribbon.GalleryControl gallery = (DevExpress.XtraBars.Ribbon.GalleryControl)sender;
			DevExpress.XtraBars.Ribbon.ViewInfo.RibbonHitInfo hitinfo = gallery.CalcHitInfo(e.Location);
			if (hitinfo.InGalleryItem) {
				dragItemHitInfo = hitinfo;
				try {
					//the item's image becomes the drag cursor
					System.Drawing.Bitmap itemimage = (System.Drawing.Bitmap)hitinfo.GalleryItem.Image;
					// Image is cast to Bitmap, so an item without a bitmap image throws and drag
					// is disabled for that press.
					DragDropCursor = new System.Windows.Forms.Cursor(itemimage.GetHicon());
				} catch (System.Exception ex) {
					dragItemHitInfo = null;
				}
			} else {
				dragItemHitInfo = null;
			}
		}

		/// <summary>
		/// Starts a drag only while the left button is held with no modifier keys, on an item
		/// recorded at mouse-down.
		/// </summary>
		private void galleryControl1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left) {
				if (System.Windows.Forms.Control.ModifierKeys != System.Windows.Forms.Keys.None) {
					return;
				}
				if (dragItemHitInfo == null) {
					return;
				}
				System.Drawing.Size dragsize = System.Windows.Forms.SystemInformation.DragSize;
				// The rectangle is centred on the press point. With a 4x4 DragSize and a press at
				// (100,50), it spans (98,48) to (102,54), so the drag begins once the pointer
				// leaves it.
				System.Drawing.Rectangle dragrect = new System.Drawing.Rectangle(dragItemHitInfo.HitPoint.X - dragsize.Width / 2, dragItemHitInfo.HitPoint.Y - dragsize.Height / 2, dragsize.Width, dragsize.Height);
				if (!dragrect.Contains(e.Location)) {
					((DevExpress.XtraBars.Ribbon.GalleryControl)sender).DoDragDrop(dragItemHitInfo.GalleryItem, System.Windows.Forms.DragDropEffects.Move);
				}
			}
		}

		/// <summary>
		/// Accepts only gallery items, and only as a move.
		/// </summary>
		private void galleryControl2_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(typeof(DevExpress.XtraBars.Ribbon.GalleryItem))) {
				e.Effect = System.Windows.Forms.DragDropEffects.Move;
			}
		}

		private void galleryControl2_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (!e.Data.GetDataPresent(typeof(DevExpress.XtraBars.Ribbon.GalleryItem))) {
				return;
			}
			DevExpress.XtraBars.Ribbon.GalleryItem dragitem = e.Data.GetData(typeof(DevExpress.XtraBars.Ribbon.GalleryItem)) as DevExpress.XtraBars.Ribbon.GalleryItem;
			// The source group is read before the item is removed, so it can be checked for
			// emptiness below.
			DevExpress.XtraBars.Ribbon.GalleryItemGroup sourcegroup = dragitem.GalleryGroup;
			DevExpress.XtraBars.Ribbon.GalleryControl gallery = (DevExpress.XtraBars.Ribbon.GalleryControl)sender;
			// Drop coordinates arrive in screen space and are converted to the gallery's client
			// space for hit-testing.
			DevExpress.XtraBars.Ribbon.ViewInfo.RibbonHitInfo hitinfo = gallery.CalcHitInfo(gallery.PointToClient(new System.Drawing.Point(e.X, e.Y)));

			// Clones are added and the original removed, so the item ends up in exactly one place.
			if (Phoenix.My.MySettingsProperty.Settings.MultiGroupGalleries) {
				if (hitinfo.InGalleryGroup) {
					hitinfo.GalleryItemGroup.Items.Add((DevExpress.XtraBars.Ribbon.GalleryItem)dragitem.Clone());
				} else {
					//dropped outside any group: make a new one
					int newgroup = gallery.Gallery.Groups.Add(new DevExpress.XtraBars.Ribbon.GalleryItemGroup());
					// The new group takes the caption of the group the item came from.
					gallery.Gallery.Groups[newgroup].Caption = dragitem.GalleryGroup.Caption;
					gallery.Gallery.Groups[newgroup].Items.Add((DevExpress.XtraBars.Ribbon.GalleryItem)dragitem.Clone());
				}
				sourcegroup.Items.Remove(dragitem);
				if (Phoenix.My.MySettingsProperty.Settings.RemoveEmptyGalleryGroups) {
					// An emptied source group is disposed only when the RemoveEmptyGalleryGroups
					// setting is on; a failure to dispose is ignored.
					if (sourcegroup.Items.Count == 0) {
						try {
							sourcegroup.Dispose();
						} catch (System.Exception ex) {
						}
					}
				}
			} else {
				// Without multiple groups, every drop goes into the first group of the target
				// gallery.
				hitinfo.Gallery.Groups[0].Items.Add((DevExpress.XtraBars.Ribbon.GalleryItem)dragitem.Clone());
				dragitem.Gallery.Groups[0].Items.Remove(dragitem);
			}
			// Clearing the cursor means the next drag must build its own cursor at mouse-down.
			DragDropCursor = null;
		}
	}
}
