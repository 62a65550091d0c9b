// Part of the mshtml stand-in's document engine (see Interfaces.cs): the document. It holds an
// HtmlAgilityPack DOM, one wrapper object per node, the selection, the undo states and the design
// mode flag. Every entry point takes the document's lock, because spell checking walks text
// ranges from a background thread.
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace mshtml.Engine
{
    /// <summary>
    /// Keeps one parsed HtmlAgilityPack DOM that every public member reads or edits under SyncRoot,
    /// with its Layout rebuilt lazily after a change. BeforeChange saves the whole HTML and
    /// selection as a single undo state at the first change of a step, and EndStep closes that
    /// step. Restore swaps such states between the undo and redo lists and reparses the saved HTML.
    /// Parse replaces the DOM and drops every node wrapper.
    /// </summary>
    public sealed class Document : IHTMLDocument2
    {
        private const int MaxUndoStates = 100;

        private readonly Dictionary<HtmlNode, Node> wrappers = new Dictionary<HtmlNode, Node>();
        private readonly List<State> undoStates = new List<State>();
        private readonly List<State> redoStates = new List<State>();
        private readonly Selection selectionObject;
        private readonly List<WeakReference<TextRange>> liveRanges = new List<WeakReference<TextRange>>();
        private HtmlDocument hap;
        private HtmlNode bodyNode;
        private Layout layout;
        private System.Text.StringBuilder writeBuffer;
        private bool stepOpen;
        private bool loadStep;
        private string charsetValue = "utf-8";
        private bool designModeOn;
        internal int SelStart;
        internal int SelEnd;
        internal bool OverWrite;

        private sealed class State
        {
            public string Html;
            public int Start;
            public int End;
        }

        public Document()
        {
            selectionObject = new Selection(this);
            Load("<html><head></head><body></body></html>");
        }

        /// <summary>Raised after the DOM changed (on the thread that changed it).</summary>
        public event EventHandler ContentChanged;

        /// <summary>Raised after the selection was set through the document (select, commands, edits).</summary>
        public event EventHandler SelectionChanged;

        /// <summary>Raised by scrollIntoView with the character offset to show.</summary>
        public event EventHandler<int> ScrollRequested;

        /// <summary>Set by the view: the character offset under a point of the view, or -1.</summary>
        public Func<int, int, int> CharIndexFromPoint { get; set; }

        public object SyncRoot { get; } = new object();

        public bool IsDesignMode
        {
            get { return designModeOn; }
        }

        /// <summary>The whole document as HTML.</summary>
        public string Html
        {
            get
            {
                lock (SyncRoot)
                {
                    return hap.DocumentNode.OuterHtml;
                }
            }
        }

        /// <summary>The body's text as text ranges see it.</summary>
        public string Text
        {
            get
            {
                lock (SyncRoot)
                {
                    return CurrentLayout.Text;
                }
            }
        }

        public int SelectionStart
        {
            get { lock (SyncRoot) { return Math.Min(SelStart, CurrentLayout.Length); } }
        }

        public int SelectionEnd
        {
            get { lock (SyncRoot) { return Math.Min(SelEnd, CurrentLayout.Length); } }
        }

        /// <summary>Replaces the whole document, as loading a page does.</summary>
        public void Load(string html)
        {
            lock (SyncRoot)
            {
                Parse(html);
                undoStates.Clear();
                redoStates.Clear();
                // What a script changes on the page just loaded (a view switch takes its selection
                // markers out) belongs to the loading: undo starts from the page it leaves. The
                // loading ends when its thread goes back to its messages, or at the user's first action.
                stepOpen = loadStep = true;
                var context = System.Threading.SynchronizationContext.Current;
                if (context != null)
                {
                    context.Post(state => EndLoad(), null);
                }

                SelStart = SelEnd = 0;
                OnContentChanged();
            }
        }

        /// <summary>The user selected text in the view; moving the selection, or the first action after a load, ends an undo step.</summary>
        public void SelectByUser(int start, int end)
        {
            lock (SyncRoot)
            {
                int from = Math.Max(0, Math.Min(start, end));
                int to = Math.Max(start, end);
                if (loadStep || from != SelStart || to != SelEnd)
                {
                    EndStep();
                    SelStart = from;
                    SelEnd = to;
                }
            }
        }

        /// <summary>The element that holds the character at this offset.</summary>
        public Element ElementAt(int index)
        {
            lock (SyncRoot)
            {
                var node = CurrentLayout.NodeAt(index);
                while (node != null && node.NodeType != HtmlNodeType.Element)
                {
                    node = node.ParentNode;
                }

                return (Element)Wrap(node ?? bodyNode);
            }
        }

        public List<Element> ElementsByTagName(string tagName)
        {
            lock (SyncRoot)
            {
                return AllElements(hap.DocumentNode).Where(e => string.Equals(e.N.Name, tagName, StringComparison.OrdinalIgnoreCase)).ToList();
            }
        }

        // Typing in the view (design mode only; the view checks IsDesignMode).

        public void TypeText(string text)
        {
            lock (SyncRoot)
            {
                int start = SelectionStart;
                int end = SelectionEnd;
                var current = CurrentLayout;
                if (OverWrite && start == end && end < current.Length && !current.IsBreakAt(end))
                {
                    end++;
                }

                string html = System.Net.WebUtility.HtmlEncode(text);
                if (text == " " && (start == 0 || current.IsBreakAt(start - 1) || current.Text[start - 1] == ' ' || (end < current.Length && current.Text[end] == ' ')))
                {
                    html = "&nbsp;";
                }

                int caret = Editing.Replace(this, start, end, html);
                SetSelection(caret, caret);
            }
        }

        public void TypeEnter()
        {
            lock (SyncRoot)
            {
                Editing.NewLine(this, SelectionStart, SelectionEnd);
            }
        }

        public void TypeBackspace()
        {
            lock (SyncRoot)
            {
                int start = SelectionStart;
                int end = SelectionEnd;
                if (start == end)
                {
                    if (start == 0)
                    {
                        return;
                    }

                    start = Editing.Step(CurrentLayout, start, -1);
                }

                int caret = Editing.Replace(this, start, end, string.Empty);
                SetSelection(caret, caret);
            }
        }

        public void TypeDelete()
        {
            lock (SyncRoot)
            {
                int start = SelectionStart;
                int end = SelectionEnd;
                if (start == end)
                {
                    if (end >= CurrentLayout.Length)
                    {
                        return;
                    }

                    end = Editing.Step(CurrentLayout, end, 1);
                }

                int caret = Editing.Replace(this, start, end, string.Empty);
                SetSelection(caret, caret);
            }
        }

        // IHTMLDocument2

        public IHTMLElementCollection all
        {
            get { lock (SyncRoot) { return new ElementCollection(AllElements(hap.DocumentNode)); } }
        }

        public IHTMLElement body
        {
            get { lock (SyncRoot) { return (IHTMLElement)Wrap(bodyNode); } }
        }

        public string charset
        {
            get { return charsetValue; }
            set { charsetValue = value; }
        }

        /// <summary>
        /// Reads back only On or Off, and any value other than on, in any case, turns design mode
        /// off; MSHTML also knows Inherit, which is its initial value.
        /// </summary>
        public string designMode
        {
            get { return designModeOn ? "On" : "Off"; }
            set { designModeOn = string.Equals(value, "on", StringComparison.OrdinalIgnoreCase); }
        }

        public IHTMLSelectionObject selection
        {
            get { return selectionObject; }
        }

        public void write(params object[] psarray)
        {
            lock (SyncRoot)
            {
                if (writeBuffer == null)
                {
                    writeBuffer = new System.Text.StringBuilder();
                }

                foreach (var part in psarray ?? new object[0])
                {
                    writeBuffer.Append(part);
                }
            }
        }

        public void close()
        {
            lock (SyncRoot)
            {
                if (writeBuffer == null)
                {
                    return;
                }

                string html = writeBuffer.ToString();
                writeBuffer = null;
                Load(html);
            }
        }

        public IHTMLElement createElement(string eTag)
        {
            lock (SyncRoot)
            {
                return (IHTMLElement)Wrap(hap.CreateElement(eTag.ToLowerInvariant()));
            }
        }

        public IHTMLElement elementFromPoint(int x, int y)
        {
            var map = CharIndexFromPoint;
            int index = map == null ? -1 : map(x, y);
            return index < 0 ? body : ElementAt(index);
        }

        /// <summary>
        /// showUI is ignored, so no dialog ever opens; MSHTML shows one for commands such as
        /// CreateLink when it is true.
        /// </summary>
        public bool execCommand(string cmdID, bool showUI = false, object value = null)
        {
            lock (SyncRoot)
            {
                return Commands.Exec(this, cmdID, value);
            }
        }

        public bool queryCommandEnabled(string cmdID)
        {
            lock (SyncRoot)
            {
                return Commands.Enabled(this, cmdID);
            }
        }

        public bool queryCommandState(string cmdID)
        {
            lock (SyncRoot)
            {
                return Commands.State(this, cmdID);
            }
        }

        public object queryCommandValue(string cmdID)
        {
            lock (SyncRoot)
            {
                return Commands.Value(this, cmdID);
            }
        }

        // Engine internals.

        internal HtmlDocument Hap
        {
            get { return hap; }
        }

        internal HtmlNode BodyNode
        {
            get { return bodyNode; }
        }

        internal Layout CurrentLayout
        {
            get { return layout ?? (layout = new Layout(bodyNode)); }
        }

        internal Node Wrap(HtmlNode node)
        {
            if (node == null || node.NodeType == HtmlNodeType.Document)
            {
                return null;
            }

            Node wrapper;
            if (!wrappers.TryGetValue(node, out wrapper))
            {
                wrapper = Node.Create(this, node);
                wrappers[node] = wrapper;
            }

            return wrapper;
        }

        internal List<Element> AllElements(HtmlNode root)
        {
            return root.Descendants().Where(n => n.NodeType == HtmlNodeType.Element).Select(n => (Element)Wrap(n)).ToList();
        }

        internal HtmlNode ParseFragment(string html)
        {
            var fragment = new HtmlDocument();
            Configure(fragment);
            fragment.LoadHtml(html ?? string.Empty);
            return fragment.DocumentNode;
        }

        /// <summary>Called before every change of the DOM: the first change of a step saves an undo state.</summary>
        internal void BeforeChange()
        {
            if (!stepOpen)
            {
                undoStates.Add(new State { Html = hap.DocumentNode.OuterHtml, Start = SelStart, End = SelEnd });
                if (undoStates.Count > MaxUndoStates)
                {
                    undoStates.RemoveAt(0);
                }

                redoStates.Clear();
                stepOpen = true;
            }
        }

        internal void Invalidate()
        {
            layout = null;
        }

        internal void AfterChange()
        {
            layout = null;
            OnContentChanged();
        }

        internal void EndStep()
        {
            stepOpen = loadStep = false;
        }

        private void EndLoad()
        {
            lock (SyncRoot)
            {
                if (loadStep)
                {
                    EndStep();
                }
            }
        }

        internal bool CanUndo
        {
            get { return undoStates.Count > 0; }
        }

        internal bool CanRedo
        {
            get { return redoStates.Count > 0; }
        }

        internal void Undo()
        {
            Restore(undoStates, redoStates);
        }

        internal void Redo()
        {
            Restore(redoStates, undoStates);
        }

        internal void SetSelection(int start, int end)
        {
            int length = CurrentLayout.Length;
            SelStart = Math.Max(0, Math.Min(Math.Min(start, end), length));
            SelEnd = Math.Max(0, Math.Min(Math.Max(start, end), length));
            var handler = SelectionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>Text ranges follow edits of the text, as the engine's ranges do.</summary>
        internal void Track(TextRange range)
        {
            if (liveRanges.Count > 1000)
            {
                TextRange alive;
                liveRanges.RemoveAll(r => !r.TryGetTarget(out alive));
            }

            liveRanges.Add(new WeakReference<TextRange>(range));
        }

        internal void ShiftRanges(int from, int to, int delta, int caret)
        {
            foreach (var reference in liveRanges)
            {
                TextRange range;
                if (reference.TryGetTarget(out range))
                {
                    range.Shift(from, to, delta, caret);
                }
            }
        }

        internal void RequestScroll(int offset)
        {
            var handler = ScrollRequested;
            if (handler != null)
            {
                handler(this, offset);
            }
        }

        private void Restore(List<State> from, List<State> to)
        {
            EndStep();
            if (from.Count == 0)
            {
                return;
            }

            var state = from[from.Count - 1];
            from.RemoveAt(from.Count - 1);
            to.Add(new State { Html = hap.DocumentNode.OuterHtml, Start = SelStart, End = SelEnd });
            Parse(state.Html);
            OnContentChanged();
            SetSelection(state.Start, state.End);
        }

        private void Parse(string html)
        {
            var parsed = new HtmlDocument();
            Configure(parsed);
            parsed.LoadHtml(html ?? string.Empty);
            hap = parsed;
            wrappers.Clear();
            bodyNode = EnsureBody(parsed);
            layout = null;
        }

        private static void Configure(HtmlDocument document)
        {
            document.OptionFixNestedTags = true;
        }

        /// <summary>A browser always has html, head and body elements; a document written without them gets them.</summary>
        private static HtmlNode EnsureBody(HtmlDocument document)
        {
            var root = document.DocumentNode;
            var html = root.ChildNodes.FirstOrDefault(n => n.Name == "html");
            if (html == null)
            {
                html = document.CreateElement("html");
                foreach (var child in root.ChildNodes.ToList())
                {
                    if (child.NodeType == HtmlNodeType.Comment && ((HtmlCommentNode)child).Comment.StartsWith("<!DOCTYPE", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    root.RemoveChild(child);
                    html.AppendChild(child);
                }

                root.AppendChild(html);
            }

            var head = html.ChildNodes.FirstOrDefault(n => n.Name == "head");
            var body = html.ChildNodes.FirstOrDefault(n => n.Name == "body");
            if (body == null)
            {
                body = document.CreateElement("body");
                foreach (var child in html.ChildNodes.ToList())
                {
                    if (child != head)
                    {
                        html.RemoveChild(child);
                        body.AppendChild(child);
                    }
                }

                html.AppendChild(body);
            }

            if (head == null)
            {
                html.PrependChild(document.CreateElement("head"));
            }

            return body;
        }

        private void OnContentChanged()
        {
            var handler = ContentChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
