// Stand-in for the DevExpress ribbon (form, ribbon control, pages, groups, application menu,
// status bar), which can't be had here. Written from Phoenix's calls: the ribbon is a panel with a
// strip for the application menu and the quick access toolbar, and a tab control of pages; a
// page shows its groups side by side, and a group shows links to its items over its caption.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonForm : Form
    {
        public RibbonForm() { LookAndFeel.UserLookAndFeel.Default.Apply(this); }
    }

    public enum RibbonQuickAccessToolbarLocation { Above, Below }

    public delegate void RibbonCustomizationMenuEventHandler(object sender, RibbonCustomizationMenuEventArgs e);

    public class RibbonCustomizationMenuEventArgs : EventArgs
    {
        public RibbonCustomizationMenuEventArgs(PopupMenu menu)
        {
            CustomizationMenu = menu;
            ShowCustomizationMenu = true;
        }

        /// <summary>The menu shown after the event, when it has items and ShowCustomizationMenu stays true.</summary>
        public PopupMenu CustomizationMenu { get; }
        public bool ShowCustomizationMenu { get; set; }
    }

    public class RibbonControl : Panel
    {
        private readonly ToolStrip topstrip = new ToolStrip();
        private readonly ToolStripDropDownButton appbutton = new ToolStripDropDownButton();
        private readonly TabControl tabs = new TabControl();
        private ApplicationMenu appmenu;
        private PopupMenu customizationMenu;
        private int expandedHeight;

        public event RibbonCustomizationMenuEventHandler ShowCustomizationMenu;

        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 160;
            topstrip.GripStyle = ToolStripGripStyle.Hidden;
            appbutton.Text = "File";
            appbutton.Visible = false;
            topstrip.Items.Add(appbutton);
            tabs.Dock = DockStyle.Fill;
            Controls.Add(tabs);
            Controls.Add(topstrip);
            Pages = new RibbonPageCollection(tabs);
            Toolbar = new RibbonQuickAccessToolbar(topstrip);
            Items = new List<BarItem>();
            tabs.MouseUp += (s, e) => OnMouseUp(e);
            topstrip.MouseUp += (s, e) => OnMouseUp(e);
        }

        public RibbonPageCollection Pages { get; }
        public RibbonQuickAccessToolbar Toolbar { get; }

        /// <summary>Every item of the ribbon, shown or not.</summary>
        public List<BarItem> Items { get; }

        public RibbonPage SelectedPage
        {
            get { return tabs.SelectedTab as RibbonPage; }
            set { if (value != null && tabs.TabPages.Contains(value)) tabs.SelectedTab = value; }
        }

        public string ApplicationButtonText
        {
            get { return appbutton.Text; }
            set { appbutton.Text = value; }
        }

        /// <summary>The menu that the application button drops down.</summary>
        public ApplicationMenu ApplicationButtonDropDownControl
        {
            get { return appmenu; }
            set
            {
                appmenu = value;
                appbutton.DropDown = value?.Menu;
                appbutton.Visible = value != null;
            }
        }

        /// <summary>A minimized ribbon shows its page tabs without the pages.</summary>
        public bool Minimized
        {
            get { return expandedHeight > 0; }
            set
            {
                if (value == Minimized) return;
                if (value)
                {
                    expandedHeight = Height;
                    Height = topstrip.Height + tabs.DisplayRectangle.Top;
                }
                else
                {
                    Height = expandedHeight;
                    expandedHeight = 0;
                }
            }
        }

        /// <summary>Whether the quick access toolbar (with the application button) is above or below the pages.</summary>
        public RibbonQuickAccessToolbarLocation ToolbarLocation
        {
            get { return topstrip.Dock == DockStyle.Bottom ? RibbonQuickAccessToolbarLocation.Below : RibbonQuickAccessToolbarLocation.Above; }
            set { topstrip.Dock = value == RibbonQuickAccessToolbarLocation.Below ? DockStyle.Bottom : DockStyle.Top; }
        }

        /// <summary>A right click raises ShowCustomizationMenu, then shows the menu it filled.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Right) return;
            // The menu stays until the next right click, since it shows after this returns.
            customizationMenu?.Dispose();
            customizationMenu = new PopupMenu();
            RibbonCustomizationMenuEventArgs args = new RibbonCustomizationMenuEventArgs(customizationMenu);
            ShowCustomizationMenu?.Invoke(this, args);
            if (args.ShowCustomizationMenu && customizationMenu.ItemLinks.Count > 0) customizationMenu.ShowPopup(Cursor.Position);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) customizationMenu?.Dispose();
            base.Dispose(disposing);
        }
    }

    public class RibbonQuickAccessToolbar
    {
        internal RibbonQuickAccessToolbar(ToolStrip strip) { ItemLinks = new BarItemLinkCollection(strip.Items, false); }

        public BarItemLinkCollection ItemLinks { get; }
    }

    public class RibbonPageCollection
    {
        private readonly TabControl tabs;

        internal RibbonPageCollection(TabControl tabs) { this.tabs = tabs; }

        public void Add(RibbonPage page) { tabs.TabPages.Add(page); }
        public void Remove(RibbonPage page) { tabs.TabPages.Remove(page); }
        public bool Contains(RibbonPage page) { return tabs.TabPages.Contains(page); }
    }

    /// <summary>A page of the ribbon: its groups side by side.</summary>
    public class RibbonPage : TabPage
    {
        private readonly FlowLayoutPanel flow = new FlowLayoutPanel();

        public RibbonPage()
        {
            flow.Dock = DockStyle.Fill;
            flow.WrapContents = false;
            flow.Padding = new Padding(2);
            Controls.Add(flow);
            Groups = new RibbonPageGroupCollection(flow);
        }

        public RibbonPageGroupCollection Groups { get; }
    }

    public class RibbonPageGroupCollection
    {
        private readonly Control owner;

        internal RibbonPageGroupCollection(Control owner) { this.owner = owner; }

        public int Count { get { return owner.Controls.Count; } }
        public void Add(RibbonPageGroup group) { owner.Controls.Add(group); }
        public void AddRange(RibbonPageGroup[] groups) { foreach (RibbonPageGroup group in groups) Add(group); }
    }

    /// <summary>A group of a page: links to its items over its caption.</summary>
    public class RibbonPageGroup : Panel
    {
        private readonly ToolStrip strip = new ToolStrip();
        private readonly Label caption = new Label();

        public RibbonPageGroup()
        {
            Height = 100;
            BorderStyle = BorderStyle.FixedSingle;
            strip.Dock = DockStyle.Fill;
            strip.GripStyle = ToolStripGripStyle.Hidden;
            strip.LayoutStyle = ToolStripLayoutStyle.Flow;
            caption.Dock = DockStyle.Bottom;
            caption.TextAlign = ContentAlignment.MiddleCenter;
            caption.Height = 18;
            Controls.Add(strip);
            Controls.Add(caption);
            ItemLinks = new BarItemLinkCollection(item => { strip.Items.Add(item.CreateLink(false)); Fit(); });
            Fit();
        }

        public BarItemLinkCollection ItemLinks { get; }

        public override string Text
        {
            get { return caption.Text; }
            set { caption.Text = value; Fit(); }
        }

        // The links fill a grid of up to three rows, each cell as wide as the widest link.
        private void Fit()
        {
            int cell = 0;
            foreach (ToolStripItem item in strip.Items) cell = Math.Max(cell, item.GetPreferredSize(Size.Empty).Width + 4);
            foreach (ToolStripItem item in strip.Items) { item.AutoSize = false; item.Size = new Size(cell, 22); }
            int columns = (strip.Items.Count + 2) / 3;
            int width = Math.Max(columns * (cell + 2) + 8, TextRenderer.MeasureText(caption.Text, caption.Font).Width + 12);
            Width = Math.Max(width, 60);
        }
    }

    /// <summary>The status bar at the bottom of a ribbon form.</summary>
    public class RibbonStatusBar : StatusStrip
    {
    }

    /// <summary>The menu of the ribbon's application button.</summary>
    public class ApplicationMenu : Component
    {
        internal readonly ContextMenuStrip Menu = new ContextMenuStrip();

        public ApplicationMenu() { ItemLinks = new BarItemLinkCollection(Menu.Items, true); }

        public BarItemLinkCollection ItemLinks { get; }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Menu.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A separator line of a backstage view.</summary>
    public class BackstageViewItemSeparator : Component
    {
        public string Name { get; set; }
    }
}
