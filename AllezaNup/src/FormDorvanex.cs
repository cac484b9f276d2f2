/*
 * Runs a firmware update tool in a Windows Forms window. It drives a JTAG chain and a serial
 * debugger through NSOpenOCD.dll, sending every chain operation as a text command to ParseCommand.
 * The update button, or the manual checkbox, downloads the XML release databases and rescans the
 * chain. backgroundWorker_Detect then identifies the model over the serial link, and its
 * completion handler finds the package, downloads it if missing and verifies and extracts it with
 * nz.exe. CheckUpdate fills dgvInformation with one row per image, and ProgramAuto or
 * ProgramManual programs one row per run of backgroundWorker_Program. TimerForIcon polls
 * ArgObj.isFinished to start the next row or reset the UI, while all of these steps share ArgObj,
 * mConfig, serialinterface and IsAttached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.Net;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms.Design;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using FTD2XX_NET;
using Alleza.UILibrary;
using Alleza;
using Alleza.ThreadSafe;
using Alleza.util.ANSI;



namespace Alleza.Nup
{
    /// <summary>
    /// One form holds all the UI and update state. The background workers, the timer and the native
    /// callbacks all read and write the same fields, and IsBusy checks keep a second run of a
    /// worker from starting while one is active.
    /// </summary>
    public class FormDorvanex : Form, IJTAGRescan, IOpenable, IProgramable, ISetAutomode, ISetManualmode,IRead   {
        /// <summary>
        /// Number of EnterDebugger attempts in each retry loop. After a loop ends, a counter equal
        /// to this value (2) means every attempt failed, because a success breaks out of the loop
        /// before the counter reaches it.
        /// </summary>
        private const ushort ENTER_DEBUGGER_RETRY = 2;
        /// <summary>
        /// Number of ParseVersion attempts in backgroundWorker_Detect_DoWork. As with the debugger
        /// retries, a counter equal to this value after the loop means no attempt returned ErrorOK.
        /// </summary>
        private const byte  PARSE_VERSION_RETRY = 2;
        /// <summary>
        /// Win32 edit-control message that sets tab stops. SetTabSize sends it to rtbLog with an
        /// array of stops measured in dialog units.
        /// </summary>
        private const int   EM_SETTABSTOPS = 0x00CB;

        /// <summary>
        /// Designer container that owns components such as TimerForIcon. Dispose releases it
        /// together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStripPanel BottomToolStripPanel;
        private System.Windows.Forms.Label label1;
        /// <summary>
        /// Single-cell progress grid. DisplayStatus, CallBackFlashWrite and ReadMemory write
        /// Rows[0].Cells[0], so a row at index 0 must exist whenever they run.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvProgress;
        private DataGridViewProgressbarColumn Column1;
        private System.Windows.Forms.RadioButton radioButtonBeta;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.SplitContainer splitContainerPropertryGridNup;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Status line grid. Row 0, cell 0 always holds the latest user-visible message written by
        /// DisplayStatus and CallBackFlashWrite.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewProgressbarColumn1;
        private Alleza.UILibrary.ShellControl shellControl1;
        private System.Windows.Forms.RichTextBox rtbLog;
        /// <summary>
        /// File table with one row per image. The code reads cells by column name: ColRemark holds
        /// the full path, ColTapPosition the tap index, ColChecked whether to program, ColResult
        /// the text result and the progress column the percentage.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvInformation;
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
        /// Enabled at startup. Every tick rotates the label icon while IsRun is set and runs the
        /// finish-and-advance step in timerForIcon_Tick.
        /// </summary>
        private System.Windows.Forms.Timer TimerForIcon;
        private System.ComponentModel.BackgroundWorker backgroundWorker_xc3sprog;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Read;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Detect;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Extraction;
        /// <summary>
        /// Programs exactly one dgvInformation row per run, the row at ArgObj.Index. Its completion
        /// handler advances the index, and the timer starts the next run.
        /// </summary>
        private System.ComponentModel.BackgroundWorker backgroundWorker_Program;
        private System.ComponentModel.BackgroundWorker backgroundWorker_Reboot;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.ComboBox comboBoxVersion;

        public int          previouslenght = 0;
        /// <summary>
        /// Log file writer opened in FormDorvanex_Load and written by Log. FormDorvanex_FormClosing
        /// closes it after the chain release, because DetachChain still logs through DisplayStatus.
        /// </summary>
        public StreamWriter mErrorReport;
        /// <summary>
        /// True while an update is running. It drives the spinning icon in the timer tick,
        /// ActivateControl sets and clears it, and the reboot worker clears it at the very end.
        /// </summary>
        private bool        IsRun = false;
        /// <summary>
        /// The only argument object in use. Every worker gets this same instance as its argument
        /// and result, so e.Argument, e.Result and ArgObj all refer to one object, and changes made
        /// on a worker thread are seen by the UI thread.
        /// </summary>
        public ArgumentObj  ArgObj = new ArgumentObj();
        /// <summary>
        /// XML database, package list and update-option state. It is filled by DownloadDB and
        /// QueryModel and read by almost every later step.
        /// </summary>
        public ConfigXml    mConfig = new ConfigXml();
        /// <summary>
        /// Wrapper around the serial and JTAG adapter. It holds the detected taps, the model name
        /// and the baud rate, and in debug mode the property grid shows and edits it.
        /// </summary>
        public SerialInterface    serialinterface = new SerialInterface();
        public bool         detailenable = true;
        /// <summary>
        /// Static flag that controls when InitOutLog clears the log. Load passes true, then sets it
        /// false, so the first update click passes false (no clear) and sets it true, and every
        /// later click clears rtbLog and resends the verbosity command.
        /// </summary>
        private static bool FirstIssued;
        /// <summary>
        /// Result of the last AttachChain; DetachChain resets it. Callers that need a fresh scan
        /// detach first when it is true and then attach only when it is false.
        /// </summary>
        private bool        IsAttached;
        /// <summary>
        /// Set just before backgroundWorker_Program starts. backgroundWorker_Reboot_DoWork reports
        /// the total elapsed seconds measured from it.
        /// </summary>
        private DateTime    ReferenceStartTime;
        /// <summary>
        /// Set when the user picks an entry in comboBoxVersion.
        /// backgroundWorker_Detect_RunWorkerCompleted consumes it once, replacing the package name
        /// with selectedPackage, and then clears it.
        /// </summary>
        public bool         isConfirmed;
        /// <summary>
        /// Last '/'-separated part of the chosen release node's filename attribute. It is used as
        /// the package file name when isConfirmed is set.
        /// </summary>
        private string      selectedPackage;
        /// <summary>
        /// Built in shellControl1_Load and returned by GetHelpText for the shell's "help" command.
        /// </summary>
        private string      helpText;
    /// <summary>
    /// Registers a native log callback. The delegate passed in is kept in the mPrintLogForDLL
    /// field, so the garbage collector cannot collect it while native code still holds a pointer to
    /// it.
    /// </summary>
    [DllImport("NSOpenOCD.dll", CharSet = CharSet.Ansi,CallingConvention = CallingConvention.Cdecl)] 
        private static extern void AddLogCallback(CallBackPrintLogForDll callback);
	
    /// <summary>
    /// Unregisters the log callback. It must receive the same delegate instance that AddLogCallback
    /// got, which is why both calls use the mPrintLogForDLL field.
    /// </summary>
    [DllImport("NSOpenOCD.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern void RemoveLogCallback( CallBackPrintLogForDll callback);

    /// <summary>
    /// Entry point for every chain operation. The command is plain text such as "set init", with
    /// its length passed as argc; OK is 0, and the negative values are the JTAG errors listed in
    /// ProgramErrors.
    /// </summary>
    [DllImport("NSOpenOCD.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern ProgramErrors ParseCommand(int argc, string args);

    /// <summary>
    /// Number of taps found by the last "set tap scan". BuildTap and BuildTarget walk positions
    /// from this count minus one down to zero.
    /// </summary>
    [DllImport("NSOpenOCD.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTapCount();

    /// <summary>
    /// Returns a native pointer to the tap at a chain position. jtag_tap.ptrTojtag_tap converts it
    /// into a managed jtag_tap before its ID is read.
    /// </summary>
    [DllImport("NSOpenOCD.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr GetTapbyPos(int pos);

    [DllImport("NSOpenOCD.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr GetTapbyDottedName(int pos);

    /// <summary>
    /// Registers CallBackFlashWrite, through the mPrintLogForWriteFlash field, for progress reports
    /// during flash writes.
    /// </summary>
    [DllImport("NSOpenOCD.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern System.IntPtr AddProgressCallback(CallBackPrintLogForWriteFlash callback);

    [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern System.IntPtr SendMessage(System.IntPtr hWnd, UInt32 Msg, System.IntPtr wParam, System.IntPtr lParam);

    /// <summary>
    /// Overload used by SetTabSize. The int array is marshalled as a pointer to its first element,
    /// which is the form EM_SETTABSTOPS expects in lParam.
    /// </summary>
    [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(System.IntPtr hWnd, int msg, int wParam, int[] lParam);

    /// <summary>
    /// Returns false when the machine reports no internet connection. The update paths then switch
    /// to local update mode and print the out value in hexadecimal.
    /// </summary>
    [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        // declare instance delegates
        private CallBackPrintLogForDll mPrintLogForDLL;
        /// <summary>
        /// Kept alive in a field for the same reason as mPrintLogForDLL: native code calls it
        /// during flash writes.
        /// </summary>
        private CallBackPrintLogForWriteFlash mPrintLogForWriteFlash;
        /// <summary>
        /// Thread running PollMessage. PollMessage loops forever, so FormDorvanex_FormClosing
        /// aborts and joins it.
        /// </summary>
        private Thread mTerminalthread;

        // public properties
        private bool mProgramAutoMode=false;
        private bool mIsDebugMode;


        /// <summary>
        /// Result codes of ParseCommand. The shown code compares results with OK, and AttachChain
        /// also tests ERROR_JTAG_CONNECTION_FAIL on its own.
        /// </summary>
        public enum ProgramErrors:int {

            OK = 0,
            UserCancel = 1,
            FPGAFail = 2,
            MCUFail   = 3,
            TargetNotDefined = 4,
            FlashBankNotDefined=5, 
            UNKNOWN = 255,
            ERROR_JTAG_INIT_FAILED=-100,
            ERROR_JTAG_INVALID_INTERFACE=-101,
            ERROR_JTAG_NOT_IMPLEMENTED=-102,
            ERROR_JTAG_TRST_ASSERTED=-103,
            ERROR_JTAG_QUEUE_FAILED=-104,
            ERROR_JTAG_NOT_STABLE_STATE = -105,
            ERROR_JTAG_DEVICE_ERROR = -107,
            ERROR_JTAG_STATE_INVALID = -108,
            ERROR_JTAG_TRANSITION_INVALID = -109,
            ERROR_JTAG_INIT_SOFT_FAIL = -110,
            ERROR_JTAG_CONNECTION_FAIL = -111,
        }
        /// <summary>
        /// DownloadFilefromSelrerex and DownloadDB return only OK or WebException; any other
        /// exception is wrapped and rethrown instead of being returned.
        /// </summary>
        public enum DownloadErrors
        {
            OK = 0,
            FileNotFoundException,
            ArgumentOutOfRangeException,
            WebException,
            Exception=255,
        }
        /// <summary>
        /// Values cast from nz.exe exit codes. An exit code with no member here keeps its numeric
        /// value and prints as a number. VerifyZipfile returns UserStop itself when a package file
        /// keeps version 0.0.0.0.
        /// </summary>
        public enum ZipErrors
        {
            OK = 0,
            Warning,
            ErrorFatal,
            Command=7,
            Memory,
            Unknown = 99,
            UserStop = 255,
        }
        /// <summary>
        /// Form-level copies of enums that ArgumentObj also declares as nested types; ArgumentObj's
        /// fields use the nested ones.
        /// </summary>
        public enum DBs
        {
            localDB = 0,
            WebDB
        }
        /// <summary>
        /// Result of QueryModel. DETECTError means no model name is set although the model list is
        /// not empty; DBException covers every lookup failure and an empty list.
        /// </summary>
        public enum QueryErrors : int
        {
            OK = 0,
            DBException,
            DETECTError,
            MANUAL_OK,
        }
        /// <summary>
        /// Manual makes RefreshdgvInformation and GetFileinfo stop before any package lookup,
        /// because manually added rows have no package entry to match.
        /// </summary>
        public enum UpdateOptions:int
        {
            Auto = 0,
            Manual,
        }
        public enum ModelSelections:int
        {
            DiagSelection = 0,
            NeedManualSelection,
            ManualSelction,
        }
        /// <summary>
        /// Picks which outputs DisplayStatus writes to: the log buffer and file, the progress cell,
        /// the status cell, or a mix. Default matches no case, so DisplayStatus does nothing with
        /// it.
        /// </summary>
        public enum LogLevels : int
        {
            DebugSave = 1,
            Progress,
            Progress_Info_DebugSave,
            User,
            Default = 255,
        }

        /// <summary>
        /// Delegate signatures for UI callbacks. CallBackPrintLogForDll and
        /// CallBackPrintLogForWriteFlash match native callbacks and are registered with
        /// NSOpenOCD.dll.
        /// </summary>
        public delegate void CallBackActivateControl(bool state);
        public delegate void CallBackCheckedVersion(bool bReceive);
        public delegate void CallBackDisplayStatus(string msg);
        public delegate void CallBackParseTerminal(ArrayList charset);
        public delegate void CallBackPrintLog(int value, string msg, LogLevels levels);
        /// <summary>
        /// Signature of the native log callback. CallBackPrintLogDll treats a null msg as a request
        /// to clear the log view.
        /// </summary>
        public delegate void CallBackPrintLogForDll(IntPtr priv, string file, int line, string function, string msg);
        /// <summary>
        /// Signature of the native flash progress callback. pg is the percentage of the current
        /// action, which CallBackFlashWrite scales into overall progress.
        /// </summary>
        public delegate void CallBackPrintLogForWriteFlash(int pg, string msg);
        public delegate void CallBackRefreshControl(int row, string result);

        /// <summary>
        /// Mutable state shared by the whole update flow. The form creates one instance and passes
        /// it to every worker, so fields set on one thread are read by the next step.
        /// </summary>
        public class ArgumentObj
        {
            /// <summary>
            /// Free-form command text run by backgroundWorker_xc3sprog_DoWork through ParseCommand.
            /// </summary>
            public string ShellCommand;
            public string FileName;
            /// <summary>
            /// Target name used by backgroundWorker_Read_DoWork. A loader bitstream name selects a
            /// readback, and any other value is used as a CPU name for a flash dump.
            /// </summary>
            public string TargetMCU;
            /// <summary>
            /// Flash bank label. The value "flash1" makes Detect skip its work, makes the Read
            /// completion start Detect, and makes the reboot worker write the description block.
            /// </summary>
            public string Flash;
            public string StartAddress;
            public string Size;
            /// <summary>
            /// Row of dgvInformation programmed by the next run of backgroundWorker_Program. Its
            /// completion handler increments it, and abort paths set it to the row count so the
            /// timer resets the UI.
            /// </summary>
            public ushort Index;
            /// <summary>
            /// Total number of weighted actions, used as the divisor in CallBackFlashWrite. It is
            /// counted by ProgramAuto and ProgramManual and set to 1 by the read paths.
            /// </summary>
            public int CountOfActions;
            /// <summary>
            /// Number of actions already finished. CallBackFlashWrite increments it each time the
            /// reported percentage reaches 100.
            /// </summary>
            public int IndexOfCurrentAction;
            /// <summary>
            /// Completion flag polled by timerForIcon_Tick. Setting it true hands control back to
            /// the UI thread, which either programs the next row or resets the controls, and then
            /// clears the flag.
            /// </summary>
            public bool isFinished;
            /// <summary>
            /// Result of backgroundWorker_Extraction_DoWork. It is not reset before each run, so a
            /// local update keeps the previous value; the first value is OK because that enum
            /// member is 0.
            /// </summary>
            public ZipErrors ExtractionStatus;
            public UpdateOptions modes;
            public DBs dbOptions;
            /// <summary>
            /// DiagSelection means the model comes from detection, NeedManualSelection means
            /// detection failed, and ManualSelction means the user ticked checkBoxManual.
            /// </summary>
            public ModelSelections modelSelections;

            /// <summary>
            /// Defaults to the web database and detection-based model selection.
            /// backgroundWorker_Program_RunWorkerCompleted restores both after every programmed
            /// row.
            /// </summary>
            public ArgumentObj()
            {
                dbOptions = DBs.WebDB;
                modelSelections = ModelSelections.DiagSelection;
            }

            public enum DBs : int
            {
                localDB = 0,
                WebDB = 1,
            }

            public enum ModelSelections : int
            {
                DiagSelection = 0,
                NeedManualSelection = 1,
                ManualSelction = 2,
            }
        }

        /// <summary>
        /// Plain record of four pins, each with a direction flag and a level flag.
        /// </summary>
        public struct FTC_INPUT_OUTPUT_PINS
        {
            public bool bPin0InputOutputState;
            public bool bPin0LowHighState;
            public bool bPin1InputOutputState;
            public bool bPin1LowHighState;
            public bool bPin2InputOutputState;
            public bool bPin2LowHighState;
            public bool bPin3InputOutputState;
            public bool bPin3LowHighState;
        }

        /// <summary>
        /// Levels only, for the same four pins.
        /// </summary>
        public struct FTC_LOW_HIGH_PINS
        {
            public bool bPin0LowHighState;
            public bool bPin1LowHighState;
            public bool bPin2LowHighState;
            public bool bPin3LowHighState;
        }

        /// <summary>
        /// Eight-pin version of the direction-and-level record.
        /// </summary>
        public struct FTH_INPUT_OUTPUT_PINS
        {
            public bool bPin0InputOutputState;
            public bool bPin0LowHighState;
            public bool bPin1InputOutputState;
            public bool bPin1LowHighState;
            public bool bPin2InputOutputState;
            public bool bPin2LowHighState;
            public bool bPin3InputOutputState;
            public bool bPin3LowHighState;
            public bool bPin4InputOutputState;
            public bool bPin4LowHighState;
            public bool bPin5InputOutputState;
            public bool bPin5LowHighState;
            public bool bPin6InputOutputState;
            public bool bPin6LowHighState;
            public bool bPin7InputOutputState;
            public bool bPin7LowHighState;
        }

        /// <summary>
        /// Levels only, for the eight pins.
        /// </summary>
        public struct FTH_LOW_HIGH_PINS
        {
            public bool bPin0LowHighState;
            public bool bPin1LowHighState;
            public bool bPin2LowHighState;
            public bool bPin3LowHighState;
            public bool bPin4LowHighState;
            public bool bPin5LowHighState;
            public bool bPin6LowHighState;
            public bool bPin7LowHighState;
        }

        /// <summary>
        /// Return true if FormDorvanex is in Debug Mode.
        /// </summary>
        public bool IsDebugMode
        {
            get 
            { 
                return mIsDebugMode; 
            }
            set 
            { 
                mIsDebugMode = value; 
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container, including the timer, when the form is disposed
        /// explicitly.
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
        /// Designer layout and event wiring. The localized sizes, positions and texts come from the
        /// form's resources, and the handlers for the buttons, grids, shell and workers are
        /// attached near the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormDorvanex));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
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
            this.dgvStatus = new System.Windows.Forms.DataGridView();
            this.dataGridViewProgressbarColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.shellControl1 = new Alleza.UILibrary.ShellControl();
            this.rtbLog = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBoxVersion = new System.Windows.Forms.ComboBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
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
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatus)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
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
            this.tableLayoutPanel1.Controls.Add(this.dgvInformation, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.dgvStatus, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.shellControl1, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.rtbLog, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // dgvInformation
            // 
            this.dgvInformation.AllowUserToAddRows = false;
            this.dgvInformation.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvInformation.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvInformation.BackgroundColor = System.Drawing.Color.Black;
            this.dgvInformation.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgvInformation.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInformation.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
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
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvInformation.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.dgvInformation, "dgvInformation");
            this.dgvInformation.EnableHeadersVisualStyles = false;
            this.dgvInformation.GridColor = System.Drawing.Color.Gray;
            this.dgvInformation.Name = "dgvInformation";
            this.dgvInformation.ReadOnly = true;
            this.dgvInformation.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvInformation.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgvInformation.RowHeadersVisible = false;
            this.dgvInformation.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.RoyalBlue;
            this.dgvInformation.RowsDefaultCellStyle = dataGridViewCellStyle5;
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
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial Narrow", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.NullValue = resources.GetObject("dataGridViewCellStyle2.NullValue");
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Black;
            this.ColSTATUS.DefaultCellStyle = dataGridViewCellStyle2;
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
            // dgvStatus
            // 
            this.dgvStatus.BackgroundColor = System.Drawing.Color.Black;
            this.dgvStatus.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvStatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvStatus.ColumnHeadersVisible = false;
            this.dgvStatus.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewProgressbarColumn1});
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvStatus.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.dgvStatus, "dgvStatus");
            this.dgvStatus.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvStatus.GridColor = System.Drawing.Color.DimGray;
            this.dgvStatus.Name = "dgvStatus";
            this.dgvStatus.ReadOnly = true;
            this.dgvStatus.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Sunken;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Arial", 9F);
            dataGridViewCellStyle7.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvStatus.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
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
            // panel1
            // 
            this.panel1.Controls.Add(this.comboBoxVersion);
            this.panel1.Controls.Add(this.pictureBox2);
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
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Black;
            this.pictureBox2.Image = global::Alleza.Nup.Properties.Resources.Dorvanex_logo;
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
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
            // FormDorvanex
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
            this.Name = "FormDorvanex";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.FormDorvanex_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormDorvanex_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormDorvanex_FormClosing);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.splitContainerPropertryGridNup.Panel1.ResumeLayout(false);
            this.splitContainerPropertryGridNup.Panel2.ResumeLayout(false);
            this.splitContainerPropertryGridNup.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvInformation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatus)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProgress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// The mode argument enables debug mode only when it equals "debug" exactly; any other
        /// value leaves the property grid and log hidden after Load.
        /// </summary>
        public FormDorvanex(string mode)
        {
            InitializeComponent();
            // With 8 the stop is 32 dialog units, and one average character is 4 such units, so
            // rtbLog tabs every 8 characters.
            SetTabSize(8);
            if (mode == "debug")
            {
                IsDebugMode = true;
            }
        }
        private void FormDorvanex_Load(object sender, EventArgs e)
        {
            string[] split = ProductVersion.Split(new string[] { ".", " " }, StringSplitOptions.RemoveEmptyEntries);
            Text += " Ver" + split[0] + "." + split[1] + "." + split[2];
            comboBoxVersion.Enabled = false;
            comboBoxModelList.Enabled = false;
            checkBoxManual.Enabled = true;
            // The form is first set to its maximum size so that the bttnDetail_Click call below
            // takes its shrinking branch and opens the form compact.
            this.Size = this.MaximumSize;
            // Sizes are equal here, so the toggle hides row 1 of the table (the file grid),
            // shrinks to MinimumSize and labels the button "Detail".
            bttnDetail_Click(this, null);
            // The OEM comes from the first word of the title, which the version suffix added above
            // does not change. DownloadDB and the detection step choose their model files from the
            // same word.
            serialinterface.SetOEM(Text.Split(' ')[0]);
            serialinterface.mMainMCU = "str911fam46_cpu";
            // XPath that selects the MODEL nodes of the current OEM series. The propertyGridNup
            // handler rebuilds it when the OEM property changes.
            mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM + "']/MODEL";
            try
            {
                // The log file name includes the full title with its version, so the previous log
                // of the same version is deleted and each run starts a fresh file.
                if (File.Exists(Application.StartupPath + "\\" + Text + ".log.txt"))
                {
                    File.Delete(Application.StartupPath + "\\" + Text + ".log.txt");
                }
            }
            catch
            {
                mErrorReport = new StreamWriter(Stream.Null); // the old log cannot be removed (held open or read-only): this run keeps no log
            }
            // mErrorReport is still null only when the delete succeeded or no old log existed; a
            // failed delete already left a null-stream writer, so no file is opened.
            if (mErrorReport == null) mErrorReport = File.AppendText(Application.StartupPath + "\\" + Text + ".log.txt");
            System.OperatingSystem osInfo = System.Environment.OSVersion;
            // First log line, recording the operating system platform and version.
            Log("OS -->" + osInfo.Platform.ToString() + ":" + osInfo.Version.ToString(), this.mErrorReport);
            // Both callback delegates are created once and kept in fields before being registered,
            // so native code never calls a delegate that has been collected.
            mPrintLogForDLL = new CallBackPrintLogForDll(this.CallBackPrintLogDll);
            mPrintLogForWriteFlash = new CallBackPrintLogForWriteFlash(this.CallBackFlashWrite);
            // Debug mode shows serialinterface in the property grid and expands the second split
            // panel; otherwise the grid and the terminal log are hidden.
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

            // Starts with the compact column set: target, type, result, remark and tap columns
            // hidden.
            InitializeTable(false);
            // Forces one log reset at startup (clear plus "set verbose 0"), then clears the flag
            // so the first update click does not reset again.
            FirstIssued = true;
            InitOutLog(FirstIssued);
            FirstIssued = false;
            // Callbacks, the terminal thread and auto mode are set up only when the adapter opens.
            // On failure the method returns after the warning, so none of them are active.
            if ((serialinterface.InitNS24() == FTDI.FT_STATUS.FT_OK) )
            {
                // Registers logging before anything else talks to the DLL, so output from later
                // commands reaches the log file.
                AddLogCallback(mPrintLogForDLL);
                AddProgressCallback(mPrintLogForWriteFlash);
                ActivateANSIDecoder();
                SetAutomode();
            }
            else
            {
                MessageBox.Show("Fail to open serial port!\rPlease, check if service module is correctly installed.", "Warning");
                return;
            }
            propertyGridNup.Refresh();
        }
        private void FormDorvanex_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The log callback is removed before the chain is released; the release commands below
            // report through DisplayStatus instead.
            RemoveLogCallback(this.mPrintLogForDLL);
            if (mTerminalthread != null)
            {
                // PollMessage has no exit condition, so the thread is aborted and then joined to
                // wait until it has actually stopped.
                this.mTerminalthread.Abort();
                this.mTerminalthread.Join();
            }
            DeactivateRS232();
            DetachChain();
            // Closed last, because DetachChain above still writes to this log through
            // DisplayStatus.
            if(mErrorReport!=null)mErrorReport.Close();     
        }
        private void FormDorvanex_FormClosed(object sender, FormClosedEventArgs e)
        {
            // As an MDI child, the form only clears the parent's reference to itself; as a
            // top-level window it ends the whole process.
            if (MdiParent != null)
            {
                ((FormIDEMDIParent)MdiParent).childFormNumber = null;              
            }
            else
            {
                // Killing the process also ends any background worker or download still running.
                Process currentProcess = Process.GetCurrentProcess();
                currentProcess.Kill();
            }
        }
        public void ActivateANSIDecoder()
        {
            // The thread is created as a foreground thread, the default, so it keeps the process
            // alive until FormClosing aborts it or the process is killed.
            mTerminalthread = new Thread(new ThreadStart(PollMessage));
            mTerminalthread.Start();
        } //public void ActivateANSIDecoder()

        public static void Log(string logMessage, TextWriter w)
        {
            // Writes a timestamp, " :", the message and a carriage return, after which WriteLine
            // adds its own line end.
            w.WriteLine(DateTime.Now.ToString() + " :{0}\r",logMessage);
            // Flushed after every line, so the log stays complete even when the process is killed
            // by bttnExit_Click or FormDorvanex_FormClosed.
            w.Flush();
        }
        private void CallBackFlashWrite(int ipg, string msg)
        {
            // A zero count is raised to 1 so the division below cannot divide by zero, for example
            // when a write starts without a counted action.
            if (ArgObj.CountOfActions == 0)
            {
                ArgObj.CountOfActions = 1;
            }
            // Overall percent is (ipg + finishedActions*100) / CountOfActions. With 3 actions, 1
            // finished and ipg 50: (50 + 100) / 3 = 50. Values above 100 are capped at 100.
            if (((ipg + ArgObj.IndexOfCurrentAction * 100) / (ArgObj.CountOfActions)) <= 100)
            {
                dgvProgress.InvokeIfNeeded(() =>
                dgvProgress.Rows[0].Cells[0].Value = ((ipg + ArgObj.IndexOfCurrentAction * 100) / (ArgObj.CountOfActions))
                );
            }
            else
            {
                dgvProgress.InvokeIfNeeded(() =>
                dgvProgress.Rows[0].Cells[0].Value = 100
                );
            }
            // A report of exactly 100 counts one action as finished, so the next action's
            // percentages are added on top of it.
            if (ipg == 100) ArgObj.IndexOfCurrentAction++;
            // The callback's message text replaces the status line on each report.
            dgvStatus.InvokeIfNeeded(() => 
                dgvStatus.Rows[0].Cells[0].Value = msg
                );
            // The raw per-action percentage goes to the progress cell of the row being programmed,
            // but only when the file table has rows.
            if (dgvInformation.RowCount != 0)
            {
                dgvInformation.InvokeIfNeeded(() =>
                    dgvInformation.Rows[ArgObj.Index].Cells["ColStatus"].Value = ipg);
            }
        }
        private void CallBackPrintLogDll(IntPtr priv, string file, int line, string function, string msg)
        {
            // The native side sends null to ask for a clear. Any other text goes to the serial
            // interface's buffer and to the log file.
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
        private void InitOutLog(bool update)
        {
            // Only a true argument resets anything: it clears the terminal log and sends "set
            // verbose 0" to the DLL.
            if (update)
            {
                rtbLog.Clear();
                string cmd = "set verbose 0";
                ParseCommand(cmd.Length, cmd);
            }
        }
        private void DisplayStatus(int value, string msg, LogLevels levels)
        {

            // Every UI write goes through InvokeIfNeeded, so workers, download callbacks and
            // native callbacks may all call this method.
            switch (levels)
            {
                // Debug text goes only to the serial interface's buffer and the log file; nothing
                // visible changes.
                case LogLevels.DebugSave:
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                // Only the progress cell changes; msg is ignored, which is why callers pass "".
                case LogLevels.Progress:
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = value);
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Update());
                    break;
                // Updates progress and status together and also logs the message.
                case LogLevels.Progress_Info_DebugSave:
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = value);
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Update());
                    dgvStatus.InvokeIfNeeded(() => dgvStatus.Rows[0].Cells[0].Value = msg);
                    dgvStatus.InvokeIfNeeded(() => dgvStatus.Update());
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                // User messages appear on the status line and are logged; value is ignored.
                case LogLevels.User:
                    dgvStatus.InvokeIfNeeded(() => dgvStatus.Rows[0].Cells[0].Value = msg);
                    dgvStatus.InvokeIfNeeded(() => dgvStatus.Update());
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
            }
        }
        private DownloadErrors DownloadFilefromSelrerex(string filename, string option)
        {

            // Files are saved under DefaultXmlPath using the name given by the caller.
            string fileName = mConfig.DefaultXmlPath + filename;
            try
            {
                // Deleted first because FileMode.CreateNew throws an IOException when the file
                // already exists.
                if (File.Exists(fileName)) File.Delete(fileName);
                // Status message shown before the request is made, naming the file being fetched.
                DisplayStatus(0, string.Format("Downloading {0} from server....", filename), LogLevels.User);
                // The file is created before the request is sent, so it exists on disk even if the
                // request fails.
                using (FileStream fs = new FileStream(fileName, FileMode.CreateNew))
                {
                    BinaryWriter w = new BinaryWriter(fs);
                    HttpWebRequest request;

                    // "deviceDB" downloads the device XML by its configured name; any other option
                    // is sent as the query string of GetXml.aspx, and an empty option sends an
                    // empty query.
                    if (option == "deviceDB")
                    {
                        request = (HttpWebRequest)WebRequest.Create(mConfig.WebServerAddr + mConfig.DeviceXmlName);
                    }
                    else
                    {
                        request = (HttpWebRequest)WebRequest.Create(mConfig.WebServerAddr + "GetXml.aspx?" + option);
                    }
                    // Timeout in milliseconds: 180000 means 180 seconds for the request.
                    request.Timeout = 180000;
                    Stream strm;

                    // The response stream is copied unchanged into the file.
                    strm = request.GetResponse().GetResponseStream();
                    byte[] b;
                    b = new byte[1024];
                    int count;

                    // Copies in 1024-byte chunks until Read returns 0, which marks the end of the
                    // response.
                    while ((count = strm.Read(b, 0, b.Length)) > 0)
                    {
                        fs.Write(b, 0, count);
                    }

                    fs.Close();
                    w.Close();
                }
            }
            catch (WebException)
            {
                // Server and network errors become a status message and the WebException code;
                // callers treat any value other than OK as a stopping failure.
                DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
                return DownloadErrors.WebException;
            }
            // 그 외 경우, 상위 계층으로 Exception을 올린다. 상위 계층에서 적절한 처리 요망.
            catch (Exception e)
            {
                // Other failures are wrapped with the method name as the message and rethrown; the
                // update handlers catch them, log ex.ToString() and call ReportErrors.
                throw new Exception("DownloadFilefromSelrerex", e);
            }
            return DownloadErrors.OK;
        }
        /// 
        /// Download device.xml and package.xml
        /// 
        ///
        private DownloadErrors DownloadDB()
        {
            // Downloads the package list, the model list or lists, and the device list, in that
            // order. The first failed download returns its code at once, and later files are not
            // fetched.
            DownloadErrors ret;
            // One XmlDocument is reused to load each downloaded file, and the "date" attribute of
            // its root is shown.
            XmlDocument xmlDoc = new XmlDocument();
            DisplayStatus(0, "Download release information...\n\r", LogLevels.DebugSave);
            string updateDate;
            try
            {
                // Creates the download folder on first use so that the FileStream calls can create
                // files in it.
                if (!Directory.Exists(mConfig.DefaultXmlPath))
                    Directory.CreateDirectory(mConfig.DefaultXmlPath);
                {
                    string header1;
                    // A title starting with "Nup" fetches the package list with no OEM filter;
                    // other titles send "U=" followed by the OEM.
                    if (this.Text.Split(' ')[0] != "Nup")
                    {
                        header1 = "U=" + serialinterface.OEM;
                    }
                    else
                    {
                        header1 = "";
                    }

                    // Assignment inside the condition keeps the failing code so that it can be
                    // returned unchanged.
                    if ((ret = DownloadFilefromSelrerex(
                        mConfig.PackageXmlName,
                        header1)) != DownloadErrors.OK)
                    {
                        return ret;
                    }
                    xmlDoc.Load(mConfig.DefaultXmlPath + mConfig.PackageXmlName);
                    // The date is read from the iterator's Current without calling MoveNext, which
                    // here is the document element the navigator was created on.
                    updateDate = xmlDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", updateDate), LogLevels.DebugSave);
                }
                // A "Nup" title downloads the base model file plus four fixed per-OEM model files;
                // any other title downloads only its own OEM's model file. backgroundWorker_Detect
                // later reads the same file names.
                switch (this.Text.Split(' ')[0])
                {
                    case "Nup":
                        if ((ret = DownloadFilefromSelrerex(
                            mConfig.ModelXmlName,
                            "U=" + serialinterface.OEM + "&C=M")) != DownloadErrors.OK)
                        {
                            return ret;
                        }
                        xmlDoc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
                        updateDate = xmlDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", updateDate), LogLevels.DebugSave);

                        if ((ret = DownloadFilefromSelrerex(
                            mConfig.MarsahllModelXmlName,
                            "U=velvito&C=M")) != DownloadErrors.OK)
                        {
                            return ret;
                        }
                        xmlDoc.Load(mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName);
                        updateDate = xmlDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", updateDate), LogLevels.DebugSave);

                        if ((ret = DownloadFilefromSelrerex(
                            mConfig.RalrerioModelXmlName,
                            "U=ralrerio&C=M")) != DownloadErrors.OK)
                        {
                            return ret;
                        }
                        xmlDoc.Load(mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName);
                        updateDate = xmlDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", updateDate), LogLevels.DebugSave);

                        if ((ret = DownloadFilefromSelrerex(
                            mConfig.DravonixModelXmlName,
                            "U=dravonix&C=M")) != DownloadErrors.OK)
                        {
                            return ret;
                        }
                        xmlDoc.Load(mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName);
                        updateDate = xmlDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", updateDate), LogLevels.DebugSave);

                        if ((ret = DownloadFilefromSelrerex(
                            mConfig.IxrinoModelXmlName,
                            "U=ixrino&C=M")) != DownloadErrors.OK)
                        {
                            return ret;
                        }
                        xmlDoc.Load(mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName);
                        updateDate = xmlDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", updateDate), LogLevels.DebugSave);

                        break;
                    default:
                        if ((ret = DownloadFilefromSelrerex(
                            mConfig.ModelXmlName,
                            "U=" + serialinterface.OEM + "&C=M")) != DownloadErrors.OK)
                        {
                            return ret;
                        }
                        xmlDoc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
                        updateDate = xmlDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", updateDate), LogLevels.DebugSave);
                        break;
                }
                {
                    // The device database is always fetched last. AttachChain reads chip, target
                    // and flash data from it.
                    if ((ret = DownloadFilefromSelrerex(
                        mConfig.DeviceXmlName,
                        "deviceDB")) != DownloadErrors.OK)
                    {
                        return ret;
                    }
                    xmlDoc.Load(mConfig.DefaultXmlPath + mConfig.DeviceXmlName);
                    updateDate = xmlDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", updateDate), LogLevels.DebugSave);
                }
            }
            catch (Exception e)
            {
                // Wrapping here means an exception from DownloadFilefromSelrerex reaches the
                // caller wrapped twice.
                throw new Exception("DownloadDB", e);
            }
            DisplayStatus(0, "Release information is successfully downloaded.\n\r", LogLevels.User);
            // Reached only when every file has downloaded and loaded.
            mConfig.IsExistXML = true;
            return DownloadErrors.OK;
        }
        private void UpdateModelList(bool state)
        {
            // A false argument skips the whole rebuild, which is how the update and detect paths
            // leave the list alone in manual mode.
            if (!state) return;
            // One entry per detected tap: the IDCODE strings in chain order are what mConfig
            // matches models against.
            string[] Idcode = new string[serialinterface.JTAGTaps.Count];

            for(int i=0;i<Idcode.Length;i++)
            {
                Idcode[i] = serialinterface.JTAGTaps[i].IDCode;
            }
             // mConfig.mModelList is rebuilt from the chain's IDCODEs before the combo box is
             // refilled from it.
             mConfig.CreateModelListByChain(Idcode);
            // Cleared through InvokeIfNeeded because this method is also called from worker
            // completion handlers.
            if (comboBoxModelList.Items != null)
            {
                comboBoxModelList.InvokeIfNeeded(() => comboBoxModelList.Items.Clear());
            }
            int index = 0;
            if(state) DisplayStatus(0,"Updating model list\n\r", LogLevels.DebugSave);
            foreach (string Modelname in mConfig.mModelList)
            {
                comboBoxModelList.InvokeIfNeeded(() => comboBoxModelList.Items.Add(Modelname));
                // Logs each model with a two-digit index, for example "\t00:name" and then
                // "\t01:name".
                if(state) DisplayStatus(0,
                    string.Format("\t{0:D2}:{1}\n\r",
                    index++,Modelname),
                    LogLevels.DebugSave);
                // Runs once per listed model: unless the model was just changed, the selected
                // model name is reset, so detection or the user must set it again.
                if (!mConfig.IsModelChanged)
                    serialinterface.ModelName = null;
            }
        }
        private void ClearFileListTable()
        {
            // Clears all file rows; the package FileList is left unchanged.
            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows.Clear());
        }
        private void InitializeTable(bool state)
        {
            // Rows are cleared before the column visibility changes, so the method also resets the
            // table.
            dgvInformation.Rows.Clear();
            if (state)
            {
                dgvInformation.Columns["ColTargetName"].Visible = true;
                dgvInformation.Columns["ColFileType"].Visible = true;
                dgvInformation.Columns["ColResult"].Visible = true;
                dgvInformation.Columns["ColDetect"].Visible = true;
                dgvInformation.Columns["ColRemark"].Visible = true;
            }
            else
            {
                dgvInformation.Columns["ColTargetName"].Visible = false;
                dgvInformation.Columns["ColFileType"].Visible = false;
                dgvInformation.Columns["ColResult"].Visible = false;
                dgvInformation.Columns["ColRemark"].Visible = false;
                dgvInformation.Columns["ColTapPosition"].Visible = false;
            }
        }
        /// <summary>
        /// Adds user-chosen files to the selected model's package and to the table. It needs a
        /// selected model, because the package entry is looked up by that name.
        /// </summary>
        private void AddFiles(OpenFileDialog dlg)
        {
            int count = 0;

            if (serialinterface.ModelName == null)
            {
                MessageBox.Show("Select model manually from the list.");
                return;
            }
            // The package entry for the selected model; the files chosen below are appended to its
            // FileList.
            PackagesInfo packageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

            // Every selected file is added to FileList, even one without an extension, which gets
            // no table row.
            foreach (string strfilenames in dlg.FileNames)
            {
                FileXmlInfo fileinfo = new FileXmlInfo();
                fileinfo.name = strfilenames;
                fileinfo.update = true;
                // update is set true so that the file counts as an action to perform.
                packageinfo.FileList.Add(fileinfo);
                // Splits the full path on dots and takes the last part as the extension:
                // "C:\fw\app.bin" gives "bin".
                string[] filename = strfilenames.Split('.');
                if (filename.Count() >= 2)
                {
                    string chipname;
                    if (filename[filename.Count() - 1].CompareTo("xsvf") == 0)
                    {
                        chipname = "None";
                    }
                    else
                    {
                        chipname = "None";
                    }
                    string exte = filename[filename.Count() - 1];
                    // Row values follow the column order: progress 0, file, target name, type,
                    // "ready", detected and latest "Unknown", full path in ColRemark, tap 0 and
                    // checked.
                    dgvInformation.Rows.Add(0, strfilenames, chipname, exte, "ready", "Unknown","Unknown",strfilenames, 0,true);
                    count++;
                }
            }
        }
        private bool AddFiles(string strfilenames, string chipname, string detectedversion, string latestversion,string tapposition, bool isUpdate)
        {
            string exte;
            int count = 0;
            // A missing file is reported as false, and CheckUpdate then stops adding files.
            if (!File.Exists(strfilenames)) return false;
            // Splits on backslashes to get the bare file name; "C:\pkg\fw.1.bin" gives "fw.1.bin"
            // and the extension "bin".
            string[] filename = strfilenames.Split('\\');
            string[] chkname = filename[filename.Count() - 1].Split('.');
            // A name without a dot gets no row, but the method still returns true.
            if (chkname.Count() > 1)
            {
                exte = chkname[chkname.Count() - 1];
                // ColRemark keeps the full path, which the programming worker uses to open the
                // file and GetFileinfo uses to find the package entry.
                dgvInformation.Rows.Add(0, filename[filename.Count() - 1], chipname, exte, "ready", detectedversion,latestversion,strfilenames,tapposition,isUpdate);
                                if (dgvInformation.Rows.Count > 0)
                {
                    ((DataGridViewProgressbarCell)dgvInformation.Rows[dgvInformation.Rows.Count - 1].Cells["ColStatus"]).DrawText = "Wait..";
                }
               count++;
            }
            // True means only that the file exists, not that a row was added.
            return true;
        }
        private void ActivateControl(bool state)
        {
            // true ends the busy state: the update and release controls come back, row deletion is
            // turned off and the icon stops spinning.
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
                // While busy the update and release controls are disabled; row deletion is
                // allowed, and the deleting-row handler does nothing.
                dgvInformation.InvokeIfNeeded(() => dgvInformation.AllowUserToDeleteRows = true);
                IsRun = true;
            }
        }
        /// <summary>
        /// Update files using detected result from JTAG Tap.
        /// </summary>
        /// <param name="row"></param>
        /// <param name="result"></param>
        /// <param name="argObj"></param>
        private void RefreshdgvInformation(int row,string result,ArgumentObj argObj)
        {
            // The result text is written first, so it is shown even in manual mode, where the
            // method returns before any package data is read.
            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColResult"].Value = result);

            if (argObj.modes == UpdateOptions.Manual) return;

            // Refreshes the device information before the package for the current model is looked
            // up.
            serialinterface.GetDeviceInfo();

            // Rows are matched to package files by comparing the file-name part of each
            // FileXmlInfo.name with the row's ColFile text.
            PackagesInfo packageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            switch (result)
            {
                case "Updating":
                    foreach (FileXmlInfo tempfile in packageinfo.FileList)
                    {
                    string[] splitedstring = tempfile.name.Split('\\');
                    // The same file name in several package entries updates the row once for each
                    // match.
                    if (splitedstring[splitedstring.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                    {
                        dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColDetect"].Value = tempfile.DetectedVersion.ToString() == "0.0.0.0" ? "Unknown" : tempfile.DetectedVersion.ToString());
                        dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Selected = true);
                        dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.DeepSkyBlue);
                    }
                    }
                    break;
                // On success the row shows the newly written version, its progress resets and the
                // status text becomes "OK"; the version is also copied to serialinterface.
                case "Completed":
                    foreach (FileXmlInfo tempfile in packageinfo.FileList)
                    {
                        string[] splitedstring = tempfile.name.Split('\\');
                        if (splitedstring[splitedstring.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString());
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black);
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColStatus"].Value = 0);
                            dgvInformation.InvokeIfNeeded(() => ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells["ColStatus"]).DrawText = "OK");
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }
                    }
                    break;
                // Same as Completed except that the status text becomes "FAIL".
                case "Failed":
                    foreach (FileXmlInfo tempfile in packageinfo.FileList)
                    {
                        string[] splitedstring = tempfile.name.Split('\\');
                        if (splitedstring[splitedstring.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString());
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black);
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColStatus"].Value = 0);
                            dgvInformation.InvokeIfNeeded(() => ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells["ColStatus"]).DrawText = "FAIL");
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }}
                    break;
                // Any other result, for example "" from ProgramAuto when nothing needs an update,
                // shows the detected version and "OK".
                default:
                    foreach (FileXmlInfo tempfile in packageinfo.FileList)
                    {
                        string[] splitedstring = tempfile.name.Split('\\');
                        if (splitedstring[splitedstring.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.DetectedVersion.ToString());
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black);
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColStatus"].Value = 0);
                            dgvInformation.InvokeIfNeeded(() => ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells["ColStatus"]).DrawText = "OK");
                        }
                    }
                    break;

            }
            dgvInformation.InvokeIfNeeded(() => dgvInformation.Refresh());
        }
        private bool DownloadPackages(string filename)
        {
            // The result is fixed at true and returned as soon as the download has started;
            // success or failure is handled in webClient_DownloadFileCompleted.
            bool ret = true;
            string path;
            WebClient webClient = new WebClient();

            if (!Directory.Exists(mConfig.DefaultXmlPath))
                Directory.CreateDirectory(mConfig.DefaultXmlPath);
            path = mConfig.DefaultXmlPath + filename;
            DisplayStatus(0, string.Format("Request to download {0}\n\r", filename), LogLevels.User);
            DisplayStatus(0, string.Format("Save as {0}\n\r", path), LogLevels.DebugSave);
            // Both handlers are attached to a new WebClient on each call, so each download reports
            // only through its own client.
            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
            // The package is requested from the "/OCU/" folder under WebServerAddr and saved to
            // DefaultXmlPath under the same name.
            webClient.DownloadFileAsync(new Uri(mConfig.WebServerAddr + "/OCU/" + filename), path);
            return ret;
        }
        public void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DisplayStatus(e.ProgressPercentage,"", LogLevels.Progress);
        }
        public void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A failed download sets isFinished so that the timer resets the controls; the package
            // is neither verified nor extracted.
            if (e.Error != null) { DisplayStatus(0, "Fail to download release package.\n\r", LogLevels.User); ArgObj.isFinished = true; return; }
            else DisplayStatus(0, "Release package is successfully downloaded.\n\r", LogLevels.User);
            // GetPackageName is called again here and refreshes the device information on every
            // call.
            if (!File.Exists(mConfig.DefaultXmlPath + GetPackageName()))
            {
                DisplayStatus(0, string.Format("ERROR : File not found {0}\n\r", mConfig.DefaultXmlPath + GetPackageName()), LogLevels.User);
                return;
            }
            DisplayStatus(0, string.Format("Package file: {0} downloaded.....OK\n\r", GetPackageName()), LogLevels.DebugSave);
            // Extraction starts only after a confirmed download, carrying the flow into
            // backgroundWorker_Extraction_DoWork.
            backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
        }
        /// 
        /// Query model
        /// 
        ///  
        private QueryErrors QueryModel()
        {
            // Checks in order: package info, then model info for the selected model, then the
            // model's device info. The first error message ends the check with DBException.
            string errmsg = null;
            // A null return means success; any string is an error message to display.
            errmsg = mConfig.GetPackageInfo();
            if (errmsg != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", errmsg), LogLevels.DebugSave);
                return QueryErrors.DBException;
            }
            // Without a model name the result depends on the list: an empty model list is a
            // database problem, and a non-empty list means detection failed.
            if (serialinterface.ModelName != null)
            {
                errmsg = mConfig.GetModelInfo(serialinterface.ModelName);
                if (errmsg != null)
                {
                    DisplayStatus(0, string.Format("{0}\n\r", errmsg), LogLevels.User);
                    return QueryErrors.DBException;
                }
            }
            else
            {
                if (mConfig.mModelList.Count == 0) return QueryErrors.DBException;

                return QueryErrors.DETECTError;
            }

            // Runs only once a model name exists and its model info loaded.
            errmsg = mConfig.GetModelDeviceInfo();
            if (errmsg != null) {
                DisplayStatus(0, string.Format("{0}\n\r", errmsg), LogLevels.User);
                return QueryErrors.DBException; 
            }
            return QueryErrors.OK;
        }
        private bool VerifyResult()
        {
            // Same checks as QueryModel, reduced to true or false; a missing model name counts as
            // failure here.
            string errmsg = null;
            errmsg = mConfig.GetPackageInfo();
            if (errmsg != null) {
                DisplayStatus(0, string.Format("{0}\n\r", errmsg), LogLevels.DebugSave);
                return false;
            }
            if (serialinterface.ModelName != null)
            {
                errmsg = mConfig.GetModelInfo(serialinterface.ModelName);
                if (errmsg != null)
                {
                    DisplayStatus(0, string.Format("{0}\n\r", errmsg), LogLevels.User);
                    return false;
                }
            }
            else
            {
                return false;
            }
            errmsg = mConfig.GetModelDeviceInfo();
            if (errmsg != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", errmsg), LogLevels.User);
                return false;
            }
            return true;
        }
        private void comboBoxModelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // IsModelChanged records whether the pick differs from the current name.
            // UpdateModelList reads it to decide whether to clear the name again.
            if (serialinterface.ModelName !=(string) comboBoxModelList.SelectedItem)
            {
                serialinterface.ModelName = (string)comboBoxModelList.SelectedItem;
                mConfig.IsModelChanged = true;
            }
            else
            {
                mConfig.IsModelChanged = false;
            }
            // The serial baud rate depends on the model: one listed model name uses 38400, and
            // every other model uses 115200.
            switch (serialinterface.ModelName)
            {
                case "BCI-SE1":
                    serialinterface.BaudRate = 38400;
                    break;

                default:
                    serialinterface.BaudRate = 115200;
                    break;
            }
            // In manual mode this downloads the release list for the newly chosen model; otherwise
            // it only clears the version list.
            UpdateVersionList();
            // The chosen model's file list is emptied so that the next detection or CheckUpdate
            // refills it.
            PackagesInfo packageinfo = (PackagesInfo)mConfig.mPackageList[comboBoxModelList.SelectedItem];
            if (packageinfo != null)
                packageinfo.FileList.Clear();
        }

        string GetPackageName()
        {
            // Returns null when no model is selected or the model has no package entry, after
            // showing a status message in either case.
            string packagefilename=null;
            try
            {
                // Refreshes the device information before the package is looked up.
                serialinterface.GetDeviceInfo();
                if (serialinterface.ModelName != null)
                {
                    PackagesInfo package = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                    // Reports that no package of the current release option (RTM, RC or BETA)
                    // exists for this model.
                    if (package == null)
                    {
                        DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
                        return packagefilename;
                    }
                    // The name is assigned inside the file loop, so a package whose FileList is
                    // empty also returns null.
                    foreach (FileXmlInfo fileinfo in package.FileList)
                    {
                        packagefilename = package.Package.name;
                    }
                }
                else
                {
                    DisplayStatus(0, "Select model manually\n\r", LogLevels.User);
                    return packagefilename;
                }
            }
            catch (Exception ex)
            {
                // Wrapped and rethrown; RunWorkerCompleted and the download handler call this
                // method, so the exception surfaces there.
                throw new Exception("GetPackageName Error", ex);
            }
            return packagefilename;
        }
        private bool CheckUpdate(ArgumentObj argObj)
        {
            // Stays true unless AddFiles reports a missing file; the extraction completion handler
            // treats false as a corrupt package.
            bool bRet=true;
            PackagesInfo packageinfo;
            // The detected device IDs and versions that DiagSelection matches package files
            // against.
            ArrayList emdDevice = serialinterface.GetDeviceInfo();
            packageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            // ManualSelction adds files regardless of what was detected; DiagSelection adds only
            // files whose devid matches a detected device. NeedManualSelection adds nothing and
            // returns true.
            switch (argObj.modelSelections)
            {
                // Manual selection: files reported as ALWAYSUPDATE by CompareVesion(null) get
                // rows, and the others are skipped.
                case ArgumentObj.ModelSelections.ManualSelction:
                    if (packageinfo != null)
                    {
                        foreach (FileXmlInfo fileinfo in packageinfo.FileList)
                        {
                            // Comparing against null asks the file whether it must always be
                            // updated, as no detected version is available in this mode.
                            if (fileinfo.CompareVesion(null) == FileXmlInfo.Difference.ALWAYSUPDATE)
                            {
                                string strfilenames = fileinfo.name;

                                // The part of devid before the first '_' becomes the target name
                                // column; the programming worker appends ".cpu" to it for the halt
                                // command.
                                string exte = fileinfo.devid.Split('_')[0];
                                // The tap position column is order minus one, so order 1 maps to
                                // tap 0 and order 2 to tap 1.
                                bRet = AddFiles(strfilenames, exte, "Unknown", fileinfo.LatestVersion.ToString(),((fileinfo.order)-1).ToString(),true);
                            }
                            // A file that was not added keeps bRet from the previous file; after a
                            // missing file, the loop stops.
                            if (!bRet)
                            {
                                DisplayStatus(0, string.Format("Error: {0} is not found.\n\r",
                                    fileinfo.name), LogLevels.User);
                                break;
                            }
                            else
                            {
                                // A positive order addresses the tap at order minus one; order 0
                                // addresses tap 0. Either way the tap's ImageFile is set to the
                                // file path.
                                if (fileinfo.order > 0)
                                {
                                    serialinterface.jtagtaps[fileinfo.order - 1].ImageFile = fileinfo.name;
                                }
                                else
                                {
                                    serialinterface.jtagtaps[fileinfo.order].ImageFile = fileinfo.name;
                                }
                            }
                        }
                    }
                    break;
                // Detection-based selection: each package file is compared with every detected
                // device.
                case ArgumentObj.ModelSelections.DiagSelection:
                    if (packageinfo != null)
                    {
                        foreach (FileXmlInfo fileinfo in packageinfo.FileList)
                        {
                            foreach (DeviceInfo info in emdDevice)
                            {
                                // Only exact devid matches are considered; a package file with no
                                // detected device gets no row.
                                if (fileinfo.devid == (info).ID)
                                {
                                    // CompareVesion fills DetectedVersion and the update flag that
                                    // decides whether the new row starts checked.
                                    fileinfo.CompareVesion(info.Version);
                                    string strfilenames = fileinfo.name;
                                    string exte = fileinfo.devid.Split('_')[0];
                                    // The row starts checked only when the version comparison
                                    // marked the file for update.
                                    bRet = AddFiles(strfilenames, exte, fileinfo.DetectedVersion.ToString(), fileinfo.LatestVersion.ToString(),((fileinfo.order)-1).ToString(),fileinfo.update);
                                    if (!bRet)
                                    {
                                        DisplayStatus(0, string.Format("Error: {0} is not found.\n\r", 
                                            fileinfo.name), LogLevels.User);
                                        break;
                                    }
                                    else
                                    {
                                        if (fileinfo.order > 0)
                                        {
                                            serialinterface.jtagtaps[fileinfo.order - 1].ImageFile = fileinfo.name;
                                        }
                                        else
                                        {
                                            serialinterface.jtagtaps[fileinfo.order].ImageFile = fileinfo.name;
                                        }
                                    }
                                }
                            }
                            // Leaves the outer loop too once a missing file has been reported.
                            if (!bRet) break;
                        }
                    }
                    break;
            }
            // Refreshes the property grid so that it shows the ImageFile values just assigned.
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            return bRet;
        }
        private void RefreshPropertyGrid(bool state)
        {
            if (state) propertyGridNup.Refresh();
        }
        private FileXmlInfo GetFileinfo(string filename,ArgumentObj argObj)
        {
                    
            // Manually added rows have no package entry, so manual mode always returns null.
            if (argObj.modes == UpdateOptions.Manual) return null;

            // The path must equal FileXmlInfo.name exactly; VerifyZipfile rewrites that name to
            // the extracted path, which is the path ColRemark holds.
            PackagesInfo packageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            foreach (FileXmlInfo fileinfo in packageinfo.FileList) 
            {
                if(filename== fileinfo.name)
                {
                    return fileinfo;
                }
            }
            return null;
        }
        public void timerForIcon_Tick(object sender, EventArgs e)
        {
            // Rotates the label icon 90 degrees per tick while busy; the timer keeps its default
            // 100 ms interval, so a full turn takes about four ticks.
            if (IsRun)
            {
                label1.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                label1.Invalidate();

            }
            // The completion step: each finished worker sets the flag, and this branch consumes it
            // once.
            if (ArgObj.isFinished )

            {
                // More rows remain: starts the worker for ArgObj.Index. With 3 rows, the index is
                // 1 after row 0 finishes, then 2, and at 3 the reset branch runs.
                if (ArgObj.Index < dgvInformation.Rows.Count)
                {
                    ProgramNextTarget();
                }
                else
                {

                    // All rows done, or an abort set Index to the row count: rewind and return the
                    // controls to their starting state.
                    ArgObj.Index = 0;
                    // Clears the model so the next update must detect it or have it picked again.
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
                // Cleared after handling so that one finish triggers only one step.
                ArgObj.isFinished = false;

            }
        }
        /// <summary>
        /// Convert the string into byte array and display into hexadecimal strings.
        /// For Debugging...
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public string str2hex(string strData)
        {
            // Each byte becomes two lowercase hex digits, for example "A" gives "41".
            string strRet = "";

            byte[] arr = str2bytes(strData);

            // An escape byte (0x1b) starts a new line before its digits, so "A\x1b" gives
            // "41\n1b".
            foreach (byte b in arr)
            {
                if (b == 0x1b) // <Escape> is changed for Newline
                {
                    strRet += '\n';
                }
                strRet += string.Format("{0:x2}", b);
            }
            return strRet;
        }
        public byte[] str2bytes(string byteData)
        {
            ASCIIEncoding asciiEncoding = new ASCIIEncoding();
            // Uses Encoding.Default, the system ANSI code page on .NET Framework, so characters
            // outside it do not round-trip.
            return Encoding.Default.GetBytes(byteData);

        }
        public void TerminalMessage(ArrayList charset)
        {
            // Each ANSIChar is applied in order, so a clear-screen flag wipes everything that
            // earlier characters appended.
            foreach (ANSIChar temp in charset)
            {
                // A clear-screen flag empties the box, and the same entry is still processed
                // below.
                if (temp.clearscreen == true)
                {
                    rtbLog.InvokeIfNeeded(() => rtbLog.Clear());
                }
                // Backspace removes the last character, if any, instead of appending.
                if (temp.character == 8) //backspace
                {
                    rtbLog.InvokeIfNeeded(() =>
                    {
                        if (rtbLog.TextLength > 0)
                        {
                            // ReadOnly is lifted only for the edit and then restored, so the user
                            // still cannot type into the log.
                            rtbLog.ReadOnly = false;
                            rtbLog.Select(rtbLog.TextLength - 1, 1);
                            rtbLog.SelectedText = "";
                            rtbLog.ReadOnly = true;
                        }
                    });
                }
                else
                {
                    // The background color applies to the whole box, while the selection color
                    // applies only to the text appended next.
                    rtbLog.InvokeIfNeeded(() => rtbLog.BackColor = temp.backgroundcolor);
                    rtbLog.InvokeIfNeeded(() => rtbLog.SelectionColor = temp.fontcolor);
                    // Characters are appended one at a time so that each one keeps its own
                    // foreground color.
                    rtbLog.InvokeIfNeeded(() => rtbLog.AppendText(((char)temp.character).ToString()));
                }

            }
        }
        public void PollMessage()
        {
            // Runs for the lifetime of the thread; FormDorvanex_FormClosing ends it with Abort.
            while (true)
            {
                // Decodes whatever serial data has arrived; GetResult then returns the decoded
                // characters, or null or an empty list when there are none.
                serialinterface.ParseBuffer();
                ArrayList respchar = new ArrayList();
                respchar = serialinterface.GetResult();
                if ((respchar != null) && (respchar.Count > 0))
                {
                    TerminalMessage(respchar);
                }
                // A 10 ms pause between polls keeps the thread from spinning at full speed.
                Thread.Sleep(10);
            }
        }
        public void SetTabSize(int space)
        {
            
            int[] stops;
            // A single stop makes every tab the same width: space times 4 dialog units, which is
            // 32 for 8 characters.
            stops = new int[] { space*4 };
            
            // Uses rtbLog.Handle, so the window handle is created here if it does not exist yet.
            SendMessage(rtbLog.Handle, EM_SETTABSTOPS, stops.Length, stops);
        }
        private void bttnUpdate_Click(object sender, EventArgs e)
        {
            int lastError;
            bool ConnectState;

            // The OEM is recomputed from the title on every click, undoing any change made in the
            // property grid.
            serialinterface.SetOEM(Text.Split(' ')[0]);
            // Disabled at once to block a second click; the detect completion path and
            // ActivateControl turn it back on.
            bttnUpdate.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
        
            DisplayStatus(0, "", LogLevels.Progress);
            try
            {
                // The checkbox decides whether the model comes from the user or from detection.
                ArgObj.modelSelections = checkBoxManual.Checked ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
                // Uses the flag's value before it is set true below, so the first click after
                // startup does not clear the log.
                InitOutLog(FirstIssued);
                FirstIssued = true;
                comboBoxModelList.Text = " ";

                // Checks for XML files stored earlier; with no connection the update continues
                // from them.
                mConfig.IsExistXmlDB();
                ClearFileListTable();
                // Only a connected machine downloads fresh databases; an unconnected one switches
                // to local update.
                ConnectState = InternetGetConnectedState(out lastError, 0);
                if (ConnectState)
                {
                    if (DownloadDB() != DownloadErrors.OK)
                    {
                        DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
                        ArgObj.isFinished = true;
                        this.Cursor = Cursors.Default;
                        return;
                    }
                }
                else
                {
                    // The out value is shown in hexadecimal in the warning.
                    DisplayStatus(0, string.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", lastError), LogLevels.User);
                    // Local update skips package download and zip verification later in the flow.
                    mConfig.IsLocalUpdate = true;
                }
                // Detach then attach forces a fresh chain scan on every click.
                if (IsAttached == true)
                {
                    DetachChain();
                }
                if (IsAttached == false) AttachChain();
                // A failed attach ends the click: isFinished makes the timer reset the controls.
                if (IsAttached == false) //rescan 실패 시
                {
                    ArgObj.isFinished = true;
                    this.Cursor = Cursors.Default;
                    return;
                }
                propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
                // The model list is rebuilt only in automatic mode; manual mode keeps the list the
                // user chose from.
                UpdateModelList(!checkBoxManual.Checked);
                // Outside manual mode this only clears the version list.
                UpdateVersionList();
                // Model and version controls stay locked until the timer's reset branch or a
                // manual toggle enables them again.
                checkBoxManual.Enabled = false;
                comboBoxVersion.Enabled = false;
                comboBoxModelList.Enabled = false;

                // Returns without starting a second detection; detection in progress continues the
                // flow.
                if (backgroundWorker_Detect.IsBusy)
                {
                    return;
                }
                backgroundWorker_Detect.RunWorkerAsync(ArgObj);
            }
            catch (Exception ex)
            {
                // Any exception in this sequence is logged in full and handed to ReportErrors,
                // which may close the form.
                DisplayStatus(0, string.Format("{0}\n\r", ex.ToString()), LogLevels.DebugSave);
                this.Cursor = Cursors.Default;
                ReportErrors();
            }
            // Also runs after the catch, so the cursor is always restored except on the early
            // returns, which restore it themselves.
            this.Cursor = Cursors.Default;
        }
        public void ReportErrors()
        {
            // In local update mode a critical error shows a message and closes the form before the
            // report question.
            if (mConfig.IsLocalUpdate)
            {
                System.Windows.Forms.MessageBox.Show("Critical errors are occured. this program will be terminated.", this.ProductName, MessageBoxButtons.OK);
                Close();
            }
            // Answering No closes the form; Yes keeps it open and offers the log for reporting.
            if (System.Windows.Forms.MessageBox.Show("Cirtical errors are occured. could you report this errors?", this.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.No)
            {
                Close();
                return;
            }
            // Flushed so that the report dialog reads a complete log file.
            mErrorReport.Flush();
            // The report form receives the log file name, which matches the name opened in
            // FormDorvanex_Load.
            FormReport dlg = new FormReport(this.Text + ".log.txt");
            dlg.Show();

        }
        private ZipErrors VerifyZipfile(string filename)
        {
            // Runs nz.exe in test mode on the package, then updates each package file's path and
            // LatestVersion from the file names it lists.
            DisplayStatus(0, string.Format("Verify {0}...", filename), LogLevels.User);

            Process currentProcess = new Process();

            // Shell execution is off so that standard output can be redirected and read.
            currentProcess.StartInfo.UseShellExecute = false;
            currentProcess.StartInfo.RedirectStandardOutput = true;
            currentProcess.StartInfo.FileName = Application.StartupPath +"\\"+ "nz.exe";
            currentProcess.StartInfo.CreateNoWindow = true;
            currentProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // The package path is quoted so that paths with spaces stay one argument.
            currentProcess.StartInfo.Arguments = "t \"" + mConfig.DefaultXmlPath + filename + "\"";
            currentProcess.Start();
            // Output is read to the end before waiting for exit, so a full output pipe cannot
            // block the child while the parent waits.
            string Output = currentProcess.StandardOutput.ReadToEnd();
            currentProcess.WaitForExit();
            // Refresh the current process property values.
            currentProcess.Refresh();
            Thread.Sleep(2000);
            // Splitting on both '\r' and '\n' leaves empty lines between them, which the "Testing"
            // check skips.
            string[] lines = Output.Split(new[] { '\r', '\n' });
            string[] fnames = new string[lines.Length];
            int count=0;
            for (int i = 0; i < lines.Length; i++)
            {
                // Only lines starting with "Testing" name packed files; the sixth space-separated
                // token is taken as the file name, and repeated spaces count as empty tokens.
                if (lines[i].StartsWith("Testing"))
                {
                    // fnames has one slot per output line, so it can never overflow: at most every
                    // line is a "Testing" line.
                    fnames[count] = lines[i].Split(' ')[5];
                    count++;
                }
            }
            // Number of package files for the selected model; each listed file is matched against
            // all of them.
            int len = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList.Count;
            for (int i = 0; i < count; i++)
            {

                // The file name is split on dots: part 2 is the device id and parts 4 to 7 the
                // version, so "a.b.ID.c.1.2.3.4.bin" gives device ID and version 1.2.3.4.
                string[] chkname = fnames[i].Split('.');
                
                for (int j = 0; j < len; j++)
                {

                    // The device id "MCU" is translated to the main CPU device id before matching.
                    if(chkname[2]=="MCU")
                    {
                        chkname[2] = "str911fam46_cpu";
                    }
                    // The first package file with the same devid takes the extracted path and
                    // version, and matching stops for this listed file.
                    if (((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).devid == chkname[2])
                    {
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).name = mConfig.DefaultXmlPath + fnames[i];
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Major = Convert.ToByte(chkname[4]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Minor = Convert.ToByte(chkname[5]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Revision = Convert.ToByte(chkname[6]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Build = Convert.ToByte(chkname[7]);
                        break;
                    }
                    
                }

            }
            for (int i = 0; i < len; i++)
            {
                if(((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion.ToString()=="0.0.0.0")
                {
                    // The message is built from parts 3 to 6 of the package file name split on
                    // dots, so those parts must exist.
                    string[] fileattri = filename.Split('.');
                    DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " " + fileattri[3] + "." + fileattri[4] + "." + fileattri[5] + "." + fileattri[6] + ". Package is not compatible with the {0}\n\r", serialinterface.ModelName), LogLevels.User);
                    return ZipErrors.UserStop;
                }
            }
            // Otherwise the archive tool's exit code, cast to ZipErrors, is both shown and
            // returned.
            DisplayStatus(0, string.Format("{0}\n\r", (ZipErrors)currentProcess.ExitCode), LogLevels.User);
            return (ZipErrors)currentProcess.ExitCode;
        }
        private void bttnDetail_Click(object sender, EventArgs e)
        {
            // Toggles between the two fixed sizes: maximum shows the file table, minimum hides it.
            if (this.Size == this.MaximumSize)
            {
                bttnDetail.Text = "Detail";
                // Row 1 of the table layout holds dgvInformation, so height 0 hides the file
                // table.
                tableLayoutPanel1.RowStyles[1].Height = 0;
                this.Size = this.MinimumSize;
            }
            else
            {
                bttnDetail.Text = "Default";
                // 168 is the file table's height in the full view.
                tableLayoutPanel1.RowStyles[1].Height = 168;
                this.Size = this.MaximumSize;

            }

        }
        private void bttnExit_Click(object sender, EventArgs e)
        {
            // Ends the process at once. FormDorvanex_FormClosing does not run, so its cleanup is
            // skipped; the log is already flushed line by line.
            Process currentProcess = Process.GetCurrentProcess();
            currentProcess.Kill();
        }
        private void radioButtonBeta_CheckedChanged(object sender, EventArgs e)
        {
            // Only the button being checked writes the option, since CheckedChanged also fires on
            // the button losing its check. The value is sent in release queries and shown in
            // messages.
            if (radioButtonBeta.Checked) mConfig.UpdateReleaseOption = "BETA";

        }

        private void radioButtonRTM_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRTM.Checked) mConfig.UpdateReleaseOption = "RTM";


        }

        private void radioButtonRC_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRC.Checked) mConfig.UpdateReleaseOption = "RC";


        }
        /// <summary>
        /// After scanning JTAG, Fill each device name and id to InfoObj
        /// We can get a chip's name by id after this function called succesfully.
        /// </summary>
        /// <returns></returns>
        public bool AttachChain()
        {
            // Opens the serial port, then the JTAG interface, scans the chain, rebuilds taps and
            // targets from the device XML and reinitializes taps that need the PLL sequence. The
            // result is stored in IsAttached and returned.
            ProgramErrors errcode;
            string cmd;
            int count;
            if (serialinterface.InitializeUART() != FTDI.FT_STATUS.FT_OK )
            {
                DisplayStatus(0, "Fail to open serial port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
                this.Cursor = Cursors.Default;
                // The assignment inside the return statement stores the result and returns it in
                // one step.
                return IsAttached = false;
            }
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            DisplayStatus(0, "Serial COM port opened.\n\r", LogLevels.DebugSave);
            // The interface settings come from the device XML downloaded by DownloadDB.
            if (serialinterface.InitializeJTAG(mConfig.GetInterfaceInfo().ToString()) != FTDI.FT_STATUS.FT_OK)
            {
                DisplayStatus(0, "Fail to open JTAG port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
                this.Cursor = Cursors.Default;
                return IsAttached = false;
            }
            // Both lists are emptied because BuildTap appends to jtagtaps and detection refills
            // ProductInfo.
            serialinterface.jtagtaps.Clear();
            serialinterface.ProductInfo.Clear();
            cmd = "set tap scan";
                errcode = ParseCommand(cmd.Length, cmd);
            // Only a connection failure stops the attach here; other scan errors continue into
            // BuildTap, which fails if no taps were found.
            if (errcode == ProgramErrors.ERROR_JTAG_CONNECTION_FAIL)
            {
                System.Windows.Forms.MessageBox.Show("Please check service card connection, target power, etc.");
                DisplayStatus(0, "Please chheck service card connection, target power, etc.\n\r", LogLevels.User);
                return IsAttached = false;
            }

            // The rebuilt taps must exist before BuildTarget declares CPU targets on them.
            BuildTap(false);
            // 프로그램을 위해 Device와 Model 정보 조합
            BuildTarget(false);
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Update());
            #region PLL differences needs RESET : IP00CX
            // IP00CX는 rescan시 PLL 재설정 필요함
            for (count = 0; count < serialinterface.jtagtaps.Count; count++)
            {
                // Taps whose chip name matches go through init, examine, halt and PLL setup; the
                // first failing command returns false without changing IsAttached.
                if (serialinterface.jtagtaps[count].ChipName == "ip00cx")
                {
                    cmd = "set init";
                    
                    if ((errcode=ParseCommand(cmd.Length, cmd)) != ProgramErrors.OK)
                    {
                        return false;
                    }
                    
                    cmd = "set examine";
                    if ((errcode =ParseCommand(cmd.Length, cmd))!= ProgramErrors.OK)
                    {
                        return false;
                    }
                        cmd = "set halt 5 " + serialinterface.jtagtaps[count].ChipName + ".cpu";
                    if ((errcode =ParseCommand(cmd.Length, cmd))!= ProgramErrors.OK)
                    {
                        return false;
                    }
                   
                        cmd = "set pll ip00cx";
                    if ((errcode =ParseCommand(cmd.Length, cmd))!= ProgramErrors.OK)
                    {
                        return false;
                    }
                }
            }
            #endregion
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            DisplayStatus(0, "Get flash information from xml(device)...\n\r", LogLevels.DebugSave);
            // The chain counts as attached only after every step above has passed.
            return IsAttached = true;
        }
        public void DetachChain()
        {
            // The serial port is closed before the DLL releases flash, targets and taps and leaves
            // JTAG.
            serialinterface.Close();
            DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
            // Release commands run in reverse order of creation (flash, then targets, then taps,
            // then JTAG), and their results are not checked.
            string cmd = "set flash release";
            ParseCommand(cmd.Length, cmd);
            cmd = "set release";
            ParseCommand(cmd.Length, cmd);
            cmd = "set tap release";
            ParseCommand(cmd.Length, cmd);
            cmd = "set jtag quit";
            ParseCommand(cmd.Length, cmd);
            DisplayStatus(0, "JTAG Port closed.\n\r", LogLevels.DebugSave);
            // Reset even if a release command failed, so the next attach always starts from
            // scratch.
            IsAttached = false;
        }
        public void DeactivateRS232()
        {
        }
        private bool BuildTap(bool isSilent)
        {
            // Position counter for added devices: the tap found first, the last chain position,
            // gets 0.
            ushort index = 0;
            int count= 0;
            string str;

            // With no taps the method returns false before logging or rebuilding anything.
            count = GetTapCount();
            if (count == 0) return false;
            if(!isSilent) DisplayStatus(0, "Information of chain...\n\r", LogLevels.DebugSave);
            // Walks chain positions from last to first. With 3 taps, position 2 gets Position 0,
            // position 1 gets Position 1 and position 0 gets Position 2.
            while (count > 0)
            {
                jtag_tap jtag_tap = new jtag_tap();
                // count minus one is the position being read, because count has not been
                // decremented yet.
                IntPtr ptrtoTap = GetTapbyPos(count-1);
                jtag_tap = jtag_tap.ptrTojtag_tap(ptrtoTap);
                // The IDCODE is matched against the device XML; an unknown ID ends the build with
                // the taps added so far still in the list.
                JTAGInfo device = mConfig.GetDeviceInfo(jtag_tap.GetID());
                if (device == null) 
                {
                    if (!isSilent)
                    {
                        DisplayStatus(0, string.Format("{0}\n\r",mConfig.ExceptionError), LogLevels.DebugSave);
                    }
                    return false;
                }
                TapInfo tempTapinfo = new TapInfo() ;
                JTAGInfo jtaginfo = device;
                // The index is a ushort and is incremented after each assignment.
                jtaginfo.Position = index++;
                count--;
                serialinterface.jtagtaps.Add(device);
                if (device != null)
                {
                    // Redeclares the tap at its real chain position (count after decrement) with
                    // the chip name, tap name and IR length from the device XML.
                    str = "set tap rebuild " + count.ToString() + " " + device.ChipName + " " + device.TapName + " 0x01 0x01 " + device.IRLength + " false true";
                    ParseCommand(str.Length, str);
                }
            }
                // Sent once, after every tap has been redeclared.
                str = "set tap rebuild complete";
                ParseCommand(str.Length, str);
            if(!isSilent)DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
            return true;
        }
        private bool BuildTarget(bool isSilent)
        {
            int count=0;
            string str;
            
            // Walks the taps again in the same order as BuildTap.
            count = GetTapCount();
            
            if(!isSilent)DisplayStatus(0, "Information of target...\n\r", LogLevels.DebugSave);
            while (count > 0)
            {
                jtag_tap jtag_tap = new jtag_tap();
                IntPtr ptrtoTap = GetTapbyPos(count-1);
                jtag_tap = jtag_tap.ptrTojtag_tap(ptrtoTap);
                count--;
                JTAGInfo device = mConfig.GetDeviceInfo(jtag_tap.GetID());
                if (device == null)
                {
                    if(!isSilent)DisplayStatus(0, string.Format("{0}\n\r",mConfig.ExceptionError), LogLevels.DebugSave);
                    return false;
                 }

                // Only taps whose tap name is "cpu" get a target and flash banks; other taps, such
                // as FPGAs, are programmed without one.
                if (device.TapName == "cpu")
                {
                    // Target line: core, endianness, "<name>.cpu", name, working-area address and
                    // size, all from the target XML.
                    Target target = mConfig.GetTargetInfo(device.ChipName);
                    str = "set target " + target.core + " " + target.Endian + " " + target.name +
                        ".cpu " + target.name + " " + target.Working_Area + " " + target.Sizeof_Working_Area;
                    ParseCommand(str.Length, str);

                    // Flash create..
                    Flash flash = mConfig.GetFlashInfo(device.ChipName, "flash0");
                    // Every CPU target gets bank "flash0" with loader, base, size and bus widths
                    // from the flash XML.
                    str = "set flash target " + flash.Name + "." + flash.Bank + " " + flash.FlashLoader + " " + flash.Base + " " + flash.Size + " " + flash.ChipWidth + " " + flash.BusWidth + " " + flash.Name + ".cpu";
                    ParseCommand(str.Length, str);
                    // Reset for each CPU tap, so the final value comes from the last CPU tap
                    // processed, the one nearest chain position 0.
                    mConfig.IsExistVersionMemory = false;
                    // Only the version-memory target also gets a second bank, "flash1", which the
                    // reboot worker writes the description block to.
                    if (target.name == "str911fam46")
                    {
                        Flash flash1 = mConfig.GetFlashInfo(device.ChipName, "flash1");
                        str = "set flash target " + flash1.Name + "." + flash1.Bank + " " + flash1.FlashLoader + " " + flash1.Base + " " + flash1.Size + " " + flash1.ChipWidth + " " + flash1.BusWidth + " " + flash1.Name + ".cpu";
                        ParseCommand(str.Length, str);
                        mConfig.IsExistVersionMemory = true;
                    }
                }
            }
            if(!isSilent)DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
            return true;
        }
        public void ProgramAuto(ArgumentObj argObj)
        {
            // Forced true, so every "bit" file counts as 5 actions in the weighting below.
            serialinterface.IsSPIFLASH = true;
            // Progress counters and the row index start from zero for a new run.
            ArgObj.CountOfActions = 0;
            ArgObj.IndexOfCurrentAction = 0;
            ArgObj.Index = 0;
            ArgObj.modes = UpdateOptions.Auto;
            PackagesInfo packageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            // Weighted count over files marked for update: 1 per file, 1 more for "bin" and 4 more
            // for "bit". One bin plus one bit gives 2 + 5 = 7.
            foreach (FileXmlInfo fileinfo in packageinfo.FileList)
            {    
                if (fileinfo.update)
                {
                    ArgObj.CountOfActions++;
                    if (fileinfo.EXT == "bin")
                    {
                        ArgObj.CountOfActions++;
                    }
                    if (fileinfo.EXT == "bit")
                    {
                        ArgObj.CountOfActions = serialinterface.IsSPIFLASH == true ? ArgObj.CountOfActions + 4 : ArgObj.CountOfActions + 1;
                    }
                }
            }
            // Nothing to update: every row is refreshed with the default result and the run ends
            // without asking.
            if (ArgObj.CountOfActions == 0)
            {
                int index = 0;
                foreach (FileXmlInfo fileinfo in packageinfo.FileList)
                {                            
                    // Passing "" selects the default branch of RefreshdgvInformation, which shows
                    // "OK" and the detected version.
                    RefreshdgvInformation(index, "",argObj);
                    index++;
                }

                DisplayStatus(0,"This version is already the most recent version. You don't need to update.\n\r", LogLevels.User);
                ActivateControl(true);
                ArgObj.isFinished = true;
                return;
            }
            // The icon stops spinning while the confirmation box is open.
            IsRun = false;
            string msg = "Would you like to update?";
            MessageBoxButtons btn = MessageBoxButtons.OKCancel;
            // Modal question on the UI thread; this method runs from the extraction worker's
            // completion handler.
            DialogResult dr = MessageBox.Show(msg, "", btn);
            ArgObj.isFinished = false;
            if (dr == DialogResult.Cancel)
            {
                ActivateControl(true);
                ArgObj.isFinished = true;
                // Setting the index to the row count makes the timer take its reset branch instead
                // of programming.
                ArgObj.Index = (ushort)dgvInformation.Rows.Count;
                return;
            }
            // From here the update counts as running and the controls are locked.
            IsRun = true;
            DisplayStatus(0,"Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
            DisplayStatus(0, "", LogLevels.Progress);
            ActivateControl(false);
            // Leaves without starting when a program run is already active; the controls stay
            // locked until that run finishes.
            if (backgroundWorker_Program.IsBusy)
            {
                return;
            }
            // The elapsed time reported by the reboot worker starts here.
            ReferenceStartTime = DateTime.Now;
            // Cleared so that the worker sets it only if this run touches the version-memory
            // target.
            mConfig.IsContainedSTR9 = false;
            backgroundWorker_Program.RunWorkerAsync(ArgObj);
        }
        public void JTAGRescan()
        {
            // Removes every row and, with a model selected, the first package file per row, so the
            // table and the file list shrink together.
            if (dgvInformation.Rows.Count > 0)
            {
                while (dgvInformation.Rows.Count > 0)
                {
                    if (serialinterface.ModelName != null)
                    {

                        // Looked up on each pass; the package must exist whenever a model name is
                        // set.
                        PackagesInfo packageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                        packageinfo.FileList.RemoveAt(0);
                        dgvInformation.Rows.RemoveAt(0);
                    }
                    else
                    {
                        dgvInformation.Rows.RemoveAt(0);
                    }
                    
                }
            }
            // Forces a fresh scan, the same way the update handlers do.
            if (IsAttached == true)
            {
                DetachChain();
            }
            if (IsAttached == false) AttachChain();
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
        }

        public void Open()
        {
            // Lets the user pick several image files at once.
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Multiselect = true;
            dlg.Filter = "Image files (*.bin;*xsvf)|*.bin;*.xsvf";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                // Auto mode adds the files to the package and the table; manual mode only hands
                // the names to PropertyItemFileList.
                if (ProgarmAutoMode == true)
                {
                    AddFiles(dlg);
                }
                else
                {
                    foreach (string strfilenames in dlg.FileNames)
                    {

                        // The same assignment repeats once per selected file; the result is the
                        // full selection array.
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
            // Reads the target and flash data of the version-memory chip from the device XML.
            Target target = mConfig.GetTargetInfo("str911fam46");
            Flash fileinfo = mConfig.GetFlashInfo("str911fam46", "flash1");
            if (File.Exists(mConfig.ModelTempDescrptionPath))
            {
                File.Delete(mConfig.ModelTempDescrptionPath);
            }
            // CreateNew needs the file to be absent, which the delete above ensures.
            FileStream fs = new FileStream(mConfig.ModelTempDescrptionPath, FileMode.CreateNew);
            BinaryWriter w = new BinaryWriter(fs);
                string n = serialinterface.ModelName;
                string release = ((PackagesInfo)mConfig.mPackageList[n]).Package.release;
                string version = ((PackagesInfo)mConfig.mPackageList[n]).Note.version.ToString();
                // Builds the description block: a start marker, the model name, the release and
                // package version, one "DEVID:<order> <devid> <latest>" line per package file, and
                // an end marker.
                string desc = "DESC_START\n"
                    + "Model Name: " + n + "\n"
                    + "Version: " + release + "." + version + "\n";
                int len = ((PackagesInfo)mConfig.mPackageList[n]).FileList.Count;
                // One line per package file in FileList order, using the LatestVersion values that
                // VerifyZipfile filled in.
                for (int i = 0; i < len; i++)
                {
                    desc += "DEVID:" + Convert.ToString(((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[n]).FileList[i]).order) + " "
                        + ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[n]).FileList[i]).devid + " "
                        + ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[n]).FileList[i]).LatestVersion.ToString() + "\n";
                }
                // A trailing zero character ends the text inside the block.
                desc += "DESC_END\n\0";
                // Encoded with the system ANSI code page and written as raw bytes; the reboot
                // worker then programs this file into "flash1".
                byte[] charArray = Encoding.Default.GetBytes(desc);
                fs.Write(charArray, 0, charArray.Length);
                fs.Close();
                w.Close();
        }
        /// <summary>
        /// Manually update from the File list in the FormDorvanex
        /// You can add files by click add files in menu, or by drag-drop files.
        /// </summary>
        public void ProgramManual()
        {
            // Uses the shared ArgObj, like every other entry point.
            ProgramManual(ArgObj);
        }
        public void ProgramManual(ArgumentObj argObj)
        {
            // Weighted count over checked rows with the same rule as ProgramAuto: 1 per row, 1
            // more for "bin", and 4 more for "bit" when IsSPIFLASH is true.
            ArgObj.CountOfActions = 0;
            ArgObj.IndexOfCurrentAction = 0;
            for (int i = 0; i < dgvInformation.Rows.Count; i++)
            {
                // Every row's progress is reset, checked or not.
                dgvInformation.Rows[i].Cells["ColStatus"].Value = 0;
                // The checkbox cell value is cast to bool, so every row needs a ColChecked value;
                // AddFiles always supplies one.
                if ((bool)dgvInformation.Rows[i].Cells["ColChecked"].Value == true)
                {
                    ArgObj.CountOfActions++;
                    if (dgvInformation.Rows[i].Cells["ColFileType"].Value.ToString() == "bin")
                    {
                        ArgObj.CountOfActions++;
                    }
                    
                    // A "bit" row adds 4 when SPI flash is set and 1 otherwise, on top of the 1
                    // counted for every checked row.
                    if (dgvInformation.Rows[i].Cells["ColFileType"].Value.ToString() == "bit")
                    {
                        ArgObj.CountOfActions = serialinterface.IsSPIFLASH == true ? ArgObj.CountOfActions + 4 : ArgObj.CountOfActions + 1;
                    }
                }
            }
            DisplayStatus(0,"Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
            DisplayStatus(0, "", LogLevels.Progress);
            // The icon starts spinning before the busy check, so it keeps turning even when a run
            // is already active.
            IsRun = true;
            if (backgroundWorker_Program.IsBusy)
            {
                return;
            }
            // Manual runs always start at the first row.
            ArgObj.Index = 0;

            ArgObj.modes = UpdateOptions.Manual;
            ReferenceStartTime = DateTime.Now;
            // Cleared so that the worker sets it only if this run touches the version-memory
            // target.
            mConfig.IsContainedSTR9 = false;

            backgroundWorker_Program.RunWorkerAsync(ArgObj);

        }
        public void ProgramNextTarget()
        {
            // The timer calls this each time a row finishes; a run still in progress is left
            // alone.
            if (backgroundWorker_Program.IsBusy)
            {
                return;
            }

            // Controls stay locked for each row; the timer's reset branch unlocks them.
            ActivateControl(false);
            ArgumentObj argObj = ArgObj;
            backgroundWorker_Program.RunWorkerAsync(argObj);
        }
        ProgramErrors ProgramVersionAll()
        {
            ProgramErrors ret;
            string str;
            // Data for the version-memory chip; only its flash1 base address is used below.
            Target target = mConfig.GetTargetInfo("str911fam46");
            Flash fileinfo = mConfig.GetFlashInfo("str911fam46", "flash1");

            // Same command order as the reboot worker: init, examine, halt, write the description
            // file, resume. The first failure returns its code.
            str = "set init";
            ret = ParseCommand(str.Length, str);
            if (ret != ProgramErrors.OK)
            {
                return ret;
            }

            str = "set examine";
            ret = ParseCommand(str.Length, str);
            if (ret != ProgramErrors.OK)
            {
                return ret;
            }
            str = "set halt 5 " + target.name + ".cpu";
                
            ret = ParseCommand(str.Length, str);
            if (ret != ProgramErrors.OK)
            {
                return ret;
            }
                
            // The description file written by ProgramVersion is erased, unlocked and programmed as
            // a "bin" file at flash1's base address.
            str = "set flash prog " + target.name + ".cpu erase unlock \"" + mConfig.ModelTempDescrptionPath + "\" " + fileinfo.Base + " bin";
            ret = ParseCommand(str.Length, str);
            if (ret != ProgramErrors.OK)
            {
                return ret;
            }
            str = "set resume";
            ret = ParseCommand(str.Length, str);
            if (ret != ProgramErrors.OK)
            {
                return ret;
            }
            return ret;
        }
        public bool ProgarmAutoMode
        {
            // Set by SetAutomode and SetManualmode; Open and the property grid handler read it.
            get { return mProgramAutoMode; }
            set { mProgramAutoMode = value; }
        }
        public void SetAutomode()
        {
            // Auto mode enables the update, detail, exit and release-option controls.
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

        public void SetManualmode()
        {
            // Manual mode disables those controls and leaves only the property grid for editing.
            ProgarmAutoMode = false;
            bttnUpdate.Enabled = false;
            bttnUpdate.Refresh();
            bttnDetail.Enabled = false;
            bttnDetail.Refresh();
            bttnExit.Enabled = false;
            bttnExit.Refresh();
            radioButtonBeta.Enabled = false;
            radioButtonRC.Enabled = false;
            radioButtonRTM.Enabled = false;
            propertyGridNup.Enabled = true;
        }

        private void propertyGridNup_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Reacts only while the grid shows serialinterface, which happens in debug mode.
            if (propertyGridNup.SelectedObject.Equals(serialinterface) == true)
            {
                
                // Dispatches on the label of the edited property.
                switch (e.ChangedItem.Label)
                {
                    // A new image path on a tap adds a table row using that tap's chip name and
                    // position.
                    case "ImageFile":
                        if (e.ChangedItem.Value.ToString() != "")
                        {
                            AddFiles(e.ChangedItem.Value.ToString(),((JTAGInfo)e.ChangedItem.Parent.Value).ChipName, "unknown", "unknown", ((JTAGInfo)e.ChangedItem.Parent.Value).Position.ToString(),true);
                        }
                        break;
                    // Disabling a tap removes the first row whose ColRemark equals the tap's image
                    // path and, in auto mode, the package file at the same index.
                    case "Enabled":
                        if ((bool)e.ChangedItem.Value == false)
                        {
                            for (int i = 0; i < dgvInformation.Rows.Count; i++)
                            {
                                // The row's ColRemark must equal the tap's ImageFile exactly; the
                                // string comparison is case-sensitive.
                                if (dgvInformation.Rows[i].Cells["ColRemark"].Value.ToString() == ((JTAGInfo)e.ChangedItem.Parent.Value).ImageFile.ToString())
                                {
                                    dgvInformation.Rows.RemoveAt(i);
                                    if(ProgarmAutoMode)
                                    {
                                        // The same index is used for both lists, so they must be
                                        // in the same order.
                                        PackagesInfo packageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                                        packageinfo.FileList.RemoveAt(i);
                                    }
                                    break;
                                }
                            }
                        }
                        break;
                    // A new OEM rebuilds the model XPath and marks the stored XML as stale.
                    case "OEM":
                        mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM + "']/MODEL";
                        mConfig.IsExistXML = false;
                        mConfig.IsLocalUpdate = false;
                        break;
                    // Opens or closes the serial port to match the new value; a failed open is not
                    // reported.
                    case "IsRS232Open":
                        if ((bool)e.ChangedItem.Value)
                        {
                            if (serialinterface.InitializeUART() == FTDI.FT_STATUS.FT_OK)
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
                }
            }
        }

        private void mViewLogText_KeyPress(object sender, KeyPressEventArgs e)
        {

        }

        private void checkBoxManual_CheckedChanged(object sender, EventArgs e)
        {
            int lastError;
            bool ConnectState;
            // The model is cleared on every toggle, in both directions.
            serialinterface.ModelName = null;
            // Ticking repeats the update button's setup (databases, chain rescan, model list) but
            // stops before detection, leaving the user to pick a model and version.
            if (checkBoxManual.Checked == true)
            {

                serialinterface.SetOEM(Text.Split(' ')[0]);
                this.Cursor = Cursors.WaitCursor;

                DisplayStatus(0, "", LogLevels.Progress);
                try
                {
                    // Always ManualSelction here, because this branch runs only when the box is
                    // checked.
                    ArgObj.modelSelections = checkBoxManual.Checked ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
                    // Same log reset rule as bttnUpdate_Click.
                    InitOutLog(FirstIssued);
                    FirstIssued = true;
                    comboBoxModelList.Text =" ";

                    mConfig.IsExistXmlDB();
                    ClearFileListTable();
                    ConnectState = InternetGetConnectedState(out lastError, 0);
                    if (ConnectState)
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
                        DisplayStatus(0, string.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", lastError), LogLevels.User);
                        mConfig.IsLocalUpdate = true;
                    }
                    if (IsAttached == true)
                    {
                        DetachChain();
                    }
                    // A fresh chain scan, as on the update path; a failure ends the toggle with
                    // isFinished set.
                    if (IsAttached == false) AttachChain();
                    if (IsAttached == false) //rescan 실패 시
                    {
                        this.Cursor = Cursors.Default;
                        ArgObj.isFinished = true;
                        return;
                    }
                    propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
                    // Passes true, so the model list is rebuilt from the chain even in manual
                    // mode.
                    UpdateModelList(checkBoxManual.Checked);
                    comboBoxVersion.Items.Clear();
                    comboBoxVersion.Text = "";
                    comboBoxModelList.Enabled = true;
                    comboBoxVersion.Enabled = true;
                    // Release options are locked because the version is chosen from
                    // comboBoxVersion instead.
                    radioButtonBeta.Enabled = false;
                    radioButtonRC.Enabled = false;
                    radioButtonRTM.Enabled = false;
                }
                catch (Exception ex)
                {
                    DisplayStatus(0, string.Format("{0}\n\r", ex.ToString()), LogLevels.DebugSave);
                    this.Cursor = Cursors.Default;
                    ReportErrors();
                }
                this.Cursor = Cursors.Default;
            }
            else
            {
                // Unticking cancels a pending version choice and locks the model and version
                // pickers again.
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
            // Reloads the release XML downloaded by UpdateVersionList or bttnVersion_Click.
            mConfig.mXmlDBDoc = new XmlDocument();
            mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
            XmlNode xmlDocElement = mConfig.mXmlDBDoc.DocumentElement;
            XPathNavigator root = xmlDocElement.CreateNavigator();
            // The version is the last space-separated word of the item, which covers both "release
            // version" items from bttnVersion_Click and version-only items from UpdateVersionList.
            XPathNodeIterator nodes = root.Select(mConfig.ReleaseXmlHeader + "[@version='" + comboBoxVersion.SelectedItem.ToString().Split(' ').Last() + "']");
            if (nodes == null || nodes.Count == 0)
            {
                mConfig.mXmlDBDoc = null;
                return;
            }
            nodes.MoveNext();
            // The package name is the part after the last '/' of the filename attribute.
            string[] splitedstring = nodes.Current.GetAttribute("filename", "").Split('/');
            selectedPackage = splitedstring[splitedstring.Count() - 1];
            isConfirmed = true;
        }

        private void rtbLog_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Ctrl+A, Ctrl+C, Ctrl+V and Ctrl+X act on the log box directly.
            if (e.Control && e.KeyCode == Keys.A)
            {
                ((RichTextBox)sender).SelectAll();
            }
            if (e.Control && e.KeyCode == Keys.C)
            {
                ((RichTextBox)sender).Copy();
            }
            if (e.Control && e.KeyCode == Keys.V)
            {
                ((RichTextBox)sender).Paste();
            }
            if (e.Control && e.KeyCode == Keys.X)
            {
                ((RichTextBox)sender).Cut();
            }
        }

        private void shellControl1_CommandEntered(object sender, CommandEnteredEventArgs e)
        {
            // The full line the user entered in the shell control.
            string fullcommand = e.Command;
            // "exit" and "root" both clear the shell and return to ROOT mode.
            if (fullcommand.StartsWith("exit"))
            {
                shellControl1.Clear();
                shellControl1.Prompt = ">>>";
                shellControl1.Mode = "ROOT";
            }
            else if (fullcommand.StartsWith("root"))
            {
                shellControl1.Clear();
                shellControl1.Prompt = ">>>";
                shellControl1.Mode = "ROOT";
            }
            else
            {
                // Internal commands are tried first; in ROOT mode ProcessInternalCommand returns
                // true, so the mode switch below only runs in other modes, or in ROOT when
                // entering the debugger failed.
                if (!ProcessInternalCommand(fullcommand))
                {
                    switch (shellControl1.Mode)
                    {
                        // Monitor and Debug modes type the line to the target one byte at a time,
                        // then send a carriage return.
                        case "Monitor":
                        case "Debug":
                        {
                            // Only the first byte of the buffer is ever sent.
                            uint lpdwBytesWritten = 0;
                            byte[] sendchar = new byte[10];
                            char[] charcommand = fullcommand.ToCharArray();
                            for (int i = 0; i < fullcommand.Length; i++)
                            {
                                // The cast keeps the low 8 bits of each character; there is a 10
                                // ms gap after each byte.
                                sendchar[0] = (byte)charcommand[i] ;
                                serialinterface.Write(sendchar, 1, ref lpdwBytesWritten);
                                Thread.Sleep(10);
                            }
                            sendchar[0] = 0x0D;//CR
                            serialinterface.Write(sendchar, 1, ref lpdwBytesWritten);
                            break;
                        }
                        // The line is passed to the DLL as a command, then the shell is cleared
                        // and stays in the same mode.
                        case "NSOpenOCD":
                        {
                            ParseCommand(fullcommand.Length, fullcommand);
                            shellControl1.Clear();
                            shellControl1.Prompt = "NSOpenOCD>>";
                            shellControl1.Mode = "NSOpenOCD";
                        }
                            break;
                        // Same handling as NSOpenOCD mode, with its own prompt.
                        case "XC3SProg":
                            {
                                ParseCommand(fullcommand.Length, fullcommand);
                                shellControl1.Clear();
                                shellControl1.Prompt = "XC3SProg>>";
                                shellControl1.Mode = "XC3SProg";
                            }
                            break;
                        // COM mode does nothing with the line.
                        case "COM":
                            {
                            }
                            break;
                    }
                }
            }
        }
        private bool ProcessInternalCommand(string command)
        {
            // "cls" clears both the shell and the terminal log.
            if (command == "cls")
            {
                shellControl1.Clear();
                rtbLog.Clear();
            }
            // "history" prints every entered command, one per line.
            if (command == "history")
            {
                // The builder's initial capacity is the number of entries; it grows as text is
                // appended.
                string[] history = shellControl1.GetCommandHistory();
                StringBuilder commands = new StringBuilder(history.Length);
                foreach (string s in history)
                {
                    commands.Append(s);
                    commands.Append(Environment.NewLine);
                }
                shellControl1.WriteText(commands.ToString());
            }
            // "help" appends the text built in shellControl1_Load to the log.
            if (command == "help")
            {
                rtbLog.AppendText(this.GetHelpText());
            }
            // The return value depends only on the mode: true in ROOT mode and false otherwise,
            // whatever the command.
            if (shellControl1.Mode == "ROOT")
            {
                if (command.StartsWith("debug") || command.StartsWith("monitor"))
                {
                        // Leaves the debugger first so that the entry attempts start from a known
                        // state.
                        serialinterface.ExitDebugger();
                        // microISP 초기화
                        ParserErrors ret = ParserErrors.ErrorOK;
                        int retry;
                        // Up to ENTER_DEBUGGER_RETRY attempts, 10 ms apart.
                        for (retry = 0; retry < ENTER_DEBUGGER_RETRY; retry++)
                        {
                            ret = serialinterface.EnterDebugger();
                            Thread.Sleep(10);
                            if (ret == ParserErrors.ErrorOK)
                            {
                                break;
                            }
                        }
                        // Every attempt failed: returns false and leaves the mode unchanged.
                        if (retry == ENTER_DEBUGGER_RETRY)
                        {
                            return false;
                        }

                    // On success the shell switches to Debug mode with the "SYS>>" prompt.
                    shellControl1.Clear();
                    shellControl1.Prompt = "SYS>>";
                    shellControl1.Mode = "Debug";
                }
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
                // Several mode keywords can match one command; the last match sets the final mode.
                return true;
            }
            else
            {
                return false;
            }
        }
        private string GetHelpText()
        {
            // Null until shellControl1_Load has run.
            return helpText;

        }

        private void rtbLog_TextChanged(object sender, EventArgs e)
        {
            // Layout is suspended while the log may scroll.
            this.SuspendLayout();
            // Scrolls only when the caret lies below the visible height, so a user looking at
            // earlier lines is not pulled down.
            if (rtbLog.GetPositionFromCharIndex(rtbLog.SelectionStart).Y > rtbLog.Height)
                rtbLog.ScrollToCaret();
            this.ResumeLayout(true);
        }

        private void shellControl1_Load(object sender, EventArgs e)
        {
            // Builds the help text once, when the shell control loads.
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
            helpText = sb.ToString();
        }
        public void ReadMemory()
        {
            // Detach then attach forces a fresh scan before reading.
            if(IsAttached)DetachChain();
            if(!IsAttached)AttachChain();
            // The range dialog provides the target name, start address and length; cancelling
            // either dialog reads nothing.
            FormRange formrange= new FormRange();
            if (formrange.ShowDialog(this) != DialogResult.OK) return;
            SaveFileDialog savedlg = new SaveFileDialog();
            savedlg.Filter = "Binary file(*.bin)|*.bin";
            if (savedlg.ShowDialog(this) != DialogResult.OK) return;
            // ArgObj is set up for a flash0 read with one counted action.
            ArgObj.FileName = savedlg.FileName;
            ArgObj.TargetMCU = formrange.TargetMCU;
            ArgObj.Flash = "flash0";
            ArgObj.StartAddress = formrange.StartAddress;
            ArgObj.Size = formrange.Length;
            ArgObj.CountOfActions = 1;
            ArgObj.IndexOfCurrentAction = 0;
            // The progress cell is written directly, because this runs on the UI thread.
            dgvProgress.Rows[0].Cells[0].Value = 0;
            // The read worker does the dump; Flash "flash0" keeps its completion handler from
            // starting detection.
            backgroundWorker_Read.RunWorkerAsync(ArgObj);
        }
        public void ReadMemoryAsTemp()
        {
            // Reads the description block from flash1 into ModelDescrptionPath, starting at
            // address 0x00100000 and reading 0x400 bytes (1024).
            ArgObj.FileName = mConfig.ModelDescrptionPath;
            ArgObj.TargetMCU = "str911fam46";
            ArgObj.Flash = "flash1";
            ArgObj.StartAddress = "0x00100000";
            // Size and address are strings placed directly into the "set flash dump" command.
            ArgObj.Size = "0x400";
            ArgObj.CountOfActions = 1;
            ArgObj.IndexOfCurrentAction = 0;
            dgvProgress.Rows[0].Cells[0].Value = 0;
            // Leaves when a read is already running; otherwise Flash "flash1" makes the completion
            // start detection and makes the reboot worker rewrite the block later.
            if (backgroundWorker_Read.IsBusy)
            {
                return;
            }

            backgroundWorker_Read.RunWorkerAsync(ArgObj);
        }
        private void bttnVersion_Click(object sender, EventArgs e)
        {
            // Fetches the release list for the selected model and release option and lists every
            // release and version of that model.
            try
            {
                if (!Directory.Exists(mConfig.DefaultXmlPath))
                    Directory.CreateDirectory(mConfig.DefaultXmlPath);
                // A missing selection throws in ToString() here, which the catch below shows in a
                // message box.
                if (DownloadFilefromSelrerex(
                    mConfig.ReleaseXmlName,
                    "C=R&T=" + comboBoxModelList.SelectedItem.ToString() + "&R=" + mConfig.UpdateReleaseOption) != DownloadErrors.OK)
                {
                    return;
                }
                // The old entries are removed only after the download succeeds.
                comboBoxVersion.Items.Clear();
                DisplayStatus(0, string.Format("Success\n\r"), LogLevels.DebugSave);

                mConfig.mXmlDBDoc = new XmlDocument();
                mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
                XmlNode xmlDocElement = mConfig.mXmlDBDoc.DocumentElement;
                XPathNavigator root = xmlDocElement.CreateNavigator();
                if (comboBoxModelList.SelectedItem == null) return;
                // Selects the release nodes whose target attribute equals the selected model.
                XPathNodeIterator nodes = root.Select(mConfig.ReleaseXmlHeader + "[@target='" + comboBoxModelList.SelectedItem.ToString() + "']");
                if (nodes == null || nodes.Count == 0)
                {
                    mConfig.mXmlDBDoc = null;
                    return;
                }
                while (nodes.MoveNext())
                {
                    // Items read "release version"; comboBoxVersion_SelectedIndexChanged takes the
                    // last word as the version.
                    comboBoxVersion.Items.Add(nodes.Current.GetAttribute("release", "") + " " + nodes.Current.GetAttribute("version", ""));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        private void UpdateVersionList()
        {
            XmlNode xmlDocElement;
            XPathNavigator root;
            // Outside manual mode the version list is only cleared.
            if(!checkBoxManual.Checked)
            {
                comboBoxVersion.InvokeIfNeeded(()=> comboBoxVersion.Text = "");
                comboBoxVersion.InvokeIfNeeded(()=> comboBoxVersion.Items.Clear() );
                return;
            }
            try
            {
                if (!Directory.Exists(mConfig.DefaultXmlPath))
                    Directory.CreateDirectory(mConfig.DefaultXmlPath);
                // Downloads the release list for the current model and release option, replacing
                // the previous file.
                if (DownloadFilefromSelrerex(
                    mConfig.ReleaseXmlName, 
                    "C=R&T=" + serialinterface.ModelName + "&R=" + mConfig.UpdateReleaseOption) != DownloadErrors.OK)
                {
                    // A failed download marks the flow finished so that the timer resets the
                    // controls.
                    ArgObj.isFinished = true;
                    return;
                }
                comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Items.Clear());
                DisplayStatus(0, string.Format("Success\n\r"), LogLevels.DebugSave);
                mConfig.mXmlDBDoc = new XmlDocument();
                mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
                xmlDocElement = mConfig.mXmlDBDoc.DocumentElement;
                root = xmlDocElement.CreateNavigator();
                // Selects the release nodes whose target attribute equals the current model name.
                XPathNodeIterator nodes = root.Select(mConfig.ReleaseXmlHeader + "[@target='" + serialinterface.ModelName + "']");
                if (nodes == null || nodes.Count == 0)
                {
                    DisplayStatus(0, string.Format("Error: "+mConfig.UpdateReleaseOption+" Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
                    // With no releases, the loaded document is dropped and the flow ends.
                    mConfig.mXmlDBDoc = null;
                    ArgObj.isFinished = true;
                    return;
                }
                while (nodes.MoveNext())
                {
                    // Each lambda reads nodes.Current when it runs; InvokeIfNeeded appears to run
                    // it before the next MoveNext.
                    comboBoxVersion.InvokeIfNeeded(()=>comboBoxVersion.Items.Add(nodes.Current.GetAttribute("version", "")));
                }
                DisplayStatus(0, string.Format("Select a version for {0} from lists\n\r", serialinterface.ModelName), LogLevels.User);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        private void backgroundWorker_Program_DoWork(object sender, DoWorkEventArgs e)
        {
            // The row to program is fixed when the worker starts.
            ushort index = ArgObj.Index;
            string str;
            // A missing image throws; RunWorkerCompleted still advances the index and sets
            // isFinished, so the timer moves on to the next row.
            if (!File.Exists(dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString()))
            {
                throw new System.IO.FileNotFoundException();
            }
            // The tap at the row's position gives the chip name; a chip with no target entry is
            // taken down the non-CPU branch below.
            string chipname = serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[index].Cells["ColTapPosition"].Value)].ChipName;
            Target target = mConfig.GetTargetInfo(chipname);
            ProgramErrors programResult = ProgramErrors.OK;
            FileXmlInfo fileinfo;

            // The package entry for this row; it is always null in manual mode.
            fileinfo = GetFileinfo(dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString(), ArgObj);
            if (fileinfo != null)
            {
                fileinfo.UpdateVersion();
            }
            // An unchecked row is reported as Completed without being programmed.
            if ((bool)dgvInformation.Rows[index].Cells["ColChecked"].Value == false)
            {
                RefreshdgvInformation(index, "Completed", ArgObj);
                ArgObj.isFinished = true;
                return;
            }

            // Shows the detected version and highlights the row before any command is sent.
            RefreshdgvInformation(index, "Updating",ArgObj);
            // No CPU target: the image is programmed according to its file extension.
            if(target == null)
            {
                string exte = dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();
                // Sent before the file-type branch and reversed by "set jtag gpio 1 1 1" after it.
                str = "set jtag gpio 1 0 0";
                ParseCommand(str.Length, str);
                switch (exte)
                {
                    // "xsvf" and "pof" files both go through "set fpga prog" with the quoted file
                    // path.
                    case "xsvf":
                    if (IsAttached == false) AttachChain();
                        str = "set fpga prog \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\"";
                        programResult = ParseCommand(str.Length, str);
                        break;
                    case "pof":
                        if (IsAttached == false) AttachChain();
                        str = "set fpga prog \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\"";
                        programResult = ParseCommand(str.Length, str);
                        break;
                    // "bit" files try cable names "ftdi_0" to "ftdi_3" in turn until one returns
                    // OK.
                    case "bit":
                        string tapposition = dgvInformation.Rows[index].Cells["ColTapPosition"].Value.ToString();
                        string filename = dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString();
                        // Up to four tries, for example a success on "ftdi_1" ends the loop after
                        // two.
                        for (int i = 0; i < 4; i++)
                        {
                            if (IsAttached == true)
                            {
                                DetachChain();
                            }
                            // The chain is released before each try, because these commands open
                            // their own cable connection.
                            string cablename = "ftdi_" + i.ToString();
                            str = "set xc3sprog -c " + cablename + " -p " + tapposition + " -v \"" + filename +"|w|0|BIT\"";
                            programResult = ParseCommand(str.Length, str);

                            // With SPI flash the loader bitstream "<chip>.loader.bit" from
                            // DefaultXmlPath is written first, then the image.
                            if (serialinterface.IsSPIFLASH == true)
                            {
                                str = "set xc3sprog -c " + cablename + " -p " + tapposition + " -I \""+mConfig.DefaultXmlPath + serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[index].Cells["ColTapPosition"].Value)].ChipName + ".loader.bit" + "\" \"" + filename + "|w|0|BIT\"";
                                programResult = ParseCommand(str.Length, str);
                            }
                            // After a successful write the same "-v" command runs again, and its
                            // result decides whether the loop ends.
                            if (programResult == ProgramErrors.OK)
                            {
                                Thread.Sleep(100);
                                str = "set xc3sprog -c " + cablename + " -p " + tapposition + " -v \"" + filename + "|w|0|BIT\"";
                                programResult = ParseCommand(str.Length, str);                                
                            }
                            if (programResult == ProgramErrors.OK)
                            {
                                break;
                            }
                        }
                        break;
                    // Any other extension fails the row with FPGAFail.
                    default:
                        programResult = ProgramErrors.FPGAFail;
                        break;
                }
                // Sent after every file type, whatever the result.
                str = "set jtag gpio 1 1 1";
                ParseCommand(str.Length, str);
            }
            else
            {
                // CPU path: at most two passes through the init, program, verify and resume
                // sequence.
                int retry = 2;
                Flash fileinfo1=new Flash();

                // 2개의 MPU가 있는가? 
                if (serialinterface.JTAGTaps.Count == 1 && target.name == "lm3sx00")
                {
                    // A single-tap chain whose target has the name tested above gets a different
                    // first gpio command from all other chains.
                    str = "set jtag gpio 1 0 1";
                    ParseCommand(str.Length, str);
                }
                else
                {
                    str = "set jtag gpio 1 0 0";
                    ParseCommand(str.Length, str);
                }
                // The first pass starts with programResult OK, so the reattach step below runs
                // only from the second pass on.
                while (retry-- > 0)
                {
                    // Records that the version-memory target was programmed, so that the
                    // completion handler can start the reboot worker.
                    if(target.name=="str911fam46")
                    {
                        mConfig.IsContainedSTR9 = true;
                    }
                    // Attaches only when the chain is detached; a failed attach shows up as a
                    // failing command below.
                    if (IsAttached == false) AttachChain();

                    // attach success but program fail
                    if (programResult != ProgramErrors.OK)
                    {
                        // Retry pass: rescan the chain and set the JTAG speed to 1000 before
                        // repeating the sequence.
                        DetachChain();
                        AttachChain();
                        str = "set jtag speed 1000";
                        programResult = ParseCommand(str.Length, str);
                        if (programResult != ProgramErrors.OK)
                        {
                            ArgObj.isFinished = true;
                            return;
                        }
                    }
                    rtbLog.InvokeIfNeeded(() => rtbLog.Refresh());
                    rtbLog.InvokeIfNeeded(() => rtbLog.Update());
                    propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
                    propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Update());
                    // Flash bank "flash0" of this target provides the loader and base address used
                    // below.
                    fileinfo1 = mConfig.GetFlashInfo(target.name, "flash0");
                    if (fileinfo1 == null)
                    {
                        ArgObj.isFinished = true;
                        return;
                    }

                    // Each command runs only after the previous one returned OK; a failure falls
                    // through to the next pass.
                    str = "set init";
                    programResult = ParseCommand(str.Length, str);
                    if (programResult == ProgramErrors.OK)
                    {

                        str = "set examine";
                        programResult = ParseCommand(str.Length, str);
                        if (programResult == ProgramErrors.OK)
                        {

                            // Halts "<ColTargetName>.cpu", the target name taken from the devid
                            // prefix.
                            str = "set halt 5 " + dgvInformation.Rows[index].Cells["ColTargetName"].Value.ToString() + ".cpu";
                            programResult = ParseCommand(str.Length, str);
                            if (programResult == ProgramErrors.OK)
                            {
                                // The version-memory target gets an extra "set flash config"
                                // command before programming.
                                if (target.name == "str911fam46")
                                {
                                    str = "set flash config " + fileinfo1.FlashLoader + " 0x100000 0x20000 0x0 0x100000 enable";
                                    programResult = ParseCommand(str.Length, str);
                                }
                                // Erases, unlocks and programs the file at flash0's base address,
                                // passing the row's file type.
                                str = "set flash prog " + target.name + ".cpu erase unlock \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\" " + fileinfo1.Base + " " + dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();
                                programResult = ParseCommand(str.Length, str);
                                if (programResult == ProgramErrors.OK)
                                {
                                    // Verifies the written image against the same file at the same
                                    // address.
                                    str = "set flash verify \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\" " + fileinfo1.Base + " " + dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();
                                    programResult = ParseCommand(str.Length, str);
                                    if (programResult == ProgramErrors.OK)
                                    {
                                        // The gpio setting is restored before the target is
                                        // resumed.
                                        str = "set jtag gpio 1 1 1";
                                        ParseCommand(str.Length, str);

                                        // Resuming at address 0x0 is the last step; only its
                                        // success ends the retry loop.
                                        str = "set resume 0x0";
                                        programResult = ParseCommand(str.Length, str);
                                        if (programResult == ProgramErrors.OK) break;
                                    }
                                }
                            }
                        }
                    }
                }
                // After both passes fail, the row ends here with ColResult still "Updating", so
                // the completion handler counts the run as not fully completed.
                if (programResult != ProgramErrors.OK)
                {
                    ArgObj.isFinished = true;
                    return;
                }

            }
            // Reached after the non-CPU branch and after a successful CPU run; records Completed
            // or Failed for the row.
            if (programResult == ProgramErrors.OK)
            {
                RefreshdgvInformation(index, "Completed", ArgObj);

            }
            else
            {
                RefreshdgvInformation(index, "Failed", ArgObj);
                DisplayStatus(0, "ERROR : Failed to update firmware\n\r", LogLevels.User);
            }
        }

        private void backgroundWorker_Program_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Resets the per-row selections to their defaults before the next row or run.
            ArgObj.modelSelections = ArgumentObj.ModelSelections.DiagSelection;
            ArgObj.dbOptions = ArgumentObj.DBs.WebDB;
            // Advances to the next row; the timer uses the new index to decide whether to program
            // again.
            ArgObj.Index++;
                bool result = true;
                // After the last row, every ColResult must read "Completed" for the run to count
                // as successful.
                if(ArgObj.Index == dgvInformation.Rows.Count)
                {
                    for(int i=0;i< dgvInformation.Rows.Count;i++)
                    {
                        if (dgvInformation.Rows[i].Cells["ColResult"].Value.ToString() != "Completed")
                        {
                            result = false;
                            break;
                        }
                    }
                    // A fully successful run that touched the version-memory target starts the
                    // reboot worker to rewrite the description block and resume.
                    if(result && mConfig.IsContainedSTR9)
                    {
                        mConfig.IsContainedSTR9 = false;
                        backgroundWorker_Reboot.RunWorkerAsync();
                    }
                }
                // result stays true before the last row, so the error is shown only after a final
                // check fails.
                if (result == false)
                {
                    DisplayStatus(0,"ERROR : Failed to update firmware\r", LogLevels.User);
                }
            // Always set, so the timer handles the next step whatever the outcome.
            ArgObj.isFinished = true;
        }

        private void backgroundWorker_Detect_DoWork(object sender, DoWorkEventArgs e)
        {
            // Detection always starts at 115200 baud.
            serialinterface.BaudRate = 115200;
            // After a flash1 read the model already comes from the description block, so detection
            // itself is skipped.
            if (ArgObj.Flash == "flash1")
            {
                ArgObj.isFinished = true;
                e.Result = ArgObj;
                return;
            }
            // Only detection-based selection talks to the target; manual selection passes ArgObj
            // through unchanged.
            if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
            {
                // Locks the controls; this call goes through InvokeIfNeeded because it runs on the
                // worker thread.
                ActivateControl(false);
                ushort index = 0;
                // microISP 초기화
                ParserErrors ret = ParserErrors.ErrorOK;
                    // First round: up to two debugger entries at 115200, 100 ms apart.
                    for (index = 0; index < ENTER_DEBUGGER_RETRY; index++)
                    {
                        ret = serialinterface.EnterDebugger();
                        Thread.Sleep(100);
                        if (ret == ParserErrors.ErrorOK)
                        {
                            break;
                        }
                    }
                // When both attempts fail, the port is reopened at 38400 and two more entries are
                // tried.
                if (index == ENTER_DEBUGGER_RETRY)
                {
                    serialinterface.Close();
                    DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
                    // The lower rate is set before the UART is reopened so that the port opens at
                    // that rate.
                    serialinterface.BaudRate = 38400;
                    if (serialinterface.InitializeUART() == FTDI.FT_STATUS.FT_OK)
                    {
                        DisplayStatus(0, "Serial COM port opened\n\r", LogLevels.DebugSave);
                    }
                    for (index = 0; index < ENTER_DEBUGGER_RETRY; index++)
                    {
                        ret = serialinterface.EnterDebugger();
                        Thread.Sleep(100);
                        if (ret == ParserErrors.ErrorOK)
                        {
                            break;
                        }
                    }
                }
                // A final round always runs at whatever rate is now set; only its result decides
                // what follows.
                for (index = 0; index < ENTER_DEBUGGER_RETRY; index++)
                {
                    ret = serialinterface.EnterDebugger();
                    Thread.Sleep(100);
                    if (ret == ParserErrors.ErrorOK)
                    {
                        break;
                    }
                }
                // Manual selection is needed only when the last attempt timed out and all attempts
                // were used; any other error goes on to version parsing.
                if (ret == ParserErrors.ErrorTimeOut && index == ENTER_DEBUGGER_RETRY)
                {
                    ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                }
                else
                {
                    // Reads the version with "ver\r", up to two tries with no delay between them.
                    for (index = 0; index < PARSE_VERSION_RETRY; index++)
                    {
                        ret = serialinterface.ParseVersion("ver\r");
                        if (ret == ParserErrors.ErrorOK)
                        {
                            break;
                        }
                        Thread.Sleep(0);
                    }
                    // Failing to read the version requests manual selection, but the model lookup
                    // below still runs and can set DiagSelection again.
                    if ( ret == ParserErrors.ErrorTimeOut || index == PARSE_VERSION_RETRY)
                    {
                        ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                    }
                    else if(ret==ParserErrors.ErrorOK)
                    {
                        // After a good version read, "ccm\r" is sent and parsed as well; its
                        // result is not checked.
                        ret = serialinterface.ParseGammaVersion("ccm\r");
                    }

                    // A "Nup" title chooses the model file by OEM; other titles always use the
                    // base model file.
                    switch (Text.Split(' ')[0])
                    {
                        case "Nup":
                            switch (serialinterface.OEM)
                            {
                                // For this OEM option no lookup runs, so the model name and
                                // selection keep their values.
                                case OemOptions.sony:
                                    break;
                                case OemOptions.dravonix:
                                    serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName, mConfig.mModelList);
                                    ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                    break;
                                case OemOptions.ixrino:
                                    serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName, mConfig.mModelList);
                                    ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                    break;
                                case OemOptions.ralrerio:
                                    serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName, mConfig.mModelList);
                                    ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                    break;
                                case OemOptions.velvito:
                                    serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName, mConfig.mModelList);
                                    ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                    break;
                                case OemOptions.dormelor:
                                // Unlisted OEMs, and the one listed with this default case, use
                                // the base model file.
                                default:
                                    serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
                                    ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                    break;
                            }
                            break;
                        // The model name is found from the detected data and the model list; a
                        // null name requests manual selection.
                        default:
                            serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
                            ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                            break;
                    }

                }
            }
            // The shared object is returned as the result for the completion handler.
            e.Result = ArgObj;
        }

        private void backgroundWorker_Detect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A detected model rebuilds the model list, unless manual mode is on.
            if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
            {
                mConfig.IsModelChanged = true;
                UpdateModelList(!checkBoxManual.Checked);
            }

            // Checks that the model and its package and device data exist in the databases.
            QueryErrors ret = QueryModel();
            // Detection failed and no model is set: the user is asked to pick one, and the flow
            // ends.
            if (ret == QueryErrors.DETECTError && ArgObj.modelSelections == ArgumentObj.ModelSelections.NeedManualSelection )
            {
                DisplayStatus(0, "Failed to detect model, please select your model manually.\n\r", LogLevels.User);
                MessageBox.Show("Select model manually from the list.");
                ActivateControl(true);
                bttnUpdate.Enabled = true;
                ArgObj.isFinished = true;
                this.Cursor = Cursors.Default;
                return;
            }

            // Database problems end the flow with a warning and the update button enabled again.
            if (ret == QueryErrors.DBException)
            {
                DisplayStatus(0, "Warning: Not available model.\n\r", LogLevels.User);
                IsRun = false;
                bttnUpdate.Enabled = true;
                ArgObj.isFinished = true;
                this.Cursor = Cursors.Default;
                return;
            }
            // The table is rebuilt from scratch by CheckUpdate after extraction.
            ClearFileListTable();

            // A null name means no package exists for this model and release option.
            string packagefilename = GetPackageName();

            if (packagefilename == null)
            {
                IsRun = false;
                bttnUpdate.Enabled = true;
                this.Cursor = Cursors.Default;
                ArgObj.isFinished = true;
                return;
            }
            // A version picked by the user replaces the package file name, and every file's
            // LatestVersion is reset.
            if (isConfirmed)
            {
                ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.name = selectedPackage;
                for (int i = 0; i < ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList.Count; i++)
                {
                    ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion = new VersionInfo();
                }
                // Update 기록이 남지 않도록 변경
                // 다른 버전으로 강제 덮어쓸 시 LaestVersion = "0.0.0.0" 처리
            }

            // Handlers are detached so that setting the combo texts here does not start a model or
            // version change.
            comboBoxModelList.SelectedIndexChanged -= new EventHandler(comboBoxModelList_SelectedIndexChanged);
            comboBoxVersion.SelectedIndexChanged -= new EventHandler(comboBoxVersion_SelectedIndexChanged);
            comboBoxModelList.Text = serialinterface.ModelName;
            comboBoxVersion.Items.Add(((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version);
            comboBoxVersion.Text = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version;
            comboBoxModelList.SelectedIndexChanged += new EventHandler(comboBoxModelList_SelectedIndexChanged);
            comboBoxVersion.SelectedIndexChanged += new EventHandler(comboBoxVersion_SelectedIndexChanged);
            // The version choice applies to one run only.
            isConfirmed = false;
            // GetPackageName runs again here; downloading happens only online when the package
            // file is not yet stored locally.
            if (!mConfig.IsLocalUpdate && !File.Exists(mConfig.DefaultXmlPath + GetPackageName()))
            {
                // Starts the asynchronous download and returns; webClient_DownloadFileCompleted
                // verifies the file and starts extraction.
                if (!DownloadPackages(GetPackageName()))
                {
                    DisplayStatus(0, "Check Internet connection. Anyway, local binary file will be used\n\r", LogLevels.User);
                    DialogResult dlgResult = MessageBox.Show("인터넷이 연결되어 있지 않습니다. 종료 하시려면 'Abort',재시도 하시려면 'Retry', 인터넷을 사용 하지 않고 특정 배포 패키지를 사용하시려면 'Ignore'를 선택 하세요. , ", this.ProductName, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Asterisk);
                    if (dlgResult == DialogResult.Abort)
                    {
                        this.Cursor = Cursors.Default;
                        ArgObj.isFinished=true;
                        return;
                    }
                    else if (dlgResult == DialogResult.Retry)
                    {
                        mConfig.IsLocalUpdate = false;
                    }
                    else if (dlgResult == DialogResult.Ignore)
                    {
                        return;
                    }
                }
                else
                {
                    this.Cursor = Cursors.Default;
                    return;
                }
            }
            else
            {
                // Leaves when extraction is already running; otherwise the stored package is
                // extracted directly.
                if (backgroundWorker_Extraction.IsBusy)
                {
                    return;
                }

                // Starts extraction with the shared ArgObj.
                backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
            }
        }

        private void backgroundWorker_Extraction_DoWork(object sender, DoWorkEventArgs e)
        {
            // The package name is resolved on the worker thread, which also refreshes the device
            // information.
            string filename = GetPackageName();
            try
            {
                // Local update skips verification and extraction, leaving ExtractionStatus at its
                // previous value.
                if (!mConfig.IsLocalUpdate)
                {
                    // VerifyZipfile also records each file's extracted path and version in the
                    // package list.
                    ZipErrors err = VerifyZipfile(filename);
                    switch (err)
                    {
                        case ZipErrors.OK:
                        {
                                DisplayStatus(0,string.Format("Extracting {0}...", filename), LogLevels.User);
                                // Runs nz.exe again in extract mode with the startup folder as
                                // working directory; standard output is not redirected here, so
                                // waiting for exit alone is enough.
                                Process currentProcess = new Process();
                                currentProcess.StartInfo.UseShellExecute = false;
                                currentProcess.StartInfo.FileName = Application.StartupPath + "\\" + "nz.exe";
                                currentProcess.StartInfo.CreateNoWindow = true;
                                currentProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                                currentProcess.StartInfo.WorkingDirectory = Application.StartupPath;
                                currentProcess.StartInfo.Arguments = "x -y -otemp \"" + Path.Combine(Application.StartupPath, mConfig.DefaultXmlPath + filename) + "\"";
                                currentProcess.Start();
                                // Blocks the worker until the tool has finished.
                                currentProcess.WaitForExit();
                                // Refresh the current process property values.
                                currentProcess.Refresh();
                                Thread.Sleep(2000);
                                DisplayStatus(0, string.Format("{0}\n\r", (ZipErrors)currentProcess.ExitCode), LogLevels.User);
                                // Extraction counts as OK even if the extract run itself returned
                                // an error code, which is only displayed.
                                ArgObj.ExtractionStatus = ZipErrors.OK;
                        }
                            break;
                        // A fatal archive error deletes the package and marks the stored XML as
                        // missing, so the next update downloads everything again.
                        case ZipErrors.ErrorFatal:
                            DisplayStatus(0, string.Format("Zip Error code:{0}\n\r", err.ToString()), LogLevels.DebugSave);
                            mConfig.IsLocalUpdate = false;
                            mConfig.IsExistXML = false;
                            if (File.Exists(mConfig.DefaultXmlPath + filename))
                            {
                                File.Delete(mConfig.DefaultXmlPath + filename);
                            }
                            ArgObj.ExtractionStatus = ZipErrors.ErrorFatal;
                            break;
                        // Other verification results, including UserStop from an incompatible
                        // package, end the flow through the Unknown status.
                        default:
                            DisplayStatus(0, string.Format("Zip Error code:{0}\n\r", err.ToString()), LogLevels.DebugSave);
                            ArgObj.ExtractionStatus = ZipErrors.Unknown;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ExtractFiles:"+filename, ex);
            }
            // The shared object is returned for the completion handler.
            e.Result = ArgObj;

        }

        private void backgroundWorker_Extraction_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Programming continues only when the worker did not throw and extraction ended OK.
            if (e.Error == null && ArgObj.ExtractionStatus == ZipErrors.OK )
            {
                // A missing extracted file makes CheckUpdate fail; the package is then deleted and
                // the error reported.
                if (!CheckUpdate(ArgObj))
                {
                    DisplayStatus(0,"Corruption detected. Cleaned up. Please, try again.\n\r", LogLevels.User);
                    System.IO.File.Delete(mConfig.DefaultXmlPath + GetPackageName());
                    ReportErrors();
                    // Index equal to the row count sends the timer straight to its reset branch.
                    ArgObj.Index = (ushort)dgvInformation.Rows.Count;
                    ArgObj.isFinished = true;
                    return;
                }
                // Counts the actions, asks for confirmation and starts programming.
                ProgramAuto(ArgObj);
            }
            else
            {
                // Any failure ends the flow; the timer then resets the controls.
                ArgObj.isFinished = true;
            }
        }

        private void backgroundWorker_Read_DoWork(object sender, DoWorkEventArgs e)
        {
            string str;
            #region XC3S200ANFT256

            // Three fixed loader bitstream names read an FPGA back through the loader, each with
            // its own fixed "-p" value; any other name is a CPU flash dump.
            if (ArgObj.TargetMCU == "xc3s200anft256.loader.bit")
            {
                str = "set xc3sprog -c ftdi -p 5 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ParseCommand(str.Length, str);
                MessageBox.Show("Read back is completed");
            }
            #endregion

            #region xc6slx25t3csg324c.loader.bit
            else if (ArgObj.TargetMCU == "xc6slx25t3csg324c.loader.bit")
            {
                str = "set xc3sprog -c ftdi -p 4 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ParseCommand(str.Length, str);
                MessageBox.Show("Read back is completed");
            }
            #endregion
            #region xc6slx150t3fgg676c.loader.bit
            else if (ArgObj.TargetMCU == "xc6slx150t3fgg676c.loader.bit")
            {
                str = "set xc3sprog -c ftdi -p 0 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ParseCommand(str.Length, str);
                MessageBox.Show("Read back is completed");
            }
            #endregion
            else
            {
                #region flash0
                // CPU read: init, examine, halt, dump the range to the file, resume; no command
                // result is checked.
                str = "set init";
                ParseCommand(str.Length, str);

                str = "set examine";
                ParseCommand(str.Length, str);
                str = "set halt 5 " + ArgObj.TargetMCU + ".cpu";
                ParseCommand(str.Length, str);

                // Start address and size are passed as given, so hexadecimal strings such as
                // "0x400" reach the DLL unchanged.
                str = "set flash dump " + ArgObj.TargetMCU + ".cpu \"" + ArgObj.FileName + "\" " + ArgObj.StartAddress + " " + ArgObj.Size;
                ParseCommand(str.Length, str);
                str = "set resume";
                ParseCommand(str.Length, str);
                #endregion
            }
            // After a flash1 read in detection mode, the model, release and per-device versions
            // come from the description block.
            if (ArgObj.Flash == "flash1" && ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
            {
                // mConfig parses the dumped block; the model name read from it may be null.
                serialinterface.description = mConfig.GetDescriptionFromFlashBank1();
                serialinterface.ModelName = mConfig.GetDetectedModelName();
                serialinterface.release = mConfig.GetDetectedRelease();
                if (serialinterface.ProductInfo != null)
                {
                    serialinterface.ProductInfo.Clear();
                }
                // One ProductInfo entry is added for each device listed in the block.
                int count = mConfig.GetDetectedDeivceCount();
                for (int i = 0; i < count; i++)
                {
                    DeviceInfo productInfo = new DeviceInfo();
                    String devName = mConfig.GetDetectedDevice(i);
                    VersionInfo Vertemp = mConfig.GetDetectedVersion(devName);
                    // AbsPos is 1-based, so a device with AbsPos 1 updates JTAGTaps[0].
                    serialinterface.JTAGTaps[Vertemp.AbsPos - 1].PackageID = devName;
                    serialinterface.JTAGTaps[Vertemp.AbsPos - 1].Version = Vertemp.ToString();
                    productInfo.ID = devName;
                    productInfo.Version = Vertemp;
                    serialinterface.ProductInfo.Add(productInfo);
                }
                // With no model name in the block the user must pick the model.
                if (serialinterface.ModelName == null)
                {
                    ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                }
            }
            // Returned so that the completion handler can read Flash from it.
            e.Result = ArgObj;
        }
        private void backgroundWorker_xc3sprog_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs the stored shell command text as one DLL command.
            string str = (e.Argument as ArgumentObj).ShellCommand;
            ParseCommand(str.Length, str);

        }
        private void backgroundWorker_Reboot_DoWork(object sender, DoWorkEventArgs e)
        {
            // Attaches only if the chain is not already attached.
            if (IsAttached == false)
            {
                AttachChain();
            }
            ProgramErrors ret;
            string str;
            // Target data for the version-memory chip; the flash1 base address is used for the
            // description write.
            Target target = mConfig.GetTargetInfo("str911fam46");
            Flash fileinfo = mConfig.GetFlashInfo("str911fam46", "flash1");
            str = "set init";
            ret = ParseCommand(str.Length, str);
            if (ret != ProgramErrors.OK)
            {
                return;
            }
            str = "set examine";
            ret = ParseCommand(str.Length, str);
            if (ret != ProgramErrors.OK)
            {
                return;
            }
            str = "set halt 5 " + target.name + ".cpu";
            ret = ParseCommand(str.Length, str);
            if (ret != ProgramErrors.OK)
            {
                return;
            }

            // Only after a flash1 read (ReadMemoryAsTemp) is the description block changed here;
            // otherwise the target is just resumed.
            if (ArgObj.Flash == "flash1")
            {
                switch (ArgObj.modes)
                {
                    // Manual runs erase the flash1 range given by "0 1" instead of writing a new
                    // block.
                    case UpdateOptions.Manual:
                        str = "set flash erase " + target.name + ".flash1 0 1";
                        ret = ParseCommand(str.Length, str);
                        break;
                    // Auto runs rebuild the description file and program it at flash1's base
                    // address.
                    default:
                        ProgramVersion();
                        str = "set flash prog " + target.name + ".cpu erase unlock \"" + mConfig.ModelTempDescrptionPath + "\" " + fileinfo.Base + " bin";
                        ret = ParseCommand(str.Length, str);
                        break;
                }
            }
            // Resumes the target even when the description write failed.
            str = "set resume";
            ret = ParseCommand(str.Length, str);
            // Elapsed time is measured from ReferenceStartTime, which is set when programming
            // started.
            DateTime end = DateTime.Now;
            TimeSpan span = end - ReferenceStartTime;
            DisplayStatus(0, string.Format("Total elapsed time: {0}seconds\n\r", span.TotalSeconds), LogLevels.User);
            // Stops the icon spinning; the timer already reset the controls when the last row
            // finished.
            IsRun = false;
            // Reopens the serial port at the end; the result is not checked.
            serialinterface.InitializeUART();
        }

        private void backgroundWorker_Read_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result is the shared ArgObj set by the read worker.
            ArgumentObj argObj = e.Result as ArgumentObj;
            // A flash1 read continues into detection, which skips its own work and then queries
            // and extracts the package.
            if (argObj.Flash == "flash1")
            {
                // Leaves when detection is already running.
                if (backgroundWorker_Detect.IsBusy)
                {
                    return;
                }
                backgroundWorker_Detect.RunWorkerAsync(argObj);
            }
        }
    }
}
