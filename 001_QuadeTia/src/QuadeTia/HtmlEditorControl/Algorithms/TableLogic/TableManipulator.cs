/*
 * Turns mouse drags across the cells of a table in a WebBrowser-hosted HTML document into a
 * highlighted rectangular cell selection, merges that selection, and inserts or deletes rows and
 * columns at the caret. Mouse handlers attached in the constructor feed start_cell_selection and
 * end_cell_selection. Those build a CellGrid that maps every grid slot to the cell covering it,
 * and then grow the selected rectangle until it holds whole spanning cells. The result is kept in
 * tableBO and highlighted. The selection fields and the cached grid are shared state, and
 * remove_table_selection clears all of them; every public edit calls it, so no later step reads a
 * grid built from an older table shape. The row and column insert methods walk the rows with
 * per-row offset dictionaries to convert between a DOM cellIndex and a visual column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using mshtml;
using App.Components;
using App.TableCellStyles;
using EditorDomHelpers;
using Grid;
using HtmlMailExport;
using QuadeTia.HtmlEditorControl.Domain.BOs;

namespace QuadeTia.HtmlEditorControl.Algorithms.TableLogic
{
    /// <summary>
    /// TableManipulator
    /// </summary>
    public class TableManipulator : IDisposable
    {
        #region Fields and Constants

        /// <summary>
        /// Browser whose Document receives the mouse handlers; the instance also serves as the lock
        /// object for attaching and detaching them.
        /// </summary>
        private readonly WebBrowser webBrowser;
        /// <summary>
        /// Set by a left-button MouseDown on a cell and cleared by any MouseUp; MouseOver extends
        /// the selection only while it is true.
        /// </summary>
        private bool isLeftMouseButtonPressed;
        /// <summary>
        /// Cells currently highlighted, grouped by table section; null when nothing is selected.
        /// </summary>
        private TableCellSet tableBO;
        /// <summary>
        /// Anchor cell from the mouse down, the cell the pointer reached, and the table that
        /// contains the anchor; the end cell must lie in that same table.
        /// </summary>
        private HtmlElement startHtmlElement, endHtmlElement, htmlTable;
        /// <summary>
        /// Cached grid, built lazily by get_selected_cells_matrix and dropped by
        /// remove_table_selection; it describes the table as it was when built.
        /// </summary>
        private CellGrid selectedCellsMatrix;
        /// <summary>
        /// HTML colour string; when empty, selectedCellStyle yields no style.
        /// </summary>
        private string selectedCellColor = "#C6EDF0";
        private bool _enabledCellMerge;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TableManipulator"/> class.
        /// </summary>
        /// <param name="theBrowser">The the browser.</param>
        public TableManipulator(WebBrowser theBrowser)
        {
            webBrowser = theBrowser;
            register_browser_event();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Turning it off also clears the highlight and all selection state; the mouse handlers
        /// ignore events while it is false.
        /// </summary>
        public bool EnabledCellMerge
        {
            get
            {
                return _enabledCellMerge;
            }
            set
            {
                _enabledCellMerge = value;
                if (!value)
                    remove_table_selection();
            }
        }

        /// <summary>
        /// With the default colour this gives "background-color:#C6EDF0!important;".
        /// </summary>
        private string selectedCellStyle
        {
            get
            {
                if (!string.IsNullOrEmpty(selectedCellColor))
                    return string.Format("background-color:{0}!important;", selectedCellColor);
                return string.Empty;
            }
        }

        /// <summary>
        /// The setter stores the HTML form produced by ColorTranslator, which selectedCellStyle
        /// then embeds.
        /// </summary>
        public Color SelectedCellBackgroundColor
        {
            get { return ColorTranslator.FromHtml(selectedCellColor); }
            set { selectedCellColor = ColorTranslator.ToHtml(value); }
        }

        /// <summary>
        /// Null when the browser has no document, or when its DOM document is not an
        /// IHTMLDocument2.
        /// </summary>
        private IHTMLDocument2 msHtmlDoc2
        {
            get
            {
                return webBrowser.Document != null
                  ? webBrowser.Document.DomDocument as IHTMLDocument2
                  : null;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets a _Gotcha_ selected cells matrix (mega complicated).
        /// </summary>
        /// <param name="dispHTMLTable">The disp HTML table.</param>
        /// <returns></returns>
        private CellGrid get_selected_cells_matrix(DispHTMLTable dispHTMLTable)
        {
            // The grid is computed once and then reused. A caller that changed the table must
            // clear the cache first, through remove_table_selection, or it would read slots from
            // the old layout.
            return selectedCellsMatrix ??
                   (selectedCellsMatrix = TableManipulator.get_selected_cells_matrix_static(dispHTMLTable));
        }

        /// <summary>
        /// Removes the table selection.
        /// </summary>
        private void remove_table_selection()
        {
            // The highlight is removed before tableBO is set to null, because
            // remove_current_selection walks tableBO.
            remove_current_selection();
            selectedCellsMatrix = null;
            htmlTable = null;
            startHtmlElement = null;
            endHtmlElement = null;
            tableBO = null;
        }

        /// <summary>
        /// Gets a _Gotcha_ selected cells matrix (mega complicated).
        /// </summary>
        /// <param name="dispHTMLTable">The disp HTML table.</param>
        /// <returns></returns>
        private static CellGrid get_selected_cells_matrix_static(DispHTMLTable dispHTMLTable)
        {
            // The first pass sizes the grid. Width is the largest per-row sum, and height is the
            // furthest row that any rowspan reaches.
            int width = 0;
            int height = 0;

            // Calculate the maximum of the table size.
            foreach (HTMLTableRow htmlTableRow in dispHTMLTable.rows)
            {
                int rowWidth = 0;
                foreach (HTMLTableCell htmlTableCell in htmlTableRow.cells)
                {
                    // The sum includes each cellIndex as well as each colSpan, so a row of three
                    // plain cells gives 1 + 2 + 3 = 6 columns of room.
                    rowWidth = rowWidth + htmlTableCell.cellIndex + htmlTableCell.colSpan;

                    // A cell in row 1 with rowSpan 2 reaches row 3, so height becomes at least 3.
                    if (htmlTableRow.rowIndex + htmlTableCell.rowSpan > height)
                        height = htmlTableRow.rowIndex + htmlTableCell.rowSpan;
                }
                if (rowWidth > width)
                    width = rowWidth;
            }

            // Positions[column, row] holds the DOM coordinate (cellIndex, rowIndex) of the cell
            // that owns that slot. PositionMap maps each slot to its cell, and CellMap maps each
            // cell to all of its slots.
            CellGrid selectedCells = new CellGrid(width, height);
            // This counts grid rows: it is the row being filled, and it grows by one after each
            // DOM row.
            int columnCellIndex = 0;
            // Collect individual position for each cell and also collect bucket info for cells.
            foreach (HTMLTableRow htmlTableRow in dispHTMLTable.rows)
            {
                int count = 0;
                foreach (HTMLTableCell htmlTableCell in htmlTableRow.cells)
                {
                    GridPoint currentPos = new GridPoint(htmlTableCell.cellIndex, htmlTableRow.rowIndex);

                    // Slots already claimed by rowspan cells from rows above are skipped. A
                    // rowSpan 2 cell in column 0 of row 0 therefore makes row 1's first cell start
                    // at column 1.
                    while (selectedCells.Positions[count, columnCellIndex] != null)
                    {
                        count++;
                    }

                    List<GridPoint> bucket = new List<GridPoint>();
                    // Fills a block of colSpan by rowSpan slots. A colSpan 2, rowSpan 2 cell
                    // placed at (1,0) claims (1,0), (1,1), (2,0) and (2,1).
                    for (int colRun = count; colRun < count + htmlTableCell.colSpan; colRun++)
                    {
                        for (int rowRun = columnCellIndex; rowRun < columnCellIndex + htmlTableCell.rowSpan; rowRun++)
                        {
                            // Every slot of one cell receives the same GridPoint instance,
                            // currentPos.
                            selectedCells.Positions[colRun, rowRun] = currentPos;
                            GridPoint protoTypePosition = new GridPoint(colRun, rowRun);
                            bucket.Add(protoTypePosition);
                            selectedCells.PositionMap.Add(protoTypePosition, htmlTableCell);
                        }
                    }
                    selectedCells.CellMap.Add(htmlTableCell, bucket);
                    // Moves past this cell's width; the while loop above then skips any further
                    // slots that are already occupied.
                    count = count + htmlTableCell.colSpan;
                }
                columnCellIndex++;
            }
            return selectedCells;
        }

        /// <summary>
        /// Registers for the browser events.
        /// </summary>
        private void register_browser_event()
        {
            // If the browser has no Document at this point, no handlers are attached.
            lock (webBrowser)
            {
                HtmlDocument document = webBrowser.Document;
                if (document == null)
                    return;
                document.MouseDown += document_click;
                document.MouseOver += document_MouseOver;
                document.MouseUp += document_MouseUp;
            }
        }

        /// <summary>
        /// Starts the cell selection.
        /// </summary>
        /// <param name="htmlElement">The HTML element.</param>
        private void start_cell_selection(HtmlElement htmlElement)
        {
            isLeftMouseButtonPressed = true;
            // The anchor's table is recorded so that end_cell_selection can reject cells that
            // belong to a different table.
            htmlTable = TableCellHelper.FindParentTable(htmlElement);
            startHtmlElement = htmlElement;
        }

        /// <summary>
        /// Ends the cell selection.
        /// </summary>
        /// <param name="htmlElement">The HTML element.</param>
        /// <param name="isScroll">Restore the caret position afterwards.</param>
        private void end_cell_selection(HtmlElement htmlElement, bool isScroll = true)
        {
            // When the pointer leaves for another table, the highlight is removed but the anchor,
            // htmlTable and tableBO stay set. Returning to the original table then resumes the
            // drag.
            HtmlElement tmpTable = TableCellHelper.FindParentTable(htmlElement);
            if (tmpTable != htmlTable)
            {
                endHtmlElement = null;
                remove_current_selection();
                return;
            }
            // Elements inside the same table that are not cells themselves leave the current
            // selection unchanged.
            if (TableCellHelper.IsTableCell(htmlElement))
            {
                endHtmlElement = htmlElement;
                apply_cell_selection();
                // MouseDown passes false, so the caret is not restored on the initial click.
                if (isScroll)
                    TableCellHelper.RestoreCaretPosition(webBrowser);
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Handles MouseDown. It starts a new selection whose anchor and end are both the clicked
        /// cell, so a single cell is highlighted at once.
        /// </summary>
        private void document_click(object sender, HtmlElementEventArgs e)
        {
            if (!EnabledCellMerge)
                return;
            if (e.MouseButtonsPressed == MouseButtons.Left)
            {
                HtmlDocument document = webBrowser.Document;
                if (document == null)
                    return;
                try
                {
                    HtmlElement elementFromPoint = document.GetElementFromPoint(e.MousePosition);
                    if (elementFromPoint != null && TableCellHelper.IsTableCell(elementFromPoint))
                    {
                        remove_table_selection();
                        // remove_table_selection has just set startHtmlElement to null, so this
                        // test holds for any cell that was clicked.
                        if (startHtmlElement != elementFromPoint)
                        {
                            start_cell_selection(elementFromPoint);
                            end_cell_selection(elementFromPoint, false);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// While the left button is held, each move recomputes the rectangle from the anchor to the
        /// cell now under the pointer.
        /// </summary>
        private void document_MouseOver(object sender, HtmlElementEventArgs e)
        {
            if (!EnabledCellMerge || !isLeftMouseButtonPressed)
                return;
            if (webBrowser.Document == null)
                return;
            try
            {
                HtmlElement elementFromPoint = webBrowser.Document.GetElementFromPoint(e.MousePosition);
                if (elementFromPoint == null)
                    return;
                end_cell_selection(elementFromPoint);
            }
            catch (Exception)
            {
            }
        }

        private void document_MouseUp(object sender, HtmlElementEventArgs e)
        {
            // The flag is cleared for any button, and whether or not merging is enabled.
            isLeftMouseButtonPressed = false;
        }

        #endregion

        #region Insert table related methods

        /// <summary>
        /// Converts the selected cell's DOM cellIndex into its visual column. gotchaDict[row]
        /// collects extra columns for each row: colSpan - 1 for each wide cell to the left in that
        /// row, plus colSpan for every lower row that a rowspanning cell reaches. Example: row 0
        /// holds A (colSpan 2) then B. For B (cellIndex 1), A has cellIndex 0, which is below 1, so
        /// gotchaDict[0] becomes 1, and the result is 1 + 1 = 2.
        /// </summary>
        private static int calc_actual_cellindex(IHTMLTableCell selectedCell, IHTMLTableRow selectedRow, IHTMLTable table)
        {
            // Consider "selectedRow ... selectedRow + selectedCell.rowSpan -1"
            int cellIndex = selectedCell.cellIndex;
            Dictionary<int, int> gotchaDict = new Dictionary<int, int>();

            for (int rowRun = 0; rowRun < table.rows.length; rowRun++)
            {
                gotchaDict.Add(rowRun, 0);
            }

            foreach (IHTMLTableRow htmlTableRow in table.rows)
            {
                IEnumerator enumerator = htmlTableRow.cells.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    IHTMLTableCell htmlTableCell = enumerator.Current as IHTMLTableCell;
                    // The limit is the target index minus the offsets gathered so far for this
                    // row, so cells already counted as wide move the cut-off left.
                    int leftExtend = cellIndex - gotchaDict[htmlTableRow.rowIndex];
                    if (htmlTableCell != null)
                    {
                        // In rows above the selected row, every cell is counted, whatever its
                        // column.
                        if (htmlTableCell.cellIndex < leftExtend || htmlTableRow.rowIndex < selectedRow.rowIndex)
                        {
                            if (htmlTableCell.colSpan > 1)
                                gotchaDict[htmlTableRow.rowIndex] += htmlTableCell.colSpan - 1;
                            // Example: row 0 holds A (rowSpan 2) and row 1 holds C. For C, A adds
                            // 1 to gotchaDict[1], so C's visual column is 0 + 1 = 1.
                            for (int index2 = 1; index2 < htmlTableCell.rowSpan; ++index2)
                                gotchaDict[htmlTableRow.rowIndex + index2] += htmlTableCell.colSpan;
                        }
                    }
                }
            }
            return cellIndex + gotchaDict[selectedRow.rowIndex];
        }

        /// <summary>
        /// Inserts the table column.
        /// </summary>
        /// <param name="insertPositions"></param>
        public void InsertColumn(InsertPositions insertPositions)
        {
            try
            {
                // Any value other than After inserts before the reference column.
                bool isAfter = insertPositions == InsertPositions.After;
                remove_table_selection();
                IHTMLDocument2 htmlDocument2 = webBrowser.Document != null ? webBrowser.Document.DomDocument as IHTMLDocument2 : null;
                IHTMLElement selectedElement = MshtmlHelper.GetSelectedElement(htmlDocument2);
                if (selectedElement == null)
                    return;
                IHTMLTableCell selectedCell = TableCellHelper.GetParentCell(selectedElement);
                IHTMLTableRow selectedRow = TableCellHelper.GetParentRow(selectedElement);
                IHTMLTable table = TableCellHelper.GetParentTable(selectedElement);
                // A table with no rows has nothing to align against, so nothing is inserted.
                if (table == null || table.rows.length <= 0)
                    return;
                int columnCount;
                List<int> expandedRowIndex = new List<int>();
                Dictionary<int, int> gotchaDict = new Dictionary<int, int>();
                for (int rowRun = 0; rowRun < table.rows.length; rowRun++)
                {
                    gotchaDict.Add(rowRun, 0);
                }
                // With the caret in the table but outside any cell, the target is the cell count
                // of the first row, so new cells end up at the end of each row because of the
                // clamp below.
                if (selectedCell == null)
                {
                    columnCount = (table.rows.item(0, Missing.Value) as IHTMLTableRow).cells.length;
                }
                else
                {
                    // After adds the selected cell's full width: a cell at visual column 2 with
                    // colSpan 2 puts the new column at 4.
                    columnCount = calc_actual_cellindex(selectedCell, selectedRow, table);
                    if (isAfter)
                        columnCount += selectedCell.colSpan;
                    // A wide cell that straddles the insertion column is widened by one instead of
                    // receiving a new neighbour. Every row it spans is recorded in
                    // expandedRowIndex so that no cell is inserted there, and the break ends the
                    // scan of that row.
                    foreach (IHTMLTableRow htmlTableRow in table.rows)
                    {
                        IEnumerator enumerator = htmlTableRow.cells.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            IHTMLTableCell htmlTableCell = enumerator.Current as IHTMLTableCell;
                            // The visual target minus the offsets gathered so far gives the DOM
                            // index limit for this row.
                            int leftExtend = columnCount - gotchaDict[htmlTableRow.rowIndex];
                            if (htmlTableCell != null && htmlTableCell.cellIndex < leftExtend)
                            {
                                if (htmlTableCell.colSpan > 1 && htmlTableCell.cellIndex + htmlTableCell.colSpan > columnCount)
                                {
                                    for (int index = 0; index < htmlTableCell.rowSpan; ++index)
                                        expandedRowIndex.Add(htmlTableRow.rowIndex + index);
                                    ++htmlTableCell.colSpan;
                                    break;
                                }
                                else
                                {
                                    // Other cells to the left only add offsets. For lower rows
                                    // covered by a rowspan, only the part of the cell left of the
                                    // target is added when the target falls inside it, and
                                    // otherwise the full colSpan.
                                    if (htmlTableCell.colSpan > 1)
                                        gotchaDict[htmlTableRow.rowIndex] += htmlTableCell.colSpan - 1;
                                    for (int index1 = 1; index1 < htmlTableCell.rowSpan; ++index1)
                                    {
                                        if (leftExtend - htmlTableCell.cellIndex < htmlTableCell.colSpan)
                                            gotchaDict[htmlTableRow.rowIndex + index1] += leftExtend - htmlTableCell.cellIndex;
                                        else
                                            gotchaDict[htmlTableRow.rowIndex + index1] += htmlTableCell.colSpan;
                                    }
                                }
                            }
                        }
                    }
                }
                foreach (IHTMLTableRow htmlTableRow in table.rows)
                {
                    if (!expandedRowIndex.Contains(htmlTableRow.rowIndex))
                    {
                        // Converts the visual column back to a DOM index for this row. The index
                        // is clamped to the cell count, so the new cell lands at the row's end at
                        // most.
                        int insertIndex = columnCount - gotchaDict[htmlTableRow.rowIndex];
                        htmlTableRow.insertCell(htmlTableRow.cells.length < insertIndex ? htmlTableRow.cells.length : insertIndex);
                    }
                }
            }
            catch
            {
            }


        }

        /// <summary>
        /// Inserts the table row.
        /// </summary>
        /// <param name="insertPositions"></param>
        public void InsertRow(InsertPositions insertPositions)
        {
            try
            {
                bool isAfter = insertPositions == InsertPositions.After;
                remove_table_selection();
                IHTMLDocument2 htmlDocument2 = webBrowser.Document != null ? webBrowser.Document.DomDocument as IHTMLDocument2 : null;
                IHTMLElement selectedElement = MshtmlHelper.GetSelectedElement(htmlDocument2);
                if (selectedElement == null)
                    return;
                IHTMLTableCell selectedCell = TableCellHelper.GetParentCell(selectedElement);
                IHTMLTableRow selectedRow = TableCellHelper.GetParentRow(selectedElement);
                IHTMLTable table = TableCellHelper.GetParentTable(selectedElement);
                if (table == null)
                    return;
                // With the caret in the table but outside any row, the last row is the reference.
                if (selectedRow == null)
                {
                    if (table.rows.length > 0)
                    {
                        selectedRow = table.rows.item(table.rows.length - 1, Missing.Value) as IHTMLTableRow;
                    }
                    else
                    {
                        return;
                    }
                }

                IHTMLTableRow newTableRow;
                // After inserts below the selected cell's full height. A caret in row 2 inside a
                // rowSpan 3 cell puts the new row at index 5; with no cell, the offset is 1.
                if (isAfter)
                    newTableRow = table.insertRow(selectedRow.rowIndex + (selectedCell != null ? selectedCell.rowSpan : 1)) as IHTMLTableRow;
                else
                    newTableRow = table.insertRow(selectedRow.rowIndex) as IHTMLTableRow;

                // A new first row has no rowspans above it, so it copies the reference row's cell
                // count and colSpans to line up the columns.
                if (newTableRow.rowIndex == 0)
                {
                    for (int cellIndex = 0; cellIndex < selectedRow.cells.length; cellIndex++)
                    {
                        HTMLTableCell htmlTableCell = selectedRow.cells.item(cellIndex, Missing.Value) as HTMLTableCell;
                        if (htmlTableCell != null)
                        {
                            HTMLTableCell newHtmlTableCell = newTableRow.insertCell(-1) as HTMLTableCell;
                            newHtmlTableCell.colSpan = htmlTableCell.colSpan;
                        }
                    }
                }
                else
                {
                    // Maps a column counter to a cell from a row above that reaches down into the
                    // new row. Such cells gain one rowSpan and need no new cell; columns that map
                    // to null get a fresh cell. The counter sums colSpans from left to right
                    // within each row and resets for every row.
                    Dictionary<int, IHTMLTableCell> gotchaDict = new Dictionary<int, IHTMLTableCell>();

                    foreach (IHTMLTableRow htmlTableRow in table.rows)
                    {
                        if (htmlTableRow.rowIndex < newTableRow.rowIndex)
                        {
                            int columnCounter = 0;
                            IEnumerator enumerator = htmlTableRow.cells.GetEnumerator();

                            while (enumerator.MoveNext())
                            {
                                IHTMLTableCell htmlTableCell = enumerator.Current as IHTMLTableCell;
                                if (htmlTableCell != null)
                                {
                                    // Example: row 0 holds A (rowSpan 2) and B, and a row is
                                    // inserted at index 1. A reaches it (0 + 2 > 1) and becomes
                                    // rowSpan 3, while B does not, so the new row receives one
                                    // cell.
                                    bool reachesNewRow = htmlTableRow.rowIndex + htmlTableCell.rowSpan > newTableRow.rowIndex;
                                    for (int colCount = 0; colCount < htmlTableCell.colSpan; ++colCount)
                                    {
                                        // A later row's cell that reaches the new row replaces an
                                        // earlier entry; one that does not reach it leaves the
                                        // earlier entry in place.
                                        if (gotchaDict.ContainsKey(columnCounter))
                                        {
                                            if (reachesNewRow)
                                                gotchaDict[columnCounter] = htmlTableCell;
                                        }
                                        else
                                            gotchaDict.Add(columnCounter, reachesNewRow ? htmlTableCell : null);
                                        ++columnCounter;
                                    }
                                    if (reachesNewRow)
                                        ++htmlTableCell.rowSpan;
                                }
                            }
                        }
                    }

                    foreach (KeyValuePair<int, IHTMLTableCell> keyValuePair in gotchaDict)
                    {
                        // Each column not covered from above receives one cell, appended at the
                        // row's end.
                        if (keyValuePair.Value == null)
                            newTableRow.insertCell(-1);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the table column.
        /// </summary>
        public void DeleteColumn()
        {
            try
            {
                IHTMLDocument2 htmlDocument2 = webBrowser.Document != null ? webBrowser.Document.DomDocument as IHTMLDocument2 : null;
                IHTMLElement selectedElement = MshtmlHelper.GetSelectedElement(htmlDocument2);
                if (selectedElement == null)
                    return;
                IHTMLTableCell selectedCell = TableCellHelper.GetParentCell(selectedElement);
                IHTMLTable table = TableCellHelper.GetParentTable(selectedElement);
                // Clearing the cache here means the grid below is built from the current DOM.
                this.remove_table_selection();
                if (table != null && table.rows.length > 0)
                {
                    HTMLTableCell htmlTableCell;
                    // With the caret outside any cell, the last DOM cell of the first row stands
                    // for the column.
                    if (selectedCell == null)
                    {
                        IHTMLElementCollection elementCollection = (table.rows.item(0, Missing.Value) as IHTMLTableRow).cells;
                        htmlTableCell = elementCollection.item(elementCollection.length - 1, Missing.Value) as
                          HTMLTableCell;
                    }
                    else
                        htmlTableCell = selectedCell as HTMLTableCell;
                    CellGrid selectCellMatrix = this.get_selected_cells_matrix((HTMLTable)table);
                    List<GridPoint> cellPositions = selectCellMatrix.CellMap[htmlTableCell];
                    // The column to remove is the grid column of this cell's left-most slot.
                    GridPoint startIndex = GridPoint.Min(cellPositions);
                    List<GridPoint> columnPositions = new List<GridPoint>();
                    for (int index = 0; index < table.rows.length; ++index)
                    {
                        // Rows beyond the grid's height are skipped.
                        if (index < selectCellMatrix.SizeRow)
                            columnPositions.Add(selectCellMatrix.Positions[startIndex.Cell, index]);
                    }
                    List<HTMLTableCell> htmlTableCellList = new List<HTMLTableCell>();
                    foreach (GridPoint pos in columnPositions)
                    {
                        if (pos != null)
                        {
                            // Slots hold the owning cell's DOM coordinates, so they index rows and
                            // cells directly. A cell spanning several rows appears once per row
                            // and is listed only once.
                            HTMLTableCell columnCell = ((table.rows.item(pos.Row, Missing.Value) as IHTMLTableRow).cells.item(pos.Cell, Missing.Value) as
                              HTMLTableCell);
                            if (!htmlTableCellList.Contains(columnCell))
                                htmlTableCellList.Add(columnCell);
                        }
                    }
                    // All cells are collected before any is removed, because removing nodes would
                    // shift the cellIndex values used to find the later ones.
                    foreach (HTMLTableCell columnCell in htmlTableCellList)
                    {
                        // Wide cells lose one column of span. Cells one column wide are removed.
                        if (columnCell.colSpan > 1)
                            columnCell.colSpan--;
                        else
                            ((IHTMLDOMNode)columnCell).removeNode(true);
                    }
                    // When the first row has no cells left, the whole table is removed from its
                    // parent.
                    IHTMLTableRow firstRow = table.rows.item(0, Missing.Value) as IHTMLTableRow;
                    if (firstRow.cells.length == 0)
                    {
                        IHTMLDOMNode htmlDomNode;
                        if ((htmlDomNode = table as IHTMLDOMNode) != null)
                            htmlDomNode.parentNode.removeChild(htmlDomNode);
                    }
                }
                // Clears the grid built above, which now describes the table before the deletion.
                this.remove_table_selection();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the row.
        /// </summary>
        public void DeleteRow()
        {
            try
            {
                IHTMLDocument2 htmlDocument2 = webBrowser.Document != null ? webBrowser.Document.DomDocument as IHTMLDocument2 : null;
                IHTMLElement selectedElement = MshtmlHelper.GetSelectedElement(htmlDocument2);
                if (selectedElement == null)
                    return;
                IHTMLTableRow selectedRow = TableCellHelper.GetParentRow(selectedElement);
                IHTMLTable table = TableCellHelper.GetParentTable(selectedElement);
                this.remove_table_selection();
                if (table != null && table.rows.length > 0)
                {
                    // With the caret outside any row, the last row is deleted.
                    if (selectedRow == null)
                        selectedRow = (IHTMLTableRow)table.rows.item(table.rows.length - 1, Missing.Value);
                    CellGrid matrixSelectedCells = this.get_selected_cells_matrix((HTMLTable)table);
                    List<GridPoint> distinctList = new List<GridPoint>();
                    int index;
                    // Scans the selected row's grid line for the cells that own its slots. All
                    // slots of one cell share one GridPoint instance, so Contains finds the
                    // repeats.
                    for (index = 0; index < matrixSelectedCells.SizeCell; ++index)
                    {
                        GridPoint position = matrixSelectedCells.Positions[index, selectedRow.rowIndex];
                        if (position != null && !distinctList.Contains(position))
                            distinctList.Add(position);
                    }
                    List<HTMLTableCell> htmlTableCellList = new List<HTMLTableCell>();
                    foreach (GridPoint pos in distinctList)
                    {
                        IHTMLTableRow htmlTableRow = (IHTMLTableRow)table.rows.item(pos.Row, Missing.Value);
                        HTMLTableCell htmlTableCell =
                          (HTMLTableCell)htmlTableRow.cells.item(pos.Cell, Missing.Value);
                        // Cells that start in an earlier row lose one row of span. Cells that
                        // start on this row and span further are queued to be recreated in the
                        // next row, since deleteRow removes them together with their content.
                        if (pos.Row != selectedRow.rowIndex)
                            --htmlTableCell.rowSpan;
                        else if (htmlTableCell.rowSpan > 1)
                            htmlTableCellList.Add(htmlTableCell);
                    }
                    index = selectedRow.rowIndex + 1;
                    if (index < table.rows.length)
                    {
                        IHTMLTableRow htmlTableRow = (IHTMLTableRow)table.rows.item(index, Missing.Value);
                        // The queue runs from left to right, so it is processed in reverse.
                        // Inserting the rightmost cell first leaves the DOM indexes of the cells
                        // to its left, which were taken from the grid, still valid.
                        for (int cellRun = htmlTableCellList.Count - 1; cellRun >= 0; cellRun--)
                        {
                            HTMLTableCell htmlTableCell = htmlTableCellList[cellRun];
                            List<GridPoint> positionList = matrixSelectedCells.CellMap[htmlTableCell];
                            GridPoint startIndex = GridPoint.Min(positionList);
                            int lastCellBefore = -1;
                            // Finds the last cell of the next row that starts in that row, up to
                            // the moved cell's right edge. Its DOM index plus one is where the
                            // copy goes, and -1 + 1 = 0 when there is none.
                            for (int cellCounter = 0; cellCounter < (startIndex.Cell + htmlTableCell.colSpan); cellCounter++)
                            {
                                GridPoint pos = matrixSelectedCells.Positions[cellCounter, htmlTableRow.rowIndex];
                                if (pos != null && pos.Row == htmlTableRow.rowIndex)
                                    lastCellBefore = pos.Cell;
                            }
                            HTMLTableCell movedCell = (HTMLTableCell)htmlTableRow.insertCell(lastCellBefore + 1);
                            // The copy keeps the width and content and spans one row fewer.
                            movedCell.rowSpan = htmlTableCell.rowSpan - 1;
                            movedCell.colSpan = htmlTableCell.colSpan;
                            movedCell.innerHTML = htmlTableCell.innerHTML;
                        }
                    }
                    // The row is deleted only after the spanning cells have been copied out of it.
                    table.deleteRow(selectedRow.rowIndex);
                    IHTMLDOMNode htmlDomNode;
                    if (table.rows.length == 0 && (htmlDomNode = table as IHTMLDOMNode) != null)
                        htmlDomNode.parentNode.removeChild(htmlDomNode);
                }
                // Drops the grid built above, which still describes the deleted row.
                this.remove_table_selection();
            }
            catch
            {
            }
        }

        #endregion

        #region Handle merge cells

        /// <summary>
        /// Execute _Super Gotcha_ cell merge from all selected cells.
        /// </summary>
        public void MergeSelectedCells()
        {
            try
            {
                if (!CanMergeSelection())
                    return;
                // Uses the grid cached while the selection was made, which still matches the table
                // because any edit clears the selection.
                CellGrid matrixSelectedCells = get_selected_cells_matrix((HTMLTable)htmlTable.DomElement);
                // Each section is merged on its own, so cells in thead, tbody, tfoot or directly
                // under the table are never combined with each other.
                merge_cells(matrixSelectedCells, tableBO.Body);
                merge_cells(matrixSelectedCells, tableBO.Foot);
                merge_cells(matrixSelectedCells, tableBO.Head);
                merge_cells(matrixSelectedCells, tableBO.Table);
                remove_table_selection();
            }
            catch { }
        }

        public bool CanMergeSelection()
        {
            // Needs more than one selected cell in total across all sections.
            return this.EnabledCellMerge && this.tableBO != null && this.tableBO.All.Count > 1;
        }

        private static void merge_cells(CellGrid matrixSelectedCells, IList<HTMLTableCell> cells)
        {
            if (cells == null || cells.Count <= 0)
                return;
            // The first cell of the section receives the content of every cell, joined by single
            // spaces and trimmed. The other cells are removed. Its span becomes the bounding box
            // of all covered slots. For example, slots from (1,0) to (3,2) give colSpan 3 and
            // rowSpan 3.
            List<GridPoint> positionList = matrixSelectedCells.GetPositionsForCells(cells);
            GridPoint startIndex = GridPoint.Min(positionList);
            GridPoint endIndex = GridPoint.Max(positionList);
            int columnOffset = endIndex.Cell - startIndex.Cell;
            int rowOffset = endIndex.Row - startIndex.Row;
            string str = string.Empty;
            foreach (HTMLTableCell htmlTableCell in cells)
            {
                str += string.Format("{0} ", htmlTableCell.innerHTML);
                // The first cell of the section is kept and receives the joined content.
                if (htmlTableCell != cells[0])
                    ((IHTMLDOMNode)htmlTableCell).removeNode(true);
            }
            cells[0].innerHTML = str.Trim();
            cells[0].colSpan = columnOffset + 1;
            cells[0].rowSpan = rowOffset + 1;
        }

        /// <summary>
        /// Gets the special table boundaries for cell merge (super _Gotcha_).
        /// </summary>
        /// <param name="matrixSelectedCells"></param>
        /// <param name="startHtmlTableCell"></param>
        /// <param name="endHtmlTableCell"></param>
        /// <returns></returns>
        private static TableCellSet get_special_tableboundaries(CellGrid matrixSelectedCells,
          HTMLTableCell startHtmlTableCell, HTMLTableCell endHtmlTableCell)
        {
            // Starts from the slots of both corner cells. Each pass recomputes the extent of all
            // slots belonging to the collected cells, and stops when that extent equals the
            // rectangle used to collect them. Example: if the end cell spans two rows, the next
            // pass takes both rows and may pull in further spanning cells.
            List<GridPoint> cornerPositions = new List<GridPoint>();
            cornerPositions.AddRange(matrixSelectedCells.CellMap[startHtmlTableCell]);
            if (startHtmlTableCell != endHtmlTableCell)
                cornerPositions.AddRange(matrixSelectedCells.CellMap[endHtmlTableCell]);
            GridPoint startIndex = GridPoint.Min(cornerPositions);
            GridPoint endIndex = GridPoint.Max(cornerPositions);
            TableCellSet tableBO = TableManipulator.create_tableboundaries(matrixSelectedCells, startIndex, endIndex);
            bool complete = false;
            while (!complete)
            {
                List<GridPoint> coveredPositions = new List<GridPoint>();
                foreach (HTMLTableCell key in tableBO.All)
                    coveredPositions.AddRange(matrixSelectedCells.CellMap[key]);
                GridPoint coveredStart = GridPoint.Min(coveredPositions);
                GridPoint coveredEnd = GridPoint.Max(coveredPositions);
                if (startIndex.Cell == coveredStart.Cell && startIndex.Row == coveredStart.Row &&
                  endIndex.Cell == coveredEnd.Cell && endIndex.Row == coveredEnd.Row)
                    complete = true;
                else
                {
                    startIndex = coveredStart;
                    endIndex = coveredEnd;
                    tableBO = TableManipulator.create_tableboundaries(matrixSelectedCells, startIndex, endIndex);
                }
            }
            return tableBO;
        }

        /// <summary>
        /// Creates new table boundaries for given start/end cell indices (super _Gotcha_).
        /// </summary>
        /// <param name="matrixSelectedCells">The matrix selected cells.</param>
        /// <param name="startIndex">The start index.</param>
        /// <param name="endIndex">The end index.</param>
        /// <returns></returns>
        private static TableCellSet create_tableboundaries(CellGrid matrixSelectedCells, GridPoint startIndex, GridPoint endIndex)
        {
            // Every slot inside the inclusive rectangle adds its owning cell once, to the list for
            // that cell's section name. The Contains checks absorb cells that cover several slots,
            // and cells with any other section name are skipped.
            TableCellSet tableBO = new TableCellSet();
            foreach (KeyValuePair<GridPoint, HTMLTableCell> keyValuePair in matrixSelectedCells.PositionMap)
            {
                GridPoint key = keyValuePair.Key;
                if (key.Cell >= startIndex.Cell && key.Cell <= endIndex.Cell && key.Row >= startIndex.Row &&
                  key.Row <= endIndex.Row)
                {
                    switch (TableCellHelper.GetTableSectionName(keyValuePair.Value))
                    {
                        case "table":
                            if (!tableBO.Table.Contains(keyValuePair.Value))
                            {
                                tableBO.Table.Add(keyValuePair.Value);
                                continue;
                            }
                            continue;
                        case "thead":
                            if (!tableBO.Head.Contains(keyValuePair.Value))
                            {
                                tableBO.Head.Add(keyValuePair.Value);
                                continue;
                            }
                            continue;
                        case "tbody":
                            if (!tableBO.Body.Contains(keyValuePair.Value))
                            {
                                tableBO.Body.Add(keyValuePair.Value);
                                continue;
                            }
                            continue;
                        case "tfoot":
                            if (!tableBO.Foot.Contains(keyValuePair.Value))
                            {
                                tableBO.Foot.Add(keyValuePair.Value);
                                continue;
                            }
                            continue;
                        default:
                            continue;
                    }
                }
            }
            return tableBO;
        }

        /// <summary>
        /// Executes super _Gotcha_ _Cell Formatting_.
        /// </summary>
        private void apply_cell_selection()
        {
            // If either element is not a table cell, the new set stays empty. Every previous cell
            // is then unhighlighted, and tableBO becomes an empty set, not null.
            HTMLTableCell startHTMLTableCell = startHtmlElement.DomElement as HTMLTableCell;
            HTMLTableCell endHtmlTableCell = endHtmlElement.DomElement as HTMLTableCell;

            TableCellSet _tableBO = new TableCellSet();
            HTMLTable _htmlTableClass = htmlTable.DomElement as HTMLTable;
            if (_htmlTableClass != null && startHTMLTableCell != null && endHtmlTableCell != null)
            {
                // The new set is highlighted first; only cells of the previous set that are
                // missing from it are unhighlighted, so cells present in both stay highlighted.
                _tableBO = TableManipulator.get_special_tableboundaries(this.get_selected_cells_matrix(_htmlTableClass),
                                                                          startHTMLTableCell, endHtmlTableCell);
                foreach (HTMLTableCell htmlTableCell in _tableBO.All)
                    TableCellHelper.SelectCell((IHTMLElement)htmlTableCell, this.selectedCellStyle);
            }
            if (tableBO != null)
            {
                foreach (HTMLTableCell htmlTableCell in tableBO.All)
                {
                    if (!_tableBO.All.Contains(htmlTableCell))
                        TableCellHelper.UnselectCell((IHTMLElement)htmlTableCell);
                }
            }
            tableBO = _tableBO;
        }

        /// <summary>
        /// Removes the current selection with refreshing.
        /// </summary>
        private void remove_current_selection()
        {
            // Only the highlight is removed; tableBO itself is left for the caller to clear.
            if (tableBO == null)
                return;
            foreach (HTMLTableCell htmlTableCell in tableBO.All)
            {
                // Only cells still inside the document body are unselected, since a merge or
                // deletion may already have removed some of them.
                if (this.msHtmlDoc2 != null && msHtmlDoc2.body.contains((IHTMLElement)htmlTableCell))
                    TableCellHelper.UnselectCell((IHTMLElement)htmlTableCell);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// <see cref="IDisposable"/>
        /// </summary>
        void IDisposable.Dispose()
        {
            // Handlers are removed from whatever Document the browser holds now.
            lock (webBrowser)
            {
                HtmlDocument document = webBrowser.Document;
                if (document == null)
                    return;
                document.MouseDown -= document_click;
                document.MouseOver -= document_MouseOver;
                document.MouseUp -= document_MouseUp;
            }
        }

        #endregion
    }
}
