/*
 * Binds a COM collection of probes to .NET: the runtime creates the COM object from the class GUID
 * and forwards every extern call to it, so no managed logic runs here. Strings cross as BSTRs and
 * results come back as COM interfaces.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace CA200SRVRLib
{
	[ComImport]
	[Guid("DF97B9A4-49FF-44CC-A5B8-06D7C6FBC9B6")]
	[ClassInterface(ClassInterfaceType.None)]
	public class OutputProbesClass : IOutputProbes, OutputProbes, IEnumerable
	{
		/// <summary>
		/// DispId -4 is the standard new-enum slot; the custom marshaler wraps the returned
		/// IEnumVARIANT so foreach works.
		/// </summary>
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[TypeLibFunc(TypeLibFuncFlags.FRestricted)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		public virtual extern IEnumerator GetEnumerator();

		[DispId(5)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void Add([In][MarshalAs(UnmanagedType.BStr)] string ProbeIDVal);

		/// <summary>
		/// SpecialName marks this as the getter of an indexed ItemOfNumber property.
		/// </summary>
		[DispId(6)]
		[SpecialName]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern Probe get_ItemOfNumber([In] int ProbeNumberVal);

		[DispId(7)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern void AddAll();

		[DispId(8)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		public virtual extern OutputProbes Clone();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(9)]
		public virtual extern void RemoveAll();
	}
}
