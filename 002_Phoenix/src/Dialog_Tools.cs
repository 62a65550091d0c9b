/*
 * Each showing refills the list with clones, so the property grid edits copies. OK_Click makes the
 * list's items the new ToolBox and saves it, so an edit or removal before Cancel is dropped.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Phoenix
{
	/// <summary>
	/// Configures the tools: lists them, shows the selected one in a property grid, adds and
	/// removes tools. It opens on InitialTool (or the first tool) and edits copies of the tools;
	/// OK puts them in Globals.Tools and saves them, Cancel leaves the tools as they were.
	/// </summary>
	public class Dialog_Tools : XtraForm
	{
		public string InitialTool;
		internal ListBox ToolList;
		internal PropertyGrid ToolGrid;
		internal SimpleButton Add_Button;
		internal SimpleButton Remove_Button;
		internal SimpleButton OK_Button;
		internal SimpleButton Cancel_Button;

		public Dialog_Tools()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			ToolList = new ListBox();
			ToolGrid = new PropertyGrid();
			Add_Button = new SimpleButton();
			Remove_Button = new SimpleButton();
			OK_Button = new SimpleButton();
			Cancel_Button = new SimpleButton();
			SuspendLayout();
			ToolList.Location = new System.Drawing.Point(12, 12);
			ToolList.Size = new System.Drawing.Size(160, 340);
			ToolList.SelectedIndexChanged += (sender, e) => ToolGrid.SelectedObject = ToolList.SelectedItem;
			ToolGrid.Location = new System.Drawing.Point(184, 12);
			ToolGrid.Size = new System.Drawing.Size(380, 370);
			//a new nickname shows in the list
			ToolGrid.PropertyValueChanged += (sender, e) => ToolList.Items[ToolList.SelectedIndex] = ToolList.SelectedItem;
			Add_Button.Text = "Add";
			Add_Button.Location = new System.Drawing.Point(12, 358);
			Add_Button.Click += (sender, e) => ToolList.SelectedIndex = ToolList.Items.Add(new class_Tool("New Tool", "", ""));
			Remove_Button.Text = "Remove";
			Remove_Button.Location = new System.Drawing.Point(93, 358);
			Remove_Button.Click += Remove_Click;
			OK_Button.Text = "OK";
			OK_Button.DialogResult = DialogResult.OK;
			OK_Button.Location = new System.Drawing.Point(408, 394);
			OK_Button.Click += OK_Click;
			Cancel_Button.Text = "Cancel";
			Cancel_Button.DialogResult = DialogResult.Cancel;
			Cancel_Button.Location = new System.Drawing.Point(489, 394);
			Controls.AddRange(new Control[] { ToolList, ToolGrid, Add_Button, Remove_Button, OK_Button, Cancel_Button });
			AcceptButton = OK_Button;
			CancelButton = Cancel_Button;
			ClientSize = new System.Drawing.Size(576, 430);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Configure Tools";
			ResumeLayout(false);
		}

		/// <summary>Each showing lists copies of the current tools and selects InitialTool.</summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (!Visible) {
				return;
			}
			ToolList.Items.Clear();
			foreach (class_Tool tool in Globals.Tools.ToolBox) {
				ToolList.Items.Add(tool.Clone());
			}
			class_Tool initial = Globals.Tools.FindByName(InitialTool);
			// The clones were added in ToolBox order, so the original's index there selects its
			// clone. An unknown name selects the first item, or -1 on an empty list.
			ToolList.SelectedIndex = initial == null ? (ToolList.Items.Count > 0 ? 0 : -1) : Globals.Tools.ToolBox.IndexOf(initial);
		}

		private void Remove_Click(object sender, System.EventArgs e)
		{
			int index = ToolList.SelectedIndex;
			if (index >= 0) {
				ToolList.Items.RemoveAt(index);
				// Keeps the selection at the same position or on the new last item: removing index
				// 2 of 3 selects 1, and removing the only item gives -1.
				ToolList.SelectedIndex = System.Math.Min(index, ToolList.Items.Count - 1);
			}
		}

		private void OK_Click(object sender, System.EventArgs e)
		{
			List<class_Tool> tools = new List<class_Tool>();
			foreach (class_Tool tool in ToolList.Items) {
				tools.Add(tool);
			}
			Globals.Tools.ToolBox = tools;
			Globals.Tools.Save();
		}
	}
}
