using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.ZeroBorderTableUtils
{
	using global::HtmlAgilityPack;

	/// <summary>
	/// Service class for Zero Border tables
	/// </summary>
	public class ZeroBorderTableService
	{
		/// <summary>
		/// The attribute name stores the BorderAttributeType name of a decorated table, so
		/// undecorating can put back a removed border attribute.
		/// </summary>
		private const string BORDER_TYPE_ATTRIBUTE_NAME = "BorderType";

		private readonly WebBrowser _editor;
		/// <summary>
		/// Starts signalled so the first worker may run; each DoWork waits on it and each
		/// RunWorkerCompleted sets it, so decorating and undecorating never overlap.
		/// </summary>
		private readonly System.Threading.AutoResetEvent _zeroBorderBusyEvent = new System.Threading.AutoResetEvent(true);
		private readonly System.ComponentModel.BackgroundWorker _backgroundDecorateTablesWorker;
		private readonly System.ComponentModel.BackgroundWorker _backgroundUndecorateTablesWorker;
		private readonly System.Windows.Forms.HtmlDocument editorDocument;

		private string _borderCssStyle;
		private bool _decorateAgain;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="editor">Editor web browser control</param>
		public ZeroBorderTableService(WebBrowser editor)
		{
			if (null == editor)
			{
				throw new ArgumentNullException("editor");
			}

			// Both workers hand their document walks to the editor control's thread, which owns the
			// document.
			_editor = editor;

			editorDocument = editor.Document;
			if (null == editorDocument)
			{
				throw new ArgumentException("Editor document is null");
			}

			_backgroundDecorateTablesWorker = new System.ComponentModel.BackgroundWorker();			
			_backgroundDecorateTablesWorker.DoWork += this._backgroundDecorateTablesWorker_DoWork;
			_backgroundDecorateTablesWorker.RunWorkerCompleted += this._backgroundDecorateTablesWorker_RunWorkerCompleted;

			_backgroundUndecorateTablesWorker = new System.ComponentModel.BackgroundWorker();
			_backgroundUndecorateTablesWorker.DoWork += this._backgroundUndecorateTablesWorker_DoWork;
			_backgroundUndecorateTablesWorker.RunWorkerCompleted += this._backgroundUndecorateTablesWorker_RunWorkerCompleted;
		}

		/// <summary>
		/// Make all zero border tables to be decorated by custom CSS style
		/// </summary>
		/// <param name="cssStyle">Style for property "style" of zero border tables</param>
		/// <remarks>
		/// A zero border table is the table which has no border styles.
		/// </remarks>
		public void ApplyZeroBorders(string cssStyle)
		{
			if (string.IsNullOrEmpty(cssStyle))
			{
				throw new ArgumentException("You must specify style for zero border tables decorating");	
			}
			this._borderCssStyle = cssStyle;

			// A call made while decoration is running makes it run once more when it ends, so
			// tables added meanwhile are decorated too.
			if (!_backgroundDecorateTablesWorker.IsBusy)
			{
				_backgroundDecorateTablesWorker.RunWorkerAsync();
			}
			else
			{
				_decorateAgain = true;
			}
		}

		/// <summary>
		/// Remove custom decoration from zero border tables
		/// </summary>
		/// <remarks>
		/// A zero border table is the table which has no border styles.
		/// </remarks>
		public void RemoveZeroBorders()
		{
			if (!_backgroundUndecorateTablesWorker.IsBusy)
			{
				_backgroundUndecorateTablesWorker.RunWorkerAsync();
			}
		}

		#region Static Methods

		/// <summary>
		/// Verifies whether element is zero border  type or not
		/// </summary>
		/// <param name="ihtmlelement">DOM html element</param>
		/// <returns>If element is zero border table returns <c>true</c> otherwise <c>false</c></returns>
		[CLSCompliant(false)]
		public static bool IsZeroBorderTable(mshtml.IHTMLElement ihtmlelement)
		{
			var borderType = ZeroBorderTableType.NotZeroBorder;
			return ZeroBorderTableService.IsZeroBorderTable(ihtmlelement, out borderType);
		}

		/// <summary>
		/// Verifies whether element is zero border  type or not
		/// </summary>
		/// <param name="ihtmlelement">DOM html element</param>
		/// <param name="zeroBorderTableType">Zero border type recognized</param>
		/// <returns>If element is zero border table returns <c>true</c> otherwise <c>false</c></returns>
		private static bool IsZeroBorderTable(mshtml.IHTMLElement ihtmlelement, out ZeroBorderTableType zeroBorderTableType)
		{
			zeroBorderTableType = ZeroBorderTableType.NotZeroBorder;

			if (null == ihtmlelement)
			{
				throw new ArgumentNullException("element");
			}

			// Only TABLE elements, compared case-insensitively, can be zero border tables.
			if (string.Compare(ihtmlelement.tagName, "TABLE", StringComparison.OrdinalIgnoreCase) != 0)
			{
				return false;
			}

			// A table already marked as decorated counts as zero border even though its current
			// style now shows the custom outline.
			if (ZeroBorderTableService.HasZeroBorderMarker(ihtmlelement))
			{
				zeroBorderTableType = ZeroBorderTableType.HandledZeroBorder;
				return true;
			}

			// Any recognised type other than NoZeroBorder counts, including NoAttributes, so a
			// table with no border settings at all is treated as zero border.
			BorderAttributeType type = ZeroBorderTableService.GetBorderAttributeType(ihtmlelement);
			if (type != BorderAttributeType.NoZeroBorder)
			{
				zeroBorderTableType = ZeroBorderTableType.ZeroBorder;
				return true;
			}

			return false;
		}

		[CLSCompliant(false)]
		public static string GetOriginalStyle(mshtml.IHTMLElement ihtmlelement)
		{
			if (null == ihtmlelement)
			{
				throw new ArgumentNullException("element");
			}

			// For a decorated table the saved pre-decoration style is returned; for any other
			// table the live cssText is returned.
			if (string.Compare(ihtmlelement.tagName, "TABLE", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (ZeroBorderTableService.HasZeroBorderMarker(ihtmlelement))
				{
					string originalCssStyle = ihtmlelement.getAttribute("data-OriginalStyle", 0) as string;
					if (!string.IsNullOrEmpty(originalCssStyle))
						return originalCssStyle;
				}
				else if (null != ihtmlelement.style)
					return ihtmlelement.style.cssText;
			}
			// Non-table elements, and decorated tables that had no style before decoration, give
			// an empty string.
			return string.Empty;
		}

		/// <summary>
		/// Decorates zero border table element by custom CSS style
		/// </summary>
		/// <param name="element">HTML element must be for TABLE tag type</param>
		private void DecorateZeroBorderTable(System.Windows.Forms.HtmlElement element, BorderAttributeType type)
		{
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			var ihtmlelement = element.DomElement as mshtml.IHTMLElement;
			if (null == ihtmlelement)
			{
				throw new InvalidCastException("DOM element is inaccessible");
			}

			// Remove the zero border attribute so that the decorating style is not
			// overridden by it.
			if (type == BorderAttributeType.BorderAttribute)
			{
				// The border attribute is removed only for the BorderAttribute type; undecorating
				// sets it back to 0 from the stored type.
				ihtmlelement.removeAttribute("border", 0);
			}

			// Set flag about this table is zero border table
			ihtmlelement.setAttribute(ZeroBorderTableService.BORDER_TYPE_ATTRIBUTE_NAME, type.ToString(), 0);
			// The untouched style is saved before border rules are stripped, so undecorating
			// restores it exactly.
			var originalStyleAttribute = element.Style;
			if (!string.IsNullOrEmpty(originalStyleAttribute))
			{
				ihtmlelement.setAttribute("data-OriginalStyle", originalStyleAttribute, 0);
			}

			var style = originalStyleAttribute;
			if (!string.IsNullOrEmpty(style))
			{
				// Border rules are stripped so the original zero-width border does not override
				// the outline style.
				style = ZeroBorderTableService.RemoveBorderStylesFromInline(style);
			}

			// Apply custom CSS style for table
			var oldStyle = _borderCssStyle.TrimEnd(new char[] { ';' });
			// The custom style goes first with trailing semicolons trimmed, e.g. "border:1px
			// dashed;" and "color:red" give "border:1px dashed;color:red".
			element.Style = string.IsNullOrEmpty(style)
								? oldStyle
								: string.Format("{0};{1}", oldStyle, style);

			// Set flag about this table is decorated by custom style
			element.SetAttribute("data-ZERO_BORDER_TABLE", string.Format("{0}{1}", @"__Zero_Border_", System.Guid.NewGuid().ToString("N")));
		}

		/// <summary>
		/// Drops each "border...: value" rule whose value is made of word characters, spaces and
		/// '#'; values holding other characters such as '(' or '.' are not matched.
		/// </summary>
		private static string RemoveBorderStylesFromInline(string style)
		{
			// Remove all border definition applied to the tag
			style = System.Text.RegularExpressions.Regex.Replace(style, @"border[\w+|\s+\-]*:[\w+|\s+|\#]+\;*",
				string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);

			return style.Trim();
		}

		/// <summary>
		/// Undecorate zero border table
		/// </summary>
		/// <param name="element">HTML element must be for TABLE tag type</param>
		private static void UndecorateZeroBorderTableCore(System.Windows.Forms.HtmlElement element)
		{
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			var ihtmlelement = element.DomElement as mshtml.IHTMLElement;
			if (null == ihtmlelement)
			{
				throw new InvalidCastException("DOM element is inaccessible");
			}

			// Read border type state out of document
			var borderTypeState = element.GetAttribute(ZeroBorderTableService.BORDER_TYPE_ATTRIBUTE_NAME);

			// The border type is restored only when a type name was stored; an unknown name makes
			// Enum.Parse throw.
			if (!string.IsNullOrEmpty(borderTypeState))
			{
				// Convert border type from text to value 
				var type = (BorderAttributeType) Enum.Parse(typeof (BorderAttributeType), borderTypeState, true);
				if (type == BorderAttributeType.BorderAttribute)
				{
					ihtmlelement.setAttribute("border", 0, 1);
				}
				// Remove flag indicated about zero border
				ihtmlelement.removeAttribute(ZeroBorderTableService.BORDER_TYPE_ATTRIBUTE_NAME, 0);
			}

			// Remove flag indicated about table is decorated
			ihtmlelement.removeAttribute("data-ZERO_BORDER_TABLE", 0);

			// Restore the original css style
			var originalCssStyle = element.GetAttribute("data-OriginalStyle");
			ihtmlelement.removeAttribute("data-OriginalStyle", 0);
			// When no original style was saved this assigns the value GetAttribute returned for
			// the missing attribute.
			element.Style = originalCssStyle;
		}

		/// <summary>
		/// Undecorate zero border table
		/// </summary>
		/// <param name="ihtmlelement">HTML element must be for TABLE tag type</param>
		[CLSCompliant(false)]
		public static void RestoreDomZeroBorderTable(mshtml.IHTMLElement ihtmlelement)
		{
			if (null == ihtmlelement)
			{
				throw new InvalidCastException("DOM element is inaccessible");
			}

			// Read border type state out of document
			var borderTypeState = ihtmlelement.getAttribute(ZeroBorderTableService.BORDER_TYPE_ATTRIBUTE_NAME, 0);

			if (null != borderTypeState && borderTypeState.ToString() != string.Empty)
			{
				// Convert border type from text to value 
				var type = (BorderAttributeType)Enum.Parse(typeof(BorderAttributeType), borderTypeState.ToString(), true);
				if (type == BorderAttributeType.BorderAttribute)
				{
					ihtmlelement.setAttribute("border", 0, 1);
				}
				// Remove flag indicated about zero border
				ihtmlelement.removeAttribute(ZeroBorderTableService.BORDER_TYPE_ATTRIBUTE_NAME, 0);
			}

			// Remove flag indicated about table is decorated
			ihtmlelement.removeAttribute("data-ZERO_BORDER_TABLE", 0);

			// Restore the original css style
			var originalCssStyleAttribute = ihtmlelement.getAttribute("data-OriginalStyle", 0);
			ihtmlelement.removeAttribute("data-OriginalStyle", 0);
			{
				// The original style is read before its attribute is removed; with no saved style
				// the decorated cssText is cleared.
				ihtmlelement.style.cssText = null != originalCssStyleAttribute ? originalCssStyleAttribute.ToString() : string.Empty;
			}
		}

		/// <summary>
		/// Undecorate zero border table
		/// </summary>
		/// <param name="element">HTML node must be for TABLE tag type</param>
		public static void RestoreHtmlNodeTable(HtmlNode element)
		{
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			// Read border type state out of document
			var borderTypeState = element.GetAttributeValue(BORDER_TYPE_ATTRIBUTE_NAME, string.Empty);

			if (!string.IsNullOrEmpty(borderTypeState))
			{
				// Convert border type from text to value 
				var type = (BorderAttributeType)Enum.Parse(typeof(BorderAttributeType), borderTypeState, true);
				if (type == BorderAttributeType.BorderAttribute)
				{
					element.SetAttributeValue("border", "0");
				}
				// Remove flag indicated about zero border
				element.Attributes.Remove(BORDER_TYPE_ATTRIBUTE_NAME);
			}

			// Remove flag indicated about table is decorated
			element.Attributes.Remove("data-ZERO_BORDER_TABLE");

			// Restore the original css style
			var originalCssStyle = element.GetAttributeValue("data-OriginalStyle", string.Empty);
			element.Attributes.Remove("data-OriginalStyle");

			// An empty saved style removes the style attribute entirely instead of leaving an
			// empty one.
			element.SetAttributeValue("style", originalCssStyle);
			if (string.IsNullOrEmpty(originalCssStyle))
				element.Attributes.Remove("style");
		}

		private void _backgroundDecorateTablesWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// Blocks until any running decorate or undecorate pass has completed.
			_zeroBorderBusyEvent.WaitOne();

			this._editor.Invoke((MethodInvoker)delegate
			{
				var tableElements = this.editorDocument.GetElementsByTagName("TABLE");
				for (var i = 0; i < tableElements.Count; ++i)
				{
					var table = tableElements[i];
					var ihtmlelement = (mshtml.IHTMLElement)table.DomElement;

					// Already decorated tables are skipped, so repeated calls do not stack styles
					// or overwrite the saved original.
					if (ZeroBorderTableService.IsDecoratedZeroBorder(table))
						continue;

					var type = ZeroBorderTableService.GetBorderAttributeType(ihtmlelement);
					if (type == BorderAttributeType.NoZeroBorder)
						continue;

					this.DecorateZeroBorderTable(table, type);
				}
			});
		}

		private void _backgroundDecorateTablesWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			_zeroBorderBusyEvent.Set();
			if (_decorateAgain)
			{
				_decorateAgain = false;
				_backgroundDecorateTablesWorker.RunWorkerAsync();
			}
		}

		private void _backgroundUndecorateTablesWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			_zeroBorderBusyEvent.WaitOne();

			this._editor.Invoke((MethodInvoker)delegate
			{
				var tableElements = this.editorDocument.GetElementsByTagName("TABLE");
				foreach (HtmlElement element in tableElements)
				{
					if (ZeroBorderTableService.IsDecoratedZeroBorder(element))
					{
						UndecorateZeroBorderTableCore(element);
					}
				}
			});
		}

		private void _backgroundUndecorateTablesWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			_zeroBorderBusyEvent.Set();
		}

		/// <summary>
		/// Verifies whether table zero border table is decorated or not
		/// </summary>
		/// <param name="element">Table element</param>
		/// <returns>HTML element must be for TABLE tag type</returns>
		private static bool IsDecoratedZeroBorder(System.Windows.Forms.HtmlElement element)
		{
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			var flag = element.GetAttribute("data-ZERO_BORDER_TABLE");
			return !string.IsNullOrEmpty(flag);
		}

		public static bool IsMarkedZeroBorderNode(HtmlNode element)
		{
			if (null == element)
			{
				throw new ArgumentNullException("element");
			}

			// Any non-empty marker value counts as decorated, as in the DOM overloads.
			var flag = element.GetAttributeValue("data-ZERO_BORDER_TABLE", null);
			return !string.IsNullOrEmpty(flag);
		}

		/// <summary>
		/// Verifies whether table zero border table is decorated or not
		/// </summary>
		/// <param name="ihtmlelement">HTML element must be for TABLE tag type</param>
		/// <returns>Returns <c>true</c> if the table is decorated otherwise <c>false</c></returns>
		[CLSCompliant(false)]
		public static bool HasZeroBorderMarker(mshtml.IHTMLElement ihtmlelement)
		{
			if (null == ihtmlelement)
			{
				throw new ArgumentNullException("element");
			}

			var flag = ihtmlelement.getAttribute("data-ZERO_BORDER_TABLE", 0);
			return (null != flag && flag.ToString() != string.Empty);
		}

		/// <summary>
		/// Identifies if table element has zero border styles
		/// </summary>
		/// <param name="ihtmlelement">HTML element must be for TABLE tag type</param>
		/// <returns>
		/// Returns <see cref="BorderAttributeType"/> value indicated which zero border style has been recognized.
		/// If there is not zero border <see cref="BorderAttributeType.NoZeroBorder"/> value will be returned
		/// </returns>
		private static BorderAttributeType GetBorderAttributeType(mshtml.IHTMLElement ihtmlelement)
		{
			if (null == ihtmlelement)
			{
				throw new ArgumentNullException("element");
			}

			var table = ihtmlelement as mshtml.IHTMLTable;
			if (null != table)
			{
				// The HTML border attribute wins over inline styles: border="0" is reported as
				// BorderAttribute before border-width is checked.
				var border = table.border as string;
				if (ZeroBorderTableService.IsZeroDimension(border))
				{
					return BorderAttributeType.BorderAttribute;
				}

				var borderWidth = ihtmlelement.style.borderWidth;
				if (ZeroBorderTableService.IsZeroDimension(borderWidth))
				{
					return BorderAttributeType.BorderWidthStyleAttribute;
				}

				var borderBottomWidth = ihtmlelement.style.borderBottomWidth as string;
				var borderLeftWidth = ihtmlelement.style.borderLeftWidth as string;
				var borderTopWidth = ihtmlelement.style.borderTopWidth as string;
				var borderRightWidth = ihtmlelement.style.borderRightWidth as string;

				// All four side widths must be zero; one missing or non-zero side rules this type
				// out.
				if (ZeroBorderTableService.IsZeroDimension(borderBottomWidth) &&
					ZeroBorderTableService.IsZeroDimension(borderLeftWidth) &&
					ZeroBorderTableService.IsZeroDimension(borderTopWidth) &&
					ZeroBorderTableService.IsZeroDimension(borderRightWidth))
				{
					return BorderAttributeType.BorderWidthSplittedStyleAttribute;
				}

				// A table with neither a border attribute nor a border-width reports NoAttributes,
				// which still counts as zero border.
				if (string.IsNullOrEmpty(border) && string.IsNullOrEmpty(borderWidth))
				{
					return BorderAttributeType.NoAttributes;
				}
			}

			return BorderAttributeType.NoZeroBorder;
		}

		private static bool IsZeroDimension(string borderWidthValue)
		{
			if (!string.IsNullOrEmpty(borderWidthValue))
			{
				// Determine the numeric value of border attribute
				var match = Regex.Match(borderWidthValue, @"^([0-9]+)?\w*$");
				if (match.Success && match.Groups.Count > 1)
				{
					var group = match.Groups[1];
					int width;
					if (int.TryParse(group.Value, out width))
					{
						return (width == 0);
					}
				}
			}

			return false;
		}
		#endregion Static methods
	}
}
