using System;
using System.Linq;
using mshtml;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Threading;
using Grid;
using SpellCheckInlineUi;
using QuadeTia.HtmlEditorControl.Algorithms.SpellCheck;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;
using QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;

namespace EditorDomHelpers
{
    // interactive version of SpellCheckBase
    internal sealed class InteractiveSpellChecker : QuadeTia.HtmlEditorControl.Algorithms.SpellCheck.SpellCheckerBase
    {
        #region Private fields

        /// <summary>Context of the UI thread the checker was created on</summary>
        private readonly SynchronizationContext uiContext;

        /// <summary>Reference to the dialog to show spelling actions</summary>
        private ISpellCheckerDialog spellCheckerDialog;

        /// <summary>Related inline spell checker whose word marks are updated after dialog actions</summary>
        private readonly InlineSpellChecker inlineSpellChecker;

        /// <summary>Whether or not the check has been broken</summary>
        private bool isCheckBroken;

        /// <summary>Synchronization object between SpellCheckerService and and related spell checker dialog control</summary>
        private readonly AutoResetEvent actionEvent;

        /// <summary>Passed from the dialog last spell checking action type</summary>
        private SpellingActionType lastAction;
        
        /// <summary>Passed from the dialog replacement word in case of replace action</summary>
        private string lastReplacementWord;

        /// <summary>Regex to look for words</summary>
        private readonly Regex wordRegex = new Regex("\\b[\\w']+\\b", RegexOptions.Compiled);
        #endregion

        #region ctor
        /// <param name="spellCheckerDialog">User can provide custom implementation derived from ISpellCheckerDialog to display spelling actions control</param>
        /// <param name="relatedInlineSpellChecker">Inline spell checker to keep in sync with dialog actions</param>
        public InteractiveSpellChecker(
            WebBrowser editor, SpellCheckerCore spellCheckerCore, ISpellCheckerOption options,
            ISpellCheckerDialog spellCheckerDialog = null, InlineSpellChecker relatedInlineSpellChecker = null)
            : base(editor, spellCheckerCore, options)
        {
            // synchronization
            uiContext = SynchronizationContext.Current;
            
            // inter-thread synchronization
            actionEvent = new AutoResetEvent(false);

            // set spell check dialog
            SpellCheckerDialog = spellCheckerDialog;

            // May be null; then dialog actions leave inline word marks untouched.
            inlineSpellChecker = relatedInlineSpellChecker;
        }
        #endregion

        #region Public interface
        public ISpellCheckerDialog SpellCheckerDialog
        {
            get { return spellCheckerDialog; }
            set
            {
                ThrowIfDisposed("InteractiveSpellChecker");

                // Re-assigning the same dialog would otherwise unsubscribe and resubscribe it,
                // with no effect except extra work.
                if (spellCheckerDialog == value) return;

                // The old dialog is detached first so that a replaced dialog can no longer drive
                // this checker through its events.
                UnsubscribeDialog(spellCheckerDialog);
                spellCheckerDialog = value;
                SubscribeDialog(value);
            }
        }
        #endregion
        #region Overriden
        protected override int? GetMaxSuggestionsNumber
        {
            // Dialog suggestions are limited by their own option, which may be null for no limit.
            get { return Options.MaxSuggestionsForDialogs; }
        } 
        protected override void OnDisposing()
        {
            base.OnDisposing();
            // Runs after base disposal so the dialog stops raising actions into a disposed
            // checker.
            UnsubscribeDialog(SpellCheckerDialog);
        }

        // here we show the dialog or hide it (based on user options)
        protected override void OnBeforeSpellCheck()
        {
            base.OnBeforeSpellCheck();

            // reset state
            isCheckBroken = false;
            // Clears any signal left from a previous run so the worker waits for a fresh user
            // action.
            actionEvent.Reset();

            // An already visible dialog is reused; only a hidden one is shown modally here.
            if (spellCheckerDialog == null || spellCheckerDialog.Visible) return;

            // Any result other than OK counts as a break, for example closing the dialog.
            isCheckBroken = spellCheckerDialog.ShowDialog() != DialogResult.OK;
            if (isCheckBroken)
            {
                // Releases a worker that may be blocked in GetSpellingAction so it can read the
                // break flag and stop.
                actionEvent.Set();
                ResetSpellCheck(false);
                return;
            }
        }
        protected override void ApplyDictionaryReplacement(IHTMLTxtRange range, string replacement)
        {
            // The text is replaced before the wrapper element is removed, so the unwrap sees the
            // new word.
            ReplaceRangeText(range, replacement);
            // we should notify DOM infrastructure that we had made changes of host 
            QuadeTia.HtmlEditorControl.Algorithms.SpellCheck.SpellCheckerBase.UnwrapSpellCheckElement(range.parentElement());
            base.ApplyDictionaryReplacement(range, replacement);
        }
        #endregion

