/*
 * Routes each selection request to one of three surfaces, chosen by the editor mode that is read
 * again on every call: the design browser's document, the raw-HTML text box, or the preview
 * browser's document. The browser modes pass the mshtml document to SelectionHelper, or pass null
 * when the browser has no document or it is not an IHTMLDocument2. The text-box mode uses the
 * WinForms TextBox selection members directly. Nothing is cached between calls, so results follow
 * mode switches at once. A mode that matches no case produces a no-op or a neutral return value.
 */
namespace QuadeTia.HtmlEditorControl.DomainServices
{
    using System;
    using QuadeTia.HtmlEditorControl.Domain.BOs;
    using System.Windows.Forms;
    using QuadeTia.HtmlEditorControl.Domain.Services;
    using mshtml;
    using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;

    /// <summary>
    /// Its only state is the editor members reference, and Dispose is empty, so disposing releases
    /// nothing and the instance keeps working.
    /// </summary>
    public class SelectionService : IDisposable, ISelectionService
    {
        /// <summary>
        /// Supplies the mode flag getter and the three controls. Every selection method
        /// dereferences it without a check, so a null passed to the constructor only fails at the
        /// first call.
        /// </summary>
        private readonly EditorLimitedMembers _editorMembers ;

        #region C-TOR
        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionService" /> class.
        /// </summary>
        /// <param name="editorMember">The editor.</param>
        public SelectionService(EditorLimitedMembers editorMember)
        {
            this._editorMembers = editorMember;
        } 
        #endregion

        /// <summary>
        /// Selects length characters from startIndex on the surface for the current mode. In the
        /// browser modes the character counting is left to SelectionHelper.
        /// </summary>
        public void SelectText(int startIndex, int length)
        {
            // The raw flag value is cast to EditorModes, and any value outside the three cases
            // makes the switch do nothing.
            var _mode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            switch (_mode)
            {
                case EditorModes.WYSIWYG_Design:
                    App.TableCellStyles.SelectionHelper.SelectCharacterRange(this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null, startIndex, length);
                    break;

                case EditorModes.HTML_Edit:
                    // Start is set before length because SelectionLength is measured from the
                    // current SelectionStart; for example, start 5 and length 3 selects characters
                    // 5 to 7.
                    this._editorMembers.EditorTextBoxForRawHtml.SelectionStart = startIndex;
                    this._editorMembers.EditorTextBoxForRawHtml.SelectionLength = length;
                    break;

                case EditorModes.ReadOnly_Preview:
                    App.TableCellStyles.SelectionHelper.SelectCharacterRange(this._editorMembers.PreviewWebBrowser.Document != null ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null, startIndex, length);
                    break;
            }
        }

        /// <summary>
        /// Selects from startIndex to the end of the text on the current surface.
        /// </summary>
        public void SelectText(int startIndex)
        {
            var _mode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            switch (_mode)
            {
                case EditorModes.WYSIWYG_Design:
                    // The length to the end is derived from the body's inner text: 120 characters
                    // with startIndex 100 gives a length of 20. A startIndex past the end yields a
                    // negative length, which is passed on unchanged.
                    var _textCount = EditorDomHelpers.MshtmlHelper.GetBodyInnerText(_editorMembers).Length;
                    var _length = _textCount - startIndex;
                    App.TableCellStyles.SelectionHelper.SelectCharacterRange(this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null, startIndex, _length);
                    break;

                case EditorModes.HTML_Edit:
                    // Only the start moves here; unlike the browser branches, no length to the end
                    // of the text is computed.
                    this._editorMembers.EditorTextBoxForRawHtml.SelectionStart = startIndex;
                    break;

                case EditorModes.ReadOnly_Preview:
                    var textCount = EditorDomHelpers.MshtmlHelper.GetBodyInnerText(_editorMembers).Length;
                    var length = textCount - startIndex;
                    App.TableCellStyles.SelectionHelper.SelectCharacterRange(this._editorMembers.PreviewWebBrowser.Document != null ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null, startIndex, length);
                    break;
            }
        }

