/*
 * Adapts the inherited NetSpell Spelling class to ISpellCheckerEngine by forwarding word checks,
 * suggestions and additions to it. Both setup methods resolve the user dictionary path first, then
 * give the base Dictionary object either a resolved dictionary path or an already opened stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.SpellCheckers.NetSpell;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;

namespace CssHtmlUtils
{
    // NetSpell adapter
    internal class NetSpellChecker : Spelling, ISpellCheckerEngine
    {
        public void Initialize(string dictionaryPath, string affixPath, string userDictionaryPath)
        {            
            Dictionary.UserDictionaryFilePath = ResolveDictionaryPath(userDictionaryPath);
            Dictionary.DictionaryPath = ResolveDictionaryPath(dictionaryPath);
        }

        public bool Spell(string word)
        {
            return TestWord(word);
        }

        public IEnumerable<string> Suggest(string word, int? max = null)
        {
            // max is passed through unchanged, so any limit is applied by GetSuggestions.
            return GetSuggestions(word, max);
        }

        public void AddToUserDictionary(string word)
        {
            Dictionary.Add(word);
        }
        
        /// <summary>
        /// Stream-based setup, used by SpellCheckerCore when no dictionary file exists.
        /// </summary>
        public void LoadDictionaryStream(Stream stream, string userDictionaryPath)
        {
            Dictionary.UserDictionaryFilePath = ResolveDictionaryPath(userDictionaryPath);
            Dictionary.DictionaryStream = stream;
        }

        /// <summary>
        /// Same rules as HunspellChecker.ResolveDictionaryFile: relative paths are rooted at the
        /// application base directory, and a missing file without ".dic" gets that extension.
        /// </summary>
        public static string ResolveDictionaryPath(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;

            if (!Path.IsPathRooted(path))
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);

            if (!File.Exists(path) && !string.Equals(Path.GetExtension(path), ".dic", StringComparison.OrdinalIgnoreCase))
                path = path.Trim() + ".dic";
            
            return path;
        }
    }
}
