/*
 * Holds the user's settings as one shared instance, read from an XML file on first use of Default
 * and written back only when Save is called. A missing or unreadable file yields the defaults, and
 * only that path fills the disk file types and line terminators that the property initializers
 * leave null.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Serialization;

namespace Phoenix.My
{
	/// <summary>
	/// The user's settings, kept between runs in user.config (XML) in Globals.AppDataFolder.
	/// </summary>
	public sealed class MySettings
	{
		private static MySettings defaultInstance;

		public string CustomerEmail { get; set; } = "";
		public string ProductKey { get; set; } = "";
		public string SolutionsFolder { get; set; } = "PhoenixProjects";
		public bool MultiGroupGalleries { get; set; }
		public bool RemoveEmptyGalleryGroups { get; set; } = true;
		public StringCollection DiskFileTypes { get; set; }
		public StringCollection LineTerminators { get; set; }
		//where Upload Project sends the bundled project (a folder URL ending in "/")
		public string FTPServer { get; set; } = "ftp://ftp.projects.example/";
		public string FTPUserName { get; set; } = "anonymous@projects.example";
		public string FTPPassword { get; set; } = "<ftp-password>";

		private static string SettingsFile {
			get { return Path.Combine(Globals.AppDataFolder, "user.config"); }
		}

		/// <summary>The settings read from the file, or the defaults when there is none.</summary>
		public static MySettings Default {
			get {
				// Only the first read touches the disk; later reads return the cached instance,
				// even defaults made after a failed read, until the program restarts.
				if (defaultInstance == null) {
					try {
						using (FileStream f = new FileStream(SettingsFile, FileMode.Open, FileAccess.Read)) {
							defaultInstance = (MySettings)new XmlSerializer(typeof(MySettings)).Deserialize(f);
						}
					} catch (Exception ex) {
						defaultInstance = new MySettings {
							DiskFileTypes = new StringCollection { "DSK", "DMK", "VDK" },
							LineTerminators = new StringCollection { "CRLF", "LF", "CR" }
						};
					}
				}
				return defaultInstance;
			}
		}

		public void Save()
		{
			// Creates the folder on the first save; FileMode.Create then replaces any earlier file
			// whole.
			Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
			using (FileStream f = new FileStream(SettingsFile, FileMode.Create, FileAccess.Write)) {
				new XmlSerializer(typeof(MySettings)).Serialize(f, this);
			}
		}
	}

	/// <summary>
	/// Module-style access to the shared settings, so Settings returns the same instance as
	/// MySettings.Default.
	/// </summary>
	[Microsoft.VisualBasic.CompilerServices.StandardModule]
	internal sealed class MySettingsProperty
	{
		internal static MySettings Settings {
			get { return MySettings.Default; }
		}
	}
}
