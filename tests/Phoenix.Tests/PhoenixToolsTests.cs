/*
 * Tests the toolbox: tools added or edited in the setup dialog, running a tool from the gallery or
 * from Go, reordering by drag and drop, and reset. Each tool runs a shell script written into
 * ToolsFolder and made executable with chmod, so these tests need sh and chmod. A tool's output
 * reaches the readout while the test pumps messages in WaitForReadout. The saved list is checked
 * through class_Tools.Load as well as Globals.Tools.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;
using Xunit;

namespace Phoenix.Tests
{
    /// <summary>The toolbox is licensed, so these tests call its handlers behind the gate.</summary>
    public class PhoenixToolsTests : IDisposable
    {
        /// <summary>
        /// Not readonly, because a test swaps in a restarted window and Dispose must stop that one.
        /// </summary>
        private Main main = PhoenixRun.StartMain();

        public void Dispose() { PhoenixRun.Stop(main); }

        private object Call(string name, params object[] args)
        {
            // Calls a private instance method of Main by name; a wrong name makes Invoke throw a
            // NullReferenceException.
            return typeof(Main).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, args);
        }

        private string[] GalleryCaptions()
        {
            // The captions of the gallery's first group, in order.
            return main.GalleryControl_Toolbox.Gallery.Groups[0].Items.Cast<GalleryItem>().Select(i => i.Caption).ToArray();
        }

        /// <summary>An executable shell script in the tools folder, added to the tools as a relative pathname.</summary>
        private class_Tool AddScriptTool(string nickname, string script)
        {
            // The file lives in ToolsFolder, and the tool refers to it by the relative name
            // nickname + ".sh".
            string path = Path.Combine(Globals.ToolsFolder, nickname + ".sh");
            File.WriteAllText(path, "#!/bin/sh\n" + script + "\n");
            // Waits for chmod to finish, so the script can run before the tool is used.
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            class_Tool tool = new class_Tool(nickname, nickname + ".sh", "");
            Globals.Tools.ToolBox.Add(tool);
            return tool;
        }

        private void WaitForReadout(string text)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Pumps messages for up to 10 seconds, so the readout can fill while the test waits.
            // The assert after the loop shows the readout text if it never arrived.
            while (!main.Readout.Text.Contains(text) && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.Contains(text, main.Readout.Text);
        }

        [Fact]
        public void AToolAddedInTheDialogIsSavedAndInTheGalleryAfterARestart()
        {
            PhoenixRun.OnDialog(form =>
            {
                Dialog_Tools dialog = (Dialog_Tools)form;
                // Add selects the new tool in the grid, which is why SelectedObject is the one
                // renamed.
                dialog.Add_Button.PerformClick();
                ((class_Tool)dialog.ToolGrid.SelectedObject).Nickname = "lister";
                dialog.OK_Button.PerformClick();
            });
            main.bmi_SetupToolbox.PerformClick();
            Assert.Contains("lister", GalleryCaptions());

            PhoenixRun.Stop(main);
            // StartMain sets the folders only the first time, so the restarted window reads the
            // same saved tools.
            main = PhoenixRun.StartMain();

            Assert.NotNull(Globals.Tools.FindByName("lister"));
            Assert.Contains("lister", GalleryCaptions());

            // Cancel leaves the tools' lists as they were.
            PhoenixRun.OnDialog(form =>
            {
                Dialog_Tools dialog = (Dialog_Tools)form;
                ((class_Tool)dialog.ToolGrid.SelectedObject).Functions.Add("1::Verbose::-v::True");
                dialog.Cancel_Button.PerformClick();
            });
            main.bmi_SetupToolbox.PerformClick();
            Assert.DoesNotContain(Globals.Tools.ToolBox, t => t.Functions.Contains("1::Verbose::-v::True"));
        }

        [Fact]
        public void ClickingAToolRunsItInTheProjectFolderAndItsOutputIsInTheReadout()
        {
            // The script prints GREETING from its environment and its working folder, which must
            // be the project folder.
            AddScriptTool("greeter", "echo \"$GREETING from $(pwd)\"").EnvironmentVars.Add("GREETING=hello");

            // The item passed is a new one carrying only the caption, so the caption alone has to
            // lead the handler to the tool.
            Call("GalleryControlGallery1_ItemClick", main.GalleryControl_Toolbox.Gallery, new GalleryItemClickEventArgs(new GalleryItem { Caption = "greeter" }));

            WaitForReadout("hello from " + Globals.Project.SolutionFolder);
        }

        [Fact]
        public void GoRunsThePanesBuilderOnItsFileWithItsSwitchesAndFunctions()
        {
            // The script prints how many arguments it got, then the arguments.
            class_Tool tool = AddScriptTool("builder", "echo \"$# args: $*\"");
            tool.Arguments = "%switches% %source%";
            tool.Functions.Add("1::Verbose::-v::True");
            // The last field of each function is its switch: -v is on and -q is off. So %switches%
            // gives "-v -x" and %source% gives the pane's path, which makes 3 arguments.
            tool.Functions.Add("1::Quiet::-q::False");
            SubClass_MyBase pane = PhoenixRun.OpenDisk(main, "a.dsk", new byte[] { 1 });
            pane.Builder = "builder";
            pane.Action = "Build";
            pane.Switches = "-x";

            main.bbGo.PerformClick();

            WaitForReadout("3 args: -v -x " + pane.DocPath);
        }

        [Fact]
        public void DroppingAToolInTheGalleryMovesItLastAndSavesTheOrder()
        {
            // The new tool goes in front, and ToolGalleryLoad rebuilds the gallery so it shows
            // first.
            Globals.Tools.ToolBox.Insert(0, new class_Tool("first", "", ""));
            Call("ToolGalleryLoad");
            GalleryItem item = main.GalleryControl_Toolbox.Gallery.Groups[0].Items[0];

            // The drop carries the gallery item with a Move effect at point (0,0). OnDragDrop is
            // protected, so it is called by reflection.
            DragEventArgs drop = new DragEventArgs(new DataObject(item), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move);
            typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main.GalleryControl_Toolbox, new object[] { drop });

            Assert.Equal("first", GalleryCaptions().Last());
            Assert.Equal("first", Globals.Tools.ToolBox.Last().Nickname);
            Assert.Equal("first", class_Tools.Load().ToolBox.Last().Nickname);
        }

        [Fact]
        public void ResetToolsRestoresTheStartingList()
        {
            AddScriptTool("extra", "true");
            // Saved first, so the reset must also change the file on disk.
            Globals.Tools.Save();

            main.bmi_ResetTools.PerformClick();

            // After the reset, the memory list, the gallery and the saved file each hold only
            // "fonttool".
            Assert.Equal(new[] { "fonttool" }, Globals.Tools.ToolBox.Select(t => t.Nickname));
            Assert.Equal(new[] { "fonttool" }, GalleryCaptions());
            Assert.Equal(new[] { "fonttool" }, class_Tools.Load().ToolBox.Select(t => t.Nickname));
        }
    }
}
