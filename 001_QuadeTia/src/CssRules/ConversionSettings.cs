namespace CssRules
{
    /// <summary>
    /// Settings for text read from the clipboard.
    /// </summary>
    internal static class ConversionSettings
    {
        /// <summary>
        /// True when the framework hands the clipboard's HTML format over decoded with the system
        /// code page instead of UTF-8, so the text must be decoded again as UTF-8. The .NET
        /// Framework 4 and Mono decode it as UTF-8 already, hence false by default.
        /// </summary>
        public static bool IsUtf8DecodingRequired { get; set; }
    }
}
