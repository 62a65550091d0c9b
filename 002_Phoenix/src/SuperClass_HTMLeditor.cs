/*
 * Wraps an HTML editing control as a document tab. The constructor loads a starting page and names
 * the document's object, and Load and Save move the whole HTML text between the file and the
 * control. The control's title box is the document's name. Changing it refreshes the main form's
 * name indicators and marks the document changed, and key presses also mark it changed. SaveAs
 * picks a new path and then calls Save, which first copies the title box into the HTML title.
 * Closing saves without asking.
 */
using DevExpress.XtraBars.Ribbon;
using Microsoft.VisualBasic;
using System.ComponentModel;
using System.IO;

namespace Phoenix
{
	public class SuperClass_HTMLeditor : SubClass_MyBase
	{
		/// <summary>
		/// The setter moves the PrintPage handler from the old print document to the new one, so
		/// the current document raises PrintPage here exactly once per page.
		/// </summary>
		internal override System.Drawing.Printing.PrintDocument PrintDocument1 {
			get { return base.PrintDocument1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				System.Drawing.Printing.PrintPageEventHandler _event = PrintPage;
				if (base.PrintDocument1 != null)
					base.PrintDocument1.PrintPage -= _event;
				base.PrintDocument1 = value;
				if (base.PrintDocument1 != null)
					base.PrintDocument1.PrintPage += _event;
			}
		}

		private Control_HtmlEditor _editor;
		/// <summary>
		/// Replacing the control unhooks TitleBoxChanged and KeyPressed from the old one before
		/// hooking the new one, so a discarded control can no longer flag this document as changed.
		/// </summary>
		internal virtual Control_HtmlEditor editor {
			get { return _editor; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
				Control_HtmlEditor.TitleBoxChangedEventHandler _event1 = _titleboxchanged;
				Control_HtmlEditor.KeyPressedEventHandler _event2 = _typing;
				if (_editor != null) {
					_editor.TitleBoxChanged -= _event1;
					_editor.KeyPressed -= _event2;
				}
				_editor = value;
				if (_editor != null) {
					_editor.TitleBoxChanged += _event1;
					_editor.KeyPressed += _event2;
				}
			}
		}

		public override System.Windows.Forms.Control Control {
			get { return editor; }
		}

		public override System.Windows.Forms.Control FocusControl {
			get { return editor; }
		}

		public override RibbonPage RibbonPage {
			get { return null; }
		}

		public SuperClass_HTMLeditor(Class_FileSpecs specs) : base(specs)
		{
			editor = new Control_HtmlEditor();
			editor.Dock = System.Windows.Forms.DockStyle.Fill;

			// Starting page for a new document, whose file is still empty; Load of any other file
			// replaces it completely.
			editor.WinFormHtmlEditor1.DocumentHtml = "<HTML><HEAD><TITLE>Hello</TITLE><META content=\"text/html; charset=utf-8\" http-equiv=Content-Type><LINK rel=stylesheet type=text/css href=\"\"><META name=GENERATOR content=\"MSHTML 9.00.8112.16457\"></HEAD><BODY><P>Hello, world.</P></BODY></HTML>";
			editor.WinFormHtmlEditor1.Visible = true;
			editor.WinFormHtmlEditor1.Show();

			// When the specs carry no object name, one is built from the document's file name with
			// .htm, so notes.txt gives notes.htm. Visual Basic's CompareString treats null as an
			// empty string, so a null Object also takes this branch.
			if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(specs.Object, "", false) == 0) {
				Object = System.IO.Path.GetFileNameWithoutExtension(specs.DocPath) + ".htm";
			} else {
				Object = specs.Object;
			}

			DocChanged = false;

		}

		public override void SelectAll()
		{
		}

		//Not supported

		public override void CutSelection()
		{
			// Cut and delete mark the document changed before the base class acts on the
			// selection; copy, paste, undo and redo only delegate.
			DocChanged = true;
			base.CutSelection();
		}

		public override void CopySelection()
		{
			base.CopySelection();
		}

		public override void PasteSelection()
		{
			base.PasteSelection();
		}

