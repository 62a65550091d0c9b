/*
 * A browser for the editor. Its DocumentText getter reads the current markup while the document
 * charset is switched to "unicode". It passes that markup and the saved charset through
 * CssHelper.SetCharset, and the finally block puts the original charset back on the document.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using mshtml;
using CssHtmlUtils;

namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls{
	[ToolboxItem(false)]
	public class SpiceEditorWebBrowser : SpiceWebBrowser {
		public SpiceEditorWebBrowser():base() {
		}

		public new string DocumentText {
			get
			{
				//must access the latest state with the current document
				if(this.Document != null)
				{
					mshtml.IHTMLDocument2 internalHTMLDocument = this.Document.DomDocument as IHTMLDocument2;

					if(null != internalHTMLDocument)
					{
						//save the current charset
						string savedCharset = internalHTMLDocument.charset;
						try
						{
                            internalHTMLDocument.charset = "unicode";
							string currentHTML = CssHelper.SetCharset(base.DocumentText, savedCharset);
							return currentHTML;

						}
                        catch (Exception) { //Do Nothing
                        }
						finally
						{
							// This runs on success and on failure. After a failure the getter
							// falls through to a plain base read.
							internalHTMLDocument.charset = savedCharset;
						}
					}
				}

				//base call
				return base.DocumentText;
			}
            set {
                base.DocumentText = value;
            }
		}
	}
}
