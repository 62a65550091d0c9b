/*
 * Carries a find-and-replace request. The search text, replacement text and owner window are fixed
 * at construction. Match options, direction, and the finished message and caption stay settable,
 * and they start as Down, both match flags false, and English default texts.
 */
#region

using System;
using System.Windows.Forms;

#endregion

// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    /// <summary>
    /// Event argument for search event
    /// </summary>
    public class ReplaceEventArg : EventArgs
    {
        #region Nested type: SearchDirection

        /// <summary>
        /// The values are explicit, Up = 0 and Down = 1, so default(SearchDirection) or a cast from
        /// 0 gives Up even though the constructor chooses Down.
        /// </summary>
        public enum SearchDirection
        {
            Up = 0,
            Down = 1
        } ;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="searchText">The search text</param>
        /// <param name="replaceText">The text to replace with</param>
        /// <param name="owner">The parent window</param>
        public ReplaceEventArg(string searchText, string replaceText, IWin32Window owner)
        {
            Direction = SearchDirection.Down;

            SearchText = searchText;
            ReplaceText = replaceText;
            TheOwner = owner;

            SearchFinishedMessage = "Finished searching the document.";
            SearchFinishedMessageBoxCaption = "Completed";
        }

        #endregion

        #region Properties

        public string SearchFinishedMessage { get; set; }
        public string SearchFinishedMessageBoxCaption { get; set; }
        public IWin32Window TheOwner { get; private set; }
        public string SearchText { get; private set; }
        public bool MatchWholeWordOnly { get; set; }
        public bool MatchCase { get; set; }

        public string ReplaceText { get; private set; }

        public SearchDirection Direction { get; set; }

        #endregion
    }
}
