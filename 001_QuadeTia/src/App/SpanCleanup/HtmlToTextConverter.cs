using System;
using System.Web; // Add reference to System.Web.dll
using HtmlAgilityPack; // Add reference to HtmlAgiliyPack.cs
using App.TableCellStyles;

namespace App.SpanCleanup
{
    /// <summary>
    /// Walks the parsed tree depth-first and appends readable text. p, div and br become CRLF;
    /// comments and text inside script or style are dropped.
    /// </summary>
    internal class HtmlToTextConverter
    {
        public static string ConvertToPlainText(string uglyHTML)
        {
            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(uglyHTML);

            var sb = new System.Text.StringBuilder();
            ConvertTo(htmlDoc.DocumentNode, sb);
            string result = sb.ToString();
            // Trim removes the CRLF added by a leading block tag and any edge spaces. For example,
            // "<p>Hi</p>" builds "\r\nHi" and returns "Hi".
            return result.Trim();
        }

        /// <summary>
        /// Drops the null characters ('\0') of a text; null stays null.
        /// </summary>
        public static string RemoveNullChars(string text)
        {
            return string.IsNullOrEmpty(text) ? text : text.Replace("\0", string.Empty);
        }

        private static void ConvertContentTo(HtmlNode node, System.Text.StringBuilder outText)
        {
            foreach (HtmlNode subnode in node.ChildNodes)
            {
                ConvertTo(subnode, outText);
            }
        }

        private static void ConvertTo(HtmlNode node, System.Text.StringBuilder outText)
        {
            string htmlTagName;
            string text;
            switch (node.NodeType)
            {
                case HtmlNodeType.Comment:
                    // don't output comments
                    break;

                case HtmlNodeType.Document:
                    ConvertContentTo(node, outText);
                    break;

                case HtmlNodeType.Element:
                    switch (node.Name)
                    {
                        // The break is written before the element's children, so
                        // "<p>x</p><p>y</p>" gives "\r\nx\r\ny" and "a<br>b" gives "a\r\nb".
                        case "p":
                        case "div":
                        case "br":
                            // treat paragraphs, divs and line breaks as crlf
                            outText.Append("\r\n");
                            break;

                        default:
                            break;
                    }


                    if (node.HasChildNodes)
                    {
                        ConvertContentTo(node, outText);
                    }
                    break;

                case HtmlNodeType.Text:
                    // script and style must not be output
                    htmlTagName = ((HtmlTextNode)node).ParentNode.Name;

                    switch (htmlTagName)
                    {
                        case "script":
                            break;

                        case "style":
                            break;

                        default:
                            // get text
                            text = ((HtmlTextNode)node).Text;

                            if (HtmlNode.IsOverlappedClosingElement(text))
                            {
                                break;
                            }

                            // check the text is meaningful and not a bunch of whitespaces
                            if (text.Trim().Length > 0)
                            {
                                // Entities are decoded only after the whitespace test, so a text
                                // node holding just "&nbsp;" counts as text and becomes a
                                // non-breaking space. A whitespace-only run collapses to at most
                                // one space, and only when the output so far is non-empty and
                                // doesn't already end in whitespace.
                                outText.Append(HtmlEntity.DeEntitize(text));
                            }
                            else if (!string.IsNullOrEmpty(text) && outText.Length > 0 && !Char.IsWhiteSpace(outText[outText.Length - 1]))
                            {
                                // This is a closing chunk, fill with spaces to acomdate Edit formatted text where there are lots of white spaces.
                                outText.Append(" ");
                            }
                            break;
                    }

                    break;
            }
        }
    }
}
