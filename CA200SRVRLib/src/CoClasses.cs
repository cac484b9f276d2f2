using System;
using System.Runtime.InteropServices;
namespace CA200SRVRLib
{
	/// <summary>
	/// Coclass interfaces: each names its default interface's IID and the class that new creates.
	/// </summary>
	[ComImport]
	[Guid("DB87A8F6-FAF3-433A-B7F3-31BB4D759361")]
	[CoClass(typeof(Ca200Class))]
	public interface Ca200 : ICa200
	{
	}

	[ComImport]
	[Guid("A930F0DB-F79A-467A-8479-F8369B063B8D")]
	[CoClass(typeof(CaClass))]
	public interface Ca : ICa, _ICaEvents_Event
	{
	}

	[ComImport]
	[Guid("5415C7C6-D982-46EE-BA22-FB6DC1AD5DE0")]
	[CoClass(typeof(CasClass))]
	public interface Cas : ICas
	{
	}

	[ComImport]
	[Guid("B2FDD51E-CBA7-45CE-AF0A-DD962E46B74F")]
	[CoClass(typeof(ProbeClass))]
	public interface Probe : IProbe
	{
	}

	[ComImport]
	[Guid("B455EFE8-1576-481C-BAC6-A1C506BF4E81")]
	[CoClass(typeof(ProbesClass))]
	public interface Probes : IProbes
	{
	}

	[ComImport]
	[Guid("3EE4760C-B9F3-47B1-953F-F5A2F83FF688")]
	[CoClass(typeof(OutputProbesClass))]
	public interface OutputProbes : IOutputProbes
	{
	}

	[ComImport]
	[Guid("20EA33BB-6914-465A-B98E-8DBD4E386CD0")]
	[CoClass(typeof(MemoryClass))]
	public interface Memory : IMemory
	{
	}

	/// <summary>
	/// Second interface of the probe coclass. Its members are not used by this library.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
	public interface IProbeInfo
	{
	}

	/// <summary>
	/// The .NET event form of _ICaEvents: adding a handler advises a sink through the provider.
	/// </summary>
	[ComEventInterface(typeof(_ICaEvents), typeof(_ICaEvents_EventProvider))]
	[ComVisible(false)]
	public interface _ICaEvents_Event
	{
		event _ICaEvents_ExeCalZeroEventHandler ExeCalZero;
	}

	internal sealed partial class _ICaEvents_EventProvider
	{
		event _ICaEvents_ExeCalZeroEventHandler _ICaEvents_Event.ExeCalZero
		{
			add { add_ExeCalZero(value); }
			remove { remove_ExeCalZero(value); }
		}

		~_ICaEvents_EventProvider()
		{
			Cleanup();
		}

		/// <summary>
		/// Unadvises every sink still attached and releases the connection point.
		/// </summary>
		private void Cleanup()
		{
			System.Threading.Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					return;
				foreach (_ICaEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
					m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
				Marshal.ReleaseComObject(m_ConnectionPoint);
				m_ConnectionPoint = null;
				m_aEventSinkHelpers = null;
			}
			catch (Exception)
			{
			}
			finally
			{
				System.Threading.Monitor.Exit(this);
			}
		}
	}
}
