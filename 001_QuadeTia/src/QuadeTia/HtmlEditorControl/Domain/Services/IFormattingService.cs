/*
 * Formatting commands: font and colors, character styles, indentation, alignment, lists, header
 * levels and format removal.
 */
using System;
using System.Drawing;

using QuadeTia.HtmlEditorControl.Domain.BOs;

namespace QuadeTia.HtmlEditorControl.Domain.Services
{
    public interface IFormattingService: IDisposable
    {
        void ChangeFont(string fontFamilyName, string fontSize, Color foreColor);

        void ChangeFontName(string fontFamilyName);

        void ChangeFontSize(string fontSize);

        void ChangeForeColor(Color foreColor);

        void ChangeHighlightColor(Color highlightColor);

        /// <summary>
        /// FormatOptions defaults to Toggle, so calling Bold() with no argument flips the current
        /// state; the other character styles behave the same.
        /// </summary>
        void Bold(FormatOptions option=FormatOptions.Toggle);

        void Italic(FormatOptions option=FormatOptions.Toggle);

        void Underline(FormatOptions option=FormatOptions.Toggle);

        void Superscript(FormatOptions option=FormatOptions.Toggle);

        void Subscript(FormatOptions option=FormatOptions.Toggle);

        void StrikeThrough(FormatOptions option = FormatOptions.Toggle);

        void Outdent();

        void Indent();

        void AlignLeft();

        void AlignRight();

        void AlignCenter();

        void RemoveAlignment();

        /// <summary>
        /// Takes a list type plus the same Toggle default.
        /// </summary>
        void ApplyList(ListTypes listType, FormatOptions option=FormatOptions.Toggle);

        void RemoveFormatFromSelection();

        void RemoveFormatAll();

        /// <summary>
        /// headerNumber picks the header level, and RemoveHeaderTitle takes it away.
        /// </summary>
        void ApplyTitleHeader(int headerNumber);

        void RemoveHeaderTitle();
    }
}
