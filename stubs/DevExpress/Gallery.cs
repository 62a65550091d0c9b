// Stand-in for the DevExpress galleries (a gallery control, its groups and items, hit testing),
// which can't be had here. Written from Phoenix's calls: the control paints each group's caption
// and its items (image over caption) in rows of cells, a left click on an item raises the
// gallery's ItemClick, and CalcHitInfo tells which group and item lie under a point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon.ViewInfo;

namespace DevExpress.XtraBars.Ribbon
{
    public delegate void GalleryItemClickEventHandler(object sender, GalleryItemClickEventArgs e);

    public class GalleryItemClickEventArgs : EventArgs
    {
        public GalleryItemClickEventArgs(GalleryItem item) { Item = item; }
        public GalleryItem Item { get; }
    }

    public class GalleryItem : ICloneable
    {
        /// <summary>
        /// Setting Caption or Image does not repaint the control in this stub. Only adding or
        /// removing items or groups, a group caption change or a resize does, while DevExpress
        /// repaints when an item changes.
        /// </summary>
        public string Caption { get; set; }
        public Image Image { get; set; }

        /// <summary>The larger image shown while the pointer is on the item in a ribbon gallery.</summary>
        public Image HoverImage { get; set; }

        /// <summary>The group that holds the item, or null.</summary>
        public GalleryItemGroup GalleryGroup { get; internal set; }

        public BaseGallery Gallery { get { return GalleryGroup?.Gallery; } }

        /// <summary>A new item, in no group, with the same caption and image.</summary>
        public object Clone() { return new GalleryItem { Caption = Caption, Image = Image }; }
    }

    public class GalleryItemCollection : IEnumerable
    {
        private readonly GalleryItemGroup group;
        private readonly List<GalleryItem> items = new List<GalleryItem>();

        internal GalleryItemCollection(GalleryItemGroup group) { this.group = group; }

        public int Count { get { return items.Count; } }
        public GalleryItem this[int index] { get { return items[index]; } }

        public void Add(GalleryItem item)
        {
            item.GalleryGroup?.Items.Remove(item);
            items.Add(item);
            item.GalleryGroup = group;
            group.Changed();
        }

        public void Remove(GalleryItem item)
        {
            if (!items.Remove(item)) return;
            item.GalleryGroup = null;
            group.Changed();
        }

