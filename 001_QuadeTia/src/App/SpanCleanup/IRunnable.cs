/*
 * Contract for any object that exposes a single parameterless Run method with no return value.
 */
using System.IO.Compression;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;

using HtmlAgilityPack;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.edtFTP.ftp;

namespace App.SpanCleanup
{
	internal interface IRunnable
	{
        void Run();
	}
}
