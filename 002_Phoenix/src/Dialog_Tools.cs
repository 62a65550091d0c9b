namespace Phoenix
{
	/// <summary>
	/// The dialog that configures the tools, opened on InitialTool. Its list and editor come with
	/// the issue "Tools: tool list, configure tools, toolbox gallery, launching, Go".
	/// </summary>
	public class Dialog_Tools : System.Windows.Forms.Form
	{
		public string InitialTool;
	}
}
