/*
 * Exposes spell checking as a component that owns two checkers sharing one SpellCheckerCore. One
 * is an inline checker; the other is a dialog-driven interactive checker that receives the inline
 * one, so dialog actions update its marks. CheckWithDialog drives the interactive checker and
 * every other check method drives the inline one. Completion events from either child are raised
 * again as SpellCheckCompleted with the service as sender. In design mode no checkers are created,
 * and after Dispose the methods and setters throw ObjectDisposedException.
 */
using System;
using System.ComponentModel;
using mshtml;
using System.Security.Permissions;
using EditorDomHelpers;
using Grid;
using SpellCheckInlineUi;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities.SpellCheck;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;
using QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;

namespace QuadeTia.HtmlEditorControl.Algorithms.SpellCheck
{
    /// <summary>
    /// Represents a service parameterizer, creator, and invoker for <see cref="SpellCheckerBase"/>.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class SpellCheckerService : Component
    {
        #region Private fields

        /// <summary>Specifies framework behavior during spell checking</summary>
        private ISpellCheckerOption spellCheckerOptions;
        private readonly InlineSpellChecker inlineSpellChecker;
        private readonly InteractiveSpellChecker interactiveSpellChecker;
        private bool disposed;
        
        #endregion

        #region ctor
        /// <summary>
        /// Creates and initializes a new instance of the SpellCheckService-Class.
        /// </summary>
        /// <param name="container">An <see cref="IContainer"/> object that represents the container of the component.</param>
        /// <param name="editorMembers">A <see cref="EditorLimitedMembers"/> that allow to share html editor " members.</param>
        /// <param name="options">A <see cref="ISpellCheckerOption"/> settings.</param>
        /// <param name="spellCheckerDialog">Custom dialog implementation to see realtime spell check actions</param>
        [CLSCompliant(false)]
        public SpellCheckerService(IContainer container, EditorLimitedMembers editorMembers, ISpellCheckerOption options = null, ISpellCheckerDialog spellCheckerDialog = null)
        {
            // Checked before anything else, in design mode too.
            if (editorMembers == null) throw new ArgumentNullException("editorMembers");
            
            // Adding itself to the container lets the container dispose this component along with
            // its others.
            if (container != null) container.Add(this);

            spellCheckerOptions = options;
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                // One core instance is shared, so both checkers use the same engine.
                var spellCheckerCore = new SpellCheckerCore(options);
                inlineSpellChecker = new InlineSpellChecker(editorMembers, spellCheckerCore, options);
                interactiveSpellChecker = new InteractiveSpellChecker(editorMembers.EditorWebBrowser, spellCheckerCore, options, spellCheckerDialog, inlineSpellChecker);
                inlineSpellChecker.SpellCheckCompleted += OnChildSpellCheckCompleted;
                interactiveSpellChecker.SpellCheckCompleted += OnChildSpellCheckCompleted;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Copying the delegate first keeps the null check and the call on the same handler list if
        /// a subscriber detaches in between.
        /// </summary>
        void OnChildSpellCheckCompleted(object sender, SpellCheckCompletedEventArgs e)
        {
            var completed = SpellCheckCompleted;
            if (completed != null) 
                completed(this, e);
        }
        #endregion

        #region Public interface
        [CLSCompliant(false)]
        public ISpellCheckerDialog SpellCheckerDialog
        {
            get { return interactiveSpellChecker.SpellCheckerDialog; }
            set
            {
                ThrowIfDisposed();

                // In design mode the setter returns before touching the checker, and the value is
                // not stored.
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

                if (interactiveSpellChecker != null)
                    interactiveSpellChecker.SpellCheckerDialog = value;
            }
        }

        public ISpellCheckerOption SpellCheckerOptions
        {
            get { return spellCheckerOptions; }
            set
            {
                ThrowIfDisposed();

                // Reassigning the same reference does nothing; a new value is stored even in
                // design mode but reaches the children only at run time.
                if (spellCheckerOptions == value) return;

                spellCheckerOptions = value;
                if (LicenseManager.UsageMode == LicenseUsageMode.Designtime) return;

                // our independent child classes have same core but different options
                if (inlineSpellChecker != null)
                {
                    // Checking only inlineSpellChecker is enough because the constructor creates
                    // both children together.
                    inlineSpellChecker.Options = value;
                    interactiveSpellChecker.Options = value;
                }
            }
        }
        
        public event SpellCheckCompleted SpellCheckCompleted;
        #endregion

        #region Public methods
        /// <summary>
        /// Performs interactive spelling first time.
        /// </summary>
        public void CheckWithDialog()
        {
            ThrowIfDisposed();

            interactiveSpellChecker.StartSpellCheck();
        }

        /// <summary>
        /// Performs non interactive spelling first time.
        /// </summary>
        public void CheckInline()
        {
            ThrowIfDisposed();

            inlineSpellChecker.StartSpellCheck();
        }

        /// <summary>
        /// Re-checks the current word.
        /// </summary>
        public void ContinueCheck()
        {
            ThrowIfDisposed();

            inlineSpellChecker.RecheckCurrentWord();
        }

        /// <summary>
        /// Resets the current spell check.
        /// </summary>
        public void CancelCheck()
        {
            ThrowIfDisposed();

            // Passes true to ResetSpellCheck, whereas InteractiveSpellChecker passes false when
            // its dialog is dismissed.
            inlineSpellChecker.ResetSpellCheck(true);
        }
        
        /// <summary>
        /// Re-checks the current selection.
        /// </summary>
        public void ResetCheck()
        {
            ThrowIfDisposed();

            inlineSpellChecker.RecheckSelection();
        }
        #endregion

        /// <summary>
        /// The disposed flag makes child cleanup run once; later calls still reach base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // In design mode the children were never created, so this check matches the
                // constructor.
                if (inlineSpellChecker != null && LicenseManager.UsageMode != LicenseUsageMode.Designtime)
                {
                    inlineSpellChecker.SpellCheckCompleted -= OnChildSpellCheckCompleted;
                    inlineSpellChecker.Dispose();
                }

                if (interactiveSpellChecker != null && LicenseManager.UsageMode != LicenseUsageMode.Designtime)
                {
                    interactiveSpellChecker.SpellCheckCompleted -= OnChildSpellCheckCompleted;
                    interactiveSpellChecker.Dispose();
                }

                disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Guards the public methods and setters; the property getters do not call it.
        /// </summary>
        private void ThrowIfDisposed()
        {
            if (disposed)
                throw new ObjectDisposedException("SpellCheckerService");
        }
    }
}
