/*
 * Delegate type for notify events, taking a sender and NotifyEventArgs.
 */
using System.Net.Sockets;

namespace App.Components
{
    internal delegate void NotifyEventHandler(object sender, EditorDefaults.NotifyEventArgs e);
}
