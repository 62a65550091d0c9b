/*
 * Tests the HTML editor control's background FTP upload of local images, and Phoenix's project
 * upload, against a real FTP server that each test starts as a Python child process. FtpServer
 * makes a temp folder, takes a free loopback port, starts pyftpdlib with write access on that
 * folder and polls with TCP connects until it accepts. EditorWithTwoLocalImages puts an editor in
 * a shown form, loads a page that points at two image files, and aims the editor's FTP settings at
 * a port. Upload starts the asynchronous upload and pumps messages until the completed event
 * arrives. The tests then compare the uploaded bytes and the rewritten src attributes, or check
 * the error path against a port with no listener.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using QuadeTia.HtmlEditorControl.Domain.BOs.EditorEventArgs;
using QuadeTia.HtmlEditorControl.Domain.BOs.UserOptions;
using QuadeTia.WinHTMLEditor.WinForm;
using Xunit;

namespace Phoenix.Tests
{
    /// <summary>
    /// An FTP server on 127.0.0.1 for one test: Debian's pyftpdlib, anonymous with write access to
    /// a temp folder, on a free port; stopped by Dispose.
    /// </summary>
    internal sealed class FtpServer : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format (32 hex digits) keeps each server's folder apart. The folder is
        /// also the FTP root, so uploaded files land directly in it.
        /// </summary>
        internal readonly string Folder = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
        internal readonly int Port;
        private readonly Process process;

        internal FtpServer()
        {
            Directory.CreateDirectory(Folder);
            Port = FreePort();
            // "-w" gives the anonymous user write permission and "-d" sets the served folder. The
            // quotes keep a folder path with spaces as one argument.
            process = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -w -d \"" + Folder + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            // Standard error is redirected and read asynchronously into a no-op handler, so the
            // server's log output is drained and cannot fill the pipe.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            // Retries a connect every 100 ms, about 10 s in all. Once tries reaches 100, or the
            // process has exited, the filter no longer matches and the SocketException leaves the
            // constructor.
            for (int tries = 0; ; tries++)
            {
                try
                {
                    // A connect that succeeds proves the listener is up. The client is closed at
                    // once and the constructor returns.
                    using (new TcpClient("127.0.0.1", Port)) return;
                }
                catch (SocketException) when (tries < 100 && !process.HasExited)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>The server's folder as an ftp:// URL.</summary>
        internal string Url { get { return "ftp://127.0.0.1:" + Port + "/"; } }

        /// <summary>
        /// Binding to port 0 lets the OS assign an unused loopback port. The listener is stopped
        /// right away so the caller can use that port. With no server started on it, connections to
        /// the port are refused.
        /// </summary>
        internal static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Waiting for the exit before the recursive delete means the server no longer holds
            // the folder when it is removed.
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
            process.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    public class FtpTests
    {
        /// <summary>
        /// The HTML editor in a window, its document holding two local images of a temp folder
        /// (the base URL), one by a relative src, one by a full path with capitals, its FTP
        /// settings pointing at 127.0.0.1 on this port.
        /// </summary>
        private static WinFormHtmlEditor EditorWithTwoLocalImages(Form form, string images, int port)
        {
            Directory.CreateDirectory(images);
            // 5000 bytes cycling through 0..255, so the byte-for-byte comparison after upload
            // would catch a truncated or reordered transfer.
            File.WriteAllBytes(Path.Combine(images, "a.png"), Enumerable.Range(0, 5000).Select(i => (byte)i).ToArray());
            Directory.CreateDirectory(Path.Combine(images, "Other"));
            File.WriteAllBytes(Path.Combine(images, "Other", "Beta.png"), new byte[] { 1, 2, 3 });
            WinFormHtmlEditor editor = new WinFormHtmlEditor { Dock = DockStyle.Fill };
            form.Controls.Add(editor);
            form.Show();
            // The relative src "a.png" is resolved against this folder.
            editor.BaseUrl = images;
            editor.DocumentHtml = "<html><body><p><img src=\"a.png\"> and <img src=\"" + Path.Combine(images, "Other", "Beta.png") + "\"></p></body></html>";
            FTPSettings ftp = editor.Options.FTPSettingsForRemoteResources;
            ftp.Host = "127.0.0.1";
            ftp.Port = port;
            ftp.UserName = "anonymous";
            ftp.Password = "guest";
            ftp.RemoteFolderPath = "/";
            ftp.UrlOfTheRemoteFolderPath = "http://127.0.0.1/images/";
            return editor;
        }

        /// <summary>Starts the control's background upload and waits for its completed event.</summary>
        private static MultipleFtpFileTransferCompletedEventArg Upload(WinFormHtmlEditor editor)
        {
            MultipleFtpFileTransferCompletedEventArg done = null;
            // Subscribed before the upload starts, so an early completion is not missed.
            editor.FTPUploadCompleted += (s, e) => done = e;
            editor.Content.FTPUploadLocalImagesAndUpdateHtmlWithAbsoluteUrlsAsync();
            // Pumps messages every 20 ms so the control's UI-thread work can run while the test
            // waits. After 30 s without the event, done is still null and Assert.NotNull fails.
            for (DateTime end = DateTime.Now.AddSeconds(30); done == null && DateTime.Now < end; Thread.Sleep(20))
                Application.DoEvents();
            Assert.NotNull(done);
            return done;
        }

        [Fact]
        public void LocalImagesAreUploadedAndTheirSrcBecomeTheirUrls()
        {
            string images = Path.Combine(Path.GetTempPath(), "Images-" + Guid.NewGuid().ToString("N"));
            using (FtpServer server = new FtpServer())
            using (Form form = new Form())
            {
                WinFormHtmlEditor editor = EditorWithTwoLocalImages(form, images, server.Port);
                // A concurrent queue lets the handler enqueue from whichever thread raises
                // StatusChanged.
                System.Collections.Concurrent.ConcurrentQueue<string> status = new System.Collections.Concurrent.ConcurrentQueue<string>();
                editor.StatusChanged += (s, e) => status.Enqueue(e.StatusMessage);
                Assert.False(editor.Content.IsFTPUploaderBusy);

                Assert.True(Upload(editor).Successful);

                Assert.Equal(File.ReadAllBytes(Path.Combine(images, "a.png")), File.ReadAllBytes(Path.Combine(server.Folder, "a.png")));
                // Beta.png from the Other subfolder lands in the server's root: the upload keeps
                // no local folder structure.
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(server.Folder, "Beta.png")));
                string body = editor.Content.GetBodyHtml(false);
                Assert.Contains("src=\"http://127.0.0.1/images/a.png\"", body);
                Assert.Contains("src=\"http://127.0.0.1/images/Beta.png\"", body);
                // progress: the file, the whole upload's percentage, the file's percentage
                Assert.Contains("Beta.png 100 100", status);

                // Two images of one name from two folders keep apart on the server.
                File.WriteAllBytes(Path.Combine(images, "Other", "a.png"), new byte[] { 4, 5 });
                // Both images are now named a.png. The first keeps its name on the server, and the
                // other gets "_1" before the extension, so Other/a.png becomes a_1.png.
                editor.DocumentHtml = "<html><body><p><img src=\"a.png\"> and <img src=\"Other/a.png\"></p></body></html>";
                Assert.True(Upload(editor).Successful);
                Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(Path.Combine(server.Folder, "a_1.png")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(images, "a.png")), File.ReadAllBytes(Path.Combine(server.Folder, "a.png")));
                Assert.Contains("src=\"http://127.0.0.1/images/a_1.png\"", editor.Content.GetBodyHtml(false));
            }
            // The images folder is deleted only after the form and server have been disposed.
            Directory.Delete(images, true);
        }

        [Fact]
        public void AnUploadToAClosedPortReportsItsErrorThroughTheControl()
        {
            string images = Path.Combine(Path.GetTempPath(), "images-" + Guid.NewGuid().ToString("N"));
            using (Form form = new Form())
            {
                // A free port with no listener, so the upload's connection is refused.
                WinFormHtmlEditor editor = EditorWithTwoLocalImages(form, images, FtpServer.FreePort());
                string error = null;
                editor.ErrorOccurred += (s, e) => error = e.Message;

                Assert.False(Upload(editor).Successful);

                Assert.StartsWith("Error Occurred while FTP uploading local images", error);
                // The failed upload leaves the relative src untouched.
                Assert.Contains("src=\"a.png\"", editor.Content.GetBodyHtml(false));
            }
            Directory.Delete(images, true);
        }

        [Fact]
        public void UploadProjectLeavesTheBundledPhxOnTheServer()
        {
            Main main = PhoenixRun.StartMain();
            // Eight hex characters make the .phx file name unique to this run.
            string title = "Test " + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                using (FtpServer server = new FtpServer())
                {
                    PhoenixRun.NewProject(main, title);
                    PhoenixRun.OpenDisk(main, "a.dsk", new byte[] { 1, 2, 3 });
                    Phoenix.My.MySettingsProperty.Settings.FTPServer = server.Url;
                    Phoenix.My.MySettingsProperty.Settings.FTPUserName = "anonymous";
                    // Queues a closer for the next dialog, which the project upload shows.
                    PhoenixRun.OnDialog(form => form.Close());

                    main.BarButtonItem1.PerformClick();

                    string bundle = main.BundledProjectPath;
                    string uploaded = Path.Combine(server.Folder, title + ".phx");
                    Assert.Equal(File.ReadAllBytes(bundle), File.ReadAllBytes(uploaded));
                    // The disk's bytes 01 02 03 are stored in base64 as "AQID", so the uploaded
                    // bundle holds the disk opened above.
                    Assert.Equal(new[] { "AQID" }, ((class_Project)Globals.LoadSerializedObject(uploaded)).FileContents.Select(c => c.Base64Contents));
                    Directory.Delete(Path.GetDirectoryName(bundle), true);
                }
            }
            finally
            {
                // The finally block stops the main window even when the server fails to start or
                // an assertion fails.
                PhoenixRun.Stop(main);
            }
        }
    }
}
