/*
 * Helpers for reading and changing table cells in an HTML editor. String helpers use regular
 * expressions on style attributes and on the first table row to find one border width shared by
 * all four sides and all cells. DOM helpers walk up mshtml and WinForms element trees to the
 * enclosing cell, row, section or table, and step between neighbouring cells. SelectCell
 * highlights a cell by stamping it with a data-SelectedCell marker and keeping its previous inline
 * style in data-CellOriginalStyle. The restore, unselect and read methods depend on those two
 * attributes. The caret helpers read and restore the selection position through mshtml text
 * ranges.
 */
using System;
using System.Text.RegularExpressions;
using mshtml;
using System.Windows.Forms;
using HtmlAgilityPack;

namespace App.TableCellStyles
{
    internal static class TableCellHelper
    {
        /// <summary>
        /// Returns a width only when all four sides resolve to the same pixel value. Example:
        /// "border-width:2px;" gives 2 for every side, because that shorthand is checked before any
        /// per-side property. The input must contain a style="..." attribute. Without one, the
        /// style value is null, the border lookups catch the resulting error, and the method
        /// returns null.
        /// </summary>
        public static int? GetUniformBorderWidth(string style)
        {
            if (style == null)
            {
                return null;
            }

            style = style.Trim();
            string styleValue = GetStyleAttributeValue(style);

            int? borderTop = GetBorderWidthInternal(styleValue, "top");
            int? borderRight = GetBorderWidthInternal(styleValue, "right");
            int? borderBottom = GetBorderWidthInternal(styleValue, "bottom");
            int? borderLeft = GetBorderWidthInternal(styleValue, "left");


            if (borderTop.HasValue && borderRight.HasValue && borderBottom.HasValue && borderLeft.HasValue)
            {
                int borderTopValue = borderTop.Value;
                if (borderRight.Value == borderTopValue &&
                    borderBottom.Value == borderTopValue &&
                    borderLeft.Value == borderTopValue)
                {
                    return borderTopValue;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks only at the cells of the first tr found in the markup. Every td must have one
        /// uniform width, and all of them must share the same width. A cell without a width on each
        /// side, with unequal sides, or with a width that differs from the first nonzero one makes
        /// the result null. A table with no row, or with no td in its first row, also gives null.
        /// </summary>
        public static int? GetTableBorderWidth(string htmlTable)
        {
            if (htmlTable == null)
            {
                return null;
            }

            htmlTable = htmlTable.Trim();
            string tdHtml = GetFirstCellHtmlFromTableHtml(htmlTable);
            if (tdHtml == null)
            {
                return null;
            }

            // Lazy match from each <td to the next </td>. The negated character class lets a match
            // span newlines.
            MatchCollection mc = Regex.Matches(tdHtml, @"<td[^\xFF]*?</td>", RegexOptions.IgnoreCase);

            int borderWidth = 0;

            if (mc.Count > 0)
            {
                int f標準 = 0;
                foreach (Match m in mc)
                {
                    string std = GetStyleAttributeValue(m.Value);

                    int? borderTop = GetBorderWidthInternal(std, "top");
                    int? borderRight = GetBorderWidthInternal(std, "right");
                    int? borderBottom = GetBorderWidthInternal(std, "bottom");
                    int? borderLeft = GetBorderWidthInternal(std, "left");

                    if (borderTop.HasValue && borderRight.HasValue && borderBottom.HasValue && borderLeft.HasValue)
                    {
                        int borderTopValue = borderTop.Value;
                        if (borderRight.Value != borderTopValue ||
                            borderBottom.Value != borderTopValue)
                        {
                            return null;
                        }

                        if (borderLeft.Value != borderTopValue)
                        {
                            return null;
                        }

                        // The first nonzero width becomes the reference that every later cell is
                        // compared with.
                        if (borderWidth == 0)
                        {
                            f標準 = borderWidth = borderTopValue;
                        }

                        if (borderTopValue != borderWidth)
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                return f標準;

            }
            return null;
        }
        
        /// <summary>
        /// Extracts the first style attribute in double or single quotes and trims it. It then
        /// ensures a trailing semicolon, so the border patterns can end on ';'. Returns null when
        /// there is no style attribute or the match fails.
        /// </summary>
        private static string GetStyleAttributeValue(string html)
        {
            try
            {
                Match styleMatch = Regex.Match(html, @"(style=""(?<Style>[^\xFF]*?)"")|(style='(?<Style>[^\xFF]*?)')", RegexOptions.IgnoreCase);
                if (styleMatch.Success)
                {
                    string styleValue = Convert.ToString(styleMatch.Groups["Style"].Value).Trim();
                    if (!styleValue.EndsWith(";"))
                    {
                        styleValue += ";";
                    }

                    return styleValue;
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Tries four patterns in order: the border shorthand, border-width,
        /// border-&lt;side&gt;-width, then border-&lt;side&gt;. It returns the first number before
        /// px. The first two patterns ignore the side, so such a shorthand anywhere in the style
        /// decides every side. Example: for "border-top:1px solid;" and side top, the fourth
        /// pattern captures the declaration and the inner search returns 1. A null style, or a
        /// number too large for Int32, ends in the catch and gives null.
        /// </summary>
        private static int? GetBorderWidthInternal(string style, string border)
        {
            try
            {
                Match match = Regex.Match(style, @"border[\s]*?:([^\xFF]*?)(?<BorderWidth>[\d]+)px[\s]*(;|""!')", RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    return Convert.ToInt32(match.Groups["BorderWidth"].Value);
                }

                match = Regex.Match(style, @"border-width[\s]*?:([^\xFF]*?)(?<BorderWidth>[\d]+)px[\s]*(;|""!')", RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    return Convert.ToInt32(match.Groups["BorderWidth"].Value);
                }

                match = Regex.Match(style, @"border-" + border + @"-width[\s]*?:([^\xFF]*?)(?<BorderWidth>[\d]+)px[\s]*(;|""!')", RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    return Convert.ToInt32(match.Groups["BorderWidth"].Value);
                }

                match = Regex.Match(style, 
                                    @"border-" + border + @"[\s]*?:([^\xFF]*?)(;|""|')",
                                    RegexOptions.IgnoreCase);

                if (match.Success)
                {
                    string matchStyle = match.Value;
                    // Digits are optional here, so a bare "px" makes Convert.ToInt32 fail and the
                    // catch returns null.
                    match = Regex.Match(matchStyle, @"(?<BorderWidth>[\d]*)px", RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        return Convert.ToInt32(match.Groups["BorderWidth"].Value);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            catch
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Returns the inner markup of the first tr, or null when there is none. The catch returns
        /// an empty string, and the caller treats that as a row without cells.
        /// </summary>
        private static string GetFirstCellHtmlFromTableHtml(string htmlTable)
        {
            try
            {
                Match match = Regex.Match(htmlTable, @"<tr(?<TDHTML>[^\xFF]*?)</tr>", RegexOptions.IgnoreCase);
                return match.Success ? match.Groups["TDHTML"].Value : null;
            }
            catch
            {
                return string.Empty;
            }
        }

        [CLSCompliant(false)]
        public static string GetTableSectionName(HTMLTableCell htmltableCell)
        {
            IHTMLElement htmlElement = (IHTMLElement)htmltableCell;

            while (!htmlElement.tagName.Equals("body", StringComparison.OrdinalIgnoreCase))
            {
                if (htmlElement.tagName.Equals("table", StringComparison.OrdinalIgnoreCase) ||
                    htmlElement.tagName.Equals("thead", StringComparison.OrdinalIgnoreCase) ||
                    htmlElement.tagName.Equals("tbody", StringComparison.OrdinalIgnoreCase) ||
                    htmlElement.tagName.Equals("tfoot", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
                else
                {
                    htmlElement = htmlElement.parentElement;
                }
            }


            return htmlElement.tagName.ToLower();
        }

        public static bool IsTableCell(HtmlElement htmlElement)
        {
            return htmlElement.TagName.Equals("td", StringComparison.OrdinalIgnoreCase) ||
                htmlElement.TagName.Equals("th", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Starts with the element itself and climbs through WinForms parents. It stops at the
        /// first table or body and returns the table, or null when body or the top of the tree is
        /// reached first.
        /// </summary>
        public static HtmlElement FindParentTable(HtmlElement element)
        {
            HtmlElement table = null;
            HtmlElement tableElement = element;
            while (tableElement != null)
            {
                if (tableElement.TagName.Equals("table", StringComparison.OrdinalIgnoreCase) ||
                    tableElement.TagName.Equals("body", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
                tableElement = tableElement.Parent;
            }

            if (tableElement != null && (tableElement.TagName.Equals("table", StringComparison.OrdinalIgnoreCase)))
            {
                table = tableElement;
            }

            return table;
        }

        /// <summary>
        /// HtmlAgilityPack counterpart of RestoreSelectedCell, for parsed markup. A marked cell
        /// loses the marker and its highlight style. It gets its saved style back only when a
        /// non-empty one was stored, so a cell that had no style ends up with none.
        /// </summary>
        public static void RestoreSelectedCellNode(HtmlNode element)
        {
            //若dmElement為選擇項目(以CellID記錄)
            string selectedCell = element.GetAttributeValue("data-SelectedCell", null);
            if (selectedCell != null)
            {
                element.Attributes.Remove("data-SelectedCell");
                //移除樣式
                element.Attributes.Remove("style");

                //還原初始樣式
                string cellOriginalStyle = element.GetAttributeValue("data-CellOriginalStyle", null);
                if (!string.IsNullOrEmpty(cellOriginalStyle))
                {
                    element.Attributes.Remove("data-CellOriginalStyle");
                    //還原樣式
                    element.Attributes.Add("style", cellOriginalStyle);
                }
            }
        }

        /// <summary>
        /// Acts only on elements that carry the marker set by SelectCell. The saved style is
        /// written back through cssText. When no non-empty original was saved, the style attribute
        /// simply stays removed.
        /// </summary>
        [CLSCompliant(false)]
        public static void RestoreSelectedCell(IHTMLElement element)
        {
            //若dmElement為選擇項目(以CellID記錄)
            object selectedCell = element.getAttribute("data-SelectedCell");
            if (selectedCell != null)
            {
                element.removeAttribute("data-SelectedCell");
                //移除樣式
                element.removeAttribute("style");

                //還原初始樣式

                object cellOriginalStyle = element.getAttribute("data-CellOriginalStyle");
                if (cellOriginalStyle != null)
                {
                    string cellOriginalStyleText = cellOriginalStyle.ToString();
                    if (!string.IsNullOrEmpty(cellOriginalStyleText))
                    {
                        element.removeAttribute("data-CellOriginalStyle");

                        //還原樣式
                        element.style.cssText = cellOriginalStyleText;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the style the cell had before highlighting when the cell is marked and a copy
        /// was saved. Otherwise it returns the current cssText, or an empty string when there is
        /// none.
        /// </summary>
        [CLSCompliant(false)]
        public static string GetCellOriginalStyle(IHTMLElement element)
        {
            //若dmElement為選擇項目(以CellID記錄)
            object selectedCell = element.getAttribute("data-SelectedCell");

            if (selectedCell != null)
            {
                object cellOriginalStyle = element.getAttribute("data-CellOriginalStyle");

                if (cellOriginalStyle != null)
                {
                    string cellOriginalStyleText = cellOriginalStyle.ToString();
                    return cellOriginalStyleText;
                }
            }

            if (element.style != null && !string.IsNullOrEmpty(element.style.cssText))
            {
                return element.style.cssText;
            }

            return string.Empty;

        }

        /// <summary>
        /// return null if the element is not inside a table element
        /// </summary>
        [CLSCompliant(false)]
        public static IHTMLTable GetParentTable(IHTMLElement element)
        {
            IHTMLTable table = null;
            IHTMLElement tableElement = element;
            while (!tableElement.tagName.Equals("table", StringComparison.OrdinalIgnoreCase))
            {
                if (tableElement.tagName.Equals("body", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
                tableElement = tableElement.parentElement;
            }

            if (tableElement.tagName.Equals("table", StringComparison.OrdinalIgnoreCase))
            {
                table = (IHTMLTable)tableElement;
            }

            return table;
        }

        [CLSCompliant(false)]
        public static IHTMLTableRow GetParentRow(IHTMLElement element)
        {
            IHTMLTableRow tableRow = null;
            IHTMLElement tableElement = element;
            while (!tableElement.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
            {
                if (tableElement.tagName.Equals("body", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
                tableElement = tableElement.parentElement;
            }

            if (tableElement.tagName.Equals("tr", StringComparison.OrdinalIgnoreCase))
            {
                tableRow = (IHTMLTableRow)tableElement;
            }

            return tableRow;
        }

        [CLSCompliant(false)]
        public static IHTMLTableCell GetParentCell(IHTMLElement element)
        {
            IHTMLTableCell tableCell = null;
            IHTMLElement tableElement = element;
            while (!tableElement.tagName.Equals("td", StringComparison.OrdinalIgnoreCase))
            {
                if (tableElement.tagName.Equals("th", StringComparison.OrdinalIgnoreCase) ||
                    tableElement.tagName.Equals("body", StringComparison.OrdinalIgnoreCase))
                {
                    break;
                }
                tableElement = tableElement.parentElement;
            }

            if (tableElement.tagName.Equals("td", StringComparison.OrdinalIgnoreCase) ||
                tableElement.tagName.Equals("th", StringComparison.OrdinalIgnoreCase))
            {
                tableCell = (IHTMLTableCell)tableElement;
            }

            return tableCell;
        }

        [CLSCompliant(false)]
        public static IHTMLTableCell GetNextCell(IHTMLTableCell tableCell)
        {
            IHTMLDOMNode tableCellNode = tableCell as IHTMLDOMNode;
            if (tableCellNode == null)
            {
                return null;
            }

            IHTMLDOMNode nextNode = tableCellNode.nextSibling;
            if (nextNode == null)
            {
                IHTMLTableRow parentTableRow = GetParentRow(tableCell as IHTMLElement);
                IHTMLDOMNode parentTableRowNode = parentTableRow as IHTMLDOMNode;
                if (parentTableRowNode == null)
                {
                    return null;
                }

                IHTMLDOMNode nextTableRow = parentTableRowNode.nextSibling;
                if (nextTableRow == null)
                {
                    return null;
                }

                return nextTableRow.firstChild as IHTMLTableCell;
            }

            return nextNode as IHTMLTableCell;
        }

        [CLSCompliant(false)]
        public static IHTMLTableCell GetPreviousCell(IHTMLTableCell tableCell)
        {
            IHTMLDOMNode tableCellNode = tableCell as IHTMLDOMNode;
            if (tableCellNode == null)
            {
                return null;
            }

            IHTMLDOMNode previousNode = tableCellNode.previousSibling;
            if (previousNode == null)
            {
                IHTMLTableRow parentTableRow = GetParentRow(tableCell as IHTMLElement);
                IHTMLDOMNode parentTableRowNode = parentTableRow as IHTMLDOMNode;
                if (parentTableRowNode == null)
                {
                    return null;
                }

                IHTMLDOMNode previousTableRow = parentTableRowNode.previousSibling;
                if (previousTableRow == null)
                {
                    return null;
                }

                return previousTableRow.lastChild as IHTMLTableCell;
            }

            return previousNode as IHTMLTableCell;
        }

        /// <summary>
        /// Reads the caret's character offset and places a zero-length selection at that offset,
        /// which collapses any current selection to a caret. A failed read gives -1, and that value
        /// is passed on unchanged.
        /// </summary>
        public static void RestoreCaretPosition(WebBrowser browser)
        {
            int nCaretPos = GetCurrentCaretPosition(browser);
            SetCursorInPosition(browser, nCaretPos, 0);
        }

        /// <summary>
        /// 參考：http://stackoverflow.com/questions/19054353/how-to-remove-content-of-a-particular-table-cell
        /// 函數作用：清除DOM元素standardElement內部內容
        /// </summary>
        /// <param name="standardElement"></param>
        [CLSCompliant(false)]
        public static void ClearElementText(IHTMLElement standardElement)
        {
            if (standardElement != null)
            {
                // Setting innerText to an empty string clears the content and keeps the element
                // itself.
                standardElement.innerText = "";
            }
        }

        [CLSCompliant(false)]
        public static void SelectCell(IHTMLElement element, string sbFinal)
        {
            if (IsStyledCell(element))
            {
                return;
            }

            element.setAttribute("data-SelectedCell", string.Format("{0}{1}", "__SELECTED_CELL_", Guid.NewGuid().ToString("N")));
            
            //保存當中原始樣式
            string styleValue = element.style.cssText;
            if (!string.IsNullOrEmpty(styleValue))
            {
                element.setAttribute("data-CellOriginalStyle", styleValue);
            }

            // Works on a lower-cased copy, so the style text that is kept is written back in lower
            // case.
            styleValue = RemoveCurrentBackgroundColor(styleValue);

            //加入新樣式
            element.style.cssText =
                string.IsNullOrEmpty(styleValue) ?
                sbFinal :
                string.Format("{0};{1};", styleValue.TrimEnd(';'), sbFinal.TrimEnd(';'));
        }

        [CLSCompliant(false)]
        public static void UnselectCell(IHTMLElement element)
        {

            if (!IsStyledCell(element))
            {
                return;
            }

            element.removeAttribute("data-SelectedCell");

            string originalStyle = element.getAttribute("data-CellOriginalStyle") as string;
            element.removeAttribute("data-CellOriginalStyle");

            if (string.IsNullOrEmpty(originalStyle))
            {
                element.removeAttribute("style");
            }
            else
            {
                element.style.cssText = originalStyle;
            }

            return;
        }

        /// <summary>
        /// 決定插入游標位置及文字反白區域(類似 Microsoft Word 內文中剪下後的游標位置)
        /// </summary>
        private static int GetCurrentCaretPosition(WebBrowser webBrowser)
        {
            int nCaretPos = -1;

            try
            {
                IHTMLDocument2 document2 = webBrowser.Document != null ? 
                    webBrowser.Document.DomDocument as IHTMLDocument2 : null;
                if (document2 != null)
                {
                    IHTMLSelectionObject docSel = document2.selection;
                    IHTMLTxtRange tempTxtRange = (IHTMLTxtRange)docSel.createRange();
                    if (tempTxtRange != null)
                    {
                        IHTMLTxtRange textRange = tempTxtRange.duplicate();

                        //游標向左移動(以判斷目前HTML richtextbox Cursor所在的文字字數為主)
                        nCaretPos = -textRange.move("character", -Int32.MaxValue);

                        return nCaretPos;
                    }
                }
            }
            catch
            {
            }

            return nCaretPos;
        }

        /// <summary>
        /// Empty input yields an empty string. Removes every background-color declaration together
        /// with its trailing semicolons, allowing spaces around the hyphen. The result is in lower
        /// case.
        /// </summary>
        private static string RemoveCurrentBackgroundColor(string strStandardCSSStyle)
        {
            if (string.IsNullOrEmpty(strStandardCSSStyle))
            {
                return string.Empty;
            }

            string strScanningCssEdit = strStandardCSSStyle.ToLower();
            return Regex.Replace(strScanningCssEdit, @"background\s*-\s*color:[^;]+;*", string.Empty, RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        /// <summary>
        ///  判斷所選擷取項目為表格格子
        /// </summary>
        /// <param name="element">所選擷取項目</param>
        private static bool IsStyledCell(IHTMLElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            //判斷所選擷取項目是否為表格格子「TD」
            if (string.Compare(element.tagName, "TD", StringComparison.OrdinalIgnoreCase) != 0 &&
                (string.Compare(element.tagName, "TH", StringComparison.OrdinalIgnoreCase) != 0))
            {
                return false;
            }

            //判斷是否有CellID紀錄
            object cellId = element.getAttribute("data-SelectedCell");
            return cellId != null && cellId.ToString() != string.Empty;
        }

        /// <summary>
        /// 將Html richtextbox Cursor的當中文字反白顯示(用於表格處理)
        /// </summary>
        private static void SetCursorInPosition(WebBrowser webBrowser, int caretPosition, int selectionLength)
        {
            try
            {
                IHTMLDocument2 document2 = webBrowser.Document != null ?
                    webBrowser.Document.DomDocument as IHTMLDocument2 : null;

                if (document2 == null)
                {
                    return;
                }

                IHTMLBodyElement htmlBody = (IHTMLBodyElement)document2.body;
                IHTMLTxtRange tmpTxtRange = htmlBody.createTextRange();

                // The pattern is anchored at the start and needs one or more empty paragraph
                // forms. These are an opening p tag followed by a newline and another opening p
                // tag, an open and close pair, or a self-closing p.
                if (System.Text.RegularExpressions.Regex.IsMatch(document2.body.innerHTML.Trim(), String.Format(@"\A(<(p|p [^>]*)>{0}<(p|p [^>]*)>|<(p|p [^>]*)></p>|<(p|p [^>]*) />)+", Environment.NewLine), RegexOptions.Compiled | RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Multiline))
                {
                    caretPosition--;
                }

                tmpTxtRange.move("character", caretPosition);
                tmpTxtRange.moveEnd("character", selectionLength);
                tmpTxtRange.select();
            }
            catch
            {
            }
        }

    }
}
