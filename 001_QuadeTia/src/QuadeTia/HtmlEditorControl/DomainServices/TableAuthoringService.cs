using System.Drawing;
using QuadeTia.HtmlEditorControl.Algorithms.TableLogic;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using QuadeTia.HtmlEditorControl.Domain.Services.ElementAuthoring;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.ZeroBorderTableUtils;

namespace QuadeTia.HtmlEditorControl.DomainServices
{
    /// <summary>
    /// Authoring service for the non-font elements. 
    /// </summary>
    public class TableAuthoringService : System.IDisposable, ITableAuthoringService
    {
        /// <summary>
        /// Host editor members; the browser, options and editor-mode flag are all read through this
        /// reference.
        /// </summary>
        private readonly EditorLimitedMembers _editorElement;
        private readonly ZeroBorderTableService _zeroBorderManager;
        /// <summary>
        /// Not readonly because ResetTableManipulator swaps in a fresh instance; callers holding
        /// the object from GetTableManipulator keep the old, disposed one.
        /// </summary>
        private TableManipulator _tableManipulator;
        /// <summary>
        /// The constructor.
        /// </summary>
        public TableAuthoringService(EditorLimitedMembers editorMember)
        {
            _editorElement = editorMember;
            _zeroBorderManager = new ZeroBorderTableService(editorMember.EditorWebBrowser);
            _tableManipulator = new TableManipulator(editorMember.EditorWebBrowser);
        }

        /// <summary>
        /// Returned as object, so callers must cast; the instance changes after each
        /// ResetTableManipulator call.
        /// </summary>
        public object GetTableManipulator()
        {
            return _tableManipulator;
        }
        
        #region Methods
        /// <summary>
        /// Gets or sets the colour of the background of the table cell which would be affected by the Table function calls.
        /// </summary>
        public Color SelectedCellBackgroundColor
        {
            get
            {
                return _tableManipulator.SelectedCellBackgroundColor;
            }
            set
            {
                _tableManipulator.SelectedCellBackgroundColor = value;
            }
        }

        
        
        /// <summary>
        /// Indicates whether the table cell merging is enabled.
        /// </summary>
        public bool EnableTableCellMerging
        {
            get
            {
                return _tableManipulator.EnabledCellMerge;
            }
            set
            {
                _tableManipulator.EnabledCellMerge = value;
            }
        }

        /// <summary>
        /// The old manipulator is disposed before the replacement is built, so the two never act on
        /// the browser at once. The merge setting is re-read from the editor options, so any value
        /// set earlier through EnableTableCellMerging is dropped.
        /// </summary>
        public void ResetTableManipulator()
        {
            ((System.IDisposable)_tableManipulator).Dispose();
            _tableManipulator = new TableManipulator(_editorElement.EditorWebBrowser)
            {
                EnabledCellMerge = _editorElement.Options.EnableTableCellMerge
            };
        }

        public void InsertColumn(InsertPositions position)
        {
            // Structural edits run only in design mode; in any other mode the call does nothing
            // and raises no error.
            if ((EditorModes)_editorElement.FlagValueGetterMethod(AppFlags.EditorModeValue) == EditorModes.WYSIWYG_Design)
            {
                _tableManipulator.InsertColumn(position);
            }
        }

        public void DeleteColumn()
        {
            if ((EditorModes)_editorElement.FlagValueGetterMethod(AppFlags.EditorModeValue) == EditorModes.WYSIWYG_Design)
            {
                _tableManipulator.DeleteColumn();
            }
        }

        public void InsertRow(InsertPositions position)
        {
            if ((EditorModes)_editorElement.FlagValueGetterMethod(AppFlags.EditorModeValue) == EditorModes.WYSIWYG_Design)
            {
                _tableManipulator.InsertRow(position);
            }
        }

        public void DeleteRow()
        {
            if ((EditorModes)_editorElement.FlagValueGetterMethod(AppFlags.EditorModeValue) == EditorModes.WYSIWYG_Design)
            {
                _tableManipulator.DeleteRow();
            }
        }

        /// <summary>
        /// Unlike the row and column edits, merging is not gated on design mode here.
        /// </summary>
        public void MergeSelectedCells()
        {
            _tableManipulator.MergeSelectedCells();
        }

        public bool CanMergeCells()
        {
            return _tableManipulator.CanMergeSelection();
        }

        
        /// <summary>
        /// Shows the dashed guidelines on top of tables with zero cell spacing and zero border spacing.
        /// </summary>
        public void ShowGuidelinesForTablesWithZeroBorder()
        {
            // Guidelines are only added or removed in design mode, so the document keeps its
            // guideline state when the mode changes.
            if ((EditorModes)_editorElement.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
                return;
            // The guideline style comes from the editor options on each call, so an options change
            // takes effect on the next show.
            _zeroBorderManager.ApplyZeroBorders(_editorElement.Options.ZeroBorderTableGuidelineCSS);
        }

        /// <summary>
        /// Removes the dashed guidelines on top of tables with zero cell spacing and zero border spacing.
        /// </summary>
        public void HideGuidelinesOfTablesWithZeroBorder()
        {
            if ((EditorModes)_editorElement.FlagValueGetterMethod(AppFlags.EditorModeValue) != EditorModes.WYSIWYG_Design)
                return;
            _zeroBorderManager.RemoveZeroBorders();
        }

        /// <summary>
        /// Checks the given table to see if its border is of zero size.
        /// </summary>
        [System.CLSCompliant(false)]
        public bool IsTableBorderZero(mshtml.IHTMLElement tableElement)
        {
            // A null element yields false rather than being passed to the zero-border check.
            return tableElement != null && ZeroBorderTableService.IsZeroBorderTable(tableElement);
        }
        


        #endregion

        #region Implementation of IDisposable

        /// <summary>
        /// Only the manipulator is disposed; the zero-border service is left untouched.
        /// </summary>
        public void Dispose()
        {
            ((System.IDisposable)_tableManipulator).Dispose();
        }

        #endregion
    }
}
