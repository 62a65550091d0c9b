/*
 * Toggles bullet or numbered list formatting on the selection of an MSHTML document hosted in a
 * WebBrowser. ToggleList is the only public entry point. It widens an empty selection to the text
 * run around the caret and finds the block element that owns the selection. It then either hands
 * off to a private rewriter (wrap text in a new list, turn a whole list into a paragraph, swap ul
 * and ol, or split selected items out of a list) or falls back to the browser's
 * InsertUnorderedList/InsertOrderedList commands. The rewriters build replacement HTML as strings,
 * assign it through outerHTML or innerHTML, mark the new element with selectionPending="true", and
 * then pass the WebBrowser to EditorDefaults.SelectionAttributeCleaner.ClearPendingSelection.
 * CleanupAroundPendingElement finds the inserted list by that marker, so ToggleList calls it after
 * the paste and before ClearPendingSelection.
 */
namespace ListEditing {
	using System.Windows.Forms;

	internal class ListFormatter {
		/// <summary>
		/// Used only as the argument to ClearPendingSelection after each rewrite; the DOM itself
		/// always comes from the document or element passed in.
		/// </summary>
		private readonly WebBrowser webBrowser;
		/// <summary>
		/// Tags at which the upward walks stop when looking for the block that owns the selection
		/// or caret; "br" is included, so a walk that starts on a break stops there.
		/// </summary>
		private readonly string[] blockTags = new[] { "body", "p", "ul", "ol", "li", "br", "td" };
		private const string BulletListCommand = "InsertUnorderedList";
		private const string NumberedListCommand = "InsertOrderedList";
		/// <summary>
		/// Regex format matching an opening, closing or self-closing tag of the given name with
		/// optional whitespace and attributes; GetWordRange fills it with "br" and matches ignoring
		/// case, so "&lt;br&gt;", "&lt;/BR&gt;" and "&lt;br /&gt;" all match.
		/// </summary>
		private const string TagPatternFormat = "<\\s*/?\\s*{0}(\\s+[^>])*>";

		public ListFormatter(WebBrowser browser) {
			this.webBrowser = browser;
		}

