/*
 * Hosts a Control_SourceCode syntax editor as a SubClass_MyBase document. It exposes the editor,
 * its inner text area and its ribbon page to the host. Construction creates the editor, a parser
 * and a settings object, subscribes to text-change and gutter-click events, and configures
 * highlighting from the tool in Globals.Tools.ToolBox whose nickname matches Builder. Text edits
 * set DocChanged, and Save clears it once the editor's SaveFile succeeds. CloseProperly uses it to
 * decide whether to ask about saving. Clipboard, search, undo and print commands are handed to the
 * editor and then reported to the base class.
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
    public class SuperClass_SourceCode : SubClass_MyBase
    {
        #region  Event Handing 

        /// <summary>
        /// Backing field for editor. The Synchronized setter takes a lock on this instance for the
        /// assignment.
        /// </summary>
        [AccessedThroughProperty("editor")] private Control_SourceCode _editor;

        /// <summary>
        /// Almost every member dereferences this property, so it must be set before the
        /// constructor's configuration calls.
        /// </summary>
        internal virtual Control_SourceCode editor
        {
            get { return _editor; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _editor = value; }
        }

        /// <summary>
        /// Receives the lexer scheme file in ChangeLexerScheme and is then set as the editor's
        /// Lexer.
        /// </summary>
        [AccessedThroughProperty("parser1")] private QWhale.Syntax.Parser _parser1;

        internal virtual QWhale.Syntax.Parser parser1
        {
            get { return _parser1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _parser1 = value; }
        }


        [AccessedThroughProperty("scheme1")] private QWhale.Syntax.Lexer.Lexer _scheme1;

        internal virtual QWhale.Syntax.Lexer.Lexer scheme1
        {
            get { return _scheme1; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _scheme1 = value; }
        }

        /// <summary>
        /// Applies a tool's settings file to the editor, or captures the editor's own settings
        /// through LoadFromEdit.
        /// </summary>
        [AccessedThroughProperty("GlobalSettings")] private QWhale.Editor.Dialogs.SyntaxSettings _GlobalSettings;

        internal virtual QWhale.Editor.Dialogs.SyntaxSettings GlobalSettings
        {
            get { return _GlobalSettings; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set { _GlobalSettings = value; }
        }


        #endregion

        #region  MyBase Events and Functions 

        /// <summary>
        /// The host docks and shows this whole control. Focus goes to FocusControl, the inner text
        /// area, so typing reaches the text.
        /// </summary>
        public override Control Control
        {
            get { return editor; }
        }

        public override Control FocusControl
        {
            get { return editor.syntaxedit; }
        }

        /// <summary>
        /// The ribbon page supplied by the editor control, which the host presumably shows with
        /// this document.
        /// </summary>
        public override RibbonPage RibbonPage
        {
            get { return editor.RibbonPage1; }
        }

        /// <summary>
        /// Order matters here. The events are hooked first. The scheme is loaded into parser1
        /// before parser1 is assigned as the Lexer. The specs font and background are applied last,
        /// after ChangeSyntaxSettings has cleared BackColor to Color.Empty, so the specs color is
        /// what shows.
        /// </summary>
        public SuperClass_SourceCode(Class_FileSpecs specs)
            : base(specs)
        {
            this.editor = new Control_SourceCode();
            this.parser1 = new QWhale.Syntax.Parser();
            this.scheme1 = new QWhale.Syntax.Lexer.Lexer();
            this.GlobalSettings = new QWhale.Editor.Dialogs.SyntaxSettings();


            this.editor.TextModifiedEvent += TextChangedEventHandler;
            this.editor.syntaxedit.GutterClick += sedit_gutter;
            ChangeLexerScheme();
            this.editor.syntaxedit.Lexer = (QWhale.Syntax.Lexer.ILexer)(this.parser1);
            this.ChangeSyntaxSettings();
            this.editor.syntaxedit.ForeColor = Color.Black;
            this.editor.syntaxedit.Font = specs.DocFont;
            this.editor.syntaxedit.BackColor = specs.BackgroundColor;
            this.editor.syntaxedit.Dock = DockStyle.Fill;
            this.editor.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Subscribed to TextModifiedEvent. DocChanged stays true until Save succeeds.
        /// </summary>
        public void TextChangedEventHandler()
        {
            this.DocChanged = true;
        }

        /// <summary>
        /// Builder and each Nickname are lower-cased and compared, and the loop does not break on a
        /// match. If two tools share the nickname, both schemes load in turn and the second one
        /// remains. Only the file name of LexerSchemeFile is kept and combined with
        /// Globals.SyntaxSchemesFolder. For example, "C:\x\c.xml" loads c.xml from that folder. A
        /// blank name loads nothing.
        /// </summary>
        public override void ChangeLexerScheme()
        {
            if (this.parser1 != null)
            {
                try
                {
                    foreach (var tool_loopVariable in Globals.Tools.ToolBox)
                    {
                        var tool = tool_loopVariable;
                        if (Strings.StrComp(tool.Nickname.ToLower(), this.Builder.ToLower(), 0) == 0)
                        {
                            try
                            {
                                if (Strings.StrComp(tool.LexerSchemeFile.Trim(), "", 0) != 0)
                                {
                                    var filter = Path.Combine(Globals.SyntaxSchemesFolder, Path.GetFileName(tool.LexerSchemeFile));
                                    this.parser1.Scheme.LoadFile(filter);
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed scheme load only warns, and the loop continues with the
                                // remaining tools.
                                Interaction.MsgBox("Can't load source code editor scheme file: " + tool.LexerSchemeFile, MsgBoxStyle.Exclamation);
                            }

                        }
                    }
                }
                catch (Exception ex2)
                {
                }
            }
        }

        /// <summary>
        /// Names here are trimmed as well as lower-cased before comparison. For every tool reached
        /// without a match, LoadFromEdit refreshes GlobalSettings from the editor. The first match
        /// loads and applies its settings file if one is named, then breaks even when none was
        /// named.
        /// </summary>
        public override void ChangeSyntaxSettings()
        {
            if (this.GlobalSettings != null)
            {
                try
                {
                    foreach (var tool_loopVariable in Globals.Tools.ToolBox)
                    {
                        var tool = tool_loopVariable;
                        if (Strings.StrComp(this.Builder.ToLower().Trim(), tool.Nickname.ToLower().Trim(), 0) == 0)
                        {
                            try
                            {
                                if (Strings.StrComp(tool.EditorSettingsFile.Trim(), "", 0) != 0)
                                {
                                    this.GlobalSettings.LoadFile(Path.Combine(Globals.SyntaxSettingsFolder, Path.GetFileName(tool.EditorSettingsFile)));
                                    this.GlobalSettings.ApplyToEdit(this.editor.syntaxedit);
                                }
                                break;
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        this.GlobalSettings.LoadFromEdit(this.editor.syntaxedit);
                    }

                    // Everything from here on is applied after the loop, so these colors,
                    // scrolling, print and gutter values replace whatever a loaded settings file
                    // set for them.
                    this.editor.syntaxedit.BackColor = Color.Empty;
                    this.editor.syntaxedit.LineSeparator.Options = QWhale.Editor.SeparatorOptions.Highlight;
                    this.editor.syntaxedit.LineSeparator.HighlightBackColor = Color.FromArgb(255, 226, 223, 206);
                    this.editor.syntaxedit.LineSeparator.LineColor = Color.FromArgb(255, 206, 203, 196);
                    this.editor.syntaxedit.Scrolling.WindowOriginX = 0;
                    this.editor.syntaxedit.Scrolling.WindowOriginY = 0;
                    // WordWrap is included, so long lines wrap instead of scrolling sideways.
                    this.editor.syntaxedit.Scrolling.Options = QWhale.Editor.ScrollingOptions.Autoscroll | QWhale.Editor.ScrollingOptions.EditorDragScroll | QWhale.Editor.ScrollingOptions.EditorWheelScroll | QWhale.Editor.ScrollingOptions.WordWrap;
                    this.editor.syntaxedit.Printing.Options = QWhale.Editor.PrintOptions.ColoredOutput | QWhale.Editor.PrintOptions.PreserveBookmarks;
                    this.editor.syntaxedit.Gutter.LineNumbersBackColor = Color.FromArgb(255, 236, 233, 216);
                    // The OR adds the modified-line marker and the separator while keeping every
                    // gutter flag already set.
                    this.editor.syntaxedit.Gutter.Options = this.editor.syntaxedit.Gutter.Options | QWhale.Editor.GutterOptions.ShowModified | QWhale.Editor.GutterOptions.Separator;
                    this.editor.syntaxedit.Gutter.BrushColor = Color.White;
                    // Line numbering starts at 1, not 0.
                    this.editor.syntaxedit.Gutter.LineNumbersStart = 1;
                    this.editor.syntaxedit.Gutter.LineNumbersRightIndent = 8;
                    this.editor.syntaxedit.Gutter.LineNumbersLeftIndent = 12;
                    this.editor.syntaxedit.Gutter.LineNumbersAlignment = StringAlignment.Far;
                }
                catch (Exception ex2)
                {
                }

            }
        }

        /// <summary>
        /// The editor performs the command first, and then the base class runs its own version.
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
        /// Cut, copy, paste and delete reach the base class only when the editor's call returns
        /// true, so a false result leaves the base untouched.
        /// </summary>
        public override void CutSelection()
        {
            if (this.editor.CutSelection())
            {
                base.CutSelection();
            }
        }

        public override void CopySelection()
        {
            if (this.editor.CopySelection())
            {
                base.CopySelection();
            }
        }

        public override void PasteSelection()
        {
            if (this.editor.PasteSelection())
            {
                base.PasteSelection();
            }
        }

        public override void DeleteSelection()
        {
            if (this.editor.DeleteSelection())
            {
                base.DeleteSelection();
            }
        }

        /// <summary>
        /// Undo and Redo always reach both the editor and the base class, whatever the editor did.
        /// </summary>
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
        /// LoadFile runs before DocPath is assigned, so a file that cannot be read leaves the old
        /// path in place. The user is told and the method returns false.
        /// </summary>
        public override bool Load(string path)
        {
            bool _Load = false;
            try
            {
                this.editor.syntaxedit.LoadFile(path);
                this.DocPath = path;
                return true;
            }
            catch (Exception ex)
            {
                Interaction.MsgBox("Can't load the file: " + Constants.vbCrLf + path, MsgBoxStyle.OkOnly);
                return false;
            }
            return _Load;
        }

        /// <summary>
        /// The change flags are cleared only after the write, so if SaveFile throws, the document
        /// still counts as changed and closing will prompt.
        /// </summary>
        public override bool Save()
        {
            // Stays false and is returned only when SaveFile throws.
            bool _Save = false;
            try
            {
                // Writes through the editor's own SaveFile to the current DocPath, which must
                // already hold a usable path.
                this.editor.syntaxedit.SaveFile(this.DocPath);
                this.editor.syntaxedit.Modified = false;
                this.DocChanged = false;
                return true;
            }
            catch (Exception ex)
            {
                Interaction.MsgBox("There was a problem saving the file: " + this.DocPath, MsgBoxStyle.OkOnly);
            }
            return _Save;
        }

        /// <summary>
        /// The dialog starts in the folder from GetTargetFolder, with the current file name filled
        /// in. Cancel returns false without touching DocPath.
        /// </summary>
        public override bool SaveAs()
        {
            var dir = this.GetTargetFolder(this.DocPath);
            var title = "Save Source Code (" + this.DocPath + ") As: ";
            var filter = "Source Code|*.src|Source Code|*.*";
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.AddExtension = true;
                saveFileDialog.Filter = filter;
                saveFileDialog.InitialDirectory = dir;
                saveFileDialog.Title = title;
                saveFileDialog.FileName = Path.GetFileName(this.DocPath);
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // DocPath is reassigned before Save, so after a failed write the document
                    // keeps the newly chosen path.
                    this.DocPath = saveFileDialog.FileName;
                    return this.Save();
                }
            }
            return false;
        }

        /// <summary>
        /// GutterClick carries no position, so the current screen mouse position is converted to
        /// editor client coordinates and hit-tested. If the tested flag bit is set, a bookmark is
        /// toggled at the caret Position, not at the click point.
        /// </summary>
        private void sedit_gutter(object sender, EventArgs e)
        {
            var pt = this.editor.syntaxedit.PointToClient(Control.MousePosition);
            var info = new QWhale.Editor.HitTestInfo();
            this.editor.syntaxedit.GetHitTest(pt, info);
            if (((int)info.HitTest & 256) != 0)
            {
                this.editor.syntaxedit.Source.BookMarks.ToggleBookMark(this.editor.syntaxedit.Position, int.MaxValue);
            }
        }

        /// <summary>
        /// Returns false on Cancel, or on Yes when the save fails; No closes and drops the changes.
        /// Disposal errors are ignored.
        /// </summary>
        public override bool CloseProperly()
        {
            var canclose = true;
            if (this.DocChanged)
            {
                MsgBoxResult result;
                // DocPath is the message body and the question is the title. Casting DialogResult
                // to MsgBoxResult works because Yes, No and Cancel have the same numeric values in
                // both enums.
                result = (MsgBoxResult)MessageBox.Show(this.DocPath, "Save changes to this file?",
                                                                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (result == MsgBoxResult.Cancel)
                {
                    canclose = false;
                }
                else if (result == MsgBoxResult.Yes)
                {
                    canclose = this.Save();
                }

            }
            if (canclose)
            {
                try
                {
                    this.editor.Dispose();
                }
                catch (Exception ex)
                {
                }
            }
            return canclose;
        }
        [Category("Editor")]
        [Description("The background color of this editor")]
        public override Color BackgroundColor
        {
            get { return this.editor.syntaxedit.BackColor; }
            set
            {
                try
                {
                    Globals.SpecsForEditor(this).BackgroundColor = value;
                }
                catch (Exception ex)
                {
                }
                this.editor.syntaxedit.BackColor = value;
            }
        }

        [Category("Editor")]
        public override Font DocFont
        {
            get { return this.editor.syntaxedit.Font; }
            // The gutter is sized to one digit more than the line count. For example, 9 lines
            // gives 1 + 1 = 2 and 1200 lines gives 4 + 1 = 5. The repeated invalidate, refresh and
            // UpdateView calls redraw with the new font, and Select returns focus to the text
            // area.
            set
            {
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

        /// <summary>
        /// The page setup dialog belongs to the editor's printing component, so the chosen margins
        /// and paper apply to that editor's prints.
        /// </summary>
        public override void PageSetupDialog()
        {
            this.editor.syntaxedit.Printing.ExecutePageSetupDialog();
        }

        public override void PrintDialog()
        {
            // Requests the newer Windows-style print dialog. Printing happens only when the user
            // answers OK.
            this.editor.syntaxedit.Printing.PrintDialog.UseEXDialog = true;
            if (this.editor.syntaxedit.Printing.ExecutePrintDialog() == DialogResult.OK)
            {
                this.editor.syntaxedit.Printing.Print();
            }
        }

        public override void PrintPreviewDialog()
        {
            // The same dialog flag is set before the preview, and the preview is opened without
            // printing.
            this.editor.syntaxedit.Printing.PrintDialog.UseEXDialog = true;
            this.editor.syntaxedit.Printing.ExecutePrintPreviewDialog();
        }
        #endregion

    }
}
