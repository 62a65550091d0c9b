/*
 * Bundles the editor's two browser controls, its raw HTML text box and its user options with a set
 * of callback delegates, so code handed this object can reach those controls and call editor
 * operations through it. The constructor fixes the controls and options behind private setters.
 * The delegate fields are public and are assigned separately after construction.
 */
namespace QuadeTia.HtmlEditorControl.Domain.BOs.DTOs
{
    public class EditorLimitedMembers
    {
        #region Constructors

        public EditorLimitedMembers(
            FrameworkExtensions.Controls.SpiceEditorWebBrowser editorWebBrowser,
            FrameworkExtensions.Controls.SpicePreviewWebBrowser previewWebBrowser,
            System.Windows.Forms.TextBox rawHtmlEditorTextBox,
            QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions.UserOption option)
        {
            Options = option;
            EditorWebBrowser = editorWebBrowser;
            EditorTextBoxForRawHtml = rawHtmlEditorTextBox;
            PreviewWebBrowser = previewWebBrowser;
        }

        #endregion

        #region Properties

        /// <summary>
        /// These are public fields rather than properties, and each stays null until its creator
        /// assigns it; invoking one that was never set throws NullReferenceException.
        /// </summary>
        public Delegates.GetCalulcationResultDelegate CalculateToolbarsTotalHeight;
        public Delegates.GetCalulcationResultDelegate CalculateToolbarsTotalWidth;
        public Delegates.FocusControlDelegate FocusCtrlMethod;
        public Delegates.ErrorEventFireDelegate ErrorEventFireMethod;
        public Delegates.StatusChangedEventFireDelegate StatusChangedEventFireMethod;

        public Delegates.UpdateEditorSizeDelegate UpdateEditorWidthMethod;
        public Delegates.UpdateEditorSizeDelegate UpdateEditorHeightMethod;
        /// <summary>
        /// Several fields share one delegate type, such as the two size updaters and the two
        /// PerformTaskDelegate members, so the compiler cannot tell them apart if one is assigned
        /// in place of the other.
        /// </summary>
        public Delegates.PerformTaskDelegate RepairBehavioursMethod;
        public Delegates.ReadValueDelegate FlagValueGetterMethod;
        public Delegates.SetValueDelegate FlagValueSetterMethod;
        public Delegates.PerformTaskDelegate CheckAndFireHtmlChangedEventMethod;
        public Delegates.PerformTaskWithArgumentDelegate FirePastingEventMethod;
        public Delegates.RegularEventFireDelegate FTPUploadCompleteEventFireMethod;

        public Delegates.CleanUpInlineSpellCheckMarkersMethod CleanUpInlineSpellCheckMarkersMethod;

        /// <summary>
        /// Fixed at construction; none of the four constructor arguments is checked for null.
        /// </summary>
        public FrameworkExtensions.Controls.SpiceEditorWebBrowser EditorWebBrowser { get; private set; }

        public
            FrameworkExtensions.Controls.SpicePreviewWebBrowser PreviewWebBrowser
        { get; private set; }

        public
            System.Windows.Forms.TextBox EditorTextBoxForRawHtml { get; private set; }

        public
            QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions.UserOption Options { get; private set; }

        #endregion
    }
}