		/// <summary>
		/// Applies listType to the selection in document, or removes it when the selection already
		/// is that kind of list. An empty selection outside any list is first widened to the run of
		/// text around the caret; an empty selection inside a list goes straight to the browser
		/// command.
		/// </summary>
		[System.CLSCompliant(false)]
		public void ToggleList(QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes listType, mshtml.IHTMLDocument2 document) {
			// The selection is expanded before its text and element are read, so both describe the
			// widened selection.
			App.TableCellStyles.SelectionHelper.ExpandSelectionToSameText(document);
			string selectedText = App.TableCellStyles.SelectionHelper.GetSelectedText(document);
			mshtml.IHTMLElement element = EditorDomHelpers.MshtmlHelper.GetSelectedElement(document);
			if (string.IsNullOrEmpty(selectedText)) {
				// No selection was made
				if (!EditorDomHelpers.MshtmlHelper.HasAncestorTag(element, "ol") && !EditorDomHelpers.MshtmlHelper.HasAncestorTag(element, "ul")) {
					// The cursor is not inside a list
					var range = document.selection.createRange() as mshtml.IHTMLTxtRange;
					// A null text range (for example when the selection is a control range) leaves
					// nothing to work on.
					if (range == null) { return; }

					// Get the word around the cursor
					var word = this.GetWordRange(range);

					// An empty run means the caret sits in an empty block, which GetWordRange
					// returns unchanged; an empty list is pasted there instead of wrapping text.
					if (string.IsNullOrEmpty(word.text)) {
						// Insert a new list item
						string htmlText = "";
						// Any listType other than the two cases leaves htmlText empty, so
						// pasteHTML inserts nothing.
						switch (listType) {
								case QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.BulletList:
									htmlText = "<ul><li></li></ul>";
									break;
								case QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.NumberedList:
									htmlText = "<ol><li></li></ol>";
									break;
						}
						range.pasteHTML(htmlText);
						// The range is re-created after pasting and stepped back one character
						// before being selected, moving the caret back toward the new empty item.
						range = document.selection.createRange() as mshtml.IHTMLTxtRange;
						if (range != null) {
							range.move("Character", -1);
							range.select();
						}

						return;
					}

					// Select the word
					word.select();
				}
				else {
					// Toggle the list in which the cursor resides
					string cmdID = listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.BulletList ? "InsertUnorderedList" : "InsertOrderedList";
					// Inside an existing list the browser's own command toggles it, with no HTML
					// rewriting and no pending marker.
					document.execCommand(cmdID, false, null);
					return;
				}
			}

			// Refresh current selection info after the current word selection
			selectedText = App.TableCellStyles.SelectionHelper.GetSelectedText(document);
			// Re-read because word.select() changed the selection; an empty result means the
			// widened run had no text, and nothing is done.
			element = EditorDomHelpers.MshtmlHelper.GetSelectedElement(document);

			if (string.IsNullOrEmpty(selectedText)) {
				return;
			}

			var selectedHtml = App.TableCellStyles.SelectionHelper.GetSelectedHtml(document);
			// Found means the selected HTML covers one whole element and is handled by the first
			// branch; a partial selection falls to the block after it.
			var findResult = ElementMatching.ElementFinder.FindElement(selectedHtml, element);

			// The selected html matches a single element
			if (findResult.Found) {
				element = findResult.Element;

				// Move up until we hit some relevant element
				string tagName = element.tagName.ToLower();
				// Climbs from the matched element to the nearest block tag, but stops early at a
				// blockquote or at an element with no parent, so tagName can end as any tag; tags
				// not handled below reach the execCommand fallback.
				while (!CssHtmlUtils.CssHelper.ContainsValue(this.blockTags, tagName, true)) {
					if (string.Compare(tagName, "blockquote", System.StringComparison.OrdinalIgnoreCase) == 0 || element.parentElement == null) {
							break;
					}
					element = element.parentElement;
					tagName = element.tagName.ToLower();
				}

				switch (tagName) {
					case "body":
					case "td":
					case "blockquote":
						// The container keeps its tag and gets a new list as its whole content:
						// BuildListHtml splits the inner HTML at paragraphs and breaks, one li per
						// run.
						element.innerHTML = BuildListHtml(element.innerHTML, string.Empty, listType);
						EditorDefaults.SelectionAttributeCleaner.ClearPendingSelection(this.webBrowser);
						return;
					case "p":
						// replace p with ul
						string tagAttributes = CssHtmlUtils.CssHelper.GetOpeningTagInner(element.outerHTML, "p");
						// The paragraph's attribute text moves to the list and outerHTML replaces
						// the p entirely; e.g. <p class=x>a<br>b</p> becomes a list carrying the
						// same attribute text with items a and b.
						element.outerHTML = BuildListHtml(element.innerHTML, tagAttributes, listType);
						EditorDefaults.SelectionAttributeCleaner.ClearPendingSelection(this.webBrowser);
						return;
				}

				// A whole list of the requested type is removed; a whole list of the other type is
				// relabelled in place. Both act on the entire list, not only the selected items.
				if ((tagName == "ul" && listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.BulletList) || (tagName == "ol" && listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.NumberedList)) {
					// Already the same list type-- remove the list
					this.ListToParagraph(element);
				}
				else if ((tagName == "ul" && listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.NumberedList) || (tagName == "ol" && listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.BulletList)) {
					// Different list type-- convert
					this.ConvertListType(element);
				}
				else if (tagName == "li") {
					// For a single li the parent decides: a parent of the same type turns the
					// selected items into a paragraph, and any other parent splits them into a
					// list of the other type.
					if ((listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.BulletList && element.parentElement != null && element.parentElement.tagName.Equals("ul", System.StringComparison.OrdinalIgnoreCase)) || (listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.NumberedList && element.parentElement != null && element.parentElement.tagName.Equals("ol", System.StringComparison.OrdinalIgnoreCase))) {
						// Surrounding element is a list of the same type
						this.ListItemsToParagraph(document);
					}
					else {
						// Surrounding element is either not a list at all, or is a list of a different type from our selected list type
						this.SplitIntoOtherListType(document);
					}
				}
				else {
					// Any other block, such as a br, falls back to the browser command.
					string cmdID = listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.BulletList ? "InsertUnorderedList" : "InsertOrderedList";
					document.execCommand(cmdID, false, null);
				}

				return;
			}

			{
				// Partial selection: the same upward walk, but without the blockquote stop, so a
				// selection inside a blockquote climbs past it.
				var tagName = element.tagName.ToLower();
				while (!CssHtmlUtils.CssHelper.ContainsValue(this.blockTags, tagName, true)) {
					if (element.parentElement == null) { break; }
					element = element.parentElement;
					tagName = element.tagName.ToLower();
				}

				switch (tagName) {
					case "body":
					case "td":
					case "p":
						// replace p with ul
						var tagAttributes = tagName == "p" ? CssHtmlUtils.CssHelper.GetOpeningTagInner(element.outerHTML, element.tagName) : "";
						var trimmedHtml = selectedHtml.Trim();
						var listHtml = BuildListHtml(trimmedHtml, tagAttributes, listType);
						App.TableCellStyles.SelectionHelper.RemoveEnclosingElement(document);
						var range = document.selection.createRange() as mshtml.IHTMLTxtRange;
						// After collapsing, if the caret sits in an li whose list has no text
						// left, that li is removed so an empty item is not left next to the pasted
						// list.
						if (range != null) {
							range.collapse();
							var rangeParent = range.parentElement();
							if (string.Compare(rangeParent.tagName, "LI", System.StringComparison.OrdinalIgnoreCase) == 0) {
								var listElement = rangeParent.parentElement;
								if (string.IsNullOrEmpty(listElement.innerText)) {
									rangeParent.outerHTML = "";
								}
							}
						}

						// The selectionPending marker in listHtml is what
						// CleanupAroundPendingElement searches for next; passing false there also
						// removes a br directly before the list.
						EditorDomHelpers.MshtmlHelper.PasteHtmlAtSelection(document, listHtml, false);
						this.CleanupAroundPendingElement(false, document);
						EditorDefaults.SelectionAttributeCleaner.ClearPendingSelection(this.webBrowser);
						return;
					case "li":
						// An li without a parent is left alone, because every item-level rewriter
						// replaces the parent's outerHTML.
						if (element.parentElement == null) { return; }
						if ((((listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.NumberedList && element.parentElement.tagName.Equals("ol", System.StringComparison.OrdinalIgnoreCase)) || (listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.BulletList && element.parentElement.tagName.Equals("ul", System.StringComparison.OrdinalIgnoreCase))))) {
							this.ListItemsToParagraph(document);
						}
						else {
							this.SplitIntoOtherListType(document);
						}
						return;
					case "ul":
					case "ol":
						var selectionInfo = App.TableCellStyles.SelectionHelper.GetSelectionInfo(document, false);
						// When the block is the list itself, the selection is made again from
						// StartIndex + 1 with the same Length before the item-level rewriters read
						// it; e.g. StartIndex 10 and Length 5 give a call with 11 and 5.
						App.TableCellStyles.SelectionHelper.SelectCharacterRange(document, selectionInfo.StartIndex + 1, selectionInfo.Length);
						if ((((listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.NumberedList && tagName == "ol") || (listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.BulletList && tagName == "ul")))) {
							this.ListItemsToParagraph(document);
						}
						else {
							this.SplitIntoOtherListType(document);
						}
						return;
				}

				//Insert a new list item
				var cmdID = listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.BulletList ? "InsertUnorderedList" : "InsertOrderedList";
				document.execCommand(cmdID, false, null);
			}
		}

