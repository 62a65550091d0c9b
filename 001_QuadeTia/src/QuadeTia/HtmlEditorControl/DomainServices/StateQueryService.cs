/*
 * Answers the editor's UI-state questions (can undo or copy, is the text bold, is the selection an
 * image, table or link, active font, colours, heading level) by reading the current editor mode
 * from the shared flag getter and asking the matching MSHTML document. WYSIWYG_Design queries the
 * editor browser and ReadOnly_Preview the preview browser; HTML_Edit shows raw markup in a text
 * box with no DOM, so most queries short-circuit there to false, null or an empty string.
 * Availability checks funnel through QueryCommandEnabled and formatting checks through
 * QueryCommandState. Most methods catch every exception and return a neutral value, so a COM
 * failure shows up as "off" rather than a crash. Font and heading questions go to FontLogic and
 * HeaderTitleLogic built in the constructor, and merge checks go to the table manipulator.
 */
using System;
using System.Windows.Forms;
using QuadeTia.HtmlEditorControl.Algorithms;
using QuadeTia.HtmlEditorControl.Algorithms.TableLogic;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using mshtml;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.Services;
using EditorDomHelpers;
using EditorDefaults;
using System.Drawing;

namespace QuadeTia.HtmlEditorControl.DomainServices
{
    /// <summary>
    /// Keeps no cached editor state: every query re-reads the mode flag and the browser documents,
    /// so answers follow mode switches and reloads with no notification needed.
    /// </summary>
    public class StateQueryService : IDisposable, IStateQueryService
    {
        /// <summary>
        /// Source of the flag getter, both browsers and the raw-HTML text box; the same instance is
        /// handed to FontLogic and HeaderTitleLogic.
        /// </summary>
        private readonly EditorLimitedMembers _editorMembers;

        private readonly FontLogic _fontLogic;
        private readonly HeaderTitleLogic _headerTitleLogic;

        /// <summary>
        /// Not readonly because SetTableManipulator can supply or replace it after construction.
        /// </summary>
        private TableManipulator _tableManipulator;

        /// <summary>
        /// The manipulator arrives as object and is cast here: null passes through as null, while
        /// an object of any other type throws InvalidCastException from the constructor.
        /// </summary>
        public StateQueryService(EditorLimitedMembers editorMember, object tableManipulator)
        {
            this._editorMembers = editorMember;

            this._fontLogic = new FontLogic(editorMember);

            this._headerTitleLogic = new HeaderTitleLogic(this._editorMembers);

            this._tableManipulator = (TableManipulator) tableManipulator;
        }

        /// <summary>
        /// Same cast rules as the constructor; the new instance is the one CanMergeTableCells uses
        /// from then on.
        /// </summary>
        public void SetTableManipulator(object tableManipulator)
        {
            this._tableManipulator = (TableManipulator) tableManipulator;
        }

        #region IStateQueryService Implementation

        /// <summary>
        /// True only when the selected element is an iframe whose src attribute contains
        /// youtube.com in any letter case; any other element, a missing src, HTML_Edit mode, no
        /// document or any exception gives false.
        /// </summary>
        public bool IsYouTubeVideo()
        {
            try
            {
                // Unboxing cast: if the flag holds anything other than an EditorModes value it
                // throws, and the catch turns that into false.
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                // Raw HTML mode has no DOM selection to inspect.
                if (editorMode == EditorModes.HTML_Edit)
                {
                    return false;
                }

                IHTMLDocument2 doc = null;

                // Only the two browser modes assign doc; any other mode value leaves it null and
                // the method returns false below.
                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        // Document is null until the browser has loaded something, and the as-cast
                        // gives null if the DOM object is not an IHTMLDocument2, so both paths end
                        // in the null check.
                        doc = this._editorMembers.EditorWebBrowser.Document != null
                            ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                    case EditorModes.ReadOnly_Preview:
                        doc = this._editorMembers.PreviewWebBrowser.Document != null
                            ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                }

                if (doc == null)
                {
                    return false;
                }

                // The helper may find no element, so the null test comes before tagName is read.
                IHTMLElement selectedElement = MshtmlHelper.GetSelectedElement(doc);

                if (selectedElement != null &&
                    selectedElement.tagName.Equals("iframe", StringComparison.OrdinalIgnoreCase))
                {
                    // getAttribute returns null when the iframe has no src, which is handled
                    // before ToString is called.
                    object srcAttr = selectedElement.getAttribute("src");

                    if (srcAttr == null)
                    {
                        return false;
                    }

                    string srcString = srcAttr.ToString();
                    return srcString.ToLower().Contains("youtube.com");
                }

                return false;
            }
            catch
            {
                // Any MSHTML or COM exception counts as "not a video".
                return false;
            }
        }

