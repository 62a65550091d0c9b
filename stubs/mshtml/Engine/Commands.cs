// Part of the mshtml stand-in's document engine (see Interfaces.cs): execCommand and the three
// queryCommand methods, for the command ids that QuadeTia uses. Each command works on the
// selection: Bold wraps it in <strong>, Italic in <em>, FontName sets a <font face>, the
// Justify commands set align on its blocks, the list commands make or remove a list, Undo and
// Redo go back and forth between saved states, Cut/Copy/Paste use the clipboard.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using HtmlAgilityPack;

namespace mshtml.Engine
{
    /// <summary>
    /// Carries out and answers editing commands on a Document's selection. Exec runs each command
    /// between two doc.EndStep calls; Run first looks the name up case-insensitively in InlineTags
    /// and otherwise switches on the lower-cased name. Enabled, State and Value report on that same
    /// selection. Most edits go through Editing.Edit, whose returned span becomes the new
    /// selection, while Editing.Replace edits leave a caret at the returned offset. An inline
    /// format is removed when every non-blank character of the selection already lies inside one of
    /// its tags; otherwise the selection is wrapped in the first tag and the same tags inside are
    /// unwrapped. Unknown commands make Run and State give false and Value give null, while Enabled
    /// gives true.
    /// </summary>
    internal static class Commands
    {
        private static readonly Dictionary<string, string[]> InlineTags = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "Bold", new[] { "strong", "b" } },
            { "Italic", new[] { "em", "i" } },
            { "Underline", new[] { "u" } },
            { "StrikeThrough", new[] { "strike", "s", "del" } },
            { "Subscript", new[] { "sub" } },
            { "Superscript", new[] { "sup" } }
        };

        private static readonly string[] FormatTags =
        {
            "b", "strong", "i", "em", "u", "s", "strike", "sub", "sup", "font", "span", "big", "small", "tt"
        };

        public static bool Exec(Document doc, string command, object value)
        {
            doc.EndStep();
            try
            {
                return Run(doc, command ?? string.Empty, value);
            }
            finally
            {
                doc.EndStep();
            }
        }

        private static bool Run(Document doc, string command, object value)
        {
            int start = doc.SelectionStart;
            int end = doc.SelectionEnd;
            string[] tags;
            if (InlineTags.TryGetValue(command, out tags))
            {
                if (start == end)
                {
                    return true;
                }

                bool on = State(doc, command);
                Select(doc, Editing.Edit(doc, start, end, (s, e) =>
                {
                    if (on)
                    {
                        Editing.UnwrapBetween(s, e, n => tags.Contains(n.Name));
                    }
                    else
                    {
                        foreach (var wrapper in Editing.WrapInline(s, e, () => doc.Hap.CreateElement(tags[0])))
                        {
                            foreach (var inner in wrapper.Descendants().Where(n => tags.Contains(n.Name)).ToList())
                            {
                                Editing.Unwrap(inner);
                            }
                        }
                    }
                }));
                return true;
            }

            switch (command.ToLowerInvariant())
            {
                case "justifyleft":
                    return Align(doc, "left");
                case "justifycenter":
                    return Align(doc, "center");
                case "justifyright":
                    return Align(doc, "right");
                case "justifyfull":
                    return Align(doc, "justify");
                case "indent":
                    Select(doc, Editing.Edit(doc, start, end, (s, e) => Indent(doc, s, e)));
                    return true;
                case "outdent":
                    Select(doc, Editing.Edit(doc, start, end, Outdent));
                    return true;
                case "insertorderedlist":
                    Select(doc, Editing.Edit(doc, start, end, (s, e) => List(doc, s, e, "ol")));
                    return true;
                case "insertunorderedlist":
                    Select(doc, Editing.Edit(doc, start, end, (s, e) => List(doc, s, e, "ul")));
                    return true;
                case "fontname":
                    return Font(doc, "face", null, Convert.ToString(value));
                case "fontsize":
                    return Font(doc, "size", null, Convert.ToString(value));
                case "forecolor":
                    return Font(doc, "color", null, ColorText(value));
                case "backcolor":
                    return Font(doc, "style", "background-color", ColorText(value));
                case "removeformat":
                    Select(doc, Editing.Edit(doc, start, end, (s, e) => Editing.UnwrapBetween(s, e, n => FormatTags.Contains(n.Name))));
                    return true;
                case "unlink":
                    Select(doc, Editing.Edit(doc, start, end, (s, e) =>
                    {
                        if (start == end)
                        {
                            var link = Editing.Ancestors(s).FirstOrDefault(n => n.Name == "a");
                            if (link != null)
                            {
                                Editing.Unwrap(link);
                            }
                        }
                        else
                        {
                            Editing.UnwrapBetween(s, e, n => n.Name == "a");
                        }
                    }));
                    return true;
                case "inserthorizontalrule":
                    Caret(doc, Editing.Replace(doc, start, end, "<hr>"));
                    return true;
                case "selectall":
                    doc.SetSelection(0, doc.CurrentLayout.Length);
                    return true;
                case "unselect":
                    doc.SetSelection(start, start);
                    return true;
                case "copy":
                    return Copy(doc, start, end);
                case "cut":
                    if (start == end || !Copy(doc, start, end))
                    {
                        return false;
                    }

                    Caret(doc, Editing.Replace(doc, start, end, string.Empty));
                    return true;
                case "delete":
                    if (start == end)
                    {
                        if (end >= doc.CurrentLayout.Length)
                        {
                            return true;
                        }

                        end = Editing.Step(doc.CurrentLayout, end, 1);
                    }

                    Caret(doc, Editing.Replace(doc, start, end, string.Empty));
                    return true;
                case "paste":
                    string html = ClipboardHtml();
                    if (html == null)
                    {
                        return false;
                    }

                    Caret(doc, Editing.Replace(doc, start, end, html));
                    return true;
                case "undo":
                    doc.Undo();
                    return true;
                case "redo":
                    doc.Redo();
                    return true;
                case "overwrite":
                    doc.OverWrite = value is bool ? (bool)value : !doc.OverWrite;
                    return true;
                default:
                    return false;
            }
        }

        public static bool Enabled(Document doc, string command)
        {
            bool selected = doc.SelectionStart != doc.SelectionEnd;
            switch ((command ?? string.Empty).ToLowerInvariant())
            {
                case "undo":
                    return doc.CanUndo;
                case "redo":
                    return doc.CanRedo;
                case "copy":
                    return selected;
                case "cut":
                    return selected && doc.IsDesignMode;
                case "delete":
                    return doc.IsDesignMode;
                case "paste":
                    return doc.IsDesignMode && ClipboardHtml() != null;
                default:
                    return true;
            }
        }

        public static bool State(Document doc, string command)
        {
            string[] tags;
            if (InlineTags.TryGetValue(command ?? string.Empty, out tags))
            {
                return Nodes(doc).All(n => Editing.Ancestors(n).Any(a => tags.Contains(a.Name)));
            }

            switch ((command ?? string.Empty).ToLowerInvariant())
            {
                case "justifyleft":
                    string align = BlockAlign(doc);
                    return align == null || align == "left";
                case "justifycenter":
                    return BlockAlign(doc) == "center";
                case "justifyright":
                    return BlockAlign(doc) == "right";
                case "justifyfull":
                    return BlockAlign(doc) == "justify";
                case "insertorderedlist":
                    return ListTag(doc) == "ol";
                case "insertunorderedlist":
                    return ListTag(doc) == "ul";
                case "overwrite":
                    return doc.OverWrite;
                default:
                    return false;
            }
        }

        public static object Value(Document doc, string command)
        {
            var node = Nodes(doc).First();
            switch ((command ?? string.Empty).ToLowerInvariant())
            {
                case "fontname":
                    return Inherited(node, "face", "font-family");
                case "fontsize":
                    int size;
                    return int.TryParse(Inherited(node, "size", null), out size) ? size : 3;
                case "forecolor":
                    return ColorValue(Inherited(node, "color", "color"), Color.Black);
                case "backcolor":
                    return ColorValue(Inherited(node, null, "background-color"), Color.White);
                default:
                    return null;
            }
        }

        /// <summary>The text nodes of the selection, or the node at the caret.</summary>
        private static List<HtmlNode> Nodes(Document doc)
        {
            var layout = doc.CurrentLayout;
            int start = doc.SelectionStart;
            int end = doc.SelectionEnd;
            var nodes = new List<HtmlNode>();
            for (int i = start; i < end; i++)
            {
                var node = layout.NodeAt(i);
                if (!layout.IsBreakAt(i) && !char.IsWhiteSpace(layout.Text[i]) && !nodes.Contains(node))
                {
                    nodes.Add(node);
                }
            }

            if (nodes.Count == 0)
            {
                var point = layout.InsertionPoint(start);
                nodes.Add(point.Node.NodeType == HtmlNodeType.Text || point.Offset >= point.Node.ChildNodes.Count ? point.Node : point.Node.ChildNodes[point.Offset]);
            }

            return nodes;
        }

        private static string Inherited(HtmlNode node, string attribute, string css)
        {
            for (var element = node; element != null && element.NodeType != HtmlNodeType.Document; element = element.ParentNode)
            {
                if (element.NodeType != HtmlNodeType.Element)
                {
                    continue;
                }

                if (attribute != null && element.Name == "font" && element.Attributes[attribute] != null)
                {
                    return element.Attributes[attribute].Value;
                }

                string value;
                if (css != null && Style.Parse(element.GetAttributeValue("style", null)).ToDictionary(p => p.Key, p => p.Value).TryGetValue(css, out value))
                {
                    return value;
                }
            }

            return null;
        }

        /// <summary>A colour as the engine reports it: a Win32 (BGR) number.</summary>
        private static int ColorValue(string text, Color fallback)
        {
            if (text != null)
            {
                try
                {
                    var rgb = System.Text.RegularExpressions.Regex.Match(text, @"rgb\s*\(\s*(\d+)\s*,\s*(\d+)\s*,\s*(\d+)");
                    return ColorTranslator.ToWin32(rgb.Success
                        ? Color.FromArgb(int.Parse(rgb.Groups[1].Value), int.Parse(rgb.Groups[2].Value), int.Parse(rgb.Groups[3].Value))
                        : ColorTranslator.FromHtml(text.Trim()));
                }
                catch (Exception)
                {
                }
            }

            return ColorTranslator.ToWin32(fallback);
        }

        private static string ColorText(object value)
        {
            if (value is int)
            {
                return ColorTranslator.ToHtml(ColorTranslator.FromWin32((int)value));
            }

            return value is Color ? ColorTranslator.ToHtml((Color)value) : Convert.ToString(value);
        }

        private static bool Font(Document doc, string attribute, string css, string value)
        {
            int start = doc.SelectionStart;
            int end = doc.SelectionEnd;
            if (start == end || string.IsNullOrEmpty(value))
            {
                return true;
            }

            string attributeValue = css == null ? value : css + ": " + value;
            Select(doc, Editing.Edit(doc, start, end, (s, e) =>
            {
                foreach (var wrapper in Editing.WrapInline(s, e, () =>
                {
                    var font = doc.Hap.CreateElement("font");
                    font.SetAttributeValue(attribute, attributeValue);
                    return font;
                }))
                {
                    // What the new font sets is taken off the fonts inside it.
                    foreach (var inner in wrapper.Descendants().Where(n => n.Name == "font").ToList())
                    {
                        if (css == null)
                        {
                            inner.Attributes.Remove(attribute);
                        }
                        else
                        {
                            var declarations = Style.Parse(inner.GetAttributeValue("style", null)).Where(p => p.Key != css).ToList();
                            inner.Attributes.Remove("style");
                            if (declarations.Count > 0)
                            {
                                inner.SetAttributeValue("style", string.Join("; ", declarations.Select(p => p.Key + ": " + p.Value)));
                            }
                        }

                        if (inner.Attributes.Count == 0)
                        {
                            Editing.Unwrap(inner);
                        }
                    }
                }
            }));
            return true;
        }

        private static bool Align(Document doc, string align)
        {
            Select(doc, Editing.Edit(doc, doc.SelectionStart, doc.SelectionEnd, (s, e) =>
            {
                foreach (var block in Editing.Blocks(s, e, true))
                {
                    block.SetAttributeValue("align", align);
                }
            }));
            return true;
        }

        private static string BlockAlign(Document doc)
        {
            string align = null;
            Editing.WithMarkers(doc, doc.SelectionStart, doc.SelectionStart, (s, e) =>
            {
                var block = Editing.BlockFor(s, false);
                // A block's CSS text-align wins over its align attribute, as in a browser.
                align = block == null ? null : Style.Parse(block.GetAttributeValue("style", null)).Where(p => p.Key == "text-align").Select(p => p.Value).LastOrDefault() ?? block.GetAttributeValue("align", null);
            });
            return align == null ? null : align.ToLowerInvariant();
        }

        private static string ListTag(Document doc)
        {
            string tag = null;
            Editing.WithMarkers(doc, doc.SelectionStart, doc.SelectionStart, (s, e) =>
            {
                var list = Editing.Ancestors(s).FirstOrDefault(n => n.Name == "ol" || n.Name == "ul");
                tag = list == null ? null : list.Name;
            });
            return tag;
        }

        private static void Indent(Document doc, HtmlNode start, HtmlNode end)
        {
            HtmlNode quote = null;
            foreach (var found in Editing.Blocks(start, end, true))
            {
                var block = found.Name == "li" ? found.ParentNode : found;
                if (quote != null && Editing.Contains(quote, block))
                {
                    continue;
                }

                var previous = block.PreviousSibling;
                while (previous != null && !Editing.IsContent(previous))
                {
                    previous = previous.PreviousSibling;
                }

                if (quote == null || previous != quote)
                {
                    quote = doc.Hap.CreateElement("blockquote");
                    block.ParentNode.InsertBefore(quote, block);
                }

                block.ParentNode.RemoveChild(block);
                quote.AppendChild(block);
            }
        }

        private static void Outdent(HtmlNode start, HtmlNode end)
        {
            foreach (var block in Editing.Blocks(start, end, false))
            {
                if (block.Name == "blockquote")
                {
                    Editing.Unwrap(block);
                    continue;
                }

                var quote = Editing.Ancestors(block).FirstOrDefault(n => n.Name == "blockquote");
                if (quote != null)
                {
                    Editing.LiftOut(block, quote);
                }
            }
        }

        private static void List(Document doc, HtmlNode start, HtmlNode end, string tag)
        {
            var blocks = Editing.Blocks(start, end, true);
            if (blocks.All(b => b.Name == "li" && b.ParentNode.Name == tag))
            {
                foreach (var item in blocks)
                {
                    Editing.LiftOut(item, item.ParentNode);
                    Editing.Rename(item, "p");
                }

                return;
            }

            if (blocks.All(b => b.Name == "li"))
            {
                foreach (var list in blocks.Select(b => b.ParentNode).Distinct().ToList())
                {
                    Editing.Rename(list, tag);
                }

                return;
            }

            var newList = doc.Hap.CreateElement(tag);
            blocks[0].ParentNode.InsertBefore(newList, blocks[0]);
            foreach (var block in blocks)
            {
                var oldParent = block.ParentNode;
                oldParent.RemoveChild(block);
                var item = block;
                if (block.Name != "li")
                {
                    item = doc.Hap.CreateElement("li");
                    foreach (var child in block.ChildNodes.ToList())
                    {
                        block.RemoveChild(child);
                        item.AppendChild(child);
                    }
                }

                newList.AppendChild(item);
                if ((oldParent.Name == "ol" || oldParent.Name == "ul") && !oldParent.ChildNodes.Any(Editing.IsContent))
                {
                    oldParent.ParentNode.RemoveChild(oldParent);
                }
            }
        }

        private static void Select(Document doc, Editing.Span span)
        {
            doc.SetSelection(span.Start, span.End);
        }

        private static void Caret(Document doc, int offset)
        {
            doc.SetSelection(offset, offset);
        }

        private static bool Copy(Document doc, int start, int end)
        {
            if (start == end)
            {
                return false;
            }

            var range = new TextRange(doc, start, end);
            try
            {
                var data = new DataObject();
                data.SetData(DataFormats.UnicodeText, range.text);
                data.SetData(DataFormats.Html, ClipboardFormat(range.htmlText));
                Clipboard.SetDataObject(data, true);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The clipboard's HTML fragment, or its text as HTML, or null when it holds neither.</summary>
        private static string ClipboardHtml()
        {
            try
            {
                var html = Clipboard.GetData(DataFormats.Html) as string;
                if (!string.IsNullOrEmpty(html))
                {
                    int from = html.IndexOf("<!--StartFragment-->", StringComparison.OrdinalIgnoreCase);
                    int to = html.IndexOf("<!--EndFragment-->", StringComparison.OrdinalIgnoreCase);
                    return from >= 0 && to > from ? html.Substring(from + 20, to - from - 20) : html;
                }

                return Clipboard.ContainsText() ? Editing.TextToHtml(Clipboard.GetText()) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The clipboard's HTML format: a header with the byte offsets of the HTML and of the fragment.</summary>
        private static string ClipboardFormat(string fragment)
        {
            const string Header = "Version:0.9\r\nStartHTML:{0:0000000000}\r\nEndHTML:{1:0000000000}\r\nStartFragment:{2:0000000000}\r\nEndFragment:{3:0000000000}\r\n";
            const string Before = "<html><body>\r\n<!--StartFragment-->";
            const string After = "<!--EndFragment-->\r\n</body></html>";
            int headerLength = string.Format(Header, 0, 0, 0, 0).Length;
            int fragmentStart = headerLength + Encoding.UTF8.GetByteCount(Before);
            int fragmentEnd = fragmentStart + Encoding.UTF8.GetByteCount(fragment);
            int htmlEnd = fragmentEnd + Encoding.UTF8.GetByteCount(After);
            return string.Format(Header, headerLength, htmlEnd, fragmentStart, fragmentEnd) + Before + fragment + After;
        }
    }
}
