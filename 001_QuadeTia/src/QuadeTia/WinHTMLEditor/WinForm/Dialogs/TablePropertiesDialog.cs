using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default table dialog: rows, columns, size, spacing, borders and attributes of a table.
    /// </summary>
    public class TablePropertiesDialog : Form, ITableDialog
    {
        private readonly ITableCellDialog _cellDialog;

        public TablePropertiesDialog(ITableCellDialog cellDialog)
        {
            _cellDialog = cellDialog;
        }

        public TableElement Element { get; set; }
    }
}