        public void Clear()
        {
            foreach (GalleryItem item in items) item.GalleryGroup = null;
            items.Clear();
            group.Changed();
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class GalleryItemGroup : IDisposable
    {
        private string caption = "";

        public GalleryItemGroup() { Items = new GalleryItemCollection(this); }

        public GalleryItemCollection Items { get; }

        public string Caption
        {
            get { return caption; }
            set { caption = value ?? ""; Changed(); }
        }

        public BaseGallery Gallery { get; internal set; }

        internal void Changed() { Gallery?.Changed(); }

        /// <summary>Takes the group out of its gallery.</summary>
        public void Dispose() { Gallery?.Groups.Remove(this); }
    }

    public class GalleryItemGroupCollection : IEnumerable
    {
        private readonly BaseGallery gallery;
        private readonly List<GalleryItemGroup> groups = new List<GalleryItemGroup>();

        internal GalleryItemGroupCollection(BaseGallery gallery) { this.gallery = gallery; }

        public int Count { get { return groups.Count; } }
        public GalleryItemGroup this[int index] { get { return groups[index]; } }

        /// <summary>Adds the group and returns its index.</summary>
        public int Add(GalleryItemGroup group)
        {
            groups.Add(group);
            group.Gallery = gallery;
            gallery.Changed();
            return groups.Count - 1;
        }

        public void Remove(GalleryItemGroup group)
        {
            if (!groups.Remove(group)) return;
            group.Gallery = null;
            gallery.Changed();
        }

        public IEnumerator GetEnumerator() { return groups.GetEnumerator(); }
    }

    public class BaseGallery
    {
        public BaseGallery() { Groups = new GalleryItemGroupCollection(this); }

        public GalleryItemGroupCollection Groups { get; }

        public event GalleryItemClickEventHandler ItemClick;

        /// <summary>Removes every item of every group; the groups stay.</summary>
        public void DestroyItems()
        {
            foreach (GalleryItemGroup group in Groups) group.Items.Clear();
        }

        internal void RaiseItemClick(GalleryItem item) { ItemClick?.Invoke(this, new GalleryItemClickEventArgs(item)); }

        internal virtual void Changed() { }
    }

    /// <summary>
    /// Changes to this gallery repaint nothing and no control shows it, whereas DevExpress shows an
    /// in-ribbon gallery inside the ribbon.
    /// </summary>
    public class InRibbonGallery : BaseGallery
    {
    }

    public class GalleryControlGallery : BaseGallery
    {
        private readonly GalleryControl owner;

        internal GalleryControlGallery(GalleryControl owner) { this.owner = owner; }

        internal override void Changed() { owner.Invalidate(); }
    }

    public class GalleryControl : Control
    {
        /// <summary>
        /// Cells have a fixed size, images are drawn at 32 by 32, and the control has no scroll
        /// bar, so items below its height cannot be reached. DevExpress sizes items from its image
        /// settings and scrolls.
        /// </summary>
        private const int CellWidth = 80, CellHeight = 60, CaptionHeight = 20;

        public GalleryControl()
        {
            Gallery = new GalleryControlGallery(this);
            DoubleBuffered = true;
            BackColor = SystemColors.Window;
        }

        public GalleryControlGallery Gallery { get; }

        /// <summary>What lies under a point of the control: a group's caption or area, or an item.</summary>
        public RibbonHitInfo CalcHitInfo(Point point)
        {
            RibbonHitInfo info = new RibbonHitInfo { HitPoint = point, Gallery = Gallery };
            Arrange((group, bounds) =>
            {
                if (bounds.Contains(point)) info.GalleryItemGroup = group;
            }, (item, bounds) =>
            {
                if (bounds.Contains(point)) info.GalleryItem = item;
            });
            return info;
        }

        private void Arrange(Action<GalleryItemGroup, Rectangle> ongroup, Action<GalleryItem, Rectangle> onitem)
        {
            int columns = Math.Max(1, ClientSize.Width / CellWidth);
            int y = 0;
            foreach (GalleryItemGroup group in Gallery.Groups)
            {
                int rows = (group.Items.Count + columns - 1) / columns;
                ongroup(group, new Rectangle(0, y, ClientSize.Width, CaptionHeight + rows * CellHeight));
                for (int i = 0; i < group.Items.Count; i++)
                    onitem(group.Items[i], new Rectangle(i % columns * CellWidth, y + CaptionHeight + i / columns * CellHeight, CellWidth, CellHeight));
                y += CaptionHeight + Math.Max(rows, 1) * CellHeight;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Color fore = Enabled ? ForeColor : SystemColors.GrayText;
            Arrange((group, bounds) =>
            {
                Rectangle header = new Rectangle(bounds.X, bounds.Y, bounds.Width, CaptionHeight);
                e.Graphics.FillRectangle(SystemBrushes.Control, header);
                TextRenderer.DrawText(e.Graphics, group.Caption, Font, header, fore, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }, (item, bounds) =>
            {
                if (item.Image != null)
                    e.Graphics.DrawImage(item.Image, new Rectangle(bounds.X + (CellWidth - 32) / 2, bounds.Y + 4, 32, 32));
                Rectangle text = new Rectangle(bounds.X, bounds.Y + 38, CellWidth, CellHeight - 38);
                TextRenderer.DrawText(e.Graphics, item.Caption, Font, text, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
            });
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button != MouseButtons.Left) return;
            RibbonHitInfo info = CalcHitInfo(e.Location);
            if (info.InGalleryItem) Gallery.RaiseItemClick(info.GalleryItem);
        }
    }
}

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    public class RibbonHitInfo
    {
        public Point HitPoint { get; internal set; }
        public BaseGallery Gallery { get; internal set; }
        public GalleryItemGroup GalleryItemGroup { get; internal set; }
        public GalleryItem GalleryItem { get; internal set; }
        public bool InGalleryGroup { get { return GalleryItemGroup != null; } }
        public bool InGalleryItem { get { return GalleryItem != null; } }
    }
}
