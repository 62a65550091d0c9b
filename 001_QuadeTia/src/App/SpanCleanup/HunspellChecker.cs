/*
 * Adapts an inherited native Hunspell wrapper to the ISpellCheckerEngine contract. Initialize
 * (file paths) or InitializeFromBytes (embedded data) loads the affix and dictionary data. It then
 * loads a plain-text user dictionary, one word per line, adding each word in memory.
 * AddToUserDictionary appends to that same file, so it depends on userDictionaryPath, which only
 * LoadUserDictionary sets; with no user dictionary given, it throws InvalidOperationException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TextSearch;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;

namespace App.SpanCleanup
{
    // NHunspell core logic adapter
    internal class HunspellChecker : NativeHunspell, ISpellCheckerEngine
    {
        private string userDictionaryPath;

        public void Initialize(string dictionaryPath, string affixPath, string userDictionaryPath)
        {
            string realDictionaryPath = ResolveDictionaryFile(dictionaryPath);
            string realAffixPath = ResolveAffixFile(affixPath);
            // The base Load takes the affix before the dictionary, the reverse of this method's
            // parameter order.
            Load(realAffixPath, realDictionaryPath);
            LoadUserDictionary(userDictionaryPath);
        }

        bool ISpellCheckerEngine.Spell(string word)
        {
            return Spell(word);
        }

        public IEnumerable<string> Suggest(string word, int? max = null)
        {
            List<string> res = base.Suggest(word);
            // Keeps the first max entries, e.g. 12 suggestions with max 5 return items 0 to 4; a
            // null max or a shorter list returns everything, and a negative max makes GetRange
            // throw.
            if (max != null && (res.Count > max) && max != null) 
                return res.GetRange(0, max.Value);
            
            return res;
        }

        public void AddToUserDictionary(string word)
        {
            if (string.IsNullOrEmpty(word))
                return;

            if (string.IsNullOrEmpty(userDictionaryPath))
                throw new InvalidOperationException("User dictionary path was not specified");

            // A missing file is created empty, but only inside an existing directory; otherwise
            // DirectoryNotFoundException is thrown.
            if (!File.Exists(userDictionaryPath))
            {
                string path = Path.GetDirectoryName(userDictionaryPath) ?? "";
                if (!Directory.Exists(path))
                    throw new DirectoryNotFoundException();

                using (File.Create(userDictionaryPath))
                {
                }
            }

            var lines = File.ReadAllLines(userDictionaryPath);
            // Exact, case-sensitive whole-line match, so a listed word is neither written twice
            // nor added again.
            if (Array.Exists(lines, word_in_lines => word_in_lines == word))
                return;

            using (StreamWriter sw = File.AppendText(userDictionaryPath))
            {
                sw.WriteLine(word);
            }

            Add(word);
        }

        public void InitializeFromBytes(byte[] affixData, byte[] dictionaryData, string userDictionaryFile)
        {
            Load(affixData, dictionaryData);
            LoadUserDictionary(userDictionaryFile);
        }

        /// <summary>
        /// Relative paths are rooted at the application base directory, and a path that does not
        /// exist and lacks ".dic" gets it appended. For example, "en-GB" becomes
        /// BaseDirectory\en-GB.dic and a missing "words.txt" becomes "words.txt.dic"; null or empty
        /// input is returned unchanged.
        /// </summary>
        public static string ResolveDictionaryFile(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;

            if (!Path.IsPathRooted(path))
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);

            if (!File.Exists(path) && !string.Equals(Path.GetExtension(path), ".dic", StringComparison.OrdinalIgnoreCase))
                path = path.Trim() + ".dic";

            return path;
        }

        /// <summary>
        /// Unlike ResolveDictionaryFile, a relative path is not rooted, so File.Exists tests it
        /// against the current directory; a missing "en_US" becomes "en_US.aff".
        /// </summary>
        public static string ResolveAffixFile(string path)
        {
            if (string.IsNullOrEmpty(path)) return path;
               
            if (!File.Exists(path) && !string.Equals(Path.GetExtension(path), ".aff", StringComparison.OrdinalIgnoreCase))
                path = path.Trim() + ".aff";

            return path;
        }

        private void LoadUserDictionary(string userDictionaryFile)
        {
            userDictionaryPath = ResolveDictionaryFile(userDictionaryFile);
            if (!string.IsNullOrEmpty(userDictionaryPath) && File.Exists(userDictionaryPath))
            {
                foreach (string line in File.ReadAllLines(userDictionaryPath))
                    Add(line.Trim());
            }
        }
    }
}
