/*
 * Bundles a misspelled-word node and its text range into one state object, passed through
 * SynchronizationContext.Send to the dialog update callback.
 */
using System;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;
using mshtml;

namespace QuadeTia.HtmlEditorControl.Algorithms.SpellCheck
{
    /// <summary>
    /// Stores state for updating the spell checker dialog with the current word.
    /// </summary>
    public class UpdateSpellCheckerDialogArgs
    {
        [CLSCompliant(false)]
        public UpdateSpellCheckerDialogArgs(SpellCheckerNode node, IHTMLTxtRange currentWordRange)
        {
            // Both arguments are required; null throws ArgumentNullException.
            if (node == null)
                throw new ArgumentNullException("node");
            if (currentWordRange == null)
                throw new ArgumentNullException("currentWordRange");

            Node = node;
            CurrentWordRange = currentWordRange;
        }

        public SpellCheckerNode Node { get; private set; }

        /// <summary>
        /// The range stays settable after construction, unlike Node.
        /// </summary>
        [CLSCompliant(false)]
        public IHTMLTxtRange CurrentWordRange { get; set; }        
    }
}
