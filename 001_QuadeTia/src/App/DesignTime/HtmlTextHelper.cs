/*
 * Turns plain text and HTML fragments into editor-ready markup and tidies span and paragraph
 * elements. HtmlTextEncoder rewrites text one character at a time. Spaces, tabs and line breaks
 * survive HTML rendering, and every other character is HTML-encoded. SpanStripper works on the raw
 * string with a regex and a stack, and drops attribute-less span tags together with their matching
 * closing tags. EmptySpanCleaner works on an HtmlAgilityPack tree and recurses bottom-up, so a
 * parent emptied by the removal of its children is removed in the same pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using System.Web;
using System.Globalization;

namespace App.DesignTime
{
    internal static class HtmlTextEncoder
    {
        /// <summary>
        /// Null or empty input is returned unchanged. A space becomes a non-breaking entity when
        /// the next character is whitespace or the previous one is a newline, so a run of spaces
        /// keeps its width. Example: "a  b" becomes "a&amp;nbsp; b", because only the first space
        /// is followed by whitespace and the second falls through to plain encoding.
        /// </summary>
        public static string EncodeHtmlWhitespace(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            StringBuilder modifiedHtml = new StringBuilder();
            for (int i = 0; i < html.Length; i++)
            {
                if (html[i] == ' ')
                {
                    if (i < html.Length - 1 && char.IsWhiteSpace(html[i + 1]) ||
                        i > 0 && html[i - 1] == '\n')
                    {
                        modifiedHtml.Append("&nbsp;");
                        continue;
                    }
                }

                // Carriage returns are dropped, so a CRLF pair yields a single <br/> from its
                // newline. A tab becomes only one &nbsp;.
                switch (html[i])
                {
                    case '\r':
                        continue;
                    case '\t':
                        modifiedHtml.Append("&nbsp;");
                        continue;
                    case '\n':
                        modifiedHtml.Append("<br/>");
                        continue;
                }
                // A surrogate pair is encoded as one two-character string and the index then skips
                // its low half, so the two halves are never encoded separately.
                if (char.IsSurrogatePair(html, i))
                {
                    modifiedHtml.Append(HttpUtility.HtmlEncode(html.Substring(i, 2)));
                    i++;
                    continue;
                }
                modifiedHtml.Append(HttpUtility.HtmlEncode(html[i].ToString(CultureInfo.InvariantCulture)));
            }

            return modifiedHtml.ToString();
        }
    }
}

namespace App.SpanCleanup
{
    internal class SpanStripper
    {
        /// <summary>
        /// Matches every opening and closing span tag in document order. An opening tag with no
        /// space after "span" (a bare tag) is removed and recorded on the stack as removed; a tag
        /// with attributes is kept. Each closing tag pops the state of the nearest unclosed opening
        /// tag and shares its fate. For example, "&lt;span&gt;&lt;span
        /// style='x'&gt;a&lt;/span&gt;&lt;/span&gt;" becomes "&lt;span
        /// style='x'&gt;a&lt;/span&gt;".
        /// </summary>
        public string StripSpanTags(string innerHtml)
        {
            Stack<SpanState> stackRedundantSpanTagIndicator = new Stack<SpanState>();
            Regex regexForSpanClosingTagStart = new Regex(@"</{0,1}span[^>]*>", RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.Multiline);

            return regexForSpanClosingTagStart.Replace(innerHtml, m =>
            {
                if (!m.Value.StartsWith("</"))
                {
                    // depending on whether its redundant, we make a note of expectation when closing span tag occurs
                    bool isRedundantSpan = !m.Value.ToLower().Contains("<span ");
                    stackRedundantSpanTagIndicator.Push(new SpanState { IsNotSpan = isRedundantSpan });
                    // if its redundant
                    if (isRedundantSpan)
                    {
                        // then remove the tag
                        return string.Empty;
                    }
                    else
                    {
                        // else keep the tag
                        return m.Value;
                    }
                }
                else
                {
                    // its an end tag, so we will dealing with it's counter part which was pushed using stack of start tags
                    if (stackRedundantSpanTagIndicator.Count == 0)
                    {
                        // A closing tag with no opening tag left on the stack is dropped.
                        return string.Empty;
                    }
                    else
                    {
                        // if the corresponding start tag was deemed redundant then remove the end tag
                        SpanState redundantSpanTagStyle = stackRedundantSpanTagIndicator.Pop();
                        if (redundantSpanTagStyle.IsNotSpan)
                        {
                            return string.Empty;
                        }
                        else
                        {
                            return m.Value;
                        }
                    }
                }
            });
        }

        /// <summary>
        /// One stack entry per opening span tag. IsNotSpan is true when that tag was removed, so
        /// its closing tag must be removed too.
        /// </summary>
        private class SpanState
        {
            public bool IsNotSpan;
        }
    }

    internal static class EmptySpanCleaner
    {
        /// <summary>
        /// Only these tag names can be removed as empty. List.Contains compares them
        /// case-sensitively with HtmlNode.Name.
        /// </summary>
        private static readonly List<string> _allowedEmptyTags = new List<string>
        { 
            "span",
            "p"
        };

        /// <summary>
        /// 處理tag是 span/p 沒有任何inner html，tag裡無任何attribute的 Node
        /// </summary>
        /// <param name="root">Root From which this function should traverse all nodes</param>
        public static void RemoveEmptyElements(HtmlNode root)
        {
            // A node that is already empty is removed without its children being visited.
            // Otherwise the children are visited from last to first, so a removal never shifts the
            // indexes still to be visited. The node is then tested again, so a p that held only
            // empty spans goes too.
            if (TagIsEmpty(root))
            {
                root.Remove();
            }
            else
            {
                for (int i = (root.ChildNodes.Count - 1); i >= 0; i--)
                {
                    RemoveEmptyElements(root.ChildNodes[i]);
                }

                if (TagIsEmpty(root))
                {
                    root.Remove();
                }
            }
        }

        private static bool TagIsEmpty(HtmlNode root)
        {
            // All four conditions are needed: no attributes, a listed name, no child nodes and no
            // inner text. A span holding only a text node has a child and is kept.
            return  (root.Attributes.Count == 0)
                    && _allowedEmptyTags.Contains(root.Name)
                    && (root.ChildNodes.Count == 0)
                    && string.IsNullOrEmpty(root.InnerText) ;
        }

        /// <summary>
        /// 處理tag是 span 且無任何attribute的 Node，將其子節點移至父節點
        /// </summary>
        /// <param name="root">Root From which this function should traverse all nodes</param>
        public static void UnwrapPlainSpans(HtmlNode root)
        {
            // Children are processed first, so nested plain spans are unwrapped before their
            // parent is examined.
            for (int ii = (root.ChildNodes.Count - 1); ii >= 0; ii--)
            {
                UnwrapPlainSpans(root.ChildNodes[ii]);
            }


            // The name match here is case-insensitive. Each child is inserted after the previously
            // moved one, which keeps their order, and then the span itself is taken out of its
            // parent.
            if (root.Attributes.Count == 0 && root.Name.Equals("span", StringComparison.OrdinalIgnoreCase))
            {
                HtmlNode previous = root;

                foreach (HtmlNode c in root.ChildNodes)
                {
                    root.ParentNode.InsertAfter(c, previous);
                    previous = c;
                }

                root.ParentNode.RemoveChild(root); 
            }
        }
    }
}
