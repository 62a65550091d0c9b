using System;
using System.Collections.Generic;
using System.IO;

namespace Phoenix
{
	/// <summary>
	/// The toolbox: the tools and builders that documents name by nickname. Main's start loads it
	/// from Tools.dat in Globals.AppDataFolder; Dialog_Tools, the gallery's drag and drop and
	/// Reset Tools save it there.
	/// </summary>
	[Serializable()]
	public class class_Tools
	{
		public List<class_Tool> ToolBox = new List<class_Tool>();

		/// <summary>
		/// The starting list: the tools that the program names. Control_BitmapFont's Auto Font
		/// runs "fonttool" from the tools folder.
		/// </summary>
		public class_Tools()
		{
			ToolBox.Add(new class_Tool("fonttool", "fonttool", ""));
		}

		private static string ToolsFile {
			get { return Path.Combine(Globals.AppDataFolder, "Tools.dat"); }
		}

		/// <summary>The saved tools, or the starting list when none were saved.</summary>
		public static class_Tools Load()
		{
			try {
				return (class_Tools)Globals.LoadSerializedObject(ToolsFile);
			} catch (Exception ex) {
				return new class_Tools();
			}
		}

		public void Save()
		{
			Directory.CreateDirectory(Globals.AppDataFolder);
			Globals.SaveSerializedObject(this, ToolsFile);
		}

		/// <summary>The tool with this nickname (in any case), or Nothing.</summary>
		public class_Tool FindByName(string nickname)
		{
			foreach (class_Tool tool in ToolBox) {
				if (string.Equals(tool.Nickname, nickname, StringComparison.OrdinalIgnoreCase)) {
					return tool;
				}
			}
			return null;
		}
	}
}
