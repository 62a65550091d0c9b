/*
 * Wraps MSHTML document and range calls for the editor: reading command values, finding the
 * element under the selection, pasting HTML, trimming characters off text ranges, classifying
 * nodes and walking up ancestors. PasteHtmlAtSelection and FindAncestorElement both start from the
 * element that GetSelectedElement returns. Most helpers return null, false, zero or an empty
 * string, or do nothing, when the document is null or MSHTML throws. GetBodyInnerText instead goes
 * through the WinForms browser wrapper and pumps the message loop until the browser reports it is
 * ready.
 */
using System;
using System.Windows.Forms;
using mshtml;
using QuadeTia.HtmlEditorControl.Algorithms;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using CssHtmlUtils;
using EditorDefaults;
using App.TableCellStyles;
namespace EditorDomHelpers
{
    internal static partial class MshtmlHelper
    {
        /// <summary>
        /// Returns null for a null or empty command id or a null document, and otherwise passes
        /// MSHTML's answer through unchanged.
        /// </summary>
        [CLSCompliant(false)]
        public static object QueryCommandValue(IHTMLDocument2 document, string commandId)
        {
            if (!string.IsNullOrEmpty(commandId))
            {
                if (document != null)
                {
                    return document.queryCommandValue(commandId);
                }
                return null;
            }
            return null;
        }
        /// <summary>
        /// A caret or text selection yields the text range's parent element, and a control
        /// selection, such as a selected image, yields the common parent of the selected controls.
        /// Any other selection type, a null document or an MSHTML exception gives null.
        /// </summary>
        [CLSCompliant(false)]
        public static IHTMLElement GetSelectedElement(IHTMLDocument2 document)
        {
            try
            {
                if (document == null)
                {
                    return null;
                }
                IHTMLSelectionObject selection = document.selection;
                switch (selection.type.ToLower())
                {
                    case "none":
                    case "text":
                        {
                            IHTMLTxtRange textRange = selection.createRange() as IHTMLTxtRange;
                            if (textRange != null)
                            {
                                return textRange.parentElement();
                            }
                            return null;
                        }
                    case "control":
                        {
                            IHTMLControlRange controlRange = selection.createRange() as IHTMLControlRange;
                            if (controlRange != null)
                            {
                                return controlRange.commonParentElement();
                            }
                            return null;
                        }
                    default:
                        return null;
                }
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// A selected img or iframe is deleted first so that the paste replaces it. If pasteHTML
        /// throws, the whole body is replaced by the HTML. The outer catch swallows every
        /// exception.
        /// </summary>
        [CLSCompliant(false)]
        public static void PasteHtmlAtSelection(IHTMLDocument2 document, string html, bool selectPasted)
        {
            try
            {
                if (document == null)
                {
                    return;
                }
                IHTMLElement selectedElement = GetSelectedElement(document);
                if (selectedElement != null)
                {
                    string tagName = GetSelectedElement(document).tagName;
                    if (CssHelper.ContainsValue(DeletableTagNames, tagName, true))
                    {
                        document.execCommand("Delete", false, null);
                    }
                }
                IHTMLSelectionObject selection = document.selection;
                // If the selection is still a control selection, the cast yields null and nothing
                // is pasted.
                IHTMLTxtRange textRange = selection.createRange() as IHTMLTxtRange;
                if (textRange == null)
                {
                    return;
                }
                if (selectPasted)
                {
                    // The caret offsets before and after pasting bound the inserted content.
                    // Pasting 5 characters at offset 10 leaves the caret at 15, so the selection
                    // starts at 10 with length 5.
                    int startOffset = CaretManipulator.GetCaretOffset(document);
                    bool pasted = false;
                    try
                    {
                        textRange.pasteHTML(html);
                        pasted = true;
                    }
                    catch
                    {
                        document.body.innerHTML = html;
                    }
                    if (pasted)
                    {
                        int endOffset = CaretManipulator.GetCaretOffset(document);
                        SelectionHelper.SelectCharacterRange(document, startOffset, endOffset - startOffset);
                        return;
                    }
                    // The fallback made the HTML the body's only content, so selecting everything
                    // selects exactly what was pasted.
                    document.execCommand("SelectAll", true, null);
                    return;
                }
                else
                {
                    try
                    {
                        textRange.pasteHTML(html);
                    }
                    catch
                    {
                        document.body.innerHTML = html;
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Spins on IsReady while pumping Windows messages with DoEvents, so the calling thread
        /// keeps handling events, including re-entrant ones, until the document is ready. A missing
        /// document or body, or any exception, gives an empty string.
        /// </summary>
        public static string GetBodyInnerText(EditorLimitedMembers editorMembers)
        {
            string result;
            try
            {
                while (!editorMembers.EditorWebBrowser.IsReady)
                {
                    System.Windows.Forms.Application.DoEvents();
                }
                result = (editorMembers.EditorWebBrowser.Document != null && editorMembers.EditorWebBrowser.Document.Body != null) ? editorMembers.EditorWebBrowser.Document.Body.InnerText : string.Empty;
            }
            catch
            {
                result = string.Empty;
            }
            return result;
        }
        public static void UnwrapUnlistedElements(HtmlElementCollection elements)
        {
            // An element's children are visited before it is checked, because unwrapping
            // replaces the element and its children with new nodes parsed from its inner html.
            for (int i = 0; i < elements.Count; i++)
            {
                if (elements[i].Children.Count > 0)
                {
                    UnwrapUnlistedElements(elements[i].Children);
                    UnwrapIfUnlisted(elements[i]);
                }
                else
                {
                    UnwrapIfUnlisted(elements[i]);
                }
            }
        }
        /// <summary>
        /// Setting OuterHtml to InnerHtml drops the tag but keeps its content, so
        /// &lt;font&gt;x&lt;/font&gt; becomes x. Tags are looked up in StyleConstants.SafeHtmlTags
        /// without regard to case.
        /// </summary>
        private static void UnwrapIfUnlisted(HtmlElement element)
        {
            if (!CssHelper.ContainsValue(StyleConstants.SafeHtmlTags, element.TagName, true))
            {
                element.OuterHtml = element.InnerHtml;
            }
        }
        /// <summary>
        /// Moves the start forward one character at a time while the first character is in chars
        /// and the start is still before the end. For example, text "  ab" with chars {' '} moves
        /// twice and ends as "ab".
        /// </summary>
        [CLSCompliant(false)]
        public static void TrimStartChars(IHTMLTxtRange range, char[] chars)
        {
            while (range.compareEndPoints("StartToEnd", range) < 0)
            {
                if (string.IsNullOrEmpty(range.text))
                {
                    //stop on an empty range to avoid an endless loop
                    break;
                }

                if (!Array.Exists(chars, (char c) => range.text[0] == c))
                {
                    return;
                }

                range.moveStart("Character", 1);
            }
        }
        /// <summary>
        /// Pulls the end back one character while the last character is in chars. For example, "ab.
        /// " with {'.', ' '} shrinks to "ab".
        /// </summary>
        [CLSCompliant(false)]
        public static void TrimEndChars(IHTMLTxtRange range, char[] chars)
        {
            while (range.compareEndPoints("StartToEnd", range) < 0)
            {
                if (string.IsNullOrEmpty(range.text))
                {
                    //stop on an empty range to avoid an endless loop
                    break;
                }

                if (!Array.Exists(chars, (char c) => range.text[range.text.Length - 1] == c))
                {
                    return;
                }

                range.moveEnd("Character", -1);
            }
        }
        /// <summary>
        /// The start is trimmed first. A range made only of listed characters stops shrinking once
        /// its text is empty.
        /// </summary>
        [CLSCompliant(false)]
        public static void TrimChars(IHTMLTxtRange range, char[] chars)
        {
            MshtmlHelper.TrimStartChars(range, chars);
            MshtmlHelper.TrimEndChars(range, chars);
        }
        /// <summary>
        /// Tags that PasteHtmlAtSelection deletes before pasting when one is selected; they are
        /// matched case-insensitively.
        /// </summary>
        private static readonly string[] DeletableTagNames = new string[]
        {
			"img",
			"iframe"
		};
        /// <summary>
        /// Compares nodeName, ignoring case, against the listed tags. A null node, or a name such
        /// as "#text" or "SPAN", gives false. The array is rebuilt on every call.
        /// </summary>
        [CLSCompliant(false)]
        public static bool IsBlockElement(IHTMLDOMNode node)
        {
            if (node == null)
            {
                return false;
            }
            string[] array = new string[]
            {
				"address",
				"article",
				"aside",
				"audio",
				"blockquote",
				"canvas",
				"dd",
				"div",
				"dl",
				"fieldset",
				"figcaption",
				"figure",
				"footer",
				"form",
				"h1",
				"h2",
				"h3",
				"h4",
				"h5",
				"h6",
				"header",
				"hgroup",
				"hr",
				"noscript",
				"ol",
                "output",
				"p",
				"pre",
				"section",
				"table",
				"tfoot",
				"ul",
				"video"
			};
            return Array.Exists(array, (string name) => string.Compare(node.nodeName, name, StringComparison.OrdinalIgnoreCase) == 0);
        }
        /// <summary>
        /// Tests the element itself and then each parent up to the root. A TD element, or anything
        /// inside one, returns true for "td", and a null element gives false.
        /// </summary>
        [CLSCompliant(false)]
        public static bool HasAncestorTag(IHTMLElement element, string tagName)
        {
            for (IHTMLElement current = element; current != null; current = current.parentElement)
            {
                if (string.Equals(current.tagName, tagName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Replaces each match of searchText in the body with replaceText and returns the number of
        /// replacements. A null replaceText deletes the matches. In the findText flags, 2 means
        /// whole word and 4 means match case, so both together give 6.
        /// </summary>
        [CLSCompliant(false)]
        public static int CountTextOccurrences(IHTMLDocument2 document, string searchText, string replaceText, bool matchWholeWord, bool matchCase)
        {
            if (document == null)
            {
                return 0;
            }
            if (string.IsNullOrEmpty(searchText))
            {
                return 0;
            }
            IHTMLBodyElement body = document.body as IHTMLBodyElement;
            if (body == null)
            {
                return 0;
            }
            if (replaceText == null)
            {
                replaceText = "";
            }
            IHTMLTxtRange textRange = body.createTextRange();
            textRange.collapse(true);
            int flags = 0;
            if (matchWholeWord)
            {
                flags += 2;
            }
            if (matchCase)
            {
                flags += 4;
            }
            int count = 0;
            while (textRange.findText(searchText, 1073741823, flags))
            {
                textRange.text = replaceText;
                count++;
            }
            return count;
        }
        /// <summary>
        /// Tests the selected element and then up to maxLevels ancestors for tagName, ignoring
        /// case. It returns null after testing the element directly under BODY, so BODY itself
        /// never matches. With maxLevels 0 only the selected element is tested; with maxLevels 2
        /// it, its parent and its grandparent are tested.
        /// </summary>
        [CLSCompliant(false)]
        public static IHTMLElement FindAncestorElement(IHTMLDocument2 document, string tagName, int maxLevels)
        {
            IHTMLElement element = MshtmlHelper.GetSelectedElement(document);
            if (element == null)
            {
                return null;
            }
            for (int i = 0; i < maxLevels + 1; i++)
            {
                if (!element.tagName.Equals(tagName, StringComparison.OrdinalIgnoreCase))
                {
                    if (element.parentElement == null || string.Equals(element.tagName, "BODY", StringComparison.OrdinalIgnoreCase) || string.Equals(element.parentElement.tagName, "BODY", StringComparison.OrdinalIgnoreCase))
                    {
                        return null;
                    }
                    element = element.parentElement;
                }
                else
                {
                    IHTMLElement result = element;
                    return result;
                }
            }
            return null;
        }
    }
}
