/*
 * Finds the first element in a WebBrowser's HTML body whose selectionPending attribute reads
 * "true" in any letter case, removes that attribute and passes the element to
 * SelectionHelper.SelectElement. It does nothing when there is no document, no body or no marked
 * element.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using App.TableCellStyles;
using mshtml;

namespace EditorDefaults
{
	internal static class SelectionAttributeCleaner
	{
		public const string PendingAttributeName = "selectionPending";

		/// <summary>
		/// The same attribute written as markup, with its name and its quoted value.
		/// </summary>
		public const string PendingAttributeMarker = "selectionPending=\"true\"";

		public static void ClearPendingSelection(WebBrowser webBrowser)
		{
			IHTMLDocument2 document;
			if (webBrowser.Document != null)
			{
				document = webBrowser.Document.DomDocument as IHTMLDocument2;
			}
			else
			{
				document = null;
			}
			IHTMLDocument2 htmlDocument = document;
			if (htmlDocument == null)
			{
				return;
			}
			IHTMLElementCollection elements;
			if (htmlDocument.body != null)
			{
				elements = (htmlDocument.body.all as IHTMLElementCollection);
			}
			else
			{
				elements = null;
			}
			IHTMLElementCollection allElements = elements;
			if (allElements == null)
			{
				return;
			}
			// The enumerator is taken from the non-generic IEnumerable, and the finally block
			// disposes it only if it implements IDisposable.
			IEnumerator enumerator = ((IEnumerable)allElements).GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					object value = enumerator.Current;
					IHTMLElement element = (IHTMLElement)value;
					object attributeValue = element.getAttribute(PendingAttributeName, 0);
					if (attributeValue == null || !attributeValue.ToString().Equals("true", StringComparison.OrdinalIgnoreCase))
					{
						continue;
					}
					element.removeAttribute(PendingAttributeName, 0);
					SelectionHelper.SelectElement(htmlDocument, element);
					// Only the first marked element is handled, so any later marked elements keep
					// their attribute.
					return;
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
		}
	}
}
