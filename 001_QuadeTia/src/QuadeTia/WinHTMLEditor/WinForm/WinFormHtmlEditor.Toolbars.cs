/*
 * Builds the editor's three tool strips, connects their items to the ToolbarItemOverrideHelper,
 * and mirrors the design view's selection back into them. InitializeToolbars creates every item
 * and stores it in a field. WireToolbars then attaches handlers to those fields, so it must run
 * after InitializeToolbars. RefreshToolbarStates reads StateQuery in design mode only and sets
 * check marks, combo text and the heading index. It sets the updating flags around each combo
 * write so that the triggered handler can tell a refresh from a user's choice.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls;

namespace QuadeTia.WinHTMLEditor.WinForm
{
    /// <summary>
    /// The editor's toolbars: Toolbar1 and Toolbar2 above the views, the footer below them with the
    /// view buttons and the tag navigator. Each button runs its ToolbarItemOverrideHelper handler;
    /// the buttons show their text (the control has no images). Hosts reach the items through the
    /// Btn*/Cmb*/TlstrpSeparator* properties or ToolbarItemOverrider.ToolbarItems.
    /// </summary>
    public partial class WinFormHtmlEditor
    {
        /// <summary>
        /// Filled by InitializeToolbars and null until that method runs; internal, so other code in
        /// the assembly can reach the items directly.
        /// </summary>
        internal ToolStripButton _factoryBtnWYSIWYGDesign, _factoryBtnEditSource, _factoryBtnHtmlPreview;
        internal ToolStripButton _factoryBtnNew, _factoryBtnOpen, _factoryBtnSave;
        internal ToolStripButton _factoryBtnCut, _factoryBtnCopy, _factoryBtnPaste, _factoryBtnPasteFromMSWord;
        internal ToolStripButton _factoryBtnBold, _factoryBtnItalic, _factoryBtnUnderline;
        internal ToolStripButton _factoryBtnFormatReset, _factoryBtnUndo, _factoryBtnRedo, _factoryBtnPrint, _factoryBtnSpellCheck, _factoryBtnSearch;
        internal ToolStripButton _factoryBtnHighlightColor, _factoryBtnFontColor;
        internal ToolStripButton _factoryBtnHyperlink, _factoryBtnImage, _factoryBtnInsertYouTubeVideo, _factoryBtnTable, _factoryBtnSymbol, _factoryBtnHorizontalRule;
        internal ToolStripButton _factoryBtnOrderedList, _factoryBtnUnOrderedList;
        internal ToolStripButton _factoryBtnAlignLeft, _factoryBtnAlignCenter, _factoryBtnAlignRight;
        internal ToolStripButton _factoryBtnOutdent, _factoryBtnIndent;
        internal ToolStripButton _factoryBtnStrikeThrough, _factoryBtnSuperScript, _factoryBtnSubscript, _factoryBtnBodyStyle;
        internal SpiceFontCombo _factoryCmbFontName;
        internal ToolStripComboBox _factoryCmbFontSize, _factoryCmbTitleInsert;
        /// <summary>
        /// The nine numbered separators are exposed publicly; toolStripSeparatorGlyph, which ends
        /// the footer, has no public property.
        /// </summary>
        internal ToolStripSeparator _toolStripSeparator1, _toolStripSeparator2, _toolStripSeparator3, _toolStripSeparator4, _toolStripSeparator5,
                                    _toolStripSeparator6, _toolStripSeparator7, _toolStripSeparator8, _toolStripSeparator9, toolStripSeparatorGlyph;

        /// <summary>Set while the toolbar shows the selection's heading, so the combo's change applies nothing.</summary>
        internal bool _headerTitleComboUpdating;

        /// <summary>Set while the toolbar shows the selection's font, so the combo's change applies nothing.</summary>
        internal bool FontNameSelectionUpdating { get; private set; }

        /// <summary>
        /// Set while RefreshToolbarStates writes the selection's font size into its combo, for the
        /// same reason as FontNameSelectionUpdating.
        /// </summary>
        internal bool FontSizeSelectionUpdating { get; private set; }

        /// <summary>
        /// Content serialization has the designer save the strip's settings and items rather than a
        /// reference to it; the setter is private, so only InitializeToolbars assigns the strip.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolStrip Toolbar1 { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolStrip Toolbar2 { get; private set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ToolStrip ToolbarFooter { get; private set; }

        /// <summary>
        /// Each getter returns the field that InitializeToolbars set, so it gives null before that
        /// call. There is no setter, so hosts can change an item but cannot replace it.
        /// </summary>
        public ToolStripButton BtnNew => _factoryBtnNew;
        public ToolStripButton BtnOpen => _factoryBtnOpen;
        public ToolStripButton BtnSave => _factoryBtnSave;
        public ToolStripButton BtnCut => _factoryBtnCut;
        public ToolStripButton BtnCopy => _factoryBtnCopy;
        public ToolStripButton BtnPaste => _factoryBtnPaste;
        public ToolStripButton BtnPasteFromMSWord => _factoryBtnPasteFromMSWord;
        public ToolStripButton BtnBold => _factoryBtnBold;
        public ToolStripButton BtnItalic => _factoryBtnItalic;
        public ToolStripButton BtnUnderline => _factoryBtnUnderline;
        public ToolStripButton BtnFormatReset => _factoryBtnFormatReset;
        /// <summary>
        /// BtnFormatUndo and BtnFormatRedo return the plain Undo and Redo buttons.
        /// </summary>
        public ToolStripButton BtnFormatUndo => _factoryBtnUndo;
        public ToolStripButton BtnFormatRedo => _factoryBtnRedo;
        public ToolStripButton BtnPrint => _factoryBtnPrint;
        public ToolStripButton BtnSpellCheck => _factoryBtnSpellCheck;
        public ToolStripButton BtnSearch => _factoryBtnSearch;
        public ToolStripButton BtnHighlightColor => _factoryBtnHighlightColor;
        public ToolStripButton BtnFontColor => _factoryBtnFontColor;
        public ToolStripButton BtnHyperlink => _factoryBtnHyperlink;
        public ToolStripButton BtnImage => _factoryBtnImage;
        public ToolStripButton BtnInsertYouTubeVideo => _factoryBtnInsertYouTubeVideo;
        public ToolStripButton BtnTable => _factoryBtnTable;
        public ToolStripButton BtnSymbol => _factoryBtnSymbol;
        public ToolStripButton BtnHorizontalRule => _factoryBtnHorizontalRule;
        public ToolStripButton BtnOrderedList => _factoryBtnOrderedList;
        public ToolStripButton BtnUnOrderedList => _factoryBtnUnOrderedList;
        public ToolStripButton BtnAlignLeft => _factoryBtnAlignLeft;
        public ToolStripButton BtnAlignCenter => _factoryBtnAlignCenter;
        public ToolStripButton BtnAlignRight => _factoryBtnAlignRight;
        public ToolStripButton BtnOutdent => _factoryBtnOutdent;
        public ToolStripButton BtnIndent => _factoryBtnIndent;
        public ToolStripButton BtnStrikeThrough => _factoryBtnStrikeThrough;
        public ToolStripButton BtnSuperScript => _factoryBtnSuperScript;
        public ToolStripButton BtnSubscript => _factoryBtnSubscript;
        public ToolStripButton BtnBodyStyle => _factoryBtnBodyStyle;
        public SpiceFontCombo CmbFontName => _factoryCmbFontName;
        public ToolStripComboBox CmbFontSize => _factoryCmbFontSize;
        public ToolStripComboBox CmbTitleInsert => _factoryCmbTitleInsert;
        public ToolStripSeparator TlstrpSeparator1 => _toolStripSeparator1;
        public ToolStripSeparator TlstrpSeparator2 => _toolStripSeparator2;
        public ToolStripSeparator TlstrpSeparator3 => _toolStripSeparator3;
        public ToolStripSeparator TlstrpSeparator4 => _toolStripSeparator4;
        public ToolStripSeparator TlstrpSeparator5 => _toolStripSeparator5;
        public ToolStripSeparator TlstrpSeparator6 => _toolStripSeparator6;
        public ToolStripSeparator TlstrpSeparator7 => _toolStripSeparator7;
        public ToolStripSeparator TlstrpSeparator8 => _toolStripSeparator8;
        public ToolStripSeparator TlstrpSeparator9 => _toolStripSeparator9;

        /// <summary>
        /// Text-only display, since the items get no images. The text labels the button, and the
        /// tool tip names the command.
        /// </summary>
        private static ToolStripButton Button(string text, string toolTip)
        {
            return new ToolStripButton(text) { DisplayStyle = ToolStripItemDisplayStyle.Text, ToolTipText = toolTip };
        }

        private void InitializeToolbars()
        {
            // Flow layout lets the items wrap onto more rows when the editor is narrower than a
            // strip; the hidden grip leaves no drag handle.
            Toolbar1 = new ToolStrip { Dock = DockStyle.Top, LayoutStyle = ToolStripLayoutStyle.Flow, GripStyle = ToolStripGripStyle.Hidden };
            Toolbar2 = new ToolStrip { Dock = DockStyle.Top, LayoutStyle = ToolStripLayoutStyle.Flow, GripStyle = ToolStripGripStyle.Hidden };
            // The footer keeps the default layout and docks below the views.
            ToolbarFooter = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden };

            // The combos are created first because the item arrays below list them directly.
            _factoryCmbFontName = new SpiceFontCombo { ToolTipText = "Font", Width = 130 };
            _factoryCmbFontSize = new ToolStripComboBox { ToolTipText = "Font size", Width = 60 };
            // The size combo keeps its default editable style, so sizes outside this list can be
            // typed. The heading combo is a DropDownList and takes only its seven entries.
            _factoryCmbFontSize.Items.AddRange(new object[] { "8pt", "10pt", "12pt", "14pt", "18pt", "24pt", "36pt" });
            _factoryCmbTitleInsert = new ToolStripComboBox { ToolTipText = "Heading", DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
            // Index 0 is "Normal" and index n is "Heading n"; RefreshToolbarStates relies on this
            // order.
            _factoryCmbTitleInsert.Items.AddRange(new object[] { "Normal", "Heading 1", "Heading 2", "Heading 3", "Heading 4", "Heading 5", "Heading 6" });

            // Each assignment inside the array stores the item in its field and yields the same
            // object for the strip, so field and strip entry are one item.
            Toolbar1.Items.AddRange(new ToolStripItem[]
            {
                _factoryBtnNew = Button("New", "New document"),
                _factoryBtnOpen = Button("Open", "Open a file"),
                _factoryBtnSave = Button("Save", "Save to a file"),
                _toolStripSeparator1 = new ToolStripSeparator(),
                _factoryCmbFontName,
                _factoryCmbFontSize,
                _toolStripSeparator2 = new ToolStripSeparator(),
                _factoryBtnCut = Button("Cut", "Cut"),
                _factoryBtnCopy = Button("Copy", "Copy"),
                _factoryBtnPaste = Button("Paste", "Paste"),
                _factoryBtnPasteFromMSWord = Button("Word", "Paste from MS Word"),
                _toolStripSeparator3 = new ToolStripSeparator(),
                _factoryBtnBold = Button("B", "Bold"),
                _factoryBtnItalic = Button("I", "Italic"),
                _factoryBtnUnderline = Button("U", "Underline"),
                _toolStripSeparator4 = new ToolStripSeparator(),
                _factoryBtnFormatReset = Button("Clear", "Remove format"),
                _factoryBtnUndo = Button("Undo", "Undo"),
                _factoryBtnRedo = Button("Redo", "Redo"),
                _factoryBtnPrint = Button("Print", "Print"),
                _factoryBtnSpellCheck = Button("Spelling", "Check spelling"),
                _factoryBtnSearch = Button("Find", "Find and replace")
            });
            Toolbar2.Items.AddRange(new ToolStripItem[]
            {
                _factoryCmbTitleInsert,
                _factoryBtnHighlightColor = Button("Highlight", "Highlight colour"),
                _factoryBtnFontColor = Button("Colour", "Font colour"),
                _toolStripSeparator5 = new ToolStripSeparator(),
                _factoryBtnHyperlink = Button("Link", "Hyperlink"),
                _factoryBtnImage = Button("Image", "Image"),
                _factoryBtnInsertYouTubeVideo = Button("Video", "YouTube video"),
                _factoryBtnTable = Button("Table", "Insert table"),
                _factoryBtnSymbol = Button("Symbol", "Insert symbol"),
                _factoryBtnHorizontalRule = Button("Rule", "Horizontal rule"),
                _toolStripSeparator6 = new ToolStripSeparator(),
                _factoryBtnOrderedList = Button("1.", "Numbered list"),
                _factoryBtnUnOrderedList = Button("\u2022", "Bulleted list"),
                _toolStripSeparator7 = new ToolStripSeparator(),
                _factoryBtnAlignLeft = Button("Left", "Align left"),
                _factoryBtnAlignCenter = Button("Center", "Align center"),
                _factoryBtnAlignRight = Button("Right", "Align right"),
                _toolStripSeparator8 = new ToolStripSeparator(),
                _factoryBtnOutdent = Button("Outdent", "Outdent"),
                _factoryBtnIndent = Button("Indent", "Indent"),
                _toolStripSeparator9 = new ToolStripSeparator(),
                _factoryBtnStrikeThrough = Button("S", "Strike through"),
                _factoryBtnSuperScript = Button("Sup", "Superscript"),
                _factoryBtnSubscript = Button("Sub", "Subscript"),
                _factoryBtnBodyStyle = Button("Style", "Body style")
            });
            // The footer holds only the three view buttons and a separator.
            ToolbarFooter.Items.AddRange(new ToolStripItem[]
            {
                _factoryBtnWYSIWYGDesign = Button("Design", "Design view"),
                _factoryBtnEditSource = Button("Source", "HTML source"),
                _factoryBtnHtmlPreview = Button("Preview", "Preview"),
                toolStripSeparatorGlyph = new ToolStripSeparator()
            });
            // Only Design starts checked.
            _factoryBtnWYSIWYGDesign.Checked = true;
        }

        private void WireToolbars()
        {
            // Read once, so every handler is bound to this helper instance; assigning a different
            // ToolbarItemOverrider later does not rewire the items.
            var helper = ToolbarItemOverrider;
            _factoryBtnNew.Click += helper.OnNewButtonClicked;
            _factoryBtnOpen.Click += helper.OnOpenButtonClicked;
            _factoryBtnSave.Click += helper.OnSaveButtonClicked;
            // The combos react to SelectedIndexChanged, which RefreshToolbarStates can also raise
            // when the text it writes matches an item; the updating flags mark those cases.
            _factoryCmbFontName.SelectedIndexChanged += helper.OnFontNameComboValueChanged;
            _factoryCmbFontSize.SelectedIndexChanged += helper.OnFontSizeComboValueChanged;
            _factoryBtnCut.Click += helper.OnCutButtonClicked;
            _factoryBtnCopy.Click += helper.OnCopyButtonClicked;
            _factoryBtnPaste.Click += helper.OnPasteButtonClicked;
            _factoryBtnPasteFromMSWord.Click += helper.OnPasteFromMsWordButtonClicked;
            _factoryBtnBold.Click += helper.OnBoldButtonClicked;
            _factoryBtnItalic.Click += helper.OnItalicButtonClicked;
            _factoryBtnUnderline.Click += helper.OnUnderlineButtonClicked;
            _factoryBtnFormatReset.Click += helper.OnFormatResetButtonClicked;
            _factoryBtnUndo.Click += helper.OnUndoButtonClicked;
            _factoryBtnRedo.Click += helper.OnRedoButtonClicked;
            _factoryBtnPrint.Click += helper.OnPrintButtonClicked;
            _factoryBtnSpellCheck.Click += helper.OnCheckSpellingButtonClicked;
            _factoryBtnSearch.Click += helper.OnSearchButtonClicked;
            _factoryCmbTitleInsert.SelectedIndexChanged += helper.OnTitleInsertComboValueChanged;
            _factoryBtnHighlightColor.Click += helper.OnTextHighlightColorButtonClicked;
            _factoryBtnFontColor.Click += helper.OnFontForeColorButtonClicked;
            _factoryBtnHyperlink.Click += helper.OnHyperLinkButtonClicked;
            _factoryBtnImage.Click += helper.OnImageButtonClicked;
            _factoryBtnInsertYouTubeVideo.Click += helper.OnYouTubeVideoInsertButtonClicked;
            _factoryBtnTable.Click += helper.OnTableInsertButtonClicked;
            _factoryBtnSymbol.Click += helper.OnSymbolInsertButtonClicked;
            _factoryBtnHorizontalRule.Click += helper.OnHorizontalRuleButtonClicked;
            _factoryBtnOrderedList.Click += helper.OnOrderedListButtonClicked;
            _factoryBtnUnOrderedList.Click += helper.OnUnOrderedListButtonClicked;
            _factoryBtnAlignLeft.Click += helper.OnAlignLeftButtonClicked;
            _factoryBtnAlignCenter.Click += helper.OnAlignCenterButtonClicked;
            _factoryBtnAlignRight.Click += helper.OnAlignRightButtonClicked;
            _factoryBtnOutdent.Click += helper.OnOutdentButtonClicked;
            _factoryBtnIndent.Click += helper.OnIndentButtonClicked;
            _factoryBtnStrikeThrough.Click += helper.OnStrikeThroughButtonClicked;
            _factoryBtnSuperScript.Click += helper.OnSuperScriptButtonClicked;
            _factoryBtnSubscript.Click += helper.OnSubscriptButtonClicked;
            _factoryBtnBodyStyle.Click += helper.OnBodyStyleButtonClicked;
            // The view buttons set EditorMode directly instead of going through the helper.
            _factoryBtnWYSIWYGDesign.Click += (sender, e) => EditorMode = EditorModes.WYSIWYG_Design;
            _factoryBtnEditSource.Click += (sender, e) => EditorMode = EditorModes.HTML_Edit;
            _factoryBtnHtmlPreview.Click += (sender, e) => EditorMode = EditorModes.ReadOnly_Preview;
        }

        /// <summary>
        /// Shows the state of the design view's selection: the format buttons checked as the text
        /// is, the font, size and heading of the selection in their combos (one the user is in is
        /// left alone), and the tags around it in the footer.
        /// </summary>
        private void RefreshToolbarStates()
        {
            // In source and preview modes the method returns at once, so the buttons keep the
            // states they last had.
            if (EditorMode != EditorModes.WYSIWYG_Design)
            {
                return;
            }
            // Setting Checked raises no Click, so none of the helper's button handlers run during
            // a refresh.
            _factoryBtnBold.Checked = StateQuery.IsBold();
            _factoryBtnItalic.Checked = StateQuery.IsItalic();
            _factoryBtnUnderline.Checked = StateQuery.IsUnderline();
            _factoryBtnStrikeThrough.Checked = StateQuery.IsStrikeThrough();
            _factoryBtnSuperScript.Checked = StateQuery.IsSuperscript();
            _factoryBtnSubscript.Checked = StateQuery.IsSubscript();
            _factoryBtnOrderedList.Checked = StateQuery.IsOrderedList();
            _factoryBtnUnOrderedList.Checked = StateQuery.IsUnorderedList();
            _factoryBtnAlignLeft.Checked = StateQuery.IsJustifyLeft();
            _factoryBtnAlignCenter.Checked = StateQuery.IsJustifyCenter();
            _factoryBtnAlignRight.Checked = StateQuery.IsJustifyRight();
            if (!_factoryCmbFontName.Focused && !_factoryCmbFontName.DroppedDown)
            {
                // The flag is true only around this one write, so a change the user makes later is
                // handled normally.
                FontNameSelectionUpdating = true;
                _factoryCmbFontName.Text = StateQuery.GetActiveFontFamilyName();
                FontNameSelectionUpdating = false;
            }
            if (!_factoryCmbFontSize.Focused && !_factoryCmbFontSize.DroppedDown)
            {
                FontSizeSelectionUpdating = true;
                _factoryCmbFontSize.Text = StateQuery.GetActiveFontSize();
                FontSizeSelectionUpdating = false;
            }
            if (!_factoryCmbTitleInsert.Focused && !_factoryCmbTitleInsert.DroppedDown)
            {
                _headerTitleComboUpdating = true;
                // Math.Max maps a negative number, such as -1, to index 0 "Normal", and 3 selects
                // "Heading 3". The number must be at most 6, the last index of the seven entries.
                _factoryCmbTitleInsert.SelectedIndex = Math.Max(0, StateQuery.GetActiveHeaderTitleNumber());
                _headerTitleComboUpdating = false;
            }
            // Refreshed on each design-mode call, after the toolbar items, from the same
            // selection.
            _tagNavigator.RefreshTagButtons();
        }
    }
}
