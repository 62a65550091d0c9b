/*
 * Which quote character surrounds an attribute value.
 */
namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.HtmlAgilityPack
{
    public enum AttributeValueQuote
    {
        SingleQuote = 0,

        DoubleQuote = 1,
    }
}
