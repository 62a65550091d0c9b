using System.Windows.Forms;

namespace Phoenix.My
{
	/// <summary>VB's My.MyProject: the computer and the default instances of the forms.</summary>
	[Microsoft.VisualBasic.CompilerServices.StandardModule]
	internal sealed class MyProject
	{
		private static MyComputer _Computer;
		private static MyForms _Forms;

		internal static MyComputer Computer {
			get { return _Computer ?? (_Computer = new MyComputer()); }
		}

		internal static MyForms Forms {
			get { return _Forms ?? (_Forms = new MyForms()); }
		}
	}

	internal class MyComputer : Microsoft.VisualBasic.Devices.Computer
	{
	}

	/// <summary>Each form is made on first use, and again after it was disposed, as VB does.</summary>
	internal sealed class MyForms
	{
		private Phoenix.Main _Main;
		private Phoenix.Dialog_CreateProject _Dialog_CreateProject;
		private Phoenix.Dialog_Tools _Dialog_Tools;

		private static T Instance<T>(ref T form) where T : Form, new()
		{
			if (form == null || form.IsDisposed) {
				form = new T();
			}
			return form;
		}

		public Phoenix.Main Main {
			get { return Instance(ref _Main); }
		}

		public Phoenix.Dialog_CreateProject Dialog_CreateProject {
			get { return Instance(ref _Dialog_CreateProject); }
		}

		public Phoenix.Dialog_Tools Dialog_Tools {
			get { return Instance(ref _Dialog_Tools); }
		}
	}
}
