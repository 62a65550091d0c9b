using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Phoenix.Tests
{
    /// <summary>
    /// An FTP server on 127.0.0.1 for one test: Debian's pyftpdlib, anonymous with write access to
    /// a temp folder, on a free port; stopped by Dispose.
    /// </summary>
    internal sealed class FtpServer : IDisposable
    {
        internal readonly string Folder = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
        internal readonly int Port;
        private readonly Process process;

        internal FtpServer()
        {
            Directory.CreateDirectory(Folder);
            Port = FreePort();
            process = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -w -d \"" + Folder + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            for (int tries = 0; ; tries++)
            {
                try
                {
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
            if (!process.HasExited) process.Kill();
            process.WaitForExit();
            process.Dispose();
            Directory.Delete(Folder, true);
        }
    }

    public class FtpTests
    {
        [Fact]
        public void P17_UploadProjectLeavesTheBundledPhxOnTheServer()
        {
            Main main = PhoenixRun.StartMain();
            string title = "Test " + Guid.NewGuid().ToString("N").Substring(0, 8);
            try
            {
                using (FtpServer server = new FtpServer())
                {
                    PhoenixRun.NewProject(main, title);
                    PhoenixRun.OpenDisk(main, "a.dsk", new byte[] { 1, 2, 3 });
                    Phoenix.My.MySettingsProperty.Settings.FTPServer = server.Url;
                    Phoenix.My.MySettingsProperty.Settings.FTPUserName = "anonymous";
                    PhoenixRun.OnDialog(form => form.Close());

                    main.BarButtonItem1.PerformClick();

                    string bundle = main.BundledProjectPath;
                    string uploaded = Path.Combine(server.Folder, title + ".phx");
                    Assert.Equal(File.ReadAllBytes(bundle), File.ReadAllBytes(uploaded));
                    Assert.Equal(new[] { "AQID" }, ((class_Project)Globals.LoadSerializedObject(uploaded)).FileContents.Select(c => c.Base64Contents));
                    Directory.Delete(Path.GetDirectoryName(bundle), true);
                }
            }
            finally
            {
                PhoenixRun.Stop(main);
            }
        }
    }
}
