// Stand-in for System.Windows.Forms.HtmlElement (WinForms' wrapper of an MSHTML element), over the
// mshtml stand-in's engine; one wrapper per element. Compiled into QuadeTia from source.
namespace System.Windows.Forms
{
    using System.Drawing;

    public sealed class HtmlElement
    {
        public HtmlElementCollection All
        {
            get { throw new NotImplementedException(); }
        }

        public HtmlElementCollection Children
        {
            get { throw new NotImplementedException(); }
        }

        public object DomElement
        {
            get { throw new NotImplementedException(); }
        }

        public HtmlElement FirstChild
        {
            get { throw new NotImplementedException(); }
        }

        public HtmlElement Parent
        {
            get { throw new NotImplementedException(); }
        }

        public string InnerHtml
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string InnerText
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string OuterHtml
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string Name
        {
            get { throw new NotImplementedException(); }
        }

        public string Style
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string TagName
        {
            get { throw new NotImplementedException(); }
        }

        public Rectangle ScrollRectangle
        {
            get { throw new NotImplementedException(); }
        }

        public int ScrollLeft
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public int ScrollTop
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public void Focus()
        {
            throw new NotImplementedException();
        }

        public string GetAttribute(string attributeName)
        {
            throw new NotImplementedException();
        }

        public void SetAttribute(string attributeName, string value)
        {
            throw new NotImplementedException();
        }

        public void ScrollIntoView(bool alignWithTop)
        {
            throw new NotImplementedException();
        }
    }
}
