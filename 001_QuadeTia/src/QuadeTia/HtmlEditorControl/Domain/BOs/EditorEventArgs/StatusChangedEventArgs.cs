/*
 * Event data holding one status message, fixed by the constructor and read-only afterwards.
 */
using System;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    public class StatusChangedEventArgs : EventArgs
    {

        #region Constructors

        public StatusChangedEventArgs(string message)
        {
            StatusMessage = message;
        }

        #endregion Constructors
      
        #region Properties

        public string StatusMessage { get; private set; }

        #endregion Properties
    }
}
