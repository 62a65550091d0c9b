using System;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Phoenix
{
	/// <summary>
	/// The program's shared state: the open project, the tools, the user's folders, and the
	/// helpers that the panes and Main share.
	/// </summary>
	[Microsoft.VisualBasic.CompilerServices.StandardModule]
	internal sealed class Globals
	{
		public static class_Project Project;
		public static class_Tools Tools = new class_Tools();

		// The user's folders; CreateFolders makes those that are missing.
		public static string ProjectsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "PhoenixProjects");
		public static string AppDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Phoenix");
		public static string ToolsFolder = Path.Combine(AppDataFolder, "Tools");
		public static string SyntaxSchemesFolder = Path.Combine(AppDataFolder, "SyntaxSchemes");
		public static string SyntaxSettingsFolder = Path.Combine(AppDataFolder, "SyntaxSettings");

		/// <summary>The build actions offered for a document; the Go command carries them out.</summary>
		public static StringCollection BuildActions = new StringCollection { "Build", "Copy", "None" };

		public static void CreateFolders()
		{
			foreach (string folder in new string[] { ProjectsFolder, AppDataFolder, ToolsFolder, SyntaxSchemesFolder, SyntaxSettingsFolder }) {
				Directory.CreateDirectory(folder);
			}
		}

		/// <summary>
		/// The licence check. The scheme of the keys isn't in this copy of the program and no key
		/// is made for it, so every key is refused and the licensed items stay disabled.
		/// </summary>
		public static bool VerifyEncryption(string email, string key)
		{
			return false;
		}

		/// <summary>The pane of the selected document tab, or Nothing.</summary>
		public static SubClass_MyBase GetActiveEditor()
		{
			DevExpress.XtraTabbedMdi.XtraMdiTabPage page = Phoenix.My.MyProject.Forms.Main.XtraTabbedMdiManager1.SelectedPage;
			return page == null ? null : page.MdiChild.Tag as SubClass_MyBase;
		}

		/// <summary>The specs of the project document that a pane edits, or Nothing.</summary>
		public static Class_FileSpecs SpecsForEditor(SubClass_MyBase editor)
		{
			foreach (Class_FileSpecs specs in Project.FileSpecs) {
				if (specs.EditorForm != null && specs.EditorForm.Tag == editor) {
					return specs;
				}
			}
			return null;
		}

		/// <summary>Copies the state of every open pane back into its document's specs.</summary>
		public static void FetchAllSpecs()
		{
			if (Project == null) {
				return;
			}
			foreach (Class_FileSpecs specs in Project.FileSpecs) {
				SubClass_MyBase editor = specs.EditorForm == null ? null : specs.EditorForm.Tag as SubClass_MyBase;
				if (editor == null) {
					continue;
				}
				specs.Stage = editor.Stage;
				specs.Action = editor.Action;
				specs.Builder = editor.Builder;
				specs.Functions = (StringCollection)DeepCopyStringCollection(editor.Functions);
				specs.Switches = editor.Switches;
				specs.Object = editor.Object;
				specs.ObjectAction = editor.ObjectAction;
				specs.ObjectBuilder = editor.ObjectBuilder;
				specs.ObjectFunctions = (StringCollection)DeepCopyStringCollection(editor.ObjectFunctions);
				specs.ObjectSwitches = editor.ObjectSwitches;
				specs.ObjectObject = editor.ObjectObject;
				specs.TargetImage = editor.TargetImage;
				specs.TargetImageFunctions = editor.TargetImageFunctions;
				specs.DocPath = editor.DocPath;
				specs.DocFont = editor.DocFont;
				specs.BackgroundColor = editor.BackgroundColor;
			}
		}

		public static object DeepCopyStringCollection(StringCollection source)
		{
			if (source == null) {
				return null;
			}
			StringCollection copy = new StringCollection();
			foreach (string item in source) {
				copy.Add(item);
			}
			return copy;
		}

		public static object LoadSerializedObject(string path)
		{
			using (FileStream f = new FileStream(path, FileMode.Open, FileAccess.Read)) {
				return new BinaryFormatter().Deserialize(f);
			}
		}

		public static void SaveSerializedObject(object item, string path)
		{
			using (FileStream f = new FileStream(path, FileMode.Create, FileAccess.Write)) {
				new BinaryFormatter().Serialize(f, item);
			}
		}

		/// <summary>The side file that holds a document's designer settings.</summary>
		public static string DesignerFile(string docpath)
		{
			return docpath + ".designer";
		}

		/// <summary>A file's full local path; a URL stays as it is.</summary>
		public static string LocalizedPathname(string path)
		{
			if (string.IsNullOrEmpty(path) || isUrl(path)) {
				return path;
			}
			return Path.GetFullPath(path);
		}

		public static bool isUrl(string path)
		{
			Uri uri;
			return path != null && Uri.TryCreate(path, UriKind.Absolute, out uri) && !uri.IsFile && !uri.IsUnc;
		}

		public static string ToBase64(byte[] data)
		{
			return Convert.ToBase64String(data);
		}

		/// <summary>The icon of a program file, or Nothing; the framework gives its first icon only.</summary>
		public static System.Drawing.Icon ReturnIcon(string path, int index, bool large)
		{
			try {
				return System.Drawing.Icon.ExtractAssociatedIcon(path);
			} catch (Exception ex) {
				return null;
			}
		}
	}
}
