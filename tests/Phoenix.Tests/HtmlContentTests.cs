using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using QuadeTia.WinHTMLEditor.WinForm;
using Xunit;

namespace Phoenix.Tests
{
    /// <summary>The content API of the HTML editor control (IContentService), through its Content.</summary>
    public class HtmlContentTests
    {
        private const string Head = "<html><head><title>Page</title><meta name=\"GENERATOR\" content=\"MSHTML 9.00\"></head>";

        private static void WithEditor(Action<WinFormHtmlEditor> test)
        {
            using (var form = new Form())
            {
                var editor = new WinFormHtmlEditor { Dock = DockStyle.Fill };
                form.Controls.Add(editor);
                form.Show();
                Application.DoEvents();
                test(editor);
            }
        }

        [Fact]
        public void Q18_CleaningRemovesTheEditorsMarksAndKeepsTheRest()
        {
            WithEditor(editor =>
            {
                editor.DocumentHtml = Head + "<body><p class=\"k\">A <span name=\"__SPELL_CHECK_1\">wrold</span> here</p>"
                    + "<table border=\"0\"><tr><td>cell</td></tr></table>"
                    + "<p><font color=\"red\">a <font face=\"Arial\">b</font></font> c</p></body></html>";
                // The zero-border guideline comes from a background worker.
                for (int i = 0; i < 50 && !editor.GetMshtmlDoc2().body.outerHTML.Contains("data-zero_border_table"); i++)
                {
                    Thread.Sleep(50);
                    Application.DoEvents();
                }
                Assert.Contains("data-zero_border_table", editor.GetMshtmlDoc2().body.outerHTML, StringComparison.OrdinalIgnoreCase);

                string html = editor.DocumentHtml;
                Assert.DoesNotContain("__SPELL_CHECK_", html);
                Assert.DoesNotContain("zero_border", html, StringComparison.OrdinalIgnoreCase);
                Assert.DoesNotContain("GENERATOR", html);
                Assert.Contains("<title>Page</title>", html);
                Assert.Contains("<p class=\"k\">A wrold here</p>", html);
                Assert.Contains("<table border=\"0\"><tr><td>cell</td></tr></table>", html);

                // A font change cleans the nested FONTs too.
                editor.Selection.SelectText("c", true, true, true);
                editor.Formatting.ChangeFontName("Verdana");
                Assert.DoesNotContain("<font", editor.DocumentHtml, StringComparison.OrdinalIgnoreCase);
            });
        }

        [Fact]
        public void Q18_HeadElementInsertedAndRemoved()
        {
            WithEditor(editor =>
            {
                editor.DocumentHtml = Head + "<body><p>x</p></body></html>";
                editor.Content.InsertHtmlBetweenHead("<style id=\"s1\">p{color:red}</style><link rel=\"stylesheet\" href=\"a.css\">");
                Assert.Contains("<style id=\"s1\">p{color:red}</style>", editor.DocumentHtml);
                Assert.Contains("a.css", editor.DocumentHtml);

                editor.Content.RemoveHtmlElementFromHeadByID("s1");
                editor.Content.RemoveHtmlElementFromHeadByTag("link");
                Assert.DoesNotContain("<style", editor.DocumentHtml);
                Assert.DoesNotContain("a.css", editor.DocumentHtml);
                Assert.Contains("<title>Page</title>", editor.DocumentHtml);
            });
        }

        [Fact]
        public void Q18_ElementChangedByIdAndMissingIdReported()
        {
            WithEditor(editor =>
            {
                editor.DocumentHtml = Head + "<body><p id=\"a\" class=\"k\" title=\"1\" title=\"2\" title=\"3\">x</p><div id=\"b\">old</div></body></html>";
                var content = editor.Content;
                Assert.Equal("k", content.GetAttributeValueOfAnElement("a", "class"));
                content.SetAttributeValueOfAnElement("a", "class", "z");
                // A blank value removes every attribute of that name.
                content.SetAttributeValueOfAnElement("a", "title", " ");
                Assert.Equal("<p id=\"a\" class=\"z\">x</p>", content.GetOuterHtmlOfAnElement("a"));

                content.UpdateInnerHtmlOfAnElement("b", "<b>new</b>");
                Assert.Equal("<b>new</b>", content.GetInnerHtmlOfAnElement("b"));
                content.ChangeElementID("b", "c");
                Assert.False(content.ElementExists("b"));
                Assert.Equal("<div id=\"c\"><b>new</b></div>", content.GetOuterHtmlOfAnElement("c"));
                content.RemoveHtmlElementByID("c");
                Assert.DoesNotContain("new", editor.DocumentHtml);

                Assert.False(content.ElementExists("missing"));
                Assert.Equal(string.Empty, content.GetAttributeValueOfAnElement("missing", "class"));
            });
        }

        [Fact]
        public void Q19_HeadingListAndTableGiveFormattedPlainText()
        {
            WithEditor(editor =>
            {
                editor.DocumentHtml = Head + "<body><h1>Title</h1><ul><li>one</li><li>two</li></ul>"
                    + "<table><tr><td>a</td><td>b</td></tr></table><p>end</p></body></html>";
                string text = editor.Content.GetFormattedPlainText();
                Assert.Equal("Title\none\ntwo\na\nb\nend", text);
            });
        }

        [Fact]
        public void Q20_MailHoldsTheHtmlWithLocalImagesAndAPlainTextView()
        {
            WithEditor(editor =>
            {
                string dir = Path.Combine(Path.GetTempPath(), "html-mail-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                byte[] png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");
                File.WriteAllBytes(Path.Combine(dir, "Logo.png"), png);
                File.WriteAllBytes(Path.Combine(dir, "photo.png"), png);
                editor.BaseUrl = dir;
                editor.DocumentHtml = Head + "<body><p>Hello <img src=\"Logo.png\"> and <img src=\"" + Path.Combine(dir, "photo.png") + "\"></p></body></html>";

                var message = editor.Content.GetEmailMessageWithLocalImagesEmbedded();
                Assert.Equal("Page\r\nHello  and", message.Body);
                Assert.False(message.IsBodyHtml);
                var view = message.AlternateViews.Single();
                Assert.Equal("text/html", view.ContentType.MediaType);
                Assert.Equal(2, view.LinkedResources.Count);
                Assert.Equal(new[] { "Img1", "Img2" }, view.LinkedResources.Select(r => r.ContentId));
                Assert.All(view.LinkedResources, r => Assert.Equal("image/png", r.ContentType.MediaType));
                string html = new StreamReader(view.ContentStream).ReadToEnd();
                Assert.Contains("<p>Hello <img src=\"cid:Img1\" /> and <img src=\"cid:Img2\" /></p>", html);
            });
        }
    }
}
