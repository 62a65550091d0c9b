using System;

namespace EditorDefaults
{
    /// <summary>
    /// Raised by the FTP client while a file is sent (App.Components.NotifyEventHandler);
    /// ByteCount is the number of bytes sent so far.
    /// </summary>
    internal class NotifyEventArgs : EventArgs
    {
        public NotifyEventArgs(long byteCount)
        {
            ByteCount = byteCount;
        }

        public long ByteCount { get; private set; }
    }
}
