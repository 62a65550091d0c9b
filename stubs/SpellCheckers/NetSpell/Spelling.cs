// Stand-in for the NetSpell spell checker (its Spelling component and WordDictionary), which the
// editor embedded and which can't be had here. Only the members that
// QuadeTia's NetSpellChecker calls; the checking and suggesting are handed on to
// WeCantSpell.Hunspell. The dictionary is read as a Hunspell word list (.dic).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using WeCantSpell.Hunspell;

namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.SpellCheckers.NetSpell
{
    public class Spelling : Component
    {
        private readonly WordDictionary dictionary = new WordDictionary();

        public WordDictionary Dictionary
        {
            get { return dictionary; }
        }

        /// <summary>Tests a word: true when the dictionary or the user dictionary holds it.</summary>
        public bool TestWord(string word)
        {
            return dictionary.Words.Check(word);
        }

        /// <summary>Suggestions for a word, at most max of them (null: all).</summary>
        public IEnumerable<string> GetSuggestions(string word, int? max)
        {
            var suggestions = dictionary.Words.Suggest(word);
            return max == null ? suggestions.ToList() : suggestions.Take(max.Value).ToList();
        }
    }

    public class WordDictionary
    {
        // The words carry no affix flags, so the affix file only sets the encoding and the
        // letters that suggestions try.
        private const string Affix = "SET UTF-8\nTRY esianrtolcdugmphbyfvkwzESIANRTOLCDUGMPHBYFVKWZ'\n";

        private WordList words;
        private string dictionaryPath;
        private Stream dictionaryStream;

        public string UserDictionaryFilePath { get; set; }

        public string DictionaryPath
        {
            get { return dictionaryPath; }
            set { dictionaryPath = value; words = null; }
        }

        public Stream DictionaryStream
        {
            get { return dictionaryStream; }
            set { dictionaryStream = value; words = null; }
        }

        /// <summary>The word list, loaded on first use from the stream or the path, with the user's words.</summary>
        internal WordList Words
        {
            get
            {
                if (words == null)
                {
                    using (var affix = new MemoryStream(Encoding.UTF8.GetBytes(Affix)))
                    using (var dic = dictionaryStream ?? File.OpenRead(dictionaryPath))
                        words = WordList.CreateFromStreams(dic, affix);
                    dictionaryStream = null;
                    if (!string.IsNullOrEmpty(UserDictionaryFilePath) && File.Exists(UserDictionaryFilePath))
                        foreach (var line in File.ReadAllLines(UserDictionaryFilePath))
                            if (line.Trim().Length > 0) words.Add(line.Trim());
                }
                return words;
            }
        }

        /// <summary>Adds a word to the user dictionary file (one word a line) and to the loaded list.</summary>
        public void Add(string word)
        {
            if (!string.IsNullOrEmpty(UserDictionaryFilePath))
                File.AppendAllText(UserDictionaryFilePath, word + Environment.NewLine);
            Words.Add(word);
        }
    }
}
