/*
 * Caret control through three kinds of position: a pixel point, a character index, or a fixed spot
 * such as home, line start, line end or document end.
 */
using System;
using System.Drawing;

using mshtml;

namespace QuadeTia.HtmlEditorControl.Domain.Services
{
    public interface ICaretService: IDisposable
    {
        void SetCaretAt(int X, int Y, bool ScrollToView);

        Point GetCaretPosition();

        void SetCaretPosition(int x, int y, bool scrollToView);

        void Hide();

        void Show(bool ScrollToView);

        void ScrollToCaretView();

        int GetCaretIndex();

        void SetCaretByIndex(int index);

        void SetCaretByIndex(int index, int length);

        /// <summary>
        /// Counts positions in the markup, unlike GetCaretIndex.
        /// </summary>
        int GetCaretIndexInHtml();

        void SetCaretAtHome();

        void SetCaretAtLineBeginning();

        void SetCaretAtLineEnd();

        void SetCaretAtEnd();
    }
}
