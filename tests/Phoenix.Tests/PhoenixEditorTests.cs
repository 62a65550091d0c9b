/*
 * Exercises source, Mac, text and hex panes through Main's ribbon. Files are added by clicking a
 * ribbon item while PhoenixRun.OnDialog answers the file dialog from a timer. They are then edited
 * through the pane's SyntaxEdit, saved, saved as, cut, pasted, searched, previewed and printed.
 * File contents on disk check line terminators and printed output, while DocChanged and the open
 * form's state check whether saving succeeded. Each test gets a fresh Main from the field
 * initializer, and Dispose stops it.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QWhale.Editor;
using Xunit;

namespace Phoenix.Tests
{
    public class PhoenixEditorTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so no pane or file carries over between
        /// tests.
        /// </summary>
        private readonly Main main = PhoenixRun.StartMain();

        public void Dispose() { PhoenixRun.Stop(main); }

        /// <summary>Answers the next file dialog (Mono's own form) with this path, from a timer.</summary>
        private static void OnFileDialog(string path)
        {
            PhoenixRun.OnDialog(form =>
            {
                // The path box is the file dialog's one editable ComboBox; the exact-type check
                // skips derived combo boxes.
                form.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                ((Button)form.AcceptButton).PerformClick();
            });
        }

        /// <summary>A file of the sandbox project, added and opened from the ribbon item with its dialog answered.</summary>
        private SubClass_MyBase AddFile(DevExpress.XtraBars.BarItem item, string name)
        {
            // Path.Combine returns name unchanged when name is rooted, so callers may pass a full
            // path.
            OnFileDialog(Path.Combine(Globals.Project.SolutionFolder, name));
            item.PerformClick();
            SubClass_MyBase pane = Globals.GetActiveEditor();
            // The active editor must be the pane for exactly that file.
            Assert.Equal(Path.Combine(Globals.Project.SolutionFolder, name), Globals.SpecsForEditor(pane).DocPath);
            return pane;
        }

        private static SyntaxEdit Text(SubClass_MyBase pane)
        {
            // The pane's control holds the SyntaxEdit that all edits go through.
            return ((Control_SourceCode)pane.Control).syntaxedit;
        }

        private static IEnumerable<ToolStripItem> Links(Control control)
        {
            // Collects the items of every ToolStrip at any depth under the control.
            return control.Controls.OfType<ToolStrip>().SelectMany(strip => strip.Items.Cast<ToolStripItem>())
                .Concat(control.Controls.Cast<Control>().SelectMany(Links));
        }

        /// <summary>Edits, saves, then saves as from the pane's ribbon page; both files hold the text with this terminator.</summary>
        private void EditSaveAndSaveAs(SubClass_MyBase pane, string terminator)
        {
            SyntaxEdit text = Text(pane);
            Assert.False(pane.DocChanged);
            // Caret at the end, so the typed line is appended.
            text.Select(text.TextLength, 0);
            text.SelectedText = "\r\nthree";
            Assert.True(pane.DocChanged);

            main.tidybar_Save.PerformClick();

            Assert.False(pane.DocChanged);
            // For example, "\n" gives "one\ntwo\nthree": the typed "\r\n" is written with the
            // pane's own terminator.
            string expected = string.Join(terminator, "one", "two", "three");
            Assert.Equal(expected, File.ReadAllText(pane.DocPath));

            string other = Path.Combine(Globals.Project.SolutionFolder, Guid.NewGuid().ToString("N") + ".src");
            OnFileDialog(other);
            // The pane's ribbon page must be the selected one for its Save As link to be used.
            Assert.Same(pane.RibbonPage, main.RibbonControl_Main.SelectedPage);
            Links(pane.RibbonPage).Single(link => link.Text == "Save As").PerformClick();

            Assert.Equal(other, pane.DocPath);
            // The tab's caption follows the new file name.
            Assert.Equal(Path.GetFileName(other), main.XtraTabbedMdiManager1.SelectedPage.MdiChild.Text);
            Assert.Equal(expected, File.ReadAllText(other));
        }

        [Fact]
        public void SourceFileOpensIsEditedSavedWithItsLineTerminatorAndSavedAs()
        {
            File.WriteAllText(Path.Combine(Globals.Project.SolutionFolder, "p6.src"), "one\ntwo");

            SubClass_MyBase pane = AddFile(main.BarButtonItem14, "p6.src");

            Assert.IsType<SuperClass_SourceCode>(pane);
            // "one\ntwo" is read as two lines.
            Assert.Equal(2, Text(pane).Lines.Count);
            EditSaveAndSaveAs(pane, "\n");

            SubClass_MyBase linux = AddFile(main.BarButtonItem20, "p6-linux.src");
            // CRLF text in the pane is saved with LF by this pane.
            Text(linux).Text = "a\r\nb";
            main.tidybar_Save.PerformClick();
            Assert.Equal("a\nb", File.ReadAllText(linux.DocPath));
        }

        [Fact]
        public void AFailedSaveLeavesTheDocumentChanged()
        {
            string folder = Path.Combine(Globals.Project.SolutionFolder, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.src"), "one");
            SubClass_MyBase pane = AddFile(main.BarButtonItem14, Path.Combine(folder, "a.src"));
            Text(pane).SelectedText = "typed ";
            // With the folder gone, saving fails; the next OnDialog closes the error box.
            Directory.Delete(folder, true);
            PhoenixRun.OnDialog(form => form.Close());

            main.tidybar_Save.PerformClick();

            Assert.True(pane.DocChanged);
            // Closing, Yes to saving: the save fails again, so the pane stays open.
            PhoenixRun.OnDialog(ask => { PhoenixRun.OnDialog(error => error.Close()); ask.DialogResult = DialogResult.Yes; });
            Globals.SpecsForEditor(pane).EditorForm.Close();
            // The failed save keeps the form open and undisposed.
            Assert.False(Globals.SpecsForEditor(pane).EditorForm.IsDisposed);
            Assert.True(pane.DocChanged);
        }

        [Fact]
        public void MacSourceFileIsMadeEditedSavedWithCarriageReturnsAndSavedAs()
        {
            SubClass_MyBase pane = AddFile(main.BarButtonItem18, "p7.src");

            Assert.IsType<SuperClass_MacSource>(pane);
            Assert.Equal("", File.ReadAllText(pane.DocPath));
            // CRLF text is saved first; EditSaveAndSaveAs then expects "\r" throughout.
            Text(pane).Text = "one\r\ntwo";
            main.tidybar_Save.PerformClick();
            EditSaveAndSaveAs(pane, "\r");
        }

        [Fact]
        public void EditCommandsChangeTheActivePanesTextAndFindFinds()
        {
            SubClass_MyBase pane = AddFile(main.BarButtonItem28, "p13.txt");
            SyntaxEdit text = Text(pane);
            text.Text = "one two three two";

            // Selects "two " (offsets 4 to 7); cutting it leaves "one three two".
            text.Select(4, 4);
            main.BarButtonItem7.PerformClick();
            Assert.Equal("one three two", text.Text);
            text.Select(text.TextLength, 0);
            // Pasting the cut "two " at the end gives "one three twotwo ".
            main.tidybar_Paste.PerformClick();
            Assert.Equal("one three twotwo ", text.Text);
            main.BarButtonItem9.PerformClick();
            Assert.Equal("one three two", text.Text);
            main.BarButtonItem10.PerformClick();
            Assert.Equal("one three twotwo ", text.Text);
            text.Select(0, 4);
            // This pair leaves the text without "one " and puts "one " on the clipboard.
            main.BarButtonItem6.PerformClick();
            main.BarButtonItem8.PerformClick();
            Assert.Equal("three twotwo ", text.Text);
            Assert.Equal("one ", Clipboard.GetText());
            main.tidybar_SelectAll.PerformClick();
            Assert.Equal(text.Text, text.SelectedText);

            // In "three twotwo " offset 6 starts the first "two"; Find moves the selection to the
            // next one at 9.
            text.Select(6, 3);
            main.BarButtonItem5.PerformClick();
            Form find = Application.OpenForms.Cast<Form>().Single(form => form.Text == "Find");
            ((Button)find.AcceptButton).PerformClick();
            find.Close();
            Assert.Equal(9, text.SelectionStart);
            Assert.Equal("two", text.SelectedText);
        }

        [Fact]
        public void PrintingTheActivePanePrintsItsTextOnPages()
        {
            File.WriteAllText(Path.Combine(Globals.Project.SolutionFolder, "p14.src"), string.Join("\n", Enumerable.Range(1, 300).Select(i => "line " + i)));
            PrintDocument document = Text(AddFile(main.BarButtonItem14, "p14.src")).Printing.PrintDialog.Document;

            // Each preview shows the pages, the first or a later one, before a print or after it.
            Assert.InRange(PreviewPages(), 3, 10);
            Assert.InRange(PreviewPages(), 3, 10);
            Assert.False(document.PrintController.IsPreview);
            Assert.Equal(Enumerable.Range(1, 300).Select(i => "line " + i), PhoenixRun.PrintedLines(PrintToFile(document)));
            Assert.InRange(PreviewPages(), 3, 10);

            Form shown = null;
            PhoenixRun.OnDialog(form => { shown = form; form.Close(); });
            // BarButtonItem11 must show some form, which is closed as soon as it appears.
            main.BarButtonItem11.PerformClick();
            Assert.NotNull(shown);

            // The hex pane prints a picture of its bytes, after a preview too.
            File.WriteAllBytes(Path.Combine(Globals.Project.SolutionFolder, "p14.bin"), Enumerable.Range(0, 256).Select(i => (byte)i).ToArray());
            var hex = (SuperClass_HexEditor)AddFile(main.BarButtonItem16, "p14.bin");
            PreviewPages();
            Assert.False(hex.PrintDocument1.PrintController.IsPreview);
            Assert.Contains("%%Page: 1", File.ReadAllText(PrintToFile(hex.PrintDocument1)));
            var preview = new PreviewPrintController();
            hex.PrintDocument1.PrintController = preview;
            hex.PrintDocument1.Print();
            // The preview controller renders the page into a bitmap instead of sending it to a
            // printer.
            var page = (System.Drawing.Bitmap)preview.GetPreviewPageInfo().Single().Image;
            // Counts dark pixels in the top-left 400×100 block: index i maps to x = i % 400 and y
            // = i / 400. The range requires some drawing without a filled area.
            Assert.InRange(Enumerable.Range(0, 400 * 100).Count(i => page.GetPixel(i % 400, i / 400).GetBrightness() < 0.5), 500, 20000);
        }

        private int PreviewPages()
        {
            int pages = 0;
            // The preview dialog is answered from a timer: its pages are counted, then it is
            // closed so the click returns.
            PhoenixRun.OnDialog(form => { pages = PhoenixRun.PreviewPages((PrintPreviewDialog)form); form.Close(); });
            main.BarButtonItem12.PerformClick();
            return pages;
        }

        /// <summary>Prints from the ribbon, Print to file ticked in its dialog (and cleared after); the file written.</summary>
        private string PrintToFile(PrintDocument document)
        {
            string file = Path.Combine(Globals.Project.SolutionFolder, Guid.NewGuid().ToString("N") + ".ps");
            // The file is asked for as printing begins.
            PrintEventHandler answer = null;
            // The handler removes itself at once, so later prints do not queue another file
            // answer.
            answer = (sender, e) => { document.BeginPrint -= answer; OnFileDialog(file); };
            document.BeginPrint += answer;
            PhoenixRun.OnDialog(form =>
            {
                // The "&" is stripped because it only marks the checkbox's access key.
                Descendants(form).OfType<CheckBox>().Single(box => box.Text.Replace("&", "") == "Print to file").Checked = true;
                ((Button)form.AcceptButton).PerformClick();
            });
            main.BarButtonItem13.PerformClick();
            // Cleared so later previews and prints are not sent to a file.
            document.PrinterSettings.PrintToFile = false;
            return file;
        }

        private static IEnumerable<Control> Descendants(Control control)
        {
            // Depth-first: each child comes before its own descendants.
            return control.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(Descendants(child)));
        }
    }
}
