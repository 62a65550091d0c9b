using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using mshtml;
using CssRules;
using Grid;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;
using QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions;

namespace QuadeTia.HtmlEditorControl.Algorithms.SpellCheck
{
    public abstract class SpellCheckerBase : SpellCheckerComponentBase, IDisposable
    {
        #region Private Variables

        private System.Windows.Forms.WebBrowser _docEditor;
        private readonly SpellCheckerCore _spellCheckerCore;
        private ISpellCheckerOption _iSpellCheckerOptions;

        private System.Windows.Forms.HtmlDocument _htmlDoc;
        private IHTMLDocument2 _ihtmlDoc;

        private bool _isDisposed;
        private bool _isSpellCheckCompleted;
        private volatile bool _spellCheckPending;
        private readonly object _notifyLock = new object();
        private readonly BackgroundWorker _backgroundSpellCheckWorker;
        private readonly ManualResetEvent _backgroundWorkerMonitorResetEvent;
        protected readonly Dictionary<string, SpellCheckerNode> MisspelledNodes = new Dictionary<string, SpellCheckerNode>();
        private event SpellCheckCompleted SpellCheckCompletedEvent;

        /// <summary>
        /// Should not contain words that begin from numeral
        /// </summary>
        private readonly Regex _capsWordRegex = new Regex(@"\A\p{Lu}{2,}\b", RegexOptions.Compiled);

        /// <summary>
        /// Address or user-name@domain-name.root-domain
        /// </summary>
        private readonly Regex _emailRegex = new Regex(@"\A(?("")("".+?""@)|(([0-9a-zA-Z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-zA-Z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,6}))", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// URL is in the following bold format: samplesite.com
        /// </summary>
        private readonly Regex _urlRegex = new Regex(@"\A(?:(?:http|https):\/\/)?([-a-zA-Z0-9.]{2,256}\.[a-z]{2,4})\b(?:\/[-a-zA-Z0-9@:%_\+.~#?&//=]*)?", RegexOptions.None);

        /// <summary>
        /// For example: <h:quoteSpan>
        /// </summary>
        private readonly Regex _htmlRegex = new Regex(@"\A.?(<[^<>]+>\s*)+", RegexOptions.None);

        /// <summary>
        /// Words with digits (like letter-digit-letter combination)
        /// </summary>
        private readonly Regex _wordWithNumbersRegex = new Regex(@"\A\w*\d\w*", RegexOptions.Compiled);

        /// <summary>
        /// Any word containing only numbers
        /// </summary>
        private readonly Regex _numberWordRegex = new Regex(@"\A\d+\b");

        [CLSCompliant(false)]
        protected volatile char[] TrimChars = new[] { '\'' };
        #endregion

        #region Properties
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ISpellCheckerOption Options
        {
            get { return _iSpellCheckerOptions; }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (!ReferenceEquals(_iSpellCheckerOptions, value))
                {
                    SetSpellCheckerOption(value);
                }
            }
        }

