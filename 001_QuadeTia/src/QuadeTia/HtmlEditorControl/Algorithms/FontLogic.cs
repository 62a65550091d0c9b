/*
 * Applies font family, size, color and background color to the selection of an MSHTML editing
 * document, and reads back the size and family in effect at an element. ApplyStyle and
 * ApplyFontToSelection pick a route from the selection's shape: restyling a matched span, div or
 * font element in place, wrapping the content of table cells, running an execCommand over the
 * selection, or pasting a styled span built as a string. Rewritten markup then goes through the
 * shared HtmlCleaner. A selectionPending attribute written into the markup lets
 * RemoveAttributeInHtml find and reselect the result afterwards. FONT tags become spans along the
 * way, and a font size can travel disguised as a face value with the FontSizeEquivalentAttribute
 * prefix until ConvertFontTagsToSpans turns it back into font-size.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using mshtml;
using App.TableCellStyles;
using CssHtmlUtils;
using EditorDefaults;
using EditorDomHelpers;
using ElementMatching;
using App.TextEncoding;
using QuadeTia.HtmlEditorControl.Algorithms.CleaningLogic;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;

using HtmlNode = HtmlAgilityPack.HtmlNode;
using HtmlNodeType = HtmlAgilityPack.HtmlNodeType;

#endregion

namespace QuadeTia.HtmlEditorControl.Algorithms
{
    /// <summary>
    /// Instance methods that need the document read it from EditorWebBrowser on each call rather
    /// than caching it. The class keeps no per-call state in fields, so each public call works from
    /// the live selection at that moment.
    /// </summary>
    public class FontLogic
    {
        #region Member variables

        /// <summary>
        /// Supplies the browser and its document, the editor options read for
        /// KeepTextSelectedAfterFontChange, and the error callback used by
        /// HaveLastStyleValueActivated.
        /// </summary>
        private readonly EditorLimitedMembers editorLimitedMembers;
        /// <summary>
        /// Built from the same editor members object as this class. CleanUpHtmlForFonts is run
        /// after each markup rewrite here, before any selection is restored.
        /// </summary>
        private readonly HtmlCleaner htmlCleaner;
        /// <summary>
        /// When the finder matches one of these tags, ApplyStyle and ApplyFontToSelection restyle
        /// it in place. Any other matched element gets its content wrapped in a new span instead.
        /// IsTagKindOfContainer compares them ignoring case and surrounding spaces.
        /// </summary>
        private static readonly string[] Containerchildline = { "span", "div", "font" };
        /// <summary>
        /// Stop tags for ValidStyleExists. The upward search for an inherited CSS property checks a
        /// body or td element itself and then goes no higher, so a value set on a table or an outer
        /// element is not considered.
        /// </summary>
        private static readonly string[] WithChildEndLine = { "body", "td" };
        /// <summary>
        /// Name of the marker attribute placed on the element that should become the selection once
        /// cleanup has run. RemoveAttributeInHtml looks for it with the value true.
        /// </summary>
        private const string SelectionPending = "selectionPending";
        /// <summary>
        /// The same marker in attribute form, spliced into span markup built as a string when the
        /// caller asks to keep the text selected.
        /// </summary>
        private const string SelectionPendingAttr = "selectionPending=\"true\"";

        /// <summary>
        /// Holds one row per StyleNames value, so the Find in ApplyStyle always returns a row. Each
        /// row ties the CSS property to its FONT tag attribute and its execCommand name.
        /// background-color has no FONT attribute, so loops over FONT attributes skip that row. The
        /// list order (face, size, color) is also the order in which FONT attributes are converted,
        /// so a later size overwrites a font-size taken from a disguised face.
        /// </summary>
        private static readonly List<FontStyleMapping> allStyleInformation = new List<FontStyleMapping>
            {
               new FontStyleMapping{StyleName = StyleNames.FontName,             CssTranslation = "font-family", EquivalentFontTagAttribute = "face",  EquivalentExecCommand = "FontName"},
               new FontStyleMapping{StyleName = StyleNames.FontSize,             CssTranslation = "font-size",   EquivalentFontTagAttribute = "size",  EquivalentExecCommand = "FontSize"},
               new FontStyleMapping{StyleName = StyleNames.ForeColor,            CssTranslation = "color",       EquivalentFontTagAttribute = "color", EquivalentExecCommand = "ForeColor"},
               new FontStyleMapping{StyleName = StyleNames.BackGroundColor,      CssTranslation = "background-color", EquivalentFontTagAttribute = null,  EquivalentExecCommand = "BackColor"},
            };
        /// <summary>
        /// Prefix that marks a face value carrying a font size. GetFontEquivalentValue writes it on
        /// the way into the FontName command, and GetFontSizeFromEquivalentValue reads it back when
        /// ConvertFontTagsToSpans meets such a face.
        /// </summary>
        private const string FontSizeEquivalentAttribute = "QuadeTiaEditorFontSize-";
        #endregion

        #region Constructor

        public FontLogic(EditorLimitedMembers editorLimitedMembers)
        {
            this.editorLimitedMembers = editorLimitedMembers;
            htmlCleaner = new HtmlCleaner(editorLimitedMembers);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method to get the font-size applicable to the IHTMLElement passed
        /// </summary>
        /// <param name="ihtmlelement"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public float GetElementFontSize(IHTMLElement ihtmlelement)
        {
            // Walks from the element up through its parents and returns, in points, the first size
            // it can read; each continue moves one level up. Values in px, em and % are rounded to
            // whole points, while pt values and CSS keyword sizes are returned exactly.
            while (true)
            {
                // Passing null, or climbing past the root element, gives 12 points as the default
                // size.
                if (ihtmlelement == null)
                {
                    return 12; // Times new roman, font-Size
                }

                // A FONT element answers through its size attribute, which holds an HTML size from
                // 1 to 7 or a relative value such as +1. ConvertFontSizeFromValueAsPoints turns it
                // into points: for example, size 3 gives 12, and +2 becomes 5, which gives 18.
                if (ihtmlelement.tagName.Equals("FONT", StringComparison.OrdinalIgnoreCase))
                {
                    object objValue = ihtmlelement.getAttribute("SIZE", 0);
                    if (objValue == null)
                    {
                        ihtmlelement = ihtmlelement.parentElement;
                        continue;
                    }

                    string fontSize = objValue.ToString();
                    if (string.IsNullOrEmpty(fontSize))
                    {
                        ihtmlelement = ihtmlelement.parentElement;
                        continue;
                    }

                    float convertedSize = ConvertFontSizeFromValueAsPoints(fontSize);
                    // -1 is the helper's marker for a value it cannot convert, such as a size
                    // attribute written as 12px, since that is not an integer.
                    if (convertedSize != -1)
                    {
                        return convertedSize;
                    }

                    // When the attribute cannot be converted, the editor's current FontSize
                    // command value is tried instead. That value describes the selection rather
                    // than this element, and if it also fails the search goes on at the parent.
                    // Without a document, the FONT element falls through to its own inline style
                    // check below.
                    var htmlDocument = editorLimitedMembers.EditorWebBrowser.Document != null ? editorLimitedMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                    if (htmlDocument != null)
                    {
                        var value = htmlDocument.queryCommandValue("FontSize");
                        if (value != null && !string.IsNullOrEmpty(value.ToString()))
                        {
                            convertedSize = ConvertFontSizeFromValueAsPoints(value.ToString());
                            if (convertedSize != -1)
                            {
                                return convertedSize;
                            }

                            ihtmlelement = ihtmlelement.parentElement;
                            continue;
                        }

                        ihtmlelement = ihtmlelement.parentElement;
                        continue;
                    }
                }

                // Elements other than FONT, and FONT elements not settled above, are judged by
                // their inline font-size only. MSHTML's style object reflects the inline style
                // attribute, so inherited sizes are found by climbing the parents in this loop.
                if (ihtmlelement.style.fontSize == null)
                {
                    ihtmlelement = ihtmlelement.parentElement;
                    continue;
                }

                // CSS keyword sizes map to fixed point values: for example, medium gives 13.5 and
                // x-large gives 24. Any other text falls through to the unit parsing below.
                string value1 = ((string) ihtmlelement.style.fontSize).ToLower();

                switch (value1)
                {
                    case "xx-small":
                        return 7.5f;
                    case "x-small":
                        return 10f;
                    case "small":
                        return 12f;
                    case "medium":
                        return 13.5f;
                    case "large":
                        return 18f;
                    case "x-large":
                        return 24f;
                    case "xx-large":
                        return 36f;
                }

                string fontSize1 = ((string) ihtmlelement.style.fontSize).ToString();
                if (string.IsNullOrEmpty(fontSize1))
                {
                    ihtmlelement = ihtmlelement.parentElement;
                    continue;
                }

                // When ParseFloatValue yields no number, the search moves on to the parent instead
                // of failing.
                var size = CssHelper.ParseFloatValue(fontSize1);
                if (!size.HasValue)
                {
                    ihtmlelement = ihtmlelement.parentElement;
                    continue;
                }

                // The unit suffix decides the conversion. pt is returned unchanged, and px is
                // scaled by StyleConstants.PointsPerInch over PixelsPerInch. em is first taken as
                // 16 pixels per em, and % is taken against a 12 point base, so 150% gives 18 and
                // 110% gives 13.2, rounded to 13. A number with no recognised suffix is returned
                // as it is.
                if (fontSize1.EndsWith("pt", StringComparison.OrdinalIgnoreCase))
                {
                    return size.Value;
                }

                if (fontSize1.EndsWith("px", StringComparison.OrdinalIgnoreCase))
                {
                    return (float)Math.Round(size.Value * StyleConstants.PointsPerInch / StyleConstants.PixelsPerInch);
                }

                if (fontSize1.EndsWith("em", StringComparison.OrdinalIgnoreCase))
                {
                    return (float)Math.Round(size.Value * 16 * StyleConstants.PointsPerInch / StyleConstants.PixelsPerInch);
                }

                if (fontSize1.EndsWith("%", StringComparison.OrdinalIgnoreCase))
                {
                    return (float)Math.Round(size.Value * 12 / 100);
                }

                return size.Value;
            }
        }

        /// <summary>
        /// Method to fetch the font-Family applicable to the IHTMLElement passed
        /// </summary>
        /// <param name="ihtmlelement"></param>
        /// <returns></returns>
        [CLSCompliant(false)]
        public string GetElementFontFamily(IHTMLElement ihtmlelement)
        {
            // Walks up from the element as GetElementFontSize does, but needs the document first:
            // without one it answers Times New Roman at once, whatever the element.
            while (true)
            {
                var htmlDocument = editorLimitedMembers.EditorWebBrowser.Document != null ? editorLimitedMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2 : null;
                if (htmlDocument == null)
                {
                    return "Times New Roman"; // Take as Times new roman, font-family
                }
                // Once past the root, the FontName command value of the current selection is used.
                // Times New Roman is returned only when that value is empty or not a string.
                if (ihtmlelement == null)
                {
                    var s = htmlDocument.queryCommandValue("FontName") as string;
                    if (!string.IsNullOrEmpty(s))
                    {
                        return s;
                    }

                    return "Times New Roman";
                }

                // A FONT element's face attribute wins when present and non-empty. An empty face
                // moves the search to the parent, and a FONT without a face attribute goes on to
                // its own inline font-family below.
                if (ihtmlelement.tagName.Equals("FONT", StringComparison.OrdinalIgnoreCase))
                {
                    var objValue = ihtmlelement.getAttribute("FACE", 0);
                    if (objValue != null)
                    {
                        var fontFamily = objValue.ToString();
                        if (string.IsNullOrEmpty(fontFamily))
                        {
                            ihtmlelement = ihtmlelement.parentElement;
                            continue;
                        }

                        return fontFamily;
                    }
                    GetElementFontFamily(ihtmlelement.parentElement);
                }

                // The inline font-family is returned as written, so a list such as Arial,
                // sans-serif comes back whole rather than reduced to one family.
                string value1 = ihtmlelement.style.fontFamily;
                if (string.IsNullOrEmpty(value1))
                {
                    ihtmlelement = ihtmlelement.parentElement;
                    continue;
                }

                return value1;
            }
        }

        /// <summary>
        /// Method to apply the font change of type specified by styleNames in the current selection
        /// of the HtmlDocument specified
        /// </summary>
        /// <param name="styleNames"></param>
        /// <param name="value"></param>
        public void ApplyStyle(StyleNames styleNames, string value)
        {
            // Returns without change when there is no document or the value is empty, so an empty
            // value cannot be used to clear a style through this method.
            var htmlDocument = editorLimitedMembers.EditorWebBrowser.Document == null ? null : editorLimitedMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2;
            if (htmlDocument == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            SelectionHelper.GetTrimmedSelectionHtml(htmlDocument, TrimDirections.Both, true);

            // htmlRange is the selection's HTML as returned by ExpandSelectionToSameText. When it
            // is empty, the caret branch at the end of the method is taken instead of the
            // selection branch.
            var htmlRange = SelectionHelper.ExpandSelectionToSameText(htmlDocument);

            // styleAsCss is the CSS property name used for every lookup and rewrite below: for
            // example, color for ForeColor and background-color for BackGroundColor.
            var styleInformation = allStyleInformation.Find(si => si.StyleName == styleNames);

            var styleAsCss = styleInformation.CssTranslation;

            // This is the element MSHTML reports for the selection. Without one there is nothing
            // to anchor the change to, so the call ends here.
            var htmlElement = MshtmlHelper.GetSelectedElement(htmlDocument);
            if (htmlElement == null)
                return;

            if (!string.IsNullOrEmpty(htmlRange))
            {
                // When the finder reports a match, the whole matched element is styled as a unit
                // instead of new markup being pasted over the selection.
                var findResult = ElementFinder.FindElement(htmlRange, htmlElement);
                if (findResult.Found)
                {
                    htmlElement = findResult.Element;
                    // Character offsets of the selection are taken now, before the DOM is
                    // rewritten. The element may be unwrapped below, and then it can no longer be
                    // selected by reference.
                    var containerStructure = SelectionHelper.GetSelectionInfo(htmlDocument, false);
                    // span, div and font receive the value on themselves. A font is first swapped
                    // for a span, and the ref parameter leaves htmlElement pointing at the new
                    // span.
                    if (IsTagKindOfContainer(Containerchildline, htmlElement.tagName))
                    {
                        if (htmlElement.tagName.Equals("font", StringComparison.OrdinalIgnoreCase))
                            HandlePropricatoryFontTagAttribute(ref htmlElement);
                        // The property is stripped from each descendant that has content, and
                        // every td inside gets a span with the new value. This way inner
                        // declarations cannot override the value set on the container.
                        htmlElement.innerHTML = ReplaceFontStyleInHtml(htmlElement.innerHTML, styleAsCss, value);
                        // If the nearest ancestor up to body or td already sets the same value,
                        // the container's own declaration is redundant, so it is removed. A
                        // container left with no inline style at all is unwrapped by replacing its
                        // outerHTML with its content. For example, a span styled color:red inside
                        // a td styled color:red loses its style and then the span itself.
                        var outputType = ValidStyleExists(htmlElement.parentElement, styleAsCss);
                        if (outputType.Found && CssHelper.AreStyleValuesEqual(value, outputType.Value, styleAsCss))
                        {
                            //Need to check the element does not have the style value to be applied in this level
                            if (CssHelper.FindStyleProperty(htmlElement.style.cssText, styleAsCss).Found)
                            {
                                RemoveValueFromElementStyle(htmlElement, styleAsCss);
                            }
                            var applyStyleToSelectionElement = false;
                            if (string.IsNullOrEmpty(htmlElement.style.cssText))
                            {
                                // After this assignment htmlElement no longer sits in the
                                // document. That is why the flag switches the reselection to the
                                // character range saved earlier.
                                htmlElement.outerHTML = htmlElement.innerHTML;
                                applyStyleToSelectionElement = true;
                            }
                            htmlCleaner.CleanUpHtmlForFonts();
                            // Any failure to select the element falls back to the saved character
                            // range, so the selection is still restored.
                            try
                            {
                                if (!applyStyleToSelectionElement)
                                {
                                    SelectionHelper.SelectElement(htmlDocument, htmlElement);
                                }
                                else
                                {
                                    SelectionHelper.SelectCharacterRange(htmlDocument, containerStructure.StartIndex, containerStructure.Length);
                                }
                            }
                            catch (Exception)
                            {
                                SelectionHelper.SelectCharacterRange(htmlDocument, containerStructure.StartIndex, containerStructure.Length);
                            }

                            return;
                        }
                        else
                        {
                            //Apply the style property to this container itself
                            ApplyStyleValueToHtmlNode(styleInformation.StyleName, htmlElement, value);
                            // The value has just been set on the container itself. The marker
                            // makes the container the selection again after cleanup.
                            ApplyChangesAndReflectContent(htmlElement, htmlDocument);
                            return;
                        }
                    }
                    // For any other matched element, ValidStyleExists checks the element and its
                    // ancestors up to body or td. If they already give the same value, nothing is
                    // changed.
                    var tagName = ValidStyleExists(htmlElement, styleAsCss);
                    if (tagName.Found && CssHelper.AreStyleValuesEqual(value, tagName.Value, styleAsCss))
                    {
                        // The Main content already has the same applicable style as the selection, no need to do anything
                        return;
                    }

                    // Table parts are styled cell by cell: the content of each td reached through
                    // tbody and tr children is wrapped in a styled span. Only td children are
                    // wrapped, so th cells are left as they are. In the table case only direct
                    // tbody and tr children are visited.
                    switch (htmlElement.tagName.ToLower())
                    {
                        case "tr":
                            {
                                var tdCollection = (IHTMLElementCollection)htmlElement.children;
                                foreach (IHTMLElement tab in tdCollection)
                                {
                                    if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                    {
                                        tab.innerHTML = InsertFontStyle(tab.innerHTML, styleAsCss, value);
                                    }
                                }
                                ApplyChangesAndReflectContent(htmlElement, htmlDocument);
                                return;
                            }
                        case "tbody":
                            {
                                var tdCollection = (IHTMLElementCollection)htmlElement.children;
                                foreach (IHTMLElement trow in tdCollection)
                                {
                                    if (trow.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                                    {
                                        var tableCell = (IHTMLElementCollection)trow.children;
                                        foreach (IHTMLElement tab in tableCell)
                                        {
                                            if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                            {
                                                tab.innerHTML = InsertFontStyle(tab.innerHTML, styleAsCss, value);
                                            }
                                        }

                                    }
                                }
                                ApplyChangesAndReflectContent(htmlElement, htmlDocument);
                                return;
                            }
                        case "table":
                            {
                                var tdCollection = (IHTMLElementCollection)htmlElement.children;
                                foreach (IHTMLElement element in tdCollection)
                                {
                                    if (element.tagName.Equals("tbody", StringComparison.OrdinalIgnoreCase))
                                    {
                                        var tableStyle = (IHTMLElementCollection)element.children;
                                        foreach (IHTMLElement trow in tableStyle)
                                        {
                                            if (trow.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                                            {
                                                var tableCell = (IHTMLElementCollection)trow.children;
                                                foreach (IHTMLElement tab in tableCell)
                                                {
                                                    if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        tab.innerHTML = InsertFontStyle(tab.innerHTML, styleAsCss, value);
                                                    }
                                                }
                                            }
                                        }
                                        // A tbody has been handled in full, so the tr test below
                                        // is skipped for it.
                                        continue;
                                    }
                                    if (element.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                                    {
                                        var tableStyle = (IHTMLElementCollection)element.children;
                                        foreach (IHTMLElement tab in tableStyle)
                                        {
                                            if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                            {
                                                tab.innerHTML = InsertFontStyle(tab.innerHTML, styleAsCss, value);
                                            }
                                        }
                                    }
                                }
                                ApplyChangesAndReflectContent(htmlElement, htmlDocument);
                                return;
                            }
                        default:
                            // Any other element keeps its tag and gets its whole content wrapped
                            // in one styled span, with the property first stripped from the
                            // content's descendants.
                            htmlElement.innerHTML = InsertFontStyle(htmlElement.innerHTML, styleAsCss, value);
                            ApplyChangesAndReflectContent(htmlElement, htmlDocument);
                            return;
                    }
                }
                else
                {
                    // No element matched the selection. If the selected element's own inline style
                    // already has this value, nothing happens. Unlike the matched path, ancestors
                    // are not consulted here.
                    var cssValue = CssHelper.FindStyleProperty(htmlElement.style.cssText, styleAsCss);
                    if (cssValue.Found && CssHelper.AreStyleValuesEqual(cssValue.Value, value, styleAsCss))
                    {
                        return;
                    }
                    // final is the selected HTML with the property removed from its descendants
                    // and each td's content wrapped. It is what gets pasted unless an execCommand
                    // route is chosen below.
                    var final = ReplaceFontStyleInHtml(htmlRange, styleAsCss, value);

                    // When the selected element is a tbody, tr or table, the value is applied with
                    // execCommand over the selection instead of pasting final.
                    if (htmlElement.tagName.Equals("tbody", StringComparison.OrdinalIgnoreCase)
                        || htmlElement.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase) ||
                        htmlElement.tagName.Equals("table", StringComparison.OrdinalIgnoreCase))
                    {
                        ApplyChangesForApplyInSelection(styleInformation, value, htmlDocument);
                        return;
                    }
                    if (htmlElement.tagName.Equals("body", StringComparison.OrdinalIgnoreCase))
                    {
                        // Under body, a selection whose HTML parses to exactly one table node also
                        // takes the execCommand route. Any other shape is pasted wrapped in a span
                        // styled with the value.
                        var htmlDoc = HtmlDocumentFactory.CreateDocument(final);
                        if (htmlDoc.DocumentNode.ChildNodes.Count == 1 &&
                            htmlDoc.DocumentNode.FirstChild.Name.Equals("table", StringComparison.OrdinalIgnoreCase))
                        {
                            ApplyChangesForApplyInSelection(styleInformation, value, htmlDocument);
                            return;
                        }

                        // uniqueHandle is true, so PasteHtmlToCurrentSelection may place the span
                        // beside the element at the selection edge instead of doing a plain paste.
                        // The keep-selected option decides whether the pasted span is reselected.
                        PasteHtmlToCurrentSelection(final, styleAsCss, value, htmlDocument,
                            editorLimitedMembers.Options.KeepTextSelectedAfterFontChange, true);
                        return;
                    }
                    PasteHtmlToCurrentSelection(final, styleAsCss, value, htmlDocument,
                        editorLimitedMembers.Options.KeepTextSelectedAfterFontChange, true);
                }
            }
            else
            {
                // Caret only, with nothing selected. td and th get their own content wrapped. tr,
                // tbody and table wrap each td they reach, as in the matched path. Any other
                // element gets a styled span holding one non-breaking space pasted at the caret,
                // with uniqueHandle false so a plain paste is used.
                switch (htmlElement.tagName.ToLower())
                {
                    case "td":
                    case "th":
                        {
                            //No point in applying style to TD/TH, cozz we are not going to apply the same to table
                            htmlElement.innerHTML = InsertFontStyle(htmlElement.innerHTML, styleAsCss, value);
                            // No selection marker is set on the table paths, so after cleanup this
                            // method does not move the selection.
                            htmlCleaner.CleanUpHtmlForFonts();
                            return;
                        }
                    case "tr":
                        {
                            var tdCollection = (IHTMLElementCollection)htmlElement.children;
                            foreach (IHTMLElement tab in tdCollection)
                            {
                                if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                {
                                    tab.innerHTML = InsertFontStyle(tab.innerHTML, styleAsCss, value);
                                }
                            }
                            htmlCleaner.CleanUpHtmlForFonts();
                            return;
                        }
                    case "tbody":
                        {
                            var tdCollection = (IHTMLElementCollection)htmlElement.children;
                            foreach (IHTMLElement trow in tdCollection)
                            {
                                if (trow.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                                {
                                    var tableCell = (IHTMLElementCollection)trow.children;
                                    foreach (IHTMLElement tab in tableCell)
                                    {
                                        if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                        {
                                            tab.innerHTML = InsertFontStyle(tab.innerHTML, styleAsCss, value);
                                        }
                                    }
                                }
                            }
                            htmlCleaner.CleanUpHtmlForFonts();
                            return;
                        }
                    case "table":
                        {
                            var tdCollection = (IHTMLElementCollection)htmlElement.children;
                            foreach (IHTMLElement element in tdCollection)
                            {
                                if (element.tagName.Equals("tbody", StringComparison.OrdinalIgnoreCase))
                                {
                                    var tableStyle = (IHTMLElementCollection)element.children;
                                    foreach (IHTMLElement trow in tableStyle)
                                    {
                                        if (trow.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                                        {
                                            var tableCell = (IHTMLElementCollection)trow.children;
                                            foreach (IHTMLElement tab in tableCell)
                                            {
                                                if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    tab.innerHTML = InsertFontStyle(tab.innerHTML, styleAsCss, value);
                                                }
                                            }
                                        }
                                    }
                                    continue;
                                }
                                if (element.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                                {
                                    var tableStyle = (IHTMLElementCollection)element.children;
                                    foreach (IHTMLElement tab in tableStyle)
                                    {
                                        if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                        {
                                            tab.innerHTML = InsertFontStyle(tab.innerHTML, styleAsCss, value);
                                        }
                                    }
                                }
                            }
                            htmlCleaner.CleanUpHtmlForFonts();
                            return;
                        }
                }
                PasteHtmlToCurrentSelection("&nbsp;", styleAsCss, value, htmlDocument,
                    editorLimitedMembers.Options.KeepTextSelectedAfterFontChange, false);
            }

        }

        /// <summary>
        /// Applies font family, font size and fore color together to the current selection
        /// </summary>
        /// <param name="fontName"></param>
        /// <param name="fontSize"></param>
        /// <param name="foreColor"></param>
        public void ApplyFontToSelection(string fontName, string fontSize, Color foreColor)
        {
            // Follows the same structure as ApplyStyle but writes three properties at once, with
            // these differences. The selection HTML comes from GetTrimmedSelectionHtml without
            // expansion. Matched span, div and font elements are restyled without comparing
            // against ancestors. The selected element's existing style is not checked before
            // pasting. The caret case pastes with uniqueHandle true.
            var htmlDocument = editorLimitedMembers.EditorWebBrowser.Document == null ? null : editorLimitedMembers.EditorWebBrowser.Document.DomDocument as IHTMLDocument2;
            if (htmlDocument == null)
            {
                return;
            }

            var htmlRange = SelectionHelper.GetTrimmedSelectionHtml(htmlDocument, TrimDirections.Both, false);
            // ColorTranslator.ToHtml gives a name for a known color such as Color.Red and #RRGGBB
            // for other colors. Color.Empty gives an empty string, which is written into the style
            // as it is.
            var fontColor = ColorTranslator.ToHtml(foreColor);

            var htmlElement = MshtmlHelper.GetSelectedElement(htmlDocument);
            if (htmlElement == null)
                return;

            if (!string.IsNullOrEmpty(htmlRange))
            {
                var findResult = ElementFinder.FindElement(htmlRange, htmlElement);
                if (findResult.Found)
                {
                    htmlElement = findResult.Element;
                    if (IsTagKindOfContainer(Containerchildline, htmlElement.tagName))
                    {
                        if (htmlElement.tagName.Equals("font", StringComparison.OrdinalIgnoreCase))
                            HandlePropricatoryFontTagAttribute(ref htmlElement);
                        // The three properties are stripped from descendants with content and then
                        // set on the container, overwriting any values it already had.
                        htmlElement.innerHTML = ReplaceFontStyleInHtml(htmlElement.innerHTML, fontName, fontSize, fontColor);
                        htmlElement.style.fontFamily = fontName;
                        htmlElement.style.fontSize = fontSize;
                        htmlElement.style.color = fontColor;
                        ApplyChangesAndReflectContent(htmlElement, htmlDocument);
                        return;
                    }

                    // Table parts and other matched elements are handled as in ApplyStyle, with
                    // InsertFontStyle writing all three properties into each wrapping span.
                    switch (htmlElement.tagName.ToLower())
                    {
                        case "tr":
                            {
                                var tdCollection = (IHTMLElementCollection)htmlElement.children;
                                foreach (IHTMLElement tab in tdCollection)
                                {
                                    if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                    {
                                        tab.innerHTML = InsertFontStyle(tab.innerHTML, fontName, fontSize, fontColor);
                                    }
                                }
                                ApplyChangesAndReflectContent(htmlElement, htmlDocument);
                                return;
                            }
                        case "tbody":
                            {
                                var tdCollection = (IHTMLElementCollection)htmlElement.children;
                                foreach (IHTMLElement trow in tdCollection)
                                {
                                    if (trow.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                                    {
                                        var tableCell = (IHTMLElementCollection)trow.children;
                                        foreach (IHTMLElement tab in tableCell)
                                        {
                                            if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                            {
                                                tab.innerHTML = InsertFontStyle(tab.innerHTML, fontName, fontSize, fontColor);
                                            }
                                        }
                                    }
                                }
                                ApplyChangesAndReflectContent(htmlElement, htmlDocument);
                                return;
                            }
                        case "table":
                            {
                                var tdCollection = (IHTMLElementCollection)htmlElement.children;
                                foreach (IHTMLElement element in tdCollection)
                                {
                                    if (element.tagName.Equals("tbody", StringComparison.OrdinalIgnoreCase))
                                    {
                                        var tableStyle = (IHTMLElementCollection)element.children;
                                        foreach (IHTMLElement trow in tableStyle)
                                        {
                                            if (trow.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                                            {
                                                var tableCell = (IHTMLElementCollection)trow.children;
                                                foreach (IHTMLElement tab in tableCell)
                                                {
                                                    if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                                    {
                                                        tab.innerHTML = InsertFontStyle(tab.innerHTML, fontName, fontSize, fontColor);
                                                    }
                                                }
                                            }
                                        }
                                        continue;
                                    }
                                    if (element.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                                    {
                                        var tableStyle = (IHTMLElementCollection)element.children;
                                        foreach (IHTMLElement tab in tableStyle)
                                        {
                                            if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                            {
                                                tab.innerHTML = InsertFontStyle(tab.innerHTML, fontName, fontSize, fontColor);
                                            }
                                        }
                                    }
                                }
                                ApplyChangesAndReflectContent(htmlElement, htmlDocument);
                                return;
                            }
                        default:
                            htmlElement.innerHTML = InsertFontStyle(htmlElement.innerHTML, fontName, fontSize, fontColor);
                            ApplyChangesAndReflectContent(htmlElement, htmlDocument);
                            return;
                    }
                }

                // No element matched. final holds the selection HTML with the three properties
                // stripped from descendants and each td's content wrapped.
                var final = ReplaceFontStyleInHtml(htmlRange, fontName, fontSize, fontColor);

                if (htmlElement.tagName.Equals("tbody", StringComparison.OrdinalIgnoreCase)
                    || htmlElement.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase) ||
                    htmlElement.tagName.Equals("table", StringComparison.OrdinalIgnoreCase))
                {
                    // Table structure takes the execCommand route, which runs FontName, ForeColor
                    // and FontSize as separate commands.
                    ApplyChangesForApplyInSelection(fontName, fontSize, fontColor, htmlDocument);
                    return;
                }
                if (htmlElement.tagName.Equals("body", StringComparison.OrdinalIgnoreCase))
                {
                    var htmlDoc = HtmlDocumentFactory.CreateDocument(final);
                    if (htmlDoc.DocumentNode.ChildNodes.Count == 1 &&
                        htmlDoc.DocumentNode.FirstChild.Name.Equals("table", StringComparison.OrdinalIgnoreCase))
                    {
                        ApplyChangesForApplyInSelection(fontName, fontSize, fontColor, htmlDocument);
                        return;
                    }

                    PasteHtmlToCurrentSelection(final, fontName, fontSize, fontColor, htmlDocument,
                        editorLimitedMembers.Options.KeepTextSelectedAfterFontChange, true);
                    return;
                }
                PasteHtmlToCurrentSelection(final, fontName, fontSize, fontColor, htmlDocument,
                    editorLimitedMembers.Options.KeepTextSelectedAfterFontChange, true);
                return;
            }

            // Caret only. The table handling matches ApplyStyle. Anywhere else, a span holding one
            // non-breaking space and all three properties is pasted.
            switch (htmlElement.tagName.ToLower())
            {
                case "td":
                case "th":
                    {
                        htmlElement.innerHTML = InsertFontStyle(htmlElement.innerHTML, fontName, fontSize, fontColor);
                        htmlCleaner.CleanUpHtmlForFonts();
                        return;
                    }
                case "tr":
                    {
                        var tdCollection = (IHTMLElementCollection)htmlElement.children;
                        foreach (IHTMLElement tab in tdCollection)
                        {
                            if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                            {
                                tab.innerHTML = InsertFontStyle(tab.innerHTML, fontName, fontSize, fontColor);
                            }
                        }
                        htmlCleaner.CleanUpHtmlForFonts();
                        return;
                    }
                case "tbody":
                    {
                        var tdCollection = (IHTMLElementCollection)htmlElement.children;
                        foreach (IHTMLElement trow in tdCollection)
                        {
                            if (trow.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                            {
                                var tableCell = (IHTMLElementCollection)trow.children;
                                foreach (IHTMLElement tab in tableCell)
                                {
                                    if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                    {
                                        tab.innerHTML = InsertFontStyle(tab.innerHTML, fontName, fontSize, fontColor);
                                    }
                                }
                            }
                        }
                        htmlCleaner.CleanUpHtmlForFonts();
                        return;
                    }
                case "table":
                    {
                        var tdCollection = (IHTMLElementCollection)htmlElement.children;
                        foreach (IHTMLElement element in tdCollection)
                        {
                            if (element.tagName.Equals("tbody", StringComparison.OrdinalIgnoreCase))
                            {
                                var tableStyle = (IHTMLElementCollection)element.children;
                                foreach (IHTMLElement trow in tableStyle)
                                {
                                    if (trow.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                                    {
                                        var tableCell = (IHTMLElementCollection)trow.children;
                                        foreach (IHTMLElement tab in tableCell)
                                        {
                                            if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                            {
                                                tab.innerHTML = InsertFontStyle(tab.innerHTML, fontName, fontSize, fontColor);
                                            }
                                        }
                                    }
                                }
                                continue;
                            }
                            if (element.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
                            {
                                var tableStyle = (IHTMLElementCollection)element.children;
                                foreach (IHTMLElement tab in tableStyle)
                                {
                                    if (tab.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
                                    {
                                        tab.innerHTML = InsertFontStyle(tab.innerHTML, fontName, fontSize, fontColor);
                                    }
                                }
                            }
                        }
                        htmlCleaner.CleanUpHtmlForFonts();
                        return;
                    }
            }
            PasteHtmlToCurrentSelection("&nbsp;", fontName, fontSize, fontColor, htmlDocument,
                editorLimitedMembers.Options.KeepTextSelectedAfterFontChange, true);
        }

        /// <summary>
        /// Replaces every font element of the collection by a span carrying the equivalent css style
        /// </summary>
        /// <param name="htmlElementCollection"></param>
        public static void ConvertFontTagsToSpans(HtmlElementCollection htmlElementCollection)
        {
            // Static, so it needs no editor instance. It rewrites the elements of the given
            // WinForms HtmlElementCollection, each treated as a FONT, and an empty collection
            // returns at once.
            if (htmlElementCollection.Count == 0)
            {
                return;
            }
            // From the end, so nested FONTs are converted before the FONT around them is replaced.
            foreach (HtmlElement element in htmlElementCollection.Cast<HtmlElement>().Reverse())
            {
                if (element == null)
                {
                    continue;
                }
                // An element with empty inner HTML leaves replacement empty, so the element is
                // removed. Whitespace-only content becomes a single non-breaking space. Other
                // content is wrapped in a span carrying the collected styles.
                var replacement = string.Empty;
                if (!string.IsNullOrEmpty(element.InnerHtml))
                {
                    if (string.IsNullOrEmpty(element.InnerHtml.Trim()))
                    {
                        replacement = "&nbsp;";
                    }
                    else
                    {
                        // Existing inline declarations are kept, and FONT attributes overwrite
                        // them key by key. For example, style color:blue together with color=red
                        // ends as color:red.
                        var styles = new Dictionary<string, string>();
                        if (!string.IsNullOrEmpty(element.Style))
                        {
                            styles = CssHelper.ParseStyleDictionary(element.Style);
                        }
                        foreach (var style in allStyleInformation)
                        {
                            if (style.EquivalentFontTagAttribute == null) continue;
                            var attributeValue = element.GetAttribute(style.EquivalentFontTagAttribute);
                            if (attributeValue == null)
                                continue;
                            var appliedStyleValue = attributeValue.ToString();
                            if (string.IsNullOrEmpty(appliedStyleValue))
                                continue;
                            // size becomes a unitless pixel number through
                            // ConvertFontTagSizeToPixels: for example, size 5 gives 24 and +1
                            // gives 18. An unreadable size falls back to 16.
                            if (style.EquivalentFontTagAttribute == "size")
                            {
                                var fontSize = ConvertFontTagSizeToPixels(appliedStyleValue);
                                if (fontSize == -1)
                                {
                                    fontSize = 16f;
                                }
                                styles[style.CssTranslation] = fontSize.ToString(CultureInfo.InvariantCulture);
                            }
                            else if (style.EquivalentFontTagAttribute == "face" && appliedStyleValue.StartsWith(FontSizeEquivalentAttribute))
                            {
                                // A face that starts with the size prefix is a font size in
                                // disguise, written by ApplyChangesForApplyInSelection. Only the
                                // text after the prefix is kept, as font-size. A face of
                                // "QuadeTiaEditorFontSize-14px" gives font-size "14px".
                                styles["font-size"] = GetFontSizeFromEquivalentValue(appliedStyleValue);
                            }
                            else
                            {
                                styles[style.CssTranslation] = appliedStyleValue;
                            }
                        }
                        if (styles.Count > 0)
                        {
                            // The span's style is rebuilt from the dictionary as property:value;
                            // pairs, and the FONT's inner HTML is placed inside unchanged.
                            var spanBuilder = new StringBuilder("<span style=\"");
                            foreach (var keyValuePair in styles)
                            {
                                spanBuilder.AppendFormat("{0}:{1};", keyValuePair.Key, keyValuePair.Value);
                            }
                            spanBuilder.AppendFormat("\">{0}</span>", element.InnerHtml);
                            replacement = spanBuilder.ToString();
                        }
                    }
                }
                // The replacement is written over the FONT itself, so the content moves out of the
                // old tag.
                element.OuterHtml = replacement;
            }
        }

        private static string GetFontSizeFromEquivalentValue(string value)
        {
            // A null input makes Regex.Match throw, and the catch then leaves fontSize null.
            // Callers therefore get null, an empty string when the prefix is missing, or the text
            // after the prefix.
            string fontSize = null;
            try
            {
                // Group 1 is everything after the prefix, so "QuadeTiaEditorFontSize-18pt" gives
                // "18pt". If the prefix is absent the match fails and the group value is an empty
                // string, not null.
                fontSize = Regex.Match(value, FontSizeEquivalentAttribute + "(.+)",
                    RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace).Groups[1].Value;
            }
            catch
            {
            }
            return fontSize;
        }

        /// <summary>
        /// objValue is concatenated as it is, so a null value gives the bare prefix.
        /// </summary>
        private static string GetFontEquivalentValue(object objValue)
        {
            return FontSizeEquivalentAttribute + objValue;
        }

        /// <summary>
        /// Sets one inline property through the MSHTML style object, replacing any value the
        /// element had. Each of the four StyleNames values has a case.
        /// </summary>
        private static void ApplyStyleValueToHtmlNode(StyleNames styleName, IHTMLElement markedHtmlElement, string value)
        {
            var elementStyle = styleName;
            switch (elementStyle)
            {
                case StyleNames.FontName:
                    markedHtmlElement.style.fontFamily = value;
                    break;
                case StyleNames.FontSize:
                    markedHtmlElement.style.fontSize = value;
                    break;
                case StyleNames.ForeColor:
                    markedHtmlElement.style.color = value;
                    break;
                case StyleNames.BackGroundColor:
                    markedHtmlElement.style.backgroundColor = value;
                    break;
            }
        }

        /// <summary>
        /// Matches the tag against the list ignoring case and surrounding spaces. A null or empty
        /// tag never matches.
        /// </summary>
        private static bool IsTagKindOfContainer(IEnumerable<string> listToCheck, string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
            {
                return false;
            }
            tagName = tagName.Trim();
            foreach (string value in listToCheck)
            {
                if (string.Equals(value.Trim(), tagName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parses the inline style, drops the named property and writes the rest back as
        /// property:value; pairs. For example, color:red;font-size:12px without color becomes
        /// font-size:12px;. When nothing is left, cssText becomes empty, which ApplyStyle then
        /// takes as the cue to unwrap the element.
        /// </summary>
        private static void RemoveValueFromElementStyle(IHTMLElement element, string styleName)
        {
            var originalKeyValue = CssHelper.ParseStyleDictionary(element.style.cssText);
            originalKeyValue.Remove(styleName);
            var styleBuilder = new StringBuilder();
            foreach (var keyValuePair in originalKeyValue)
            {
                styleBuilder.AppendFormat("{0}:{1};", keyValuePair.Key, keyValuePair.Value);
            }
            element.style.cssText = styleBuilder.ToString();
        }

        /// <summary>
        /// Returns the first inline declaration of the property found from this element upward. A
        /// stop tag's own style is checked before the search ends, so a body or td can still supply
        /// the value but nothing above it can. Reaching null or a stop tag gives Found false with a
        /// null Value.
        /// </summary>
        private static CssHelper.PropertyLookupResult ValidStyleExists(IHTMLElement markedHtmlElement, string styleAsCss)
        {
            while (true)
            {
                if (markedHtmlElement == null)
                {
                    break;
                }
                if (!string.IsNullOrEmpty(markedHtmlElement.style.cssText))
                {
                    var output1 = CssHelper.FindStyleProperty(markedHtmlElement.style.cssText, styleAsCss);
                    if (output1.Found)
                    {
                        return output1;
                    }
                }
                if (IsTagKindOfContainer(WithChildEndLine, markedHtmlElement.tagName))
                {
                    break;
                }
                markedHtmlElement = markedHtmlElement.parentElement;
            }
            return new CssHelper.PropertyLookupResult { Found = false, Value = null };
        }

        /// <summary>
        /// Marks newSelection, runs the font cleanup, then lets RemoveAttributeInHtml find the
        /// marked element by scanning the document, remove the mark and select it. The element is
        /// found by its attribute rather than through the newSelection reference.
        /// </summary>
        private void ApplyChangesAndReflectContent(IHTMLElement newSelection, IHTMLDocument2 htmlDocument)
        {
            // The flag 1 makes MSHTML treat the attribute name as case-sensitive. The value true
            // is read back as text and compared ignoring case.
            newSelection.setAttribute(SelectionPending, true, 1);
            htmlCleaner.CleanUpHtmlForFonts();
            RemoveAttributeInHtml(htmlDocument);
        }

        /// <summary>
        /// Applies one property with the browser's execCommand over the current selection, then
        /// saves the selection's character offsets, runs cleanup and reselects by those offsets.
        /// The selection is therefore restored by position rather than by node.
        /// </summary>
        private void ApplyChangesForApplyInSelection(FontStyleMapping styleInformation, string value, IHTMLDocument2 htmlDocument)
        {
            if (htmlDocument == null)
            {
                return;
            }
            if (styleInformation.StyleName == StyleNames.FontSize)
            {
                //this font size has to be applied using the www.w3.org font size names
                var fontSize = GetFontEquivalentValue(value);
                // Font size is routed through the FontName command because that command accepts a
                // free-form value and carries it into a face attribute. The value is tagged with
                // the FontSizeEquivalentAttribute prefix. ConvertFontTagsToSpans later spots that
                // prefix and turns it back into font-size. For example, "14px" becomes face
                // "QuadeTiaEditorFontSize-14px" and ends up as font-size:14px.
                htmlDocument.execCommand("FontName", true, fontSize);
                // Offsets are read after the command and before cleanup, and SelectCharacterRange
                // then restores that stretch of text.
                var selectionInfo = SelectionHelper.GetSelectionInfo(htmlDocument, false);
                htmlCleaner.CleanUpHtmlForFonts();
                SelectionHelper.SelectCharacterRange(htmlDocument, selectionInfo.StartIndex, selectionInfo.Length);
                return;
            }

            // Other styles use the command name from their mapping row, such as ForeColor or
            // BackColor, with the value passed as given.
            var styleValue = styleInformation.EquivalentExecCommand;
            htmlDocument.execCommand(styleValue, true, value);
            var selectionInfo1 = SelectionHelper.GetSelectionInfo(htmlDocument, false);
            htmlCleaner.CleanUpHtmlForFonts();
            SelectionHelper.SelectCharacterRange(htmlDocument, selectionInfo1.StartIndex, selectionInfo1.Length);
        }

        /// <summary>
        /// Unlike the single-style overload, the offsets are saved before any command runs.
        /// FontName and ForeColor are applied and cleaned up before FontSize, and a second cleanup
        /// follows. fontSize is handed to the FontSize command unchanged.
        /// </summary>
        private void ApplyChangesForApplyInSelection(string fontName, string fontSize, string foreColor, IHTMLDocument2 htmlDocument)
        {
            var selectionInfo = SelectionHelper.GetSelectionInfo(htmlDocument, false);
            if (htmlDocument != null)
            {
                htmlDocument.execCommand("FontName", true, fontName);
            }
            if (htmlDocument != null)
            {
                htmlDocument.execCommand("ForeColor", true, foreColor);
            }
            htmlCleaner.CleanUpHtmlForFonts();
            if (htmlDocument != null)
            {
                htmlDocument.execCommand("FontSize", true, fontSize);
            }
            htmlCleaner.CleanUpHtmlForFonts();
            SelectionHelper.SelectCharacterRange(htmlDocument, selectionInfo.StartIndex, selectionInfo.Length);
        }

        /// <summary>
        /// Wraps the HTML in a span styled with one property, adding the selection marker when
        /// keepSelected is true: for example, color and red give a span with style color:red;. Any
        /// exception is swallowed, so the caller cannot tell whether the paste happened.
        /// </summary>
        private void PasteHtmlToCurrentSelection(string valueToBePasted, string styleName, string styleValue, IHTMLDocument2 htmlDocument, bool keepSelected, bool uniqueHandle)
        {

            try
            {
                var formattedHtml = string.Format("<span style=\"{0}:{1};\" {2}>{3}</span>", styleName, styleValue,
                    keepSelected ? SelectionPendingAttr : string.Empty, valueToBePasted);

                PasteHtmlToCurrentSelection(htmlDocument, formattedHtml, uniqueHandle);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Three-property form of the overload above, writing font-family, font-size and color in
        /// that order, with the same marker rule and the same swallowed exceptions.
        /// </summary>
        private void PasteHtmlToCurrentSelection(string valueToBePasted, string fontName, string fontSize, string foreColor, IHTMLDocument2 htmlDocument, bool keepSelected, bool uniqueHandle)
        {

            try
            {
                var formattedHtml = string.Format("<span style=\"{0}:{1};{2}:{3};{4}:{5};\" {6}>{7}</span>", "font-family", fontName,
                    "font-size", fontSize, "color", foreColor,
                    keepSelected ? SelectionPendingAttr : string.Empty, valueToBePasted);

                PasteHtmlToCurrentSelection(htmlDocument, formattedHtml, uniqueHandle);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Pastes html at the selection. With uniqueHandle, a selection that starts before, or ends
        /// after, the element holding its other end is handled differently. It is deleted first,
        /// and the span is then placed beside the outermost element at that edge instead of inside
        /// it.
        /// </summary>
        private void PasteHtmlToCurrentSelection(IHTMLDocument2 htmlDocument, string html, bool uniqueHandle)
        {
            var range = htmlDocument.selection.createRange() as IHTMLTxtRange;
            if (range == null)
            {
                return;
            }
            // Collapsed copies of the start and end points are used only to find the element that
            // contains each end.
            var rangeStart = range.duplicate(); rangeStart.collapse(true);
            var rangeEnd = range.duplicate(); rangeEnd.collapse(false);
            var startFlag = false;
            // Container is denoting what element contains this range tag, basically parent
            var container = rangeEnd.parentElement();
            // containerRange covers exactly the text of the end point's container, for the
            // comparison below.
            var containerRange = range.duplicate();
            containerRange.moveToElementText(container);
            // startFlag means the selection begins before the text of the element holding its end,
            // crossing into that element from outside. A negative result means the selection's
            // start lies before the container's start.
            if (range.compareEndPoints("StartToStart", containerRange) < 0)
            {
                startFlag = true;
            }

            var endFlag = false;
            // endFlag is checked only when startFlag is false. It means the selection ends after
            // the text of the element holding its start.
            if (!startFlag)
            {
                var rangeStartContainer = rangeStart.parentElement();
                var containerRangeOfStartRange = range.duplicate();
                containerRangeOfStartRange.moveToElementText(rangeStartContainer);
                if (range.compareEndPoints("EndToEnd", containerRangeOfStartRange) > 0)
                {
                    endFlag = true;
                }
            }
            var htmlManipulated = false;
            if (uniqueHandle)
            {
                IHTMLElement rangeParent = null;
                // The selection's parent is read before Delete changes the selection. It bounds
                // the upward search in SetParentRelative.
                if (startFlag || endFlag)
                    rangeParent = range.parentElement();
                // The selected content is removed first, so the helper below works from the point
                // the deletion leaves behind.
                htmlDocument.execCommand("Delete", true, null);

                if (startFlag)
                {
                    var outerLevelElement = SetParentRelative(htmlDocument, rangeParent);

                    // The outermost element that starts at that point, below rangeParent, gets the
                    // span placed in front of it by rewriting its outerHTML. A TD is never
                    // rewritten, and an element with empty innerHTML is replaced by the span
                    // alone.
                    if (outerLevelElement != null &&
                        string.Compare(outerLevelElement.tagName, "TD", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        if (!string.IsNullOrEmpty(outerLevelElement.innerHTML))
                        {
                            html += outerLevelElement.outerHTML;
                        }
                        outerLevelElement.outerHTML = html;
                        htmlManipulated = true;
                    }
                }
                else if (endFlag)
                {
                    // Mirror case: the outermost element ending at that point is kept in front of
                    // the span, so the span follows it.
                    var outerLevelElement = SetParentRelative(htmlDocument, rangeParent, false);

                    if (outerLevelElement != null &&
                        string.Compare(outerLevelElement.tagName, "TD", StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        if (!string.IsNullOrEmpty(outerLevelElement.innerHTML))
                        {
                            html = outerLevelElement.outerHTML + html;
                        }
                        outerLevelElement.outerHTML = html;
                        htmlManipulated = true;
                    }
                }
            }

            // A plain paste is used whenever no edge element was rewritten: uniqueHandle false,
            // neither flag set, no element found, or the element found was a TD.
            if (!htmlManipulated)
            {
                MshtmlHelper.PasteHtmlAtSelection(htmlDocument, html, true);
            }
            // Cleanup runs, and the marked span, if the marker was written, becomes the selection.
            htmlCleaner.CleanUpHtmlForFonts();
            RemoveAttributeInHtml(htmlDocument);
        }

        /// <summary>
        /// Text without any &lt; is returned untouched. Otherwise it is parsed with HtmlAgilityPack
        /// and the property is stripped from elements with non-blank content. Each td's content is
        /// then wrapped in a span with the new value, so a td holding a with color red gives a td
        /// holding a span styled color:red around a. Parse or replace errors return the original
        /// text.
        /// </summary>
        private string ReplaceFontStyleInHtml(string originalText, string styleName, string styleValue)
        {
            if (originalText.Contains("<"))
            {
                // Try to repair the original text with html agility pack.
                try
                {
                    var doc = HtmlDocumentFactory.CreateDocument(originalText);
                    HaveLastStyleValueActivated(doc.DocumentNode.ChildNodes, styleName);
                    var docfinal = doc.DocumentNode.OuterHtml;
                    // The pattern is lazy and Singleline, so it spans line breaks but stops at the
                    // first closing td. An empty td does not match, because the content group
                    // needs at least one character.
                    docfinal = Regex.Replace(docfinal, @"(<td[^>]*>)(.+?)(</td>)",
      string.Format("$1<span style=\"{0}:{1}\">$2</span>$3", styleName, styleValue),
          RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline);
                    return docfinal;
                }
                catch (Exception)
                {
                }
            }

            return originalText;
        }
        /// <summary>
        /// Three-property version of the method above. Null input gives an empty string, and the
        /// span written into each td carries font-family, font-size and color.
        /// </summary>
        private string ReplaceFontStyleInHtml(string originalText, string fontName, string fontSize, string fontColor)
        {
            if (originalText == null)
            {
                return string.Empty;
            }
            if (originalText.Contains("<"))
            {
                // Try to repair the original text with html agility pack.
                try
                {
                    var doc = HtmlDocumentFactory.CreateDocument(originalText);
                    HaveLastStyleValueActivated(doc.DocumentNode.ChildNodes);
                    var docfinal = doc.DocumentNode.OuterHtml;
                    docfinal = Regex.Replace(docfinal, @"(<td[^>]*>)(.+?)(</td>)",
      string.Format("$1<span style=\"{0}:{1};{2}:{3};{4}:{5};\">$2</span>$3", "font-family", fontName,
      "font-size", fontSize, "color", fontColor),
          RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.Singleline);
                    return docfinal;
                }
                catch (Exception)
                {
                }
            }

            return originalText;
        }

        /// <summary>
        /// Wraps the whole content, after the three properties are stripped from it, in one span
        /// carrying font-family, font-size and color. Null gives an empty string with no span.
        /// </summary>
        private string InsertFontStyle(string valueToBePasted, string fontName, string fontSize, string fontColor)
        {
            if (valueToBePasted == null)
            {
                return string.Empty;
            }
            var styleAmendedString = ReplaceFontStyleInHtml(valueToBePasted, fontName, fontSize, fontColor);
            return string.Format("<span style=\"{0}:{1};{2}:{3};{4}:{5};\">{6}</span>", "font-family", fontName,
                                "font-size", fontSize, "color", fontColor, styleAmendedString);

        }
        /// <summary>
        /// Single-property version: plain text x with color red becomes x inside a span styled
        /// color:red;, since text without tags passes through ReplaceFontStyleInHtml unchanged.
        /// </summary>
        private string InsertFontStyle(string valueToBePasted, string styleName, string styleValue)
        {
            if (valueToBePasted == null)
            {
                return string.Empty;
            }

            var styleAmendedString = ReplaceFontStyleInHtml(valueToBePasted, styleName, styleValue);
            return string.Format("<span style=\"{0}:{1};\">{2}</span>",
                               styleName, styleValue, styleAmendedString);

        }
        /// <summary>
        /// Recursive walk that removes one CSS property from the inline style of elements below the
        /// given nodes, first turning FONT nodes into spans so their attributes become style.
        /// Elements with blank content are skipped, together with their children. Each call has its
        /// own try, so an error is reported through ErrorEventFireMethod and ends only that level's
        /// loop.
        /// </summary>
        private void HaveLastStyleValueActivated(IEnumerable<HtmlNode> childNodes, string styleToBeRetained)
        {
            try
            {
                foreach (var child in childNodes)
                {
                    if (child.NodeType == HtmlNodeType.Element && !string.IsNullOrEmpty(child.InnerHtml.Trim()))
                    {
                        // The FONT is converted first, so a color or face attribute that becomes
                        // style is then removed by this same pass.
                        if (child.Name.Equals("font", StringComparison.OrdinalIgnoreCase))
                            HandlePropricatoryFontSizeAttribute(child);
                        if (child.Attributes["style"] != null)
                        {
                            //The style applicably on that node is cleaned and restored with respective value
                            var output1 = CssHelper.FindStyleProperty(child.Attributes["style"].Value, styleToBeRetained);
                            if (output1.Found)
                            {
                                var originalKeyValue = CssHelper.ParseStyleDictionary(child.Attributes["style"].Value);
                                // When the found property is the only declaration, the style
                                // attribute is removed entirely rather than left empty.
                                if (originalKeyValue.Count == 1)
                                {
                                    child.Attributes.Remove("style");
                                }
                                else
                                {
                                    originalKeyValue.Remove(styleToBeRetained);
                                    var styleBuilder = new StringBuilder();
                                    foreach (var keyValuePair in originalKeyValue)
                                    {
                                        styleBuilder.AppendFormat("{0}:{1};", keyValuePair.Key, keyValuePair.Value);
                                    }
                                    child.Attributes["style"].Value = styleBuilder.ToString();
                                }
                            }
                        }

                        if (child.HasChildNodes)
                        {
                            HaveLastStyleValueActivated(child.ChildNodes, styleToBeRetained);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                editorLimitedMembers.ErrorEventFireMethod(new ErrorEventArgs(
                    "Error occurred while clearing style value from nodes. " + ex.Message) { Exception = ex });
            }
        }
        /// <summary>
        /// Same walk as the overload above, but it removes font-family, font-size and color
        /// together and keeps every other declaration. For example, color:red;margin:0 becomes
        /// margin:0;, and a style holding only those three is removed.
        /// </summary>
        private void HaveLastStyleValueActivated(IEnumerable<HtmlNode> childNodes)
        {
            try
            {
                foreach (var child in childNodes)
                {
                    if (child.NodeType == HtmlNodeType.Element && !string.IsNullOrEmpty(child.InnerHtml.Trim()))
                    {
                        if (child.Name.Equals("font", StringComparison.OrdinalIgnoreCase))
                            HandlePropricatoryFontSizeAttribute(child);
                        if (child.Attributes["style"] != null)
                        {
                            var output = CssHelper.ParseStyleDictionary(child.Attributes["style"].Value);
                            var outputScript = new StringBuilder();
                            foreach (var outputs in output)
                            {
                                if (!outputs.Key.Equals("font-family", StringComparison.OrdinalIgnoreCase)
                                    && !outputs.Key.Equals("font-size", StringComparison.OrdinalIgnoreCase) &&
                                    !outputs.Key.Equals("color", StringComparison.OrdinalIgnoreCase))
                                {
                                    outputScript.AppendFormat("{0}:{1};", outputs.Key, outputs.Value);
                                }
                            }
                            if (outputScript.Length == 0)
                            {
                                child.Attributes.Remove("style");
                            }
                            else
                            {
                                child.Attributes["style"].Value = outputScript.ToString();
                            }
                        }

                        if (child.HasChildNodes)
                        {
                            HaveLastStyleValueActivated(child.ChildNodes);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                editorLimitedMembers.ErrorEventFireMethod(new ErrorEventArgs(
                    "Error occurred while clearing style value from nodes. " + ex.Message) { Exception = ex });
            }
        }
        #region Font Size Helpers

        /// <summary>
        /// Maps an HTML FONT size to a unitless pixel number, with 3 as the base for relative
        /// values: 1 gives 10, 3 gives 16, 6 gives 32, and +1 becomes 4, giving 18. Values under -2
        /// give 9 before the offset is added, results of 7 or more give 48, and anything that is
        /// not an integer gives -1.
        /// </summary>
        private static float ConvertFontSizeFromValue(string fontSize)
        {
            if (string.IsNullOrEmpty(fontSize))
            {
                return -1f;
            }

            if (string.IsNullOrEmpty(fontSize.Trim()))
            {
                return -1f;
            }
            //Font size tag assumes the default font size is 3
            int value;
            if (!int.TryParse(fontSize, out value))
            {
                return -1;
            }
            if (value < -2)
            {
                return 9;
            }
            if (fontSize.StartsWith("+") || fontSize.StartsWith("-"))
            {
                value += 3;
            }
            if (value >= 7)
            {
                return 48;
            }
            switch (value)
            {
                case 0:
                    return 9;
                case 1:
                    return 10;
                case 2:
                    return 13;
                case 3:
                    return 16;
                case 4:
                    return 18;
                case 5:
                    return 24;
                case 6:
                    return 32;
            }
            return -1;
        }

        /// <summary>
        /// Same mapping and edge rules as ConvertFontSizeFromValue. ConvertFontTagsToSpans and
        /// HandlePropricatoryFontSizeAttribute call this one.
        /// </summary>
        private static float ConvertFontTagSizeToPixels(string fontSize)
        {
            if (string.IsNullOrEmpty(fontSize))
            {
                return -1f;
            }

            if (string.IsNullOrEmpty(fontSize.Trim()))
            {
                return -1f;
            }
            //Font size tag assumes the default font size is 3
            int value;
            if (!int.TryParse(fontSize, out value))
            {
                return -1;
            }
            if (value < -2)
            {
                return 9;
            }
            if (fontSize.StartsWith("+") || fontSize.StartsWith("-"))
            {
                value += 3;
            }
            if (value >= 7)
            {
                return 48;
            }
            switch (value)
            {
                case 0:
                    return 9;
                case 1:
                    return 10;
                case 2:
                    return 13;
                case 3:
                    return 16;
                case 4:
                    return 18;
                case 5:
                    return 24;
                case 6:
                    return 32;
            }
            return -1;
        }

        /// <summary>
        /// Same parsing and relative-size rules, but the results are points. 1 gives 7.5, 3 gives
        /// 12, 4 gives 13.5 and 6 gives 24, while 7 or more gives 36 and below -2 gives 7. For
        /// example, -1 becomes 2 and gives 10.
        /// </summary>
        private static float ConvertFontSizeFromValueAsPoints(string fontSize)
        {
            if (string.IsNullOrEmpty(fontSize))
            {
                return -1f;
            }

            if (string.IsNullOrEmpty(fontSize.Trim()))
            {
                return -1f;
            }
            //Font size tag assumes the default font size is 3
            int value;
            if (!int.TryParse(fontSize, out value))
            {
                return -1;
            }
            if (value < -2)
            {
                return 7;
            }
            if (fontSize.StartsWith("+") || fontSize.StartsWith("-"))
            {
                value += 3;
            }
            if (value >= 7)
            {
                return 36;
            }
            switch (value)
            {
                case 0:
                    return 7;
                case 1:
                    return 7.5f;
                case 2:
                    return 10;
                case 3:
                    return 12;
                case 4:
                    return 13.5f;
                case 5:
                    return 18;
                case 6:
                    return 24;
            }
            return -1;
        }

        /// <summary>
        /// Turns an HtmlAgilityPack FONT node into a span in place, removing its face, size and
        /// color attributes. Each is added to the style only when the style does not already
        /// declare that property, so an existing inline value wins. size becomes a unitless pixel
        /// number with 16 as the fallback. For example, size 5 with color red and style color:blue
        /// ends as style color:blue;font-size:24;.
        /// </summary>
        private static void HandlePropricatoryFontSizeAttribute(HtmlNode child)
        {
            child.Name = "span";
            var styleBuilder = new StringBuilder();
            //If the style value is already existing don't overwrite
            var styleTagInChildNode = child.Attributes["style"] == null ? new Dictionary<string, string>() : CssHelper.ParseStyleDictionary(child.Attributes["style"].Value);
            foreach (var style in allStyleInformation)
            {
                if (style.EquivalentFontTagAttribute == null ||
                    child.Attributes[style.EquivalentFontTagAttribute] == null) continue;
                if (styleTagInChildNode.Count == 0 || !styleTagInChildNode.ContainsKey(style.CssTranslation))
                {
                    var originalStyleValue = child.Attributes[style.EquivalentFontTagAttribute].Value;
                    string finalValue;
                    if (style.StyleName == StyleNames.FontSize)
                    {
                        var fonSize = ConvertFontTagSizeToPixels(originalStyleValue);
                        finalValue = fonSize != -1 ? fonSize.ToString(CultureInfo.InvariantCulture) : 16.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        finalValue = originalStyleValue;
                    }
                    if (!string.IsNullOrEmpty(finalValue))
                    {
                        styleBuilder.AppendFormat("{0}:{1};", style.CssTranslation, finalValue);
                    }
                }
                child.Attributes.Remove(style.EquivalentFontTagAttribute);
            }
            // A style attribute is always present afterwards, possibly empty, and new declarations
            // are appended after a ; separator.
            if (child.Attributes["style"] == null)
            {
                child.Attributes.Add("style", styleBuilder.ToString());
            }
            else
            {
                var existingValue = child.Attributes["style"].Value;
                if (string.IsNullOrEmpty(existingValue))
                {
                    child.Attributes["style"].Value = styleBuilder.ToString();
                }
                else
                {
                    if (!existingValue.EndsWith(";"))
                    {
                        existingValue += ";";
                    }

                    existingValue += styleBuilder.ToString();
                    child.Attributes["style"].Value = existingValue;
                }
            }
        }
        #endregion Font Size Helpers

        #region Conversion Helpers

        /// <summary>
        /// AS the font tag attribute can contain only few defined value as per w3.org specification,
        /// mapping the other enumerated attribute to these values
        /// </summary>
        /// <param name="htmlElement"></param>
        private static void HandlePropricatoryFontTagAttribute(ref IHTMLElement htmlElement)
        {
            // A new SPAN gets the FONT's inner HTML and every specified attribute except face,
            // size and color. Inline declarations and FONT attributes are then merged with the
            // attributes winning, the opposite of the node version. Only font-family, font-size
            // and color are set on the span's style. size goes through ConvertFontSizeFromValue,
            // so 4 gives 18, with 16 as the fallback.
            var doc = htmlElement.document as IHTMLDocument2;
            if (doc == null)
            {
                return;
            }

            var newElement = doc.createElement("SPAN");
            newElement.innerHTML = htmlElement.innerHTML;

            var htmlDomNode = htmlElement as IHTMLDOMNode;

            if (htmlDomNode != null)
            {
                var iHtmlAttributeCollection = htmlDomNode.attributes as IHTMLAttributeCollection;
                if (iHtmlAttributeCollection != null)
                    foreach (IHTMLDOMAttribute attribute in iHtmlAttributeCollection)
                    {
                        // specified is true only for attributes actually present on the tag, so
                        // the defaults MSHTML lists for every element are not copied.
                        if (attribute.specified)
                        {
                            if (!allStyleInformation.Exists(si => string.Compare(attribute.nodeName,
                                si.EquivalentFontTagAttribute, StringComparison.OrdinalIgnoreCase) == 0))
                            {
                                newElement.setAttribute(attribute.nodeName, attribute.nodeValue, 1);
                            }
                        }
                    }
            }

            //Optimize the fonts tags as w3.ord font attribute tags
            var originalStyles = !string.IsNullOrEmpty(htmlElement.style.cssText) ? CssHelper.ParseStyleDictionary(htmlElement.style.cssText) : new Dictionary<string, string>();
            foreach (var style in allStyleInformation)
            {
                if (style.EquivalentFontTagAttribute == null) continue;
                var styleValue = htmlElement.getAttribute(style.EquivalentFontTagAttribute, 0);
                if (styleValue == null)
                    continue;
                var appliedStyleValue = styleValue.ToString();
                if (string.IsNullOrEmpty(appliedStyleValue))
                    continue;
                //As the font size tag attribute is a special for the purpose of compatibility purpose
                if (style.EquivalentFontTagAttribute == "size")
                {
                    var cav = ConvertFontSizeFromValue(appliedStyleValue);
                    var finalValue = cav == -1 ? 16 : cav;
                    originalStyles[style.CssTranslation] = finalValue.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    originalStyles[style.CssTranslation] = appliedStyleValue;
                }
            }

            foreach (var keyvaluePair in originalStyles)
            {
                switch (keyvaluePair.Key)
                {
                    case "font-family":
                        newElement.style.fontFamily = keyvaluePair.Value;
                        break;
                    case "font-size":
                        newElement.style.fontSize = keyvaluePair.Value;
                        break;
                    case "color":
                        newElement.style.color = keyvaluePair.Value;
                        break;
                }
            }
            // The span replaces the FONT in its parent, and the ref argument is updated so the
            // caller goes on styling the span. If replaceChild throws, htmlElement keeps pointing
            // at the original FONT.
            try
            {
                var parentNode = htmlElement.parentElement as IHTMLDOMNode;
                if (parentNode != null)
                    parentNode.replaceChild(newElement as IHTMLDOMNode, htmlDomNode);
                htmlElement = newElement;
            }
            catch
            {
                //cause there is virtually no chance of  this exception to be handled well.
            }
        }

        #endregion Conversion Helpers

        #region Selection Content Helpers

        /// <summary>
        /// Climbs from the element MSHTML reports for the selection. While an element's text starts
        /// exactly at the selection's start (or, with fromStart false, ends at its end), it records
        /// that element and moves to its parent. It stops at HTML, at markedHtmlElement or just
        /// below it, or at the first element whose boundary differs. It returns the last element
        /// recorded, or null when the first one already differs.
        /// </summary>
        private IHTMLElement SetParentRelative(IHTMLDocument2 htmlDocument, IHTMLElement markedHtmlElement, bool fromStart = true)
        {
            IHTMLElement parentStructureElement = null;
            var documentRange = (IHTMLTxtRange)htmlDocument.selection.createRange();
            var liveElement = MshtmlHelper.GetSelectedElement(htmlDocument);
            while (liveElement != null)
            {
                if (string.Compare(liveElement.tagName, "HTML", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    break;
                }
                if (liveElement == markedHtmlElement)
                {
                    break;
                }
                var rangeToBeCompared = documentRange.duplicate();
                rangeToBeCompared.moveToElementText(liveElement);
                if (
                    rangeToBeCompared.compareEndPoints(fromStart ? "StartToStart" : "EndToEnd", documentRange)
                    == 0)
                {
                    parentStructureElement = liveElement;
                    if (liveElement.parentElement == markedHtmlElement)
                    {
                        break;
                    }
                    liveElement = liveElement.parentElement;
                    continue;
                }
                liveElement = null;
            }
            return parentStructureElement;
        }

        #endregion Selection Content Helpers

        #region Clean Up

        /// <summary>
        /// Scans every element in the body for selectionPending equal to true, ignoring case, then
        /// removes the attribute from the first one found and selects it. With no body, or no
        /// marked element, nothing is selected.
        /// </summary>
        private static void RemoveAttributeInHtml(IHTMLDocument2 htmlDocument)
        {
            var all = htmlDocument == null || htmlDocument.body == null ? null : htmlDocument.body.all as IHTMLElementCollection;
            if (all == null)
            {
                return;
            }
            foreach (IHTMLElement element in all)
            {
                var value = element.getAttribute(SelectionPending, 0);
                if (value != null && value.ToString().Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    element.removeAttribute(SelectionPending, 0);
                    SelectionHelper.SelectElement(htmlDocument, element);
                    break;
                }
            }
        }

        #endregion Clean Up

        #endregion Methods

        #region Nested Classes

        /// <summary>
        /// Elements which will effect the style property
        /// </summary>
        public enum StyleNames
        {
            FontName,
            FontSize,
            ForeColor,
            BackGroundColor
        }

        /// <summary>
        /// Plain data row of the mapping list. EquivalentFontTagAttribute is null where a style has
        /// no FONT attribute, and code that converts FONT attributes checks for that null.
        /// </summary>
        private class FontStyleMapping
        {
            public StyleNames StyleName { get; set; }
            public string CssTranslation { get; set; }
            public string EquivalentFontTagAttribute { get; set; }
            public string EquivalentExecCommand { get; set; }
        }

        #endregion Nested Classes
    }
}