        #region Private helpers
        private static void SelectWord(SpellCheckerNode node, IHTMLTxtRange range)
        {
            // A null range is allowed and only skips selection; a null node is not.
            if (node == null) 
                throw new ArgumentNullException("node");
            // move cursor position and select
            // if there is no more content in the document html body - just go on
            if (range != null && range.findText(node.Word, 1073741823, 0))
            {
                range.select();
                range.scrollIntoView(true);
            }
        }

        /// <summary>
        /// Raised once the dialog is ready; checking is deferred until then so the first word can
        /// be shown in it.
        /// </summary>
        private void OnDialogLoaded(object sender, EventArgs e)
        {
            // Asynchronous call to BeginInvoke() on the dialog may hold the call until dialog will be shown
            // DoEvents in beginning of the method will make it call faster.
            // We can't do DoEvents in document completed handler because of may have timing problems with editor multipage navigation
            Application.DoEvents();

            // all initialization job was done, now we can go on
            SpellCheckPending = true;
            // Starts the check that was held back while the dialog loaded.
            RestartPendingSpellCheck();
        }
        private void SubscribeDialog(ISpellCheckerDialog dialog)
        {
            if (dialog == null) return;
            
            // subscribe to dialog events
            dialog.DialogLoaded += OnDialogLoaded;
            dialog.SpellingActionRequested += OnSpellingActionRequested;
        }
        private void UnsubscribeDialog(ISpellCheckerDialog dialog)
        {
            if (dialog == null) 
                return;
            
            // unsubscribe from dialog events
            dialog.DialogLoaded -= OnDialogLoaded;
            dialog.SpellingActionRequested -= OnSpellingActionRequested;
        }
        private void OnSpellingActionRequested(object sender, SpellingActionEventArgs e)
        {
            HandleSpellingAction(e);
        }
        /// <summary>
        /// Called from the checking thread; Send blocks until the UI thread has updated the dialog,
        /// so the range is not changed meanwhile.
        /// </summary>
        private void UpdateDialog(SpellCheckerNode node, IHTMLTxtRange range)
        {
            // if we have no dialog to update, we shouldn't make expensive interop calls -> leave the method
            if (SpellCheckerDialog == null) return;

            // prepare args to update
            var state = new UpdateSpellCheckerDialogArgs(node, range);

            // prepared args could be updated on another thread
            uiContext.Send(UpdateDialogCallback, state);
        }
        private void UpdateDialogCallback(object state)
        {
            var args = (UpdateSpellCheckerDialogArgs)state;
            
            var currentNode = args.Node; 
            // Works on a copy so that collapsing and moving it leaves the caller's range as it
            // was.
            var currentWordRange = args.CurrentWordRange.duplicate();

            // let's count number of misspelled words; do an experiment
            currentWordRange.collapse(true);
            // Extends the copy back to the start of the document, so its text is everything before
            // the current word.
            currentWordRange.moveStart("Character", -0x7fffffff);
            string dialogDocumentText = currentWordRange.text ?? ""; // we should care of nulls here
            
            var regex = new Regex(Regex.Escape(currentNode.Word)); // some words can have special symbols
            // Counts how often the word occurs before the current one; for example 2 earlier
            // matches give index 2, the third occurrence.
            int numMisspelledWords = regex.Matches(dialogDocumentText).Count;
            
            string iteratorDocText = DomDocument.body.innerHTML;
            iteratorDocText = QuadeTia.HtmlEditorControl.Algorithms.SpellCheck.SpellCheckerBase.PrepareHtmlText(iteratorDocText);

            // A null prepared text leaves the dialog as it was.
            if (iteratorDocText == null) return;

            var iteratorMisspelledWords = regex.Matches(iteratorDocText);

            // If the prepared text has no occurrence at that index, the dialog is not moved, so it
            // never points at a wrong match.
            if (iteratorMisspelledWords.Count <= numMisspelledWords)
            {
                return;
            }
            
            // position on proper word currently being checked
            SpellCheckerDialog.DocumentText = iteratorDocText;
            // Maps the word into the dialog's text, whose offsets differ from the DOM range.
            currentNode.TextPosition = iteratorMisspelledWords[numMisspelledWords].Index;
            SpellCheckerDialog.WordCount = wordRegex.Matches(SpellCheckerDialog.DocumentText).Count;
            SpellCheckerDialog.SetCurrentNode(currentNode, args.CurrentWordRange);
        } 
        
