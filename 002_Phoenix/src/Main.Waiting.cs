using DevExpress.XtraBars;

namespace Phoenix
{
	/// <summary>
	/// Main's handlers whose jobs belong to later issues. Each waits here, wired and empty, with the
	/// title of the issue that fills it in place.
	/// </summary>
	public partial class Main : DevExpress.XtraBars.Ribbon.RibbonForm
	{
		// Issue "Source and text editors; edit, find and print commands".
		private void _Find(object sender, ItemClickEventArgs e)
		{
		}

		private void CutToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void CopyToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void PasteToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void DeleteToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void UndoToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void RedoToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void SelectAllToolStripMenuItem_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void _PageSetup(object sender, ItemClickEventArgs e)
		{
		}

		private void _PrintPreview(object sender, ItemClickEventArgs e)
		{
		}

		private void _Print(object sender, ItemClickEventArgs e)
		{
		}

		private void tbNewSourceFile_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbNewMacSourceFile_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbNewLinuxSourceFile_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbNewTextFile_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbOpenSourceFile_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbOpenTextFile_Click(object sender, ItemClickEventArgs e)
		{
		}

		// Issue "Hex editor, hex viewer, bitmap font editor and virtual disk panes".
		private void tbNewHexFile_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbOpenHexFile_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void _tbOpenHexViewer(object sender, ItemClickEventArgs e)
		{
		}

		private void _newBitmapFont(object sender, ItemClickEventArgs e)
		{
		}

		private void tbOpenBitmapFont_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void _newDisk(object sender, ItemClickEventArgs e)
		{
		}

		private void menuOpenDisk(object sender, ItemClickEventArgs e)
		{
		}

		// Issue "Tools: tool list, configure tools, toolbox gallery, launching, Go".
		private void _GoRun(object sender, ItemClickEventArgs e)
		{
		}

		private void _ConfigureTools(object sender, ItemClickEventArgs e)
		{
		}

		private void bmi_ResetTools_ItemClick(object sender, ItemClickEventArgs e)
		{
		}

		private void LaunchTool(string nickname, string arguments)
		{
		}

		// Issue "The HTML editor control WinFormHtmlEditor, and Phoenix's HTML pane".
		private void tbNewHtmlEditor_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbOpenHTMLEditor_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbOpenHTMLViewer_Click(object sender, ItemClickEventArgs e)
		{
		}

		// Issue "Remaining ribbon commands".
		private void tbOpenAudio_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbOpenImage_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void tbNewTileMap_Click(object sender, ItemClickEventArgs e)
		{
		}

		private void _SpriteEditor(object sender, ItemClickEventArgs e)
		{
		}

		private void ribbon_ShowCustomizationMenu(object sender, DevExpress.XtraBars.Ribbon.RibbonCustomizationMenuEventArgs e)
		{
		}

		// Issue "FTP: the control's upload of local images, and Phoenix's project upload" wires
		// FTPUploadProject (Main.2.Designer.cs) to an item.
	}
}
