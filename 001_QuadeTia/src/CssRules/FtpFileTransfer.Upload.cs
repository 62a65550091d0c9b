using System;
using System.IO;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.edtFTP.ftp;
using EditorDefaults;
using App.Components;

namespace CssRules
{
    internal partial class FtpFileTransfer
    {
        /// <summary>
        /// Connects, uploads localPath to remoteFtpPath, then disconnects. Each call builds a fresh
        /// client.
        /// </summary>
        partial void Upload()
        {
            // TransferNotifyInterval is a byte count, so BytesTransferred fires roughly every 100
            // bytes.
            ftpClient = new FtpClient
            {
                ServerAddress = ftpHost,
                UserName = ftpUserName,
                Password = ftpPassword,
                ConnectMode = connectionMode,
                StrictReturnCodes = true,
                Timeout = timeout,
                ServerDirectory = remoteDirectory,
                TransferNotifyInterval = 100L
            };
            if (ftpPort.HasValue)
            {
                ftpClient.ServerPort = ftpPort.Value;
            }
            // Subscribed before connecting, so the handler is in place for every notification of
            // this transfer.
            ftpClient.BytesTransferred += OnBytesTransferred;
            if (!ftpClient.IsConnected)
            {
                ftpClient.vmethod_0();
            }
            ftpClient.TransferType = ((!("".Contains("text") || "".Contains("xml"))) ? FTPTransferType.BINARY : FTPTransferType.ASCII);
            // The speed baseline is reset just before sending, so the first rate is not measured
            // from a previous upload.
            lastByteCount = 0L;
            lastProgressTime = DateTime.Now;
            // The file is checked after connecting. The session is closed before throwing, so a
            // missing file does not leave a connection open.
            if (!File.Exists(localPath))
            {
                if (ftpClient.IsConnected)
                {
                    ftpClient.vmethod_3(false);
                }
                throw new Exception($"Local path {localPath} does not exist");
            }
            ftpClient.vmethod_8(localPath, remoteFtpPath);
            if (ftpClient.IsConnected)
            {
                ftpClient.vmethod_3(false);
            }
            // Unsubscribing keeps the discarded client from holding a reference back to this
            // instance.
            ftpClient.BytesTransferred -= OnBytesTransferred;
            if (ftpClient.IsConnected)
            {
                ftpClient.vmethod_3(false);
            }
        }

        private FtpClient ftpClient;
    }
}
