/*
 * Edits a file's raw bytes in a Be.Windows.Forms HexBox backed by the DynamicByteProvider in the
 * hex field. Load replaces the provider's contents with the file, and Save copies them back out
 * one byte at a time. Both call ApplyChanges, so the provider's HasChanges flag restarts from the
 * saved state. Key presses and clipboard commands run CheckChanges, which raises DocChanged once
 * the provider reports edits. CloseProperly asks to save when either flag is set, and printing
 * renders the control to a bitmap on the page.
 */
using DevExpress.XtraBars.Ribbon;
using Microsoft.VisualBasic;

namespace Phoenix
{
	public class SuperClass_HexEditor : SubClass_MyBase
	{
		internal override System.Drawing.Printing.PrintDocument PrintDocument1 {
			get { return base.PrintDocument1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				// Keeps the PrintPage handler attached only to the print document currently
				// assigned, moving it whenever a new one is set.
				System.Drawing.Printing.PrintPageEventHandler _event = PrintPage;
				if (base.PrintDocument1 != null)
					base.PrintDocument1.PrintPage -= _event;
				base.PrintDocument1 = value;
				if (base.PrintDocument1 != null)
					base.PrintDocument1.PrintPage += _event;
			}
		}

		public SuperClass_HexEditor(Class_FileSpecs specs) : base(specs)
		{
			editor = new Be.Windows.Forms.HexBox();
			isLoaded = false;
			// A one-byte provider gives the HexBox content before any Load; Load deletes that byte
			// before inserting the file.
			hex = new Be.Windows.Forms.DynamicByteProvider(new byte[] {0});

			editor.Font = specs.DocFont;
			editor.Visible = true;
			editor.Dock = System.Windows.Forms.DockStyle.Fill;
			editor.ForeColor = System.Drawing.Color.Black;
			editor.BackColor = specs.BackgroundColor;
			//set property values
			editor.BytesPerLine = 16;
			editor.UseFixedBytesPerLine = true;
			editor.StringViewVisible = true;
			editor.LineInfoVisible = true;
			editor.VScrollBarVisible = true;
			editor.HexCasing = Be.Windows.Forms.HexCasing.Lower;
			editor.ByteProvider = hex;
			editor.Focus();
		}

		private Be.Windows.Forms.HexBox _editor;

		internal virtual Be.Windows.Forms.HexBox editor {
			get { return _editor; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				// KeyPress accepts a handler that takes plain EventArgs through delegate
				// contravariance. Swapping the control moves this subscription with it.
				System.Windows.Forms.KeyPressEventHandler _event = hex_changed;
				if (_editor != null) {
					_editor.KeyPress -= _event;
				}
				_editor = value;
				if (_editor != null) {
					_editor.KeyPress += _event;
				}
			}
		}

		private bool isLoaded;
		private Be.Windows.Forms.DynamicByteProvider hex;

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
			// Each command first asks the HexBox whether it can run; when it cannot, nothing
			// happens, including the base call.
			if (editor.CanSelectAll()) {
				editor.SelectAll();
				base.SelectAll();
			}
		}

		public override void CutSelection()
		{
			if (editor.CanCut()) {
				editor.Cut();
				CheckChanges();
				base.CutSelection();
			}
		}

		public override void CopySelection()
		{
			if (editor.CanCopy()) {
				editor.Copy();
				// Copy edits no bytes, so this check only catches changes that are already pending
				// in the provider.
				CheckChanges();
				base.CopySelection();
			}
		}

		public override void PasteSelection()
		{
			if (editor.CanPaste()) {
				editor.Paste();
				CheckChanges();
				base.PasteSelection();
			}
		}

		public override void DeleteSelection()
		{
			// Delete reuses Cut, so the removed bytes are also placed on the clipboard.
			if (editor.CanCut()) {
				editor.Cut();
				CheckChanges();
				base.DeleteSelection();
			}
		}

		public override void Undo()
		{
			base.Undo();
		}

		public override void Redo()
		{
			base.Redo();
		}

