namespace QuadeTia.HtmlEditorControl.DomainServices
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using mshtml;
    using QuadeTia.HtmlEditorControl.Algorithms;
    using QuadeTia.HtmlEditorControl.Domain.BOs;
    using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
    using QuadeTia.HtmlEditorControl.Domain.Services;

    /// <summary>
    /// Class CaretService
    /// </summary>
    public class CaretService : IDisposable, ICaretService
    {
        /// <summary>
        /// The _editor members
        /// </summary>
        private readonly EditorLimitedMembers _editorMembers;

        /// <summary>
        /// This is created once in the constructor from the same editor members. The coordinate
        /// moves and hide/show use it, and the document-based calls use its static helpers.
        /// </summary>
        private readonly CaretManipulator _caretManipulator;

        /// <summary>
        /// Initializes a new instance of the <see cref="CaretService" /> class.
        /// </summary>
        /// <param name="editorMember">The editor member.</param>
        public CaretService(EditorLimitedMembers editorMember)
        {
            this._editorMembers = editorMember;
            this._caretManipulator = new CaretManipulator(editorMember);
        }

        #region ICaretService Members

        /// <summary>
        /// To set the caret at the given X and Y positions
        /// <para>"X" is the number of char from 0 (Left of the container) 
        /// and "Y" represents the number of line from 0 (Top of the container) </para>
        /// </summary>
        /// <param name="X">Horizontal position in chars</param>
        /// <param name="Y">Vertical position in chars</param>
        /// <param name="ScrollToView">Display the caret if it is out of current view</param>
        public void SetCaretAt(int X, int Y, bool ScrollToView)
        {
            // In any mode other than WYSIWYG design the call returns without moving the caret,
            // since the raw markup text box has no matching X/Y placement here.
            if ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
            {
                return;
            }

            this._caretManipulator.MoveCaretToPosition(X, Y, ScrollToView);
        }

        /// <summary>
        /// Returns the current caret position
        /// </summary>
        /// <returns></returns>
        public Point GetCaretPosition()
        {
            if ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
            {
                // Outside design mode this returns (0,0). A design mode without a loaded document
                // returns (-1,-1), so callers can tell the two cases apart.
                return new Point();
            }

            var doc = this._editorMembers.EditorWebBrowser.Document != null
                          ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                          : null;

            // The browser may have no document yet, or its DOM may not be an IHTMLDocument2.
            // Returning -1,-1 keeps GetCaretLocation from being called with null.
            if (doc == null)
            {
                return new Point(-1, -1);
            }

            return CaretManipulator.GetCaretLocation(doc);
        }

        /// <summary>
        /// Sets the caret position
        /// </summary>
        /// <param name="x">caret x-coord</param>
        /// <param name="y">caret y-coord</param>
        /// <param name="scrollToView">scroll to view on positioned caret</param>
        public void SetCaretPosition(int x, int y, bool scrollToView)
        {
            if ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
            {
                return;
            }

            var doc = this._editorMembers.EditorWebBrowser.Document != null
                          ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                          : null;
            // With no document loaded the request is dropped silently rather than raising.
            if (doc != null)
            {
                CaretManipulator.PlaceCaretAt(this._editorMembers, doc, x, y, scrollToView);
            }
        }

        /// <summary>
        /// Hides the caret window
        /// </summary>
        public void Hide()
        {
            if ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
            {
                return;
            }

            this._caretManipulator.HideCaret();
        }

        /// <summary>
        /// Makes the caret appear.
        /// </summary>
        /// <param name="ScrollToView">Display the caret if it is out of current view</param>
        public void Show(bool ScrollToView)
        {
            switch ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                // In raw markup mode the text box keeps its own caret, so showing it only means
                // scrolling that box to the caret.
                case EditorModes.HTML_Edit:
                    this._editorMembers.EditorTextBoxForRawHtml.ScrollToCaret();
                    break;
                // Read-only preview has no editable caret to show, so this case does nothing on
                // purpose.
                case EditorModes.ReadOnly_Preview:
                    
                    break;
                // Every mode that is not HTML edit or preview falls through to the design-surface
                // caret.
                default:
                    this._caretManipulator.ShowCaret(ScrollToView);
                    break;
            }
        }

        /// <summary>
        /// Scrolls the current view to display the caret if it is out of view.
        /// </summary>
        public void ScrollToCaretView()
        {
            switch ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.HTML_Edit:
                    this._editorMembers.EditorTextBoxForRawHtml.ScrollToCaret();
                    break;
                // The preview mode has no caret to scroll to, so it is left as a no-op.
                case EditorModes.ReadOnly_Preview:
                    
                    break;
                default:
                    this._caretManipulator.ScrollCaretIntoView();
                    break;
            }
        }

        /// <summary>
        /// Returns the current caret position as number of chars (including white spaces) from the beginning of the container (position 0).
        /// </summary>
        /// <returns></returns>
        public int GetCaretIndex()
        {
            if ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
            {
                // A result of -1 means the index was not measured because the editor is not in
                // design mode.
                return -1;
            }

            var doc = this._editorMembers.EditorWebBrowser.Document != null
                          ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                          : null;

            // The document may be null here, so this call receives null when no document is
            // loaded.
            return CaretManipulator.GetCaretOffset(doc);
        }

        /// <summary>
        /// Sets the caret to the given index
        /// </summary>
        /// <param name="index">Caret index to position at</param>
        public void SetCaretByIndex(int index)
        {
            this.SetCaretByIndex(index, 0);
        }

        /// <summary>
        /// Sets the caret to the given index with the given length
        /// </summary>
        /// <param name="index">Caret index to position at</param>
        /// <param name="length">length</param>
        public void SetCaretByIndex(int index, int length)
        {
            // There is no mode check here, unlike the getters. The range is applied to the design
            // document in any mode, and the document may be null.
            var doc = this._editorMembers.EditorWebBrowser.Document != null
                          ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                          : null;

            CaretManipulator.SelectRange(doc, index, length, this._editorMembers.FocusCtrlMethod);
        }

        /// <summary>
        /// Returns the current caret position as number of chars (including white spaces) from the beginning of the container (position 0).
        /// <remarks>
        /// The returned value is an approximated value, might be differ from the number of chars from the beginning of the container (position 0) 
        /// to the caret position. It depends on the Html codes inside the container.
        /// </remarks>
        /// </summary>
        /// <returns></returns>
        public int GetCaretIndexInHtml()
        {
            if ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
            {
                return -1;
            }

            // This counts from the selection, so the value is approximate as stated above: markup
            // inside the container can make it differ from a plain char count.
            return this._caretManipulator.MeasureSelectionOffset();
        }

        /// <summary>
        /// Sets the caret at the beginning of the text. (Key: Control_Home)
        /// </summary>
        public void SetCaretAtHome()
        {
            if ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
            {
                return;
            }

            // Focus must come first so the selection set by index lands in the editor and is not
            // lost to another control.
            this._editorMembers.FocusCtrlMethod();
            this.SetCaretByIndex(0);
        }

        /// <summary>
        /// Moves the caret to the start of the row. (Key: VK_HOME)
        /// </summary>
        public void SetCaretAtLineBeginning()
        {
            switch ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                // In both editable modes the target control gets focus before the key is sent.
                // SendKeys goes to whatever has focus, so the order matters.
                case EditorModes.WYSIWYG_Design:
                    this._editorMembers.FocusCtrlMethod();
                    // SendWait blocks until the keystroke is processed, so the caret has moved by
                    // the time this method returns.
                    SendKeys.SendWait("{HOME}");
                    break;
                case EditorModes.HTML_Edit:
                    this._editorMembers.EditorTextBoxForRawHtml.Focus();
                    SendKeys.SendWait("{HOME}");
                    break;
            }
        }

        /// <summary>
        /// Sets the caret at the end of the row. (Key: VK_END)
        /// </summary>
        public void SetCaretAtLineEnd()
        {
            switch ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    this._editorMembers.FocusCtrlMethod();
                    SendKeys.SendWait("{END}");
                    break;
                case EditorModes.HTML_Edit:
                    this._editorMembers.EditorTextBoxForRawHtml.Focus();
                    SendKeys.SendWait("{END}");
                    break;
            }
        }

        /// <summary>
        /// Sets the caret at the end of the given text.
        /// </summary>
        public void SetCaretAtEnd()
        {
            switch ((EditorModes)this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    this._editorMembers.FocusCtrlMethod();
                    // "^{END}" is Ctrl+End, which moves to the end of the whole text rather than
                    // the end of the current line.
                    SendKeys.SendWait("^{END}");
                    break;
                case EditorModes.HTML_Edit:
                    // In read-only preview no case matches, so the call does nothing.
                    this._editorMembers.EditorTextBoxForRawHtml.Focus();
                    SendKeys.SendWait("^{END}");
                    break;
            }
        }
        #endregion

        #region IDisposible Members
        /// <summary>
        /// Disposes this service. 
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
