using System;
using System.Runtime.InteropServices;
using mshtml;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck
{
    /// <summary>
    /// One spelling error found in the document, carrying its word, suggestions and a key unique to
    /// this instance.
    /// </summary>
    public class SpellCheckerNode
    {
        private readonly string _key;
        private readonly string _word;
        private string[] _suggestions;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="SpellCheckerNode"/> class.
        /// </summary>
        /// <param name="word">Specifies the spelling wrong word.</param>
        /// <param name="errorKind">Specifies the kind of spelling error.</param>
        public SpellCheckerNode(string word, SpellingErrorKind errorKind = SpellingErrorKind.MisspelledWord)
        {
            // Null or empty words are rejected, so Key and Word are never empty.
            if (string.IsNullOrEmpty(word))
            {
                throw new ArgumentNullException("word");
            }

            _word = word;

            ErrorKind = errorKind;
            // A fresh Guid per node keeps keys distinct even when the same word is misspelled
            // twice.
            _key = CreateKey(_word,Guid.NewGuid());
            // A new node starts as tied to its tag in the document.
            IsActual = true;
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets a value indicates the spell check node unique key.
        /// </summary>
        public string Key
        {
            get { return _key; }
        }

        /// <summary>
        /// Gets the spelling wrong word.
        /// </summary>
        public string Word
        {
            get { return _word; }
        }

        /// <summary>
        /// Get index of the word in passed string.
        /// </summary>
        /// <remarks>
        /// If user change the text after spell checker process, than indexes of the words
        /// that have errors will be wrong. Someone will need to rebuild the <see cref="SpellCheckerCore"/> object.
        /// </remarks>
        public int WordIndex { get; set; }

        /// <summary>
        /// Like WordIndex, this is only set from outside and goes stale once the text is edited.
        /// </summary>
        public int TextPosition { get; set; }

        


        /// <summary>
        /// Gets suggestions how to correct the spelling mistake.
        /// </summary>
        public string[] Suggestions
        {
            get { return _suggestions; }
            set
            {
                // Assigning null stores an empty array, but until first set the field is still
                // null, which HasSuggestions allows for.
                _suggestions = value ?? new string[0];
            }


        }

        /// <summary>
        /// Gets a value indicates that the word have some suggestions how to correct the spelling mistake.
        /// </summary>
        public bool HasSuggestions
        {
            get
            {
                return Suggestions != null && Suggestions.Length > 0;
            }
        }

        /// <summary>
        /// Gets or sets a value indicates the kind of spelling error.
        /// </summary>
        /// <seealso cref="SpellingErrorKind"/>
        public SpellingErrorKind ErrorKind
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicates that the node connected with the tag in document.
        /// </summary>
        public bool IsActual
        {
            get;
            set;
        }
        #endregion Properties

        #region Public methods

        /// <summary>
        /// Gets key of the word from the tags attributes.
        /// </summary>
        /// <param name="element">
        /// <see cref="IHTMLElement"/> instatnce that represents element in document object model.
        /// </param>
        /// <returns>
        /// The key or a null reference if the tag <paramref name="element"/>
        /// is not a spell check service tag.
        /// </returns>
        [CLSCompliant(false)]
        public static string GetKey(IHTMLElement element)
        {
            if(element == null)
            {
                throw new ArgumentNullException("element");
            }


            // The key lives in the element's "name" attribute; a tag without one yields null.
            object keyObj = element.getAttribute("name", 0);


            return keyObj != null ? keyObj.ToString() : null;


        }

        internal static string CreateKey(string word, Guid wordGuid)
        {
            if (string.IsNullOrEmpty(word))
            {
                throw new ArgumentNullException("word");
            }

            // The word is upper-cased, so "teh" with some Guid g gives "__SPELL_CHECK_TEH_g".
            return string.Concat(
                "__SPELL_CHECK_", word.ToUpper(), "_", wordGuid.ToString());
        }

        #endregion Public methods
    }
}
