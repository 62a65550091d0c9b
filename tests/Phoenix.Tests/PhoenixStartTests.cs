/*
 * Checks the main window just after StartMain: the ribbon page and its 7 groups, where the three
 * dock panels sit, the solution tree, the tab manager's parent, and the sandbox project loaded and
 * listed in the tree. It also checks that the licensed items are off, and that Close Project,
 * clicked through its ribbon link, unloads the project.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace Phoenix.Tests
{
    public class PhoenixStartTests : IDisposable
    {
        private readonly Main main = PhoenixRun.StartMain();

        public void Dispose() { PhoenixRun.Stop(main); }

        [Fact]
        public void MainOpensWithRibbonDocksAndTabsBehindTheLicenceGate()
        {
            Assert.True(main.Visible);
            Assert.True(main.RibbonControl_Main.Pages.Contains(main.RibbonPage2));
            Assert.Equal(7, main.RibbonPage2.Groups.Count);
            Assert.Equal(DockStyle.Left, main.DockPanel_Shared2.Dock);
            Assert.Equal(DockStyle.Right, main.Panel_Properties.Dock);
            Assert.Equal(DockStyle.Bottom, main.DockPanel_Readout.Dock);
            Assert.Same(main.SolutionTree, main.DockPanel3_Container.Controls[0]);
            Assert.Same(main, main.XtraTabbedMdiManager1.MdiParent);
            Assert.Equal("My Sandbox Project", Globals.Project.ProjectMeta.Title);
            Assert.NotNull(PhoenixRun.ProjectNode(main, Globals.Project.SolutionContainerPath));

            Assert.False(main.bmiAddNewBitmapFont.Enabled);
            // The licensed item is off both on the item itself and on its ribbon link.
            Assert.False(main.bmiAddNewBitmapFont.Links[0].Enabled);
            Assert.False(main.GalleryControl_Toolbox.Enabled);

            Assert.True(main.appmenu_CloseProject.Enabled);
            // The click goes through the link, the way the ribbon raises it.
            main.appmenu_CloseProject.Links[0].PerformClick();
            Assert.Null(Globals.Project);
        }
    }
}
