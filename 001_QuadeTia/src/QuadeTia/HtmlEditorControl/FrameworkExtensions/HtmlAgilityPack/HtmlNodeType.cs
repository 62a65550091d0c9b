/*
 * Kinds of node in a parsed HTML tree.
 */
#region


#endregion

namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.HtmlAgilityPack
{
    public enum HtmlNodeType
    {

        Document,

        Element,

        Comment,

        Text,
    }
}
