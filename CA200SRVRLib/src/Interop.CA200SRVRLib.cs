#pragma warning disable 1591

namespace CA200SRVRLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Receives the ExeCalZero callback for one subscribed handler, with one instance per add call.
    /// ClassInterfaceType.None means COM reaches it only through the _ICaEvents interface it
    /// implements.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _ICaEvents_SinkHelper : _ICaEvents
    {
        
        /// <summary>
        /// Handler to forward to. It stays null until add_ExeCalZero assigns it after Advise, and
        /// remove_ExeCalZero matches sinks on it with Equals.
        /// </summary>
        public _ICaEvents_ExeCalZeroEventHandler m_ExeCalZeroDelegate;
        
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise. It is passed back to Unadvise to disconnect
        /// exactly this sink and no other.
        /// </summary>
        public int m_dwCookie;
        
        /// <summary>
        /// Called by the COM server when the event fires. It does nothing while no handler is set.
        /// </summary>
        public void ExeCalZero()
        {
            if ((this.m_ExeCalZeroDelegate != null))
            {
                this.m_ExeCalZeroDelegate();
            }
        }
        
        /// <summary>
        /// Internal, so sinks are created only from inside this assembly. A new sink starts with a
        /// zero cookie and no handler until add_ExeCalZero fills both in.
        /// </summary>
        internal _ICaEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ExeCalZeroDelegate = null;
        }
    }
    
    internal sealed partial class _ICaEvents_EventProvider : _ICaEvents_Event, IDisposable
    {
        
        /// <summary>
        /// Source object given to the constructor, cast to IConnectionPointContainer. The cast
        /// throws InvalidCastException at construction if the object does not support connection
        /// points.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Holds one sink helper per successful add. It is null before Init and becomes null again
        /// after the last sink is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Connection point for the event interface. Null means not yet initialised, and
        /// add_ExeCalZero checks this to call Init lazily.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Asks the container for the connection point of the event interface named by the GUID
        /// built from the byte array, then creates an empty sink list. An error from
        /// FindConnectionPoint surfaces as an exception to the caller of add_ExeCalZero.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint tmpConnectionPoint = null;
            System.Guid CToken = new System.Guid(new byte[] {
                    80,
                    55,
                    102,
                    247,
                    0,
                    89,
                    235,
                    69,
                    144,
                    95,
                    120,
                    197,
                    213,
                    55,
                    132,
                    129});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref CToken, out tmpConnectionPoint);
            m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(tmpConnectionPoint));
            // Create the list of sinks
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// Each call adds a separate sink, even for a delegate already subscribed. Adding the same
        /// delegate twice gives two callbacks per event and needs two removes.
        /// </summary>
        public void add_ExeCalZero(_ICaEvents_ExeCalZeroEventHandler handler)
        {
            // Locks on the provider instance, so adds and removes run one at a time against the
            // shared list and connection point.
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_ConnectionPoint == null))
                {
                    this.Init();
                }
                _ICaEvents_SinkHelper sinkHelper = new _ICaEvents_SinkHelper();
                int cookie = 0;
                // Registers the sink with the COM server and gets its cookie. If Advise throws,
                // the sink is never stored and the list is unchanged.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_ExeCalZeroDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Scans sinks from the start and disconnects only the first one whose delegate equals the
        /// handler. An unknown handler leaves everything as it was, and a null list, before any add
        /// or after full cleanup, returns at once.
        /// </summary>
        public void remove_ExeCalZero(_ICaEvents_ExeCalZeroEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((m_aEventSinkHelpers != null))
                {
                    int helperCount = m_aEventSinkHelpers.Count;
                    int index = 0;
                    // Skips the scan when the list is empty.
                    if ((index < helperCount))
                    {
                        while (true)
                        {
                            _ICaEvents_SinkHelper sinkHelper = ((_ICaEvents_SinkHelper)(m_aEventSinkHelpers[index]));
                            if (((sinkHelper.m_ExeCalZeroDelegate != null) 
                                        && (sinkHelper.m_ExeCalZeroDelegate.Equals(handler) != false)))
                            {
                                // The sink leaves the list before Unadvise is called, so it is
                                // gone from the list even if Unadvise throws.
                                m_aEventSinkHelpers.RemoveAt(index);
                                m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // If all the sinks have been unadvised, clean up
                                if ((helperCount > 1))
                                {
                                    // helperCount was taken before the removal, so a value above 1
                                    // means sinks remain. For example, with 3 sinks the list now
                                    // holds 2 and the connection point stays open.
                                    break;
                                }
                                // Reached only when the list held a single sink, now removed. The
                                // connection point's runtime wrapper is released and both fields
                                // are set to null, so the next add calls Init again.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                                break;
                            }
                            // Moves to the next sink, and the loop ends after the last index if
                            // nothing matched.
                            index = (index + 1);
                            if ((index >= helperCount))
                            {
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Only stores the container. The connection point is looked up on the first add, not here.
        /// </summary>
        public _ICaEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Runs Cleanup, then calls GC.SuppressFinalize so the garbage collector does not queue
        /// this object for finalisation.
        /// </summary>
        public void Dispose()
        {
            this.Cleanup();
            GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// Wrapper for the COM class with this CLSID. FCanCreate marks it creatable, so `new
    /// Ca200Class()` creates the COM object.
    /// </summary>
    [ComImport()]
    [Guid("006B0650-AF9A-4EE1-B18F-B5740004D7CE")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    public class Ca200Class : ICa200, Ca200
    {
        
        /// <summary>
        /// Returns the Cas collection, marshalled as a COM interface pointer.
        /// </summary>
        [DispId(1)]
        public virtual extern Cas Cas { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        
        [DispId(2)]
        public virtual extern Ca SingleCa { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        
        /// <summary>
        /// BaudRateVal is optional with a default of 38400. C# callers that omit it get that value
        /// filled in at the call site.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void SetConfiguration([In] int CaNumberVal, [In] [MarshalAs(UnmanagedType.BStr)] string ConnecStringVal, [In] int PortVal, [In] int BaudRateVal = 38400);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void AutoConnect();
    }
    
    /// <summary>
    /// ComSourceInterfaces names _ICaEvents as the outgoing event interface. The list string is
    /// ended by null characters.
    /// </summary>
    [ComImport()]
    [Guid("3B5F9680-00A6-469B-BADE-04C781AAFAA1")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("CA200SRVRLib._ICaEvents\0\0")]
    public class CaClass : ICa, Ca, _ICaEvents_Event, ICaOption
    {
        
        /// <summary>
        /// An extern event whose add and remove the runtime wires to the _ICaEvents source
        /// interface rather than to a DispId.
        /// </summary>
        public virtual extern event _ICaEvents_ExeCalZeroEventHandler ExeCalZero;
        
        [DispId(10)]
        public virtual extern int RemoteMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        
        [DispId(15)]
        public virtual extern Probe SingleProbe { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        public virtual extern void CalZero();

        /// <summary>
        /// newVal is optional and defaults to 0 for callers that omit it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        public virtual extern void Measure([In] int newVal = 0);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern void SetAnalyzerCalMode();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        public virtual extern void Enter();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(21)]
        public virtual extern void SetAnalogRange([In] float Range1Val, [In] float Range2Val);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(24)]
        public virtual extern void SetPWROnStatus();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(35)]
        public virtual extern void ResetAnalyzerCalMode();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(36)]
        public virtual extern void SetLvxyCalMode();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(37)]
        public virtual extern void ResetLvxyCalMode();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(38)]
        public virtual extern void SetAnalyzerCalData(int ColorVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(39)]
        public virtual extern void SetDisplayProbe(int ProbeNumberVal);

        /// <summary>
        /// Takes a colour index plus x, y and Lv float values in a single call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(40)]
        public virtual extern void SetLvxyCalData(int ColorVal, float XVal, float YVal, float LvVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(42)]
        public virtual extern void SetFMAAnalogRange([In] float RangeVal);

        /// <summary>
        /// Returns both ranges through out parameters rather than a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(43)]
        public virtual extern void GetAnalogRange(out float Range1Val, out float Range2Val);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(44)]
        public virtual extern void GetFMAAnalogRange(out float RangeVal);

        /// <summary>
        /// Implements ICaOption.Command. BStr marshalling converts the .NET string to a COM BSTR on
        /// the way in and back on the way out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string Command([In] [MarshalAs(UnmanagedType.BStr)] string CommandVal);
    }
    
    /// <summary>
    /// Wrapper for the collection object. Implementing IEnumerable lets foreach walk the COM
    /// collection.
    /// </summary>
    [ComImport()]
    [Guid("C1F0B433-1841-4330-960E-DB7403635DB3")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CasClass : ICas, Cas, System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard new-enumerator id. The custom marshaler turns the IEnumVARIANT
        /// returned by the server into a .NET IEnumerator.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern System.Collections.IEnumerator GetEnumerator();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void SendMsr();
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void ReceiveMsr();
        
        /// <summary>
        /// SpecialName marks this as the getter of the indexed ItemOfNumber property. It takes a
        /// number and returns the matching Ca object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName]
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern Ca get_ItemOfNumber([In] int CaNumberVal);

        /// <summary>
        /// Sets the ID string for the Ca with the given number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void SetCaID([In] int CaNumberVal, [In] [MarshalAs(UnmanagedType.BStr)] string CaIDVal);
    }
    
    /// <summary>
    /// Dual interface, callable through the vtable or through IDispatch by the DispIds shown.
    /// Because it is ComImport, declaration order fixes the vtable layout, so members must not be
    /// reordered.
    /// </summary>
    [ComImport()]
    [Guid("A930F0DB-F79A-467A-8479-F8369B063B8D")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface ICa
    {
        [DispId(10)]
        int RemoteMode { get; set; }
        
        [DispId(15)]
        Probe SingleProbe { [return: MarshalAs(UnmanagedType.Interface)] get; }
        
        [DispId(17)]
        void CalZero();
        
        /// <summary>
        /// The default of 0 applies to callers that omit newVal.
        /// </summary>
        [DispId(18)]
        void Measure([In] int newVal = 0);
        
        [DispId(19)]
        void SetAnalyzerCalMode();
        
        [DispId(20)]
        void Enter();
        
        [DispId(21)]
        void SetAnalogRange([In] float Range1Val, [In] float Range2Val);
        
        [DispId(24)]
        void SetPWROnStatus();
        
        [DispId(35)]
        void ResetAnalyzerCalMode();
        
        [DispId(36)]
        void SetLvxyCalMode();
        
        [DispId(37)]
        void ResetLvxyCalMode();
        
        [DispId(38)]
        void SetAnalyzerCalData(int ColorVal);
        
        [DispId(39)]
        void SetDisplayProbe(int ProbeNumberVal);
        
        [DispId(40)]
        void SetLvxyCalData(int ColorVal, float XVal, float YVal, float LvVal);
        
        [DispId(42)]
        void SetFMAAnalogRange([In] float RangeVal);
        
        [DispId(43)]
        void GetAnalogRange(out float Range1Val, out float Range2Val);
        
        [DispId(44)]
        void GetFMAAnalogRange(out float RangeVal);
    }
    
    /// <summary>
    /// Top-level interface: it gives access to the Cas collection and the single Ca, and takes
    /// configuration.
    /// </summary>
    [ComImport()]
    [Guid("DB87A8F6-FAF3-433A-B7F3-31BB4D759361")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface ICa200
    {
        [DispId(1)]
        Cas Cas { [return: MarshalAs(UnmanagedType.Interface)] get; }
        
        [DispId(2)]
        Ca SingleCa { [return: MarshalAs(UnmanagedType.Interface)] get; }
        
        /// <summary>
        /// Takes the number, connection string, port and baud rate. The baud rate defaults to 38400
        /// for callers that omit it.
        /// </summary>
        [DispId(3)]
        void SetConfiguration([In] int CaNumberVal, [In] [MarshalAs(UnmanagedType.BStr)] string ConnecStringVal, [In] int PortVal, [In] int BaudRateVal = 38400);
        
        [DispId(4)]
        void AutoConnect();
    }
    
    /// <summary>
    /// FHidden keeps this interface out of type browsers. Command sends one string and returns the
    /// reply as a string.
    /// </summary>
    [ComImport()]
    [Guid("3CBE6157-1D53-4CAE-B4B0-33ACC30E6421")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FHidden)]
    public interface ICaOption
    {
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Command([In] [MarshalAs(UnmanagedType.BStr)] string CommandVal);
    }
    
    /// <summary>
    /// `new` re-declares GetEnumerator so the COM marshalling attributes apply to this declaration
    /// instead of the inherited IEnumerable one.
    /// </summary>
    [ComImport()]
    [Guid("5415C7C6-D982-46EE-BA22-FB6DC1AD5DE0")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface ICas : System.Collections.IEnumerable
    {
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        
        [DispId(6)]
        void SendMsr();
        
        [DispId(7)]
        void ReceiveMsr();

        /// <summary>
        /// Indexed getter for the ItemOfNumber property, returning the Ca for the given number.
        /// </summary>
        [SpecialName]
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Ca get_ItemOfNumber([In] int CaNumberVal);

        [DispId(9)]
        void SetCaID([In] int CaNumberVal, [In] [MarshalAs(UnmanagedType.BStr)] string CaIDVal);
    }
    
    /// <summary>
    /// Per-probe memory operations, including copying data to and from a named file.
    /// </summary>
    [ComImport()]
    [Guid("20EA33BB-6914-465A-B98E-8DBD4E386CD0")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IMemory
    {
        /// <summary>
        /// Looks up by probe ID string and returns three floats through out parameters.
        /// </summary>
        [DispId(3)]
        void GetReferenceColor([In] [MarshalAs(UnmanagedType.BStr)] string ProbeIDVal, out float XVal, out float YVal, out float LvVal);
        
        [DispId(4)]
        void SetChannelID([In] [MarshalAs(UnmanagedType.BStr)] string ChannelIDVal);
        
        /// <summary>
        /// Returns three integers through out parameters for the given probe number.
        /// </summary>
        [DispId(5)]
        void GetMemoryStatus([In] int ProbeNOVal, out int CalProbeSNOVal, out int RefProbeSNOVal, out int CalModeVal);
        
        /// <summary>
        /// Checks data for the probe against the named file and returns the result as an int.
        /// </summary>
        [DispId(6)]
        int CheckCalData([In] int ProbeNOVal, [In] [MarshalAs(UnmanagedType.BStr)] string FileNameVal);
        
        [DispId(7)]
        void CopyToFile([In] int ProbeNOVal, [In] [MarshalAs(UnmanagedType.BStr)] string FileNameVal);
        
        [DispId(8)]
        void CopyFromFile([In] int ProbeNOVal, [In] [MarshalAs(UnmanagedType.BStr)] string FileNameVal);
    }
    
    /// <summary>
    /// Enumerable collection of probes that supports adding by ID, adding all, clearing and
    /// cloning.
    /// </summary>
    [ComImport()]
    [Guid("3EE4760C-B9F3-47B1-953F-F5A2F83FF688")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IOutputProbes : System.Collections.IEnumerable
    {
        [DispId(-4)]
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        
        [DispId(5)]
        void Add([In] [MarshalAs(UnmanagedType.BStr)] string ProbeIDVal);

        [SpecialName]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Probe get_ItemOfNumber([In] int ProbeNumberVal);

        [DispId(7)]
        void AddAll();

        /// <summary>
        /// Returns a new OutputProbes interface pointer produced by the COM object.
        /// </summary>
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        OutputProbes Clone();
        
        [DispId(9)]
        void RemoveAll();
    }
    
    /// <summary>
    /// X, Y and Z are read-only float properties. GetSpectrum takes an int Frequency and returns
    /// one float.
    /// </summary>
    [ComImport()]
    [Guid("B2FDD51E-CBA7-45CE-AF0A-DD962E46B74F")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IProbe
    {
        [DispId(1)]
        float X { get; }
        
        [DispId(2)]
        float Y { get; }
        
        [DispId(3)]
        float Z { get; }
        
        [DispId(37)]
        float GetSpectrum([In] int Frequency);
    }
    
    /// <summary>
    /// Enumerable probe collection with indexed access by number and a setter for a probe's ID.
    /// </summary>
    [ComImport()]
    [Guid("B455EFE8-1576-481C-BAC6-A1C506BF4E81")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    public interface IProbes : System.Collections.IEnumerable
    {
        [TypeLibFunc(TypeLibFuncFlags.FRestricted)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
        
        /// <summary>
        /// Indexed getter for the ItemOfNumber property, returning the Probe for the given number.
        /// </summary>
        [SpecialName]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Probe get_ItemOfNumber([In] int ProbeNumber);

        [DispId(7)]
        void SetProbeID([In] int ProbeNumberVal, [In] [MarshalAs(UnmanagedType.BStr)] string ProbeIDVal);
    }
    
    /// <summary>
    /// Wrapper class for the memory object. It has no TypeLibType flags, unlike Ca200Class, which
    /// is marked FCanCreate.
    /// </summary>
    [ComImport()]
    [Guid("0C0A2E9B-EFA3-4B95-AC32-98B8506F95EF")]
    [ClassInterface(ClassInterfaceType.None)]
    public class MemoryClass : IMemory, Memory
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void GetReferenceColor([In] [MarshalAs(UnmanagedType.BStr)] string ProbeIDVal, out float XVal, out float YVal, out float LvVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void SetChannelID([In] [MarshalAs(UnmanagedType.BStr)] string ChannelIDVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void GetMemoryStatus([In] int ProbeNOVal, out int CalProbeSNOVal, out int RefProbeSNOVal, out int CalModeVal);

        /// <summary>
        /// Forwards to the COM object and returns its int result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern int CheckCalData([In] int ProbeNOVal, [In] [MarshalAs(UnmanagedType.BStr)] string FileNameVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void CopyToFile([In] int ProbeNOVal, [In] [MarshalAs(UnmanagedType.BStr)] string FileNameVal);

        /// <summary>
        /// Passes the probe number and the file name, marshalled as a BSTR, to the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void CopyFromFile([In] int ProbeNOVal, [In] [MarshalAs(UnmanagedType.BStr)] string FileNameVal);
    }
}
