/*
 * Kinds of parse problem: unclosed or unopened tags, charset mismatch, and end tags that are
 * needless or misplaced.
 */
#region


#endregion

namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.HtmlAgilityPack
{
    #region HtmlParseErrorCode enum

    public enum HtmlParseErrorCode
    {

        TagNotClosed,

        TagNotOpened,

        CharsetMismatch,

        EndTagNotRequired,

        EndTagInvalidHere
    }

    #endregion
}
