// Stand-in for the QWhale syntax editor's printing (QWhale.Editor.Printing), an outside library that
// can't be had here. Written from Phoenix's callers: the editor's text is printed line by line in
// its font through a PrintDocument, which the print, preview and page setup dialogs share.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace QWhale.Editor
{
    [Flags]
    public enum PrintOptions
    {
        None = 0,
        ColoredOutput = 1,
        PreserveBookmarks = 2
    }

    public class Printing
    {
        private readonly SyntaxEdit owner;
        private readonly PrintDocument document = new PrintDocument();
        private string[] lines;
        private int next;

        internal Printing(SyntaxEdit owner)
        {
            this.owner = owner;
            PrintDialog = new PrintDialog { Document = document };
            document.BeginPrint += (sender, e) =>
            {
                lines = Lines.Split(owner.Text);
                next = 0;
            };
            document.PrintPage += PrintPage;
        }

        public PrintOptions Options { get; set; }

        /// <summary>The print dialog; its Document is the one that prints the editor's text.</summary>
        public PrintDialog PrintDialog { get; }

        public void Print()
        {
            document.Print();
        }

        public DialogResult ExecutePrintDialog()
        {
            PrintDialog.Document = document;
            return PrintDialog.ShowDialog();
        }

        public void ExecutePrintPreviewDialog()
        {
            // Mono's preview renders into the document's controller when that has a status dialog
            // (as its print dialog leaves), and leaves its own there: the document's is put back after.
            PrintController controller = document.PrintController;
            document.PrintController = null;
            using (var dialog = new PrintPreviewDialog { Document = document })
            {
                dialog.ShowDialog();
            }
            document.PrintController = controller;
        }

        public void ExecutePageSetupDialog()
        {
            using (var dialog = new PageSetupDialog { Document = document })
            {
                dialog.ShowDialog();
            }
        }

        // As many whole lines as fit between the margins (at least one); long lines are cut at the
        // right margin. Without ColoredOutput the text is black.
        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle margins = e.MarginBounds;
            Font font = owner.Font;
            float height = font.GetHeight(e.Graphics);
            float y = margins.Top;
            using (var brush = new SolidBrush((Options & PrintOptions.ColoredOutput) != 0 ? owner.ForeColor : Color.Black))
            using (var format = new StringFormat(StringFormatFlags.NoWrap))
            {
                // A tab stop every four characters.
                format.SetTabStops(0, new[] { e.Graphics.MeasureString("0000", font).Width });
                e.Graphics.SetClip(margins);
                // Mono's printer (not its preview) places and sizes text 100/72 times too large, as if the
                // page's hundredths of an inch were points (a layout rectangle then clips it all away):
                // the text is drawn at a point, scaled back.
                if (!document.PrintController.IsPreview)
                {
                    e.Graphics.ScaleTransform(0.72f, 0.72f);
                }
                while (next < lines.Length && (y == margins.Top || y + height <= margins.Bottom))
                {
                    e.Graphics.DrawString(lines[next++], font, brush, margins.Left, y, format);
                    y += height;
                }
            }
            e.HasMorePages = next < lines.Length;
        }
    }
}
