/*
 * Builds a fixed grid of character buttons, sixteen to a row, with a Close button below it. Each
 * press raises SymbolButtonClicked with a numeric character reference and leaves the dialog open.
 * DialogClosed is raised from OnVisibleChanged whenever the form turns hidden, however it was
 * closed.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default symbol dialog: a grid of special characters. Each click raises
    /// SymbolButtonClicked with the character's numeric HTML reference; the dialog stays open until
    /// closed.
    /// </summary>
    public class SymbolDialog : Form, ISymbolDialog
    {
        private const string Symbols = "©®™€£¥¢§¶°±×÷½¼¾¹²³µ«»‹›‘’“”–—…•·†‡‰←↑→↓↔♠♣♥♦ΑΒΓΔΘΛΠΣΦΨΩαβγδεθλμπσφψω∞≈≠≤≥√∑∏∂∫¡¿ÀÁÂÃÄÅÆÇÈÉÊËÌÍÎÏÑÒÓÔÕÖØÙÚÛÜÝßàáâãäåæçèéêëìíîïñòóôõöøùúûüýÿ";

        public SymbolDialog()
        {
            Text = "Insert Symbol";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            var grid = PropertyDialog.NewGrid(16);
            foreach (char symbol in Symbols)
            {
                // The character's decimal UTF-16 code, formatted with the invariant culture so the
                // current culture cannot change the digits: '©' is 169, which gives "&#169;". Each
                // button's lambda captures its own code.
                string code = string.Format(CultureInfo.InvariantCulture, "&#{0};", (int)symbol);
                var button = new Button { Name = code, Text = symbol.ToString(), Width = 28, Height = 28, Margin = new Padding(1) };
                button.Click += (sender, e) =>
                {
                    if (SymbolButtonClicked != null)
                    {
                        SymbolButtonClicked(this, new SymbolEventArg(code));
                    }
                };
                grid.Controls.Add(button);
            }

            // The Cancel result together with CancelButton lets Escape close the dialog as well.
            var close = new Button { Name = "Close", Text = "Close", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Anchor = AnchorStyles.Right };
            buttons.Controls.Add(close);
            CancelButton = close;

            var layout = PropertyDialog.NewGrid(1);
            layout.Location = new Point(8, 8);
            layout.Controls.Add(grid);
            layout.Controls.Add(buttons);
            Controls.Add(layout);
            // Runs last, once the layout holds both the symbol grid and the button row.
            PropertyDialog.FitTo(this, layout);
        }

        public event EventHandler<SymbolEventArg> SymbolButtonClicked;

        public event EventHandler<EventArgs> DialogClosed;

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Runs on every hide, so a dialog that is shown and closed twice raises DialogClosed
            // twice.
            if (!Visible && DialogClosed != null)
            {
                DialogClosed(this, EventArgs.Empty);
            }
        }
    }
}