		/// <summary>
		/// Swaps ul and ol by rebuilding outerHTML as text: leading text, the rewritten opening
		/// tag, the unchanged inner HTML, the new closing tag and trailing text. Exceptions are
		/// swallowed, so a failure before outerHTML is assigned leaves the list as it was.
		/// </summary>
		private void ConvertListType(mshtml.IHTMLElement listElement) {
			try {
				// Any tag other than ol becomes OL.
				string newTag = listElement.tagName.ToLower().Equals("ol") ? "UL" : "OL";
				// The opening tag is taken as running from the first "<" to the first ">" of
				// outerHTML.
				int openStart = listElement.outerHTML.IndexOf("<", System.StringComparison.Ordinal);
				int openEnd = listElement.outerHTML.IndexOf(">", System.StringComparison.Ordinal);
				int openLength = openEnd - openStart + 1;
				string leading = listElement.outerHTML.Substring(0, openStart);
				string openTag = listElement.outerHTML.Substring(openStart, openLength);
				// Only the tag name changes and selectionPending="true" is inserted; existing
				// attributes stay. The Replace is case-sensitive, so it depends on tagName having
				// the same case as outerHTML; e.g. "<UL class=x>" becomes "<OL
				// selectionPending="true" class=x>".
				openTag = openTag.Replace(string.Format("<{0}", listElement.tagName), string.Format("<{0} {1}", newTag, "selectionPending=\"true\""));
				int closeIndex = listElement.outerHTML.LastIndexOf(string.Format("</{0}>", listElement.tagName), System.StringComparison.Ordinal);
				string innerHTML = listElement.innerHTML;
				string closeTag = string.Format("</{0}>", newTag);
				// 5 is the length of "</UL>" or "</OL>", so trailing starts right after the old
				// closing tag.
				string trailing = listElement.outerHTML.Substring(closeIndex + 5);
				string newHtml = leading + openTag + innerHTML + closeTag + trailing;
				listElement.outerHTML = newHtml;
				EditorDefaults.SelectionAttributeCleaner.ClearPendingSelection(this.webBrowser);
			}
			catch {
			}
		}

