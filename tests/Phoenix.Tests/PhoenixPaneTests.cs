/*
 * Tests that drive Phoenix's main window to open, edit and save the hex editor, hex viewer, bitmap
 * font and virtual disk panes, then check the files on disk. Each test writes its input files into
 * the project's solution folder and opens them through Main's buttons or private handlers.
 * PickFile only queues a timer action for the next modal dialog, so it must be called before the
 * click that shows the file dialog. The bitmap font and disk handlers are private, so they are
 * invoked by reflection with a null sender and null event args.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Phoenix.Tests
{
    /// <summary>
    /// The hex, hex viewer, bitmap font and virtual disk panes, opened from Main's handlers in the
    /// sandbox project. The bitmap font and virtual disk items are licensed, so their handlers are
    /// called behind the gate.
    /// </summary>
    public class PhoenixPaneTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every fact starts its own Main and Dispose
        /// stops it afterwards.
        /// </summary>
        private readonly Main main = PhoenixRun.StartMain();

        /// <summary>
        /// Stop clears DocChanged on the open panes first, so closing the window asks no save
        /// questions.
        /// </summary>
        public void Dispose() { PhoenixRun.Stop(main); }

        private string ProjectFile(string name)
        {
            // An 8-character hex prefix from a new GUID keeps files from different tests apart in
            // the shared solution folder.
            return Path.Combine(Globals.Project.SolutionFolder, Guid.NewGuid().ToString("N").Substring(0, 8) + name);
        }

        /// <summary>The next file dialog gets this path typed in and its OK button clicked.</summary>
        private static void PickFile(string path)
        {
            PhoenixRun.OnDialog(form =>
            {
                // The editable combo box is the file name box; DropDownList combos, such as a file
                // type filter, are skipped.
                form.Controls.OfType<ComboBox>().First(box => box.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                ((Button)form.AcceptButton).PerformClick();
            });
        }

        private void CallHandler(string name)
        {
            // GetMethod returns null when no private instance method has this name, and Invoke
            // then throws NullReferenceException.
            typeof(Main).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { null, null });
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // Calls Control's protected On* method directly, so the event runs without real
            // keyboard or mouse input.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        private static void MouseClick(Control control)
        {
            // A left click with a click count of 1 at point (1,1) and no wheel movement.
            Raise(control, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
        }

        [Fact]
        public void HexFileOpensAByteIsTypedAndPastedAndItIsSaved()
        {
            string path = ProjectFile("data.bin");
            File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
            PickFile(path);
            main.BarButtonItem16.PerformClick();
            SuperClass_HexEditor pane = (SuperClass_HexEditor)Globals.GetActiveEditor();
            Assert.Equal(path, pane.DocPath);
            Assert.Contains(Globals.Project.FileSpecs, s => s.DocPath == path && s.ClassName == "HexEditor");

            // With the caret on byte 1, the keys 'f' then 'e' overwrite that byte with 0xfe.
            pane.editor.SelectionStart = 1;
            Raise(pane.editor, "OnKeyPress", new KeyPressEventArgs('f'));
            Raise(pane.editor, "OnKeyPress", new KeyPressEventArgs('e'));
            Assert.True(pane.DocChanged);
            pane.SelectAll();
            pane.CopySelection();
            pane.editor.SelectionStart = 3;
            // Pasting at offset 3, the end of the three bytes, appends the copied bytes, which
            // gives {1, 0xfe, 3, 1, 0xfe, 3}.
            pane.PasteSelection();
            main.tidybar_Save.PerformClick();

            Assert.Equal(new byte[] { 1, 0xfe, 3, 1, 0xfe, 3 }, File.ReadAllBytes(path));
            Assert.False(pane.DocChanged);

            pane.SelectAll();
            pane.DeleteSelection();
            main.tidybar_Save.PerformClick();
            Assert.Empty(File.ReadAllBytes(path));

            // A save that fails says so and leaves the pane changed; Yes to saving on close then keeps it open.
            Raise(pane.editor, "OnKeyPress", new KeyPressEventArgs('1'));
            File.Delete(path);
            // A directory at the file's path makes the next write fail.
            Directory.CreateDirectory(path);
            PhoenixRun.OnDialog(error => error.Close());
            main.tidybar_Save.PerformClick();
            Assert.True(pane.DocChanged);
            // When the close prompt shows, an answer for the following error box is queued first;
            // Yes then tries a save, which fails, so the form stays open.
            PhoenixRun.OnDialog(ask => { PhoenixRun.OnDialog(error => error.Close()); ask.DialogResult = DialogResult.Yes; });
            Globals.SpecsForEditor(pane).EditorForm.Close();
            Assert.False(Globals.SpecsForEditor(pane).EditorForm.IsDisposed);
            Directory.Delete(path);
            main.tidybar_Save.PerformClick();
            // The pane was empty when '1' was typed, so the saved file holds the single byte 0x10.
            Assert.Equal(new byte[] { 0x10 }, File.ReadAllBytes(path));
        }

        [Fact]
        public void HexViewerShowsAFilesBytesAndSavesThemAsAnotherFile()
        {
            string path = ProjectFile("view.bin"), copy = ProjectFile("copy.bin");
            // The cast wraps products above 255, so i = 37 gives 259, which becomes 3.
            byte[] bytes = Enumerable.Range(0, 40).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(path, bytes);
            PickFile(path);
            main.BarButtonItem17.PerformClick();
            SuperClass_HexViewer pane = (SuperClass_HexViewer)Globals.GetActiveEditor();

            Be.Windows.Forms.IByteProvider shown = pane.editor.hex.ByteProvider;
            Assert.Equal(bytes, Enumerable.Range(0, (int)shown.Length).Select(i => shown.ReadByte(i)));
            Raise(pane.editor.hex, "OnKeyPress", new KeyPressEventArgs('0'));
            // The key press leaves byte 0 unchanged.
            Assert.Equal(bytes[0], shown.ReadByte(0));

            PickFile(copy);
            Assert.True(pane.SaveAs());
            Assert.Equal(bytes, File.ReadAllBytes(copy));
            Assert.Equal(copy, pane.DocPath);
        }

        [Fact]
        public void NewBitmapFontEditedInvertedImportedSavedAndReopenedTheSame()
        {
            string path = ProjectFile("font.fon"), fnt = ProjectFile("glyphs.fnt");
            // 2048 bytes make 256 glyphs of 8 rows each.
            byte[] glyphs = Enumerable.Range(0, 2048).Select(i => (byte)(i * 13 + 5)).ToArray();
            File.WriteAllBytes(fnt, glyphs);
            PickFile(path);
            CallHandler("_newBitmapFont");
            SuperClass_BitmapFont pane = (SuperClass_BitmapFont)Globals.GetActiveEditor();
            Control_BitmapFont font = pane.editor;

            ((CheckBox)font.CharEditControl.Controls["byte2_64"]).Checked = true;
            // Glyph 65 starts at 65 × 16; checking byte2_64 sets the value 64 in its row 2.
            Assert.Equal(64, (int)font.Fontdata[65 * 16 + 2]);
            Assert.True(pane.DocChanged);
            MouseClick(font.SimpleButton3);
            // SimpleButton3 inverts the whole font: 64 becomes 191, and row 0 of glyph 0, which
            // was 0, becomes 255.
            Assert.Equal(255 - 64, (int)font.Fontdata[65 * 16 + 2]);
            Assert.Equal(255, (int)font.Fontdata[0]);

            PickFile(fnt);
            MouseClick(font.SimpleButton4);
            // Each imported 8-row glyph fills the first 8 rows of its 16-byte cell, and rows 8 to
            // 15 are zero.
            for (int c = 0; c < 256; c++)
                for (int row = 0; row < 16; row++)
                    Assert.Equal(row < 8 ? glyphs[c * 8 + row] : (byte)0, font.Fontdata[c * 16 + row]);
            ((CheckBox)font.CharEditControl.Controls["byte10_1"]).Checked = true;
            Assert.Equal(1, (int)font.Fontdata[65 * 16 + 10]);
            font.FontWidthSpinner.Value = 6;
            byte[] edited = (byte[])font.Fontdata.Clone();
            main.tidybar_Save.PerformClick();
            Assert.True(File.Exists(Globals.DesignerFile(path)));
            Globals.SpecsForEditor(pane).EditorForm.Close();

            PickFile(path);
            CallHandler("tbOpenBitmapFont_Click");
            Control_BitmapFont reopened = ((SuperClass_BitmapFont)Globals.GetActiveEditor()).editor;
            Assert.NotSame(font, reopened);
            Assert.Equal(edited, reopened.Fontdata);
            Assert.Equal(6m, reopened.FontWidthSpinner.Value);
            Assert.True(((CheckBox)reopened.CharEditControl.Controls["byte10_1"]).Checked);
            // Reopening the same path adds no second file spec.
            Assert.Single(Globals.Project.FileSpecs, s => s.DocPath == path);

            // A 4D font of 8 bytes a glyph (one glyph, code 255): inverting it inverts its 8 bytes.
            string fourD = ProjectFile("glyphs.4dfont");
            File.WriteAllBytes(fourD, new byte[] { 1, 255, 8, 8, 0, 1, 2, 3, 4, 5, 6, 7, 8 });
            PickFile(fourD);
            MouseClick(reopened.SimpleButton1);
            byte[] before = (byte[])reopened.Fontdata.Clone();
            reopened.SpinEdit1.Value = 255;
            MouseClick(reopened.SimpleButton2);
            // After this import, Fontdata holds 8 bytes a glyph, so glyph 255 starts at 255 × 8 =
            // 2040. SimpleButton2 inverts only the glyph chosen in SpinEdit1: bytes 1 to 8 become
            // 254 to 247.
            Assert.Equal(new byte[] { 254, 253, 252, 251, 250, 249, 248, 247 }, reopened.Fontdata.Skip(2040));
            // All glyphs before 255 keep their bytes.
            Assert.Equal(before.Take(2040), reopened.Fontdata.Take(2040));
        }

        [Fact]
        public void VirtualDiskPaneOpensFromAPathAndSaves()
        {
            string path = ProjectFile("disk.dsk");
            File.WriteAllBytes(path, new byte[] { 9, 8 });
            PickFile(path);
            CallHandler("menuOpenDisk");
            SubClass_MyBase pane = Globals.GetActiveEditor();
            Assert.IsType<SuperClass_CoCoDrivePak>(pane);
            Assert.Equal(path, pane.DocPath);
            // The selected tab's child window is titled with the file name alone.
            Assert.Equal(Path.GetFileName(path), main.XtraTabbedMdiManager1.SelectedPage.MdiChild.Text);

            // Marking the pane changed makes Save write the file even though nothing was edited.
            pane.DocChanged = true;
            main.tidybar_Save.PerformClick();

            Assert.False(pane.DocChanged);
            // The save writes the disk's bytes back unchanged.
            Assert.Equal(new byte[] { 9, 8 }, File.ReadAllBytes(path));
        }
    }
}
