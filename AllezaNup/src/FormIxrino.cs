/*
 * Updates firmware on the devices of a JTAG chain from a Windows Forms window, sending text
 * commands to a native library through ParseCommand and using the FTDI serial interface held in
 * serialinterface. An Update click downloads XML databases, attaches the chain and starts chained
 * BackgroundWorkers: Detect finds the model over the serial debugger, its completion picks and
 * fetches the package, and Extraction's completion fills dgvInformation and starts programming.
 * Program handles one grid row per run and then sets ArgObj.isFinished, after which
 * timerForIcon_Tick starts the next row or resets the UI. The UI thread, the workers and the
 * terminal polling thread all share ArgObj, serialinterface and mConfig.
 */
#region using directives
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.XPath;
using FTD2XX_NET;
using Microsoft.Win32;
using System.Diagnostics;
using System.ComponentModel;
using Alleza;
using Alleza.UILibrary;
using Alleza.ThreadSafe;
using Alleza.util.ANSI;
using Alleza.Nup.Properties;
#endregion

namespace Alleza.Nup
{
    public class FormIxrino : Form, IJTAGRescan, IOpenable, IProgramable, ISetAutomode, ISetManualmode, IRead
    {
        #region constant definition
        /// <summary>
        /// Number of EnterDebugger attempts in each retry loop; when a loop's counter ends equal to
        /// this value, every attempt failed, and the callers test for exactly that.
        /// </summary>
        private const ushort ENTER_DEBUGGER_RETRY = 2;

        /// <summary>
        /// Number of ParseVersion("ver\r") attempts during detection; as above, a counter equal to
        /// this value after the loop means all attempts failed.
        /// </summary>
        private const byte PARSE_VERSION_RETRY = 2;
        /// <summary>
        /// Win32 edit-control message that sets tab stops, sent by SetTabSize to rtbLog.
        /// </summary>
        private const int EM_SETTABSTOPS = 0x00CB;

        /// <summary>
        /// Every [DllImport] of this library binds to this file name, so the DLL must be found by
        /// the loader on the first native call, which happens in FormIxrino_Load.
        /// </summary>
        private const string DLLNAME = "NSOpenOCD.dll";

        /// <summary>
        /// Compared with the first word of the window title to choose which model XML files
        /// DownloadDB fetches and which model file the Detect worker searches.
        /// </summary>
        private const string NUPSTRING = "Nup";
        /// <summary>
        /// UPOPTION plus serialinterface.OEM forms the "U=&lt;oem&gt;" query part; XMLNUPOPTION
        /// appends "&amp;C=M" to it when the model XML is requested.
        /// </summary>
        private const string UPOPTION = "U=";
        private const string XMLNUPOPTION = "&C=M";
        /// <summary>
        /// Complete query strings, each naming one OEM model list, appended as they are to the
        /// query script URL in DownloadDB.
        /// </summary>
        private const string MODELVELVITOREMOTKEYNAME = "U=velvito&C=M";
        private const string MODELBOLANDREMOTKEYNAME = "U=ralrerio&C=M";
        private const string MODELORIONREMOTKEYNAME = "U=dravonix&C=M";
        private const string MODELIXRINOREMOTKEYNAME = "U=ixrino&C=M";
        /// <summary>
        /// Not sent to the server: DownloadFilefromSelrerex treats this option as a flag and
        /// requests mConfig.DeviceXmlName directly instead of calling the query script.
        /// </summary>
        private const string DEVICEREMOTENAME = "deviceDB";
        /// <summary>
        /// Query script appended to mConfig.WebServerAddr; the option string follows the '?'.
        /// </summary>
        private const string WEBQUERYSCRIPT = "GetXml.aspx?";
        /// <summary>
        /// Release-list query: "C=R&amp;T=" + model + "&amp;R=" + release option, e.g. model "M1"
        /// with RTM gives "C=R&amp;T=M1&amp;R=RTM".
        /// </summary>
        private const string PACKAGEREMOTNAME = "C=R&T=";
        private const string MODELSERVERSERIALOEM = "&R=";
        /// <summary>
        /// XPath whose "date" attribute DownloadDB reads from each downloaded XML; NUPCONDITION is
        /// the namespace argument passed to GetAttribute.
        /// </summary>
        private const string PACKAGEROOT = "/DOC";
        private const string DATEATTRIBUTE = "date";
        private const string NUPCONDITION = "";

        /// <summary>
        /// Target, flash bank and chip names exactly as the native command library and the device
        /// XML know them; they are matched as strings, so spelling must agree with those sources.
        /// </summary>
        private const string STR9 = "str911fam46";
        private const string STR9CPU = "str911fam46_cpu";
        private const string STR9VERSIONBANK = "flash1";
        private const string FLASH0 = "flash0";
        /// <summary>
        /// Address and size that ReadMemoryAsTemp dumps from the version flash bank into
        /// mConfig.ModelDescrptionPath.
        /// </summary>
        private const string MODELSAVINGSTARTADDRESS = "0x00100000";
        private const string MODELSAVINGSIZE = "0x400";

        /// <summary>
        /// Loader bitstream file names; backgroundWorker_Read_DoWork compares ArgObj.TargetMCU with
        /// them and then passes the same name, prefixed with mConfig.DefaultXmlPath, as the loader
        /// file.
        /// </summary>
        private const string TARGETENAME_XC3S200 = "xc3s200anft256.loader.bit";
        private const string TARGETENAME_XC6SLX25 = "xc6slx25t3csg324c.loader.bit";
        private const string TARGETNAME_XC6_150 = "xc6slx150t3fgg676c.loader.bit";

        /// <summary>
        /// File extensions compared with the grid's file-type cell to choose the programming path
        /// and to count progress actions.
        /// </summary>
        private const string XSVFEXT = "xsvf";
        private const string POFEXT = "pof";
        private const string BINEXT = "bin";
        private const string BITEXT = "bit";

        /// <summary>
        /// Placeholder texts written into grid cells; MINVERSION is the version string that
        /// RefreshdgvInformation and VerifyZipfile treat as "no version known".
        /// </summary>
        private const string DEFAULTNULLVERSION = "Unknown";
        private const string DEFAULTCODEV = "ready";
        private const string MINVERSION = "0.0.0.0";
        private const string STR9DEFAULTVERSION = "unknown";

        /// <summary>
        /// PropertyGrid labels that propertyGridNup_PropertyValueChanged switches on; they must
        /// match the property names shown for serialinterface and its taps.
        /// </summary>
        private const string JTAGIMAGEFILE = "ImageFile";
        private const string JTAGENABLED = "Enabled";
        private const string NSSERIALOEM = "OEM";
        private const string SERIALISOPEN = "IsRS232Open";

        /// <summary>
        /// Argument prefix passed to nz.exe ahead of the quoted archive path when
        /// backgroundWorker_Extraction_DoWork unpacks a package.
        /// </summary>
        private const string ZIPTOOLCOMMAND = "x -y -otemp";

        /// <summary>
        /// Column Name values used to index dgvInformation cells; the columns themselves are
        /// created in InitializeComponent in this order: status, file, target, type, result,
        /// detect, latest, remark, tap position, checked.
        /// </summary>
        private const string CNAME_STATUS = "ColStatus";
        private const string CNAME_FILE = "ColFile";
        private const string CNAME_TARGETNAME = "ColTargetName";
        private const string CNAME_FILETYPE = "ColFileType";
        private const string CNAME_RESULT = "ColResult";
        private const string CNAME_DETECT = "ColDetect";
        private const string CNAME_LATEST = "ColLatest";
        private const string CNAME_REMARK = "ColRemark";
        private const string CNAME_TAPPOSITION = "ColTapPosition";
        private const string CNAME_CHECKED = "ColChecked";

        /// <summary>
        /// True while programming runs; timerForIcon_Tick rotates the label1 icon only while it is
        /// set, and ActivateControl sets and clears it.
        /// </summary>
        private bool IsRun = false;
        #endregion

        #region Global variables definition

        //declare global
        public ArgumentObj ArgObj = new ArgumentObj();

        public int previouslenght = 0;

        /// <summary>
        /// Log file writer opened in FormIxrino_Load and closed last in FormIxrino_FormClosing; Log
        /// writes a timestamped line to it and flushes each time.
        /// </summary>
        public System.IO.StreamWriter mErrorReport;

        /// <summary>
        /// Decides whether InitOutLog clears rtbLog and sends "set verbose 0". Load calls it with
        /// true and then clears it, bttnUpdate_Click and checkBoxManual_CheckedChanged set it true
        /// after their call, so the first click after start leaves the log, and later clicks clear
        /// it.
        /// </summary>
        private static bool FirstIssued = true;

        /// <summary>
        /// Backing field of IsDebugMode, set by the constructor for mode "debug" and read in
        /// FormIxrino_Load to show the property grid.
        /// </summary>
        bool mIsDebugMode = false;

        /// <summary>
        /// Result of the last AttachChain; DetachChain clears it. Callers detach first when it is
        /// set so every attach starts from a released chain.
        /// </summary>
        bool IsAttached = false;

        /// <summary>
        /// Set just before backgroundWorker_Program starts; backgroundWorker_Reboot_DoWork reports
        /// the seconds elapsed since this moment.
        /// </summary>
        DateTime ReferenceStartTime;

        /// <summary>
        /// The delegates passed to the native library are kept in fields so the garbage collector
        /// does not collect them while native code still holds their function pointers.
        /// </summary>
        CallBackPrintLogForDll mPrintLogForDLL;

        CallBackPrintLogForWriteFlash mPrintLogForWriteFlash;

        /// <summary>
        /// Terminal polling thread started by ActivateANSIDecoder; its loop never exits by itself,
        /// so FormIxrino_FormClosing aborts and joins it.
        /// </summary>
        Thread mTerminalthread;
        bool mProgramAutoMode = false;

        /// <summary>
        /// XML database state shared by every step: file paths, the server address, model and
        /// package lists, and the current release option.
        /// </summary>
        public ConfigXml mConfig = new ConfigXml();

        /// <summary>
        /// Set when comboBoxVersion_SelectedIndexChanged finds the chosen version in the release
        /// XML; the Detect completion then uses selectedPackage instead of the database package
        /// name and clears this flag.
        /// </summary>
        public bool isConfirmed = false;

        /// <summary>
        /// Package file name taken from the last '/' segment of the chosen release's "filename"
        /// attribute.
        /// </summary>
        string selectedPackage = null;

        /// <summary>
        /// Help text built in shellControl1_Load and returned by GetHelpText; it stays null until
        /// the shell control has loaded.
        /// </summary>
        string helpText = null;

        /// <summary>
        /// Serial and chain state shared between the UI thread, the background workers and the
        /// terminal polling thread; the property grid edits it directly in debug mode.
        /// </summary>
        public SerialInterface serialinterface = new SerialInterface();

        public bool detailenable = true;

        public enum ProgramErrors : int
        {
            /// <summary>
            /// OK takes 0 as the first member and the next five take 1 through 5 in order; callers
            /// test for OK, so moving it would change what success means.
            /// </summary>
            OK,
            UserCancel,
            FPGAFail,
            MCUFail,
            TargetNotDefined,
            FlashBankNotDefined,
            /// <summary>
            /// ParseCommand's return value is cast straight to this enum, so these negative members
            /// must keep the numbers the native library returns; AttachChain tests
            /// ERROR_JTAG_CONNECTION_FAIL (-111) after the chain scan.
            /// </summary>
            ERROR_JTAG_INIT_FAILED = -100,			/* includes cause in log */
            ERROR_JTAG_INVALID_INTERFACE = -101,	/* specified when connecting */
            ERROR_JTAG_NOT_IMPLEMENTED = -102,		/* parport accesses */
            ERROR_JTAG_TRST_ASSERTED = -103,		/* reset of adapter/cable/scan chain */
            ERROR_JTAG_QUEUE_FAILED = -104,
            ERROR_JTAG_NOT_STABLE_STATE = -105,
            ERROR_JTAG_DEVICE_ERROR = -107,
            ERROR_JTAG_STATE_INVALID = -108,
            ERROR_JTAG_TRANSITION_INVALID = -109,
            ERROR_JTAG_INIT_SOFT_FAIL = -110,
            ERROR_JTAG_CONNECTION_FAIL = -111,
            UNKNOWN = 255
        }

        /// <summary>
        /// Selects which outputs DisplayStatus updates. The values look like bit flags, but
        /// DisplayStatus matches them exactly, so Progress_Info_DebugSave (3, DebugSave plus
        /// Progress) is its own case that also writes the status row, and Default (0xFF) updates
        /// nothing.
        /// </summary>
        public enum LogLevels
        {
            DebugSave = 0x000001,
            Progress = 0x000002,
            Progress_Info_DebugSave = 0x000003,
            User = 0x000004,
            Default = 0x0000FF
        }

        public enum ModelSelections
        {
            DiagSelection = 0,
            NeedManualSelection = 1,
            ManualSelction = 2
        }

        public enum DBs
        {
            localDB = 0,
            WebDB = 1
        }

        /// <summary>
        /// DownloadFilefromSelrerex and DownloadDB return only OK or WebException; any other
        /// exception is wrapped with the method name and rethrown rather than turned into a code.
        /// </summary>
        public enum DownloadErrors
        {
            OK = 0,
            FileNotFoundException = 1,
            ArgumentOutOfRangeException = 2,
            WebException = 3,
            Exception = 255
        }

        /// <summary>
        /// Result of QueryModel: DBException for any database error or an empty model list,
        /// DETECTError when no model name is set but the list has entries, OK when package, model
        /// and device information were all read.
        /// </summary>
        public enum QueryErrors
        {
            OK = 0,
            DBException = 1,
            DETECTError = 2,
            MANUAL_OK = 3
        }

        /// <summary>
        /// Stored in ArgObj.modes. Auto makes RefreshdgvInformation and GetFileinfo consult the
        /// model's package file list; Manual stops RefreshdgvInformation after it writes the result
        /// cell, and GetFileinfo returns null.
        /// </summary>
        public enum UpdateOptions
        {
            Auto = 0,
            Manual = 1
        }

        /// <summary>
        /// nz.exe exit codes are cast straight to this enum, so an exit code not listed here shows
        /// as its number in status messages; UserStop is produced by VerifyZipfile, not by the
        /// tool.
        /// </summary>
        public enum ZipErrors
        {
            OK = 0,
            Warning = 1,
            ErrorFatal = 2,
            Command = 7,
            Memory = 8,
            Unknown = 99,
            UserStop = 255
        }

        /// <summary>
        /// One instance, ArgObj, carries the state of the whole update run; it is passed to every
        /// worker, but the worker handlers read the ArgObj field itself, so all steps see the same
        /// object. The form compares modelSelections and dbOptions with the enums nested here.
        /// </summary>
        public class ArgumentObj
        {
            public string ShellCommand;
            public string FileName;
            public string TargetMCU;
            public string Flash;
            public string StartAddress;
            public string Size;
            /// <summary>
            /// Row of dgvInformation the Program worker handles next; the Program completion
            /// increments it, and setting it to the row count makes the next timer tick reset the
            /// UI instead of programming.
            /// </summary>
            public ushort Index;
            /// <summary>
            /// Progress is spread over CountOfActions steps of 100 each; IndexOfCurrentAction
            /// counts the steps already done (see CallBackFlashWrite).
            /// </summary>
            public int CountOfActions;
            public int IndexOfCurrentAction;
            /// <summary>
            /// Raised by workers and handlers when a step ends; timerForIcon_Tick consumes it,
            /// starts the next row or resets the UI, and clears it.
            /// </summary>
            public bool isFinished;
            /// <summary>
            /// Result of the last extraction; as an enum field it starts at ZipErrors.OK (0), so a
            /// run that skips extraction keeps whatever value an earlier run left.
            /// </summary>
            public ZipErrors ExtractionStatus;
            public UpdateOptions modes;
            public DBs dbOptions;
            public ModelSelections modelSelections;

            /// <summary>
            /// A new object starts in automatic detection with the web database selected; the
            /// Program completion puts these two values back after every row.
            /// </summary>
            public ArgumentObj()
            {
                dbOptions = DBs.WebDB;
                modelSelections = ModelSelections.DiagSelection;
            }

            public enum DBs
            {
                localDB = 0,
                WebDB = 1
            }

            public enum ModelSelections
            {
                DiagSelection = 0,
                NeedManualSelection = 1,
                ManualSelction = 2
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FTC_INPUT_OUTPUT_PINS
        {
            // Required input variables
            public bool bPin0LowHighState;	            // False = Low, True = High.
            public bool bPin0InputOutputState;	        // False = Input, True = Output.
            public bool bPin1LowHighState;	            // False = Low, True = High.
            public bool bPin1InputOutputState;	        // False = Input, True = Output.
            public bool bPin2LowHighState;	            // False = Low, True = High.
            public bool bPin2InputOutputState;	        // False = Input, True = Output.
            public bool bPin3LowHighState;	            // False = Low, True = High.
            public bool bPin3InputOutputState;	        // False = Input, True = Output.
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FTC_LOW_HIGH_PINS
        {
            public bool bPin0LowHighState;	            // False = Low, True = High.
            public bool bPin1LowHighState;	            // False = Low, True = High.
            public bool bPin2LowHighState;	            // False = Low, True = High.
            public bool bPin3LowHighState;	            // False = Low, True = High.
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FTH_INPUT_OUTPUT_PINS
        {
            // Required input variables
            public bool bPin0LowHighState;	            // False = Low, True = High.
            public bool bPin0InputOutputState;	        // False = Input, True = Output.
            public bool bPin1LowHighState;	            // False = Low, True = High.
            public bool bPin1InputOutputState;	        // False = Input, True = Output.
            public bool bPin2LowHighState;	            // False = Low, True = High.
            public bool bPin2InputOutputState;	        // False = Input, True = Output.
            public bool bPin3LowHighState;	            // False = Low, True = High.
            public bool bPin3InputOutputState;	        // False = Input, True = Output.
            public bool bPin4LowHighState;	            // False = Low, True = High.
            public bool bPin4InputOutputState;	        // False = Input, True = Output.
            public bool bPin5LowHighState;	            // False = Low, True = High.
            public bool bPin5InputOutputState;	        // False = Input, True = Output.
            public bool bPin6LowHighState;	            // False = Low, True = High.
            public bool bPin6InputOutputState;	        // False = Input, True = Output.
            public bool bPin7LowHighState;	            // False = Low, True = High.
            public bool bPin7InputOutputState;	        // False = Input, True = Output.
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FTH_LOW_HIGH_PINS
        {
            public bool bPin0LowHighState;	            // False = Low, True = High.
            public bool bPin1LowHighState;	            // False = Low, True = High.
            public bool bPin2LowHighState;	            // False = Low, True = High.
            public bool bPin3LowHighState;	            // False = Low, True = High.
            public bool bPin4LowHighState;	            // False = Low, True = High.
            public bool bPin5LowHighState;	            // False = Low, True = High.
            public bool bPin6LowHighState;	            // False = Low, True = High.
            public bool bPin7LowHighState;	            // False = Low, True = High.
        }

        #endregion

        #region constructor
        /// <summary>
        /// InitializeComponent must run before SetTabSize, which needs rtbLog.Handle. The "debug"
        /// mode only sets the flag here; FormIxrino_Load reads it to decide whether the property
        /// grid and terminal log are shown.
        /// </summary>
        public FormIxrino(string mode)
        {
            InitializeComponent();
            SetTabSize(8);
            if (mode == "debug")
            {
                IsDebugMode = true;
            }
        }
        #endregion

        #region Form Event Handlings
        private void FormIxrino_Load(object sender, EventArgs e)
        {
            string[] set = { ".", " " };

            // Parse assembly version.
            string[] v = ProductVersion.Split(set, StringSplitOptions.RemoveEmptyEntries);

            Text += " Ver" + v[0] + "." + v[1] + "." + v[2];

            comboBoxVersion.Enabled = false;
            comboBoxModelList.Enabled = false;
            checkBoxManual.Enabled = true;

            // Setting the maximum size first makes bttnDetail_Click take its collapse branch, so
            // the window opens in the compact MinimumSize layout.
            this.Size = MaximumSize;
            bttnDetail_Click(this, null);

            // The first word of the title, before " Ver...", is the OEM key; the same word also
            // selects the "Nup" behaviour in DownloadDB and the Detect worker.
            serialinterface.SetOEM(Text.Split(new char[] { ' ' })[0]);
            serialinterface.mMainMCU = STR9CPU;
            // XPath that selects the MODEL elements of the MODEL_DB whose series attribute equals
            // the OEM; propertyGridNup_PropertyValueChanged rebuilds it when the OEM changes.
            mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM + "']/MODEL";

            // Create Error report log 
            try
            {
                // The log file name follows the full title including the version suffix, e.g.
                // "<oem> Ver1.4.2.log.txt" in the startup folder; the old file is deleted so each
                // run starts a fresh log.
                if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + "\\" + Text + ".log.txt"))
                {
                    System.IO.File.Delete(System.Windows.Forms.Application.StartupPath + "\\" + Text + ".log.txt");
                }
            }
            catch (Exception)
            {
                mErrorReport = new StreamWriter(Stream.Null); // the old log cannot be removed (held open or read-only): this run keeps no log
            }
            // Opens the log only when the delete branch did not already assign the null-stream
            // writer.
            if (mErrorReport == null) mErrorReport = System.IO.File.AppendText(System.Windows.Forms.Application.StartupPath + "\\" + Text + ".log.txt");
            OperatingSystem os = Environment.OSVersion;
            Log("OS -->" + os.Platform.ToString() + ":" + os.Version.ToString(), mErrorReport);

            // Initialize delegates
            mPrintLogForDLL = new CallBackPrintLogForDll(CallBackPrintLogDll);
            mPrintLogForWriteFlash = new CallBackPrintLogForWriteFlash(CallBackFlashWrite);
            if (IsDebugMode)
            {
                propertyGridNup.SelectedObject = serialinterface;
                propertyGridNup.Dock = DockStyle.Fill;
                splitContainerPropertryGridNup.Panel2Collapsed = false;
            }
            else
            {
                propertyGridNup.Visible = false;
                rtbLog.Visible = false;
            }

            // False hides the target, type, result, remark and tap-position columns of
            // dgvInformation for the start screen.
            InitializeTable(false);
            FirstIssued = true;
            InitOutLog(FirstIssued);
            FirstIssued = false;
            // Callback registration, the terminal thread and auto mode all depend on the serial
            // interface opening; on failure only a warning is shown and none of them start.
            if (serialinterface.InitNS24() == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                AddLogCallback(mPrintLogForDLL);
                AddProgressCallback(mPrintLogForWriteFlash);
                ActivateANSIDecoder();
                SetAutomode();
                propertyGridNup.Refresh();
            }
            else
            {
                MessageBox.Show("Fail to open serial port!\rPlease, check if service module is correctly installed.", "Warning");
            }
        }

        /// <summary>
        /// Order matters: the native log callback is removed first so the library no longer calls
        /// into the closing form, the polling thread is stopped, and the log writer is closed last
        /// because DetachChain still writes status lines to it through DisplayStatus.
        /// </summary>
        private void FormIxrino_FormClosing(object sender, FormClosingEventArgs e)
        {

            RemoveLogCallback(mPrintLogForDLL);
            if (mTerminalthread != null)
            {
                mTerminalthread.Abort();
                mTerminalthread.Join();
            }
            DeactivateRS232();
            DetachChain();
            mErrorReport.Close();
        }

        /// <summary>
        /// As an MDI child the form only clears the parent's reference; as a stand-alone window it
        /// kills the whole process, which also ends any worker still running.
        /// </summary>
        private void FormIxrino_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (this.MdiParent != null)
            {
                (this.MdiParent as FormIDEMDIParent).childFormNumber = null;
                return;
            }
            Process myProcess = Process.GetCurrentProcess();
            myProcess.Kill();
        }
        #endregion

