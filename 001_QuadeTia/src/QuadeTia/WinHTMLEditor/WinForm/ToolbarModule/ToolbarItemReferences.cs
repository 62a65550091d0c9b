/*
 * Exposes the editor's toolbar buttons, combo boxes and separators as named public properties.
 * Each getter reads the matching field of the WinFormHtmlEditor passed to the constructor at the
 * moment it is called. Nothing is cached, so if a field on the editor is replaced, the next read
 * returns the new item. Separator access is grouped in a second class, which ToolbarItemReferences
 * creates on first use.
 */
#region

using System.Windows.Forms;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls;

#endregion

namespace QuadeTia.WinHTMLEditor.WinForm.ToolbarModule
{
    /// <summary>
    /// Holds only the editor reference, so it can be created before any toolbar field is populated,
    /// since no field is read until a getter runs.
    /// </summary>
    public class ToolbarItemReferences
    {
        #region Instance Variables

        /// <summary>
        /// Set once by the constructor without a null check; if it is null, every getter throws
        /// NullReferenceException.
        /// </summary>
        private readonly WinFormHtmlEditor _editor;
        /// <summary>
        /// Null until Separators is first read.
        /// </summary>
        private ToolbarItemSeparatorReferences _separators;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemReferences"/> class.
        /// </summary>
        public ToolbarItemReferences(WinFormHtmlEditor editor)
        {
            _editor = editor;
        }

        #region Toolbars

        /// <summary>
        /// Returns the field's current value, which is null whenever the editor field is null.
        /// </summary>
        public ToolStripButton WYSIWYGDesign
        {
            get { return _editor._factoryBtnWYSIWYGDesign; }
        }

        /// <summary>
        /// The property and field names differ here: HTMLSourceEdit reads _factoryBtnEditSource.
        /// </summary>
        public ToolStripButton HTMLSourceEdit
        {
            get { return _editor._factoryBtnEditSource; }
        }

        public ToolStripButton HtmlPreview
        {
            get { return _editor._factoryBtnHtmlPreview; }
        }

        /// <summary>
        /// These properties return the item object itself, so callers can change its state, such as
        /// Visible or Text, but cannot swap which item the editor holds.
        /// </summary>
        public ToolStripButton New
        {
            get { return _editor._factoryBtnNew; }
        }

        public ToolStripButton Open
        {
            get { return _editor._factoryBtnOpen; }
        }

        public ToolStripButton Save
        {
            get { return _editor._factoryBtnSave; }
        }

        /// <summary>
        /// FontName is typed as SpiceFontCombo, unlike FontSize and TitleInsert, which are plain
        /// ToolStripComboBox items.
        /// </summary>
        public SpiceFontCombo FontName
        {
            get { return _editor._factoryCmbFontName; }
        }

        public ToolStripComboBox FontSize
        {
            get { return _editor._factoryCmbFontSize; }
        }

        public ToolStripComboBox TitleInsert
        {
            get { return _editor._factoryCmbTitleInsert; }
        }

        public ToolStripButton HighlightColor
        {
            get { return _editor._factoryBtnHighlightColor; }
        }

        public ToolStripButton FontColor
        {
            get { return _editor._factoryBtnFontColor; }
        }

        public ToolStripButton Hyperlink
        {
            get { return _editor._factoryBtnHyperlink; }
        }

        public ToolStripButton Image
        {
            get { return _editor._factoryBtnImage; }
        }

        public ToolStripButton OrderedList
        {
            get { return _editor._factoryBtnOrderedList; }
        }

        public ToolStripButton UnOrderedList
        {
            get { return _editor._factoryBtnUnOrderedList; }
        }

        public ToolStripButton AlignLeft
        {
            get { return _editor._factoryBtnAlignLeft; }
        }

        public ToolStripButton AlignCenter
        {
            get { return _editor._factoryBtnAlignCenter; }
        }

        public ToolStripButton AlignRight
        {
            get { return _editor._factoryBtnAlignRight; }
        }

        public ToolStripButton Table
        {
            get { return _editor._factoryBtnTable; }
        }

        public ToolStripButton Outdent
        {
            get { return _editor._factoryBtnOutdent; }
        }

        public ToolStripButton Indent
        {
            get { return _editor._factoryBtnIndent; }
        }

        public ToolStripButton StrikeThrough
        {
            get { return _editor._factoryBtnStrikeThrough; }
        }

