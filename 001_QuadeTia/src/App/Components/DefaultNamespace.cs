/*
 * Delegate types for progress and signal events, each taking a sender and typed args.
 */
using System.Net.Sockets;

namespace App.Components
{
	internal delegate void ProgressEventHandler(object sender, CssHtmlUtils.ProgressEventArgs e);

	internal delegate void SignalEventHandler(object sender, CssRules.SignalEventArgs e);

}
