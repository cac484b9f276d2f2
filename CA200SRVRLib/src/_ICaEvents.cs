/*
 * Declares a dispatch-only COM interface whose single method, ExeCalZero, is called through
 * IDispatch::Invoke with dispatch ID 1 rather than by vtable slot.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace CA200SRVRLib
{
	[TypeLibType(TypeLibTypeFlags.FDispatchable)]
	[Guid("F7663750-5900-45EB-905F-78C5D5378481")]
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _ICaEvents
	{
		[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
		[DispId(1)]
		void ExeCalZero();
	}
}
