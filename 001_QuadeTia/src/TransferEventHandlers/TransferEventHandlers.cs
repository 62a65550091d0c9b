/*
 * Delegate types for status updates and FTP file transfer events, each taking a sender and typed
 * args.
 */
using System.Net.Sockets;

using QuadeTia.HtmlEditorControl.FrameworkExtensions.edtFTP.ftp;

namespace TransferEventHandlers
{
    internal delegate void StatusEventHandler(object sender, App.DesignTime.StatusEventArgs e);

    internal delegate void FtpTransferEventHandler(object sender, FTPFileTransferEventArgs e);

}
