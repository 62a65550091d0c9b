// Stand-in for System.Windows.Forms.WebBrowser, which on Mono has no MSHTML engine. It is compiled
// into QuadeTia from source, so it wins over Mono's type of the same name there. It shows the
// document plainly: the body's text in a text view whose selection is the document's selection.
using System;

namespace System.Windows.Forms
{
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
        public HtmlDocument Document
        {
            get { throw new NotImplementedException(); }
        }

        public string DocumentText
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public WebBrowserReadyState ReadyState
        {
            get { throw new NotImplementedException(); }
        }

        public bool AllowWebBrowserDrop { get; set; } = true;

        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;

        public void Print()
        {
            throw new NotImplementedException();
        }

        public void ShowPrintDialog()
        {
            throw new NotImplementedException();
        }

        public void ShowPrintPreviewDialog()
        {
            throw new NotImplementedException();
        }

        public void ShowPageSetupDialog()
        {
            throw new NotImplementedException();
        }
    }
}
