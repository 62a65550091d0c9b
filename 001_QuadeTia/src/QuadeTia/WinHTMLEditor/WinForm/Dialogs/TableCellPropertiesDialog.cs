using System;
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default table cell dialog: size, alignment, wrapping, colours and borders of a cell.
    /// </summary>
    public class TableCellPropertiesDialog : Form, ITableCellDialog
    {
        public TableCellElement Element { get; set; }

        public IDisposable LockOverrideSettingsToAllCells()
        {
            return null;
        }
    }
}