        #region properties
        public bool IsDebugMode
        {
            get { return mIsDebugMode; }
            set { mIsDebugMode = value; }
        }
        #endregion

        #region DLL import
        //Terminal 
        [DllImport(DLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern void AddLogCallback(CallBackPrintLogForDll callback);
        [DllImport(DLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern void RemoveLogCallback(CallBackPrintLogForDll callback);
        //OpenOCD            
        [DllImport(DLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern ProgramErrors ParseCommand(int argc, string args);
        /// <summary>
        /// GetTapCount and GetTapbyPos expose the chain found by "set tap scan"; positions run from
        /// 0 to count - 1, and the returned pointer is turned into a jtag_tap by
        /// jtag_tap.ptrTojtag_tap.
        /// </summary>
        [DllImport(DLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTapCount();
        [DllImport(DLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetTapbyPos(int pos);
        [DllImport(DLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetTapbyDottedName(int pos);
        [DllImport(DLLNAME, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr AddProgressCallback(CallBackPrintLogForWriteFlash callback);
        /// <summary>
        /// Two SendMessage overloads; the one taking Int32[] is used by SetTabSize so the tab-stop
        /// array is marshalled as a pointer in lParam.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, Int32[] lParam);
        //To Dermine if the network is connecteed or not
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);
        #endregion

        #region callback function
        /// <summary>
        /// CallBackPrintLogForDll and CallBackPrintLogForWriteFlash match signatures the native
        /// library calls back with; their parameter lists must not change while the library is the
        /// same.
        /// </summary>
        public delegate void CallBackPrintLog(int value, string msg, LogLevels levels);

        public delegate void CallBackPrintLogForWriteFlash(int pg, string msg);

        public delegate void CallBackParseTerminal(ArrayList charset);

        public delegate void CallBackActivateControl(bool state);

        public delegate void CallBackCheckedVersion(bool bReceive);

        public delegate void CallBackDisplayStatus(string msg);

        public delegate void CallBackRefreshControl(int row, string result);

        public delegate void CallBackPrintLogForDll(IntPtr priv, string file, int line, string function, string msg);

        /// <summary>
        /// The polling thread is created as a foreground thread and loops forever, so it must be
        /// aborted on close or the process would not end by itself.
        /// </summary>
        public void ActivateANSIDecoder()
        {
            mTerminalthread = new Thread(new ThreadStart(PollMessage));
            mTerminalthread.Start();
        }

        public static void Log(string logMessage, TextWriter w)
        {
            // WriteLine already ends the line, so each entry ends in "\r" plus the newline; the
            // flush after every line keeps the file complete even when the process is killed.
            w.WriteLine("{0} :{1}\r", DateTime.Now.ToString(), logMessage);
            w.Flush();
        }

        private void CallBackFlashWrite(int ipg, string msg)
        {
            // A count of zero is raised to 1 so the division below cannot divide by zero, e.g.
            // during a memory read started with no counted actions.
            if (ArgObj.CountOfActions == 0)
            {
                ArgObj.CountOfActions = 1;
            }
            // Overall percent = (ipg + IndexOfCurrentAction * 100) / CountOfActions. With 4
            // actions, two already done and ipg 50: (50 + 200) / 4 = 62. Values over 100 are
            // clamped to 100.
            if (((ipg + ArgObj.IndexOfCurrentAction * 100)) / ArgObj.CountOfActions <= 100)
            {
                dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = (ipg + ArgObj.IndexOfCurrentAction * 100) / ArgObj.CountOfActions);
            }
            else
            {
                dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = 100);
            }
            // A step reaching 100 moves the base of the next step's progress up by one action.
            if (ipg == 100)
            {
                ArgObj.IndexOfCurrentAction++;
            }
            // The native message goes to the status row; these callbacks arrive on the library's
            // thread, so every control update goes through InvokeIfNeeded.
            dgvStatus.InvokeIfNeeded(() => dgvStatus.Rows[0].Cells[0].Value = msg);

            //when it is done, row cell are filled
            if (dgvInformation.RowCount != 0)
            {
                // The per-row progress shows the raw percent of the current step in the status
                // cell of the row being programmed, only when the grid has rows.
                dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[ArgObj.Index].Cells["ColStatus"].Value = ipg);
            }
        }

        private void CallBackPrintLogDll(IntPtr priv, string file, int line, string function, string msg)
        {
            // A null message from the library is used as a request to clear the terminal view;
            // every other message goes to the terminal buffer, where the polling thread paints it,
            // and to the log file.
            if (msg == null)
            {
                rtbLog.InvokeIfNeeded(() => rtbLog.Clear());
            }
            else
            {
                serialinterface.AddString(msg);
                Log(msg, mErrorReport);
            }
        }

        /// <summary>
        /// Only a true argument clears the terminal and sends "set verbose 0" to the library; false
        /// does nothing (see FirstIssued).
        /// </summary>
        private void InitOutLog(bool update)
        {
            if (update)
            {
                rtbLog.Clear();
                string cmd = "set verbose 0";
                ParseCommand(cmd.Length, cmd);
            }
        }

        /// <summary>
        /// Safe to call from any thread because each control update is marshalled with
        /// InvokeIfNeeded. DebugSave writes only to the terminal buffer and the log, Progress only
        /// moves the bar, User writes the status row plus terminal and log.
        /// </summary>
        private void DisplayStatus(int value, string msg, LogLevels levels)
        {
            switch (levels)
            {
                case LogLevels.DebugSave:
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                case LogLevels.Progress:
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = value);
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Update());
                    break;
                case LogLevels.Progress_Info_DebugSave:
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = value);
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Update());
                    dgvStatus.InvokeIfNeeded(() => dgvStatus.Rows[0].Cells[0].Value = msg);
                    dgvStatus.InvokeIfNeeded(() => dgvStatus.Update());
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                case LogLevels.User:
                    dgvStatus.InvokeIfNeeded(() => dgvStatus.Rows[0].Cells[0].Value = msg);
                    dgvStatus.InvokeIfNeeded(() => dgvStatus.Update());
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                case LogLevels.Default:
                    break;
                default:
                    break;
            }
        }

        private DownloadErrors DownloadFilefromSelrerex(string filename, string option)
        {
            // The file is stored under mConfig.DefaultXmlPath with the given name, replacing any
            // earlier copy; FileMode.CreateNew below would throw if the delete were skipped.
            string saveFilePath = mConfig.DefaultXmlPath + filename;
            try
            {
                if (System.IO.File.Exists(saveFilePath))
                {
                    System.IO.File.Delete(saveFilePath);
                }
                DisplayStatus(0, String.Format("Downloading {0} from server....", filename), LogLevels.User);
                using (System.IO.FileStream newFile = new System.IO.FileStream(saveFilePath, System.IO.FileMode.CreateNew))
                {
                    System.IO.BinaryWriter w = new System.IO.BinaryWriter(newFile);
                    System.Net.HttpWebRequest reader;

                    // URL choice: the device database is fetched directly as WebServerAddr +
                    // DeviceXmlName; every other option is sent to the query script, e.g.
                    // WebServerAddr + "GetXml.aspx?" + "U=ixrino&C=M".
                    if (option == DEVICEREMOTENAME)
                    {
                        reader = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(
                        mConfig.WebServerAddr + mConfig.DeviceXmlName);
                    }
                    else
                    {
                        reader = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(
                        mConfig.WebServerAddr + WEBQUERYSCRIPT + option);
                    }

                    // Timeout in milliseconds, i.e. three minutes for the response to start.
                    reader.Timeout = 180000;
                    System.IO.Stream s = reader.GetResponse().GetResponseStream();
                    Byte[] buf = new Byte[1024];
                    int count = 0;
                    // Copies the response in 1024-byte blocks until Read returns 0 at the end of
                    // the stream.
                    while ((count = s.Read(buf, 0, buf.Length)) > 0)
                    {
                        newFile.Write(buf, 0, count);
                    }
                    newFile.Close();
                    w.Close();

                }
            }
            catch (System.Net.WebException)
            {
                // Network failures become a return code with a user message; any other failure,
                // such as a locked file, is wrapped and rethrown to the caller.
                DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
                return DownloadErrors.WebException;
            }
            catch (System.Exception ex)
            {
                throw new Exception("DownloadFilefromSelrerex", ex);
            }
            return DownloadErrors.OK;
        }

        /// <summary>
        /// Downloads the release databases in a fixed order: package XML, then model XML files,
        /// then the device XML. Each is loaded right away to show its "date" attribute, which also
        /// throws on a malformed file; the first failing download ends the method with its code.
        /// </summary>
        private DownloadErrors DownloadDB()
        {
            DownloadErrors error;
            XmlDocument doc = new XmlDocument();
            // XmlResolver is cleared so loading a downloaded file does not fetch external
            // resources it refers to.
            doc.XmlResolver = null;
            string date;
            DisplayStatus(0, "Download release information...\n\r", LogLevels.DebugSave);
            try
            {
                if (!Directory.Exists(mConfig.DefaultXmlPath))
                {
                    Directory.CreateDirectory(mConfig.DefaultXmlPath);
                }
                // The package query has no option when the title's first word is "Nup", and
                // "U=<oem>" for any other title.
                if (((error = DownloadFilefromSelrerex(mConfig.PackageXmlName, Text.Split(new char[] { ' ' })[0] == NUPSTRING ? "" : UPOPTION + serialinterface.OEM)) != DownloadErrors.OK))
                {
                    return error;
                }

                doc.Load((mConfig.DefaultXmlPath + mConfig.PackageXmlName));
                date = doc.DocumentElement.CreateNavigator().Select(PACKAGEROOT).Current.GetAttribute(DATEATTRIBUTE, NUPCONDITION);
                DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                //Model xml should be downloaded for Nup. but unnecessary for other application
               
                switch (Text.Split(new char[] { ' ' })[0])
                {
                    // The "Nup" title needs the general model XML and the four OEM-specific model
                    // lists that the Detect worker searches; any other title only needs the
                    // general model XML.
                    case NUPSTRING:
                        // to update model xml's date 
                        if (((error = DownloadFilefromSelrerex(mConfig.ModelXmlName, UPOPTION + serialinterface.OEM + XMLNUPOPTION)) != DownloadErrors.OK))
                        {
                            return error;
                        }
                        doc.Load((mConfig.DefaultXmlPath + mConfig.ModelXmlName));
                        date = doc.DocumentElement.CreateNavigator().Select(PACKAGEROOT).Current.GetAttribute(DATEATTRIBUTE, NUPCONDITION);
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);

                        // Download and display Velvito model list
                        if (((error = DownloadFilefromSelrerex(mConfig.MarsahllModelXmlName, MODELVELVITOREMOTKEYNAME))) != DownloadErrors.OK)
                        {
                            return error;
                        }
                        doc.Load((mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName));
                        date = doc.DocumentElement.CreateNavigator().Select(PACKAGEROOT).Current.GetAttribute(DATEATTRIBUTE, NUPCONDITION);
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);

                        // Download and display Ralrerio model list
                        if ((error = DownloadFilefromSelrerex(mConfig.RalrerioModelXmlName, MODELBOLANDREMOTKEYNAME)) != DownloadErrors.OK)
                        {
                            return error;
                        }
                        doc.Load((mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName));
                        date = doc.DocumentElement.CreateNavigator().Select(PACKAGEROOT).Current.GetAttribute(DATEATTRIBUTE, NUPCONDITION);
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);

                        // Download and display Dravonix model list
                        if ((error = DownloadFilefromSelrerex(mConfig.DravonixModelXmlName, MODELORIONREMOTKEYNAME)) != DownloadErrors.OK)
                        {
                            return error;
                        }
                        doc.Load((mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName));
                        date = doc.DocumentElement.CreateNavigator().Select(PACKAGEROOT).Current.GetAttribute(DATEATTRIBUTE, NUPCONDITION);
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);

                        // Download and display Ixrino model list
                        if ((error = DownloadFilefromSelrerex(mConfig.IxrinoModelXmlName, MODELIXRINOREMOTKEYNAME)) != DownloadErrors.OK)
                        {
                            return error;
                        }
                        doc.Load((mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName));
                        date = doc.DocumentElement.CreateNavigator().Select(PACKAGEROOT).Current.GetAttribute(DATEATTRIBUTE, NUPCONDITION);
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        break;
                    default:
                        if (((error = DownloadFilefromSelrerex(mConfig.ModelXmlName, UPOPTION + serialinterface.OEM + XMLNUPOPTION)) != DownloadErrors.OK))
                        {
                            return error;
                        }
                        doc.Load((mConfig.DefaultXmlPath + mConfig.ModelXmlName));
                        date = doc.DocumentElement.CreateNavigator().Select(PACKAGEROOT).Current.GetAttribute(DATEATTRIBUTE, NUPCONDITION);
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        break;
                }               

                // The device XML is needed by BuildTap and BuildTarget to map chip ID codes and
                // targets when the chain is attached.
                if ((error = DownloadFilefromSelrerex(mConfig.DeviceXmlName, DEVICEREMOTENAME)) != DownloadErrors.OK)
                {
                    return error;
                }
                doc.Load((mConfig.DefaultXmlPath + mConfig.DeviceXmlName));
                date = doc.DocumentElement.CreateNavigator().Select(PACKAGEROOT).Current.GetAttribute(DATEATTRIBUTE, NUPCONDITION);
                DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
            }
            catch (System.Exception ex)
            {
                throw new Exception("DownloadDB", ex);
            }
            DisplayStatus(0, "Release information is successfully downloaded.\n\r", LogLevels.User);
            // Marked only after every file downloaded and parsed, so a partial download leaves the
            // flag as it was.
            mConfig.IsExistXML = true;
            return DownloadErrors.OK;
        }

        private void UpdateModelList(bool state)
        {
            // False returns at once, so everything below runs with state true.
            if (!state)
            {
                return;
            }
            // Collects the ID code of every tap found on the chain; mConfig.CreateModelListByChain
            // turns them into the list of models that contain that chain.
            string[] modelid = new string[serialinterface.JTAGTaps.Count];
            for (int i = 0; i < modelid.Length; i++)
            {
                modelid[i] = serialinterface.JTAGTaps[i].IDCode;
            }

            mConfig.CreateModelListByChain(modelid);
            if (comboBoxModelList.Items != null)
            {
                comboBoxModelList.InvokeIfNeeded(() => comboBoxModelList.Items.Clear());
            }
            int i2 = 0;
            if (state)
            {
                DisplayStatus(0, "Updating model list\n\r", LogLevels.DebugSave);
            }
            // Each model is added to the combo box and logged as a two-digit index and name, e.g.
            // "\t03:ModelX".
            foreach (string Modelname in mConfig.mModelList)
            {
                comboBoxModelList.InvokeIfNeeded(() => comboBoxModelList.Items.Add(Modelname));
                if (state)
                {
                    DisplayStatus(0, String.Format("\t{0:D2}:{1}\n\r", i2++, Modelname), LogLevels.DebugSave);
                }
                // Unless the user picked a different model, the detected model name is dropped;
                // this runs inside the loop, so it only happens when the list has at least one
                // entry.
                if (!mConfig.IsModelChanged)
                {
                    serialinterface.ModelName = null;
                }
            }
        }

        private void ClearFileListTable()
        {
            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows.Clear());
        }

        /// <summary>
        /// True shows target, type, result, detect and remark columns; false hides target, type,
        /// result, remark and tap position and leaves the detect column as it is.
        /// </summary>
        private void InitializeTable(bool state)
        {
            dgvInformation.Rows.Clear();
            if (state)
            {
                dgvInformation.Columns[CNAME_TARGETNAME].Visible = true;
                dgvInformation.Columns[CNAME_FILETYPE].Visible = true;
                dgvInformation.Columns[CNAME_RESULT].Visible = true;
                dgvInformation.Columns[CNAME_DETECT].Visible = true;
                dgvInformation.Columns[CNAME_REMARK].Visible = true;                
            }
            else
            {
                dgvInformation.Columns[CNAME_TARGETNAME].Visible = false;
                dgvInformation.Columns[CNAME_FILETYPE].Visible = false;
                dgvInformation.Columns[CNAME_RESULT].Visible = false;
                dgvInformation.Columns[CNAME_REMARK].Visible = false;
                dgvInformation.Columns[CNAME_TAPPOSITION].Visible = false;

            }
        }

        private void AddFiles(OpenFileDialog dlg)
        {
            int fileNo = 0;
            // Files can only be attached to a model's package, so a model must be selected first.
            if (serialinterface.ModelName == null)
            {
                MessageBox.Show("Select model manually from the list.");
                return;
            }

            // Each chosen file is appended to the package list and gets a grid row; a file name
            // without a '.' is added to the package list but gets no row.
            PackagesInfo _package = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

            foreach (string filename in dlg.FileNames)
            {
                FileXmlInfo _file = new FileXmlInfo();
                _file.name = filename;
                _file.update = true;
                _package.FileList.Add(_file);
                string[] sfilename = filename.Split('.');

                if (sfilename.Count() >= 2)
                {
                    string detectedversion;
                    if (sfilename[sfilename.Count() - 1].CompareTo(XSVFEXT) == 0)
                    {
                        detectedversion = "None";
                    }
                    else
                    {
                        detectedversion = "None";
                    }
                    string tempfileext = sfilename[sfilename.Count() - 1];
                    // Row values follow the column order: status 0, file path, "None" in the
                    // target column, extension after the last '.', result "ready", detect and
                    // latest "Unknown", full path as remark, tap position 0, checked.
                    dgvInformation.Rows.Add(0, filename, detectedversion, tempfileext, DEFAULTCODEV, DEFAULTNULLVERSION, DEFAULTNULLVERSION, filename, 0, true);
                    fileNo++;
                }
            }
        }

        private bool AddFiles(string strfilenames, string chipname, string detectedversion, string latestversion, string tapposition, bool isUpdate)
        {
            string tempfile;
            int fileno = 0;
            // A missing file returns false; CheckUpdate stops at the first false and reports the
            // file.
            if (!System.IO.File.Exists(strfilenames))
            {
                return false;
            }

            // Only the file name after the last '\' is shown in the file column, while the remark
            // column keeps the full path that later programming and lookups use.
            string[] str2 = strfilenames.Split('\\');
            string[] str3 = str2[str2.Count() - 1].Split('.');

            if (str3.Count() > 1)
            {
                tempfile = str3[str3.Count() - 1];
                // E.g. "C:\pkg\fw.cpu.bin" gives file "fw.cpu.bin", type "bin", remark
                // "C:\pkg\fw.cpu.bin"; a name without a '.' adds no row but still returns true.
                dgvInformation.Rows.Add(0, str2[str2.Count() - 1], chipname, tempfile, DEFAULTCODEV, detectedversion, latestversion, strfilenames, tapposition, isUpdate);
                // The new row is the last one, so its progress cell shows "Wait.." until
                // programming reaches it.
                if (dgvInformation.Rows.Count > 0)
                { ((DataGridViewProgressbarCell)dgvInformation.Rows[dgvInformation.Rows.Count - 1].Cells[CNAME_STATUS]).DrawText = "Wait.."; }
                fileno++;
            }
            return true;
        }

        /// <summary>
        /// Called from workers as well as the UI thread, so each change is marshalled. False also
        /// sets IsRun so the icon spins, and true clears it; row deletion is allowed only while
        /// controls are locked.
        /// </summary>
        private void ActivateControl(bool state)
        {
            if (state == true)
            {
                bttnUpdate.InvokeIfNeeded(() => bttnUpdate.Enabled = true);
                radioButtonBeta.InvokeIfNeeded(() => radioButtonBeta.Enabled = true);
                radioButtonRC.InvokeIfNeeded(() => radioButtonRC.Enabled = true);
                radioButtonRTM.InvokeIfNeeded(() => radioButtonRTM.Enabled = true);
                dgvInformation.InvokeIfNeeded(() => dgvInformation.AllowUserToDeleteRows = false);
                IsRun = false;
            }
            else
            {
                bttnUpdate.InvokeIfNeeded(() => bttnUpdate.Enabled = false);
                radioButtonBeta.InvokeIfNeeded(() => radioButtonBeta.Enabled = false);
                radioButtonRC.InvokeIfNeeded(() => radioButtonRC.Enabled = false);
                radioButtonRTM.InvokeIfNeeded(() => radioButtonRTM.Enabled = false);
                dgvInformation.InvokeIfNeeded(() => dgvInformation.AllowUserToDeleteRows = true);
                IsRun = true;
            }
        }

        private void RefreshdgvInformation(int row, string result, ArgumentObj argObj)
        {
            // The result cell is always written; the version columns below are only updated in
            // Auto mode.
            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells[CNAME_RESULT].Value = result);// Refresh the row results as the programming progress

            if (argObj.modes != UpdateOptions.Auto)
            {
                return;
            }
            // Package files are matched to the row by comparing the last '\' segment of their name
            // with the row's file cell.
            serialinterface.GetDeviceInfo();
            PackagesInfo _package = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            switch (result)
            {
                // "Updating" shows the detected version (MINVERSION shown as "Unknown") and
                // highlights the row being programmed.
                case "Updating"://it needs to refresh the version information right after the target detected by on-target debugger
                    foreach (FileXmlInfo tempfile in _package.FileList)
                    {
                        //Check if it is the file to be updated and display version
                        string[] wfilename0 = tempfile.name.Split('\\');

                        if (wfilename0[wfilename0.Count() - 1] == dgvInformation.Rows[row].Cells[CNAME_FILE].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells[CNAME_DETECT].Value = tempfile.DetectedVersion.ToString() == MINVERSION ? DEFAULTNULLVERSION : tempfile.DetectedVersion.ToString());
                            /* Highlight the updating file colum*/
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Selected = true);
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = System.Drawing.Color.DeepSkyBlue);
                        }
                    }
                    break;

