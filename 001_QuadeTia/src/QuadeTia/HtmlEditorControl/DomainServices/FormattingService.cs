/*
 * Applies font, heading, inline style, alignment, list and cleanup formatting to the editor's
 * content, reading the current editor mode from the flag getter on every call. In design and
 * preview mode most commands find the MSHTML document of the matching web browser and run an
 * execCommand on it. In raw HTML mode the inline style commands insert a tag into the raw HTML
 * text box, and the other commands return without effect. Font work goes to FontLogic, headings to
 * HeaderTitleLogic, and lists to a ListFormatter built on each call. The state query service turns
 * SetOn and SetOff requests into a single toggle, run only when the current state differs from the
 * one requested.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using mshtml;
using EditorDomHelpers;
using ListEditing;
using QuadeTia.HtmlEditorControl.Algorithms;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using QuadeTia.HtmlEditorControl.Domain.Services;

namespace QuadeTia.HtmlEditorControl.DomainServices
{
    /// <summary>
    /// Formatting service.
    /// Receives EditorLimitedMembers containing the control dependencies.
    /// </summary>
    public class FormattingService : IDisposable, IFormattingService
    {
        /// <summary>
        /// Shared editor dependencies: the mode flag getter, both web browsers, the raw HTML text
        /// box and the change-event callback. The same instance is handed to FontLogic and
        /// HeaderTitleLogic, so all three act on the same editor.
        /// </summary>
        private readonly EditorLimitedMembers _editorMembers;
        /// <summary>
        /// Read only by the SetOn and SetOff branches, to learn whether the selection already has a
        /// style before deciding to toggle it.
        /// </summary>
        private readonly IStateQueryService _stateQueryService;
        /// <summary>
        /// Created once in the constructor and reused for every font, size and color change.
        /// </summary>
        private readonly FontLogic _fontLogic;
        /// <summary>
        /// Created once in the constructor; every heading call in this class goes through it.
        /// </summary>
        private readonly HeaderTitleLogic _headerTitleLogic;

        /// <summary>
        /// Neither argument is checked for null; a null editorMember only fails later, when a
        /// formatting method reads the mode flag.
        /// </summary>
        [CLSCompliant(false)]
        public FormattingService(EditorLimitedMembers editorMember, IStateQueryService stateQueryService)
        {
            _editorMembers = editorMember;
            _stateQueryService = stateQueryService;
            // FontLogic is given the constructor argument and HeaderTitleLogic the stored field,
            // which hold the same reference.
            _fontLogic = new FontLogic(editorMember);
            _headerTitleLogic = new HeaderTitleLogic(_editorMembers);
        }

        #region Font Formatting
        /// <summary>
        /// Applies family, size and color together, only in design mode; preview and raw HTML modes
        /// return silently. This method does not call the change-event callback itself, unlike
        /// ChangeFontName and ChangeFontSize.
        /// </summary>
        public void ChangeFont(string fontFamilyName, string fontSize, Color foreColor)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode != EditorModes.WYSIWYG_Design) return;

            _fontLogic.ApplyFontToSelection(fontFamilyName, fontSize, foreColor);
        }

        /// <summary>
        /// Only in design mode. The style is applied first and the change check runs after it, so
        /// listeners see HTML that already carries the new font name.
        /// </summary>
        public void ChangeFontName(string fontFamilyName)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode != EditorModes.WYSIWYG_Design) return;

            _fontLogic.ApplyStyle(FontLogic.StyleNames.FontName, fontFamilyName);
            _editorMembers.CheckAndFireHtmlChangedEventMethod();
        }

        /// <summary>
        /// Same sequence as ChangeFontName, with FontSize as the style. The string is passed to
        /// FontLogic unchanged, with no parsing or range check here.
        /// </summary>
        public void ChangeFontSize(string fontSize)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode != EditorModes.WYSIWYG_Design) return;

            _fontLogic.ApplyStyle(FontLogic.StyleNames.FontSize, fontSize);
            _editorMembers.CheckAndFireHtmlChangedEventMethod();
        }

        /// <summary>
        /// Only in design mode. ColorTranslator.ToHtml turns the color into an HTML color string
        /// before it is applied. For example, Color.FromArgb(255, 0, 128) becomes "#FF0080", while
        /// a named color such as Color.Red becomes "Red". The alpha channel is dropped.
        /// </summary>
        public void ChangeForeColor(Color foreColor)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode != EditorModes.WYSIWYG_Design) return;

            string foreColorHexa = ColorTranslator.ToHtml(foreColor);
            _fontLogic.ApplyStyle(FontLogic.StyleNames.ForeColor, foreColorHexa);
        }

        /// <summary>
        /// Same translation as ChangeForeColor, applied as the background color style. With
        /// Color.Yellow the value sent is "Yellow", and with FromArgb(255, 255, 0) it is "#FFFF00".
        /// </summary>
        public void ChangeHighlightColor(Color highlightColor)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode != EditorModes.WYSIWYG_Design) return;

            string highlightColorHexa = ColorTranslator.ToHtml(highlightColor);
            _fontLogic.ApplyStyle(FontLogic.StyleNames.BackGroundColor, highlightColorHexa);
        }
        #endregion

        #region Header and Title
        /// <summary>
        /// No mode check happens here; HeaderTitleLogic works on whatever the editor members
        /// expose. A headerNumber of 0 means "no heading" and clears it through
        /// ToggleHeading(true). Any other value, negative or out of range included, goes to
        /// ApplyHeading unchanged.
        /// </summary>
        public void ApplyTitleHeader(int headerNumber)
        {
            // Any exception from the heading logic is swallowed, so the caller gets no signal that
            // the heading failed to change.
            try
            {
                if (headerNumber == 0)
                {
                    _headerTitleLogic.ToggleHeading(true);
                }
                else
                {
                    _headerTitleLogic.ApplyHeading(headerNumber);
                }
            }
            catch
            {
                // Errors while changing the heading are ignored.
            }
        }

        /// <summary>
        /// Performs the same call as ApplyTitleHeader(0) and swallows errors the same way.
        /// </summary>
        public void RemoveHeaderTitle()
        {
            try
            {
                _headerTitleLogic.ToggleHeading(true);
            }
            catch
            {
                // Errors while changing the heading are ignored.
            }
        }
        #endregion

        #region Text Formatting
        /// <summary>
        /// Raw HTML mode inserts a b tag into the text box through MshtmlHelper and returns. Design
        /// mode targets the editor browser's document and preview mode the preview browser's
        /// document. Any other mode leaves the document null, so the method does nothing.
        /// </summary>
        public void Bold(FormatOptions option = FormatOptions.Toggle)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit)
            {
                MshtmlHelper.InsertHtmlTag(_editorMembers.EditorTextBoxForRawHtml, "b", true);
                return;
            }

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    // Document can be null before the browser has loaded anything. DomDocument is
                    // cast with "as", so a non-MSHTML document also ends in the null return below.
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            // The MSHTML Bold command flips the current state. Toggle therefore runs it
            // unconditionally, while SetOn and SetOff run it only when the state differs. For
            // example, SetOn while IsBold() is true does nothing, and SetOff while it is true runs
            // the command once, removing bold.
            if (option == FormatOptions.Toggle)
            {
                htmlDocument.execCommand("Bold", false, null);
            }
            else
            {
                bool isBold = _stateQueryService.IsBold();
                if ((option == FormatOptions.SetOn && !isBold) ||
                    (option == FormatOptions.SetOff && isBold))
                {
                    htmlDocument.execCommand("Bold", false, null);
                }
            }
        }

        /// <summary>
        /// Same mode routing and SetOn/SetOff logic as Bold, using an i tag in raw HTML mode and
        /// the Italic command otherwise.
        /// </summary>
        public void Italic(FormatOptions option = FormatOptions.Toggle)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit)
            {
                MshtmlHelper.InsertHtmlTag(_editorMembers.EditorTextBoxForRawHtml, "i", true);
                return;
            }

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            // Toggle flips italic unconditionally. SetOn and SetOff consult IsItalic() first, so
            // repeated SetOn calls leave already-italic text unchanged.
            if (option == FormatOptions.Toggle)
            {
                htmlDocument.execCommand("Italic", false, null);
            }
            else
            {
                bool isItalic = _stateQueryService.IsItalic();
                if ((option == FormatOptions.SetOn && !isItalic) ||
                    (option == FormatOptions.SetOff && isItalic))
                {
                    htmlDocument.execCommand("Italic", false, null);
                }
            }
        }

        /// <summary>
        /// Same pattern as Bold, with a u tag in raw HTML mode and the Underline command otherwise.
        /// </summary>
        public void Underline(FormatOptions option = FormatOptions.Toggle)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit)
            {
                MshtmlHelper.InsertHtmlTag(_editorMembers.EditorTextBoxForRawHtml, "u", true);
                return;
            }

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            if (option == FormatOptions.Toggle)
            {
                htmlDocument.execCommand("Underline", false, null);
            }
            else
            {
                // When the requested state already matches the current underline state, no command
                // is sent.
                bool isUnderline = _stateQueryService.IsUnderline();
                if ((option == FormatOptions.SetOn && !isUnderline) ||
                    (option == FormatOptions.SetOff && isUnderline))
                {
                    htmlDocument.execCommand("Underline", false, null);
                }
            }
        }

        /// <summary>
        /// Same pattern as Bold, with a sup tag in raw HTML mode and the Superscript command
        /// otherwise.
        /// </summary>
        public void Superscript(FormatOptions option = FormatOptions.Toggle)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit)
            {
                MshtmlHelper.InsertHtmlTag(_editorMembers.EditorTextBoxForRawHtml, "sup", true);
                return;
            }

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            if (option == FormatOptions.Toggle)
            {
                htmlDocument.execCommand("Superscript", false, null);
            }
            else
            {
                // Only IsSuperscript() is checked. Any subscript already on the selection does not
                // affect the decision here.
                bool isSuperscript = _stateQueryService.IsSuperscript();
                if ((option == FormatOptions.SetOn && !isSuperscript) ||
                    (option == FormatOptions.SetOff && isSuperscript))
                {
                    htmlDocument.execCommand("Superscript", false, null);
                }
            }
        }

        /// <summary>
        /// Same pattern as Bold, with a sub tag in raw HTML mode and the Subscript command
        /// otherwise.
        /// </summary>
        public void Subscript(FormatOptions option = FormatOptions.Toggle)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit)
            {
                MshtmlHelper.InsertHtmlTag(_editorMembers.EditorTextBoxForRawHtml, "sub", true);
                return;
            }

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            if (option == FormatOptions.Toggle)
            {
                htmlDocument.execCommand("Subscript", false, null);
            }
            else
            {
                // Only IsSubscript() is checked. Any superscript already on the selection does not
                // affect the decision here.
                bool isSubscript = _stateQueryService.IsSubscript();
                if ((option == FormatOptions.SetOn && !isSubscript) ||
                    (option == FormatOptions.SetOff && isSubscript))
                {
                    htmlDocument.execCommand("Subscript", false, null);
                }
            }
        }

        /// <summary>
        /// Same pattern as Bold. In raw HTML mode the inserted tag is strike, and in the other
        /// modes the StrikeThrough command runs.
        /// </summary>
        public void StrikeThrough(FormatOptions option = FormatOptions.Toggle)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit)
            {
                MshtmlHelper.InsertHtmlTag(_editorMembers.EditorTextBoxForRawHtml, "strike", true);
                return;
            }

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            if (option == FormatOptions.Toggle)
            {
                htmlDocument.execCommand("StrikeThrough", false, null);
            }
            else
            {
                // SetOff while IsStrikeThrough() is false sends nothing. SetOff while it is true
                // sends the command once.
                bool isStrikeThrough = _stateQueryService.IsStrikeThrough();
                if ((option == FormatOptions.SetOn && !isStrikeThrough) ||
                    (option == FormatOptions.SetOff && isStrikeThrough))
                {
                    htmlDocument.execCommand("StrikeThrough", false, null);
                }
            }
        }
        #endregion

        #region Indentation and Alignment
        /// <summary>
        /// Raw HTML mode has no indentation equivalent here and returns at once. Design and preview
        /// mode send Outdent to the matching browser's document.
        /// </summary>
        public void Outdent()
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit) return;

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            htmlDocument.execCommand("Outdent", false, null);
        }

        /// <summary>
        /// Same routing as Outdent; sends the Indent command instead.
        /// </summary>
        public void Indent()
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit) return;

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            htmlDocument.execCommand("Indent", false, null);
        }

        /// <summary>
        /// Same routing as Outdent; sends the JustifyLeft command.
        /// </summary>
        public void AlignLeft()
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit) return;

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            htmlDocument.execCommand("JustifyLeft", false, null);
        }

        /// <summary>
        /// Same routing as Outdent; sends the JustifyRight command.
        /// </summary>
        public void AlignRight()
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit) return;

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            htmlDocument.execCommand("JustifyRight", false, null);
        }

        /// <summary>
        /// Same routing as Outdent; sends the JustifyCenter command.
        /// </summary>
        public void AlignCenter()
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit) return;

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            htmlDocument.execCommand("JustifyCenter", false, null);
        }

        /// <summary>
        /// Unlike the other alignment methods, this runs no editor command. It removes the align
        /// attribute from the element MshtmlHelper reports as selected. Alignment set through a
        /// style is not touched here.
        /// </summary>
        public void RemoveAlignment()
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit) return;

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            // The outer catch swallows failures while finding the selected element or removing the
            // attribute, so the call has no effect on error.
            try
            {
                // When nothing is selected the helper's result is null and the method ends without
                // a change.
                IHTMLElement selectedControl = MshtmlHelper.GetSelectedElement(htmlDocument);
                if (selectedControl != null)
                {
                    bool alignAttributeFound = false;
                    // If getAttribute yields null, ToString throws and the empty catch leaves
                    // alignAttributeFound false. An empty value is also treated as no attribute,
                    // so removeAttribute is called only for a non-empty align.
                    try
                    {
                        alignAttributeFound = !string.IsNullOrEmpty(selectedControl.getAttribute("align", 0).ToString());
                    }
                    catch
                    {
                    }

                    if (alignAttributeFound)
                    {
                        selectedControl.removeAttribute("align", 0);
                    }
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Lists
        /// <summary>
        /// Only in design mode, always on the editor browser's document; preview and raw HTML modes
        /// return. A new ListFormatter is built over the editor browser for each toggle and is not
        /// kept.
        /// </summary>
        public void ApplyList(ListTypes listType, FormatOptions option = FormatOptions.Toggle)
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode != EditorModes.WYSIWYG_Design) return;

            IHTMLDocument2 htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
            if (htmlDocument == null) return;

            // Toggle passes the requested list type straight to ToggleList, leaving the switching
            // behavior to the formatter.
            if (option == FormatOptions.Toggle)
            {
                ListFormatter listFormatter = new ListFormatter(_editorMembers.EditorWebBrowser);
                listFormatter.ToggleList(listType, htmlDocument);
                return;
            }

            // SetOn and SetOff check the matching state query before toggling. BulletList is
            // tested against the unordered-list state. Every other list type goes to the else
            // branch and is toggled as NumberedList, whatever value was passed.
            if (listType == ListTypes.BulletList)
            {
                bool isUnorderedList = _stateQueryService.IsUnorderedList();
                // For example, SetOn while the selection is already a bullet list skips the
                // toggle, so it is not converted back to plain paragraphs.
                if ((option == FormatOptions.SetOn && !isUnorderedList) ||
                    (option == FormatOptions.SetOff && isUnorderedList))
                {
                    ListFormatter listFormatter = new ListFormatter(_editorMembers.EditorWebBrowser);
                    listFormatter.ToggleList(ListTypes.BulletList, htmlDocument);
                }
            }
            else
            {
                bool isOrderedList = _stateQueryService.IsOrderedList();
                if ((option == FormatOptions.SetOn && !isOrderedList) ||
                    (option == FormatOptions.SetOff && isOrderedList))
                {
                    ListFormatter listFormatter = new ListFormatter(_editorMembers.EditorWebBrowser);
                    listFormatter.ToggleList(ListTypes.NumberedList, htmlDocument);
                }
            }
        }
        #endregion

        #region Remove Formatting
        /// <summary>
        /// Runs the MSHTML RemoveFormat command on the current selection, in either design or
        /// preview mode; raw HTML mode returns.
        /// </summary>
        public void RemoveFormatFromSelection()
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.HTML_Edit) return;

            IHTMLDocument2 htmlDocument = null;

            switch (currentMode)
            {
                case EditorModes.WYSIWYG_Design:
                    htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
                case EditorModes.ReadOnly_Preview:
                    htmlDocument = (_editorMembers.PreviewWebBrowser.Document != null) ? (_editorMembers.PreviewWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                    break;
            }

            if (htmlDocument == null) return;

            htmlDocument.execCommand("RemoveFormat", false, null);
        }

        /// <summary>
        /// Only in design mode. It first strips inline formatting with RemoveFormat and then
        /// unwraps elements across the whole body. Preview and raw HTML modes do nothing, and no
        /// change event is fired here.
        /// </summary>
        public void RemoveFormatAll()
        {
            EditorModes currentMode = (EditorModes)_editorMembers.FlagValueGetterMethod(AppFlags.EditorModeValue);
            if (currentMode == EditorModes.WYSIWYG_Design)
            {
                IHTMLDocument2 htmlDocument = (_editorMembers.EditorWebBrowser.Document != null) ? (_editorMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2) : null;
                if (htmlDocument == null) return;

                htmlDocument.execCommand("RemoveFormat", false, null);

                // Any exception while waiting or unwrapping is swallowed. The RemoveFormat already
                // applied stays in place even if cleanup stops partway.
                try
                {
                    // Blocks the caller until the browser reports ready, pumping the message queue
                    // with Application.DoEvents meanwhile. While it spins, queued UI messages are
                    // processed, so other handlers can run before the cleanup starts.
                    while (!_editorMembers.EditorWebBrowser.IsReady)
                    {
                        Application.DoEvents();
                    }
                    // Document and Body are checked again after the wait, because the browser may
                    // not hold a loaded page at that point.
                    if (_editorMembers.EditorWebBrowser.Document != null &&
                        _editorMembers.EditorWebBrowser.Document.Body != null)
                    {
                        // All holds every element in the body, at any depth, not only its direct
                        // children.
                        HtmlElementCollection collection = _editorMembers.EditorWebBrowser.Document.Body.All;

                        // The same collection is passed to the helper twice in a row; what each
                        // pass unwraps is decided inside MshtmlHelper.
                        MshtmlHelper.UnwrapUnlistedElements(collection);
                        MshtmlHelper.UnwrapUnlistedElements(collection);
                    }
                }
                catch
                {
                    // Silently ignore errors in cleanup
                }
            }
        }
        #endregion

        #region Resource Management

        /// <summary>
        /// Disposes resources associated with this instance
        /// </summary>
        public void Dispose()
        {
            // FormattingService currently does not own disposable resources
        }

        #endregion
    }
}
