using System;
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The editor's menu for tables, shown on a right click in a table cell of the design view:
    /// table and cell properties (the toolbar helper's handlers, so through the dialog service),
    /// rows and columns inserted and deleted, and the cells selected with the mouse merged (the
    /// table authoring service).
    /// </summary>
    public class TableContextMenu : ContextMenuStrip
    {
        private readonly WinFormHtmlEditor _editor;
        private readonly ToolStripItem _merge;

        public TableContextMenu(WinFormHtmlEditor editor)
        {
            _editor = editor;
            var tables = editor.Content.TableAuthoringService;
            // The mouse selects cells for merging only while merging is enabled.
            tables.EnableTableCellMerging = editor.Options.EnableTableCellMerge;

            Add("TableProperties", "Table Properties...", () => editor.ToolbarItemOverrider.OnTableModifyButtonClicked(this, EventArgs.Empty));
            Add("CellProperties", "Cell Properties...", () => editor.ToolbarItemOverrider.OnTableCellEditingClicked(this, EventArgs.Empty));
            Items.Add(new ToolStripSeparator());
            Add("InsertRowAbove", "Insert Row Above", () => Changed(() => tables.InsertRow(InsertPositions.Before)));
            Add("InsertRowBelow", "Insert Row Below", () => Changed(() => tables.InsertRow(InsertPositions.After)));
            Add("InsertColumnLeft", "Insert Column Left", () => Changed(() => tables.InsertColumn(InsertPositions.Before)));
            Add("InsertColumnRight", "Insert Column Right", () => Changed(() => tables.InsertColumn(InsertPositions.After)));
            Add("DeleteRow", "Delete Row", () => Changed(tables.DeleteRow));
            Add("DeleteColumn", "Delete Column", () => Changed(tables.DeleteColumn));
            Items.Add(new ToolStripSeparator());
            _merge = Add("MergeCells", "Merge Cells", () => Changed(tables.MergeSelectedCells));

            editor.HtmlContextMenuShowing += OnContextMenuShowing;
        }

        protected override void OnOpening(System.ComponentModel.CancelEventArgs e)
        {
            _merge.Enabled = _editor.Content.TableAuthoringService.CanMergeCells();
            base.OnOpening(e);
        }

        private void OnContextMenuShowing(object sender, ContextMenuShowingEventArgs e)
        {
            // A drag over cells selects them for merging, with a selection that is in no one cell.
            if (_editor.EditorMode == EditorModes.WYSIWYG_Design && (_editor.StateQuery.IsTableCell() || _editor.Content.TableAuthoringService.CanMergeCells()))
            {
                Show(_editor.webBrowserEditor, e.OffsetMousePosition);
            }
        }

        private ToolStripItem Add(string name, string text, Action action)
        {
            var item = Items.Add(text, null, (sender, e) => action());
            item.Name = name;
            return item;
        }

        private void Changed(Action edit)
        {
            edit();
            _editor.FireHtmlChangedEvent();
        }
    }
}
