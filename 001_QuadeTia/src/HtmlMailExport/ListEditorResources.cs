namespace HtmlMailExport {
	using System.Globalization;
	using System.Resources;
	using System.Drawing;
	using System.ComponentModel;

	[System.Diagnostics.DebuggerNonUserCode()]
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	internal class ListEditorResources {
		static ResourceManager resourceManager;
		static CultureInfo resourceCulture;

		internal ListEditorResources() {
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager {
			get {
				if (object.ReferenceEquals(resourceManager, null)) {
					ResourceManager manager = new ResourceManager("HtmlMailExport.ListEditorResources", typeof(ListEditorResources).Assembly);
					resourceManager = manager;
				}
				return resourceManager;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture {
			get { return resourceCulture; }
			set { resourceCulture = value; }
		}

		internal static Bitmap ElementArrow {
			get {
				object objectValue = ResourceManager.GetObject("ElementArrow", resourceCulture);
				return ((Bitmap)(objectValue));
			}
		}
	}
}
