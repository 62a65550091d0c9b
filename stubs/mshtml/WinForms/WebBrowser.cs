// Stand-in for System.Windows.Forms.WebBrowser, which on Mono has no MSHTML engine. It is compiled
// into QuadeTia from source, so it wins over Mono's type of the same name there. It holds a
// document of the mshtml stand-in's engine and shows it plainly: the body's text in a text view
// whose selection is the document's selection. With designMode on, typing, Enter and Backspace
// edit the document through the engine. There is no layout or rendering engine.
namespace System.Windows.Forms
{
    using System.Drawing;
    using System.Drawing.Printing;

    public enum WebBrowserReadyState
    {
        Uninitialized = 0,
        Loading = 1,
        Loaded = 2,
        Interactive = 3,
        Complete = 4
    }

    public class WebBrowser : Control
    {
        private readonly mshtml.Engine.Document engine = new mshtml.Engine.Document();
        private readonly HtmlDocument document;
        private readonly View view;
        private PrintDocument printDocument;
        private bool refreshing;
        private bool refreshQueued;
        private HtmlElement elementUnderMouse;
        // The view may only be touched on this thread. Before it has a handle, InvokeRequired is
        // false on any thread, so a change made by another thread then is left for OnHandleCreated.
        private readonly System.Threading.Thread viewThread = System.Threading.Thread.CurrentThread;

        public WebBrowser()
        {
            document = new HtmlDocument(this, engine);
            view = new View(this)
            {
                Multiline = true,
                ReadOnly = true,
                HideSelection = false,
                ScrollBars = ScrollBars.Vertical,
                BorderStyle = BorderStyle.None,
                BackColor = SystemColors.Window,
                Dock = DockStyle.Fill
            };
            Controls.Add(view);
            engine.ContentChanged += OnEngineChanged;
            engine.SelectionChanged += OnEngineChanged;
            engine.ScrollRequested += (sender, offset) => RunOnView(() => ScrollTo(offset));
            engine.CharIndexFromPoint = (x, y) => view.TextLength == 0 ? -1 : view.GetCharIndexFromPosition(new Point(x, y));
            view.KeyDown += OnViewKeyDown;
            view.KeyPress += OnViewKeyPress;
            view.KeyUp += (sender, e) => SyncSelectionFromView();
            view.MouseDown += OnViewMouseDown;
            view.MouseUp += OnViewMouseUp;
            view.MouseMove += OnViewMouseMove;
        }

        public HtmlDocument Document
        {
            get { return document; }
        }

        public string DocumentText
        {
            get { return engine.Html; }
            set
            {
                engine.Load(value);
                var handler = DocumentCompleted;
                if (handler != null)
                {
                    handler(this, new WebBrowserDocumentCompletedEventArgs(new Uri("about:blank")));
                }
            }
        }

        /// <summary>The document is parsed as it is set, so it is always complete.</summary>
        public WebBrowserReadyState ReadyState
        {
            get { return WebBrowserReadyState.Complete; }
        }

        public bool AllowWebBrowserDrop { get; set; } = true;

        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        internal View TextView
        {
            get { return view; }
        }

        /// <summary>A browser has no key handling of its own before the page's.</summary>
        public override bool PreProcessMessage(ref Message msg)
        {
            return false;
        }

        public void Print()
        {
            WithPrinter(() => PrintDocumentOfText().Print());
        }

        public void ShowPrintDialog()
        {
            WithPrinter(() =>
            {
                using (var dialog = new PrintDialog { Document = PrintDocumentOfText(), UseEXDialog = true })
                {
                    if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                    {
                        dialog.Document.Print();
                    }
                }
            });
        }

        public void ShowPrintPreviewDialog()
        {
            WithPrinter(() =>
            {
                // Mono's preview renders into the document's controller when that has a status
                // dialog (as its print dialog leaves), and leaves its own there: it is put back after.
                PrintDocument document = PrintDocumentOfText();
                PrintController controller = document.PrintController;
                document.PrintController = null;
                using (var dialog = new PrintPreviewDialog { Document = document })
                {
                    dialog.ShowDialog(FindForm());
                }
                document.PrintController = controller;
            });
        }

