/*
 * Lets the user tick a document's functions in a modal check list and returns them as a new
 * collection. EditValue finds the pane being edited and the tool named by its builder. It ticks
 * each of the tool's functions from the saved value, or else from the tool's own default, and
 * shows the list. On OK it rebuilds every tool function with its tick in the fourth field.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Phoenix
{
	/// <summary>
	/// The property grid's editor of a document's Functions (or ObjectFunctions): a check list of
	/// the functions of the document's builder (or object builder), each kept as
	/// "Group#::Formal_Name::Switch::TrueOrFalse". A function is ticked as the document has it,
	/// else as the builder gives it; OK returns the builder's functions with their ticks.
	/// </summary>
	public class FunctionsSelector : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			SubClass_MyBase editor = context == null ? null : context.Instance as SubClass_MyBase;
			IWindowsFormsEditorService service = provider == null ? null : provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			// Without a pane as the edited object or an editor service, the value comes back
			// unchanged, as it also does for an unknown builder and a cancelled dialog.
			if (editor == null || service == null) {
				return value;
			}
			string builder = context.PropertyDescriptor.Name == "ObjectFunctions" ? editor.ObjectBuilder : editor.Builder;
			class_Tool tool = Globals.Tools.FindByName(builder);
			if (tool == null) {
				return value;
			}
			StringCollection current = value as StringCollection ?? new StringCollection();
			CheckedListBox list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
			foreach (string function in tool.Functions) {
				string[] parts = function.Split(new string[] { "::" }, StringSplitOptions.None);
				bool ticked = false;
				if (parts.Length > 3) {
					bool.TryParse(parts[3], out ticked);
				}
				// The match is on group and formal name only, and a later match overrides an
				// earlier one: tool "1::Compile::/c::True" with saved "1::Compile::/x::False"
				// shows unticked.
				foreach (string chosen in current) {
					string[] chosenparts = chosen.Split(new string[] { "::" }, StringSplitOptions.None);
					if (chosenparts.Length > 3 && chosenparts[0] == parts[0] && chosenparts[1] == (parts.Length > 1 ? parts[1] : "")) {
						bool.TryParse(chosenparts[3], out ticked);
					}
				}
				list.Items.Add(parts.Length > 1 ? parts[1] : function, ticked);
			}
			using (Form dialog = new Form { Text = builder + " functions", ClientSize = new System.Drawing.Size(300, 260), StartPosition = FormStartPosition.CenterParent }) {
				Button ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
				dialog.Controls.Add(list);
				dialog.Controls.Add(ok);
				dialog.AcceptButton = ok;
				if (service.ShowDialog(dialog) != DialogResult.OK) {
					return value;
				}
			}
			StringCollection result = new StringCollection();
			// Item i is tool function i, because the list was filled in the same order.
			for (int i = 0; i < tool.Functions.Count; i++) {
				string[] parts = tool.Functions[i].Split(new string[] { "::" }, StringSplitOptions.None);
				// Resize pads short entries with nulls, which Join writes as empty, so "2::Link"
				// ticked becomes "2::Link::::True"; fields past the fourth are dropped.
				Array.Resize(ref parts, 4);
				parts[3] = list.GetItemChecked(i).ToString();
				result.Add(string.Join("::", parts));
			}
			return result;
		}
	}
}
