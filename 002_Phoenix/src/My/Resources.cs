using System.IO;
using System.Text;

namespace Phoenix.My.Resources
{
	/// <summary>
	/// The program's sounds. The clips themselves aren't in this copy of the program; each is a
	/// blank placeholder: a WAV file with no samples.
	/// </summary>
	internal class Resources
	{
		internal static Stream audio_scissors {
			get { return BlankSound(); }
		}

		internal static Stream audio_paste {
			get { return BlankSound(); }
		}

		internal static Stream audio_chew {
			get { return BlankSound(); }
		}

		internal static Stream audio_snapshot {
			get { return BlankSound(); }
		}

		// 8 kHz, 8 bits, mono, no data.
		private static Stream BlankSound()
		{
			MemoryStream s = new MemoryStream();
			BinaryWriter w = new BinaryWriter(s);
			w.Write(Encoding.ASCII.GetBytes("RIFF"));
			w.Write(36);
			w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			w.Write(16);
			w.Write((short)1);
			w.Write((short)1);
			w.Write(8000);
			w.Write(8000);
			w.Write((short)1);
			w.Write((short)8);
			w.Write(Encoding.ASCII.GetBytes("data"));
			w.Write(0);
			s.Position = 0;
			return s;
		}
	}
}
