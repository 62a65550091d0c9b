/*
 * Holds one CSS rule's selector and body text and decides whether the selector has a simple form.
 * The constructor trims both strings, splits the selector on '.', and marks the rule valid only
 * for a "tag" or "tag.class" form whose tag is not ignored. For example, "p.note" gives tag "p"
 * and class "note", ".note" gives an empty tag, and "a.b.c" is invalid.
 */
using System;
using System.Collections.Specialized;

namespace CssRules
{
    internal class CssRule
    {
        #region Fields
        /// <summary>
        /// A selector whose tag part is listed here, such as "font-face", is marked invalid even
        /// without a class part.
        /// </summary>
        private static readonly StringCollection IgnoredTagNames = new StringCollection() { "font-face" };
        private string tagName;
        private string className;
        private string content;
        private string fullName;
        private bool valid;

        #endregion

        #region Constructors

        public CssRule(string fullName, string content)
        {
            this.FullName = fullName.Trim();
            this.Content = content.Trim();
            
            var parts = FullName.Split(new[] { '.' });
            // With three or more parts, TagName and ClassName stay null and the rule is already
            // invalid.
            Valid = parts.Length <= 2;
            if (Valid)
            {
                TagName = parts[0].Trim();
                ClassName = parts.Length == 2 ? parts[1].Trim() : string.Empty;
            }

            Valid = Valid && !IgnoredTagNames.Contains(TagName);
        }

        #endregion

        #region Properties

        private string TagName
        {
            get
            {
                return tagName;
            }
            set
            {
                tagName = value;
            }
        }

        private string ClassName
        {
            get
            {
                return className;
            }
            set
            {
                className = value;
            }
        }

        public string Content
        {
            get
            {
                return content;
            }

            private set
            {
                content = value;
            }
        }

        private string FullName
        {
            get
            {
                return fullName;
            }
            set
            {
                fullName = value;
            }
        }

        public bool Valid
        {
            get
            {
                return valid;
            }

            private set
            {
                valid = value;
            }
        }

        #endregion
    }
}
