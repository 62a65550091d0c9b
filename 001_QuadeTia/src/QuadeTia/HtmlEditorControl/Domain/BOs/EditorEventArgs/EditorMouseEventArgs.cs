using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    /// <summary>
    /// Represents the EditorMouseEventArgs event class.
    /// </summary>
    public class EditorMouseEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditorMouseEventArgs"/> class.
        /// </summary>
        public EditorMouseEventArgs(Point x_OffsetMousePosition)
        {
            // Only the offset is captured here; MousePositions is read live on each access.
            OffsetMousePosition = x_OffsetMousePosition;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to cancel the key events
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Gets the position of the mouse position in the Form.
        /// </summary>
        [Description("Gets the position of the mouse position in the Form.")]
        public Point MousePositions
        {
            get
            {
                // Control.MousePosition is in screen coordinates and reflects the cursor at the
                // time of reading, not when the event was raised.
                return Control.MousePosition;
            }
        }

        /// <summary>
        /// Gets the relative position of the mouse cursor.
        /// </summary>
        [Description("Gets the relative position of the mouse cursor.")]
        public Point OffsetMousePosition { get; private set; }
    }
}
