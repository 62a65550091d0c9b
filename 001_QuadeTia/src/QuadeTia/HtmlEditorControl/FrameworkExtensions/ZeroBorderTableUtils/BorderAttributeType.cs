/*
 * How a table's zero border is expressed: attribute, border-width style, split style, or not at
 * all.
 */
namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.ZeroBorderTableUtils
{
    public enum BorderAttributeType
    {
        NoZeroBorder = 0,

        BorderAttribute = 1,

        BorderWidthStyleAttribute = 2,

        BorderWidthSplittedStyleAttribute = 3,

        NoAttributes = 4
    }
}