		public override bool Load(string path)
		{
			// DocPath is set before reading, so it names the requested file even when loading
			// fails.
			DocPath = path;
			try {
				// Clearing and refilling the same provider keeps the HexBox bound to it.
				// ApplyChanges then resets HasChanges, so CheckChanges does not treat the loaded
				// bytes as edits.
				hex.DeleteBytes(0, hex.Length);
				byte[] bytes;
				bytes = System.IO.File.ReadAllBytes(path);
				hex.InsertBytes(0, bytes);
				DocChanged = false;
				editor.ByteProvider.ApplyChanges();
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
			int n;
			try {
				// Length is cast to int and the bytes are read out one by one; for a 3-byte
				// provider, the loop reads offsets 0, 1 and 2.
				n = (int)editor.ByteProvider.Length;
				byte[] a = new byte[n];
				for (int i = 0; i <= n - 1; i++) {
					a[i] = editor.ByteProvider.ReadByte(i);
				}
				System.IO.File.WriteAllBytes(DocPath, a);
				// ApplyChanges and the cleared flag run only after the write succeeds. If
				// WriteAllBytes throws, both change flags stay set and a message box names the
				// path.
				editor.ByteProvider.ApplyChanges();
				DocChanged = false;
				return true;
			} catch (System.Exception ex) {
				Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
				System.Exception ignore = ex;
				Microsoft.VisualBasic.Interaction.MsgBox("There was a problem saving the file: " + DocPath);
				Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				return false;
			}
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
					// DocPath changes before Save runs, so after a failed save the document points
					// at the new name.
					DocPath = dialog.FileName;
					return Save();
				} else {
					return false;
				}
			} finally {
				if (dialog != null)
					dialog.Dispose();
			}
		}

		private void hex_changed(object sender, System.EventArgs e)
		{
			CheckChanges();
		}

		private void CheckChanges()
		{
			// This method only ever raises DocChanged; Load and Save are what clear it.
			if (!DocChanged && editor.ByteProvider.HasChanges()) {
				DocChanged = true;
			}
		}

		public override bool CloseProperly()
		{
			bool OKtoClose = true;
			// The provider is checked as well, so edits that never went through CheckChanges still
			// prompt. On Yes, OKtoClose takes Save's result, so a failed save keeps the tab open.
			if (DocChanged | editor.ByteProvider.HasChanges()) {
				Microsoft.VisualBasic.MsgBoxResult response;
				string Prompt = DocPath;
				response = (Microsoft.VisualBasic.MsgBoxResult)System.Windows.Forms.MessageBox.Show(Prompt, "Save changes to this file?", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
				if (response == Microsoft.VisualBasic.MsgBoxResult.Cancel) {
					OKtoClose = false;
				} else if (response == Microsoft.VisualBasic.MsgBoxResult.Yes) {
					OKtoClose = Save();
				}
			}
			if (OKtoClose) {
				try {
					editor.Dispose();
				} catch (System.Exception ex) {
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					System.Exception ignore = ex;
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
			}
			return OKtoClose;
		}

		[System.ComponentModel.Description("The background color of this editor")]
		[System.ComponentModel.Category("Editor")]
		public override System.Drawing.Color BackgroundColor {
			get { return editor.BackColor; }
			set {
				Globals.SpecsForEditor(this).BackgroundColor = value;
				editor.BackColor = value;
			}
		}

		[System.ComponentModel.Category("Editor")]
		public override System.Drawing.Font DocFont {
			get { return editor.Font; }
			set {
				editor.Font = value;
				editor.Invalidate();
				editor.Refresh();
				editor.Show();
			}
		}

		public override void PageSetupDialog()
		{
		}

		private void PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			System.Drawing.Graphics gg = e.Graphics;
			// The editor is drawn into a fixed 1000 by 1000 bitmap created for the printer's
			// Graphics and placed at the page origin; anything of the control outside that square
			// is cut off.
			System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(1000, 1000, gg);
			System.Drawing.Rectangle r = new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), new System.Drawing.Size(1000, 1000));
			editor.DrawToBitmap(bmp, r);
			gg.DrawImage(bmp, r);
		}

		public override void PrintDialog()
		{
			// The chosen printer prints the same document whose PrintPage handler was wired by the
			// PrintDocument1 setter.
			PrintDialog1.Document = PrintDocument1;
			if (PrintDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				PrintDocument1.Print();
			}
		}

		public override void PrintPreviewDialog()
		{
			// Mono's preview renders into the document's controller when that has a status dialog
			// (as its print dialog leaves), and leaves its own there: the document's is put back after.
			System.Drawing.Printing.PrintController controller = PrintDocument1.PrintController;
			PrintDocument1.PrintController = null;
			PrintPreviewDialog1.Document = PrintDocument1;
			PrintPreviewDialog1.ShowDialog();
			PrintDocument1.PrintController = controller;
		}
	}
}