		public override void DeleteSelection()
		{
			DocChanged = true;
			base.DeleteSelection();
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
			try {
				// The whole file is read as text. An empty file leaves the current HTML in place.
				// Any error shows a message box and returns false, and DocPath keeps its old value
				// because it is assigned only after the read.
				var _fs = File.OpenRead(path);
				var reader = new StreamReader(_fs);
				string html;
				html = reader.ReadToEnd();
				if (html.Length > 0) {
					editor.WinFormHtmlEditor1.DocumentHtml = html;
				}

				_fs.Close();
				_fs.Dispose();
				DocPath = path;
				// DocChanged is cleared only after the title box is filled, so the load ends
				// unchanged even if that update raises TitleBoxChanged.
				editor.HtmlTitleBox.Text = editor.WinFormHtmlEditor1.DocumentTitle;
				DocChanged = false;
				return true;

			} catch (System.Exception ex) {
				Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
				System.Exception exx = ex;
				Microsoft.VisualBasic.Interaction.MsgBox("Can't load the file: " + path + "\r" + exx.Message);
				Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				return false;
			}
		}

		public override bool Save()
		{
			try {
				// The title box text becomes the HTML title before the markup is read out, so the
				// saved file carries the edited title. File.WriteAllText replaces any existing
				// file.
				editor.WinFormHtmlEditor1.DocumentTitle = editor.HtmlTitleBox.Text;
				File.WriteAllText(DocPath, editor.WinFormHtmlEditor1.DocumentHtml);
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
			string TargetFolder;
			string Title;
			string Filter;
			string Filename;
			Title = "Save HTML File (" + DocPath + ") As: ";
			TargetFolder = GetTargetFolder(DocPath);
			Filter = "HTML|*.*";
			Filename = System.IO.Path.GetFileName(DocPath);
			var dialog = new System.Windows.Forms.SaveFileDialog();
			dialog.Filter = Filter;
			dialog.InitialDirectory = TargetFolder;
			dialog.Title = Title;
			dialog.FileName = Filename;
			try {
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					// DocPath takes the chosen name before Save runs, so a failed save still
					// leaves the document pointing at the new path; Cancel returns false and
					// leaves the path untouched.
					DocPath = dialog.FileName;
					return Save();
				}
			} finally {
				if (dialog != null)
					dialog.Dispose();
			}
			return false;
		}


		/// <summary>
		/// Any key typed into the HTML control marks the document changed, whatever the key.
		/// </summary>
		void _typing(AxrmpHTML.__HTMLed_ASCIIKeyPressEvent e)
		{
			DocChanged = true;
		}

		public override bool CloseProperly()
		{
			// Closing writes to DocPath with no prompt and returns true whether or not the save
			// worked; a failure only shows Save's message box.
			bool OKtoClose = true;
			Save();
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

		[System.ComponentModel.Category("Source")]
		public override System.Drawing.Font DocFont {
			// No font is reported. The setter ignores the value and only re-docks, repaints and
			// shows the control.
			get { return null; }
			set {
				editor.Dock = System.Windows.Forms.DockStyle.Fill;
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

			//Define the way to print the page.
			e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Inch;

		}

		public override void PrintDialog()
		{
			PrintDialog1.Document = PrintDocument1;
			if (PrintDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
				PrintDocument1.Print();
			}
		}

		public override void PrintPreviewDialog()
		{
			PrintPreviewDialog1.Document = PrintDocument1;
			PrintPreviewDialog1.ShowDialog();
		}

		private void _titleboxchanged()
		{
			// Runs when the title box changes. The main form refreshes the names it shows for this
			// document, and the document is then marked changed.
			Phoenix.My.MyProject.Forms.Main.UpdateDocNameIndicators(this);
			DocChanged = true;
		}

		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.Category("Editor")]
		[System.ComponentModel.Description("Title of this document")]
		public override string DocName {
			// The shown name is the live title box text rather than the file name, so it follows
			// the title as it is edited.
			get { return editor.HtmlTitleBox.Text; }
		}
	}
}
