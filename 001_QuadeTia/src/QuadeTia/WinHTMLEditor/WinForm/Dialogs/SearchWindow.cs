/*
 * Gathers find and replace settings and raises events; the handlers do the actual searching and
 * replacing. It builds its layout from PropertyDialog's static grid and fitting helpers without
 * inheriting from it. Each action button raises its event only when the search text is not empty
 * and a handler is attached. Hiding the window raises DialogClosed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default search dialog: find next, replace and replace all, with match case, whole word
    /// and direction. It only raises its events; the editor's handlers do the searching.
    /// </summary>
    public class SearchWindow : Form, ISearchDialog
    {
        private readonly TextBox _find = new TextBox { Name = "SearchText", Width = 240 };
        private readonly TextBox _replace = new TextBox { Name = "ReplaceText", Width = 240 };
        private readonly CheckBox _matchCase = new CheckBox { Name = "MatchCase", Text = "Match case", AutoSize = true };
        private readonly CheckBox _wholeWord = new CheckBox { Name = "MatchWholeWordOnly", Text = "Whole word only", AutoSize = true };
        /// <summary>
        /// Both radio buttons go into the same grid, so checking one unchecks the other. Down
        /// starts checked.
        /// </summary>
        private readonly RadioButton _up = new RadioButton { Name = "Up", Text = "Up", AutoSize = true };
        private readonly RadioButton _down = new RadioButton { Name = "Down", Text = "Down", AutoSize = true, Checked = true };

        public SearchWindow()
        {
            Text = "Find and Replace";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var fields = PropertyDialog.NewGrid(2);
            fields.Controls.Add(new Label { Text = "Find what", AutoSize = true, Anchor = AnchorStyles.Left });
            fields.Controls.Add(_find);
            fields.Controls.Add(new Label { Text = "Replace with", AutoSize = true, Anchor = AnchorStyles.Left });
            fields.Controls.Add(_replace);
            // With two columns the grid pairs the check boxes with the radio buttons: match case
            // sits beside Up, and whole word beside Down.
            fields.Controls.Add(_matchCase);
            fields.Controls.Add(_up);
            fields.Controls.Add(_wholeWord);
            fields.Controls.Add(_down);

            var buttons = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            var findNext = AddButton(buttons, "FindNext", "Find Next", (sender, e) => FindNext());
            AddButton(buttons, "Replace", "Replace", (sender, e) => Replace());
            AddButton(buttons, "ReplaceAll", "Replace All", (sender, e) => ReplaceAll());
            var close = AddButton(buttons, "Close", "Close", (sender, e) => Close());
            // Enter runs Find Next and Escape runs Close.
            AcceptButton = findNext;
            CancelButton = close;

            var layout = PropertyDialog.NewGrid(1);
            layout.Location = new Point(8, 8);
            layout.Controls.Add(fields);
            layout.Controls.Add(buttons);
            Controls.Add(layout);
            // Sized once here, because the set of controls does not change after construction.
            PropertyDialog.FitTo(this, layout);
        }

        public string PreloadedSearchText { get; set; }

        public event EventHandler<SearchEventArg> FindNextClicked;

        public event EventHandler<EventArgs> DialogClosed;

        public event EventHandler<ReplaceEventArg> ReplaceClicked;

        public event EventHandler<ReplaceAllEventArg> ReplaceAllClicked;

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Each time the window becomes visible, the search box is reset to
            // PreloadedSearchText. This replaces whatever was typed before the window was last
            // hidden. Hiding the window raises DialogClosed instead.
            base.OnVisibleChanged(e);
            if (Visible)
            {
                _find.Text = PreloadedSearchText ?? string.Empty;
                _find.Focus();
            }
            else if (DialogClosed != null)
            {
                DialogClosed(this, EventArgs.Empty);
            }
        }

        private void FindNext()
        {
            // Nothing is raised for empty search text or when no handler is attached. The
            // direction is Up only when that radio button is checked.
            if (_find.Text.Length > 0 && FindNextClicked != null)
            {
                FindNextClicked(this, new SearchEventArg(_find.Text, this)
                {
                    MatchCase = _matchCase.Checked,
                    MatchWholeWordOnly = _wholeWord.Checked,
                    Direction = _up.Checked ? SearchEventArg.SearchDirection.Up : SearchEventArg.SearchDirection.Down
                });
            }
        }

        private void Replace()
        {
            // The guards are the same as in FindNext. The replacement text may be empty and is
            // passed on as it is.
            if (_find.Text.Length > 0 && ReplaceClicked != null)
            {
                ReplaceClicked(this, new ReplaceEventArg(_find.Text, _replace.Text, this)
                {
                    MatchCase = _matchCase.Checked,
                    MatchWholeWordOnly = _wholeWord.Checked,
                    Direction = _up.Checked ? ReplaceEventArg.SearchDirection.Up : ReplaceEventArg.SearchDirection.Down
                });
            }
        }

        private void ReplaceAll()
        {
            if (_find.Text.Length > 0 && ReplaceAllClicked != null)
            {
                // Replace all carries no direction, only the case and whole-word options.
                ReplaceAllClicked(this, new ReplaceAllEventArg(_find.Text, _replace.Text, this)
                {
                    MatchCase = _matchCase.Checked,
                    MatchWholeWordOnly = _wholeWord.Checked
                });
            }
        }

        /// <summary>
        /// Adds the button to the given panel. The flow panel places buttons in the order they are
        /// added, so Find Next comes first.
        /// </summary>
        private static Button AddButton(Control parent, string name, string text, EventHandler click)
        {
            var button = new Button { Name = name, Text = text, AutoSize = true };
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }
    }
}
