// Stand-in for the QWhale syntax editor's option groups (Gutter, LineSeparator, Scrolling and their
// option flags), an outside library that can't be had here. Written from Phoenix's callers: the
// gutter and line separator only keep what is set (nothing is drawn); the WordWrap scrolling
// option wraps the editor's lines.
using System;
using System.Drawing;

namespace QWhale.Editor
{
    [Flags]
    public enum GutterOptions
    {
        None = 0,
        ShowModified = 1,
        Separator = 2
    }

    [Flags]
    public enum SeparatorOptions
    {
        None = 0,
        Highlight = 1
    }

    [Flags]
    public enum ScrollingOptions
    {
        None = 0,
        Autoscroll = 1,
        EditorDragScroll = 2,
        EditorWheelScroll = 4,
        WordWrap = 8
    }

    public class Gutter
    {
        public bool Visible { get; set; } = true;
        public GutterOptions Options { get; set; }
        public Color BrushColor { get; set; }
        public Color LineNumbersBackColor { get; set; }
        public int LineNumbersStart { get; set; }
        public int LineNumbersLeftIndent { get; set; }
        public int LineNumbersRightIndent { get; set; }
        public int MaxLineNumberLength { get; set; }
        public StringAlignment LineNumbersAlignment { get; set; }
    }

    public class LineSeparator
    {
        public SeparatorOptions Options { get; set; }
        public Color HighlightBackColor { get; set; }
        public Color LineColor { get; set; }
    }

    public class Scrolling
    {
        private readonly SyntaxEdit owner;
        private ScrollingOptions options;

        internal Scrolling(SyntaxEdit owner)
        {
            this.owner = owner;
        }

        public int WindowOriginX { get; set; }
        public int WindowOriginY { get; set; }

        public ScrollingOptions Options
        {
            get { return options; }
            set
            {
                options = value;
                owner.WordWrap = (value & ScrollingOptions.WordWrap) != 0;
            }
        }
    }
}
