/*
 * Drives Phoenix's HTML pane and its editor control the way a user would: toolbar buttons, combos,
 * file dialogs answered from a timer, and keys typed into the design view, with the control's API
 * used where no button exists. Each test opens a fresh page through the ribbon, acts on a
 * selection, then checks the body HTML, body text or a state query. Selection offsets count
 * characters of the body's text, and a paragraph break counts as one character. For example,
 * "First" and "Second" in two paragraphs span 5 + 1 + 6 = 12.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;
using QuadeTia.WinHTMLEditor.WinForm;
using Xunit;
using static Phoenix.Tests.HtmlEditorRun;

namespace Phoenix.Tests
{
    /// <summary>
    /// Phoenix's HTML pane and the editor control in it (QuadeTia's WinFormHtmlEditor), each job
    /// run from the pane's toolbar where it has a button.
    /// </summary>
    public class HtmlEditorTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own main window.
        /// Dispose stops it afterwards, even when the test fails.
        /// </summary>
        private readonly Main main = PhoenixRun.StartMain();

        public void Dispose() { PhoenixRun.Stop(main); }

        [Fact]
        public void HtmlPageOpensItsTitleIsEditedTypedInAndSaved()
        {
            SuperClass_HTMLeditor pane = OpenPage(main, "<html><head><title>Old</title></head><body><p>Hi</p></body></html>");
            Assert.Equal("Old", pane.editor.HtmlTitleBox.Text);
            // Object is the file's name with ".htm", whatever random prefix ProjectFile gave the
            // path.
            Assert.Equal(Path.GetFileNameWithoutExtension(pane.DocPath) + ".htm", pane.Object);
            Assert.False(pane.DocChanged);

            // A key press into the design view's text box is what sets DocChanged. The caret is at
            // the start, so the saved text reads "!Hi".
            Type(DesignView(pane.editor), "!");
            Assert.True(pane.DocChanged);
            pane.editor.HtmlTitleBox.Text = "New title";
            // Editing the title box also changes the caption of the pane's form.
            Assert.Equal("New title", Globals.SpecsForEditor(pane).EditorForm.Text);
            main.tidybar_Save.PerformClick();

            string saved = File.ReadAllText(pane.DocPath);
            Assert.Contains("<title>New title</title>", saved);
            Assert.Contains("!Hi", saved);
            // Saving clears the changed flag.
            Assert.False(pane.DocChanged);

            // The licensed items: a new page and the viewer, from their handlers behind the gate.
            Assert.False(main.bmiAddNewHTMLFile.Enabled);
            string created = ProjectFile("new.htm");
            OnFileDialog(created);
            // The menu item is disabled, so the private handler is invoked by reflection. The
            // dialog answer queued just before names the new file.
            CallHandler(main, "tbNewHtmlEditor_Click");
            Assert.Equal(created, Globals.GetActiveEditor().DocPath);
            // A new page starts with the body text "Hello, world."
            Assert.Equal("Hello, world.", ((SuperClass_HTMLeditor)Globals.GetActiveEditor()).editor.WinFormHtmlEditor1.Content.GetBodyText());
            OnFileDialog(pane.DocPath);
            CallHandler(main, "tbOpenHTMLViewer_Click");
            WinFormHtmlEditor viewer = ((SuperClass_HTMLeditor)Globals.GetActiveEditor()).editor.WinFormHtmlEditor1;
            Assert.Equal(EditorModes.ReadOnly_Preview, viewer.EditorMode);
            // The viewer opened the page saved above, so it shows the edited title.
            Assert.Equal("New title", viewer.DocumentTitle);
        }

        [Fact]
        public void DocumentAndBodyHtmlTextStyleClassAndRightToLeftRoundTrip()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>One</p>");
            Assert.Equal("<html><head><title>Page</title></head><body><p>One</p></body></html>", editor.DocumentHtml);
            editor.DocumentTitle = "A & B";
            Assert.Equal("A & B", editor.DocumentTitle);
            // The title is kept as plain text and escaped in the head: "&" becomes "&amp;".
            Assert.Contains("<title>A &amp; B</title>", editor.DocumentHtml);

            editor.Content.SetBodyHtml("<p>Two</p>");
            Assert.Equal("<p>Two</p>", Body(editor));
            editor.Content.SetBodyText("plain <text>");
            // SetBodyText takes the string as text, so "<text>" is not parsed as a tag and comes
            // back unchanged.
            Assert.Equal("plain <text>", editor.Content.GetBodyText());
            editor.BodyStyle = "color: red";
            editor.Content.SetBodyClassName("page");
            editor.Content.SetRightToLeft(RightToLeft.Yes);
            Assert.Equal("page", editor.Content.GetBodyClassName());
            Assert.Equal(RightToLeft.Yes, editor.Content.GetRightToLeft());
            // Contains, not Equal: only the declaration has to be present in the stored style.
            Assert.Contains("color: red", editor.BodyStyle);
            editor.Content.SetRightToLeft(RightToLeft.No);
            Assert.Equal(RightToLeft.No, editor.Content.GetRightToLeft());

            // A page without a head gets one for its title.
            editor.DocumentHtml = "<p>no head</p>";
            editor.DocumentTitle = "Found";
            Assert.Equal("Found", editor.DocumentTitle);
            Assert.Contains("no head", editor.DocumentHtml);

            // In the source view the text is the source's, as it is typed.
            editor.EditorMode = EditorModes.HTML_Edit;
            TextBox source = editor.GetTheRawHtmlTextEditor();
            source.Text = source.Text.Replace("no head", "typed");
            // Edits in the source text box count at once: GetBodyText reads the typed source
            // without a switch back to design.
            Assert.Equal("typed", editor.Content.GetBodyText());
        }

        [Fact]
        public void BoldItalicUnderlineStrikeSubSuperscriptAndRemoveFormatFromTheToolbar()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>Hello big world</p>");
            // In "Hello big world", (0,5) is "Hello", (6,3) is "big" and (10,5) is "world".
            editor.Selection.SelectText(0, 5);
            editor.BtnBold.PerformClick();
            editor.BtnItalic.PerformClick();
            editor.BtnUnderline.PerformClick();
            editor.BtnStrikeThrough.PerformClick();
            editor.Selection.SelectText(6, 3);
            editor.BtnSuperScript.PerformClick();
            editor.Selection.SelectText(10, 5);
            editor.BtnSubscript.PerformClick();

            string body = Body(editor).ToLower();
            foreach (string tag in new[] { "<strong>", "<em>", "<u>", "<strike>", "<sup>big</sup>", "<sub>world</sub>" })
                Assert.Contains(tag, body);
            // The formatting only adds tags: the text is unchanged.
            Assert.Equal("Hello big world", editor.Content.GetBodyText());

            editor.Selection.SelectAll();
            editor.BtnFormatReset.PerformClick();
            // Removing formats restores exactly the original paragraph.
            Assert.Equal("<p>Hello big world</p>", Body(editor));

            // In the source view the button wraps the selected source in the tag.
            editor.EditorMode = EditorModes.HTML_Edit;
            TextBox source = editor.GetTheRawHtmlTextEditor();
            source.Select(source.Text.IndexOf("big"), 3);
            editor.BtnBold.PerformClick();
            // In the source view bold inserts <b>, where the design view gives <strong>.
            Assert.Contains("<b>big</b>", source.Text);

            // Removing all formats unwraps every element outside the safe list, nested ones too.
            editor.EditorMode = EditorModes.WYSIWYG_Design;
            editor.Content.SetBodyHtml("<div><blockquote>deep</blockquote></div><p>end</p>");
            editor.Formatting.RemoveFormatAll();
            // The div and blockquote are unwrapped, "deep" is left as bare text, and the p
            // survives.
            Assert.Equal("deep<p>end</p>", Body(editor));
        }

        [Fact]
        public void FontNameSizeColourAndHighlight()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>Hello world</p>");
            editor.Selection.SelectText(0, 5);
            editor.CmbFontSize.Focus();
            editor.CmbFontSize.SelectedItem = "18pt";
            editor.Selection.SelectText(6, 5);
            editor.CmbFontName.Focus();
            editor.CmbFontName.SelectedIndex = 0;
            // The font is read back after the first entry is chosen, so the test works with
            // whatever font list the combo has.
            string font = editor.CmbFontName.Text;
            editor.Selection.SelectText(0, 5);
            editor.Formatting.ChangeForeColor(Color.Red);
            editor.Selection.SelectText(6, 5);
            editor.Formatting.ChangeHighlightColor(Color.Yellow);

            string body = Body(editor);
            foreach (string style in new[] { "font-size: 18pt", "font-family: " + font.ToLower(), "color: red", "background-color: yellow" })
                Assert.Contains(style, body.ToLower().Replace(":", ": ").Replace(":  ", ": "));
            Assert.Equal("Hello world", editor.Content.GetBodyText());
            // Offset 7 is the "o" of "world", which now carries the font name and the highlight.
            editor.Selection.SelectText(7, 1);
            Assert.Equal(font, editor.StateQuery.GetActiveFontFamilyName());
            // Colours are compared by ARGB value, because Color equality also compares the
            // colour's name.
            Assert.Equal(Color.Yellow.ToArgb(), editor.StateQuery.GetActiveHighlightColor().ToArgb());

            // Without a selection the highlight button opens no colour dialog and changes nothing.
            editor.Selection.SelectText(2, 0);
            // (2,0) is a collapsed caret: there is no selection.
            editor.BtnHighlightColor.PerformClick();
            Assert.Equal(body, Body(editor));

            // Only the word is wrapped: spaces on both sides stay where they were, a following <sup> keeps out.
            foreach (Action apply in new Action[] { () => editor.Formatting.ChangeFontSize("18pt"), () => editor.Formatting.ChangeFontName(font),
                () => editor.Formatting.ChangeForeColor(Color.Red), () => editor.Formatting.ChangeHighlightColor(Color.Yellow) })
            {
                // Each apply starts from this body. The first paragraph is 28 characters, and with
                // one for the break, offset 29 is the second paragraph's "sun". (18,5) is "every".
                editor.Content.SetBodyHtml("<p>Tomatoes need sun every day.</p><p>sun<sup>1</sup></p>");
                editor.Selection.SelectText(18, 5);
                apply();
                editor.Selection.SelectText(29, 3);
                apply();
                // The anchors require the whole body to match, so the spaces around "every" and
                // the <sup> stay outside the spans.
                Assert.Matches("^<p>Tomatoes need sun <span [^>]*>every</span> day.</p><p><span [^>]*>sun</span><sup>1</sup></p>$", Body(editor));
            }
        }

        [Fact]
        public void HeadingAppliedAndRemovedFromTheTitleCombo()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>Title text</p><p>More</p>");
            editor.Selection.SelectText(0, 10);
            editor.CmbTitleInsert.Focus();
            // Index 2 applies h2, and index 0 takes the heading off again.
            editor.CmbTitleInsert.SelectedIndex = 2;
            Assert.Equal("<h2>Title text</h2><p>More</p>", Body(editor));
            Assert.Equal(2, editor.StateQuery.GetActiveHeaderTitleNumber());

            // Level 7 is outside h1–h6 and leaves the body unchanged.
            editor.Formatting.ApplyTitleHeader(7);
            Assert.Equal("<h2>Title text</h2><p>More</p>", Body(editor));

            editor.CmbTitleInsert.SelectedIndex = 0;
            Assert.Equal("<p>Title text</p><p>More</p>", Body(editor));
            // -1 means the caret is in no heading.
            Assert.Equal(-1, editor.StateQuery.GetActiveHeaderTitleNumber());

            // A caret in a paragraph's last word, or in a one-word heading.
            editor.Content.SetBodyHtml("<p>Big Tomatoes</p><p>More</p>");
            // In "Big Tomatoes", offset 6 falls inside "Tomatoes" (T at 4), so only that last word
            // is split off into the heading.
            editor.Selection.SelectText(6, 0);
            editor.CmbTitleInsert.SelectedIndex = 2;
            Assert.Equal("<p>Big </p><h2>Tomatoes</h2><p>More</p>", Body(editor));
            // After the split, "Big " plus the break puts "Tomatoes" at 5, so offset 6 is inside
            // the one-word heading.
            editor.Selection.SelectText(6, 0);
            editor.CmbTitleInsert.SelectedIndex = 0;
            Assert.Equal("<p>Big </p><p>Tomatoes</p><p>More</p>", Body(editor));
        }

        [Fact]
        public void OrderedAndUnorderedListsFromTheToolbar()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>First</p><p>Second</p>");
            editor.Selection.SelectText(0, 12);
            editor.BtnOrderedList.PerformClick();
            string body = Body(editor).ToLower();
            Assert.Contains("<ol>", body);
            // Splitting on "<li>" gives one piece more than its occurrences, so two items give
            // three pieces.
            Assert.Equal(2, body.Split(new[] { "<li>" }, StringSplitOptions.None).Length - 1);
            Assert.True(editor.StateQuery.IsOrderedList());

            // With the caret in the list, the other list button changes the list's kind, its own
            // button takes the item out of the list.
            editor.Selection.SelectText(2, 0);
            editor.BtnUnOrderedList.PerformClick();
            Assert.Equal("<ul><li>First</li><li>Second</li></ul>", Body(editor));
            // "First" plus the break puts "Second" at 6, and 8 is inside it. The list's own kind
            // of button takes just that item out.
            editor.Selection.SelectText(8, 0);
            editor.BtnUnOrderedList.PerformClick();
            Assert.Equal("<ul><li>First</li></ul><p>Second</p>", Body(editor));
        }

        [Fact]
        public void AlignmentIndentAndOutdentFromTheToolbar()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>Left text</p><p>Other</p>");
            editor.Selection.SelectText(2, 0);
            editor.BtnAlignCenter.PerformClick();
            Assert.True(editor.StateQuery.IsJustifyCenter());
            // "Left text" is 9 characters plus the break, so (10,5) is "Other".
            editor.Selection.SelectText(10, 5);
            editor.BtnAlignRight.PerformClick();
            Assert.Contains("right", Body(editor).ToLower());
            Assert.True(editor.StateQuery.IsJustifyRight());

            string aligned = Body(editor);
            editor.Selection.SelectText(2, 0);
            editor.BtnIndent.PerformClick();
            Assert.NotEqual(aligned, Body(editor));
            editor.BtnOutdent.PerformClick();
            // Outdent exactly undoes the indent.
            Assert.Equal(aligned, Body(editor));

            // The source view has no alignment: the button leaves the source as it is.
            editor.EditorMode = EditorModes.HTML_Edit;
            string source = editor.GetTheRawHtmlTextEditor().Text;
            editor.BtnAlignLeft.PerformClick();
            Assert.Equal(source, editor.GetTheRawHtmlTextEditor().Text);
        }

        [Fact]
        public void CutCopyPasteWithItsEventDeleteUndoRedoSelectAllAndOverwrite()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>Hello world</p>");
            int pastings = 0;
            // The handler counts calls and upper-cases the pasted HTML, so the copied "Hello"
            // arrives as "HELLO".
            editor.Pasting += (s, e) => { pastings++; e.PastingHtml = e.PastingHtml.ToUpper(); };
            editor.Selection.SelectText(0, 5);
            editor.BtnCopy.PerformClick();
            // Offset 11 is the end of "Hello world".
            editor.Selection.SelectText(11, 0);
            editor.BtnPaste.PerformClick();
            Assert.Equal(1, pastings);
            Assert.Equal("Hello worldHELLO", editor.Content.GetBodyText());

            editor.Selection.SelectText(0, 6);
            // (0,6) is "Hello ", which leaves "worldHELLO".
            editor.BtnCut.PerformClick();
            Assert.Equal("worldHELLO", editor.Content.GetBodyText());
            editor.BtnFormatUndo.PerformClick();
            Assert.Equal("Hello worldHELLO", editor.Content.GetBodyText());
            editor.BtnFormatRedo.PerformClick();
            Assert.Equal("worldHELLO", editor.Content.GetBodyText());

            editor.Selection.SelectText(0, 5);
            // (0,5) is "world", which leaves "HELLO".
            editor.Editor.Delete();
            Assert.Equal("HELLO", editor.Content.GetBodyText());
            editor.Selection.SelectAll();
            Assert.Equal("HELLO", editor.Selection.GetSelectedText());

            // Word's HTML is pasted as its text.
            DataObject word = new DataObject();
            // HTML carrying the Word namespace, with a plain-text copy. The select-all above is
            // still in force, so the paste replaces "HELLO".
            word.SetText("<html xmlns:w=\"urn:schemas-microsoft-com:office:word\"><body><p>Worded</p></body></html>", TextDataFormat.Html);
            word.SetText("Worded", TextDataFormat.UnicodeText);
            Clipboard.SetDataObject(word, true);
            editor.BtnPasteFromMSWord.PerformClick();
            Assert.Equal("Worded", editor.Content.GetBodyText());

            editor.Editor.ToggleOverWriteMode();
            Assert.True(editor.StateQuery.IsOverWriteMode());

            // A host that cancels the pasting keeps the clipboard out.
            editor.Pasting += (s, e) => e.Cancel = true;
            // Both Pasting handlers stay attached. The cancelling one keeps the body at "Worded".
            editor.BtnPaste.PerformClick();
            Assert.Equal("Worded", editor.Content.GetBodyText());
        }

        /// <summary>A host's symbol dialog: two symbols are clicked, then it closes.</summary>
        private class SymbolPicker : ISymbolDialog
        {
            /// <summary>
            /// Raised without null checks, so the editor must subscribe before calling ShowDialog.
            /// </summary>
            public event EventHandler<SymbolEventArg> SymbolButtonClicked;
            public event EventHandler<EventArgs> DialogClosed;

            public DialogResult ShowDialog()
            {
                // The two entities are appended at the caret, the end of "Text", as © and €.
                SymbolButtonClicked(this, new SymbolEventArg("&copy;"));
                SymbolButtonClicked(this, new SymbolEventArg("&euro;"));
                DialogClosed(this, EventArgs.Empty);
                return DialogResult.OK;
            }

            public void Dispose() { }
        }

        [Fact]
        public void SymbolRuleAndInsertedHtmlTextAndScript()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>Text</p>");
            editor.Dialog.SymbolDialog = new SymbolPicker();
            editor.Selection.SelectText(4, 0);
            editor.BtnSymbol.PerformClick();
            Assert.Equal("Text\u00a9\u20ac", editor.Content.GetBodyText());

            editor.BtnHorizontalRule.PerformClick();
            Assert.Contains("<hr", Body(editor).ToLower());
            editor.Content.InsertHtml("<b>bold</b>", false);
            Assert.Contains("<b>bold</b>", Body(editor).ToLower());
            editor.Content.InsertText("a<b");
            // InsertText escapes "<", so it shows as "&lt;" in the body.
            Assert.Contains("a&lt;b", Body(editor));
            editor.Content.InsertScript("<script>var x = 1;</script>");
            // The script is checked in the whole document, not in the body.
            Assert.Contains("<script>var x = 1;</script>", editor.DocumentHtml.ToLower());
            Assert.DoesNotContain("quadetia", editor.DocumentHtml);
        }

        [Fact]
        public void NewOpenSaveFromTheToolbarAndSaveAsXml()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>Old</p>");
            // Three names with random prefixes in the project folder.
            string other = ProjectFile("other.htm"), saved = ProjectFile("saved.htm"), xml = ProjectFile("saved.xml");
            File.WriteAllText(other, "<html><head><title>Other</title></head><body><p>Opened</p></body></html>");

            // Answers the open dialog the button is about to show.
            OnFileDialog(other);
            editor.BtnOpen.PerformClick();
            Assert.Equal("Other", editor.DocumentTitle);
            Assert.Equal("Opened", editor.Content.GetBodyText());

            OnFileDialog(saved);
            editor.BtnSave.PerformClick();
            Assert.Contains("<p>Opened</p>", File.ReadAllText(saved));
            editor.Content.SaveEditorContentAsXml(xml);
            // XDocument.Load needs well-formed XML, and the export holds exactly one p and one
            // title.
            Assert.Equal("Opened", XDocument.Load(xml).Descendants("p").Single().Value);
            Assert.Equal("Other", XDocument.Load(xml).Descendants("title").Single().Value);
            Assert.Equal("Other", XDocument.Parse(editor.Content.GetDocumentXml()).Descendants("title").Single().Value);

            // New empties the body.
            editor.BtnNew.PerformClick();
            Assert.Equal("", editor.Content.GetBodyText());

            // A cancelled open dialog leaves the page alone.
            PhoenixRun.OnDialog(form => ((Button)form.CancelButton).PerformClick());
            editor.BtnOpen.PerformClick();
            // The title survived New and the cancelled open, so it still reads "Other".
            Assert.Equal("Other", editor.DocumentTitle);
        }

        [Fact]
        public void DesignSourceAndPreviewKeepTheContentAndTheSelection()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>Hello <b>big</b> world</p>");
            var views = editor.ToolbarItemOverrider.ToolbarItems;
            // The body text is "Hello big world", where "b" sits at 6, so (7,2) is "ig". The
            // switch to source carries that selection over.
            editor.Selection.SelectText(7, 2);

            views.HTMLSourceEdit.PerformClick();
            TextBox source = editor.GetTheRawHtmlTextEditor();
            Assert.Equal(EditorModes.HTML_Edit, editor.EditorMode);
            Assert.Equal("ig", source.SelectedText);
            // The switch leaves no "Marker" text in the page.
            Assert.DoesNotContain("Marker", editor.DocumentHtml);
            source.Select(source.Text.IndexOf("big"), 3);
            source.SelectedText = "large";
            source.Select(source.Text.IndexOf("world"), 5);

            views.WYSIWYGDesign.PerformClick();
            Assert.Equal("world", editor.Selection.GetSelectedText());
            Assert.Equal("Hello large world", editor.Content.GetBodyText());

            views.HtmlPreview.PerformClick();
            Assert.Equal(EditorModes.ReadOnly_Preview, editor.EditorMode);
            Assert.Equal("world", editor.Selection.GetSelectedText());
            Assert.Contains("<b>large</b>", editor.DocumentHtml);

            // A caret inside a tag of the source comes back at the tag's end.
            views.HTMLSourceEdit.PerformClick();
            // One past "<" puts the caret inside the tag. Back in design, the HTML and text come
            // out unchanged.
            source.Select(source.Text.IndexOf("<b>") + 1, 0);
            views.WYSIWYGDesign.PerformClick();
            Assert.Equal("Hello large world", editor.Content.GetBodyText());
            Assert.Equal("<p>Hello <b>large</b> world</p>", Body(editor));

            // A caret outside the body, straight on to the preview: no marker stays in the page.
            views.HTMLSourceEdit.PerformClick();
            // A caret at the very end of the source is past the body.
            source.Select(source.Text.Length, 0);
            views.HtmlPreview.PerformClick();
            Assert.DoesNotContain("Marker", editor.DocumentHtml);

            // Undo after a switch never brings the markers back; a table put in from the toolbar
            // right after it is an undo step of its own.
            views.WYSIWYGDesign.PerformClick();
            // (6,5) is "large".
            editor.Selection.SelectText(6, 5);
            views.HTMLSourceEdit.PerformClick();
            views.WYSIWYGDesign.PerformClick();
            // Accepts the table dialog with its defaults.
            PhoenixRun.OnDialog(form => ((Button)form.AcceptButton).PerformClick());
            editor.BtnTable.PerformClick();
            Assert.Contains("<table", Body(editor));
            // The first undo removes only the table. The second reaches back past the view
            // switches and still shows no markers.
            editor.BtnFormatUndo.PerformClick();
            Assert.DoesNotContain("<table", Body(editor));
            editor.BtnFormatUndo.PerformClick();
            Assert.DoesNotContain("Marker", editor.DocumentHtml);
        }

        [Fact]
        public void ToolbarButtonsFollowTheSelection()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p><b>Bold</b> and <i>slanted</i></p>");
            // In "Bold and slanted", (1,2) is inside "Bold", (10,3) inside "slanted" and (5,2) in
            // "and". Pump lets the toolbar's timer update the buttons.
            editor.Selection.SelectText(1, 2);
            Assert.True(Pump(() => editor.BtnBold.Checked && !editor.BtnItalic.Checked));
            editor.Selection.SelectText(10, 3);
            Assert.True(Pump(() => !editor.BtnBold.Checked && editor.BtnItalic.Checked));
            editor.Selection.SelectText(5, 2);
            Assert.True(Pump(() => !editor.BtnBold.Checked && !editor.BtnItalic.Checked));
        }

        [Fact]
        public void FooterListsTheTagsAroundTheCaret()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>Plain <b>strong</b> text</p>");
            // The footer's items after its first separator are the tag path from body inward.
            Func<string[]> tags = () => editor.ToolbarFooter.Items.Cast<ToolStripItem>().SkipWhile(i => !(i is ToolStripSeparator)).Skip(1).Select(i => i.Text).ToArray();
            // In "Plain strong text", offset 8 is inside "strong", which starts at 6.
            editor.Selection.SelectText(8, 0);
            Assert.True(Pump(() => tags().SequenceEqual(new[] { "body", "p", "b" })));

            editor.ToolbarFooter.Items.Cast<ToolStripItem>().Single(i => i.Text == "p").PerformClick();
            // Clicking the p entry selects the whole paragraph.
            Assert.Equal("Plain strong text", editor.Selection.GetSelectedText());

            editor.EditorMode = EditorModes.HTML_Edit;
            // The source view shows no tag path.
            Assert.Empty(tags());
        }

        [Fact]
        public void AHostsHandlerReplacesAButtonsActionAndTheItemsAreReachable()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>Hello</p>");
            var items = editor.ToolbarItemOverrider.ToolbarItems;
            // The overrider exposes the same button, combo and separator instances as the editor's
            // own properties.
            Assert.Same(editor.BtnBold, items.Bold);
            Assert.Same(editor.CmbFontName, items.FontName);
            Assert.Same(editor.TlstrpSeparator9, items.Separators.Separator9);

            int clicks = 0;
            EventHandler<EventArgs> host = (s, e) => clicks++;
            editor.ToolbarItemOverrider.BoldButtonClicked += host;
            editor.Selection.SelectText(0, 5);
            editor.BtnBold.PerformClick();
            // With a host handler attached, only the host's code runs: the click is counted and
            // the HTML is not bolded.
            Assert.Equal(1, clicks);
            Assert.Equal("<p>Hello</p>", Body(editor));

            editor.ToolbarItemOverrider.BoldButtonClicked -= host;
            editor.BtnBold.PerformClick();
            // Once detached, the button's own bold applies again.
            Assert.Contains("<strong>Hello</strong>", Body(editor));
        }

        [Fact]
        public void ScrollbarSettingsAndAutoSize()
        {
            WinFormHtmlEditor editor = OpenBody(main, "<p>Short</p>");
            // Undocked, so the editor's height is no longer set by its parent.
            editor.Dock = DockStyle.None;
            editor.Editor.SetScrollBarSetting(ScrollBarVisibility.None);
            Assert.Equal(ScrollBarVisibility.None, editor.Editor.GetScrollBarSetting());
            editor.Editor.SetScrollBarSetting(ScrollBarVisibility.Horizontal);
            Assert.Equal(ScrollBarVisibility.Horizontal, editor.Editor.GetScrollBarSetting());

            editor.Editor.AdjustEditorHeight();
            int shortHeight = editor.Height;
            editor.Content.SetBodyHtml(string.Concat(Enumerable.Repeat("<p>Line</p>", 60)));
            editor.Editor.AdjustEditorHeight();
            // Sixty paragraphs must add over 300 pixels, more than 5 per line. After adjusting,
            // everything fits without a vertical scrollbar.
            Assert.True(editor.Height > shortHeight + 300);
            Assert.False(editor.Editor.HasVerticalScrollbar);

            // The source view has no page to measure: the size stays.
            editor.EditorMode = EditorModes.HTML_Edit;
            int height = editor.Height;
            editor.Editor.AdjustEditorSize();
            // AdjustEditorSize leaves the height as it was.
            Assert.Equal(height, editor.Height);
        }
    }
}