        /// <summary>
        /// Runs on both normal completion and cancellation.
        /// </summary>
        protected override void OnSpellCheckCompleted(bool canceled)
        {
            base.OnSpellCheckCompleted(canceled);

            // Cleared here so further dialog actions and found-word callbacks see a finished
            // check.
            SpellCheckPending = false;

            if (IsSpellCheckCompleted)
            {
                // we risk to have abnormal thread state if quitting without this call
                // in case of dialog being shown
                if (SpellCheckerDialog != null)
                {
                    // Releases a worker still waiting for an action before the dialog is closed.
                    actionEvent.Set();
                    SpellCheckerDialog.Close(false);
                }

                if (Options.AlertComplete)
                {
                    // Message boxes must be shown on the UI thread, so this blocks until it
                    // returns.
                    uiContext.Send(ShowCompleteAlert, null);
                }
            }
            
            // clear highlight when spellchecking is completed or cancelled
            if (DomDocument != null && DomDocument.selection != null)
            {
                // Removes the selection of the last checked word.
                DomDocument.selection.empty();
            }
        }
        #endregion
        #region Abstract implementation
        protected override SpellCheckerNode FindNodeForElement(object element)
        {
            // The interactive checker finds words by text search, not by element, so it has no
            // node per element.
            return null;
        }

        protected override void OnMisspelledWordFound(SpellCheckerNode node, IHTMLTxtRange range)
        {
            base.OnMisspelledWordFound(node, range);

            // The check may have ended on another thread while this call was running; the dialog
            // must then not be updated.
            if (IsSpellCheckCompleted) // possible if method was running in other thread and SpellCheckPending flag was altered
                return;

            // Suggestions are loaded before the dialog update so it can show them.
            LoadSuggestions(node);
            
            // change selection on the dom
            SelectWord(node, range);
            
            // notify dialog
            UpdateDialog(node, range);
        }

        protected override void OnDuplicateWordFound(SpellCheckerNode node, IHTMLTxtRange range)
        {
            base.OnDuplicateWordFound(node, range);

            if (IsSpellCheckCompleted) // possible if method was running in other thread and SpellCheckPending flag was altered
                return;

            SelectWord(node, range);
            
            // notify interactive dialog
            UpdateDialog(node, range);
        }

        protected override bool HandleSpellingAction(SpellingActionEventArgs e)
        {
            if (IsSpellCheckCompleted) // possible if method was running in other thread and SpellCheckPending flag was altered
                return false; 
            
            bool continueWithNextWord;

            // When the user dictionary check refuses the action, the word is left alone and
            // checking stops.
            bool changeWord = ValidateUserDictionary(e);
            if (changeWord)
            {
                // Stored for GetSpellingAction, which the waiting worker reads after the event is
                // set.
                lastAction = e.Action;
                // cache method call result depending on user-action: true - continue spell checking process, false - stop it.
                continueWithNextWord = base.HandleSpellingAction(e);

                switch (e.Action)
                {
                    case SpellingActionType.Delete:
                        // Removes whitespace left around the deleted word.
                        TrimRangeWhitespace(e.CurrentWordRange);
                        break;
                        
                    case SpellingActionType.Replace:
                    case SpellingActionType.ReplaceAll:
                        var replacementWord = ((ReplaceActionEventArgs)e).ReplacementWord;
                        // Stored so the worker can apply the same replacement to later matches.
                        lastReplacementWord = replacementWord;
                        ReplaceRangeText(e.CurrentWordRange, replacementWord);
                        break;
                }
                
                if (inlineSpellChecker != null)
                {
                    switch (e.Action)
                    {
                        case SpellingActionType.IgnoreAll :
                        case SpellingActionType.AddToDictionary :
                        case SpellingActionType.ReplaceAll :
                            // Marks are removed only when the action went through; for these
                            // actions every inline mark of the word is out of date.
                            if (continueWithNextWord)
                            {
                                inlineSpellChecker.RemoveWordMarks(e.Node.Word);
                            }    
                            break;

                        default:
                            // update nodes detail information, after spell check change.
                            // and dont check for nodes if the word is deleted.
                            if ((e.Action != SpellingActionType.Delete) && continueWithNextWord)
                            { 
                                QuadeTia.HtmlEditorControl.Algorithms.SpellCheck.SpellCheckerBase.UnwrapSpellCheckElement(e.CurrentWordRange.parentElement());
                            }
                            break;
                    }
                }

                // remove node[word] from the collection; 'continueWithNextWord' and 'changeWord' can be false
                RemoveNode(e.Node.Key);
            }
            else
            {
                lastAction = SpellingActionType.Ignore;
                continueWithNextWord = false;
            }
            
            // continue with the next task
            actionEvent.Set();
            return continueWithNextWord;
        }

        protected override QuadeTia.HtmlEditorControl.Algorithms.SpellCheck.SpellCheckerBase.SpellCheckControlAction GetSpellingAction(out SpellingActionType? action, out string replacement)
        {
            // Blocks the checking thread until the dialog reports an action or the check is
            // broken.
            actionEvent.WaitOne();

            action = lastAction;
            replacement = lastReplacementWord;
            
            if (isCheckBroken)
                return SpellCheckControlAction.Break;

            // After a delete the word no longer exists in the text, so the checker skips it
            // instead of moving past it.
            return (lastAction == SpellingActionType.Delete ? SpellCheckControlAction.SkipWord : SpellCheckControlAction.Continue);
        }

        private void ShowCompleteAlert(object state)
        {
            MessageBox.Show(Options.CompleteAlertMessage);
        }
        #endregion
    }
}
