/*
 * Edits a bitmap font document by wrapping a Control_BitmapFont. File reading and writing is
 * passed to the control. A separate designer file, found through Globals.DesignerFile, keeps the
 * BitsPerRow setting that drives the font width spinner. The control's Modified event sets
 * DocChanged, which CloseProperly checks before prompting to save.
 */
#pragma warning disable
namespace Phoenix
{
	public class SuperClass_BitmapFont : SubClass_MyBase
	{
        /// <summary>
        /// Designer settings saved next to the font; replaced on Load when the designer file can be
        /// read.
        /// </summary>
        class_BitmapFontDesigner DesignerSpecs;

		[System.Runtime.CompilerServices.AccessedThroughProperty("editor")]
		private Control_BitmapFont _editor;
		internal virtual Control_BitmapFont editor {
			get { return _editor; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set {
            	Control_BitmapFont.ModifiedEventHandler __Modifiedhandler = new Control_BitmapFont.ModifiedEventHandler(_modified);
				if (_editor != null) {
					_editor.Modified -= __Modifiedhandler;
				}
				_editor = value;
				if (_editor != null) {
					_editor.Modified += __Modifiedhandler;
				}
			}
		}

		public override System.Windows.Forms.Control Control {
			get { return editor; }
		}

        public override System.Windows.Forms.Control FocusControl {
            get { return editor; }
        }

        public override DevExpress.XtraBars.Ribbon.RibbonPage RibbonPage {
            get { return null; }
        }

        /// <summary>
        /// The base constructor runs first, so its Builder assignment calls only the empty base
        /// hooks; this class overrides neither.
        /// </summary>
        public SuperClass_BitmapFont(Class_FileSpecs specs) : base(specs)
		{
			editor = new Control_BitmapFont();
            DesignerSpecs = new class_BitmapFontDesigner();
            editor.Fontbytes = 16;
            editor.BackColor = specs.BackgroundColor;
			editor.Dock = System.Windows.Forms.DockStyle.Fill;

		}

		public override void CutSelection()
		{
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

		/// <summary>
		/// Encodes the bitmap in its own RawFormat, so the bytes keep the format the image was
		/// loaded from.
		/// </summary>
		public static byte[] BitmapToBytes(System.Drawing.Bitmap value)
		{
            byte[] functionReturnValue = null;
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
			value.Save(ms, value.RawFormat);
            functionReturnValue = ms.ToArray();
			return functionReturnValue;
		}

		public override bool Load(string fpath)
		{
			bool isloaded = editor.Load(fpath);
			// DocPath is set even when loading fails, while DocChanged is cleared only on success.
			DocPath = fpath;
			if (isloaded) {
				DocChanged = false;
			}
            // If the designer file is missing or unreadable, the error is ignored and the previous
            // DesignerSpecs and spinner value stay in place.
            try {
                DesignerSpecs = (class_BitmapFontDesigner)Globals.LoadSerializedObject(Globals.DesignerFile(DocPath));
                editor.FontWidthSpinner.Value = DesignerSpecs.BitsPerRow;
            } catch (System.Exception ex) {
            }
			return isloaded;
		}

		public override bool Save()
		{
			bool bResult = editor.Save(DocPath);
			if (bResult) {
				DocChanged = false;
			}
            // This runs whether or not the font saved, and outside the try. A spinner value above
            // 255 makes Convert.ToByte throw OverflowException out of Save.
            DesignerSpecs.BitsPerRow = System.Convert.ToByte(editor.FontWidthSpinner.Value);
            try {
                Globals.SaveSerializedObject(DesignerSpecs, Globals.DesignerFile(DocPath));
            } catch (System.Exception ex) {
            }
                            
			return bResult;
		}

		public override bool SaveAs()
		{
			string targetfolder = GetTargetFolder(DocPath);
			string saveasprompt = "Save Image (" + DocPath + ") As: ";
			string filter = null;
			filter = "Bitmap Font|*.*";
			System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
			sfd.AddExtension = true;
			sfd.Filter = filter;
			sfd.InitialDirectory = targetfolder;
			sfd.Title = saveasprompt;
			sfd.FileName = System.IO.Path.GetFileName(DocPath);
			using (sfd) {
				if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					// DocPath changes before Save runs, so a failed save still leaves the document
					// pointing at the new path.
					DocPath = sfd.FileName;
					return Save();
				}
			}
			return false;
		}

		/// <summary>
		/// Returns false when the user cancels or when the save chosen with Yes fails. The editor
		/// control is disposed whenever closing proceeds.
		/// </summary>
		public override bool CloseProperly()
		{
			bool bResult = true;
			if (DocChanged) {
				Microsoft.VisualBasic.MsgBoxResult Answer = 0;
				// The DocPath is the message text and the question is the caption. DialogResult
				// and MsgBoxResult share values for Yes, No and Cancel, so the cast keeps the
				// answer; No leaves bResult true and closes without saving.
				Answer = (Microsoft.VisualBasic.MsgBoxResult)System.Windows.Forms.MessageBox.Show(DocPath, "Save changes to this file?", System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Question);
				if (Answer == Microsoft.VisualBasic.MsgBoxResult.Cancel) {
					bResult = false;
				} else if (Answer == Microsoft.VisualBasic.MsgBoxResult.Yes) {
					bResult = Save();
				}
			}
			if (bResult) {
				try {
					editor.Dispose();
				} catch (System.Exception ex) {
				}
			}
			return bResult;
		}

		private void _modified()
		{
			DocChanged = true;
		}

		[System.ComponentModel.Description("The background color of this editor")]
		[System.ComponentModel.Category("Editor")]
		public override System.Drawing.Color BackgroundColor {
			get { return editor.BackColor; }
			set {
				// Writes the colour both to this editor's file specs and to the control; the
				// getter reads it back from the control.
				Globals.SpecsForEditor(this).BackgroundColor = value;
				editor.BackColor = value;
			}
		}

		[System.ComponentModel.Category("Editor")]
		[System.ComponentModel.Browsable(false)]
		public override System.Drawing.Font DocFont {
			get { return editor.Font; }
			set {
				// Errors raised while setting the font or repainting are ignored, so a rejected
				// font leaves the old one in place.
				try {
					editor.Font = value;

					editor.Refresh();
				} catch (System.Exception ex) {

				}
			}
		}

		/// <summary>
		/// Serializable so Globals.SaveSerializedObject and LoadSerializedObject can store it. All
		/// of its fields are value types, so the shallow MemberwiseClone copy is fully independent.
		/// </summary>
		[System.Serializable()]
		public class class_BitmapFontDesigner : System.ICloneable
		{
			private byte _bitsperrow;
			private byte _rowsperchar;
			private bool _saveinverted;
			private bool _savecontrolcharacters;

			public object Clone()
			{
				return this.MemberwiseClone();
			}

			/// <summary>
			/// The only designer setting this editor reads or writes, through the font width
			/// spinner.
			/// </summary>
			public byte BitsPerRow {
				get { return _bitsperrow; }
				set { _bitsperrow = value; }
			}

			public byte RowsPerChar {
				get { return _rowsperchar; }
				set { _rowsperchar = value; }
			}

			public bool SaveInverted {
				get { return _saveinverted; }
				set { _saveinverted = value; }
			}

			public bool SaveControlCharacters {
				get { return _savecontrolcharacters; }
				set { _savecontrolcharacters = value; }
			}
		}
	}
}
