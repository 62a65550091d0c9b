// Stand-in for System.Windows.Forms.HtmlDocument (WinForms' wrapper of an MSHTML document), over
// the mshtml stand-in's engine. The WebBrowser stand-in raises its mouse, context-menu and key-press
// events from its text view. Compiled into QuadeTia from source.
using System.Linq;

namespace System.Windows.Forms
{
    using System.Drawing;

    /// <summary>
    /// Only these members and events exist here. The WinForms class also has members such as Title,
    /// Url, Forms and a Click event.
    /// </summary>
    public sealed class HtmlDocument
    {
        internal const int MouseDownEvent = 0;
        internal const int MouseUpEvent = 1;
        internal const int MouseOverEvent = 2;
        internal const int ContextMenuShowingEvent = 3;

        private readonly WebBrowser browser;
        private readonly mshtml.Engine.Document engine;
        private readonly HtmlWindow window;

        internal HtmlDocument(WebBrowser browser, mshtml.Engine.Document engine)
        {
            this.browser = browser;
            this.engine = engine;
            window = new HtmlWindow(browser);
        }

        public HtmlElementCollection All
        {
            get { return Collection(engine.all); }
        }

        public HtmlElement Body
        {
            get { return HtmlElement.For(browser, engine.body); }
        }

        public object DomDocument
        {
            get { return engine; }
        }

        public HtmlWindow Window
        {
            get { return window; }
        }

        public event HtmlElementEventHandler MouseDown;
        public event HtmlElementEventHandler MouseUp;
        public event HtmlElementEventHandler MouseOver;
        public event HtmlElementEventHandler ContextMenuShowing;

        /// <summary>A character typed in the view; a handler's ReturnValue false keeps it out of the document.</summary>
        public event HtmlElementEventHandler KeyPress;

        public HtmlElement CreateElement(string elementTag)
        {
            return HtmlElement.For(browser, engine.createElement(elementTag));
        }

        public HtmlElement GetElementFromPoint(Point point)
        {
            return HtmlElement.For(browser, engine.elementFromPoint(point.X, point.Y));
        }

        public HtmlElementCollection GetElementsByTagName(string tagName)
        {
            return new HtmlElementCollection(engine.ElementsByTagName(tagName).Select(e => HtmlElement.For(browser, e)));
        }

        internal HtmlElementCollection Collection(object elements)
        {
            return new HtmlElementCollection(((mshtml.IHTMLElementCollection)elements).Cast<mshtml.IHTMLElement>().Select(e => HtmlElement.For(browser, e)));
        }

        internal bool RaiseKeyPress(char key)
        {
            var args = new HtmlElementEventArgs(key);
            var handler = KeyPress;
            if (handler != null)
            {
                handler(this, args);
            }

            return args.ReturnValue;
        }

        internal void Raise(int which, MouseButtons buttons, Point position)
        {
            var handler = which == MouseDownEvent ? MouseDown : which == MouseUpEvent ? MouseUp : which == MouseOverEvent ? MouseOver : ContextMenuShowing;
            if (handler != null)
            {
                handler(this, new HtmlElementEventArgs(buttons, position));
            }
        }
    }
}
