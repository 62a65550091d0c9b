using System;

namespace QuadeTia.HtmlEditorControl.Algorithms.SpellCheck
{
    /// <summary>
    /// Provides data for the SpellCheckCompleted-Event.
    /// </summary>
    public class SpellCheckCompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates and initializes a new instance of the SpellCheckCompletedEventArgs-Class using the specified values.
        /// </summary>
        /// <param name="canceled">Boolean value to represent whether the Spell Check process has been cancelled by the User </param>
        public SpellCheckCompletedEventArgs(bool canceled)
        {
            Canceled = canceled;
        }

        /// <summary>
        /// Gets if the spell check operation was canceled. Returns true if canceled , otherwise returns false.
        /// </summary>
        public bool Canceled { get; private set; }
    }
}
