namespace QuadeTia.HtmlEditorControl.Algorithms
{
    using System;
    using System.Drawing;

    using mshtml;
    using App.TableCellStyles;
    using QuadeTia.HtmlEditorControl.Domain;
    using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;

    /// <summary>
    /// Moves, selects and locates the caret of the design document. Character indexes count the
    /// body's text from 0, as the text ranges move; pixel points are in the document's client area.
    /// </summary>
    public class CaretManipulator
    {
        private readonly EditorLimitedMembers _editorMembers;

        public CaretManipulator(EditorLimitedMembers editorMembers)
        {
            _editorMembers = editorMembers;
        }

        /// <summary>
        /// Characters from the start of the body to the start of the selection, or -1 when there
        /// is no document or selection.
        /// </summary>
        [CLSCompliant(false)]
        public static int GetCaretOffset(IHTMLDocument2 document)
        {
            try
            {
                IHTMLTxtRange range = document != null ? document.selection.createRange() as IHTMLTxtRange : null;
                if (range == null)
                {
                    return -1;
                }
                IHTMLTxtRange start = range.duplicate();
                start.collapse(true);
                return -start.move("character", -int.MaxValue);
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Selects length characters from index (a length of 0 places the caret there), after
        /// giving the editor the focus.
        /// </summary>
        [CLSCompliant(false)]
        public static void SelectRange(IHTMLDocument2 document, int index, int length, Delegates.FocusControlDelegate focusControl)
        {
            if (document == null)
            {
                return;
            }
            if (focusControl != null)
            {
                focusControl();
            }
            SelectionHelper.SelectCharacterRange(document, index, length);
        }

        /// <summary>
        /// The caret's point in the document's client area, or (-1, -1) when the document shows
        /// no caret.
        /// </summary>
        [CLSCompliant(false)]
        public static Point GetCaretLocation(IHTMLDocument2 document)
        {
            IHTMLCaret caret = GetCaret(document);
            if (caret == null)
            {
                return new Point(-1, -1);
            }
            tagPOINT point;
            caret.GetLocation(out point, 1);
            return new Point(point.x, point.y);
        }

        /// <summary>
        /// Places the caret at the start of the element under the client point (x, y).
        /// </summary>
        [CLSCompliant(false)]
        public static void PlaceCaretAt(EditorLimitedMembers editorMembers, IHTMLDocument2 document, int x, int y, bool scrollToView)
        {
            IHTMLElement element = document.elementFromPoint(x, y);
            IHTMLBodyElement body = document.body as IHTMLBodyElement;
            if (element == null || body == null)
            {
                return;
            }
            if (editorMembers != null && editorMembers.FocusCtrlMethod != null)
            {
                editorMembers.FocusCtrlMethod();
            }
            IHTMLTxtRange range = body.createTextRange();
            range.moveToElementText(element);
            range.collapse(true);
            range.select();
            if (scrollToView)
            {
                range.scrollIntoView(true);
            }
        }

        /// <summary>
        /// Places the caret on line y (from 0) after x characters of that line; both are kept
        /// within the text.
        /// </summary>
        public void MoveCaretToPosition(int x, int y, bool scrollToView)
        {
            IHTMLDocument2 document = GetDocument();
            IHTMLBodyElement body = document != null ? document.body as IHTMLBodyElement : null;
            if (body == null)
            {
                return;
            }
            string[] lines = (body.createTextRange().text ?? string.Empty).Split(new[] { "\r\n" }, StringSplitOptions.None);
            int line = Math.Max(0, Math.Min(y, lines.Length - 1));
            int index = 0;
            for (int i = 0; i < line; i++)
            {
                index += lines[i].Length + 2;
            }
            index += Math.Max(0, Math.Min(x, lines[line].Length));
            SelectRange(document, index, 0, _editorMembers.FocusCtrlMethod);
            if (scrollToView)
            {
                ScrollCaretIntoView();
            }
        }

        public void HideCaret()
        {
            IHTMLCaret caret = GetCaret(GetDocument());
            if (caret != null)
            {
                caret.Hide();
            }
        }

        public void ShowCaret(bool scrollToView)
        {
            IHTMLCaret caret = GetCaret(GetDocument());
            if (caret != null)
            {
                caret.Show(scrollToView ? 1 : 0);
            }
        }

        public void ScrollCaretIntoView()
        {
            IHTMLDocument2 document = GetDocument();
            IHTMLTxtRange range = document != null ? document.selection.createRange() as IHTMLTxtRange : null;
            if (range != null)
            {
                range.scrollIntoView(true);
            }
        }

        /// <summary>
        /// Length of the HTML from the start of the body to the start of the selection, or -1 when
        /// there is no document or selection.
        /// </summary>
        public int MeasureSelectionOffset()
        {
            IHTMLDocument2 document = GetDocument();
            IHTMLBodyElement body = document != null ? document.body as IHTMLBodyElement : null;
            IHTMLTxtRange selection = body != null ? document.selection.createRange() as IHTMLTxtRange : null;
            if (selection == null)
            {
                return -1;
            }
            IHTMLTxtRange before = body.createTextRange();
            before.setEndPoint("EndToStart", selection);
            return (before.htmlText ?? string.Empty).Length;
        }

        private IHTMLDocument2 GetDocument()
        {
            return _editorMembers.EditorWebBrowser.Document != null
                       ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                       : null;
        }

        private static IHTMLCaret GetCaret(IHTMLDocument2 document)
        {
            IDisplayServices displayServices = document as IDisplayServices;
            if (displayServices == null)
            {
                return null;
            }
            IHTMLCaret caret;
            displayServices.GetCaret(out caret);
            return caret;
        }
    }
}
