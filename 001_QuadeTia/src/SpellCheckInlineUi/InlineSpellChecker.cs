namespace SpellCheckInlineUi
{
    #region Usings

    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using App.TableCellStyles;
    using EditorDomHelpers;
    using Grid;
    using mshtml;
    using QuadeTia.HtmlEditorControl.Algorithms;
    using QuadeTia.HtmlEditorControl.Algorithms.SpellCheck;
    using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
    using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;
    using QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions;

    #endregion

    /// <summary>
    /// Represents a class for Inline Spell Checker.
    /// </summary>
    internal sealed class InlineSpellChecker : SpellCheckerBase
    {
        #region Fields

        /// <summary>
        /// Region limited members.
        /// </summary>
        private readonly EditorLimitedMembers editorLimitedMembers;

        /// <summary>
        /// Html element right clicked.
        /// </summary>
        private IHTMLElement filteredHtmlElement;

        /// <summary>
        /// Context menu to render spelling error menu.
        /// </summary>
        private readonly ContextMenuStrip contextMenuStrip;

        /// <summary>
        /// Add to dictionary menu item.
        /// </summary>
        private readonly ToolStripMenuItem addToDictionaryToolStripMenuItem;

        /// <summary>
        /// Ignore menu item.
        /// </summary>
        private readonly ToolStripMenuItem ignoreToolStripMenuItem;

        /// <summary>
        /// Ignore all menu item.
        /// </summary>
        private readonly ToolStripMenuItem ignoreAllToolStripMenuItem;

        /// <summary>
        /// Delete menu item.
        /// </summary>
        private readonly ToolStripMenuItem deleteToolStripMenuItem;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InlineSpellChecker"></see> class.
        /// </summary>
        /// <param name="editorMembers">The editor members.</param>
        /// <param name="spellCheckerCore">The spell checker core.</param>
        /// <param name="options">The options.</param>
        public InlineSpellChecker(
            EditorLimitedMembers editorMembers,
            SpellCheckerCore spellCheckerCore,
            ISpellCheckerOption options)
            : base(editorMembers.EditorWebBrowser, spellCheckerCore, options)
        {
            this.editorLimitedMembers = editorMembers;

            this.contextMenuStrip = new ContextMenuStrip();
            this.addToDictionaryToolStripMenuItem = new ToolStripMenuItem();
            this.addToDictionaryToolStripMenuItem.Click += new EventHandler(this.toolStripMenuItem_Click);
            this.ignoreToolStripMenuItem = new ToolStripMenuItem();
            this.ignoreToolStripMenuItem.Click += new EventHandler(this.ignoreToolStripMenuItem_Click);
            this.ignoreAllToolStripMenuItem = new ToolStripMenuItem();
            this.ignoreAllToolStripMenuItem.Click += new EventHandler(this.ignoreAllToolStripMenuItem_Click);
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);

            this.Document.ContextMenuShowing += this.htmlElement_ContextMenuShowing;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Removes spell check error.
        /// </summary>
        public void RecheckCurrentWord()
        {
            this.ThrowIfDisposed("InlineSpellChecker");
            var activeElement = MshtmlHelper.GetSelectedElement(this.DomDocument);
            if (activeElement != null && IsSpellCheckElement(activeElement))
            {
                // The key is read before unwrapping, since the name attribute is gone with the
                // span.
                var node = (string)activeElement.getAttribute("Name", 0);
                UnwrapSpellCheckElement(activeElement);

                this.RemoveNode(node);
            }
        }

        /// <summary>
        /// Removes the spell check errors which has the specified word.
        /// </summary>
        /// <param name="word">The word.</param>
        /// <exception cref="ArgumentNullException">Thrown when word is null or empty.</exception>
        public void RemoveWordMarks(string word)
        {
            // An empty word is rejected as well as null, and both throw ArgumentNullException.
            if (string.IsNullOrEmpty(word))
            {
                throw new ArgumentNullException("word");
            }

            // The check and match are done per span, so a word may carry several marks and all of
            // them are unwrapped.
            foreach (IHTMLElement item in (IHTMLElementCollection)this.DomDocument.all.tags("SPAN"))
            {
                if (IsSpellCheckElement(item) &&
                    string.Equals(this.GetWordForElement(item), word, StringComparison.CurrentCultureIgnoreCase))
                {
                    UnwrapSpellCheckElement(item);
                }
            }
        }

        /// <summary>
        /// Removes the spell check error if focused.
        /// </summary>
        public void RecheckSelection()
        {
            var domDocument = this.DomDocument;
            if (domDocument == null)
            {
                return;
            }

            var selection = domDocument.selection;
            if (selection == null)
            {
                return;
            }

            var range = selection.createRange() as IHTMLTxtRange;
            if (range == null)
            {
                return;
            }

            // get the selected element.
            var parent = range.parentElement();

            if (parent == null)
            {
                return;
            }
            
            // Caret offset and selection length are captured before unwrapping changes the DOM, so
            // the selection can be restored afterwards.
            var absCaretIndex = CaretManipulator.GetCaretOffset(this.DomDocument);
            var selectionLength = SelectionHelper.GetSelectionLength(this.DomDocument);

            var anyErrorFixed = false;
            if (IsSpellCheckElement(parent))
            {
                // remove it from control.
                var node = (string)parent.getAttribute("Name", 0);
                UnwrapSpellCheckElement(parent);
                this.RemoveNode(node);
                anyErrorFixed = true;
            }
            else
            {
                var col = range.parentElement().all as IHTMLElementCollection;
                if (col == null)
                {
                    return;
                }

                var things = col.tags("SPAN") as IHTMLElementCollection;
                if (things == null)
                {
                    return;
                }

                var otherRange = range.duplicate();

                foreach (IHTMLElement item in things)
                {
                    otherRange.moveToElementText(item);

                    // A mark counts as touched when the selection starts before the mark ends and
                    // ends after the mark starts, i.e. the two overlap.
                    if (IsSpellCheckElement(item) && range.compareEndPoints("StartToEnd", otherRange) < 0 && range.compareEndPoints("EndToStart", otherRange) > 0)
                    {
                        var node = (string)item.getAttribute("Name", 0);
                        this.RemoveNode(node);
                        UnwrapSpellCheckElement(item);
                        anyErrorFixed = true;
                    }
                }
            }
            
            if (anyErrorFixed)
            {
                // The caret is restored only when the DOM was changed.
                CaretManipulator.SelectRange(this.DomDocument, absCaretIndex, selectionLength, this.editorLimitedMembers.FocusCtrlMethod);
            }
        }

        #endregion

        #region Protected Properties

        /// <summary>
        /// Gets the maximum suggestions number for web spell check service.
        /// </summary>
        protected override int? GetMaxSuggestionsNumber
        {
            get
            {
                return this.Options.MaxSuggestionsForInlineChecking;
            }
        }

        #endregion

        #region Protected Methods
        
        /// <summary>
        /// Resets the spell checking and removes all error marks.
        /// </summary>
        protected override void OnSpellCheckReset()
        {
            base.OnSpellCheckReset();
            this.Init();
        }

        /// <summary>
        /// Called when an option property is changed.
        /// </summary>
        /// <param name="actionName">Name of the changed property.</param>
        protected override void OnOptionPropertyChanged(string actionName)
        {
            base.OnOptionPropertyChanged(actionName);

            if (actionName == "InlineSpellCheckMisSpelledWordCSS")
            {
                this.UpdateErredStyle(this.Options.InlineSpellCheckMisSpelledWordCSS);
            }
        }

        /// <summary>
        /// Adds the spell checker node.
        /// </summary>
        /// <param name="spellCheckerNode">The spell checker node.</param>
        /// <param name="currentWordRange">The currentWordRange.</param>
        protected override void OnMisspelledWordFound(SpellCheckerNode spellCheckerNode, IHTMLTxtRange currentWordRange)
        {
            base.OnMisspelledWordFound(spellCheckerNode, currentWordRange);

            // Misspelled words can be reported off the UI thread, and MSHTML ranges must be
            // changed on the editor's thread, so the marking is marshalled with Invoke. Invoke
            // blocks until the mark is placed.
            this.Editor.Invoke(new SpellNodeHandler(this.CoreAddSpellCheckerNode), new object[] { spellCheckerNode, currentWordRange });
        }

        /// <summary>
        /// Marks a duplicate word.
        /// </summary>
        /// <param name="spellCheckerNode">The spell checker node.</param>
        /// <param name="currentWordRange">The currentWordRange.</param>
        protected override void OnDuplicateWordFound(SpellCheckerNode spellCheckerNode, IHTMLTxtRange currentWordRange)
        {
            base.OnDuplicateWordFound(spellCheckerNode, currentWordRange);

            // Duplicate words get the same span mark as misspellings; the node's ErrorKind decides
            // which menu they get.
            this.Editor.Invoke(new SpellNodeHandler(this.CoreAddSpellCheckerNode), new object[] { spellCheckerNode, currentWordRange });
        }

        /// <summary>
        /// Handles the spelling action.
        /// </summary>
        /// <param name="spellingActionEventArgs">An <see cref="SpellingActionEventArgs" /> that contains the event data.</param>
        /// <returns><c>true</c> if success, <c>false</c> otherwise.</returns>
        protected override bool HandleSpellingAction(SpellingActionEventArgs spellingActionEventArgs)
        {
            if (!this.ValidateUserDictionary(spellingActionEventArgs))
            {
                return false;
            }

            // Every action below works on the word's range, so without one the action is refused.
            if (spellingActionEventArgs.CurrentWordRange == null)
            {
                return false;
            }

            var result = base.HandleSpellingAction(spellingActionEventArgs);

            // The base handler runs first; its result controls whether the marks for IgnoreAll and
            // AddToDictionary are removed.
            switch (spellingActionEventArgs.Action)
            {
                case SpellingActionType.Ignore:
                    // Ignore affects only this occurrence, so other marks for the word stay.
                    this.AddToIgnoreList(spellingActionEventArgs.Node.Word);
                    break;
                case SpellingActionType.IgnoreAll:
                case SpellingActionType.AddToDictionary:
                    if (result)
                    {
                        // IgnoreAll and AddToDictionary apply to every occurrence, so all marks
                        // with this word are removed, compared by current culture and ignoring
                        // case.
                        this.RemoveWordMarks(spellingActionEventArgs.Node.Word);
                    }

                    break;
                case SpellingActionType.Delete:
                    this.TrimRangeWhitespace(spellingActionEventArgs.CurrentWordRange);
                    break;
                case SpellingActionType.Replace:
                    this.ReplaceRangeText(spellingActionEventArgs.CurrentWordRange, ((ReplaceActionEventArgs)spellingActionEventArgs).ReplacementWord);
                    break;
            }

            // After a delete the range has no mark left to unwrap; for the other actions the span
            // around the word is removed once the action succeeded.
            if (spellingActionEventArgs.Action != SpellingActionType.Delete && result)
            {
                UnwrapSpellCheckElement(spellingActionEventArgs.CurrentWordRange.parentElement());
            }

            return result;
        }

        /// <summary>
        /// Called when the spell check is completed.
        /// </summary>
        /// <param name="result">The completion flag passed on to the base class.</param>
        protected override void OnSpellCheckCompleted(bool result)
        {
            // Stale marks are cleared before the base class reports completion, so listeners see
            // only current errors.
            this.UpdateErredWords();

            base.OnSpellCheckCompleted(result);
        }

        /// <summary>
        /// Releases the menu and event resources.
        /// </summary>
        protected override void OnDisposing()
        {
            // Sometimes, the editor is already disposed by the time that we attempt to remove
            // handler from the context DOM thing.
            try
            {
                if (!this.Editor.IsDisposed)
                {
                    this.Document.ContextMenuShowing -= this.htmlElement_ContextMenuShowing; 
                }
            }
            catch
            {
            }

            // Suggestion items are created per showing and not held in fields, so their handlers
            // are detached here before the menu items are disposed.
            this.ClearStrip();

            this.ignoreAllToolStripMenuItem.Click -= this.ignoreAllToolStripMenuItem_Click;
            this.ignoreAllToolStripMenuItem.Dispose();

            this.deleteToolStripMenuItem.Click -= this.deleteToolStripMenuItem_Click;
            this.deleteToolStripMenuItem.Dispose();

            this.ignoreToolStripMenuItem.Click -= this.ignoreToolStripMenuItem_Click;
            this.ignoreToolStripMenuItem.Dispose();

            this.addToDictionaryToolStripMenuItem.Click -= this.toolStripMenuItem_Click;
            this.addToDictionaryToolStripMenuItem.Dispose();

            this.contextMenuStrip.Dispose();

            base.OnDisposing();
        }

        /// <summary>
        /// Gets the spell checker node.
        /// </summary>
        /// <param name="elementObject">The element object.</param>
        /// <returns>Spell checker node.</returns>
        protected override SpellCheckerNode FindNodeForElement(object elementObject)
        {
            var element = (IHTMLElement)elementObject;

            SpellCheckerNode node = null;
            if (IsSpellCheckElement(element))
            {
                // An element without a key, or whose key is not in MisspelledNodes, yields null.
                var nodeKey = SpellCheckerNode.GetKey(element);

                if (!string.IsNullOrEmpty(nodeKey))
                {
                    this.MisspelledNodes.TryGetValue(nodeKey, out node);
                }
            }

            return node;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Adds the spell checker node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="currentWordRange">The currentWordRange.</param>
        private void CoreAddSpellCheckerNode(SpellCheckerNode node, IHTMLTxtRange currentWordRange)
        {
            if (currentWordRange != null)
            {
                // Narrows the range to the first match of the word inside it; 1073741823 is the
                // search length and 0 the flags. If the word is not found, nothing is marked.
                if (!currentWordRange.findText(node.Word, 1073741823, 0))
                {
                    return;
                }

                // A word already inside a mark is left alone, so a rerun of the check never nests
                // one span inside another.
                if (IsSpellCheckElement(currentWordRange.parentElement()))
                {
                    return;
                }

                var selection = this.DomDocument.selection;
                IHTMLTxtRange editorRange = null;
                if (selection != null)
                {
                    editorRange = selection.createRange() as IHTMLTxtRange;
                }

                int? absoluteIndex = null;

                if (editorRange != null)
                {
                    // If either end of the user's selection or caret lies within the word, the
                    // word is not marked now, so typing in the middle of a word is not disturbed
                    // by pasteHTML.
                    if ((editorRange.compareEndPoints("StartToStart", currentWordRange) >= 0 && editorRange.compareEndPoints("StartToEnd", currentWordRange) <= 0)
                        || (editorRange.compareEndPoints("EndToStart", currentWordRange) >= 0 && editorRange.compareEndPoints("EndToEnd", currentWordRange) <= 0))
                    {
                        return;
                    }
                    else if (editorRange.compareEndPoints("StartToStart", currentWordRange) >= 0 && editorRange.compareEndPoints("EndToEnd", currentWordRange) <= 0)
                    {
                        var selectionInfo = SelectionHelper.GetSelectionInfo(this.DomDocument, false);
                        absoluteIndex = selectionInfo.StartIndex;
                    }
                }

                // The span's name carries the node key, which FindNodeForElement and RemoveNode
                // look up later. The style comes from the current options; UpdateErredStyle
                // changes it on existing marks when that option changes.
                currentWordRange.pasteHTML(string.Format("<span name=\"{0}\" style=\"{1}\">{2}</span>", node.Key, this.Options.InlineSpellCheckMisSpelledWordCSS, node.Word));

                if (absoluteIndex != null)
                {
                    SelectionHelper.SelectCharacterRange(this.DomDocument, absoluteIndex.Value, 0);
                }

                return;
            }
        }

        /// <summary>
        /// Clears the strip.
        /// </summary>
        private void ClearStrip()
        {
            // An empty strip has no Items[0] to test, so the loop below must not run.
            if(this.contextMenuStrip.Items.Count == 0)
            {
                return;
            }
            
            // remove all suggestion menu items.
            while (this.contextMenuStrip.Items[0] != this.addToDictionaryToolStripMenuItem
                && this.contextMenuStrip.Items[0] != this.ignoreToolStripMenuItem)
            {
                var menuItem = this.contextMenuStrip.Items[0];
                menuItem.Click -= this.OnMenuItemClick;
                this.contextMenuStrip.Items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Called when [element html context menu showing].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="HtmlElementEventArgs"/> instance containing the event data.</param>
        private void htmlElement_ContextMenuShowing(object sender, HtmlElementEventArgs e)
        {
            this.ClearStrip();

            if (this.DomDocument == null)
            {
                return;
            }
            
            // Stored for the menu click handlers, which act on this element and then set it back
            // to null.
            this.filteredHtmlElement = MshtmlHelper.GetSelectedElement(this.DomDocument);
            
            if (this.filteredHtmlElement == null)
            {
                return;
            }

            // The range is trimmed of TrimChars and its parent taken again, so a click on
            // punctuation or whitespace around a word still resolves to the mark span.
            var range = this.DomDocumentBody.createTextRange();
            range.moveToElementText(this.filteredHtmlElement);

            MshtmlHelper.TrimStartChars(range, this.TrimChars);
            MshtmlHelper.TrimEndChars(range, this.TrimChars);

            this.filteredHtmlElement = range.parentElement();

            if (this.filteredHtmlElement != null && IsSpellCheckElement(this.filteredHtmlElement))
            {
                var node = this.GetNodeForElement(this.filteredHtmlElement);

                if (node == null)
                {
                    return;
                }

                this.LoadSuggestions(node);
                this.FillContextMenuStrip(node);

                // ReturnValue false suppresses the browser's own context menu; it is only set when
                // a mark was hit, so other right-clicks keep the default menu.
                this.contextMenuStrip.Show(this.Editor, e.MousePosition);
                e.ReturnValue = false;
                return;
            }
        }

        /// <summary>
        /// Replaces the word.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem toolStripMenu = (ToolStripMenuItem)sender;

            // Any failure while acting on the word is swallowed so a menu click never throws into
            // Windows Forms; the element is cleared either way.
            try
            {
                var node = this.GetNodeForElement(this.filteredHtmlElement);

                var htmlTextRange = this.DomDocumentBody.createTextRange();
                htmlTextRange.moveToElementText(this.filteredHtmlElement);
                this.HandleSpellingAction(new ReplaceActionEventArgs(node, htmlTextRange, toolStripMenu.Text, SpellingActionType.Replace));
            }
            catch
            {
            }
            finally
            {
                this.filteredHtmlElement = null;
            }
        }

        /// <summary>
        /// Deletes the word.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var node = this.GetNodeForElement(this.filteredHtmlElement);

                var range = this.DomDocumentBody.createTextRange();
                range.moveToElementText(this.filteredHtmlElement);
                this.HandleSpellingAction(new SpellingActionEventArgs(node, range, SpellingActionType.Delete));
            }
            catch
            {
            }
            finally
            {
                this.filteredHtmlElement = null;
            }
        }

        /// <summary>
        /// Adds the word in dictionary.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void toolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var node = this.GetNodeForElement(this.filteredHtmlElement);

                var range = this.DomDocumentBody.createTextRange();
                range.moveToElementText(this.filteredHtmlElement);
                this.HandleSpellingAction(new SpellingActionEventArgs(node, range, SpellingActionType.AddToDictionary));
            }
            catch
            {
            }
            finally
            {
                this.filteredHtmlElement = null;
            }
        }

        /// <summary>
        /// Ignores the word.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ignoreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var node = this.GetNodeForElement(this.filteredHtmlElement);

                var range = this.DomDocumentBody.createTextRange();
                range.moveToElementText(this.filteredHtmlElement);
                this.HandleSpellingAction(new SpellingActionEventArgs(node, range, SpellingActionType.Ignore));
            }
            catch
            {
            }
            finally
            {
                this.filteredHtmlElement = null;
            }
        }

        /// <summary>
        /// Ignores all occurrences of the word.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void ignoreAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var node = this.GetNodeForElement(this.filteredHtmlElement);

                var range = this.DomDocumentBody.createTextRange();
                range.moveToElementText(this.filteredHtmlElement);
                this.HandleSpellingAction(new SpellingActionEventArgs(node, range, SpellingActionType.IgnoreAll));
            }
            catch
            {
            }
            finally
            {
                this.filteredHtmlElement = null;
            }
        }

        /// <summary>
        /// Determines whether word element.
        /// </summary>
        /// <param name="htmlElement">The HTML element.</param>
        /// <returns>
        /// <c>true</c> if element is word element , <c>false</c> otherwise.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown when element is null.</exception>
        private static bool IsWordSpan(HtmlElement htmlElement)
        {
            if (htmlElement == null)
            {
                // The reported parameter name does not match the parameter htmlElement.
                throw new ArgumentNullException("element");
            }

            // Recognises marks by tag and a name prefix; the name check makes this independent of
            // the CSS in use.
            return string.Compare(htmlElement.TagName, "SPAN", StringComparison.OrdinalIgnoreCase) == 0 
                && !string.IsNullOrEmpty(htmlElement.Name)
                && htmlElement.Name.StartsWith("__SPELL_CHECK_");
        }

        /// <summary>
        /// Fills the context menu with the actions and suggestions for the node.
        /// </summary>
        /// <param name="node">The spell checker node.</param>
        /// <exception cref="ArgumentNullException">Thrown when node is null.</exception>
        private void FillContextMenuStrip(SpellCheckerNode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            // Clears the separators and fixed items from the previous showing; the fixed items are
            // reused, not disposed.
            this.contextMenuStrip.Items.Clear();

            // Add to dictionary and its separator make no sense for a repeated word, so duplicates
            // get only ignore, ignore all and delete.
            if (node.ErrorKind != SpellingErrorKind.DuplicateWord)
            {
                if (this.Options.DictionaryFile.EnableUserDictionary)
                {
                    this.contextMenuStrip.Items.Add(this.addToDictionaryToolStripMenuItem);
                }

                if (node.HasSuggestions)
                {
                    this.contextMenuStrip.Items.Add(new ToolStripSeparator());
                }
            }

            this.contextMenuStrip.Items.Add(this.ignoreToolStripMenuItem);
            this.contextMenuStrip.Items.Add(this.ignoreAllToolStripMenuItem);
            this.contextMenuStrip.Items.Add(new ToolStripSeparator());
            this.contextMenuStrip.Items.Add(this.deleteToolStripMenuItem);

            this.addToDictionaryToolStripMenuItem.Text = "&" + this.Options.AddToDictionaryText;
            this.ignoreToolStripMenuItem.Text = "&" + this.Options.IgnoreText;
            this.ignoreAllToolStripMenuItem.Text = "&" + this.Options.IgnoreAllText;
            // The delete text differs for duplicates because the action removes the repeated word
            // rather than a misspelling.
            this.deleteToolStripMenuItem.Text = "&" + (node.ErrorKind == SpellingErrorKind.DuplicateWord ? this.Options.DeleteDuplicateText : this.Options.DeleteText);

            // Suggestions are walked from last to first and each is inserted at index 0, so they
            // appear in their original order above the fixed items. Indexes at or beyond
            // MaxSuggestionsForInlineChecking are skipped. For example, with 5 suggestions and a
            // limit of 3, indexes 2, 1 and 0 are added and the menu shows suggestions 0, 1 and 2.
            for (int index = node.Suggestions.Length - 1; index >= 0; index--)
            {
                // With a null limit this comparison is false, so every suggestion is added.
                if (index >= this.Options.MaxSuggestionsForInlineChecking)
                {
                    continue;
                }

                var suggestion = node.Suggestions[index];
                var menuItem = new ToolStripMenuItem(suggestion);
                menuItem.Font = new Font(menuItem.Font, FontStyle.Bold);
                menuItem.Click += this.OnMenuItemClick;
                this.contextMenuStrip.Items.Insert(0, menuItem);
            }
        }
        
        /// <summary>
        /// Removes all spell check marks from the document and drops their nodes.
        /// </summary>
        private void Init()
        {
            if (this.DomDocument != null && this.DomDocumentBody != null)
            {
                var selection = this.DomDocument.selection;
                IHTMLTxtRange range = null;
                if (selection != null)
                {
                    range = selection.createRange() as IHTMLTxtRange;
                }

                // Each mark's node is dropped and its span replaced by its inner HTML. The caret
                // is put back when the selection lay inside that mark.
                foreach (IHTMLElement item in (IHTMLElementCollection)this.DomDocument.all.tags("SPAN"))
                {
                    int? absoluteIndex = null;

                    if (IsSpellCheckElement(item))
                    {
                        var node = SpellCheckerNode.GetKey(item);

                        if (!string.IsNullOrEmpty(node))
                        {
                            this.RemoveNode(node);
                        }

                        if (range != null)
                        {
                            var areaRange = range.duplicate();
                            areaRange.moveToElementText(item);

                            if (range.compareEndPoints("StartToStart", areaRange) >= 0 && range.compareEndPoints("EndToEnd", areaRange) <= 0)
                            {
                                var selectionInfo = SelectionHelper.GetSelectionInfo(this.DomDocument, false);
                                absoluteIndex = selectionInfo.StartIndex;
                            }
                        }

                        item.outerHTML = item.innerHTML;

                        if (absoluteIndex != null)
                        {
                            SelectionHelper.SelectCharacterRange(this.DomDocument, absoluteIndex.Value, 0);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates HTML that have errors only with new style.
        /// </summary>
        /// <param name="style">new style to be applied.</param>
        private void UpdateErredStyle(string style)
        {
            foreach (HtmlElement item in this.Document.GetElementsByTagName("SPAN"))
            {
                if (IsWordSpan(item))
                {
                    item.Style = style;
                }
            }
        }

        /// <summary>
        /// Updates the erred words.
        /// </summary>
        private void UpdateErredWords()
        {
            var document = this.DomDocument;
            if (document == null)
            {
                return;
            }

            var elementCollection = (IHTMLElementCollection)this.DomDocument.body.all;
            IHTMLElement htmlElement;

            foreach (IHTMLElement item in elementCollection)
            {
                htmlElement = item;
                if (IsSpellCheckElement(htmlElement))
                {
                    // Marks whose node is still current are kept. Stale or unknown marks lose
                    // their node and are replaced by their inner HTML.
                    var node = this.FindNodeForElement(htmlElement);
                    if (node != null)
                    {
                        if (node.IsActual)
                        {
                            continue;
                        }

                        this.MisspelledNodes.Remove(node.Key);
                    }

                    // remove it from control.
                    htmlElement.outerHTML = htmlElement.innerHTML;
                }
            }
        }

        #endregion

        /// <summary>
        /// Represents a method that marks a spell checker node in a text range.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="currentWordRange">The current word range.</param>
        private delegate void SpellNodeHandler(SpellCheckerNode node, IHTMLTxtRange currentWordRange);
    }
}
