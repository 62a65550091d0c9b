using System.Drawing;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions
{
    /// <summary>
    /// The editor's options, read by its services and toolbar (EditorLimitedMembers.Options). The
    /// defaults keep the HTML as the user wrote it.
    /// </summary>
    public class UserOption
    {
        private const string Html401TransitionalDocType =
            "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">";

        private const string Html5DocType = "<!DOCTYPE html>";

        public UserOption()
        {
            DefaultHtmlType = HtmlContentTypes.DocumentHtml;
            DocType = DocTypes.DoNotOverride;
            EnterKeyResponse = EnteryKeyResponses.Paragraph;
            EnableTableCellMerge = true;
            ShowZeroBorderGuideline = true;
            ZeroBorderTableGuidelineCSS = "border: 1px dotted #BFBFBF";
            YouTubeVideoIFrameDefaultCSS = "border: 0";
            KeepTextSelectedAfterFontChange = true;
            ConvertFileUrlsToLocalPaths = true;
            ConvertAbsoluteUrlsToRelativeUrls = true;
            FooterTagNavigatorTextColor = SystemColors.ControlText;
            FTPSettingsForRemoteResources = new FTPSettings();
        }

        /// <summary>
        /// Whether the editor's HTML is a whole document or only the body's content.
        /// </summary>
        public HtmlContentTypes DefaultHtmlType { get; set; }

        /// <summary>
        /// The DOCTYPE that the output HTML gets (see GetDocTypeValue).
        /// </summary>
        public DocTypes DocType { get; set; }

        /// <summary>
        /// The DOCTYPE declaration used when DocType is Custom.
        /// </summary>
        public string CustomDocType { get; set; }

        /// <summary>
        /// Keeps the generator meta element in the output HTML; off removes it.
        /// </summary>
        public bool OutputMetaGenerator { get; set; }

        /// <summary>
        /// What the Enter key inserts: a line break or a new paragraph.
        /// </summary>
        public EnteryKeyResponses EnterKeyResponse { get; set; }

        public bool EnableTableCellMerge { get; set; }

        /// <summary>
        /// Shows tables without borders with the guideline style below while editing.
        /// </summary>
        public bool ShowZeroBorderGuideline { get; set; }

        public string ZeroBorderTableGuidelineCSS { get; set; }

        public string YouTubeVideoIFrameDefaultCSS { get; set; }

        public bool KeepTextSelectedAfterFontChange { get; set; }

        /// <summary>
        /// Leaves pasting to the browser's own command, without the pasting event's HTML.
        /// </summary>
        public bool MSIEPasteBehavior { get; set; }

        /// <summary>
        /// Skips the clean-ups of fonts, URLs and paths, which take long on long documents.
        /// </summary>
        public bool SacrificeOptimizationForLongHtml { get; set; }

        /// <summary>
        /// Turns file:/// URLs back into local paths.
        /// </summary>
        public bool ConvertFileUrlsToLocalPaths { get; set; }

        /// <summary>
        /// Keeps hyperlink addresses URL-encoded; off decodes them.
        /// </summary>
        public bool UrlEncodeHyperlinkHrefs { get; set; }

        /// <summary>
        /// Makes addresses under the base URL relative to it.
        /// </summary>
        public bool ConvertAbsoluteUrlsToRelativeUrls { get; set; }

        /// <summary>
        /// Hides the choice of local files in the hyperlink and image dialogs.
        /// </summary>
        public bool DiableLocalResourceSelection { get; set; }

        /// <summary>
        /// The footer's tag buttons keep the toolbar's font while this is null.
        /// </summary>
        public Font FooterTagNavigatorFont { get; set; }

        public Color FooterTagNavigatorTextColor { get; set; }

        /// <summary>
        /// The server that local images are uploaded to.
        /// </summary>
        public FTPSettings FTPSettingsForRemoteResources { get; set; }

        /// <summary>
        /// The DOCTYPE declaration for DocType: an empty string removes the document's DOCTYPE,
        /// null leaves it as it is.
        /// </summary>
        public string GetDocTypeValue()
        {
            switch (DocType)
            {
                case DocTypes.None:
                    return string.Empty;
                case DocTypes.HTML_401_Transitional:
                    return Html401TransitionalDocType;
                case DocTypes.HTML_5:
                    return Html5DocType;
                case DocTypes.Custom:
                    return CustomDocType;
                default:
                    return null;
            }
        }
    }
}