        public void ShowPageSetupDialog()
        {
            WithPrinter(() =>
            {
                using (var dialog = new PageSetupDialog { Document = PrintDocumentOfText() })
                {
                    dialog.ShowDialog(FindForm());
                }
            });
        }

        /// <summary>Without a printer the browser prints nothing, and says nothing to its caller.</summary>
        private static void WithPrinter(Action action)
        {
            try
            {
                action();
            }
            catch (InvalidPrinterException)
            {
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            view.Focus();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            RefreshView();
        }

        /// <summary>The height of the text as the view shows it, wrapped at the view's width.</summary>
        internal int ContentHeight(string text)
        {
            var size = new Size(Math.Max(1, view.ClientSize.Width), int.MaxValue);
            return TextRenderer.MeasureText(string.IsNullOrEmpty(text) ? " " : text, view.Font, size, TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl).Height;
        }

        internal void ScrollTo(int offset)
        {
            int start = view.SelectionStart;
            int length = view.SelectedText.Length;
            refreshing = true;
            try
            {
                view.Select(Math.Min(offset, view.TextLength), 0);
                view.ScrollToCaret();
                view.Select(start, length);
            }
            finally
            {
                refreshing = false;
            }
        }

        private void RunOnView(Action action)
        {
            if (view.InvokeRequired)
            {
                view.BeginInvoke(action);
            }
            else if (OnViewThread())
            {
                action();
            }
        }

        private void OnEngineChanged(object sender, EventArgs e)
        {
            if (!view.InvokeRequired)
            {
                if (OnViewThread())
                {
                    RefreshView();
                }
            }
            else if (!refreshQueued)
            {
                refreshQueued = true;
                view.BeginInvoke(new Action(RefreshView));
            }
        }

        private bool OnViewThread()
        {
            return view.IsHandleCreated || System.Threading.Thread.CurrentThread == viewThread;
        }

        private void RefreshView()
        {
            refreshQueued = false;
            refreshing = true;
            try
            {
                string text = engine.Text;
                if (view.Text != text)
                {
                    view.Text = text;
                }

                int start = engine.SelectionStart;
                int length = engine.SelectionEnd - start;
                if (view.SelectionStart != start || view.SelectedText.Length != length)
                {
                    view.Select(start, length);
                }
            }
            finally
            {
                refreshing = false;
            }
        }

        private void SyncSelectionFromView()
        {
            if (!refreshing)
            {
                engine.SelectByUser(view.SelectionStart, view.SelectionStart + view.SelectedText.Length);
            }
        }

        private void OnViewKeyDown(object sender, KeyEventArgs e)
        {
            string command = null;
            if (e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.A:
                        command = "SelectAll";
                        break;
                    case Keys.C:
                        command = "Copy";
                        break;
                    case Keys.X:
                        command = "Cut";
                        break;
                    case Keys.V:
                        command = "Paste";
                        break;
                    case Keys.Z:
                        command = "Undo";
                        break;
                    case Keys.Y:
                        command = "Redo";
                        break;
                }
            }
            else if (e.KeyCode == Keys.Insert)
            {
                command = "OverWrite";
            }

            bool editing = engine.IsDesignMode;
            if (command != null)
            {
                SyncSelectionFromView();
                if (editing || command == "SelectAll" || command == "Copy")
                {
                    engine.execCommand(command);
                }
            }
            else if (editing && (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete || e.KeyCode == Keys.Enter))
            {
                SyncSelectionFromView();
                if (e.KeyCode == Keys.Back)
                {
                    engine.TypeBackspace();
                }
                else if (e.KeyCode == Keys.Delete)
                {
                    engine.TypeDelete();
                }
                else if (document.RaiseKeyPress('\r'))
                {
                    // Enter is a key press of the document too (its handlers may cancel it).
                    engine.TypeEnter();
                }
            }
            else
            {
                return;
            }

            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        private void OnViewKeyPress(object sender, KeyPressEventArgs e)
        {
            if (document.RaiseKeyPress(e.KeyChar) && engine.IsDesignMode && !char.IsControl(e.KeyChar))
            {
                SyncSelectionFromView();
                engine.TypeText(e.KeyChar.ToString());
            }

            e.Handled = true;
        }

        private void OnViewMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && view.TextLength > 0)
            {
                // A right click outside the selection moves the caret there, as in a browser.
                int index = view.GetCharIndexFromPosition(e.Location);
                if (index < view.SelectionStart || index > view.SelectionStart + view.SelectedText.Length)
                {
                    view.Select(index, 0);
                }
            }

