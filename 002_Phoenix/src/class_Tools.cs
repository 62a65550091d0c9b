using System;
using System.Collections.Generic;

namespace Phoenix
{
	/// <summary>
	/// The toolbox: the tools and builders that documents name by nickname. Its storage, reset and
	/// configuration come with the issue "Tools: tool list, configure tools, toolbox gallery,
	/// launching, Go".
	/// </summary>
	[Serializable()]
	public class class_Tools
	{
		public List<class_Tool> ToolBox = new List<class_Tool>();

		/// <summary>The tool with this nickname (in any case), or Nothing.</summary>
		public class_Tool FindByName(string nickname)
		{
			foreach (class_Tool tool in ToolBox) {
				if (string.Equals(tool.Nickname, nickname, StringComparison.OrdinalIgnoreCase)) {
					return tool;
				}
			}
			return null;
		}
	}
}
