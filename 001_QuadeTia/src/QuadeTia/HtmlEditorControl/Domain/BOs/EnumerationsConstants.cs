/*
 * Shared enumerations that editor components pass between each other for modes, formatting
 * options, element kinds, doc types and flag keys. None of them carries behaviour; meaning comes
 * from the code that switches on them, such as the mode checks in the state query service.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace QuadeTia.HtmlEditorControl.Domain.BOs
{
    public enum InsertPositions
    {
        Before, After
    }

    public enum FormatOptions
    {
        SetOn, SetOff, Toggle
    }

    public enum ListTypes
    {
        BulletList, NumberedList
    }

    public enum ParsingTolerence
    {
        NoTolerance, TolerateUnknownTags
    }

    /// <summary>
    /// The leading zeros are plain decimal in C#, which has no octal literals, so 008 compiles and
    /// equals 8; the values run 0 to 8 in declaration order.
    /// </summary>
    public enum HtmlElementTypes
    {
        Hyperlink         = 000,
        Image             = 001,
        Table             = 002,
        Paragraph         = 003,
        Span              = 004,
        Div               = 005,
        Input             = 006,
        All               = 007,
        Other             = 008
    }

    public enum TrimDirections
    {
        Start, End, Both
    }

    public enum HtmlContentTypes
    {
        BodyHtml,
        DocumentHtml
    }

    public enum EditorModes
    {
        WYSIWYG_Design, HTML_Edit, ReadOnly_Preview
    }

    public enum ScrollBarVisibility
    {
        Auto, Both, Horizontal, Vertical, None, Default, Custom
    }

    public enum EnteryKeyResponses
    {
        LineBreak,
        Paragraph
    }

    /// <summary>
    /// Keys for the editor's flag store; each key holds a value of its own type, e.g.
    /// EditorModeValue is read back and cast to EditorModes.
    /// </summary>
    public enum AppFlags
    {
        PendingBaseUrlSetting,
        SetupPerformed,
        BaseUrlValue,
        OldDocumentHtml,
        EditorModeValue,
        ShowZeroBorderTableGuideline,
        SpellCheckerOption,
        LastWysiwygDocType,
    }

    public enum DocTypes
    {
        None,
        HTML_401_Transitional,
        HTML_5,
        Custom,
        DoNotOverride
    }
}
