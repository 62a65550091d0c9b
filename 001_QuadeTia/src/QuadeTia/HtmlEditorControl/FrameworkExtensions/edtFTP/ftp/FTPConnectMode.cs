/*
 * FTP data connection mode: active or passive.
 */
namespace QuadeTia.HtmlEditorControl.FrameworkExtensions.edtFTP.ftp
{
    public enum FTPConnectMode
    {
        ACTIVE = 1,

        PASV = 2
    }
}
