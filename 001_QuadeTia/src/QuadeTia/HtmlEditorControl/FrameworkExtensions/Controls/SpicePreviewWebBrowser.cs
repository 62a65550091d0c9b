/*
 * A preview browser that remembers the last text assigned to DocumentText and returns it whenever
 * reading the live document throws.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using mshtml;

namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls{
	[ToolboxItem(false)]
	public class SpicePreviewWebBrowser : SpiceWebBrowser {
		
		private string _lastSetDocumentText;

		public SpicePreviewWebBrowser():base() {
		}

		public new string DocumentText
		{
			get
			{
                try
                {
                    return base.DocumentText;
                }
                catch (Exception)
                {
                    return _lastSetDocumentText;
                }
			}
			set
			{
				// The text is stored before the base setter runs, so it is kept even if that call
				// throws.
				_lastSetDocumentText = value;
                base.DocumentText = value;
			}
		}

	}
}
