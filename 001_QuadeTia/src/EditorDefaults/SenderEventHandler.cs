/*
 * Delegate type for change events, taking a sender and ChangeEventArgs.
 */
using System.Net.Sockets;

namespace EditorDefaults
{
    internal delegate void SenderEventHandler(object sender, ns7.ChangeEventArgs e);
}
