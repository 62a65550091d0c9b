/*
 * Carries an error message fixed at construction and an optional Exception that can be set
 * afterwards and is null until then.
 */
#region

using System;

#endregion

// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    public class ErrorEventArgs : EventArgs
    {
        #region Constructors

        public ErrorEventArgs(string message)
        {
            Message = message;
        }

        #endregion

        #region Properties

        public string Message { get; private set; }
        public Exception Exception { get; set; }

        #endregion
    }
}