		/// <summary>
		/// Moves the selected items of a list into a new list of the other tag, keeping unselected
		/// items before and after them in lists of the original tag. The caret element's
		/// sourceIndex marks the last selected item. The number of selected items is the count of
		/// &lt;li tags in the selected HTML, or 1 when the caret element itself is an li. Errors
		/// are swallowed.
		/// </summary>
		private void SplitIntoOtherListType(mshtml.IHTMLDocument2 document) {
			try {
				int sourceIndex = EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).sourceIndex;
				int selectedCount = 0;
				string html = App.TableCellStyles.SelectionHelper.GetSelectedHtml(document);
				// Each opening li tag in the selected HTML counts as one selected item; selecting
				// two items gives selectedCount 2.
				if (html.ToLower().Contains("<li")) {
					try {
						var regex = new System.Text.RegularExpressions.Regex("<li[^>]*>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Singleline);
						var match = regex.Match(App.TableCellStyles.SelectionHelper.GetSelectedHtml(document));
						while (match.Success) {
							selectedCount++;
							match = match.NextMatch();
						}
					}
					catch { }
				}
				else if (EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).tagName.Equals("li", System.StringComparison.OrdinalIgnoreCase)) {
					selectedCount = 1;
				}
				else {
					// Neither li markup nor a caret li: there is nothing to split.
					return;
				}

				// The children of the caret element's parent, that is, the caret item and its
				// sibling items.
				mshtml.IHTMLElementCollection myCollection = EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.children as mshtml.IHTMLElementCollection;
				// The selected items are the selectedCount sibling items that end at the caret
				// element, so the first one is found by counting back among the siblings.
				int firstSelectedIndex = GetFirstSelectedIndex(myCollection, sourceIndex, selectedCount);
				var before = new System.Collections.Generic.List<string>();
				var selected = new System.Collections.Generic.List<string>();
				var after = new System.Collections.Generic.List<string>();
				if (myCollection != null) {
					foreach (mshtml.IHTMLElement item in myCollection) {
						// sourceIndex is the position in document order, so comparing it with the
						// first and last selected indexes sorts each sibling into before, selected
						// or after.
						if (item.sourceIndex < firstSelectedIndex) {
							before.Add(item.outerHTML.Trim());
						}
						else if (item.sourceIndex >= firstSelectedIndex && item.sourceIndex <= sourceIndex) {
							selected.Add(item.outerHTML.Trim());
						}
						else if (item.sourceIndex > sourceIndex) {
							after.Add(item.outerHTML.Trim());
						}
					}
				}

				// The old list's attribute text is read once and reused on all three lists,
				// including the new one.
				string tagAttributes = CssHtmlUtils.CssHelper.GetOpeningTagInner(EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.outerHTML, EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.tagName);
				var stringBuilder = new System.Text.StringBuilder();
				// An empty part produces no list, so selecting the first items yields only the new
				// list followed by the rest.
				if (before.Count > 0) {
					stringBuilder.AppendFormat("<{0}{1}>", EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.tagName, tagAttributes);
					foreach (string itemHtml in before) {
						stringBuilder.Append(itemHtml);
					}
					stringBuilder.AppendFormat("</{0}>", EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.tagName);
				}

				// The new list takes the opposite tag of the current parent: ul becomes ol, and
				// any other parent becomes ul.
				string newTag = EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.tagName.Equals("ul", System.StringComparison.OrdinalIgnoreCase) ? "ol" : "ul";
				stringBuilder.AppendFormat("<{0}{1} {2}>", newTag, tagAttributes, "selectionPending=\"true\"");
				foreach (string itemHtml in selected) {
					stringBuilder.Append(itemHtml);
				}

				stringBuilder.AppendFormat("</{0}>", newTag);
				if (after.Count > 0) {
					stringBuilder.AppendFormat("<{0}{1}>", EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.tagName, tagAttributes);
					foreach (string itemHtml in after) {
						stringBuilder.Append(itemHtml);
					}

					stringBuilder.AppendFormat("</{0}>", EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.tagName);
				}

				// One assignment replaces the single list with up to three.
				EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.outerHTML = stringBuilder.ToString();
				EditorDefaults.SelectionAttributeCleaner.ClearPendingSelection(this.webBrowser);
			}
			catch {
			}
		}

		/// <summary>
		/// Returns the sourceIndex of the first of selectedCount siblings ending at lastIndex.
		/// sourceIndex counts every element in the document, so items with children are not
		/// numbered consecutively; counting back through the sibling indexes handles that. E.g.
		/// siblings at 10, 14 and 20 with lastIndex 20 and selectedCount 2 give [10, 14, 20] and
		/// return 14.
		/// </summary>
		private static int GetFirstSelectedIndex(mshtml.IHTMLElementCollection items, int lastIndex, int selectedCount) {
			var indexes = new System.Collections.Generic.List<int>();
			if (items != null) {
				foreach (mshtml.IHTMLElement item in items) {
					if (item.sourceIndex <= lastIndex) {
						indexes.Add(item.sourceIndex);
					}
				}
			}

			// With a zero count, or fewer siblings than the count, it falls back to lastIndex -
			// selectedCount + 1: lastIndex 20 with count 3 and two siblings gives 18, and a count
			// of 0 gives 21, above lastIndex, so no sibling counts as selected.
			return (selectedCount > 0 && indexes.Count >= selectedCount) ? indexes[indexes.Count - selectedCount] : lastIndex - selectedCount + 1;
		}

