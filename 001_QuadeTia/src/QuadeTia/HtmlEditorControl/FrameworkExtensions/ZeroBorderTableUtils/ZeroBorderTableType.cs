/*
 * Whether a table has no border, and whether that case was handled.
 */
namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.ZeroBorderTableUtils
{
    public enum ZeroBorderTableType
    {
        NotZeroBorder = 0,

        ZeroBorder = 1,

        HandledZeroBorder = 2
    }
}