        /// <summary>
        /// Searches for text from the current position in the browser modes and returns the
        /// helper's found flag. The last helper argument is always false here.
        /// </summary>
        public bool SelectText(string text, bool forward, bool matchWholeWord, bool matchCase)
        {
            var _mode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            switch (_mode)
            {
                case EditorModes.WYSIWYG_Design:
                    return App.TableCellStyles.SelectionHelper.FindAndSelectText(this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null, text, forward, matchWholeWord, matchCase, false);

                case EditorModes.HTML_Edit:
                    // The raw-HTML text box is never searched, so callers always get false in this
                    // mode.
                    return false;

                case EditorModes.ReadOnly_Preview:
                    return App.TableCellStyles.SelectionHelper.FindAndSelectText(this._editorMembers.PreviewWebBrowser.Document != null ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null, text, forward, matchWholeWord, matchCase, false);
            }

            // Reached only when the mode matches none of the cases.
            return false;
        }

        /// <summary>
        /// Selects a DOM element in the design or preview document; the element is expected to
        /// belong to the document of the active mode.
        /// </summary>
        [CLSCompliant(false)]
        public void SelectHTMLElement(IHTMLElement element)
        {
            var _mode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            switch (_mode)
            {
                case EditorModes.WYSIWYG_Design:
                    App.TableCellStyles.SelectionHelper.SelectElement(this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null, element);
                    break;

                // A plain text box has no DOM elements, so this mode deliberately does nothing.
                case EditorModes.HTML_Edit:
                    break;

                case EditorModes.ReadOnly_Preview:
                    App.TableCellStyles.SelectionHelper.SelectElement(this._editorMembers.PreviewWebBrowser.Document != null ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null, element);
                    break;
            }
        }

        /// <summary>
        /// Returns the helper's description of the browser selection. Text-box and unmatched modes
        /// get a freshly constructed SelectionInfo rather than null.
        /// </summary>
        public SelectionInfo GetSelectionInfo()
        {
            var _mode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            switch (_mode)
            {
                case EditorModes.WYSIWYG_Design:
                    return App.TableCellStyles.SelectionHelper.GetSelectionInfo(this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null, false);

                case EditorModes.HTML_Edit:
                    return new SelectionInfo();

                case EditorModes.ReadOnly_Preview:
                    return App.TableCellStyles.SelectionHelper.GetSelectionInfo(this._editorMembers.PreviewWebBrowser.Document != null ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null, false);
            }

            return new SelectionInfo();
        }

        /// <summary>
        /// Unlike its siblings, this method does not check the mode and always measures the design
        /// browser's selection, even in preview or HTML edit mode.
        /// </summary>
        public int GetSelectionLength()
        {
            return App.TableCellStyles.SelectionHelper.GetSelectionLength(this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null);
        }

