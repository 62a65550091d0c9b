#region

using System;

#endregion

// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    /// <summary>
    /// Event argument for inserting spl character
    /// </summary>
    public class SymbolEventArg : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public SymbolEventArg(string theHtmlCode)
        {
            SymbolHtmlCode = theHtmlCode;
        }

        #endregion

        #region Properties

        public string SymbolHtmlCode { get; private set; }

        #endregion
    }
}