		/// <summary>
		/// Replaces the whole list with one paragraph that takes the list's attribute text and the
		/// selectionPending marker, joining item contents with &lt;br /&gt;; an li's own attributes
		/// survive on a wrapping span. E.g. &lt;ul&gt;&lt;li&gt;a&lt;/li&gt;&lt;li
		/// class=x&gt;b&lt;/li&gt;&lt;/ul&gt; becomes &lt;p selectionPending="true"&gt;a&lt;br
		/// /&gt;&lt;span class=x&gt;b&lt;/span&gt;&lt;/p&gt;.
		/// </summary>
		private void ListToParagraph(mshtml.IHTMLElement listElement) {
			string tagAttributes = CssHtmlUtils.CssHelper.GetOpeningTagInner(listElement.outerHTML, listElement.tagName);
			string openTag = string.Format("<p{0} {1}>", tagAttributes, "selectionPending=\"true\"");
			string innerHTML = listElement.innerHTML;
			var items = new System.Collections.Generic.List<string>();
			try {
				// Each match is one opening li plus everything up to the next "<li", so the
				// closing </li> and whitespace land in group 3 and are trimmed off below; the
				// attribute group only matches when a single space follows "li".
				var regex = new System.Text.RegularExpressions.Regex("<li( ([^>]*)){0,1}>((?:(?!<li).)*)", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Singleline);
				var match = regex.Match(innerHTML);
				while (match.Success) {
					string itemAttributes = match.Groups[2].Value.Trim();
					string itemHtml = match.Groups[3].Value.Trim();
					if (itemHtml.EndsWith("</li>", System.StringComparison.OrdinalIgnoreCase)) {
						itemHtml = itemHtml.Remove(itemHtml.LastIndexOf("</li>", System.StringComparison.OrdinalIgnoreCase));
						itemHtml = itemHtml.Trim();
					}

					// Items that are empty after trimming are skipped, so no blank lines appear
					// between the <br /> separators.
					if (string.IsNullOrEmpty(itemHtml)) {
						match = match.NextMatch();
					}
					else {
						if (!string.IsNullOrEmpty(itemAttributes)) {
							itemHtml = string.Format("<span {0}>{1}</span>", itemAttributes, itemHtml);
						}

						items.Add(itemHtml);
						match = match.NextMatch();
					}
				}
			}
			catch {
			}

			// If the regex throws, the items gathered so far are still written; with none, the
			// paragraph is empty.
			string joinedItems = string.Join("<br />", items.ToArray());
			string paragraphHtml = openTag + joinedItems + "</p>";
			listElement.outerHTML = paragraphHtml;
			EditorDefaults.SelectionAttributeCleaner.ClearPendingSelection(this.webBrowser);
		}

		/// <summary>
		/// Turns the selected items of a list into one paragraph, leaving the items before and
		/// after it in lists with the original tag and attributes. The caret element is the last
		/// selected item. selectedCount is the number of li tags in the selected HTML, or 1 when
		/// the caret element is an li; otherwise nothing happens. Only the counting regex is
		/// guarded, so failures from the DOM calls reach the caller.
		/// </summary>
		private void ListItemsToParagraph(mshtml.IHTMLDocument2 document) {
			int sourceIndex = EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).sourceIndex;
			int selectedCount = 0;
			string html = App.TableCellStyles.SelectionHelper.GetSelectedHtml(document);
			if (html.ToLower().Contains("<li")) {
				try {
					var regex = new System.Text.RegularExpressions.Regex("<li[^>]*>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Singleline);
					var match = regex.Match(App.TableCellStyles.SelectionHelper.GetSelectedHtml(document));
					while (match.Success) {
						selectedCount++;
						match = match.NextMatch();
					}
				}
				catch {
				}
			}
			else {
				if (!EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).tagName.Equals("li", System.StringComparison.OrdinalIgnoreCase)) {
					return;
				}

				selectedCount = 1;
			}

			// The first index is plain subtraction here: a caret item at 20 with two selected
			// items gives 19, so only siblings whose sourceIndex lies in 19..20 count as selected.
			int firstSelectedIndex = sourceIndex - selectedCount + 1;
			mshtml.IHTMLElementCollection myCollection = EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.children as mshtml.IHTMLElementCollection;
			var source = new System.Collections.Generic.List<string>();
			// Selected items are kept as elements rather than strings because their innerHTML and
			// li attributes are read separately below.
			var list = new System.Collections.Generic.List<mshtml.IHTMLElement>();
			var after = new System.Collections.Generic.List<string>();
			if (myCollection != null) {
				foreach (mshtml.IHTMLElement item in myCollection) {
					if (item.sourceIndex < firstSelectedIndex) {
						source.Add(item.outerHTML.Trim());
					}
					else if (item.sourceIndex >= firstSelectedIndex && item.sourceIndex <= sourceIndex) {
						list.Add(item);
					}
					else if (item.sourceIndex > sourceIndex) {
						after.Add(item.outerHTML.Trim());
					}
				}
			}

