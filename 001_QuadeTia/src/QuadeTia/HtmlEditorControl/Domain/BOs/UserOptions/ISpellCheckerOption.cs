/*
 * Settings contract for spell checking. It covers the engine choice, the dictionary, suggestion
 * limits, inline firing keys, ignore rules and menu texts. It raises change notifications and is
 * disposable.
 */
using System;
using System.ComponentModel;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;
using QuadeTia.HtmlEditorControl.Domain.DesignTime;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions
{
    public interface ISpellCheckerOption : IDisposable
    {
        SpellCheckerEngineTypes SpellChecker { get; }

        /// <summary>
        /// The CustomEngineRequired message states that this must be set when SpellChecker selects
        /// the custom engine.
        /// </summary>
        ISpellCheckerEngine CustomSpellCheckerEngine { get; set; }

        bool AlertComplete { get; }

        string CompleteAlertMessage { get; }

        string WaitAlertMessage { get; }

        DictionaryFileInfo DictionaryFile { get; }

        string InlineSpellCheckMisSpelledWordCSS { get; }

        /// <summary>
        /// The dialog limit is read-only here, while the inline limit below can also be set.
        /// </summary>
        int MaxSuggestionsForDialogs { get; }

        int MaxSuggestionsForInlineChecking { get; set; }

        bool FireInlineSpellCheckingOnKeyStroke { get; set; }

        string InlineSpellCheckerFiringKeyCodes { get; set; }

        string AddToDictionaryText { get; set; }

        bool IgnoreAllCapsWords { get; }

        bool IgnoreHtml { get; } 

        bool IgnoreEmails { get; }

        bool IgnoreUrls { get;  }

        bool IgnoreWordsWithNumbers { get; }

        string IgnoreText { get; set; }

        string IgnoreAllText { get; set; }

        string DeleteText { get; set; }

        string DeleteDuplicateText { get; set; }

        /// <summary>
        /// The Category and Description attributes show this property under Options in a designer
        /// property grid.
        /// </summary>
        [Category("Options")]
        [Description("Gets or sets the folder path where the editor searches NHunspell DLLs.")]
        string NHunspellDllFolderPath { get; set; }

        /// <summary>
        /// These follow the System.ComponentModel pattern: PropertyChanging is raised before a
        /// value changes and PropertyChanged after it.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;

        event PropertyChangingEventHandler PropertyChanging;
    }
}
