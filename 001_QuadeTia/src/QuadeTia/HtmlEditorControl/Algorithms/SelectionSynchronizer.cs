/*
 * Carries a text selection between a WebBrowser showing rendered HTML and a TextBox holding its
 * source. It does this by placing two marker strings around the selection on one side and finding
 * them on the other. Each instance gives its markers a generated suffix, so the document text is
 * unlikely to contain them already. InsertMarkersIntoBrowser marks the rendered selection, and
 * SelectMarkedTextInEditor later selects the marked span in the text box from HTML that still
 * holds the markers. InsertMarkersIntoEditor marks the source, and SelectMarkedBrowserText later
 * finds the marked span in the rendered body, deletes the markers and selects it.
 */
namespace QuadeTia.HtmlEditorControl.Algorithms
{
    using System;
    using System.Windows.Forms;
    using mshtml;
    using CssHtmlUtils;

    public class SelectionSynchronizer
    {
        private readonly WebBrowser webBrowser;
        private readonly TextBox textBox;
        private readonly string leftMarker = string.Format("[leftSelectionMarker_{0}]", RandomTextGenerator.Generate(10));
        private readonly string rightMarker = string.Format("[rightSelectionMarker_{0}]", RandomTextGenerator.Generate(10));

        public SelectionSynchronizer(WebBrowser webBrowser, TextBox textbox)
        {
            if (webBrowser == null)
            {
                throw new ArgumentNullException("webBrowser");
            }
            if (textbox == null)
            {
                throw new ArgumentNullException("textbox");
            }
            this.webBrowser = webBrowser;
            this.textBox = textbox;
        }

        public void InsertMarkersIntoBrowser()
        {
            if (this.webBrowser.Document == null)
            {
                return;
            }
            IHTMLDocument2 domDocument = this.webBrowser.Document.DomDocument as IHTMLDocument2;
            if (domDocument == null)
            {
                return;
            }
            if (domDocument.selection == null)
            {
                return;
            }
            IHTMLTxtRange selection = domDocument.selection.createRange() as IHTMLTxtRange;
            if (selection == null)
            {
                return;
            }
            // The right marker goes in first, at the collapsed end, so the start of the original
            // selection is still where the left marker belongs.
            IHTMLTxtRange markerRange = selection.duplicate();
            markerRange.collapse(false);
            markerRange.text = this.rightMarker;
            // The selection is duplicated again because markerRange now covers the inserted right
            // marker.
            markerRange = selection.duplicate();
            markerRange.collapse(true);
            markerRange.text = this.leftMarker;
        }

        public string RemoveMarkers(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }
            return html.Replace(this.leftMarker, "").Replace(this.rightMarker, "");
        }

        /// <summary>
        /// The offsets are for text with both markers removed, as RemoveMarkers produces. The left
        /// index is read from html directly, and the right index after the left marker has been
        /// removed. For html of "ab", left marker, "cd", right marker, this gives 2 and 4,
        /// selecting "cd". If either marker is missing, nothing is selected.
        /// </summary>
        public void SelectMarkedTextInEditor(string html)
        {
            int index = html.IndexOf(this.leftMarker, StringComparison.Ordinal);
            string str = html.Replace(this.leftMarker, "");
            int startIndex = str.IndexOf(this.rightMarker, StringComparison.Ordinal);
            if ((index >= 0) && (startIndex >= 0))
            {
                this.textBox.Select(index, startIndex - index);
                this.textBox.Focus();
                this.textBox.ScrollToCaret();
            }
        }

