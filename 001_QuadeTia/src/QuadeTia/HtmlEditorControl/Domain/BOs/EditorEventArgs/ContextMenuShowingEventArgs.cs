using System;
using System.ComponentModel;
using System.Drawing;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    /// <summary>
    /// Represents the ContextMenuShowingEventArgs class.
    /// </summary>
    public class ContextMenuShowingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContextMenuShowingEventArgs"/> class.
        /// </summary>
        public ContextMenuShowingEventArgs(Point x_OffsetMousePosition)
        {
            // The offset is fixed at construction; no cursor position is read later.
            OffsetMousePosition = x_OffsetMousePosition;
        }

        /// <summary>
        /// Gets the relative position of the mouse cursor.
        /// </summary>
        [Description("Gets the relative position of the mouse cursor.")]
        public Point OffsetMousePosition { get; private set; }
    }
}
