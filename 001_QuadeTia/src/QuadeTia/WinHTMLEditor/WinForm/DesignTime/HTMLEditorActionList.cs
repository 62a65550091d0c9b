/*
 * Builds the smart-tag panel the Windows Forms designer shows for the HTML editor control.
 * GetSortedActionItems lays the panel out as headers, property items and method items, each tied
 * by name to a member of this class. Property getters read straight from the edited control.
 * Setters write through property descriptors: setProperty handles top-level properties, and
 * setPropertyForComposite walks a dotted path such as Options.EnterKeyResponse into a nested
 * object and then also toggles z__ignore on the control. Method items open help addresses in the
 * shell or show the about dialog.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.WinHTMLEditor.WinForm.DesignTime.UITypeEditors;
using QuadeTia.WinHTMLEditor.WinForm.DesignTime.Views;

namespace QuadeTia.WinHTMLEditor.WinForm.DesignTime
{
    // Defines the class containing the action items used by the WinHtmlEditor control smart tags feature.
    internal sealed class HTMLEditorActionList : DesignerActionList
    {
        public HTMLEditorActionList(IComponent component)
            : base(component)
        {
            // AutoShow set to true makes the designer open this panel on its own when the
            // component is created on the design surface.
            AutoShow = true;
        }

        /// <summary>
        /// Casts Component on every access, so the getters and setters always work on the control
        /// this list was created for; the cast would throw for another type, which the designer's
        /// Initialize type check rules out.
        /// </summary>
        private WinFormHtmlEditor myWinHTMLEditorControl
        {
            get
            {
                return (WinFormHtmlEditor)Component;
            }
        }

        /// <summary>
        /// The names passed to the property and method items must match members of this class
        /// exactly, because the designer binds them by reflection; renaming either side breaks that
        /// item.
        /// </summary>
        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // The dock label comes from getDockStyleText when the item collection is built, so it
            // reflects the Dock value at that moment. The final true on each method item also
            // offers it as a designer verb.
            var items = new DesignerActionItemCollection
            {
                new DesignerActionHeaderItem("Appearance"),
                new DesignerActionMethodItem(
                    this,
                    "toggleDockStyle",
                    getDockStyleText(),
                    "Appearance",
                    "Dock or undock this control in it's parent container.",
                    true),

                new DesignerActionHeaderItem("Behavior"),

                new DesignerActionPropertyItem(
                    "EditorMode",
                    "Editor Mode",
                    "Behavior",
                    "Get/Set Start up Editor Mode."),

                 new DesignerActionPropertyItem(
                    "DefaultHtmlType",
                    "Default HTML Type",
                    "Behavior",
                    "Get/Set Default HTML Type."),

                new DesignerActionPropertyItem(
                    "EnterKeyResponse",
                    "Enter Key Response",
                    "Behavior",
                    "Gets or sets the enter key response.\nIt can be either Paragraph or Linebreak."),

                new DesignerActionPropertyItem(
                    "FireInlineSpellCheckingOnKeyStroke",
                    "Fire Inline SpellChecking On KeyStroke",
                    "Behavior",
                    "Gets or sets a value indicating whether automatic \n" +
                    "inline spell check should be called at some \n" +
                    "special key strokes defined by the other property \n" +
                    "InlineSpellCheckerFiringKeyCodes.."),
                    
                new DesignerActionPropertyItem(
                    "ShowZeroBorderGuideline",
                    "Show Zero Border Guideline",
                    "Behavior",
                    "Enables or disables guideline showing \n" +
                    "for zero border tables in design-time"),

                 new DesignerActionPropertyItem(
                    "EnableTableCellMerge",
                    "Enable Table Cell Merge",
                    "Behavior",
                    "Gets or sets a value indicating whether \n" +
                    "to enable table cell merge feature."),

                // New section
                new DesignerActionHeaderItem("Value"),
                new DesignerActionPropertyItem(
                    "BodyStyle",
                    "Body Style",
                    "Value",
                    "Gets or Sets the Body Style"),
                new DesignerActionPropertyItem(
                    "BaseUrl",
                    "Base Url",
                    "Value",
                    "Gets or Sets the Base Url / Path if you intend to use Relative Url for local resources."),
                new DesignerActionPropertyItem(
                    "Charset",
                    "Charset",
                    "Value",
                    "Gets or Sets the Charset."),

               new DesignerActionHeaderItem("Help"),
                new DesignerActionMethodItem(
                    this,
                    "onOnlineDocumentation",
                    "Online Documentation",
                    "Help",
                    "Visit Online Documentation.",
                    true),
                       
                new DesignerActionMethodItem(
                    this,
                    "onContactSupport",
                    "Support Help Desk",
                    "Help",
                    "Visit Online Support Help Desk.",
                    true),

                new DesignerActionMethodItem(
                    this,
                    "onCheck4Update",
                    "Check for version update",
                    "Help",
                    "About WinHtmlEditor Control product info.",
                    true),

                new DesignerActionMethodItem(
                    this,
                    "onAbout",
                    "About",
                    "Help",
                    "About WinHtmlEditor Control product info.",
                    true)
            };
            return items;
        }

        // Define the properties
        public EditorModes EditorMode
        {
            get
            {
                return myWinHTMLEditorControl.EditorMode;
            }
            set
            {
                // Written through the control's EditorMode descriptor rather than by direct
                // assignment.
                setProperty("EditorMode", value);
            }
        }

        public HtmlContentTypes DefaultHtmlType
        {
            get
            {
                return myWinHTMLEditorControl.Options.DefaultHtmlType;
            }
            set
            {
                // DefaultHtmlType lives on the nested Options object, so the dotted path goes
                // through setPropertyForComposite; the getter reads the same nested value back.
                setPropertyForComposite("Options.DefaultHtmlType", value);
            }
        }
            
        public bool FireInlineSpellCheckingOnKeyStroke
        {
            get
            {
                // Reads from the SpellCheckOptions object, not from Options like the neighbouring
                // properties, and the setter's path must name the same object.
                return myWinHTMLEditorControl.SpellCheckOptions.FireInlineSpellCheckingOnKeyStroke;
            }
            set
            {
                setPropertyForComposite("SpellCheckOptions.FireInlineSpellCheckingOnKeyStroke",
                    value);
            }
        }
        
        public bool ShowZeroBorderGuideline
        {
            get
            {
                return myWinHTMLEditorControl.Options.ShowZeroBorderGuideline;
            }
            set
            {
                setPropertyForComposite("Options.ShowZeroBorderGuideline",
                    value);
            }
        }


        public bool EnableTableCellMerge
        {
            get
            {
                return myWinHTMLEditorControl.Options.EnableTableCellMerge;
            }
            set
            {
                setPropertyForComposite("Options.EnableTableCellMerge",
                    value);
            }
        }

        public EnteryKeyResponses EnterKeyResponse
        {
            get
            {
                return myWinHTMLEditorControl.Options.EnterKeyResponse;
            }
            set
            {
                setPropertyForComposite("Options.EnterKeyResponse",
                    value);
            }
        }

        /// <summary>
        /// The Editor attribute makes the panel edit this string with DocBodyStyleEditor instead of
        /// a plain text box.
        /// </summary>
        [Editor(typeof(DocBodyStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string BodyStyle
        {
            get
            {
                return myWinHTMLEditorControl.BodyStyle;
            }
            set
            {
                setProperty("BodyStyle", value);
            }
        }

        /// <summary>
        /// FolderNameEditor lets the user pick a folder through a browse dialog instead of typing
        /// the path.
        /// </summary>
        [Editor(
            typeof(FolderNameEditor),
            typeof(System.Drawing.Design.UITypeEditor))]
        public string BaseUrl
        {
            get
            {
                return myWinHTMLEditorControl.BaseUrl;
            }
            set
            {
                setProperty("BaseUrl", value);
            }
        }

        public string Charset
        {
            get
            {
                return myWinHTMLEditorControl.Charset;
            }
            set
            {
                setProperty("Charset", value);
            }
        }

        private string getDockStyleText()
        {
            // Any Dock other than Fill, such as None or Top, offers docking; only Fill offers
            // undocking.
            if (myWinHTMLEditorControl.Dock != DockStyle.Fill)
                return "Dock in parent container";
            else
                return "Undock in parent container";
        }

        // Define the methods
        private void toggleDockStyle()
        {
            // Switches only between Fill and None. A control docked to Top becomes Fill, and the
            // next toggle sets None, not Top.
            setProperty("Dock", (myWinHTMLEditorControl.Dock != DockStyle.Fill) ? DockStyle.Fill : DockStyle.None);
        }

        private void onCheck4Update()
        {
            try
            {
                // Process.Start hands the address to the shell's default handler. A failure, for
                // example no registered handler, is caught and shown in a message box instead of
                // escaping into the designer.
                System.Diagnostics.Process.Start(UrlFactory.Product.GetCheckForUpdatePage());
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, "Error loading Product update info page.");
            }
        }

        private void onContactSupport()
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor.example/HelpDesk/");
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, "Error loading Contact Page");
            }
        }

        private void onAbout()
        {
            AboutBox about = new AboutBox(false);
            // Shown modally, so the designer waits until the dialog is closed.
            about.ShowDialog();
        }

        private void onOnlineDocumentation()
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor.example/docs/WinHTMLEditorControl");
            }
            catch (Exception error)
            {
                MessageBox.Show(error.Message, "Error loading Online Documentation");
            }
        }

        // Utility methods
        private void setProperty(string propertyName, object value)
        {
            // First get the corresponding property description
            PropertyDescriptor property = TypeDescriptor.GetProperties(myWinHTMLEditorControl)[propertyName];
            // The name is matched case-sensitively against the control's properties. An unknown
            // name gives a null descriptor, and the SetValue call then throws.
            property.SetValue(myWinHTMLEditorControl, value);
        }

        /// <summary>
        /// Splits the path on dots and follows it from the control: every token but the last reads
        /// the next object, and the last token is set on the object reached. For
        /// "Options.EnterKeyResponse" the tokens are ["Options", "EnterKeyResponse"]: at i = 0
        /// refobj becomes the control's Options value, and at i = 1 EnterKeyResponse is set on that
        /// object.
        /// </summary>
        public void setPropertyForComposite(string propertyName, object value)
        {
            string[] tokens = propertyName.Split('.');

            // Get first property
            object refobj = myWinHTMLEditorControl;

            for (int i = 0; i < tokens.Length; i++)
            {
                string token = tokens[i];
                if (i == tokens.Length - 1)
                {
                    // Find with ignoreCase true matches the token whatever its case; if nothing
                    // matches, property is null and SetValue throws.
                    PropertyDescriptor property = TypeDescriptor.GetProperties(refobj).Find(token, true);
                    if (refobj != null) property.SetValue(refobj, value);
                }
                else
                {
                    PropertyDescriptor property = TypeDescriptor.GetProperties(refobj).Find(token, true);
                    // The value read here replaces refobj, so each token is looked up on the
                    // object the previous token returned.
                    if (refobj != null) refobj = property.GetValue(refobj);
                }
            }

            // The nested write goes through a descriptor of the inner object only. Inverting
            // z__ignore on the control itself through setProperty means each composite write is
            // followed by a property change on the control, and inverting ensures the new value
            // always differs from the old one.
            setProperty("z__ignore", !myWinHTMLEditorControl.z__ignore);
        }


        private static string getCategory(object source, string propertyName)
        {
            // Uses plain reflection on the runtime type, not TypeDescriptor, so only attributes
            // declared on the property itself are found.
            var attributes = source.GetType().GetProperty(propertyName);
            var found = attributes.GetCustomAttributes(typeof(CategoryAttribute), false);
            // Returns the first CategoryAttribute found, or null when the property declares none.
            var category = found.Length > 0 ? (CategoryAttribute)found[0] : null;
            return category == null ? null : category.Category;
        }

        private string getDescription(object source, string propertyName)
        {
            var attributes = source.GetType().GetProperty(propertyName);
            var found = attributes.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // Same lookup as getCategory, but for DescriptionAttribute; null when none is
            // declared.
            var description = found.Length > 0 ? (DescriptionAttribute)found[0] : null;
            return description == null ? null : description.Description;
        }
    }
}
