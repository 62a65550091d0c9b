using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic.CompilerServices;

namespace Phoenix
{
	[DesignerGenerated()]
	public partial class Control_BitmapFont : System.Windows.Forms.UserControl
	{
		public delegate void TargetCharacterChangedEventHandler();
		public delegate void ModifiedEventHandler();

		//UserControl1 overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			try {
				if ((disposing && components != null)) {
					components.Dispose();
				}
			} finally {
				base.Dispose(disposing);
			}
		}

		private TargetCharacterChangedEventHandler TargetCharacterChangedEvent = null;
		public event TargetCharacterChangedEventHandler TargetCharacterChanged {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.TargetCharacterChangedEvent = (TargetCharacterChangedEventHandler)System.Delegate.Combine(this.TargetCharacterChangedEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.TargetCharacterChangedEvent = (TargetCharacterChangedEventHandler)System.Delegate.Remove(this.TargetCharacterChangedEvent, value);
			}
		}
		private ModifiedEventHandler ModifiedEvent = null;
		public event ModifiedEventHandler Modified {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				this.ModifiedEvent = (ModifiedEventHandler)System.Delegate.Combine(this.ModifiedEvent, value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				this.ModifiedEvent = (ModifiedEventHandler)System.Delegate.Remove(this.ModifiedEvent, value);
			}
		}

		//Required by the Windows Form Designer

		public Byte[] Fontdata;
		public byte Fontbytes;
		private System.ComponentModel.IContainer components;
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			DevExpress.Utils.SuperToolTip SuperToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.SuperToolTip SuperToolTip2;
			DevExpress.Utils.SuperToolTip SuperToolTip3;
			DevExpress.Utils.ToolTipTitleItem ToolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			SuperToolTip2 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem ToolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			SuperToolTip3 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem ToolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
			this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.BackstageViewItemSeparator1 = new DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator();
			this.BackstageViewItemSeparator2 = new DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator();
			this.BackstageViewItemSeparator3 = new DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator();
			this.BackstageViewItemSeparator4 = new DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator();
			this.BackstageViewItemSeparator5 = new DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator();
			this.SimpleButton3 = new DevExpress.XtraEditors.SimpleButton();
			this.btnCreate4DFont = new DevExpress.XtraEditors.SimpleButton();
			this.SimpleButton1 = new DevExpress.XtraEditors.SimpleButton();
			this.LabelControl1 = new DevExpress.XtraEditors.LabelControl();
			this.FontWidthSpinner = new DevExpress.XtraEditors.SpinEdit();
			this.QuickBrownFoxBitmap = new DevExpress.XtraEditors.PictureEdit();
			this.TextEdit1 = new DevExpress.XtraEditors.TextEdit();
			this.CharEditControl = new Control_BitmapCharacter();
			this.SpinEdit1 = new DevExpress.XtraEditors.SpinEdit();
			this.FontSampleZoomed = new DevExpress.XtraEditors.PictureEdit();
			this.SimpleButton2 = new DevExpress.XtraEditors.SimpleButton();
			this.SimpleButton4 = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)this.FontWidthSpinner.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.QuickBrownFoxBitmap.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.TextEdit1.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.SpinEdit1.Properties).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.FontSampleZoomed.Properties).BeginInit();
			this.SuspendLayout();
			//
			//OpenFileDialog1
			//
			this.OpenFileDialog1.FileName = "OpenFileDialog1";
			//
			//BackstageViewItemSeparator1
			//
			this.BackstageViewItemSeparator1.Name = "BackstageViewItemSeparator1";
			//
			//BackstageViewItemSeparator2
			//
			this.BackstageViewItemSeparator2.Name = "BackstageViewItemSeparator2";
			//
			//BackstageViewItemSeparator3
			//
			this.BackstageViewItemSeparator3.Name = "BackstageViewItemSeparator3";
			//
			//BackstageViewItemSeparator4
			//
			this.BackstageViewItemSeparator4.Name = "BackstageViewItemSeparator4";
			//
			//BackstageViewItemSeparator5
			//
			this.BackstageViewItemSeparator5.Name = "BackstageViewItemSeparator5";
			//
			//SimpleButton3
			//
			this.SimpleButton3.Location = new System.Drawing.Point(641, 282);
			this.SimpleButton3.Name = "SimpleButton3";
			this.SimpleButton3.Size = new System.Drawing.Size(112, 23);
			this.SimpleButton3.TabIndex = 214;
			this.SimpleButton3.Text = "Invert Font";
			//
			//btnCreate4DFont
			//
			this.btnCreate4DFont.Location = new System.Drawing.Point(523, 382);
			this.btnCreate4DFont.Name = "btnCreate4DFont";
			this.btnCreate4DFont.Size = new System.Drawing.Size(112, 23);
			this.btnCreate4DFont.TabIndex = 213;
			this.btnCreate4DFont.Text = "Auto Font";
			//
			//SimpleButton1
			//
			this.SimpleButton1.Location = new System.Drawing.Point(641, 382);
			this.SimpleButton1.Name = "SimpleButton1";
			this.SimpleButton1.Size = new System.Drawing.Size(112, 23);
			this.SimpleButton1.TabIndex = 212;
			this.SimpleButton1.Text = "Import 4D Font";
			//
			//LabelControl1
			//
			this.LabelControl1.Location = new System.Drawing.Point(450, 357);
			this.LabelControl1.Name = "LabelControl1";
			this.LabelControl1.Size = new System.Drawing.Size(67, 13);
			this.LabelControl1.TabIndex = 211;
			this.LabelControl1.Text = "Preview width";
			//
			//FontWidthSpinner
			//
			this.FontWidthSpinner.EditValue = new decimal(new int[] {
				8,
				0,
				0,
				0
			});
			this.FontWidthSpinner.Location = new System.Drawing.Point(462, 376);
			this.FontWidthSpinner.Name = "FontWidthSpinner";
			this.FontWidthSpinner.Properties.AllowFocused = false;
			this.FontWidthSpinner.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
			this.FontWidthSpinner.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.FontWidthSpinner.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.FontWidthSpinner.Properties.MaxLength = 1;
			this.FontWidthSpinner.Properties.MaxValue = new decimal(new int[] {
				8,
				0,
				0,
				0
			});
			this.FontWidthSpinner.Properties.MinValue = new decimal(new int[] {
				4,
				0,
				0,
				0
			});
			this.FontWidthSpinner.Properties.SpinStyle = DevExpress.XtraEditors.Controls.SpinStyles.Vertical;
			this.FontWidthSpinner.Properties.UseParentBackground = true;
			this.FontWidthSpinner.Size = new System.Drawing.Size(45, 20);
			ToolTipTitleItem1.Text = "Use your mouse to select the ASCII character that appears in the matrix.";
			SuperToolTip1.Items.Add(ToolTipTitleItem1);
			this.FontWidthSpinner.SuperTip = SuperToolTip1;
			this.FontWidthSpinner.TabIndex = 210;
			//
			//QuickBrownFoxBitmap
			//
			this.QuickBrownFoxBitmap.Location = new System.Drawing.Point(5, 272);
			this.QuickBrownFoxBitmap.Name = "QuickBrownFoxBitmap";
			this.QuickBrownFoxBitmap.Properties.AllowFocused = false;
			this.QuickBrownFoxBitmap.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.QuickBrownFoxBitmap.Properties.Appearance.Options.UseBackColor = true;
			this.QuickBrownFoxBitmap.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.QuickBrownFoxBitmap.Properties.ShowMenu = false;
			this.QuickBrownFoxBitmap.Size = new System.Drawing.Size(439, 133);
			this.QuickBrownFoxBitmap.TabIndex = 209;
			//
			//TextEdit1
			//
			this.TextEdit1.EditValue = "A";
			this.TextEdit1.Location = new System.Drawing.Point(458, 285);
			this.TextEdit1.Name = "TextEdit1";
			this.TextEdit1.Properties.AllowMouseWheel = false;
			this.TextEdit1.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.TextEdit1.Properties.Appearance.Options.UseBackColor = true;
			this.TextEdit1.Properties.Appearance.Options.UseTextOptions = true;
			this.TextEdit1.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.TextEdit1.Properties.AppearanceDisabled.Options.UseTextOptions = true;
			this.TextEdit1.Properties.AppearanceDisabled.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.TextEdit1.Properties.AppearanceFocused.Options.UseTextOptions = true;
			this.TextEdit1.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.TextEdit1.Properties.AppearanceReadOnly.Options.UseTextOptions = true;
			this.TextEdit1.Properties.AppearanceReadOnly.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.TextEdit1.Properties.MaxLength = 1;
			this.TextEdit1.Properties.NullText = "A";
			this.TextEdit1.Properties.UseParentBackground = true;
			this.TextEdit1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.TextEdit1.Size = new System.Drawing.Size(59, 20);
			ToolTipTitleItem2.Text = "Use your keyboard to choose the ASCII character that appears in the editor.";
			SuperToolTip2.Items.Add(ToolTipTitleItem2);
			this.TextEdit1.SuperTip = SuperToolTip2;
			this.TextEdit1.TabIndex = 206;
			//
			//SpinEdit1
			//
			this.SpinEdit1.EditValue = new decimal(new int[] {
				65,
				0,
				0,
				0
			});
			this.SpinEdit1.Location = new System.Drawing.Point(458, 308);
			this.SpinEdit1.Name = "SpinEdit1";
			this.SpinEdit1.Properties.AllowFocused = false;
			this.SpinEdit1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
			this.SpinEdit1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.SpinEdit1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
			this.SpinEdit1.Properties.MaxLength = 3;
			this.SpinEdit1.Properties.MaxValue = new decimal(new int[] {
				255,
				0,
				0,
				0
			});
			this.SpinEdit1.Properties.SpinStyle = DevExpress.XtraEditors.Controls.SpinStyles.Vertical;
			this.SpinEdit1.Properties.UseParentBackground = true;
			this.SpinEdit1.Size = new System.Drawing.Size(59, 20);
			ToolTipTitleItem3.Text = "Use your mouse to select the ASCII character that appears in the matrix.";
			SuperToolTip3.Items.Add(ToolTipTitleItem3);
			this.SpinEdit1.SuperTip = SuperToolTip3;
			this.SpinEdit1.TabIndex = 207;
			//
			//FontSampleZoomed
			//
			this.FontSampleZoomed.Location = new System.Drawing.Point(5, 10);
			this.FontSampleZoomed.Name = "FontSampleZoomed";
			this.FontSampleZoomed.Properties.AllowFocused = false;
			this.FontSampleZoomed.Properties.Appearance.BackColor = System.Drawing.Color.Black;
			this.FontSampleZoomed.Properties.Appearance.Options.UseBackColor = true;
			this.FontSampleZoomed.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			this.FontSampleZoomed.Properties.ShowMenu = false;
			this.FontSampleZoomed.Size = new System.Drawing.Size(512, 256);
			this.FontSampleZoomed.TabIndex = 208;
			//
			//SimpleButton2
			//
			this.SimpleButton2.Location = new System.Drawing.Point(523, 282);
			this.SimpleButton2.Name = "SimpleButton2";
			this.SimpleButton2.Size = new System.Drawing.Size(112, 23);
			this.SimpleButton2.TabIndex = 215;
			this.SimpleButton2.Text = "Invert Character";
			//
			//SimpleButton4
			//
			this.SimpleButton4.Location = new System.Drawing.Point(641, 347);
			this.SimpleButton4.Name = "SimpleButton4";
			this.SimpleButton4.Size = new System.Drawing.Size(112, 23);
			this.SimpleButton4.TabIndex = 216;
			this.SimpleButton4.Text = "Import 8x8";
			//
			//CharEditControl
			//
			this.CharEditControl.Location = new System.Drawing.Point(523, 10);
			this.CharEditControl.Name = "CharEditControl";
			this.CharEditControl.Size = new System.Drawing.Size(112, 295);
			this.CharEditControl.TabIndex = 205;
			//
			//Control_BitmapFont
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.AutoScroll = true;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.SimpleButton4);
			this.Controls.Add(this.SimpleButton2);
			this.Controls.Add(this.SimpleButton3);
			this.Controls.Add(this.btnCreate4DFont);
			this.Controls.Add(this.SimpleButton1);
			this.Controls.Add(this.LabelControl1);
			this.Controls.Add(this.FontWidthSpinner);
			this.Controls.Add(this.QuickBrownFoxBitmap);
			this.Controls.Add(this.TextEdit1);
			this.Controls.Add(this.CharEditControl);
			this.Controls.Add(this.SpinEdit1);
			this.Controls.Add(this.FontSampleZoomed);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
			this.Name = "Control_BitmapFont";
			this.Size = new System.Drawing.Size(756, 422);
			((System.ComponentModel.ISupportInitialize)this.FontWidthSpinner.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.QuickBrownFoxBitmap.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.TextEdit1.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.SpinEdit1.Properties).EndInit();
			((System.ComponentModel.ISupportInitialize)this.FontSampleZoomed.Properties).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		[AccessedThroughProperty("OpenFileDialog1")]
		private System.Windows.Forms.OpenFileDialog _OpenFileDialog1;

		internal virtual System.Windows.Forms.OpenFileDialog OpenFileDialog1 {
			get { return this._OpenFileDialog1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { this._OpenFileDialog1 = value; }
		}

		[AccessedThroughProperty("BackstageViewItemSeparator1")]
		private DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator _BackstageViewItemSeparator1;

		internal virtual DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator BackstageViewItemSeparator1 {
			get { return this._BackstageViewItemSeparator1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { this._BackstageViewItemSeparator1 = value; }
		}

		[AccessedThroughProperty("BackstageViewItemSeparator2")]
		private DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator _BackstageViewItemSeparator2;

		internal virtual DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator BackstageViewItemSeparator2 {
			get { return this._BackstageViewItemSeparator2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { this._BackstageViewItemSeparator2 = value; }
		}

		[AccessedThroughProperty("BackstageViewItemSeparator3")]
		private DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator _BackstageViewItemSeparator3;

		internal virtual DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator BackstageViewItemSeparator3 {
			get { return this._BackstageViewItemSeparator3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { this._BackstageViewItemSeparator3 = value; }
		}

		[AccessedThroughProperty("BackstageViewItemSeparator4")]
		private DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator _BackstageViewItemSeparator4;

		internal virtual DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator BackstageViewItemSeparator4 {
			get { return this._BackstageViewItemSeparator4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { this._BackstageViewItemSeparator4 = value; }
		}

		[AccessedThroughProperty("SimpleButton3")]
		private DevExpress.XtraEditors.SimpleButton _SimpleButton3;

		internal virtual DevExpress.XtraEditors.SimpleButton SimpleButton3 {
			get { return this._SimpleButton3; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.Windows.Forms.MouseEventHandler value_MouseClick = this._invertfont;
				if (this._SimpleButton3 != null) {
					this._SimpleButton3.MouseClick -= value_MouseClick;
				}
				this._SimpleButton3 = value;
				if (this._SimpleButton3 != null) {
					this._SimpleButton3.MouseClick += value_MouseClick;
				}
			}
		}

		[AccessedThroughProperty("btnCreate4DFont")]
		private DevExpress.XtraEditors.SimpleButton _btnCreate4DFont;

		internal virtual DevExpress.XtraEditors.SimpleButton btnCreate4DFont {
			get { return this._btnCreate4DFont; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.Windows.Forms.MouseEventHandler value_MouseClick = this.ImportInstant4DFont;
				if (this._btnCreate4DFont != null) {
					this._btnCreate4DFont.MouseClick -= value_MouseClick;
				}
				this._btnCreate4DFont = value;
				if (this._btnCreate4DFont != null) {
					this._btnCreate4DFont.MouseClick += value_MouseClick;
				}
			}
		}

		[AccessedThroughProperty("SimpleButton1")]
		private DevExpress.XtraEditors.SimpleButton _SimpleButton1;

		internal virtual DevExpress.XtraEditors.SimpleButton SimpleButton1 {
			get { return this._SimpleButton1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.Windows.Forms.MouseEventHandler value_MouseClick = this.ImportAny4DFont;
				if (this._SimpleButton1 != null) {
					this._SimpleButton1.MouseClick -= value_MouseClick;
				}
				this._SimpleButton1 = value;
				if (this._SimpleButton1 != null) {
					this._SimpleButton1.MouseClick += value_MouseClick;
				}
			}
		}

		[AccessedThroughProperty("LabelControl1")]
		private DevExpress.XtraEditors.LabelControl _LabelControl1;

		internal virtual DevExpress.XtraEditors.LabelControl LabelControl1 {
			get { return this._LabelControl1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { this._LabelControl1 = value; }
		}

		[AccessedThroughProperty("FontWidthSpinner")]
		private DevExpress.XtraEditors.SpinEdit _FontWidthSpinner;

		internal virtual DevExpress.XtraEditors.SpinEdit FontWidthSpinner {
			get { return this._FontWidthSpinner; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.EventHandler value_EditValueChanged = this._characterwidthchanged;
				if (this._FontWidthSpinner != null) {
					this._FontWidthSpinner.EditValueChanged -= value_EditValueChanged;
				}
				this._FontWidthSpinner = value;
				if (this._FontWidthSpinner != null) {
					this._FontWidthSpinner.EditValueChanged += value_EditValueChanged;
				}
			}
		}

		[AccessedThroughProperty("QuickBrownFoxBitmap")]
		private DevExpress.XtraEditors.PictureEdit _QuickBrownFoxBitmap;

		internal virtual DevExpress.XtraEditors.PictureEdit QuickBrownFoxBitmap {
			get { return this._QuickBrownFoxBitmap; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { this._QuickBrownFoxBitmap = value; }
		}

		[AccessedThroughProperty("TextEdit1")]
		private DevExpress.XtraEditors.TextEdit _TextEdit1;

		internal virtual DevExpress.XtraEditors.TextEdit TextEdit1 {
			get { return this._TextEdit1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.Windows.Forms.KeyEventHandler value_KeyUp = this._KeyboardCharacterChanged;
				System.EventHandler value_Click = this._KeyboardCharWasClicked;
				System.EventHandler value_GotFocus = this._KeyboardCharHasFocus;
				if (this._TextEdit1 != null) {
					this._TextEdit1.KeyUp -= value_KeyUp;
					this._TextEdit1.Click -= value_Click;
					this._TextEdit1.GotFocus -= value_GotFocus;
				}
				this._TextEdit1 = value;
				if (this._TextEdit1 != null) {
					this._TextEdit1.KeyUp += value_KeyUp;
					this._TextEdit1.Click += value_Click;
					this._TextEdit1.GotFocus += value_GotFocus;
				}
			}
		}

		[AccessedThroughProperty("CharEditControl")]
		private Control_BitmapCharacter _CharEditControl;

		internal virtual Control_BitmapCharacter CharEditControl {
			get { return this._CharEditControl; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				Control_BitmapCharacter.ModifiedEventHandler value_Modified = this._clickedcharedit;
				if (this._CharEditControl != null) {
					this._CharEditControl.Modified -= value_Modified;
				}
				this._CharEditControl = value;
				if (this._CharEditControl != null) {
					this._CharEditControl.Modified += value_Modified;
				}
			}
		}

		[AccessedThroughProperty("SpinEdit1")]
		private DevExpress.XtraEditors.SpinEdit _SpinEdit1;

		internal virtual DevExpress.XtraEditors.SpinEdit SpinEdit1 {
			get { return this._SpinEdit1; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.EventHandler value_EditValueChanged = this._CharacterValueChanged;
				if (this._SpinEdit1 != null) {
					this._SpinEdit1.EditValueChanged -= value_EditValueChanged;
				}
				this._SpinEdit1 = value;
				if (this._SpinEdit1 != null) {
					this._SpinEdit1.EditValueChanged += value_EditValueChanged;
				}
			}
		}

		[AccessedThroughProperty("FontSampleZoomed")]
		private DevExpress.XtraEditors.PictureEdit _FontSampleZoomed;

		internal virtual DevExpress.XtraEditors.PictureEdit FontSampleZoomed {
			get { return this._FontSampleZoomed; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.Windows.Forms.MouseEventHandler value_MouseClick = this._charsetclicked;
				if (this._FontSampleZoomed != null) {
					this._FontSampleZoomed.MouseClick -= value_MouseClick;
				}
				this._FontSampleZoomed = value;
				if (this._FontSampleZoomed != null) {
					this._FontSampleZoomed.MouseClick += value_MouseClick;
				}
			}
		}

		[AccessedThroughProperty("SimpleButton2")]
		private DevExpress.XtraEditors.SimpleButton _SimpleButton2;

		internal virtual DevExpress.XtraEditors.SimpleButton SimpleButton2 {
			get { return this._SimpleButton2; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.Windows.Forms.MouseEventHandler value_MouseClick = this._invertchar;
				if (this._SimpleButton2 != null) {
					this._SimpleButton2.MouseClick -= value_MouseClick;
				}
				this._SimpleButton2 = value;
				if (this._SimpleButton2 != null) {
					this._SimpleButton2.MouseClick += value_MouseClick;
				}
			}
		}

		[AccessedThroughProperty("SimpleButton4")]
		private DevExpress.XtraEditors.SimpleButton _SimpleButton4;

		internal virtual DevExpress.XtraEditors.SimpleButton SimpleButton4 {
			get { return this._SimpleButton4; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				System.Windows.Forms.MouseEventHandler value_MouseClick = this.Import8x8;
				if (this._SimpleButton4 != null) {
					this._SimpleButton4.MouseClick -= value_MouseClick;
				}
				this._SimpleButton4 = value;
				if (this._SimpleButton4 != null) {
					this._SimpleButton4.MouseClick += value_MouseClick;
				}
			}
		}

		[AccessedThroughProperty("BackstageViewItemSeparator5")]
		private DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator _BackstageViewItemSeparator5;

		internal virtual DevExpress.XtraBars.Ribbon.BackstageViewItemSeparator BackstageViewItemSeparator5 {
			get { return this._BackstageViewItemSeparator5; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			set { this._BackstageViewItemSeparator5 = value; }
		}
	}
}
