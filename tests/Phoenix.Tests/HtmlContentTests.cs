/*
 * Checks the editor's content API on pages loaded into Phoenix's HTML pane. Each test gets a new
 * class instance, so a new Main is started for every test and stopped in Dispose. Open wraps a
 * body in a fixed head and returns the pane's editor. From there the tests read and change the
 * document through Content, DocumentHtml and the live MSHTML DOM. The covered cases are cleaned
 * output, head and element edits, plain text and e-mail building.
 */
using System;
using System.IO;
using System.Linq;
using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.Services;
using QuadeTia.WinHTMLEditor.WinForm;
using Xunit;
using static Phoenix.Tests.HtmlEditorRun;

namespace Phoenix.Tests
{
    /// <summary>
    /// The content API of the editor control (IContentService), through the Content of the editor
    /// in Phoenix's HTML pane.
    /// </summary>
    public class HtmlContentTests : IDisposable
    {
        /// <summary>
        /// The head holds a title that cleaned output must keep and a GENERATOR meta that it must
        /// drop; both are asserted below.
        /// </summary>
        private const string Head = "<html><head><title>Page</title><meta name=\"GENERATOR\" content=\"MSHTML 9.00\"></head>";

        private readonly Main main = PhoenixRun.StartMain();

        public void Dispose() { PhoenixRun.Stop(main); }

        private WinFormHtmlEditor Open(string body)
        {
            return OpenPage(main, Head + "<body>" + body + "</body></html>").editor.WinFormHtmlEditor1;
        }

