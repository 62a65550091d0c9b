using System.Windows.Forms;

namespace Phoenix
{
	/// <summary>
	/// The control of the hex viewer pane (SuperClass_HexViewer): its hex view shows a file's
	/// bytes, read-only.
	/// </summary>
	public class Control_HexViewer : UserControl
	{
		internal ByteView hex;

		public Control_HexViewer()
		{
			hex = new ByteView();
			hex.Dock = DockStyle.Fill;
			Controls.Add(hex);
		}

		/// <summary>
		/// The bytes as offsets, hex and text (the framework's ByteViewer does this, but Mono's
		/// isn't implemented), on the HexBox: it scrolls, selects and copies, but the keys that
		/// would change the bytes do nothing. SaveToFile writes the bytes that SetBytes gave.
		/// </summary>
		internal class ByteView : Be.Windows.Forms.HexBox
		{
			private byte[] bytes = new byte[0];

			public ByteView()
			{
				BytesPerLine = 16;
				UseFixedBytesPerLine = true;
				StringViewVisible = true;
				LineInfoVisible = true;
				VScrollBarVisible = true;
				ByteProvider = new Be.Windows.Forms.DynamicByteProvider(bytes);
			}

			public void SetBytes(byte[] bytes)
			{
				this.bytes = bytes;
				ByteProvider = new Be.Windows.Forms.DynamicByteProvider(bytes);
			}

			public void SaveToFile(string path)
			{
				System.IO.File.WriteAllBytes(path, bytes);
			}

			protected override void OnKeyPress(KeyPressEventArgs e)
			{
				e.Handled = true;
			}

			protected override void OnKeyDown(KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back || (e.Control && (e.KeyCode == Keys.X || e.KeyCode == Keys.V))) {
					e.Handled = true;
					return;
				}
				base.OnKeyDown(e);
			}
		}
	}
}
