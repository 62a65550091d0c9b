using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Phoenix
{
	/// <summary>
	/// A project, saved as its .phx file by Globals.SaveSerializedObject: its meta data, the specs
	/// of its documents and, in a bundled save, the documents' contents.
	/// </summary>
	[Serializable()]
	public class class_Project
	{
		public class_ProjectMeta ProjectMeta;
		public List<Class_FileSpecs> FileSpecs = new List<Class_FileSpecs>();
		public List<Class_FileContents> FileContents = new List<Class_FileContents>();
		public string SolutionContainerPath;

		/// <summary>The folder of the .phx file.</summary>
		public string SolutionFolder {
			get { return System.IO.Path.GetDirectoryName(SolutionContainerPath); }
		}
	}

	[Serializable()]
	public class class_ProjectMeta
	{
		public string Author;
		public string Title;
		public string Type;
		public string Company;
		public DateTime Deadline;
	}

	/// <summary>
	/// A document of the project: its file, the pane class that edits it (ClassName), its build
	/// settings and its look. EditorForm is the open pane's form and isn't saved; PreloadEditor
	/// tells that the pane was open when the project was saved.
	/// </summary>
	[Serializable()]
	public class Class_FileSpecs
	{
		public int Stage;
		public string ClassName;
		public string Action;
		public string Builder;
		public StringCollection Functions;
		public string Switches;
		public string Object;
		public string ObjectAction;
		public string ObjectBuilder;
		public StringCollection ObjectFunctions;
		public string ObjectSwitches;
		public string ObjectObject;
		public string TargetImage;
		public string TargetImageFunctions;
		public string DocPath;
		public System.Drawing.Font DocFont;
		public System.Drawing.Color BackgroundColor;
		public bool PreloadEditor;
		[NonSerialized()]
		public DevExpress.XtraEditors.XtraForm EditorForm;
	}

	/// <summary>A document's contents in a bundled project.</summary>
	[Serializable()]
	public class Class_FileContents
	{
		public string FileName;
		public string Base64Contents;
	}
}