        protected WebBrowser Editor
        {
            get { return _docEditor; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        protected System.Windows.Forms.HtmlDocument Document
        {
            get { return _htmlDoc; }
        }

        [CLSCompliant(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        protected IHTMLDocument2 DomDocument
        {
            get
            {
                return _ihtmlDoc;
            }
        }

        [CLSCompliant(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        protected IHTMLBodyElement DomDocumentBody
        {
            get
            {
                return IsEditorAttached ? _ihtmlDoc.body as IHTMLBodyElement : null;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private bool IsEditorAttached
        {
            get
            {
                return _docEditor != null && _htmlDoc != null && _ihtmlDoc != null;
            }
        }

        /// <summary>
        /// Indicates whether SpellCheck completed
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected bool IsSpellCheckCompleted
        {
            get { return _isSpellCheckCompleted; }
        }

        /// <summary>
        /// Indicates whether SpellCheck is pending
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected bool SpellCheckPending
        {
            get
            {
                return _spellCheckPending && !_isDisposed;
            }
            set
            {
                lock (_notifyLock)
                {
                    _spellCheckPending = value;
                }
            }
        }

        protected abstract int? GetMaxSuggestionsNumber { get; }

        /// <summary>
        /// Finds the spell checker node that belongs to the given element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The node, or null when none exists.</returns>
        protected abstract SpellCheckerNode FindNodeForElement(object element);

        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="SpellCheckerBase"/> class.
        /// </summary>
        /// <param name="editor">The editor (web control).</param>
        /// <param name="spellCheckerCore">The spell checker core.</param>
        /// <param name="options">The spell checker options.</param>
        protected SpellCheckerBase(System.Windows.Forms.WebBrowser editor, SpellCheckerCore spellCheckerCore, ISpellCheckerOption options)
        {
            if (editor == null)
            {
                throw new ArgumentNullException("editor");
            }

            if (spellCheckerCore == null)
            {
                throw new ArgumentNullException("spellCheckerCore");
            }

            _docEditor = editor;

            if (editor.Document == null)
            {
                throw new ArgumentException("The editor document is null");
            }

            _htmlDoc = editor.Document;
            _ihtmlDoc = _htmlDoc.DomDocument as IHTMLDocument2;

            if (_ihtmlDoc == null)
            {
                throw new InvalidCastException("Can't get DOM Document reference");
            }

            _spellCheckerCore = spellCheckerCore;

            if (options != null)
            {
                Options = options;
            }


            _backgroundSpellCheckWorker = new BackgroundWorker();
            _backgroundSpellCheckWorker.DoWork += _backgroundSpellCheckWorker_DoWork;
            _backgroundSpellCheckWorker.RunWorkerCompleted += _backgroundSpellCheckWorker_RunWorkerCompleted;
            _backgroundSpellCheckWorker.WorkerSupportsCancellation = true;
            _backgroundWorkerMonitorResetEvent = new ManualResetEvent(false);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Performs complete recheck
        /// </summary>
        public void StartSpellCheck()
        {
            ThrowIfDisposed();

            //Check if the engine is no longer available
            if (_spellCheckerCore.engine == null || _spellCheckerCore.optionsChanged)
            {
                if (_spellCheckerCore.CreateEngine() == false)
                {
                    return;
                }
                _spellCheckerCore.optionsChanged = false;
            }

            _isSpellCheckCompleted = false;

            OnBeforeSpellCheck();

            // _isSpellCheckCompleted was just cleared, so only IsBusy decides here; a busy worker
            // gets the request queued instead of a second RunWorkerAsync, which would throw.
            if (!_backgroundSpellCheckWorker.IsBusy && !_isSpellCheckCompleted)
            {
                _backgroundSpellCheckWorker.RunWorkerAsync(); 
            }
            else 
            {
                // A request made while a cancel is in progress is dropped rather than queued.
                SpellCheckPending = !_backgroundSpellCheckWorker.CancellationPending;
            }
        }

        /// <summary>
        /// Gets text from given html element
        /// </summary>
        /// <param name="ihtmlElement">The html element.</param>
        /// <returns></returns>
        [CLSCompliant(false)]
        protected string GetWordForElement(IHTMLElement ihtmlElement)
        {
            var key = GetKey(ihtmlElement);

            SpellCheckerNode node;

            if (!MisspelledNodes.TryGetValue(key, out node))
            {
                return null;
            }

            return node.Word;
        }

        /// <summary>
        /// Clears the spelling highlight.
        /// </summary>
        /// <param name="clearIgnoreList">if set to <c>true</c> [clear ignore list].</param>
        public void ResetSpellCheck(bool clearIgnoreList = true)
        {
            ThrowIfDisposed();

            // The worker must be stopped before the node list and caches are cleared, since DoWork
            // reads and adds to them.
            AbortSpellCheckOperation();

            try
            {
                OnSpellCheckReset();

                // clear node list
                MisspelledNodes.Clear();
                _spellCheckerCore.replacementCache.Clear();

                if (clearIgnoreList)
                {
                    _spellCheckerCore.sessionWords.Clear();
                }
            }
            catch (Exception)
            {
                SpellCheckPending = false;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Occurs when spell check command is completed.
        /// </summary>
        public event SpellCheckCompleted SpellCheckCompleted
        {
            add { SpellCheckCompletedEvent += value; }
            remove { SpellCheckCompletedEvent -= value; }
        }

        /// <summary>
        /// Occurs when [on before check].
        /// </summary>
        protected virtual void OnBeforeSpellCheck()
        {
        }

        /// <summary>
        /// Occurs when [on clear highlight].
        /// </summary>
        protected virtual void OnSpellCheckReset()
        {
        }

        /// <summary>
        /// Called when [options property changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnOptionPropertyChanged(string propertyName)
        {
        }

        /// <summary>
        /// Options the changed.
        /// </summary>
        protected virtual void OnOptionsChanged()
        {
        }

        /// <summary>
        /// Occurs when a misspelled word is found
        /// </summary>
        [CLSCompliant(false)]
        protected virtual void OnMisspelledWordFound(SpellCheckerNode node, IHTMLTxtRange range)
        {
        }

        /// <summary>
        /// Occurs when a word with a known replacement is found
        /// </summary>
        [CLSCompliant(false)]
        protected virtual void ApplyDictionaryReplacement(IHTMLTxtRange range, string replacementWord)
        {
        }

        [CLSCompliant(false)]
        protected virtual void OnDuplicateWordFound(SpellCheckerNode node, IHTMLTxtRange range)
        {
        }

        /// <summary>
        /// Ons the spell check user action.
        /// </summary>
        /// <param name="actionArgs">The <see cref="SpellingActionEventArgs"/> instance containing the event data.</param>
        protected virtual bool HandleSpellingAction(SpellingActionEventArgs actionArgs)
        {
            if (actionArgs == null)
            {
                throw new ArgumentNullException("actionArgs");
            }

            var isWordAdded = true;

            switch (actionArgs.Action)
            {
                case SpellingActionType.IgnoreAll:
                    AddToIgnoreList(actionArgs.Node.Word);
                    break;

                case SpellingActionType.AddToDictionary:
                    // A word added to the dictionary is also removed from the ignore and replace
                    // lists so they no longer override it; this runs even when adding failed.
                    isWordAdded = AddToDictionary(actionArgs.Node.Word);
                    UnIgnore(actionArgs.Node.Word);
                    RemoveReplace(actionArgs.Node.Word);
                    break;

                case SpellingActionType.ReplaceAll:
                    // The cast throws InvalidCastException if ReplaceAll arrives with plain
                    // SpellingActionEventArgs.
                    var replaceArgs = (ReplaceActionEventArgs)actionArgs;
                    ReplaceAll(actionArgs.Node.Word, replaceArgs.ReplacementWord);
                    break;
            }

            return isWordAdded;
        }

        /// <summary>
        /// Ons the after check completed.
        /// </summary>
        /// <param name="cancelled">if set to <c>true</c> [cancelled].</param>
        protected virtual void OnSpellCheckCompleted(bool cancelled)
        {
            var handler = SpellCheckCompletedEvent;
            if (handler != null)
            {
                var args = new SpellCheckCompletedEventArgs(cancelled);

                handler(this, args);
            }
        }

        /// <summary>
        /// Restarts the spell check when one is pending.
        /// </summary>
        protected void RestartPendingSpellCheck()
        {
            if (SpellCheckPending && !_backgroundSpellCheckWorker.IsBusy)
            {
                _backgroundSpellCheckWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Removes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <exception cref="ArgumentNullException"></exception>
        protected void RemoveNode(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentNullException("key");
            }

            SpellCheckerNode node;

            // Missing keys are ignored, so removing an unknown node is a no-op.
            if (!MisspelledNodes.TryGetValue(key, out node)) return;

            MisspelledNodes.Remove(key);
        }

        /// <summary>
        /// Clears the range.
        /// </summary>
        /// <param name="range">The range.</param>
        [CLSCompliant(false)]
        protected void TrimRangeWhitespace(IHTMLTxtRange range)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            bool isWordExistsBeforeWord = false;

            // moveStart returns -1 while it can step back one character; the loop extends the
            // range left over whitespace until it meets a non-space or the document start.
            while (range.moveStart("Character", -1) == -1)
            {
                if (!char.IsWhiteSpace(range.text, 0))
                {
                    isWordExistsBeforeWord = true;
                    break;
                }
            }

            if (isWordExistsBeforeWord)
            {
                // Gives back the non-space character just reached, so only the word and the
                // whitespace before it are deleted.
                range.moveStart("Character", 1); 
            }

            range.text = string.Empty;
        }

        /// <summary>
        /// Sets the range with specified word.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="replacementWord">The replacement word.</param>
        /// <exception cref="ArgumentNullException">range</exception>
        [CLSCompliant(false)]
        protected void ReplaceRangeText(IHTMLTxtRange range, string replacementWord)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            if (string.IsNullOrEmpty(replacementWord))
            {
                throw new ArgumentNullException("replacementWord");
            }

            range.text = replacementWord;
        }

        /// <summary>
        /// Gets the misspelled word.
        /// </summary>
        /// <param name="ihtmlElement">The ihtml element.</param>
        /// <returns>
        /// Returns misspelled node
        /// </returns>
        [CLSCompliant(false)]
        protected SpellCheckerNode GetNodeForElement(IHTMLElement ihtmlElement)
        {
            var key = GetKey(ihtmlElement);

            SpellCheckerNode node;

            return !MisspelledNodes.TryGetValue(key, out node) ? null : node;
        }

        /// <summary>
        /// Checks that a user dictionary path is set before a word is added to the dictionary.
        /// </summary>
        /// <param name="actionArgs">The <see cref="SpellingActionEventArgs" /> instance containing the event data.</param>
        /// <returns></returns>
        protected bool ValidateUserDictionary(SpellingActionEventArgs actionArgs)
        {
            // Blocks AddToDictionary when the user dictionary is on but no path is set, showing a
            // message instead of failing later.
            if (actionArgs.Action == SpellingActionType.AddToDictionary && Options.DictionaryFile.EnableUserDictionary &&
                String.IsNullOrEmpty(Options.DictionaryFile.UserDictionaryFilePath))
            {
                MessageBox.Show(
                    "SpellCheckOptions.UserDictionaryFilePath is not set with a valid dictionary file \npath. Please set SpellCheckOptions.UserDictionaryFilePath in order to allow users to add \nthe word to users Dictionary. If you do not want to allow users to add word to \nDictionary, you may set SpellCheckOptions.EnableUserDictionary = False");

                return false;
            }

            return true;
        }

        protected virtual SpellCheckControlAction GetSpellingAction(out SpellingActionType? action, out string replacementWord)
        {
            action = null;
            replacementWord = null;

            return SpellCheckControlAction.Continue;
        }

        /// <summary>
        /// Make sure that we only remove the ones we generated, and not the user...
        /// </summary>
        /// <returns></returns>
        [CLSCompliant(false)]
        protected static bool IsSpellCheckElement(IHTMLElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            const string nameAttribute = "Name";
            var nameValue = element.getAttribute(nameAttribute, 0) as string;

            // Only SPAN elements whose Name begins with "__SPELL_CHECK_" count, so spans written
            // by the user are never unwrapped.
            return string.Compare(element.tagName, "SPAN", StringComparison.OrdinalIgnoreCase) == 0 && !string.IsNullOrEmpty(nameValue) && nameValue.StartsWith("__SPELL_CHECK_");
        }

        /// <summary>
        /// Removes the synthetic element.
        /// </summary>
        /// <param name="element">The element.</param>
        [CLSCompliant(false)]
        protected static void UnwrapSpellCheckElement(IHTMLElement element)
        {
            if (!IsSpellCheckElement(element))
            {
                return;
            }

            // Replaces the wrapper with its own content, keeping the text and dropping the span.
            element.outerHTML = element.innerHTML;
        } 
        #endregion

        #region Private Methods
        /// <summary>
        /// Aborts the spell check.
        /// </summary>
        private void AbortSpellCheckOperation()
        {
            // Nothing to wait for when idle; the wait below relies on DoWork setting the monitor
            // event.
            if (!_backgroundSpellCheckWorker.IsBusy) return;

            _backgroundSpellCheckWorker.CancelAsync();

            const int maxWaitTime = 100;

            // Pumps the message loop while waiting, in 100 ms slices, so the UI thread stays
            // responsive and cross-thread calls the worker depends on can still complete.
            while (!_backgroundWorkerMonitorResetEvent.WaitOne(maxWaitTime))
            {
                Application.DoEvents();
            }
        }

        private static bool IsWordValid(string word)
        {
            return !IsNotWord(word) && !IsNotLetter(word);
        }

        /// <summary>
        /// Trim outer single quote from word
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        private string CleanWord(string word)
        {
            // Outer whitespace and then the TrimChars (by default the apostrophe) are stripped
            // from both ends; e.g. " 'word' " becomes "word". Null or empty is returned unchanged.
            return !string.IsNullOrEmpty(word) ? word.Trim().TrimStart(TrimChars).TrimEnd(TrimChars) : word;
        }

        protected static string PrepareHtmlText(string html)
        {
            // Convert html to text
            string resultText = html;

            // Remove new lines since they are not visible in HTML
            resultText = resultText.Replace("\r\n", "");

            // Treat </TD> as a space to prevent joining of the last word in one cell with the beginning word in the following one
            resultText = Regex.Replace(resultText, @"<\s*/\s*TD\s*>", "&nbsp;</td>", RegexOptions.IgnoreCase);


            // Prepopulate uniqueID that will represent placeholder for new line
            var uniqueID = Guid.NewGuid().ToString();
            var newLine = string.Format("<SPAN>{0}</SPAN>", uniqueID);

            // Replace <BR> tag by newLine Placeholder (Other attribute could exists like <BR /> <br > or <BR >
            resultText = Regex.Replace(resultText, @"<\s*BR[^<>]*/{0,1}\s*>", newLine, RegexOptions.IgnoreCase);

            // Replace <\P> tag by newLine Placeholder
            resultText = Regex.Replace(resultText, @"<\s*/\s*P\s*>", newLine + "</p>", RegexOptions.IgnoreCase);

            // </TD></TR> -> Replace newLine
            resultText = Regex.Replace(resultText, @"<\s*/\s*TD\s*>\s*<\s*/\s*TR\s*>", newLine + "</td></tr>", RegexOptions.IgnoreCase);

            // Replace </DIV> tag by newLine Placeholder
            resultText = Regex.Replace(resultText, @"<\s*/\s*DIV\s*>", newLine + "</div>", RegexOptions.IgnoreCase);


            // Extract text from html
            var document = new global::HtmlAgilityPack.HtmlDocument();
            document.LoadHtml(resultText);
            var text = document.DocumentNode.InnerText;

            // Replace uniqueID by new line
            text = text.Replace(uniqueID, Environment.NewLine);

            // Trimmed before entity decoding, so leading or trailing &nbsp; entities survive as
            // non-breaking spaces.
            text = text.Trim();

            // Decode HTML entities i.e. &lt; to '<'
            text = System.Web.HttpUtility.HtmlDecode(text);

            return text;
        }
        #endregion

        #region Methods That Can Be Overridden

        /// <summary>
        /// Ensures the not disposed.
        /// </summary>
        protected void ThrowIfDisposed(string objectName = "SpellCheckerBase")
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException(objectName);
            }
        }

        /// <summary>
        /// Loads the suggestions of a misspelled node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <exception cref="ArgumentNullException">node</exception>
        protected void LoadSuggestions(SpellCheckerNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // Suggestions are fetched once per node and only for misspellings; an engine failure
            // leaves an empty array so callers never see null.
            if (node.Suggestions == null && node.ErrorKind == SpellingErrorKind.MisspelledWord)
            {
                try
                {
                    node.Suggestions = new List<string>(_spellCheckerCore.engine.Suggest(node.Word, GetMaxSuggestionsNumber)).ToArray();
                }
                catch
                {
                }
            }

            if (node.Suggestions == null)
            {
                node.Suggestions = new string[0];
            }
        }
        #endregion

        #region Private/Protected Methods
        /// <summary>
        /// Ignores the misspelled word
        /// </summary>
        /// <param name="word">The word.</param>
        /// <exception cref="ArgumentNullException">word</exception>
        protected void AddToIgnoreList(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                throw new ArgumentNullException("word");
            }

            // Ignore, replace and lookup keys are all upper-cased with the current culture so
            // matching is case-insensitive.
            var key = word.ToUpper();

            if (!_spellCheckerCore.sessionWords.Contains(key))
            {
                _spellCheckerCore.sessionWords.Add(key);
            }
        }

        /// <summary>
        /// Un-ignores the specified word.
        /// </summary>
        /// <param name="word">The word.</param>
        /// <exception cref="ArgumentNullException">word</exception>
        private void UnIgnore(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                throw new ArgumentNullException("word");
            }

            var key = word.ToUpper();

            if (_spellCheckerCore.sessionWords.Contains(key))
            {
                _spellCheckerCore.sessionWords.Remove(key);
            }
        }

        /// <summary>
        /// Replaces all occurrences of specified misspelled word with replacement word.
        /// </summary>
        /// <param name="word">The word.</param>
        /// <param name="replacementWord">The replacement word.</param>
        /// <exception cref="ArgumentNullException">
        /// word
        /// </exception>
        private void ReplaceAll(string word, string replacementWord)
        {
            if (string.IsNullOrEmpty(word))
            {
                throw new ArgumentNullException("word");
            }

            if (string.IsNullOrEmpty(replacementWord))
            {
                throw new ArgumentNullException("replacementWord");
            }

            var key = word.ToUpper();

            // The first replacement registered for a word wins; later ReplaceAll calls for the
            // same word are ignored until RemoveReplace.
            if (!_spellCheckerCore.replacementCache.ContainsKey(key))
            {
                _spellCheckerCore.replacementCache.Add(key, replacementWord);
            }
        }

        /// <summary>
        /// Removes the replace from specified word.
        /// </summary>
        /// <param name="word">The word.</param>
        /// <exception cref="ArgumentNullException">word</exception>
        private void RemoveReplace(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                throw new ArgumentNullException("word");
            }

            var key = word.ToUpper();

            if (_spellCheckerCore.replacementCache.ContainsKey(key))
            {
                _spellCheckerCore.replacementCache.Remove(key);
            }
        }

        /// <summary>
        /// Gets the key of the specified IHTMLElement node.
        /// </summary>
        /// <param name="ihtmlElement">The ihtml element.</param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException">Misspelled word key is null or empty</exception>
        private static string GetKey(IHTMLElement ihtmlElement)
        {
            var key = SpellCheckerNode.GetKey(ihtmlElement);

            if (string.IsNullOrEmpty(key))
            {
                throw new InvalidOperationException("Misspelled word key is null or empty");
            }

            return key;
        } 
        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the DoWork event of the _backgroundSpellCheckWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
        private void _backgroundSpellCheckWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Returning here skips the finally below, so the monitor event is not set; this is
            // safe only while StartSpellCheck guarantees an engine first.
            if (_spellCheckerCore.engine == null)
            {
                return;
            }

            // Reset before any work so an abort issued during this pass waits for it to finish
            // rather than seeing a stale signal.
            _backgroundWorkerMonitorResetEvent.Reset();

            // Cleared at start so a request queued before this pass began does not cause a second,
            // redundant run.
            SpellCheckPending = false;

            try
            {
                PrepareBeforeSpellCheck();

                var textRange = DomDocumentBody.createTextRange();

                var wordIndex = 0;
                var ignoreCharsCounter = 0;

                string previousWord = null;
                // Table HTML is converted to plain text first so that the last word of a cell and
                // the first word of the next cell are not read as one run when counting characters
                // to ignore.
                var htmlSupport = (textRange.htmlText != null) && textRange.htmlText.ToUpper().Contains("<TD");

                // The loop walks the body one MSHTML word unit at a time by advancing textRange's
                // start; preRange is the slice between the old and new start, i.e. the word just
                // passed. Every path leaves by break, so the loop ends when the range empties or
                // on cancel/Break.
                while (true)
                {
                    if (!string.IsNullOrEmpty(textRange.text))
                    {
                        // The ignore-pattern test runs only when no earlier match is still being
                        // consumed; it is matched against the rest of the document from the
                        // current word, so one match can cover several word units.
                        if (ignoreCharsCounter <= 0)
                        {
                            // The counter is derived from text starting at the current range
                            // start, so its offsets line up with the word units that follow.
                            var paragraph = htmlSupport ? PrepareHtmlText(textRange.htmlText) : textRange.text;

                            ignoreCharsCounter = GetCharsToIgnoreCount(paragraph);
                        }

                        var preRange = textRange.duplicate();

                        textRange.moveStart("Word", 1);

                        preRange.setEndPoint("EndToStart", textRange);

                        var isRangeEnded = string.IsNullOrEmpty(textRange.text);

                        if (!_backgroundSpellCheckWorker.CancellationPending)
                        {
                            var spellCheckAction = SpellCheckControlAction.Continue;

                            // An empty slice means moveStart did not advance; skipping it avoids
                            // treating an empty string as a word.
                            if (string.IsNullOrEmpty(preRange.text))
                                continue;

                            var word = CleanWord(preRange.text);

                            var validWord = IsWordValid(word);

                            if (ignoreCharsCounter > 0)
                            {
                                // Each word unit consumed shrinks the counter by its raw length;
                                // e.g. a 15-char e-mail split into "user", "@", "mail", ".", "com"
                                // is skipped over five units until the counter reaches zero or
                                // below.
                                ignoreCharsCounter -= preRange.text.Length;
                            }
                            else if (validWord)
                            {
                                var isMisspelled = false;
                                SpellingActionType? action;
                                string replacementWord;

                                try
                                {
                                    // Avoiding exceptions
                                    isMisspelled = !_spellCheckerCore.engine.Spell(word);
                                }
                                catch
                                {
                                }

                                // IsWordIgnored also returns true for words in the replacement
                                // cache, so a misspelled word with a cached replacement falls
                                // through to the replacement branch.
                                if (isMisspelled && !IsWordIgnored(word))
                                {
                                    #region Mispelled

                                    var containerRange = preRange.duplicate();

                                    // The bounding range can include trailing spaces or quotes;
                                    // findText narrows it to the cleaned word so markup wraps only
                                    // the word. 1073741823 is the count used here for the search
                                    // span; a miss skips the word without counting it.
                                    if (!containerRange.findText(word, 1073741823, 0))
                                        continue;

                                    // A word already wrapped by an earlier pass is reused via its
                                    // element, so its node is kept and marked current instead of
                                    // being added twice.
                                    var node = FindNodeForElement(containerRange.parentElement());

                                    if (node == null)
                                    {
                                        node = AddNode(word);
                                    }
                                    else
                                    {
                                        node.IsActual = true;

                                        if (node.ErrorKind != SpellingErrorKind.MisspelledWord)
                                        {
                                            node.ErrorKind = SpellingErrorKind.MisspelledWord;
                                        }
                                    }

                                    node.WordIndex = wordIndex;

                                    OnMisspelledWordFound(node, containerRange);

                                    spellCheckAction = GetSpellingAction(out action, out replacementWord);

                                    #endregion
                                }
                                else if (_spellCheckerCore.replacementCache.ContainsKey(word))
                                {
                                    var rangeDup = preRange.duplicate();

                                    if (rangeDup.findText(word, 1073741823, 0))
                                    {
                                        replacementWord = _spellCheckerCore.replacementCache[word];

                                        ApplyDictionaryReplacement(rangeDup, replacementWord);
                                    }
                                }
                                else if (!IsWordIgnored(word) && string.Equals(previousWord, word, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    var containerRange = preRange.duplicate();

                                    if (!containerRange.findText(word, 1073741823, 0))
                                        continue;

                                    var node = FindNodeForElement(containerRange.parentElement());

                                    if (node == null)
                                    {
                                        node = AddNode(word, SpellingErrorKind.DuplicateWord);
                                    }
                                    else
                                    {
                                        node.IsActual = true;

                                        if (node.ErrorKind != SpellingErrorKind.DuplicateWord)
                                        {
                                            node.ErrorKind = SpellingErrorKind.DuplicateWord;
                                        }
                                    }

                                    node.WordIndex = wordIndex;

                                    OnDuplicateWordFound(node, preRange);

                                    spellCheckAction = GetSpellingAction(out action, out replacementWord);
                                }

                                // Break from the derived class's prompt stops the whole pass and
                                // marks it cancelled, which also clears any pending restart.
                                if (spellCheckAction == SpellCheckControlAction.Break)
                                {
                                    e.Cancel = true;
                                    break;
                                }
                            }

                            // Words skipped by the action are not counted and do not become
                            // previousWord, so skipping does not shift later indexes or trigger a
                            // duplicate.
                            if (validWord && spellCheckAction != SpellCheckControlAction.SkipWord)
                            {
                                wordIndex++;
                                previousWord = word;
                            }

                            // Tested only after handling the word, so the final word of the
                            // document is still checked.
                            if (isRangeEnded)
                            {
                                break;
                            }

                            continue;
                        }
                        else
                        {
                            e.Cancel = true;
                            break;
                        }
                    }

                    break;
                }

                if (e.Cancel)
                {
                    // A cancelled pass drops any queued restart so that RunWorkerCompleted does
                    // not start it again.
                    SpellCheckPending = false;
                }
            }
            catch
            {
                SpellCheckPending = false;
            }
            finally
            {
                // Set on every exit path; AbortSpellCheckOperation waits on this event and would
                // loop forever without it.
                _backgroundWorkerMonitorResetEvent.Set();
            }
        }

        /// <summary>
        /// Check if the string contains characters that should cause it to be omitted from a SpellCheck.
        /// </summary>
        /// <param name="word">The string to analyze.</param>
        /// <returns>
        ///   <c>true</c> if the string should be excluded from SpellCheck; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsNotLetter(string word)
        {
            if (string.IsNullOrEmpty(word)) return false;

            var punctuation = new[] { '$', '+', '=', '<', '>', '^', '`', '|', '~' };

            // Only the first character is tested; e.g. "+abc" is skipped but "ab+c" is not.
            return Array.Exists(punctuation, c => c == word[0]);
        }

        private SpellCheckerNode AddNode(string word, SpellingErrorKind error = SpellingErrorKind.MisspelledWord)
        {
            var newNode = new SpellCheckerNode(word, error);

            // Add throws if a node with the same key already exists.
            MisspelledNodes.Add(newNode.Key, newNode);

            return newNode;
        }

        /// <summary>
        /// Check if the word is "not a word".
        /// </summary>
        /// <param name="word">The word.</param>
        /// <returns></returns>
        private static bool IsNotWord(string word)
        {
            // Rejects empty text and units starting with whitespace, a separator or punctuation,
            // except a leading apostrophe.
            return string.IsNullOrEmpty(word) || Char.IsWhiteSpace(word, 0) ||
                   // don't spell check single quotes at the beginning of a word
                   (Char.IsPunctuation(word, 0) && word[0] != '\'') ||
                   Char.IsSeparator(word, 0);
        }

        /// <summary>
        /// Determines whether the specified word is ignored.
        /// </summary>
        /// <param name="word">The word.</param>
        private bool IsWordIgnored(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                throw new ArgumentNullException("word");
            }

            var key = word.ToUpper();

            return _spellCheckerCore.sessionWords.Contains(key) || _spellCheckerCore.replacementCache.ContainsKey(key);
        }

        /// <summary>
        /// Gets the count of chars to ignore by examine against the regex.
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        private int GetCharsToIgnoreCount(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                return 0;
            }

            /* Ensures that the input string never matches a string larger than 200 characters. This limitation is needed to 
             * guard against a SpellCheck failure in some conditions due to the use of the .NET framework regular expressions.*/
            const int ignoredCharactersCount = 200;
            // Only the first 200 characters are matched, which caps the number of chars one match
            // can skip at 200.
            if (word.Length > ignoredCharactersCount)
            {
                word = word.Substring(0, ignoredCharactersCount);
            }

            int charsToIgnore;

            // Pure numbers are always skipped; the other patterns apply only when their option is
            // on. Order matters: the first match decides the count.
            if (CheckRegexMatch(word, _numberWordRegex, out charsToIgnore))
            {
                return charsToIgnore;
            }

            if (Options.IgnoreEmails && CheckRegexMatch(word, _emailRegex, out charsToIgnore))
            {
                return charsToIgnore;
            }

            if (Options.IgnoreUrls && CheckRegexMatch(word, _urlRegex, out charsToIgnore))
            {
                return charsToIgnore;
            }

            if (Options.IgnoreHtml && CheckRegexMatch(word, _htmlRegex, out charsToIgnore))
            {
                return charsToIgnore;
            }

            if (Options.IgnoreWordsWithNumbers && CheckRegexMatch(word, _wordWithNumbersRegex, out charsToIgnore))
            {
                return charsToIgnore;
            }

            if (Options.IgnoreAllCapsWords && CheckRegexMatch(word, _capsWordRegex, out charsToIgnore))
            {
                return charsToIgnore;
            }

            return 0;
        }

        /// <summary>
        /// Checks the regex match.
        /// </summary>
        /// <param name="word">The source word.</param>
        /// <param name="regex">The regular expression.</param>
        /// <param name="charsToIgnoreCount">The chars to ignore count.</param>
        /// <returns>
        /// Returns whether the specified match is valid
        /// </returns>
        private static bool CheckRegexMatch(string word, Regex regex, out int charsToIgnoreCount)
        {
            var match = regex.Match(word);

            if (match.Success)
            {
                var val = match.Value;

                // Trailing whitespace is excluded from the count; e.g. "<b> " from the HTML
                // pattern counts 3, not 4.
                var trimmedValue = val.TrimEnd();

                charsToIgnoreCount = trimmedValue.Length;

                return true;
            }

            charsToIgnoreCount = 0;

            return false;
        }

        #region Worker Events
        /// <summary>
        /// Handles the RunWorkerCompleted event of the _backgroundSpellCheckWorker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
        private void _backgroundSpellCheckWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After disposal the editor references are null, so no events or restarts fire.
            if (_isDisposed) return;

            // Only an uncancelled pass counts as complete; Break and abort both leave it false.
            _isSpellCheckCompleted = !e.Cancelled;

            OnSpellCheckCompleted(e.Cancelled);

            // Runs on completion so a request made while the worker was busy starts now.
            RestartPendingSpellCheck();
        }

        #endregion



        #region Event Handlers

        /// <summary>
        /// Handles the PropertyChanging event of the options.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangingEventArgs"/> instance containing the event data.</param>
        private static void Options_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
        }

        /// <summary>
        /// Handles the PropertyChanged event of the options.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void Options_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string[] properties = { "DictionaryFile", "SpellChecker", "CustomSpellCheckerEngine" };

            // Only these options change the engine; they flag it for rebuild on the next start or
            // dictionary add.
            if (Array.Exists(properties, s => s == e.PropertyName))
            {
                _spellCheckerCore.optionsChanged = true;
            }

            OnOptionPropertyChanged(e.PropertyName);
        }
        #endregion

