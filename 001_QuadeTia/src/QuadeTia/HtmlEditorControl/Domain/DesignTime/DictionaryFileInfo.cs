using System.ComponentModel;
using System.Drawing.Design;
using QuadeTia.HtmlEditorControl.Domain.DesignTime.UITypeEditors;

namespace QuadeTia.HtmlEditorControl.Domain.DesignTime
{
    /// <summary>
    /// The files of a spell checker's dictionary (ISpellCheckerOption.DictionaryFile): the word
    /// list, its affix file, and the user's own dictionary that added words go to.
    /// </summary>
    public class DictionaryFileInfo
    {
        public string DictionaryFilePath { get; set; }

        public string AffixFilePath { get; set; }

        [Editor(typeof(DictionarySaveFileNameEditor), typeof(UITypeEditor))]
        public string UserDictionaryFilePath { get; set; }

        public bool EnableUserDictionary { get; set; }

        /// <summary>
        /// True when words can be added: the user dictionary is on and has a path.
        /// </summary>
        public bool IsUserDictionaryAvailable
        {
            get { return EnableUserDictionary && !string.IsNullOrEmpty(UserDictionaryFilePath); }
        }
    }
}
