/*
 * Implements heading commands for an MSHTML editor hosted in a WinForms WebBrowser. The commands
 * apply H1–H6 to the selection, remove a heading from selected text or at the caret, and report
 * the current heading level. Every operation re-reads the IHTMLDocument2 from the browser and
 * works through SelectionHelper and MshtmlHelper, which read, paste and restore selections as
 * character offsets. When ApplyHeading changes the level of an existing heading, it writes new
 * outerHTML carrying a selectionPending marker, and expireHeaderSelection then finds that marker,
 * removes it and selects the element. Removing a heading rebuilds the header's outerHTML: the text
 * before and after the selection stays in its own headings, the selected part is unwrapped, and
 * the EnterKeyResponse option decides whether line breaks or paragraph tags are added.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using mshtml;
using EditorDomHelpers;
using ElementMatching;
using App.TableCellStyles;
using Environment = System.Environment;
using System.Windows.Forms;

namespace QuadeTia.HtmlEditorControl.Algorithms
{
    /// <summary>
    /// Provides an algorithmic implementation of header title logic.
    /// </summary>
    public class HeaderTitleLogic
    {
        #region Constants

        /// <summary>
        /// Format template that matches an opening or closing tag with the given name and optional
        /// attributes; with "p" it matches "&lt;p&gt;", "&lt;/P&gt;" and "&lt;p class=x&gt;".
        /// </summary>
        const string tagPattern = @"<\s*/?\s*{0}(\s[^>]*)?>";
        /// <summary>
        /// {0} is the level and {1} is the content, so level 2 with "Intro" gives
        /// "&lt;H2&gt;Intro&lt;/H2&gt;".
        /// </summary>
        const string htmlHeader = @"<H{0}>{1}</H{0}>";
        /// <summary>
        /// HTML entity for U+2060 (word joiner), an invisible character that gives otherwise empty
        /// headings and paragraphs some content.
        /// </summary>
        const string emptyContent = "&#8288;";
        /// <summary>
        /// Marker attribute that replaceHeader writes and expireHeaderSelection looks for and then
        /// removes.
        /// </summary>
        const string headerSelectionAttribute = "selectionPending";
        const string htmlHeaderSelectionAttribute = @"selectionPending=""true""";
        /// <summary>
        /// DOM nodeType value for text nodes, compared against sibling nodes in
        /// disarmHeaderSelection.
        /// </summary>
        const int textNodeType = 3;

        #endregion

        #region Fields

        readonly WebBrowser webBrowser;
        readonly EditorLimitedMembers editorLimitedMembers;

        #endregion

        #region Constructors

        public HeaderTitleLogic(EditorLimitedMembers editorLimitedMembers)
        {
            if (editorLimitedMembers == null)
            {
                throw new ArgumentNullException("editorLimitedMembers");
            }
            this.webBrowser = editorLimitedMembers.EditorWebBrowser;
            this.editorLimitedMembers = editorLimitedMembers;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read anew on each access; it is null when the browser has no document or the DOM
        /// document is not an IHTMLDocument2.
        /// </summary>
        IHTMLDocument2 mshtmlDocument2
        {
            get { return this.webBrowser.Document == null ? null : this.webBrowser.Document.DomDocument as IHTMLDocument2; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Levels outside 1–6 are ignored. An empty selection pastes an empty heading. If the
        /// selection maps to an existing header, that header is reselected at the same level or
        /// rewritten at the new one. In every other case, header tags are stripped from the
        /// selected HTML and the result is pasted inside a new Hn.
        /// </summary>
        public void ApplyHeading(int level)
        {
            if (level >= 1 && level <= 6)
            {
                var element = MshtmlHelper.GetSelectedElement(this.mshtmlDocument2);
                var selection = SelectionHelper.GetSelectionInfo(this.mshtmlDocument2, true);
                string selectionHtml = selection == null ? null : selection.Html;
                if (string.IsNullOrEmpty(selectionHtml))
                {
                    this.removeHeaderElementAnchor_and_setInnerHtml(HeaderTitleLogic.emptyContent, level);
                    return;
                }
                ElementFinder.FindResult _result = ElementFinder.FindElement(selectionHtml, element);
                if (!_result.Found)
                {
                    selectionHtml = removeHeaderTag(selectionHtml);
                    this.removeHeaderElementAnchor_and_setInnerHtml(selectionHtml, level, selection);
                    return;
                }
                element = _result.Element;
                if (isHeaderElement(element))
                {
                    int currentLevel = getHeaderLevel(element);
                    if (currentLevel == level)
                    {
                        SelectionHelper.SelectElement(this.mshtmlDocument2, element);
                    }
                    else
                    {
                        // Assigning outerHTML replaces the element, so the new header is found
                        // again through its marker attribute. For example, changing "<H2
                        // id=a>Text</H2>" to level 3 gives "<H3
                        // selectionPending="true">Text</H3>", dropping the original attributes.
                        var _html = element.outerHTML;
                        element.outerHTML = replaceHeader(_html, level);
                        this.expireHeaderSelection();
                    }
                }
                else
                {
                    selectionHtml = removeHeaderTag(selectionHtml);
                    this.removeHeaderElementAnchor_and_setInnerHtml(selectionHtml, level, selection);
                }

            }
        }
        /// <summary>
        /// If the selected element has no visible text, it becomes a paragraph holding only the
        /// invisible character. For an explicit request, a collapsed selection (Length 0) goes
        /// through the caret-position logic in removeUpHeaderElementAnchor; all other cases,
        /// including any call with explicitlyRequested false, unwrap the selection through
        /// disarmHeaderSelection.
        /// </summary>
        public void ToggleHeading(bool explicitlyRequested = true)
        {
            var element = MshtmlHelper.GetSelectedElement(this.mshtmlDocument2);
            if (element.innerText == null || string.IsNullOrEmpty(element.innerText.Trim()))
            {
                element.outerHTML = string.Format(@"<P>{0}</P>", emptyContent);
                return;
            }
            if (explicitlyRequested)
            {
                // This is an explicit request to remove a header (on some text).
                var requestSourceSelection = SelectionHelper.GetSelectionInfo(this.mshtmlDocument2, true);
                if (requestSourceSelection == null)
                {
                    return;
                }
                if (requestSourceSelection.Length == 0)
                {
                    this.removeUpHeaderElementAnchor(requestSourceSelection);
                    return;
                }
            }
            this.disarmHeaderSelection();
        }

        /// <summary>
        /// Returns -1 when neither the selected element nor any of its ancestors is a header.
        /// </summary>
        public int GetHeadingLevel()
        {
            var element = MshtmlHelper.GetSelectedElement(this.mshtmlDocument2);
            var upHeaderElement = findUpHeaderElement(element);
            return upHeaderElement == null ? -1 : getHeaderLevel(upHeaderElement);
        }

        public bool IsInHeading()
        {
            var element = MshtmlHelper.GetSelectedElement(this.mshtmlDocument2);
            var upHeaderElement = findUpHeaderElement(element);
            return (upHeaderElement != null);
        }

        #endregion

        #region Implementation

        #region Application entry points

        /// <summary>
        /// Uses the same regex as isHeaderElement, so any element that passes that test yields a
        /// level from 1 to 6; the single captured digit always parses, as in "H3", which gives 3.
        /// </summary>
        static int getHeaderLevel(IHTMLElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            var match = Regex.Match(element.tagName, @"H([1-6])", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            if (match.Success && match.Groups.Count > 1)
            {
                string levelLabel = match.Groups[1].Value;
                int levelValue;
                return int.TryParse(levelLabel, out levelValue) ? levelValue : -1;
            }
            return -1;
        }
        /// <summary>
        /// Removes the heading from the selected part of the enclosing header by writing a
        /// replacement string in beforeHeader. That string holds the non-blank text before the
        /// selection in its own Hn, the selection with its header tags removed, and the non-blank
        /// text after the selection in its own Hn. Breaks or paragraph tags are then added
        /// according to the options, the header's outerHTML is replaced, and the saved character
        /// offsets are reselected.
        /// </summary>
        void disarmHeaderSelection()
        {
            var element = MshtmlHelper.GetSelectedElement(this.mshtmlDocument2);
            var upHeaderElement = findUpHeaderElement(element);
            if (upHeaderElement == null)
            {
                return;
            }
            var selection = this.mshtmlDocument2.selection.createRange() as IHTMLTxtRange;
            if (selection == null)
            {
                return;
            }
            var selectionInfo = SelectionHelper.GetSelectionInfo(this.mshtmlDocument2, false);

            // Records whether a newline sits just before the selection, so the restored selection
            // can be moved back one character at the end if the rebuild removed it.
            var selectFirstNewLineChar = selectionStartsWithNewLine(selection);

            // headerRange covers the whole header's text and serves as the reference for the
            // before/after comparisons and the boundary probes.
            var headerRange = selection.duplicate();
            headerRange.moveToElementText(upHeaderElement);

            var beforeHeader = new StringBuilder();

            // A convert flag stays true while that side of the header is emitted unwrapped and so
            // may need a br or p; it becomes false once the side is re-wrapped in its own heading.
            // The emit indices record where the unwrapped selection starts and ends inside
            // beforeHeader.
            bool convert_To_P_atHeaderStart = true;
            bool convert_To_P_atHeaderEnd = true;
            int emitEnterKeyAtHeaderStart = -1;
            int emitEnterKeyAtHeaderEnd = -1;
            if (!string.IsNullOrEmpty(selection.htmlText))
            {
                var level = getHeaderLevel(upHeaderElement);
                // A negative comparison means the header begins before the selection, so there is
                // leading text to preserve.
                if (headerRange.compareEndPoints("StartToStart", selection) < 0)
                {
                    var beforeSel = headerRange.duplicate();
                    beforeSel.setEndPoint("EndToStart", selection);
                    MshtmlHelper.TrimEndChars(beforeSel, new[] { '\r', '\n' });
                    if (!string.IsNullOrEmpty(beforeSel.htmlText))
                    {
                        string outerHtml = upHeaderElement.outerHTML;
                        // If the header's own opening tag cannot be found, the method returns
                        // without changing the document.
                        string beginTag = this.getOpeningTag(outerHtml, "h" + level);
                        if (string.IsNullOrEmpty(beginTag))
                        {
                            return;
                        }
                        // Takes everything up to and including the opening tag; for outerHTML "<H2
                        // class=t>Intro body</H2>", leftOvers is "<H2 class=t>", which keeps the
                        // original attributes on the re-wrapped prefix.
                        string leftOvers = outerHtml.Substring(0, outerHtml.IndexOf(beginTag, StringComparison.Ordinal) + beginTag.Length);
                        // Only a prefix with non-whitespace text is re-wrapped as a heading; a
                        // blank prefix is emitted bare, and the start side stays marked for
                        // conversion.
                        bool compensateForMissingLeftOverClosingTag = !String.IsNullOrEmpty(beforeSel.text) && !String.IsNullOrEmpty(beforeSel.text.Trim());
                        if (compensateForMissingLeftOverClosingTag)
                        {
                            // Insert header leftOvers
                            beforeHeader.Append(leftOvers);
                            // Since we had to insert the starting tag of the header element, we no longer need to
                            //   transform its contents to a <p>.
                            convert_To_P_atHeaderStart = false;
                        }

                        // Insert what goes before the selection
                        beforeHeader.Append(beforeSel.htmlText);

                        if (compensateForMissingLeftOverClosingTag)
                        {
                            beforeHeader.AppendFormat("</h{0}>", level);
                        }
                        // Advances the saved start offset by one whenever a non-empty prefix
                        // precedes the selection; the offset is used by SelectCharacterRange after
                        // the replacement.
                        selectionInfo.StartIndex++;
                    }
                }

                // Marks where the unwrapped selection begins; the Paragraph branch inserts "<p>"
                // here when the prefix was re-wrapped.
                emitEnterKeyAtHeaderStart = beforeHeader.Length;

                MshtmlHelper.TrimChars(selection, new[] { '\r', '\n' });
                var selectionHtml = "";
                // IE trims whitespaces before and after inside element of HTML content by default.
                // So we need to compensate for those missing whitespaces.
                if (selection.text == element.innerText && element.outerHTML != null && element.outerHTML.StartsWith(Environment.NewLine) 
                    && !selection.htmlText.StartsWith(Environment.NewLine))
                {
                    selectionHtml += Environment.NewLine;
                }
                selectionHtml += selection.htmlText;
                // Unwraps any Hn pairs inside the selected HTML, so the selected text leaves the
                // heading even when the range includes the header tags.
                selectionHtml = removeHeaderTag(selectionHtml);
                beforeHeader.Append(selectionHtml);

                // Marks where the unwrapped selection ends; the Paragraph branch inserts "</p>"
                // here when the suffix is re-wrapped.
                emitEnterKeyAtHeaderEnd = beforeHeader.Length;
                
                // A positive comparison means the header extends past the selection. As with the
                // prefix, only a suffix with non-whitespace text is wrapped in Hn and clears the
                // end-side conversion flag.
                if (headerRange.compareEndPoints("EndToEnd", selection) > 0)
                {
                    var afterSel = headerRange.duplicate();
                    afterSel.setEndPoint("StartToEnd", selection);
                    MshtmlHelper.TrimStartChars(afterSel, new[] { '\r', '\n' });
                    if (!string.IsNullOrEmpty(afterSel.htmlText))
                    {
                        if (!String.IsNullOrEmpty(afterSel.text) && !String.IsNullOrEmpty(afterSel.text.Trim()))
                        {
                            beforeHeader.AppendFormat("<h{0}>", level);
                        }
                        beforeHeader.Append(afterSel.htmlText);
                        if (!String.IsNullOrEmpty(afterSel.text) && !String.IsNullOrEmpty(afterSel.text.Trim()))
                        {
                            beforeHeader.AppendFormat("</h{0}>", level);
                            convert_To_P_atHeaderEnd = false;
                        }
                    }
                }
            }
            else
            {
                // With no selected HTML, the header's whole inner content replaces it unwrapped,
                // and both conversion flags stay true.
                beforeHeader.Append(upHeaderElement.innerHTML);
            }

            switch (editorLimitedMembers.Options.EnterKeyResponse)
            {
                case Domain.BOs.EnteryKeyResponses.LineBreak:

                    var domNode = upHeaderElement as IHTMLDOMNode;
                    if (domNode != null)
                    {
                        if (convert_To_P_atHeaderStart)
                        {
                            // Probes the character just after the header start; if that yields
                            // null HTML, it probes one more character to detect a br already at
                            // the boundary.
                            var selRangeAtHeaderStart = headerRange.duplicate();
                            selRangeAtHeaderStart.collapse(true);
                            selRangeAtHeaderStart.moveStart("Character", 1);
                            if (selRangeAtHeaderStart.htmlText == null)
                            {
                                selRangeAtHeaderStart.moveStart("Character", 1);
                            }

                            var endsWithBrTag = selRangeAtHeaderStart.htmlText != null 
                                && Regex.Match(selRangeAtHeaderStart.htmlText, 
                                                string.Format(HeaderTitleLogic.tagPattern, "br"), 
                                                RegexOptions.IgnoreCase).Success;
                            // When no br is at the start and the previous sibling is text or an
                            // inline element, a leading "<br/>" keeps the unwrapped content on a
                            // separate line from that sibling.
                            if (!endsWithBrTag)
                            {
                                var previousSibling = domNode.previousSibling;
                                if (previousSibling != null 
                                    && ( previousSibling.nodeType == HeaderTitleLogic.textNodeType || ! MshtmlHelper.IsBlockElement(previousSibling)))
                                {
                                    beforeHeader.Insert(0, "<br/>");
                                }
                            }
                        }

                        if (convert_To_P_atHeaderEnd)
                        {
                            // Mirrors the start-side check at the header's end, probing backwards
                            // and appending "<br/>" before a following text or inline sibling.
                            var selRangeAtHeaderEnd = headerRange.duplicate();
                            selRangeAtHeaderEnd.collapse(false);
                            selRangeAtHeaderEnd.moveStart("Character", -1);
                            if (selRangeAtHeaderEnd.htmlText == null)
                            {
                                selRangeAtHeaderEnd.moveStart("Character", -1);
                            }

                            var startsWithBrTag = selRangeAtHeaderEnd.htmlText != null
                                                    &&
                                                    Regex.Match(selRangeAtHeaderEnd.htmlText,
                                                                string.Format(HeaderTitleLogic.tagPattern, "br"),
                                                                RegexOptions.IgnoreCase).Success;
                            if (!startsWithBrTag)
                            {
                                var nextSibling = domNode.nextSibling;

                                if (nextSibling != null 
                                    && ( nextSibling.nodeType == HeaderTitleLogic.textNodeType || ! MshtmlHelper.IsBlockElement(nextSibling)))
                                {
                                    beforeHeader.Append("<br/>");
                                }
                            }
                        }
                        
                    }
                    break;

                case Domain.BOs.EnteryKeyResponses.Paragraph:
                    // Paragraph tags are added only when the header is not inside a p and the
                    // selected HTML is non-empty and contains no p tag.
                    if (!MshtmlHelper.HasAncestorTag(upHeaderElement, "p") 
                         && !string.IsNullOrEmpty(selection.htmlText)
                         && ! Regex.Match(selection.htmlText, string.Format(HeaderTitleLogic.tagPattern, "p"), RegexOptions.IgnoreCase).Success)
                    {
                        // "</p>" is inserted before "<p>" because the <p> insertion point is at or
                        // before it, so this order keeps emitEnterKeyAtHeaderEnd valid. For
                        // example, prefix "<H2>Intro</h2>" (14 characters) and selection "Body"
                        // give ends at 14 and 18, producing
                        // "<H2>Intro</h2><p>Body</p><h2>Tail</h2>".
                        if (convert_To_P_atHeaderEnd)
                        {
                            beforeHeader.Append("</p>");
                        }
                        else
                        {
                            beforeHeader.Insert(emitEnterKeyAtHeaderEnd, "</p>");
                        }

                        beforeHeader.Insert(convert_To_P_atHeaderStart ? 0 : emitEnterKeyAtHeaderStart, "<p>");
                    }
                    break;
            }

            // Replacing outerHTML detaches upHeaderElement; the selection is then restored only by
            // character offsets.
            upHeaderElement.outerHTML = beforeHeader.ToString();
            SelectionHelper.SelectCharacterRange(this.mshtmlDocument2, selectionInfo.StartIndex, selectionInfo.Length);

            selection = this.mshtmlDocument2.selection.createRange() as IHTMLTxtRange;
            if (selection == null)
            {
                return;
            }
            // If a newline preceded the original selection but not the restored one, the start
            // moves back one character with the same length.
            var selStartsWithNewLine = selectionStartsWithNewLine(selection);
            if (selectFirstNewLineChar && !selStartsWithNewLine)
            {
                selectionInfo.StartIndex--;
                SelectionHelper.SelectCharacterRange(this.mshtmlDocument2, selectionInfo.StartIndex, selectionInfo.Length);
                return;
            }
        }
        /// <summary>
        /// Widens the current range by one character on each side when that neighbour's HTML is a
        /// br tag, so the paste replaces it too, then pastes the content as
        /// "&lt;Hn&gt;...&lt;/Hn&gt;". A moveStart or moveEnd result of 0 means the range is
        /// already at the document edge. When selectionInfo is given, the original offsets are
        /// reselected.
        /// </summary>
        void removeHeaderElementAnchor_and_setInnerHtml(string innerHtml, int level, SelectionInfo selectionInfo = null)
        {
            var selection = this.mshtmlDocument2.selection.createRange() as IHTMLTxtRange;
            if (selection != null)
            {
                var sibBrTagPattern = new Regex(string.Format(HeaderTitleLogic.tagPattern, "br"), RegexOptions.IgnoreCase);
                // Let's make sure we encompass the sibling <br/> tag
                var before = selection.duplicate();
                before.collapse(true);
                var res = before.moveStart("Character", -1);
                if (res != 0 && ! string.IsNullOrEmpty(before.htmlText) && sibBrTagPattern.Match(before.htmlText).Success)
                {
                    selection.moveStart("Character", -1); 
                }
                var after = selection.duplicate();
                after.collapse(false);
                res = after.moveEnd("Character", 1);
                if (res != 0 && !string.IsNullOrEmpty(after.htmlText) && sibBrTagPattern.Match(after.htmlText).Success)
                {
                    selection.moveEnd("Character", 1); 
                }
                selection.select();
            }

            string innerHtmlWithHeaderTags = string.Format(HeaderTitleLogic.htmlHeader, level, innerHtml);
            MshtmlHelper.PasteHtmlAtSelection(this.mshtmlDocument2, innerHtmlWithHeaderTags, false);
            if (selectionInfo != null)
            {
                SelectionHelper.SelectCharacterRange(this.mshtmlDocument2, selectionInfo.StartIndex, selectionInfo.Length);
                var betweenHeaderTags = SelectionHelper.GetSelectionInfo(this.mshtmlDocument2, false);
                // If the reselected text starts with a newline, the start moves forward one
                // character; if the text then ends in whitespace, the length shrinks by one.
                if (betweenHeaderTags.Text.StartsWith(Environment.NewLine))
                {
                    betweenHeaderTags.StartIndex++;
                    SelectionHelper.SelectCharacterRange(this.mshtmlDocument2, betweenHeaderTags.StartIndex, betweenHeaderTags.Length);
                    betweenHeaderTags = SelectionHelper.GetSelectionInfo(this.mshtmlDocument2, false);
                    if (Char.IsWhiteSpace(betweenHeaderTags.Text[betweenHeaderTags.Text.Length - 1]))
                    {
                        betweenHeaderTags.Length--;
                        SelectionHelper.SelectCharacterRange(this.mshtmlDocument2, betweenHeaderTags.StartIndex, betweenHeaderTags.Length);
                    }
                }
            }
        }
        /// <summary>
        /// Handles a collapsed caret. It builds a one-character range at the caret offset, lets
        /// correctCaretBuggyPosition classify the position and adjust haderAnchorIndex, and then
        /// acts on the result. Begin pastes an empty paragraph at the adjusted spot, Inside unwraps
        /// through disarmHeaderSelection, End appends an empty paragraph after the header, and
        /// Undefined does nothing.
        /// </summary>
        void removeUpHeaderElementAnchor(SelectionInfo selectionInfo)
        {
            var element = MshtmlHelper.GetSelectedElement(this.mshtmlDocument2);
            var upHeaderElement = findUpHeaderElement(element);
            if (upHeaderElement == null)
            {
                return;
            }
            var body = this.mshtmlDocument2.body as IHTMLBodyElement;
            if (body == null)
            {
                return;
            }
            var theRange = body.createTextRange();
            theRange.moveStart("character", selectionInfo.StartIndex);
            theRange.collapse(true);
            theRange.moveEnd("character", 1);
            var haderAnchorIndex = selectionInfo.StartIndex;
            var caretPositionAlign = correctCaretBuggyPosition(theRange, ref haderAnchorIndex);
            switch (caretPositionAlign)
            {
                case CaretPositionAlign.Begin:
                    // The difference is negative when Begin was found by scanning backwards; for a
                    // caret at 20 and an anchor of 18, the range moves -2 characters.
                    theRange.move("character", haderAnchorIndex - selectionInfo.StartIndex);
                    theRange.pasteHTML(string.Format(@"<P>{0}</P>", emptyContent));
                    break;
                case CaretPositionAlign.Inside:
                    this.disarmHeaderSelection();
                    break;
                case CaretPositionAlign.End:
                    theRange.moveStart("character", haderAnchorIndex - selectionInfo.StartIndex);
                    upHeaderElement.outerHTML += string.Format(@"<P>{0}</P>", emptyContent);
                    break;
            }
        }
        /// <summary>
        /// A non-blank character at the caret means Inside. Otherwise the end scans forward over
        /// blank characters, adding each move to theCharIndex. Reaching the document end, or any
        /// tag other than the current Hn, gives End. If text is reached instead, the index is reset
        /// and the start scans backwards. Reaching the document start gives Inside, another tag
        /// gives Begin, and reaching text gives Undefined.
        /// </summary>
        CaretPositionAlign correctCaretBuggyPosition(IHTMLTxtRange theRange, ref int theCharIndex)
        {
            var rangeClone = theRange.duplicate();
            if (rangeClone.text != null && !String.IsNullOrEmpty(rangeClone.text.Trim()))
            {
                return CaretPositionAlign.Inside;
            }
            // The tag name is built from the current heading level, so a level of -1 produces
            // "H-1", which matches no tag.
            var level = GetHeadingLevel();
            var tagName = string.Format("H{0}", level);
            var _rangeCharIndex = theCharIndex;

            while (rangeClone.text == null || String.IsNullOrEmpty(rangeClone.text.Trim()))
            {
                var moved = rangeClone.moveEnd("character", 1);
                if (moved <= 0)
                {
                    return CaretPositionAlign.End;
                }
                theCharIndex += moved;
                if (rangeClone.htmlText == null)
                {
                    continue;
                }
                // The group captures everything inside the brackets, so "<h2 class=x>" yields "h2
                // class=x" and counts as a different tag from "H2".
                var matches = Regex.Matches(rangeClone.htmlText, @"</*([^>]*)>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                foreach (Match match in matches)
                {
                    var _g1 = match.Groups[1].Value;
                    if (!_g1.Equals(tagName, StringComparison.OrdinalIgnoreCase))
                    {
                        return CaretPositionAlign.End;
                    }
                }
            }

            rangeClone = theRange.duplicate();
            // Restores the caller's index so the backward scan starts from the original caret
            // offset.
            theCharIndex = _rangeCharIndex;
            while (rangeClone.text == null || String.IsNullOrEmpty(rangeClone.text.Trim()))
            {
                var moved = rangeClone.moveStart("character", -1);
                if (moved <= 0)
                {
                    return CaretPositionAlign.Inside;
                }
                theCharIndex -= moved;
                if (rangeClone.htmlText == null)
                {
                    continue;
                }
                var matches = Regex.Matches(rangeClone.htmlText, @"</*([^>]*)>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                foreach (Match match in matches)
                {
                    var _g1 = match.Groups[1].Value;
                    if (_g1.Equals(tagName, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    return CaretPositionAlign.Begin;
                }
            }
            return CaretPositionAlign.Undefined;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Walks up the element tree and tries to return the closest header parent if any (otherwise null).
        /// </summary>
        /// <param name="start">The point in the element tree from which to walk up.</param>
        static IHTMLElement findUpHeaderElement(IHTMLElement start)
        {
            while (true)
            {
                if (start == null)
                {
                    break;
                }
                if (isHeaderElement(start))
                {
                    return start;
                }
                start = start.parentElement;
            }
            return null;
        }
        /// <summary>
        /// Indicates whether the element has a header (h1, h2, ..., h6) markup tag.
        /// </summary>
        static bool isHeaderElement(IHTMLElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            // The pattern is not anchored, so any tagName containing H followed by a digit from 1
            // to 6 qualifies.
            var match = Regex.Match(element.tagName, @"H([1-6])", RegexOptions.IgnoreCase | RegexOptions.Compiled);
            return match.Success && match.Groups.Count > 1;
        }
        /// <summary>
        /// Returns an opening tag based on the elementTagName provided.
        /// </summary>
        /// <param name="html">The html fragment to search through.</param>
        /// <param name="elementTagName">
        /// Identifies the type of html tag's name that we're interested in. Nameq like: 'h1' 'h2', and so on...
        /// </param>
        string getOpeningTag(string html, string elementTagName)
        {
            // Because the pattern also accepts "/", a closing tag can match when it appears first;
            // only the first match is returned, or null if there is none.
            Regex tagRegex = new Regex(string.Format(tagPattern, elementTagName), RegexOptions.IgnoreCase);
            var match = tagRegex.Match(html);
            return match.Success ? match.Value : null;
        }
        /// <summary>
        /// Removes enveloping html header tags.
        /// </summary>
        static string removeHeaderTag(string html)
        {
            // Replaces every Hn pair with its content and consumes the CR/LF characters around it;
            // "\r\n<H1 id=a>Title</H1>\r\n" becomes "Title". The closing tag must repeat the same
            // name, and empty pairs such as "<h1></h1>" are left unchanged.
            return Regex.Replace(html, @"[\r\n]*<(h[1-6])[^>]*>([.\s\S]+?)</\1>[\r\n]*", 
                "$2", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }
        /// <summary>
        /// Replaces the topmost enveloping header level with a new level.
        /// </summary>
        static string replaceHeader(string html, int level)
        {
            // Regex.Replace rewrites every matching Hn pair in the HTML to the new level, dropping
            // the original attributes and adding the selectionPending marker.
            string replacement = string.Format(@"<H{0} {1}>$2</H{0}>", level, HeaderTitleLogic.htmlHeaderSelectionAttribute);
            return Regex.Replace(html, @"<(h[1-6])[^>]*>([.\s\S]+?)</\1>", replacement, RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }
        void expireHeaderSelection()
        {
            // Scans every element in the document and stops at the first whose marker value is
            // "true" (case-insensitive), removing the marker and selecting that element.
            var headerElements = this.mshtmlDocument2 == null ? null : this.mshtmlDocument2.all;
            if (headerElements == null)
            {
                return;
            }
            foreach (IHTMLElement headerElement in headerElements)
            {
                var headerSelection = headerElement.getAttribute(headerSelectionAttribute, 0);
                if (headerSelection != null)
                {
                    var headerSelectionValue = headerSelection.ToString();
                    if (headerSelectionValue.Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        headerElement.removeAttribute(headerSelectionAttribute, 0);
                        SelectionHelper.SelectElement(this.mshtmlDocument2, headerElement);
                        break;
                    }
                }
            }
        }
        bool selectionStartsWithNewLine(IHTMLTxtRange selection)
        {
            var selectionClone = selection.duplicate();
            // A result of -1 means exactly one preceding character existed, and the check then
            // asks whether the widened text starts with a newline.
            return selectionClone.moveStart("Character", -1) == -1
                    && !string.IsNullOrEmpty(selectionClone.text)
                    && selectionClone.text.StartsWith(Environment.NewLine);
        }
        /// <summary>
        /// Result of correctCaretBuggyPosition; removeUpHeaderElementAnchor takes no action for
        /// Undefined.
        /// </summary>
        enum CaretPositionAlign
        {
            Undefined,
            Begin,
            Inside,
            End
        }
        #endregion

        #endregion

    }
}