			string tagAttributes = CssHtmlUtils.CssHelper.GetOpeningTagInner(EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.outerHTML, EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.tagName);
			var stringBuilder = new System.Text.StringBuilder();
			if (source.Count > 0) {
				stringBuilder.AppendFormat("<{0}{1}>", EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.tagName, tagAttributes);
				foreach (string itemHtml in source) {
					stringBuilder.Append(itemHtml);
				}

				stringBuilder.AppendFormat("</{0}>", EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.tagName);
			}

			// When the selected HTML contains an hr tag, no p wrapper is written and the item
			// contents sit directly between the lists.
			if (!html.ToLower().Contains("<hr")) {
				stringBuilder.AppendFormat("<p{0} {1}>", tagAttributes, "selectionPending=\"true\"");
			}

			var itemHtmls = new System.Collections.Generic.List<string>();
			foreach (mshtml.IHTMLElement listItem in list) {
				// An item with attributes keeps them on a span around its content; an item without
				// them contributes its bare inner HTML. Items are joined with <br />.
				string itemAttributes = CssHtmlUtils.CssHelper.GetOpeningTagInner(listItem.outerHTML, "li");
				itemHtmls.Add((string.IsNullOrEmpty(itemAttributes.Trim()) ? listItem.innerHTML : string.Format("<span{0}>{1}</span>", itemAttributes, listItem.innerHTML)));
			}

			stringBuilder.Append(string.Join("<br />", itemHtmls.ToArray()));
			if (!html.ToLower().Contains("<hr")) {
				stringBuilder.Append("</p>");
			}

			if (after.Count > 0) {
				stringBuilder.AppendFormat("<{0}{1}>", EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.tagName, tagAttributes);
				foreach (string itemHtml in after) {
					stringBuilder.Append(itemHtml);
				}

				stringBuilder.AppendFormat("</{0}>", EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.tagName);
			}

