// Stand-in for NHunspell's Hunspell class (a wrapper of the native Hunspell library), which the
// editor embedded as NativeHunspell and which can't be had here. Only the
// members that QuadeTia's HunspellChecker and SpellCheckerCore call; the work is handed on to the
// managed WeCantSpell.Hunspell, so no native library is loaded and NativeDllPath is only kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WeCantSpell.Hunspell;

namespace TextSearch
{
    public class NativeHunspell : IDisposable
    {
        private static int loadedInstances;
        private WordList words;

        /// <summary>True while any instance holds a loaded dictionary.</summary>
        public static bool IsNativeDllReferencedByAnyInstance
        {
            get { return loadedInstances > 0; }
        }

        public static string NativeDllPath { get; set; }

        /// <summary>Loads the affix and dictionary files.</summary>
        public void Load(string affixFile, string dictionaryFile)
        {
            Load(WordList.CreateFromFiles(dictionaryFile, affixFile));
        }

        /// <summary>Loads the affix and dictionary from their bytes.</summary>
        public void Load(byte[] affixData, byte[] dictionaryData)
        {
            using (var affix = new MemoryStream(affixData))
            using (var dic = new MemoryStream(dictionaryData))
                Load(WordList.CreateFromStreams(dic, affix));
        }

        /// <summary>Adds a word to the loaded dictionary.</summary>
        public bool Add(string word)
        {
            if (string.IsNullOrEmpty(word)) return false;
            words.Add(word);
            return true;
        }

        /// <summary>Spell: true when the word is right.</summary>
        public bool Spell(string word)
        {
            return words.Check(word);
        }

        /// <summary>Suggest: the words near the given one.</summary>
        public List<string> Suggest(string word)
        {
            return words.Suggest(word).ToList();
        }

        public void Dispose()
        {
            if (words != null) loadedInstances--;
            words = null;
        }

        private void Load(WordList wordList)
        {
            if (words == null) loadedInstances++;
            words = wordList;
        }
    }
}
