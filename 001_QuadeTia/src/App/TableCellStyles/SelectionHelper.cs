/*
 * Wraps the MSHTML selection and text-range API for an HTML editor: finding and selecting text,
 * reading the selection as text, HTML or character offsets, trimming or widening it, and replacing
 * or removing what it covers. Most methods take a fresh range from the document's current
 * selection, change it, and call select() so later calls see the new selection. GetSelectionInfo
 * and SelectCharacterRange work as a pair: the first turns the selection into character offsets
 * from the body start, and the second selects by those offsets. The trim helpers rely on both and
 * alternate between them.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using QuadeTia.HtmlEditorControl;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using mshtml;

namespace App.TableCellStyles
{
	internal static class SelectionHelper
	{
		[CLSCompliant(false)]
		public static bool FindAndSelectText(IHTMLDocument2 document, string searchText, bool forward, bool matchWholeWord, bool matchCase, bool searchFromCaret = false)
		{
			bool result = false;

			if (document != null)
			{
				IHTMLBodyElement body = document.body as IHTMLBodyElement;

				if (body != null)
				{
					IHTMLTxtRange range;

					if (document.selection != null)
					{
						range = document.selection.createRange() as IHTMLTxtRange;

						if (range != null)
						{
							IHTMLTxtRange caret = range.duplicate();
							caret.collapse( true);

							// A collapsed selection without searchFromCaret searches the whole
							// body; otherwise the range is shortened by one character on the
							// search side so the text already selected is not found again.
							if (!searchFromCaret && range.isEqual( caret))
							{
								range = body.createTextRange();
							}
							else if (forward)
							{
								range.moveStart("character", 1);
							}
							else
							{
								range.moveEnd("character", -1);
							}
						}
					}
					else
					{
						range = body.createTextRange();
					}

					// In findText flags, 2 requests whole-word matching and 4 case-sensitive
					// matching; they combine by addition, so both give 6.
					int flags = 0;

					if (matchWholeWord)
					{
						flags += 2;
					}

					if (matchCase)
					{
						flags += 4;
					}

					if (range != null)
					{
						// The large signed count searches forward or backward from the range to
						// the end or start of the document. Backward hits scroll to the top of the
						// window, forward hits to the bottom.
						if (result = range.findText( searchText, (forward ? 999999 : -999999), flags))
						{
							range.select();
							range.scrollIntoView( forward == false);
						}
					}
				}
			}

			return result;
		}

		[CLSCompliant(false)]
		public static void SelectElement(IHTMLDocument2 document, IHTMLElement element)
		{
			try
			{
				if (document == null)
				{
					return;
				}

				IHTMLBodyElement body = document.body as IHTMLBodyElement;

				if (body == null)
				{
					return;
				}

				// Any COM failure, including a null element, is swallowed, so the previous
				// selection may stay in place.
				IHTMLTxtRange range = body.createTextRange();
				range.moveToElementText( element);
				range.select();
			}
			catch
			{
			}
		}

		[CLSCompliant(false)]
		public static string GetSelectedHtml(IHTMLDocument2 document)
		{
			try
			{
				if (document != null)
				{
					IHTMLSelectionObject selection = document.selection;
					// A selection that yields no text range, such as a control selection, returns
					// an empty string, as do errors.
					IHTMLTxtRange range = selection.createRange() as IHTMLTxtRange;

					if (range != null && range.htmlText != null)
					{
						return range.htmlText;
					}
				}

				return string.Empty;
			}
			catch
			{
				return string.Empty;
			}
		}

		[CLSCompliant(false)]
		public static SelectionInfo GetSelectionInfo(IHTMLDocument2 document, bool expandToWord = false)
		{
			try
			{
				SelectionInfo result = null;
				IHTMLSelectionObject selection = document.selection;
				IHTMLTxtRange range = selection.createRange() as IHTMLTxtRange;

				if (range != null)
				{
					result = new SelectionInfo();
					// Moving a collapsed copy as far back as possible returns a negative count;
					// negating it gives the character offset from the body start. The range's
					// start gives the start offset, its collapsed end gives the end offset.
					IHTMLTxtRange probe = range.duplicate();
					int start = -probe.move( "Character", -2147483647);
					probe = range.duplicate();
					probe.collapse( false);
					int end = -probe.move( "Character", -2147483647);
					result.StartIndex = start;
					result.Length = end - start;
					result.Text = range.text;
					result.Html = range.htmlText;

					if (expandToWord && result.Length <= 0)
					{
						IHTMLBodyElement body = document.body as IHTMLBodyElement;

						if (body != null)
						{
							IHTMLTxtRange bodyRange = body.createTextRange();

							if (bodyRange != null)
							{
								string bodyText = bodyRange.text;

								// Expansion happens only for a caret strictly inside a word, with
								// non-whitespace on both sides of it.
								if (!string.IsNullOrEmpty( bodyText) && start > 0 && start < bodyText.Length && !char.IsWhiteSpace( bodyText[start - 1]) && !char.IsWhiteSpace( bodyText[start]))
								{
									range = bodyRange.duplicate();
									int position = 0;
									int wordCount = 0;

									// Steps a range forward a word at a time from the body start
									// until its start reaches or passes the caret, counting words.
									// Example: "hello world", caret at 8: positions 6 then 11,
									// wordCount 2.
									while (position < start)
									{
										wordCount += range.moveStart( "Word", 1);
										probe = range.duplicate();
										position = -probe.move( "Character", -2147483647);
									}

									// One word back gives the word holding the caret (1 in the
									// example, start 6). The end is set to the start of the
									// following word (11), so "world" is selected.
									wordCount--;
									bodyRange.moveStart( "Word", wordCount);
									range = bodyRange.duplicate();
									range.moveStart( "Word", 1);
									bodyRange.setEndPoint( "EndToStart", range);
									bodyRange.select();
									// Re-reads the new selection without expansion so the caller
									// gets its offsets, text and HTML.
									return SelectionHelper.GetSelectionInfo( document, false);
								}
							}
						}
					}
				}

				return result;
			}
			catch
			{
				return null;
			}
		}

		[CLSCompliant(false)]
		public static string GetTrimmedSelectionHtml(IHTMLDocument2 document, TrimDirections direction, bool expandToWord = false)
		{
			SelectionInfo selectionInfo = SelectionHelper.GetSelectionInfo( document, expandToWord);

			if (selectionInfo == null)
			{
				return null;
			}

			// Each pass drops one leading space by reselecting from offset start+1 and reading the
			// selection back.
			if (direction == TrimDirections.Start || direction == TrimDirections.Both)
			{
				while (!string.IsNullOrEmpty( selectionInfo.Text))
				{
					if (!selectionInfo.Text.StartsWith( " ", StringComparison.Ordinal))
					{
						break;
					}

					SelectionHelper.SelectCharacterRange( document, selectionInfo.StartIndex + 1, selectionInfo.Length - 1);
					selectionInfo = SelectionHelper.GetSelectionInfo( document, false);
				}
			}

			if (direction == TrimDirections.End || direction == TrimDirections.Both)
			{
				while (!string.IsNullOrEmpty( selectionInfo.Text))
				{
					if (!selectionInfo.Text.EndsWith( " ", StringComparison.Ordinal))
					{
						break;
					}

					int length = selectionInfo.Length;
					SelectionHelper.SelectCharacterRange( document, selectionInfo.StartIndex, selectionInfo.Length - 1);
					selectionInfo = SelectionHelper.GetSelectionInfo( document, false);

					// Stops when the length did not shrink, which prevents an endless loop when
					// the trailing space cannot be removed by offsets.
					if (length == selectionInfo.Length)
					{
						break;
					}
				}
			}

			// Returns null for no selection info; otherwise the HTML of the trimmed selection.
			return selectionInfo.Html;
		}

		[CLSCompliant(false)]
		public static string ExpandSelectionToSameText(IHTMLDocument2 document)
		{
			IHTMLSelectionObject selection = document.selection;

			if (selection != null)
			{
				IHTMLTxtRange range = selection.createRange() as IHTMLTxtRange;

				if (range != null)
				{
					IHTMLTxtRange probe = range.duplicate();
					IHTMLTxtRange lastMatch = null;

					// Moves the probe's start right while the text stays the same and the probe is
					// non-empty. This drops leading parts that carry no text, and the last equal
					// probe is selected.
					while (probe.compareEndPoints( "StartToEnd", probe) < 0)
					{
						if (probe.moveStart( "Character", 1) == 0 || range.text != probe.text)
						{
							break;
						}

						lastMatch = probe.duplicate();
					}

					if (lastMatch != null)
					{
						range = lastMatch;
						range.select();
					}

					probe = range.duplicate();
					lastMatch = null;

					// Does the same from the end, leaving the narrowest range with the original
					// text.
					while (probe.compareEndPoints( "StartToEnd", probe) < 0)
					{
						if (probe.moveEnd( "Character", -1) == 0 || range.text != probe.text)
						{
							break;
						}

						lastMatch = probe.duplicate();
					}

					if (lastMatch != null)
					{
						range = lastMatch;
						range.select();
					}

					return range.htmlText;
				}
			}

			// Returns null without a selection or text range.
			return null;
		}

		[CLSCompliant(false)]
		public static string TrimSelectionHtmlOrEmpty(IHTMLDocument2 document, TrimDirections direction)
		{
			if (document == null)
			{
				return string.Empty;
			}

			SelectionInfo selectionInfo = SelectionHelper.GetSelectionInfo( document, false);

			if (selectionInfo == null)
			{
				return string.Empty;
			}

			if (direction == TrimDirections.Start || direction == TrimDirections.Both)
			{
				while (!string.IsNullOrEmpty( selectionInfo.Text))
				{
					if (!selectionInfo.Text.StartsWith( " ", StringComparison.Ordinal))
					{
						break;
					}

					SelectionHelper.SelectCharacterRange( document, selectionInfo.StartIndex + 1, selectionInfo.Length - 1);
					selectionInfo = SelectionHelper.GetSelectionInfo( document, false);
				}
			}

			if (direction == TrimDirections.End || direction == TrimDirections.Both)
			{
				while (!string.IsNullOrEmpty( selectionInfo.Text))
				{
					if (!selectionInfo.Text.EndsWith( " ", StringComparison.Ordinal))
					{
						break;
					}

					int length = selectionInfo.Length;
					SelectionHelper.SelectCharacterRange( document, selectionInfo.StartIndex, selectionInfo.Length - 1);
					selectionInfo = SelectionHelper.GetSelectionInfo( document, false);

					if (length == selectionInfo.Length)
					{
						break;
					}
				}
			}

			return selectionInfo.Html;
		}

		[CLSCompliant(false)]
		public static int GetSelectionLength(IHTMLDocument2 document)
		{
			if (document != null)
			{
				IHTMLSelectionObject selection = document.selection;
				IHTMLTxtRange range = selection.createRange() as IHTMLTxtRange;

				if (range != null)
				{
					if (range.text != null)
					{
						return range.text.Length;
					}

					return 0;
				}
			}

			return -1;
		}

		[CLSCompliant(false)]
		public static void ClearSelection(IHTMLDocument2 document)
		{
			if (document != null)
			{
				document.execCommand( "Unselect", false, null);
			}
		}

		[CLSCompliant(false)]
		public static void SelectAll(IHTMLDocument2 document)
		{
			if (document != null)
			{
				document.execCommand( "SelectAll", false, null);
			}
		}

		[CLSCompliant(false)]
		public static string GetSelectedText(IHTMLDocument2 document)
		{
			string result = string.Empty;

			IHTMLSelectionObject selection = document.selection;
			IHTMLTxtRange range = selection.createRange() as IHTMLTxtRange;

			if (range != null && range.text != null)
			{
				result = range.text;
			}

			return result;
		}

		[CLSCompliant(false)]
		public static void SelectCharacterRange(IHTMLDocument2 document, int start, int length)
		{
			try
			{
				if (document != null)
				{
					IHTMLBodyElement body = document.body as IHTMLBodyElement;

					if (body != null)
					{
						IHTMLTxtRange range = body.createTextRange();

						// When the body markup begins with one or more empty paragraphs, or
						// paragraph tags split by a newline, the start offset is moved back one
						// character before selecting.
						if (Regex.IsMatch( document.body.innerHTML.Trim(), string.Format( "\\A(<(p|p [^>]*)>{0}<(p|p [^>]*)>|<(p|p [^>]*)></p>|<(p|p [^>]*) />)+", Environment.NewLine), RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline))
						{
							start--;
						}

						// Moves the collapsed body range to the start offset, then extends its end
						// by length characters. Errors leave the selection unchanged.
						range.move( "character", start);
						range.moveEnd( "character", length);
						range.select();
					}
				}
			}
			catch
			{
			}
		}

		[CLSCompliant(false)]
		public static bool FindAndReplaceSelection(IHTMLDocument2 document, string searchText, string replacement, bool matchWholeWord, bool matchCase)
		{
			if (document == null)
			{
				return false;
			}

			if (replacement == null)
			{
				replacement = "";
			}

			if (document.selection != null)
			{
				IHTMLTxtRange range = document.selection.createRange() as IHTMLTxtRange;

				if (range != null)
				{
					IHTMLTxtRange caret = range.duplicate();
					caret.collapse( true);

					// Only a non-empty selection is considered for replacement.
					if (!caret.isEqual( range))
					{
						string selectedText = range.text;
						int flags = 0;

						if (matchWholeWord)
						{
							flags += 2;
						}

						if (matchCase)
						{
							flags += 4;
						}

						// A count of 0 limits the search to the selection itself. The text check
						// requires the match to cover the whole selection before it is overwritten
						// with replacement, where null is treated as empty.
						if (range.findText( searchText, 0, flags) && range.text == selectedText)
						{
							range.text = replacement;
							return true;
						}
					}
				}
			}

			return false;
		}

		[CLSCompliant(false)]
		public static void RemoveEnclosingElement(IHTMLDocument2 document)
		{
			if (document == null)
			{
				return;
			}

			IHTMLTxtRange range = document.selection.createRange() as IHTMLTxtRange;

			if (range == null)
			{
				return;
			}

			if (string.IsNullOrEmpty( range.htmlText))
			{
				return;
			}

			IHTMLElement target = null;
			IHTMLElement current = range.parentElement();

			// Climbs at most 100 ancestors while an element's inner text equals the selected text
			// and its tag is one of the listed formatting tags. The outermost such element becomes
			// the target.
			for (int i = 0; i < 100; i++)
			{
				if (current == null || current.innerText != range.text)
				{
					break;
				}

				string[] tagNames = new string[] { "DIV", "SPAN", "FONT", "B", "STRONG", "I", "U" };

				if (Array.TrueForAll< string>( tagNames, (string tagName) => string.Compare( current.tagName, tagName, StringComparison.OrdinalIgnoreCase) != 0))
				{
					break;
				}

				target = current;

				// Stops climbing once the element's outer HTML matches the selected HTML after
				// whitespace runs are collapsed, since that element is exactly the selection.
				if (SelectionHelper.CollapseWhitespace( current.outerHTML) == SelectionHelper.CollapseWhitespace( range.htmlText))
				{
					break;
				}

				current = current.parentElement;
			}

			// Removes the whole target element when one was found; otherwise it only clears the
			// range text.
			if (target != null)
			{
				target.outerHTML = "";
			}
			else
			{
				range.text = "";
			}
		}

		/// <summary>
		/// Trims the string and keeps only the first character of each whitespace run without
		/// converting it. For example, "a \n b" becomes "a b". Null or empty input is returned as
		/// is.
		/// </summary>
		private static string CollapseWhitespace( string html)
		{
			if (string.IsNullOrEmpty( html))
			{
				return html;
			}

			StringBuilder stringBuilder = new StringBuilder();
			string text = html.Trim();
			
			for (int i = 0; i < text.Length; i++)
			{
				if (i <= 0 || char.IsWhiteSpace( text[ i]) == false || char.IsWhiteSpace( text[ i - 1]) == false)
				{
					stringBuilder.Append( text[ i]);
				}
			}

			return stringBuilder.ToString();
		}
	}
}
