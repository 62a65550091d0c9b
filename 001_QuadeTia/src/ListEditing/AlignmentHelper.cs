namespace ListEditing {
	using System;
	using mshtml;
	using App.TableCellStyles;
	using EditorDomHelpers;

	/// <summary>
	/// Aligns the selected text: the block that holds the whole selection gets the text-align
	/// style; a selection over several blocks is wrapped in a div that carries it.
	/// </summary>
	internal static class AlignmentHelper {
		/// <param name="alignment">A text-align value: "left", "right" or "center".</param>
		[CLSCompliant(false)]
		public static void ApplyAlignment(IHTMLDocument2 document, string alignment) {
			IHTMLElement block = MshtmlHelper.GetSelectedElement(document);
			while (block != null && !MshtmlHelper.IsBlockElement(block as IHTMLDOMNode)
				&& !string.Equals(block.tagName, "body", StringComparison.OrdinalIgnoreCase)) {
				block = block.parentElement;
			}
			if (block != null && !string.Equals(block.tagName, "body", StringComparison.OrdinalIgnoreCase)) {
				block.style.textAlign = alignment;
				return;
			}
			string html = SelectionHelper.GetSelectedHtml(document);
			MshtmlHelper.PasteHtmlAtSelection(document, string.Format("<div style=\"text-align: {0}\">{1}</div>", alignment, html), true);
		}
	}
}
