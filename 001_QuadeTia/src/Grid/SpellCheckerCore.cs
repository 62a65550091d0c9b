/*
 * Builds the spell-check engine named by options.SpellChecker: NetSpell, native Hunspell, or a
 * caller-supplied custom engine. Dictionary files are used when their resolved paths exist.
 * Otherwise NetSpell falls back to an embedded en-US dictionary stream and Hunspell to embedded
 * en_US affix and dictionary bytes, with a message box for a configured but missing file.
 * CreateEngine disposes any previous engine first, so it can run again after the options change.
 * It returns false only when the Hunspell native library is not found or a required custom engine
 * is unset.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using mshtml;
using App.SpanCleanup;
using CssHtmlUtils;
using TextSearch;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;
using QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.SpellCheckers.NetSpell;

namespace Grid
{
    /// <summary>
    /// SpellChecker core logic class with common implementation for non-interactive and interactive versions
    /// </summary>
    public class SpellCheckerCore
    {
        /// <summary>
        /// Hold SpellCheckerOption.
        /// </summary>
        private ISpellCheckerOption options;

        /// <summary>
        /// Set by every assignment through Options, even of the same value; nothing in this class
        /// clears it.
        /// </summary>
        public bool optionsChanged;

        /// <summary>Engine used to do spell check</summary>
        public ISpellCheckerEngine engine;

        public readonly StringCollection sessionWords = new StringCollection();

        public readonly StringDictionary replacementCache = new StringDictionary();

        public SpellCheckerCore(ISpellCheckerOption options) { this.options = options; }
        public ISpellCheckerOption Options { get { return options; } set { optionsChanged = true; options = value; } }

        
        /// <summary>
        /// Creates and initializes the spell checker engine.
        /// </summary>
        public bool CreateEngine()
        {
            // get or create a dictionary ...
            if (engine != null)
            {
                // Disposing before replacing releases the old engine when CreateEngine is called
                // again.
                engine.Dispose();
                engine = null;
            }

            // Set only when user dictionaries are enabled; otherwise null reaches the engines, and
            // HunspellChecker.AddToUserDictionary then throws InvalidOperationException because no
            // path was kept.
            string userDictionaryFilePath = null;
            if (options.DictionaryFile.EnableUserDictionary)
                userDictionaryFilePath = options.DictionaryFile.UserDictionaryFilePath;

            string dictionaryPath;
            switch (options.SpellChecker)
            {
                case SpellCheckerEngineTypes.NetSpell:
                {
                    engine = new NetSpellChecker();

                    // Resolved here only to test existence; Initialize receives the raw option
                    // values and resolves them again.
                    dictionaryPath = NetSpellChecker.ResolveDictionaryPath(options.DictionaryFile.DictionaryFilePath);
                    if (!string.IsNullOrEmpty(dictionaryPath) && File.Exists(dictionaryPath))
                    {                        
                        engine.Initialize(
                            options.DictionaryFile.DictionaryFilePath,
                            options.DictionaryFile.AffixFilePath,
                            userDictionaryFilePath);
                    }
                    else
                    {
                        // An empty dictionary path falls back silently; only a configured but
                        // missing file is reported.
                        if (!string.IsNullOrEmpty(dictionaryPath))
                            MessageBox.Show("Dictionary file does not exist");
                      
                        // Handle default case of application without dictionary file
                        Assembly assembly = Assembly.GetAssembly(typeof (QuadeTia.HtmlEditorControl.FrameworkExtensions.SpellCheckers.NetSpell.Spelling));
                        Stream stream = assembly.GetManifestResourceStream("QuadeTia.HtmlEditorControl.FrameworkExtensions.SpellCheckers.NetSpell.en-US.dic");

                        // The cast holds because engine was just created as a NetSpellChecker
                        // above.
                        var netSpellDictionary = (NetSpellChecker) engine;
                        netSpellDictionary.LoadDictionaryStream(stream, userDictionaryFilePath);
                    }
                }
                    break;
                   
                case SpellCheckerEngineTypes.NHunspell:
                {
                    const string res_dic = "QuadeTia.HtmlEditorControl.FrameworkExtensions.SpellCheckers.NHunSpell.en_US.dic";
                    const string res_aff = "QuadeTia.HtmlEditorControl.FrameworkExtensions.SpellCheckers.NHunSpell.en_US.aff";

                    // The native library folder can be set only while no instance references the
                    // library; an empty option becomes null.
                    if (!NativeHunspell.IsNativeDllReferencedByAnyInstance)
                    {
                        NativeHunspell.NativeDllPath = string.IsNullOrEmpty(options.NHunspellDllFolderPath) ? null : options.NHunspellDllFolderPath;
                    }

                    try
                    {
                        // XOR is true when exactly one path is set, e.g. an affix path with an
                        // empty dictionary path; that case is reported and then falls through to
                        // the embedded resources.
                        if ((string.IsNullOrEmpty(options.DictionaryFile.AffixFilePath)) ^ (string.IsNullOrEmpty(options.DictionaryFile.DictionaryFilePath)))
                        {
                            MessageBox.Show("You specified affix or dictionary path. Both of them are required if you want to use own dictionary");
                        }
                        else if (!(string.IsNullOrEmpty(options.DictionaryFile.AffixFilePath)))
                        {
                            // Affix resolution appends ".aff" but does not root a relative path,
                            // so the check runs against the current directory.
                            var affixPath = HunspellChecker.ResolveAffixFile(options.DictionaryFile.AffixFilePath);
                            if (File.Exists(affixPath))
                            {
                                if (!string.IsNullOrEmpty(options.DictionaryFile.DictionaryFilePath))
                                {
                                    dictionaryPath = HunspellChecker.ResolveDictionaryFile(options.DictionaryFile.DictionaryFilePath);
                                    if (File.Exists(dictionaryPath))
                                    {
                                        engine = new HunspellChecker();
                                        // engine is assigned only when both resolved files exist;
                                        // any other outcome leaves it null for the fallback below.
                                        engine.Initialize(dictionaryPath, affixPath, userDictionaryFilePath);
                                    }
                                    else
                                        MessageBox.Show("Dictionary file does not exist");
                                }
                            }
                            else
                                MessageBox.Show("Affix file does not exist");
                        }

                        // just did not find user affix, dictionary or both; or they do not exist
                        if (engine == null)
                        {
                            // Reached when no paths were configured, only one was, or a resolved
                            // file is missing.
                            engine = new HunspellChecker();

                            byte[] res_aff_bytes = ReadResourceBytes(res_aff);
                            byte[] res_dic_bytes = ReadResourceBytes(res_dic);
                            var hunspellDictionary = ((HunspellChecker)engine);
                            // Argument order is affix bytes, then dictionary bytes.
                            hunspellDictionary.InitializeFromBytes(res_aff_bytes, res_dic_bytes, userDictionaryFilePath);
                        }

                    }
                    catch (DllNotFoundException)
                    {
                        // The catch covers the whole try, so a missing native DLL during
                        // file-based or embedded loading ends here.
                        MessageBox.Show("In order to use the spell checking features, " +
                            "Hunspellx86.dll and Hunspellx64.dll dlls need to be added to the application");

                        return false;
                    }
                    break;
                }
                case SpellCheckerEngineTypes.Custom:
                {
                    if (options.CustomSpellCheckerEngine == null)
                    {
                        const string message = "CustomSpellCheckerEngine option must be set if SpellChecker option has value = SpellCheckerEngine.Custom";
                        MessageBox.Show(message);
                        return false;
                    }

                    // The custom engine receives the raw, unresolved option paths and must resolve
                    // them itself.
                    engine = options.CustomSpellCheckerEngine;
                    engine.Initialize(
                            options.DictionaryFile.DictionaryFilePath,
                            options.DictionaryFile.AffixFilePath,
                            userDictionaryFilePath);

                    break;
                }
            }

            // A SpellChecker value outside the three cases leaves engine null and still returns
            // true.
            return true;
        }


        /// <summary>
        /// Copies a manifest resource of the NativeHunspell assembly into a byte array; a missing
        /// resource throws InvalidOperationException naming it.
        /// </summary>
        private static byte[] ReadResourceBytes(string resourceName)
        {
            Assembly assembly = Assembly.GetAssembly(typeof (NativeHunspell));
            using (Stream s = assembly.GetManifestResourceStream(resourceName))
            {
                if (s == null)
                    throw new InvalidOperationException(string.Format("Can't read resource stream \"{0}\"", resourceName));

                // The buffer size only sets the chunking: a 40,000-byte resource needs at least
                // three reads, e.g. 16,384 + 16,384 + 7,232.
                byte[] data = new byte[0x4000]; // seems 16KB may be so optimal buffer size
                int count;
                using (var ms = new MemoryStream())
                {
                    while ((count = s.Read(data, 0, data.Length)) > 0)
                        ms.Write(data, 0, count);

                    return ms.ToArray();
                }
            }
        }
    }
}
