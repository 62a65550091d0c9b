/*
 * Uploads one local file to an FTP server through an FtpClient and reports progress and completion
 * through two events. The constructor captures connection settings and paths. It also wires a
 * BackgroundWorker, whose DoWork runs Upload and whose completion raises TransferCompleted. Start
 * instead runs Upload directly on the calling thread. Upload builds a fresh client, subscribes
 * OnBytesTransferred, connects, checks the local file, puts it and quits. OnBytesTransferred turns
 * each reported byte count into a percentage and a rate, keeping lastByteCount and
 * lastProgressTime between calls; Upload resets both before each transfer.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using QuadeTia.HtmlEditorControl.FrameworkExtensions.edtFTP.ftp;
using EditorDefaults;
using App.Components;

namespace CssRules
{
    internal class FtpFileTransfer : IDisposable
    {
        private readonly string localPath;

        /// <summary>
        /// Passed to Put as the remote name, while remoteDirectory is set as the client's
        /// ServerDirectory before connecting.
        /// </summary>
        private readonly string remoteFtpPath;

        private readonly string remoteDirectory;

        /// <summary>
        /// Backing delegates for the custom event accessors below; they are null while nobody is
        /// subscribed, which is why each raise site tests for null first.
        /// </summary>
        private EventHandler<EventArgs> transferCompleted;

        private EventHandler<FileTransferProgressEventArgs> progressChanged;

        public event EventHandler<EventArgs> TransferCompleted
        {
            add
            {
                // Lock-free subscribe: take a snapshot, build the combined delegate and store it
                // only if the field still holds the snapshot. If another thread changed it
                // meanwhile, CompareExchange returns the newer value and the loop retries with it,
                // so concurrent subscriptions are not lost.
                EventHandler<EventArgs> eventHandler = transferCompleted;
                EventHandler<EventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<EventArgs> value2 = (EventHandler<EventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref transferCompleted, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                // Same retry loop with Delegate.Remove; removing a handler that was never added
                // leaves the list unchanged.
                EventHandler<EventArgs> eventHandler = transferCompleted;
                EventHandler<EventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<EventArgs> value2 = (EventHandler<EventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref transferCompleted, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Uses the same compare-and-swap accessors as TransferCompleted, over the progressChanged
        /// field.
        /// </summary>
        public event EventHandler<FileTransferProgressEventArgs> ProgressChanged
        {
            add
            {
                EventHandler<FileTransferProgressEventArgs> eventHandler = progressChanged;
                EventHandler<FileTransferProgressEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<FileTransferProgressEventArgs> value2 = (EventHandler<FileTransferProgressEventArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref progressChanged, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<FileTransferProgressEventArgs> eventHandler = progressChanged;
                EventHandler<FileTransferProgressEventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<FileTransferProgressEventArgs> value2 = (EventHandler<FileTransferProgressEventArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref progressChanged, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// A null ftpPort leaves the client's own port setting in place; the worker handlers
        /// attached here are detached again in Dispose.
        /// </summary>
        public FtpFileTransfer(string ftpHost, string ftpUserName, string ftpPassword, string localPath, string remoteFtpPath, string remoteDirectory, FTPConnectMode connectionMode, int timeout, int? ftpPort = null)
        {
            this.localPath = localPath;
            this.remoteFtpPath = remoteFtpPath;
            this.ftpHost = ftpHost;
            this.ftpUserName = ftpUserName;
            this.ftpPassword = ftpPassword;
            this.remoteDirectory = remoteDirectory;
            this.ftpPort = ftpPort;
            this.connectionMode = connectionMode;
            this.timeout = timeout;
            backgroundWorker = new BackgroundWorker();
            backgroundWorker.DoWork += BackgroundWorker_DoWork;
            backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
        }

        /// <summary>
        /// The completion arguments are not inspected, so subscribers get EventArgs.Empty whether
        /// the worker's Upload finished or threw.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (transferCompleted != null)
            {
                transferCompleted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs on the worker thread; an exception from Upload is captured by BackgroundWorker and
        /// passed to RunWorkerCompleted.
        /// </summary>
        private void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Upload();
        }

        private void OnBytesTransferred(object sender, NotifyEventArgs e)
        {
            if (progressChanged != null)
            {
                // The local file's length is read again on every notification and used as the 100
                // percent mark.
                long fileLength = new FileInfo(localPath).Length;
                // Integer arithmetic truncates: 999 of 1000 bytes gives 99999 / 1000 = 99 percent.
                int percent = (int)(e.ByteCount * 100 / fileLength);
                double elapsedSeconds = (DateTime.Now - lastProgressTime).TotalSeconds;
                long bytesSinceLast = e.ByteCount - lastByteCount;
                lastByteCount = e.ByteCount;
                lastProgressTime = DateTime.Now;
                // The rate covers only the span since the previous notification: 200 new bytes
                // after 0.5 s gives 400 bytes per second; a zero interval reports 0.
                double bytesPerSecond = ((elapsedSeconds > 0.0) ? ((double)bytesSinceLast / elapsedSeconds) : 0.0);
                FileTransferProgressEventArgs progressArgs = new FileTransferProgressEventArgs(e.ByteCount, fileLength, percent, bytesPerSecond);
                progressChanged(this, progressArgs);
            }
        }

        /// <summary>
        /// Runs synchronously, so exceptions reach the caller and TransferCompleted is not raised
        /// from this path.
        /// </summary>
        public void Start()
        {
            Upload();
        }

        private void Upload()
        {
            // A new client is created on every call and replaces the field.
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
            // Subscribed before Put so that the client's transfer notifications reach
            // OnBytesTransferred during the upload.
            ftpClient.BytesTransferred += OnBytesTransferred;
            if (!ftpClient.IsConnected)
            {
                ftpClient.Connect();
            }
            ftpClient.TransferType = ((!("".Contains("text") || "".Contains("xml"))) ? FTPTransferType.BINARY : FTPTransferType.ASCII);
            // Reset just before the transfer so the first notification measures its byte delta
            // from zero and its interval from this point.
            lastByteCount = 0L;
            lastProgressTime = DateTime.Now;
            // The existence check runs after connecting, so the connection is closed before the
            // exception is thrown.
            if (!File.Exists(localPath))
            {
                if (ftpClient.IsConnected)
                {
                    ftpClient.Quit(false);
                }
                throw new Exception($"Local path {localPath} does not exist");
            }
            ftpClient.Put(localPath, remoteFtpPath);
            if (ftpClient.IsConnected)
            {
                ftpClient.Quit(false);
            }
            // Detached so the client no longer calls back into this object.
            ftpClient.BytesTransferred -= OnBytesTransferred;
            if (ftpClient.IsConnected)
            {
                ftpClient.Quit(false);
            }
        }

        private readonly BackgroundWorker backgroundWorker;

        /// <summary>
        /// Releases only the worker and its handlers; ftpClient is not touched here.
        /// </summary>
        void IDisposable.Dispose()
        {
            backgroundWorker.RunWorkerCompleted -= BackgroundWorker_RunWorkerCompleted;
            backgroundWorker.DoWork -= BackgroundWorker_DoWork;
            backgroundWorker.Dispose();
        }

        private FtpClient ftpClient;

        private readonly string ftpHost;

        private readonly string ftpUserName;

        private readonly string ftpPassword;

        private readonly int? ftpPort;

        private readonly int timeout;

        private readonly FTPConnectMode connectionMode;

        /// <summary>
        /// State carried between progress notifications to compute bytesPerSecond; written by
        /// OnBytesTransferred and reset by Upload.
        /// </summary>
        private long lastByteCount;

        private DateTime lastProgressTime;
    }
}
