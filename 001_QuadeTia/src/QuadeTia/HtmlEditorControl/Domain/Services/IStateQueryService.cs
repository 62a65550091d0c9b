/*
 * Queries about the editor state: the element kind, alignment, list and character styles, fonts
 * and colors, undo and clipboard availability, and header level. SetTableManipulator is the only
 * setter. It takes the object that ITableAuthoringService.GetTableManipulator returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using mshtml;


namespace QuadeTia.HtmlEditorControl.Domain.Services
{
    [System.CLSCompliant(false)]
    public interface IStateQueryService: IDisposable
    {
        IHTMLElement GetActiveHtmlElement();

        bool IsImage();

        bool IsHyperLink();

        bool IsTable();

        bool IsTableCell();

        bool CanMergeTableCells();

        bool IsJustifyLeft();

        bool IsJustifyRight();

        bool IsJustifyCenter();

        bool IsOverWriteMode();

        bool IsOrderedList();

        bool IsUnorderedList();

        bool IsStrikeThrough();

        bool IsSuperscript();

        bool IsSubscript();

        bool IsUnderline();

        bool IsItalic();

        bool IsBold();

        string GetActiveFontFamilyName();

        string GetActiveFontSize();

        string GetFontSizeFromElement(IHTMLElement element);

        Color GetActiveForeColor();

        Color GetActiveHighlightColor();

        bool IsYouTubeVideo();

        /// <summary>
        /// Queries by command name, for commands that lack a dedicated method here.
        /// </summary>
        bool QueryCommandEnabled(string commandName);

        bool QueryCommandState(string commandName);

        object QueryCommandValue(string commandName);

        bool CanUndo();

        bool CanRedo();

        bool CanCut();

        bool CanCopy();

        bool CanPaste();

        bool CanDelete();

        bool IsActiveElementHeaderTitle();

        int GetActiveHeaderTitleNumber();

        /// <summary>
        /// Returns a WinForms HtmlElement, whereas GetActiveHtmlElement returns the mshtml
        /// interface.
        /// </summary>
        HtmlElement GetElementFromPoint(Point pt);

        void SetTableManipulator(object tableManipulator);
    }
}
