/*
 * Shows a file's bytes in the hex member of a Control_HexViewer for viewing and copying; SelectAll
 * and CopySelection only defer to the base class. Load reads the whole file into a byte array and
 * hands it to that control, and Save asks the control to write its bytes to DocPath. SaveAs
 * chooses a new path first. Closing never prompts: it disposes the control and returns true.
 */
using DevExpress.XtraBars.Ribbon;
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;

namespace Phoenix
{
	public class SuperClass_HexViewer : SubClass_MyBase
	{
		public SuperClass_HexViewer(Class_FileSpecs specs) : base(specs)
		{
			editor = new Control_HexViewer();
			isLoaded = false;
			var with_1 = editor;
			with_1.Dock = System.Windows.Forms.DockStyle.Fill;
			// Font and colors go to the inner hex control, not to the wrapper, which only fills
			// the tab.
			with_1.hex.Font = specs.DocFont;
			with_1.hex.ForeColor = System.Drawing.Color.Black;
			with_1.hex.BackColor = specs.BackgroundColor;
		}
		private Control_HexViewer _editor;

		/// <summary>
		/// A plain store under an instance lock. No events are wired, so nothing in this class ever
		/// sets DocChanged.
		/// </summary>
		internal virtual Control_HexViewer editor {
			get { return _editor; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				_editor = value;
			}
		}

		private bool isLoaded;

		public override System.Windows.Forms.Control Control {
			get { return editor; }
		}

		public override System.Windows.Forms.Control FocusControl {
			get { return editor; }
		}

		public override RibbonPage RibbonPage {
			get { return null; }
		}

		public override void SelectAll()
		{
			base.SelectAll();
		}

		public override void CopySelection()
		{
			base.CopySelection();
		}

		public override bool Load(string path)
		{
			// DocPath is set before reading, so it names the requested file even when the load
			// fails.
			DocPath = path;
			try {
				var fs = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
				// The length fs.Length - 1 + 1 equals the file length: a 10-byte file gives a
				// 10-byte array, and an empty file a zero-length one. A file over int.MaxValue
				// bytes makes Convert.ToInt32 throw, which leads to the load error message.
				var _data = new byte[System.Convert.ToInt32(fs.Length - 1) + 1];
				fs.Read(_data, 0, System.Convert.ToInt32(fs.Length));
				fs.Close();

				editor.hex.SetBytes(_data);
				isLoaded = true;
				return true;
			} catch (System.Exception ex) {
				Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
				System.Exception exx = ex;
				Microsoft.VisualBasic.Interaction.MsgBox("Can't load the file: \r\n" + path);
				Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				return false;
			}
		}

		public override bool Save()
		{
			try {
				// The control writes its own bytes to DocPath. On failure, a message box names the
				// path and the method returns false.
				editor.hex.SaveToFile(DocPath);
				DocChanged = false;
				return true;
			} catch (System.Exception ex) {
				Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
				System.Exception exx = ex;
				Microsoft.VisualBasic.Interaction.MsgBox("There was a problem saving the file: " + DocPath);
				Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
			}
			return false;
		}

		public override bool SaveAs()
		{
			string TargetFolder = GetTargetFolder(DocPath);
			string Filter = "Binary|*.bin|Binary|*.*";
			var dialog = new System.Windows.Forms.SaveFileDialog();
			dialog.AddExtension = true;
			dialog.Filter = Filter;
			dialog.InitialDirectory = TargetFolder;
			dialog.Title = "Save Hex File (" + DocPath + ") As: ";
			dialog.FileName = System.IO.Path.GetFileName(DocPath);
			try {
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					DocPath = dialog.FileName;
					return Save();
				}
			} finally {
				if (dialog != null)
					dialog.Dispose();
			}
			return false;
		}

		public override bool CloseProperly()
		{
			try {
				// Disposal errors are swallowed, so the close always succeeds.
				editor.Dispose();
			} catch (System.Exception ex) {
				Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
				System.Exception ignore = ex;
				Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
			}
			return true;
		}

		[System.ComponentModel.Description("The background color of this editor")]
		[System.ComponentModel.Category("Editor")]
		public override System.Drawing.Color BackgroundColor {
			get { return editor.hex.BackColor; }
			set {
				Globals.SpecsForEditor(this).BackgroundColor = value;
				editor.hex.BackColor = value;
			}
		}

		[System.ComponentModel.Category("Editor")]
		public override System.Drawing.Font DocFont {
			get { return editor.hex.Font; }
			// The font is applied to the inner hex control, as in the constructor, and the control
			// is then repainted.
			set {
				editor.hex.Font = value;
				editor.hex.Refresh();
				editor.hex.Show();
			}
		}
	}
}
