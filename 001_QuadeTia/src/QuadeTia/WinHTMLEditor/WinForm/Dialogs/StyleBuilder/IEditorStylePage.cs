/*
 * Contract for a style builder page that writes out its pending edits.
 */
using System.Windows.Forms;

using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;

namespace QuadeTia.WinHTMLEditor.WinForm.Dialogs.StyleBuilder
{
    public interface IEditorStylePage
    {
        void FlushContent();
    }
}
