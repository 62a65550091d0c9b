/*
 * Contract for an FTP session: connect, move files in either direction, list and inspect remote
 * entries, then log out and close the session. The Last* properties and IsResuming expose the
 * state of transfers.
 */
using System;
using System.Net.Sockets;

using QuadeTia.HtmlEditorControl.FrameworkExtensions.edtFTP.ftp;


namespace FtpContracts
{
	internal interface IFtpConnection
	{
		bool IsConnected { get; }

		/// <summary>
		/// Write-only, so the current mode cannot be read back through this interface.
		/// </summary>
		FTPTransferType TransferType { set; }

		long LastBytesTransferred { get; }

		string LastFileTransferred { get; }

		bool IsResuming { get; }

        void Connect();

        void Disconnect();

        void Abort();

        void DownloadFile(string localPath, string remoteFile);

        void UploadFile(string localPath, string remoteFile, bool append);

        void DeleteFile(string remoteFile);

        /// <summary>
        /// full chooses between plain names and fuller listing lines; ListDirectory returns parsed
        /// items instead.
        /// </summary>
        string[] ListFileNames(string directory, bool full);

        EditorDomHelpers.FtpDirectoryItem[] ListDirectory(string directory);

        string GetCurrentDirectory();

        bool FileExists(string remoteFile);

        DateTime GetFileDate(string remoteFile);

        long GetFileSize(string remoteFile);

        void ResetTransfer();

        void Logout();

        void CloseSession();
    }
}
