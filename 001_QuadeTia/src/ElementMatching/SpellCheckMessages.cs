/*
 * User-facing message texts and DLL file names for the spell checker, replace-in-preview and
 * printing features, held as compile-time constants so they can be used directly in switch labels
 * and attributes.
 */
namespace ElementMatching
{

    internal static class SpellCheckMessages
    {
        /// <summary>
        /// The embedded \n breaks make the warning wrap over four lines when shown.
        /// </summary>
        public const string UserDictionaryPathWarning = "SpellCheckOptions.UserDictionaryFilePath is not set with a valid dictionary file \npath. Please set SpellCheckOptions.UserDictionaryFilePath in order to allow users to add \nthe word to users Dictionary. If you do not want to allow users to add word to \nDictionary, you may set SpellCheckOptions.EnableUserDictionary = False";
        public const string NHunspellMissingMessage = "In order to use the spell checking features, Hunspellx86.dll and Hunspellx64.dll dlls need to be added to the application";
        public const string AffixFileMissing = "Affix file does not exist";
        public const string DictionaryFileMissing = "Dictionary file does not exist";
        /// <summary>
        /// Matches the rule that a custom dictionary needs both an affix path and a dictionary
        /// path.
        /// </summary>
        public const string AffixAndDictionaryRequired = "You specified affix or dictionary path. Both of them are required if you want to use own dictionary";
        /// <summary>
        /// Format string in which {0} takes the path that could not be created or updated, for use
        /// with string.Format.
        /// </summary>
        public const string FileAccessDeniedFormat = "File cannot be created/updated at this path '{0}' due to permission restriction";
        public const string UserDictionaryPathInvalid = "User dictionary path is not valid";
        public const string CustomEngineRequired = "CustomSpellCheckerEngine option must be set if SpellChecker option has value = SpellCheckerEngine.Custom";
        public const string AmpersandText = "&";
        /// <summary>
        /// These two constants hold bare file names; the two NotFound formats below put the full
        /// looked-up path into {0}.
        /// </summary>
        public const string Hunspellx64Dll = "Hunspellx64.dll";
        public const string Hunspellx86Dll = "Hunspellx86.dll";
        public const string Hunspell64BitDllNotFoundFormat = "Hunspell AMD 64Bit DLL not found: {0}";
        public const string Hunspell32BitDllNotFoundFormat = "Hunspell Intel 32Bit DLL not found: {0}";
        /// <summary>
        /// Has no placeholder and ends in a colon, so any architecture value has to be appended
        /// after it.
        /// </summary>
        public const string UnsupportedArchitectureMessage = "NHunspell is not available for ProcessorArchitecture:";
        public const string ReplacePreviewUnavailableMessage = "Replace function is not available in Preview mode";
        public const string EmptyText = "";
        public const string NoPrinterMessage = "There is no printer installed on this machine.";
    }
}
