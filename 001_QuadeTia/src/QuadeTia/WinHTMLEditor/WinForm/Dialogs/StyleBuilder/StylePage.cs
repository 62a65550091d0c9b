using System.Collections.Generic;
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.FrameworkExtensions;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs.StyleBuilder
{
    /// <summary>
    /// A style builder page: one editable field a CSS property, named after the property, each with
    /// its suggested values. It reads from and writes to the style the builder shares.
    /// </summary>
    public class StylePage : TabPage, IEditorStylePage
    {
        private readonly CSSStyleBuilder _style;
        private readonly Dictionary<string, ComboBox> _fields = new Dictionary<string, ComboBox>();

        public StylePage(string title, CSSStyleBuilder style, IDictionary<string, string[]> properties)
            : base(title)
        {
            _style = style;
            var grid = PropertyDialog.NewGrid(2);
            grid.Location = new System.Drawing.Point(4, 4);
            foreach (var property in properties)
            {
                var field = new ComboBox { Name = property.Key, Width = 220, DropDownStyle = ComboBoxStyle.DropDown };
                field.Items.AddRange(property.Value);
                grid.Controls.Add(new Label { Text = property.Key, AutoSize = true, Anchor = AnchorStyles.Left });
                grid.Controls.Add(field);
                _fields.Add(property.Key, field);
            }
            Controls.Add(grid);
        }

        public bool Knows(string property)
        {
            return _fields.ContainsKey(property);
        }

        /// <summary>
        /// Fills the fields from the shared style.
        /// </summary>
        public void LoadContent(IDictionary<string, string> values)
        {
            foreach (var field in _fields)
            {
                string value;
                field.Value.Text = values.TryGetValue(field.Key, out value) ? value : string.Empty;
            }
        }

        /// <summary>
        /// Writes the fields into the shared style; an empty field removes its property.
        /// </summary>
        public void FlushContent()
        {
            foreach (var field in _fields)
            {
                _style.SetProperty(field.Key, field.Value.Text.Trim());
            }
        }
    }
}
