// Part of the mshtml stand-in's document engine (see Interfaces.cs): text ranges and the
// selection. A range is two character offsets in the body's text (see Layout); it moves by
// characters and words, finds text, and reads or replaces its text and HTML.
using System;
using System.Globalization;
using HtmlAgilityPack;

namespace mshtml.Engine
{
    public sealed class TextRange : IHTMLTxtRange
    {
        private readonly Document doc;
        private int start;
        private int end;

        internal TextRange(Document doc, int start, int end)
        {
            this.doc = doc;
            this.start = start;
            this.end = end;
            lock (doc.SyncRoot)
            {
                doc.Track(this);
            }
        }

        internal int Start
        {
            get { lock (doc.SyncRoot) { return Math.Min(start, doc.CurrentLayout.Length); } }
        }

        internal int End
        {
            get { lock (doc.SyncRoot) { return Math.Max(Start, Math.Min(end, doc.CurrentLayout.Length)); } }
        }

        public string text
        {
            get
            {
                lock (doc.SyncRoot)
                {
                    return doc.CurrentLayout.Text.Substring(Start, End - Start);
                }
            }
            set { Paste(Editing.TextToHtml(value)); }
        }

        public string htmlText
        {
            get
            {
                lock (doc.SyncRoot)
                {
                    if (Start == End)
                    {
                        return string.Empty;
                    }

                    string html = null;
                    Editing.WithMarkers(doc, Start, End, (s, e) => html = Serialize(s, e));
                    return html;
                }
            }
        }

        public IHTMLElement parentElement()
        {
            lock (doc.SyncRoot)
            {
                var layout = doc.CurrentLayout;
                HtmlNode node;
                if (Start == End)
                {
                    node = layout.InsertionPoint(Start).Node;
                }
                else if (End == Start + 1 && Layout.IsObject(layout.NodeAt(Start)))
                {
                    // A range over just an image or frame selects that element.
                    node = layout.NodeAt(Start);
                }
                else
                {
                    node = layout.Before(Start).Node;
                    var last = layout.After(End - 1).Node;
                    while (!Editing.Contains(node, last))
                    {
                        node = node.ParentNode;
                    }
                }

                while (node.NodeType != HtmlNodeType.Element)
                {
                    node = node.ParentNode;
                }

                return (IHTMLElement)doc.Wrap(node);
            }
        }

        public IHTMLTxtRange duplicate()
        {
            return new TextRange(doc, start, end);
        }

        public bool isEqual(IHTMLTxtRange Range)
        {
            var other = (TextRange)Range;
            return other.Start == Start && other.End == End;
        }

        public void scrollIntoView(bool fStart = true)
        {
            doc.RequestScroll(fStart ? Start : End);
        }

        public void collapse(bool Start = true)
        {
            if (Start)
            {
                end = start = this.Start;
            }
            else
            {
                start = end = End;
            }
        }

        public int move(string Unit, int Count = 1)
        {
            lock (doc.SyncRoot)
            {
                int moved;
                start = end = Move(Start, Unit, Count, out moved);
                return moved;
            }
        }

        public int moveStart(string Unit, int Count = 1)
        {
            lock (doc.SyncRoot)
            {
                int moved;
                int oldEnd = End;
                start = Move(Start, Unit, Count, out moved);
                end = Math.Max(start, oldEnd);
                return moved;
            }
        }

        public int moveEnd(string Unit, int Count = 1)
        {
            lock (doc.SyncRoot)
            {
                int moved;
                int oldStart = Start;
                end = Move(End, Unit, Count, out moved);
                start = Math.Min(oldStart, end);
                return moved;
            }
        }

        public void select()
        {
            lock (doc.SyncRoot)
            {
                doc.SetSelection(Start, End);
            }
        }

        public void pasteHTML(string html)
        {
            Paste(html);
        }

        public void moveToElementText(IHTMLElement element)
        {
            lock (doc.SyncRoot)
            {
                var span = doc.CurrentLayout.SpanOf(Node.NodeOf(element));
                if (span == null)
                {
                    throw new ArgumentException("The element is not in the document's body.");
                }

                start = span[0];
                end = span[1];
            }
        }