                // "Completed" shows the version just written, marks the row "OK" and stores the
                // version on serialinterface; "Failed" does the same but marks "FAIL".
                case "Completed":
                    foreach (FileXmlInfo tempfile in _package.FileList)
                    {
                        //Check if it is the file to be updated and display version
                        string[] wfilename0 = tempfile.name.Split('\\');

                        if (wfilename0[wfilename0.Count() - 1] == dgvInformation.Rows[row].Cells[CNAME_FILE].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells[CNAME_LATEST].Value = tempfile.UpdatedVersion.ToString());

                            /* Highlight the completed item  */
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Black);

                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells[CNAME_STATUS].Value = 0);
                            dgvInformation.InvokeIfNeeded(() => ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells[CNAME_STATUS]).DrawText = "OK");
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }
                    }
                    break;

                case "Failed":
                    foreach (FileXmlInfo tempfile in _package.FileList)
                    {
                        //Check if it is the file to be updated and display version
                        string[] wfilename0 = tempfile.name.Split('\\');

                        if (wfilename0[wfilename0.Count() - 1] == dgvInformation.Rows[row].Cells[CNAME_FILE].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells[CNAME_LATEST].Value = tempfile.UpdatedVersion.ToString());

                            /* Restore the backgroud color of cell */
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Black);

                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells[CNAME_STATUS].Value = 0);
                            dgvInformation.InvokeIfNeeded(() => ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells[CNAME_STATUS]).DrawText = "FAIL");
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }
                    }
                    break;

                // Any other result, such as the empty string ProgramAuto passes when nothing needs
                // updating, shows the detected version as latest and marks the row "OK".
                default:
                    foreach (FileXmlInfo tempfile in _package.FileList)
                    {
                        //Check if it is the file to be updated and display version
                        string[] wfilename0 = tempfile.name.Split('\\');

                        if (wfilename0[wfilename0.Count() - 1] == dgvInformation.Rows[row].Cells[CNAME_FILE].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells[CNAME_LATEST].Value = tempfile.DetectedVersion.ToString());

                            /* Restore the backgroud color of cell */
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Black);

                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells[CNAME_STATUS].Value = 0);
                            dgvInformation.InvokeIfNeeded(() => ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells[CNAME_STATUS]).DrawText = "OK");
                        }
                    }
                    break;
            }
            dgvInformation.InvokeIfNeeded(() => dgvInformation.Refresh());

        }

        private bool DownloadPackages(string filename)
        {

            // The method returns true as soon as the download has been started; the outcome
            // arrives later in webClient_DownloadFileCompleted.
            bool error = true;
            if (!Directory.Exists(mConfig.DefaultXmlPath))
            {
                Directory.CreateDirectory(mConfig.DefaultXmlPath);
            }
            string saveFilePath = mConfig.DefaultXmlPath + filename;

            DisplayStatus(0, String.Format("Request to download {0}\n\r", filename), LogLevels.User);
            DisplayStatus(0, String.Format("Save as {0}\n\r", saveFilePath), LogLevels.DebugSave);
            System.Net.WebClient c = new System.Net.WebClient();

            c.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
            c.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
            // Package archives are fetched from the "/OCU/" folder of the server and saved under
            // DefaultXmlPath with the same name.
            c.DownloadFileAsync(
            new System.Uri(mConfig.WebServerAddr + "/OCU/" + filename), saveFilePath);
            return error;
        }

        public void webClient_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            // Only the progress bar moves; the message is empty and nothing is logged.
            DisplayStatus(e.ProgressPercentage, "", LogLevels.Progress);
        }

        public void webClient_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                DisplayStatus(0, "Release package is successfully downloaded.\n\r", LogLevels.User);
            }
            else
            {
                // A failed download sets isFinished so the next timer tick resets the controls.
                DisplayStatus(0, "Fail to download release package.\n\r", LogLevels.User);
                ArgObj.isFinished = true;
                return;
            }

            // The package name is looked up again here, because the Detect completion that started
            // the download has already returned.
            if (!System.IO.File.Exists(mConfig.DefaultXmlPath + GetPackageName()))
            {
                DisplayStatus(0, String.Format("ERROR : File not found {0}\n\r", mConfig.DefaultXmlPath + GetPackageName()), LogLevels.User);
                return;
            }

            DisplayStatus(0, String.Format("Package file: {0} downloaded.....OK\n\r", GetPackageName()), LogLevels.DebugSave);
            // A finished download continues the same chain the Detect completion starts when the
            // archive was already on disk.
            backgroundWorker_Extraction.RunWorkerAsync(ArgObj);

        }

        private QueryErrors QueryModel()
        {
            string error = null;
            /*read configuration xml package,device,mode,flash*/
            /*compare detected model name wiht mModelList*/
            error = mConfig.GetPackageInfo();

            // Error strings from mConfig are non-null only on failure; package failures are logged
            // quietly, model and device failures are shown to the user.
            if (error != null)
            {
                DisplayStatus(0, String.Format("{0}\n\r", error), LogLevels.DebugSave);
                return QueryErrors.DBException;
            }

            // Without a model name the result depends on whether the chain matched any model: an
            // empty list means the database has no candidate, a non-empty one means detection has
            // to be completed by hand.
            if (serialinterface.ModelName != null)
            {
                error = mConfig.GetModelInfo(serialinterface.ModelName);

                if (error != null)
                {
                    DisplayStatus(0, String.Format("{0}\n\r", error), LogLevels.User);
                    return QueryErrors.DBException;
                }
            }
            else
            {
                /* Get the Ccount of model list  */
                if (mConfig.mModelList.Count == 0)
                {
                    return QueryErrors.DBException;
                }
                else
                {
                    return QueryErrors.DETECTError;
                }
            }

            // Device information is read last because it depends on the model chosen by
            // GetModelInfo.
            error = mConfig.GetModelDeviceInfo();
            if (error != null)
            {
                DisplayStatus(0, String.Format("{0}\n\r", error), LogLevels.User);
                return QueryErrors.DBException;
            }
            return QueryErrors.OK;
        }

        /* To Update the device information after the targeted device description flash is read out test*/
        private bool VerifyResult()
        {
            // Same checks as QueryModel, reduced to true or false; a missing model name counts as
            // failure.
            string error = null;

            error = mConfig.GetPackageInfo();
            if (error != null)
            {
                DisplayStatus(0, String.Format("{0}\n\r", error), LogLevels.DebugSave);
                return false;
            }

            if (serialinterface.ModelName != null)
            {
                error = mConfig.GetModelInfo(serialinterface.ModelName);
                if (error != null)
                {
                    DisplayStatus(0, String.Format("{0}\n\r", error), LogLevels.User);
                    return false;
                }
            }
            else
            {
                return false;
            }

            error = mConfig.GetModelDeviceInfo();
            if (error != null)
            {
                DisplayStatus(0, String.Format("{0}\n\r", error), LogLevels.User);
                return false;
            }

            return true;
        }

        private void comboBoxModelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // IsModelChanged records whether the user picked a model other than the detected one;
            // UpdateModelList keeps the name only when it is set.
            if (serialinterface.ModelName != (string)comboBoxModelList.SelectedItem)
            {
                serialinterface.ModelName = (string)comboBoxModelList.SelectedItem;
                mConfig.IsModelChanged = true;
            }
            else
            {
                mConfig.IsModelChanged = false;
            }
            // Model "BCI-SE1" uses 38400 baud on the serial port and every other model 115200; the
            // Detect worker resets the rate to 115200 when it starts.
            switch (serialinterface.ModelName)
            {
                case "BCI-SE1":
                    serialinterface.BaudRate = 38400;
                    break;
                default:
                    serialinterface.BaudRate = 115200;
                    break;
            }
            // Fetches the release list for the new model; UpdateVersionList only does so in manual
            // mode.
            UpdateVersionList();
            // The chosen model's file list is emptied so CheckUpdate rebuilds it from the package
            // that gets programmed next.
            PackagesInfo _package = (PackagesInfo)mConfig.mPackageList[comboBoxModelList.SelectedItem];
            if (_package != null)
            {
                _package.FileList.Clear();
            }
        }

        private string GetPackageName()
        {
            string package = null;
            try
            {
                // GetDeviceInfo is called before every lookup, so each call of this method reads
                // the device information again.
                serialinterface.GetDeviceInfo();
                if (serialinterface.ModelName != null)
                {
                    PackagesInfo _package = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                    if (_package == null)
                    {
                        DisplayStatus(0, String.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
                        return package;
                    }
                    // The package name is only returned when the package has at least one file,
                    // since it is assigned inside the loop; an empty file list yields null like a
                    // missing package.
                    foreach (FileXmlInfo _file in _package.FileList)
                    {
                        package = _package.Package.name;
                    }
                }
                else
                {
                    DisplayStatus(0, "Select model manually\n\r", LogLevels.User);
                    return package;
                }
            }
            catch (System.Exception ex)
            {
                throw new Exception("GetPackageName Error", ex);
            }
            return package;
        }

        private bool CheckUpdate(ArgumentObj argObj)
        {
            bool ecompare = true;

            // The detected devices are compared with the package files in the DiagSelection case.
            ArrayList deviceinfo = serialinterface.GetDeviceInfo();

            PackagesInfo _package = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

            switch (argObj.modelSelections)
            {
                // Manual selection takes every file whose version comparison reports ALWAYSUPDATE,
                // since no device version is known.
                case ArgumentObj.ModelSelections.ManualSelction:
                    if (_package != null)
                    {
                        foreach (FileXmlInfo _file in _package.FileList)
                        {
                            if (_file.CompareVesion(null) == FileXmlInfo.Difference.ALWAYSUPDATE)
                            {
                                // The chip name is the device ID up to the first '_', e.g.
                                // "str911fam46_cpu" gives "str911fam46"; the tap position column
                                // gets order - 1.
                                ecompare = AddFiles(_file.name, _file.devid.Split('_')[0], "Unknown", _file.LatestVersion.ToString(), (_file.order - 1).ToString(), true);
                            }
                            if (!ecompare)
                            {
                                DisplayStatus(0, String.Format("Error: {0} is not found.\n\r", _file.name), LogLevels.User);
                                break;
                            }
                            // The file becomes the image of tap order - 1, or tap 0 when order is
                            // 0, so one-based and zero-based orders land on the same first tap.
                            if (_file.order > 0)
                            {
                                serialinterface.jtagtaps[_file.order - 1].ImageFile = _file.name;
                            }
                            else
                            {
                                serialinterface.jtagtaps[_file.order].ImageFile = _file.name;
                            }

                        }
                    }
                    break;
                case ArgumentObj.ModelSelections.NeedManualSelection:
                    break;
                // Automatic selection pairs each package file with the detected device of the same
                // ID, compares versions and lets the file's update flag decide whether the row is
                // checked.
                case ArgumentObj.ModelSelections.DiagSelection:
                    if (_package != null)
                    {
                        foreach (FileXmlInfo _file in _package.FileList)
                        {
                            foreach (DeviceInfo device in deviceinfo)
                            {
                                if (_file.devid == device.ID)
                                {
                                    _file.CompareVesion(device.Version);
                                    ecompare = AddFiles(_file.name, _file.devid.Split('_')[0], _file.DetectedVersion.ToString(), _file.LatestVersion.ToString(), (_file.order - 1).ToString(), _file.update);
                                    if (!ecompare)
                                    {
                                        DisplayStatus(0, String.Format("Error: {0} is not found.\n\r", _file.name), LogLevels.User);
                                        break;
                                    }
                                    if (_file.order > 0)
                                    {
                                        serialinterface.jtagtaps[_file.order - 1].ImageFile = _file.name;
                                    }
                                    else
                                    {
                                        serialinterface.jtagtaps[_file.order].ImageFile = _file.name;
                                    }
                                }
                            }
                            // The inner break only leaves the device loop; this one ends the file
                            // loop as well after a missing file.
                            if (!ecompare)
                            {
                                break;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // Runs on the UI thread from the Extraction completion, but the refresh is still
            // marshalled in case of other callers.
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            return ecompare;
        }

        private void RefreshPropertyGrid(bool state)
        {
            if (state)
            {
                propertyGridNup.Refresh();
            }
        }

        private FileXmlInfo GetFileinfo(string filename, ArgumentObj argObj)
        {
            // Outside Auto mode there is no package list to consult.
            if (argObj.modes != UpdateOptions.Auto)
            {
                return null;
            }
            PackagesInfo _package = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            foreach (FileXmlInfo tempfile in _package.FileList)
            {
                // Matches the full path, which is what the grid's remark column holds.
                if (filename == tempfile.name)
                {
                    return tempfile;
                }
            }
            return null;
        }
        #endregion

        #region timer and terminal
        public void timerForIcon_Tick(object sender, EventArgs e)
        {
            // Each tick while programming turns the icon a quarter turn, so it appears to spin.
            if (IsRun)
            {
                label1.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                label1.Invalidate();
            }
            // Drives the run row by row: while ArgObj.Index is below the row count the next row is
            // programmed; otherwise the run is over and the model, version and manual controls are
            // reset for a new update.
            if (ArgObj.isFinished)
            {
                if (ArgObj.Index < dgvInformation.Rows.Count)
                {
                    ProgramNextTarget();
                }
                else
                {
                    ArgObj.Index = 0;
                    serialinterface.ModelName = null;
                    ActivateControl(true);
                    comboBoxModelList.InvokeIfNeeded(() => comboBoxModelList.Items.Clear());
                    comboBoxModelList.InvokeIfNeeded(() => comboBoxModelList.Text = "");
                    comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Items.Clear());
                    comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Text = "");
                    checkBoxManual.InvokeIfNeeded(() => checkBoxManual.Enabled = true);
                    comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Enabled = true);
                    comboBoxModelList.InvokeIfNeeded(() => comboBoxModelList.Enabled = true);
                    checkBoxManual.InvokeIfNeeded(() => checkBoxManual.Checked = false);
                }
                // The flag is cleared after handling, so each finished step triggers exactly one
                // action.
                ArgObj.isFinished = false;
            }
        }

        public string str2hex(string strData)
        {
            string hex = "";
            // Each byte of the string in the system ANSI code page becomes two lowercase hex
            // digits, and a newline is inserted before every escape byte (27), e.g. "\x1b[0m"
            // gives "\n1b5b306d".
            byte[] bytes = str2bytes(strData);
            foreach (byte b in bytes)
            {
                // Start a new line at each escape character
                if (b == 27)
                {
                    hex += '\n';
                }
                hex += String.Format("{0:x2}", b);
            }
            return hex;
        }

        public byte[] str2bytes(string byteData)
        {
            return Encoding.Default.GetBytes(byteData);
        }

        public void TerminalMessage(ArrayList charset)
        {
            foreach (ANSIChar temp in charset)
            {
                // A clear-screen code empties the view before the character itself is handled.
                if (temp.clearscreen)
                {
                    rtbLog.InvokeIfNeeded(() => rtbLog.Clear());
                }
                // Character 8 deletes the last character of the view; ReadOnly is lifted only for
                // that edit and set again.
                if (temp.character == 8)
                {
                    // Backspace removes the last character of the log
                    rtbLog.InvokeIfNeeded(() =>
                    {
                        if (rtbLog.TextLength > 0)
                        {
                            rtbLog.ReadOnly = false;
                            rtbLog.Select(rtbLog.TextLength - 1, 1);
                            rtbLog.SelectedText = "";
                            rtbLog.ReadOnly = true;
                        }
                    });
                }
                else
                {
                    // Every printable character sets the box background and the selection colour
                    // before it is appended, so the appended character takes the colour decoded
                    // for it.
                    rtbLog.InvokeIfNeeded(() => rtbLog.BackColor = temp.backgroundcolor);
                    rtbLog.InvokeIfNeeded(() => rtbLog.SelectionColor = temp.fontcolor);
                    rtbLog.InvokeIfNeeded(() => rtbLog.AppendText(((char)temp.character).ToString()));
                }
            }
        }

        public void PollMessage()
        {
            while (true)
            {
                // Loops on the polling thread: the serial buffer is parsed into decoded characters
                // every 10 ms and painted through TerminalMessage until the thread is aborted.
                serialinterface.ParseBuffer();
                ArrayList result = new ArrayList();
                result = serialinterface.GetResult();
                if (result != null && result.Count > 0)
                {
                    TerminalMessage(result);
                }
                Thread.Sleep(10);
            }
        }

        public void SetTabSize(int space)
        {
            // Edit-control tab stops are given in dialog units, four per average character width,
            // so 8 becomes 32 units, about eight characters per tab.
            int[] tabStops = new int[] { space * 4 };
            SendMessage(rtbLog.Handle, EM_SETTABSTOPS, tabStops.Length, tabStops);
        }
        #endregion

        #region update and chain handling
        private void bttnUpdate_Click(object sender, EventArgs e)
        {
            // The OEM is taken from the title again in case the property grid changed it.
            serialinterface.SetOEM(Text.Split(new char[] { ' ' })[0]);
            bttnUpdate.Enabled = false;
            Cursor = Cursors.WaitCursor;
            DisplayStatus(0, "", LogLevels.Progress);
            try
            {
                // The manual check box decides whether the model comes from detection or from the
                // user's choice.
                ArgObj.modelSelections = checkBoxManual.Checked ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;

                InitOutLog(FirstIssued);
                FirstIssued = true;

                comboBoxModelList.Text = " ";
                // mConfig.IsExistXmlDB runs before the download, so the local database state is
                // checked even when the network is down.
                mConfig.IsExistXmlDB();

                ClearFileListTable();

                int Description;
                // With no network the databases are not downloaded, and IsLocalUpdate makes later
                // steps skip the package download and the archive test and extraction.
                Boolean bResult = InternetGetConnectedState(out Description, 0);

                if (bResult == true)//if the network is connected
                {
                    if (DownloadDB() != DownloadErrors.OK)
                    {
                        DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
                        ArgObj.isFinished = true;
                        Cursor = Cursors.Default;
                        return;
                    }
                }
                else
                {
                    DisplayStatus(0, String.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", Description), LogLevels.User);
                    mConfig.IsLocalUpdate = true;
                }

                // Any existing attachment is released first so the chain is scanned and rebuilt
                // from scratch.
                if (IsAttached)
                {
                    DetachChain();
                }
                if (!IsAttached)
                {
                    AttachChain();
                }
                // If attaching failed, isFinished lets the timer reset the controls; the grid was
                // cleared above, so no row is programmed.
                if (!IsAttached)
                {
                    ArgObj.isFinished = true;
                    Cursor = Cursors.Default;
                    return;
                }

                propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());

                // In automatic mode the model list is built from the chain now; in manual mode it
                // was filled when the check box was ticked.
                UpdateModelList(!checkBoxManual.Checked);
                UpdateVersionList();

                checkBoxManual.Enabled = false;
                comboBoxVersion.Enabled = false;
                comboBoxModelList.Enabled = false;

                // RunWorkerAsync throws while the worker is busy, so a running detection is left
                // to finish.
                if (backgroundWorker_Detect.IsBusy)
                {
                    return;
                }
                backgroundWorker_Detect.RunWorkerAsync(ArgObj);
            }
            catch (System.Exception ex)
            {
                // Any exception is written to the log before ReportErrors offers to send it.
                DisplayStatus(0, String.Format("{0}\n\r", ex.ToString()), LogLevels.DebugSave);
                Cursor = Cursors.Default;
                ReportErrors();
            }
            Cursor = Cursors.Default;
        }

        public void ReportErrors()
        {
            // In offline mode there is no report to send, so the form is closed.
            if (mConfig.IsLocalUpdate)
            {
                MessageBox.Show("Critical errors are occured. this program will be terminated.", ProductName, MessageBoxButtons.OK);
                Close();
            }
            // Answering No closes the form; Yes flushes the log so FormReport sees every line
            // written so far.
            if (MessageBox.Show("Cirtical errors are occured. could you report this errors?", ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.No)
            {
                Close();
                return;
            }
            mErrorReport.Flush();
            FormReport report = new FormReport(Text + ".log.txt");
            report.Show();
        }

        private ZipErrors VerifyZipfile(string filename)
        {
            DisplayStatus(0, String.Format("Verify {0}...", filename), LogLevels.User);
            Process proc = new Process();
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.FileName = System.Windows.Forms.Application.StartupPath + "\\nz.exe";
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // nz.exe is run with "t" on the downloaded archive and its output is read completely
            // before waiting for exit, so a full output pipe cannot stall the tool.
            proc.StartInfo.Arguments = "t \"" + mConfig.DefaultXmlPath + filename + "\"";
            proc.Start();
            string output = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            proc.Refresh();
            // The two-second pause follows the tool's exit before its output is used.
            System.Threading.Thread.Sleep(2000);

            // Collect the names of the files tested in the package
            string[] lines = output.Split(new char[] { '\r', '\n' });
            // The array is sized to the number of output lines, so it can hold every "Testing"
            // line.
            string[] testedFiles = new string[lines.Length];
            int testedCount = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].StartsWith("Testing"))
                {
                    // The sixth space-separated token of a "Testing" line is taken as the name of
                    // a file inside the archive.
                    testedFiles[testedCount] = lines[i].Split(' ')[5];
                    testedCount++;
                }
            }

            PackagesInfo _package = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            int fileCount = _package.FileList.Count;
            for (int i = 0; i < testedCount; i++)
            {
                string[] parts = testedFiles[i].Split('.');
                for (int j = 0; j < fileCount; j++)
                {
                    if (parts[2] == "MCU")
                    {
                        parts[2] = STR9CPU;
                    }
                    FileXmlInfo _file = (FileXmlInfo)_package.FileList[j];
                    if (_file.devid == parts[2])
                    {
                        _file.name = mConfig.DefaultXmlPath + testedFiles[i];
                        // Convert.ToByte throws for a part that is not a number from 0 to 255,
                        // which surfaces as an exception in the Extraction worker.
                        _file.LatestVersion.Major = System.Convert.ToByte(parts[4]);
                        _file.LatestVersion.Minor = System.Convert.ToByte(parts[5]);
                        _file.LatestVersion.Revision = System.Convert.ToByte(parts[6]);
                        _file.LatestVersion.Build = System.Convert.ToByte(parts[7]);
                        break;
                    }
                }
            }

            for (int i = 0; i < fileCount; i++)
            {
                if (((FileXmlInfo)_package.FileList[i]).LatestVersion.ToString() == MINVERSION)
                {
                    string[] names = filename.Split('.');
                    DisplayStatus(0, String.Format("Error: " + mConfig.UpdateReleaseOption + " " + names[3] + "." + names[4] + "." + names[5] + "." + names[6] + ". Package is not compatible with the {0}\n\r", serialinterface.ModelName), LogLevels.User);
                    return ZipErrors.UserStop;
                }
            }
            // The tool's exit code is both shown and returned; only ZipErrors.OK lets extraction
            // go ahead.
            DisplayStatus(0, String.Format("{0}\n\r", (ZipErrors)proc.ExitCode), LogLevels.User);
            return (ZipErrors)proc.ExitCode;
        }

        private void bttnDetail_Click(object sender, EventArgs e)
        {
            if (Size == MaximumSize)
            {
                bttnDetail.Text = "Detail";
                // Row 1 of the layout holds dgvInformation; a height of 0 hides it in the compact
                // view and 168 shows it in the full view.
                tableLayoutPanel1.RowStyles[1].Height = 0F;
                Size = MinimumSize;
            }
            else
            {
                bttnDetail.Text = "Default";
                tableLayoutPanel1.RowStyles[1].Height = 168F;
                Size = MaximumSize;
            }
        }

        private void bttnExit_Click(object sender, EventArgs e)
        {
            // Killing the process ends it without running FormClosing, so the chain is not
            // released and the log is not closed here.
            Process myProcess = Process.GetCurrentProcess();
            myProcess.Kill();
        }

        private void radioButtonBeta_CheckedChanged(object sender, EventArgs e)
        {
            // Only the button that becomes checked writes the option; the unchecked one's event is
            // ignored. The value goes into the "&R=" release query and into error messages.
            if (radioButtonBeta.Checked)
            {
                mConfig.UpdateReleaseOption = "BETA";
            }
        }

        private void radioButtonRTM_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRTM.Checked)
            {
                mConfig.UpdateReleaseOption = "RTM";
            }
        }

        private void radioButtonRC_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRC.Checked)
            {
                mConfig.UpdateReleaseOption = "RC";
            }
        }

        public bool AttachChain()
        {
            ProgramErrors error;
            string command;
            // Attaching opens the serial port first, then the JTAG port with the interface from
            // the device XML; either failure returns false and clears IsAttached.
            if (serialinterface.InitializeUART() != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                DisplayStatus(0, "Fail to open serial port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
                Cursor = Cursors.Default;
                return IsAttached = false;
            }
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            DisplayStatus(0, "Serial COM port opened.\n\r", LogLevels.DebugSave);

            if (serialinterface.InitializeJTAG(mConfig.GetInterfaceInfo().ToString()) != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                DisplayStatus(0, "Fail to open JTAG port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
                Cursor = Cursors.Default;
                return IsAttached = false;
            }
            // The tap and product lists are rebuilt by every attach.
            serialinterface.jtagtaps.Clear();
            serialinterface.ProductInfo.Clear();

            // Only a connection failure from the scan is treated as fatal here; BuildTap and
            // BuildTarget below report through the log and their results are not checked.
            command = "set tap scan";
            error = ParseCommand(command.Length, command);
            if (error == ProgramErrors.ERROR_JTAG_CONNECTION_FAIL)
            {
                MessageBox.Show("Please check service card connection, target power, etc.");
                DisplayStatus(0, "Please chheck service card connection, target power, etc.\n\r", LogLevels.User);
                return IsAttached = false;
            }
            BuildTap(false);
            BuildTarget(false);
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Update());

            for (int i = 0; i < serialinterface.jtagtaps.Count; i++)
            {
                // A tap with chip name "ip00cx" is initialised, examined, halted and gets a "set
                // pll" command right after attach; a failure there returns false without changing
                // IsAttached.
                if (serialinterface.jtagtaps[i].ChipName == "ip00cx")
                {
                    command = "set init";
                    if (ParseCommand(command.Length, command) != ProgramErrors.OK)
                    {
                        return false;
                    }
                    command = "set examine";
                    if (ParseCommand(command.Length, command) != ProgramErrors.OK)
                    {
                        return false;
                    }
                    command = "set halt 5 " + serialinterface.jtagtaps[i].ChipName + ".cpu";
                    if (ParseCommand(command.Length, command) != ProgramErrors.OK)
                    {
                        return false;
                    }
                    command = "set pll ip00cx";
                    if (ParseCommand(command.Length, command) != ProgramErrors.OK)
                    {
                        return false;
                    }
                }
            }
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            DisplayStatus(0, "Get flash information from xml(device)...\n\r", LogLevels.DebugSave);
            // Reaching here sets IsAttached to true and returns it.
            return IsAttached = true;
        }

        public void DetachChain()
        {
            // The serial port is closed before the chain is released: flash banks first, then
            // targets, taps and finally the JTAG interface. The command results are ignored and
            // IsAttached is always cleared.
            serialinterface.Close();
            DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
            string command = "set flash release";
            ParseCommand(command.Length, command);
            command = "set release";
            ParseCommand(command.Length, command);
            command = "set tap release";
            ParseCommand(command.Length, command);
            command = "set jtag quit";
            ParseCommand(command.Length, command);
            DisplayStatus(0, "JTAG Port closed.\n\r", LogLevels.DebugSave);
            IsAttached = false;
        }

        public void DeactivateRS232()
        {
        }

        private bool BuildTap(bool isSilent)
        {
            ushort position = 0;
            int count = 0;
            // No taps means the chain scan found nothing, and nothing is rebuilt.
            count = GetTapCount();
            if (count == 0)
            {
                return false;
            }
            if (!isSilent)
            {
                DisplayStatus(0, "Information of chain...\n\r", LogLevels.DebugSave);
            }
            // Taps are walked from the highest native position down to 0, while Position counts up
            // from 0. With 3 taps: native 2 gets Position 0, native 1 gets 1, native 0 gets 2; the
            // rebuild command uses the native index.
            while (count > 0)
            {
                jtag_tap tap = jtag_tap.ptrTojtag_tap(GetTapbyPos(count - 1));
                JTAGInfo info = mConfig.GetDeviceInfo(tap.GetID());
                // An ID missing from the device XML stops the walk at once, leaving a partial tap
                // list and no "rebuild complete" command.
                if (info == null)
                {
                    if (!isSilent)
                    {
                        DisplayStatus(0, String.Format("{0}\n\r", mConfig.ExceptionError), LogLevels.DebugSave);
                    }
                    return false;
                }
                info.Position = position++;
                count--;
                serialinterface.jtagtaps.Add(info);
                if (info != null)
                {
                    // Rebuilds the native tap with the chip and tap names and IR length from the
                    // device XML.
                    string command = "set tap rebuild " + count.ToString() + " " + info.ChipName + " " + info.TapName + " 0x01 0x01 " + info.IRLength + " false true";
                    ParseCommand(command.Length, command);
                }
            }
            // Sent once after all taps, so the library finishes the rebuilt chain in one step.
            string complete = "set tap rebuild complete";
            ParseCommand(complete.Length, complete);
            if (!isSilent)
            {
                DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
            }
            return true;
        }

        private bool BuildTarget(bool isSilent)
        {
            int count = 0;
            count = GetTapCount();
            if (!isSilent)
            {
                DisplayStatus(0, "Information of target...\n\r", LogLevels.DebugSave);
            }
            // Same walk as BuildTap, but only taps named "cpu" get a target and a flash bank.
            while (count > 0)
            {
                jtag_tap tap = jtag_tap.ptrTojtag_tap(GetTapbyPos(count - 1));
                count--;
                JTAGInfo info = mConfig.GetDeviceInfo(tap.GetID());
                if (info == null)
                {
                    if (!isSilent)
                    {
                        DisplayStatus(0, String.Format("{0}\n\r", mConfig.ExceptionError), LogLevels.DebugSave);
                    }
                    return false;
                }
                if (info.TapName == "cpu")
                {
                    Target target = mConfig.GetTargetInfo(info.ChipName);
                    // Declares the target from the device XML: core, endianness, name, working
                    // area and its size.
                    string command = "set target " + target.core + " " + target.Endian + " " + target.name + ".cpu " + target.name + " " + target.Working_Area + " " + target.Sizeof_Working_Area;
                    ParseCommand(command.Length, command);
                    // FLASH0 is the bank that programming writes to; its base address is used by
                    // the Program worker.
                    Flash flash = mConfig.GetFlashInfo(info.ChipName, FLASH0);
                    command = "set flash target " + flash.Name + "." + flash.Bank + " " + flash.FlashLoader + " " + flash.Base + " " + flash.Size + " " + flash.ChipWidth + " " + flash.BusWidth + " " + flash.Name + ".cpu";
                    ParseCommand(command.Length, command);
                    // Cleared for every CPU tap, so after the walk the flag reflects the last CPU
                    // tap visited, the one at the lowest native position.
                    mConfig.IsExistVersionMemory = false;
                    // STR9 targets also get the version bank, which holds the model description
                    // read by ReadMemoryAsTemp and written by backgroundWorker_Reboot_DoWork.
                    if (target.name == STR9)
                    {
                        Flash versionFlash = mConfig.GetFlashInfo(info.ChipName, STR9VERSIONBANK);
                        command = "set flash target " + versionFlash.Name + "." + versionFlash.Bank + " " + versionFlash.FlashLoader + " " + versionFlash.Base + " " + versionFlash.Size + " " + versionFlash.ChipWidth + " " + versionFlash.BusWidth + " " + versionFlash.Name + ".cpu";
                        ParseCommand(command.Length, command);
                        mConfig.IsExistVersionMemory = true;
                    }
                }
            }
            if (!isSilent)
            {
                DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
            }
            return true;
        }

        public void ProgramAuto(ArgumentObj argObj)
        {
            // Auto mode always counts bit files with the SPI flash path, which uses four extra
            // progress actions.
            serialinterface.IsSPIFLASH = true;
            ArgObj.CountOfActions = 0;
            ArgObj.IndexOfCurrentAction = 0;
            ArgObj.Index = 0;
            ArgObj.modes = UpdateOptions.Auto;
            PackagesInfo _package = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            // Each file to update counts one action; a bin file adds one more and a bit file adds
            // four with SPI flash or one without. E.g. one bin and one bit file: 2 + 5 = 7
            // actions.
            foreach (FileXmlInfo _file in _package.FileList)
            {
                if (_file.update)
                {
                    //count operation is added as we have to confirm programming operation count before action
                    ArgObj.CountOfActions++;
                    if (_file.EXT == BINEXT)
                    {
                        ArgObj.CountOfActions++;
                    }
                    if (_file.EXT == BITEXT)
                    {
                        ArgObj.CountOfActions = serialinterface.IsSPIFLASH ? ArgObj.CountOfActions + 4 : ArgObj.CountOfActions + 1;
                    }
                }
            }
            // Nothing to update: every row is refreshed with an empty result, which shows the
            // detected version as latest, and the run ends.
            if (ArgObj.CountOfActions == 0)
            {
                int row = 0;
                foreach (FileXmlInfo _file in _package.FileList)
                {
                    RefreshdgvInformation(row, "", argObj);
                    row++;
                }
                DisplayStatus(0, "This version is already the most recent version. You don't need to update.\n\r", LogLevels.User);
                ActivateControl(true);
                ArgObj.isFinished = true;
                return;
            }

            // The icon stops spinning while the confirmation dialog is open.
            IsRun = false;
            DialogResult result = MessageBox.Show("Would you like to update?", "", MessageBoxButtons.OKCancel);
            ArgObj.isFinished = false;
            if (result == DialogResult.Cancel)
            {
                ActivateControl(true);
                ArgObj.isFinished = true;
                // Cancelling sets Index to the row count so the next timer tick resets the UI
                // instead of programming row 0.
                ArgObj.Index = (ushort)dgvInformation.Rows.Count;
                return;
            }
            IsRun = true;
            DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
            DisplayStatus(0, "", LogLevels.Progress);
            ActivateControl(false);
            // A busy Program worker is left alone; its completion drives the run.
            if (backgroundWorker_Program.IsBusy)
            {
                return;
            }
            ReferenceStartTime = DateTime.Now;
            mConfig.IsContainedSTR9 = false;
            // IsContainedSTR9 starts false for the run; the Program worker sets it when it
            // programs an STR9 target, and only then does a fully successful run write the model
            // description.
            backgroundWorker_Program.RunWorkerAsync(ArgObj);
        }
        #endregion

        /*After prohramming finished, it is necessary to perform JTAG Rescan, 
         * as if it is not doen, the status light will be green while others stop or vice versa. 
         * The Rescan operation stops the light animation, initialize hardware again, 
         * so this is used as a kind of PUSH LIFE function 
         * */
        public void JTAGRescan()
        {
            // Rows are removed one at a time together with the first package entry for each, so
            // the grid and the package list stay aligned while both are emptied; with no model,
            // only rows are removed.
            if (dgvInformation.Rows.Count > 0)
            {
                while (dgvInformation.Rows.Count > 0)
                {
                    if (serialinterface.ModelName != null)
                    {
                        PackagesInfo _package = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                        _package.FileList.RemoveAt(0);
                        dgvInformation.Rows.RemoveAt(0);
                    }
                    else
                    {
                        dgvInformation.Rows.RemoveAt(0);
                    }
                }
            }
            // After the lists are cleared the chain is released and attached again, which also
            // rescans the taps.
            if (IsAttached)
            {
                DetachChain();
            }
            if (!IsAttached)
            {
                AttachChain();
            }
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
        }

        public void Open()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Filter = "Image files (*.bin;*xsvf)|*.bin;*.xsvf";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // In auto mode the files join the selected model's package; in manual mode they
                // are only handed to the property grid's file list.
                if (ProgarmAutoMode)
                {
                    AddFiles(dlg);
                }
                else
                {
                    foreach (string filename in dlg.FileNames)
                    {
                        PropertyItemFileList.items = new string[dlg.FileNames.Length];
                        PropertyItemFileList.items = dlg.FileNames;
                    }
                }
            }
        }

        private void dgvInformation_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
        }



        public void ProgramVersion()
        {
            // Writes the text that backgroundWorker_Reboot_DoWork programs into the version bank,
            // read back later by ReadMemoryAsTemp to detect the model.
            Target tempTarget = mConfig.GetTargetInfo(STR9);
            /* Refrenece 128KB boundary on STR912 saved for Nup */
            Flash tempflash = mConfig.GetFlashInfo(STR9, STR9VERSIONBANK);

            // The temporary file is replaced on every call; CreateNew below throws if it still
            // exists.
            if (System.IO.File.Exists(mConfig.ModelTempDescrptionPath))
            {
                System.IO.File.Delete(mConfig.ModelTempDescrptionPath);
            }
            System.IO.FileStream newFile = new System.IO.FileStream(mConfig.ModelTempDescrptionPath, System.IO.FileMode.CreateNew);
            System.IO.BinaryWriter w = new System.IO.BinaryWriter(newFile);

            string tempmode = serialinterface.ModelName;
            string release = ((PackagesInfo)mConfig.mPackageList[tempmode]).Package.release;
            string version = ((PackagesInfo)mConfig.mPackageList[tempmode]).Note.version.ToString();
            string str1 = "DESC_START" + "\n"
                + "Model Name: " + tempmode + "\n"
               + "Version: " + release + "." + version + "\n";

            int count = ((PackagesInfo)mConfig.mPackageList[tempmode]).FileList.Count;
            for (int i = 0; i < count; i++)
            {
                str1 += "DEVID:" + Convert.ToString(((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[tempmode]).FileList[i]).order) + " " + ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[tempmode]).FileList[i]).devid + " " + ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[tempmode]).FileList[i]).LatestVersion.ToString() + "\n";
            }
            str1 += "DESC_END\n\0";

            // Encoded in the system ANSI code page before writing.
            byte[] bytestr1 = Encoding.Default.GetBytes(str1);
            newFile.Write(bytestr1, 0, bytestr1.Length);

            newFile.Close();
            w.Close();
        }

        public void ProgramManual()
        {
            // Runs with the form's own ArgObj, as the IProgramable entry point.
            ProgramManual(ArgObj);
        }

        public void ProgramManual(ArgumentObj argObj)
        {

            ArgObj.CountOfActions = 0;
            ArgObj.IndexOfCurrentAction = 0;
            // Manual mode counts actions from the checked grid rows and their file-type cells
            // instead of the package list, using the current IsSPIFLASH value, and resets every
            // row's progress to 0.
            for (int i = 0; i < dgvInformation.Rows.Count; i++)
            {
                dgvInformation.Rows[i].Cells[CNAME_STATUS].Value = 0;
                if ((bool)dgvInformation.Rows[i].Cells[CNAME_CHECKED].Value == true)
                {
                    //count operation is added as we have to confirm programming operation count before action
                    ArgObj.CountOfActions++;
                    if (dgvInformation.Rows[i].Cells[CNAME_FILETYPE].Value.ToString() == BINEXT)
                    {
                        ArgObj.CountOfActions++;
                    }
                    if (dgvInformation.Rows[i].Cells[CNAME_FILETYPE].Value.ToString() == BITEXT)
                    {
                        ArgObj.CountOfActions = serialinterface.IsSPIFLASH ? ArgObj.CountOfActions + 4 : ArgObj.CountOfActions + 1;
                    }
                }
            }
            DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
            DisplayStatus(0, "", LogLevels.Progress);

            //After completion of collecting files, run backgound  update task

            IsRun = true;
            // A busy worker returns before Index and mode are set, so the running job keeps its
            // state.
            if (backgroundWorker_Program.IsBusy)
            {
                return;
            }
            // The run starts at row 0; each Program completion advances Index and the timer starts
            // the next row.
            ArgObj.Index = 0;
            ArgObj.modes = UpdateOptions.Manual;
            ReferenceStartTime = DateTime.Now;
            mConfig.IsContainedSTR9 = false;
            backgroundWorker_Program.RunWorkerAsync(ArgObj);
        }

        public void ProgramNextTarget()
        {
            //After completion of collecting files, run backgound  update task
            if (backgroundWorker_Program.IsBusy)
            {
                return;
            }
            // Called by the timer; Index was already advanced by the last Program completion, so
            // the same ArgObj now points at the next row.
            ActivateControl(false);
            ArgumentObj obj = ArgObj;
            backgroundWorker_Program.RunWorkerAsync(obj);
        }

        private ProgramErrors ProgramVersionAll()
        {
            ProgramErrors error;
            Target tempTarget = mConfig.GetTargetInfo(STR9);
            Flash tempFlash = mConfig.GetFlashInfo(STR9, STR9VERSIONBANK);
            // Init, examine, halt, program the description file at the version bank base and
            // resume; the first failing command's code is returned, otherwise OK.
            string str1 = "set init";
            error = ParseCommand(str1.Length, str1);
            if (error != ProgramErrors.OK)
            {
                return error;
            }
            str1 = "set examine";
            error = ParseCommand(str1.Length, str1);
            if (error != ProgramErrors.OK)
            {
                return error;
            }
            str1 = "set halt 5 " + tempTarget.name + ".cpu";
            error = ParseCommand(str1.Length, str1);
            if (error != ProgramErrors.OK)
            {
                return error;
            }

            str1 = "set flash prog " + tempTarget.name + ".cpu erase unlock \"" + mConfig.ModelTempDescrptionPath + "\" " + tempFlash.Base + " bin";
            error = ParseCommand(str1.Length, str1);
            if (error != ProgramErrors.OK)
            {
                return error;
            }
            str1 = "set resume";
            error = ParseCommand(str1.Length, str1);
            if (error != ProgramErrors.OK)
            {
                return error;
            }
            return error;
        }

        /// <summary>
        /// Read by Open and by the property grid handler to decide whether file lists also go into
        /// the selected model's package.
        /// </summary>
        public bool ProgarmAutoMode
        {
            get { return mProgramAutoMode; }
            set { mProgramAutoMode = value; }
        }

        /// <summary>
        /// Auto mode enables the update, detail and exit buttons and the release-option buttons.
        /// </summary>
        public void SetAutomode()
        {
            ProgarmAutoMode = true;
            bttnUpdate.Enabled = true;
            bttnUpdate.Refresh();
            bttnDetail.Enabled = true;
            bttnDetail.Refresh();
            bttnExit.Enabled = true;
            bttnExit.Refresh();
            radioButtonBeta.Enabled = true;
            radioButtonRC.Enabled = true;
            radioButtonRTM.Enabled = true;
        }

        /// <summary>
        /// Manual mode disables the update, detail and exit buttons and locks the release option,
        /// since no package is downloaded in this mode.
        /// </summary>
        public void SetManualmode()
        {
            ProgarmAutoMode = false;
            bttnUpdate.Enabled = false;
            bttnUpdate.Refresh();
            bttnDetail.Enabled = false;
            bttnDetail.Refresh();
            bttnExit.Enabled = false;
            bttnExit.Refresh();
            // To determine release version as it won't be able to download
            radioButtonBeta.Enabled = false;
            radioButtonRC.Enabled = false;
            radioButtonRTM.Enabled = false;

            // Enable the property grid for open files in manual mode.
            propertyGridNup.Enabled = true;
        }

        #region Event handlings
        /* This is onlyt for Nup GUI application. No effect to state machine as the file names are already in there.
         * GUI only notice the file names to user for double check.
         * 
         */
        private void propertyGridNup_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Only edits made to serialinterface are handled; other objects shown in the grid are
            // ignored.
            if (propertyGridNup.SelectedObject.Equals(serialinterface))
            {
                switch (e.ChangedItem.Label)
                {
                    //Sync for ImageFile property of Nup jtag structure with dataGridViewFileToBeProgrammed
                    case JTAGIMAGEFILE:
                        // Choosing an image for a tap adds a row for that file with the tap's chip
                        // name and position and "unknown" versions; an empty value adds nothing.
                        if (e.ChangedItem.Value.ToString() != "")
                        {
                            AddFiles(e.ChangedItem.Value.ToString(), ((JTAGInfo)e.ChangedItem.Parent.Value).ChipName, STR9DEFAULTVERSION, STR9DEFAULTVERSION, ((JTAGInfo)e.ChangedItem.Parent.Value).Position.ToString(), true);
                        }
                        break;
                    // Disabling a tap removes the first row whose remark path equals the tap's
                    // image and, in auto mode, the package entry at the same index, which assumes
                    // rows and package list are in the same order.
                    case JTAGENABLED:
                        if ((bool)e.ChangedItem.Value == false)//If the file is not checked, just remove image from the list
                        {
                            for (int i = 0; i < dgvInformation.Rows.Count; i++)
                            {
                                if (dgvInformation.Rows[i].Cells[CNAME_REMARK].Value.ToString() == ((JTAGInfo)e.ChangedItem.Parent.Value).ImageFile.ToString())
                                {
                                    dgvInformation.Rows.RemoveAt(i);
                                    if (ProgarmAutoMode)
                                    {
                                        PackagesInfo _package = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                                        _package.FileList.RemoveAt(i);
                                    }
                                    break;
                                }
                            }
                        }
                        break;
                    // A new OEM changes the model XPath and clears IsExistXML and IsLocalUpdate so
                    // the next update downloads the databases again.
                    case NSSERIALOEM:
                        mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM + "']/MODEL";
                        mConfig.IsExistXML = false;
                        mConfig.IsLocalUpdate = false;
                        break;
                    // Toggles the serial port directly from the property grid.
                    case SERIALISOPEN:
                        if ((bool)e.ChangedItem.Value == true)
                        {
                            if (serialinterface.InitializeUART() == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                            {
                                DisplayStatus(0, "Serial COM port opened\n\r", LogLevels.DebugSave);
                            }
                        }
                        else
                        {
                            serialinterface.Close();
                            DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private void mViewLogText_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        private void checkBoxManual_CheckedChanged(object sender, EventArgs e)
        {
            // The model name is dropped on every toggle, so detection or the user must supply it
            // again.
            serialinterface.ModelName = null;
            // Ticking runs the same download and attach steps as bttnUpdate_Click, but builds the
            // model list from the chain for the user to choose from and does not start detection.
            if (checkBoxManual.Checked == true)
            {
                serialinterface.SetOEM(Text.Split(new char[] { ' ' })[0]);
                Cursor = Cursors.WaitCursor;
                DisplayStatus(0, "", LogLevels.Progress);
                try
                {

                    ArgObj.modelSelections = checkBoxManual.Checked ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;

                    InitOutLog(FirstIssued);
                    FirstIssued = true;

                    comboBoxModelList.Text = " ";
                    mConfig.IsExistXmlDB();

                    ClearFileListTable();

                    int Description;
                    // Offline mode sets IsLocalUpdate as in bttnUpdate_Click.
                    Boolean bResult = InternetGetConnectedState(out Description, 0);

                    if (bResult == true)//if the network is connected
                    {
                        if (DownloadDB() != DownloadErrors.OK)
                        {
                            DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
                            this.Cursor = Cursors.Default;
                            ArgObj.isFinished = true;
                            return;
                        }
                    }
                    else
                    {
                        DisplayStatus(0, String.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", Description), LogLevels.User);
                        mConfig.IsLocalUpdate = true;
                    }

                    if (IsAttached)
                    {
                        DetachChain();
                    }

                    // Attachment is required here because the model list is built from the ID
                    // codes of the scanned taps.
                    if (!IsAttached)
                    {
                        AttachChain();
                    }
                    if (!IsAttached)
                    {
                        this.Cursor = Cursors.Default;
                        ArgObj.isFinished = true;
                        return;
                    }

                    // Refresh the property grid to display chain information
                    // for detected devices.
                    propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());

                    // Update the list of models from model database for manually selected models.
                    UpdateModelList(checkBoxManual.Checked);

                    // The version list starts empty; it is filled once a model is picked.
                    comboBoxVersion.Items.Clear();
                    comboBoxVersion.Text = "";
                    comboBoxModelList.Enabled = true;
                    comboBoxVersion.Enabled = true;

                    // Disable Release Version Selection 
                    radioButtonBeta.Enabled = false;
                    // The release option is locked while choosing by hand.
                    radioButtonRC.Enabled = false;
                    radioButtonRTM.Enabled = false;
                }
                catch (System.Exception ex)
                {
                    DisplayStatus(0, String.Format("{0}\n\r", ex.ToString()), LogLevels.DebugSave);
                    Cursor = Cursors.Default;
                    ReportErrors();
                }
                Cursor = Cursors.Default;
            }
            else
            {
                // Unticking drops any confirmed version choice and returns to automatic model
                // selection.
                isConfirmed = false;
                comboBoxModelList.Enabled = false;
                comboBoxVersion.Enabled = false;

                radioButtonBeta.Enabled = true;
                radioButtonRC.Enabled = true;
                radioButtonRTM.Enabled = true;
            }
        }

        private void comboBoxVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            /* Download XML configuration - device */
            mConfig.mXmlDBDoc = new XmlDocument();
            mConfig.mXmlDBDoc.XmlResolver = null;
            // Reloads the release XML last downloaded for the model into mConfig.mXmlDBDoc.
            mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
            XmlNode root = mConfig.mXmlDBDoc.DocumentElement;
            XPathNavigator nav = root.CreateNavigator(); ;
            XPathNodeIterator nodes = nav.Select(mConfig.ReleaseXmlHeader + "[@version='" + comboBoxVersion.SelectedItem.ToString().Split(' ').Last() + "']");
            // With no matching release the document is dropped and isConfirmed keeps its earlier
            // value.
            if (nodes == null || nodes.Count == 0)
            {
                mConfig.mXmlDBDoc = null;
                return;
            }
            nodes.MoveNext();
            // Only the file name after the last '/' is kept, e.g. "pkg/a/Model_1.2.zip" gives
            // "Model_1.2.zip".
            string[] wfilename = nodes.Current.GetAttribute("filename", "").Split('/');
            selectedPackage = wfilename[wfilename.Length - 1];
            isConfirmed = true;
        }

        private void rtbLog_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Standard editing shortcuts for the read-only terminal log; paste and cut apply to
            // whichever text box raised the event.
            if (e.Control && e.KeyCode == Keys.A)
            {
                ((TextBoxBase)sender).SelectAll();
            }
            if (e.Control && e.KeyCode == Keys.C)
            {
                ((TextBoxBase)sender).Copy();
            }
            if (e.Control && e.KeyCode == Keys.V)
            {
                ((TextBoxBase)sender).Paste();
            }
            if (e.Control && e.KeyCode == Keys.X)
            {
                ((TextBoxBase)sender).Cut();
            }
        }

        private void shellControl1_CommandEntered(object sender, CommandEnteredEventArgs e)
        {
            string command = e.Command;
            // Any command starting with "exit" or "root" returns the shell to ROOT mode before the
            // command is handled further.
            if (command.StartsWith("exit") || command.StartsWith("root"))
            {
                shellControl1.Clear();
                shellControl1.Prompt = ">>>";
                shellControl1.Mode = "ROOT";
            }
            // Commands not consumed by ProcessInternalCommand go to the active mode.
            if (!ProcessInternalCommand(command))
            {
                switch (shellControl1.Mode)
                {
                    // Debug and Monitor modes send the command to the device one byte every 10 ms,
                    // then a carriage return (0x0D) to submit it.
                    case "Monitor":
                    case "Debug":
                        uint lpdwBytesWritten = 0;
                        byte[] writeBuffer = new byte[10];
                        char[] writeChar = command.ToCharArray();
                        for (int i = 0; i < command.Length; i++)
                        {
                            writeBuffer[0] = (byte)writeChar[i];
                            serialinterface.Write(writeBuffer, 1, ref lpdwBytesWritten);
                            Thread.Sleep(10);
                        }
                        writeBuffer[0] = 0x0D;
                        serialinterface.Write(writeBuffer, 1, ref lpdwBytesWritten);
                        break;
                    // The library modes pass the whole line to ParseCommand and then clear the
                    // shell and restore the mode's prompt.
                    case "NSOpenOCD":
                        ParseCommand(command.Length, command);
                        shellControl1.Clear();
                        shellControl1.Prompt = "NSOpenOCD>>";
                        shellControl1.Mode = "NSOpenOCD";
                        break;
                    case "XC3SProg":
                        ParseCommand(command.Length, command);
                        shellControl1.Clear();
                        shellControl1.Prompt = "XC3SProg>>";
                        shellControl1.Mode = "XC3SProg";
                        break;
                    case "COM":
                        break;
                    default:
                        break;
                }
            }
        }

        private bool ProcessInternalCommand(string command)
        {
            // cls, history and help are handled in every mode, but the method returns true only in
            // ROOT mode, so outside ROOT the caller still forwards them to the active mode.
            if (command == "cls")
            {
                shellControl1.Clear();
                rtbLog.Clear();
            }
            if (command == "history")
            {
                string[] hist = shellControl1.GetCommandHistory();
                // The history is written back as one line per command.
                StringBuilder sb = new StringBuilder(hist.Length);
                foreach (string s in hist)
                {
                    sb.Append(s);
                    sb.Append(Environment.NewLine);
                }
                shellControl1.WriteText(sb.ToString());
            }
            if (command == "help")
            {
                rtbLog.AppendText(GetHelpText());
            }
            if (shellControl1.Mode == "ROOT")
            {
                // Commands are matched by prefix, e.g. "debug now" also enters Debug mode. The
                // debugger is exited, then entry is tried up to ENTER_DEBUGGER_RETRY times; if
                // every try fails the method returns false and the mode stays ROOT.
                if (command.StartsWith("debug") || command.StartsWith("monitor"))
                {
                    serialinterface.ExitDebugger();
                    int i;
                    for (i = 0; i < ENTER_DEBUGGER_RETRY; ++i)
                    {
                        ParserErrors error = serialinterface.EnterDebugger();
                        Thread.Sleep(10);
                        if (error == ParserErrors.ErrorOK)
                        {
                            break;
                        }
                    }
                    if (i == ENTER_DEBUGGER_RETRY)
                    {
                        return false;
                    }
                    shellControl1.Clear();
                    shellControl1.Prompt = "SYS>>";
                    shellControl1.Mode = "Debug";
                }
                // These branches only switch the prompt and mode; the library receives the
                // commands typed afterwards.
                if (command.StartsWith("XC3SProg") || command.StartsWith("xc3sprog"))
                {
                    shellControl1.Clear();
                    shellControl1.Prompt = "XC3SProg>>";
                    shellControl1.Mode = "XC3SProg";
                }
                if (command.StartsWith("NSOpenOCD") || command.StartsWith("nsopenocd"))
                {
                    shellControl1.Clear();
                    shellControl1.Prompt = "NSOpenOCD>>";
                    shellControl1.Mode = "NSOpenOCD";
                }
                if (command.StartsWith("com"))
                {
                    shellControl1.Clear();
                    shellControl1.Prompt = ">>>";
                    shellControl1.Mode = "COM";
                }
                // In ROOT mode every command counts as handled, including ones matching nothing,
                // so nothing is forwarded.
                return true;
            }

            return false;
        }

        private string GetHelpText()
        {
            return helpText;
        }

        private void rtbLog_TextChanged(object sender, EventArgs e)
        {
            this.SuspendLayout();
            // Scrolls only when the caret lies below the visible height of the box, keeping new
            // output in view; layout is suspended around the check.
            if (rtbLog.GetPositionFromCharIndex(rtbLog.SelectionStart).Y > rtbLog.Height)
            {
                rtbLog.ScrollToCaret();
            }
            this.ResumeLayout(true);
        }

        private void shellControl1_Load(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Commands Available");
            sb.Append(Environment.NewLine);
            sb.Append("prompt : Changes prompt. Usage (prompt=<desired_prompt>");
            sb.Append(Environment.NewLine);
            sb.Append("history : prints history of entered commands");
            sb.Append(Environment.NewLine);
            sb.Append("cls : Clears the screen");
            sb.Append(Environment.NewLine);
            sb.Append("set xc3sprog : help for FPGA Read/Write. refer to helper");
            // The last entry has no trailing newline.
            helpText = sb.ToString();

        }

        public void ReadMemory()
        {
            // The chain is released and attached again so the read starts from a fresh scan.
            if (IsAttached)
            {
                DetachChain();
            }
            if (!IsAttached)
            {
                AttachChain();
            }


            // Both the range dialog and the save dialog must be confirmed; cancelling either ends
            // the read without changes.
            FormRange formrange = new FormRange();
            DialogResult form = formrange.ShowDialog(this);
            if (form != DialogResult.OK) return;
            SaveFileDialog savefiledlg = new SaveFileDialog();
            savefiledlg.Filter = "Binary file(*.bin)|" + "*.bin";
            DialogResult result = savefiledlg.ShowDialog(this);

            if (result != DialogResult.OK) return;

            ArgObj.FileName = savefiledlg.FileName;
            ArgObj.TargetMCU = formrange.TargetMCU;
            ArgObj.Flash = FLASH0;
            ArgObj.StartAddress = formrange.StartAddress;
            ArgObj.Size = formrange.Length;
            // One action with index 0 makes CallBackFlashWrite show the dump's own progress as the
            // overall percent.
            ArgObj.CountOfActions = 1;
            ArgObj.IndexOfCurrentAction = 0;

            dgvProgress.Rows[0].Cells[0].Value = 0;

            // The read runs in the background; its completion only continues into detection for
            // the version bank.
            backgroundWorker_Read.RunWorkerAsync(ArgObj);
        }

        public void ReadMemoryAsTemp()
        {
            // Reads the version bank description into mConfig.ModelDescrptionPath; since Flash is
            // set to the version bank, the Read completion then starts the Detect worker, which
            // returns at once for that bank and leaves the model found in the description.
            ArgObj.FileName = mConfig.ModelDescrptionPath;
            ArgObj.TargetMCU = STR9;
            ArgObj.Flash = STR9VERSIONBANK;
            ArgObj.StartAddress = MODELSAVINGSTARTADDRESS;
            ArgObj.Size = MODELSAVINGSIZE;
            ArgObj.CountOfActions = 1;
            ArgObj.IndexOfCurrentAction = 0;

            dgvProgress.Rows[0].Cells[0].Value = 0;
            // A busy Read worker keeps its job; this request is dropped.
            if (backgroundWorker_Read.IsBusy)
            {
                return;
            }
            backgroundWorker_Read.RunWorkerAsync(ArgObj);
        }

        private void bttnVersion_Click(object sender, EventArgs e)
        {
            try
            {

                if (!System.IO.Directory.Exists(mConfig.DefaultXmlPath))
                {
                    System.IO.Directory.CreateDirectory(mConfig.DefaultXmlPath);
                }

                // Downloads the release list for the model picked in the combo box and the current
                // release option.
                if (DownloadFilefromSelrerex(mConfig.ReleaseXmlName, PACKAGEREMOTNAME + comboBoxModelList.SelectedItem.ToString() + MODELSERVERSERIALOEM + mConfig.UpdateReleaseOption) != DownloadErrors.OK)
                {
                    return;
                }
                comboBoxVersion.Items.Clear();

                DisplayStatus(0, String.Format("Success\n\r"), LogLevels.DebugSave);

                mConfig.mXmlDBDoc = new XmlDocument();
                mConfig.mXmlDBDoc.XmlResolver = null;
                mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
                XmlNode root = mConfig.mXmlDBDoc.DocumentElement;
                XPathNavigator Nav = root.CreateNavigator();
                if (comboBoxModelList.SelectedItem == null)
                {
                    return;
                }
                // Each release whose target attribute equals the model becomes an item "<release>
                // <version>".
                XPathNodeIterator nodes = Nav.Select(mConfig.ReleaseXmlHeader + "[@target='" + comboBoxModelList.SelectedItem.ToString() + "']");
                if (nodes == null || nodes.Count == 0)
                {
                    mConfig.mXmlDBDoc = null;
                    return;
                }
                while (nodes.MoveNext())
                {
                    comboBoxVersion.Items.Add(nodes.Current.GetAttribute("release", "") + " " + nodes.Current.GetAttribute("version", ""));
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        private void UpdateVersionList()
        {
            // In automatic mode the version list is only cleared.
            if (checkBoxManual.Checked == false)
            {
                comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Text = "");
                comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Items.Clear());
                return;
            }

            try
            {
                if (!System.IO.Directory.Exists(mConfig.DefaultXmlPath))
                {
                    System.IO.Directory.CreateDirectory(mConfig.DefaultXmlPath);
                }

                // A failed download sets isFinished so the timer resets the controls.
                if (DownloadFilefromSelrerex(mConfig.ReleaseXmlName, PACKAGEREMOTNAME + serialinterface.ModelName + MODELSERVERSERIALOEM + mConfig.UpdateReleaseOption) != DownloadErrors.OK)
                {
                    ArgObj.isFinished = true;
                    return;
                }

                comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Items.Clear());

                DisplayStatus(0, String.Format("Success\n\r"), LogLevels.DebugSave);

                mConfig.mXmlDBDoc = new XmlDocument();
                mConfig.mXmlDBDoc.XmlResolver = null;
                mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
                XmlNode root = mConfig.mXmlDBDoc.DocumentElement;
                XPathNavigator Nav = root.CreateNavigator();

                // Releases whose target attribute equals the current model are listed by version
                // only; none found ends the step with an error message and isFinished.
                XPathNodeIterator nodes = Nav.Select(mConfig.ReleaseXmlHeader + "[@target='" + serialinterface.ModelName + "']");
                if (nodes == null || nodes.Count == 0)
                {
                    DisplayStatus(0, String.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
                    mConfig.mXmlDBDoc = null;
                    ArgObj.isFinished = true;
                    return;
                }
                while (nodes.MoveNext())
                {
                    comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Items.Add(nodes.Current.GetAttribute("version", "")));
                }

                DisplayStatus(0, String.Format("Select a version for {0} from lists\n\r", serialinterface.ModelName), LogLevels.User);
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion

        #region background worker task

        private void backgroundWorker_Program_DoWork(object sender, DoWorkEventArgs e)
        {
            string filename;
            UInt16 ArgumentInfo;
            // Handles one grid row per run: the row at ArgObj.Index.
            ArgumentInfo = ArgObj.Index;

            // A missing image file throws; the Program completion still advances Index and sets
            // isFinished, so the run moves to the next row.
            if (!System.IO.File.Exists(dgvInformation.Rows[ArgumentInfo].Cells[CNAME_REMARK].Value.ToString()))
            {
                throw new System.IO.FileNotFoundException();
            }

            // Get next target name.
            string _targetName = serialinterface.jtagtaps[System.Convert.ToByte(dgvInformation.Rows[ArgumentInfo].Cells[CNAME_TAPPOSITION].Value)].ChipName;
            // The tap position cell selects the tap whose chip name is looked up as a target; no
            // target means the row is programmed through the FPGA path.
            Target _targetInfo = mConfig.GetTargetInfo(_targetName);
            ProgramErrors _error = ProgramErrors.OK;
            // Auto mode marks the package file's new version before programming, so the
            // "Completed" refresh shows it.
            FileXmlInfo _fileInfo = GetFileinfo(dgvInformation.Rows[ArgumentInfo].Cells[CNAME_REMARK].Value.ToString(), ArgObj);
            if (_fileInfo != null)
            {
                _fileInfo.UpdateVersion();
            }

            // Program only target that was checked.
            if (((bool)dgvInformation.Rows[ArgumentInfo].Cells[CNAME_CHECKED].Value) == false)
            {
                // Unchecked rows are marked Completed without being programmed, so they do not
                // block the final all-completed check.
                RefreshdgvInformation(ArgumentInfo, "Completed", ArgObj);
                ArgObj.isFinished = true;
                return;
            }
            RefreshdgvInformation(ArgumentInfo, "Updating", ArgObj);

            if (_targetInfo == null)//if the _target is not defined  i.e.. currently doesn't cover FPGA updating
            {
                string fileType = dgvInformation.Rows[ArgumentInfo].Cells[CNAME_FILETYPE].Value.ToString();
                // The GPIO command is sent before and after FPGA programming, whatever the
                // outcome.
                filename = "set jtag gpio 1 0 0";
                ParseCommand(filename.Length, filename);
                switch (fileType)
                {
                    // xsvf and pof files are sent to the library's FPGA programmer on an attached
                    // chain.
                    case XSVFEXT:
                    case POFEXT:
                        if (!IsAttached)
                        {
                            AttachChain();
                        }
                        filename = "set fpga prog \"" + dgvInformation.Rows[ArgumentInfo].Cells[CNAME_REMARK].Value.ToString() + "\"";
                        _error = ParseCommand(filename.Length, filename);
                        break;

                    case BITEXT:
                        // Bit files are tried on cables "ftdi_0" to "ftdi_3" in turn with the
                        // chain released, stopping at the first cable where programming succeeds.
                        for (int i = 0; i <= 3; ++i)
                        {
                            if (IsAttached)
                            {
                                DetachChain();
                            }

                            string cable = "ftdi_" + i;
                            string pos = dgvInformation.Rows[ArgumentInfo].Cells[CNAME_TAPPOSITION].Value.ToString();
                            string filename1 = dgvInformation.Rows[ArgumentInfo].Cells[CNAME_REMARK].Value.ToString();
                            filename = "set xc3sprog -c " + cable + " -p " + pos + " -v \"" + filename1 + "|w|0|BIT\"";
                            _error = ParseCommand(filename.Length, filename);
                            /********************************************for s25fl128s flashes********************************************/
                            if (serialinterface.IsSPIFLASH)
                            {
                                // With SPI flash the image is written through the loader bitstream
                                // named "<chip>.loader.bit" in DefaultXmlPath; its result replaces
                                // the result of the command above.
                                filename = "set xc3sprog -c " + cable + " -p " + pos + " -I \"" + mConfig.DefaultXmlPath +
                                           serialinterface.jtagtaps[System.Convert.ToByte(dgvInformation.Rows[ArgumentInfo].Cells[CNAME_TAPPOSITION].Value)].ChipName +
                                           ".loader.bit" + "\" \"" + filename1 + "|w|0|BIT\"";
                                _error = ParseCommand(filename.Length, filename);
                            }

                            // After a successful write the verify command runs again after 100 ms,
                            // and its result decides whether this cable succeeded.
                            if (_error == ProgramErrors.OK)
                            {
                                System.Threading.Thread.Sleep(100);
                                filename = "set xc3sprog -c " + cable + " -p " + pos + " -v \"" + filename1 + "|w|0|BIT\"";
                                _error = ParseCommand(filename.Length, filename);
                            }
                            if (_error == ProgramErrors.OK)
                            {
                                break;
                            }
                        }
                        break;

                    // Any other file type fails the row as FPGAFail.
                    default:
                        _error = ProgramErrors.FPGAFail;
                        break;
                }
                filename = "set jtag gpio 1 1 1";
                ParseCommand(filename.Length, filename);
            }
            else//this is for LM3SXXXX jtag product parts
            {
                // The MCU path makes at most two passes; the second pass re-attaches and lowers
                // the JTAG speed before repeating the sequence.
                int retry = 2;

                /* GPIO1 0 0, RESN Low , GPIO1 0 1 RESN High  */
                if (serialinterface.JTAGTaps.Count == 1 && _targetInfo.name == "lm3sx00")
                {
                    filename = "set jtag gpio 1 0 1";
                    ParseCommand(filename.Length, filename);
                }
                else
                {
                    filename = "set jtag gpio 1 0 0";
                    ParseCommand(filename.Length, filename);
                }
                /*  GPIO1  RESN Low Before Start, Cold Reset Ack has priority than GPIO1_0 */
                while (retry-- > 0)
                {
                    // Recording an STR9 target makes the Program completion write the model
                    // description after a fully successful run.
                    if (_targetInfo.name == STR9)
                    {
                        mConfig.IsContainedSTR9 = true;
                    }
                    /* Connect the device and open JTAG */
                    if (!IsAttached)
                    {
                        AttachChain();
                    }
                    /* if it is failed to update firmware, re-open JTAG at lower JTAG frequency  */
                    if (_error != ProgramErrors.OK)
                    {
                        // On the second pass the chain is rebuilt before the speed is lowered; if
                        // the speed command fails the row ends without a result update.
                        DetachChain();
                        AttachChain();
                        filename = "set jtag speed 1000";//low jtag freque
                        _error = ParseCommand(filename.Length, filename);
                        if (_error != ProgramErrors.OK)
                        {
                            ArgObj.isFinished = true;
                            return;
                        }
                    }
                    rtbLog.InvokeIfNeeded(() => rtbLog.Refresh());
                    rtbLog.InvokeIfNeeded(() => rtbLog.Update());
                    propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
                    propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Update());
                    Flash tempFlashInfo = new Flash();
                    tempFlashInfo = mConfig.GetFlashInfo(_targetInfo.name, FLASH0);
                    // A target without a FLASH0 entry in the device XML cannot be programmed; the
                    // row ends without a result update.
                    if (tempFlashInfo == null)
                    {
                        ArgObj.isFinished = true;
                        return;
                    }
                    // Each command runs only if the one before succeeded: init, examine, halt of
                    // the row's target CPU, flash configuration for STR9, program, verify, GPIO
                    // and resume.
                    filename = "set init";
                    _error = ParseCommand(filename.Length, filename);
                    if (_error == ProgramErrors.OK)
                    {
                        filename = "set examine";
                        _error = ParseCommand(filename.Length, filename);
                        if (_error == ProgramErrors.OK)
                        {
                            filename = "set halt 5 " + dgvInformation.Rows[ArgumentInfo].Cells[CNAME_TARGETNAME].Value.ToString() + ".cpu";
                            _error = ParseCommand(filename.Length, filename);
                            if (_error == ProgramErrors.OK)
                            {
                                /* Set 128K with 4 sectors of flash configuration */
                                if (_targetInfo.name == STR9)
                                {
                                    filename = "set flash config " + tempFlashInfo.FlashLoader + " 0x100000 0x20000 0x0 0x100000 enable";
                                    _error = ParseCommand(filename.Length, filename);
                                }

                                // Programs the file at the base address of FLASH0 with the row's
                                // file type as format, erasing and unlocking first.
                                filename = string.Format("set flash prog {0}.cpu erase unlock \"{1}\" {2} {3}", _targetInfo.name, dgvInformation.Rows[ArgumentInfo].Cells[CNAME_REMARK].Value.ToString(), tempFlashInfo.Base, dgvInformation.Rows[ArgumentInfo].Cells[CNAME_FILETYPE].Value.ToString());//binary is applied from Flash0 start
                                _error = ParseCommand(filename.Length, filename);
                                if (_error == ProgramErrors.OK)
                                {
                                    // Verification compares the same file at the same base
                                    // address.
                                    filename = string.Format("set flash verify \"{0}\" {1} {2}", dgvInformation.Rows[ArgumentInfo].Cells[CNAME_REMARK].Value.ToString(), tempFlashInfo.Base, dgvInformation.Rows[ArgumentInfo].Cells[CNAME_FILETYPE].Value.ToString());//binary is applied from Flash0 start
                                    _error = ParseCommand(filename.Length, filename);
                                    if (_error == ProgramErrors.OK)
                                    {
                                        filename = "set jtag gpio 1 1 1";
                                        ParseCommand(filename.Length, filename); //GPIO1_[1:0] to 11 

                                        filename = "set resume 0x0";
                                        _error = ParseCommand(filename.Length, filename);
                                        if (_error == ProgramErrors.OK)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // A failure after both passes ends here without a "Failed" refresh; only the FPGA
                // path reaches the "Failed" branch below.
                if (_error != ProgramErrors.OK)  //if the _error is not cleared , it should be examined
                {
                    ArgObj.isFinished = true;
                    return;
                }
            }

            // Verify Section: GUI update information
            // Success                          green
            // Fail at updating or verfiy       red (mismatch and write fail)
            // others	                        gray (not updated)

            if (_error == ProgramErrors.OK)
            {
                // Success shows the new version and marks the row OK.
                RefreshdgvInformation(ArgumentInfo, "Completed", ArgObj); //webinformation
            }
            else
            {
                RefreshdgvInformation(ArgumentInfo, "Failed", ArgObj); // Webinformation
                DisplayStatus(0, "ERROR : Failed to update firmware\n\r", LogLevels.User);
            }
        }

        private void backgroundWorker_Program_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Selection and database options return to their defaults after every row.
            ArgObj.modelSelections = ArgumentObj.ModelSelections.DiagSelection;
            ArgObj.dbOptions = ArgumentObj.DBs.WebDB;
            // Advances to the next row; when Index reaches the row count, every row has been
            // handled.
            ArgObj.Index++;
            bool updated = true;
            if (ArgObj.Index == dgvInformation.Rows.Count)
            {
                // The run counts as updated only if every row's result is "Completed".
                for (int i = 0; i < dgvInformation.Rows.Count; i++)
                {
                    if (dgvInformation.Rows[i].Cells[CNAME_RESULT].Value.ToString() != "Completed")
                    {
                        updated = false;
                        break;
                    }
                }
                // After a fully successful run that included an STR9 target, the model description
                // is written to the version bank in the background.
                if (updated && mConfig.IsContainedSTR9)
                {
                    mConfig.IsContainedSTR9 = false;
                    backgroundWorker_Reboot.RunWorkerAsync();
                }
            }
            // updated is only cleared in the final check, so the failure message appears once,
            // after the last row.
            if (!updated)
            {
                DisplayStatus(0, "ERROR : Failed to update firmware\r", LogLevels.User);
            }
            // Lets the timer start the next row or reset the UI.
            ArgObj.isFinished = true;
        }

        private void backgroundWorker_Detect_DoWork(object sender, DoWorkEventArgs e)
        {
            // Detection always starts at 115200 baud.
            serialinterface.BaudRate = 115200;
            // For the version bank read there is nothing to probe; the model came from the flash
            // description.
            if (ArgObj.Flash == "flash1")
            {
                ArgObj.isFinished = true;
                e.Result = ArgObj;
                return;
            }

            if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
            {
                // Controls are locked during serial detection.
                ActivateControl(false);
                ParserErrors error = ParserErrors.ErrorOK;
                ushort i;
                // First tries to enter the serial debugger at the current rate,
                // ENTER_DEBUGGER_RETRY times with 100 ms between tries.
                for (i = 0; i < ENTER_DEBUGGER_RETRY; ++i)
                {
                    error = serialinterface.EnterDebugger();
                    Thread.Sleep(100);
                    if (error == ParserErrors.ErrorOK)
                    {
                        break;
                    }
                }

                // If every try failed, the port is reopened at 38400 baud and entry is tried again
                // with the same count.
                if (i == ENTER_DEBUGGER_RETRY)
                {
                    serialinterface.Close();
                    DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
                    serialinterface.BaudRate = 38400;
                    if (serialinterface.InitializeUART() == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                    {
                        DisplayStatus(0, "Serial COM port opened\n\r", LogLevels.DebugSave);
                    }
                    for (i = 0; i < ENTER_DEBUGGER_RETRY; ++i)
                    {
                        error = serialinterface.EnterDebugger();
                        Thread.Sleep(100);
                        if (error == ParserErrors.ErrorOK)
                        {
                            break;
                        }
                    }
                }

                // Entry is tried once more in every case, and the result of this loop decides what
                // follows.
                for (i = 0; i < ENTER_DEBUGGER_RETRY; ++i)
                {
                    error = serialinterface.EnterDebugger();
                    Thread.Sleep(100);
                    if (error == ParserErrors.ErrorOK)
                    {
                        break;
                    }
                }
                // A timeout on the last try of that loop means no debugger answered, so the user
                // must pick the model.
                if (error == ParserErrors.ErrorTimeOut && i == ENTER_DEBUGGER_RETRY)
                {
                    ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                }
                else
                {
                    int j;
                    // Reads the version with "ver\r" up to PARSE_VERSION_RETRY times; a timeout or
                    // all tries failing asks for manual selection, success goes on to "ccm\r".
                    for (j = 0; j < PARSE_VERSION_RETRY; ++j)
                    {
                        error = serialinterface.ParseVersion("ver\r");
                        if (error == ParserErrors.ErrorOK)
                        {
                            break;
                        }
                        Thread.Sleep(0);
                    }

                    if (error == ParserErrors.ErrorTimeOut || j == PARSE_VERSION_RETRY)
                    {
                        ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                    }
                    else if (error == ParserErrors.ErrorOK)
                    {
                        error = serialinterface.ParseGammaVersion("ccm\r");
                    }
                    // The model name is then looked up in the model XML for the title and OEM;
                    // this runs even after the branch above asked for manual selection, and a
                    // found name sets DiagSelection again.
                    if (Text.Split(new char[] { ' ' })[0] == "Nup")
                    {
                        switch (serialinterface.OEM)
                        {
                            // For this OEM no lookup is done, so the model name and selection stay
                            // as they are.
                            case OemOptions.sony://don't define special xml
                                break;
                            case OemOptions.dravonix:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = serialinterface.ModelName == null ? ArgumentObj.ModelSelections.NeedManualSelection : ArgumentObj.ModelSelections.DiagSelection;
                                break;
                            case OemOptions.ixrino:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = serialinterface.ModelName == null ? ArgumentObj.ModelSelections.NeedManualSelection : ArgumentObj.ModelSelections.DiagSelection;
                                break;
                            case OemOptions.ralrerio:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = serialinterface.ModelName == null ? ArgumentObj.ModelSelections.NeedManualSelection : ArgumentObj.ModelSelections.DiagSelection;
                                break;
                            case OemOptions.velvito:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = serialinterface.ModelName == null ? ArgumentObj.ModelSelections.NeedManualSelection : ArgumentObj.ModelSelections.DiagSelection;
                                break;
                            // The general model XML covers this OEM and any OEM without its own
                            // file.
                            case OemOptions.dormelor:
                            default:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = serialinterface.ModelName == null ? ArgumentObj.ModelSelections.NeedManualSelection : ArgumentObj.ModelSelections.DiagSelection;
                                break;
                        }
                    }
                    else
                    {
                        // Any title other than "Nup" uses the general model XML only.
                        serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
                        ArgObj.modelSelections = serialinterface.ModelName == null ? ArgumentObj.ModelSelections.NeedManualSelection : ArgumentObj.ModelSelections.DiagSelection;
                    }
                }
            }
            e.Result = ArgObj;
        }

        private void backgroundWorker_Detect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A detected model counts as changed so UpdateModelList keeps the name while it
            // rebuilds the list in automatic mode.
            if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
            {
                mConfig.IsModelChanged = true;
                UpdateModelList(!checkBoxManual.Checked);
            }

            // Runs on the UI thread after detection and reads package, model and device
            // information for the chosen model.
            QueryErrors dbqe = QueryModel();

            // Detection found no model: the user is asked to choose one, and the controls are
            // released.
            if (dbqe == QueryErrors.DETECTError && ArgObj.modelSelections == ArgumentObj.ModelSelections.NeedManualSelection)
            {
                DisplayStatus(0, "Failed to detect model, please select your model manually.\n\r", LogLevels.User);
                MessageBox.Show("Select model manually from the list.");
                ActivateControl(true);
                bttnUpdate.Enabled = true;
                ArgObj.isFinished = true;
                this.Cursor = Cursors.Default;
                return;
            }
            // No usable model in the database ends the step with a warning.
            if (dbqe == QueryErrors.DBException)
            {
                DisplayStatus(0, "Warning: Not available model.\n\r", LogLevels.User);
                IsRun = false;
                bttnUpdate.Enabled = true;
                ArgObj.isFinished = true;
                this.Cursor = Cursors.Default;
                return;
            }
            ClearFileListTable();

            // No package for the model ends the step; GetPackageName already showed why.
            if (GetPackageName() == null)
            {
                IsRun = false;
                bttnUpdate.Enabled = true;
                this.Cursor = Cursors.Default;
                ArgObj.isFinished = true;
                return;
            }

            // A version chosen by hand replaces the package name, and every file's latest version
            // is reset to a new VersionInfo so VerifyZipfile fills it from the chosen archive.
            if (isConfirmed)
            {
                ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.name = selectedPackage;
                for (int i = 0; i < ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList.Count; i++)
                {
                    ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion = new VersionInfo();
                }
            }

            //Asynchronise redrawing for combobox modelname and version, while they shows on the screen at the same time. 
            comboBoxModelList.SelectedIndexChanged -= comboBoxModelList_SelectedIndexChanged;
            // The selection handlers are removed while the combo boxes are set from code, so
            // setting them does not trigger the download and file-list clearing the handlers do.
            comboBoxVersion.SelectedIndexChanged -= comboBoxVersion_SelectedIndexChanged;
            comboBoxModelList.Text = serialinterface.ModelName;
            comboBoxVersion.Items.Add(((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version);
            comboBoxVersion.Text = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version;
            comboBoxModelList.SelectedIndexChanged += comboBoxModelList_SelectedIndexChanged;
            comboBoxVersion.SelectedIndexChanged += comboBoxVersion_SelectedIndexChanged;

            // The hand-chosen version is used for this run only.
            isConfirmed = false;

            // Online with no local copy of the package, the archive is downloaded first and
            // extraction starts from webClient_DownloadFileCompleted; DownloadPackages returns
            // true right after starting, so the else branch below is taken.
            if (!mConfig.IsLocalUpdate && !System.IO.File.Exists(mConfig.DefaultXmlPath + GetPackageName()))
            {
                if (!DownloadPackages(GetPackageName()))
                {
                    DisplayStatus(0, "Check Internet connection. Anyway, local binary file will be used\n\r", LogLevels.User);
                    DialogResult select = MessageBox.Show("인터넷이 연결되어 있지 않습니다. 종료 하시려면 'Abort',재시도 하시려면 'Retry', 인터넷을 사용 하지 않고 특정 배포 패키지를 사용하시려면 'Ignore'를 선택 하세요. , ", ProductName, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Asterisk);
                    if (select == DialogResult.Abort)
                    {
                        Cursor = Cursors.Default;
                        ArgObj.isFinished = true;
                        return;
                    }
                    if (select == DialogResult.Retry)
                    {
                        mConfig.IsLocalUpdate = false;
                    }
                    if (select == DialogResult.Ignore)
                    {
                        return;
                    }
                }
                else
                {
                    // The download continues on its own; the step ends here with the cursor
                    // restored.
                    Cursor = Cursors.Default;
                    return;
                }
            }
            else
            {
                // With the archive on disk or in offline mode, extraction starts at once.
                if (backgroundWorker_Extraction.IsBusy) return;
                backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
            }

        }

        private void backgroundWorker_Extraction_DoWork(object sender, DoWorkEventArgs e)
        {
            string package = GetPackageName();
            try
            {
                // Offline runs skip both test and extraction and rely on files already unpacked;
                // ExtractionStatus keeps its earlier value.
                if (!mConfig.IsLocalUpdate)
                {
                    // The archive is tested first, and VerifyZipfile also fills each package
                    // file's path and latest version from the names it finds.
                    ZipErrors error = VerifyZipfile(package);
                    switch (error)
                    {
                        case ZipErrors.OK:
                            DisplayStatus(0, String.Format("Extracting {0}...", package), LogLevels.User);
                            Process proc = new Process();
                            proc.StartInfo.UseShellExecute = false;
                            proc.StartInfo.FileName = System.Windows.Forms.Application.StartupPath + "\\nz.exe";
                            proc.StartInfo.CreateNoWindow = true;
                            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            proc.StartInfo.WorkingDirectory = System.Windows.Forms.Application.StartupPath;
                            // Extracts in the startup folder with ZIPTOOLCOMMAND, giving the
                            // archive's full path.
                            proc.StartInfo.Arguments = ZIPTOOLCOMMAND + " \"" + System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, mConfig.DefaultXmlPath + package) + "\"";
                            proc.Start();
                            proc.WaitForExit();
                            proc.Refresh();
                            System.Threading.Thread.Sleep(2000);
                            DisplayStatus(0, String.Format("{0}\n\r", ((ZipErrors)proc.ExitCode).ToString()), LogLevels.User);
                            // Extraction is marked OK once the tool has exited; its exit code is
                            // only shown.
                            ArgObj.ExtractionStatus = ZipErrors.OK;
                            break;

                        case ZipErrors.ErrorFatal:
                            DisplayStatus(0, String.Format("Zip Error code:{0}\n\r", error.ToString()), LogLevels.DebugSave);
                            // A fatally broken archive is deleted and the database flags are
                            // cleared so the next run downloads everything again.
                            mConfig.IsLocalUpdate = false;
                            mConfig.IsExistXML = false;
                            if (System.IO.File.Exists(mConfig.DefaultXmlPath + package))
                            {
                                System.IO.File.Delete(mConfig.DefaultXmlPath + package);
                            }
                            ArgObj.ExtractionStatus = ZipErrors.ErrorFatal;
                            break;

                        // Any other test result stops the run through ExtractionStatus Unknown.
                        default:
                            DisplayStatus(0, String.Format("Zip Error code:{0}\n\r", error.ToString()), LogLevels.DebugSave);
                            ArgObj.ExtractionStatus = ZipErrors.Unknown;
                            break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any exception is wrapped with the package name; the completion then sees it in
                // e.Error.
                throw new Exception("ExtractFiles:" + package, ex);
            }
            e.Result = ArgObj;
        }

        private void backgroundWorker_Extraction_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Programming starts only when the worker raised no exception and extraction
            // succeeded; otherwise isFinished lets the timer reset the UI.
            if (e.Error == null && ArgObj.ExtractionStatus == ZipErrors.OK)
            {
                // CheckUpdate fails when a package file is missing, which is treated as a broken
                // package: it is deleted and the error is reported.
                if (!CheckUpdate(ArgObj))
                {
                    DisplayStatus(0, "Corruption detected. Cleaned up. Please, try again.\n\r", LogLevels.User);
                    System.IO.File.Delete(mConfig.DefaultXmlPath + GetPackageName());
                    ReportErrors();
                    // Setting Index to the row count makes the timer reset the UI instead of
                    // programming.
                    ArgObj.Index = (ushort)dgvInformation.Rows.Count;
                    ArgObj.isFinished = true;
                    return;
                }
                ProgramAuto(ArgObj);
            }
            else
            {
                ArgObj.isFinished = true;
            }
        }

        /// <summary>
        /// FPGA reads go through the xc3sprog command with the loader bitstream named by TargetMCU;
        /// any other target is dumped from flash with init, examine, halt, dump and resume, whose
        /// results are not checked.
        /// </summary>
        private void backgroundWorker_Read_DoWork(object sender, DoWorkEventArgs e)
        {

            /* If it is diagnostic area, it has to be read before attach chain. 
             * The reason is that  the target can be set into deep sleep mode, then in this case it will give Connection Fail Exception. 
             * There is no solid workaround for it right now.
             * 
             * Currently Switching on Jtag is as follow :   [JTAG SCAN] and ENTER ON_TARGET DEBUGGER  

             */

            if (ArgObj.TargetMCU == TARGETENAME_XC3S200)
            {
                //XC3S200AN
                string commangString = "set xc3sprog -c ftdi -p 5 -I " + "\"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\"" + " " + "\"" + ArgObj.FileName + "|R|0|BIT" + "\"";



                // The message box is shown from the worker thread once the read command returns.
                ParseCommand(commangString.Length, commangString);
                MessageBox.Show("Read back is completed");
            }
            else if (ArgObj.TargetMCU == TARGETENAME_XC6SLX25)
            {
                string commangString = "set xc3sprog -c ftdi -p 4 -I " + "\"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\"" + " " + "\"" + ArgObj.FileName + "|R|0|BIT" + "\"";


                ParseCommand(commangString.Length, commangString);
                MessageBox.Show("Read back is completed");
            }

            else if (ArgObj.TargetMCU == TARGETNAME_XC6_150)
            {
                string commangString = "set xc3sprog -c ftdi -p 0 -I " + "\"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\"" + " " + "\"" + ArgObj.FileName + "|R|0|BIT" + "\"";


                ParseCommand(commangString.Length, commangString);
                MessageBox.Show("Read back is completed");
            }
            else
            {
                string commandString = "set init";
                ParseCommand(commandString.Length, commandString);
                commandString = "set examine";
                ParseCommand(commandString.Length, commandString);
                commandString = "set halt 5 " + ArgObj.TargetMCU + ".cpu";
                ParseCommand(commandString.Length, commandString);
                commandString = "set flash dump " + ArgObj.TargetMCU + ".cpu " + "\"" + ArgObj.FileName + "\"" + " " + ArgObj.StartAddress + " " + ArgObj.Size;
                ParseCommand(commandString.Length, commandString);
                commandString = "set resume";
                ParseCommand(commandString.Length, commandString);
            }
            // After reading the version bank during automatic detection, the model, release and
            // device versions are taken from the stored description.
            if (ArgObj.Flash == STR9VERSIONBANK && ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
            {
                serialinterface.description = mConfig.GetDescriptionFromFlashBank1();
                serialinterface.ModelName = mConfig.GetDetectedModelName();
                serialinterface.release = mConfig.GetDetectedRelease();
                // Product information is rebuilt from the description, one device per entry.
                if (serialinterface.ProductInfo != null)
                {
                    serialinterface.ProductInfo.Clear();
                }

                int count = mConfig.GetDetectedDeivceCount();
                for (int i = 0; i < count; i++)
                {
                    DeviceInfo _device = new DeviceInfo();
                    // Each detected device's package ID and version are also set on its tap;
                    // AbsPos is one-based, so position 1 maps to JTAGTaps[0].
                    string package = mConfig.GetDetectedDevice(i);
                    VersionInfo _version = mConfig.GetDetectedVersion(package);
                    //the _version is edited upon format of App ,which is correct from version.exe of flash bank1
                    //JTAGPOS is 1 offset, as the pos is initialised manually by open source program
                    serialinterface.JTAGTaps[_version.AbsPos - 1].PackageID = package;
                    serialinterface.JTAGTaps[_version.AbsPos - 1].Version = _version.ToString();
                    _device.ID = package;
                    _device.Version = _version;
                    serialinterface.ProductInfo.Add(_device);
                }
                // A description without a model name falls back to manual selection.
                if (serialinterface.ModelName == null)
                {
                    ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                }
            }
            e.Result = ArgObj;
        }

        private void backgroundWorker_xc3sprog_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs one shell command taken from the worker's argument rather than the ArgObj
            // field.
            string commandString = (e.Argument as ArgumentObj).ShellCommand;
            ParseCommand(commandString.Length, commandString);
        }

        private void backgroundWorker_Reboot_DoWork(object sender, DoWorkEventArgs e)
        {
            // Writes or erases the model description in the version bank after a run, reusing the
            // chain if still attached.
            if (!IsAttached)
            {
                AttachChain();
            }

            ProgramErrors error;
            /* re-read out description from flash,it has to be read whethere it is undefined or not */
            Target tempTarget = mConfig.GetTargetInfo(STR9);
            Flash tempFlash = mConfig.GetFlashInfo(STR9, STR9VERSIONBANK);
            // Any failure in init, examine or halt ends the worker silently, with no elapsed-time
            // message.
            string commandString = "set init";
            error = ParseCommand(commandString.Length, commandString);
            if (error != ProgramErrors.OK)
            {
                return;
            }
            commandString = "set examine";
            error = ParseCommand(commandString.Length, commandString);
            if (error != ProgramErrors.OK)
            {
                return;
            }
            commandString = "set halt 5 " + tempTarget.name + ".cpu";
            error = ParseCommand(commandString.Length, commandString);
            if (error != ProgramErrors.OK)
            {
                return;
            }

            // The version bank is only touched when the last read was of that bank; ArgObj.Flash
            // is set only by ReadMemory (FLASH0) and ReadMemoryAsTemp (version bank).
            if (ArgObj.Flash == STR9VERSIONBANK)
            {
                switch (ArgObj.modes)
                {
                    // Manual runs erase the description, so automatic detection cannot match a
                    // stored model afterwards.
                    case UpdateOptions.Manual:
                        commandString = "set flash erase " + tempTarget.name + ".flash1 0 1";
                        error = ParseCommand(commandString.Length, commandString);
                        break;

                    // Auto runs write the new description file and program it at the version bank
                    // base.
                    default://UpdateOptions.Auto
                        ProgramVersion();
                        /* Refrenece 128KB boundary on STR912 saved for Nup */
                        commandString = "set flash prog " + tempTarget.name + ".cpu erase unlock \"" + mConfig.ModelTempDescrptionPath + "\" " + tempFlash.Base + " bin";
                        error = ParseCommand(commandString.Length, commandString);
                        break;
                }
            }

            commandString = "set resume";
            error = ParseCommand(commandString.Length, commandString);


            // Elapsed time is measured from the moment the Program worker was first started.
            DateTime dateTimeAfter = System.DateTime.Now;
            TimeSpan ts = dateTimeAfter - ReferenceStartTime;
            DisplayStatus(0, String.Format("Total elapsed time: {0}seconds\n\r", ts.TotalSeconds), LogLevels.User);
            IsRun = false;
            // The serial port is reopened at the end of every run that got past the halt.
            serialinterface.InitializeUART();
        }

        private void backgroundWorker_Read_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only a version bank read goes on to detection; reads of FLASH0 end here.
            ArgumentObj ao = e.Result as ArgumentObj;
            if (ao.Flash == STR9VERSIONBANK)
            {
                if (backgroundWorker_Detect.IsBusy) return;
                backgroundWorker_Detect.RunWorkerAsync(ao);
            }
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Container for components that need disposal, such as TimerForIcon.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the component container, then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: rows 0 to 4 of tableLayoutPanel1 hold the control panel,
        /// dgvInformation, the terminal rtbLog, the shell and dgvStatus; the property grid sits in
        /// the collapsed second panel of the split container. It also wires all event handlers and
        /// the six background workers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormIxrino));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle18 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.splitContainerPropertryGridNup = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.dgvStatus = new System.Windows.Forms.DataGridView();
            this.dataGridViewProgressbarColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.shellControl1 = new Alleza.UILibrary.ShellControl();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.dgvInformation = new System.Windows.Forms.DataGridView();
            this.ColSTATUS = new DataGridViewProgressbarColumn();
            this.ColFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColTargetName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColFileType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColDetect = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColLatest = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColRemark = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColTapPosition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxVersion = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dgvProgress = new System.Windows.Forms.DataGridView();
            this.Column1 = new DataGridViewProgressbarColumn();
            this.radioButtonBeta = new System.Windows.Forms.RadioButton();
            this.checkBoxManual = new System.Windows.Forms.CheckBox();
            this.radioButtonRTM = new System.Windows.Forms.RadioButton();
            this.radioButtonRC = new System.Windows.Forms.RadioButton();
            this.comboBoxModelList = new System.Windows.Forms.ComboBox();
            this.lblUserMessage = new System.Windows.Forms.Label();
            this.bttnUpdate = new System.Windows.Forms.Button();
            this.bttnExit = new System.Windows.Forms.Button();
            this.bttnDetail = new System.Windows.Forms.Button();
            this.propertyGridNup = new System.Windows.Forms.PropertyGrid();
            this.bttnVersion = new System.Windows.Forms.Button();
            this.BottomToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.TopToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.RightToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.LeftToolStripPanel = new System.Windows.Forms.ToolStripPanel();
            this.dataGridViewProgressbarColumn8 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn9 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn7 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn10 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn6 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn5 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn4 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn2 = new DataGridViewProgressbarColumn();
            this.dataGridViewProgressbarColumn3 = new DataGridViewProgressbarColumn();
            this.TimerForIcon = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker_xc3sprog = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker_Read = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker_Detect = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker_Extraction = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker_Program = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorker_Reboot = new System.ComponentModel.BackgroundWorker();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.splitContainerPropertryGridNup.Panel1.SuspendLayout();
            this.splitContainerPropertryGridNup.Panel2.SuspendLayout();
            this.splitContainerPropertryGridNup.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProgress)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainerPropertryGridNup);
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.TopToolStripPanelVisible = false;
            // 
            // splitContainerPropertryGridNup
            // 
            this.splitContainerPropertryGridNup.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.splitContainerPropertryGridNup, "splitContainerPropertryGridNup");
            this.splitContainerPropertryGridNup.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainerPropertryGridNup.Name = "splitContainerPropertryGridNup";
            // 
            // splitContainerPropertryGridNup.Panel1
            // 
            resources.ApplyResources(this.splitContainerPropertryGridNup.Panel1, "splitContainerPropertryGridNup.Panel1");
            this.splitContainerPropertryGridNup.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainerPropertryGridNup.Panel2
            // 
            this.splitContainerPropertryGridNup.Panel2.Controls.Add(this.propertyGridNup);
            this.splitContainerPropertryGridNup.Panel2.Controls.Add(this.bttnVersion);
            this.splitContainerPropertryGridNup.Panel2Collapsed = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.dgvStatus, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.shellControl1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.rtbLog, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.dgvInformation, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // dgvStatus
            // 
            this.dgvStatus.BackgroundColor = System.Drawing.Color.Black;
            this.dgvStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvStatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvStatus.ColumnHeadersVisible = false;
            this.dgvStatus.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewProgressbarColumn1});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvStatus.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.dgvStatus, "dgvStatus");
            this.dgvStatus.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvStatus.GridColor = System.Drawing.Color.DimGray;
            this.dgvStatus.Name = "dgvStatus";
            this.dgvStatus.ReadOnly = true;
            this.dgvStatus.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvStatus.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgvStatus.RowHeadersVisible = false;
            this.dgvStatus.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvStatus.RowTemplate.Height = 23;
            this.dgvStatus.RowTemplate.ReadOnly = true;
            this.dgvStatus.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // dataGridViewProgressbarColumn1
            // 
            this.dataGridViewProgressbarColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.dataGridViewProgressbarColumn1, "dataGridViewProgressbarColumn1");
            this.dataGridViewProgressbarColumn1.Name = "dataGridViewProgressbarColumn1";
            this.dataGridViewProgressbarColumn1.ReadOnly = true;
            this.dataGridViewProgressbarColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewProgressbarColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // shellControl1
            // 
            this.shellControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            resources.ApplyResources(this.shellControl1, "shellControl1");
            this.shellControl1.Mode = "Normal";
            this.shellControl1.Name = "shellControl1";
            this.shellControl1.Prompt = ">>>";
            this.shellControl1.ShellTextBackColor = System.Drawing.Color.Black;
            this.shellControl1.ShellTextFont = new System.Drawing.Font("바탕체", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.shellControl1.ShellTextForeColor = System.Drawing.Color.WhiteSmoke;
            this.shellControl1.CommandEntered += new Alleza.UILibrary.EventCommandEntered(this.shellControl1_CommandEntered);
            ((System.Windows.Forms.UserControl)this.shellControl1).Load += new System.EventHandler(this.shellControl1_Load);
            // 
            // rtbLog
            // 
            this.rtbLog.AcceptsTab = true;
            this.rtbLog.AutoWordSelection = true;
            this.rtbLog.BackColor = System.Drawing.Color.Black;
            this.rtbLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.rtbLog, "rtbLog");
            this.rtbLog.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.rtbLog.Name = "rtbLog";
            this.rtbLog.ReadOnly = true;
            this.rtbLog.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.rtbLog_PreviewKeyDown);
            this.rtbLog.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mViewLogText_KeyPress);
            this.rtbLog.TextChanged += new System.EventHandler(this.rtbLog_TextChanged);
            // 
            // dgvInformation
            // 
            this.dgvInformation.AllowUserToAddRows = false;
            this.dgvInformation.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvInformation.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvInformation.BackgroundColor = System.Drawing.Color.Black;
            this.dgvInformation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvInformation.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInformation.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvInformation.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColSTATUS,
            this.ColFile,
            this.ColTargetName,
            this.ColFileType,
            this.ColResult,
            this.ColDetect,
            this.ColLatest,
            this.ColRemark,
            this.ColTapPosition,
            this.ColChecked});
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvInformation.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.dgvInformation, "dgvInformation");
            this.dgvInformation.EnableHeadersVisualStyles = false;
            this.dgvInformation.GridColor = System.Drawing.Color.Gray;
            this.dgvInformation.Name = "dgvInformation";
            this.dgvInformation.ReadOnly = true;
            this.dgvInformation.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInformation.RowHeadersDefaultCellStyle = dataGridViewCellStyle5;
            this.dgvInformation.RowHeadersVisible = false;
            this.dgvInformation.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            this.dgvInformation.RowsDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvInformation.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.Black;
            this.dgvInformation.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
            this.dgvInformation.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            this.dgvInformation.RowTemplate.Height = 23;
            this.dgvInformation.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvInformation.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dgvInformation_UserDeletingRow);
            // 
            // ColSTATUS
            // 
            this.ColSTATUS.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.NullValue = resources.GetObject("dataGridViewCellStyle4.NullValue");
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.Black;
            this.ColSTATUS.DefaultCellStyle = dataGridViewCellStyle7;
            resources.ApplyResources(this.ColSTATUS, "ColSTATUS");
            this.ColSTATUS.Name = "ColSTATUS";
            this.ColSTATUS.ReadOnly = true;
            this.ColSTATUS.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // ColFile
            // 
            resources.ApplyResources(this.ColFile, "ColFile");
            this.ColFile.Name = "ColFile";
            this.ColFile.ReadOnly = true;
            this.ColFile.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColTargetName
            // 
            this.ColTargetName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.ColTargetName, "ColTargetName");
            this.ColTargetName.Name = "ColTargetName";
            this.ColTargetName.ReadOnly = true;
            this.ColTargetName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColFileType
            // 
            this.ColFileType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.ColFileType, "ColFileType");
            this.ColFileType.Name = "ColFileType";
            this.ColFileType.ReadOnly = true;
            this.ColFileType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColResult
            // 
            this.ColResult.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.ColResult, "ColResult");
            this.ColResult.Name = "ColResult";
            this.ColResult.ReadOnly = true;
            this.ColResult.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColDetect
            // 
            resources.ApplyResources(this.ColDetect, "ColDetect");
            this.ColDetect.Name = "ColDetect";
            this.ColDetect.ReadOnly = true;
            this.ColDetect.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColLatest
            // 
            resources.ApplyResources(this.ColLatest, "ColLatest");
            this.ColLatest.Name = "ColLatest";
            this.ColLatest.ReadOnly = true;
            this.ColLatest.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColRemark
            // 
            this.ColRemark.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.ColRemark, "ColRemark");
            this.ColRemark.Name = "ColRemark";
            this.ColRemark.ReadOnly = true;
            this.ColRemark.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ColTapPosition
            // 
            resources.ApplyResources(this.ColTapPosition, "ColTapPosition");
            this.ColTapPosition.Name = "ColTapPosition";
            this.ColTapPosition.ReadOnly = true;
            // 
            // ColChecked
            // 
            resources.ApplyResources(this.ColChecked, "ColChecked");
            this.ColChecked.Name = "ColChecked";
            this.ColChecked.ReadOnly = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBoxVersion);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.dgvProgress);
            this.panel1.Controls.Add(this.radioButtonBeta);
            this.panel1.Controls.Add(this.checkBoxManual);
            this.panel1.Controls.Add(this.radioButtonRTM);
            this.panel1.Controls.Add(this.radioButtonRC);
            this.panel1.Controls.Add(this.comboBoxModelList);
            this.panel1.Controls.Add(this.lblUserMessage);
            this.panel1.Controls.Add(this.bttnUpdate);
            this.panel1.Controls.Add(this.bttnExit);
            this.panel1.Controls.Add(this.bttnDetail);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // comboBoxVersion
            // 
            this.comboBoxVersion.BackColor = System.Drawing.Color.Black;
            this.comboBoxVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxVersion, "comboBoxVersion");
            this.comboBoxVersion.ForeColor = System.Drawing.Color.White;
            this.comboBoxVersion.Name = "comboBoxVersion";
            this.comboBoxVersion.SelectedIndexChanged += new System.EventHandler(this.comboBoxVersion_SelectedIndexChanged);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.Image = global::Alleza.Nup.Properties.Resources.Downloads;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dgvProgress
            // 
            this.dgvProgress.AllowUserToResizeRows = false;
            this.dgvProgress.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvProgress.BackgroundColor = System.Drawing.Color.Black;
            this.dgvProgress.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvProgress.ColumnHeadersVisible = false;
            this.dgvProgress.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1});
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvProgress.DefaultCellStyle = dataGridViewCellStyle8;
            this.dgvProgress.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            resources.ApplyResources(this.dgvProgress, "dgvProgress");
            this.dgvProgress.GridColor = System.Drawing.Color.DimGray;
            this.dgvProgress.MultiSelect = false;
            this.dgvProgress.Name = "dgvProgress";
            this.dgvProgress.ReadOnly = true;
            this.dgvProgress.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle9.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvProgress.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dgvProgress.RowHeadersVisible = false;
            this.dgvProgress.RowTemplate.Height = 23;
            this.dgvProgress.RowTemplate.ReadOnly = true;
            this.dgvProgress.TabStop = false;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // radioButtonBeta
            // 
            resources.ApplyResources(this.radioButtonBeta, "radioButtonBeta");
            this.radioButtonBeta.FlatAppearance.CheckedBackColor = System.Drawing.Color.Red;
            this.radioButtonBeta.Name = "radioButtonBeta";
            this.radioButtonBeta.UseCompatibleTextRendering = true;
            this.radioButtonBeta.UseVisualStyleBackColor = true;
            this.radioButtonBeta.CheckedChanged += new System.EventHandler(this.radioButtonBeta_CheckedChanged);
            // 
            // checkBoxManual
            // 
            resources.ApplyResources(this.checkBoxManual, "checkBoxManual");
            this.checkBoxManual.Name = "checkBoxManual";
            this.checkBoxManual.UseVisualStyleBackColor = true;
            this.checkBoxManual.CheckedChanged += new System.EventHandler(this.checkBoxManual_CheckedChanged);
            // 
            // radioButtonRTM
            // 
            resources.ApplyResources(this.radioButtonRTM, "radioButtonRTM");
            this.radioButtonRTM.Checked = true;
            this.radioButtonRTM.FlatAppearance.CheckedBackColor = System.Drawing.Color.Red;
            this.radioButtonRTM.Name = "radioButtonRTM";
            this.radioButtonRTM.TabStop = true;
            this.radioButtonRTM.UseCompatibleTextRendering = true;
            this.radioButtonRTM.UseVisualStyleBackColor = true;
            this.radioButtonRTM.CheckedChanged += new System.EventHandler(this.radioButtonRTM_CheckedChanged);
            // 
            // radioButtonRC
            // 
            resources.ApplyResources(this.radioButtonRC, "radioButtonRC");
            this.radioButtonRC.Name = "radioButtonRC";
            this.radioButtonRC.UseCompatibleTextRendering = true;
            this.radioButtonRC.UseVisualStyleBackColor = true;
            this.radioButtonRC.CheckedChanged += new System.EventHandler(this.radioButtonRC_CheckedChanged);
            // 
            // comboBoxModelList
            // 
            this.comboBoxModelList.BackColor = System.Drawing.Color.Black;
            this.comboBoxModelList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxModelList, "comboBoxModelList");
            this.comboBoxModelList.ForeColor = System.Drawing.Color.White;
            this.comboBoxModelList.Name = "comboBoxModelList";
            this.comboBoxModelList.SelectedIndexChanged += new System.EventHandler(this.comboBoxModelList_SelectedIndexChanged);
            // 
            // lblUserMessage
            // 
            resources.ApplyResources(this.lblUserMessage, "lblUserMessage");
            this.lblUserMessage.BackColor = System.Drawing.Color.Black;
            this.lblUserMessage.Name = "lblUserMessage";
            // 
            // bttnUpdate
            // 
            this.bttnUpdate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.bttnUpdate.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnUpdate.FlatAppearance.BorderSize = 2;
            this.bttnUpdate.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.bttnUpdate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.bttnUpdate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.bttnUpdate, "bttnUpdate");
            this.bttnUpdate.ForeColor = System.Drawing.Color.Black;
            this.bttnUpdate.Name = "bttnUpdate";
            this.bttnUpdate.UseCompatibleTextRendering = true;
            this.bttnUpdate.UseVisualStyleBackColor = false;
            this.bttnUpdate.Click += new System.EventHandler(this.bttnUpdate_Click);
            // 
            // bttnExit
            // 
            this.bttnExit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.bttnExit.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnExit.FlatAppearance.BorderSize = 2;
            this.bttnExit.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.bttnExit.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.bttnExit.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.bttnExit, "bttnExit");
            this.bttnExit.ForeColor = System.Drawing.Color.Black;
            this.bttnExit.Name = "bttnExit";
            this.bttnExit.UseCompatibleTextRendering = true;
            this.bttnExit.UseVisualStyleBackColor = false;
            this.bttnExit.Click += new System.EventHandler(this.bttnExit_Click);
            // 
            // bttnDetail
            // 
            this.bttnDetail.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.bttnDetail.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnDetail.FlatAppearance.BorderSize = 2;
            this.bttnDetail.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.bttnDetail.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.bttnDetail.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.bttnDetail, "bttnDetail");
            this.bttnDetail.ForeColor = System.Drawing.Color.Black;
            this.bttnDetail.Name = "bttnDetail";
            this.bttnDetail.UseCompatibleTextRendering = true;
            this.bttnDetail.UseVisualStyleBackColor = false;
            this.bttnDetail.Click += new System.EventHandler(this.bttnDetail_Click);
            // 
            // propertyGridNup
            // 
            this.propertyGridNup.CategoryForeColor = System.Drawing.Color.White;
            this.propertyGridNup.CommandsDisabledLinkColor = System.Drawing.Color.Black;
            this.propertyGridNup.CommandsForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.propertyGridNup, "propertyGridNup");
            this.propertyGridNup.HelpBackColor = System.Drawing.Color.Black;
            this.propertyGridNup.HelpForeColor = System.Drawing.Color.White;
            this.propertyGridNup.LineColor = System.Drawing.Color.DimGray;
            this.propertyGridNup.Name = "propertyGridNup";
            this.propertyGridNup.ViewBackColor = System.Drawing.Color.Black;
            this.propertyGridNup.ViewForeColor = System.Drawing.Color.White;
            this.propertyGridNup.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGridNup_PropertyValueChanged);
            // 
            // bttnVersion
            // 
            this.bttnVersion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.bttnVersion.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.bttnVersion.FlatAppearance.BorderSize = 2;
            this.bttnVersion.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.bttnVersion.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Black;
            this.bttnVersion.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.bttnVersion, "bttnVersion");
            this.bttnVersion.ForeColor = System.Drawing.Color.Black;
            this.bttnVersion.Name = "bttnVersion";
            this.bttnVersion.UseCompatibleTextRendering = true;
            this.bttnVersion.UseVisualStyleBackColor = false;
            this.bttnVersion.Click += new System.EventHandler(this.bttnVersion_Click);
            // 
            // BottomToolStripPanel
            // 
            resources.ApplyResources(this.BottomToolStripPanel, "BottomToolStripPanel");
            this.BottomToolStripPanel.Name = "BottomToolStripPanel";
            this.BottomToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.BottomToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // TopToolStripPanel
            // 
            resources.ApplyResources(this.TopToolStripPanel, "TopToolStripPanel");
            this.TopToolStripPanel.Name = "TopToolStripPanel";
            this.TopToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.TopToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // RightToolStripPanel
            // 
            resources.ApplyResources(this.RightToolStripPanel, "RightToolStripPanel");
            this.RightToolStripPanel.Name = "RightToolStripPanel";
            this.RightToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.RightToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // LeftToolStripPanel
            // 
            resources.ApplyResources(this.LeftToolStripPanel, "LeftToolStripPanel");
            this.LeftToolStripPanel.Name = "LeftToolStripPanel";
            this.LeftToolStripPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.LeftToolStripPanel.RowMargin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            // 
            // dataGridViewProgressbarColumn8
            // 
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.NullValue = resources.GetObject("dataGridViewCellStyle10.NullValue");
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn8.DefaultCellStyle = dataGridViewCellStyle10;
            resources.ApplyResources(this.dataGridViewProgressbarColumn8, "dataGridViewProgressbarColumn8");
            this.dataGridViewProgressbarColumn8.Name = "dataGridViewProgressbarColumn8";
            this.dataGridViewProgressbarColumn8.ReadOnly = true;
            this.dataGridViewProgressbarColumn8.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn9
            // 
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.NullValue = resources.GetObject("dataGridViewCellStyle11.NullValue");
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn9.DefaultCellStyle = dataGridViewCellStyle11;
            resources.ApplyResources(this.dataGridViewProgressbarColumn9, "dataGridViewProgressbarColumn9");
            this.dataGridViewProgressbarColumn9.Name = "dataGridViewProgressbarColumn9";
            this.dataGridViewProgressbarColumn9.ReadOnly = true;
            this.dataGridViewProgressbarColumn9.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn7
            // 
            dataGridViewCellStyle12.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle12.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle12.NullValue = resources.GetObject("dataGridViewCellStyle12.NullValue");
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn7.DefaultCellStyle = dataGridViewCellStyle12;
            resources.ApplyResources(this.dataGridViewProgressbarColumn7, "dataGridViewProgressbarColumn7");
            this.dataGridViewProgressbarColumn7.Name = "dataGridViewProgressbarColumn7";
            this.dataGridViewProgressbarColumn7.ReadOnly = true;
            this.dataGridViewProgressbarColumn7.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn10
            // 
            dataGridViewCellStyle13.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle13.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle13.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle13.NullValue = resources.GetObject("dataGridViewCellStyle13.NullValue");
            dataGridViewCellStyle13.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn10.DefaultCellStyle = dataGridViewCellStyle13;
            resources.ApplyResources(this.dataGridViewProgressbarColumn10, "dataGridViewProgressbarColumn10");
            this.dataGridViewProgressbarColumn10.Name = "dataGridViewProgressbarColumn10";
            this.dataGridViewProgressbarColumn10.ReadOnly = true;
            this.dataGridViewProgressbarColumn10.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn6
            // 
            dataGridViewCellStyle14.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle14.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle14.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle14.NullValue = resources.GetObject("dataGridViewCellStyle14.NullValue");
            dataGridViewCellStyle14.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn6.DefaultCellStyle = dataGridViewCellStyle14;
            resources.ApplyResources(this.dataGridViewProgressbarColumn6, "dataGridViewProgressbarColumn6");
            this.dataGridViewProgressbarColumn6.Name = "dataGridViewProgressbarColumn6";
            this.dataGridViewProgressbarColumn6.ReadOnly = true;
            this.dataGridViewProgressbarColumn6.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn5
            // 
            dataGridViewCellStyle15.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle15.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle15.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle15.NullValue = resources.GetObject("dataGridViewCellStyle15.NullValue");
            dataGridViewCellStyle15.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn5.DefaultCellStyle = dataGridViewCellStyle15;
            resources.ApplyResources(this.dataGridViewProgressbarColumn5, "dataGridViewProgressbarColumn5");
            this.dataGridViewProgressbarColumn5.Name = "dataGridViewProgressbarColumn5";
            this.dataGridViewProgressbarColumn5.ReadOnly = true;
            this.dataGridViewProgressbarColumn5.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn4
            // 
            dataGridViewCellStyle16.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle16.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle16.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle16.NullValue = resources.GetObject("dataGridViewCellStyle16.NullValue");
            dataGridViewCellStyle16.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn4.DefaultCellStyle = dataGridViewCellStyle16;
            resources.ApplyResources(this.dataGridViewProgressbarColumn4, "dataGridViewProgressbarColumn4");
            this.dataGridViewProgressbarColumn4.Name = "dataGridViewProgressbarColumn4";
            this.dataGridViewProgressbarColumn4.ReadOnly = true;
            this.dataGridViewProgressbarColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn2
            // 
            this.dataGridViewProgressbarColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle17.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle17.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle17.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle17.NullValue = resources.GetObject("dataGridViewCellStyle17.NullValue");
            dataGridViewCellStyle17.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn2.DefaultCellStyle = dataGridViewCellStyle17;
            resources.ApplyResources(this.dataGridViewProgressbarColumn2, "dataGridViewProgressbarColumn2");
            this.dataGridViewProgressbarColumn2.Name = "dataGridViewProgressbarColumn2";
            this.dataGridViewProgressbarColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewProgressbarColumn3
            // 
            this.dataGridViewProgressbarColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle18.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle18.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle18.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle18.NullValue = resources.GetObject("dataGridViewCellStyle18.NullValue");
            dataGridViewCellStyle18.SelectionBackColor = System.Drawing.Color.Black;
            this.dataGridViewProgressbarColumn3.DefaultCellStyle = dataGridViewCellStyle18;
            resources.ApplyResources(this.dataGridViewProgressbarColumn3, "dataGridViewProgressbarColumn3");
            this.dataGridViewProgressbarColumn3.Name = "dataGridViewProgressbarColumn3";
            this.dataGridViewProgressbarColumn3.ReadOnly = true;
            this.dataGridViewProgressbarColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // TimerForIcon
            // 
            this.TimerForIcon.Enabled = true;
            this.TimerForIcon.Tick += new System.EventHandler(this.timerForIcon_Tick);
            // 
            // backgroundWorker_xc3sprog
            // 
            this.backgroundWorker_xc3sprog.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_xc3sprog_DoWork);
            // 
            // backgroundWorker_Read
            // 
            this.backgroundWorker_Read.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Read_DoWork);
            this.backgroundWorker_Read.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_Read_RunWorkerCompleted);
            // 
            // backgroundWorker_Detect
            // 
            this.backgroundWorker_Detect.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Detect_DoWork);
            this.backgroundWorker_Detect.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_Detect_RunWorkerCompleted);
            // 
            // backgroundWorker_Extraction
            // 
            this.backgroundWorker_Extraction.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Extraction_DoWork);
            this.backgroundWorker_Extraction.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_Extraction_RunWorkerCompleted);
            // 
            // backgroundWorker_Program
            // 
            this.backgroundWorker_Program.WorkerReportsProgress = true;
            this.backgroundWorker_Program.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Program_DoWork);
            this.backgroundWorker_Program.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker_Program_RunWorkerCompleted);
            // 
            // backgroundWorker_Reboot
            // 
            this.backgroundWorker_Reboot.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker_Reboot_DoWork);
            // 
            // FormIxrino
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.BottomToolStripPanel);
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.TopToolStripPanel);
            this.Controls.Add(this.RightToolStripPanel);
            this.Controls.Add(this.LeftToolStripPanel);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.Color.White;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "FormIxrino";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.FormIxrino_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormIxrino_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormIxrino_FormClosing);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainerPropertryGridNup.Panel1.ResumeLayout(false);
            this.splitContainerPropertryGridNup.Panel2.ResumeLayout(false);
            this.splitContainerPropertryGridNup.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProgress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// One-row progress grid; row 0 cell 0 holds the overall percent written by DisplayStatus
        /// and CallBackFlashWrite.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvProgress;
        private DataGridViewProgressbarColumn Column1;
        private System.Windows.Forms.RadioButton radioButtonBeta;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.SplitContainer splitContainerPropertryGridNup;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// One-row status grid; row 0 cell 0 shows the latest user message.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewProgressbarColumn1;
        private Alleza.UILibrary.ShellControl shellControl1;
        private System.Windows.Forms.RichTextBox rtbLog;
        /// <summary>
        /// The file table programming walks through; its row order is the order ArgObj.Index
        /// advances, and its remark, tap position and checked cells drive the Program worker.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvInformation;
        /// <summary>
        /// Progress column of dgvInformation; its cells are cast to DataGridViewProgressbarCell to
        /// set the text drawn over the bar.
        /// </summary>
        private DataGridViewProgressbarColumn ColSTATUS;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColTargetName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColFileType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColResult;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColDetect;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColLatest;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColRemark;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColTapPosition;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColChecked;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox checkBoxManual;
        private System.Windows.Forms.RadioButton radioButtonRTM;
        private System.Windows.Forms.RadioButton radioButtonRC;
        private System.Windows.Forms.ComboBox comboBoxModelList;
        private System.Windows.Forms.Label lblUserMessage;
        private System.Windows.Forms.Button bttnUpdate;
        private System.Windows.Forms.Button bttnExit;
        private System.Windows.Forms.Button bttnDetail;
        private System.Windows.Forms.PropertyGrid propertyGridNup;
        private System.Windows.Forms.Button bttnVersion;
        private System.Windows.Forms.ToolStripPanel TopToolStripPanel;
        private System.Windows.Forms.ToolStripPanel RightToolStripPanel;
        private System.Windows.Forms.ToolStripPanel LeftToolStripPanel;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn8;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn9;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn7;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn10;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn6;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn5;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn4;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn2;
        private DataGridViewProgressbarColumn dataGridViewProgressbarColumn3;
        /// <summary>
        /// Enabled from construction; its ticks spin the icon and advance the run whenever
        /// ArgObj.isFinished is set.
        /// </summary>
        private System.Windows.Forms.Timer TimerForIcon;
        private System.ComponentModel.BackgroundWorker backgroundWorker_xc3sprog;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Read;
        /// <summary>
        /// Detection worker; its completion continues to the package download or to
        /// backgroundWorker_Extraction.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker_Detect;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Extraction;
        /// <summary>
        /// Programs one grid row per run; its completion advances ArgObj.Index and may start
        /// backgroundWorker_Reboot.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker_Program;
        /// <summary>
        /// Writes or erases the version bank description; it has no completion handler, so the
        /// run's end is seen only in its status message and IsRun.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker_Reboot;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox comboBoxVersion;

        #endregion

    }
}
