/*
 * Drives the HTML pane's modal dialogs end to end. Each test opens a page and places a selection
 * through the MSHTML document. It then queues a timer callback with OnDialog and clicks a toolbar
 * or table-menu item whose handler blocks in ShowDialog. WinForms timers tick inside the dialog's
 * own message loop, so the callback fills named controls and presses buttons while the click is
 * still running. An exception there goes to the shared failure field, which Click rethrows once
 * the item returns. A constructor timer closes message boxes and records their captions in
 * messages, and results are checked on DocumentHtml or on the live table's rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using mshtml;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.Entities;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls;
using QuadeTia.WinHTMLEditor.WinForm;
using QuadeTia.WinHTMLEditor.WinForm.Dialogs;
using QuadeTia.WinHTMLEditor.WinForm.Dialogs.StyleBuilder;
using Xunit;

namespace Phoenix.Tests
{
    /// <summary>
    /// The editor's dialogs, reached from the toolbar (and the table menu) of Phoenix's HTML pane.
    /// Each modal dialog is filled and closed by a timer while the toolbar's handler waits in it.
    /// </summary>
    public class HtmlDialogTests : IDisposable
    {
        /// <summary>
        /// Page skeleton for string.Format: the body replaces {0} when a test sets DocumentHtml
        /// directly instead of opening a file.
        /// </summary>
        private const string Page = "<html><head><title>t</title></head><body>{0}</body></html>";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test starts its own Main and Dispose
        /// stops it.
        /// </summary>
        private readonly Main main = PhoenixRun.StartMain();
        /// <summary>
        /// Holds every timer made by Every and OnDialog so Dispose can end them. OnDialog timers
        /// stop themselves, but Every timers keep ticking until then.
        /// </summary>
        private readonly List<Timer> timers = new List<Timer>();
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// Replaced on each Open, so Doc, Table, TableMenu and Mouse always work on the latest
        /// pane.
        /// </summary>
        private WinFormHtmlEditor editor;
        /// <summary>
        /// Set by an OnDialog callback that threw, and turned by Click into an exception on the
        /// test's own call stack. Once set, it stays set for the rest of the test.
        /// </summary>
        private Exception failure;

        public HtmlDialogTests()
        {
            // Message boxes the handlers show are closed, their captions kept.
            Every(form => form.GetType().Name == "MessageBoxForm", box =>
            {
                // The caption is what later assertions compare, such as "Image" for a refused
                // colour and "Completed" after ReplaceAll.
                messages.Add(box.Text);
                box.Close();
            });
        }

        public void Dispose()
        {
            // Disposing the timers ends their ticks, including the Every timer, which never stops
            // on its own.
            timers.ForEach(t => t.Dispose());
            PhoenixRun.Stop(main);
        }

        private void Open(string body)
        {
            editor = HtmlEditorRun.OpenBody(main, body);
        }

        private IHTMLDocument2 Doc
        {
            get { return editor.GetMshtmlDoc2(); }
        }

        /// <summary>
        /// Polls every 50 ms for visible open forms that match the predicate and acts on each one.
        /// It never stops itself, so it handles any number of such forms during a test.
        /// </summary>
        private void Every(Func<Form, bool> which, Action<Form> act)
        {
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The matches are copied with ToList first because act may close a form, which
                // changes Application.OpenForms while it is being walked.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible && which(f)).ToList())
                {
                    act(open);
                }
            };
            timers.Add(timer);
            timer.Start();
        }

        /// <summary>Acts on the next shown dialog of type T; a failure is kept for Click and closes the dialog.</summary>
        private void OnDialog<T>(Action<T> act) where T : Form
        {
            // Declared before it is assigned so the Tick lambda can refer to the timer and stop
            // it.
            Timer timer = null;
            timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                // Nothing is shown yet, so polling continues until the handler's ShowDialog makes
                // a dialog of type T visible.
                if (dialog == null) return;
                // Stopped before act runs. A nested message loop inside act, such as a message box
                // raised by Press, therefore cannot re-enter this callback for the same dialog.
                timer.Stop();
                try
                {
                    act(dialog);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    // Closing ends the modal loop, so the handler's ShowDialog returns and Click
                    // can rethrow instead of waiting forever.
                    dialog.Close();
                }
            };
            timers.Add(timer);
            timer.Start();
        }

        private void Click(ToolStripItem item)
        {
            // PerformClick runs the handler synchronously, including any modal dialog and the
            // OnDialog callback inside it. DoEvents then handles messages posted on the way out.
            item.PerformClick();
            Application.DoEvents();
            if (failure != null) throw new Exception("in the dialog", failure);
        }

        private static void Set(Form dialog, string field, string value)
        {
            // Single requires the name to match exactly one control at any depth under the dialog;
            // otherwise the test fails here.
            dialog.Controls.Find(field, true).Single().Text = value;
        }

        private static void Press(Form dialog, string button)
        {
            ((Button)dialog.Controls.Find(button, true).Single()).PerformClick();
        }

        /// <summary>
        /// Depth-first and lazy: each control is yielded before its own children.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control inner in AllControls(child)) yield return inner;
            }
        }

        /// <summary>Selects a text of the design view, as the user would with the mouse.</summary>
        private void Select(string text, bool caretOnly = false)
        {
            // The range spans the whole body. findText moves it onto the first match, and the
            // assertion fails if the text is absent.
            var range = ((IHTMLBodyElement)Doc.body).createTextRange();
            Assert.True(range.findText(text, 999999, 4));
            // collapse(true) shrinks the range to its start, which leaves a caret just before the
            // text instead of a selection.
            if (caretOnly) range.collapse(true);
            range.select();
        }

        private IHTMLTable Table()
        {
            // Exactly one TABLE element must exist in the document, or Single throws.
            return Doc.all.Cast<IHTMLElement>().Single(e => e.tagName == "TABLE") as IHTMLTable;
        }

        private int[] CellsPerRow()
        {
            // For example, a fresh 3×2 table gives {2,2,2}, and merging the two cells of its first
            // row gives {1,2,2}.
            return Table().rows.Cast<IHTMLTableRow>().Select(r => r.cells.length).ToArray();
        }

        private ContextMenuStrip TableMenu
        {
            // The table commands are items of the design browser's context menu, looked up by item
            // name.
            get { return AllControls(editor).OfType<SpiceEditorWebBrowser>().Single().ContextMenuStrip; }
        }

        /// <summary>A mouse event on the design view, at the first character of a text.</summary>
        private void Mouse(string handler, string text, MouseButtons buttons)
        {
            // The browser's first child is a TextBox, and the pointer position comes from that
            // box's character layout.
            var view = (TextBox)AllControls(editor).OfType<SpiceEditorWebBrowser>().Single().Controls[0];
            Point at = view.GetPositionFromCharIndex(view.Text.IndexOf(text, StringComparison.Ordinal));
            // OnMouseDown, OnMouseMove and OnMouseUp are protected on Control, so reflection calls
            // them directly. The 2-pixel offset puts the point inside the first glyph rather than
            // on its corner.
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { new MouseEventArgs(buttons, 1, at.X + 2, at.Y + 2, 0) });
        }

        private static void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Pumps messages for up to 10 seconds so the editor's timers can run. The final
            // assertion turns a timeout into a test failure.
            while (!condition() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        [Fact]
        public void TableInsertedItsPropertiesAndACellsChangedRowsAndColumnsInsertedAndDeletedCellsMergedGuidelinesNotSaved()
        {
            Open("<p>Figures</p>");
            Select("Figures", true);

            OnDialog<TablePropertiesDialog>(d =>
            {
                // A 3 by 2 table, checked below as three rows of two cells.
                Set(d, "Rows", "3");
                Set(d, "Columns", "2");
                Press(d, "OK");
            });
            Click(editor.BtnTable);
            Assert.Equal(new[] { 2, 2, 2 }, CellsPerRow());
            string[] names = { "a1", "a2", "b1", "b2", "c1", "c2" };
            var cells = Table().rows.Cast<IHTMLTableRow>().SelectMany(r => r.cells.Cast<IHTMLElement>()).ToList();
            // Cells come in row order, a1 a2 / b1 b2 / c1 c2, so cells[2] is b1. It is then
            // rewritten in bold so that later carets sit in inline content inside the cell.
            for (int i = 0; i < cells.Count; i++) cells[i].innerHTML = names[i];
            cells[2].innerHTML = "<b>b1</b>";

            // Table and cell properties from the table menu, on the cell with the caret (in bold text).
            Select("b1", true);
            OnDialog<TablePropertiesDialog>(d =>
            {
                // The dialog opens on the existing table's values, here its two columns.
                Assert.Equal("2", d.Controls.Find("Columns", true)[0].Text);
                Set(d, "CellPadding", "4");
                Set(d, "Caption", "Sales");
                Press(d, "OK");
            });
            Click(TableMenu.Items["TableProperties"]);
            Select("b1", true);
            OnDialog<TableCellPropertiesDialog>(d =>
            {
                Set(d, "BgColor", "yellow");
                Set(d, "ID", "b1cell");
                Set(d, "Name", "b1name");
                Set(d, "Title", "Tip");
                Set(d, "OnClickJavascript", "go()");
                Press(d, "OK");
            });
            Click(TableMenu.Items["CellProperties"]);
            string html = editor.DocumentHtml;
            // The pattern allows an optional space after each colon and an optional trailing
            // semicolon in the serialized style.
            Assert.Matches("<table style=\"border-style: ?solid;? border-width: ?1;?\" cellpadding=\"4\">", html);
            Assert.Contains("<caption>Sales</caption>", html);
            Assert.Matches("<td style=\"background-color: ?yellow;?\" id=\"b1cell\" name=\"b1name\" title=\"Tip\" onclick=\"go\\(\\)\"><b>b1</b></td>", html);

            // Inserting below b1 adds an empty row at index 2, which moves c1 to index 3.
            Select("b1", true);
            Click(TableMenu.Items["InsertRowBelow"]);
            Assert.Equal(new[] { 2, 2, 2, 2 }, CellsPerRow());
            Assert.Equal("c1", ((IHTMLElement)((IHTMLTableRow)Table().rows.item(3)).cells.item(0)).innerText);
            Select("b1", true);
            // The column inserted right of b1 adds cell 1 to every row, and that cell starts
            // empty.
            Click(TableMenu.Items["InsertColumnRight"]);
            Assert.Equal(new[] { 3, 3, 3, 3 }, CellsPerRow());
            var added = (IHTMLElement)((IHTMLTableRow)Table().rows.item(1)).cells.item(1);
            Assert.True(string.IsNullOrEmpty(added.innerText));
            // Text is given to the new cell so a caret can be placed in it for DeleteColumn.
            added.innerText = "new";
            Select("new", true);
            Click(TableMenu.Items["DeleteColumn"]);
            Assert.Equal(new[] { 2, 2, 2, 2 }, CellsPerRow());
            Select("c1", true);
            Click(TableMenu.Items["DeleteRow"]);
            Assert.Equal(new[] { 2, 2, 2 }, CellsPerRow());
            Assert.DoesNotContain("new", editor.DocumentHtml);
            Assert.DoesNotContain("c1", editor.DocumentHtml);

            // Two cells selected with the mouse, then merged. The view raises MouseOver when the
            // element under the mouse changes, wherever the real pointer last was.
            Application.DoEvents();
            // Down on a1, move across to a2, then up on a2: a drag over both cells of the first
            // row.
            Mouse("OnMouseDown", "a1", MouseButtons.Left);
            Mouse("OnMouseMove", "a1", MouseButtons.Left);
            Mouse("OnMouseMove", "a2", MouseButtons.Left);
            Mouse("OnMouseUp", "a2", MouseButtons.Left);
            Assert.True(editor.Content.TableAuthoringService.CanMergeCells());
            Click(TableMenu.Items["MergeCells"]);
            // The first row's two cells become one cell with colspan 2, holding both texts joined
            // by a space.
            Assert.Equal(new[] { 1, 2, 2 }, CellsPerRow());
            Assert.Contains("<td colspan=\"2\">a1 a2</td>", editor.DocumentHtml);

            // A table without a border gets guidelines in the design view, never in the saved HTML.
            Select("Figures", true);
            OnDialog<TablePropertiesDialog>(d =>
            {
                // A 1×1 table with border width 0, inserted at the caret before "Figures".
                Set(d, "Rows", "1");
                Set(d, "Columns", "1");
                Set(d, "BorderWidth", "0");
                Press(d, "OK");
            });
            Click(editor.BtnTable);
            // The marker attribute is awaited instead of asserted at once, letting the editor's
            // messages run until it shows in the live body.
            WaitFor(() => Doc.body.innerHTML.IndexOf("data-ZERO_BORDER_TABLE", StringComparison.OrdinalIgnoreCase) >= 0);
            // Split(':')[1] takes the text between the first and second colon of the guideline
            // CSS. That value must be present in the design view.
            Assert.Contains(editor.Options.ZeroBorderTableGuidelineCSS.Split(':')[1].Trim(), Doc.body.innerHTML);
            // DocumentHtml is the saved form: it holds neither the marker nor the dotted
            // guideline.
            Assert.DoesNotContain("zero_border", editor.DocumentHtml.ToLowerInvariant());
            Assert.DoesNotContain("dotted", editor.DocumentHtml);
            // Nor once the properties of such a table, which has no style of its own, are cancelled.
            Open("<table><tr><td>z1</td></tr></table>");
            WaitFor(() => Doc.body.innerHTML.IndexOf("data-ZERO_BORDER_TABLE", StringComparison.OrdinalIgnoreCase) >= 0);
            Select("z1", true);
            // Cancelling the dialog must not write the guideline style into the saved table.
            OnDialog<TablePropertiesDialog>(d => Press(d, "Cancel"));
            Click(TableMenu.Items["TableProperties"]);
            Assert.DoesNotContain("dotted", editor.DocumentHtml);

            // Table properties keep the table's own style that the dialog does not set.
            Open("<table border=\"1\" style=\"color: red\"><tr><td>x1</td></tr></table>");
            Select("x1", true);
            OnDialog<TablePropertiesDialog>(d =>
            {
                Set(d, "CellPadding", "2");
                Press(d, "OK");
            });
            Click(TableMenu.Items["TableProperties"]);
            // After OK with only the padding changed, the table's own color declaration is still
            // in its style.
            Assert.Matches("<table [^>]*style=\"color: ?red;?\"", editor.DocumentHtml);
        }

        [Fact]
        public void HyperlinkInsertedEditedAndUnlinked()
        {
            Open("<p>Visit our site today</p>");
            // Without caretOnly the words themselves are selected, and the dialog shows them in
            // its InnerHtml field.
            Select("our site");
            OnDialog<HyperLinkDialog>(d =>
            {
                Assert.Equal("our site", d.Controls.Find("InnerHtml", true)[0].Text);
                Set(d, "HrefUrl", "http://example.com/");
                Press(d, "OK");
            });
            Click(editor.BtnHyperlink);
            Assert.Contains("Visit <a href=\"http://example.com/\">our site</a> today", editor.DocumentHtml);

            // With the caret inside an existing link, the dialog edits that link and shows its
            // href.
            Select("site", true);
            OnDialog<HyperLinkDialog>(d =>
            {
                Assert.Equal("http://example.com/", d.Controls.Find("HrefUrl", true)[0].Text);
                Set(d, "Title", "Example");
                Set(d, "Target", "_blank");
                Press(d, "OK");
            });
            Click(editor.BtnHyperlink);
            // The attributes may come in either order. Assert.Single below checks that editing did
            // not wrap the text in a second anchor.
            Assert.Matches("<a href=\"http://example.com/\" (target=\"_blank\" title=\"Example\"|title=\"Example\" target=\"_blank\")>our site</a>", editor.DocumentHtml);
            Assert.Single(Regex.Matches(editor.DocumentHtml, "<a "));

            Select("site", true);
            // RemoveLink unwraps the anchor and keeps its text in place.
            OnDialog<HyperLinkDialog>(d => Press(d, "RemoveLink"));
            Click(editor.BtnHyperlink);
            Assert.DoesNotContain("<a", editor.DocumentHtml);
            Assert.Contains("Visit our site today", editor.DocumentHtml);

            // A title with quotes stays one attribute.
            Select("today");
            OnDialog<HyperLinkDialog>(d =>
            {
                Set(d, "HrefUrl", "http://example.com/");
                Set(d, "Title", "Say \"hi\"");
                Press(d, "OK");
            });
            Click(editor.BtnHyperlink);
            // Quotes in the title are encoded as &quot;, so the value stays one attribute.
            Assert.Contains("<a href=\"http://example.com/\" title=\"Say &quot;hi&quot;\">today</a>", editor.DocumentHtml);
        }

        [Fact]
        public void ImageInsertedEditedAndLocalImagesEmbeddedAsBase64()
        {
            // A unique 4×3 PNG in the temp folder. Its path is used as the image source and,
            // later, to compute the expected base64.
            string picture = Path.Combine(Path.GetTempPath(), "dialog-tests-" + Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new Bitmap(4, 3)) bitmap.Save(picture, System.Drawing.Imaging.ImageFormat.Png);
            Open("<p>Logo here</p>");
            Select("here", true);

            OnDialog<ImageDialog>(d =>
            {
                Set(d, "SrcUrl", picture);
                Set(d, "AlternativeText", "Logo");
                Press(d, "OK");
            });
            Click(editor.BtnImage);
            // The image goes in at the caret before "here"; the pattern allows a self-closing tag.
            Assert.Matches("Logo <img src=\"" + Regex.Escape(picture) + "\" alt=\"Logo\" ?/?>here", editor.DocumentHtml);

            // The image selected (one object in the view), then edited.
            var range = ((IHTMLBodyElement)Doc.body).createTextRange();
            // The object replacement character U+FFFC stands for the image in the text range.
            // Finding and selecting it selects the image, so the dialog edits it.
            Assert.True(range.findText("\uFFFC", 999999, 0));
            range.select();
            OnDialog<ImageDialog>(d =>
            {
                Assert.Equal("Logo", d.Controls.Find("AlternativeText", true)[0].Text);
                Set(d, "Width", "40");
                Set(d, "Title", "Our logo");
                Press(d, "OK");
            });
            Click(editor.BtnImage);
            Assert.Single(Regex.Matches(editor.DocumentHtml, "<img"));
            Assert.Matches("<img [^>]*title=\"Our logo\"[^>]*width=\"40\"", editor.DocumentHtml);

            // A border colour that is no colour is refused with a message, and the dialog stays open.
            range = ((IHTMLBodyElement)Doc.body).createTextRange();
            Assert.True(range.findText("\uFFFC", 999999, 0));
            range.select();
            OnDialog<ImageDialog>(d =>
            {
                Set(d, "BorderColor", "zzz");
                Press(d, "OK");
                // OK with an invalid colour leaves the dialog open. The refusal box is closed by
                // the constructor's timer, which records its caption.
                Assert.True(d.Visible);
                Press(d, "Cancel");
            });
            Click(editor.BtnImage);
            // That refusal is the only message box shown so far in this test.
            Assert.Equal(new[] { "Image" }, messages);
            Assert.DoesNotContain("border-color", editor.DocumentHtml);

            // The expected attribute is built from the file's exact bytes.
            string embedded = "src=\"data:image/png;base64," + Convert.ToBase64String(File.ReadAllBytes(picture)) + "\"";
            editor.Content.EmbedLocalImagesAsBase64();
            Assert.Contains(embedded, editor.DocumentHtml);

            // A file:/// address is the file's own path, saved and embedded as that path is.
            editor.DocumentHtml = string.Format(Page, "<img src=\"file://" + picture + "\">");
            Assert.Contains("src=\"" + picture + "\"", editor.DocumentHtml);
            editor.Content.EmbedLocalImagesAsBase64();
            Assert.Contains(embedded, editor.DocumentHtml);
            // The picture is removed only after both embedding checks have read it.
            File.Delete(picture);
        }

        [Fact]
        public void YouTubeVideoInserted()
        {
            Open("<p>Watch</p>");
            Select("Watch", true);
            OnDialog<YouTubeVideoInsertDialog>(d =>
            {
                // The dialog starts with a width of 420; the height of 315 asserted below is
                // likewise not typed in.
                Assert.Equal("420", d.Controls.Find("Width", true)[0].Text);
                Set(d, "URL", "https://www.youtube.com/watch?v=abc123XYZ");
                Press(d, "OK");
            });
            Click(editor.BtnInsertYouTubeVideo);
            // The watch address is turned into an embed address carrying the same video id.
            Assert.Matches("<iframe src=\"https://www.youtube.com/embed/abc123XYZ\"[^>]* height=\"315\" width=\"420\"", editor.DocumentHtml);
        }

        [Fact]
        public void BodyStyleSetWithTheStyleBuilder()
        {
            Open("<p>Styled</p>");
            // A preset margin, which the style builder must show in its margin field.
            editor.BodyStyle = "margin: 4px";
            OnDialog<WinStyleBuilder>(d =>
            {
                Assert.Equal("4px", d.Controls.Find("margin", true)[0].Text);
                Set(d, "background-color", "yellow");
                Set(d, "color", "navy");
                Press(d, "OK");
            });
            Click(editor.BtnBodyStyle);
            // Spaces are removed so the checks hold whatever spacing the builder writes.
            string style = editor.BodyStyle.Replace(" ", string.Empty);
            Assert.Contains("margin:4px", style);
            Assert.Contains("background-color:yellow", style);
            Assert.Contains("color:navy", style);

            // RemoveStyle clears the body style completely.
            OnDialog<WinStyleBuilder>(d => Press(d, "RemoveStyle"));
            Click(editor.BtnBodyStyle);
            Assert.True(string.IsNullOrEmpty(editor.BodyStyle));
        }

        [Fact]
        public void SearchReplaceAndReplaceAllInDesignAndSourceModesWithCaseAndWholeWord()
        {
            Open("<p>Word word sword wordy word</p>");
            // Captured inside the callback because the selection must be read while the dialog is
            // still open.
            string found = null;
            int start = -1;
            OnDialog<SearchWindow>(d =>
            {
                Set(d, "SearchText", "word");
                ((CheckBox)d.Controls.Find("MatchCase", true)[0]).Checked = true;
                Press(d, "FindNext");
                var range = (IHTMLTxtRange)Doc.selection.createRange();
                found = range.text;
                // move returns the negative count of characters actually moved back to the
                // document start, so negating it gives the match offset. "Word " is 5 characters,
                // so the case-sensitive "word" starts at 5.
                start = -range.move("character", -999999);
                ((CheckBox)d.Controls.Find("MatchCase", true)[0]).Checked = false;
                ((CheckBox)d.Controls.Find("MatchWholeWordOnly", true)[0]).Checked = true;
                Set(d, "ReplaceText", "term");
                // Replace changes the found "word" at 5. ReplaceAll, whole-word and
                // case-insensitive, then changes "Word" and the last "word" but leaves "sword" and
                // "wordy".
                Press(d, "Replace");
                Press(d, "ReplaceAll");
                d.Close();
            });
            Click(editor.BtnSearch);
            Assert.Equal("word", found);
            Assert.Equal(5, start);
            Assert.Contains("<p>term term sword wordy term</p>", editor.DocumentHtml);
            // ReplaceAll ends with a message box, whose caption the constructor's timer recorded.
            Assert.Equal("Completed", messages.Last());

            // The same in the source view.
            editor.DocumentHtml = string.Format(Page, "<p>Word word sword</p>");
            // In source mode the search runs over the raw HTML TextBox instead of the design view.
            editor.EditorMode = EditorModes.HTML_Edit;
            TextBox source = editor.GetTheRawHtmlTextEditor();
            // The caret at the start makes FindNext search from the top.
            source.Select(0, 0);
            OnDialog<SearchWindow>(d =>
            {
                Set(d, "SearchText", "word");
                Set(d, "ReplaceText", "term");
                ((CheckBox)d.Controls.Find("MatchCase", true)[0]).Checked = true;
                ((CheckBox)d.Controls.Find("MatchWholeWordOnly", true)[0]).Checked = false;
                Press(d, "FindNext");
                found = source.SelectedText;
                start = source.SelectionStart;
                Press(d, "Replace");
                ((CheckBox)d.Controls.Find("MatchCase", true)[0]).Checked = false;
                ((CheckBox)d.Controls.Find("MatchWholeWordOnly", true)[0]).Checked = true;
                Set(d, "ReplaceText", "x");
                // By now Replace has made "<p>Word term sword</p>". ReplaceAll with "x" matches
                // only "Word", since "term" differs and "sword" is not the whole word.
                Press(d, "ReplaceAll");
                d.Close();
            });
            Click(editor.BtnSearch);
            Assert.Equal("word", found);
            // "<p>" plus "Word " is 8 characters, so the case-sensitive "word" starts 8 past the
            // start of "<p>".
            Assert.Equal(source.Text.IndexOf("<p>", StringComparison.Ordinal) + 8, start);
            Assert.Contains("<p>x term sword</p>", source.Text);
            // Returning to design mode carries the source edits into DocumentHtml.
            editor.EditorMode = EditorModes.WYSIWYG_Design;
            Assert.Contains("<p>x term sword</p>", editor.DocumentHtml);
        }

        [Fact]
        public void PrintPreviewOfTheDocumentProducesPages()
        {
            // 120 paragraphs, enough for the preview to need at least two pages.
            Open(string.Concat(Enumerable.Range(1, 120).Select(i => "<p>Line " + i + "</p>")));
            PrintDocument document = null;
            var pages = new List<int>();
            // Two previews in a row; the second must still produce pages.
            for (int i = 0; i < 2; i++)
            {
                // The preview's PrintDocument is kept so the document can be printed from it
                // afterwards.
                OnDialog<PrintPreviewDialog>(d => { document = d.Document; pages.Add(PhoenixRun.PreviewPages(d)); d.Close(); });
                editor.Editor.ShowPrintPreviewDialog();
                Application.DoEvents();
            }
            Assert.Null(failure);
            Assert.Empty(messages);
            Assert.All(pages, n => Assert.True(n >= 2, n + " pages"));

            // Printed after the previews (to a file), the pages hold every line.
            Assert.False(document.PrintController.IsPreview);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".ps");
            // Printing to a file lets PrintedLines read the printed text back.
            document.PrinterSettings.PrintToFile = true;
            document.PrinterSettings.PrintFileName = file;
            editor.Editor.Print(false);
            Assert.Equal(Enumerable.Range(1, 120).Select(i => "Line " + i), PhoenixRun.PrintedLines(file));
        }

        /// <summary>
        /// An ITableDialog that shows nothing. ShowDialog records that it was called, sets a 1×4
        /// table on the element it was given and returns OK.
        /// </summary>
        private sealed class HostTableDialog : ITableDialog
        {
            public TableElement Element { get; set; }
            public bool Shown { get; private set; }

            public DialogResult ShowDialog()
            {
                Shown = true;
                Element.Rows = 1;
                Element.Columns = 4;
                return DialogResult.OK;
            }

            public void Dispose() { }
        }

        [Fact]
        public void AHostsDialogSetOnTheDialogServiceIsTheOneUsed()
        {
            Open("<p>Host</p>");
            Select("Host", true);
            var host = new HostTableDialog();
            editor.Dialog.TableDialog = host;
            // If the built-in dialog appears, this callback throws and Click rethrows it.
            OnDialog<TablePropertiesDialog>(d => { throw new Exception("the default table dialog was shown"); });

            Click(editor.BtnTable);

            Assert.True(host.Shown);
            Assert.Same(host, editor.Dialog.TableDialog);
            // One row of four cells is the shape the host dialog chose.
            Assert.Equal(new[] { 4 }, CellsPerRow());
        }
    }
}
