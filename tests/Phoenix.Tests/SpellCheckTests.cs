/*
 * Tests the HTML editor's spell checker in two ways: an inline check with its context menu and
 * checks as you type, and the modal dialog with Change, Ignore and Add. Marked words are read from
 * the live DOM, where the inline checker wraps them in named spans. DocumentHtml is asserted to
 * hold no such spans. CheckInline waits on both the completed event and the checker's private
 * background worker. The dialog is driven by a timer that clicks a queued button for each word.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QuadeTia.HtmlEditorControl.Algorithms.SpellCheck;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.Controls;
using QuadeTia.WinHTMLEditor.WinForm;
using QuadeTia.WinHTMLEditor.WinForm.Dialogs;
using Xunit;

namespace Phoenix.Tests
{
    /// <summary>The editor control in a shown form, as the HTML pane hosts it, on the default en-US dictionary.</summary>
    public class SpellCheckTests : IDisposable
    {
        /// <summary>
        /// {0} becomes the text of the page's only paragraph.
        /// </summary>
        private const string Page = "<html><head><title>t</title></head><body><p>{0}</p></body></html>";
        private readonly Form form = new Form { Width = 700, Height = 450 };
        private readonly WinFormHtmlEditor editor = new WinFormHtmlEditor { Dock = DockStyle.Fill };

        public SpellCheckTests()
        {
            form.Controls.Add(editor);
            form.Show();
            // Lets the shown form and its editor handle pending messages before a test begins.
            Application.DoEvents();
        }

        public void Dispose() { form.Dispose(); }

        private string BodyHtml
        {
            // The live DOM body, which holds the checker's marking spans, unlike DocumentHtml.
            get { return editor.GetMshtmlDoc2().body.innerHTML; }
        }

        /// <summary>The words the inline checker marked, in the document's order.</summary>
        private string[] MarkedWords()
        {
            // Takes the text inside each span whose name starts with __SPELL_CHECK_; a span
            // holding other tags does not match.
            return Regex.Matches(BodyHtml, "<span name=\"__SPELL_CHECK_[^\"]*\"[^>]*>([^<]*)</span>", RegexOptions.IgnoreCase)
                .Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        /// <summary>Starts the inline check (or what else starts it) and waits for its last pass: one asked for while another runs follows it.</summary>
        private void CheckInline(Action start = null)
        {
            bool completed = false;
            SpellCheckCompleted handler = (s, e) => completed = true;
            editor.SpellCheckerService.SpellCheckCompleted += handler;
            // The worker is read from a private field of SpellCheckerBase, on the service's
            // private inline checker.
            var worker = (System.ComponentModel.BackgroundWorker)typeof(SpellCheckerBase)
                .GetField("_backgroundSpellCheckWorker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Field(editor.SpellCheckerService, "inlineSpellChecker"));
            (start ?? editor.SpellCheckerService.CheckInline)();
            Stopwatch watch = Stopwatch.StartNew();
            // Done only when the completed flag is set and the worker is idle, since the flag can
            // come from a pass that another pass follows. The wait is capped at 20 seconds.
            while ((!completed || worker.IsBusy) && watch.ElapsedMilliseconds < 20000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            // The handler is detached before the assert, so a failed wait does not leave it on the
            // service.
            editor.SpellCheckerService.SpellCheckCompleted -= handler;
            Assert.True(completed && !worker.IsBusy);
        }

        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                // Depth first, each control before its children.
                foreach (Control inner in AllControls(child)) yield return inner;
            }
        }

        private static object Field(object owner, string name)
        {
            // Reads a private instance field of the object's runtime type; a wrong name makes
            // GetValue throw a NullReferenceException.
            return owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        [Fact]
        public void InlineCheckMarksWrongWordsAndASuggestionFromTheContextMenuReplacesOne()
        {
            editor.DocumentHtml = string.Format(Page, "This sentense has a mispelled word");

            CheckInline();

            // Words come back in document order.
            Assert.Equal(new[] { "sentense", "mispelled" }, MarkedWords());
            Assert.DoesNotContain("__SPELL_CHECK_", editor.DocumentHtml);
            Assert.Contains("This sentense has a mispelled word", editor.DocumentHtml);

            // A right click on the marked word, as the browser's text view raises it.
            var range = ((mshtml.IHTMLBodyElement)editor.GetMshtmlDoc2().body).createTextRange();
            // findText searches forward from the range's start for up to 999999 characters.
            Assert.True(range.findText("sentense", 999999, 0));
            // Selecting the word puts the caret on it, so the menu is built for that word.
            range.select();
            // The browser control's first child is the text view that gets the mouse events.
            Control view = AllControls(editor).OfType<SpiceEditorWebBrowser>().Single().Controls[0];
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 40, 5, 0) });
            // The menu is a private field of the inline checker, so it is read by reflection.
            var menu = (ContextMenuStrip)Field(Field(editor.SpellCheckerService, "inlineSpellChecker"), "contextMenuStrip");
            Assert.True(menu.Visible);
            // The first item is the top suggestion.
            ToolStripItem suggestion = menu.Items.Cast<ToolStripItem>().First();
            Assert.Equal("sentence", suggestion.Text);

            suggestion.PerformClick();
            menu.Close();

            Assert.Equal(new[] { "mispelled" }, MarkedWords());
            Assert.Contains("This sentence has a mispelled word", editor.DocumentHtml);
            Assert.DoesNotContain("__SPELL_CHECK_", editor.DocumentHtml);

            // With the option on, the words typed are checked at each space or Enter.
            editor.SpellCheckOptions.FireInlineSpellCheckingOnKeyStroke = true;
            // Puts the caret at the end of the body text, so the typing adds to the text.
            editor.Selection.SelectText(editor.Content.GetBodyText().Length, 0);
            // The leading space keeps the new word apart from "word", and the trailing space fires
            // a check.
            CheckInline(() => HtmlEditorRun.Type(view, " Somthing "));
            CheckInline(() =>
            {
                HtmlEditorRun.Type(view, "wrod");
                // Enter, raised through OnKeyDown, is what fires the check for "wrod", which has
                // no space after it.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new KeyEventArgs(Keys.Enter) });
            });
            Assert.Equal(new[] { "mispelled", "Somthing", "wrod" }, MarkedWords());
        }

        [Fact]
        public void DialogCheckWalksTheWrongWordsWithChangeIgnoreAndAddToTheUserDictionary()
        {
            // A fresh user dictionary file per run, so "Phoenix" cannot already be known.
            string userDictionary = Path.Combine(Path.GetTempPath(), "spell-tests-" + Guid.NewGuid().ToString("N") + ".dic");
            editor.SpellCheckOptions.AlertComplete = false;
            editor.SpellCheckOptions.DictionaryFile.EnableUserDictionary = true;
            editor.SpellCheckOptions.DictionaryFile.UserDictionaryFilePath = userDictionary;
            editor.DocumentHtml = string.Format(Page, "This sentense has a mispelled word, Phoenix.");

            // The dialog is modal: a timer acts on each word it shows, closing it if it hangs.
            var seen = new List<string>();
            // One answer per word shown, in order: "sentense" is changed, "mispelled" ignored and
            // "Phoenix" added.
            var buttons = new Queue<string>(new[] { "&Change", "&Ignore", "&Add" });
            Stopwatch watch = Stopwatch.StartNew();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.OfType<SpellCheckerDialog>().FirstOrDefault(f => f.Modal);
                if (dialog == null) return;
                // Once every button is used, or after 20 seconds, the dialog is closed.
                if (watch.ElapsedMilliseconds > 20000 || buttons.Count == 0) dialog.Close(true);
                else if (dialog.Node != null)
                {
                    seen.Add(dialog.Node.Word);
                    dialog.Controls.OfType<Button>().Single(b => b.Text == buttons.Peek()).PerformClick();
                    buttons.Dequeue();
                }
            };
            timer.Start();
            // The dialog is modal, so this returns only when it closes; the timer's ticks run
            // inside its message loop.
            editor.BtnSpellCheck.PerformClick();
            timer.Dispose();

            Assert.Equal(new[] { "sentense", "mispelled", "Phoenix" }, seen);
            // Change took "sentence" as the replacement for the first word.
            Assert.Contains("This sentence has a mispelled word, Phoenix.", editor.DocumentHtml);
            // The added word is the file's only line.
            Assert.Equal(new[] { "Phoenix" }, File.ReadAllLines(userDictionary));
            // The engine knows the added word now; the ignored one was ignored only once.
            CheckInline();
            // Only "mispelled" is marked: "Phoenix" is in the dictionary now, and Ignore held for
            // that one run only.
            Assert.Equal(new[] { "mispelled" }, MarkedWords());
            File.Delete(userDictionary);
        }
    }
}
