using System;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;

namespace Phoenix
{
	/// <summary>
	/// The control of the source code panes (SuperClass_SourceCode, SuperClass_MacSource): the
	/// syntax editor, and the pane's ribbon page with its commands, which Main shows while the
	/// pane is active. TextModifiedEvent tells the pane that the user changed the text.
	/// </summary>
	public class Control_SourceCode : UserControl
	{
		public delegate void TextModifiedEventHandler();

		public event TextModifiedEventHandler TextModifiedEvent;

		internal QWhale.Editor.SyntaxEdit syntaxedit = new QWhale.Editor.SyntaxEdit();
		internal RibbonPage RibbonPage1 = new RibbonPage();

		public Control_SourceCode()
		{
			syntaxedit.Dock = DockStyle.Fill;
			//loading a file changes the text too, but leaves it unmodified
			syntaxedit.ModifiedChanged += (sender, e) => {
				if (syntaxedit.Modified && TextModifiedEvent != null) {
					TextModifiedEvent();
				}
			};
			Controls.Add(syntaxedit);
			RibbonPage1.Text = "Source Code";
			RibbonPageGroup file = new RibbonPageGroup();
			file.Text = "File";
			AddCommand(file, "Save As", () => {
				SubClass_MyBase editor = Globals.GetActiveEditor();
				editor.SaveAs();
				Phoenix.My.MyProject.Forms.Main.UpdateDocNameIndicators(editor);
			});
			RibbonPageGroup edit = new RibbonPageGroup();
			edit.Text = "Edit";
			AddCommand(edit, "Find", Find);
			AddCommand(edit, "Replace", Replace);
			AddCommand(edit, "Select All", SelectAll);
			AddCommand(edit, "Cut", () => CutSelection());
			AddCommand(edit, "Copy", () => CopySelection());
			AddCommand(edit, "Paste", () => PasteSelection());
			AddCommand(edit, "Delete", () => DeleteSelection());
			AddCommand(edit, "Undo", Undo);
			AddCommand(edit, "Redo", Redo);
			RibbonPage1.Groups.AddRange(new RibbonPageGroup[] { file, edit });
		}

		private static void AddCommand(RibbonPageGroup group, string caption, Action command)
		{
			BarButtonItem item = new BarButtonItem();
			item.Caption = caption;
			item.ItemClick += (sender, e) => command();
			group.ItemLinks.Add(item);
		}

		public void Find()
		{
			syntaxedit.Find();
		}

		public void Replace()
		{
			syntaxedit.Replace();
		}

		public void SelectAll()
		{
			syntaxedit.SelectAll();
			syntaxedit.Focus();
		}

		public bool CutSelection()
		{
			return syntaxedit.CutSelection();
		}

		public bool CopySelection()
		{
			return syntaxedit.CopySelection();
		}

		public bool PasteSelection()
		{
			return syntaxedit.PasteSelection();
		}

		public bool DeleteSelection()
		{
			return syntaxedit.DeleteSelection();
		}

		public void Undo()
		{
			syntaxedit.Undo();
		}

		public void Redo()
		{
			syntaxedit.Redo();
		}
	}
}
