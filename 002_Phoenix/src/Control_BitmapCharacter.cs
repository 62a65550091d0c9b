/*
 * Builds the pixel grid in code and reports every toggle through one event that carries no data.
 * The constructor runs InitializeComponent, which calls Bit once per pixel. Bit places each
 * button, names it, hooks its CheckedChanged to bit_changed and adds it to Controls. bit_changed
 * checks the shared AllowModifiedEvent flag before it raises Modified, so a caller that sets many
 * buttons at once can keep the event quiet while it does so.
 */
using DevExpress.XtraEditors;

namespace Phoenix
{
	/// <summary>
	/// The glyph grid of the bitmap font editor: 16 rows of 8 toggle buttons, one a pixel, named
	/// byte{row}_{mask} (mask 128 for the leftmost pixel to 1 for the rightmost), direct children
	/// that Control_BitmapFont finds by name. A toggle raises Modified while AllowModifiedEvent is
	/// on; Control_BitmapFont turns it off while it sets the buttons from the font.
	/// </summary>
	public partial class Control_BitmapCharacter
	{
		/// <summary>
		/// Every button shares bit_changed, so Modified can't say which pixel changed; a listener
		/// reads the buttons' states itself.
		/// </summary>
		public delegate void ModifiedEventHandler();
		public event ModifiedEventHandler Modified;

		/// <summary>
		/// True from construction, so every toggle raises Modified until a caller sets it to false.
		/// </summary>
		public bool AllowModifiedEvent = true;

		private DevExpress.XtraEditors.CheckButton _byte0_128, _byte0_64, _byte0_32, _byte0_16, _byte0_8, _byte0_4, _byte0_2, _byte0_1;
		private DevExpress.XtraEditors.CheckButton _byte1_128, _byte1_64, _byte1_32, _byte1_16, _byte1_8, _byte1_4, _byte1_2, _byte1_1;
		private DevExpress.XtraEditors.CheckButton _byte2_128, _byte2_64, _byte2_32, _byte2_16, _byte2_8, _byte2_4, _byte2_2, _byte2_1;
		private DevExpress.XtraEditors.CheckButton _byte3_128, _byte3_64, _byte3_32, _byte3_16, _byte3_8, _byte3_4, _byte3_2, _byte3_1;
		private DevExpress.XtraEditors.CheckButton _byte4_128, _byte4_64, _byte4_32, _byte4_16, _byte4_8, _byte4_4, _byte4_2, _byte4_1;
		private DevExpress.XtraEditors.CheckButton _byte5_128, _byte5_64, _byte5_32, _byte5_16, _byte5_8, _byte5_4, _byte5_2, _byte5_1;
		private DevExpress.XtraEditors.CheckButton _byte6_128, _byte6_64, _byte6_32, _byte6_16, _byte6_8, _byte6_4, _byte6_2, _byte6_1;
		private DevExpress.XtraEditors.CheckButton _byte7_128, _byte7_64, _byte7_32, _byte7_16, _byte7_8, _byte7_4, _byte7_2, _byte7_1;
		private DevExpress.XtraEditors.CheckButton _byte8_128, _byte8_64, _byte8_32, _byte8_16, _byte8_8, _byte8_4, _byte8_2, _byte8_1;
		private DevExpress.XtraEditors.CheckButton _byte9_128, _byte9_64, _byte9_32, _byte9_16;
		private DevExpress.XtraEditors.CheckButton _byte11_128, _byte11_64, _byte11_32, _byte11_16, _byte11_8, _byte11_4, _byte11_2, _byte11_1;
		private DevExpress.XtraEditors.CheckButton _byte12_128, _byte12_64, _byte12_32, _byte12_16, _byte12_8, _byte12_4, _byte12_2, _byte12_1;
		private DevExpress.XtraEditors.CheckButton _byte13_128;
		private DevExpress.XtraEditors.CheckButton _byte14_8, _byte14_4, _byte14_2, _byte14_1;
		private DevExpress.XtraEditors.CheckButton _byte15_128, _byte15_64, _byte15_32, _byte15_16, _byte15_8, _byte15_4, _byte15_2, _byte15_1;

