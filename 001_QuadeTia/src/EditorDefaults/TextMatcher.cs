namespace EditorDefaults
{
    using System;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Text matching helpers
    /// </summary>
    internal static class TextMatcher
    {
        /// <summary>
        /// IndexOf with additional functionalities
        /// </summary>
        /// <param name="text">
        ///     Text data.
        /// </param>
        /// <param name="strValue">
        ///     String to search for.
        /// </param>
        /// <param name="startIndex">
        ///     The start index to search from.
        /// </param>
        /// <param name="searchForward">
        ///     Whether [search forward].
        /// </param>
        /// <param name="caseSesitive">
        ///     Whether [case sesitive].
        /// </param>
        /// <param name="wholeWord">
        ///     Whether [whole word].
        /// </param>
        /// <returns>
        ///     -1 if not found. otherwise index of the item.
        /// </returns>
        public static int IndexOfMatch(string text, string strValue, int startIndex, bool searchForward, bool caseSesitive, bool wholeWord)
        {
            // A null or empty text or search string always gives -1. An empty pattern would
            // otherwise match at every position.
            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(strValue))
            {
                // A negative start is clamped to 0. A start past the text length is not clamped
                // and makes Regex.Match throw.
                if (startIndex < 0)
                {
                    startIndex = 0;
                }

                // generate options
                var options = RegexOptions.None;
                if (!caseSesitive)
                {
                    options |= RegexOptions.IgnoreCase;
                }

                if (!searchForward)
                {
                    // With RightToLeft, the regex scans backward from startIndex, so a backward
                    // search finds the nearest match that ends at or before that index.
                    options |= RegexOptions.RightToLeft;
                }

                // The search string is escaped so it is matched as literal text, never as a regex
                // pattern.
                var regStr = Regex.Escape(strValue);
                if (wholeWord)
                {
                    // With \b on both sides, whole-word matching only works where the search text
                    // starts and ends with word characters. A term like "-x" cannot satisfy the
                    // leading \b after a space.
                    regStr = regStr.Insert(0, @"\b");
                    regStr += @"\b";
                }

                var regex = new Regex(regStr, options);

                // do find
                Match m = regex.Match(text, startIndex);
                if (m.Success)
                {
                    return m.Index;
                }

                // else
                return -1;
            }

            // else
            return -1;
        }

        /// <summary>
        /// Try to replace the specified string at the given position.
        /// </summary>
        /// <param name="text">The value.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="length">The length.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="caseSesitive">if set to <c>true</c> [case sesitive].</param>
        /// <param name="wholeWord">if set to <c>true</c> [whole word].</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// true if replace succeeded.
        /// </returns>
        public static bool TryReplaceMatchAt(
            string text, int startIndex, int length, string oldValue, string newValue, bool caseSesitive, bool wholeWord, out string result)
        {
            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(oldValue))
            {
                // The selection must be exactly as long as the search text; otherwise nothing is
                // replaced.
                if (length == oldValue.Length)
                {
                    // get fixed portion
                    string textToSelectionEnd = startIndex + length < text.Length - 1 ? text.Substring(0, startIndex + length + 1) : text;

                    // find the item
                    int index = IndexOfMatch(textToSelectionEnd, oldValue, startIndex, true, caseSesitive, wholeWord);

                    /* check that item sarts with given index*/
                    if (index == startIndex)
                    {
                        result = ReplaceAt(text, startIndex, length, newValue);
                        return true;
                    }
                }

                // else
                result = text;
                return false;
            }

            // else
            result = text;
            return false;
        }

        /// <summary>
        /// replace full text with another.
        /// </summary>
        /// <param name="text">The main string.</param>
        /// <param name="find">The find.</param>
        /// <param name="replaceWith">The replace with.</param>
        /// <param name="caseSesitive">if set to <c>true</c> [case sesitive].</param>
        /// <param name="wholeWord">if set to <c>true</c> [whole word].</param>
        /// <param name="result">The result.</param>
        /// <returns>number of replacements.</returns>
        public static int ReplaceAllMatches(string text, string find, string replaceWith, bool caseSesitive, bool wholeWord, out string result)
        {
            result = text;
            if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(find))
            {
                int? index;
                // The null check on index is redundant because IndexOfMatch never returns null; -1
                // ends the loop.
                index = null;
                var i = 0;
                var startIndex = 0;
                if (replaceWith == null)
                {
                    replaceWith = string.Empty;
                }

                while (true)
                {
                    /* find the item from the current start index */
                    index = IndexOfMatch(result, find, startIndex, true, caseSesitive, wholeWord);
                    if (index >= 0 && index.HasValue)
                    {
                        // find.Length is used as the match length. This is correct because the
                        // escaped pattern only matches text of that length.
                        result = ReplaceAt(result, index.Value, find.Length, replaceWith);

                        /*increment founded counter by one*/
                        i++;
                    }
                    else
                    {
                        return i;
                    }

                    /* change our start index in order to avoid from circular index being found and replaced */
                    startIndex = index.Value + replaceWith.Length;
                }
            }

            // else
            return 0;
        }

        /// <summary>
        /// Replaces string at given originIndex with replaceWith
        /// </summary>
        /// <param name="text">
        ///     The text.
        /// </param>
        /// <param name="index">
        ///     The index.
        /// </param>
        /// <param name="length">
        ///     The length.
        /// </param>
        /// <param name="replaceWith">
        ///     The replace with.
        /// </param>
        /// <returns>
        ///     replaced results
        /// </returns>
        private static string ReplaceAt(string text, int index, int length, string replaceWith)
        {
            if (length <= 0)
            {
                throw new ArgumentOutOfRangeException("length", "length must be grater that 0");
            }

            /* if end of given text is out of bound, adjust the length in order to may les than
             * max length.
             */
            if (index + length >= text.Length)
            {
                length = text.Length - index;
            }

            /* do replace */
            if (!string.IsNullOrEmpty(text) && index >= 0 && index < text.Length && length > 0)
            {
                if (replaceWith == null)
                {
                    replaceWith = string.Empty;
                }

                var sb = new StringBuilder();
                sb.Append(text.Substring(0, index));
                sb.Append(replaceWith);
                sb.Append(text.Substring(index + length));
                return sb.ToString();
            }

            // else
            return text;
        }
    }
}
