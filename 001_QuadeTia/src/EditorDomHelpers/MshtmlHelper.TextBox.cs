/*
 * Inserts text or an HTML tag into a WinForms TextBox, replacing any selected text and leaving the
 * caret just after the insertion.
 */
using System.Text;
using System.Windows.Forms;

namespace EditorDomHelpers
{
    internal static partial class MshtmlHelper
    {
        /// <summary>
        /// With wrapSelection, tag "b" and selected text "hi" insert "&lt;b&gt;hi&lt;/b&gt;".
        /// Otherwise a self-closing tag such as "&lt;br /&gt;" replaces the selection.
        /// </summary>
        public static void InsertHtmlTag(TextBox textBox, string tagName, bool wrapSelection)
        {
            string text = wrapSelection ? string.Format("<{0}>{1}</{0}>", tagName, textBox.SelectedText) : string.Format("<{0} />", tagName);
            InsertTextAtCaret(textBox, text);
        }
        /// <summary>
        /// For example, with "abcdef", SelectionStart 2 and SelectionLength 2, inserting "X" gives
        /// "abXef" with the caret at 3. Empty text leaves both the text and the selection
        /// unchanged.
        /// </summary>
        public static void InsertTextAtCaret(TextBox textBox, string insertText)
        {
            if (string.IsNullOrEmpty(insertText))
                return;
            int selectionStart = textBox.SelectionStart;
            StringBuilder stringBuilder = new StringBuilder();
            string text = textBox.Text ?? "";
            stringBuilder.Append(text.Substring(0, textBox.SelectionStart));
            stringBuilder.Append(insertText);
            stringBuilder.Append(text.Substring(textBox.SelectionStart + textBox.SelectionLength));
            textBox.Text = stringBuilder.ToString();
            textBox.SelectionStart = selectionStart + insertText.Length;
            textBox.SelectionLength = 0;
        }
    }
}
