/*
 * Dotted, namespace-qualified names of the bundled en-US dictionary files for two spell checkers.
 * NHunspell needs both a dictionary file and an affix file.
 */
using System.Resources;


namespace SpellCheckInlineUi
{
    internal static class SpellCheckerDictionaryNames
    {

        public const string NetSpellDictionaryFile = "QuadeTia.HtmlEditorControl.FrameworkExtensions.SpellCheckers.NetSpell.en-US.dic";

        public const string NHunSpellDictionaryFile = "QuadeTia.HtmlEditorControl.FrameworkExtensions.SpellCheckers.NHunSpell.en_US.dic";

        public const string NHunSpellAffixFile = "QuadeTia.HtmlEditorControl.FrameworkExtensions.SpellCheckers.NHunSpell.en_US.aff";
    }
}
