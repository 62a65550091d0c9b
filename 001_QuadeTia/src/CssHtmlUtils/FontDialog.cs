/*
 * A font picker form. The constructor fills it with a family, a size and four style flags. The
 * read-only properties then return the user's choices by reading the controls directly. The size
 * list holds whole numbers from 0 to 99. The OK and Cancel buttons end the dialog through their
 * DialogResult values, so callers read the properties after ShowDialog returns.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

namespace CssHtmlUtils
{
	class FontDialog : Form
	{
		 private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.ListBox lbFontSize;
		private System.Windows.Forms.CheckBox chkBold;
		private System.Windows.Forms.CheckBox chkItalic;
		private System.Windows.Forms.CheckBox chkUnderline;
		private System.Windows.Forms.CheckBox chkStrike;
		private System.Windows.Forms.ColorDialog colorDialog;
        private QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls.FontListBox spiceFontListBoxFontFamily;
        private System.Windows.Forms.CheckBox chkSetNull;

		public FontDialog(string fontFamily, float fontSizeInPx, bool isBold, bool isItalic, bool isUnderline, bool isStrike)
		{
			this.InitializeComponent();
			lbFontSize.SuspendLayout();
			// Each float shows as a plain integer string such as "12". That text is what the Text
			// assignment below must match.
			for (float i = 0; i < 100; i++) {
				lbFontSize.Items.Add(i);
			}
			lbFontSize.ResumeLayout();

			this.spiceFontListBoxFontFamily.Text = fontFamily;
			// Setting a ListBox's Text selects the item whose text matches exactly. The invariant
			// culture keeps the decimal point a period.
			this.lbFontSize.Text = fontSizeInPx.ToString(CultureInfo.InvariantCulture);
			this.chkBold.Checked = isBold;
			this.chkItalic.Checked = isItalic;
			this.chkUnderline.Checked = isUnderline;
			this.chkStrike.Checked = isStrike;
		}

		public string FontFamily
		{
			get
			{
				return this.spiceFontListBoxFontFamily.Text;
			}
		}

		public float FontSize {
			get {
				return float.Parse(this.lbFontSize.Text);
			}
		}

		public bool RemoveStyle {
			get {
				// True when the user asks to remove the style instead of setting it. The other
				// properties still report their own controls.
				return this.chkSetNull.Checked;
			}
		}

		public bool Bold {
			get {
				return this.chkBold.Checked;
			}
		}

		public bool Italic
		{
			get
			{
				return this.chkItalic.Checked;
			}
		}

		public bool Underline
		{
			get
			{
				return this.chkUnderline.Checked;
			}
		}

		public bool StrikeThrough
		{
			get
			{
				return this.chkStrike.Checked;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
		    this.btnCancel = new Button();
		    this.btnOK = new Button();
		    this.groupBox1 = new GroupBox();
		    this.spiceFontListBoxFontFamily = new QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls.FontListBox();
		    this.groupBox2 = new GroupBox();
		    this.lbFontSize = new ListBox();
		    this.chkBold = new CheckBox();
		    this.chkItalic = new CheckBox();
		    this.chkUnderline = new CheckBox();
		    this.chkStrike = new CheckBox();
		    this.colorDialog = new ColorDialog();
		    this.chkSetNull = new CheckBox();
		    this.groupBox1.SuspendLayout();
		    this.groupBox2.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // btnCancel
		    // 
		    this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
		    this.btnCancel.Cursor = Cursors.Hand;
		    this.btnCancel.DialogResult = DialogResult.Cancel;
		    this.btnCancel.ForeColor = SystemColors.ControlText;
		    this.btnCancel.ImageAlign = ContentAlignment.MiddleRight;
		    this.btnCancel.Location = new System.Drawing.Point(256, 230);
		    this.btnCancel.Name = "btnCancel";
		    this.btnCancel.Size = new System.Drawing.Size(75, 23);
		    this.btnCancel.TabIndex = 5;
		    this.btnCancel.Text = "Cancel";
		    this.btnCancel.UseVisualStyleBackColor = true;
		    // 
		    // btnOK
		    // 
		    this.btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
		    this.btnOK.Cursor = Cursors.Hand;
		    this.btnOK.DialogResult = DialogResult.OK;
		    this.btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.btnOK.ForeColor = SystemColors.ControlText;
		    this.btnOK.ImageAlign = ContentAlignment.MiddleRight;
		    this.btnOK.Location = new System.Drawing.Point(160, 230);
		    this.btnOK.Name = "btnOK";
		    this.btnOK.Size = new System.Drawing.Size(75, 23);
		    this.btnOK.TabIndex = 4;
		    this.btnOK.Text = "OK";
		    this.btnOK.UseVisualStyleBackColor = true;
		    // 
		    // groupBox1
		    // 
		    this.groupBox1.Controls.Add(this.spiceFontListBoxFontFamily);
		    this.groupBox1.Location = new System.Drawing.Point(15, 12);
		    this.groupBox1.Name = "groupBox1";
		    this.groupBox1.Size = new System.Drawing.Size(200, 163);
		    this.groupBox1.TabIndex = 7;
		    this.groupBox1.TabStop = false;
		    this.groupBox1.Text = "Font Family";
		    // 
		    // spiceFontListBoxFontFamily
		    // 
		    this.spiceFontListBoxFontFamily.Dock = DockStyle.Fill;
		    this.spiceFontListBoxFontFamily.DrawMode = DrawMode.OwnerDrawVariable;
		    this.spiceFontListBoxFontFamily.FormattingEnabled = true;
		    this.spiceFontListBoxFontFamily.Location = new System.Drawing.Point(3, 16);
		    this.spiceFontListBoxFontFamily.Name = "spiceFontListBoxFontFamily";
		    this.spiceFontListBoxFontFamily.Size = new System.Drawing.Size(194, 144);
		    this.spiceFontListBoxFontFamily.TabIndex = 0;
		    // 
		    // groupBox2
		    // 
		    this.groupBox2.Controls.Add(this.lbFontSize);
		    this.groupBox2.Location = new System.Drawing.Point(231, 12);
		    this.groupBox2.Name = "groupBox2";
		    this.groupBox2.Size = new System.Drawing.Size(85, 163);
		    this.groupBox2.TabIndex = 8;
		    this.groupBox2.TabStop = false;
		    this.groupBox2.Text = "Font Size (pt)";
		    // 
		    // lbFontSize
		    // 
		    this.lbFontSize.Dock = DockStyle.Fill;
		    this.lbFontSize.FormattingEnabled = true;
		    this.lbFontSize.Location = new System.Drawing.Point(3, 16);
		    this.lbFontSize.Name = "lbFontSize";
		    this.lbFontSize.Size = new System.Drawing.Size(79, 134);
		    this.lbFontSize.TabIndex = 6;
		    // 
		    // chkBold
		    // 
		    this.chkBold.AutoSize = true;
		    this.chkBold.Location = new System.Drawing.Point(15, 193);
		    this.chkBold.Name = "chkBold";
		    this.chkBold.Size = new System.Drawing.Size(47, 17);
		    this.chkBold.TabIndex = 9;
		    this.chkBold.Text = "Bold";
		    this.chkBold.UseVisualStyleBackColor = true;
		    // 
		    // chkItalic
		    // 
		    this.chkItalic.AutoSize = true;
		    this.chkItalic.Location = new System.Drawing.Point(68, 193);
		    this.chkItalic.Name = "chkItalic";
		    this.chkItalic.Size = new System.Drawing.Size(48, 17);
		    this.chkItalic.TabIndex = 10;
		    this.chkItalic.Text = "Italic";
		    this.chkItalic.UseVisualStyleBackColor = true;
		    // 
		    // chkUnderline
		    // 
		    this.chkUnderline.AutoSize = true;
		    this.chkUnderline.Location = new System.Drawing.Point(122, 193);
		    this.chkUnderline.Name = "chkUnderline";
		    this.chkUnderline.Size = new System.Drawing.Size(71, 17);
		    this.chkUnderline.TabIndex = 11;
		    this.chkUnderline.Text = "Underline";
		    this.chkUnderline.UseVisualStyleBackColor = true;
		    // 
		    // chkStrike
		    // 
		    this.chkStrike.AutoSize = true;
		    this.chkStrike.Location = new System.Drawing.Point(217, 193);
		    this.chkStrike.Name = "chkStrike";
		    this.chkStrike.Size = new System.Drawing.Size(96, 17);
		    this.chkStrike.TabIndex = 13;
		    this.chkStrike.Text = "Strike Through";
		    this.chkStrike.UseVisualStyleBackColor = true;
		    // 
		    // colorDialog
		    // 
		    this.colorDialog.AnyColor = true;
		    this.colorDialog.FullOpen = true;
		    // 
		    // chkSetNull
		    // 
		    this.chkSetNull.AutoSize = true;
		    this.chkSetNull.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.chkSetNull.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
		    this.chkSetNull.Location = new System.Drawing.Point(15, 234);
		    this.chkSetNull.Name = "chkSetNull";
		    this.chkSetNull.Size = new System.Drawing.Size(92, 17);
		    this.chkSetNull.TabIndex = 14;
		    this.chkSetNull.Text = "Remove Style";
		    this.chkSetNull.UseVisualStyleBackColor = true;
		    // 
		    // FontDialog
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		    this.AutoScaleMode = AutoScaleMode.Font;
		    this.ClientSize = new System.Drawing.Size(346, 265);
		    this.ControlBox = false;
		    this.Controls.Add(this.chkSetNull);
		    this.Controls.Add(this.chkStrike);
		    this.Controls.Add(this.chkUnderline);
		    this.Controls.Add(this.chkItalic);
		    this.Controls.Add(this.chkBold);
		    this.Controls.Add(this.groupBox2);
		    this.Controls.Add(this.groupBox1);
		    this.Controls.Add(this.btnCancel);
		    this.Controls.Add(this.btnOK);
		    this.Name = "FontDialog";
		    this.StartPosition = FormStartPosition.CenterScreen;
		    this.Text = "HTML Editor Font Dialog";
		    this.groupBox1.ResumeLayout(false);
		    this.groupBox2.ResumeLayout(false);
		    this.ResumeLayout(false);
		    this.PerformLayout();

		}
	}
}
