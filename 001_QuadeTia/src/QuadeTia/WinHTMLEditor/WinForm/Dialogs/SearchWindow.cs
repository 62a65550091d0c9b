using System;
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default search dialog: find next, replace and replace all, with match case and whole word.
    /// </summary>
    public class SearchWindow : Form, ISearchDialog
    {
        public string PreloadedSearchText { get; set; }

        public event EventHandler<SearchEventArg> FindNextClicked;

        public event EventHandler<EventArgs> DialogClosed;

        public event EventHandler<ReplaceEventArg> ReplaceClicked;

        public event EventHandler<ReplaceAllEventArg> ReplaceAllClicked;
    }
}
