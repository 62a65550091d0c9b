/*
 * Contracts for the editor's dialogs. Every one extends IDialog, so it is shown through ShowDialog
 * and released with Dispose. Element dialogs exchange the edited element through an Element
 * property. The search, symbol and spell-checker dialogs report user actions through events
 * instead.
 */
using System;
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;

using mshtml;

namespace QuadeTia.HtmlEditorControl.Domain.Dialogs
{

    #region Base Interfaces

    public interface IDialog : IDisposable
    {
        /// <summary>
        /// Returns the WinForms DialogResult, which tells how the dialog was closed.
        /// </summary>
        DialogResult ShowDialog();
    }

    #endregion Base Interface

    #region src Interfaces

    public interface IHyperlinkDialog : IDialog
    {
        HyperlinkElement Element { get; set; }
        bool IsLocalResourceSelectionDisabled { get; set; }
        bool RemoveLink { get; set; }
    }

    public interface IImageDialog : IDialog
    {
        ImageElement Element { get; set; }
        bool IsLocalResourceSelectionDisabled { get; set; }
    }

    public interface ISearchDialog : IDialog
    {
        /// <summary>
        /// Text to show in the search box when the dialog opens.
        /// </summary>
        string PreloadedSearchText { get; set; }

        event EventHandler<SearchEventArg> FindNextClicked;

        /// <summary>
        /// The search and symbol dialogs both raise DialogClosed, so listeners can unhook their
        /// handlers when the dialog goes away.
        /// </summary>
        event EventHandler<EventArgs> DialogClosed;

        event EventHandler<ReplaceEventArg> ReplaceClicked;

        event EventHandler<ReplaceAllEventArg> ReplaceAllClicked;
    }

    [System.CLSCompliant(false)]
    public interface ISpellCheckerDialog : IDialog
    {
        bool Visible { get; }

        string DocumentText { get; set; }

        SpellCheckerNode Node { get; }

        QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions.ISpellCheckerOption Options { get; set; }

        int WordCount { get; set; }

        event EventHandler<SpellingActionEventArgs> SpellingActionRequested;

        event EventHandler DialogLoaded;

        /// <summary>
        /// Points the dialog at a node and the mshtml range of the word under review.
        /// </summary>
        void SetCurrentNode(SpellCheckerNode node, IHTMLTxtRange currentWordRange);

        /// <summary>
        /// canceled tells apart a check the user aborted from one that finished.
        /// </summary>
        void Close(bool canceled);
    }

    public interface IStyleBuilderDialog : IDialog
    {
        bool RemoveStyle { get; set; }

        string CSSTextValue { get; }

        /// <summary>
        /// Fills the builder from an existing style string, with parsingTolerance governing how
        /// malformed input is treated.
        /// </summary>
        void ParseStyleArgument(string styleArg, QuadeTia.HtmlEditorControl.Domain.BOs.ParsingTolerence parsingTolerance);
    }

    public interface ISymbolDialog : IDialog
    {
        event EventHandler<SymbolEventArg> SymbolButtonClicked;

        event EventHandler<EventArgs> DialogClosed;
    }

    public interface ITableCellDialog : IDialog
    {
        TableCellElement Element { get; set; }

        /// <summary>
        /// The caller owns the returned IDisposable and should dispose it, typically in a using
        /// block, to end the lock.
        /// </summary>
        IDisposable LockOverrideSettingsToAllCells();
    }

    public interface ITableDialog : IDialog
    {
        TableElement Element { get; set; }
    }

    public interface IYouTubeVideoInsertDialog : IDialog
    {
        YouTubeVideoElement Element { get; set; }
    }

    #endregion src Interfaces

}
