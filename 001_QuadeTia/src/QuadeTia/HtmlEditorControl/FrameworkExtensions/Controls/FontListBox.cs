using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls
{
    /// <summary>
    /// List box of the installed font families, each drawn in its own face, as SpiceFontCombo
    /// shows them on the toolbar. Its Text is the selected family's name; setting it selects that
    /// family.
    /// </summary>
    [ToolboxItem(false)]
    public class FontListBox : ListBox
    {
        public FontListBox()
        {
            DrawMode = DrawMode.OwnerDrawVariable;
            foreach (var fontFamily in FontFamily.Families)
            {
                Font previewFont = SpiceFontCombo.CreatePreviewFont(fontFamily);
                if (previewFont != null)
                {
                    Items.Add(new SpiceFontCombo.FontComboBoxItem(previewFont));
                }
            }
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            Font fonttoPreview = ((SpiceFontCombo.FontComboBoxItem)Items[e.Index]).PreviewFont;
            SizeF stringSize = e.Graphics.MeasureString(fonttoPreview.Name, fonttoPreview);
            e.ItemHeight = (int)stringSize.Height;
            e.ItemWidth = (int)stringSize.Width;
            base.OnMeasureItem(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                var fontToDraw = (SpiceFontCombo.FontComboBoxItem)Items[e.Index];
                using (var brush = new SolidBrush(e.ForeColor))
                {
                    e.Graphics.DrawString(fontToDraw.ToString(), fontToDraw.PreviewFont, brush, e.Bounds.X, e.Bounds.Y);
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
