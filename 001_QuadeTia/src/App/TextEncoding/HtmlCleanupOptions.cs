/*
 * Holds the input and switches for an HTML cleanup pass: the raw markup, boolean filter flags and
 * an optional doctype override. The constructor turns every listed flag off and leaves the doctype
 * unset, so callers enable each change on purpose.
 */
namespace App.TextEncoding
{
    internal class HtmlCleanupOptions
    {
        #region Properties

        public string RawHtml { get; set; }

        public bool FilterForZeroBorderTable { get; set; }

        public bool FilterForInlineSpellCheck { get; set; }

        public bool SetHyperlinkTargetToBlank { get; set; }

        public bool GetAsXML { get; set; }

        public bool OutputMetaGenerator { get; set; }

        public bool FilterForTableCellMerging { get; set; }

        public string OverrtrideWithDocType { get; set; }

        /// <summary>
        /// The constructor does not assign this flag, but as a bool it still starts false.
        /// </summary>
        public bool FixFlashObjects { get; set; }
        #endregion

        /// <summary>
        /// Defaults to minimal changes and designed for 
        /// Rich Text editor source
        /// </summary>
        public HtmlCleanupOptions(string rawHtml)
        {
            RawHtml = rawHtml;

            // Don't screw with the formatting
            FilterForZeroBorderTable = false;

            FilterForInlineSpellCheck = false;

            FilterForTableCellMerging = false;

            // Leave the hyperlinks alone
            SetHyperlinkTargetToBlank = false;

            GetAsXML = false;

            OutputMetaGenerator = false;

            // Null here means no doctype override is applied.
            OverrtrideWithDocType = null;
        }
    }
}
