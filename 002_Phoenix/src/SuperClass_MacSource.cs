/*
 * Wraps a Control_SourceCode syntax editor as a document for the SubClass_MyBase framework, and
 * exposes its control, focus target and ribbon page. The constructor creates the editor, parser
 * and settings objects and hooks the text-change and gutter-click events. It then loads a lexer
 * scheme and editor settings, chosen by matching the document's Builder against tool nicknames in
 * Globals.Tools.ToolBox. TextModifiedEvent sets DocChanged, Save clears it after writing the line
 * text straight to DocPath, and CloseProperly reads it to decide whether to prompt. Editing,
 * search, undo and print commands go to the editor first and to the base class second.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraBars.Ribbon;
using System.Runtime.CompilerServices;
    using System.ComponentModel;
	
namespace Phoenix
{
	    public class SuperClass_MacSource : SubClass_MyBase
    {

	#region  Event Handing 

		/// <summary>
		/// Backing field for editor. The Synchronized setter locks on this instance while it
		/// assigns.
		/// </summary>
		[AccessedThroughProperty("editor")]private Control_SourceCode _editor;
		/// <summary>
		/// Nearly every member reads through this property, so it must be set before
		/// ChangeLexerScheme or ChangeSyntaxSettings runs.
		/// </summary>
		internal virtual Control_SourceCode editor {
			get { return _editor; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _editor = value; }
		}

		/// <summary>
		/// ChangeLexerScheme loads its scheme file into this parser's Scheme, and the constructor
		/// installs the parser as the editor's lexer.
		/// </summary>
		[AccessedThroughProperty("parser1")]private QWhale.Syntax.Parser _parser1;
		
		internal virtual QWhale.Syntax.Parser parser1 {
			get { return _parser1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _parser1 = value; }
		}
		

		[AccessedThroughProperty("scheme1")]private QWhale.Syntax.Lexer.Lexer _scheme1;
		
		internal virtual QWhale.Syntax.Lexer.Lexer scheme1 {
			get { return _scheme1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _scheme1 = value; }
		}
	
		/// <summary>
		/// Loads a tool's settings file and applies it to the editor, or captures the editor's
		/// current settings through LoadFromEdit.
		/// </summary>
		[AccessedThroughProperty("GlobalSettings")]private QWhale.Editor.Dialogs.SyntaxSettings _GlobalSettings;
		internal virtual QWhale.Editor.Dialogs.SyntaxSettings GlobalSettings {
			get { return _GlobalSettings; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { _GlobalSettings = value; }
		}
		

		#endregion

		#region  MyBase Events and Functions 
		
		/// <summary>
		/// The host places the whole editor control on screen, while FocusControl points at the
		/// inner text area so keyboard focus lands in the text.
		/// </summary>
		public override Control Control {
			get { return editor; }
		}

		public override Control FocusControl {
			get { return editor.syntaxedit; }
		}
		
		public override RibbonPage RibbonPage {
			get { return editor.RibbonPage1; }
		}
		
		/// <summary>
		/// The order matters. Events are hooked first, and the scheme is loaded into parser1 before
		/// the parser becomes the lexer. specs.BackgroundColor is applied after
		/// ChangeSyntaxSettings, which resets BackColor to Color.Empty, so the specs color is the
		/// one that stays.
		/// </summary>
		public SuperClass_MacSource(Class_FileSpecs specs): base(specs)
		{
			this.editor = new Control_SourceCode();
			this.parser1 = new QWhale.Syntax.Parser();
			this.scheme1 = new QWhale.Syntax.Lexer.Lexer();
			this.GlobalSettings = new QWhale.Editor.Dialogs.SyntaxSettings();
			

			this.editor.TextModifiedEvent += TextChangedEventHandler;
			this.editor.syntaxedit.GutterClick += sedit_gutter;
			ChangeLexerScheme();
			this.editor.syntaxedit.Lexer  = (QWhale.Syntax.Lexer.ILexer)(this.parser1);
			// Sets a lone carriage return as the terminator the editor's line collection uses.
			this.editor.syntaxedit.Lines.LineTerminator = "\r";
			ChangeSyntaxSettings();
			this.editor.syntaxedit.ForeColor = Color.Black;
			this.editor.syntaxedit.Font = specs.DocFont;
			this.editor.syntaxedit.BackColor = specs.BackgroundColor;
			this.editor.syntaxedit.Dock = DockStyle.Fill;
			this.editor.Dock = DockStyle.Fill;
		}

		/// <summary>
		/// Raised on any text change. DocChanged then stays true until a Save succeeds.
		/// </summary>
		public void TextChangedEventHandler()
		{	
			this.DocChanged = true;
		}

		/// <summary>
		/// Compares the lower-cased Nickname with the lower-cased Builder. The loop has no break,
		/// so if several tools match, each one's scheme is loaded and the last one stays. A blank
		/// LexerSchemeFile is skipped, and only its file name is kept and joined to
		/// Globals.SyntaxSchemesFolder. For example, "a\b\mac.xml" loads mac.xml from that folder.
		/// A load failure shows a warning and the loop moves on, while any other exception ends the
		/// loop silently.
		/// </summary>
		public override void ChangeLexerScheme()
		{
			if (this.parser1 != null) {
				try {
					foreach (var tool_loopVariable in Globals.Tools.ToolBox) {
						var tool = tool_loopVariable;
						if (Strings.StrComp(tool.Nickname.ToLower(), this.Builder.ToLower(), 0) == 0) {
							try {
								if (Strings.StrComp(tool.LexerSchemeFile.Trim(), "", 0) != 0) {
									var filter = Path.Combine(Globals.SyntaxSchemesFolder, Path.GetFileName(tool.LexerSchemeFile));
									this.parser1.Scheme.LoadFile(filter);
								}
							} catch (Exception ex) {
								Interaction.MsgBox("Can't load source code editor scheme file: " + tool.LexerSchemeFile, MsgBoxStyle.Exclamation);
							}

						}
					}
				} catch (Exception ex2) {
				}
			}
		}
		
		/// <summary>
		/// Tools checked before the match call LoadFromEdit, which copies the editor's current
		/// settings into GlobalSettings. On the first match the named settings file, if any, is
		/// loaded and applied, and the loop stops whether or not a file was named. If loading
		/// throws, the error is ignored, LoadFromEdit runs and the search goes on with later tools.
		/// </summary>
		public override void ChangeSyntaxSettings()
		{
			if (this.GlobalSettings != null) {
				try {
					foreach (var tool_loopVariable in Globals.Tools.ToolBox) {
						var tool = tool_loopVariable;
						if (Strings.StrComp(this.Builder.ToLower().Trim(), tool.Nickname.ToLower().Trim(), 0) == 0) {
							try {
								if (Strings.StrComp(tool.EditorSettingsFile.Trim(), "", 0) != 0) {
									this.GlobalSettings.LoadFile(Path.Combine(Globals.SyntaxSettingsFolder,Path.GetFileName( tool.EditorSettingsFile)));
									this.GlobalSettings.ApplyToEdit(this.editor.syntaxedit);
								}
								break;
							} catch (Exception ex) {
							}
						}
						this.GlobalSettings.LoadFromEdit(this.editor.syntaxedit);
					}

					// These fixed values run after the loop, so they override the same properties
					// from any loaded settings file. BackColor is cleared here and set again by
					// the constructor or by BackgroundColor.
					this.editor.syntaxedit.BackColor = Color.Empty;
					this.editor.syntaxedit.LineSeparator.Options = QWhale.Editor.SeparatorOptions.Highlight;
					this.editor.syntaxedit.LineSeparator.HighlightBackColor = Color.FromArgb(255, 226, 223, 206);
					this.editor.syntaxedit.LineSeparator.LineColor = Color.FromArgb(255, 206, 203, 196);
					this.editor.syntaxedit.Scrolling.WindowOriginX = 0;
					this.editor.syntaxedit.Scrolling.WindowOriginY = 0;
					this.editor.syntaxedit.Scrolling.Options = QWhale.Editor.ScrollingOptions.Autoscroll | QWhale.Editor.ScrollingOptions.EditorDragScroll | QWhale.Editor.ScrollingOptions.EditorWheelScroll | QWhale.Editor.ScrollingOptions.WordWrap;
	                this.editor.syntaxedit.Printing.Options = QWhale.Editor.PrintOptions.ColoredOutput | QWhale.Editor.PrintOptions.PreserveBookmarks;
					this.editor.syntaxedit.Gutter.LineNumbersBackColor = Color.FromArgb(255, 236, 233, 216);
					// The OR keeps the gutter flags already set and adds the modified-line marker
					// and the separator.
					this.editor.syntaxedit.Gutter.Options = this.editor.syntaxedit.Gutter.Options | QWhale.Editor.GutterOptions.ShowModified | QWhale.Editor.GutterOptions.Separator;
					this.editor.syntaxedit.Gutter.BrushColor = Color.White;
					this.editor.syntaxedit.Gutter.LineNumbersStart = 1;
					this.editor.syntaxedit.Gutter.LineNumbersRightIndent = 8;
					this.editor.syntaxedit.Gutter.LineNumbersLeftIndent = 12;
					this.editor.syntaxedit.Gutter.LineNumbersAlignment = StringAlignment.Far;
				} catch (Exception ex2) {
				}
				
			}
		}
		
		/// <summary>
		/// Each command acts in the editor first, and the base class is notified afterwards.
		/// </summary>
		public override void Find()
		{
			this.editor.Find();
			base.Find();
		}
		
		public override void Replace()
		{
			this.editor.Replace();
			base.Replace();
		}
		
		public override void SelectAll()
		{
			this.editor.SelectAll();
			base.SelectAll();
		}
		
		/// <summary>
		/// The base class hears about a cut, copy, paste or delete only when the editor's call
		/// returns true.
		/// </summary>
		public override void CutSelection()
		{
			if (this.editor.CutSelection()) {
				base.CutSelection();
			}
		}
		
		public override void CopySelection()
		{
			if (this.editor.CopySelection()) {
				base.CopySelection();
			}
		}
		
		public override void PasteSelection()
		{
			if (this.editor.PasteSelection()) {
				base.PasteSelection();
			}
		}
		
		public override void DeleteSelection()
		{
			if (this.editor.DeleteSelection()) {
				base.DeleteSelection();
			}
		}
		public override void Undo()
		{
			this.editor.Undo();
			base.Undo();
		}
		
		public override void Redo()
		{
			this.editor.Redo();
			base.Redo();
		}
        /// <summary>
        /// DocPath changes only after LoadFile succeeds, so a failed load keeps the previous path
        /// and returns false.
        /// </summary>
        public override bool Load(string path) {
            bool _Load = false;
            try {
                this.editor.syntaxedit.LoadFile(path);
                this.DocPath = path;
                return true;
            } catch (Exception ex) {
                Interaction.MsgBox("Can't load the file: " + Constants.vbCrLf + path, MsgBoxStyle.OkOnly);
                return false;
            }
            return _Load;
        }
        /// <summary>
        /// The modified flags are cleared only after the write, so a failed write leaves the
        /// document marked changed, and a later close asks to save.
        /// </summary>
        public override bool Save() {
            // File.WriteAllText replaces any existing file and, with no encoding given, writes
            // UTF-8 without a byte-order mark.
            bool _Save = false;
            try {
                File.WriteAllText(this.DocPath, this.editor.syntaxedit.Lines.Text);
                this.editor.syntaxedit.Modified = false;
                this.DocChanged = false;
                return true;
            } catch (Exception ex) {
                Interaction.MsgBox("There was a problem saving the file: " + this.DocPath, MsgBoxStyle.OkOnly);
            }
            return _Save;
        }
        
		/// <summary>
		/// Cancel returns false and leaves DocPath unchanged. On OK, DocPath is replaced before
		/// Save runs, so a failed write still leaves the document on the new path.
		/// </summary>
		public override bool SaveAs()
		{
			var dir = this.GetTargetFolder(this.DocPath);
			var title = "Save Source Code (" + this.DocPath + ") As: ";
			// The first filter entry lists only .src files, and the second lists every file.
			var filter = "Source Code|*.src|Source Code|*.*";
			using (var saveFileDialog = new SaveFileDialog()) {
				saveFileDialog.AddExtension = true;
				saveFileDialog.Filter = filter;
				saveFileDialog.InitialDirectory = dir;
				saveFileDialog.Title = title;
				saveFileDialog.FileName = Path.GetFileName(this.DocPath);
				if (saveFileDialog.ShowDialog() == DialogResult.OK) {
					this.DocPath = saveFileDialog.FileName;
					return this.Save();
				}
			}
			return false;
		}
		
		/// <summary>
		/// GutterClick supplies plain EventArgs, so the click point is rebuilt from the screen
		/// mouse position, converted to editor client coordinates, before the hit test. When the
		/// tested flag bit is set, a bookmark is toggled at the caret Position.
		/// </summary>
		private void sedit_gutter(object sender, EventArgs e)
		{	
			var pt = this.editor.syntaxedit.PointToClient(Control.MousePosition);
			var info = new QWhale.Editor.HitTestInfo();
			this.editor.syntaxedit.GetHitTest(pt, info);
			if (((int)info.HitTest & 256) != 0) {
				this.editor.syntaxedit.Source.BookMarks.ToggleBookMark(this.editor.syntaxedit.Position, int.MaxValue);
			}
		}

		/// <summary>
		/// Cancel keeps the document open. Yes saves, and the close goes ahead only when the save
		/// succeeds. Any other answer discards the changes. The editor control is disposed
		/// only when the close proceeds.
		/// </summary>
		public override bool CloseProperly()
		{
			// The path is the message text and the question is the caption. The DialogResult cast
			// to MsgBoxResult works because Yes, No and Cancel have the same numeric values in
			// both enums.
			var canclose = true;
			if (this.DocChanged) {
				MsgBoxResult result;
				result = (MsgBoxResult)MessageBox.Show(this.DocPath, "Save changes to this file?",
                                                                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == MsgBoxResult.Cancel) {
					canclose = false;
				} else if (result == MsgBoxResult.Yes) {
					canclose = this.Save();
				}

			}
			if (canclose) {
				try {
					this.editor.Dispose();
				} catch (Exception ex) {
				}
			}
			return canclose;
		}
		
		[Category("Editor"), Description("The background color of this editor")]
		public override Color BackgroundColor {
			get { return this.editor.syntaxedit.BackColor; }
			// The color is stored in this editor's specs first, with failures ignored, and is
			// applied to the control either way. The getter reads the control, not the specs.
			set {
				try {
					Globals.SpecsForEditor(this).BackgroundColor = value;
				} catch (Exception ex) {
				}
				this.editor.syntaxedit.BackColor = value;
			}
		}
		
		[Category("Editor")]
		public override Font DocFont {
			get { return this.editor.syntaxedit.Font; }
			// The gutter leaves room for one more digit than the line count. For example, 250
			// lines gives "250".Length + 1 = 4. The repaint calls redraw with the new font, and
			// Select moves focus to the text area.
			set {
				var fetch = this.editor.syntaxedit;
                fetch.Font = value;
				fetch.Gutter.MaxLineNumberLength = Strings.Len(this.editor.syntaxedit.Lines.Count.ToString()) + 1;
				fetch.Gutter.Visible = true;
				fetch.Invalidate();
				fetch.Refresh();
				fetch.UpdateView();
				fetch.Invalidate();
				fetch.Refresh();
				fetch.Show();
				fetch.Select();
			}
		}

		public override void PageSetupDialog()
		{
			this.editor.syntaxedit.Printing.ExecutePageSetupDialog();
		}
		
		public override void PrintDialog()
		{
			// UseEXDialog requests the newer Windows print dialog, and printing starts only if the
			// user confirms with OK.
			this.editor.syntaxedit.Printing.PrintDialog.UseEXDialog = true;
			if (this.editor.syntaxedit.Printing.ExecutePrintDialog() == DialogResult.OK) {
				this.editor.syntaxedit.Printing.Print();
			}
		}

		public override void PrintPreviewDialog()
		{
			this.editor.syntaxedit.Printing.PrintDialog.UseEXDialog = true;
			this.editor.syntaxedit.Printing.ExecutePrintPreviewDialog();
		}
		#endregion

	}
}
