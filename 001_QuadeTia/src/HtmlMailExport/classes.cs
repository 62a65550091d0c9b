/*
 * Callback that receives a single FTP directory item for a file.
 */
using System.Net.Sockets;


namespace HtmlMailExport
{
	internal delegate void FileReadyHandler(EditorDomHelpers.FtpDirectoryItem file);


}
