// Stand-in for the edtFTP client (FTPClient) that the control embedded: Connect, Put (upload a
// file) with BytesTransferred notifications, Quit. It hands the work on to the FluentFTP package.
// Compiled into QuadeTia from source, because its event uses QuadeTia's internal
// App.Components.NotifyEventHandler.
using System;
using System.IO;
using App.Components;
using EditorDefaults;

namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.edtFTP.ftp
{
    internal class FtpClient
    {
        private FluentFTP.FtpClient client;

        public string ServerAddress { get; set; }

        public int ServerPort { get; set; } = 21;

        public string UserName { get; set; }

        public string Password { get; set; }

        /// <summary>The folder the client changes to once connected.</summary>
        public string ServerDirectory { get; set; }

        /// <summary>Milliseconds to wait for the server; 0 keeps FluentFTP's defaults.</summary>
        public int Timeout { get; set; }

        public FTPConnectMode ConnectMode { get; set; } = FTPConnectMode.PASV;

        public bool StrictReturnCodes { get; set; }

        /// <summary>Bytes between two BytesTransferred notifications.</summary>
        public long TransferNotifyInterval { get; set; } = 4096;

        public FTPTransferType TransferType { get; set; } = FTPTransferType.BINARY;

        public bool IsConnected
        {
            get { return client != null && client.IsConnected; }
        }

        /// <summary>Raised while a file is sent, with the bytes sent so far, and once at its end.</summary>
        public event NotifyEventHandler BytesTransferred;

        /// <summary>Connects and logs in, then changes to ServerDirectory.</summary>
        public void Connect()
        {
            client = new FluentFTP.FtpClient(ServerAddress, UserName, Password, ServerPort);
            client.Config.DataConnectionType = ConnectMode == FTPConnectMode.ACTIVE ? FluentFTP.FtpDataConnectionType.PORT : FluentFTP.FtpDataConnectionType.PASV;
            if (Timeout > 0)
            {
                client.Config.ConnectTimeout = client.Config.ReadTimeout = Timeout;
                client.Config.DataConnectionConnectTimeout = client.Config.DataConnectionReadTimeout = Timeout;
            }
            client.Connect();
            if (!string.IsNullOrEmpty(ServerDirectory))
            {
                client.SetWorkingDirectory(ServerDirectory);
            }
        }

        /// <summary>Quits the session; immediate drops the connection without QUIT.</summary>
        public void Quit(bool immediate)
        {
            if (!immediate && client.IsConnected)
            {
                client.Disconnect();
            }
            client.Dispose();
        }

        /// <summary>Sends a local file to a remote path (relative to the working folder), replacing it.</summary>
        public void Put(string localPath, string remoteFile)
        {
            client.Config.UploadDataType = TransferType == FTPTransferType.ASCII ? FluentFTP.FtpDataType.ASCII : FluentFTP.FtpDataType.Binary;
            long notified = 0;
            Action<FluentFTP.FtpProgress> progress = p =>
            {
                if (p.TransferredBytes - notified >= TransferNotifyInterval)
                {
                    notified = p.TransferredBytes;
                    OnBytesTransferred(notified);
                }
            };
            if (client.UploadFile(localPath, remoteFile, FluentFTP.FtpRemoteExists.Overwrite, false, FluentFTP.FtpVerify.None, progress) != FluentFTP.FtpStatus.Success)
            {
                throw new IOException("The server did not take " + remoteFile);
            }
            long length = new FileInfo(localPath).Length;
            if (notified < length)
            {
                OnBytesTransferred(length);
            }
        }

        private void OnBytesTransferred(long byteCount)
        {
            BytesTransferred?.Invoke(this, new NotifyEventArgs(byteCount));
        }
    }
}
