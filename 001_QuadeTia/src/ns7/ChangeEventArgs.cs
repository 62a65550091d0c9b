using System;

namespace ns7
{
    /// <summary>
    /// Argument of EditorDefaults.SenderEventHandler, which nothing raises yet.
    /// </summary>
    internal class ChangeEventArgs : EventArgs
    {
    }
}
