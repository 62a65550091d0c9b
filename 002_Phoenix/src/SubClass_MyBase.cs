/*
 * Holds the shared state and default behaviour for one open document editor, and supplies the
 * drop-down lists its properties show in a property grid. The constructor copies build settings
 * from a Class_FileSpecs. Derived editors override Load, Save, SaveAs and CloseProperly and expose
 * their own control. The base edit methods play a sound and set DocChanged, which derived classes
 * read when closing. The nested StringConverter classes build each property's list of suggestions
 * when it is requested, mostly from Globals, the active editor or the application settings.
 */
#pragma warning disable
namespace Phoenix
{
	public abstract class SubClass_MyBase
	{
        [System.Runtime.CompilerServices.AccessedThroughProperty("PageSettings1")]
        private System.Drawing.Printing.PageSettings _PageSettings1;
		[System.Runtime.CompilerServices.AccessedThroughProperty("PageSetupDialog1")]
		private System.Windows.Forms.PageSetupDialog _PageSetupDialog1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("PrintDialog1")]
        private System.Windows.Forms.PrintDialog _PrintDialog1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("PrintDocument1")]
        private System.Drawing.Printing.PrintDocument _PrintDocument1;
		[System.Runtime.CompilerServices.AccessedThroughProperty("PrintPreviewDialog1")]
		private System.Windows.Forms.PrintPreviewDialog _PrintPreviewDialog1;
		private string _ClassName;
		private string _Action;
		private string _Builder;
		private System.Collections.Specialized.StringCollection _Functions;
		private string _Switches;
		private string _Object;
		private string _ObjectAction;
		private string _ObjectBuilder;
		private System.Collections.Specialized.StringCollection _ObjectFunctions;
		private string _ObjectSwitches;
		private string _ObjectObject;
		public string _TargetImage;
		public string _TargetImageFunctions;
		private string _EnvironmentVars;
		private System.Drawing.Color _BackgroundColor;
	    public string _DocPath;
		private System.Drawing.Font _DocFont;
		private string _DocName;
		private string _LineTerminator;
        /// <summary>
        /// Build stage copied from the file specs; only stored here.
        /// </summary>
        public int Stage;
        /// <summary>
        /// Dirty flag: set by the base Cut, Paste, Delete, Undo and Redo methods and left for
        /// derived classes to clear after a successful load or save.
        /// </summary>
        public bool DocChanged;
        public string ClassName;

		/// <summary>
		/// The print objects are created before any spec values are copied. DocPath,
		/// BackgroundColor, DocFont and LineTerminator are not taken from specs here, so they keep
		/// their defaults unless a derived class sets them.
		/// </summary>
		public SubClass_MyBase(Class_FileSpecs specs)
        {
            PageSettings1 = new System.Drawing.Printing.PageSettings();
            PageSetupDialog1 = new System.Windows.Forms.PageSetupDialog();
            PrintDialog1 = new System.Windows.Forms.PrintDialog();
            PrintDocument1 = new System.Drawing.Printing.PrintDocument();
            PrintPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
            Stage = 0;
            DocChanged = false;
            
			// Stage was zeroed just above; this line replaces that value with the one from specs.
			Stage = specs.Stage;
			ClassName = specs.ClassName;
			Action = specs.Action;
			// Assigning through the Builder property calls the virtual ChangeLexerScheme and
			// ChangeSyntaxSettings. Because this runs inside the base constructor, any override
			// runs before the derived constructor body, so its fields are still unset.
			Builder = specs.Builder;
			// Functions and ObjectFunctions go through their setters, so what gets stored is
			// whatever Globals.DeepCopyStringCollection returns for the specs' collections.
			Functions = specs.Functions;
			Switches = specs.Switches;
			Object = specs.Object;
			ObjectAction = specs.ObjectAction;
			ObjectBuilder = specs.ObjectBuilder;
			ObjectFunctions = specs.ObjectFunctions;
			ObjectSwitches = specs.ObjectSwitches;
			ObjectObject = specs.ObjectObject;
			TargetImage = specs.TargetImage;
			TargetImageFunctions = specs.TargetImageFunctions;
		}

		/// <summary>
		/// Picks the folder to start a file dialog in: Globals.ProjectsFolder by default, or the
		/// open project's SolutionFolder. Both the path and that default go to the main form's
		/// GetParentFolderOrDefault, which makes the choice.
		/// </summary>
		public string GetTargetFolder(string path)
		{
			string functionReturnValue = null;
			string defaultFolder = Globals.ProjectsFolder;
			if ((Globals.Project != null))
			{
				defaultFolder = Globals.Project.SolutionFolder;
			}
			functionReturnValue = Phoenix.My.MyProject.Forms.Main.GetParentFolderOrDefault(path, defaultFolder);
			return functionReturnValue;
		}

		public void sound_scissors()
		{
			// AudioPlayMode.Background starts playback and returns at once, so the edit that
			// triggered the sound is not held up.
			Phoenix.My.MyProject.Computer.Audio.Play(Phoenix.My.Resources.Resources.audio_scissors, Microsoft.VisualBasic.AudioPlayMode.Background);
		}

		public void sound_paste()
		{
			Phoenix.My.MyProject.Computer.Audio.Play(Phoenix.My.Resources.Resources.audio_paste, Microsoft.VisualBasic.AudioPlayMode.Background);
		}

		public void sound_delete()
		{
			Phoenix.My.MyProject.Computer.Audio.Play(Phoenix.My.Resources.Resources.audio_chew, Microsoft.VisualBasic.AudioPlayMode.Background);
		}

		public void sound_copy()
		{
			Phoenix.My.MyProject.Computer.Audio.Play(Phoenix.My.Resources.Resources.audio_snapshot, Microsoft.VisualBasic.AudioPlayMode.Background);
		}

		/// <summary>
		/// Hook called after Builder changes; empty here, for editors whose highlighting depends on
		/// the builder.
		/// </summary>
		public virtual void ChangeLexerScheme()
		{
		}

		public virtual void ChangeSyntaxSettings()
		{
		}

        /// <summary>
        /// The derived class reads the file at path and returns whether it loaded.
        /// </summary>
        public abstract bool Load(string path);
        public abstract bool SaveAs();
        public abstract bool Save();

		public virtual void PageSetupDialog()
		{
		}

		public virtual void PrintDialog()
		{
		}

		public virtual void PrintPreviewDialog()
		{
		}

		[System.ComponentModel.Description("Search for text within this document")]
		public virtual void Find()
		{
		}

		public virtual void Replace()
		{
		}

		public virtual void SelectAll()
		{
		}

		/// <summary>
		/// Derived overrides should call the base method, or the sound is lost and the document is
		/// not marked dirty.
		/// </summary>
		public virtual void CutSelection()
		{
			sound_scissors();
            DocChanged = true;
		}

		/// <summary>
		/// Copying does not change the document, so DocChanged is left alone.
		/// </summary>
		public virtual void CopySelection()
		{
			sound_copy();
		}

		public virtual void PasteSelection()
		{
			sound_paste();
            DocChanged = true;
		}

		public virtual void DeleteSelection()
		{
			sound_delete();
            DocChanged = true;
		}

		/// <summary>
		/// Marks the document dirty even when nothing is left to undo.
		/// </summary>
		public virtual void Undo()
		{
            DocChanged = true;
		}

		public virtual void Redo()
		{
            DocChanged = true;
		}
        public abstract bool CloseProperly();

		/// <summary>
		/// These three properties return null by default; derived editors supply their control, the
		/// control to focus, and a ribbon page. Browsable(false) keeps them out of the property
		/// grid.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public virtual System.Windows.Forms.Control Control {
			get { return null; }
		}

        [System.ComponentModel.Browsable(false)]
        public virtual System.Windows.Forms.Control FocusControl {
        	get { return null; }
        }

        [System.ComponentModel.Browsable(false)]
        public virtual DevExpress.XtraBars.Ribbon.RibbonPage RibbonPage {
        	get { return null; }
        }

		[System.ComponentModel.Category("Editor")]
		public virtual System.Drawing.Font DocFont {
        	get { return _DocFont;}
			set { _DocFont = value; }
		}

		/// <summary>
		/// Offers the entries of Globals.Tools.ToolBox as builder names. Supported true with
		/// Exclusive false gives an editable drop-down, so a name not in the list can still be
		/// typed.
		/// </summary>
		public class BuilderNameConverter : System.ComponentModel.StringConverter
		{
			public BuilderNameConverter()
			{
			}

			public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
			{
				return false;
			}

			public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
			{
				return new System.ComponentModel.TypeConverter.StandardValuesCollection(Globals.Tools.ToolBox);
			}
		}

		[System.ComponentModel.Description("Name of the builder used to process the source file into an object file")]
		[System.ComponentModel.Category("Alpha")]
		[System.ComponentModel.TypeConverter(typeof(BuilderNameConverter))]
		public virtual string Builder {
			get { return _Builder; }
			// The value is stored first so the two hooks below see the new builder.
			set {
				_Builder = value;
				ChangeLexerScheme();
				ChangeSyntaxSettings();
			}
		}

		[System.ComponentModel.Editor(typeof(FunctionsSelector), typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.Category("Alpha")]
		[System.ComponentModel.Description("Automated command-line functions")]
		public System.Collections.Specialized.StringCollection Functions {
			get { return _Functions; }
			set { _Functions = (System.Collections.Specialized.StringCollection)Globals.DeepCopyStringCollection(value); }
		}

		[System.ComponentModel.Description("Initial build action to take on this file")]
		[System.ComponentModel.Category("Alpha")]
		[System.ComponentModel.DisplayName("Action")]
		[System.ComponentModel.TypeConverter(typeof(BuildActionConverter))]
		public virtual string Action {
			get { return _Action; }
			set { _Action = value; }
		}

		/// <summary>
		/// Same editable drop-down pattern, filled from Globals.BuildActions.
		/// </summary>
		public class BuildActionConverter : System.ComponentModel.StringConverter
		{
			public BuildActionConverter()
			{
			}

			public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
			{
				return false;
			}

			public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
			{
				return new System.ComponentModel.TypeConverter.StandardValuesCollection(Globals.BuildActions);
			}
		}

		/// <summary>
		/// Lists Settings.DiskFileTypes; used for TargetImageFunctions.
		/// </summary>
		public class DiskFileTypeConverter : System.ComponentModel.StringConverter
		{
			public DiskFileTypeConverter()
			{
			}

			public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
			{
				return false;
			}

			public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
			{
				return new System.ComponentModel.TypeConverter.StandardValuesCollection(Phoenix.My.MySettingsProperty.Settings.DiskFileTypes);
			}
		}

		[System.ComponentModel.Description("Target Image")]
		[System.ComponentModel.Category("Disk")]
		[System.ComponentModel.TypeConverter(typeof(TargetImageConverter))]
		public virtual string TargetImage {
			get { return _TargetImage; }
			set { _TargetImage = value; }
		}

		[System.ComponentModel.Description("Target Image Functions")]
		[System.ComponentModel.Category("Disk")]
		[System.ComponentModel.TypeConverter(typeof(DiskFileTypeConverter))]
		public virtual string TargetImageFunctions {
			get { return _TargetImageFunctions; }
			set { _TargetImageFunctions = value; }
		}

		/// <summary>
		/// Shows an OpenFileDialog every time the grid asks for values and offers the chosen file
		/// names. If the dialog is cancelled, FileNames is empty and so is the list.
		/// </summary>
		public class FileDialogConverter : System.ComponentModel.StringConverter
		{
			public FileDialogConverter()
			{
			}

			public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
			{
				return false;
			}

			public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
			{
				System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();
				fd.ShowDialog();
				return new System.ComponentModel.TypeConverter.StandardValuesCollection(fd.FileNames);
			}
		}

		[System.ComponentModel.Category("Alpha")]
		[System.ComponentModel.Description("Custom switches passed to the builder program")]
		public string Switches {
			get { return _Switches; }
			set { _Switches = value; }
		}


		[System.ComponentModel.Category("Editor")]
		public virtual System.Drawing.Color BackgroundColor {
			get { return _BackgroundColor; }
			set { _BackgroundColor = value; }
		}

		/// <summary>
		/// Suggests names for the alpha object file. It uses the editor returned by
		/// Globals.GetActiveEditor, not the instance in context.
		/// </summary>
		public class ObjectConverter : System.ComponentModel.StringConverter
		{
			public ObjectConverter()
			{
			}

			public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
			{
				try {
					System.Collections.ArrayList templist = new System.Collections.ArrayList();
					SubClass_MyBase myEditor = Globals.GetActiveEditor();
					if ((myEditor != null)) {
						foreach (object xx in Globals.Tools.ToolBox) {
							// Tools are matched late-bound by their Nickname property against the
							// active editor's Builder, using a binary (case-sensitive) comparison.
							if (Microsoft.VisualBasic.CompilerServices.Operators.ConditionalCompareObjectEqual(Microsoft.VisualBasic.Interaction.CallByName(xx, "Nickname", Microsoft.VisualBasic.CallType.Get), myEditor.Builder, false)) {
								foreach (object objectitem in (System.Collections.IEnumerable)Microsoft.VisualBasic.Interaction.CallByName(xx, "ObjectNames", Microsoft.VisualBasic.CallType.Get)) {
									string objectname = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(objectitem);
									// Each object name of a matching tool is appended to the
									// document name without its last extension. For example,
									// DocName "game.asm" with object name ".prg" gives "game.prg".
									templist.Add(System.IO.Path.GetFileNameWithoutExtension(myEditor.DocName) + objectname);
								}
							}
						}
						// These two are always added after the tool entries when an editor is
						// active. For "game.asm" they are "game.asm" and "game.obj".
						templist.Add(myEditor.DocName);
						templist.Add(System.IO.Path.GetFileNameWithoutExtension(myEditor.DocName) + ".obj");
					}
					return new System.ComponentModel.TypeConverter.StandardValuesCollection(templist);
				} catch (System.Exception ex) {
					return new System.ComponentModel.TypeConverter.StandardValuesCollection(null);
				}
			}

			public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
			{
				return false;
			}
		}

		[System.ComponentModel.Description("Name of this document")]
		[System.ComponentModel.Category("Editor")]
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.Browsable(false)]
		public virtual string DocName {
			get {
                // Path.GetFileName returns null for a null path, so DocName is null until DocPath
                // is set.
                var ozz = System.IO.Path.GetFileName(_DocPath);
				return ozz;
			}
		}

		[System.ComponentModel.Description("Full path to this document")]
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.Category("Editor")]
		public string DocPath {
			get { return _DocPath; }
			set { _DocPath = value; }
		}

		[System.ComponentModel.Description("Name of the object file produced from this source file")]
		[System.ComponentModel.Category("Alpha")]
		[System.ComponentModel.TypeConverter(typeof(ObjectConverter))]
		[System.ComponentModel.DisplayName("Object")]
		public string Object {
			get { return _Object; }
			set { _Object = value; }
		}

		/// <summary>
		/// The Beta properties share display names with the Alpha ones; the Category attribute
		/// tells them apart in the grid.
		/// </summary>
		[System.ComponentModel.Description("Name of the builder used to process the alpha object file into the beta object file")]
		[System.ComponentModel.DisplayName("Builder")]
		[System.ComponentModel.TypeConverter(typeof(BuilderNameConverter))]
		[System.ComponentModel.Category("Beta")]
		public virtual string ObjectBuilder {
			get { return _ObjectBuilder; }
			set { _ObjectBuilder = value; }
		}

		[System.ComponentModel.Description("Custom switches passed to the builder program.")]
		[System.ComponentModel.DisplayName("Switches")]
		[System.ComponentModel.Category("Beta")]
		public string ObjectSwitches {
			get { return _ObjectSwitches; }
			set { _ObjectSwitches = value; }
		}

		[System.ComponentModel.Editor(typeof(FunctionsSelector), typeof(System.Drawing.Design.UITypeEditor))]
		[System.ComponentModel.DisplayName("Functions")]
		[System.ComponentModel.Category("Beta")]
		[System.ComponentModel.Description("Automated command-line functions")]
		public System.Collections.Specialized.StringCollection ObjectFunctions {
			get { return _ObjectFunctions; }
			set { _ObjectFunctions = (System.Collections.Specialized.StringCollection)Globals.DeepCopyStringCollection(value); }
		}

		[System.ComponentModel.DisplayName("Action")]
		[System.ComponentModel.TypeConverter(typeof(BuildActionConverter))]
		[System.ComponentModel.Category("Beta")]
		[System.ComponentModel.Description("Build action to take on the object file")]
		public virtual string ObjectAction {
			get { return _ObjectAction; }
			set { _ObjectAction = value; }
		}

		[System.ComponentModel.Description("Name of the object file produced from the alpha object")]
		[System.ComponentModel.DisplayName("Object")]
		[System.ComponentModel.TypeConverter(typeof(ObjectObjectConverter))]
		[System.ComponentModel.Category("Beta")]
		public string ObjectObject {
			get { return _ObjectObject; }
			set { _ObjectObject = value; }
		}

		/// <summary>
		/// Builds the same kind of list for the beta object, but matches tools against
		/// ObjectBuilder and adds no fixed extra entries.
		/// </summary>
		public class ObjectObjectConverter : System.ComponentModel.StringConverter
		{
			public ObjectObjectConverter()
			{
			}

			public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
			{
				try {
					System.Collections.ArrayList templist = new System.Collections.ArrayList();
					SubClass_MyBase myEditor = Globals.GetActiveEditor();
					if ((myEditor != null)) {
						foreach (object xx in Globals.Tools.ToolBox) {
							if (Microsoft.VisualBasic.CompilerServices.Operators.ConditionalCompareObjectEqual(Microsoft.VisualBasic.Interaction.CallByName(xx, "Nickname", Microsoft.VisualBasic.CallType.Get), myEditor.ObjectBuilder, false)) {
								foreach (object objectitem in (System.Collections.IEnumerable)Microsoft.VisualBasic.Interaction.CallByName(xx, "ObjectNames", Microsoft.VisualBasic.CallType.Get)) {
                                    string objectname = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(objectitem);
                                    // This cuts at the first dot, unlike ObjectConverter, which
                                    // drops only the last extension. "game.bin.asm" gives "game"
                                    // here but "game.bin" there. A null DocName throws, and the
                                    // catch below handles it.
                                    int dotindex = myEditor.DocName.IndexOf(".");
                                    var docnameonly = dotindex >= 0 ? myEditor.DocName.Substring(0, dotindex) : myEditor.DocName;
									templist.Add(docnameonly + objectname);
								}
							}
						}
					}
					return new System.ComponentModel.TypeConverter.StandardValuesCollection(templist);
				} catch (System.Exception ex) {
					return new System.ComponentModel.TypeConverter.StandardValuesCollection(null);
				}
			}

			public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
			{
				return false;
			}
		}

		/// <summary>
		/// Lists the file names of the project's file specs whose ClassName is "Disk" in any letter
		/// case.
		/// </summary>
		public class TargetImageConverter : System.ComponentModel.StringConverter
		{
			public TargetImageConverter()
			{
			}

			public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
			{
				try {
					System.Collections.ArrayList templist = new System.Collections.ArrayList();
					// Specs are refreshed before they are read. A missing project throws, and the
					// catch returns a null collection.
					Globals.FetchAllSpecs();
					foreach (Class_FileSpecs specs in Globals.Project.FileSpecs) {
						if (specs.ClassName.ToLower() == "Disk".ToLower()) {
                            string fname = System.IO.Path.GetFileName(specs.DocPath);
							// Both comparisons are always evaluated, and the entry is added only
							// when the name is neither empty nor null.
							if (fname != "" & fname != null) {
								templist.Add(fname);
							}
						}
					}
					return new System.ComponentModel.TypeConverter.StandardValuesCollection(templist);
				} catch (System.Exception ex) {
					return new System.ComponentModel.TypeConverter.StandardValuesCollection(null);
				}
			}

			public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
			{
				return false;
			}
		}

		[System.ComponentModel.DisplayName("End Of Line")]
		[System.ComponentModel.TypeConverter(typeof(LineTerminatorConverter))]
		[System.ComponentModel.Description("How lines are terminated")]
		[System.ComponentModel.Category("Editor")]
		public virtual string LineTerminator {
			get { return _LineTerminator; }
			set { _LineTerminator = value; }
		}

		/// <summary>
		/// Offers the line terminators from the application settings.
		/// </summary>
		public class LineTerminatorConverter : System.ComponentModel.StringConverter
		{
			public LineTerminatorConverter()
			{
			}

			public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
			{
				return true;
			}

			public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
			{
				return false;
			}

			public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
			{
				return new System.ComponentModel.TypeConverter.StandardValuesCollection(Phoenix.My.MySettingsProperty.Settings.LineTerminators);
			}
		}

        internal virtual System.Drawing.Printing.PageSettings PageSettings1 {
            get { return _PageSettings1; }
            // Synchronized setters lock on this instance while assigning. Getters are not locked.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _PageSettings1 = value; }
        }
        
		internal virtual System.Windows.Forms.PageSetupDialog PageSetupDialog1 {
			get { return _PageSetupDialog1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _PageSetupDialog1 = value; }
		}
        internal virtual System.Windows.Forms.PrintDialog PrintDialog1 {
            get { return _PrintDialog1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _PrintDialog1 = value; }
        }
        internal virtual System.Drawing.Printing.PrintDocument PrintDocument1 {
            get { return _PrintDocument1; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set { _PrintDocument1 = value; }
        }
        internal virtual System.Windows.Forms.PrintPreviewDialog PrintPreviewDialog1 {
			get { return _PrintPreviewDialog1; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set { _PrintPreviewDialog1 = value; }
		}
	}
}