		public Control_BitmapCharacter()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Makes all 128 buttons, rows 0 to 15 with masks 128 down to 1 in each, with layout
		/// suspended so that adding them doesn't lay out each time. The size 112 by 272 is 8
		/// columns of 14 pixels and 16 rows of 17.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.byte0_128 = Bit(0, 128);
			this.byte0_64 = Bit(0, 64);
			this.byte0_32 = Bit(0, 32);
			this.byte0_16 = Bit(0, 16);
			this.byte0_8 = Bit(0, 8);
			this.byte0_4 = Bit(0, 4);
			this.byte0_2 = Bit(0, 2);
			this.byte0_1 = Bit(0, 1);
			this.byte1_128 = Bit(1, 128);
			this.byte1_64 = Bit(1, 64);
			this.byte1_32 = Bit(1, 32);
			this.byte1_16 = Bit(1, 16);
			this.byte1_8 = Bit(1, 8);
			this.byte1_4 = Bit(1, 4);
			this.byte1_2 = Bit(1, 2);
			this.byte1_1 = Bit(1, 1);
			this.byte2_128 = Bit(2, 128);
			this.byte2_64 = Bit(2, 64);
			this.byte2_32 = Bit(2, 32);
			this.byte2_16 = Bit(2, 16);
			this.byte2_8 = Bit(2, 8);
			this.byte2_4 = Bit(2, 4);
			this.byte2_2 = Bit(2, 2);
			this.byte2_1 = Bit(2, 1);
			this.byte3_128 = Bit(3, 128);
			this.byte3_64 = Bit(3, 64);
			this.byte3_32 = Bit(3, 32);
			this.byte3_16 = Bit(3, 16);
			this.byte3_8 = Bit(3, 8);
			this.byte3_4 = Bit(3, 4);
			this.byte3_2 = Bit(3, 2);
			this.byte3_1 = Bit(3, 1);
			this.byte4_128 = Bit(4, 128);
			this.byte4_64 = Bit(4, 64);
			this.byte4_32 = Bit(4, 32);
			this.byte4_16 = Bit(4, 16);
			this.byte4_8 = Bit(4, 8);
			this.byte4_4 = Bit(4, 4);
			this.byte4_2 = Bit(4, 2);
			this.byte4_1 = Bit(4, 1);
			this.byte5_128 = Bit(5, 128);
			this.byte5_64 = Bit(5, 64);
			this.byte5_32 = Bit(5, 32);
			this.byte5_16 = Bit(5, 16);
			this.byte5_8 = Bit(5, 8);
			this.byte5_4 = Bit(5, 4);
			this.byte5_2 = Bit(5, 2);
			this.byte5_1 = Bit(5, 1);
			this.byte6_128 = Bit(6, 128);
			this.byte6_64 = Bit(6, 64);
			this.byte6_32 = Bit(6, 32);
			this.byte6_16 = Bit(6, 16);
			this.byte6_8 = Bit(6, 8);
			this.byte6_4 = Bit(6, 4);
			this.byte6_2 = Bit(6, 2);
			this.byte6_1 = Bit(6, 1);
			this.byte7_128 = Bit(7, 128);
			this.byte7_64 = Bit(7, 64);
			this.byte7_32 = Bit(7, 32);
			this.byte7_16 = Bit(7, 16);
			this.byte7_8 = Bit(7, 8);
			this.byte7_4 = Bit(7, 4);
			this.byte7_2 = Bit(7, 2);
			this.byte7_1 = Bit(7, 1);
			this.byte8_128 = Bit(8, 128);
			this.byte8_64 = Bit(8, 64);
			this.byte8_32 = Bit(8, 32);
			this.byte8_16 = Bit(8, 16);
			this.byte8_8 = Bit(8, 8);
			this.byte8_4 = Bit(8, 4);
			this.byte8_2 = Bit(8, 2);
			this.byte8_1 = Bit(8, 1);
			this.byte9_128 = Bit(9, 128);
			this.byte9_64 = Bit(9, 64);
			this.byte9_32 = Bit(9, 32);
			this.byte9_16 = Bit(9, 16);
			Bit(9, 8);
			Bit(9, 4);
			Bit(9, 2);
			Bit(9, 1);
			Bit(10, 128);
			Bit(10, 64);
			Bit(10, 32);
			Bit(10, 16);
			Bit(10, 8);
			Bit(10, 4);
			Bit(10, 2);
			Bit(10, 1);
			this.byte11_128 = Bit(11, 128);
			this.byte11_64 = Bit(11, 64);
			this.byte11_32 = Bit(11, 32);
			this.byte11_16 = Bit(11, 16);
			this.byte11_8 = Bit(11, 8);
			this.byte11_4 = Bit(11, 4);
			this.byte11_2 = Bit(11, 2);
			this.byte11_1 = Bit(11, 1);
			this.byte12_128 = Bit(12, 128);
			this.byte12_64 = Bit(12, 64);
			this.byte12_32 = Bit(12, 32);
			this.byte12_16 = Bit(12, 16);
			this.byte12_8 = Bit(12, 8);
			this.byte12_4 = Bit(12, 4);
			this.byte12_2 = Bit(12, 2);
			this.byte12_1 = Bit(12, 1);
			this.byte13_128 = Bit(13, 128);
			Bit(13, 64);
			Bit(13, 32);
			Bit(13, 16);
			Bit(13, 8);
			Bit(13, 4);
			Bit(13, 2);
			Bit(13, 1);
			Bit(14, 128);
			Bit(14, 64);
			Bit(14, 32);
			Bit(14, 16);
			this.byte14_8 = Bit(14, 8);
			this.byte14_4 = Bit(14, 4);
			this.byte14_2 = Bit(14, 2);
			this.byte14_1 = Bit(14, 1);
			this.byte15_128 = Bit(15, 128);
			this.byte15_64 = Bit(15, 64);
			this.byte15_32 = Bit(15, 32);
			this.byte15_16 = Bit(15, 16);
			this.byte15_8 = Bit(15, 8);
			this.byte15_4 = Bit(15, 4);
			this.byte15_2 = Bit(15, 2);
			this.byte15_1 = Bit(15, 1);
			this.Name = "Control_BitmapCharacter";
			this.Size = new System.Drawing.Size(112, 272);
			this.ResumeLayout(false);
		}

		/// <summary>The button of a pixel, 14 by 17 pixels, in its place on the grid.</summary>
		private CheckButton Bit(int row, int mask)
		{
			// The column is how far 128 must shift right to reach the mask: mask 16 passes 128,
			// 64, 32, 16, so it is column 3 at x 42. The mask must therefore be one of 128, 64,
			// 32, 16, 8, 4, 2 or 1.
			int column = 0;
			while ((128 >> column) != mask) {
				column++;
			}
			CheckButton b = new CheckButton();
			b.Name = "byte" + row.ToString() + "_" + mask.ToString();
			b.Location = new System.Drawing.Point(column * 14, row * 17);
			b.Size = new System.Drawing.Size(14, 17);
			b.TabStop = false;
			b.CheckedChanged += bit_changed;
			this.Controls.Add(b);
			return b;
		}

		private void bit_changed(object sender, System.EventArgs e)
		{
			if (AllowModifiedEvent) {
				// With no subscriber, a toggle does nothing.
				Modified?.Invoke();
			}
		}
	}
}