			// The parent list's outerHTML is replaced by the rebuilt before-list, paragraph and
			// after-list in one assignment.
			EditorDomHelpers.MshtmlHelper.GetSelectedElement(document).parentElement.outerHTML = stringBuilder.ToString();
			EditorDefaults.SelectionAttributeCleaner.ClearPendingSelection(this.webBrowser);
		}

		/// <summary>
		/// Finds the first element marked selectionPending="true" in document order and tidies the
		/// element just before it and the first later block that is not skipped. Blocks are skipped
		/// when their parent carries a selectionPending value or their grandparent is the marked
		/// element. A trailing or leading &lt;BR&gt; is trimmed from neighbouring paragraphs, and
		/// paragraphs left empty or holding only &amp;nbsp; are removed, as are neighbouring br
		/// elements. keepPrecedingBreak true keeps a br directly before the marked element.
		/// </summary>
		private void CleanupAroundPendingElement(bool keepPrecedingBreak, mshtml.IHTMLDocument2 document) {
			mshtml.IHTMLElement precedingElement = null;
			mshtml.IHTMLElement pendingElement = null;
			mshtml.IHTMLElement followingBlock = null;
			bool pendingFound = false;
			// A missing document or body leaves the collection null, and nothing is changed.
			mshtml.IHTMLElementCollection allElements = ((document == null) || (document.body == null) ? null : document.body.all as mshtml.IHTMLElementCollection);
			if (allElements != null) {
				foreach (mshtml.IHTMLElement current in allElements) {
					// After the marked element, each later element is climbed to its block; the
					// loop ends at the first block that passes the checks below, or when a climbed
					// block has no parent.
					if (pendingFound) {
						var block = current;
						var tagName = block.tagName.ToLower();
						while (!CssHtmlUtils.CssHelper.ContainsValue(this.blockTags, tagName, true)) {
							if (block.parentElement == null) { break; }
							block = block.parentElement;
							tagName = block.tagName.ToLower();
						}

						if (block.parentElement == null) { break; }

						object attribute = block.parentElement.getAttribute("selectionPending", 0);
						if ((attribute != null) && !attribute.ToString().Equals(string.Empty)) {
							continue;
						}

						if (block.parentElement != null && (block.parentElement.parentElement == pendingElement)) {
							continue;
						}

						followingBlock = block;
						break;
					}

					// Until the marker is found each step shifts pendingElement into
					// precedingElement, so precedingElement is the element just before the marked
					// one in document.all order, which may be a descendant of the previous block,
					// such as a br inside a paragraph.
					precedingElement = pendingElement;
					pendingElement = current;
					object pendingAttribute = current.getAttribute("selectionPending", 0);
					if (((pendingAttribute != null) && pendingAttribute.ToString().Equals("true", System.StringComparison.OrdinalIgnoreCase))) {
						pendingFound = true;
					}
				}
			}

			if (precedingElement != null) {
				if (precedingElement.tagName.Equals("p", System.StringComparison.OrdinalIgnoreCase)) {
					// A paragraph with no inner HTML is removed outright.
					if (precedingElement.innerHTML == null) {
						precedingElement.outerHTML = string.Empty;
					}
					else {
						// A trailing "<BR>" is removed from the paragraph just before the list. A
						// paragraph left holding only &nbsp; is then removed entirely.
						if (precedingElement.innerHTML.EndsWith("<BR>", System.StringComparison.OrdinalIgnoreCase)) {
							precedingElement.innerHTML = precedingElement.innerHTML.Remove(precedingElement.innerHTML.LastIndexOf("<BR>", System.StringComparison.OrdinalIgnoreCase));
						}
						if (!string.IsNullOrEmpty(precedingElement.innerHTML) && precedingElement.innerHTML.Trim().Equals("&nbsp;")) {
							precedingElement.outerHTML = string.Empty;
						}
					}
				}
				else if (!keepPrecedingBreak && precedingElement.tagName.Equals("br", System.StringComparison.OrdinalIgnoreCase)) {
					// A bare br before the list is dropped unless keepPrecedingBreak is true;
					// ToggleList passes false.
					precedingElement.outerHTML = string.Empty;
				}
			}
			if (followingBlock != null) {
				if (followingBlock.tagName.Equals("p", System.StringComparison.OrdinalIgnoreCase)) {
					if (followingBlock.innerHTML == null) {
						followingBlock.outerHTML = string.Empty;
					}
					else {
						// A leading "<BR>" is removed from the block after the list. If only
						// &nbsp; remains, the block is dropped.
						if (followingBlock.innerHTML.StartsWith("<BR>", System.StringComparison.OrdinalIgnoreCase)) {
							followingBlock.innerHTML = followingBlock.innerHTML.Remove(followingBlock.innerHTML.IndexOf("<BR>", System.StringComparison.OrdinalIgnoreCase), "<BR>".Length);
						}
						if (!string.IsNullOrEmpty(followingBlock.innerHTML) && followingBlock.innerHTML.Trim().Equals("&nbsp;")) {
							followingBlock.outerHTML = string.Empty;
						}
					}
				}
				else if (followingBlock.tagName.Equals("br", System.StringComparison.OrdinalIgnoreCase)) {
					// A br after the list is always removed, whatever keepPrecedingBreak says.
					followingBlock.outerHTML = string.Empty;
				}
			}
		}

		/// <summary>
		/// Splits html into runs at &lt;p ...&gt;, &lt;br&gt;, &lt;br /&gt; and &lt;/p&gt; and
		/// wraps each run that has text in an li. The list tag follows listType, with any value but
		/// BulletList giving ol, and it carries listAttributes and the selectionPending marker.
		/// E.g. "a&lt;br&gt;b" with BulletList and no attributes gives &lt;ul
		/// selectionPending="true"&gt;&lt;li&gt;a&lt;/li&gt;&lt;li&gt;b&lt;/li&gt;&lt;/ul&gt;.
		/// </summary>
		private static string BuildListHtml(string html, string listAttributes, QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes listType) {
			var items = new System.Collections.Generic.List<string>();
			try {
				// Each match is one character followed by as much text as reaches the next
				// separator, so after the first run every run begins with the separator that ended
				// the previous one: "a<br>b" splits into "a" and "<br>b", and "<p>x</p>" into
				// "<p>x" and "</p>".
				var regex = new System.Text.RegularExpressions.Regex(".+?((?:(?!(<p( ([^>]*)){0,1}>|<br>|<br />|</p>)).)*)", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Singleline);
				var match = regex.Match(html);
				while (match.Success) {
					string itemHtml = "";
					// A run opening with a p that has attributes keeps them on a span around its
					// content; a bare <p> lacks the space this pattern needs and goes through the
					// stripping branch instead.
					var paragraphRegex = new System.Text.RegularExpressions.Regex("\\A<p( [^>]*)>(.+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Singleline);
					if (paragraphRegex.IsMatch(match.Value)) {
						var paragraphMatch = paragraphRegex.Match(match.Value);
						string paragraphAttributes = paragraphMatch.Groups[1].Value;
						itemHtml = paragraphMatch.Groups[2].Value;
						if (!string.IsNullOrEmpty(paragraphAttributes)) {
							itemHtml = string.Format("<span{0}>{1}</span>", paragraphAttributes, itemHtml);
						}
					}
					else {
						string strippedText = System.Text.RegularExpressions.Regex.Replace(match.Value, "<br>|<br />|&nbsp;", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Singleline);
						// A run that holds only breaks or &nbsp; is appended to the previous item
						// instead of starting a new, empty one.
						if (strippedText.Trim().Length == 0 && items.Count > 0) {
							// E.g. "a<br><br>b" gives runs "a", "<br>" and "<br>b"; the middle run
							// is added to "a", so the items are "a<br>" and "b".
							items[items.Count - 1] += match.Value;
						}
						else {
							// Otherwise the separator markup is removed and the rest becomes the
							// item; a lone "</p>" run strips to nothing and is dropped by the
							// blank check below.
							itemHtml = System.Text.RegularExpressions.Regex.Replace(match.Value, "<p[^>]*>|<br>|<br />|<.p>", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline | System.Text.RegularExpressions.RegexOptions.Singleline);
						}
					}

					if (!string.IsNullOrEmpty(itemHtml.Trim())) {
						items.Add(itemHtml);
					}

					match = match.NextMatch();
				}
			}
			catch {
			}

			string listTag = listType == QuadeTia.HtmlEditorControl.Domain.BOs.ListTypes.BulletList ? "ul" : "ol";
			var stringBuilder = new System.Text.StringBuilder(string.Format("<{0}{1} {2}>", listTag, listAttributes, "selectionPending=\"true\""));
			foreach (string item in items) {
				if (!string.IsNullOrEmpty(item.Trim())) {
					stringBuilder.AppendFormat("<li>{0}</li>", item);
				}
			}

			stringBuilder.AppendFormat("</{0}>", listTag);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Widens the caret to the surrounding run of text bounded by line breaks rather than
		/// spaces. The end moves forward and the start moves back one character at a time until the
		/// text reaches a newline, the HTML contains a br tag, or the range cannot move. A caret in
		/// an empty block element returns the range unchanged, which ToggleList treats as the place
		/// for a new empty list.
		/// </summary>
		private mshtml.IHTMLTxtRange GetWordRange(mshtml.IHTMLTxtRange range) {
			if (range == null) {
				return null;
			}

			var parentElement = range.parentElement();
			if ((parentElement != null) && string.IsNullOrEmpty(parentElement.innerText) && EditorDomHelpers.MshtmlHelper.IsBlockElement(parentElement as mshtml.IHTMLDOMNode)) {
				return range;
			}

			// Collapsing makes both searches start from the caret point.
			range.collapse();

			int branchCode;
			bool endBoundaryFound = false;
			mshtml.IHTMLTxtRange wordRange = range.duplicate();
			while (true) {
				// moveEnd returns how many characters it moved, so 0 means the range could not
				// grow and the search stops without a boundary.
				branchCode = wordRange.moveEnd("Character", 1);
				if (!string.IsNullOrEmpty(wordRange.text) && wordRange.text.Contains(System.Environment.NewLine)) {
					endBoundaryFound = true;
					break;
				}

				// A br inside the growing range also ends the search, since a break shows in
				// htmlText even when the text does not contain a newline.
				if (!string.IsNullOrEmpty(wordRange.htmlText) && System.Text.RegularExpressions.Regex.Match(wordRange.htmlText, string.Format(TagPatternFormat, "br"), System.Text.RegularExpressions.RegexOptions.IgnoreCase).Success) {
					endBoundaryFound = true;
					break;
				}

				if (branchCode == 0) {
					break;
				}
			}

			if (endBoundaryFound) {
				// The last step pulled in the boundary, so it is undone; when moveEnd returned 0
				// there is no step to undo.
				if (branchCode != 0) {
					wordRange.moveEnd("Character", -1);
				}

				// The end is then pulled back while stepping one character back leaves the text
				// unchanged, trimming positions that hold only markup; it stops when the text
				// would change or the duplicate cannot move further.
				mshtml.IHTMLTxtRange html = wordRange.duplicate();
				while (html.moveEnd("Character", -1) != 0) {
					if ((wordRange.htmlText == null) || ((wordRange.text != html.text))) {
						break;
					}
					wordRange.moveEnd("Character", -1);
				}
			}

			bool startBoundaryFound = false;
			mshtml.IHTMLTxtRange textRange = wordRange.duplicate();
			while (true) {
				// The start boundary is searched the same way, moving the start backward from the
				// end-adjusted range.
				branchCode = textRange.moveStart("Character", -1);
				if (!string.IsNullOrEmpty(textRange.text) && textRange.text.StartsWith(System.Environment.NewLine)) {
					startBoundaryFound = true;
					break;
				}

				if (!string.IsNullOrEmpty(textRange.htmlText) && System.Text.RegularExpressions.Regex.Match(textRange.htmlText, string.Format(TagPatternFormat, "br"), System.Text.RegularExpressions.RegexOptions.IgnoreCase).Success) {
					startBoundaryFound = true;
					break;
				}

				if (branchCode == 0) {
					break;
				}
			}

			if (startBoundaryFound) {
				if (branchCode != 0) {
					// The last backward step crossed the boundary, so the start moves forward one
					// character again.
					textRange.moveStart("Character", 1);
				}
				if (textRange.text != null) {
					// findText searches for the range's own text and, when it succeeds, positions
					// the range on the match it finds.
					textRange.findText(textRange.text, 1073741823, 0);
				}
			}

			// The result spans from textRange's start to wordRange's end; ToggleList selects it
			// only when its text is not empty.
			mshtml.IHTMLTxtRange result = textRange.duplicate();
			result.setEndPoint("EndToEnd", wordRange);
			return result;
		}
	}
}
