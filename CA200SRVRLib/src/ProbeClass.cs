/*
 * Exposes a COM probe object to .NET, and every member is extern, so reads and calls go through
 * COM interop to the server.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace CA200SRVRLib
{
	/// <summary>
	/// ComImport with this Guid makes constructing ProbeClass create the COM class registered under
	/// that ID.
	/// </summary>
	[ComImport]
	[Guid("A1874391-65BA-402A-A0F8-AE9F9A11EB8B")]
	[ClassInterface(ClassInterfaceType.None)]
	public class ProbeClass : IProbe, Probe, IProbeInfo
	{
		/// <summary>
		/// X, Y and Z have only getters, so they are read-only from .NET.
		/// </summary>
		[DispId(1)]
		public virtual extern float X { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(2)]
		public virtual extern float Y { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		[DispId(3)]
		public virtual extern float Z { [MethodImpl(MethodImplOptions.InternalCall)] get; }

		/// <summary>
		/// Returns one spectral value for the given Frequency argument, computed by the server.
		/// </summary>
		[DispId(37)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		public virtual extern float GetSpectrum([In] int Frequency);
	}
}
