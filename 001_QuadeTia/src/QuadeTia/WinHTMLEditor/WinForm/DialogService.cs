/*
 * Supplies the editor's dialogs. Each property builds its dialog on first read and caches it in a
 * backing field, so later reads return that instance until a setter replaces it with another
 * implementation. The spell checker dialog takes its options from the editor member given to the
 * constructor. The table dialog is built around the table cell dialog, so the two share one cell
 * dialog instance.
 */
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;
using QuadeTia.HtmlEditorControl.Domain.Services;
using QuadeTia.WinHTMLEditor.WinForm.Dialogs;
using QuadeTia.WinHTMLEditor.WinForm.Dialogs.StyleBuilder;

namespace QuadeTia.WinHTMLEditor.WinForm
{
    public class DialogService : IDialogService, System.IDisposable
    {
        /// <summary>
        /// Read only by SpellCheckerDialog, at the moment it first creates its dialog.
        /// </summary>
        private readonly EditorLimitedMembers _editorMember;

        public DialogService(EditorLimitedMembers member)
        {
            _editorMember = member;
        }

        /// <summary>
        /// Each field stays null until its property is first read or assigned; a null assignment
        /// makes the next read build a fresh default dialog.
        /// </summary>
        private IImageDialog _imageDialog;
        private IHyperlinkDialog _hyperlinkDialog;
        private IStyleBuilderDialog _styleBuilderDialog;
        private ISpellCheckerDialog _spellCheckerDialog;
        private ISymbolDialog _symbolDialog;
        private ITableDialog _tableDialog;
        private ITableCellDialog _tableCellDialog;
        private ISearchDialog _searchDialog;
        private IYouTubeVideoInsertDialog _youTubeVideoInsertDialog;

        /// <summary>
        /// The options come from the flag getter for AppFlags.SpellCheckerOption and are cast to
        /// ISpellCheckerOption once, when the dialog is created.
        /// </summary>
        [System.CLSCompliant(false)]
        public ISpellCheckerDialog SpellCheckerDialog
        { get { return _spellCheckerDialog ?? (_spellCheckerDialog = new SpellCheckerDialog { Options = (ISpellCheckerOption)_editorMember.FlagValueGetterMethod(AppFlags.SpellCheckerOption) }); } set { _spellCheckerDialog = value; } }
        /// <summary>
        /// Reads TableCellDialog, which creates the cell dialog if needed, so a cell dialog
        /// assigned before this first read is the one the table dialog receives.
        /// </summary>
        public ITableDialog TableDialog
        { get { return _tableDialog ?? (_tableDialog = new TablePropertiesDialog(TableCellDialog)); } set { _tableDialog = value; } }
        public ITableCellDialog TableCellDialog
        { get { return _tableCellDialog ?? (_tableCellDialog = new TableCellPropertiesDialog()); } set { _tableCellDialog = value; } }
        public IYouTubeVideoInsertDialog YouTubeVideoInsertDialog
        { get { return _youTubeVideoInsertDialog ?? (_youTubeVideoInsertDialog = new YouTubeVideoInsertDialog()); } set { _youTubeVideoInsertDialog = value; } }
        public IImageDialog ImageDialog
        { get { return _imageDialog ?? (_imageDialog = new ImageDialog()); } set { _imageDialog = value; } }
        public ISymbolDialog SymbolDialog
        { get { return _symbolDialog ?? (_symbolDialog = new SymbolDialog()); } set { _symbolDialog = value; } }
        public ISearchDialog SearchDialog
        { get { return _searchDialog ?? (_searchDialog = new SearchWindow()); } set { _searchDialog = value; } }
        public IHyperlinkDialog HyperlinkDialog
        { get { return _hyperlinkDialog ?? (_hyperlinkDialog = new HyperLinkDialog()); } set { _hyperlinkDialog = value; } }
        public IStyleBuilderDialog StyleBuilderDialog
        { get { return _styleBuilderDialog ?? (_styleBuilderDialog = new WinStyleBuilder()); } set { _styleBuilderDialog = value; } }

        public void Dispose()
        {

        }
    }
}
