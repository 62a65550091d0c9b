/*
 * Edits a 256-glyph bitmap font held in the shared Fontdata array, where each glyph takes
 * Fontbytes bytes and each byte is one row whose bit 128 is the leftmost pixel. Fontdata is filled
 * by Load or by the 8x8 and .4dfont importers, and every path that changes it then calls ShowChar,
 * DrawFontExample and DrawQuickBrownFox to refresh the grid editor, the 32-by-8 character map and
 * the sample sentence. Edits in the grid come back through _clickedcharedit, which copies the
 * buttons into Fontdata with StoreChar. The selected character lives in SpinEdit1, which the map
 * click and the text box also drive.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using System.Diagnostics;

namespace Phoenix
{
	public partial class Control_BitmapFont
	{
		public Control_BitmapFont()
		{
			// Fontdata is sized before InitializeComponent, while Fontbytes stays 0 until an
			// importer sets it.
			Fontdata = new Byte[8193];
			InitializeComponent();
		}

		
		private int GetCharMem(int charnum)
		{
			// Byte offset of a glyph, e.g. with 16 bytes per glyph character 65 starts at 65 * 16
			// = 1040; checked makes an overflow throw.
			return checked(charnum * this.Fontbytes);
		}

		public bool Load(string fpath)
		{
			try {
				// The file is read whole, then cut or zero-padded to exactly 256 glyphs at the
				// current Fontbytes; any failure returns false with Fontdata possibly already
				// replaced.
				Fontdata = File.ReadAllBytes(fpath);
				Array.Resize(ref Fontdata, GetCharMem(256));
				ShowChar(System.Convert.ToInt32(SpinEdit1.Value));
				DrawFontExample();
				DrawQuickBrownFox();
				return true;
			}
			
			catch (Exception ex) {
			}
			return false;
		}
		
		public bool Save(string fpath)
		{
			// Trimming first makes the written file exactly 256 * Fontbytes bytes long.
			Array.Resize(ref Fontdata, GetCharMem(256));
			try {
				File.WriteAllBytes(fpath, Fontdata);
				return true;
			}
			
			catch (Exception ex) {
			}
			return false;
		}

		
		public void StoreChar(int charnum, bool inverted)
		{
			byte bitmask = 128;
			int l = 0;
			// Rebuilds 16 rows, each from eight CheckButtons named "byte{row}_{mask}" with masks
			// 128 down to 1; a missing button leaves that bit clear through the empty catch.
			do {
				bitmask = 128;
				int val = 0;
				int bitcount = 1;
				do {
					try {
						string s = "byte" + l.ToString() + "_" + bitmask.ToString();
						DevExpress.XtraEditors.CheckButton b;
						b = (DevExpress.XtraEditors.CheckButton)this.CharEditControl.Controls[s];
						if (b.Checked) {
							val = val | bitmask;
						}
					}
					catch {
					}
					
					
					bitmask >>= 1;
					bitcount = checked(bitcount + 1);
				} while (bitcount <= 8);
				// Always writes 16 bytes from the glyph start, whatever Fontbytes is.
				Fontdata[checked(GetCharMem(charnum) + l)] = Convert.ToByte(val);
				l = checked(l + 1);
			} while (l <= 15);
		}

		
		public void DrawQuickBrownFox()
		{
			int x;
			Bitmap img;
			string mystring = "The quick brown fox jumped over the lazy dog.";
			img = new Bitmap(QuickBrownFoxBitmap.Width, QuickBrownFoxBitmap.Height);
			x = 0;
			int imgX = 0;
			int imgYOffset = 2;
			int imgXOffset = 2;
			// Each font pixel becomes a 2x2 white block, so a glyph is 2 * width pixels wide and
			// 32 high; with width 8 that is 16 by 32, starting 2 pixels in from the top-left
			// corner.
			foreach (char currentmychar in mystring) {
				try {
					int r = 0;
					
					do {
						byte bitmask = 128;
						int bitcount = 1;
						{
							// FontWidthSpinner, 4 to 8, sets how many left-hand columns of each
							// row are drawn.
							byte toByte = Conversions.ToByte(FontWidthSpinner.EditValue);
							long loopTo = toByte;
							for (bitcount = 1; bitcount <= loopTo; bitcount++) {
								if ((Fontdata[checked(GetCharMem(Strings.Asc(currentmychar)) + r)] & bitmask) != 0) {
									img.SetPixel(checked(x + imgXOffset), checked(imgX + imgYOffset), Color.White);
									img.SetPixel(checked(x + 1 + imgXOffset), checked(imgX + imgYOffset), Color.White);
									img.SetPixel(checked(x + imgXOffset), checked(imgX + 1 + imgYOffset), Color.White);
									img.SetPixel(checked(x + 1 + imgXOffset), checked(imgX + 1 + imgYOffset), Color.White);
								}
								bitmask >>= 1;
								x = checked(x + 2);
							}
						}
						// Rewinds x to the glyph's left edge and steps down one doubled row.
						x = Conversions.ToInteger(Operators.SubtractObject(x, Operators.MultiplyObject(FontWidthSpinner.EditValue, 2)));
						imgX = checked(imgX + 2);
						r = checked(r + 1);
					} while (r <= 15);
					x = Conversions.ToInteger(Operators.AddObject(x, Operators.MultiplyObject(FontWidthSpinner.EditValue, 2)));
					// When fewer than 16 pixels remain, the next glyph starts a new line at x = 0
					// that is 2 pixels below the last; otherwise imgX is raised back to the
					// glyph's top.
					if (x >= checked(img.Width - 16)) {
						x = 0;
						imgX = checked(imgX + 2);
					}
					else {
						imgX = checked(imgX - 32);
					}
				}
				
				catch (Exception ex) {
				}
			}
			QuickBrownFoxBitmap.Image = img;
		}

		
		public void DrawFontExample()
		{
			int x;
			int y;
			Bitmap img;
			// The map is 32 glyphs across by 8 down, each cell 16 by 32 pixels, so 32 * 16 = 512
			// and 8 * 32 = 256.
			img = new Bitmap(512, 256);
			Graphics g = Graphics.FromImage(img);
			x = 0;
			y = 0;
			int currentchar = 0;
			System.Drawing.Point refresh = default(System.Drawing.Point);
			do {
				// Remembers the top-left of the selected character's cell for the red frames drawn
				// after the loop.
				if (currentchar == SpinEdit1.Value) {
					refresh.X = x;
					refresh.Y = y;
				}
				byte charbyte;
				int l = 0;
				do {
					try {
						charbyte = Fontdata[checked(GetCharMem(currentchar) + l)];
					}
					
					catch (Exception ex) {
						// A row past the end of Fontdata is drawn blank.
						charbyte = 0;
					}
					byte bitmask = 128;
					byte bitcount = 1;
					
					do {
						if ((charbyte & bitmask) != 0) {
							img.SetPixel(x, y, Color.White);
							img.SetPixel(checked(x + 1), y, Color.White);
							img.SetPixel(x, checked(y + 1), Color.White);
							img.SetPixel(checked(x + 1), checked(y + 1), Color.White);
						}
						
						bitmask >>= 1;
						x = checked(x + 2);
						bitcount = checked((byte)(bitcount + 1));
					} while (bitcount <= 8);
					x = checked(x - 16);
					y = checked(y + 2);
					l = checked(l + 1);
				} while (l <= 15);
				x = checked(x + 16);
				// After 32 glyphs x reaches 512 and wraps to 0; y is then left 32 lower, which is
				// the next map row.
				if (x >= img.Width) {
					x = 0;
				}
				else {
					y = checked(y - 32);
				}
				currentchar = checked(currentchar + 1);
			} while (currentchar <= 255);
			
			// Two red frames, 1 and 2 pixels outside the 16 by 32 cell, mark the selected
			// character.
			g.DrawRectangle(Pens.Red, checked(refresh.X - 1), checked(refresh.Y - 1), checked(17), checked(33));
			g.DrawRectangle(Pens.Red, checked(refresh.X - 2), checked(refresh.Y - 2), checked(19), checked(35));
			FontSampleZoomed.Image = img;
		}

		public void ShowChar(int charnum)
		{
			// Events from the grid are switched off while its buttons are set from Fontdata and
			// back on after, because its Modified event runs _clickedcharedit, which writes the
			// buttons back.
			CharEditControl.AllowModifiedEvent = false;
			byte bitmask = 128;
			int l = 0;
			do {
				bitmask = 128;
				int bitcount = 1;
				do {
					try {
						string s = "byte" + l.ToString() + "_" + bitmask.ToString();
						DevExpress.XtraEditors.CheckButton b;
						b = (DevExpress.XtraEditors.CheckButton)this.CharEditControl.Controls[s];
						// A read past the end of Fontdata or a missing button is swallowed,
						// leaving that button as it was.
						b.Checked = (Fontdata[checked(GetCharMem(charnum) + l)] & bitmask) != 0;
					}
					catch (Exception ex) {
					}
					bitmask >>= 1;
					bitcount = checked(bitcount + 1);
				} while (bitcount <= 8);
				l = checked(l + 1);
			} while (l <= 15);
			CharEditControl.AllowModifiedEvent = true;
		}

		public void Import8x8(object sender, MouseEventArgs e)
		{
			string d = Directory.GetCurrentDirectory();
			if (Globals.Project != null) {
				d = Globals.Project.SolutionFolder;
			}
			using (OpenFileDialog openFile = new OpenFileDialog {
				InitialDirectory = d,
				Title = "Import 8x8 Bitmap Font",
				Filter = "8x8 Bitmap Font {*.fnt}|*.fnt",
				Multiselect = false
			}) {
				if (openFile.ShowDialog() == DialogResult.OK) {
					string fname = openFile.FileName;
					// An empty file name ends the import with no change.
					if (fname == "")
						return;
					Import8x8Bitmap(fname);
				}
			}
		}

		public void Import8x8Bitmap(string filename)
		{
			int memloc;
			int numchars;
			FileStream f = File.OpenRead(filename);
			//Import Normal 8x8 Bitmap Font
			// Import into 4096 array
			
			int l;
			int charheight = 256;
			//Use full 256 characters
			numchars = 256;
			int charsize = 8;
			int charparts = 1;
			int blockspace = 0;
			int charoffset = 16;
			// The font is cleared, then each 8-byte glyph of the file is read into its 16-byte
			// slot. Rows 8 to 15 are zeroed below, so the glyph occupies the top half of the grid.
			Fontbytes = checked((byte)(charparts * charoffset));
			// memloc is 0 here, so glyph N lands at N * 16.
			memloc = checked(blockspace * Fontbytes);
			Array.Resize(ref Fontdata, GetCharMem(256));
			// Clearing first leaves any glyph bytes a short file fails to supply as zero.
			Array.Clear(Fontdata, 0, GetCharMem(256));
			
			for (l = 1; l <= charheight; l++) {
				f.Read(Fontdata, memloc, charsize);
				Fontdata[checked(memloc + 8)] = 0;
				Fontdata[checked(memloc + 9)] = 0;
				Fontdata[checked(memloc + 10)] = 0;
				Fontdata[checked(memloc + 11)] = 0;
				Fontdata[checked(memloc + 12)] = 0;
				Fontdata[checked(memloc + 13)] = 0;
				Fontdata[checked(memloc + 14)] = 0;
				Fontdata[checked(memloc + 15)] = 0;
				memloc = checked(memloc + 16);
			}
			f.Close();
			ShowChar(System.Convert.ToInt32(SpinEdit1.Value));
			DrawFontExample();
			DrawQuickBrownFox();
			// The font is reloaded and redrawn before Modified is raised.
			ModifiedEvent?.Invoke();
		}

		public void Import4DFont(string thefilename)
		{

			//Imports valrirex font
			int numblocks;
			int blockspace;
			int charoffset;
			int charcount;
			FileStream f1;
			int countfrom;
			int countto;
			int charwidth;
			try {
				f1 = File.OpenRead(thefilename);
				// The header is four bytes: glyph count, first character code, pixel width and
				// rows per glyph.
				charcount = f1.ReadByte();
				charoffset = f1.ReadByte();
				charwidth = f1.ReadByte();
				//if char width is greater than 8 then it has the extra byte section
				if (charwidth > 8) {
					charwidth = 2;
				}
				else {
					charwidth = 1;
				}
				numblocks = f1.ReadByte();
				
				// A width of 8 with 16 rows gives 16 bytes per glyph; a width over 8 doubles that
				// to 2 bytes per row.
				Fontbytes = checked((byte)(charwidth * numblocks));
				
				// The first glyph is written at its character's slot, e.g. first code 32 with 16
				// bytes per glyph starts at byte 512.
				blockspace = checked(charoffset * Fontbytes);
				Array.Resize(ref Fontdata, GetCharMem(256));
				
				for (countfrom = 1, countto = charcount; countfrom <= countto; countfrom++) {
					// One byte before each glyph is read and skipped.
					f1.ReadByte();
					f1.Read(Fontdata, blockspace, Fontbytes);
					blockspace = checked(blockspace + Fontbytes);
				}
				f1.Close();
			}
			
			catch (Exception ex) {
				// On failure the message is shown, but the refresh and the Modified event below
				// still run.
				Interaction.MsgBox("Cannot import valriRex Font\r\nMake sure you EXPORT a compatible font from the valriRex Font Tool program", MsgBoxStyle.Exclamation);
			}
			ShowChar(System.Convert.ToInt32(SpinEdit1.Value));
			DrawFontExample();
			DrawQuickBrownFox();
			ModifiedEvent?.Invoke();
		}

		public void ImportInstant4DFont(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			try {
				string f;
				string d;
				Phoenix.class_Tool fonttoolpath = Globals.Tools.FindByName("fonttool");
				d = fonttoolpath.Folder;
				f = Path.Combine(d, "sample.4dfont");
				
				// The current directory is left set to the tool folder afterwards.
				Directory.SetCurrentDirectory(d);
				
				Process p = new Process();
				p = Process.Start(Path.Combine(fonttoolpath.Folder, Path.GetFileName(fonttoolpath.Pathname)), f);
				// Waits by polling HasExited, then imports the sample.4dfont the tool was given as
				// its argument; any failure is swallowed.
				do {
				} while (!(p.HasExited));
				Import4DFont(f);
			}
			
			catch (Exception ex) {
			}
		}
		public void ImportAny4DFont(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			string d = Directory.GetCurrentDirectory();
			// A loaded project's solution folder is the dialog's starting folder instead of the
			// current directory.
			if (Globals.Project != null) {
				d = Globals.Project.SolutionFolder;
			}
			using (OpenFileDialog openFile = new OpenFileDialog {
				InitialDirectory = d,
				Title = "Import valriRex Font",
				Multiselect = false,
				Filter = "valriRex Font {*.4dfont}|*.4dfont"
			}) {
				if (openFile.ShowDialog() == DialogResult.OK) {
					Import4DFont(openFile.FileName);
				}
			}
		}
		
		private void _KeyboardCharHasFocus(object sender, EventArgs e)
		{
			TextEdit1.SelectAll();
			
		}

		
		private void _KeyboardCharWasClicked(object sender, EventArgs e)
		{
			TextEdit1.Focus();
		}

		private void _charsetclicked(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			byte x;
			System.Drawing.Point p = e.Location;
			System.Drawing.Point p1 = this.PointToClient(p);
			// Turning the point to client and back to screen coordinates gives the click location
			// again.
			System.Drawing.Point p2 = new System.Drawing.Point((System.Drawing.Size)this.PointToScreen(p1));
			// Cells are 16 by 32 pixels, so a click at (40, 50) gives x = round(32 / 16) = 2, y =
			// round(34 / 32) = 1 and character 1 * 32 + 2 = 34.
			x = checked((byte)Math.Round((p2.X - 8) / 16d));
			byte y = checked((byte)Math.Round((p2.Y - 16) / 32d));
			int charnum = checked(y * 32 + x);
			if (charnum < 256) {
				ShowChar(charnum);
				TextEdit1.Text = Conversions.ToString(Strings.Chr(charnum));
				// Setting the spinner also fires _CharacterValueChanged, which repeats this
				// refresh.
				SpinEdit1.Value = charnum;
				DrawFontExample();
				TargetCharacterChangedEvent?.Invoke();
			}
		}
		
		private void _CharacterValueChanged(object sender, EventArgs e)
		{
			
			FontSampleZoomed.Focus();
			// SpinEdit1 holds 0 to 255, so the character code always fits a byte.
			byte charnum = System.Convert.ToByte(SpinEdit1.Value);
			ShowChar(charnum);
			TextEdit1.Text = Conversions.ToString(Strings.Chr(charnum));
			DrawFontExample();
			TargetCharacterChangedEvent?.Invoke();
			
		}

		private void _KeyboardCharacterChanged(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (string.IsNullOrEmpty(TextEdit1.Text))
				return;

			FontSampleZoomed.Focus();
			byte mychar = checked((byte)Strings.Asc(TextEdit1.Text));
			// This fires _CharacterValueChanged, which loads the grid and moves focus away; focus
			// is handed back so typing can go on.
			SpinEdit1.Value = mychar;
			TextEdit1.Focus();
			DrawFontExample();
			TargetCharacterChangedEvent?.Invoke();
			
		}

		private void _clickedcharedit()
		{
			byte currentchar = System.Convert.ToByte(SpinEdit1.Value);
			// Copies the grid into Fontdata, then redraws every view from the stored bytes.
			StoreChar(currentchar, false);
			ShowChar(currentchar);
			DrawFontExample();
			DrawQuickBrownFox();
			ModifiedEvent?.Invoke();
		}

		
		private void _characterwidthchanged(object sender, EventArgs e)
		{
			DrawQuickBrownFox();
		}

		
		private void _invertfont(object sender, MouseEventArgs e)
		{
			int charnum;
			int l;
			// Inverts every byte of Fontdata, including any past 256 glyphs, as 255 - b.
			for (charnum = 0, l = checked(Fontdata.Length - 1); charnum <= l; charnum++) {
				Fontdata[charnum] = checked((byte)(255 - Fontdata[charnum]));
			}
			ShowChar(System.Convert.ToInt32(SpinEdit1.Value));
			DrawFontExample();
			DrawQuickBrownFox();
			ModifiedEvent?.Invoke();
		}
		
		
		private void _invertchar(object sender, MouseEventArgs e)
		{
			int charpos;
			int l;
			byte charnum = System.Convert.ToByte(SpinEdit1.Value);
			// With 16 bytes per glyph, character 65 covers bytes 1040 to 1055.
			charpos = GetCharMem(charnum);
			
			// Every byte of the selected glyph is inverted, using Fontbytes bytes per glyph.
			for (l = charpos; l <= checked(charpos + Fontbytes - 1); l++) {
				Fontdata[l] = checked((byte)(255 - Fontdata[l]));
			}
			ShowChar(charnum);
			DrawFontExample();
			DrawQuickBrownFox();
			ModifiedEvent?.Invoke();
		}
	}
}
