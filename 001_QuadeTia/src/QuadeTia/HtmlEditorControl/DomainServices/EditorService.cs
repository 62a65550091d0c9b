/*
 * Carries out the editor's view operations by first reading the current editor mode from a flag
 * getter and then dispatching on it. The operations are sizing, scrolling, clipboard, undo,
 * printing, alignment, search and replace. WYSIWYG design mode works on the editing browser's
 * MSHTML document, read-only preview mode on the preview browser's document, and raw HTML mode on
 * a text box, and many operations simply do nothing in a mode they do not handle. All shared state
 * lives in the EditorLimitedMembers object given to the constructor, which supplies the controls,
 * options, toolbar sizes, focus and event callbacks. The mode is read again on every call, so each
 * result follows whichever mode is active at that moment. Several members wait for a browser to
 * become ready by pumping Windows messages before they touch its document.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using mshtml;
using Microsoft.Win32;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using QuadeTia.HtmlEditorControl.Domain.Services;
using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using App.TableCellStyles;
using CssHtmlUtils;
using EditorDomHelpers;
using ListEditing;
using TextSearch;

namespace QuadeTia.HtmlEditorControl.DomainServices
{
    /// <summary>
    /// Has no state of its own apart from the members object and a caption string, so any number of
    /// instances over the same members object behave the same way. Helpers such as ContentService
    /// and SelectionService are created per call rather than cached.
    /// </summary>
    public class EditorService : IEditorService, IDisposable
    {
        /// <summary>
        /// Gateway to everything the service touches: both browsers, the raw HTML text box, the
        /// option flags, toolbar measurements and the callbacks for focus, resizing, pasting and
        /// errors. It is assigned once in the constructor and never replaced.
        /// </summary>
        readonly EditorLimitedMembers _editorMembers;

        /// <summary>
        /// Caption for the "no printer" message box shown by Print, ShowPrintPreviewDialog and
        /// ShowPageSetupDialog. It stays empty until a caller sets NoPrinterMessageCaption, so that
        /// box shows no title by default.
        /// </summary>
        string _noDefaultPrinterCaption = "";

        /// <summary>
        /// The members object is stored as given. No method here checks it for null, so every call
        /// would fail on a null argument.
        /// </summary>
        public EditorService(EditorLimitedMembers editorMember)
        {
            _editorMembers = editorMember;
        }

        public string NoPrinterMessageCaption
        {
            get
            {
                return _noDefaultPrinterCaption;
            }
            set
            {
                _noDefaultPrinterCaption = value;
            }
        }

        /// <summary>
        /// Resizes the editor so the whole document fits without scrolling. Raw HTML mode is
        /// skipped because it has no browser document to measure.
        /// </summary>
        public void AdjustEditorSize()
        {
            var editorMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (editorMode == EditorModes.HTML_Edit)
            {
                return;
            }
            // Design mode measures the editing browser and preview mode measures the preview
            // browser. Any other mode value that is not HTML_Edit also falls through to the
            // preview browser here.
            var doc = editorMode == EditorModes.WYSIWYG_Design ? _editorMembers.EditorWebBrowser.Document : _editorMembers.PreviewWebBrowser.Document;
            // Before a document has loaded, Document or Body is null and the method leaves the
            // size unchanged rather than shrinking the editor to zero.
            if (doc != null && doc.Body != null)
            {
                int newWidth, newHeight;
                // ScrollRectangle gives the full scrollable size of the body, not just its visible
                // part. For example, content 800 wide and 600 high with toolbars taking 40 in
                // width and 60 in height gives a new editor size of 840 by 660.
                newWidth = doc.Body.ScrollRectangle.Width;
                newHeight = doc.Body.ScrollRectangle.Height;

                newWidth += (int)_editorMembers.CalculateToolbarsTotalWidth();
                newHeight += (int)_editorMembers.CalculateToolbarsTotalHeight();

                // Height is applied before width, and each goes through its own callback, so a
                // listener sees two separate updates rather than one combined resize.
                _editorMembers.UpdateEditorHeightMethod(newHeight);

                _editorMembers.UpdateEditorWidthMethod(newWidth);
            }
        }

        /// <summary>
        /// Sets an Editor's width to fit and accomodate remaining invisible content.
        /// </summary>
        public void AdjustEditorWidth()
        {
            var editorMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (editorMode == EditorModes.HTML_Edit)
            {
                return;
            }
            var doc = editorMode == EditorModes.WYSIWYG_Design ? _editorMembers.EditorWebBrowser.Document : _editorMembers.PreviewWebBrowser.Document;
            if (doc != null && doc.Body != null)
            {
                int newWidth = doc.Body.ScrollRectangle.Width;

                newWidth += (int)_editorMembers.CalculateToolbarsTotalWidth();

                _editorMembers.UpdateEditorWidthMethod(newWidth);
            }
        }

        /// <summary>
        /// Sets an Editor's height to fit and accomodate remaining invisible content.
        /// </summary>
        public void AdjustEditorHeight()
        {
            var editorMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (editorMode == EditorModes.HTML_Edit)
            {
                return;
            }
            var doc = editorMode == EditorModes.WYSIWYG_Design ? _editorMembers.EditorWebBrowser.Document : _editorMembers.PreviewWebBrowser.Document;
            if (doc != null && doc.Body != null)
            {
                int newHeight = doc.Body.ScrollRectangle.Height;
                newHeight += (int)_editorMembers.CalculateToolbarsTotalHeight();

                _editorMembers.UpdateEditorHeightMethod(newHeight);
            }
        }

        /// <summary>
        /// Reads the overflow setting from the body's style through an adapter over the style DOM
        /// object.
        /// </summary>
        public ScrollBarVisibility GetScrollBarSetting()
        {
            try
            {
                var contentHandler = new ContentService(_editorMembers);
                var bodyHandler = new OverflowStyleAdapter(contentHandler.GetBodyStyleAsDOM());
                return bodyHandler.GetScrollBarVisibility();
            }
            catch
            {
                return ScrollBarVisibility.Auto;
            }
        }

        /// <summary>
        /// Writes the scroll bar choice into the body's style. Any exception, including one from a
        /// document that is not loaded yet, is swallowed, so the call can have no effect without
        /// any sign.
        /// </summary>
        public void SetScrollBarSetting(ScrollBarVisibility scrollbarValue)
        {
            try
            {
                var contentHandler = new ContentService(_editorMembers);
                var bodyHandler = new OverflowStyleAdapter(contentHandler.GetBodyStyleAsDOM());
                bodyHandler.SetScrollBarVisibility(scrollbarValue);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns the body's scroll offset as (left, top) in the browser of the current mode. Raw
        /// HTML mode and any unmatched mode return (0, 0), and so does a browser whose document or
        /// body is missing.
        /// </summary>
        public Point GetScrollPosition()
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    // Loops until the editing browser reports ready. Application.DoEvents
                    // processes pending messages on each pass, so other UI event handlers can run,
                    // and even re-enter this service, during the wait. There is no timeout.
                    while (!_editorMembers.EditorWebBrowser.IsReady)
                    {
                        Application.DoEvents();
                    }

                    if (_editorMembers.EditorWebBrowser.Document != null)
                    {
                        HtmlElement body = _editorMembers.EditorWebBrowser.Document.Body;
                        if (body != null)
                        {
                            return new Point(body.ScrollLeft, body.ScrollTop);
                        }
                    }

                    break;

                case EditorModes.HTML_Edit:
                    return new Point();
                case EditorModes.ReadOnly_Preview:
                    // The preview browser is treated as usable once it is Interactive, not only
                    // when it is Complete. This lets scroll values be read while the page is still
                    // finishing loading.
                    while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete)
                    {
                        if (_editorMembers.PreviewWebBrowser.ReadyState == WebBrowserReadyState.Interactive)
                        {
                            break;
                        }

                        Application.DoEvents();
                    }

                    if (_editorMembers.PreviewWebBrowser.Document != null)
                    {
                        HtmlElement body = _editorMembers.PreviewWebBrowser.Document.Body;

                        if (body != null)
                        {
                            return new Point(body.ScrollLeft, body.ScrollTop);
                        }
                    }
                    break;
                default:
                    break;

            }
            return new Point();
        }

        /// <summary>
        /// Scrolls the current browser's body to x and y using the same readiness waits as
        /// GetScrollPosition. Raw HTML mode and any unmatched mode are ignored, and a missing
        /// document or body also makes the call do nothing.
        /// </summary>
        public void SetScrollPosition(int x, int y)
        {
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    while (!_editorMembers.EditorWebBrowser.IsReady)
                    {
                        Application.DoEvents();
                    }

                    if (_editorMembers.EditorWebBrowser.Document != null)
                    {
                        HtmlElement body = _editorMembers.EditorWebBrowser.Document.Body;
                        if (body != null)
                        {
                            // Left is set before top, and each assignment scrolls separately.
                            // Values outside the scrollable range are passed straight to the
                            // browser.
                            body.ScrollLeft = x;
                            body.ScrollTop = y;
                        }
                    }

                    break;

                case EditorModes.ReadOnly_Preview:
                    while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete)
                    {
                        if (_editorMembers.PreviewWebBrowser.ReadyState == WebBrowserReadyState.Interactive)
                        {
                            break;
                        }

                        Application.DoEvents();
                    }

                    if (_editorMembers.PreviewWebBrowser.Document != null)
                    {
                        HtmlElement body = _editorMembers.PreviewWebBrowser.Document.Body;

                        if (body != null)
                        {
                            body.ScrollLeft = x;
                            body.ScrollTop = y;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Retrieves the value whether the Editor has a horizontal scroll bar.
        /// </summary>
        public bool HasHorizontalScrollbar
        {
            // True only when the body's full scroll width is strictly greater than the window's
            // width. For example, content 1200 wide in a 1000-wide window gives true, and equal
            // widths give false.
            get
            {
                switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
                {
                    case EditorModes.WYSIWYG_Design:
                        while (!_editorMembers.EditorWebBrowser.IsReady)
                        {
                            Application.DoEvents();
                        }
                        var editorWebBrowser = _editorMembers.EditorWebBrowser;
                        // The window is checked as well as the body because the comparison needs
                        // both sizes. If any of the three is missing, the result is false.
                        if (editorWebBrowser.Document != null && editorWebBrowser.Document.Body != null && editorWebBrowser.Document.Window != null)
                        {
                            return (editorWebBrowser.Document.Body.ScrollRectangle.Width > editorWebBrowser.Document.Window.Size.Width);
                        }
                        return false;

                    // Uses the same Interactive-or-Complete wait as the scroll position methods,
                    // so the answer can reflect a page that is still loading.
                    case EditorModes.ReadOnly_Preview:
                        while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete)
                        {
                            if (_editorMembers.PreviewWebBrowser.ReadyState == WebBrowserReadyState.Interactive)
                            {
                                break;
                            }

                            Application.DoEvents();
                        }
                        var previewWebBrowser = _editorMembers.PreviewWebBrowser;
                        if (previewWebBrowser.Document != null && previewWebBrowser.Document.Body != null && previewWebBrowser.Document.Window != null)
                        {
                            return (previewWebBrowser.Document.Body.ScrollRectangle.Width > previewWebBrowser.Document.Window.Size.Width);
                        }
                        return false;

                    // Raw HTML mode never reports a horizontal scroll bar from here, whatever the
                    // text box shows.
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Retrieves the value whether the Editor has a vertical scroll bar.
        /// </summary>
        public bool HasVerticalScrollbar
        {
            get
            {
                // Mirrors HasHorizontalScrollbar using heights. For example, content 900 high in a
                // 700-high window returns true.
                switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
                {
                    case EditorModes.WYSIWYG_Design:
                        while (!_editorMembers.EditorWebBrowser.IsReady)
                        {
                            Application.DoEvents();
                        }
                        var editorWereBrowser = _editorMembers.EditorWebBrowser;
                        if (editorWereBrowser.Document != null && editorWereBrowser.Document.Body != null && editorWereBrowser.Document.Window != null)
                        {
                            return (editorWereBrowser.Document.Body.ScrollRectangle.Height > editorWereBrowser.Document.Window.Size.Height);
                        }
                        return false;

                    case EditorModes.ReadOnly_Preview:
                        while (_editorMembers.PreviewWebBrowser.ReadyState != WebBrowserReadyState.Complete)
                        {
                            if (_editorMembers.PreviewWebBrowser.ReadyState == WebBrowserReadyState.Interactive)
                            {
                                break;
                            }

                            Application.DoEvents();
                        }
                        var previewWereBrowser = _editorMembers.PreviewWebBrowser;
                        if (previewWereBrowser.Document != null && previewWereBrowser.Document.Body != null && previewWereBrowser.Document.Window != null)
                        {
                            return (previewWereBrowser.Document.Body.ScrollRectangle.Height > previewWereBrowser.Document.Window.Size.Height);
                        }
                        return false;

                    default:
                        return false;
                }
            }
        }



        #region Edition Functions of the editor

        /// <summary>
        /// Copies the selected content to the Clipboard.
        /// </summary>
        public void Copy()
        {
            // Copying uses the browser's own execCommand in both browser modes, so what reaches
            // the clipboard is decided by MSHTML. Raw HTML mode copies the text box selection.
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    // DomDocument is cast to IHTMLDocument2. If the document is missing or the
                    // cast fails, vDesign is null and the copy silently does nothing.
                    var vDesign = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (vDesign != null)
                    {
                        vDesign.execCommand("Copy", false, null);
                    }
                    break;

                case EditorModes.HTML_Edit:
                    _editorMembers.EditorTextBoxForRawHtml.Copy();
                    break;

                case EditorModes.ReadOnly_Preview:
                    var vPreview = _editorMembers.PreviewWebBrowser.Document != null ? _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (vPreview != null)
                    {
                        vPreview.execCommand("Copy", false, null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Deletes the selected content from the Editor.
        /// </summary>
        public void Delete()
        {
            // Design and preview modes remove the current browser selection with the native Delete
            // command. If there is no selection, the outcome is whatever that command does at the
            // caret.
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    var vDesign = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (vDesign != null)
                    {
                        vDesign.execCommand("Delete", false, null);
                    }
                    break;

                case EditorModes.HTML_Edit:
                    _editorMembers.EditorTextBoxForRawHtml.Cut();
                    break;

                case EditorModes.ReadOnly_Preview:
                    var vPrevicw = _editorMembers.PreviewWebBrowser.Document != null ? _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (vPrevicw != null)
                    {
                        vPrevicw.execCommand("Delete", false, null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Deletes of a specified range of text from the Editor.
        /// </summary>
        /// <param name="startIndex">Zero-based index of the first character to be selected.</param>
        /// <param name="length">Number of characters to select.</param>
        public void DeleteText(int startIndex, int length)
        {
            // Only design mode is supported. Other modes return without selecting or deleting
            // anything.
            if ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
                return;

            // The text is selected first so that the following Delete, which acts on the current
            // selection, removes exactly that range. Delete reads the mode again and takes its
            // design branch.
            SelectionService selectionHandler = new SelectionService(_editorMembers);
            selectionHandler.SelectText(startIndex, length);
            Delete();
        }

        /// <summary>
        /// Replace of a specified range of text in the Editor.
        /// </summary>
        /// <param name="startIndex">Zero-based index of the first character to be replaced.</param>
        /// <param name="length">Number of characters to delete.</param>
        /// <param name="replacementText">Text to replace before the start of the deleted text.</param>
        public void ReplaceText(int startIndex, int length, string replacementText)
        {
            // Replaces characters in the design document by plain character offsets, without
            // touching the user's selection. Every other mode, and a missing document or body,
            // makes the call do nothing.
            var editorMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (editorMode != EditorModes.WYSIWYG_Design)
                return;
            var vDesign = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
            if (vDesign == null)
                return;
            var body = vDesign.body as IHTMLBodyElement;
            if (body == null)
                return;
            // A text range created from the body initially spans the whole document text.
            IHTMLTxtRange txtRange = body.createTextRange();
            // Collapsing the range to its start makes startIndex count from the beginning of the
            // document text rather than from wherever the range ended.
            txtRange.collapse(true);
            txtRange.moveStart("character", startIndex);
            txtRange.moveEnd("character", length);
            // Assigning to text inserts replacementText as plain text, so any markup in it appears
            // literally instead of being parsed as HTML.
            txtRange.text = replacementText;
        }

        /// <summary>
        /// Lets callers ask whether the clipboard holds content that the clipboard helper
        /// identifies as coming from MS Word. Nothing is changed.
        /// </summary>
        public bool IsMSWordContentInClipboard()
        {
            return MsWordClipboard.msWordInClipboard();
        }

        /// <summary>
        /// Pastes the clipboard content into the Editor.
        /// </summary>
        public void Paste()
        {
            // A fresh argument object is created for every paste. With the MSIE paste option on,
            // PastingHtml is cleared before the event fires, so handlers see no prepared HTML.
            var clipboardEventArgs = new PastingHtmlEventArgs();

            if (_editorMembers.Options.MSIEPasteBehavior)
            {
                clipboardEventArgs.PastingHtml = null;
            }

            // The callback's return value is cast to bool. The paste is cancelled only when that
            // value is true and a handler has also set Cancel; if either is false, the paste goes
            // ahead.
            var pastingReturnValue = _editorMembers.FirePastingEventMethod(clipboardEventArgs);
            if ((bool)pastingReturnValue && clipboardEventArgs.Cancel)
                return;

            // With the MSIE paste option on, each mode uses its native paste, namely execCommand
            // Paste in the browsers or the text box's Paste. The method then returns without
            // running the custom HTML path below.
            if (_editorMembers.Options.MSIEPasteBehavior)
            {
                switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
                {
                    case EditorModes.WYSIWYG_Design:
                        var vDesign = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                        if (vDesign != null)
                        {
                            vDesign.execCommand("Paste", false, null);
                        }
                        break;

                    case EditorModes.HTML_Edit:
                        _editorMembers.EditorTextBoxForRawHtml.Paste();
                        break;

                    case EditorModes.ReadOnly_Preview:
                        var vPreview = _editorMembers.PreviewWebBrowser.Document != null ? _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                        if (vPreview != null)
                        {
                            vPreview.execCommand("Paste", false, null);
                        }
                        break;
                }
                return;
            }

            // Custom paste path. Only design mode inserts HTML and raw HTML mode uses the text
            // box. Preview mode does nothing here, unlike in the MSIE branch.
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    var doc = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (doc != null)
                    {
                        // The enclosing element is removed first and the HTML inserted afterwards.
                        // The inserted HTML is whatever PastingHtml holds after the event handlers
                        // ran, so a handler can replace the pasted content.
                        SelectionHelper.RemoveEnclosingElement(doc);
                        MshtmlHelper.PasteHtmlAtSelection(doc, clipboardEventArgs.PastingHtml, false);
                    }
                    break;

                case EditorModes.HTML_Edit:
                    _editorMembers.EditorTextBoxForRawHtml.Paste();
                    break;
            }
        }

        /// <summary>
        /// Design-only paste that requires HTML-format text on the clipboard. Other modes, or a
        /// clipboard without HTML text, make it return without doing anything.
        /// </summary>
        public void PasteFromMSWord()
        {
            if ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
                return;
            if (!Clipboard.ContainsText(TextDataFormat.Html))
                return;
            var clipboardText = Clipboard.GetText(TextDataFormat.Html);
            // When the clipboard helper detects Word content, the helper's Unicode text is pasted
            // in place of the raw HTML clipboard string. Otherwise the HTML clipboard text is used
            // as read.
            var finalText = MsWordClipboard.msWordInClipboard() ? MsWordClipboard.GetUnicodeText() : clipboardText;
            var doc = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
            // The final argument is true here but false in the custom path of Paste, so the two
            // paste routes ask the helper for different handling of the same kind of input.
            MshtmlHelper.PasteHtmlAtSelection(doc, finalText, true);
        }

        /// <summary>
        /// Cuts Selected Content to Clipboard and removes it from the Editor.
        /// </summary>
        public void Cut()
        {
            // Cut follows Copy's dispatch. Both browser modes use native Cut and raw HTML mode
            // uses the text box's Cut.
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    var vDesign = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (vDesign != null)
                    {
                        vDesign.execCommand("Cut", false, null);
                    }
                    break;

                case EditorModes.HTML_Edit:
                    _editorMembers.EditorTextBoxForRawHtml.Cut();
                    break;

                case EditorModes.ReadOnly_Preview:
                    var vpreview = _editorMembers.PreviewWebBrowser.Document != null ? _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (vpreview != null)
                    {
                        vpreview.execCommand("Cut", false, null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Reverses the last performed Edit operation in the Editor.
        /// </summary>
        public void Undo()
        {
            // Undo works in design mode through MSHTML's own undo stack and in raw HTML mode
            // through the text box. Preview mode is ignored.
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    var vDesign = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (vDesign != null)
                    {
                        vDesign.execCommand("Undo", false, null);
                    }
                    break;

                case EditorModes.HTML_Edit:
                    _editorMembers.EditorTextBoxForRawHtml.Undo();
                    break;
            }
        }

        /// <summary>
        /// Restores the last Undo operation performed in the Editor.
        /// </summary>
        public void Redo()
        {
            // Redo exists only in design mode. Raw HTML and preview modes do nothing when it is
            // called.
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    var vDesign = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (vDesign != null)
                    {
                        vDesign.execCommand("Redo", false, null);
                    }
                    break;
            }
        }

        /// <summary>
        /// Toggles insert text mode.
        /// </summary>
        public void ToggleOverWriteMode()
        {
            // Overwrite toggling applies to design mode only. It goes through ExecCommand, which
            // reads the mode again and sends OverWrite to the editing document.
            if ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
            {
                return;
            }
            ExecCommand("OverWrite");
            // Focus is put back on the control after the command, so typing continues in the
            // editor.
            _editorMembers.FocusCtrlMethod();
        }
        #endregion
        /// <summary>
        /// Prints the Editor content.
        /// </summary>
        public void Print(bool showDialog)
        {
            // When the printer helper finds no default printer, the user gets a message box with
            // the configured caption and nothing is printed. This check runs before the mode
            // switch, so it happens even in raw HTML mode, which then prints nothing anyway.
            if (PrinterChecker.FindDefaultPrinterName() == null)
            {
                MessageBox.Show("There is no printer installed on this machine.", NoPrinterMessageCaption);
                return;
            }
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    // showDialog decides between the browser's print dialog and printing straight
                    // away. Raw HTML mode has no case and prints nothing.
                    if (showDialog)
                    {
                        _editorMembers.EditorWebBrowser.ShowPrintDialog();
                    }
                    else
                    {
                        _editorMembers.EditorWebBrowser.Print();
                    }
                    break;

                case EditorModes.ReadOnly_Preview:
                    if (showDialog)
                    {
                        _editorMembers.PreviewWebBrowser.ShowPrintDialog();
                    }
                    else
                    {
                        _editorMembers.PreviewWebBrowser.Print();
                    }
                    break;
            }
        }

        /// <summary>
        /// Displays the Print Preview dialog box.
        /// </summary>
        public void ShowPrintPreviewDialog()
        {
            // Uses the same default-printer check as Print. The preview dialog is opened only for
            // the two browser modes.
            if (PrinterChecker.FindDefaultPrinterName() == null)
            {
                MessageBox.Show("There is no printer installed on this machine.", NoPrinterMessageCaption);
                return;
            }
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    _editorMembers.EditorWebBrowser.ShowPrintPreviewDialog();
                    break;

                case EditorModes.ReadOnly_Preview:
                    _editorMembers.PreviewWebBrowser.ShowPrintPreviewDialog();
                    break;
            }
        }

        /// <summary>
        /// Displays the Page Setup dialog box.
        /// </summary>
        public void ShowPageSetupDialog()
        {
            // Same printer check again, after which the page setup dialog of the active browser
            // opens. Raw HTML mode has no case and opens nothing.
            if (PrinterChecker.FindDefaultPrinterName() == null)
            {
                MessageBox.Show("There is no printer installed on this machine.", NoPrinterMessageCaption);
                return;
            }
            switch((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    _editorMembers.EditorWebBrowser.ShowPageSetupDialog();
                    break;

                case EditorModes.ReadOnly_Preview:
                    _editorMembers.PreviewWebBrowser.ShowPageSetupDialog();
                    break;
            }
        }

        /// <summary>
        /// Executes a specified command on the Editor.
        /// </summary>
        /// <param name="cmdId">The command identifier for the command that should be executed.</param>
        /// <param name="showUi">Whether or not to show UI.</param>
        /// <param name="value">The value to be executed with the command.</param>
        public void ExecCommand(string cmdId, bool showUi = false, object value = null)
        {
            // Runs an MSHTML command on the document of whichever browser matches the mode. Raw
            // HTML mode and a missing document make the call do nothing. The command identifier
            // and value are passed through unchecked.
            switch ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue))
            {
                case EditorModes.WYSIWYG_Design:
                    var design = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (design != null)
                    {
                        design.execCommand(cmdId, showUi, value);
                    }
                    break;

                case EditorModes.ReadOnly_Preview:
                    var preview = _editorMembers.PreviewWebBrowser.Document != null ? _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (preview != null)
                    {
                        preview.execCommand(cmdId, showUi, value);
                    }
                    break;
            }
        }

        /// <summary>
        /// Left Aligns the content of the current element.
        /// </summary>
        public void JustifyLeft()
        {
            // Raw HTML mode returns at once. Otherwise the document of the active browser is
            // chosen, and the method stops if it cannot be obtained.
            var editorMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (editorMode == EditorModes.HTML_Edit)
                return;
            IHTMLDocument2 doc = null;
            switch (editorMode)
            {
                case EditorModes.WYSIWYG_Design:
                    doc = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    doc = _editorMembers.PreviewWebBrowser.Document != null ? _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    break;
            }
            if (doc == null)
                return;
            // A non-empty HTML selection is aligned through AlignmentHelper with the value "left".
            // With nothing selected, the native JustifyLeft command is used instead, which applies
            // to the block at the caret.
            var text = SelectionHelper.GetSelectedHtml(doc);
            if (text.Length > 0)
            {
                AlignmentHelper.ApplyAlignment(doc, "left");
            }
            else
            {
                doc.execCommand("JustifyLeft", false, null);
            }
        }

        /// <summary>
        /// Right Aligns the content of the current element.
        /// </summary>
        public void JustifyRight()
        {
            var editorMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (editorMode == EditorModes.HTML_Edit)
                return;
            IHTMLDocument2 doc = null;
            switch (editorMode)
            {
                case EditorModes.WYSIWYG_Design:
                    doc = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    doc = _editorMembers.PreviewWebBrowser.Document != null ? _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    break;
            }
            if (doc == null)
                return;
            // Same split as JustifyLeft. A selection gets AlignmentHelper with "right" and an
            // empty selection falls back to native JustifyRight.
            var text = SelectionHelper.GetSelectedHtml(doc);
            if (text.Length > 0)
            {
                AlignmentHelper.ApplyAlignment(doc, "right");
            }
            else
            {
                doc.execCommand("JustifyRight", false, null);
            }
        }

        /// <summary>
        /// Center Aligns the content of the current element.
        /// </summary>
        public void JustifyCenter()
        {
            var editorMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (editorMode == EditorModes.HTML_Edit)
                return;
            IHTMLDocument2 doc = null;
            switch (editorMode)
            {
                case EditorModes.WYSIWYG_Design:
                    doc = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    doc = _editorMembers.PreviewWebBrowser.Document != null ? _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    break;
            }
            if (doc == null)
                return;
            // Same split as JustifyLeft. A selection gets AlignmentHelper with "center" and an
            // empty selection falls back to native JustifyCenter.
            var text = SelectionHelper.GetSelectedHtml(doc);
            if (text.Length > 0)
            {
                AlignmentHelper.ApplyAlignment(doc, "center");
            }
            else
            {
                doc.execCommand("JustifyCenter", false, null);
            }
        }

        /// <summary>
        /// Searches for text in the Editor.
        /// </summary>
        /// <param name="text">The text to search.</param>
        /// <param name="forward">Whether or not to search forward.</param>
        /// <param name="matchWholeWord">Whether or not to search with matching whole word only.</param>
        /// <param name="matchCase">Whether or not to search with matching case.</param>
        /// <param name="useCaretPosition">Whether or not to search starting from the caret position.</param>
        public bool Search(string text, bool forward, bool matchWholeWord, bool matchCase, bool useCaretPosition = false)
        {
            // Finds the next match and returns whether one was found. found stays false for a
            // missing document or an unhandled mode.
            var editorMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            IHTMLDocument2 doc = null;
            var found = false;
            switch (editorMode)
            {
                case EditorModes.HTML_Edit:
                    var htmlSource = new TextBoxSearcher(_editorMembers.EditorTextBoxForRawHtml);
                    // TextBoxSearcher takes matchCase before matchWholeWord, while SelectionHelper
                    // below takes them the other way round. Check the order when changing either
                    // call.
                    found = htmlSource.FindNext(text, forward, matchCase, matchWholeWord, useCaretPosition);
                    break;
                case EditorModes.WYSIWYG_Design:
                case EditorModes.ReadOnly_Preview:
                    // The inner switch only picks which browser's document to search. Searching
                    // works in both design and preview modes because finding and selecting does
                    // not change the content.
                    switch (editorMode)
                    {
                        case EditorModes.WYSIWYG_Design:
                            doc = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                            break;
                        case EditorModes.ReadOnly_Preview:
                            doc = _editorMembers.PreviewWebBrowser.Document != null ? _editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                            break;
                    }
                    if (doc != null)
                    {
                        // The helper both finds the text and selects it, so a successful search
                        // moves the browser selection to the match.
                        found = SelectionHelper.FindAndSelectText(doc, text, forward, matchWholeWord, matchCase, useCaretPosition);
                    }
                    break;
            }
            return found;
        }

        /// <summary>
        /// Replaces text in the Editor.
        /// </summary>
        /// <param name="searchString">The string that is replaced.</param>
        /// <param name="replacement">The replacement string.</param>
        /// <param name="matchWholeWord">Whether or not to search with matching whole word only.</param>
        /// <param name="matchCase">Whether or not to search with matching case.</param>
        public bool Replace(string searchString, string replacement, bool matchWholeWord, bool matchCase)
        {
            // Replaces the next match and returns whether a replacement happened.
            var editorMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            IHTMLDocument2 doc = null;
            var replaced = false;
            switch (editorMode)
            {
                case EditorModes.HTML_Edit:
                    var htmlSourceViewHandler = new TextBoxSearcher(_editorMembers.EditorTextBoxForRawHtml);
                    // As in Search, the text box helper takes matchCase before matchWholeWord.
                    replaced = htmlSourceViewHandler.ReplaceNext(searchString, replacement, matchCase, matchWholeWord);
                    break;
                case EditorModes.WYSIWYG_Design:
                case EditorModes.ReadOnly_Preview:
                    switch (editorMode)
                    {
                        case EditorModes.WYSIWYG_Design:
                            doc = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                            break;
                        case EditorModes.ReadOnly_Preview:
                            // Preview mode shows a message and leaves doc null, so the guard below
                            // skips the helper and the method returns false.
                            MessageBox.Show("Replace function is not available in Preview mode");
                            break;
                    }
                    if (doc != null)
                    {
                        // The helper is given the search string and the replacement and returns
                        // whether a replacement was made, which becomes this method's result.
                        replaced = SelectionHelper.FindAndReplaceSelection(doc, searchString, replacement, matchWholeWord, matchCase);
                    }
                    break;
            }
            return replaced;
        }

        /// <summary>
        /// Replaces all occurrences of a specified string with another string.
        /// </summary>
        /// <param name="replaceWhat">The string that is replaced.</param>
        /// <param name="replaceWith">The replacement string.</param>
        /// <param name="matchWholeWord">Whether or not to search with matching whole word only.</param>
        /// <param name="matchCase">Whether or not to search with matching case.</param>
        /// <returns>The number of occurrences of a specified string replaced.</returns>
        public int ReplaceAll(string replaceWhat, string replaceWith, bool matchWholeWord, bool matchCase)
        {
            // Returns a count. Raw HTML mode returns the text box helper's result directly, and a
            // missing document or preview mode returns 0.
            var editorMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            IHTMLDocument2 doc = null;
            switch (editorMode)
            {
                case EditorModes.HTML_Edit:
                    var htmlSource = new TextBoxSearcher(_editorMembers.EditorTextBoxForRawHtml);
                    return htmlSource.ReplaceAll(replaceWhat, replaceWith, matchCase, matchWholeWord);
                case EditorModes.WYSIWYG_Design:
                case EditorModes.ReadOnly_Preview:
                    switch (editorMode)
                    {
                        case EditorModes.WYSIWYG_Design:
                            doc = _editorMembers.EditorWebBrowser.Document != null ? _editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                            break;
                        case EditorModes.ReadOnly_Preview:
                            // Preview mode only shows a message. doc stays null, so control falls
                            // through to the final return of 0.
                            MessageBox.Show("Replace function is not available in Preview mode");
                            break;
                    }
                    if (doc != null)
                    {
                        // The method's result is whatever integer
                        // MshtmlHelper.CountTextOccurrences returns for the search and replacement
                        // strings.
                        return MshtmlHelper.CountTextOccurrences(doc, replaceWhat, replaceWith, matchWholeWord, matchCase);
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Displays the Internet Explorer Search dialog box.
        /// </summary>
        public void SearchWithDefaultIEDialog()
        {
            // Only design mode is supported. The control is focused first so the simulated
            // keystroke goes to the editor and opens the browser's own find dialog.
            if ((EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
                return;
            _editorMembers.FocusCtrlMethod();
            // SendWait sends Ctrl+F and waits until the keystroke has been processed before
            // returning.
            SendKeys.SendWait("^(f)");
        }

        /// <summary>
        /// Sets the Page Setup dialog box default parameters.
        /// </summary>
        /// <param name="margin">Specifies the width of the margin.</param>
        /// <remarks>This method does not affect the currently open instances of the Internet 
        /// Explorer (those which were opened before calling this method).</remarks>
        public void PrintPageSetup(double margin)
        {
            // Passes one margin value to all four sides. For example, 0.5 writes 0.5 as the top,
            // bottom, right and left margins.
            PrintPageSetup(margin, margin, margin, margin);
        }

        /// <summary>
        /// Sets the Page Setup dialog box default parameters.
        /// </summary>
        /// <param name="topMargin">Specifies the width of the top margin.</param>
        /// <param name="bottomMargin">Specifies the width of the bottom margin.</param>
        /// <param name="rightMargin">Specifies the width of the right margin.</param>
        /// <param name="leftMargin">Specifies the width of the left margin.</param>
        /// <remarks>This method does not affect the currently open instances of the Internet 
        /// Explorer (those which were opened before calling this method).</remarks>
        public void PrintPageSetup(double topMargin, double bottomMargin, double rightMargin, double leftMargin)
        {
            // Writes print defaults to the Internet Explorer page setup key under the current
            // user. Header and footer are set to empty strings, so printouts from these settings
            // carry no header or footer text.
            try
            {
                object header = "";
                object footer = "";
                // The key is opened for writing and not created. If it does not exist, myKey is
                // null and nothing is written, and no error is reported.
                RegistryKey myKey = Registry.CurrentUser.OpenSubKey("Software\\\\Microsoft\\\\Internet Explorer\\\\PageSetup", true);
                if (myKey != null)
                {
                    myKey.SetValue("footer", footer);
                    myKey.SetValue("header", header);
                    myKey.SetValue("margin_top", topMargin);
                    myKey.SetValue("margin_bottom", bottomMargin);
                    myKey.SetValue("margin_right", rightMargin);
                    myKey.SetValue("margin_left", leftMargin);
                }
                if (myKey != null)
                    myKey.Close();
            }
            catch (Exception ex)
            {
                // Exceptions from opening or writing the key are not thrown to the caller. Only
                // their message goes to the editor's error event.
                _editorMembers.ErrorEventFireMethod(new Domain.BOs.EditorEventArgs.ErrorEventArgs(ex.Message));
            }
        }

        /// <summary>
        /// Nothing is released here. The members object is not disposed by this service, so the
        /// controls it exposes stay under their owner's control.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
