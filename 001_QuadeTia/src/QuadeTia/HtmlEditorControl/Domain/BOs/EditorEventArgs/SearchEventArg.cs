/*
 * Carries the settings of a find request in the editor: the text to look for, the owner window for
 * any dialog, match options, direction, and the message and caption shown when searching ends.
 */
using System;
using System.Windows.Forms;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    public class SearchEventArg : EventArgs
    {
        public enum SearchDirection
        {
            Up,
            Down

        }

        #region Constructors


        /// <summary>
        /// Only the text and owner are fixed here; direction starts as Down, and the finish message
        /// and caption get English defaults that callers may overwrite.
        /// </summary>
        public SearchEventArg(string searchText, IWin32Window owner)
        {
            Direction = SearchDirection.Down;
            SarchText = searchText;
            TheOwner = owner;
            SearchFinishedMessage = "Finished searching the document.";
            SearchFinishedMessageBoxCaption = "Completed";
        }

        #endregion Constructors

        #region Properties

        public string SearchFinishedMessage
        {
            get;
            set;
        }

        public string SearchFinishedMessageBoxCaption
        {
            get;
            set;
        }

        public IWin32Window TheOwner { get; private set; }

        public string SarchText { get; private set; }

        public bool MatchWholeWordOnly { get; set; }

        public bool MatchCase { get; set; }

        public SearchDirection Direction { get; set; }

        #endregion Properties
    }
}
