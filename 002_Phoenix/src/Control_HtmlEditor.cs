using System.Windows.Forms;
using QuadeTia.WinHTMLEditor.WinForm;

namespace Phoenix
{
	/// <summary>
	/// The control of the HTML page pane (SuperClass_HTMLeditor): the page's title in a box above
	/// QuadeTia's HTML editor. It tells the pane when the title is edited and when a key is typed
	/// in the editor.
	/// </summary>
	public class Control_HtmlEditor : UserControl
	{
		public delegate void TitleBoxChangedEventHandler();
		public delegate void KeyPressedEventHandler(AxrmpHTML.__HTMLed_ASCIIKeyPressEvent e);

		public event TitleBoxChangedEventHandler TitleBoxChanged;
		public event KeyPressedEventHandler KeyPressed;

		internal TextBox HtmlTitleBox;
		internal WinFormHtmlEditor WinFormHtmlEditor1;

		public Control_HtmlEditor()
		{
			WinFormHtmlEditor1 = new WinFormHtmlEditor();
			WinFormHtmlEditor1.Dock = DockStyle.Fill;
			WinFormHtmlEditor1.HtmlKeyPress += (sender, e) => {
				if (KeyPressed != null) {
					KeyPressed(new AxrmpHTML.__HTMLed_ASCIIKeyPressEvent((short)e.KeyCode));
				}
			};

			HtmlTitleBox = new TextBox();
			HtmlTitleBox.Dock = DockStyle.Fill;
			HtmlTitleBox.TextChanged += (sender, e) => {
				if (TitleBoxChanged != null) {
					TitleBoxChanged();
				}
			};
			Label label = new Label();
			label.Text = "Title:";
			label.AutoSize = true;
			label.Dock = DockStyle.Left;
			label.Padding = new Padding(0, 3, 0, 0);
			Panel titlePanel = new Panel();
			titlePanel.Dock = DockStyle.Top;
			titlePanel.Height = HtmlTitleBox.PreferredHeight;
			titlePanel.Controls.Add(HtmlTitleBox);
			titlePanel.Controls.Add(label);

			Controls.Add(WinFormHtmlEditor1);
			Controls.Add(titlePanel);
		}
	}
}
