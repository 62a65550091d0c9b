using System;

namespace CssRules
{
    /// <summary>
    /// Progress of one file sent by FtpFileTransfer: its size, the share sent so far in percent,
    /// and the speed since the previous notification.
    /// </summary>
    internal class FileTransferProgressEventArgs : EventArgs
    {
        public FileTransferProgressEventArgs(long bytesTransferred, long fileSize, int percentage, double bytesPerSecond)
        {
            BytesTransferred = bytesTransferred;
            FileSize = fileSize;
            Percentage = percentage;
            // Kilobits per second: 8 bits a byte, 1000 bits a kilobit.
            SpeedKbps = bytesPerSecond * 8 / 1000;
        }

        public long BytesTransferred { get; private set; }

        public long FileSize { get; private set; }

        public int Percentage { get; private set; }

        public double SpeedKbps { get; private set; }
    }
}