        /// <summary>
        /// Sets the spell checker option.
        /// </summary>
        /// <param name="option">The ISpellCheckerOption value.</param>
        private void SetSpellCheckerOption(ISpellCheckerOption option)
        {
            // Handlers are moved from the old options object to the new one so the old one no
            // longer raises rebuilds.
            if (_iSpellCheckerOptions != null)
            {
                _iSpellCheckerOptions.PropertyChanging -= new PropertyChangingEventHandler(Options_PropertyChanging);
                _iSpellCheckerOptions.PropertyChanged -= new PropertyChangedEventHandler(Options_PropertyChanged);
            }

            _iSpellCheckerOptions = option;

            _iSpellCheckerOptions.PropertyChanging += Options_PropertyChanging;
            _iSpellCheckerOptions.PropertyChanged += Options_PropertyChanged;

            _spellCheckerCore.Options = option;

            OnOptionsChanged();
        }

        /// <summary>
        /// Adds the ignored word to the custom dictionary.
        /// </summary>
        /// <param name="word">The word to be added in the custom dictionary.</param>
        /// <returns>
        /// Returns whether the word was added to the user dictionary
        /// </returns>
        private bool AddToDictionary(string word)
        {
            if (!Options.DictionaryFile.IsUserDictionaryAvailable)
            {
                return false;
            }

            // A pending option change is applied before writing, so the word goes to the currently
            // configured dictionary.
            if (_spellCheckerCore.optionsChanged)
            {
                if (_spellCheckerCore.CreateEngine() == false)
                {
                    return false;
                }
                _spellCheckerCore.optionsChanged = false;
            }

            try
            {
                _spellCheckerCore.engine.AddToUserDictionary(word);

                return true;
            }
            catch (DirectoryNotFoundException)
            {
                MessageBox.Show("User dictionary path is not valid");
            }
            catch (UnauthorizedAccessException)
            {
                //A special instruction for low level permissions. 
                MessageBox.Show(
                    string.Format("File cannot be created/updated at this path '{0}' due to permission restriction", _iSpellCheckerOptions.DictionaryFile.UserDictionaryFilePath));
            }

            return false;
        }

