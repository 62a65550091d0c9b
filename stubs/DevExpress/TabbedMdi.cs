// Stand-in for the DevExpress tabbed MDI manager, which can't be had here. Written from Phoenix's
// calls: it shows each MDI child of its parent form, borderless and filling the MDI area, as one
// tab of a strip above that area; picking a tab activates its child, and the close button closes
// the selected child.
// It raises PageAdded, PageRemoved, SelectedPageChanged and MouseUp (on the tabs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTabbedMdi
{
    public delegate void MdiTabPageEventHandler(object sender, MdiTabPageEventArgs e);

    public class MdiTabPageEventArgs : EventArgs
    {
        public MdiTabPageEventArgs(XtraMdiTabPage page) { Page = page; }
        public XtraMdiTabPage Page { get; }
    }

    /// <summary>The tab of one MDI child.</summary>
    public class XtraMdiTabPage
    {
        internal readonly TabPage Tab;

        internal XtraMdiTabPage(Form child)
        {
            MdiChild = child;
            Tab = new TabPage(child.Text);
            child.TextChanged += (s, e) => Tab.Text = child.Text;
        }

        public Form MdiChild { get; }
        public string Text { get { return Tab.Text; } }
    }

    public class XtraMdiTabPageCollection : IEnumerable
    {
        internal readonly List<XtraMdiTabPage> List = new List<XtraMdiTabPage>();

        public int Count { get { return List.Count; } }
        public XtraMdiTabPage this[int index] { get { return List[index]; } }
        public XtraMdiTabPage this[Form child] { get { return List.Find(p => p.MdiChild == child); } }
        public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
    }

    public class XtraTabbedMdiManager : Component
    {
        private readonly Panel strip = new Panel();
        private readonly TabControl tabs = new TabControl();
        private readonly Button closebutton = new Button();
        private Form parent;
        private XtraMdiTabPage selected;
        private int busy;

        public event EventHandler SelectedPageChanged;
        public event MdiTabPageEventHandler PageAdded;
        public event MdiTabPageEventHandler PageRemoved;
        public event MouseEventHandler MouseUp;

        public XtraTabbedMdiManager()
        {
            Pages = new XtraMdiTabPageCollection();
            strip.Dock = DockStyle.Top;
            strip.Height = 24;
            tabs.Dock = DockStyle.Fill;
            closebutton.Dock = DockStyle.Right;
            closebutton.Width = 24;
            closebutton.Text = "x";
            closebutton.FlatStyle = FlatStyle.Flat;
            strip.Controls.Add(tabs);
            strip.Controls.Add(closebutton);
            tabs.SelectedIndexChanged += (s, e) =>
            {
                if (busy == 0 && tabs.SelectedIndex >= 0) SelectedPage = Pages.List.Find(p => p.Tab == tabs.SelectedTab);
            };
            tabs.MouseUp += (s, e) => MouseUp?.Invoke(this, e);
            closebutton.Click += (s, e) => selected?.MdiChild.Close();
        }

        public XtraTabbedMdiManager(IContainer container) : this() { container?.Add(this); }

        public XtraMdiTabPageCollection Pages { get; }

        /// <summary>The form whose MDI children become tabs; the strip goes above its MDI area.</summary>
        public Form MdiParent
        {
            get { return parent; }
            set
            {
                // Setting null throws here, whereas DevExpress accepts null to end the tabbed
                // view.
                parent = value;
                parent.IsMdiContainer = true;
                parent.Controls.Add(strip);
                strip.BringToFront();
                foreach (Control control in parent.Controls)
                {
                    MdiClient client = control as MdiClient;
                    if (client == null) continue;
                    client.BringToFront();
                    client.ControlAdded += (s, e) => Add(e.Control as Form);
                    client.ControlRemoved += (s, e) => Remove(e.Control as Form);
                }
                parent.MdiChildActivate += (s, e) =>
                {
                    if (parent.ActiveMdiChild != null && Pages[parent.ActiveMdiChild] != null) SelectedPage = Pages[parent.ActiveMdiChild];
                };
            }
        }

        /// <summary>The tab of the active child; setting it activates that child.</summary>
        public XtraMdiTabPage SelectedPage
        {
            get { return selected; }
            set
            {
                if (value == selected) return;
                selected = value;
                busy++;
                if (value != null) tabs.SelectedTab = value.Tab;
                busy--;
                if (value != null) value.MdiChild.BringToFront();
                if (value != null && value.MdiChild.Visible && parent.ActiveMdiChild != value.MdiChild) value.MdiChild.Activate();
                SelectedPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private void Add(Form child)
        {
            if (child == null || Pages[child] != null) return;
            XtraMdiTabPage page = new XtraMdiTabPage(child);
            child.FormBorderStyle = FormBorderStyle.None;
            child.Dock = DockStyle.Fill;
            Pages.List.Add(page);
            busy++;
            tabs.TabPages.Add(page.Tab);
            busy--;
            PageAdded?.Invoke(this, new MdiTabPageEventArgs(page));
            SelectedPage = page;
        }

        private void Remove(Form child)
        {
            XtraMdiTabPage page = child == null ? null : Pages[child];
            if (page == null) return;
            Pages.List.Remove(page);
            busy++;
            tabs.TabPages.Remove(page.Tab);
            busy--;
            PageRemoved?.Invoke(this, new MdiTabPageEventArgs(page));
            if (selected == page) SelectedPage = Pages.List.Find(p => p.Tab == tabs.SelectedTab) ?? (Pages.Count > 0 ? Pages[Pages.Count - 1] : null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) strip.Dispose();
            base.Dispose(disposing);
        }
    }
}
