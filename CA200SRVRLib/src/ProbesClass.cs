/*
 * Binds a second COM probe collection to .NET in the same way: each extern member is forwarded to
 * the COM object created from the class GUID. Probes are read by number or enumerated, and
 * SetProbeID assigns an ID string, sent as a BSTR, to a numbered probe.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace CA200SRVRLib
{
	[ComImport]
	[Guid("BFA8834E-4853-4D35-98FC-BAF5906DAA83")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ProbesClass : IProbes, Probes, IEnumerable
	{
		/// <summary>
		/// Standard new-enum dispatch ID, wrapped as an IEnumerator.
		/// </summary>
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();

		[DispId(6)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern Probe get_ItemOfNumber([In] int ProbeNumber);

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void SetProbeID([In] int ProbeNumberVal, [In][MarshalAs(UnmanagedType.BStr)] string ProbeIDVal);
	}
}
