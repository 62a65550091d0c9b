/*
 * The two kinds of spelling error: unknown word, repeated word.
 */
namespace QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck
{
    public enum SpellingErrorKind
    {
        MisspelledWord,
        DuplicateWord
    }
}
