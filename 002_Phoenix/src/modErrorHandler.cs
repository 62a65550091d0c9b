/*
 * Appends each message to ErrorLog.txt, then shows it in a message box whose icon and default
 * caption depend on the ErrorType.
 */
using System.Windows.Forms;
using DevExpress;
using DevExpress.XtraEditors.Controls;

namespace Phoenix
{
	[Microsoft.VisualBasic.CompilerServices.StandardModule]
	internal sealed class modErrorHandler
	{
		public static void WriteError(string msg, modErrorHandler.ErrorType ErrType = modErrorHandler.ErrorType.tError, string caption = null, System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK)
		{
			// Every message is appended to the error log, ErrorLog.txt in the application's folder.
			System.IO.File.AppendAllText(System.IO.Path.Combine(Globals.AppDataFolder, "ErrorLog.txt"), System.DateTime.Now.ToString("s") + " " + ErrType.ToString() + " " + caption + ": " + msg + System.Environment.NewLine);
			switch (ErrType) {
				case ErrorType.tError:
					// CompareString treats null as empty, so a null or empty caption both get the
					// default.
					if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(caption, null, false) == 0) {
						caption = "Error";
					}
					System.Windows.Forms.MessageBox.Show(msg, caption, buttons, System.Windows.Forms.MessageBoxIcon.Hand);
					break;
				case modErrorHandler.ErrorType.tWarning:
					if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(caption, null, false) == 0) {
						caption = "Warning";
					}
					System.Windows.Forms.MessageBox.Show(msg, caption, buttons, System.Windows.Forms.MessageBoxIcon.Exclamation);
					break;
				case modErrorHandler.ErrorType.tInformation:
					if (Microsoft.VisualBasic.CompilerServices.Operators.CompareString(caption, null, false) == 0) {
						caption = "Information";
					}
					System.Windows.Forms.MessageBox.Show(msg, caption, buttons, System.Windows.Forms.MessageBoxIcon.Asterisk);
					break;
			}
		}

		/// <summary>
		/// An int outside these three values, cast to ErrorType, is logged but shows no message
		/// box.
		/// </summary>
		public enum ErrorType
		: int
		{
			tError = 0,
			tWarning = 1,
			tInformation = 2,
		}
	}

}
