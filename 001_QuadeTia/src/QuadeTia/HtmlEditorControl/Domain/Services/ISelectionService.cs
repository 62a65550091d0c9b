/*
 * Selection control by index range, by searched text or by element, plus reading the selected
 * HTML, the selected text and the selection length.
 */
using System;

using QuadeTia.HtmlEditorControl.Domain.BOs;
using QuadeTia.HtmlEditorControl.Domain.BOs.DTOs;
using mshtml;

namespace QuadeTia.HtmlEditorControl.Domain.Services
{
    [System.CLSCompliant(false)]
    public interface ISelectionService : IDisposable
    {
        void SelectText(int startIndex, int length);

        void SelectText(int startIndex);

        /// <summary>
        /// Unlike the index overloads, this one returns whether the text was found.
        /// </summary>
        bool SelectText(string text, bool forward, bool matchWholeWord, bool matchCase);

        void SelectHTMLElement(IHTMLElement element);

        SelectionInfo GetSelectionInfo();

        void DeselectAll();

        void Unselect();

        void SelectAll();

        string GetSelectedHTML();

        string GetSelectedText();

        /// <summary>
        /// Trims both ends by default and returns the resulting string.
        /// </summary>
        string TrimSelection(TrimDirections trimDirection=TrimDirections.Both);

        int GetSelectionLength();
    }
}
