// Stand-in for the DevExpress WinForms bars (ribbon items, sub-menus, popup menus), which can't
// be had here. Written from Phoenix's calls: an item is a component whose links are ToolStrip
// items; clicking a link raises ItemClick, and a disabled item can't be clicked.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item, ToolStripItem link) { Item = item; Link = link; }
        public BarItem Item { get; }
        public ToolStripItem Link { get; }
    }

    /// <summary>An item of the bars; each place that shows it holds one link (a ToolStrip item).</summary>
    public class BarItem : Component
    {
        private string caption = "";
        private bool enabled = true;
        private readonly List<ToolStripItem> links = new List<ToolStripItem>();

        public event ItemClickEventHandler ItemClick;

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; foreach (ToolStripItem link in links) link.Text = caption; }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; foreach (ToolStripItem link in links) link.Enabled = value; }
        }

        /// <summary>The ToolStrip items that show this item.</summary>
        public IList<ToolStripItem> Links { get { return links.AsReadOnly(); } }

        /// <summary>Raises ItemClick, unless the item is disabled.</summary>
        public void PerformClick() { PerformClick(null); }

        protected void PerformClick(ToolStripItem link)
        {
            if (enabled) ItemClick?.Invoke(this, new ItemClickEventArgs(this, link));
        }

        internal ToolStripItem CreateLink(bool inMenu)
        {
            ToolStripItem link = NewLink(inMenu);
            link.Text = caption;
            link.Enabled = enabled;
            links.Add(link);
            return link;
        }

        protected virtual ToolStripItem NewLink(bool inMenu)
        {
            ToolStripItem link = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            link.Click += (s, e) => PerformClick((ToolStripItem)s);
            return link;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (ToolStripItem link in links.ToArray()) link.Dispose();
            base.Dispose(disposing);
        }
    }

    public class BarButtonItem : BarItem
    {
    }

    /// <summary>An item that drops down a list of other items.</summary>
    public class BarSubItem : BarItem
    {
        private readonly List<ToolStripItemCollection> dropdowns = new List<ToolStripItemCollection>();
        private readonly List<BarItem> items = new List<BarItem>();

        public BarSubItem() { ItemLinks = new BarItemLinkCollection(Add); }

        public BarItemLinkCollection ItemLinks { get; }

        private void Add(BarItem item)
        {
            items.Add(item);
            foreach (ToolStripItemCollection dropdown in dropdowns) dropdown.Add(item.CreateLink(true));
        }

        protected override ToolStripItem NewLink(bool inMenu)
        {
            ToolStripDropDownItem link = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            dropdowns.Add(link.DropDownItems);
            foreach (BarItem item in items) link.DropDownItems.Add(item.CreateLink(true));
            return link;
        }
    }

    /// <summary>Drops down the MDI children of the form that shows it; a click activates one.</summary>
    public class BarMdiChildrenListItem : BarItem
    {
        protected override ToolStripItem NewLink(bool inMenu)
        {
            ToolStripDropDownItem link = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            link.DropDownItems.Add(new ToolStripMenuItem());
            link.DropDownOpening += (s, e) =>
            {
                link.DropDownItems.Clear();
                Form form = FindForm(link);
                if (form == null || !form.IsMdiContainer) return;
                foreach (Form child in form.MdiChildren)
                {
                    Form target = child;
                    link.DropDownItems.Add(new ToolStripMenuItem(child.Text, null, (o, a) => target.Activate()) { Checked = child == form.ActiveMdiChild });
                }
            };
            return link;
        }

        private static Form FindForm(ToolStripItem link)
        {
            for (ToolStripItem item = link; item != null; item = item.OwnerItem)
                if (item.Owner != null && !(item.Owner is ToolStripDropDown)) return item.Owner.FindForm();
            return Form.ActiveForm;
        }
    }

    /// <summary>
    /// An item that drops down the items of its gallery, each with its image; while the pointer is on
    /// an item, its hover image shows beside the list. Picking one raises the gallery's ItemClick.
    /// </summary>
    public class RibbonGalleryBarItem : BarItem
    {
        public RibbonGalleryBarItem() { Gallery = new Ribbon.InRibbonGallery(); }

        public Ribbon.InRibbonGallery Gallery { get; }

        protected override ToolStripItem NewLink(bool inMenu)
        {
            ToolStripDropDownItem link = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            link.DropDownItems.Add(new ToolStripMenuItem());
            ToolStripLabel hover = new ToolStripLabel { DisplayStyle = ToolStripItemDisplayStyle.Image, ImageScaling = ToolStripItemImageScaling.None };
            ToolStripDropDown preview = new ToolStripDropDown { AutoClose = false, AutoSize = false };
            preview.Items.Add(hover);
            link.DropDownOpening += (s, e) =>
            {
                link.DropDownItems.Clear();
                foreach (Ribbon.GalleryItemGroup group in Gallery.Groups)
                    foreach (Ribbon.GalleryItem galleryitem in group.Items)
                    {
                        Ribbon.GalleryItem target = galleryitem;
                        ToolStripMenuItem menuitem = new ToolStripMenuItem(galleryitem.Caption, galleryitem.Image, (o, a) => Gallery.RaiseItemClick(target));
                        menuitem.ImageScaling = ToolStripItemImageScaling.None;
                        if (target.HoverImage != null)
                        {
                            menuitem.MouseEnter += (o, a) =>
                            {
                                hover.Image = target.HoverImage;
                                preview.Size = target.HoverImage.Size + new Size(8, 8);
                                preview.Show(link.DropDown.PointToScreen(new Point(link.DropDown.Width, menuitem.Bounds.Top)));
                            };
                            menuitem.MouseLeave += (o, a) => preview.Close();
                        }
                        link.DropDownItems.Add(menuitem);
                    }
            };
            link.DropDownClosed += (s, e) => preview.Close();
            link.Disposed += (s, e) => preview.Dispose();
            return link;
        }
    }

    /// <summary>The links of a bar, group or menu: adding an item shows a link to it there.</summary>
    public class BarItemLinkCollection
    {
        private readonly Action<BarItem> add;
        private readonly List<BarItem> items = new List<BarItem>();

        internal BarItemLinkCollection(Action<BarItem> add) { this.add = add; }

        internal BarItemLinkCollection(ToolStripItemCollection target, bool inMenu)
        {
            add = item => target.Add(item.CreateLink(inMenu));
        }

        public int Count { get { return items.Count; } }

        public void Add(BarItem item) { items.Add(item); add(item); }

        public void AddRange(BarItem[] newitems) { foreach (BarItem item in newitems) Add(item); }
    }

    /// <summary>A context menu of items.</summary>
    public class PopupMenu : Component
    {
        private readonly ContextMenuStrip menu = new ContextMenuStrip();

        public PopupMenu() { ItemLinks = new BarItemLinkCollection(menu.Items, true); }

        public BarItemLinkCollection ItemLinks { get; }

        /// <summary>Shows the menu at a point on the screen.</summary>
        public void ShowPopup(Point screenpoint) { menu.Show(screenpoint); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) menu.Dispose();
            base.Dispose(disposing);
        }
    }
}
