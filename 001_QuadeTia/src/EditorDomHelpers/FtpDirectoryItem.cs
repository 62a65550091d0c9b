namespace EditorDomHelpers
{
    /// <summary>
    /// An entry of a remote directory listing (FtpContracts.IFtpConnection.ListDirectory,
    /// HtmlMailExport.FileReadyHandler); nothing lists directories yet.
    /// </summary>
    internal class FtpDirectoryItem
    {
    }
}
