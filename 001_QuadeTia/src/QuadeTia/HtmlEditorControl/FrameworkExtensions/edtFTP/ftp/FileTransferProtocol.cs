/*
 * Transfer protocol choice with explicit, non-consecutive numeric values.
 */
namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.edtFTP.ftp
{
    public enum FileTransferProtocol
    {
        FTP = 0,

        SFTP = 3,

        HTTP = 4 
    }
}
