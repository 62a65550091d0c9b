/*
 * Hosts an editor tab for a drive pak document. The constructor builds a Control_CoCoDrivePak that
 * fills the tab and takes its colors from the file specs, and the Control and FocusControl
 * overrides both hand that control to the host. Load only records the path and clears DocChanged,
 * and Save only clears the flag. SaveAs picks a new path through a save dialog and then calls
 * Save. CloseProperly prompts only when DocChanged is set, then disposes the control.
 */
using Microsoft.VisualBasic;

namespace Phoenix
{
	public class SuperClass_CoCoDrivePak : SubClass_MyBase
	{
		/// <summary>
		/// The control must exist before its dock and colors are set; text is forced to black and
		/// the background comes from the specs passed in.
		/// </summary>
		public SuperClass_CoCoDrivePak(Class_FileSpecs specs) : base(specs)
		{
			editor = new Control_CoCoDrivePak();
			DiskSpecs = new class_VirtualDiskSpecs();
			var with_1 = editor;
			with_1.Dock = System.Windows.Forms.DockStyle.Fill;
			with_1.ForeColor = System.Drawing.Color.Black;
			with_1.BackColor = specs.BackgroundColor;
		}

			private Control_CoCoDrivePak _editor;

		/// <summary>
		/// Synchronized locks on this instance while the control is replaced; unlike the other
		/// editors here, no events are wired to it.
		/// </summary>
		internal virtual Control_CoCoDrivePak editor
		{
			get
			{
				return _editor;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				_editor = value;
			}
		}
		private class_VirtualDiskSpecs DiskSpecs;

		private string ImgToolSwitches;
		private bool UseExistingDisk;
		public override System.Windows.Forms.Control Control
		{
			get
			{
				return editor;
			}
		}

		public override System.Windows.Forms.Control FocusControl
		{
			get
			{
				return editor;
			}
		}

		public override DevExpress.XtraBars.Ribbon.RibbonPage RibbonPage
		{
			get
			{
				return null;
			}
		}

		public override bool Load(string pathname)
		{
			DocPath = pathname;
			DocChanged = false;
			return true;
		}

		public override bool Save()
		{
			DocChanged = false;
			return true;
		}

		public override bool SaveAs()
		{
			string TargetFolder = GetTargetFolder(DocPath);
			string Filter = "Drive Pak|*.*";
			var dialog = new System.Windows.Forms.SaveFileDialog();
			dialog.AddExtension = true;
			dialog.Filter = Filter;
			dialog.InitialDirectory = TargetFolder;
			// DocPath is replaced before Save runs and set again once it succeeds; when the dialog
			// is cancelled, DocPath stays unchanged and false is returned.
			dialog.Title = "Save File (" + DocPath + ") As: ";
			dialog.FileName = System.IO.Path.GetFileName(DocPath);
			try {
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					DocPath = dialog.FileName;
					if (Save()) {
						DocPath = dialog.FileName;
						return true;
					} else {
						return false;
					}
				} else {
					return false;
				}
			} finally {
				if (dialog != null)
					dialog.Dispose();
			}
		}

		public override bool CloseProperly()
		{
			bool OKtoClose = true;
			if (DocChanged) {
				Microsoft.VisualBasic.MsgBoxResult response;
				// MessageBox returns a DialogResult, and the cast to MsgBoxResult works because
				// Yes, No and Cancel share the same numeric values in both enums. A No answer
				// falls through and closes without saving.
				response = (Microsoft.VisualBasic.MsgBoxResult)System.Windows.Forms.MessageBox.Show(DocPath, "Save changes to this file?", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
				if (response == Microsoft.VisualBasic.MsgBoxResult.Cancel) {
					OKtoClose = false;
				} else if (response == Microsoft.VisualBasic.MsgBoxResult.Yes) {
					Save();
				}
			}
			if (OKtoClose) {
				try {
					// Disposal errors are swallowed and the close still goes ahead; the
					// SetProjectError and ClearProjectError pair only sets and then resets Visual
					// Basic's Err state.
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
			get {
				return editor.BackColor;
			}
			set {
				// The color is written into the specs kept for this editor before it is applied to
				// the control.
				Globals.SpecsForEditor(this).BackgroundColor = value;
				editor.BackColor = value;
			}
		}

		[System.ComponentModel.Browsable(false)]
		[System.ComponentModel.Category("Appearance")]
		public override System.Drawing.Font DocFont {
			get {
				return editor.Font;
			}
			set {
				try {
					// Any failure while setting the font or repainting is ignored, and the setter
					// returns normally.
					editor.Font = (System.Drawing.Font)value;
					editor.Refresh();
				} catch (System.Exception ex) {
					Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
					System.Exception ignore = ex;
					Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
				}
			}
		}

		[System.Serializable]
		public class class_VirtualDiskSpecs : System.ICloneable
		{
			public class_VirtualDiskSpecs()
			{
			}

			public object Clone()
			{
				return this.MemberwiseClone();
			}

			private string _disktype;
			public string DiskType {
				get { return _disktype; }
				set { _disktype = value; }
			}

			private int _sides;
			/// <summary>
			/// Sides, Tracks and Sectors are stored as ints but exposed as strings. The setter
			/// converts with Visual Basic rules, so "40" becomes 40 and a non-numeric string throws
			/// InvalidCastException.
			/// </summary>
			public string Sides {
				get { return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(_sides); }
				set { _sides = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(value); }
			}

			private int _tracks;
			public string Tracks {
				get { return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(_tracks); }
				set { _tracks = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(value); }
			}

			private int _sectors;
			public string Sectors {
				get { return Microsoft.VisualBasic.CompilerServices.Conversions.ToString(_sectors); }
				set { _sectors = Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(value); }
			}

			private bool _eraseoneachbuild;
			public bool EraseOnEachBuild {
				get { return _eraseoneachbuild; }
				set { _eraseoneachbuild = value; }
			}
		}
	}
}
