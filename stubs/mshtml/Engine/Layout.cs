// Part of the mshtml stand-in's document engine (see Interfaces.cs): the text of the body as a
// text range sees it, with the DOM point before and after each character. Blocks and <br> give
// line breaks (Environment.NewLine, which the callers compare with), white space collapses as in
// a browser, and entities are decoded; an image or frame is one object character (U+FFFC). There is
// no layout in the rendering sense.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using HtmlAgilityPack;

namespace mshtml.Engine
{
    /// <summary>A place in the DOM: an offset in a text node's raw text, or a child index.</summary>
    internal struct DomPoint
    {
        public readonly HtmlNode Node;
        public readonly int Offset;

        public DomPoint(HtmlNode node, int offset)
        {
            Node = node;
            Offset = offset;
        }
    }

    internal sealed class Layout
    {
        internal static readonly string NewLine = Environment.NewLine;
        internal const string ObjectChar = "\uFFFC";

        private static readonly HashSet<string> Blocks = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "address", "article", "aside", "blockquote", "body", "caption", "center", "dd", "div", "dl", "dt",
            "fieldset", "figcaption", "figure", "footer", "form", "h1", "h2", "h3", "h4", "h5", "h6", "header",
            "hr", "li", "main", "nav", "ol", "p", "pre", "section", "table", "tbody", "td", "tfoot", "th",
            "thead", "tr", "ul"
        };

