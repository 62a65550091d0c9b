using System;
using System.ComponentModel;

namespace QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs
{
    /// <summary>
    /// Represents the EditorKeyEventArgs event class.
    /// </summary>
    public class EditorKeyEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditorKeyEventArgs"/> class.
        /// </summary>
        public EditorKeyEventArgs(bool xShiftKey, bool xAltKey, bool xCtrlKey, bool xEnterKey, int xKeyCode)
        {
            // The flags and key code are fixed at construction; only Cancel can be changed
            // afterwards.
            ShiftKey = xShiftKey;
            AltKey = xAltKey;
            CtrlKey = xCtrlKey;
            EnterKey = xEnterKey;
            KeyCode = xKeyCode;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to cancel the key events
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// Indicates whether the SHIFT key was pressed when the event occurred.
        /// </summary>
        [Description("Indicates whether the SHIFT key was pressed when the event occurred.")]
        public bool ShiftKey { get; private set; }

        /// <summary>
        /// Indicates whether the ALT key was pressed when the event occurred.
        /// </summary>
        [Description("Indicates whether the ALT key was pressed when the event occurred.")]
        public bool AltKey { get; private set; }

        /// <summary>
        /// Indicates whether the CTRL key was pressed when the event occurred.
        /// </summary>
        [Description("Indicates whether the CTRL key was pressed when the event occurred.")]
        public bool CtrlKey { get; private set; }

        /// <summary>
        /// Indicates whether the ENTER key was pressed when the event occurred.
        /// </summary>
        [Description("Indicates whether the ENTER key was pressed when the event occurred.")]
        public bool EnterKey { get; private set; }

        /// <summary>
        /// Gets the ASCII value of the keyboard character pressed when the event occurred
        /// </summary>
        [Description("Gets the ASCII value of the keyboard character pressed when the event occurred")]
        public int KeyCode { get; private set; }
    }
}
