/*
 * Supplies the design-time behaviour of the HTML editor control. Initialize accepts only that
 * control type. It then exposes its three tool strips as designable children and registers each
 * toolbar item in the designer's nested container so it can be selected on the surface.
 * ActionLists adds the editor's smart-tag panel after the lists the base designer provides.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace QuadeTia.WinHTMLEditor.WinForm.DesignTime
{
    /// <summary>
    /// Derives from ParentControlDesigner, so the editor is treated as a container control on the
    /// design surface.
    /// </summary>
    internal class HTMLEditorDesigner : ParentControlDesigner
    {
        /// <summary>
        /// Set once in Initialize; the toolbars and items registered afterwards are all read
        /// through it.
        /// </summary>
        private WinFormHtmlEditor winHtmlEditor;

        public override void Initialize(IComponent component)
        {
            // This check also protects the cast in HTMLEditorActionList, which assumes the
            // component is this control type.
            if (!(component is WinFormHtmlEditor))
            {
                throw new System.ArgumentException("Component must be a HTMLEditor control", "component");
            }

            base.Initialize(component);

            // The as cast cannot yield null here because the type check above has already passed.
            winHtmlEditor = component as WinFormHtmlEditor;
            // Edit the ToolStrip in Toolbar
            this.EnableDesignMode(winHtmlEditor.Toolbar1, winHtmlEditor.Name + "_Toolbar1");
            // Each tool strip is exposed under the control's Name plus a suffix, so two editors on
            // one form get distinct child names. Toolbar1 gets the same treatment just above.
            this.EnableDesignMode(winHtmlEditor.Toolbar2, winHtmlEditor.Name + "_Toolbar2");
            this.EnableDesignMode(winHtmlEditor.ToolbarFooter, winHtmlEditor.Name + "_ToolbarFooter");

            // First, get the nested container in which we will add our components
            var service = GetService(typeof (INestedContainer)) as INestedContainer;

            // GetService returns null when the host offers no INestedContainer. Each call then
            // returns at once: the items stay unregistered, but nothing throws. Items use their
            // bare names, without the control-name prefix used for the tool strips.
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnNew, "BtnNew");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnOpen, "BtnOpen");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnSave, "BtnSave");
            // Separators are registered like the buttons, so they too can be selected on the
            // design surface.
            EnableDesignModeToolStripItem(service, winHtmlEditor.TlstrpSeparator1, "TlstrpSeparator1");

            EnableDesignModeToolStripItem(service, winHtmlEditor.CmbFontName, "CmbFontName");
            EnableDesignModeToolStripItem(service, winHtmlEditor.CmbFontSize, "CmbFontSize");
            EnableDesignModeToolStripItem(service, winHtmlEditor.TlstrpSeparator2, "TlstrpSeparator2");
            
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnCut, "BtnCut");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnCopy, "BtnCopy");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnPaste, "BtnPaste");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnPasteFromMSWord, "BtnPasteFromMSWord");
            EnableDesignModeToolStripItem(service, winHtmlEditor.TlstrpSeparator3, "TlstrpSeparator3");
            
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnBold, "BtnBold");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnItalic, "BtnItalic");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnUnderline, "BtnUnderline");
            EnableDesignModeToolStripItem(service, winHtmlEditor.TlstrpSeparator4, "TlstrpSeparator4");
            
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnFormatReset, "BtnFormatReset");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnFormatUndo, "BtnFormatUndo");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnFormatRedo, "BtnFormatRedo");
            
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnPrint, "BtnPrint");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnSpellCheck, "BtnSpellCheck");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnSearch, "BtnSearch");
            EnableDesignModeToolStripItem(service, winHtmlEditor.CmbTitleInsert, "CmbTitleInsert");
            
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnHighlightColor, "BtnHighlightColor");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnFontColor, "BtnFontColor");
            EnableDesignModeToolStripItem(service, winHtmlEditor.TlstrpSeparator5, "TlstrpSeparator5");
            
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnHyperlink, "BtnHyperlink");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnImage, "BtnImage");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnInsertYouTubeVideo, "BtnInsertYouTubeVideo");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnTable, "BtnTable");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnSymbol, "BtnSymbol");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnHorizontalRule, "BtnHorizontalRule");
            EnableDesignModeToolStripItem(service, winHtmlEditor.TlstrpSeparator6, "TlstrpSeparator6");

            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnOrderedList, "BtnOrderedList");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnUnOrderedList, "BtnUnOrderedList");
            EnableDesignModeToolStripItem(service, winHtmlEditor.TlstrpSeparator7, "TlstrpSeparator7");
            
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnAlignLeft, "BtnAlignLeft");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnAlignCenter, "BtnAlignCenter");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnAlignRight, "BtnAlignRight");
            EnableDesignModeToolStripItem(service, winHtmlEditor.TlstrpSeparator8, "TlstrpSeparator8");
            
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnOutdent, "BtnOutdent");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnIndent, "BtnIndent");
            EnableDesignModeToolStripItem(service, winHtmlEditor.TlstrpSeparator9, "TlstrpSeparator9");
            
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnStrikeThrough, "BtnStrikeThrough");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnSuperScript, "BtnSuperScript");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnSubscript, "BtnSubscript");
            EnableDesignModeToolStripItem(service, winHtmlEditor.BtnBodyStyle, "BtnBodyStyle");
        }

        // Add a custom action list to the control's smart tag panel
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Built anew on every read, so a fresh HTMLEditorActionList is created each time.
                // The base lists are added first, so the standard entries come before the editor's
                // panel.
                var lists = new DesignerActionListCollection();
                lists.AddRange(base.ActionLists);
                lists.Add(new HTMLEditorActionList(this.Component));
                return lists;
            }
        }

        /// <summary>
        /// Registers item only when the nested container does not already hold it. The loop
        /// compares with Equals against every registered component, so repeated calls for the same
        /// item leave the container unchanged.
        /// </summary>
        private void EnableDesignModeToolStripItem(INestedContainer service, ToolStripItem item, string itemName)
        {
            if (service == null)
                return;

            for (int i = 0; i < service.Components.Count; i++)
            {
                if (service.Components[i].Equals(item))
                    return;
            }

            // Add sites the item in the nested container under itemName, making it a component the
            // designer can select and show properties for.
            service.Add(item, itemName);
        }
    }
}
