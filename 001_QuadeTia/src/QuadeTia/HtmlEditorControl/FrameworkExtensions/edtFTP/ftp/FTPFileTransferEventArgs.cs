using System;

namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.edtFTP.ftp
{
    /// <summary>
    /// Argument of TransferEventHandlers.FtpTransferEventHandler, which nothing raises yet.
    /// </summary>
    internal class FTPFileTransferEventArgs : EventArgs
    {
    }
}