        /// <summary>
        /// Marks all known nodes as not actual before a new pass.
        /// </summary>
        private void PrepareBeforeSpellCheck()
        {
            foreach (var pair in MisspelledNodes)
            {
                pair.Value.IsActual = false;
            }
        }
        #endregion
        #region IDisposable implementation

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            // Repeat calls do nothing; the finalizer path skips OnDisposing, leaving the worker
            // and engine to their own cleanup.
            if (_isDisposed)
            {
                return;
            }

            if (disposing)
            {
                // Runs while the editor references are still set, since aborting the pass may wait
                // on the worker.
                OnDisposing(); 
            }

            // References are dropped after the worker is stopped; IsEditorAttached then returns
            // false.
            _ihtmlDoc = null;
            _htmlDoc = null;
            _docEditor = null;
            SpellCheckPending = false;
            _isDisposed = true;
        }

        /// <summary>
        /// Called when the spell checker is being disposed
        /// </summary>
        protected virtual void OnDisposing()
        {
            if (_iSpellCheckerOptions != null)
            {
                _iSpellCheckerOptions.PropertyChanging -= Options_PropertyChanging;
                _iSpellCheckerOptions.PropertyChanged -= Options_PropertyChanged;
            }

            AbortSpellCheckOperation();
            _backgroundSpellCheckWorker.Dispose();


            if (_spellCheckerCore.engine != null)
            {
                _spellCheckerCore.engine.Dispose();
                _spellCheckerCore.engine = null;
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="SpellCheckerBase"/> class.
        /// </summary>
        ~SpellCheckerBase()
        {
            Dispose(false);
        }

        #endregion

        protected enum SpellCheckControlAction
        {
            Continue = 0,
            Break = 1,
            SkipWord = 2
        }
    }
}
