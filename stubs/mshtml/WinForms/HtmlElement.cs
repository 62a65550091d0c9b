// Stand-in for System.Windows.Forms.HtmlElement (WinForms' wrapper of an MSHTML element), over the
// mshtml stand-in's engine; one wrapper per element, so wrappers compare by reference. Scroll
// values are those of the WebBrowser stand-in's plain text view. Compiled into QuadeTia from source.
using System.Linq;
using System.Runtime.CompilerServices;

namespace System.Windows.Forms
{
    using System.Drawing;

    /// <summary>
    /// Only these members exist here. The WinForms class also has Id, Enabled, NextSibling, a Click
    /// event and more.
    /// </summary>
    public sealed class HtmlElement
    {
        private static readonly ConditionalWeakTable<mshtml.IHTMLElement, HtmlElement> Wrappers = new ConditionalWeakTable<mshtml.IHTMLElement, HtmlElement>();

        private readonly WebBrowser browser;
        private readonly mshtml.IHTMLElement element;
        private int scrollTop;
        private int scrollLeft;

        private HtmlElement(WebBrowser browser, mshtml.IHTMLElement element)
        {
            this.browser = browser;
            this.element = element;
        }

        internal static HtmlElement For(WebBrowser browser, mshtml.IHTMLElement element)
        {
            return element == null ? null : Wrappers.GetValue(element, e => new HtmlElement(browser, e));
        }

        public HtmlElementCollection All
        {
            get { return browser.Document.Collection(element.all); }
        }

        public HtmlElementCollection Children
        {
            get { return browser.Document.Collection(element.children); }
        }

        public object DomElement
        {
            get { return element; }
        }

        public HtmlElement FirstChild
        {
            get { return Children.Count > 0 ? Children[0] : null; }
        }

        public HtmlElement Parent
        {
            get { return For(browser, element.parentElement); }
        }

        public string InnerHtml
        {
            get { return element.innerHTML; }
            set { element.innerHTML = value; }
        }

        public string InnerText
        {
            get { return element.innerText; }
            set { element.innerText = value; }
        }

        public string OuterHtml
        {
            get { return element.outerHTML; }
            set { element.outerHTML = value; }
        }

        public string Name
        {
            get { return GetAttribute("name"); }
        }

        public string Style
        {
            get { return element.style.cssText; }
            set { element.style.cssText = value; }
        }

        public string TagName
        {
            get { return element.tagName; }
        }

        /// <summary>The size of the element's text in the view, at the element's scroll position.</summary>
        public Rectangle ScrollRectangle
        {
            // This stub builds the rectangle from the two stored scroll fields, the text view's
            // client width, and the larger of the view's client height and the text's content
            // height. WinForms instead takes position and size from the MSHTML element's own
            // scroll values.
            get { return new Rectangle(scrollLeft, scrollTop, browser.TextView.ClientSize.Width, Math.Max(browser.TextView.ClientSize.Height, browser.ContentHeight(InnerText))); }
        }

        public int ScrollLeft
        {
            get { return scrollLeft; }
            set { scrollLeft = Math.Max(0, value); }
        }

        public int ScrollTop
        {
            get { return scrollTop; }
            set { scrollTop = Math.Max(0, Math.Min(value, ScrollRectangle.Height - browser.TextView.ClientSize.Height)); }
        }

        public void Focus()
        {
            browser.TextView.Focus();
        }

        public string GetAttribute(string attributeName)
        {
            object value = element.getAttribute(attributeName, 0);
            return value == null ? string.Empty : value.ToString();
        }

        public void SetAttribute(string attributeName, string value)
        {
            element.setAttribute(attributeName, value, 0);
        }

        public void ScrollIntoView(bool alignWithTop)
        {
            var range = ((mshtml.IHTMLBodyElement)browser.Document.Body.DomElement).createTextRange();
            range.moveToElementText(element);
            range.scrollIntoView(alignWithTop);
        }
    }
}
