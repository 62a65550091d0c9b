/*Extended WebBrowser Control
 * Used to:
 *  Handle shortcut keys
*/
using System;
using System.Windows.Forms;
using mshtml;
using System.ComponentModel;

using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;

namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls{
	[ToolboxItem(false)]
	public class SpiceWebBrowser: WebBrowser {

		/// <summary>
		/// Subscribers see every message first and can set Cancel to mark it handled before any key
		/// checks below.
		/// </summary>
		public event EventHandler<EditorPreProcessMessageEventArgs> PreProcessMessageEvent;
		public event EventHandler<EventArgs> SearchEvent;
		public event EventHandler<EventArgs> PasteEvent;

		public SpiceWebBrowser():base() {
			// At design time, dropping items onto the browser is switched off.
			if(isDesignMode) {
                AllowWebBrowserDrop = false;
            }
        }

		public bool IsReady {
			// Interactive also counts as ready, so the document may still be loading.
			get { return ReadyState == WebBrowserReadyState.Complete || ReadyState == WebBrowserReadyState.Interactive; }
		}
		private static bool isDesignMode {
            get {
                return System.ComponentModel.LicenseManager.UsageMode == System.ComponentModel.LicenseUsageMode.Designtime;
            }
        }

        public override bool PreProcessMessage(ref System.Windows.Forms.Message msg) {
			if (PreProcessMessageEvent != null) {
				EditorPreProcessMessageEventArgs args = new EditorPreProcessMessageEventArgs(msg);
				PreProcessMessageEvent(this, args);
				if (args.Cancel) {
					return true;
				}
			}

			// 0x0100 is WM_KEYDOWN and 70 is the F key. The exact Control match means Ctrl+Shift+F
			// does not trigger this.
			if ((msg.Msg == 0x0100))
			{
				IntPtr val = msg.WParam;
				if (((val.ToInt32() == 70) && (Control.ModifierKeys == Keys.Control)))
				{
					if (SearchEvent != null) {
						SearchEvent(this, null);
					}
					// Returning true marks Ctrl+F as handled, so the browser never gets it, even
					// with no SearchEvent subscriber.
					return true;
				}
			}

			//Checking for Ctrl+v and Cancelling the event.
			if(msg.Msg == 0x100) {
				// 86 is the V key. Ctrl+V is swallowed here, so only PasteEvent handlers react to
				// it.
				if(msg.WParam.ToInt32()==86 && Control.ModifierKeys==Keys.Control) {
					if(PasteEvent != null) {
						PasteEvent(this, null);
					}
					return true;
				}
			}

			return base.PreProcessMessage(ref msg);
		}

	}
}
