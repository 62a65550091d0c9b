// Stand-in for System.Windows.Forms.HtmlElementEventArgs and HtmlElementEventHandler: the mouse and
// context-menu events that the WebBrowser stand-in's text view raises on its HtmlDocument.
// Compiled into QuadeTia from source.
namespace System.Windows.Forms
{
    using System.Drawing;

    public delegate void HtmlElementEventHandler(object sender, HtmlElementEventArgs e);

    public sealed class HtmlElementEventArgs : EventArgs
    {
        public MouseButtons MouseButtonsPressed
        {
            get { throw new NotImplementedException(); }
        }

        public Point MousePosition
        {
            get { throw new NotImplementedException(); }
        }

        public bool ReturnValue { get; set; } = true;
    }
}
