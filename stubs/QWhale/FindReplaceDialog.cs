// Stand-in for the QWhale syntax editor's find and replace dialog, an outside library that can't be
// had here. A plain modeless form whose buttons run the editor's FindNext, ReplaceNext and
// ReplaceAll; it reports in its status line rather than in a message box.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QWhale.Editor.Dialogs
{
    internal class FindReplaceDialog : Form
    {
        private readonly SyntaxEdit edit;
        private readonly TextBox findBox = new TextBox { Location = new Point(100, 10), Width = 200 };
        private readonly TextBox replaceBox = new TextBox { Location = new Point(100, 40), Width = 200 };
        private readonly Label replaceLabel = new Label { Text = "Replace with:", Location = new Point(10, 43), AutoSize = true };
        private readonly CheckBox matchCase = new CheckBox { Text = "Match case", Location = new Point(10, 70), AutoSize = true };
        private readonly Button replaceButton = new Button { Text = "Replace", Location = new Point(320, 40), Width = 90 };
        private readonly Button replaceAllButton = new Button { Text = "Replace All", Location = new Point(320, 70), Width = 90 };
        private readonly Label status = new Label { Location = new Point(10, 105), AutoSize = true };

        public FindReplaceDialog(SyntaxEdit edit)
        {
            this.edit = edit;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 130);
            var findButton = new Button { Text = "Find Next", Location = new Point(320, 9), Width = 90 };
            var closeButton = new Button { Text = "Close", Location = new Point(320, 100), Width = 90 };
            findButton.Click += (sender, e) => Report(edit.FindNext(findBox.Text, matchCase.Checked));
            replaceButton.Click += (sender, e) => Report(edit.ReplaceNext(findBox.Text, replaceBox.Text, matchCase.Checked));
            replaceAllButton.Click += (sender, e) =>
                status.Text = edit.ReplaceAll(findBox.Text, replaceBox.Text, matchCase.Checked) + " replaced";
            closeButton.Click += (sender, e) => Hide();
            AcceptButton = findButton;
            CancelButton = closeButton;
            Controls.AddRange(new Control[] { new Label { Text = "Find what:", Location = new Point(10, 13), AutoSize = true },
                findBox, replaceLabel, replaceBox, matchCase, status, findButton, replaceButton, replaceAllButton, closeButton });
        }

        public void Open(bool replace, string seed, Form owner)
        {
            Text = replace ? "Replace" : "Find";
            replaceLabel.Visible = replaceBox.Visible = replaceButton.Visible = replaceAllButton.Visible = replace;
            if (seed.Length > 0)
            {
                findBox.Text = seed;
            }
            status.Text = "";
            if (!Visible)
            {
                Show(owner);
            }
            Activate();
            findBox.Focus();
            findBox.SelectAll();
        }

        private void Report(bool found)
        {
            status.Text = found ? "" : "\"" + findBox.Text + "\" was not found.";
        }

        // Closing only hides the dialog, which keeps what was typed for the next search.
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
