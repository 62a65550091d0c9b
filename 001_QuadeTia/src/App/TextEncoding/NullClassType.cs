/*
 * Declares a failure-event delegate and an imported COM interface. The interface has one method
 * that takes a service id and an interface id and returns a raw pointer.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace App.TextEncoding
{
	internal delegate void FailureEventHandler(object sender, ComStreamContracts.FailureEventArgs e);

	[ComVisible(true)]
	[Guid("6d5140c1-7436-11ce-8034-00aa006009fa")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	public interface INativeQueryInterface
	{
		IntPtr QueryInterface(ref Guid serviceId, ref Guid interfaceId);
	}
}
