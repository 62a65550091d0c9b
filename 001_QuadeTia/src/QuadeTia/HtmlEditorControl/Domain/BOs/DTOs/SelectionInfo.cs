// ReSharper disable once CheckNamespace
namespace QuadeTia.HtmlEditorControl.Domain.BOs.DTOs
{
    public class SelectionInfo
    {
        #region Instance Variables

        /// <summary>
        /// Public fields with no checks; StartIndex and Length are not validated against Text or
        /// Html.
        /// </summary>
        public int StartIndex;
        public int Length;
        public string Text;
        public string Html;

        #endregion
    }
}
