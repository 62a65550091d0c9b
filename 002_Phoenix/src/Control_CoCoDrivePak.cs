namespace Phoenix
{
	/// <summary>
	/// The control of the virtual disk pane (SuperClass_CoCoDrivePak), which uses only its control
	/// members (dock, colours, font).
	/// </summary>
	public class Control_CoCoDrivePak : System.Windows.Forms.UserControl
	{
	}
}
