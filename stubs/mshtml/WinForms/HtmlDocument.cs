// Stand-in for System.Windows.Forms.HtmlDocument (WinForms' wrapper of an MSHTML document), over
// the mshtml stand-in's engine. Compiled into QuadeTia from source.
namespace System.Windows.Forms
{
    using System.Drawing;

    public sealed class HtmlDocument
    {
        public HtmlElementCollection All
        {
            get { throw new NotImplementedException(); }
        }

        public HtmlElement Body
        {
            get { throw new NotImplementedException(); }
        }

        public object DomDocument
        {
            get { throw new NotImplementedException(); }
        }

        public HtmlWindow Window
        {
            get { throw new NotImplementedException(); }
        }

        public event HtmlElementEventHandler MouseDown;
        public event HtmlElementEventHandler MouseUp;
        public event HtmlElementEventHandler MouseOver;
        public event HtmlElementEventHandler ContextMenuShowing;

        public HtmlElement CreateElement(string elementTag)
        {
            throw new NotImplementedException();
        }

        public HtmlElement GetElementFromPoint(Point point)
        {
            throw new NotImplementedException();
        }

        public HtmlElementCollection GetElementsByTagName(string tagName)
        {
            throw new NotImplementedException();
        }
    }
}
