/*
 * Shared default values for the editor: unit ratios, default colors, font and border settings, CSS
 * snippets, the marker prefixes and data attribute names used to tag content, and a list of
 * allowed tag names. Every member is a const or static readonly field, so none of these values is
 * reassigned at run time.
 */
using System.Drawing;

// ReSharper disable once CheckNamespace
namespace EditorDefaults
{
    internal static class StyleConstants
    {
        /// <summary>
        /// At 72 points and 96 pixels per inch, the 12 pt default font works out to 12 × 96 / 72 =
        /// 16 px.
        /// </summary>
        public const int PointsPerInch = 72;
        public const int PixelsPerInch = 96;

        public static readonly Color DefaultBackgroundColor = Color.White;
        public static readonly Color DefaultForegroundColor = Color.Black;

        #region FontFamily related CONSTANTS

        public const float DefaultFontSizePoints = 12f;
        /// <summary>
        /// This string is kept separately from DefaultFontSizePoints, so a change to one must be
        /// made to the other by hand.
        /// </summary>
        public const string DefaultFontSizeCss = "12pt";
        public const float HeadingFontSizePoints = 16f;

        public const string DefaultFontFamily = "Times New Roman";

        #endregion

        #region BorderWidth related CONSTANTS

        public const int DefaultBorderWidth = 3;
        public const int ZeroBorderWidth = 3;

        #endregion

        #region Style and marker related CONSTANTS

        public const string SpellCheckMarkerStyle = "color: red; text-decoration: underline";
        public const string DashedBorderStyle = "border: 1px dashed #000000";
        public const string SolidGrayBorderStyle = "border:1px;border-style:solid;border-color:gray;";
        public const string DefaultCssFileLinkElementId = "DefaultCSSFileLinkElement";
        public const string SpellCheckMarkerPrefix = "__SPELL_CHECK_";
        /// <summary>
        /// This is a string.Format pattern: {0} takes the color text, and the resulting rule ends
        /// in !important.
        /// </summary>
        public const string BackgroundColorStyleFormat = "background-color:{0}!important;";
        public const string SelectedCellAttribute = "data-SelectedCell";
        public const string SelectedCellMarkerPrefix = "__SELECTED_CELL_";
        public const string CellOriginalStyleAttribute = "data-CellOriginalStyle";
        public const string ZeroBorderMarkerPrefix = "__Zero_Border_";
        public const string ZeroBorderTableAttribute = "data-ZERO_BORDER_TABLE";
        public const string OriginalStyleAttribute = "data-OriginalStyle";

        #endregion

        /// <summary>
        /// The array holds nine lowercase tag names; readonly fixes only the array reference, so
        /// its elements can still be changed.
        /// </summary>
        public static readonly string[] SafeHtmlTags = new[] { "a", "img", "br", "p", "table", "tr", "tbody", "td", "pre" };
    }
}
