/*
 * Delegate type for content events, taking a sender and ContentEventArgs.
 */
using System.Net.Sockets;

namespace App.TableCellStyles
{
    internal delegate void ContentEventHandler(object sender, ElementMatching.ContentEventArgs e);
}
