namespace Phoenix
{
	/// <summary>
	/// The control of the virtual disk pane (SuperClass_CoCoDrivePak), which uses only its control
	/// members; the issue "Hex editor, hex viewer, bitmap font editor and virtual disk panes"
	/// completes the pane.
	/// </summary>
	public class Control_CoCoDrivePak : System.Windows.Forms.UserControl
	{
	}
}
