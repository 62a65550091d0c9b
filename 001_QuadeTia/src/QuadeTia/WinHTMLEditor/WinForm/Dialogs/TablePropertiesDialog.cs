/*
 * Edits one TableElement through getter and setter pairs, one per field. Its Cells... button hands
 * the table's first cell to the ITableCellDialog it was given. That dialog is locked to apply to
 * every cell, and on OK the result is stored as the table's CellElement. On OK, a width or height
 * without a unit gets pixels. Units and BorderStyles are shared with the cell dialog and the style
 * builder.
 */
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default table dialog: rows, columns, size, spacing, borders and attributes of a table.
    /// Its "Cells..." button edits every cell of the table at once through the cell dialog.
    /// </summary>
    public class TablePropertiesDialog : PropertyDialog, ITableDialog
    {
        /// <summary>
        /// Units[0] is the default unit that the OnAccepted methods of both table dialogs apply.
        /// </summary>
        internal static readonly string[] Units = { "px", "%" };
        internal static readonly string[] BorderStyles = { "solid", "dotted", "dashed", "double", "groove", "ridge", "inset", "outset", "none" };

        /// <summary>
        /// May be null, in which case EditAllCells does nothing.
        /// </summary>
        private readonly ITableCellDialog _cellDialog;

        public TablePropertiesDialog(ITableCellDialog cellDialog)
            : base("Table Properties", 2)
        {
            _cellDialog = cellDialog;
            // The table's style is built anew from what is written to it, so every field is.
            WritesAllFields = true;

            // An emptied Rows or Columns field is stored as 0, not null.
            AddNumber("Rows", "Rows", () => Element.Rows, value => Element.Rows = value ?? 0);
            AddNumber("Columns", "Columns", () => Element.Columns, value => Element.Columns = value ?? 0);
            AddNumber("Width", "Width", () => Element.Width, value => Element.Width = value);
            AddChoice("WidthUnit", "Width unit", Units, () => Element.WidthUnit, value => Element.WidthUnit = value);
            AddNumber("Height", "Height", () => Element.Height, value => Element.Height = value);
            AddChoice("HeightUnit", "Height unit", Units, () => Element.HeightUnit, value => Element.HeightUnit = value);
            AddNumber("CellPadding", "Cell padding", () => Element.CellPadding, value => Element.CellPadding = value);
            AddNumber("CellSpacing", "Cell spacing", () => Element.CellSpacing, value => Element.CellSpacing = value);
            AddNumber("BorderAttr", "Border (attribute)", () => Element.BorderAttr, value => Element.BorderAttr = value);
            AddNumber("BorderWidth", "Border width", () => Element.BorderWidth, value => Element.BorderWidth = value);
            AddChoice("BorderStyle", "Border style", BorderStyles, () => Element.BorderStyle, value => Element.BorderStyle = value);
            AddText("BorderColor", "Border colour", () => Element.BorderColor, value => Element.BorderColor = value);
            AddText("BgColor", "Background colour", () => Element.BgColor, value => Element.BgColor = value);
            AddText("BackGround", "Background image", () => Element.BackGround, value => Element.BackGround = value);
            // BorderCollapse may be null; the comparison with true shows null as unchecked.
            AddCheck("BorderCollapse", "Collapse borders", () => Element.BorderCollapse == true, value => Element.BorderCollapse = value);
            // Always starts unchecked; only the setter carries the user's choice to the element.
            AddCheck("BorderToAll", "Apply the border to every cell", () => false, value => Element.BorderToAll = value);
            AddText("Caption", "Caption", () => Element.Caption, value => Element.Caption = value);
            AddText("SummaryDescription", "Summary", () => Element.SummaryDescription, value => Element.SummaryDescription = value);
            AddText("Title", "Tooltip", () => Element.Title, value => Element.Title = value);
            AddText("ID", "ID", () => Element.ID, value => Element.ID = value);
            AddText("Name", "Name", () => Element.Name, value => Element.Name = value);
            AddText("CSSClassName", "CSS class", () => Element.CSSClassName, value => Element.CSSClassName = value);
            // An emptied field stores an empty string instead of null.
            AddText("CSSStyle", "Other style", () => Element.CSSStyle, value => Element.CSSStyle = value ?? string.Empty);
            AddText("OnClickJavascript", "On click (script)", () => Element.OnClickJavascript, value => Element.OnClickJavascript = value);

            AddButton("Cells", "Cells...", (sender, e) => EditAllCells());
        }

        /// <summary>
        /// The binding lambdas read Element when they run, so it must be set before the dialog
        /// fills its fields.
        /// </summary>
        public TableElement Element { get; set; }

        /// <summary>
        /// A size with no unit is in pixels.
        /// </summary>
        protected override void OnAccepted()
        {
            // Example: a Height of 200 with no unit becomes 200 "px". With the unit "%" it stays
            // 200 "%".
            if (Element.Width.HasValue && string.IsNullOrEmpty(Element.WidthUnit))
            {
                Element.WidthUnit = Units[0];
            }
            if (Element.Height.HasValue && string.IsNullOrEmpty(Element.HeightUnit))
            {
                Element.HeightUnit = Units[0];
            }
        }

        /// <summary>
        /// The cell dialog edits the first cell standing for all; its settings reach the table's
        /// cells when the table is updated.
        /// </summary>
        private void EditAllCells()
        {
            // With no cell in the table, or no cell dialog given, the button does nothing.
            var cell = Element.GetFirstCellElement();
            if (cell == null || _cellDialog == null)
            {
                return;
            }
            _cellDialog.Element = cell;
            // The using block releases the lock however ShowDialog ends, even by an exception.
            // Otherwise the cell dialog would stay forced to all cells for its next use.
            using (_cellDialog.LockOverrideSettingsToAllCells())
            {
                if (_cellDialog.ShowDialog() == DialogResult.OK)
                {
                    // Only OK stores the cell; after Cancel the table's CellElement stays as it
                    // was.
                    Element.CellElement = _cellDialog.Element;
                }
            }
        }
    }
}
