using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Phoenix
{
	/// <summary>
	/// Asks for a new project's type, name, author, company and deadline; Main.CreateSolution
	/// reads the fields when OK closes it.
	/// </summary>
	public class Dialog_CreateProject : XtraForm
	{
		internal ComboBoxEdit NewProjectType;
		internal TextEdit NewProjectName;
		internal TextEdit NewProjectAuthor;
		internal TextEdit NewProjectCompany;
		internal DateTimePicker NewProjectDeadlineDate;
		internal SimpleButton OK_Button;
		internal SimpleButton Cancel_Button;

		public Dialog_CreateProject()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			NewProjectType = new ComboBoxEdit();
			NewProjectName = new TextEdit();
			NewProjectAuthor = new TextEdit();
			NewProjectCompany = new TextEdit();
			NewProjectDeadlineDate = new DeadlinePicker();
			OK_Button = new SimpleButton();
			Cancel_Button = new SimpleButton();
			SuspendLayout();
			NewProjectType.Properties.Items.Add("App");
			Control[] fields = { NewProjectType, NewProjectName, NewProjectAuthor, NewProjectCompany, NewProjectDeadlineDate };
			string[] captions = { "Type", "Name", "Author", "Company", "Deadline" };
			for (int i = 0; i < fields.Length; i++) {
				Controls.Add(new LabelControl { Text = captions[i], Location = new System.Drawing.Point(12, 15 + i * 30) });
				fields[i].Location = new System.Drawing.Point(90, 12 + i * 30);
				fields[i].Width = 220;
				Controls.Add(fields[i]);
			}
			NewProjectDeadlineDate.Value = System.DateTime.Today.AddDays(90);
			OK_Button.Text = "OK";
			OK_Button.DialogResult = DialogResult.OK;
			OK_Button.Location = new System.Drawing.Point(154, 165);
			Cancel_Button.Text = "Cancel";
			Cancel_Button.DialogResult = DialogResult.Cancel;
			Cancel_Button.Location = new System.Drawing.Point(235, 165);
			Controls.Add(OK_Button);
			Controls.Add(Cancel_Button);
			AcceptButton = OK_Button;
			CancelButton = Cancel_Button;
			ClientSize = new System.Drawing.Size(324, 200);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Create Project";
			ResumeLayout(false);
		}

		/// <summary>
		/// Mono's DateTimePicker gives "" as its Text once its window is gone, as it is after the
		/// dialog closes; CreateSolution reads the Text then, so this one gives the date picked.
		/// </summary>
		private class DeadlinePicker : DateTimePicker
		{
			public override string Text {
				get { return IsHandleCreated ? base.Text : Value.ToLongDateString(); }
			}
		}
	}
}
