using System;
using System.Diagnostics.CodeAnalysis;
using mshtml;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck
{
    /// <summary>
    /// Provides information about replacement of the spelling wrong word.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "They are in SpellingCheck namespace so lets be namespace-specific :)")]
    public class SpellingActionEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Both the node and the word range are required, so handlers never see null for either;
        /// the action is not checked.
        /// </summary>
        [CLSCompliant(false)]
        public SpellingActionEventArgs(SpellCheckerNode node, IHTMLTxtRange currentWordRange, SpellingActionType action)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            if(currentWordRange == null)
            {
                throw new ArgumentNullException("currentWordRange");
            }

            Node = node;
            CurrentWordRange = currentWordRange;
            Action = action;

        }

        #endregion Constructors

        #region Properties

        public SpellCheckerNode Node
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the word range.
        /// </summary>
        /// <value><see cref="IHTMLTxtRange"/> instance.</value>
        [CLSCompliant(false)]
        public IHTMLTxtRange CurrentWordRange
        {
            get;
            private set;
        }


        /// <summary>
        /// Gets the type of spelling correction action that will be done with the word.
        /// </summary>
        /// <value><see cref="SpellingActionType"/> value.</value>
        public SpellingActionType Action
        {
            get;
            private set;
        }

        #endregion Properties
    }


    /// <summary>
    /// Provides information about replacement of the spelling wrong word.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "They are in SpellingCheck namespace so lets be namespace-specific :)")]
    public class ReplaceActionEventArgs : SpellingActionEventArgs
    {
        #region Constructors

        /// <summary>
        /// The action defaults to Replace but can be overridden; the replacement word may be null,
        /// as it is not checked.
        /// </summary>
        [CLSCompliant(false)]
        public ReplaceActionEventArgs(SpellCheckerNode node, IHTMLTxtRange currentWordRange, string replacementWord , SpellingActionType action = SpellingActionType.Replace)
            : base(node, currentWordRange, action)
        {
            ReplacementWord = replacementWord;
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets replacement word.
        /// </summary>
        public string ReplacementWord { get; private set; }

        #endregion Properties
    }
}