            SyncSelectionFromView();
            document.Raise(HtmlDocument.MouseDownEvent, e.Button, e.Location);
        }

        private void OnViewMouseUp(object sender, MouseEventArgs e)
        {
            SyncSelectionFromView();
            document.Raise(HtmlDocument.MouseUpEvent, e.Button, e.Location);
            if (e.Button == MouseButtons.Right)
            {
                document.Raise(HtmlDocument.ContextMenuShowingEvent, e.Button, e.Location);
            }
        }

        private void OnViewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.None)
            {
                SyncSelectionFromView();
            }

            var element = document.GetElementFromPoint(e.Location);
            if (element != elementUnderMouse)
            {
                elementUnderMouse = element;
                document.Raise(HtmlDocument.MouseOverEvent, e.Button, e.Location);
            }
        }

        private PrintDocument PrintDocumentOfText()
        {
            if (printDocument != null)
            {
                return printDocument;
            }

            printDocument = new PrintDocument { DocumentName = "Document" };
            int printed = 0;
            printDocument.BeginPrint += (sender, e) => printed = 0;
            printDocument.PrintPage += (sender, e) =>
            {
                string text = engine.Text;
                using (var format = new StringFormat(StringFormatFlags.LineLimit | StringFormatFlags.NoClip))
                {
                    int characters;
                    int lines;
                    e.Graphics.MeasureString(text.Substring(printed), view.Font, e.MarginBounds.Size, format, out characters, out lines);
                    // Mono's printer (not its preview) places and sizes text 100/72 times too large, as
                    // if the page's hundredths of an inch were points (clipping it at the true place): it
                    // is scaled back, unclipped.
                    if (!printDocument.PrintController.IsPreview)
                    {
                        e.Graphics.ScaleTransform(0.72f, 0.72f);
                    }
                    e.Graphics.DrawString(text.Substring(printed), view.Font, Brushes.Black, e.MarginBounds, format);
                    printed += Math.Max(characters, 1);
                }

                e.HasMorePages = printed < text.Length;
            };
            return printDocument;
        }

        /// <summary>The text view. Its keys go to the browser first, as they would to a page.</summary>
        internal sealed class View : TextBox
        {
            private readonly WebBrowser owner;

            public View(WebBrowser owner)
            {
                this.owner = owner;
            }

            public override bool PreProcessMessage(ref Message msg)
            {
                return owner.PreProcessMessage(ref msg) || base.PreProcessMessage(ref msg);
            }

            /// <summary>A page has no text box menu: a right click raises the document's ContextMenuShowing only.</summary>
            protected override void WndProc(ref Message m)
            {
                const int WM_CONTEXTMENU = 0x7B;
                if (m.Msg != WM_CONTEXTMENU)
                {
                    base.WndProc(ref m);
                }
            }

            /// <summary>Mono selects all of a text box's text when it first gets the focus; a page keeps its selection.</summary>
            protected override void OnGotFocus(EventArgs e)
            {
                base.OnGotFocus(e);
                owner.RefreshView();
            }

            /// <summary>Mono gives a new text box its one-line height; the browser's layout fills it again.</summary>
            protected override void OnHandleCreated(EventArgs e)
            {
                base.OnHandleCreated(e);
                owner.PerformLayout();
            }
        }
    }
}