        /// <summary>
        /// Clears the selection by emptying the document's selection object directly. Unselect
        /// reaches the same goal through SelectionHelper.ClearSelection; both use
        /// TextBox.DeselectAll in text mode.
        /// </summary>
        public void DeselectAll()
        {
            var _mode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            switch (_mode)
            {
                case EditorModes.WYSIWYG_Design:
                    IHTMLDocument2 doc2 = this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null;
                    // The "as" cast yields null both when no document is loaded and when the DOM
                    // is not an IHTMLDocument2, and this guard covers both cases.
                    if (doc2 != null)
                    {
                        doc2.selection.empty();
                    }
                    break;

                case EditorModes.HTML_Edit:
                    this._editorMembers.EditorTextBoxForRawHtml.DeselectAll();
                    break;

                case EditorModes.ReadOnly_Preview:
                    IHTMLDocument2 doc = this._editorMembers.PreviewWebBrowser.Document != null ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null;
                    if (doc != null)
                    {
                        doc.selection.empty();
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears the selection through SelectionHelper, which receives null when the browser has
        /// no usable document.
        /// </summary>
        public void Unselect()
        {
            var _mode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            switch (_mode)
            {
                case EditorModes.WYSIWYG_Design:
                    App.TableCellStyles.SelectionHelper.ClearSelection(this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null);
                    break;

                case EditorModes.HTML_Edit:
                    this._editorMembers.EditorTextBoxForRawHtml.DeselectAll();
                    break;

                case EditorModes.ReadOnly_Preview:
                    App.TableCellStyles.SelectionHelper.ClearSelection(this._editorMembers.PreviewWebBrowser.Document != null ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null);
                    break;
            }
        }

        /// <summary>
        /// Selects all content on the surface for the current mode.
        /// </summary>
        public void SelectAll()
        {
            var _mode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            switch (_mode)
            {
                case EditorModes.WYSIWYG_Design:
                    App.TableCellStyles.SelectionHelper.SelectAll(this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null);
                    break;

                case EditorModes.HTML_Edit:
                    this._editorMembers.EditorTextBoxForRawHtml.SelectAll();
                    break;

                case EditorModes.ReadOnly_Preview:
                    App.TableCellStyles.SelectionHelper.SelectAll(this._editorMembers.PreviewWebBrowser.Document != null ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null);
                    break;
            }
        }

        /// <summary>
        /// In text mode the selected text already is HTML source, so it is returned as is.
        /// Unmatched modes return an empty string.
        /// </summary>
        public string GetSelectedHTML()
        {
            var _mode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            switch (_mode)
            {
                case EditorModes.WYSIWYG_Design:
                    return App.TableCellStyles.SelectionHelper.GetSelectedHtml(this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null);

                case EditorModes.HTML_Edit:
                    return this._editorMembers.EditorTextBoxForRawHtml.SelectedText;

                case EditorModes.ReadOnly_Preview:
                    return App.TableCellStyles.SelectionHelper.GetSelectedHtml(this._editorMembers.PreviewWebBrowser.Document != null ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null);
            }

            return "";
        }

        /// <summary>
        /// Returns the plain text of the selection. The text-box branch runs outside the try block,
        /// so its exceptions propagate to the caller.
        /// </summary>
        public string GetSelectedText()
        {
            var mode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (mode == EditorModes.HTML_Edit)
            {
                string str = this._editorMembers.EditorTextBoxForRawHtml.SelectedText;
                // Null characters are stripped from the text box selection before it is returned.
                return App.SpanCleanup.HtmlToTextConverter.RemoveNullChars(str);
            }

            // Any exception from the browser path is swallowed, and the caller receives
            // string.Empty.
            try
            {
                // Stays null for a mode that matches no case, and the helper is then called with
                // null.
                IHTMLDocument2 doc = null;
                switch (mode)
                {
                    case EditorModes.WYSIWYG_Design:
                        doc = this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null;
                        break;

                    case EditorModes.ReadOnly_Preview:
                        doc = this._editorMembers.PreviewWebBrowser.Document != null ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null;
                        break;
                }
                return App.TableCellStyles.SelectionHelper.GetSelectedText(doc);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Trims the selection in the chosen direction, both sides by default, and returns the
        /// helper's result.
        /// </summary>
        public string TrimSelection(TrimDirections trimDirection = TrimDirections.Both)
        {
            EditorModes mode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (mode == EditorModes.HTML_Edit)
            {
                // Null marks HTML edit mode. Callers can tell it apart from the empty string
                // returned when there is no document.
                return null;
            }

            IHTMLDocument2 doc = null;
            switch (mode)
            {
                case EditorModes.WYSIWYG_Design:
                    doc = this._editorMembers.EditorWebBrowser.Document != null ? this._editorMembers.EditorWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null;
                    break;

                case EditorModes.ReadOnly_Preview:
                    doc = this._editorMembers.PreviewWebBrowser.Document != null ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as mshtml.IHTMLDocument2 : null;
                    break;
            }
            if (doc == null)
            {
                // Also reached for unmatched modes, because doc is never assigned for them.
                return "";
            }
            return App.TableCellStyles.SelectionHelper.TrimSelectionHtmlOrEmpty(doc, trimDirection);
        }

        #region IDisposable Members
        /// <summary>
        /// Holds no unmanaged or owned resources; the editor members object is not disposed here.
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
}
