using System;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    /// <summary>
    /// Represents the event args of the DocumentHtmlChanged event handler.
    /// </summary>
    public class HtmlChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the new full HTML of the document.
        /// </summary>
        public string NewDocumentText { get; private set; }

        /// <summary>
        /// Gets the full HTML of the document whos contents were changed.
        /// </summary>
        public string OldDocumentText { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlChangedEventArgs"/> class.
        /// </summary>
        /// <param name="newDocumentText">The new HTML of the document</param>
        /// <param name="oldDocumentText">The old documnet html.</param>
        public HtmlChangedEventArgs(string newDocumentText, string oldDocumentText)
        {
            // Both texts are stored as given, so either may be null; the handler receives the HTML
            // before and after the change.
            NewDocumentText = newDocumentText;
            OldDocumentText = oldDocumentText;
        }
    }
}
