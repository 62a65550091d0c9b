using System;
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default symbol dialog: a grid of special characters; each click inserts one.
    /// </summary>
    public class SymbolDialog : Form, ISymbolDialog
    {
        public event EventHandler<SymbolEventArg> SymbolButtonClicked;

        public event EventHandler<EventArgs> DialogClosed;
    }
}
