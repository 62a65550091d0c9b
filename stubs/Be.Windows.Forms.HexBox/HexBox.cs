// Stand-in for Be.HexBox's control (Be.Windows.Forms.HexBox), an outside library that can't be had
// here. Written from Phoenix's caller (SuperClass_HexEditor): a control that paints its provider's
// bytes as offsets, hex and text, keeps a selection (mouse and keyboard), scrolls, and edits through
// the provider. Typing hex digits (or characters in the text column, entered with a click there or
// Tab) overwrites, inserts at the end or in insert mode (Insert key). The clipboard holds the
// selection as hex pairs ("0a ff", in HexCasing) from the hex column, or as Latin-1 text from the
// text column; hex pairs pasted into the hex column give those bytes, other text its Latin-1 bytes.
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Be.Windows.Forms
{
    public enum HexCasing
    {
        Upper,
        Lower
    }

    public class HexBox : Control
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        private readonly VScrollBar scrollBar = new VScrollBar { Dock = DockStyle.Right };
        private IByteProvider byteProvider;
        private int bytesPerLine = 16;
        private bool useFixedBytesPerLine;
        private bool stringViewVisible;
        private bool lineInfoVisible;
        private HexCasing hexCasing = HexCasing.Upper;
        // The selection runs from anchor to caret; the caret is where typing goes.
        private long anchor;
        private long caret;
        private bool lowNibble;
        private bool inStringView;
        private bool insertMode;
        private long topLine;
        private float charWidth = 8;
        private float lineHeight = 16;

        public HexBox()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = SystemColors.Window;
            Font = new Font(FontFamily.GenericMonospace, 10f);
            Cursor = Cursors.IBeam;
            scrollBar.Visible = false;
            scrollBar.ValueChanged += (sender, e) =>
            {
                topLine = scrollBar.Value;
                Invalidate();
            };
            Controls.Add(scrollBar);
        }

        public int BytesPerLine
        {
            get { return bytesPerLine; }
            set
            {
                bytesPerLine = Math.Max(1, value);
                Relayout();
            }
        }

        /// <summary>True: BytesPerLine bytes a line; false: as many as fit the width.</summary>
        public bool UseFixedBytesPerLine
        {
            get { return useFixedBytesPerLine; }
            set
            {
                useFixedBytesPerLine = value;
                Relayout();
            }
        }

        public bool StringViewVisible
        {
            get { return stringViewVisible; }
            set
            {
                stringViewVisible = value;
                Relayout();
            }
        }

        public bool LineInfoVisible
        {
            get { return lineInfoVisible; }
            set
            {
                lineInfoVisible = value;
                Relayout();
            }
        }

        public bool VScrollBarVisible
        {
            get { return scrollBar.Visible; }
            set
            {
                scrollBar.Visible = value;
                Relayout();
            }
        }

        public HexCasing HexCasing
        {
            get { return hexCasing; }
            set
            {
                hexCasing = value;
                Invalidate();
            }
        }

        public IByteProvider ByteProvider
        {
            get { return byteProvider; }
            set
            {
                if (byteProvider != null)
                {
                    byteProvider.Changed -= ProviderChanged;
                }
                byteProvider = value;
                if (byteProvider != null)
                {
                    byteProvider.Changed += ProviderChanged;
                }
                anchor = caret = topLine = 0;
                lowNibble = false;
                Relayout();
            }
        }

        private long Length
        {
            get { return byteProvider == null ? 0 : byteProvider.Length; }
        }

        public long SelectionStart
        {
            get { return Math.Min(anchor, caret); }
            set
            {
                long length = SelectionLength;
                anchor = Clamp(value);
                caret = Clamp(anchor + length);
                lowNibble = false;
                Invalidate();
            }
        }

        public long SelectionLength
        {
            get { return Math.Abs(caret - anchor); }
            set
            {
                anchor = SelectionStart;
                caret = Clamp(anchor + value);
                lowNibble = false;
                Invalidate();
            }
        }

        public bool CanSelectAll()
        {
            return Enabled && byteProvider != null;
        }

        public bool CanCopy()
        {
            return Enabled && byteProvider != null && SelectionLength > 0;
        }

        public bool CanCut()
        {
            return CanCopy();
        }

        public bool CanPaste()
        {
            return Enabled && byteProvider != null && Clipboard.ContainsText();
        }

        public void SelectAll()
        {
            if (CanSelectAll())
            {
                anchor = 0;
                caret = Length;
                lowNibble = false;
                Invalidate();
            }
        }

        /// <summary>
        /// In this stub, Copy puts only plain text on the clipboard, and what it writes depends on
        /// the column holding the caret: hex pairs from the hex column, Latin-1 characters from the
        /// text column. Be.HexBox's own Copy always places the selected bytes as text together with
        /// a binary data object, whichever column is active, and copying hex pairs is left to its
        /// separate CopyHex method.
        /// </summary>
        public void Copy()
        {
            if (!CanCopy())
            {
                return;
            }
            var bytes = new byte[SelectionLength];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byteProvider.ReadByte(SelectionStart + i);
            }
            if (inStringView)
            {
                Clipboard.SetText(Latin1.GetString(bytes));
            }
            else
            {
                string hex = BitConverter.ToString(bytes).Replace('-', ' ');
                Clipboard.SetText(hexCasing == HexCasing.Lower ? hex.ToLowerInvariant() : hex);
            }
        }

        public void Cut()
        {
            if (CanCut())
            {
                Copy();
                RemoveSelection();
            }
        }

        public void Paste()
        {
            if (!CanPaste())
            {
                return;
            }
            string text = Clipboard.GetText();
            byte[] bytes = inStringView ? null : ParseHex(text);
            if (bytes == null)
            {
                bytes = Latin1.GetBytes(text);
            }
            RemoveSelection();
            byteProvider.InsertBytes(caret, bytes);
            MoveCaret(caret + bytes.Length, false);
        }

        // Pairs of hex digits, with any white space between them; null for any other text.
        private static byte[] ParseHex(string text)
        {
            var digits = new StringBuilder();
            foreach (char c in text)
            {
                if (Uri.IsHexDigit(c))
                {
                    digits.Append(c);
                }
                else if (!char.IsWhiteSpace(c))
                {
                    return null;
                }
            }
            if (digits.Length == 0 || digits.Length % 2 != 0)
            {
                return null;
            }
            var bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(digits.ToString(2 * i, 2), 16);
            }
            return bytes;
        }

        private void RemoveSelection()
        {
            if (SelectionLength > 0)
            {
                long start = SelectionStart;
                byteProvider.DeleteBytes(start, SelectionLength);
                anchor = caret = start;
                lowNibble = false;
            }
        }

        private long Clamp(long position)
        {
            return Math.Max(0, Math.Min(position, Length));
        }

        private void ProviderChanged(object sender, EventArgs e)
        {
            anchor = Clamp(anchor);
            caret = Clamp(caret);
            Relayout();
        }

        // ---- layout ----

        private int PerLine
        {
            get
            {
                if (useFixedBytesPerLine)
                {
                    return bytesPerLine;
                }
                float width = ClientSize.Width - (scrollBar.Visible ? scrollBar.Width : 0) - HexLeft;
                return Math.Max(1, (int)(width / (charWidth * (stringViewVisible ? 4 : 3))));
            }
        }

        private float HexLeft
        {
            get { return charWidth * (lineInfoVisible ? 10 : 1); }
        }

        private float StringLeft
        {
            get { return HexLeft + (PerLine * 3 + 1) * charWidth; }
        }

        private int VisibleLines
        {
            get { return Math.Max(1, (int)(ClientSize.Height / lineHeight)); }
        }

        private void Measure(Graphics g)
        {
            charWidth = g.MeasureString("00000000", Font, PointF.Empty, StringFormat.GenericTypographic).Width / 8;
            lineHeight = Font.GetHeight(g);
        }

        private void Relayout()
        {
            if (IsHandleCreated)
            {
                using (Graphics g = CreateGraphics())
                {
                    Measure(g);
                }
            }
            int lines = (int)(Length / PerLine) + 1;
            scrollBar.LargeChange = VisibleLines;
            scrollBar.Maximum = Math.Max(0, lines - 1);
            topLine = Math.Max(0, Math.Min(topLine, lines - VisibleLines));
            scrollBar.Value = (int)topLine;
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            Relayout();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Relayout();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Relayout();
        }

        private void ScrollToCaret()
        {
            long line = caret / PerLine;
            if (line < topLine)
            {
                topLine = line;
            }
            else if (line >= topLine + VisibleLines)
            {
                topLine = line - VisibleLines + 1;
            }
            Relayout();
        }

        private void MoveCaret(long position, bool extend)
        {
            caret = Clamp(position);
            if (!extend)
            {
                anchor = caret;
            }
            lowNibble = false;
            ScrollToCaret();
        }

        // ---- painting ----

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Measure(g);
            if (byteProvider == null)
            {
                return;
            }
            int perLine = PerLine;
            long length = Length, selectionStart = SelectionStart, selectionEnd = selectionStart + SelectionLength;
            string format = hexCasing == HexCasing.Lower ? "x2" : "X2";
            StringFormat typographic = StringFormat.GenericTypographic;
            using (var fore = new SolidBrush(ForeColor))
            using (var gray = new SolidBrush(SystemColors.GrayText))
            using (var highlight = new SolidBrush(SystemColors.Highlight))
            using (var highlightText = new SolidBrush(SystemColors.HighlightText))
            {
                for (int row = 0; row <= VisibleLines; row++)
                {
                    long first = (topLine + row) * perLine;
                    if (first > length)
                    {
                        break;
                    }
                    float y = row * lineHeight;
                    if (lineInfoVisible)
                    {
                        g.DrawString(first.ToString(hexCasing == HexCasing.Lower ? "x8" : "X8"), Font, gray, 0, y, typographic);
                    }
                    for (int i = 0; i < perLine && first + i < length; i++)
                    {
                        long at = first + i;
                        byte b = byteProvider.ReadByte(at);
                        bool selected = at >= selectionStart && at < selectionEnd;
                        float x = HexLeft + i * 3 * charWidth;
                        if (selected)
                        {
                            g.FillRectangle(highlight, x, y, charWidth * (i + 1 < perLine && at + 1 < selectionEnd ? 3 : 2), lineHeight);
                        }
                        g.DrawString(b.ToString(format), Font, selected ? highlightText : fore, x, y, typographic);
                        if (stringViewVisible)
                        {
                            x = StringLeft + i * charWidth;
                            if (selected)
                            {
                                g.FillRectangle(highlight, x, y, charWidth, lineHeight);
                            }
                            string c = b >= 0x20 && b < 0x7F ? ((char)b).ToString() : ".";
                            g.DrawString(c, Font, selected ? highlightText : fore, x, y, typographic);
                        }
                    }
                }
                if (Focused)
                {
                    long line = caret / perLine - topLine;
                    int column = (int)(caret % perLine);
                    float x = inStringView ? StringLeft + column * charWidth : HexLeft + (column * 3 + (lowNibble ? 1 : 0)) * charWidth;
                    g.FillRectangle(fore, x, line * lineHeight, insertMode ? 2 : charWidth, insertMode ? lineHeight : 2);
                }
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        // ---- mouse ----

        private long HitTest(Point point, out bool stringView)
        {
            int perLine = PerLine;
            stringView = stringViewVisible && point.X >= StringLeft - charWidth / 2;
            float column = stringView ? (point.X - StringLeft) / charWidth : (point.X - HexLeft + charWidth / 2) / (3 * charWidth);
            long line = topLine + Math.Max(0, (int)(point.Y / lineHeight));
            return Clamp(line * perLine + Math.Max(0, Math.Min((int)column, perLine - 1)));
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button == MouseButtons.Left && byteProvider != null)
            {
                long at = HitTest(e.Location, out inStringView);
                MoveCaret(at, (ModifierKeys & Keys.Shift) != 0);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (e.Button == MouseButtons.Left && byteProvider != null)
            {
                bool stringView;
                long at = HitTest(e.Location, out stringView);
                // Dragging forward takes in the byte under the mouse.
                MoveCaret(at >= anchor ? at + 1 : at, true);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            topLine = Math.Max(0, topLine - e.Delta / 120 * 3);
            Relayout();
        }

        // ---- keyboard ----

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Home:
                case Keys.End:
                case Keys.PageUp:
                case Keys.PageDown:
                case Keys.Tab:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (byteProvider == null)
            {
                return;
            }
            int perLine = PerLine;
            switch (e.KeyCode)
            {
                case Keys.C when e.Modifiers == Keys.Control:
                    Copy();
                    break;
                case Keys.X when e.Modifiers == Keys.Control:
                    Cut();
                    break;
                case Keys.V when e.Modifiers == Keys.Control:
                    Paste();
                    break;
                case Keys.A when e.Modifiers == Keys.Control:
                    SelectAll();
                    break;
                case Keys.Left:
                    MoveCaret(caret - 1, e.Shift);
                    break;
                case Keys.Right:
                    MoveCaret(caret + 1, e.Shift);
                    break;
                case Keys.Up:
                    MoveCaret(caret - perLine, e.Shift);
                    break;
                case Keys.Down:
                    MoveCaret(caret + perLine, e.Shift);
                    break;
                case Keys.PageUp:
                    MoveCaret(caret - perLine * VisibleLines, e.Shift);
                    break;
                case Keys.PageDown:
                    MoveCaret(caret + perLine * VisibleLines, e.Shift);
                    break;
                case Keys.Home:
                    MoveCaret(e.Control ? 0 : caret - caret % perLine, e.Shift);
                    break;
                case Keys.End:
                    MoveCaret(e.Control ? Length : caret - caret % perLine + perLine - 1, e.Shift);
                    break;
                case Keys.Tab:
                    inStringView = stringViewVisible && !inStringView;
                    lowNibble = false;
                    Invalidate();
                    break;
                case Keys.Insert:
                    insertMode = !insertMode;
                    Invalidate();
                    break;
                case Keys.Delete:
                case Keys.Back:
                    if (SelectionLength == 0)
                    {
                        long at = e.KeyCode == Keys.Back ? caret - 1 : caret;
                        if (at < 0 || at >= Length)
                        {
                            return;
                        }
                        anchor = at;
                        caret = at + 1;
                    }
                    RemoveSelection();
                    ScrollToCaret();
                    break;
                default:
                    return;
            }
            e.Handled = true;
        }

        // The byte is changed before the KeyPress event is raised, so its handlers see the change.
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (byteProvider != null && !char.IsControl(e.KeyChar))
            {
                if (inStringView)
                {
                    TypeByte(Latin1.GetBytes(e.KeyChar.ToString())[0]);
                    e.Handled = true;
                }
                else if (Uri.IsHexDigit(e.KeyChar))
                {
                    TypeDigit(Convert.ToInt32(e.KeyChar.ToString(), 16));
                    e.Handled = true;
                }
            }
            base.OnKeyPress(e);
        }

        private void TypeByte(byte value)
        {
            RemoveSelection();
            if (insertMode || caret >= Length)
            {
                byteProvider.InsertBytes(caret, new[] { value });
            }
            else
            {
                byteProvider.WriteByte(caret, value);
            }
            MoveCaret(caret + 1, false);
        }

        // The first digit sets the high half of the byte at the caret (a new byte in insert mode or
        // at the end), the second digit the low half, and the caret moves on.
        private void TypeDigit(int digit)
        {
            if (lowNibble)
            {
                byteProvider.WriteByte(caret, (byte)((byteProvider.ReadByte(caret) & 0xF0) | digit));
                MoveCaret(caret + 1, false);
                return;
            }
            RemoveSelection();
            if (insertMode || caret >= Length)
            {
                byteProvider.InsertBytes(caret, new[] { (byte)(digit << 4) });
            }
            else
            {
                byteProvider.WriteByte(caret, (byte)((digit << 4) | (byteProvider.ReadByte(caret) & 0x0F)));
            }
            lowNibble = true;
            Invalidate();
        }
    }
}
