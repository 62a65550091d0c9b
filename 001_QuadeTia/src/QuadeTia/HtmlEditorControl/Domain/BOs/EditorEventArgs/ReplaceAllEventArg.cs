#region

using System;
using System.Windows.Forms;

#endregion

// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    /// <summary>
    /// Event argument for replace all event
    /// </summary>
    public class ReplaceAllEventArg : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="searchText">The search text</param>
        /// <param name="replaceText">The text to replace with</param>
        /// <param name="owner">The parent window</param>
        public ReplaceAllEventArg(string searchText, string replaceText, IWin32Window owner)
        {
            SearchText = searchText;
            ReplaceText = replaceText;
            TheOwner = owner;

            // The {0} placeholder is filled with the replacement count, so a custom message must
            // keep a {0} to show it.
            ReplaceFinishedMessage = "{0} occurrences replaced.";
            ReplaceFinishedMessageBoxCaption = "Completed";
        }

        #endregion

        #region Properties

        public string ReplaceFinishedMessage { get; set; }
        public string ReplaceFinishedMessageBoxCaption { get; set; }

        public IWin32Window TheOwner { get; private set; }
        /// <summary>
        /// Search and replace texts are fixed at construction; handlers can only change the match
        /// options and messages.
        /// </summary>
        public string SearchText { get; private set; }
        public bool MatchWholeWordOnly { get; set; }
        public bool MatchCase { get; set; }

        public string ReplaceText { get; private set; }

        #endregion
    }
}