        private static readonly HashSet<string> Hidden = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "head", "script", "style", "title", "meta", "link", "noscript", "template", "object"
        };

        public readonly string Text;
        private readonly List<DomPoint> before = new List<DomPoint>();
        private readonly List<DomPoint> after = new List<DomPoint>();
        private readonly List<bool> isBreak = new List<bool>();
        private readonly Dictionary<HtmlNode, int[]> spans = new Dictionary<HtmlNode, int[]>();
        private readonly Dictionary<HtmlNode, int> marks = new Dictionary<HtmlNode, int>();
        private readonly DomPoint end;
        private int caretOffset = -1;
        private DomPoint caretPoint;

        // Build state.
        private readonly StringBuilder sb = new StringBuilder();
        private readonly List<Frame> frames = new List<Frame>();
        private Pending pending;

        private sealed class Frame
        {
            public HtmlNode Node;
            public int Start = -1;
            public bool HasLine;
        }

        private sealed class Pending
        {
            public DomPoint Before;
            public DomPoint After;
            public bool AfterIsEntry;
        }

        public Layout(HtmlNode root)
        {
            frames.Add(new Frame { Node = root, Start = 0 });
            foreach (var child in root.ChildNodes)
            {
                Walk(child, false);
            }

            spans[root] = new[] { 0, sb.Length };
            if (pending != null)
            {
                end = pending.Before;
            }
            else if (sb.Length > 0)
            {
                end = after[sb.Length - 1];
            }
            else
            {
                end = new DomPoint(root, root.ChildNodes.Count);
            }

            Text = sb.ToString();
        }

        public int Length
        {
            get { return Text.Length; }
        }

        public static bool IsBlock(HtmlNode node)
        {
            return node != null && node.NodeType == HtmlNodeType.Element && Blocks.Contains(node.Name);
        }

        public static bool IsObject(HtmlNode node)
        {
            return node != null && node.NodeType == HtmlNodeType.Element && (node.Name == "img" || node.Name == "iframe");
        }

        public static bool IsMarker(HtmlNode node)
        {
            return node.NodeType == HtmlNodeType.Comment && ((HtmlCommentNode)node).Comment == Editing.MarkerText;
        }

        public bool IsBreakAt(int index)
        {
            return index >= 0 && index < isBreak.Count && isBreak[index];
        }

        public DomPoint Before(int index)
        {
            return index < before.Count ? before[index] : end;
        }

        public DomPoint After(int index)
        {
            return index >= 0 ? after[index] : (before.Count > 0 ? before[0] : end);
        }

        /// <summary>
        /// Where typing at this offset goes: where a delete left the caret (see KeepCaret), else after
        /// the character before it when that is text.
        /// </summary>
        public DomPoint InsertionPoint(int index)
        {
            if (index == caretOffset)
            {
                return caretPoint;
            }

            if (index > 0 && index <= isBreak.Count && !isBreak[index - 1])
            {
                return after[index - 1];
            }

            // Spaces that a line's start hides stay after what is put there, as they were after
            // the text just deleted there.
            var point = Before(index);
            if (point.Node.NodeType == HtmlNodeType.Text && point.Offset > 0 && string.IsNullOrWhiteSpace(((HtmlTextNode)point.Node).Text.Substring(0, point.Offset)))
            {
                return new DomPoint(point.Node, 0);
            }

            return point;
        }

        /// <summary>
        /// Keeps the place in the DOM where a delete left the caret at this offset, as the engine's caret
        /// keeps its place: between two spaces that now collapse into one, or before an element that
        /// now begins the line. A change of the DOM makes a new layout, without it.
        /// </summary>
        internal void KeepCaret(int offset, DomPoint point)
        {
            caretOffset = offset;
            caretPoint = point;
        }

        /// <summary>The first and last offset of an element's text, or null when it is not laid out.</summary>
        public int[] SpanOf(HtmlNode node)
        {
            int[] span;
            return spans.TryGetValue(node, out span) ? span : null;
        }

        public int MarkOffset(HtmlNode marker)
        {
            int offset;
            return marks.TryGetValue(marker, out offset) ? offset : -1;
        }

        /// <summary>The node that holds the character at this offset (a text node, or the element of a break).</summary>
        public HtmlNode NodeAt(int index)
        {
            if (index < 0 || index >= before.Count)
            {
                return end.Node;
            }

            var point = before[index];
            if (point.Node.NodeType == HtmlNodeType.Text)
            {
                return point.Node;
            }

            return point.Offset < point.Node.ChildNodes.Count ? point.Node.ChildNodes[point.Offset] : point.Node;
        }

        private int Position
        {
            get { return sb.Length + (pending != null && pending.AfterIsEntry ? NewLine.Length : 0); }
        }

        private void Walk(HtmlNode node, bool pre)
        {
            switch (node.NodeType)
            {
                case HtmlNodeType.Text:
                    EmitText(node, pre);
                    return;
                case HtmlNodeType.Comment:
                    if (IsMarker(node))
                    {
                        marks[node] = Position;
                    }

                    return;
                case HtmlNodeType.Element:
                    break;
                default:
                    return;
            }

            if (Hidden.Contains(node.Name))
            {
                return;
            }

            if (IsObject(node))
            {
                // An image or a frame is one character, as a browser shows one box for it.
                FlushPending();
                Emit(ObjectChar, new DomPoint(node.ParentNode, Index(node)), new DomPoint(node.ParentNode, Index(node) + 1), false);
                spans[node] = new[] { sb.Length - 1, sb.Length };
                return;
            }

            if (node.Name == "br")
            {
                FlushPending();
                Emit(NewLine, new DomPoint(node.ParentNode, Index(node)), new DomPoint(node.ParentNode, Index(node) + 1), true);
                spans[node] = new[] { sb.Length, sb.Length };
                return;
            }

            bool block = Blocks.Contains(node.Name);
            if (block && (sb.Length > 0 || pending != null))
            {
                if (pending == null)
                {
                    pending = new Pending { Before = new DomPoint(node.ParentNode, Index(node)) };
                }

                pending.After = new DomPoint(node, 0);
                pending.AfterIsEntry = true;
            }

            var frame = new Frame { Node = node };
            frames.Add(frame);
            bool childPre = pre || node.Name == "pre" || node.Name == "textarea";
            foreach (var child in node.ChildNodes)
            {
                Walk(child, childPre);
            }

            frames.RemoveAt(frames.Count - 1);
            if (!block)
            {
                spans[node] = frame.Start < 0 ? new[] { Position, Position } : new[] { frame.Start, sb.Length };
                return;
            }

            if (!frame.HasLine)
            {
                // An empty block is a line of its own.
                FlushPending();
                spans[node] = new[] { sb.Length, sb.Length };
                MarkContent(sb.Length);
                pending = new Pending { Before = new DomPoint(node, 0) };
            }
            else
            {
                spans[node] = new[] { frame.Start, sb.Length };
                if (pending == null)
                {
                    pending = new Pending { Before = new DomPoint(node, node.ChildNodes.Count) };
                }
            }

            pending.After = new DomPoint(node.ParentNode, Index(node) + 1);
            pending.AfterIsEntry = false;
        }

        private void EmitText(HtmlNode node, bool pre)
        {
            string raw = ((HtmlTextNode)node).Text ?? string.Empty;
            int i = 0;
            while (i < raw.Length)
            {
                int next = i + 1;
                char c = raw[i];
                string value = c.ToString();
                if (c == '&')
                {
                    int semi = raw.IndexOf(';', i);
                    if (semi > i + 1 && semi - i <= 10)
                    {
                        string decoded = WebUtility.HtmlDecode(raw.Substring(i, semi - i + 1));
                        if (decoded.Length == 1)
                        {
                            value = decoded;
                            next = semi + 1;
                        }
                    }
                }

                if (pre && c == '\n')
                {
                    FlushPending();
                    Emit(NewLine, new DomPoint(node, i), new DomPoint(node, next), true);
                }
                else if (pre && c == '\r')
                {
                }
                else if (!pre && IsSpace(c))
                {
                    if (pending == null && sb.Length > 0 && !IsSpace(sb[sb.Length - 1]))
                    {
                        Emit(" ", new DomPoint(node, i), new DomPoint(node, next), false);
                    }
                    else if (sb.Length > 0 && sb[sb.Length - 1] == ' ' && pending == null && after[sb.Length - 1].Node == node)
                    {
                        // The run of white space collapses into the space already given.
                        after[sb.Length - 1] = new DomPoint(node, next);
                    }
                }
                else
                {
                    FlushPending();
                    Emit(value, new DomPoint(node, i), new DomPoint(node, next), false);
                }

                i = next;
            }
        }

        private static bool IsSpace(char c)
        {
            return c == ' ' || c == '\t' || c == '\n' || c == '\r' || c == '\f';
        }

        private void FlushPending()
        {
            if (pending == null)
            {
                return;
            }

            var p = pending;
            pending = null;
            for (int k = 0; k < NewLine.Length; k++)
            {
                sb.Append(NewLine[k]);
                before.Add(p.Before);
                after.Add(p.After);
                isBreak.Add(true);
            }
        }

        private void Emit(string value, DomPoint from, DomPoint to, bool lineBreak)
        {
            MarkContent(sb.Length);
            foreach (char c in value)
            {
                sb.Append(c);
                before.Add(from);
                after.Add(to);
                isBreak.Add(lineBreak);
            }
        }

        private void MarkContent(int start)
        {
            for (int k = frames.Count - 1; k >= 0 && !frames[k].HasLine; k--)
            {
                frames[k].HasLine = true;
                if (frames[k].Start < 0)
                {
                    frames[k].Start = start;
                }
            }
        }

        internal static int Index(HtmlNode node)
        {
            return node.ParentNode.ChildNodes.IndexOf(node);
        }
    }
}
