/*
 * Wraps a Windows message for event handlers and gives them a Cancel flag to set, which starts
 * false. Message is a struct, so the property hands each handler a copy, and changes to that copy
 * never reach the stored value.
 */
#region

using System;
using System.Windows.Forms;

#endregion

// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    public class EditorPreProcessMessageEventArgs : EventArgs
    {
        #region Constructors

        public EditorPreProcessMessageEventArgs(Message message)
        {
            _message = message;
        }

        #endregion

        #region Instance Variables

        private readonly Message _message;

        #endregion

        #region Properties

        public Message Message
        {
            get { return _message; }
        }

        public bool Cancel { get; set; }

        #endregion
    }
}
