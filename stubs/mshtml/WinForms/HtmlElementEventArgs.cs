// Stand-in for System.Windows.Forms.HtmlElementEventArgs and HtmlElementEventHandler: the mouse and
// context-menu events that the WebBrowser stand-in's text view raises on its HtmlDocument.
// Compiled into QuadeTia from source.
namespace System.Windows.Forms
{
    using System.Drawing;

    public delegate void HtmlElementEventHandler(object sender, HtmlElementEventArgs e);

    public sealed class HtmlElementEventArgs : EventArgs
    {
        internal HtmlElementEventArgs(MouseButtons buttons, Point position)
        {
            MouseButtonsPressed = buttons;
            MousePosition = position;
        }

        public MouseButtons MouseButtonsPressed { get; }

        /// <summary>Where the mouse is, in the browser's client area.</summary>
        public Point MousePosition { get; }

        public bool ReturnValue { get; set; } = true;
    }
}
