/*
 * Table editing operations: insert and delete rows and columns, merge cells, and show or hide
 * guidelines for tables whose border is zero.
 */
using System;

using QuadeTia.HtmlEditorControl.Domain.BOs;
using mshtml;
using System.Drawing;

namespace QuadeTia.HtmlEditorControl.Domain.Services.ElementAuthoring
{
    [System.CLSCompliant(false)]
    public interface ITableAuthoringService: IDisposable
    {
        void InsertColumn(InsertPositions position);

        void DeleteColumn();

        void InsertRow(InsertPositions position);

        void DeleteRow();

        void MergeSelectedCells();

        void ShowGuidelinesForTablesWithZeroBorder();

        void HideGuidelinesOfTablesWithZeroBorder();

        bool IsTableBorderZero(IHTMLElement tableElement);

        /// <summary>
        /// Lets callers check whether merging is possible before invoking MergeSelectedCells.
        /// </summary>
        bool CanMergeCells();

        Color SelectedCellBackgroundColor { get; set; }

        bool EnableTableCellMerging { get; set; }

        /// <summary>
        /// The manipulator travels as a plain object, the same type that
        /// IStateQueryService.SetTableManipulator accepts.
        /// </summary>
        object GetTableManipulator();

        void ResetTableManipulator();

    }
}
