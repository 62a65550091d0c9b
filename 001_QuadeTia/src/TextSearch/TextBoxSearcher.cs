namespace TextSearch
{
    using System;
    using System.Windows.Forms;

    using EditorDefaults;

    /// <summary>
    /// This class help to find and replace precisly in your HTML or plain text.
    /// </summary>
    internal class TextBoxSearcher
    {
        /// <summary>
        /// The _text box
        /// </summary>
        private readonly TextBox _textBox;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxSearcher" /> class.
        /// </summary>
        /// <param name="textbox">The textbox.</param>
        /// <exception cref="T:System.ArgumentNullException">textbox</exception>
        public TextBoxSearcher(TextBox textbox)
        {
            if (textbox == null)
            {
                throw new ArgumentNullException("textbox");
            }

            this._textBox = textbox;
        }

        /// <summary>
        /// Finds the specified first occurrence of the given string.
        /// </summary>
        /// <param name="findText">The find text.</param>
        /// <param name="searchForward">if set to <c>true</c> [search forward].</param>
        /// <param name="caseSensitive">if set to <c>true</c> [case sensitive].</param>
        /// <param name="wholeWord">if set to <c>true</c> [whole word].</param>
        /// <param name="alwaysSearchFromBeginning">if set to <c>true</c> [always search from beginning].</param>
        /// <returns></returns>
        public bool FindNext(string findText, bool searchForward, bool caseSensitive, bool wholeWord, bool alwaysSearchFromBeginning = false)
        {
            int startindex;
            // With a selection, a forward search starts one char past its start, so the current
            // match is not found again. For example, a match selected at 10 makes the next search
            // start at 11. A backward search starts at the selection start itself.
            if (this._textBox.SelectionLength > 0)
            {
                startindex = this._textBox.SelectionStart + (searchForward ? 1 : 0);
            }
            else
            {
                // With no selection, the search starts at 0, or at the caret when
                // alwaysSearchFromBeginning is true; this is the reverse of what the name
                // suggests.
                startindex = (alwaysSearchFromBeginning) ? this._textBox.SelectionStart : 0;
            }

            var matchIndex = TextMatcher.IndexOfMatch(this._textBox.Text, findText, startindex, searchForward, caseSensitive, wholeWord);
            if (matchIndex < 0)
            {
                return false;
            }

            // The selection length is the search text's length. This holds because the pattern is
            // escaped literal text, so a match has the same length even when the case differs.
            this._textBox.Select(matchIndex, findText.Length);
            return true;
        }

        /// <summary>
        /// Replaces the specified first occurrence of the given string.
        /// </summary>
        /// <param name="findText">The find text.</param>
        /// <param name="replaceWith">The replace with.</param>
        /// <param name="caseSensitive">if set to <c>true</c> [case sensitive].</param>
        /// <param name="wholeWord">if set to <c>true</c> [whole word].</param>
        /// <returns>
        ///   <c>true</c> if succeeded.
        /// </returns>
        public bool ReplaceNext(string findText, string replaceWith, bool caseSensitive, bool wholeWord)
        {
            // The start is saved before Text is replaced, because assigning Text resets the box's
            // selection.
            var selectionStart = this._textBox.SelectionStart;
            string str;
            // This only succeeds when the current selection is exactly a match of findText. The
            // usual flow is FindNext, then ReplaceNext.
            if (!TextMatcher.TryReplaceMatchAt(this._textBox.Text, this._textBox.SelectionStart, this._textBox.SelectionLength, findText, replaceWith, caseSensitive, wholeWord, out str))
            {
                return false;
            }

            this._textBox.Text = str;
            this._textBox.SelectionStart = selectionStart;
            // This selects the inserted text, so replaceWith must not be null here even though the
            // matcher allows a null new value.
            this._textBox.SelectionLength = replaceWith.Length;
            return true;
        }

        /// <summary>
        /// Replaces the specified string with other.
        /// </summary>
        /// <param name="findText">The find text.</param>
        /// <param name="replaceWith">The replace with.</param>
        /// <param name="caseSensitive">if set to <c>true</c> [case sensitive].</param>
        /// <param name="wholeWord">if set to <c>true</c> [whole word].</param>
        /// <returns>number of replacements.</returns>
        public int ReplaceAll(string findText, string replaceWith, bool caseSensitive, bool wholeWord)
        {
            string text;
            int result = TextMatcher.ReplaceAllMatches(this._textBox.Text, findText, replaceWith, caseSensitive, wholeWord, out text);
            // Text is only reassigned when something was replaced, so the caret and undo state
            // stay as they were on no match.
            if (result > 0)
            {
                this._textBox.Text = text;
            }

            return result;
        }
    }
}
