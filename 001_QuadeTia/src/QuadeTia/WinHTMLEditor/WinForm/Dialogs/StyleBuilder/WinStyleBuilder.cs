using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.Dialogs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs.StyleBuilder
{
    /// <summary>
    /// The default style builder: pages of CSS properties that build one inline style.
    /// </summary>
    public class WinStyleBuilder : Form, IStyleBuilderDialog
    {
        public bool RemoveStyle { get; set; }

        public string CSSTextValue { get; private set; }

        public void ParseStyleArgument(string styleArg, ParsingTolerence parsingTolerance)
        {
            CSSTextValue = styleArg;
        }
    }
}
