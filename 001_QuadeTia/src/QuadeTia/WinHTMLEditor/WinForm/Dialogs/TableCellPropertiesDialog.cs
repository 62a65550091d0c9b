/*
 * Edits one TableCellElement through field bindings: each Add call pairs a getter that fills the
 * field with a setter that stores the field's value. A lock counter, raised through
 * LockOverrideSettingsToAllCells, forces OverrideSettingsToAllCells on and disables its check box
 * while any lock is held. TablePropertiesDialog takes such a lock when it edits all cells at once.
 * On OK, a size given without a unit gets the first of TablePropertiesDialog.Units.
 */
using System;
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs
{
    /// <summary>
    /// The default table cell dialog: size, alignment, wrapping, colours and borders of a cell, for
    /// this cell or every cell of its table. The cell's border can only be set (its values are not
    /// readable), so the border fields start empty and apply what the user types.
    /// </summary>
    public class TableCellPropertiesDialog : PropertyDialog, ITableCellDialog
    {
        private readonly CheckBox _allCells;
        /// <summary>
        /// Count of open locks; the dialog is locked while the count is above zero, so locks can
        /// overlap.
        /// </summary>
        private int _locks;

        public TableCellPropertiesDialog()
            : base("Cell Properties", 2)
        {
            AddNumber("Width", "Width", () => Element.Width, value => Element.Width = value);
            AddChoice("WidthUnit", "Width unit", TablePropertiesDialog.Units, () => Element.WidthUnit, value => Element.WidthUnit = value);
            AddNumber("Height", "Height", () => Element.Height, value => Element.Height = value);
            AddChoice("HeightUnit", "Height unit", TablePropertiesDialog.Units, () => Element.HeightUnit, value => Element.HeightUnit = value);
            AddChoice("HorizontalAlign", "Horizontal alignment", new[] { "left", "center", "right", "justify" }, () => Element.HorizontalAlign, value => Element.HorizontalAlign = value);
            AddChoice("VerticalAlign", "Vertical alignment", new[] { "top", "middle", "bottom", "baseline" }, () => Element.VerticalAlign, value => Element.VerticalAlign = value);
            AddCheck("NoWrap", "Do not wrap text", () => Element.NoWrap, value => Element.NoWrap = value);
            AddText("BgColor", "Background colour", () => Element.BgColor, value => Element.BgColor = value);
            AddNumber("BorderWidth", "Border width", () => null, value => Element.BorderWidth = value);
            AddChoice("BorderStyle", "Border style", TablePropertiesDialog.BorderStyles, () => null, value => Element.BorderStyle = value);
            AddText("BorderColor", "Border colour", () => null, value => Element.BorderColor = value);
            AddText("Title", "Tooltip", () => Element.Title, value => Element.Title = value);
            AddText("ID", "ID", () => Element.ID, value => Element.ID = value);
            AddText("Name", "Name", () => Element.Name, value => Element.Name = value);
            AddText("CSSClassName", "CSS class", () => Element.CSSClassName, value => Element.CSSClassName = value);
            AddText("CSSStyle", "Style", () => Element.CSSStyle, value => Element.CSSStyle = value);
            AddText("OnClickJavascript", "On click (script)", () => Element.OnClickJavascript, value => Element.OnClickJavascript = value);
            // The check box is kept so that OnFilling can enable or disable it.
            _allCells = AddCheck("OverrideSettingsToAllCells", "Apply to every cell of the table", () => Element.OverrideSettingsToAllCells, value => Element.OverrideSettingsToAllCells = value);
        }

        /// <summary>
        /// The binding lambdas read Element when they run, so it must be set before the dialog
        /// fills its fields.
        /// </summary>
        public TableCellElement Element { get; set; }

        /// <summary>
        /// While locked, the settings go to every cell and the user cannot switch that off.
        /// </summary>
        public IDisposable LockOverrideSettingsToAllCells()
        {
            // Example: two locks taken give a count of 2; disposing one gives 1, and the dialog
            // stays locked.
            _locks++;
            return new Unlocker(() => _locks--);
        }

        protected override void OnFilling()
        {
            if (_locks > 0)
            {
                // The element itself is switched on, not only the box; with the box disabled, the
                // user cannot turn it back off.
                Element.OverrideSettingsToAllCells = true;
            }
            _allCells.Enabled = _locks == 0;
        }

        /// <summary>
        /// A size with no unit is in pixels.
        /// </summary>
        protected override void OnAccepted()
        {
            // Example: a Width of 50 with no unit becomes 50 "px", since Units[0] is "px". A null
            // Width leaves the unit as it is, and a unit already set is kept.
            if (Element.Width.HasValue && string.IsNullOrEmpty(Element.WidthUnit))
            {
                Element.WidthUnit = TablePropertiesDialog.Units[0];
            }
            if (Element.Height.HasValue && string.IsNullOrEmpty(Element.HeightUnit))
            {
                Element.HeightUnit = TablePropertiesDialog.Units[0];
            }
        }

        private sealed class Unlocker : IDisposable
        {
            /// <summary>
            /// Cleared after the first call, so disposing the same Unlocker twice lowers the count
            /// only once.
            /// </summary>
            private Action _unlock;

            public Unlocker(Action unlock)
            {
                _unlock = unlock;
            }

            public void Dispose()
            {
                if (_unlock != null)
                {
                    _unlock();
                    _unlock = null;
                }
            }
        }
    }
}