        [Fact]
        public void CleaningRemovesTheEditorsMarksAndKeepsTheRest()
        {
            // The body mixes three things cleaning handles differently: a spell-check span (mark
            // removed, text kept), a zero-border table (guideline mark removed, border="0" kept)
            // and nested FONT elements.
            WinFormHtmlEditor editor = Open("<p class=\"k\">A <span name=\"__SPELL_CHECK_1\">wrold</span> here</p>"
                + "<table border=\"0\"><tr><td>cell</td></tr></table>"
                + "<p><font color=\"red\">a <font face=\"Arial\">b</font></font> c</p>");
            // The zero-border guideline is drawn by a background worker, which runs again for a
            // call made while it is busy (with the pane's starting page).
            editor.Content.TableAuthoringService.ShowGuidelinesForTablesWithZeroBorder();
            // The mark is looked for in the live body, not in DocumentHtml, because DocumentHtml
            // strips it. Pump must report it appeared before the cleaning checks mean anything.
            Assert.True(Pump(() => editor.GetMshtmlDoc2().body.outerHTML.Contains("data-zero_border_table")));

            string html = editor.DocumentHtml;
            Assert.DoesNotContain("__SPELL_CHECK_", html);
            Assert.DoesNotContain("zero_border", html, StringComparison.OrdinalIgnoreCase);
            Assert.DoesNotContain("GENERATOR", html);
            Assert.Contains("<title>Page</title>", html);
            // The span's wrapper is gone but its text "wrold" stays in place between "A " and "
            // here".
            Assert.Contains("<p class=\"k\">A wrold here</p>", html);
            Assert.Contains("<table border=\"0\"><tr><td>cell</td></tr></table>", html);

            // A font change cleans up the nested FONTs as well.
            editor.Selection.SelectText("c", true, true, true);
            editor.Formatting.ChangeFontName("Verdana");
            // No FONT of any case may remain, including the outer red one that held the nested
            // face.
            Assert.DoesNotContain("<font", editor.DocumentHtml, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void HeadElementInsertedAndRemoved()
        {
            IContentService content = Open("<p>x</p>").Content;
            content.InsertHtmlBetweenHead("<style id=\"s1\">p{color:red}</style><link rel=\"stylesheet\" href=\"a.css\">");
            Assert.Contains("<style id=\"s1\">p{color:red}</style>", content.GetDocumentHtml());
            Assert.Contains("a.css", content.GetDocumentHtml());

            // One element is removed by its id and one by its tag name; the title, which matches
            // neither, must survive.
            content.RemoveHtmlElementFromHeadByID("s1");
            content.RemoveHtmlElementFromHeadByTag("link");
            Assert.DoesNotContain("<style", content.GetDocumentHtml());
            Assert.DoesNotContain("a.css", content.GetDocumentHtml());
            Assert.Contains("<title>Page</title>", content.GetDocumentHtml());
        }

        [Fact]
        public void ElementChangedByIdAndMissingIdReported()
        {
            // The title attribute appears three times so that the blank-value removal below is
            // shown to clear all of them, not just the first.
            IContentService content = Open("<p id=\"a\" class=\"k\" title=\"1\" title=\"2\" title=\"3\">x</p><div id=\"b\">old</div>").Content;
            Assert.Equal("k", content.GetAttributeValueOfAnElement("a", "class"));
            content.SetAttributeValueOfAnElement("a", "class", "z");
            // A blank value removes every attribute of that name.
            content.SetAttributeValueOfAnElement("a", "title", " ");
            // The exact outer HTML proves only id and the new class remain.
            Assert.Equal("<p id=\"a\" class=\"z\">x</p>", content.GetOuterHtmlOfAnElement("a"));

            content.UpdateInnerHtmlOfAnElement("b", "<b>new</b>");
            Assert.Equal("<b>new</b>", content.GetInnerHtmlOfAnElement("b"));
            content.ChangeElementID("b", "c");
            // After the rename the old id no longer finds the element; it is reachable only as
            // "c".
            Assert.False(content.ElementExists("b"));
            Assert.Equal("<div id=\"c\"><b>new</b></div>", content.GetOuterHtmlOfAnElement("c"));
            content.RemoveHtmlElementByID("c");
            Assert.DoesNotContain("new", content.GetDocumentHtml());

            Assert.False(content.ElementExists("missing"));
            // A missing id gives an empty string rather than an exception.
            Assert.Equal(string.Empty, content.GetAttributeValueOfAnElement("missing", "class"));
        }

        [Fact]
        public void HeadingListAndTableGiveFormattedPlainText()
        {
            WinFormHtmlEditor editor = Open("<h1>Title</h1><ul><li>one</li><li>two</li></ul>"
                + "<table><tr><td>a</td><td>b</td></tr></table><p>end</p><p>if a&lt;b and c&gt;d, Tom &amp;amp; Jerry</p>");
            // Each heading, list item, table cell and paragraph becomes its own line joined by
            // "\n". Entities are decoded once: &lt; gives <, and &amp;amp; gives &amp;.
            string text = "Title\none\ntwo\na\nb\nend\nif a<b and c>d, Tom &amp; Jerry";
            Assert.Equal(text, editor.Content.GetFormattedPlainText());
            editor.EditorMode = EditorModes.ReadOnly_Preview;
            // Switching to read-only preview must not change the plain text.
            Assert.Equal(text, editor.Content.GetFormattedPlainText());
        }

        [Fact]
        public void MailHoldsTheHtmlWithLocalImagesAndAPlainTextView()
        {
            // Not in the project's folder, where later file dialogs start: Mono's file dialog,
            // closed while it makes the thumbnails of the images it shows, deadlocks.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "mail-tests-" + Guid.NewGuid().ToString("N"))).FullName;
            byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
            string logo = Path.Combine(dir, "Logo.png");
            File.WriteAllBytes(logo, png);
            File.WriteAllBytes(Path.Combine(dir, "photo.png"), png);
            // One image is given by a bare file name and the other by an absolute path, so both
            // ways of finding a local file are covered.
            WinFormHtmlEditor editor = Open("<p>Hello <img src=\"" + Path.GetFileName(logo) + "\"> and <img src=\"" + Path.Combine(dir, "photo.png") + "\"></p>");
            // Set after loading, so the bare name is resolved against dir when the message is
            // built.
            editor.BaseUrl = dir;

            var message = editor.Content.GetEmailMessageWithLocalImagesEmbedded();
            // The plain body is the title, a CRLF, then the text with each image dropped: "Hello "
            // and " and" leave two spaces, and the end is trimmed.
            Assert.Equal("Page\r\nHello  and", message.Body);
            Assert.False(message.IsBodyHtml);
            var view = message.AlternateViews.Single();
            Assert.Equal("text/html", view.ContentType.MediaType);
            // Content ids are numbered in the images' document order.
            Assert.Equal(new[] { "Img1", "Img2" }, view.LinkedResources.Select(r => r.ContentId));
            Assert.All(view.LinkedResources, r => Assert.Equal("image/png", r.ContentType.MediaType));
            string html = new StreamReader(view.ContentStream).ReadToEnd();
            // Each src is rewritten to its cid: reference, and the images are written self-closed.
            Assert.Contains("<p>Hello <img src=\"cid:Img1\" /> and <img src=\"cid:Img2\" /></p>", html);
        }
    }
}