        public void InsertMarkersIntoEditor()
        {
            if (this.webBrowser.Document == null)
            {
                return;
            }
            IHTMLDocument2 domDocument = this.webBrowser.Document.DomDocument as IHTMLDocument2;
            if (domDocument == null)
            {
                return;
            }
            // A caret at or before the DOCTYPE moves just past the opening body tag, so the
            // markers land in the body text. After "<body " the six added characters leave the
            // caret inside the tag, and the next step moves it past the tag's '>'.
            int doctypeIndex = this.textBox.Text.IndexOf("<!DOCTYPE ", StringComparison.OrdinalIgnoreCase);
            if ((doctypeIndex > -1) && (this.textBox.SelectionStart <= doctypeIndex))
            {
                int bodyIndex = this.textBox.Text.IndexOf("<body>", StringComparison.OrdinalIgnoreCase);
                if (bodyIndex == -1)
                {
                    bodyIndex = this.textBox.Text.IndexOf("<body ", StringComparison.OrdinalIgnoreCase);
                }
                if (bodyIndex > -1)
                {
                    this.textBox.SelectionStart = bodyIndex + "<body>".Length;
                }
            }
            int selectionStart = this.textBox.SelectionStart;
            int selectionLength = this.textBox.SelectionLength;
            int? start = new int?(selectionStart);
            // An edge inside a tag would split the markup, so the start is pushed past the tag's
            // '>' and the end pulled back to its '<'. If no such character exists, no markers are
            // inserted.
            if (IsInsideTag(this.textBox.Text, start.Value))
            {
                start = FindTagEnd(this.textBox.Text, start.Value);
                if (!start.HasValue)
                {
                    return;
                }
            }
            int? end = new int?(selectionStart + selectionLength);
            if (IsInsideTag(this.textBox.Text, end.Value))
            {
                end = FindTagStart(this.textBox.Text, end.Value);
                if (!end.HasValue)
                {
                    return;
                }
            }
            // When both edges sit in one tag, the end can fall before the start. For example,
            // selecting 1 to 2 in "<b>x" gives start 3 and end 0, and both collapse to 3.
            if (end < start)
            {
                end = start;
            }
            // The right marker goes in first so the start index still points into unchanged text.
            string text = this.textBox.Text.Insert(end.Value, this.rightMarker);
            text = text.Insert(start.Value, this.leftMarker);
            this.textBox.Text = text;
        }

        /// <summary>
        /// Finds each marker in the body text, reads its offset from the body start, and deletes
        /// it. A fresh range is then moved to the start offset and extended by end minus start. For
        /// body text "ab", left marker, "cd", right marker, this gives start 2 and end 4, covering
        /// "cd". If the right marker is missing, the left one is already gone and nothing is
        /// selected.
        /// </summary>
        public void SelectMarkedBrowserText()
        {
            if (this.webBrowser.Document == null)
            {
                return;
            }
            IHTMLDocument2 domDocument = this.webBrowser.Document.DomDocument as IHTMLDocument2;
            if (domDocument == null)
            {
                return;
            }
            IHTMLBodyElement element = domDocument.body as IHTMLBodyElement;
            if (element == null)
            {
                return;
            }
            IHTMLTxtRange range = element.createTextRange();
            if (range.findText(this.leftMarker, 999999, 0))
            {
                IHTMLTxtRange leftMarkerRange = range.duplicate();
                leftMarkerRange.collapse(true);
                // Moving the collapsed range back by the largest count stops at the body start;
                // move returns the negative number of characters moved, so negating it gives the
                // offset.
                int start = -leftMarkerRange.move("Character", -2147483647);
                // The left marker is deleted before the right marker is searched for, so end is
                // measured without it and end minus start is the length of the selected text.
                range.text = "";
                range = element.createTextRange();
                if (range.findText(this.rightMarker, 999999, 0))
                {
                    IHTMLTxtRange rightMarkerRange = range.duplicate();
                    rightMarkerRange.collapse(true);
                    int end = -rightMarkerRange.move("Character", -2147483647);
                    range.text = "";
                    range = element.createTextRange();
                    range.move("character", start);
                    range.moveEnd("character", end - start);
                    range.select();
                    if (this.webBrowser.Document.Body != null)
                    {
                        this.webBrowser.Document.Body.Focus();
                        this.webBrowser.Document.Body.ScrollIntoView(true);
                    }
                }
            }
        }

        /// <summary>
        /// Scans backward from the position: a '&lt;' seen before any '&gt;' means the position is
        /// inside a tag, and reaching the text start means it is not.
        /// </summary>
        private static bool IsInsideTag(string text, int position)
        {
            for (int i = position - 1; i >= 0; i--)
            {
                switch (text[i])
                {
                    case '=':
                    {
                        continue;
                    }
                    case '<':
                    {
                        return true;
                    }
                    case '>':
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the position just after the next '&gt;' at or after position, or null if there
        /// is none.
        /// </summary>
        private static int? FindTagEnd(string text, int position)
        {
            for (int index = position; index < text.Length; index++)
            {
                if (text[index] == '>')
                {
                    return new int?(index + 1);
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the index of the nearest '&lt;' before position, or null if there is none.
        /// </summary>
        private static int? FindTagStart(string text, int position)
        {
            for (int index = position - 1; index >= 0; index--)
            {
                if (text[index] == '<')
                {
                    return new int?(index);
                }
            }
            return null;
        }
    }
}
