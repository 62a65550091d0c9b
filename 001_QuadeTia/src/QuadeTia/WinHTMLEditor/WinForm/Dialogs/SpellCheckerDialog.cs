/*
 * Provides the user side of an interactive spell check that a checker drives. When the dialog
 * loads it resets its state and raises DialogLoaded. The checker answers with SetCurrentNode,
 * which stores the node and its document range and enables the buttons. A click packs the node,
 * range and action (plus the change text for replacements) into event args, clears the node so the
 * buttons go off, and raises SpellingActionRequested. The checker then sends the next word or
 * calls Close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using mshtml;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;
using QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The spelling dialog of the interactive check: it shows the text around the wrong word, the
    /// suggestions, and asks for an action. The checker shows it modally, waits for DialogLoaded,
    /// then calls SetCurrentNode for each wrong word and Close(false) when the text is done.
    /// </summary>
    [CLSCompliant(false)]
    public class SpellCheckerDialog : Form, ISpellCheckerDialog
    {
        private readonly RichTextBox txtDocument = new RichTextBox { ReadOnly = true, Location = new Point(12, 28), Size = new Size(330, 90), BackColor = SystemColors.Window };
        private readonly TextBox txtChangeTo = new TextBox { Location = new Point(12, 142), Size = new Size(330, 20) };
        private readonly ListBox lstSuggestions = new ListBox { Location = new Point(12, 186), Size = new Size(330, 95), IntegralHeight = false };
        private readonly Label lblWordCount = new Label { Location = new Point(12, 288), Size = new Size(330, 18) };
        private readonly Button btnIgnore = new Button { Text = "&Ignore" };
        private readonly Button btnIgnoreAll = new Button { Text = "I&gnore All" };
        private readonly Button btnAdd = new Button { Text = "&Add" };
        private readonly Button btnChange = new Button { Text = "&Change" };
        private readonly Button btnChangeAll = new Button { Text = "Change A&ll" };
        private readonly Button btnDelete = new Button { Text = "&Delete" };
        private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        /// <summary>
        /// Held from SetCurrentNode until an action is requested, then handed back to the checker
        /// in the event args.
        /// </summary>
        private IHTMLTxtRange currentWordRange;
        private string documentText;
        private int wordCount;

        public SpellCheckerDialog()
        {
            Text = "Spelling";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(450, 312);
            CancelButton = btnCancel;

            Controls.Add(new Label { Text = "Not in dictionary:", Location = new Point(12, 9), AutoSize = true });
            Controls.Add(new Label { Text = "Change &to:", Location = new Point(12, 124), AutoSize = true });
            Controls.Add(new Label { Text = "Suggestio&ns:", Location = new Point(12, 168), AutoSize = true });
            Controls.AddRange(new Control[] { txtDocument, txtChangeTo, lstSuggestions, lblWordCount });

            var buttons = new[] { btnIgnore, btnIgnoreAll, btnAdd, btnChange, btnChangeAll, btnDelete, btnCancel };
            for (int i = 0; i < buttons.Length; i++)
            {
                // The buttons are stacked in one column, 34 pixels apart. The seventh button,
                // Cancel, starts at 28 + 6 × 34 = 232 and ends at 258, inside the 312-high client
                // area.
                buttons[i].SetBounds(354, 28 + i * 34, 84, 26);
                Controls.Add(buttons[i]);
            }

            btnIgnore.Click += (s, e) => RequestAction(SpellingActionType.Ignore);
            btnIgnoreAll.Click += (s, e) => RequestAction(SpellingActionType.IgnoreAll);
            btnAdd.Click += (s, e) => RequestAction(SpellingActionType.AddToDictionary);
            btnChange.Click += (s, e) => RequestAction(SpellingActionType.Replace);
            btnChangeAll.Click += (s, e) => RequestAction(SpellingActionType.ReplaceAll);
            btnDelete.Click += (s, e) => RequestAction(SpellingActionType.Delete);
            lstSuggestions.SelectedIndexChanged += (s, e) =>
            {
                // Picking a suggestion copies it into the change box, whose TextChanged handler
                // then updates the buttons.
                if (lstSuggestions.SelectedItem != null) txtChangeTo.Text = (string)lstSuggestions.SelectedItem;
            };
            // A double-click replaces the word with the suggestion that the first click selected.
            lstSuggestions.DoubleClick += (s, e) => RequestAction(SpellingActionType.Replace);
            txtChangeTo.TextChanged += (s, e) => UpdateButtons();
            UpdateButtons();
        }

        /// <summary>The text being checked, shown around the current word.</summary>
        public string DocumentText
        {
            get { return documentText; }
            // A null value shows as an empty box, while the property itself still returns null.
            set { documentText = value; txtDocument.Text = value ?? string.Empty; }
        }

        public SpellCheckerNode Node { get; private set; }

        public ISpellCheckerOption Options { get; set; }

        public int WordCount
        {
            get { return wordCount; }
            // A value of 12 shows as "Words: 12".
            set { wordCount = value; lblWordCount.Text = string.Format("Words: {0}", value); }
        }

        public event EventHandler<SpellingActionEventArgs> SpellingActionRequested;

        public event EventHandler DialogLoaded;

        /// <summary>
        /// Shows the wrong word (marked in the text) with its suggestions; the first suggestion,
        /// or the word itself, is offered as the change.
        /// </summary>
        public void SetCurrentNode(SpellCheckerNode node, IHTMLTxtRange currentWordRange)
        {
            Node = node;
            this.currentWordRange = currentWordRange;

            // Resets the colour of the whole text first, so the previous word's mark is cleared.
            txtDocument.SelectAll();
            txtDocument.SelectionColor = txtDocument.ForeColor;
            // Marks only a word that lies within the text. At position 10 with length 5 in a
            // 40-character text, characters 10 to 14 turn red. A negative position, or one that
            // runs past the end, leaves nothing marked.
            if (node.TextPosition >= 0 && node.TextPosition + node.Word.Length <= txtDocument.TextLength)
            {
                txtDocument.Select(node.TextPosition, node.Word.Length);
                txtDocument.SelectionColor = Color.Red;
                txtDocument.ScrollToCaret();
            }

            lstSuggestions.Items.Clear();
            if (node.HasSuggestions) lstSuggestions.Items.AddRange(node.Suggestions);
            txtChangeTo.Text = node.HasSuggestions ? node.Suggestions[0] : node.Word;
            // Selecting the first suggestion raises SelectedIndexChanged, which writes the same
            // suggestion into the change box again.
            if (node.HasSuggestions) lstSuggestions.SelectedIndex = 0;

            bool duplicate = node.ErrorKind == SpellingErrorKind.DuplicateWord;
            // Without Options the button keeps its plain label; with Options the label depends on
            // whether the error is a repeated word. The & makes the label's first letter its
            // access key.
            btnDelete.Text = "&" + (Options == null ? "Delete" : duplicate ? Options.DeleteDuplicateText : Options.DeleteText);
            UpdateButtons();
        }

        /// <summary>
        /// Ends the modal dialog: OK when the check is done, Cancel when it was broken off.
        /// </summary>
        public void Close(bool canceled)
        {
            // Does nothing once the dialog is hidden. On a modal dialog, setting DialogResult ends
            // ShowDialog; a modeless dialog is hidden instead.
            if (!Visible) return;

            DialogResult = canceled ? DialogResult.Cancel : DialogResult.OK;
            if (!Modal) Hide();
        }

        protected override void OnLoad(EventArgs e)
        {
            // Clears what an earlier run left behind. A reused dialog then starts with no word and
            // disabled buttons before the checker is told it may send the first word.
            Node = null;
            currentWordRange = null;
            DocumentText = string.Empty;
            lstSuggestions.Items.Clear();
            txtChangeTo.Text = string.Empty;
            UpdateButtons();
            base.OnLoad(e);

            var loaded = DialogLoaded;
            if (loaded != null) loaded(this, EventArgs.Empty);
        }

        /// <summary>
        /// Hands the action for the current word to the checker, which then moves to the next
        /// word; the buttons stay off until it does.
        /// </summary>
        private void RequestAction(SpellingActionType action)
        {
            // Guards the double-click path, which is not disabled along with the buttons. The
            // second check also stops a replacement with an empty change box.
            if (Node == null || currentWordRange == null) return;
            if ((action == SpellingActionType.Replace || action == SpellingActionType.ReplaceAll) && txtChangeTo.Text.Length == 0) return;

            // The args are built before the state is cleared, and the state is cleared before the
            // event is raised. A handler that calls SetCurrentNode for the next word straight away
            // therefore keeps that word's state.
            var args = action == SpellingActionType.Replace || action == SpellingActionType.ReplaceAll
                ? new ReplaceActionEventArgs(Node, currentWordRange, txtChangeTo.Text, action)
                : new SpellingActionEventArgs(Node, currentWordRange, action);
            Node = null;
            currentWordRange = null;
            UpdateButtons();

            var requested = SpellingActionRequested;
            if (requested != null) requested(this, args);
        }

        private void UpdateButtons()
        {
            bool hasWord = Node != null;
            btnIgnore.Enabled = btnIgnoreAll.Enabled = btnDelete.Enabled = hasWord;
            btnChange.Enabled = btnChangeAll.Enabled = hasWord && txtChangeTo.Text.Length > 0;
            // Add needs a misspelled word (not another kind of error) and Options with the user
            // dictionary switched on. Node is read only after the null check that comes before it.
            btnAdd.Enabled = hasWord && Node.ErrorKind == SpellingErrorKind.MisspelledWord
                && Options != null && Options.DictionaryFile.EnableUserDictionary;
        }
    }
}
