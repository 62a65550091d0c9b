// Stand-in for System.Windows.Forms.HtmlWindow: the size of the WebBrowser stand-in's view.
// Compiled into QuadeTia from source.
namespace System.Windows.Forms
{
    using System.Drawing;

    public sealed class HtmlWindow
    {
        private readonly WebBrowser browser;

        internal HtmlWindow(WebBrowser browser)
        {
            this.browser = browser;
        }

        public Size Size
        {
            get { return browser.TextView.ClientSize; }
        }
    }
}
