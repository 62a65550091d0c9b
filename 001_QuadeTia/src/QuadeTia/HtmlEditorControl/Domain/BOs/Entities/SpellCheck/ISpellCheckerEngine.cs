/*
 * Names the supported spell-checker engines and the contract each engine meets: load dictionary
 * paths, check a word, suggest alternatives, add user words, release resources.
 */
using System.Collections.Generic;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck
{
    /// <summary>
    /// The supported spell-checker engine types.
    /// </summary>
    public enum SpellCheckerEngineTypes
    {
        NetSpell,
        NHunspell,
        Custom
    }

    public interface ISpellCheckerEngine
    {
        void Initialize(string dictionaryPath, string affixPath, string userDictionaryPath);
        
        bool Spell(string word);
        
        IEnumerable<string> Suggest(string word, int? max = null);
        
        void AddToUserDictionary(string word);

        /// <summary>
        /// Declared here rather than inherited from IDisposable, so a using statement cannot take a
        /// variable typed as this interface.
        /// </summary>
        void Dispose();
    }
}
