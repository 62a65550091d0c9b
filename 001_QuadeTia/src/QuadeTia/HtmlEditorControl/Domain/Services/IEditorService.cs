/*
 * Editor-level commands: sizing, scrolling, clipboard, undo and redo, overwrite mode, printing,
 * alignment, search and replace, and index-based text edits.
 */
using System;

using QuadeTia.HtmlEditorControl.Domain.BOs;
using System.Drawing;

namespace QuadeTia.HtmlEditorControl.Domain.Services
{
    public interface IEditorService: IDisposable
    {
        void AdjustEditorSize();

        void AdjustEditorWidth();

        void AdjustEditorHeight();

        ScrollBarVisibility GetScrollBarSetting();

        void SetScrollBarSetting(ScrollBarVisibility scrollbarValue);

        Point GetScrollPosition();

        void SetScrollPosition(int x, int y);

        bool IsMSWordContentInClipboard();

        void PasteFromMSWord();

        void Cut();

        void Copy();

        void Delete();

        void Paste();

        void Undo();

        void Redo();

        void ToggleOverWriteMode();

        void Print(bool showDialog);

        /// <summary>
        /// Raw command entry point. Its defaults mean no UI is shown and no value is passed.
        /// </summary>
        void ExecCommand(string cmdId, bool showUi = false, object value = null);

        void ShowPrintPreviewDialog();

        void ShowPageSetupDialog();

        void JustifyLeft();

        void JustifyRight();

        void JustifyCenter();

        /// <summary>
        /// Returns whether a match was found; useCaretPosition defaults to false.
        /// </summary>
        bool Search(string text, bool forward, bool matchWholeWord, bool matchCase, bool useCaretPosition=false);

        bool Replace(string searchString, string replacement, bool matchWholeWord, bool matchCase);

        /// <summary>
        /// Returns a count instead of a bool, so 0 means nothing was replaced.
        /// </summary>
        int ReplaceAll(string replaceWhat, string replaceWith, bool matchWholeWord, bool matchCase);

        void SearchWithDefaultIEDialog();

        bool HasHorizontalScrollbar { get; }

        bool HasVerticalScrollbar { get; }

        /// <summary>
        /// Index-based edits that take a start offset and a character count.
        /// </summary>
        void DeleteText(int startIndex, int length);

        void ReplaceText(int startIndex, int length, string replacementText);

        /// <summary>
        /// Caption that goes with the no-printer message.
        /// </summary>
        string NoPrinterMessageCaption { get; set; }

        /// <summary>
        /// Takes a single value, while the next overload takes the margins separately in top,
        /// bottom, right, left order.
        /// </summary>
        void PrintPageSetup(double margin);

        void PrintPageSetup(double topMargin, double bottomMargin, double rightMargin, double leftMargin);
 

    }
}
