// Stand-in for the DevExpress dock panels, which can't be had here. Written from Phoenix's calls:
// a dock panel is a panel docked to a side of its form, with a caption bar over the control
// container that holds its contents.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Docking
{
    /// <summary>Keeps the dock panels of a form.</summary>
    public class DockManager : Component
    {
        public ContainerControl Form { get; set; }
    }

    public class DockPanel : Panel
    {
        private readonly Label caption = new Label();

        public DockPanel()
        {
            caption.Dock = DockStyle.Top;
            caption.Height = 20;
            caption.TextAlign = ContentAlignment.MiddleLeft;
            caption.BackColor = SystemColors.ActiveCaption;
            caption.ForeColor = SystemColors.ActiveCaptionText;
            Controls.Add(caption);
            Padding = new Padding(2);
        }

        public override string Text
        {
            get { return caption.Text; }
            set { caption.Text = value; }
        }

        // A container fills what the caption leaves, so it is docked after the caption.
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is ControlContainer || e.Control is DockPanel) e.Control.BringToFront();
        }
    }

    public class ControlContainer : Panel
    {
        public ControlContainer() { Dock = DockStyle.Fill; }
    }

    /// <summary>The strip along a side of the form where hidden panels wait; clicking a panel's button shows or hides it.</summary>
    public class AutoHideContainer : FlowLayoutPanel
    {
        public AutoHideContainer()
        {
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        public void AddPanel(DockPanel panel)
        {
            Button button = new Button { Text = panel.Text, AutoSize = true, FlatStyle = FlatStyle.Flat };
            button.Click += (s, e) => panel.Visible = !panel.Visible;
            Controls.Add(button);
            panel.Visible = false;
        }
    }
}
