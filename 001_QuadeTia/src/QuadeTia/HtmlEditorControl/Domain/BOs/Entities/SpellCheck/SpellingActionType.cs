/*
 * Choices for handling one flagged word, applied once or everywhere.
 */
namespace QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck
{
    public enum SpellingActionType
    {
        Ignore,
        IgnoreAll,
        AddToDictionary,
        Delete,
        Replace,
        ReplaceAll
    }
}
