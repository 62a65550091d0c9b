/*
 * FTP transfer type: ASCII text or binary.
 */
namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.edtFTP.ftp
{
    public enum FTPTransferType
    {
        ASCII = 1,

        BINARY = 2
    }
}
