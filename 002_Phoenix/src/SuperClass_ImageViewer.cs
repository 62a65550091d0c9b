using DevExpress.XtraBars.Ribbon;

namespace Phoenix
{
	/// <summary>
	/// Image viewer: shows a picture file at its own size, scrolling when it is larger than the
	/// tab. The file is only viewed, so there is nothing to save and closing never asks.
	/// </summary>
	public class SuperClass_ImageViewer : SubClass_MyBase
	{
		private readonly System.Windows.Forms.Panel view = new System.Windows.Forms.Panel();
		private readonly System.Windows.Forms.PictureBox picture = new System.Windows.Forms.PictureBox();

		public SuperClass_ImageViewer(Class_FileSpecs specs) : base(specs)
		{
			picture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			view.AutoScroll = true;
			view.Dock = System.Windows.Forms.DockStyle.Fill;
			view.BackColor = specs.BackgroundColor;
			view.Controls.Add(picture);
			DocFont = specs.DocFont;
		}

		public override System.Windows.Forms.Control Control {
			get { return view; }
		}

		public override System.Windows.Forms.Control FocusControl {
			get { return view; }
		}

		public override RibbonPage RibbonPage {
			get { return null; }
		}

		public override bool Load(string path)
		{
			DocPath = path;
			try {
				//a copy, so the file stays free
				using (System.Drawing.Image image = System.Drawing.Image.FromFile(path)) {
					picture.Image = new System.Drawing.Bitmap(image);
				}
				return true;
			} catch (System.Exception ex) {
				Microsoft.VisualBasic.Interaction.MsgBox("Can't load the image: \r\n" + path);
				return false;
			}
		}

		public override bool Save()
		{
			DocChanged = false;
			return true;
		}

		/// <summary>A viewed image is not written under another name.</summary>
		public override bool SaveAs()
		{
			return false;
		}

		public override bool CloseProperly()
		{
			if (picture.Image != null) {
				picture.Image.Dispose();
			}
			view.Dispose();
			return true;
		}

		[System.ComponentModel.Description("The background color of this editor")]
		[System.ComponentModel.Category("Editor")]
		public override System.Drawing.Color BackgroundColor {
			get { return view.BackColor; }
			set {
				Globals.SpecsForEditor(this).BackgroundColor = value;
				view.BackColor = value;
			}
		}
	}
}
