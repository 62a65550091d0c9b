using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The plain layout the editor's dialogs share: one labelled field a row, named after the
    /// property it edits, and OK/Cancel. Each field is filled from its property whenever the dialog
    /// is shown; on OK the fields the user changed are written back (an emptied field as null), so
    /// an element's "changed" flags mark just those, or every field when WritesAllFields is set.
    /// </summary>
    public class PropertyDialog : Form
    {
        private readonly TableLayoutPanel _layout;
        private readonly TableLayoutPanel _fields;
        private readonly FlowLayoutPanel _buttons;
        private readonly List<Action> _loaders = new List<Action>();
        private readonly List<Action> _savers = new List<Action>();

        /// <summary>
        /// A long list of fields may be laid out in more than one column of label and field.
        /// </summary>
        public PropertyDialog(string title, int fieldColumns = 1)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            _layout = NewGrid(1);
            _layout.Location = new Point(8, 8);
            _fields = NewGrid(2 * fieldColumns);
            _buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Anchor = AnchorStyles.Right };

            var cancel = new Button { Name = "Cancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Name = "OK", Text = "OK" };
            ok.Click += (sender, e) => Accept();
            _buttons.Controls.Add(cancel);
            _buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;

            _layout.Controls.Add(_fields);
            _layout.Controls.Add(_buttons);
            Controls.Add(_layout);
        }

        /// <summary>
        /// A grid that takes the size of its content.
        /// </summary>
        internal static TableLayoutPanel NewGrid(int columns)
        {
            return new TableLayoutPanel { ColumnCount = columns, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
        }

        /// <summary>
        /// Sizes a dialog to its content grid (a form's own auto-size does not follow it under Mono).
        /// </summary>
        internal static void FitTo(Form form, Control content)
        {
            var size = content.GetPreferredSize(Size.Empty);
            form.ClientSize = new Size(size.Width + 2 * content.Left, size.Height + 2 * content.Top);
        }

        /// <summary>
        /// Adds a control below the fields, above the buttons.
        /// </summary>
        protected void AddContent(Control content)
        {
            _layout.Controls.Add(content);
            _layout.Controls.SetChildIndex(_buttons, _layout.Controls.Count - 1);
        }

        /// <summary>
        /// For an element that rebuilds its style from the properties written to it.
        /// </summary>
        protected bool WritesAllFields { get; set; }

        /// <summary>
        /// Runs when the dialog is shown, before its fields are filled.
        /// </summary>
        protected virtual void OnFilling()
        {
        }

        /// <summary>
        /// Runs on OK after the changed fields are written back.
        /// </summary>
        protected virtual void OnAccepted()
        {
        }

        /// <summary>
        /// Writes the changed fields back and closes with OK. A value that its property refuses (a
        /// colour that is no colour) is told to the user, and the dialog stays open.
        /// </summary>
        protected void Accept()
        {
            try
            {
                foreach (var save in _savers)
                {
                    save();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            OnAccepted();
            DialogResult = DialogResult.OK;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                OnFilling();
                foreach (var load in _loaders)
                {
                    load();
                }
                FitTo(this, _layout);
            }
            base.OnVisibleChanged(e);
        }

        protected TextBox AddText(string name, string label, Func<string> get, Action<string> set)
        {
            return Bind(new TextBox { Width = 240 }, name, label, get, set);
        }

        /// <summary>
        /// An editable list: the user may pick a suggestion or type any value.
        /// </summary>
        protected ComboBox AddChoice(string name, string label, string[] choices, Func<string> get, Action<string> set)
        {
            var combo = new ComboBox { Width = 240, DropDownStyle = ComboBoxStyle.DropDown };
            combo.Items.AddRange(choices);
            return Bind(combo, name, label, get, set);
        }

        /// <summary>
        /// A whole number that may be left empty (null).
        /// </summary>
        protected TextBox AddNumber(string name, string label, Func<int?> get, Action<int?> set)
        {
            return AddText(name, label, () => get().HasValue ? get().Value.ToString(CultureInfo.InvariantCulture) : string.Empty, text => set(ToNumber(text)));
        }

        protected CheckBox AddCheck(string name, string label, Func<bool> get, Action<bool> set)
        {
            var check = new CheckBox { Name = name, Text = label, AutoSize = true };
            bool loaded = false;
            _loaders.Add(() => check.Checked = loaded = get());
            _savers.Add(() =>
            {
                if (WritesAllFields || check.Checked != loaded)
                {
                    set(check.Checked);
                }
            });
            _fields.Controls.Add(check);
            _fields.SetColumnSpan(check, 2);
            return check;
        }

        protected Button AddButton(string name, string text, EventHandler click)
        {
            var button = new Button { Name = name, Text = text, AutoSize = true };
            button.Click += click;
            _buttons.Controls.Add(button);
            return button;
        }

        protected static int? ToNumber(string text)
        {
            int value;
            return text != null && int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (int?)null;
        }

        private T Bind<T>(T field, string name, string label, Func<string> get, Action<string> set) where T : Control
        {
            field.Name = name;
            string loaded = string.Empty;
            _loaders.Add(() => field.Text = loaded = get() ?? string.Empty);
            _savers.Add(() =>
            {
                if (WritesAllFields || field.Text != loaded)
                {
                    set(field.Text.Length == 0 ? null : field.Text);
                }
            });
            _fields.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            _fields.Controls.Add(field);
            return field;
        }
    }
}