        public ToolStripButton SuperScript
        {
            get { return _editor._factoryBtnSuperScript; }
        }

        public ToolStripButton Subscript
        {
            get { return _editor._factoryBtnSubscript; }
        }

        public ToolStripButton BodyStyle
        {
            get { return _editor._factoryBtnBodyStyle; }
        }

        public ToolStripButton Cut
        {
            get { return _editor._factoryBtnCut; }
        }

        public ToolStripButton Copy
        {
            get { return _editor._factoryBtnCopy; }
        }

        public ToolStripButton Paste
        {
            get { return _editor._factoryBtnPaste; }
        }

        public ToolStripButton Bold
        {
            get { return _editor._factoryBtnBold; }
        }

        public ToolStripButton Italic
        {
            get { return _editor._factoryBtnItalic; }
        }

        public ToolStripButton Underline
        {
            get { return _editor._factoryBtnUnderline; }
        }

        public ToolStripButton FormatReset
        {
            get { return _editor._factoryBtnFormatReset; }
        }

        public ToolStripButton Undo
        {
            get { return _editor._factoryBtnUndo; }
        }

        public ToolStripButton Redo
        {
            get { return _editor._factoryBtnRedo; }
        }

        public ToolStripButton SpellCheck
        {
            get { return _editor._factoryBtnSpellCheck; }
        }

        public ToolStripButton Print
        {
            get { return _editor._factoryBtnPrint; }
        }

        public ToolStripButton Search
        {
            get { return _editor._factoryBtnSearch; }
        }

        public ToolStripButton Symbol
        {
            get { return _editor._factoryBtnSymbol; }
        }

        public ToolStripButton PasteFromMSWord
        {
            get { return _editor._factoryBtnPasteFromMSWord; }
        }

        /// <summary>
        /// YouTubeVideo reads _factoryBtnInsertYouTubeVideo, so the property name drops part of the
        /// field name.
        /// </summary>
        public ToolStripButton YouTubeVideo
        {
            get { return _editor._factoryBtnInsertYouTubeVideo; }
        }

        public ToolStripButton HorizontalRule
        {
            get { return _editor._factoryBtnHorizontalRule; }
        }

        #endregion

        /// <summary>
        /// Created on first read and reused afterwards, so every read returns the same
        /// ToolbarItemSeparatorReferences, whose getters still read the editor live.
        /// </summary>
        public ToolbarItemSeparatorReferences Separators
        {
            get { return _separators ?? (_separators = new ToolbarItemSeparatorReferences(_editor)); }
        }
    }

    /// <summary>
    /// Applies the same live-read pattern to the nine numbered separators and the glyph separator.
    /// </summary>
    public class ToolbarItemSeparatorReferences
    {
        #region Instance Variables

        private readonly WinFormHtmlEditor _editor;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemSeparatorReferences"/> class.
        /// </summary>
        public ToolbarItemSeparatorReferences(WinFormHtmlEditor editor)
        {
            // Shares the editor reference passed in, without a null check.
            _editor = editor;
        }

        #region Separators

        /// <summary>
        /// Each SeparatorN maps to _toolStripSeparatorN, for N from 1 to 9.
        /// </summary>
        public ToolStripSeparator Separator1
        {
            get { return _editor._toolStripSeparator1; }
        }

        public ToolStripSeparator Separator2
        {
            get { return _editor._toolStripSeparator2; }
        }

        public ToolStripSeparator Separator3
        {
            get { return _editor._toolStripSeparator3; }
        }

        public ToolStripSeparator Separator4
        {
            get { return _editor._toolStripSeparator4; }
        }

        public ToolStripSeparator Separator5
        {
            get { return _editor._toolStripSeparator5; }
        }

        public ToolStripSeparator Separator6
        {
            get { return _editor._toolStripSeparator6; }
        }

        public ToolStripSeparator Separator7
        {
            get { return _editor._toolStripSeparator7; }
        }

        public ToolStripSeparator Separator8
        {
            get { return _editor._toolStripSeparator8; }
        }

        public ToolStripSeparator Separator9
        {
            get { return _editor._toolStripSeparator9; }
        }

        /// <summary>
        /// Reads toolStripSeparatorGlyph, the only field read here without the underscore prefix.
        /// </summary>
        public ToolStripSeparator GlyphSeparator
        {
            get { return _editor.toolStripSeparatorGlyph; }
        }

        #endregion
    }
}
