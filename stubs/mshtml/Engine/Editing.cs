// Part of the mshtml stand-in's document engine (see Interfaces.cs): edits of the DOM between
// two character offsets. The offsets are turned into two marker comments in the DOM, the edit
// works between the markers, and the markers' offsets after the edit give the new selection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using HtmlAgilityPack;

namespace mshtml.Engine
{
    /// <summary>
    /// Each edit turns two character offsets into two marker comments, runs an action between them,
    /// and reads the new offsets back. Edit wraps WithMarkers between the document's BeforeChange
    /// and AfterChange. WithMarkers gets DOM points from the current layout and inserts the end
    /// marker before the start marker, so a text node split at the end still has its earlier start
    /// offset. It then runs the action, rebuilds the layout to read where the markers landed, and
    /// takes them out again, joining any text they split. Replace, NewLine and the wrap, unwrap and
    /// block helpers are actions built from NodesBetween, SplitBefore and Unwrap.
    /// </summary>
    internal static class Editing
    {
        internal const string MarkerText = "<!--mshtml-stand-in-marker-->";

        private static readonly HashSet<string> FormatBlocks = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "p", "div", "h1", "h2", "h3", "h4", "h5", "h6", "li", "pre", "blockquote", "address", "center", "dd", "dt"
        };

        private static readonly HashSet<string> Containers = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "body", "td", "th", "caption"
        };

        private static readonly HashSet<string> Void = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "br", "img", "hr", "input", "meta", "link", "area", "base", "col", "embed", "param", "source", "wbr"
        };

        /// <summary>The result of an edit: the markers' offsets once it is done.</summary>
        internal struct Span
        {
            public int Start;
            public int End;
            public DomPoint Caret;
        }

        /// <summary>Runs an edit between the markers of [start, end] and returns where the markers are afterwards.</summary>
        internal static Span Edit(Document doc, int start, int end, Action<HtmlNode, HtmlNode> edit)
        {
            doc.BeforeChange();
            try
            {
                return WithMarkers(doc, start, end, edit);
            }
            finally
            {
                doc.AfterChange();
            }
        }

        /// <summary>Puts the markers of [start, end] into the DOM for the action; the text does not change by that.</summary>
        internal static Span WithMarkers(Document doc, int start, int end, Action<HtmlNode, HtmlNode> action)
        {
            var layout = doc.CurrentLayout;
            DomPoint from;
            DomPoint to;
            if (start == end)
            {
                from = to = layout.InsertionPoint(start);
            }
            else
            {
                from = layout.Before(start);
                to = layout.After(end - 1);
            }

            var endMarker = InsertMarker(doc, to);
            HtmlNode startMarker;
            if (from.Node == to.Node && from.Offset == to.Offset)
            {
                startMarker = doc.Hap.CreateComment(MarkerText);
                endMarker.ParentNode.InsertBefore(startMarker, endMarker);
            }
            else
            {
                startMarker = InsertMarker(doc, from);
            }
            var span = new Span();
            try
            {
                action(startMarker, endMarker);
                doc.Invalidate();
                span.Start = doc.CurrentLayout.MarkOffset(startMarker);
                span.End = doc.CurrentLayout.MarkOffset(endMarker);
            }
            finally
            {
                RemoveMarker(startMarker);
                span.Caret = RemoveMarker(endMarker);
                doc.Invalidate();
            }

            if (span.Start < 0 || span.End < span.Start)
            {
                span.Start = span.End = Math.Max(span.Start, span.End);
            }

            return span;
        }

        /// <summary>Replaces [start, end] with HTML and returns the offset just after it.</summary>
        internal static int Replace(Document doc, int start, int end, string html)
        {
            int oldLength = doc.CurrentLayout.Length;
            var span = Edit(doc, start, end, (s, e) =>
            {
                DeleteBetween(s, e);
                if (string.IsNullOrEmpty(html))
                {
                    RemoveEmptyInline(s);
                    RemoveEmptyInline(e);
                    return;
                }

                var nodes = doc.ParseFragment(html).ChildNodes.ToList();
                var paragraph = Ancestors(e).FirstOrDefault(n => n.Name == "p" || (n.Name.Length == 2 && n.Name[0] == 'h' && char.IsDigit(n.Name[1])));
                if (paragraph != null && nodes.Any(n => n.DescendantsAndSelf().Any(Layout.IsBlock)))
                {
                    // A paragraph holds no blocks: it is split around pasted blocks, as a browser does.
                    var rest = SplitAtEnd(e, paragraph);
                    RemoveIfEmpty(paragraph);
                    RemoveIfEmpty(rest);
                }

                foreach (var node in nodes)
                {
                    node.ParentNode.RemoveChild(node);
                    e.ParentNode.InsertBefore(node, e);
                }
            });
            int caret = span.End;
            if (string.IsNullOrEmpty(html) && span.Caret.Node != null)
            {
                doc.CurrentLayout.KeepCaret(caret, span.Caret);
            }

            doc.ShiftRanges(start, end, doc.CurrentLayout.Length - oldLength, caret);
            return caret;
        }

        /// <summary>Enter: splits the block at the caret into two, or gives a line break outside blocks.</summary>
        internal static void NewLine(Document doc, int start, int end)
        {
            int oldLength = doc.CurrentLayout.Length;
            var span = Edit(doc, start, end, (s, e) =>
            {
                DeleteBetween(s, e);
                var block = Ancestors(e).FirstOrDefault(a => FormatBlocks.Contains(a.Name) || Containers.Contains(a.Name));
                if (block != null && FormatBlocks.Contains(block.Name))
                {
                    SplitBefore(e, block);
                }
                else
                {
                    e.ParentNode.InsertBefore(doc.Hap.CreateElement("br"), e);
                }
            });
            doc.ShiftRanges(start, end, doc.CurrentLayout.Length - oldLength, span.End);
            doc.SetSelection(span.End, span.End);
        }

        internal static int Step(Layout layout, int offset, int direction)
        {
            string text = layout.Text;
            if (direction > 0)
            {
                return offset + (offset + 1 < text.Length && text[offset] == '\r' && text[offset + 1] == '\n' ? 2 : 1);
            }

            return offset - (offset > 1 && text[offset - 1] == '\n' && text[offset - 2] == '\r' ? 2 : 1);
        }

        internal static string TextToHtml(string text)
        {
            return WebUtility.HtmlEncode(text ?? string.Empty).Replace("\r\n", "<br>").Replace("\n", "<br>");
        }

        internal static void SetChildren(Document doc, HtmlNode node, string html)
        {
            node.RemoveAllChildren();
            foreach (var child in doc.ParseFragment(html).ChildNodes.ToList())
            {
                child.ParentNode.RemoveChild(child);
                node.AppendChild(child);
            }
        }

        internal static IEnumerable<HtmlNode> Ancestors(HtmlNode node)
        {
            for (var parent = node.ParentNode; parent != null && parent.NodeType == HtmlNodeType.Element; parent = parent.ParentNode)
            {
                yield return parent;
            }
        }

        internal static bool Contains(HtmlNode ancestor, HtmlNode node)
        {
            for (; node != null; node = node.ParentNode)
            {
                if (node == ancestor)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>The topmost nodes that lie wholly between the two markers, in document order.</summary>
        internal static List<HtmlNode> NodesBetween(HtmlNode start, HtmlNode end)
        {
            var result = new List<HtmlNode>();
            var current = start;
            while (true)
            {
                while (current.NextSibling == null)
                {
                    current = current.ParentNode;
                    if (current == null)
                    {
                        return result;
                    }
                }

                current = current.NextSibling;
                while (current != end && Contains(current, end))
                {
                    current = current.FirstChild;
                }

                if (current == end)
                {
                    return result;
                }

                result.Add(current);
            }
        }

        /// <summary>Removes what lies between the markers; when they end up in two blocks, the blocks merge.</summary>
        internal static void DeleteBetween(HtmlNode start, HtmlNode end)
        {
            foreach (var node in NodesBetween(start, end))
            {
                node.ParentNode.RemoveChild(node);
            }

            var first = Ancestors(start).FirstOrDefault(Layout.IsBlock);
            var second = Ancestors(end).FirstOrDefault(Layout.IsBlock);
            if (first != null && second != null && first != second && !Contains(first, second) && !Contains(second, first)
                && FormatBlocks.Contains(first.Name) && FormatBlocks.Contains(second.Name))
            {
                foreach (var child in second.ChildNodes.ToList())
                {
                    second.RemoveChild(child);
                    first.AppendChild(child);
                }

                var parent = second.ParentNode;
                parent.RemoveChild(second);
                while (parent != null && !Containers.Contains(parent.Name) && !parent.ChildNodes.Any(IsContent))
                {
                    var next = parent.ParentNode;
                    next.RemoveChild(parent);
                    parent = next;
                }
            }
        }

        /// <summary>Moves node and what follows it inside top into a copy of top placed after it; returns the copy.</summary>
        internal static HtmlNode SplitBefore(HtmlNode node, HtmlNode top)
        {
            var current = node;
            while (true)
            {
                var parent = current.ParentNode;
                var right = parent.CloneNode(false);
                var moving = new List<HtmlNode>();
                for (var sibling = current; sibling != null; sibling = sibling.NextSibling)
                {
                    moving.Add(sibling);
                }

                foreach (var sibling in moving)
                {
                    parent.RemoveChild(sibling);
                    right.AppendChild(sibling);
                }

                parent.ParentNode.InsertAfter(right, parent);
                if (parent == top)
                {
                    return right;
                }

                current = right;
            }
        }

        /// <summary>Splits top at the end marker, which stays between the two parts.</summary>
        private static HtmlNode SplitAtEnd(HtmlNode endMarker, HtmlNode top)
        {
            var right = SplitBefore(endMarker, top);
            endMarker.ParentNode.RemoveChild(endMarker);
            right.ParentNode.InsertBefore(endMarker, right);
            return right;
        }

        internal static void Unwrap(HtmlNode element)
        {
            var parent = element.ParentNode;
            if (parent == null)
            {
                return;
            }

            foreach (var child in element.ChildNodes.ToList())
            {
                element.RemoveChild(child);
                parent.InsertBefore(child, element);
            }

            parent.RemoveChild(element);
        }

        internal static HtmlNode Rename(HtmlNode element, string name)
        {
            var renamed = element.OwnerDocument.CreateElement(name);
            foreach (var attribute in element.Attributes)
            {
                renamed.SetAttributeValue(attribute.Name, attribute.Value);
            }

            foreach (var child in element.ChildNodes.ToList())
            {
                element.RemoveChild(child);
                renamed.AppendChild(child);
            }

            element.ParentNode.ReplaceChild(renamed, element);
            return renamed;
        }

        /// <summary>Wraps the inline runs between the markers, each in a new element.</summary>
        internal static List<HtmlNode> WrapInline(HtmlNode start, HtmlNode end, Func<HtmlNode> create)
        {
            var runs = new List<List<HtmlNode>>();
            CollectRuns(NodesBetween(start, end), runs);
            var wrappers = new List<HtmlNode>();
            foreach (var run in runs)
            {
                if (!run.Any(IsContent))
                {
                    continue;
                }

                var wrapper = create();
                run[0].ParentNode.InsertBefore(wrapper, run[0]);
                foreach (var node in run)
                {
                    node.ParentNode.RemoveChild(node);
                    wrapper.AppendChild(node);
                }

                wrappers.Add(wrapper);
            }

            return wrappers;
        }

        /// <summary>Takes away the elements that match between the markers, splitting those that reach outside.</summary>
        internal static void UnwrapBetween(HtmlNode start, HtmlNode end, Func<HtmlNode, bool> match)
        {
            HtmlNode target;
            while ((target = Ancestors(start).FirstOrDefault(match)) != null)
            {
                var inside = SplitBefore(start, target);
                HtmlNode outside = null;
                if (Contains(inside, end))
                {
                    outside = SplitAtEnd(end, inside);
                }

                Unwrap(inside);
                RemoveIfEmpty(target);
                RemoveIfEmpty(outside);
            }

            while ((target = Ancestors(end).FirstOrDefault(match)) != null)
            {
                var outside = SplitAtEnd(end, target);
                Unwrap(target);
                RemoveIfEmpty(outside);
            }

            foreach (var node in NodesBetween(start, end))
            {
                foreach (var element in node.DescendantsAndSelf().Where(n => n.NodeType == HtmlNodeType.Element && match(n)).ToList())
                {
                    Unwrap(element);
                }
            }
        }

        /// <summary>The blocks that the range touches. Text straight in the body or a cell gets a paragraph when create is set.</summary>
        internal static List<HtmlNode> Blocks(HtmlNode start, HtmlNode end, bool create)
        {
            var points = new List<HtmlNode> { start };
            foreach (var node in NodesBetween(start, end))
            {
                points.AddRange(node.DescendantsAndSelf().Where(n => (n.NodeType == HtmlNodeType.Text && IsContent(n))
                    || (n.NodeType == HtmlNodeType.Element && FormatBlocks.Contains(n.Name) && !n.Descendants().Any(Layout.IsBlock))));
            }

            points.Add(end);
            var blocks = new List<HtmlNode>();
            foreach (var point in points)
            {
                var block = BlockFor(point, create);
                if (block != null && !blocks.Contains(block))
                {
                    blocks.Add(block);
                }
            }

            return blocks;
        }

        internal static HtmlNode BlockFor(HtmlNode node, bool create)
        {
            if (node.NodeType == HtmlNodeType.Element && FormatBlocks.Contains(node.Name))
            {
                return node;
            }

            var child = node;
            foreach (var ancestor in Ancestors(node))
            {
                if (FormatBlocks.Contains(ancestor.Name))
                {
                    return ancestor;
                }

                if (Containers.Contains(ancestor.Name) || Layout.IsBlock(ancestor))
                {
                    return create ? MakeParagraph(child) : null;
                }

                child = ancestor;
            }

            return null;
        }

        /// <summary>Makes node and its sibling inline content, up to the nearest blocks, one paragraph.</summary>
        private static HtmlNode MakeParagraph(HtmlNode node)
        {
            var first = node;
            while (first.PreviousSibling != null && !Layout.IsBlock(first.PreviousSibling))
            {
                first = first.PreviousSibling;
            }

            var run = new List<HtmlNode>();
            for (var current = first; current != null && (current == node || !Layout.IsBlock(current)); current = current.NextSibling)
            {
                run.Add(current);
            }

            var paragraph = node.OwnerDocument.CreateElement("p");
            first.ParentNode.InsertBefore(paragraph, first);
            foreach (var item in run)
            {
                item.ParentNode.RemoveChild(item);
                paragraph.AppendChild(item);
            }

            return paragraph;
        }

        /// <summary>Makes node a child of ancestor's parent, splitting ancestor around it.</summary>
        internal static void LiftOut(HtmlNode node, HtmlNode ancestor)
        {
            var right = SplitBefore(node, ancestor);
            var top = node;
            while (top.ParentNode != right)
            {
                top = top.ParentNode;
            }

            HtmlNode rest = top.NextSibling != null ? SplitBefore(top.NextSibling, right) : null;
            Unwrap(right);
            RemoveIfEmpty(ancestor);
            RemoveIfEmpty(rest);
        }

        internal static bool IsContent(HtmlNode node)
        {
            if (node.NodeType == HtmlNodeType.Text)
            {
                return ((HtmlTextNode)node).Text.Trim().Length > 0;
            }

            return node.NodeType == HtmlNodeType.Element;
        }

        private static void RemoveIfEmpty(HtmlNode node)
        {
            if (node != null && node.ParentNode != null && !node.ChildNodes.Any(IsContent))
            {
                node.ParentNode.RemoveChild(node);
            }
        }

        /// <summary>Inline elements around a marker that an edit left with nothing in them are dropped.</summary>
        private static void RemoveEmptyInline(HtmlNode marker)
        {
            var parent = marker.ParentNode;
            while (parent != null && parent.NodeType == HtmlNodeType.Element && !Layout.IsBlock(parent) && !Void.Contains(parent.Name)
                && parent.ChildNodes.All(n => n.NodeType == HtmlNodeType.Comment))
            {
                var outer = parent.ParentNode;
                Unwrap(parent);
                parent = outer;
            }
        }

        private static void CollectRuns(List<HtmlNode> nodes, List<List<HtmlNode>> runs)
        {
            List<HtmlNode> run = null;
            foreach (var node in nodes)
            {
                bool inline = node.NodeType != HtmlNodeType.Element || (!Layout.IsBlock(node) && !node.Descendants().Any(Layout.IsBlock));
                if (!inline)
                {
                    run = null;
                    CollectRuns(node.ChildNodes.ToList(), runs);
                    continue;
                }

                if (run == null || run[run.Count - 1].NextSibling != node)
                {
                    run = new List<HtmlNode>();
                    runs.Add(run);
                }

                run.Add(node);
            }
        }

        private static HtmlNode InsertMarker(Document doc, DomPoint point)
        {
            var marker = doc.Hap.CreateComment(MarkerText);
            var node = point.Node;
            if (node.NodeType == HtmlNodeType.Text)
            {
                var text = (HtmlTextNode)node;
                string raw = text.Text;
                if (point.Offset <= 0)
                {
                    node.ParentNode.InsertBefore(marker, node);
                }
                else if (point.Offset >= raw.Length)
                {
                    node.ParentNode.InsertAfter(marker, node);
                }
                else
                {
                    var rest = doc.Hap.CreateTextNode(raw.Substring(point.Offset));
                    text.Text = raw.Substring(0, point.Offset);
                    node.ParentNode.InsertAfter(rest, node);
                    node.ParentNode.InsertBefore(marker, rest);
                }
            }
            else if (point.Offset < node.ChildNodes.Count)
            {
                node.InsertBefore(marker, node.ChildNodes[point.Offset]);
            }
            else
            {
                node.AppendChild(marker);
            }

            return marker;
        }

        /// <summary>Takes a marker out, joins the text that it split and returns the place it held.</summary>
        private static DomPoint RemoveMarker(HtmlNode marker)
        {
            var parent = marker.ParentNode;
            if (parent == null)
            {
                return default(DomPoint);
            }

            var previous = marker.PreviousSibling as HtmlTextNode;
            var next = marker.NextSibling as HtmlTextNode;
            var place = previous != null ? new DomPoint(previous, previous.Text.Length) : new DomPoint(parent, Layout.Index(marker));
            parent.RemoveChild(marker);
            if (previous != null && next != null)
            {
                previous.Text += next.Text;
                parent.RemoveChild(next);
            }

            return place;
        }
    }
}
