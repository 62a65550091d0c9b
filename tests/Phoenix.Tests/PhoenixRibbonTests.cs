/*
 * Runs ribbon commands and the source pane's gutter, and checks their effect on the window's
 * panes, colours and dock panels. Private handlers of Main are reached by reflection through
 * CallHandler, with a null sender. A command that shows a modal file dialog needs PickFile called
 * first, because its timer types the path into the dialog while the command waits. Gallery picks
 * are passed to the gallery's handler as a click event on an existing item, found by its caption.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using QWhale.Editor;
using Xunit;

namespace Phoenix.Tests
{
    /// <summary>
    /// The remaining ribbon commands (the image, skins and layouts items are licensed, so their
    /// handlers are called behind the gate), and the source pane's gutter bookmarks.
    /// </summary>
    public class PhoenixRibbonTests : IDisposable
    {
        /// <summary>
        /// Each test gets a fresh window, and Dispose stops it after the test.
        /// </summary>
        private readonly Main main = PhoenixRun.StartMain();

        public void Dispose() { PhoenixRun.Stop(main); }

        /// <summary>The next file dialog gets this path typed in and its OK button clicked.</summary>
        private static void PickFile(string path)
        {
            PhoenixRun.OnDialog(form =>
            {
                // The file name box is taken to be the first combo box that is not a drop-down
                // list. The path goes there, then the dialog's accept button is clicked.
                form.Controls.OfType<ComboBox>().First(box => box.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                ((Button)form.AcceptButton).PerformClick();
            });
        }

        private void CallHandler(string name, EventArgs e)
        {
            // GetMethod returns null for a wrong name, and Invoke on that then throws a
            // NullReferenceException.
            typeof(Main).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, e });
        }

        private void PickGalleryItem(RibbonGalleryBarItem gallery, string handler, string caption)
        {
            // Single fails if the first group has no item with this caption, or more than one.
            GalleryItem item = gallery.Gallery.Groups[0].Items.Cast<GalleryItem>().Single(i => i.Caption == caption);
            CallHandler(handler, new GalleryItemClickEventArgs(item));
        }

        /// <summary>A left click at a point of a control, with the pointer put there first.</summary>
        private static void Click(Control control, Point point)
        {
            // The pointer is moved to the point, so a handler that reads Cursor.Position sees the
            // same point as the event.
            Cursor.Position = control.PointToScreen(point);
            // OnMouseClick is protected, so it is called by reflection with the point in the
            // control's own coordinates.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
        }

        [Fact]
        public void AnImageOpensForViewingInADocumentTab()
        {
            // Not in the folder the dialog starts in: Mono's file dialog, closed while it makes
            // the thumbnails of the images it shows, deadlocks.
            string path = Path.Combine(Globals.Project.SolutionFolder, Guid.NewGuid().ToString("N"), "picture.png");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Bitmap bitmap = new Bitmap(40, 30))
            {
                // A single red pixel at (3,4) lets the test check that the pixels were loaded, not
                // just the size.
                bitmap.SetPixel(3, 4, Color.Red);
                bitmap.Save(path, ImageFormat.Png);
            }
            // The dialog is answered from a timer, so PickFile must be called before the handler
            // that opens it.
            PickFile(path);
            CallHandler("tbOpenImage_Click", null);

            SubClass_MyBase pane = Globals.GetActiveEditor();
            Assert.IsType<SuperClass_ImageViewer>(pane);
            Assert.Equal(Path.GetFileName(path), main.XtraTabbedMdiManager1.SelectedPage.MdiChild.Text);
            Bitmap shown = (Bitmap)pane.Control.Controls.OfType<PictureBox>().Single().Image;
            Assert.Equal(new Size(40, 30), shown.Size);
            Assert.Equal(Color.Red.ToArgb(), shown.GetPixel(3, 4).ToArgb());
            // Opening the image also adds an "Image" spec with the full path to the project.
            Assert.Contains(Globals.Project.FileSpecs, s => s.DocPath == path && s.ClassName == "Image");
        }

        [Fact]
        public void ASkinAppliedChangesTheWindowsColours()
        {
            // The colours are saved first, so the "Default" skin can be checked against them
            // later.
            Color back = main.BackColor, fore = main.ForeColor;

            PickGalleryItem(main.RibbonGallery_Skins, "RibbonGallery_Skins_ItemClick", "Blue");
            Assert.NotEqual(back, main.BackColor);
            Assert.NotEqual(fore, main.ForeColor);
            // The left dock panel takes on the window's new BackColor.
            Assert.Equal(main.BackColor, main.DockPanel_Shared2.BackColor);

            PickGalleryItem(main.RibbonGallery_Skins, "RibbonGallery_Skins_ItemClick", "Default");
            Assert.Equal(back, main.BackColor);
            Assert.Equal(fore, main.ForeColor);
        }

        [Fact]
        public void ALayoutAppliedMovesTheDockPanels()
        {
            // The shared panel starts at the window's left edge.
            Assert.Equal(0, main.DockPanel_Shared2.Left);

            PickGalleryItem(main.RibbonGallery_Layouts, "RibbonGallery_Layouts_ItemClick", "Mirrored");

            // "Mirrored" puts the shared panel flush against the right edge and the properties
            // panel at the left, with the readout panel to its right.
            Assert.Equal(main.ClientSize.Width, main.DockPanel_Shared2.Right);
            Assert.Equal(0, main.Panel_Properties.Left);
            Assert.True(main.DockPanel_Readout.Left >= main.Panel_Properties.Right);
        }

        [Fact]
        public void AGutterClickOnALineTogglesItsBookmarkAndAClickInTheTextDoesNot()
        {
            string path = Path.Combine(Globals.Project.SolutionFolder, Guid.NewGuid().ToString("N") + ".src");
            File.WriteAllText(path, "one\ntwo\nthree");
            PickFile(path);
            // BarButtonItem14 opens the file that PickFile types into its dialog.
            main.BarButtonItem14.PerformClick();
            SyntaxEdit text = ((Control_SourceCode)Globals.GetActiveEditor().Control).syntaxedit;
            // The gutter is taken to be the only other control under the editor's parent.
            Control gutter = text.Parent.Controls.Cast<Control>().Single(c => c != text);
            // Maps a line to a point in the gutter: x is halfway across the gutter, and y is the
            // top of the line's first character plus 3, converted from editor to gutter
            // coordinates through screen coordinates.
            Func<int, Point> inGutter = line => new Point(gutter.Width / 2, gutter.PointToClient(text.PointToScreen(
                new Point(0, text.GetPositionFromCharIndex(text.GetFirstCharIndexFromLine(line)).Y + 3))).Y);

            Click(gutter, inGutter(1));
            Assert.Equal(new[] { 1 }, text.Source.BookMarks.Keys);
            Click(gutter, inGutter(2));
            Click(gutter, inGutter(1));
            // Clicking 2 adds a second bookmark, and clicking 1 again removes the first, so only 2
            // is left.
            Assert.Equal(new[] { 2 }, text.Source.BookMarks.Keys);
            // A click at the same height but 20 pixels into the text changes no bookmark.
            Click(text, new Point(20, inGutter(1).Y));
            Assert.Equal(new[] { 2 }, text.Source.BookMarks.Keys);
        }
    }
}