        public void setEndPoint(string how, IHTMLTxtRange SourceRange)
        {
            lock (doc.SyncRoot)
            {
                var source = (TextRange)SourceRange;
                int value = how.EndsWith("ToStart", StringComparison.OrdinalIgnoreCase) ? source.Start : source.End;
                if (how.StartsWith("Start", StringComparison.OrdinalIgnoreCase))
                {
                    int oldEnd = End;
                    start = value;
                    end = Math.Max(value, oldEnd);
                }
                else
                {
                    int oldStart = Start;
                    end = value;
                    start = Math.Min(value, oldStart);
                }
            }
        }

        public int compareEndPoints(string how, IHTMLTxtRange SourceRange)
        {
            lock (doc.SyncRoot)
            {
                var source = (TextRange)SourceRange;
                int mine = how.StartsWith("Start", StringComparison.OrdinalIgnoreCase) ? Start : End;
                int theirs = how.EndsWith("ToStart", StringComparison.OrdinalIgnoreCase) ? source.Start : source.End;
                return Math.Sign(mine.CompareTo(theirs));
            }
        }

        public bool findText(string String, int count = 1073741823, int Flags = 0)
        {
            lock (doc.SyncRoot)
            {
                if (string.IsNullOrEmpty(String))
                {
                    return false;
                }

                string all = doc.CurrentLayout.Text;
                int from;
                int to;
                if (count > 0)
                {
                    from = Start;
                    to = (int)Math.Min(all.Length, (long)Start + count);
                }
                else if (count < 0)
                {
                    from = (int)Math.Max(0, (long)End + count);
                    to = End;
                }
                else
                {
                    from = Start;
                    to = End;
                }

                var comparison = (Flags & 4) != 0 ? StringComparison.Ordinal : StringComparison.CurrentCultureIgnoreCase;
                bool wholeWord = (Flags & 2) != 0;
                for (int at = count < 0 ? to - String.Length : from; at >= from && at + String.Length <= to; at += count < 0 ? -1 : 1)
                {
                    if (string.Compare(all, at, String, 0, String.Length, comparison) == 0
                        && (!wholeWord || (!IsWordChar(all, at - 1) && !IsWordChar(all, at + String.Length))))
                    {
                        start = at;
                        end = at + String.Length;
                        return true;
                    }
                }

                return false;
            }
        }

        private void Paste(string html)
        {
            lock (doc.SyncRoot)
            {
                int oldStart = Start;
                int oldEnd = End;
                int oldLength = doc.CurrentLayout.Length;
                int selStart = doc.SelStart;
                int selEnd = doc.SelEnd;
                int caret = Editing.Replace(doc, oldStart, oldEnd, html);
                start = end = caret;
                int delta = doc.CurrentLayout.Length - oldLength;
                if (selStart >= oldStart && selEnd <= oldEnd)
                {
                    doc.SetSelection(caret, caret);
                }
                else
                {
                    doc.SetSelection(Shift(selStart, oldStart, oldEnd, delta, caret), Shift(selEnd, oldStart, oldEnd, delta, caret));
                }
            }
        }

        internal void Shift(int from, int to, int delta, int caret)
        {
            start = ShiftOffset(start, from, to, delta, caret);
            end = ShiftOffset(end, from, to, delta, caret);
        }

        private static int ShiftOffset(int offset, int from, int to, int delta, int caret)
        {
            if (offset > to || (offset == to && to > from))
            {
                return offset + delta;
            }

            return offset > from ? caret : offset;
        }

        /// <summary>Where a selection end outside the replaced [from, to] goes.</summary>
        private static int Shift(int offset, int from, int to, int delta, int caret)
        {
            if (offset >= to)
            {
                return offset + delta;
            }

            return offset > from ? caret : offset;
        }

