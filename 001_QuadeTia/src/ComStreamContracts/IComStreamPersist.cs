/*
 * Imports a COM interface that loads, saves and reverts an object's state through an IStream. The
 * member order must match the native vtable, so reordering or inserting methods would call the
 * wrong slots.
 */
using System;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security;

namespace ComStreamContracts
{
	[SuppressUnmanagedCodeSecurity]
	[ComVisible(true)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComImport]
	[Guid("7FD52380-4E07-101B-AE2D-08002B2EC713")]
	public interface IComStreamPersist
	{
        void GetClassId([In][Out] ref Guid classId);

		/// <summary>
		/// PreserveSig hands back the raw HRESULT as an int instead of throwing, so callers must
		/// check it themselves; Load, Save and Revert work the same way.
		/// </summary>
		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.I4)]
		int GetStatus();

		[MethodImpl(MethodImplOptions.PreserveSig)]
		[return: MarshalAs(UnmanagedType.I4)]
		int Load([In] IStream stream);

		[return: MarshalAs(UnmanagedType.I4)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Save([In] IStream stream, [In][MarshalAs(UnmanagedType.Bool)] bool clearDirty);

        /// <summary>
        /// Without PreserveSig, a failing HRESULT from this call or from GetClassId surfaces as a
        /// COMException from the interop layer.
        /// </summary>
        void GetSizeMax([Out] out long size);

		[return: MarshalAs(UnmanagedType.I4)]
		[MethodImpl(MethodImplOptions.PreserveSig)]
		int Revert();
	}
}
