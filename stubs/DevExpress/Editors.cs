// Stand-in for the DevExpress editors (form, text, spin, combo and picture editors, buttons,
// labels) and their repository items, which can't be had here. Written from Phoenix's calls: each
// editor is the nearest WinForms control, holds its value in EditValue, raises EditValueChanged,
// and applies the settings of its Properties (range, length, alignment, colours) to itself.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Settings reach the control only through EndInit, and only when EndInit is called, so a
    /// setting changed later does not show. DevExpress applies such changes at once. MinValue and
    /// MaxValue are the exception and are applied when set.
    /// </summary>
    public class XtraForm : Form
    {
        public XtraForm() { LookAndFeel.UserLookAndFeel.Default.Apply(this); }
    }

    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
    }

    /// <summary>A button that stays pressed (Checked) until it is clicked again.</summary>
    public class CheckButton : CheckBox
    {
        public CheckButton()
        {
            Appearance = System.Windows.Forms.Appearance.Button;
            TextAlign = ContentAlignment.MiddleCenter;
        }
    }

    internal static class SuperTips
    {
        // Shows the title items of a super tip as the control's tooltip.
        internal static void Show(Control control, ref ToolTip tip, SuperToolTip supertip)
        {
            if (tip == null) tip = new ToolTip();
            tip.SetToolTip(control, supertip?.ToString());
        }
    }

    public class TextEdit : TextBox
    {
        private SuperToolTip supertip;
        private ToolTip tip;

        public TextEdit() { Properties = new RepositoryItemTextEdit(this); }

        public RepositoryItemTextEdit Properties { get; }

        public object EditValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }

        public SuperToolTip SuperTip
        {
            get { return supertip; }
            set { supertip = value; SuperTips.Show(this, ref tip, value); }
        }
    }

    /// <summary>A text editor with a list of values to pick from.</summary>
    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(this); }

        public RepositoryItemComboBox Properties { get; }

        public object EditValue
        {
            // EditValue here is always the text as a string, while in DevExpress it is the
            // selected item object, which need not be a string.
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }
    }

    public class SpinEdit : NumericUpDown
    {
        private SuperToolTip supertip;
        private ToolTip tip;

        public event EventHandler EditValueChanged;

        public SpinEdit()
        {
            Minimum = decimal.MinValue;
            Maximum = decimal.MaxValue;
            Properties = new RepositoryItemSpinEdit(this);
        }

        public RepositoryItemSpinEdit Properties { get; }

        /// <summary>The value, kept within the range of the Properties.</summary>
        public object EditValue
        {
            get { return Value; }
            set { Value = Math.Min(Maximum, Math.Max(Minimum, Convert.ToDecimal(value))); }
        }

        public SuperToolTip SuperTip
        {
            get { return supertip; }
            set { supertip = value; SuperTips.Show(this, ref tip, value); }
        }

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class PictureEdit : PictureBox
    {
        public PictureEdit() { Properties = new RepositoryItemPictureEdit(this); }

        public RepositoryItemPictureEdit Properties { get; }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }

    public enum SpinStyles { Vertical, Horizontal }

    public class EditorButton
    {
    }

    public class EditorButtonCollection : System.Collections.Generic.List<EditorButton>
    {
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of an editor; EndInit applies those the editor shows.</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        protected readonly Control Owner;

        public RepositoryItem() { }
        protected RepositoryItem(Control owner) { Owner = owner; }

        public bool AllowFocused { get; set; } = true;
        /// <summary>
        /// AllowMouseWheel is stored but never read in this stub, as are DisplayFormat, EditFormat
        /// and the disabled, focused and read-only appearances. DevExpress acts on each of them.
        /// </summary>
        public bool AllowMouseWheel { get; set; } = true;
        public bool UseParentBackground { get; set; }
        public int MaxLength { get; set; }
        public string NullText { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();

        public void BeginInit() { }

        public void EndInit()
        {
            if (Owner != null) Apply();
        }

        protected virtual void Apply()
        {
            Owner.TabStop = AllowFocused;
            if (UseParentBackground && Owner.Parent != null)
            {
                // A see-through parent colour, which these controls refuse, leaves the editor's own.
                if (Owner.Parent.BackColor.A == 255) Owner.BackColor = Owner.Parent.BackColor;
            }
            else if (Appearance.Options.UseBackColor && Appearance.BackColor.A == 255) Owner.BackColor = Appearance.BackColor;
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public RepositoryItemTextEdit() { }
        internal RepositoryItemTextEdit(Control owner) : base(owner) { }

        protected override void Apply()
        {
            base.Apply();
            TextBox box = (TextBox)Owner;
            if (MaxLength > 0) box.MaxLength = MaxLength;
            if (Appearance.Options.UseTextOptions)
                box.TextAlign = Appearance.TextOptions.HAlignment == HorzAlignment.Center ? HorizontalAlignment.Center
                    : Appearance.TextOptions.HAlignment == HorzAlignment.Far ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            // NullText becomes the real text here, so EditValue then returns it. DevExpress only
            // displays NullText while the value is null.
            if (box.Text.Length == 0 && NullText != null) box.Text = NullText;
        }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        internal RepositoryItemComboBox(ComboBox owner) : base(owner) { Items = owner.Items; }

        public ComboBox.ObjectCollection Items { get; }
    }

    public class RepositoryItemSpinEdit : RepositoryItem
    {
        private decimal minvalue, maxvalue;

        public RepositoryItemSpinEdit() { }
        internal RepositoryItemSpinEdit(Control owner) : base(owner) { }

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public SpinStyles SpinStyle { get; set; }

        /// <summary>The range; with both ends 0 the value has no limits.</summary>
        public decimal MinValue { get { return minvalue; } set { minvalue = value; SetRange(); } }
        public decimal MaxValue { get { return maxvalue; } set { maxvalue = value; SetRange(); } }

        private void SetRange()
        {
            NumericUpDown spin = Owner as NumericUpDown;
            if (spin == null) return;
            bool limited = minvalue != 0 || maxvalue != 0;
            spin.Minimum = limited ? minvalue : decimal.MinValue;
            spin.Maximum = limited ? Math.Max(minvalue, maxvalue) : decimal.MaxValue;
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public RepositoryItemPictureEdit() { }
        internal RepositoryItemPictureEdit(Control owner) : base(owner) { }

        /// <summary>
        /// ShowMenu is never read: this stub shows no context menu, while the DevExpress picture
        /// editor shows one when it is true.
        /// </summary>
        public bool ShowMenu { get; set; } = true;

        protected override void Apply()
        {
            base.Apply();
            ((PictureBox)Owner).BorderStyle = BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.Fixed3D;
        }
    }

    public class RepositoryItemFontEdit : RepositoryItem { }
    public class RepositoryItemPopupContainerEdit : RepositoryItem { }
    public class RepositoryItemMemoEdit : RepositoryItem { }
    public class RepositoryItemCalcEdit : RepositoryItem { }
    public class RepositoryItemColorEdit : RepositoryItem { }
    public class RepositoryItemImageEdit : RepositoryItem { }
    public class RepositoryItemLookUpEdit : RepositoryItem { }
}