        /// <summary>
        /// As per MSDN Library (http://msdn2.microsoft.com/en-us/library/ms533049.aspx):
        /// Determines whether the specified command is enabled for the object designated by the current text range.
        /// HTML Range in WYSIWYG mode (http://msdn2.microsoft.com/en-us/library/aa703827.aspx) 
        /// and Plain text range in raw HTML mode.(http://msdn2.microsoft.com/en-us/library/aa741900.aspx)
        /// Those methods existing in old way MSHTML approc (when we used IHTMLEditDesigner interface).
        /// In new method that methods replaced with document.execCommandQueryEnabled method: http://msdn2.microsoft.com/en-us/library/aa769893.aspx
        /// Note Boolean value - is true if command is enabled, otherwise false.
        /// </summary>
        /// <param name="commandName">For more information about arguments: http://msdn2.microsoft.com/en-us/library/aa770048.aspx</param>
        public bool QueryCommandEnabled(string commandName)
        {
            // Returns false for a null or empty name, in HTML_Edit, with no loaded document, or on
            // any exception; otherwise it returns MSHTML's own answer for the active document.
            try
            {
                // Checked before any COM access, so an empty name never reaches
                // queryCommandEnabled.
                if (string.IsNullOrEmpty(commandName))
                {
                    return false;
                }

                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                // Because of this, CanRedo, CanCut, CanPaste and CanDelete are always false in
                // HTML_Edit; CanUndo handles that mode separately.
                if (editorMode == EditorModes.HTML_Edit)
                {
                    return false;
                }

                IHTMLDocument2 doc = null;

                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        doc = this._editorMembers.EditorWebBrowser.Document != null
                            ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                    case EditorModes.ReadOnly_Preview:
                        doc = this._editorMembers.PreviewWebBrowser.Document != null
                            ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                }

                // The && short-circuits, so queryCommandEnabled is only called on a real document.
                return doc != null && doc.queryCommandEnabled(commandName);
            }
            catch
            {
                // An exception thrown by the COM call also ends in false.
                return false;
            }
        }

        /// <summary>
        /// As per MSDN Library (http://msdn2.microsoft.com/en-us/library/ms533050.aspx):
        /// Obtains the logical (OLE HTML_Edit) state of the specified command for the object designated by the current text range. 
        /// HTML Range in WYSIWYG mode (http://msdn2.microsoft.com/en-us/library/aa703827.aspx) 
        /// and Plain text range in raw HTML mode.(http://msdn2.microsoft.com/en-us/library/aa741900.aspx)
        /// Those methods existing in old way MSHTML approc (when we used IHTMLEditDesigner interface).
        /// In new method that methods replaced with document.execCommandQueryState method: http://msdn2.microsoft.com/en-us/library/aa769894.aspx
        /// </summary>
        /// <param name="commandName">Parameter can take any value from the http://msdn2.microsoft.com/en-us/library/aa770048.aspx#mshtml_overview-3 </param>
        public bool QueryCommandState(string commandName)
        {
            // Every formatting query such as IsBold goes through here, so all of them share its
            // false results for HTML_Edit, a missing document, an empty name and any exception.
            try
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                if (editorMode == EditorModes.HTML_Edit)
                {
                    return false;
                }

                IHTMLDocument2 doc = null;

                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        doc = this._editorMembers.EditorWebBrowser.Document != null
                            ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                    case EditorModes.ReadOnly_Preview:
                        doc = this._editorMembers.PreviewWebBrowser.Document != null
                            ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                }

                if (doc == null)
                {
                    return false;
                }

                // Unlike QueryCommandEnabled, the empty-name test comes after the document lookup,
                // but because the && short-circuits, queryCommandState is still never called with
                // an empty name.
                return !string.IsNullOrEmpty(commandName) && doc.queryCommandState(commandName);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// As per MSDN Library (http://msdn2.microsoft.com/en-us/library/ms533051.aspx):
        /// Retrieves the value of the command on the object designated by the current text range.
        /// HTML Range in WYSIWYG mode (http://msdn2.microsoft.com/en-us/library/aa703827.aspx) 
        /// and Plain text range in raw HTML mode.(http://msdn2.microsoft.com/en-us/library/aa741900.aspx)
        /// Those methods existing in old way MSHTML approach (when we used IHTMLEditDesigner interface).
        /// In new method that methods replaced with document.execCommandQueryValue method: http://msdn2.microsoft.com/en-us/library/aa769895.aspx
        /// </summary>
        /// <param name="commmandName">For more information about arguments: http://msdn2.microsoft.com/en-us/library/aa770048.aspx</param>
        public object QueryCommandValue(string commmandName)
        {
            // Returns MSHTML's raw value for the command, or null in HTML_Edit, with no document,
            // or on error; the colour getters treat null as "use the default colour".
            try
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                if (editorMode == EditorModes.HTML_Edit)
                {
                    return null;
                }

                IHTMLDocument2 doc = null;

                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        doc = this._editorMembers.EditorWebBrowser.Document != null
                            ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                    case EditorModes.ReadOnly_Preview:
                        doc = this._editorMembers.PreviewWebBrowser.Document != null
                            ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                }

                // The command name is not checked here; it is passed unchanged to the helper.
                return doc == null ? null : MshtmlHelper.QueryCommandValue(doc, commmandName);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// No try block here, so an exception from the flag getter or text box reaches the caller.
        /// </summary>
        public bool CanUndo()
        {
            var editorMode =
                (EditorModes)
                    this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

            // In raw mode the undo history belongs to the WinForms text box, which MSHTML commands
            // cannot see; the other modes ask the document.
            return editorMode == EditorModes.HTML_Edit
                ? this._editorMembers.EditorTextBoxForRawHtml.CanUndo
                : QueryCommandEnabled("Undo");
        }

        /// <summary>
        /// Always false in HTML_Edit, because QueryCommandEnabled returns false in that mode.
        /// </summary>
        public bool CanRedo()
        {
            return QueryCommandEnabled("Redo");
        }

        public bool CanCut()
        {
            return QueryCommandEnabled("Cut");
        }

        /// <summary>
        /// Starts from MSHTML's Copy state and, in WYSIWYG_Design with a text selection, also
        /// requires the selected range to hold some text.
        /// </summary>
        public bool CanCopy()
        {
            if (QueryCommandEnabled("Copy"))
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                // Only the design view is refined; in ReadOnly_Preview an enabled Copy command is
                // enough to return true.
                if (editorMode == EditorModes.WYSIWYG_Design)
                {
                    if (this._editorMembers.EditorWebBrowser.Document != null)
                    {
                        var doc = this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2;
                        if (doc != null)
                        {
                            if (doc.selection != null)
                            {
                                // Selection type is compared in lower case, so "Text" matches; a
                                // control selection such as an image, or no selection, skips the
                                // range check.
                                if (doc.selection.type.ToLower() == "text")
                                {
                                    var range = doc.selection.createRange() as IHTMLTxtRange;

                                    if (range != null)
                                    {
                                        // A text-type selection whose range holds no text, such as
                                        // a bare caret, gives false even though the Copy command
                                        // reported enabled.
                                        return !string.IsNullOrEmpty(range.text);
                                    }
                                }
                            }
                        }
                    }
                }

                // Reached for preview mode, non-text selections, or when the document, selection
                // or range lookup came back null.
                return true;
            }

            return false;
        }

        public bool CanPaste()
        {
            return QueryCommandEnabled("Paste");
        }

        public bool CanDelete()
        {
            return QueryCommandEnabled("Delete");
        }

        /// <summary>
        /// Returns the WinForms HtmlElement under pt, which is passed unchanged to the browser
        /// document; it returns null in HTML_Edit, before a document has loaded, or on error.
        /// </summary>
        public HtmlElement GetElementFromPoint(Point pt)
        {
            try
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        if (this._editorMembers.EditorWebBrowser.Document != null)
                        {
                            return this._editorMembers.EditorWebBrowser.Document.GetElementFromPoint(pt);
                        }
                        // A missing document breaks out to the null return below.
                        break;
                    case EditorModes.HTML_Edit:
                        return null;
                    case EditorModes.ReadOnly_Preview:
                        if (this._editorMembers.PreviewWebBrowser.Document != null)
                        {
                            return this._editorMembers.PreviewWebBrowser.Document.GetElementFromPoint(pt);
                        }
                        break;
                }

                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the COM element the selection helper finds in the active document, or null in
        /// HTML_Edit, with no document, or on error.
        /// </summary>
        [CLSCompliant(false)]
        public IHTMLElement GetActiveHtmlElement()
        {
            try
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                if (editorMode == EditorModes.HTML_Edit)
                {
                    return null;
                }

                IHTMLDocument2 doc = null;

                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        if (this._editorMembers.EditorWebBrowser.Document != null)
                        {
                            doc = this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2;
                        }
                        break;
                    case EditorModes.ReadOnly_Preview:
                        if (this._editorMembers.PreviewWebBrowser.Document != null)
                        {
                            doc = this._editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2;
                        }
                        break;
                }

                return doc == null ? null : MshtmlHelper.GetSelectedElement(doc);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// True only when the selected element's tag is img.
        /// </summary>
        public bool IsImage()
        {
            try
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                if (editorMode == EditorModes.HTML_Edit)
                {
                    return false;
                }

                IHTMLDocument2 doc = null;

                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        doc = this._editorMembers.EditorWebBrowser.Document != null
                            ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                    case EditorModes.ReadOnly_Preview:
                        doc = this._editorMembers.PreviewWebBrowser.Document != null
                            ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                }

                if (doc == null)
                {
                    return false;
                }

                IHTMLElement selectedElement = MshtmlHelper.GetSelectedElement(doc);
                // tagName is compared ignoring case, so "IMG" and "img" both match.
                return selectedElement != null &&
                       selectedElement.tagName.Equals("img", StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True only when the selected element itself is an anchor; its ancestors are not examined,
        /// unlike in IsTableCell.
        /// </summary>
        public bool IsHyperLink()
        {
            try
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                if (editorMode == EditorModes.HTML_Edit)
                {
                    return false;
                }

                IHTMLDocument2 doc = null;

                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        doc = this._editorMembers.EditorWebBrowser.Document != null
                            ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                    case EditorModes.ReadOnly_Preview:
                        doc = this._editorMembers.PreviewWebBrowser.Document != null
                            ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                }

                if (doc == null)
                {
                    return false;
                }

                IHTMLElement selectedElement = MshtmlHelper.GetSelectedElement(doc);
                return selectedElement != null &&
                       selectedElement.tagName.Equals("a", StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// True only when the selected element is the table element itself; being inside a cell is
        /// IsTableCell's question.
        /// </summary>
        public bool IsTable()
        {
            try
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                if (editorMode == EditorModes.HTML_Edit)
                {
                    return false;
                }

                IHTMLDocument2 doc = null;

                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        doc = this._editorMembers.EditorWebBrowser.Document != null
                            ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                    case EditorModes.ReadOnly_Preview:
                        doc = this._editorMembers.PreviewWebBrowser.Document != null
                            ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                }

                if (doc == null)
                {
                    return false;
                }

                IHTMLElement selectedElement = MshtmlHelper.GetSelectedElement(doc);
                return selectedElement != null &&
                       selectedElement.tagName.Equals("table", StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Looks up the ancestor chain for a TD and, only if none is found, for a TH, so header
        /// cells count as cells too.
        /// </summary>
        public bool IsTableCell()
        {
            try
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                if (editorMode == EditorModes.HTML_Edit)
                {
                    return false;
                }

                IHTMLDocument2 doc = null;

                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        doc = this._editorMembers.EditorWebBrowser.Document != null
                            ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                    case EditorModes.ReadOnly_Preview:
                        doc = this._editorMembers.PreviewWebBrowser.Document != null
                            ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                }

                if (doc == null)
                {
                    return false;
                }

                // The ?? makes the TH search run only when the TD search returns null; both
                // searches pass the same value 3 to the helper, and either match gives true.
                return (MshtmlHelper.FindAncestorElement(doc, "TD", 3) ?? MshtmlHelper.FindAncestorElement(doc, "TH", 3)) != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// No try block or mode check here: a manipulator must have been supplied through the
        /// constructor or SetTableManipulator, and any exception from CanMergeSelection reaches the
        /// caller.
        /// </summary>
        public bool CanMergeTableCells()
        {
            return this._tableManipulator.CanMergeSelection();
        }

        /// <summary>
        /// This method and the format queries after it pass MSHTML command identifiers to
        /// QueryCommandState, so each is false in HTML_Edit, with no document, or on any error.
        /// </summary>
        public bool IsJustifyLeft()
        {
            return QueryCommandState("JustifyLeft");
        }

        public bool IsJustifyRight()
        {
            return QueryCommandState("JustifyRight");
        }

        public bool IsJustifyCenter()
        {
            return QueryCommandState("JustifyCenter");
        }

        /// <summary>
        /// Reports whether typing overwrites rather than inserts, as MSHTML tracks it for the
        /// active document.
        /// </summary>
        public bool IsOverWriteMode()
        {
            return QueryCommandState("OverWrite");
        }

        /// <summary>
        /// MSHTML reports the list state through the same command names used to insert the lists.
        /// </summary>
        public bool IsOrderedList()
        {
            return QueryCommandState("InsertOrderedList");
        }

        public bool IsUnorderedList()
        {
            return QueryCommandState("InsertUnorderedList");
        }

        public bool IsStrikeThrough()
        {
            return QueryCommandState("StrikeThrough");
        }

        public bool IsSuperscript()
        {
            return QueryCommandState("Superscript");
        }

        public bool IsSubscript()
        {
            return QueryCommandState("Subscript");
        }

        public bool IsUnderline()
        {
            return QueryCommandState("Underline");
        }

        public bool IsItalic()
        {
            return QueryCommandState("Italic");
        }

        public bool IsBold()
        {
            return QueryCommandState("Bold");
        }

        /// <summary>
        /// Returns an empty string in HTML_Edit or with no document, null if anything throws, and
        /// otherwise whatever FontLogic reports for the selected element; callers must handle both
        /// empty and null.
        /// </summary>
        public string GetActiveFontFamilyName()
        {
            try
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                if (editorMode == EditorModes.HTML_Edit)
                {
                    return string.Empty;
                }

                IHTMLDocument2 doc = null;

                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        doc = this._editorMembers.EditorWebBrowser.Document != null
                            ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                    case EditorModes.ReadOnly_Preview:
                        doc = this._editorMembers.PreviewWebBrowser.Document != null
                            ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                }

                // The selected element is passed to FontLogic as the helper returns it, without a
                // null check here.
                return doc == null
                    ? string.Empty
                    : this._fontLogic.GetElementFontFamily(MshtmlHelper.GetSelectedElement(doc));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Produces a size string with a pt suffix; HTML_Edit gives empty, an exception gives null.
        /// </summary>
        public string GetActiveFontSize()
        {
            try
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                if (editorMode == EditorModes.HTML_Edit)
                {
                    return string.Empty;
                }

                IHTMLDocument2 doc = null;

                switch (editorMode)
                {
                    case EditorModes.WYSIWYG_Design:
                        doc = this._editorMembers.EditorWebBrowser.Document != null
                            ? this._editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                    case EditorModes.ReadOnly_Preview:
                        doc = this._editorMembers.PreviewWebBrowser.Document != null
                            ? this._editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2
                            : null;
                        break;
                }

                // FontLogic's value is suffixed with pt, e.g. 10 becomes "10pt"; when no document
                // is loaded the method returns "12pt" instead of empty.
                return doc != null
                           ? this._fontLogic.GetElementFontSize(MshtmlHelper.GetSelectedElement(doc)) + "pt"
                           : "12pt";
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Works on an element the caller supplies instead of the current selection, but still
        /// checks the mode: HTML_Edit or an exception gives null, otherwise FontLogic's size plus
        /// pt.
        /// </summary>
        [CLSCompliant(false)]
        public string GetFontSizeFromElement(IHTMLElement element)
        {
            try
            {
                var editorMode =
                    (EditorModes)
                        this._editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);

                return editorMode == EditorModes.HTML_Edit
                           ? null
                           : this._fontLogic.GetElementFontSize(element) + "pt";
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// QueryCommandValue returns the colour as a Win32 COLORREF integer with red in the low
        /// byte, so 255 (0x0000FF) becomes red and 0xFF0000 becomes blue through FromWin32.
        /// </summary>
        public Color GetActiveForeColor()
        {
            try
            {
                object retVal = QueryCommandValue("ForeColor");

                // A null or empty value means MSHTML reported no colour, so the style default is
                // used; a value Convert.ToInt32 cannot parse throws and falls to the catch.
                return retVal == null || string.IsNullOrEmpty(retVal.ToString())
                           ? StyleConstants.DefaultForegroundColor
                           : ColorTranslator.FromWin32(Convert.ToInt32(retVal));
            }
            catch
            {
                // Errors yield an empty Color, whose IsEmpty is true, not the style default, so
                // callers can tell a failure from "no colour set".
                return new Color();
            }
        }

        /// <summary>
        /// Same steps as GetActiveForeColor, but for the BackColor command and the default
        /// background colour.
        /// </summary>
        public Color GetActiveHighlightColor()
        {
            try
            {
                object retVal = QueryCommandValue("BackColor");

                return retVal == null || string.IsNullOrEmpty(retVal.ToString())
                           ? StyleConstants.DefaultBackgroundColor
                           : ColorTranslator.FromWin32(Convert.ToInt32(retVal));
            }
            catch
            {
                return new Color();
            }
        }

        /// <summary>
        /// Handed straight to HeaderTitleLogic with no mode check or try block, so its exceptions
        /// reach the caller.
        /// </summary>
        public bool IsActiveElementHeaderTitle()
        {
            return this._headerTitleLogic.IsInHeading();
        }

        /// <summary>
        /// The level comes from HeaderTitleLogic unchanged; this method adds no mode check or
        /// default.
        /// </summary>
        public int GetActiveHeaderTitleNumber()
        {
            return this._headerTitleLogic.GetHeadingLevel();
        }

        /// <summary>
        /// Releases nothing: the helpers and the table manipulator are not disposed here.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
