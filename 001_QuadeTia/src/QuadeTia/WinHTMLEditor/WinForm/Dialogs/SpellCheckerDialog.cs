using System;
using System.Windows.Forms;

using mshtml;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;
using QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// Declaration only, so that DialogService compiles; the spell-check issue writes the dialog.
    /// </summary>
    [CLSCompliant(false)]
    public class SpellCheckerDialog : Form, ISpellCheckerDialog
    {
        public string DocumentText { get; set; }

        public SpellCheckerNode Node { get; private set; }

        public ISpellCheckerOption Options { get; set; }

        public int WordCount { get; set; }

        public event EventHandler<SpellingActionEventArgs> SpellingActionRequested;

        public event EventHandler DialogLoaded;

        public void SetCurrentNode(SpellCheckerNode node, IHTMLTxtRange currentWordRange)
        {
            Node = node;
        }

        public void Close(bool canceled)
        {
            Close();
        }
    }
}
