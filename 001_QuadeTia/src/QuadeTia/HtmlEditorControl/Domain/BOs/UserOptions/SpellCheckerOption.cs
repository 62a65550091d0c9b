/*
 * Holds the spell-check settings as private fields with defaults and exposes each one through a
 * property whose setter goes through Set. Set compares the new value with the stored one and acts
 * only when they differ: it raises PropertyChanging, stores the value, then raises PropertyChanged
 * with the property's name. Dispose clears both events; setters still store values after that, but
 * no listener hears of it.
 */
using System.Collections.Generic;
using System.ComponentModel;
using EditorDefaults;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;
using QuadeTia.HtmlEditorControl.Domain.DesignTime;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions
{
    /// <summary>
    /// The editor's spell-check options (the control's SpellCheckOptions). Every setter raises
    /// PropertyChanging and PropertyChanged, which the spell checkers watch to rebuild their engine
    /// or restyle their marks.
    /// </summary>
    public class SpellCheckerOption : ISpellCheckerOption
    {
        /// <summary>
        /// Starts at the enum's default (zero) value until it is assigned.
        /// </summary>
        private SpellCheckerEngineTypes spellChecker;
        private ISpellCheckerEngine customSpellCheckerEngine;
        private bool alertComplete = true;
        private string completeAlertMessage = "The spelling check is complete.";
        private string waitAlertMessage = "Please wait while the spelling is checked...";
        /// <summary>
        /// A new DictionaryFileInfo rather than null, so DictionaryFile can be read before it is
        /// set. Changing that object's own members raises no event; only assigning another instance
        /// goes through Set.
        /// </summary>
        private DictionaryFileInfo dictionaryFile = new DictionaryFileInfo();
        private string inlineSpellCheckMisSpelledWordCSS = StyleConstants.SpellCheckMarkerStyle;
        /// <summary>
        /// Suggestion limits are 10 for the dialog and 5 for inline marks. Any int, including zero
        /// or a negative number, is stored as given.
        /// </summary>
        private int maxSuggestionsForDialogs = 10;
        private int maxSuggestionsForInlineChecking = 5;
        /// <summary>
        /// False by default, unlike the Ignore* flags below, which all start true.
        /// </summary>
        private bool fireInlineSpellCheckingOnKeyStroke;
        /// <summary>
        /// Kept as text, so a malformed list is stored as given; the codes are parsed by whoever
        /// reads the option.
        /// </summary>
        private string inlineSpellCheckerFiringKeyCodes = "32,13";
        private string addToDictionaryText = "Add to Dictionary";
        private bool ignoreAllCapsWords = true;
        private bool ignoreHtml = true;
        private bool ignoreEmails = true;
        private bool ignoreUrls = true;
        private bool ignoreWordsWithNumbers = true;
        private string ignoreText = "Ignore";
        private string ignoreAllText = "Ignore All";
        private string deleteText = "Delete";
        private string deleteDuplicateText = "Delete Repeated Word";
        /// <summary>
        /// Null by default; it is the only string option without a default text.
        /// </summary>
        private string nHunspellDllFolderPath;
        private bool showMessageBoxIfInvokedDialogInNonWYSIWYGMode = true;
        private string messageIfDialogInvokedInNonWYSISYGMode = "The spelling can be checked in Design mode only.";

        public SpellCheckerEngineTypes SpellChecker { get { return spellChecker; } set { Set(ref spellChecker, value, "SpellChecker"); } }

        /// <summary>
        /// Hidden from the property grid, and null until a caller supplies an engine.
        /// </summary>
        [Browsable(false)]
        public ISpellCheckerEngine CustomSpellCheckerEngine { get { return customSpellCheckerEngine; } set { Set(ref customSpellCheckerEngine, value, "CustomSpellCheckerEngine"); } }

        /// <summary>Shows CompleteAlertMessage when the dialog check ends.</summary>
        public bool AlertComplete { get { return alertComplete; } set { Set(ref alertComplete, value, "AlertComplete"); } }

        public string CompleteAlertMessage { get { return completeAlertMessage; } set { Set(ref completeAlertMessage, value, "CompleteAlertMessage"); } }

        public string WaitAlertMessage { get { return waitAlertMessage; } set { Set(ref waitAlertMessage, value, "WaitAlertMessage"); } }

        public DictionaryFileInfo DictionaryFile { get { return dictionaryFile; } set { Set(ref dictionaryFile, value, "DictionaryFile"); } }

        /// <summary>The style of the inline checker's word marks.</summary>
        public string InlineSpellCheckMisSpelledWordCSS { get { return inlineSpellCheckMisSpelledWordCSS; } set { Set(ref inlineSpellCheckMisSpelledWordCSS, value, "InlineSpellCheckMisSpelledWordCSS"); } }

        public int MaxSuggestionsForDialogs { get { return maxSuggestionsForDialogs; } set { Set(ref maxSuggestionsForDialogs, value, "MaxSuggestionsForDialogs"); } }

        public int MaxSuggestionsForInlineChecking { get { return maxSuggestionsForInlineChecking; } set { Set(ref maxSuggestionsForInlineChecking, value, "MaxSuggestionsForInlineChecking"); } }

        public bool FireInlineSpellCheckingOnKeyStroke { get { return fireInlineSpellCheckingOnKeyStroke; } set { Set(ref fireInlineSpellCheckingOnKeyStroke, value, "FireInlineSpellCheckingOnKeyStroke"); } }

        /// <summary>Comma-separated key codes (space and Enter by default).</summary>
        public string InlineSpellCheckerFiringKeyCodes { get { return inlineSpellCheckerFiringKeyCodes; } set { Set(ref inlineSpellCheckerFiringKeyCodes, value, "InlineSpellCheckerFiringKeyCodes"); } }

        public string AddToDictionaryText { get { return addToDictionaryText; } set { Set(ref addToDictionaryText, value, "AddToDictionaryText"); } }

        public bool IgnoreAllCapsWords { get { return ignoreAllCapsWords; } set { Set(ref ignoreAllCapsWords, value, "IgnoreAllCapsWords"); } }

        public bool IgnoreHtml { get { return ignoreHtml; } set { Set(ref ignoreHtml, value, "IgnoreHtml"); } }

        public bool IgnoreEmails { get { return ignoreEmails; } set { Set(ref ignoreEmails, value, "IgnoreEmails"); } }

        public bool IgnoreUrls { get { return ignoreUrls; } set { Set(ref ignoreUrls, value, "IgnoreUrls"); } }

        public bool IgnoreWordsWithNumbers { get { return ignoreWordsWithNumbers; } set { Set(ref ignoreWordsWithNumbers, value, "IgnoreWordsWithNumbers"); } }

        public string IgnoreText { get { return ignoreText; } set { Set(ref ignoreText, value, "IgnoreText"); } }

        public string IgnoreAllText { get { return ignoreAllText; } set { Set(ref ignoreAllText, value, "IgnoreAllText"); } }

        public string DeleteText { get { return deleteText; } set { Set(ref deleteText, value, "DeleteText"); } }

        public string DeleteDuplicateText { get { return deleteDuplicateText; } set { Set(ref deleteDuplicateText, value, "DeleteDuplicateText"); } }

        [Category("Options")]
        [Description("Gets or sets the folder path where the editor searches NHunspell DLLs.")]
        public string NHunspellDllFolderPath { get { return nHunspellDllFolderPath; } set { Set(ref nHunspellDllFolderPath, value, "NHunspellDllFolderPath"); } }

        /// <summary>Whether the toolbar's spell check shows MessageIfDialogInvokedInNonWYSISYGMode outside Design mode.</summary>
        public bool ShowMessageBoxIfInvokedDialogInNonWYSIWYGMode { get { return showMessageBoxIfInvokedDialogInNonWYSIWYGMode; } set { Set(ref showMessageBoxIfInvokedDialogInNonWYSIWYGMode, value, "ShowMessageBoxIfInvokedDialogInNonWYSIWYGMode"); } }

        public string MessageIfDialogInvokedInNonWYSISYGMode { get { return messageIfDialogInvokedInNonWYSISYGMode; } set { Set(ref messageIfDialogInvokedInNonWYSISYGMode, value, "MessageIfDialogInvokedInNonWYSISYGMode"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised before the field changes, so a listener can still read the old value through the
        /// getter.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Drops the listeners; the options hold no other resource.
        /// </summary>
        public void Dispose()
        {
            // Only code inside the class may assign an event field. Clearing both drops every
            // subscriber at once, without each one having to unsubscribe.
            PropertyChanged = null;
            PropertyChanging = null;
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            // Uses the type's default equality. Strings compare by value, so assigning equal text
            // raises nothing, and reference types without their own Equals compare by identity.
            // Example: setting MaxSuggestionsForDialogs to 10 on a fresh instance returns here.
            if (EqualityComparer<T>.Default.Equals(field, value)) return;

            // Each event is copied to a local first, so a listener removed between the null check
            // and the call can't leave a null delegate to invoke.
            var changing = PropertyChanging;
            if (changing != null) changing(this, new PropertyChangingEventArgs(propertyName));
            // Stored between the two events: PropertyChanging listeners see the old value,
            // PropertyChanged listeners the new one.
            field = value;
            var changed = PropertyChanged;
            if (changed != null) changed(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
