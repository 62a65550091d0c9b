/*
 * A tool strip font combo that lists every installed family that can be shown, each drawn in a 12
 * pt preview of itself. The list is filled at most once, on the first focus or drop-down, rather
 * than in the constructor. Owner drawing with variable heights sends every item through
 * MeasureItem and DrawItem, which read the preview font from the FontComboBoxItem. Autocomplete
 * matches typed text against the items' ToString values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls
{
    [ToolboxItem(false)]
    public class SpiceFontCombo : ToolStripComboBox
    {
        /// <summary>
        /// ToString returns the CSS family string when one was given and otherwise the font name.
        /// That one text is used both for drawing and for autocomplete.
        /// </summary>
        public class FontComboBoxItem
        {
            internal readonly Font PreviewFont;
            internal readonly string CssFontFamilyString;

            public FontComboBoxItem(Font previewFont, string cssFontFamilyString = null)
            {
                PreviewFont = previewFont;
                CssFontFamilyString = cssFontFamilyString;
            }

            public override string ToString()
            {
                return CssFontFamilyString ?? PreviewFont.Name;
            }
        }

        /// <summary>
        /// The text brush is cached across draws and replaced, with the old one disposed, whenever
        /// the draw colour changes.
        /// </summary>
        private SolidBrush FontForeColour;
        /// <summary>
        /// This flag makes popupate a no-op after the first fill, so repeated focus and drop-down
        /// events add no duplicates.
        /// </summary>
        private bool _populated = false;
        private IContainer components;

        public SpiceFontCombo()
        {
            InitializeComponent();
            if (ComboBox != null)
            {
                // Variable owner drawing lets each item take the height of its own preview font.
                ComboBox.DrawMode = DrawMode.OwnerDrawVariable;
                MaxDropDownItems = 17;
                ComboBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                ComboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
                ComboBox.MeasureItem += new MeasureItemEventHandler(ComboBox_MeasureItem);
                ComboBox.DrawItem += new DrawItemEventHandler(ComboBox_DrawItem);
                // Any key press closes an open drop-down, so typing goes to the autocomplete text
                // instead.
                ComboBox.KeyDown += (sender, e) =>
                {
                    if (ComboBox != null)
                    {
                        ComboBox.DroppedDown = false;
                    }
                };
            }
        }

        private void popupate()
        {
            if (_populated)
            {
                return;
            }

            var installedFonts = FontFamily.Families;
            ComboBox.SuspendLayout();
            foreach (var fontFamily in installedFonts)
            {
                Font previewFont = CreatePreviewFont(fontFamily);
                // Families for which no style tried gives a font are left out of the list.
                if (previewFont != null)
                {
                    Items.Add(new FontComboBoxItem(previewFont));
                }
            }
            ComboBox.ResumeLayout();
            _populated = true;
        }

        /// <summary>
        /// The family at 12 pt for a preview (here and in FontListBox), or null when it takes none of
        /// the styles tried.
        /// </summary>
        internal static Font CreatePreviewFont(FontFamily fontFamily)
        {
            var defaultStyle = FontStyle.Regular;

            // These script families get Italic added to every attempt below, starting with the
            // first.
            if (fontFamily.Name == "Monotype Corsiva" ||
                fontFamily.Name == "Brush Script MT" ||
                fontFamily.Name == "Harlow Solid Italic" ||
                fontFamily.Name == "Palace Script MT" ||
                fontFamily.Name == "Vivaldi")
            {
                defaultStyle = defaultStyle | FontStyle.Italic;
            }
            Font previewFont = null;
            // The Font constructor throws when a family lacks the requested style. So the attempts
            // go Regular, then Bold, then Italic, then Bold plus Italic, each added to
            // defaultStyle. A family that exists only in bold fails the first attempt and succeeds
            // on the second.
            try
            {
                previewFont = new Font(fontFamily.Name, 12, defaultStyle, GraphicsUnit.Point);
            }
            catch
            {
                try
                {
                    var boldStyle = defaultStyle | FontStyle.Bold;
                    previewFont = new Font(fontFamily.Name, 12, boldStyle, GraphicsUnit.Point);
                }
                catch
                {
                    try
                    {
                        var italicStyle = defaultStyle | FontStyle.Italic;
                        previewFont = new Font(fontFamily.Name, 12, italicStyle, GraphicsUnit.Point);
                    }
                    catch
                    {
                        try
                        {
                            var boldAndItalicStyle = defaultStyle | FontStyle.Bold | FontStyle.Italic;
                            previewFont = new Font(fontFamily.Name, 12, boldAndItalicStyle, GraphicsUnit.Point);
                        }
                        catch 
                        {
                        }
                    }
                }
            }
            return previewFont;
        }

        void ComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            Brush itemBackgroundBrush;

            if (FontForeColour == null)
            {
                FontForeColour = new SolidBrush(e.ForeColor);
            }

            if (!FontForeColour.Color.Equals(e.ForeColor))
            {
                FontForeColour.Dispose();
                FontForeColour = new SolidBrush(e.ForeColor);
            }
            // A selected item's text is drawn with the highlight-text brush, and any other item
            // with the cached fore-colour brush.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                itemBackgroundBrush = SystemBrushes.HighlightText;
            else
                itemBackgroundBrush = FontForeColour;

            // The cast relies on every item being a FontComboBoxItem, which is what popupate adds.
            FontComboBoxItem fontToDraw = (FontComboBoxItem)Items[e.Index];
            e.DrawBackground();
            // The text is drawn at the item's top-left corner, in its own preview font.
            e.Graphics.DrawString(fontToDraw.ToString(), fontToDraw.PreviewFont, itemBackgroundBrush, e.Bounds.X, e.Bounds.Y);
            e.DrawFocusRectangle();
        }

        void ComboBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            Font fonttoPreview = ((FontComboBoxItem) Items[e.Index]).PreviewFont;
            // The family name is measured in its own font, and the fractional height and width are
            // truncated to whole pixels.
            SizeF stringSize = e.Graphics.MeasureString(fonttoPreview.Name, fonttoPreview);
            e.ItemHeight = (int)stringSize.Height;
            e.ItemWidth = (int)stringSize.Width;
        }



        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Filling runs after the base handler, on whichever comes first: focus or drop-down.
            popupate();
        }

        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            popupate();
        }


        protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

			private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