        private int Move(int offset, string unit, int count, out int moved)
        {
            var layout = doc.CurrentLayout;
            // Only "word" is told apart here. Every other unit, including "sentence" and
            // "textedit", steps by single characters in this stub. MSHTML instead moves by whole
            // sentences for "sentence", and for "textedit" to the start or end of the whole
            // editable text.
            bool word = string.Equals(unit, "word", StringComparison.OrdinalIgnoreCase);
            moved = 0;
            while (count != 0)
            {
                int next;
                if (count > 0)
                {
                    if (offset >= layout.Length)
                    {
                        break;
                    }

                    next = word ? NextWordStart(layout.Text, offset) : Editing.Step(layout, offset, 1);
                    count--;
                    moved++;
                }
                else
                {
                    if (offset <= 0)
                    {
                        break;
                    }

                    next = word ? PreviousWordStart(layout.Text, offset) : Editing.Step(layout, offset, -1);
                    count++;
                    moved--;
                }

                offset = next;
            }

            return offset;
        }

        private static int Kind(string text, int index)
        {
            char c = text[index];
            if (char.IsWhiteSpace(c))
            {
                return 0;
            }

            return IsWordChar(text, index) ? 1 : 2;
        }

        private static bool IsWordChar(string text, int index)
        {
            if (index < 0 || index >= text.Length)
            {
                return false;
            }

            char c = text[index];
            if (char.IsLetterOrDigit(c) || c == '_')
            {
                return true;
            }

            return c == '\'' && index > 0 && index + 1 < text.Length && char.IsLetter(text[index - 1]) && char.IsLetter(text[index + 1]);
        }

        private static bool IsWordStart(string text, int index)
        {
            int kind = Kind(text, index);
            return kind != 0 && (index == 0 || Kind(text, index - 1) != kind);
        }

        private static int NextWordStart(string text, int offset)
        {
            // A word step stops at a line break (a paragraph's end) too, as the engine's does.
            int next = offset + 1;
            while (next < text.Length && !IsWordStart(text, next) && string.CompareOrdinal(text, next, Layout.NewLine, 0, Layout.NewLine.Length) != 0)
            {
                next++;
            }

            return next;
        }

        private static int PreviousWordStart(string text, int offset)
        {
            int previous = offset - 1;
            while (previous > 0 && !IsWordStart(text, previous))
            {
                previous--;
            }

            return previous;
        }

        /// <summary>The HTML between the markers, with the elements that are partly inside it.</summary>
        private static string Serialize(HtmlNode startMarker, HtmlNode endMarker)
        {
            var common = startMarker.ParentNode;
            while (!Editing.Contains(common, endMarker))
            {
                common = common.ParentNode;
            }

            var fragment = common.OwnerDocument.CreateElement("div");
            int state = 0;
            Copy(common, fragment, startMarker, endMarker, ref state);
            return fragment.InnerHtml;
        }

        private static void Copy(HtmlNode parent, HtmlNode target, HtmlNode startMarker, HtmlNode endMarker, ref int state)
        {
            foreach (var child in parent.ChildNodes)
            {
                if (child == startMarker)
                {
                    state = 1;
                }
                else if (child == endMarker)
                {
                    state = 2;
                }
                else if (state == 2)
                {
                    return;
                }
                else if (Editing.Contains(child, startMarker) || Editing.Contains(child, endMarker))
                {
                    var copy = child.CloneNode(false);
                    target.AppendChild(copy);
                    Copy(child, copy, startMarker, endMarker, ref state);
                }
                else if (state == 1)
                {
                    target.AppendChild(child.CloneNode(true));
                }
            }
        }
    }

    public sealed class Selection : IHTMLSelectionObject
    {
        private readonly Document doc;

        internal Selection(Document doc)
        {
            this.doc = doc;
        }

        /// <summary>
        /// This always gives a TextRange over the selection offsets. MSHTML gives an
        /// IHTMLControlRange instead when the selection is a control selection.
        /// </summary>
        public object createRange()
        {
            lock (doc.SyncRoot)
            {
                return new TextRange(doc, doc.SelectionStart, doc.SelectionEnd);
            }
        }

        public void empty()
        {
            lock (doc.SyncRoot)
            {
                doc.SetSelection(doc.SelectionStart, doc.SelectionStart);
            }
        }

        public string type
        {
            // Only "None" (empty selection) or "Text" comes back here. MSHTML also reports
            // "Control" for a control selection.
            get { return doc.SelectionStart == doc.SelectionEnd ? "None" : "Text"; }
        }
    }
}
