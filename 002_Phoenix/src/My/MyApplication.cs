/*
 * Starts the program: enables visual styles, then runs the message loop until the main window
 * closes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("Phoenix.Tests")]

namespace Phoenix.My
{
	/// <summary>The entry point: runs the main window.</summary>
	internal static class MyApplication
	{
		[STAThread()]
		internal static void Main()
		{
			Application.EnableVisualStyles();
			// Must run before any window exists.
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(MyProject.Forms.Main);
		}
	}
}
