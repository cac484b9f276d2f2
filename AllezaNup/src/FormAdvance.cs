/*
 * Updates firmware on boards reached through a USB adapter and a JTAG chain. It downloads the
 * package, model, device and release XML from a web server and identifies the attached model over
 * the serial debugger. It then fetches and extracts the matching firmware archive and programs
 * each listed image by sending text commands to a native library. The work runs on
 * BackgroundWorkers chained through their completion handlers: detect, an optional asynchronous
 * package download, extraction, programming one grid row per run, and a final reboot step. A UI
 * timer either starts the next row or resets the form whenever a step sets ArgObj.isFinished, and
 * ArgObj, mConfig and serialinterface are shared by all of these steps and the UI thread. A
 * separate thread polls the serial buffer and renders the decoded terminal characters into rtbLog,
 * and a shell control sends typed commands to the debugger, the native library or internal
 * handlers.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Collections;
using System.Linq;
using System.Text;
using System.Resources;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Net;

using FTD2XX_NET; 
using Alleza;
using Alleza.ThreadSafe;
using Alleza.util.ANSI;
using Alleza.UILibrary;

namespace Alleza.Nup
{
    public partial class FormAdvance : Form,
        IJTAGRescan,
        IOpenable,
        IProgramable,
        ISetAutomode,
        ISetManualmode,
        IRead
    {
        #region Enum
        /// <summary>
        /// Results of the XML downloads. The download methods here return only OK or WebException
        /// and wrap every other failure in a thrown Exception, so the remaining members are not
        /// produced by this code.
        /// </summary>
        public enum DownloadErrors
        {
            OK = 0,
            FileNotFoundException = 1,
            ArgumentOutOfRangeException = 2,
            WebException = 3,
            Exception = 0xff,
        };
        /// <summary>
        /// Result of QueryModel. DBException means a lookup failed or there is no model candidate
        /// at all, and DETECTError means there are candidates but no detected model name.
        /// QueryModel never returns MANUAL_OK.
        /// </summary>
        public enum QueryErrors
        {
            OK = 0x00,
            DBException = 0x01,
            DETECTError = 0x02,
            MANUAL_OK = 0x03,
        }
        /// <summary>
        /// Return type of the native ParseCommand, so the negative members mirror the library's
        /// JTAG error codes and zero is success. A native value with no member still arrives as a
        /// plain number. Every programming step compares the result against OK, which has the value
        /// 0.
        /// </summary>
        public enum ProgramErrors
        {
            ERROR_JTAG_INIT_FAILED = -100,
            ERROR_JTAG_INVALID_INTERFACE = -101,
            ERROR_JTAG_NOT_IMPLEMENTED = -102,
            ERROR_JTAG_TRST_ASSERTED = -103,
            ERROR_JTAG_QUEUE_FAILED = -104,
            ERROR_JTAG_NOT_STABLE_STATE = -105,
            ERROR_JTAG_DEVICE_ERROR = -107,
            ERROR_JTAG_STATE_INVALID = -108,
            ERROR_JTAG_TRANSITION_INVALID = -109,
            ERROR_JTAG_INIT_SOFT_FAIL = -110,
            ERROR_JTAG_CONNECTION_FAIL = -111,
            OK = 0x00,
            UserCancel = 0x01,
            FPGAFail = 0x02,
            MCUFail = 0x03,
            TargetNotDefined = 0x04,
            FlashBankNotDefined = 0x05,
            UNKNOWN = 0xff,
        };
        /// <summary>
        /// Same members as ArgumentObj.ModelSelections but a separate type. ArgObj stores the
        /// nested type, so the two cannot be mixed without a cast.
        /// </summary>
        public enum ModelSelections
        {
            DiagSelection = 0x00,
            NeedManualSelection = 0x01,
            ManualSelction = 0x02,
        }
        /// <summary>
        /// Same members as ArgumentObj.DBs but a separate type. ArgObj.dbOptions uses the nested
        /// one.
        /// </summary>
        public enum DBs
        {
            localDB = 0x00,
            WebDB = 0x01,
        }
        /// <summary>
        /// Exit codes of the external archiver, cast straight from Process.ExitCode. A code with no
        /// member formats as its number in string.Format. VerifyZipfile also returns UserStop
        /// itself when some package file gets no version from the archive.
        /// </summary>
        public enum ZipErrors
        {
            OK = 0x00,
            Warning = 0x01,
            ErrorFatal = 0x02,
            Command = 0x07,
            Memory = 0x08,
            UserStop = 0xff,
            Unknown = 0x63,
        }
        /// <summary>
        /// Stored in ArgObj.modes. Auto lets RefreshdgvInformation and GetFileinfo look up the
        /// package file list, while Manual makes them skip it. In Manual mode the reboot step
        /// erases the flash1 bank instead of writing a description to it.
        /// </summary>
        public enum UpdateOptions
        {
            Auto = 0x00,
            Manual = 0x01,
        }
        /// <summary>
        /// Routing levels for DisplayStatus. Progress_Info_DebugSave equals DebugSave | Progress as
        /// a number, but it is handled as a case of its own that also sets the status text. Default
        /// matches no case, so a message at that level goes nowhere.
        /// </summary>
        public enum LogLevels
        {
            DebugSave = 0x01,
            Progress = 0x02,
            Progress_Info_DebugSave = 0x03,
            User = 0x04,
            Default = 0xff,
        }

        #endregion

        #region Delegates
        /// <summary>
        /// The two callbacks passed to the native library are instances of CallBackPrintLogForDll
        /// and CallBackPrintLogForWriteFlash, and the library calls them from its own code.
        /// </summary>
        public delegate void CallBackActivateControl(bool state);
        public delegate void CallBackCheckedVersion(bool bReceive);
        public delegate void CallBackDisplayStatus(string msg);
        public delegate void CallBackParseTerminal(ArrayList charset);
        public delegate void CallBackPrintLog(int value, string msg, LogLevels levels);
        /// <summary>
        /// Signature of the native log hook: a private pointer, source file, line, function and
        /// message. A null message is handled as a request to clear the log view.
        /// </summary>
        public delegate void CallBackPrintLogForDll(IntPtr priv, string file, int line, string function, string msg);
        /// <summary>
        /// Signature of the flash-write progress hook. CallBackFlashWrite treats pg as a 0–100
        /// percent for the current action and takes exactly 100 as that action's end.
        /// </summary>
        public delegate void CallBackPrintLogForWriteFlash(int pg, string msg);
        public delegate void CallBackRefreshControl(int row, string result);
        #endregion

        #region Pin structures
        /// <summary>
        /// Two flags per pin, direction and level, for four pins. The FTH structures below have the
        /// same layout for eight pins.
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
        /// Level-only flags for the same four pins.
        /// </summary>
        public struct FTC_LOW_HIGH_PINS
        {
            public bool bPin0LowHighState;
            public bool bPin1LowHighState;
            public bool bPin2LowHighState;
            public bool bPin3LowHighState;
        }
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
        #endregion

        #region 상수
        /// <summary>
        /// The single shared job record. UI handlers, every BackgroundWorker and the icon timer all
        /// read and write this one instance. Workers receive it as their argument but mostly use
        /// the field directly. Index is the dgvInformation row being processed, and isFinished is
        /// the hand-off flag the timer watches.
        /// </summary>
        public ArgumentObj ArgObj = new ArgumentObj();
        /// <summary>
        /// XML-backed configuration: paths, server address, the model, package, device and flash
        /// lookups, and flags such as IsLocalUpdate and IsContainedSTR9 that steer the later steps.
        /// </summary>
        public ConfigXml mConfig = new ConfigXml();
        /// <summary>
        /// Holds the adapter, UART and JTAG state, the scanned taps and the current model name. In
        /// debug mode it is also the property grid's object, so edits to it come back through
        /// propertyGridNup_PropertyValueChanged.
        /// </summary>
        public SerialInterface serialinterface = new SerialInterface();
        public bool detailenable = true;
        public int previouslenght;

        /// <summary>
        /// Attempts per EnterDebugger round. The loops count up to this value, so a counter equal
        /// to it after a loop means every attempt failed: with 2, the counter reads 2 only when
        /// neither try returned ErrorOK.
        /// </summary>
        const ushort ENTER_DEBUGGER_RETRY = 0x2;
        /// <summary>
        /// Attempts for the "ver" query in the detect worker. The same counter rule applies as for
        /// ENTER_DEBUGGER_RETRY.
        /// </summary>
        const byte PARSE_VERSION_RETRY = 0x2;
        /// <summary>
        /// Win32 edit-control message that sets tab stops; SetTabSize sends it to rtbLog.
        /// </summary>
        const int EM_SETTABSTOPS = 0x00CB;
        #endregion

        #region 변수
        /// <summary>
        /// Decides whether InitOutLog clears the log and turns native verbosity off. Load runs it
        /// once with true and then sets it to false. The first Update click or manual check
        /// therefore skips the reset and sets the flag to true, and every later one resets again.
        /// </summary>
        static bool FirstIssued = false;
        /// <summary>
        /// Set from the constructor argument. In Load it decides whether the property grid and log
        /// view are shown.
        /// </summary>
        bool mIsDebugMode;//디버그 상태,시리얼 상태 확인
        /// <summary>
        /// True while a detect or update runs. The timer rotates the busy icon only while it is
        /// set, and ActivateControl sets and clears it.
        /// </summary>
        bool IsRun;

        /// <summary>
        /// Log writer opened in Load. Log flushes after every line, and FormClosing closes the
        /// writer only after DetachChain has written its last lines.
        /// </summary>
        public StreamWriter mErrorReport;//로그 파일 객체
        /// <summary>
        /// Fields fall into three groups: the read-back job (FileName, TargetMCU, Flash,
        /// StartAddress, Size), progress counting (CountOfActions, IndexOfCurrentAction, Index) and
        /// flow flags. Flash also steers later steps. "flash1" makes the detect worker skip serial
        /// detection, makes the read worker parse the dump as a model description, and makes the
        /// reboot worker write or erase that bank.
        /// </summary>
        public class ArgumentObj
        {
            public string ShellCommand;//쉘 커맨드
            public string FileName;//파일 이름
            public string TargetMCU;//타겟 이름
            public string Flash;//플래시뱅크
            public string StartAddress;
            public string Size;
            public ushort Index;//dgvInformation의 인덱스
            /// <summary>
            /// Weighted number of progress segments for the whole update. Each segment spans 100
            /// units in CallBackFlashWrite, and ProgramAuto and ProgramManual compute the count.
            /// </summary>
            public int CountOfActions;//수행하는 횟수
            /// <summary>
            /// Number of segments already finished. It goes up by one each time the native progress
            /// hook reports exactly 100.
            /// </summary>
            public int IndexOfCurrentAction;//현재 수행한 횟수
            /// <summary>
            /// Set by any step that ends a stage. timerForIcon_Tick consumes it, clears it, and
            /// then either starts the next row or resets the form.
            /// </summary>
            public bool isFinished = false;//파일 업데이트 완료 및 옵션 창 열기
            /// <summary>
            /// Set by the extraction worker. Only OK lets the extraction completion go on to
            /// CheckUpdate and programming.
            /// </summary>
            public ZipErrors ExtractionStatus;//압축해제 여부 결과
            public UpdateOptions modes;//자동/수동 모드 결정
            /******디티텍트 상황*********/
            public DBs dbOptions = DBs.WebDB;//로컬 또는 웹서버
            /// <summary>
            /// ManualSelction comes from the manual check box. The detect and read workers change
            /// DiagSelection to NeedManualSelection when the board cannot be identified, and each
            /// finished program run sets it back to DiagSelection.
            /// </summary>
            public ModelSelections modelSelections = ModelSelections.DiagSelection;//모델 선택 결과

            public enum DBs
            {
                localDB = 0x00,
                WebDB = 0x01,
            }
            public enum ModelSelections
            {
                DiagSelection = 0x00,
                NeedManualSelection = 0x01,
                ManualSelction = 0x02,
            }
        }

        /*****다이나믹 모드 IsAttchh상태 유지*****/
        bool IsAttached = false;
        /*****업데이트 종료 시간*****/
        DateTime ReferenceStartTime;
        /// <summary>
        /// Kept in a field so the delegate handed to native code stays referenced while the library
        /// may call it. A delegate the garbage collector reclaims would leave the native side
        /// holding a dead function pointer.
        /// </summary>
        CallBackPrintLogForDll mPrintLogForDLL;//dll의 디버깅 로그 콜백 객체
        /// <summary>
        /// Kept for the same lifetime reason; this is the progress hook passed to
        /// AddProgressCallback.
        /// </summary>
        CallBackPrintLogForWriteFlash mPrintLogForWriteFlash;//대그래스 창의 진행률 표시줄 콜백 객체

        /// <summary>
        /// Runs PollMessage, which never returns. FormClosing aborts it and then joins it.
        /// </summary>
        Thread mTerminalthread;
        bool mProgramAutoMode;
        /// <summary>
        /// Chooses how Open treats the picked files. In auto mode they become package entries and
        /// grid rows; otherwise they go to the property grid's file list. SetAutomode and
        /// SetManualmode set it.
        /// </summary>
        public bool ProgarmAutoMode
        {
            get { return mProgramAutoMode; }
            set { mProgramAutoMode = value; }
        }

        /// <summary>
        /// Set when a release version is chosen in comboBoxVersion. The detect completion then
        /// forces selectedPackage as the package to fetch and clears this flag again.
        /// </summary>
        public bool isConfirmed = false;//어쩔수 없이 선택한 패키지 강제 설정
        /// <summary>
        /// Package file name taken after the last '/' of the chosen release's filename attribute.
        /// </summary>
        string selectedPackage;

        /// <summary>
        /// Built in shellControl1_Load and printed into rtbLog by the "help" shell command.
        /// </summary>
        string helpText;
        #endregion

        #region DLL fuction
        /// <summary>
        /// The library keeps the registered delegate and calls it for every log line. Cdecl matches
        /// how its exports are declared.
        /// </summary>
        [DllImport("NSOpenOCD.dll", EntryPoint = "AddLogCallback", CallingConvention = CallingConvention.Cdecl)]
        static extern void AddLogCallback(CallBackPrintLogForDll callback);

        [DllImport("NSOpenOCD.dll", EntryPoint = "RemoveLogCallback", CallingConvention = CallingConvention.Cdecl)]
        static extern void RemoveLogCallback(CallBackPrintLogForDll callback);

        /// <summary>
        /// Sends one text command to the native library. Every caller passes the command's
        /// character count as argc, and the reply is a ProgramErrors code. All JTAG, flash, FPGA
        /// and readback work goes through this entry.
        /// </summary>
        [DllImport("NSOpenOCD.dll", EntryPoint = "ParseCommand", CallingConvention = CallingConvention.Cdecl)]
        static extern ProgramErrors ParseCommand(int argc,
            string args);

        /// <summary>
        /// Number of taps found by the last "set tap scan".
        /// </summary>
        [DllImport("NSOpenOCD.dll", EntryPoint = "GetTapCount", CallingConvention = CallingConvention.Cdecl)]
        static extern int GetTapCount();

        /// <summary>
        /// Returns a native pointer to the tap at a zero-based chain position. BuildTap and
        /// BuildTarget turn it into a jtag_tap with jtag_tap.ptrTojtag_tap.
        /// </summary>
        [DllImport("NSOpenOCD.dll", EntryPoint = "GetTapbyPos", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetTapbyPos(int pos);

        [DllImport("NSOpenOCD.dll", EntryPoint = "GetTapbyDottedName", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetTapbyDottedName(int pos);

        /// <summary>
        /// Registers the flash-write progress hook. The returned pointer is not stored.
        /// </summary>
        [DllImport("NSOpenOCD.dll", EntryPoint = "AddProgressCallback", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr AddProgressCallback(CallBackPrintLogForWriteFlash callback);


        /// <summary>
        /// Two SendMessage overloads. The int[] one marshals the tab-stop array used by SetTabSize.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int[] lParam);

        /// <summary>
        /// Win32 check for an Internet connection. Description receives connection flags, which the
        /// offline warning prints in hex.
        /// </summary>
        [DllImport("wininet.dll")]
        static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        #endregion
        #region NS6470Constructors
        /// <summary>
        /// 생성자
        /// </summary>
        public FormAdvance(string mode)
        {
            // SetTabSize needs rtbLog's window handle, so the designer controls must be created
            // first.
            InitializeComponent();
            this.SetTabSize(8);
            // Only the exact string "debug" turns debug mode on; any other value, including null,
            // leaves it off.
            if (mode == "debug")
                IsDebugMode = true;
        }
        #endregion

        #region FormAdvance_Load
        /// <summary>
        /// 프로그램 시작 시 qurey를 실행한다.
        /// </summary>
        /// 
        private void FormAdvance_Load(object sender, EventArgs e)
        {
            string[] delimiter = { ".", " " };
            string[] version = ProductVersion.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);
            this.Text += " Ver" + version[0] + "." + version[1] + "." + version[2];

            comboBoxVersion.Enabled = false;
            comboBoxModelList.Enabled = false;
            checkBoxManual.Enabled = true;

            this.Size = this.MaximumSize;

            // The OEM comes from the title's first word. The model header XPath below is built
            // from it, so the OEM must be set first.
            this.serialinterface.SetOEM(this.Text.Split(' ')[0]);
            // Size has just been set to MaximumSize, so this toggle starts the form collapsed to
            // MinimumSize with the detail row hidden.
            bttnDetail_Click(sender, e);

            // Name for the main MCU chip. VerifyZipfile maps archive entries tagged "MCU" to this
            // same name.
            this.serialinterface.mMainMCU = "str911fam46_cpu";
            this.mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + this.serialinterface.OEM.ToString() + "']/MODEL";

            // Each run starts a fresh log: any previous file for this title is deleted first.
            try
            {
                ///로그 파일 삭제
                if (File.Exists(Application.StartupPath + "\\" + this.Text + ".log.txt"))
                    File.Delete(Application.StartupPath + "\\" + this.Text + ".log.txt");
            }
            catch
            {
                mErrorReport = new StreamWriter(Stream.Null); // the old log cannot be removed (held open or read-only): this run keeps no log
            }
            /********로그 파일 신규 생성***********/
            if (mErrorReport == null) mErrorReport = File.AppendText(Application.StartupPath + "\\" + this.Text + ".log.txt");
            /**OS정보 기록**/
            System.OperatingSystem osInfo = Environment.OSVersion;
            // First log line records the OS platform and version.
            Log("OS -->" + osInfo.Platform.ToString() + ":" + osInfo.Version.ToString(), mErrorReport);
            
            // The delegate instances are created once and stored, so the same objects are later
            // registered and removed.
            this.mPrintLogForDLL = new CallBackPrintLogForDll(CallBackPrintLogDll);
            this.mPrintLogForWriteFlash = new CallBackPrintLogForWriteFlash(CallBackFlashWrite);

            if (IsDebugMode)
            {
                // In debug mode the property grid edits serialinterface directly, and its panel is
                // expanded.
                propertyGridNup.SelectedObject = serialinterface;
                this.propertyGridNup.Dock = DockStyle.Fill;
                this.splitContainerPropertryGridNup.Panel2Collapsed = false;
            }
            else
            {
                this.propertyGridNup.Visible = false;
                rtbLog.Visible = false;
            }

            // Starts with an empty grid and the detail columns hidden.
            InitializeTable(false);
            // Forces one log reset with native verbosity off at startup, then drops the flag so
            // the first Update click does not clear the log again.
            FirstIssued = true;
            InitOutLog(FirstIssued);
            FirstIssued = false;
            /*FTDI 장치 오픈, BaudRate 설정*/
            if (serialinterface.InitNS24() == FTDI.FT_STATUS.FT_OK)
            {
                // Native logging and progress, the terminal thread and auto mode are set up only
                // after the adapter opens.
                AddLogCallback(this.mPrintLogForDLL);
                AddProgressCallback(this.mPrintLogForWriteFlash);
                this.ActivateANSIDecoder();
                SetAutomode();
            }
            else
            {
                // On failure the method returns after this warning. Callbacks, the terminal
                // thread, auto mode and the shell prompt are then all left unset.
                MessageBox.Show("Fail to open serial port!\r"
                    + "Please, check if service module is correctly installed.", "Warning");
                return;
            }
            // The shell starts in ROOT mode with the ">>>" prompt. ProcessInternalCommand switches
            // modes only from ROOT.
            propertyGridNup.Refresh();
            shellControl1.Clear();
            shellControl1.Prompt = ">>>";
            shellControl1.Mode = "ROOT";
        }
        #endregion

        #region FormAdvance_FormClosed
        /// <summary>
        /// 프로그램 종료 시
        /// MDI 자식이 아니면 프로세스 종료
        /// </summary>
        private void FormAdvance_FormClosed(object sender, FormClosedEventArgs e)
        {
            // As an MDI child it clears the parent's reference to this form. As a top-level window
            // it ends the whole process with Kill, which also stops running workers and the
            // terminal thread.
            if (MdiParent != null)
                ((FormIDEMDIParent)MdiParent).childFormNumber = null;
            else
            {
                Process tempProc = Process.GetCurrentProcess();
                tempProc.Kill();
            }
        }
        #endregion

        #region FormAdvance_FormClosing
        private void FormAdvance_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Order matters here. The native log hook is removed first so no log callbacks arrive
            // during shutdown. Next the terminal thread is stopped and the chain released. The log
            // writer is closed last because DetachChain still writes through DisplayStatus.
            RemoveLogCallback(this.mPrintLogForDLL);
            if (this.mTerminalthread != null)
            {
                // PollMessage has no exit of its own, so Abort followed by Join is how the thread
                // ends.
                this.mTerminalthread.Abort();
                this.mTerminalthread.Join();
            }
            DetachChain();

            mErrorReport.Close();
        }
        #endregion

        #region  IsDebugModd
        public bool IsDebugMode
        {
            get { return mIsDebugMode; }
            set { mIsDebugMode = value; }
        }
        #endregion

        #region ANSIDecodeThread
        /// <summary>
        /// Starts the foreground polling thread. Load calls this once, after the adapter has
        /// opened.
        /// </summary>
        public void ActivateANSIDecoder()
        {
            this.mTerminalthread = new Thread(new ThreadStart(PollMessage));
            this.mTerminalthread.Start();
        }
        #endregion

        #region Log
        /// <summary>
        /// 로그 파일 기록
        /// </summary>
        /// <param name="logMessage"></param>
        /// <param name="w"></param>
        public static void Log(string logMessage, TextWriter w)
        {
            // Writes "<local time> :<message>\r" as one line and flushes immediately, so the file
            // stays complete even if the process is later killed.
            w.WriteLine("{0} :" +
                "{1}\r", DateTime.Now.ToString(),
                logMessage);
            w.Flush();
        }
        #endregion

        /// <summary>
        /// 콜백 함수, 게이지바 변경용
        /// </summary>
        /// <param name="ipg"></param>
        /// <param name="msg"></param>
        private void CallBackFlashWrite(int ipg, string msg)
        {
            // Overall percent is (ipg + IndexOfCurrentAction × 100) / CountOfActions with integer
            // division. With 4 actions, one finished and ipg 50, that is (50 + 100) / 4 = 37. A
            // zero count is first raised to 1 to avoid dividing by zero, and results above 100 are
            // shown as 100.
            if (ArgObj.CountOfActions == 0)
                ArgObj.CountOfActions = 1;
            if (((ipg + (ArgObj.IndexOfCurrentAction * 100)) / ArgObj.CountOfActions) <= 100)
                this.dgvProgress.InvokeIfNeeded(() =>
                {
                    dgvProgress.Rows[0].Cells[0].Value = ((ipg + (ArgObj.IndexOfCurrentAction * 100)) / ArgObj.CountOfActions);
                }
                );
            else
                this.dgvProgress.InvokeIfNeeded(() =>
                {
                    dgvProgress.Rows[0].Cells[0].Value = 100;
                });
            // The native status text replaces the status cell on every call.
            this.dgvStatus.InvokeIfNeeded(() =>
            {
                dgvStatus.Rows[0].Cells[0].Value = msg;
            }
            );
            // Only a report of exactly 100 closes the current segment; a segment that ends without
            // reporting 100 is not counted.
            if (ipg == 100)
                ArgObj.IndexOfCurrentAction++;
            // The progress cell of the row being programmed (ArgObj.Index) shows the raw segment
            // percent. This is skipped while the grid is empty.
            if (this.dgvInformation.RowCount != 0)
            {
                this.dgvInformation.InvokeIfNeeded(() =>
                {
                    dgvInformation.Rows[ArgObj.Index].Cells["ColStatus"].Value = ipg;
                }
                );

            }
        }
        /// <summary>
        /// Called by the native library, possibly off the UI thread. A normal message goes to the
        /// serial interface's text buffer, which the terminal thread renders into rtbLog, and to
        /// the log file.
        /// </summary>
        private void CallBackPrintLogDll(IntPtr priv, string file, int line, string function, string msg)
        {
            if (msg != null)//Normal log
            {
                serialinterface.AddString(msg);
                Log(msg, mErrorReport);
            }
            else//clear process,msg가 null이면,  여기서 화면을 지운다.
            {
                // A null message is the library's request to clear the view. The clear is
                // marshalled to the UI thread.
                rtbLog.InvokeIfNeeded(() =>
                    {
                        rtbLog.Clear();
                    }

                );
            }
        }

        /// <summary>
        /// When update is true it clears rtbLog and sends "set verbose 0" to the library; with
        /// false it does nothing.
        /// </summary>
        private void InitOutLog(bool update)
        {
            if (update == true)
            {
                rtbLog.Clear();
                string cmd = "set verbose 0";
                FormAdvance.ParseCommand(cmd.Length, cmd);
            }
        }

        #region DisplayStatus
        /// <summary>
        /// 디버깅 메시지 출력, 각 라벨별 프린트함수 지정해야 함
        /// 
        /// </summary>
        /// <param name="msg"></param>
        private void DisplayStatus(int value, string msg, LogLevels levels)
        {
            // Routes a message by level. DebugSave writes only to the terminal buffer and log
            // file. Progress sets only the progress cell to value. Progress_Info_DebugSave does
            // both and also sets the status cell. User sets the status cell and logs. Every UI
            // change goes through InvokeIfNeeded, so workers can call this.
            switch (levels)
            {
                case LogLevels.DebugSave:
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                case LogLevels.Progress:
                    dgvProgress.InvokeIfNeeded(() =>
                        {
                            dgvProgress.Rows[0].Cells[0].Value = value;
                        }
                    );
                    // Update forces an immediate repaint, so progress shows even while the UI
                    // thread is busy.
                    dgvProgress.InvokeIfNeeded(() =>
                        {
                            dgvProgress.Update();
                        }
                    ); //즉각 표시되도록 업데이트 시켜준다.

                    break;
                case LogLevels.Progress_Info_DebugSave:
                    dgvProgress.InvokeIfNeeded(() =>
                        {
                            dgvProgress.Rows[0].Cells[0].Value = value;
                        }
                    );
                    dgvProgress.InvokeIfNeeded(() =>
                        {
                            dgvProgress.Update();
                        }
                    );//즉각 표시되도록 업데이트 시켜준다.
                    dgvStatus.InvokeIfNeeded(() =>
                        {
                            dgvStatus.Rows[0].Cells[0].Value = msg;
                        }
                    );
                    dgvStatus.InvokeIfNeeded(() =>
                        {
                            dgvStatus.Update();
                        }
                    );//즉각 표시되도록 업데이트 시켜준다.
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                case LogLevels.User:
                    dgvStatus.InvokeIfNeeded(() =>
                        {
                            dgvStatus.Rows[0].Cells[0].Value = msg;
                        }
                    );
                    dgvStatus.InvokeIfNeeded(() =>
                        {
                            dgvStatus.Update();
                        }
                    );//즉각 표시되도록 업데이트 시켜준다.
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
            }
        }
        #endregion

        #region DownloadFilefromSelrerex
        /// <summary>
        /// 다운로드 파일 이름
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private DownloadErrors DownloadFilefromSelrerex(string filename, string option)
        {
            // Saves to DefaultXmlPath + filename. An existing copy is deleted first so
            // FileMode.CreateNew does not fail on it.
            string savename = mConfig.DefaultXmlPath + filename;//이름 변경
            try
            {
                if (File.Exists(savename))
                {
                    File.Delete(savename);
                }
                DisplayStatus(0, string.Format("Downloading {0} from server....", filename), LogLevels.User);

                using (FileStream fs = new FileStream(savename, FileMode.CreateNew))
                {//파일 스트림 생성
                    BinaryWriter bw = new BinaryWriter(fs);
                    HttpWebRequest Myrq;

                    // "deviceDB" fetches the device XML by its own file name on the server. Any
                    // other option becomes the query string of GetXml.aspx, for example
                    // "U=<OEM>&C=M" for a model list or an empty string for the package list.
                    if (option == "deviceDB")
                    {
                        Myrq = (HttpWebRequest)HttpWebRequest.Create(mConfig.WebServerAddr + mConfig.DeviceXmlName);
                    }
                    else
                    {
                        Myrq = (HttpWebRequest)HttpWebRequest.Create(mConfig.WebServerAddr + "GetXml.aspx?"+ option);
                    }

                    // Request timeout of 180 × 1000 ms, i.e. three minutes.
                    Myrq.Timeout = 180 * 1000;
                    Stream st = Myrq.GetResponse().GetResponseStream();

                    // Copies the response in 1 KB chunks until Read returns 0.
                    byte[] by = new byte[1024];//바이트를 끊어서 읽을 수 있도록 생성

                    int osize = 0;

                    while ((osize = st.Read(by, 0, by.Length)) > 0)
                    {
                        fs.Write(by, 0, osize);
                    }
                    fs.Close();
                    bw.Close();
                }
                return DownloadErrors.OK;

            }
            catch (WebException)
            {
                // A failed request or an error status from the server is reported to the user and
                // returned as a code, not thrown.
                DisplayStatus(0, string.Format("ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r"), LogLevels.User);
                return DownloadErrors.WebException;
            }
            catch (Exception e)
            {
                // Every other failure, such as a file-system error, is wrapped with this method's
                // name and rethrown to the caller.
                throw new Exception("DownloadFilefromSelrerex", e);
            }

        }
        #endregion

        #region DownloadDB
        /// <summary>
        /// 모델리스트 다운로드 
        /// </summary>
        /// <returns></returns>
        private DownloadErrors DownloadDB()
        {
            // Fetches the package list, then one or more model lists, then the device list. The
            // first failed download returns its code at once, and the later files stay as they
            // were on disk.
            DownloadErrors state;
            XmlDocument tempXmlDBDoc = new XmlDocument();
            string date;
            DisplayStatus(0, string.Format("Download release information...\n\r"), LogLevels.DebugSave);

            try
            {
                if (!Directory.Exists(mConfig.DefaultXmlPath))
                {
                    Directory.CreateDirectory(mConfig.DefaultXmlPath);
                }

                string PackageName;

                // For one title prefix the package list is requested with an empty query; for
                // every other title, with the OEM as U=.
                if (this.Text.Split(' ')[0] == "Nup")
                    PackageName = "";
                else
                    PackageName = "U=" + serialinterface.OEM.ToString();

                if ((state = DownloadFilefromSelrerex(mConfig.PackageXmlName, PackageName)) != DownloadErrors.OK)
                    return (state);
                else
                {
                    // After each download the file is loaded to read the DOC element's date
                    // attribute for the log. A malformed file throws here, and the catch below
                    // wraps that as a DownloadDB exception.
                    tempXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.PackageXmlName);
                    date = tempXmlDBDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                }

                // For one title prefix five model lists are fetched: the OEM's own list and four
                // per-series lists with fixed U= values, each saved under its own configured name.
                // Every other title fetches only the OEM's list.
                switch (this.Text.Split(' ')[0])
                {
                    case "Nup":

                        if ((state = DownloadFilefromSelrerex(mConfig.ModelXmlName, "U=" + serialinterface.OEM.ToString() + "&C=M")) != DownloadErrors.OK)
                            return (state);
                        else
                        {
                            tempXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
                            date = tempXmlDBDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                            DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        }

                        if ((state = DownloadFilefromSelrerex(mConfig.MarsahllModelXmlName, "U=velvito&C=M")) != DownloadErrors.OK)
                            return (state);
                        else
                        {
                            tempXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName);
                            date = tempXmlDBDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                            DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        }

                        if ((state = DownloadFilefromSelrerex(mConfig.RalrerioModelXmlName, "U=ralrerio&C=M")) != DownloadErrors.OK)
                            return (state);
                        else
                        {
                            tempXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName);
                            date = tempXmlDBDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                            DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        }

                        if ((state = DownloadFilefromSelrerex(mConfig.DravonixModelXmlName, "U=dravonix&C=M")) != DownloadErrors.OK)
                            return (state);
                        else
                        {
                            tempXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName);
                            date = tempXmlDBDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                            DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        }

                        if ((state = DownloadFilefromSelrerex(mConfig.IxrinoModelXmlName, "U=ixrino&C=M")) != DownloadErrors.OK)
                            return (state);
                        else
                        {
                            tempXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName);
                            date = tempXmlDBDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                            DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        }

                        break;
                    default:

                        if ((state = DownloadFilefromSelrerex(mConfig.ModelXmlName, "U=" + serialinterface.OEM.ToString() + "&C=M")) != DownloadErrors.OK)
                            return (state);
                        else
                        {
                            tempXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
                            date = tempXmlDBDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                            DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        }

                        break;
                }

                // The device list is requested last, through the "deviceDB" option, which uses a
                // fixed server path instead of the query page.
                if ((state = DownloadFilefromSelrerex(mConfig.DeviceXmlName, "deviceDB")) != DownloadErrors.OK)
                    return (state);
                else
                {
                    tempXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.DeviceXmlName);
                    date = tempXmlDBDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                }

            }
            catch (Exception e)
            {
                throw new Exception("DownloadDB", e);
            }
            DisplayStatus(0, "Release information is successfully downloaded.\n\r", LogLevels.User);
            // Marks the XML set as present. An OEM change in the property grid clears this flag
            // again.
            mConfig.IsExistXML = true;
            return DownloadErrors.OK;
        }
        #endregion

        #region UpdateModelList
        /// <summary>
        /// 모델 이름을 콤보박스에 표시
        /// </summary>
        /// <param name="state"></param>
        private void UpdateModelList(bool state)
        {
            // With false nothing happens, so callers pass true only when the list should be
            // rebuilt. The candidate list starts from the IDCode of every scanned tap, which
            // mConfig.CreateModelListByChain turns into model names.
            if (state == false)
                return;
            string[] idcode;
            idcode = new string[serialinterface.JTAGTaps.Count];
            for (int i = 0; i < idcode.Length; i++)
            {
                idcode[i] = serialinterface.JTAGTaps[i].IDCode;
            }

            mConfig.CreateModelListByChain(idcode);

            if (comboBoxModelList.Items != null)
                this.comboBoxModelList.InvokeIfNeeded(() =>
                    {
                        comboBoxModelList.Items.Clear();
                    }
                );

            int count = 0;
            if (state)
                DisplayStatus(0, "Updating model list\n\r", LogLevels.DebugSave);

            // Each candidate is added to the combo box and logged as "\t00:name", "\t01:name" and
            // so on, since D2 pads the counter to two digits.
            foreach (string Modelname in mConfig.mModelList)
            {
                this.comboBoxModelList.InvokeIfNeeded(() =>
                    {
                        comboBoxModelList.Items.Add(Modelname);
                    }
                );
                
                if (state)
                    DisplayStatus(0, string.Format("\t{0:D2}:{1}\n\r", count++, Modelname), LogLevels.DebugSave);
                // Unless the user picked a different model, the current model name is dropped, so
                // detection or a selection has to set it again. With no candidates the loop never
                // runs and the name is kept.
                if (mConfig.IsModelChanged == false)
                    serialinterface.ModelName = null;
            }
        }
        #endregion

        /// <summary>
        /// Empties the grid from any thread. The package's file list is left untouched.
        /// </summary>
        private void ClearFileListTable()
        {
            dgvInformation.InvokeIfNeeded(() =>
                {
                    dgvInformation.Rows.Clear();
                }
            );
        }

        #region InitializeTable
        /// <summary>
        /// true shows the target, file type, result, detect and remark columns. false hides the
        /// target, file type, result, remark and tap-position columns. Each branch touches one
        /// column the other does not, so that column keeps whatever state the previous call left.
        /// </summary>
        private void InitializeTable(bool state)
        {
            dgvInformation.Rows.Clear();
            if (state == true)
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
        #endregion

        #region AddFiles
        /// <summary>
        /// Adds hand-picked files to the selected model's package so GetFileinfo can find them by
        /// full path; without a model nothing is added. A grid row appears only for names
        /// containing a dot, and the last dot-separated part becomes the file type:
        /// "C:\fw\main.bin" gives "bin".
        /// </summary>
        private void AddFiles(OpenFileDialog dlg)
        {
            int row_num = 0;
            if (serialinterface.ModelName == null)
            {
                MessageBox.Show("Select model manually from the list.");
                return;
            }

            PackagesInfo target = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            foreach (string strfilenames in dlg.FileNames)
            {
                FileXmlInfo file = new FileXmlInfo();
                file.name = strfilenames;
                file.update = true;
                target.FileList.Add(file);
                string[] temp;
                string checkMCU;
                string CheckEXT;

                    temp = strfilenames.Split('.');
                if (temp.Count() >= 2)
                {
                    if (temp[temp.Count() - 1].CompareTo("xsvf") == 0)
                        checkMCU = "None";
                    else
                        checkMCU = "None";

                    CheckEXT = temp[temp.Count() - 1];
                    // The values fill, in order, the status, file, target, type, result, detected,
                    // latest, remark (full path), tap-position and checked columns, which is how
                    // the rest of the code reads them.
                    dgvInformation.Rows.Add(
                                0,
                                strfilenames,
                                checkMCU,
                                CheckEXT,
                                "ready",
                                "Unknown",
                                "Unknown",
                                strfilenames, 0,
                                true
                                );
                    row_num++;
                }
            }
        }

        /// <summary>
        /// Returns false only when the path does not exist. The displayed name is the part after
        /// the last backslash, and the type is that name's last dot-separated part:
        /// "C:\pkg\cpu.bin" shows "cpu.bin" of type "bin". A name with no dot adds no row but still
        /// returns true.
        /// </summary>
        private bool AddFiles(
            string strfilenames,
            string chipname,
            string detectedversion,
            string latestversion,
            string tapposition,
            bool isUpdate
            )
        {
            string CheckEXT;
            int row_num = 0;
                if (File.Exists(strfilenames))
                {
                    string[] temp;

                    temp = strfilenames.Split('\\');
                    string[] ext;
                    ext = temp[temp.Count() - 1].Split('.');
                    if (ext.Count() > 1)
                    {
                        CheckEXT = ext[ext.Count() - 1];
                        dgvInformation.Rows.Add(
                                0,
                                temp[temp.Count() - 1],
                                chipname,
                                CheckEXT,
                                "ready",
                                detectedversion,
                                latestversion,
                                strfilenames,
                                tapposition,
                                isUpdate
                                );
                        // The new row's progress cell reads "Wait.." until programming reports for
                        // it.
                        if (dgvInformation.Rows.Count > 0)

                            ((DataGridViewProgressbarCell)dgvInformation.Rows[dgvInformation.Rows.Count - 1].Cells["ColStatus"]).DrawText = "Wait..";
                        row_num++;
                    }
                }
                else
                    return false;
                return true;
        }
        #endregion;

        /// <summary>
        /// true ends a busy phase: Update and the release radio buttons are enabled, row deletion
        /// is forbidden, and IsRun is cleared so the icon stops. false starts one with the reverse
        /// settings. Every control change is marshalled, so worker threads can call this.
        /// </summary>
        private void ActivateControl(bool state)
        {
            if (state == true)//미활성화. 파일 읽기, 디텍트 끝난 상태
            {
                this.bttnUpdate.InvokeIfNeeded(() =>
                    {
                        bttnUpdate.Enabled = true;//update
                    }
                );
                this.radioButtonBeta.InvokeIfNeeded(() =>
                    {
                        radioButtonBeta.Enabled = true;
                    }
                );
                this.radioButtonRC.InvokeIfNeeded(()=>
                {
                     radioButtonRC.Enabled = true;
                    }
                );
                this.radioButtonRTM.InvokeIfNeeded(()=>
                    {
                     radioButtonRTM.Enabled = true;
                    }
                );
                dgvInformation.InvokeIfNeeded(()=>
                    {
                     dgvInformation.AllowUserToDeleteRows = false;
                    }
                );
                IsRun = false;
            }
            else//활성화. 파일 읽기, 디텍트 시작
            {
                bttnUpdate.InvokeIfNeeded(()=>
                    {
                     bttnUpdate.Enabled = false;
                    }
                );
                radioButtonBeta.InvokeIfNeeded(()=>
                    {
                     radioButtonBeta.Enabled = false;
                    }
                );
                radioButtonRC.InvokeIfNeeded(()=>
                    {
                     radioButtonRC.Enabled = false;
                    }
                );
                radioButtonRTM.InvokeIfNeeded(()=>
                    {
                     radioButtonRTM.Enabled = false;
                    }
                );
                dgvInformation.InvokeIfNeeded(()=>
                    {
                     dgvInformation.AllowUserToDeleteRows = true;
                    }
                );
                IsRun = true;
            }
        }
        #region RefreshdgvInformation
        /// <summary>
        /// 테이블 엠블럼 표시 및 디버깅 위치 표시
        /// </summary>
        /// <param name="row"></param>
        /// <param name="result"></param>
        /// <param name="argObj"></param>
        private void RefreshdgvInformation(int row, string result, ArgumentObj argObj)
        {
            // ColResult gets result in every mode, and the program completion handler later checks
            // that every row says "Completed". Version and progress details follow only in Auto
            // mode. They come from the package file whose last path segment equals the row's file
            // name.
            dgvInformation.InvokeIfNeeded(() =>
                {
                    dgvInformation.Rows[row].Cells["ColResult"].Value = result;
                }
            );
            if (argObj.modes != UpdateOptions.Auto)
                return;
            serialinterface.GetDeviceInfo();
            PackagesInfo target = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            switch (result)
            {
                case "Updating":
                    foreach (FileXmlInfo tempfile in target.FileList)
                    {
                        string[] temp = tempfile.name.Split('\\');
                        if (temp[temp.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].Cells["ColDetect"].Value = tempfile.DetectedVersion.ToString() == "0.0.0.0" ? "Unknown" : tempfile.DetectedVersion.ToString();
                                }
                            );
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].Selected = true;
                                }
                            );
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.DeepSkyBlue;
                                }
                            );
                        }
                    }
                    break;
                case "Completed":
                    foreach (FileXmlInfo tempfile in target.FileList)
                    {
                        string[] temp = tempfile.name.Split('\\');
                        if (temp[temp.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString();
                                }
                            );
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black;
                                }
                            );
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].Cells["ColStatus"].Value = 0;
                                }
                            );
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells["ColStatus"]).DrawText = "OK";
                                }
                            );
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }
                    }
                    break;
                case "Failed":
                    foreach (FileXmlInfo tempfile in target.FileList)
                    {
                        string[] temp = tempfile.name.Split('\\');
                        if (temp[temp.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString();
                                }
                            );
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black;
                                }
                            );
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].Cells["ColStatus"].Value = 0;
                                }
                            );
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells["ColStatus"]).DrawText = "FAIL";
                                }
                            );
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }
                    }
                    break;
                default:
                    foreach (FileXmlInfo tempfile in target.FileList)
                    {
                        string[] temp = tempfile.name.Split('\\');
                        if (temp[temp.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.DetectedVersion.ToString();
                                }
                            );
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black;
                                }
                            );
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    dgvInformation.Rows[row].Cells["ColStatus"].Value = 0;
                                }
                            );
                            dgvInformation.InvokeIfNeeded(() =>
                                {
                                    ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells["ColStatus"]).DrawText = "OK";
                                }
                            );
                        }
                    }
                    break;
            }
            // One refresh after all cell changes repaints the grid.
            this.dgvInformation.InvokeIfNeeded(() =>
                {
                    dgvInformation.Refresh();
                }
            );
        }
        #endregion

        #region DownloadPacakge
        /// <summary>
        /// Starts an asynchronous download of WebServerAddr + "/OCU/" + filename into
        /// DefaultXmlPath and returns true at once. The flow resumes in
        /// webClient_DownloadFileCompleted when the transfer ends.
        /// </summary>
        private bool DownloadPackages(string filename)
        {
            bool state = true;
            string filepath;

            WebClient webClient = new WebClient();
            if (!Directory.Exists(mConfig.DefaultXmlPath))
            {
                Directory.CreateDirectory(mConfig.DefaultXmlPath);
            }
            filepath = mConfig.DefaultXmlPath + filename;

            DisplayStatus(0, string.Format("Request to download {0}\n\r", filename), LogLevels.User);
            DisplayStatus(0, string.Format("Save as {0}\n\r", filepath), LogLevels.DebugSave);
            // Both handlers are attached before the asynchronous start, so no event can arrive
            // unhandled.
            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
            webClient.DownloadFileAsync(new Uri(mConfig.WebServerAddr + "/OCU/" + filename), filepath);
            return state;
        }
        /// <summary>
        /// Sends the download percent to the progress cell only.
        /// </summary>
        public void webClient_DownloadProgressChanged(Object sender,
            DownloadProgressChangedEventArgs e)
        {
            DisplayStatus(e.ProgressPercentage, "", LogLevels.Progress);
        }

        /// <summary>
        /// On a download error the flow ends by setting isFinished, so the timer resets the form.
        /// On success, the package file is checked under the name GetPackageName gives now.
        /// </summary>
        public void webClient_DownloadFileCompleted(Object sender,
            AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
                DisplayStatus(0, "Release package is successfully downloaded.\n\r", LogLevels.User);
            else
            {
                DisplayStatus(0, "Fail to download release package.\n\r", LogLevels.User);
                ArgObj.isFinished = true;
                return;
            }

            if (!File.Exists(mConfig.DefaultXmlPath + GetPackageName()))
            {
                DisplayStatus(0, string.Format("ERROR : File not found {0}\n\r", mConfig.DefaultXmlPath + GetPackageName()), LogLevels.User);
                return;
            }
            else
                DisplayStatus(0, string.Format("Package file: {0} downloaded.....OK\n\r", GetPackageName()), LogLevels.DebugSave);

            // Extraction receives the shared ArgObj, the same object it gets when the detect
            // completion starts it directly.
            this.backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
        }
        #endregion

        #region QueryModel
        /// <summary>
        /// 다운로드 받은 릴리즈 모델 정보를 활용하여 식별
        /// </summary>
        /// <returns></returns>
        private QueryErrors QueryModel()
        {
            // Runs three lookups in order: package info, model info for the current model name,
            // then that model's device info. Each returns an error text or null. With no model
            // name it returns DETECTError when there are candidates to pick by hand, and
            // DBException when there are none.
            string strErrMsg = null;

            strErrMsg = mConfig.GetPackageInfo();
            if (strErrMsg != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", strErrMsg), LogLevels.DebugSave);
                return QueryErrors.DBException;
            }
            if (serialinterface.ModelName != null)
            {
                strErrMsg = mConfig.GetModelInfo(serialinterface.ModelName);
                if (strErrMsg != null)
                {
                    DisplayStatus(0, string.Format("{0}\n\r", strErrMsg), LogLevels.User);
                    return QueryErrors.DBException;
                }
            }
            else
            {
                if (mConfig.mModelList.Count == 0)
                    return QueryErrors.DBException;
                else
                    return QueryErrors.DETECTError; //모델을 식별해 내지 못함 -> MANUAL
            }

            strErrMsg = mConfig.GetModelDeviceInfo();
            if (strErrMsg != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", strErrMsg), LogLevels.User);
                return QueryErrors.DBException;
            }
            return QueryErrors.OK;
        }

        /// <summary>
        /// The same lookups as QueryModel reduced to a bool. It also returns false when no model
        /// name is set.
        /// </summary>
        private bool VerifyResult()
        {
            string strErrMsg = null;

            strErrMsg = mConfig.GetPackageInfo();
            if (strErrMsg != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", strErrMsg), LogLevels.DebugSave);
                return false;
            }
            if (serialinterface.ModelName != null)
            {
                strErrMsg = mConfig.GetModelInfo(serialinterface.ModelName);
                if (strErrMsg != null)
                {
                    DisplayStatus(0, string.Format("{0}\n\r", strErrMsg), LogLevels.User);
                    return false;
                }
            }
            else
            {
                return false;
            }

            strErrMsg = mConfig.GetModelDeviceInfo();
            if (strErrMsg != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", strErrMsg), LogLevels.User);
                return false;
            }
            return true;
        }

        #endregion

        #region comboBoxModelList_SelectedIndexChanged
        /// <summary>
        /// 콤보 박스에서 모델 선택
        /// 설정 된 모델이 바뀐 경우에만 다운로드 패키지를 업데이트 하기로.
        /// </summary>
        private void comboBoxModelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The change flag later tells UpdateModelList whether to keep the model name; choosing
            // the current model again clears it.
            if (serialinterface.ModelName != (string)comboBoxModelList.SelectedItem)
            {
                serialinterface.ModelName = (string)comboBoxModelList.SelectedItem;
                mConfig.IsModelChanged = true;
            }
            else
                mConfig.IsModelChanged = false;

            // One model name uses 38400 baud and every other model 115200. The detect worker sets
            // 115200 again before it starts.
            switch (serialinterface.ModelName)
            {
                case "BCI-SE1":
                    serialinterface.BaudRate = 38400;
                    break;
                default:
                    serialinterface.BaudRate = 115200;
                    break;
            }

            // Refreshes the release version list for the new model; it does so only in manual
            // mode.
            UpdateVersionList();

            // The selected model's package file list is emptied. A model with no package entry
            // gives null and is skipped.
            PackagesInfo target = (PackagesInfo)mConfig.mPackageList[comboBoxModelList.SelectedItem];
            if (target != null)
                target.FileList.Clear();
        }
        #endregion

        #region GetPackageName
        /// <summary>
        /// Returns the current model's package name. It returns null, with a message, when no model
        /// is set or the model has no package entry. Because the name is assigned inside the file
        /// loop, a package with an empty file list also yields null.
        /// </summary>
        private string GetPackageName()
        {
            string filename = null;
            try
            {
                serialinterface.GetDeviceInfo();
                if (serialinterface.ModelName != null)
                {
                    PackagesInfo target = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                    if (target == null)
                    {
                        DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
                        return filename;
                    }
                    foreach (FileXmlInfo file in target.FileList)
                    {
                        filename = target.Package.name;
                    }
                }
                else
                {
                    DisplayStatus(0, "Select model manually\n\r", LogLevels.User);
                    return filename;
                }
            }
            catch (Exception e)
            {
                // Lookup failures are wrapped with this method's name.
                throw new Exception("GetPackageName Error", e);
            }
            return filename;
        }

        #endregion

        #region CheckUpdate
        /// <summary>
        /// 디라이버 버전과 번들된 바이너리 버전 비교
        ///수동 업데이트시에 디라이버 정보는 의미없음,관리 릴리즈의 1.0.0.0, 디라이버 0.0.0.0
        /// </summary>
        /// <returns>갱신 대상이 없으면 FLASE</returns>
        private bool CheckUpdate(ArgumentObj argObj)
        {
            // Fills the grid from the model's package and links each file to its tap through
            // ImageFile. Returns false when a listed file is missing on disk; the extraction
            // completion treats that as a corrupt package.
            bool state = true;
            PackagesInfo target;
            ArrayList devices2 = serialinterface.GetDeviceInfo();

            target = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            switch (argObj.modelSelections)
            {
                // Manual choice: every file whose CompareVesion(null) returns ALWAYSUPDATE is
                // listed as checked, with detected version "Unknown". The chip name is devid up to
                // its first '_', so "abc_1" gives "abc", and the tap column shows order − 1.
                case ArgumentObj.ModelSelections.ManualSelction:
                    if (target != null)
                    {
                        foreach (FileXmlInfo file in target.FileList)
                        {
                            if (file.CompareVesion(null) == FileXmlInfo.Difference.ALWAYSUPDATE)
                            {
                                string filename = file.name;
                                string chipname = file.devid.Split('_')[0];
                                state = AddFiles(filename, chipname, "Unknown", file.LatestVersion.ToString(), (file.order - 1).ToString(), true);
                            }
                            if (state == false)
                            {
                                DisplayStatus(0, string.Format("Error: {0} is not found.\n\r", file.name), LogLevels.User);
                                break;
                            }

                            // order is one-based, so order 1 maps to tap 0; order 0 is also put on
                            // tap 0 rather than index −1.
                            if (file.order > 0)
                                serialinterface.jtagtaps[file.order - 1].ImageFile = file.name;
                            else
                                serialinterface.jtagtaps[file.order].ImageFile = file.name;
                        }
                    }
                    break;
                // Detected model: a package file is listed only when a detected device has the
                // same ID. CompareVesion receives that device's version before the row is built
                // from the file's DetectedVersion, LatestVersion and update flag, which becomes
                // the row's check box.
                case ArgumentObj.ModelSelections.DiagSelection:

                    FileXmlInfo tempfile;
                    if (target != null)
                    {
                        foreach (var temp in target.FileList)
                        {
                            tempfile = (FileXmlInfo)temp;
                            foreach (DeviceInfo device in devices2)
                            {
                                if (tempfile.devid == device.ID)
                                {
                                    tempfile.CompareVesion(device.Version);
                                    string filename = tempfile.name;
                                    string chipname = tempfile.devid.Split('_')[0];
                                    state = AddFiles(filename, chipname, tempfile.DetectedVersion.ToString(), tempfile.LatestVersion.ToString(), (tempfile.order - 1).ToString(), tempfile.update);
                                    if (state == false)
                                    {
                                        DisplayStatus(0, string.Format("Error: {0} is not found.\n\r", tempfile.name), LogLevels.User);
                                        break;
                                    }
                                    if (tempfile.order > 0)
                                        serialinterface.jtagtaps[tempfile.order - 1].ImageFile = tempfile.name;
                                    else
                                        serialinterface.jtagtaps[tempfile.order].ImageFile = tempfile.name;

                                }
                            }
                            // A missing file ends the outer loop as well.
                            if (state == false)
                                break;
                        }
                    }
                    break;
            }
            // Repaints the grid so the new ImageFile values show.
            this.propertyGridNup.InvokeIfNeeded(() =>
                {
                    propertyGridNup.Refresh();
                }
            );
            return state;
        }
        #endregion

        #region RefeshPropertyGrid
        /// <summary>
        /// Returns true if device db obj. is constructed 
        /// </summary>
        private void RefreshPropertyGrid(bool state)
        {
            if (state == true)
                propertyGridNup.Refresh();
        }
        #endregion

        #region Get FileInfo
        /// <summary>
        /// 파일 경로의 매치되는 바이너리에 대한 Xml 정보 반환
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="argObj"></param>
        /// <returns></returns>
        private FileXmlInfo GetFileinfo(string filename, ArgumentObj argObj)
        {
            // Manual mode has no package entries to match, so it returns null. Otherwise the match
            // is on the full path, which is the form stored both in ColRemark and in
            // FileXmlInfo.name.
            if (argObj.modes != UpdateOptions.Auto)
                return null;
            PackagesInfo target = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            foreach (FileXmlInfo file in target.FileList)
            {
                if (filename == file.name)
                    return file;
            }
            return null;
        }
        #endregion

        #region timerForIcon_Tick
        /// <summary>
        /// Runs on the UI thread and drives the update sequence. While IsRun is set it rotates the
        /// icon 90° on each tick. When a step has set isFinished, it programs the row at
        /// ArgObj.Index, or resets the form once Index has passed the last row. Steps that end
        /// early set Index to the row count to reach the reset branch.
        /// </summary>
        public void timerForIcon_Tick(object sender, EventArgs e)
        {
            if (this.IsRun)//아이콘 돌리기
            {
                label1.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);	// 이미지를 선회시키기
                label1.Invalidate();
            }
            
            if (ArgObj.isFinished == true)//파일 읽기 완료
            {
                // The program completion handler advances Index, so each finished row leads to the
                // next one here.
                if (ArgObj.Index < dgvInformation.Rows.Count)
                {
                    this.ProgramNextTarget();
                }
                else
                {
                    // Reset branch: the index and model are cleared, the controls re-enabled and
                    // both combo boxes emptied. If checkBoxManual was checked, unchecking it
                    // raises its handler, which re-enables the release radio buttons.
                    ArgObj.Index = 0;
                    serialinterface.ModelName = null;
                    ActivateControl(true);
                    this.comboBoxModelList.InvokeIfNeeded(()=>{
                  comboBoxModelList.Items.Clear();
                        }
                    );
                    this.comboBoxModelList.InvokeIfNeeded(()=>{
                     comboBoxModelList.Text = "";
                    }
                    );
                    this.comboBoxVersion.InvokeIfNeeded(()=>
                        {
                       comboBoxVersion.Items.Clear();
                        }
                    );
                    this.comboBoxVersion.InvokeIfNeeded(()=>
                        {
                     comboBoxVersion.Text = "";
                        }
                    );
                    this.checkBoxManual.InvokeIfNeeded(()=>
                        {
                        checkBoxManual.Enabled = true;
                        }
                    );
                    this.comboBoxVersion.InvokeIfNeeded(()=>
                        {
                       comboBoxVersion.Enabled = true;
                        }
                    );
                    this.comboBoxModelList.InvokeIfNeeded(()=>
                        {
                     comboBoxModelList.Enabled = true;
                        }
                    );
                    this.checkBoxManual.InvokeIfNeeded(()=>
                        {
                        checkBoxManual.Checked = false;
                        }
                    );
                }
                // Cleared after handling, so each signal triggers exactly one action.
                ArgObj.isFinished = false;
            }
        }
        #endregion
       
        /// <summary>
        /// Encodes the string in the default code page and writes each byte as two lowercase hex
        /// digits, starting a new line before every 0x1B byte: "\x1b[A" gives "\n1b5b41".
        /// </summary>
        public string str2hex(string strData)//16주소 변환
        {
            string strHex = "";
            byte[] byteHex = str2bytes(strData);

            foreach (byte m in byteHex)
            {
                if (m == 0x1b)//백밭치
                {
                    strHex += '\n';
                }
                strHex += string.Format("{0:x2}", m);
            }
            return strHex;

        }

        #region str2bytes
        /// <summary>
        /// UTF8,Default,ASCII
        /// </summary>
        /// <param name="byteData"></param>
        /// <returns></returns>
        public byte[] str2bytes(string byteData)
        {
            ASCIIEncoding byteConverter = new System.Text.ASCIIEncoding();
            // Encoding.Default is the system ANSI code page, so characters outside it become '?'.
            return System.Text.Encoding.Default.GetBytes(byteData);
        }
        #endregion

        #region TerminalMessage
        /// <summary>
        /// Renders decoded terminal characters into rtbLog one at a time, each step marshalled to
        /// the UI thread. A clear-screen flag empties the box before that item's character is
        /// handled. Backspace (0x08) deletes the last character, lifting ReadOnly only for the
        /// edit. Any other character sets the box background and the selection color, then is
        /// appended.
        /// </summary>
        public void TerminalMessage(ArrayList charset)
        {
            foreach (ANSIChar temp in charset)
            {
                if (temp.clearscreen == true)
                {
                    rtbLog.InvokeIfNeeded(() =>
                    {
                        rtbLog.Clear();
                    }
                    );
      
                }
                if (temp.character == 0x08)
                {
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
                    rtbLog.InvokeIfNeeded(() =>
                    {
                        // The background applies to the whole box, while the selection color
                        // applies to the text appended next.
                        rtbLog.BackColor = temp.backgroundcolor;
                    }
                    );
                    rtbLog.InvokeIfNeeded(() =>
                    {
                        rtbLog.SelectionColor = temp.fontcolor;
                    }
                    );
                    rtbLog.InvokeIfNeeded(() =>
                    {
                    rtbLog.AppendText(((char)temp.character).ToString());
                    }
                    );
                }
            }
        }
        #endregion

         #region PollMessage
         /// <summary>
         /// Loop of the terminal thread: parse pending serial bytes, take the decoded characters,
         /// render them, then sleep 10 ms. It has no exit and ends only when FormClosing aborts the
         /// thread.
         /// </summary>
         public void PollMessage()
         {
             while (true)
             {
                 serialinterface.ParseBuffer();
                 
                 ArrayList temp = new ArrayList();
                 
                 temp = serialinterface.GetResult();
                 if((temp != null)&&temp.Count > 0)

                 this.TerminalMessage(temp);

                 Thread.Sleep(10);
             }
            
         }
         #endregion
        
        
        /// <summary>
        /// 탭정렬
        /// </summary>
        /// <param name="space"></param>
         public void SetTabSize(int space)
         {
             // EM_SETTABSTOPS takes stops in dialog units, where four units are about one average
             // character width, so space × 4 gives that many characters: 8 gives 32. A single
             // array entry sets a stop every 32 units.
             int[] array = { space * 4 };
             int res = SendMessage(this.rtbLog.Handle,
                 EM_SETTABSTOPS, array.Length, array);
         }
        /// <summary>
        /// 1.Check Internet Connection
        /// 2.Download Query
        /// 3.Model detect
        /// 4.load model description
        /// </summary>
        #region upateButton_Click
        private void bttnUpdate_Click(object sender, EventArgs e)
        {
            // First stage of an update. It prepares logging, refreshes the XML set when online,
            // reattaches the JTAG chain, fills the model and version lists and starts the detect
            // worker. This button is disabled here, and every early exit sets isFinished so the
            // timer's reset branch enables it again.
            int connDesc;
            bool isConnected;

            this.serialinterface.SetOEM(this.Text.Split(' ')[0]);

            this.bttnUpdate.Enabled = false;



            this.Cursor = Cursors.WaitCursor;
            DisplayStatus(0, "", LogLevels.Progress);
            try
            {
                // The manual check box fixes the selection mode for the whole run.
                this.ArgObj.modelSelections = checkBoxManual.Checked == true ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
                // See FirstIssued: the first click after startup skips the log reset, and later
                // clicks perform it.
                InitOutLog(FirstIssued);
                FirstIssued = true;
                comboBoxModelList.Text = " ";
                mConfig.IsExistXmlDB();
                ClearFileListTable();
                /***************지식 정보 다운로드***************/
                if ((isConnected = InternetGetConnectedState(out connDesc, 0)) == true)
                {
                    // Online, the XML set is downloaded, and a failed download ends the run.
                    // Offline, a warning is shown and IsLocalUpdate is set, which later skips the
                    // package download and the archive checks.
                    if (DownloadDB() != DownloadErrors.OK)
                    {
                        DisplayStatus(0, string.Format("ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r"), LogLevels.User);
                        this.Cursor = Cursors.Default;
                        this.ArgObj.isFinished = true;
                        return;
                    }
                }
                else
                {
                    DisplayStatus(0, string.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", connDesc), LogLevels.User);
                    mConfig.IsLocalUpdate = true;
                }
                /*****타겟 인터페이스 읽기***********/
                if (IsAttached)
                {
                    // The chain is always reattached, so taps and targets match the board
                    // connected right now.
                    DetachChain();
                }
                if (IsAttached == false)
                {
                    AttachChain();
                }
                // AttachChain failed, so the run ends through the timer.
                if (IsAttached == false)
                {
                    this.Cursor = Cursors.Default;
                    this.ArgObj.isFinished = true;
                    return;
                }
                this.propertyGridNup.InvokeIfNeeded(()=>{
                propertyGridNup.Refresh();
                }
                );
                // In auto mode the candidates from the scanned taps fill the combo box. In manual
                // mode this call does nothing and the list stays as checkBoxManual_CheckedChanged
                // left it.
                UpdateModelList(!checkBoxManual.Checked);//ture면 manual -> 그러나 콤보 박스에 리스트를 출력 -> 디폴트로 체크 되어 있으면 리스트박스가 비어보이고 리스트박스 선택도 비활성화 됨.
                UpdateVersionList();
                // The selection controls stay disabled until the timer's reset branch enables
                // them.
                checkBoxManual.Enabled = false;
                comboBoxVersion.Enabled = false;
                comboBoxModelList.Enabled = false;
                // A detect that is still running is left alone, and no second one starts.
                if (backgroundWorker_Detect.IsBusy) return;
                this.backgroundWorker_Detect.RunWorkerAsync(ArgObj);
            }
            catch (Exception ex)
            {
                // Any exception is logged with its stack trace and passed to ReportErrors, which
                // may close the form.
                DisplayStatus(0, string.Format("{0}\n\r", ex.ToString()), LogLevels.DebugSave);
                Cursor = Cursors.Default;
                ReportErrors();
            }
            this.Cursor = Cursors.Default;
        }
        #endregion
        #region ReportErrors
        /// <summary>
        /// 치명적 오류 발생 시 종료 또는 오류 보고
        /// </summary>
        public void ReportErrors()
        {
            // In local-update mode the user is told the program will end and Close is called, and
            // the question below is then asked as well. Answering No closes the form. Yes flushes
            // the log and opens FormReport with the log file name, which is this window's title
            // plus ".log.txt".
            if( mConfig.IsLocalUpdate )
			{
                MessageBox.Show( "Critical errors are occured. this program will be terminated." , ProductName, MessageBoxButtons.OK);
				this.Close();
			}
			if ( MessageBox.Show( "Cirtical errors are occured. could you report this errors?", ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.No)
			{
				this.Close();
			}
			else
			{
			 	mErrorReport.Flush();
				FormReport dlg = new FormReport(this.Text + ".log.txt");
				dlg.Show();
		}
        }
        #endregion
        #region VerityZipFile
        /// <summary>
        /// 압출 해제 프로그램은 무조건 실행파일위치에 존재
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private ZipErrors VerifyZipfile(string filename)
        {
            // Tests the downloaded archive with the external archiver in the program folder. From
            // its listing it fills each package file's full path and latest version. Returns
            // UserStop if any package file got no version; otherwise it returns the archiver's
            // exit code as a ZipErrors value.
            DisplayStatus(0, string.Format("Verify {0}...", filename), LogLevels.User);
            Process t_test = new Process();
            t_test.StartInfo.UseShellExecute = false;
            t_test.StartInfo.RedirectStandardOutput = true;
            t_test.StartInfo.FileName = Application.StartupPath + "\\nz.exe";
            t_test.StartInfo.CreateNoWindow = true;
            t_test.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            t_test.StartInfo.Arguments = "t \"" + mConfig.DefaultXmlPath + filename + "\"";
            t_test.Start();
            // All output is read before WaitForExit, so a full output pipe cannot block the child
            // while this thread waits for it to end.
            string output = t_test.StandardOutput.ReadToEnd();
            t_test.WaitForExit();
            t_test.Refresh();
            System.Threading.Thread.Sleep(2000);

            // The listing is split on CR and LF separately; the empty entries this leaves fail the
            // "Testing" check. From each "Testing" line the token at index 5 is taken as the file
            // name, and repeated spaces produce empty tokens that count toward that index.
            string[] entity = output.Split('\r', '\n');
            string[] offset = new string[entity.Length];
            int count = 0;
            for (int i = 0; i < entity.Length; i++)
            {
                if (entity[i].StartsWith("Testing"))
                {
                    offset[count] = entity[i].Split(' ')[5];
                    count++;
                }
            }
            int temp = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList.Count;
            for (int i = 0; i < count; i++)
            {
                // Entry names are read as dot-separated fields: field 2 is the device id ("MCU" is
                // mapped to the main MCU name) and fields 4 to 7 are version bytes.
                // "p.q.DEV.r.1.2.3.4.bin" matches devid DEV with version 1.2.3.4. A field over 255
                // or not numeric throws in Convert.ToByte, and fewer than eight fields throws an
                // index error; the extraction worker wraps both.
                string[] br = offset[i].Split('.');
                for (int j = 0; j < temp; j++)
                {
                    if (br[2] == "MCU")
                        br[2] = "str911fam46_cpu";
                    // Only the first package file with that devid takes the path (DefaultXmlPath +
                    // entry name) and the version.
                    if (((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).devid == br[2])
                    {
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).name = mConfig.DefaultXmlPath + offset[i];
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Major = Convert.ToByte(br[4]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Minor = Convert.ToByte(br[5]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Revision = Convert.ToByte(br[6]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Build = Convert.ToByte(br[7]);
                        break;
                    }
                }
            }

            for (int i = 0; i < temp; i++)
            {
                if (((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion.ToString() == "0.0.0.0")
                {
                    string[] judge = filename.Split('.');
                    DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " " + judge[3] + "." + judge[4] + "." + judge[5] + "." + judge[6] + ". Package is not compatible with the {0}\n\r", serialinterface.ModelName), LogLevels.User);
                    return ZipErrors.UserStop;
                }
            }

            // The exit code is printed by its enum name when it has one, otherwise as a number.
            DisplayStatus(0, string.Format("{0}\n\r", (ZipErrors)t_test.ExitCode), LogLevels.User);

            return (ZipErrors)t_test.ExitCode;
        }
        #endregion
        #region bttnDetail_Click
        /// <summary>
        /// Toggles between the two sizes. At exactly MaximumSize it collapses the detail row to
        /// height 0 and shrinks to MinimumSize; any other size restores the row to 168 and
        /// MaximumSize.
        /// </summary>
        private void bttnDetail_Click(object sender, EventArgs e)
        {
            if (Size == this.MaximumSize)
            {
                bttnDetail.Text = "Detail";
                tableLayoutPanel1.RowStyles[1].Height = 0.0F;
                this.Size = this.MinimumSize;
            }
            else
            {
                bttnDetail.Text = "Default";
                tableLayoutPanel1.RowStyles[1].Height = 168.0F;
                this.Size = this.MaximumSize;
            }
        }
        #endregion
        #region bttnExit_Click
        private void bttnExit_Click(object sender, EventArgs e)
        {
            // Kills the process at once, so FormClosing and FormClosed do not run. The log file is
            // still complete because Log flushes after every line.
            Process proc = Process.GetCurrentProcess();
            proc.Kill();
        }
        #endregion

        #region Radio Button
        /// <summary>
        /// The chosen release channel becomes the R= value of the release-list query and appears in
        /// error messages; RC and RTM below work the same way.
        /// </summary>
        private void radioButtonBeta_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonBeta.Checked == true)
            {
                mConfig.UpdateReleaseOption = "BETA";
            }
        }

        private void radioButtonRTM_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRTM.Checked == true)
            {
                mConfig.UpdateReleaseOption = "RTM";
            }
        }

        private void radioButtonRC_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRC.Checked == true)
            {
                mConfig.UpdateReleaseOption = "RC";
            }
        }
        #endregion
        #region Open Jtag Port
        /// <summary>
        /// Opens the UART, initializes JTAG for the configured interface, scans the chain and
        /// rebuilds taps, targets and flash banks. It both stores and returns IsAttached, which
        /// callers check afterwards. The early failures set it to false.
        /// </summary>
        public bool AttachChain()
        {
            ProgramErrors ret;
            string cmd;

            /***************시리얼 포트 개방***************/
            if (serialinterface.InitializeUART() != FTDI.FT_STATUS.FT_OK)
            {
                DisplayStatus(0, "Fail to open serial port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
                Cursor = Cursors.Default;
                return IsAttached = false;
            }

            propertyGridNup.InvokeIfNeeded(() =>
            {
                propertyGridNup.Refresh();
            }
            );
            
            DisplayStatus(0, "Serial COM port opened.\n\r", LogLevels.DebugSave);


            /***************JTAG 초기화 ***************/
            if (serialinterface.InitializeJTAG(mConfig.GetInterfaceInfo().ToString()) != FTDI.FT_STATUS.FT_OK)
            {
                DisplayStatus(0, "Fail to open JTAG port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
                Cursor = Cursors.Default;
                return IsAttached = false;
            }


            // Tap and product lists are cleared so BuildTap fills them from this scan only.
            serialinterface.jtagtaps.Clear();
            serialinterface.ProductInfo.Clear();
            /***************타겟 스캔->설정 시 강제 ***************/
            cmd = "set tap scan";
            // A forced chain scan. Only a connection failure stops here; every other result goes
            // on to BuildTap.
            ret = FormAdvance.ParseCommand(cmd.Length, cmd);

            if (ret == FormAdvance.ProgramErrors.ERROR_JTAG_CONNECTION_FAIL)
            {
                MessageBox.Show("Please check service card connection, target power, etc.");
                DisplayStatus(0, "Please chheck service card connection, target power, etc.\n\r", LogLevels.User);
                return IsAttached = false;
            }

            /*****디바이스 정보 초기 설정****/
            BuildTap(false);
            // BuildTarget's target and flash commands refer to the ".cpu" taps that BuildTap has
            // just rebuilt, so it has to come second.
            BuildTarget(false);
            propertyGridNup.InvokeIfNeeded(() =>
            {
                propertyGridNup.Refresh();
            }
            );
            propertyGridNup.InvokeIfNeeded(() =>
            {
                propertyGridNup.Update();
            }
            );

            // Taps with one particular chip name get extra setup: init, examine, halt on that CPU
            // with argument 5, then a PLL command. Any failed step returns false without touching
            // IsAttached.
            for (int i = 0; i < serialinterface.jtagtaps.Count; i++)
            {
                if (serialinterface.jtagtaps[i].ChipName == "ip00cx")
                {
                    cmd = "set init";
                    if (FormAdvance.ParseCommand(cmd.Length, cmd) != ProgramErrors.OK) return false;
                    cmd = "set examine";
                    if (FormAdvance.ParseCommand(cmd.Length, cmd) != ProgramErrors.OK) return false;
                    cmd = "set halt 5 " + serialinterface.jtagtaps[i].ChipName + ".cpu";
                    if (FormAdvance.ParseCommand(cmd.Length, cmd) != ProgramErrors.OK) return false;
                    cmd = "set pll ip00cx";
                    if (FormAdvance.ParseCommand(cmd.Length, cmd) != ProgramErrors.OK) return false;
                }
            }

            propertyGridNup.InvokeIfNeeded(() =>
            {
                propertyGridNup.Refresh();
            }
            );
            DisplayStatus(0, "Get flash information from xml(device)...\n\r", LogLevels.DebugSave);
            return IsAttached = true;
        }
        #endregion
        #region Close Jtag Port
        /// <summary>
        /// Closes the UART, then sends flash release, a general release, tap release and JTAG quit
        /// in that order. No result is checked, so it always ends with IsAttached false; using the
        /// chain again needs a full AttachChain.
        /// </summary>
        public void DetachChain()
        {
            serialinterface.Close();
            DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
            string cmd = "set flash release";
            ParseCommand(cmd.Length, cmd);
            cmd = "set release";
            ParseCommand(cmd.Length, cmd);
            cmd = "set tap release";
            ParseCommand(cmd.Length, cmd);
            cmd = "set jtag quit";
            ParseCommand(cmd.Length, cmd);
            DisplayStatus(0, "JTAG Port closed.\n\r", LogLevels.DebugSave);
            IsAttached = false;
        }
        #endregion
        #region Deactivate Monitor
        public void DeactivateRS232()
        {
        }
        #endregion
        /// <summary>
        /// DB 생성
        /// </summary>
        /// <param name="isSilent"></param>
        /// <returns></returns>
        #region BuildTap
        private bool BuildTap(bool isSilent)
        {
            // Walks native positions from last to first. With 3 taps it reads positions 2, 1, 0,
            // stores them in jtagtaps with Position 0, 1, 2, and sends "set tap rebuild" with
            // indexes 2, 1, 0, so jtagtaps runs in reverse native order. An ID missing from the
            // device XML logs mConfig.ExceptionError and returns false, keeping the taps added so
            // far.
            ushort pos = 0;
            int tapCount = 0;
            tapCount = FormAdvance.GetTapCount();
            if (tapCount == 0)
                return false;
            if (!isSilent)
                DisplayStatus(0, "Information of chain...\n\r", LogLevels.DebugSave);

            while (tapCount > 0)
            {
                jtag_tap tap = jtag_tap.ptrTojtag_tap(FormAdvance.GetTapbyPos(tapCount - 1));
                JTAGInfo device = mConfig.GetDeviceInfo(tap.GetID());
                if (device == null)
                {
                    if (!isSilent)
                        DisplayStatus(0, string.Format("{0}\n\r", mConfig.ExceptionError), LogLevels.DebugSave);
                    return false;
                }

                TapInfo temp = new TapInfo();
                device.Position = pos++;
                tapCount--;
                serialinterface.jtagtaps.Add(device);
                if (device != null)
                {
                    string cmd = "set tap rebuild " + tapCount.ToString()
                        + " " + device.ChipName + " " + device.TapName + " "
                        + "0x01" + " "
                        + "0x01" + " "
                        + device.IRLength + " "
                        + "false" + " " + "true";
                    // Each tap is redefined with its chip and tap names and IR length from the
                    // XML. The two 0x01 fields and the two flags are the same for every tap.
                    ParseCommand(cmd.Length, cmd);
                }
            }
            // Tells the library the rebuilt tap list is complete.
            string cmdComplete = "set tap rebuild complete";
            ParseCommand(cmdComplete.Length, cmdComplete);
            if (!isSilent)
                DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
            return true;
        }
        #endregion

        #region BuildTarget

         /// <summary>
         /// Same last-to-first walk as BuildTap. Each tap named "cpu" gets a target from the XML
         /// (core, endianness, name, working-area address and size) with bank flash0 on it.
         /// IsExistVersionMemory is reset for each CPU tap and set only when flash1 is added, so
         /// its final value comes from the CPU tap with the lowest native position.
         /// </summary>
         private bool BuildTarget(bool isSilent)
         {

             int tapCount = FormAdvance.GetTapCount();
             if (!isSilent)
                 DisplayStatus(0, "Information of target...\n\r", LogLevels.DebugSave);

             while (tapCount > 0)
             {
                 jtag_tap tap = jtag_tap.ptrTojtag_tap(FormAdvance.GetTapbyPos(tapCount - 1));
                 tapCount--;
                 JTAGInfo device = mConfig.GetDeviceInfo(tap.GetID());
                 if (device == null)
                 {
                     if (!isSilent)
                         DisplayStatus(0, string.Format("{0}\n\r", mConfig.ExceptionError), LogLevels.DebugSave);
                     return false;
                 }

                 if (device.TapName == "cpu")
                 {
                     Target target = mConfig.GetTargetInfo(device.ChipName);
                     string tempString = "set target "
                         + target.core + " " + target.Endian + " "
                         + target.name + ".cpu" + " "
                         + target.name + " "
                         + target.Working_Area + " "
                         + target.Sizeof_Working_Area;
                     ParseCommand(tempString.Length, tempString);
                     Flash tempflash = mConfig.GetFlashInfo(device.ChipName, "flash0");
                     string cmdflash = "set flash target " +
                       tempflash.Name + "." +
                       tempflash.Bank + " " +
                       tempflash.FlashLoader + " " +
                       tempflash.Base + " " +
                       tempflash.Size + " " +
                       tempflash.ChipWidth + " " +
                       tempflash.BusWidth + " " +
                       tempflash.Name + ".cpu";
                     ParseCommand(cmdflash.Length, cmdflash);
                     mConfig.IsExistVersionMemory = false;
                     if (target.name == "str911fam46")
                     {
                         Flash tempbank = mConfig.GetFlashInfo(device.ChipName, "flash1");
                         string cmdbank = "set flash target " +
                                tempbank.Name + "." +
                                tempbank.Bank + " " +
                                tempbank.FlashLoader + " " +
                                tempbank.Base + " " +
                                tempbank.Size + " " +
                                tempbank.ChipWidth + " " +
                                tempbank.BusWidth + " " +
                                tempbank.Name + ".cpu";
                         ParseCommand(cmdbank.Length, cmdbank);
                         mConfig.IsExistVersionMemory = true;
                     }
                 }
             }
             if (!isSilent)
                 DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
             return true;
         }
         #endregion
        #region UpdatePacakges
        /// <summary>
        /// 자동 업데이트, flash1인 메인 프로그램의 업데이트는 마지막에 함
        /// </summary>
        /// <param name="argObj"></param>
         public void ProgramAuto(ArgumentObj argObj)
         {
             // Counts progress segments over files marked for update: 1 per file, plus 1 more for
             // "bin", plus 4 for "bit" because IsSPIFLASH was just set (1 otherwise). One bin and
             // one bit file give 2 + 5 = 7 segments, each worth 100 units in CallBackFlashWrite.
             serialinterface.IsSPIFLASH = true;
             
             ArgObj.CountOfActions = 0;
             ArgObj.IndexOfCurrentAction = 0;
             ArgObj.Index = 0;
             ArgObj.modes = UpdateOptions.Auto;
             PackagesInfo target = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
             foreach (FileXmlInfo tempfile in target.FileList)
             {
                 if (tempfile.update == true)
                 {
                     ArgObj.CountOfActions++;
                     if (tempfile.EXT == "bin")
                         ArgObj.CountOfActions++;
                     if (tempfile.EXT == "bit")
                     {
                         if(serialinterface.IsSPIFLASH)
                         ArgObj.CountOfActions += 4;
                         else
                        ArgObj.CountOfActions++;
                     }
                 }
             }
             // Nothing to update: every row gets an empty result, which shows its detected version
             // and OK, and the run ends.
             if (ArgObj.CountOfActions == 0)
             {
                 int i = 0;
                 foreach (FileXmlInfo tempfile in target.FileList)
                 {
                     RefreshdgvInformation(i, "", argObj);
                     i++;
                 }
                 DisplayStatus(0, "This version is already the most recent version. You don't need to update.\n\r", LogLevels.User);
                 ActivateControl(true);
                 this.ArgObj.isFinished = true;
                 return;
             }

            /******자동업데이트 경고 창********/
            IsRun = false;
            // Asks before writing flash. Cancel sets Index to the row count, so the timer takes
            // its reset branch instead of programming.
            string str = "Would you like to update?";
            MessageBoxButtons msgbox = MessageBoxButtons.OKCancel;
            DialogResult dgResult = MessageBox.Show(str, "", msgbox);
            ArgObj.isFinished = false;

            if (dgResult == DialogResult.Cancel)
            {
                ActivateControl(true);
                ArgObj.isFinished = true;
                ArgObj.Index = (ushort)dgvInformation.Rows.Count;
                return;
            }
            
            IsRun = true;
            DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
            DisplayStatus(0, "", LogLevels.Progress);
            // Controls stay disabled until the timer's reset branch.
            ActivateControl(false);
            if (backgroundWorker_Program.IsBusy) return;

            // The reboot step measures elapsed time from ReferenceStartTime. IsContainedSTR9 is
            // cleared so only rows of this run can request the reboot.
            ReferenceStartTime = DateTime.Now;
            mConfig.IsContainedSTR9 = false;
            // Programs the row at Index 0. The timer starts each later row through
            // ProgramNextTarget.
            this.backgroundWorker_Program.RunWorkerAsync(ArgObj);//30초의 maximum interval
        }
        #endregion

        /// <summary>
        /// Empties the grid one row at a time. With a model set it also removes the package's first
        /// file with each row. It then reattaches the chain, and the property grid shows the new
        /// scan.
        /// </summary>
        public void JTAGRescan()
        {
            
            if (dgvInformation.Rows.Count > 0)
            {
                while (dgvInformation.Rows.Count > 0)
                {
                    if(serialinterface.ModelName != null)
                    {
                        PackagesInfo target01 = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                        target01.FileList.RemoveAt(0);
                        dgvInformation.Rows.RemoveAt(0);
                    }
                    else
                    {
                        dgvInformation.Rows.RemoveAt(0);
                    }
                }
            }
            if (IsAttached)
            {
                DetachChain();
            }
            if (IsAttached == false)
            {
                AttachChain();
            }

            propertyGridNup.InvokeIfNeeded(() =>
                {
                    propertyGridNup.Refresh();
                }
            );
        }

        /// <summary>
        /// Multi-select picker for .bin and .xsvf images. In auto mode the files become package
        /// entries and grid rows; otherwise the whole selection goes to PropertyItemFileList.items.
        /// </summary>
        public void Open()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Filter = "Image files (*.bin;*xsvf)|*.bin;*.xsvf";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                if (ProgarmAutoMode == true)
                    AddFiles(dlg);
                else
                {
                    foreach (string strfilenames in dlg.FileNames)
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
            Target db1 = mConfig.GetTargetInfo("str911fam46");
            Flash bank1 = mConfig.GetFlashInfo("str911fam46", "flash1");

            // Any earlier copy is deleted so FileMode.CreateNew can create the file.
            if (File.Exists(mConfig.ModelTempDescrptionPath))
                File.Delete(mConfig.ModelTempDescrptionPath);
            FileStream fs = new FileStream(mConfig.ModelTempDescrptionPath, FileMode.CreateNew);
            BinaryWriter bw = new BinaryWriter(fs);
            string strModelName = serialinterface.ModelName;
            string release = ((PackagesInfo)mConfig.mPackageList[strModelName]).Package.release;
            string version = ((PackagesInfo)mConfig.mPackageList[strModelName]).Note.version.ToString();
            string strString = "DESC_START\n" + "Model Name: " + strModelName + "\n" + "Version: " + release + "." + version + "\n";

            int count = ((PackagesInfo)mConfig.mPackageList[strModelName]).FileList.Count;

            for (int i = 0; i < count; i++)
            {
                strString += "DEVID:" + Convert.ToString(((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[strModelName]).FileList[i]).order) + " "
                                      + ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[strModelName]).FileList[i]).devid + " "
                                      + ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[strModelName]).FileList[i]).LatestVersion.ToString() + "\n";
            }
            strString += "DESC_END\n" + '\0';

            byte[] arrByte = System.Text.Encoding.Default.GetBytes(strString);
            fs.Write(arrByte, 0, arrByte.Length);
            fs.Close();
            bw.Close();
        }
        /// <summary>
        /// Runs the manual update on the shared ArgObj.
        /// </summary>
        public void ProgramManual()
        {
         
            this.ProgramManual(ArgObj);
        }
#region ProgramManual
        /// <summary>
        /// Resets every row's bar and counts segments over the checked rows, with the same weights
        /// as ProgramAuto. IsSPIFLASH is not set here, so a bit file counts 5 or 2 depending on its
        /// current value. Programming then starts at row 0 in Manual mode, which makes
        /// RefreshdgvInformation skip the package lookups.
        /// </summary>
        public void ProgramManual(ArgumentObj argObj)
        {
            ArgObj.CountOfActions = 0;
            ArgObj.IndexOfCurrentAction = 0;

            for (int i = 0; i < dgvInformation.Rows.Count; i++)
            {
                dgvInformation.Rows[i].Cells["ColStatus"].Value = 0;
                // ColChecked must hold a bool; the cast throws on null.
                if ((bool)dgvInformation.Rows[i].Cells["ColChecked"].Value == true)
                {
                    ArgObj.CountOfActions++;
                    if (dgvInformation.Rows[i].Cells["ColFileType"].Value.ToString() == "bin")
                        ArgObj.CountOfActions++;
                    if (dgvInformation.Rows[i].Cells["ColFileType"].Value.ToString() == "bit")
                        if (serialinterface.IsSPIFLASH)
                            ArgObj.CountOfActions += 4;
                        else
                            ArgObj.CountOfActions++;
                }

            }
            DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
            DisplayStatus(0, "", LogLevels.Progress);
            IsRun = true;
            if (backgroundWorker_Program.IsBusy)
                return;
            ArgObj.Index = 0;
            ArgObj.modes = UpdateOptions.Manual;
            ReferenceStartTime = DateTime.Now;
            mConfig.IsContainedSTR9 = false;
            this.backgroundWorker_Program.RunWorkerAsync(ArgObj);
        }
#endregion

        /// <summary>
        /// Called by the timer after each finished row. Starts the program worker for the row at
        /// ArgObj.Index, and does nothing while the worker is still busy.
        /// </summary>
        public void ProgramNextTarget()
        {
            if (backgroundWorker_Program.IsBusy) return;
            ActivateControl(false);
            ArgumentObj next = ArgObj;
            this.backgroundWorker_Program.RunWorkerAsync(next);

        }

        /// <summary>
        /// Programs the description file at the main MCU's flash1 base: init, examine, halt,
        /// erase-unlock-program as bin, then resume. Returns the first non-OK result, or OK.
        /// </summary>
        private ProgramErrors ProgramVersionAll()
        {
            ProgramErrors prev;
            Target db = mConfig.GetTargetInfo("str911fam46");
            Flash bank = mConfig.GetFlashInfo("str911fam46", "flash1");

            /**Setting Working Area*/
            string cmd = "set init";
            prev = FormAdvance.ParseCommand(cmd.Length, cmd);
            if (prev != ProgramErrors.OK)
                return prev;
            cmd = "set examine";
            prev = FormAdvance.ParseCommand(cmd.Length, cmd);
            if (prev != ProgramErrors.OK)
                return prev;
            cmd = "set halt 5 " + db.name + ".cpu";
            prev = FormAdvance.ParseCommand(cmd.Length, cmd);
            if (prev != ProgramErrors.OK)
                return prev;

            cmd = "set flash prog " + db.name + ".cpu erase unlock \"" + mConfig.ModelTempDescrptionPath + "\"" + " " + bank.Base + " bin";
            prev = FormAdvance.ParseCommand(cmd.Length, cmd);
            if (prev != ProgramErrors.OK)
                return prev;
            cmd = "set resume";
            prev = FormAdvance.ParseCommand(cmd.Length, cmd);
            if (prev != ProgramErrors.OK)
                return prev;
            return prev;
        }
        #region SetAutomode & SetManualmode
        /// <summary>
        /// 자동 업데이트,수동 업데이트 함수
        /// </summary>
        public void SetAutomode()
        {
            // Auto mode: Update, Detail, Exit and the release radio buttons become usable, and
            // Open adds files to the package.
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
            // Manual mode disables those same controls and enables the property grid, where image
            // files are set per tap.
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
        #endregion
        private void propertyGridNup_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            // Only edits made on serialinterface are handled.
            if (((PropertyGrid)(s)).SelectedObject.Equals(serialinterface))
            {
                switch (e.ChangedItem.Label)
                {
                    // A new ImageFile on a tap adds a grid row, with detected and latest shown as
                    // "unknown" and the tap's Position in the tap column.
                    case "ImageFile":
                        if (e.ChangedItem.Value.ToString() != "")
                        {
                            this.AddFiles(
                                e.ChangedItem.Value.ToString(),
                                ((JTAGInfo)e.ChangedItem.Parent.Value).ChipName,
                                "unknown",
                                "unknown",
                                ((JTAGInfo)e.ChangedItem.Parent.Value).Position.ToString(),
                                true
                                );

                        }
                        break;
                    // Disabling a tap removes the first row whose remark path equals that tap's
                    // ImageFile. In auto mode the package file at the same index is removed too,
                    // which requires rows and package files to be in the same order.
                    case "Enabled":
                        if ((bool)e.ChangedItem.Value == false)
                        {
                            for (int i = 0; i < dgvInformation.Rows.Count; i++)
                            {
                                if (dgvInformation.Rows[i].Cells["ColRemark"].Value.ToString() == ((JTAGInfo)e.ChangedItem.Parent.Value).ImageFile.ToString())
                                {
                                    dgvInformation.Rows.RemoveAt(i);
                                    if (ProgarmAutoMode == false)//수동 모드
                                        break;

                                    PackagesInfo target01 = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                                    target01.FileList.RemoveAt(i);

                                    break;
                                }

                            }
                            break;
                        }
                        else if ((bool)e.ChangedItem.Value == true)
                        {
                            if (((JTAGInfo)e.ChangedItem.Parent.Value).ImageFile.ToString() != "")
                            {
                            }
                        }
                        break;
                    // A new OEM rebuilds the model XPath and marks the XML set as absent and the
                    // run as online again.
                    case "OEM":
                        mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM.ToString() + "']/MODEL";
                        mConfig.IsExistXML = false;
                        mConfig.IsLocalUpdate = false;
                        break;
                    // Opens or closes the UART directly.
                    case "IsRS232Open":
                        if ((bool)e.ChangedItem.Value == true)
                        {
                            if (serialinterface.InitializeUART() == FTDI.FT_STATUS.FT_OK)
                                DisplayStatus(0, "Serial COM port opened\n\r", LogLevels.DebugSave);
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

        #region checkBoxManual_CheckedChanged
        /// <summary>
        /// Checking prepares a manual pick. It runs the same log, download and chain steps as
        /// Update, shows the candidate list, enables the model and version combos and disables the
        /// release radios; no detect worker starts. Unchecking drops a confirmed version and
        /// restores the auto settings. Either way the model name is cleared first.
        /// </summary>
        private void checkBoxManual_CheckedChanged(object sender, EventArgs e)
        {
            int connDesc;
            bool isConnected;

            serialinterface.ModelName = null;
            if (checkBoxManual.Checked == true)
            {
                serialinterface.SetOEM(this.Text.Split(' ')[0]);
                this.Cursor = Cursors.WaitCursor;
                DisplayStatus(0, "", LogLevels.Progress);
                try
                {
                    this.ArgObj.modelSelections  = checkBoxManual.Checked == true ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
                    InitOutLog(FirstIssued);
                    FirstIssued = true;
                    comboBoxModelList.Text = " ";
                    mConfig.IsExistXmlDB();
                    ClearFileListTable();
                /***************지식 정보 다운로드***************/
                    if ((isConnected = InternetGetConnectedState(out connDesc, 0)) == true)
                    {
                        if (DownloadDB() != DownloadErrors.OK)
                        {
                            DisplayStatus(0, string.Format("ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r"), LogLevels.User);
                            this.Cursor = Cursors.Default;
                            this.ArgObj.isFinished = true;
                            return;
                        }
                    }
                    else
                    {
                        DisplayStatus(0, string.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", connDesc), LogLevels.User);
                        mConfig.IsLocalUpdate = true;
                    }
                    /*****타겟 인터페이스 읽기***********/
                    if (IsAttached)
                    {
                        DetachChain();
                    }
                    if (IsAttached == false)
                    {
                        AttachChain();
                    }
                    if (IsAttached == false)
                    {
                        this.Cursor = Cursors.Default; 
                        this.ArgObj.isFinished = true;
                        return;
                    }
                    this.propertyGridNup.InvokeIfNeeded(
                        () =>
                        {
                           propertyGridNup.Refresh();
                        }
                    );
                    // This branch runs only when checked, so UpdateModelList(true) always fills
                    // the combo box here.
                    UpdateModelList(checkBoxManual.Checked);//ture면 manual -> 그러나 콤보 박스에 리스트를 출력 -> 디폴트로 체크 되어 있으면 리스트박스가 비어보이고 리스트박스 선택도 비활성화 됨.
                    this.comboBoxVersion.InvokeIfNeeded(()=>{
                    comboBoxVersion.Items.Clear();
                    }
                    );
                    this.comboBoxVersion.InvokeIfNeeded(()=>
                        {
                        comboBoxVersion.Text = "";
                        }
                    );
                    this.comboBoxModelList.InvokeIfNeeded(()=>
                        {
                        comboBoxModelList.Enabled = true;
                        }
                    );
                    this.comboBoxVersion.InvokeIfNeeded(
                      ()=>
                    {
                    comboBoxVersion.Enabled = true;
                        }
                    );

                    radioButtonBeta.InvokeIfNeeded(()=>
                        {
                     radioButtonBeta.Enabled = false;

                        }
                    );
                    radioButtonRC.InvokeIfNeeded(()=>
                        {
                     radioButtonRC.Enabled = false;

                        }
                    );
                    radioButtonRTM.InvokeIfNeeded(()=>
                        {
                     radioButtonRTM.Enabled = false;
                        }
                    );
                }
                catch (Exception ex)
                {
                    DisplayStatus(0, string.Format("{0}\n\r", ex.ToString()), LogLevels.DebugSave);
                    Cursor = Cursors.Default;
                    ReportErrors();
                }
                Cursor = Cursors.Default;
            }
            else
            {
                this.isConfirmed = false;
                comboBoxModelList.Enabled = false;
                comboBoxVersion.Enabled = false;
                radioButtonBeta.Enabled = true;
                radioButtonRC.Enabled = true;
                radioButtonRTM.Enabled = true;
            }
        }
        #endregion
        #region comboBoxVersion_SelectedIndexChanged
        /// <summary>
        /// Looks up the chosen version in the release XML, using the item's last space-separated
        /// word. "RTM 1.2" from bttnVersion_Click and "1.2" from UpdateVersionList both give "1.2".
        /// The matching node's filename attribute, cut after its last '/', becomes selectedPackage
        /// and sets isConfirmed. No match clears mXmlDBDoc and changes nothing else.
        /// </summary>
        private void comboBoxVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            mConfig.mXmlDBDoc = new XmlDocument();
            mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
            XmlNode root = mConfig.mXmlDBDoc.DocumentElement;
            System.Xml.XPath.XPathNavigator nav = root.CreateNavigator();
            string releaseHeader = mConfig.ReleaseXmlHeader + "[@version='" + comboBoxVersion.SelectedItem.ToString().Split(' ').Last() + "']";
            System.Xml.XPath.XPathNodeIterator nodes = nav.Select(releaseHeader);
            if (nodes == null || nodes.Count == 0)
            {
                mConfig.mXmlDBDoc = null;
                return;
            }
            nodes.MoveNext();
            // "dir/sub/pkg.zip" gives "pkg.zip"; a value with no '/' is used whole.
            string[] tmp = nodes.Current.GetAttribute("filename", "").Split('/');
            this.selectedPackage = tmp[tmp.Length - 1];
            this.isConfirmed = true;
        }
        #endregion

        private void rtbLog_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Standard clipboard shortcuts on the log box.
            if (e.Control && e.KeyCode == Keys.A) // CTRL + A 
                ((RichTextBox)sender).SelectAll();
            if (e.Control && e.KeyCode == Keys.C) // CTRL + C
                ((RichTextBox)sender).Copy();
            if (e.Control && e.KeyCode == Keys.V) // CTRL + V
                ((RichTextBox)sender).Paste();
            if (e.Control && e.KeyCode == Keys.X) // CTRL + X
                ((RichTextBox)sender).Cut();
        }

        /// <summary>
        /// "exit" or "root" first returns the shell to ROOT. Internal commands come next. In ROOT
        /// mode ProcessInternalCommand consumes the line, so the switch below acts only in the
        /// other modes.
        /// </summary>
        private void shellControl1_CommandEntered(object sender, CommandEnteredEventArgs e)
        {
            string strcommand = e.Command;
            if (strcommand.StartsWith("exit") | strcommand.StartsWith("root"))
            {
                shellControl1.Clear();
                shellControl1.Prompt = ">>>";
                this.shellControl1.Mode = "ROOT";
            }
            if (ProcessInternalCommand(strcommand))
                return;

            switch (shellControl1.Mode)
            {
                case "Monitor":
                case "Debug":
                    // Debug and Monitor send the line to the serial port one byte per character,
                    // 10 ms apart, then a carriage return 0x0D. The (byte) cast keeps only the low
                    // 8 bits, so characters above U+00FF are not sent as typed.
                    uint bytes2write = 0;
                    byte[] arrValue = new byte[10];
                    char[] byteValue = strcommand.ToCharArray();

                    for(int i = 0 ; i < strcommand.Length; i++)
                    {
                        arrValue[0] = (byte)byteValue[i];
                        this.serialinterface.Write(arrValue, 1, ref bytes2write);
                        Thread.Sleep(10);
                    }
                    arrValue[0] = 0x0d;
                    this.serialinterface.Write(arrValue, 1, ref bytes2write);
            
                    break;

                // The line goes to the native library unchanged. The shell is then cleared and
                // keeps its mode prompt, and the result is not shown.
                case "NSOpenOCD":
                    ProgramErrors prev;
                    prev = FormAdvance.ParseCommand(strcommand.Length, strcommand);
                    shellControl1.Clear();
                    shellControl1.Prompt = "NSOpenOCD>>";
                    this.shellControl1.Mode = "NSOpenOCD";
                    break;
                case "XC3SProg":
                    ProgramErrors prev2;
                    prev2 = FormAdvance.ParseCommand(strcommand.Length, strcommand);
                    shellControl1.Clear();
                    shellControl1.Prompt = "XC3SProg>>";
                    this.shellControl1.Mode = "XC3SProg";
                    break;
                case "COM":
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// "cls", "history" and "help" work in any mode without ending the processing. Outside ROOT
        /// it returns false so the mode handler gets the line. In ROOT it switches mode on a prefix
        /// and returns true for every line, unrecognized ones included, unless entering the
        /// debugger fails.
        /// </summary>
        private bool ProcessInternalCommand(string command)
        {
            if (command == "cls")
            {
                shellControl1.Clear();
                rtbLog.Clear();
            }

            if (command == "history")
            {
                string[] history = shellControl1.GetCommandHistory();
                // The history is printed one command per line.
                StringBuilder builder = new StringBuilder(history.Length);
                foreach (string item in history)
                {
                    builder.Append(item);
                    builder.Append(Environment.NewLine);
                }
                shellControl1.WriteText(builder.ToString());
            }
            if (command == "help")
                rtbLog.AppendText(GetHelpText());

            if (shellControl1.Mode != "ROOT")
                return false;

            // "debug" and "monitor" both leave any current debugger session and then try
            // EnterDebugger up to 2 times. If the counter reaches 2, both tries failed and the
            // shell stays in ROOT.
            if (command.StartsWith("debug") || command.StartsWith("monitor"))
            {
                this.serialinterface.ExitDebugger();
                ParserErrors errStatus;
                int retry;
                for (retry = 0; retry < ENTER_DEBUGGER_RETRY; retry++)
                {
                    errStatus = this.serialinterface.EnterDebugger();
                    Thread.Sleep(10);
                    if (errStatus == ParserErrors.ErrorOK)
                    {
                        break;
                    }

                }
                if (retry == ENTER_DEBUGGER_RETRY)
                {
                    return false;
                }
                shellControl1.Clear();
                shellControl1.Prompt = "SYS>>";
                shellControl1.Mode = "Debug";
            }
            if (command.StartsWith("XC3SProg") || command.StartsWith("xc3sprog"))
            {
                shellControl1.Clear();
                shellControl1.Prompt = "XC3SProg>>";
                this.shellControl1.Mode = "XC3SProg";
            }
            if (command.StartsWith("NSOpenOCD") || command.StartsWith("nsopenocd"))
            {
                shellControl1.Clear();
                shellControl1.Prompt = "NSOpenOCD>>";
                this.shellControl1.Mode = "NSOpenOCD";
            }
            // "com" only switches the prompt mode, and the COM case of the handler does nothing
            // with input.
            if (command.StartsWith("com"))
            {
                shellControl1.Clear();
                shellControl1.Prompt = ">>>";
                this.shellControl1.Mode = "COM";
            }
            return true;
        }
        private string GetHelpText()
        {
            return helpText;
        }

        /// <summary>
        /// Scrolls only when the caret's Y position lies below the box's height, so the view
        /// follows new output without scrolling on every change. Layout is suspended around the
        /// check.
        /// </summary>
        private void rtbLog_TextChanged(object sender, EventArgs e)
        {
            this.SuspendLayout();
            if (rtbLog.GetPositionFromCharIndex(rtbLog.SelectionStart).Y > rtbLog.Height)
            {
                rtbLog.ScrollToCaret();
            }

            this.ResumeLayout(true);
        }

        private void shellControl1_Load(object sender, EventArgs e)
        {
            // The text is stored in helpText and printed by the "help" command.
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.Append("Commands Available");
            strBuilder.Append(Environment.NewLine);
            strBuilder.Append("prompt : Changes prompt. Usage (prompt=<desired_prompt>");
            strBuilder.Append(Environment.NewLine);
            strBuilder.Append("history : prints history of entered commands");
            strBuilder.Append(Environment.NewLine);
            strBuilder.Append("cls : Clears the screen");
            strBuilder.Append(Environment.NewLine);
            strBuilder.Append("set xc3sprog : help for FPGA Read/Write. refer to helper");
            helpText = strBuilder.ToString();
        }

        #region ReadMemory
        /// <summary>
        /// 리드 메모리
        /// </summary>
        public void ReadMemory()
        {
            // Dumps a user-chosen range to a .bin file after reattaching the chain; FormRange
            // supplies target, start and length. readArg is the same object as ArgObj, so these
            // fields overwrite the shared job. Flash "flash0" keeps the read worker from parsing
            // the dump as a model description.
            if (IsAttached)
            {
                DetachChain();
            }
            if (IsAttached == false)
            {
                AttachChain();
            }
            FormRange FormSelectRange = new FormRange();
            if (FormSelectRange.ShowDialog(this) != DialogResult.OK)
                return;
            SaveFileDialog SaveFileDialog = new SaveFileDialog();
            SaveFileDialog.Filter = "Binary file(*.bin)|*.bin";
            if (SaveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            ArgumentObj readArg = ArgObj;
            readArg.FileName = SaveFileDialog.FileName;
            
            readArg.TargetMCU = FormSelectRange.TargetMCU;
            readArg.Flash = "flash0";
            readArg.StartAddress = FormSelectRange.StartAddress;
            readArg.Size = FormSelectRange.Length;
            readArg.CountOfActions = 1;
            readArg.IndexOfCurrentAction = 0;
            dgvProgress.Rows[0].Cells[0].Value = 0;
            this.backgroundWorker_Read.RunWorkerAsync(readArg);
        }

        #endregion
        #region Read Memory As Description
        /// <summary>
        /// 임시 폴더 밑의 Model.bin으로 버전체크용
        /// </summary>
        public void ReadMemoryAsTemp()
        {

            // Reads a fixed region of the main MCU's flash1 bank into ModelDescrptionPath. Flash
            // "flash1" signals the rest of the chain. The read worker parses the dump as the model
            // description in DiagSelection, and its completion starts the detect worker. That
            // worker skips serial detection, and the reboot step later writes or erases this bank.
            ArgObj.FileName = mConfig.ModelDescrptionPath;
            ArgObj.TargetMCU = "str911fam46";
            ArgObj.Flash = "flash1";
            ArgObj.StartAddress = "0x00100000";
            ArgObj.Size = "0x400";
            ArgObj.CountOfActions = 1;
            ArgObj.IndexOfCurrentAction = 0;
            dgvProgress.Rows[0].Cells[0].Value = 0;
            if (backgroundWorker_Read.IsBusy) return;
            this.backgroundWorker_Read.RunWorkerAsync(ArgObj);

        }
        #endregion
        #region bttnVersion_Click
        //comboBoxVersion 의 리스트 가져오는 부분
        private void bttnVersion_Click(object sender, EventArgs e)
        {
            // Downloads the release list for the selected model and channel with the query
            // "C=R&T=<model>&R=<channel>". It fills comboBoxVersion with "<release> <version>"
            // from the nodes whose target is that model, and shows any exception in a message box.
            try
            {
                //로컬 저장 가능한 위치에 파일 저장 
                if (!Directory.Exists(mConfig.DefaultXmlPath))
                {
                    Directory.CreateDirectory(mConfig.DefaultXmlPath);
                }

                if ((DownloadFilefromSelrerex(mConfig.ReleaseXmlName, "C=R&T=" + comboBoxModelList.SelectedItem.ToString() + "&R=" + mConfig.UpdateReleaseOption)) != DownloadErrors.OK)
                    return;

                comboBoxVersion.Items.Clear();
                DisplayStatus(0, string.Format("{0}\n\r", "Success"), LogLevels.DebugSave);
                mConfig.mXmlDBDoc = new XmlDocument();
                mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
                XmlNode root = mConfig.mXmlDBDoc.DocumentElement;
                System.Xml.XPath.XPathNavigator nav = root.CreateNavigator();
                if (comboBoxModelList.SelectedItem == null) return;
                System.Xml.XPath.XPathNodeIterator it = nav.Select(mConfig.ReleaseXmlHeader + "[@target='" + comboBoxModelList.SelectedItem.ToString() + "']");
                if (it == null || it.Count == 0)
                {
                    mConfig.mXmlDBDoc = null;
                    return;
                }
                while (it.MoveNext())
                {
                    comboBoxVersion.Items.Add(it.Current.GetAttribute("release", "") + " " + it.Current.GetAttribute("version", ""));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Acts only in manual mode: downloads the release list for the current model name and adds
        /// each matching node's version to comboBoxVersion. Outside manual mode it only empties the
        /// combo. A failed download or a missing model sets isFinished, so the timer resets the
        /// form.
        /// </summary>
        private void UpdateVersionList()
        {
            if (checkBoxManual.Checked == false)
            {
                this.comboBoxVersion.InvokeIfNeeded(() =>
                    {
                        comboBoxVersion.Text = "";
                    }
                );
                this.comboBoxVersion.InvokeIfNeeded(() =>
                    {
                        comboBoxVersion.Items.Clear();
                    }
                );
                return;
            }

            
            try
            {
                if (!Directory.Exists(mConfig.DefaultXmlPath))
                {
                    Directory.CreateDirectory(mConfig.DefaultXmlPath);
                }

                if ((DownloadFilefromSelrerex(mConfig.ReleaseXmlName, "C=R&T=" + serialinterface.ModelName + "&R=" + mConfig.UpdateReleaseOption)) != DownloadErrors.OK)
                {
                    ArgObj.isFinished = true;
                    return;
                }

                this.comboBoxVersion.InvokeIfNeeded(() =>
                    {
                        comboBoxVersion.Items.Clear();
                    }
                );
                DisplayStatus(0, string.Format("Success\n\r"), LogLevels.DebugSave);

                mConfig.mXmlDBDoc = new XmlDocument();
                mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);

                XmlNode root = mConfig.mXmlDBDoc.DocumentElement;
                System.Xml.XPath.XPathNavigator nav = root.CreateNavigator();

                System.Xml.XPath.XPathNodeIterator nodes = nav.Select(mConfig.ReleaseXmlHeader + "[@target='" + serialinterface.ModelName + "']");
                if (nodes == null || nodes.Count == 0)
                {
                    DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
                    mConfig.mXmlDBDoc = null;
                    ArgObj.isFinished = true;
                    return;
                }
                while (nodes.MoveNext())
                {
                    this.comboBoxVersion.InvokeIfNeeded(
                        () =>
                        {
                            comboBoxVersion.Items.Add(nodes.Current.GetAttribute("version", ""));
                        }
                    );
                }

                DisplayStatus(0, string.Format("Select a version for {0} from lists\n\r", serialinterface.ModelName), LogLevels.User);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        #endregion
        #region backgroundWorker_Program_DoWork
        /// <summary>
        /// 다수의 타겟을 순차적으로 업데이트
        /// </summary>
        private void backgroundWorker_Program_DoWork(object sender, DoWorkEventArgs e)
        {
            
            // Programs the single row at ArgObj.Index on a worker thread. A missing image file
            // throws, and BackgroundWorker hands the exception to the completion handler as
            // e.Error. That handler still advances Index, so the run goes on with the next row.
            ushort i = ArgObj.Index;
            
            if (!File.Exists(dgvInformation.Rows[i].Cells["ColRemark"].Value.ToString()))
            {
                throw new FileNotFoundException();
            }

            
            // The row's tap position indexes jtagtaps, and that tap's chip name selects a target
            // from the XML. No target means the image goes to an FPGA; otherwise it is flashed to
            // an MCU.
            string chainname = serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[i].Cells["ColTapPosition"].Value)].ChipName;

            Target target = mConfig.GetTargetInfo(chainname);
            string result;

            ProgramErrors prev = ProgramErrors.OK;
            
            // In Auto mode the matching package file's UpdateVersion runs before anything is
            // written, unchecked rows included.
            FileXmlInfo tempfile = GetFileinfo(dgvInformation.Rows[i].Cells["ColRemark"].Value.ToString(), ArgObj);
            
            if (tempfile != null)
                tempfile.UpdateVersion();
            // An unchecked row is reported "Completed" without programming and the step ends.
            if ((bool)dgvInformation.Rows[i].Cells["ColChecked"].Value == false)
            {
                RefreshdgvInformation(i, "Completed", ArgObj);
                ArgObj.isFinished = true;
                return;
            }
            
            RefreshdgvInformation(i, "Updating", ArgObj);
            
            /*****Update  operation****/
            if (target == null)
            {/* there is no target matched chainname in config file. perform fpga update*/
                // The file type picks the method. GPIO commands, with their arguments as written,
                // are sent before and after all FPGA programming.
                result = dgvInformation.Rows[i].Cells["ColFileType"].Value.ToString();
                string fpgaCommand = "set jtag gpio 1 0 0";
                ParseCommand(fpgaCommand.Length, fpgaCommand);
                switch (result)
                {
                    // xsvf and pof both use "set fpga prog" with the quoted path, attaching the
                    // chain first if needed.
                    case "xsvf":
                        if (IsAttached == false)
                        {
                            AttachChain();
                        }
                        fpgaCommand = 
                            "set fpga prog \""
                            + dgvInformation.Rows[i].Cells["ColRemark"].Value.ToString()
                            + "\"";
                        prev = ParseCommand(fpgaCommand.Length
                            , fpgaCommand);
                        break;
                    case "pof":
                        if (IsAttached == false)
                        {
                            AttachChain();
                        }
                        fpgaCommand = 
                            "set fpga prog \""
                            + dgvInformation.Rows[i].Cells["ColRemark"].Value.ToString() 
                            + "\"";
                        prev = ParseCommand(fpgaCommand.Length
                                , fpgaCommand);
                        break;
                    // bit files try adapter indexes 0 to 3 in turn, with the chain detached first.
                    // Each try sends a -v command, then with IsSPIFLASH an -I command using
                    // "<chip>.loader.bit" from DefaultXmlPath, and after 100 ms another -v command
                    // if the previous step succeeded. The first adapter whose last step succeeds
                    // ends the loop.
                    case "bit":
                        string position = dgvInformation.Rows[i].Cells["ColTapPosition"].Value.ToString() ;
                        string filename = dgvInformation.Rows[i].Cells["ColRemark"].Value.ToString() ;
                        for ( int j =0; j<4; j++)
                        {
                            if (IsAttached == true)
                            {
                                DetachChain();
                            }
                            string s_ftdi = "ftdi_" + j.ToString();
                            fpgaCommand = "set xc3sprog -c " + s_ftdi + " -p " + position 
                                + " -v \"" + filename + "|w|0|BIT\"";
                            prev = ParseCommand(fpgaCommand.Length
                                , fpgaCommand);
                            if (serialinterface.IsSPIFLASH == true)
                            {
                                fpgaCommand = "set xc3sprog -c " + s_ftdi + " -p " + position
                                    + " -I \"" + mConfig.DefaultXmlPath + serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[i].Cells["ColTapPosition"].Value)].ChipName + ".loader.bit\""
                                    + " \"" + filename + "|w|0|BIT\"";
                                prev = ParseCommand(fpgaCommand.Length
                                    , fpgaCommand);
                            }

                            if (prev == ProgramErrors.OK)
                            {
                                Thread.Sleep(100);
                                fpgaCommand = "set xc3sprog -c " + s_ftdi + " -p " + position
                                    + " -v \"" + filename + "|w|0|BIT\"";
                                prev = ParseCommand(fpgaCommand.Length
                                , fpgaCommand); 
                            }

                            if (prev == ProgramErrors.OK)
                            {
                                break;
                            }
                        }
                        break;
                    // Any other file type counts as an FPGA failure.
                    default:
                        prev = ProgramErrors.FPGAFail;
                        break;
                }
                fpgaCommand = "set jtag gpio 1 1 1";
                ParseCommand(fpgaCommand.Length, fpgaCommand);
            }
            else
            {
                // Up to two attempts, since cnt-- != 0 is true for 2 and 1. A second attempt
                // starts with prev not OK, so it first detaches, reattaches and sends "set jtag
                // speed 1000"; if that fails the step ends.
                int cnt=2;
                Flash db = new Flash();
                // The GPIO command depends on whether the chain has exactly one tap and the target
                // has one particular name.
                if( serialinterface.JTAGTaps.Count == 1 & target.name == "lm3sx00" )
                {
                    string u_MFM = "set jtag gpio 1 0 1";
                    ParseCommand(u_MFM.Length, u_MFM);
                }
                else
                {
                    string u_MGM = "set jtag gpio 1 0 0";
                    ParseCommand(u_MGM.Length, u_MGM);
                }
                
                while (cnt-- !=0)
                {
                    // Programming the main MCU sets IsContainedSTR9. After every row succeeds, the
                    // completion handler then starts the reboot worker.
                    if (target.name == "str911fam46")
                    {
                        mConfig.IsContainedSTR9 = true;
                    }
                    if (IsAttached == false)
                    {
                        AttachChain();
                    }
                    
                    if (prev != ProgramErrors.OK)
                    {
                        DetachChain();
                        AttachChain();
                        string maincommand = "set jtag speed 1000";
                        if ((prev = ParseCommand(maincommand.Length, maincommand)) != 0)
                        {
                            ArgObj.isFinished = true;
                            return;
                        }
				    }
                    rtbLog.InvokeIfNeeded(() =>
                        {
                     rtbLog.Refresh();
                        }
                    );
                    rtbLog.InvokeIfNeeded(() =>
                        {
                     rtbLog.Update();
                        }
                    );
                    propertyGridNup.InvokeIfNeeded(() =>
                        {
                        propertyGridNup.Refresh();
                        }
                    );
                    propertyGridNup.InvokeIfNeeded(() =>
                        {
                        propertyGridNup.Update();
                        }
                    );                    
                    // The target's flash0 bank gives the base address; without it the step ends.
                    db = mConfig.GetFlashInfo(target.name, "flash0");
		             if( db == null)
                     {
                        ArgObj.isFinished = true;
                        return;
                     }
                    
                    
		             // Init, examine, halt on the row's target CPU, erase-unlock-program at the
		             // bank base, verify, GPIO, then resume at 0x0. Each step runs only if the
		             // previous one returned OK, and full success leaves the retry loop.
		             string cmd = "set init";
		             /*****Setting Working Area*/
		             prev = ParseCommand(cmd.Length, cmd);
		             if (prev == ProgramErrors.OK)
                     {
		                cmd = "set examine";
		                prev = ParseCommand(cmd.Length, cmd);
		                if (prev == ProgramErrors.OK)
                        {
		                    cmd = "set halt 5 " + dgvInformation.Rows[i].Cells["ColTargetName"].Value.ToString() + ".cpu";
		                    prev = ParseCommand(cmd.Length, cmd);
		                    if (prev == ProgramErrors.OK)
		                    {
                                // One target name gets a flash config command before programming,
                                // with the arguments written here.
                                if (target.name == "str911fam46")
                                {
                                    string cmdConfig = "set flash config " + db.FlashLoader + " 0x100000 0x20000 0x0 0x100000 enable";
                                    prev = ParseCommand(cmdConfig.Length, cmdConfig);
                                }
                                cmd = "set flash prog " + target.name + ".cpu erase unlock \""
		                            + dgvInformation.Rows[i].Cells["ColRemark"].Value.ToString()
		                            + "\"" + " " + db.Base + " " + dgvInformation.Rows[i].Cells["ColFileType"].Value.ToString();
				                prev = ParseCommand(cmd.Length, cmd);
				                if (prev == ProgramErrors.OK)
                                {
				                    cmd = "set flash verify \""
                                        + dgvInformation.Rows[i].Cells["ColRemark"].Value.ToString()
					                    + "\" " + db.Base + " "
					                    + dgvInformation.Rows[i].Cells["ColFileType"].Value.ToString();
						                prev = ParseCommand(cmd.Length, cmd);
						                if (prev == ProgramErrors.OK)
                                        {
                                            string u_MFM = "set jtag gpio 1 1 1";
                                            ParseCommand(u_MFM.Length, u_MFM);
							                cmd = "set resume 0x0";
							                prev = ParseCommand(cmd.Length, cmd);
							                if (prev == ProgramErrors.OK)
                                                {
                                                    break;
                                                }
                                        }
                                    }
                                }
                            }
                        }
                    }

                // After both attempts fail the row keeps "Updating" and the step ends. The
                // completion handler then counts that row as not completed.
                if (prev != ProgramErrors.OK)
                {
                    ArgObj.isFinished = true;
                    return;
                }
             }

            // Reached with OK after a successful MCU write, and with either result from the FPGA
            // path.
            if (prev == ProgramErrors.OK)
            {
                RefreshdgvInformation(i, "Completed", ArgObj);
            }
            else
            {
                RefreshdgvInformation(i, "Failed", ArgObj);
                DisplayStatus(0, "ERROR : Failed to update firmware\n\r", LogLevels.User);
            }
        }
        #endregion
        #region backgroundWorker_Program_RunWorkerCompleted
        /// <summary>
        /// 타겟 인덱스를 증가시키고 모든 타겟 완료 시 재부팅
        /// </summary>
        private void backgroundWorker_Program_RunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after each row. The selection and DB options return to their
            // defaults, and Index moves to the next row.
            ArgObj.modelSelections = ArgumentObj.ModelSelections.DiagSelection;
            ArgObj.dbOptions = ArgumentObj.DBs.WebDB;
            ArgObj.Index++;
            bool result = true;
       
            // After the last row every ColResult must read "Completed". If so, and the main MCU
            // was programmed, the reboot worker runs. For earlier rows result stays true.
            if (ArgObj.Index == dgvInformation.Rows.Count)
            {
                for (int i = 0; i < dgvInformation.Rows.Count; i++)
                {
                    if (dgvInformation.Rows[i].Cells["ColResult"].Value.ToString() != "Completed")
                    {
                        result = false;
                    }
                }
                if (result == true && mConfig.IsContainedSTR9 == true)
                {
                    mConfig.IsContainedSTR9 = false;
                    this.backgroundWorker_Reboot.RunWorkerAsync();
                }
            }

            if (result == false)
            {
                DisplayStatus(0, "ERROR : Failed to update firmware\r", LogLevels.User);
            }
            // Signals the timer, which starts the next row or resets the form.
            ArgObj.isFinished = true;
        }
        #endregion
        #region backgroundWorker_Detect_DoWork
        /// <summary>
        /// Identifies the connected model over the serial debugger. With Flash "flash1" the read
        /// worker has already taken the model from flash, so detection is skipped. A manual
        /// selection does nothing here.
        /// </summary>
        private void backgroundWorker_Detect_DoWork(object sender, DoWorkEventArgs e)
        {
            
            serialinterface.BaudRate = 115200;
            if (ArgObj.Flash == "flash1")
            {
                ArgObj.isFinished = true;
                e.Result = ArgObj;
                return;
            }
            if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
            {   //Auto
                // Three rounds of up to two EnterDebugger tries, 100 ms apart. If the first round
                // fails, the UART is reopened at 38400 baud for the second. The third round always
                // runs and decides: if its last try timed out with both tries used, the model has
                // to be picked by hand.
                this.ActivateControl(false);
                ushort count = 0;
                ParserErrors nstate = ParserErrors.ErrorOK;
                for (count = 0; count < ENTER_DEBUGGER_RETRY; count++)
                {
                    nstate = this.serialinterface.EnterDebugger();
                    System.Threading.Thread.Sleep(100);
                    if (nstate == ParserErrors.ErrorOK)
                        break;
                }
                if (count == ENTER_DEBUGGER_RETRY)
                {
                    this.serialinterface.Close();
                    DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
                    this.serialinterface.BaudRate = 38400;
                    if (this.serialinterface.InitializeUART() == FTDI.FT_STATUS.FT_OK)
                    {
                        DisplayStatus(0, "Serial COM port opened\n\r", LogLevels.DebugSave);
                    }

                    for (count = 0; count < ENTER_DEBUGGER_RETRY; count++)
                    {
                        nstate = this.serialinterface.EnterDebugger();
                        System.Threading.Thread.Sleep(100);
                        if (nstate == ParserErrors.ErrorOK)
                            break;
                    }
                }

                for (count = 0; count < ENTER_DEBUGGER_RETRY; count++)
                {
                    nstate = this.serialinterface.EnterDebugger();
                    System.Threading.Thread.Sleep(100);
                    if (nstate == ParserErrors.ErrorOK)
                        break;
                }
                if ((nstate == ParserErrors.ErrorTimeOut) && (count == ENTER_DEBUGGER_RETRY))
                {
                    ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                }
                else
                {
                    // "ver\r" is tried up to twice. A timeout or two failures means manual
                    // selection, and success is followed by the "ccm\r" query.
                    for (count = 0; count < PARSE_VERSION_RETRY; count++)
                    {
                        nstate = this.serialinterface.ParseVersion("ver\r");
                        if (nstate == ParserErrors.ErrorOK)
                            break;
                        System.Threading.Thread.Sleep(0);
                    }
                    if ((nstate == ParserErrors.ErrorTimeOut) || (count == PARSE_VERSION_RETRY))
                    {
                        ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                    }
                    else if (nstate == ParserErrors.ErrorOK)
                    {
                        nstate = this.serialinterface.ParseGammaVersion("ccm\r");
                    }

                    // The model name is then looked up in the model XML chosen by the title prefix
                    // and the OEM. A name found means DiagSelection, none means manual. This
                    // lookup also runs after a failed version query, and its outcome sets
                    // modelSelections. For one OEM value nothing is looked up.
                    switch (this.Text.Split(' ')[0])
                    {
                        case "Nup":

                            switch (serialinterface.OEM)
                            {
                                case OemOptions.sony:
                                    break;
                                case OemOptions.dravonix:
                                    serialinterface.ModelName = this.serialinterface.FindeModelName_m1(
                                        mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName, mConfig.mModelList
                                    );
                                    ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                    break;
                                case OemOptions.ixrino:
                                    serialinterface.ModelName = this.serialinterface.FindeModelName_m1(
                                    mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName, mConfig.mModelList
                                    );
                                    ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                    break;
                                case OemOptions.ralrerio:
                                    serialinterface.ModelName = this.serialinterface.FindeModelName_m1(
                                        mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName, mConfig.mModelList
                                    );
                                    ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                    break;
                                case OemOptions.velvito:
                                    serialinterface.ModelName = this.serialinterface.FindeModelName_m1(
                                        mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName, mConfig.mModelList
                                    );
                                    ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                    break;
                                case OemOptions.dormelor:
                                default:
                                    serialinterface.ModelName = this.serialinterface.FindeModelName_m1(
                                        mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList
                                    );
                                    ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                    break;

                            }

                            break;
                        default:
                            serialinterface.ModelName = this.serialinterface.FindeModelName_m1(
                            mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList
                            );
                            ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                            break;
                    }
                }
            }
            // The result is the shared ArgObj, which the completion handler reads through the
            // field.
            e.Result = ArgObj;
        }
        #endregion
        #region backgroundWorker_Detect_RunWorkerCompleted
        /// <summary>
        /// 아이아이디, 버전 비교
        /// </summary>
        private void backgroundWorker_Detect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Continues on the UI thread. A detected model refreshes the candidate list in auto
            // mode, then QueryModel decides whether the run can go on.
            if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
            {
                mConfig.IsModelChanged = true;
                UpdateModelList(!checkBoxManual.Checked);
            }
            QueryErrors result = QueryModel();
            // With no model and a manual pick needed, the user is asked to choose one and the run
            // ends. DETECTError in any other selection state carries on.
            if (result == QueryErrors.DETECTError)
            {
                if (ArgObj.modelSelections == ArgumentObj.ModelSelections.NeedManualSelection)
                {
                    DisplayStatus(0, "Failed to detect model, please select your model manually.\n\r", LogLevels.User);
                    MessageBox.Show("Select model manually from the list.");
                    ActivateControl(true);
                    bttnUpdate.Enabled = true;
                    ArgObj.isFinished = true;
                    this.Cursor = Cursors.Default;
                    return;
                }
            }
            else if (result == QueryErrors.DBException)
            {
                // The lookups failed, so the run ends.
                DisplayStatus(0, "Warning: Not available model.\n\r", LogLevels.User);
                this.IsRun = false;
                bttnUpdate.Enabled = true;
                ArgObj.isFinished = true;
                this.Cursor = Cursors.Default;
                return;
            }
            this.ClearFileListTable();
            // A model without a usable package ends the run.
            if (GetPackageName() == null)
            {
                this.IsRun = false;
                bttnUpdate.Enabled = true;
                this.Cursor = Cursors.Default;
                this.ArgObj.isFinished = true;
                return;
            }
            // A version chosen in comboBoxVersion replaces the package name. Every file's
            // LatestVersion is reset to a new VersionInfo so VerifyZipfile fills it from that
            // package.
            if (this.isConfirmed == true)
            {
                PackagesInfo target01 = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                target01.Package.name = this.selectedPackage;
                for (int i = 0; i < target01.FileList.Count; i++)
                {
                    ((FileXmlInfo)target01.FileList[i]).LatestVersion = new VersionInfo();
                }
            }
            // The combo handlers are detached while the texts are set. Otherwise showing the
            // detected model and version would run the selection handlers, which clear the file
            // list and refetch versions.
            comboBoxModelList.SelectedIndexChanged -= new EventHandler(comboBoxModelList_SelectedIndexChanged);
            comboBoxVersion.SelectedIndexChanged -= new EventHandler(comboBoxVersion_SelectedIndexChanged);
            comboBoxModelList.Text = serialinterface.ModelName;
            comboBoxVersion.Items.Add(((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version);
            comboBoxVersion.Text = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version;
            comboBoxModelList.SelectedIndexChanged += new EventHandler(comboBoxModelList_SelectedIndexChanged);
            comboBoxVersion.SelectedIndexChanged += new EventHandler(comboBoxVersion_SelectedIndexChanged);
            // The forced version choice applies to this run only.
            this.isConfirmed = false;
            // Online with no local copy, the package is downloaded asynchronously and the download
            // completion starts extraction. Otherwise extraction starts now, on the existing file,
            // or in local mode without the archive steps.
            if (!this.mConfig.IsLocalUpdate && !File.Exists(mConfig.DefaultXmlPath + GetPackageName()))// ファイルのダウンロード,既存の導入パターンならここまでの工程スルー 
            {
                if (!DownloadPackages(GetPackageName()))
                {
                    DisplayStatus(0, "Check Internet connection. Anyway, local binary file will be used\n\r", LogLevels.User);
                    DialogResult msgResult = MessageBox.Show(
                     "인터넷이 연결되어 있지 않습니다. 종료 하시려면 'Abort',재시도 하시려면 'Retry', 인터넷을 사용 하지 않고 특정 배포 패키지를 사용하시려면 'Ignore'를 선택 하세요. , ",
                      ProductName, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Asterisk);
                    if (msgResult == DialogResult.Abort)
                    {
                        this.Cursor = Cursors.Default;
                        ArgObj.isFinished = true;
                        return;
                    }
                    else if (msgResult == DialogResult.Retry)
                    {
                        this.mConfig.IsLocalUpdate = false;
                    }
                    else if (msgResult == DialogResult.Ignore)
                    {
                        return;
                    }
                }
                else
                {
                    // DownloadPackages has queued the download. The cursor is restored and the
                    // flow resumes in webClient_DownloadFileCompleted.
                    this.Cursor = Cursors.Default;
                    return;
                }
            }
            else
            {
                if (backgroundWorker_Extraction.IsBusy) return;
                this.backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
            }
        }
        #endregion
        #region backgroundWorker_Extraction_DoWork
        private void backgroundWorker_Extraction_DoWork(object sender, DoWorkEventArgs e)
        {
            // Calls GetPackageName again on the worker thread. When online, the archive is
            // verified and, on OK, extracted with the arguments shown, from the program folder.
            // ExtractionStatus records the outcome for the completion handler. In local mode
            // nothing is verified or extracted, and ExtractionStatus keeps its current value.
            string filename = GetPackageName();
            try
            {
                if (mConfig.IsLocalUpdate == false)
                {
                    ZipErrors res = VerifyZipfile(filename);

                    switch (res)
                    {
                        case ZipErrors.OK:
                            DisplayStatus(0, string.Format("Extracting {0}...", filename), LogLevels.User);
                            Process pss = new Process();

                            pss.StartInfo.UseShellExecute = false;
                            pss.StartInfo.FileName = Application.StartupPath + "\\nz.exe";
                            pss.StartInfo.CreateNoWindow = true;
                            pss.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            pss.StartInfo.WorkingDirectory = Application.StartupPath;
                            pss.StartInfo.Arguments = "x -y -otemp \"" + mConfig.DefaultXmlPath + filename + "\"";
                            pss.Start();
                            pss.WaitForExit();    // Waits here for the process to exit.
                            pss.Refresh();
                            Thread.Sleep(2000);

                            DisplayStatus(0, string.Format("{0}\n\r", (ZipErrors)pss.ExitCode), LogLevels.User);

                            ArgObj.ExtractionStatus = ZipErrors.OK;
                            break;
                        // A fatal archive error deletes the package, so the next run downloads it
                        // again, and marks the XML set as absent.
                        case ZipErrors.ErrorFatal:
                            DisplayStatus(0, string.Format("Zip Error code:{0}\n\r", res.ToString()), LogLevels.DebugSave);
                            mConfig.IsLocalUpdate = false;
                            mConfig.IsExistXML = false;
                            
                            if (File.Exists(mConfig.DefaultXmlPath + filename))
                            {
                                File.Delete(mConfig.DefaultXmlPath + filename);
                            }
                            ArgObj.ExtractionStatus = ZipErrors.ErrorFatal;
                            break;	//*Error
                        // Any other code, including UserStop from a version mismatch, is recorded
                        // as Unknown.
                        default:
                            DisplayStatus(0, string.Format("Zip Error code:{0}\n\r", res.ToString()), LogLevels.DebugSave);
                            ArgObj.ExtractionStatus = ZipErrors.Unknown;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are wrapped with the package name, and the completion handler receives
                // them in e.Error.
                throw new Exception("ExtractFiles:" + filename, ex);
            }
            e.Result = ArgObj;
        }
        #endregion
        #region backgroundWorker_Extraction_RunWorkerCompleted
        private void backgroundWorker_Extraction_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Only a run with no exception and status OK goes on. CheckUpdate builds the rows,
            // then ProgramAuto asks for confirmation and starts programming.
            if (e.Error == null && ArgObj.ExtractionStatus == ZipErrors.OK)
            {
                if (!CheckUpdate(ArgObj))
                {
                    DisplayStatus(0, "Corruption detected. Cleaned up. Please, try again.\n\r", LogLevels.User);
                    File.Delete(mConfig.DefaultXmlPath + GetPackageName());
                    ReportErrors();
                    // Index set to the row count sends the timer to its reset branch.
                    ArgObj.Index = (ushort)dgvInformation.Rows.Count;
                    ArgObj.isFinished = true;
                    return;
                }
                ProgramAuto(ArgObj);
            }
            else
                ArgObj.isFinished = true;
        }
        #endregion
        #region backgroundWorker_Read_DoWork
        /// <summary>
        /// Three loader file names read an FPGA back with the library's xc3sprog command, each at a
        /// fixed chain position. Any other target dumps flash: init, examine, halt, dump Size bytes
        /// from StartAddress into FileName, then resume.
        /// </summary>
        private void backgroundWorker_Read_DoWork(object sender, DoWorkEventArgs e)
        {
            if (ArgObj.TargetMCU == "xc3s200anft256.loader.bit")
            {
                string cmd = "set xc3sprog -c ftdi -p 5 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ParseCommand(cmd.Length, cmd);
                System.Windows.Forms.MessageBox.Show("Read back is completed");
            }
            else if (ArgObj.TargetMCU == "xc6slx25t3csg324c.loader.bit")
            {
                string cmd = "set xc3sprog -c ftdi -p 4 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ParseCommand(cmd.Length, cmd);
                System.Windows.Forms.MessageBox.Show("Read back is completed");
            }
            else if (ArgObj.TargetMCU == "xc6slx150t3fgg676c.loader.bit")
            {
                string cmd = "set xc3sprog -c ftdi -p 0 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ParseCommand(cmd.Length, cmd);
                System.Windows.Forms.MessageBox.Show("Read back is completed");
            }

			
			else
			{
                string cmd = "set init";
                ParseCommand(cmd.Length, cmd);
                cmd = "set examine";
                ParseCommand(cmd.Length, cmd);
                cmd = "set halt 5 " + ArgObj.TargetMCU + ".cpu";
                ParseCommand(cmd.Length, cmd);
                cmd = "set flash dump "
                    + ArgObj.TargetMCU + ".cpu"
                    + " \""
                    + ArgObj.FileName
                    + "\" "
                    + ArgObj.StartAddress
                    + " "
                    + ArgObj.Size;
                ParseCommand(cmd.Length, cmd);
                cmd = "set resume";
                ParseCommand(cmd.Length, cmd);
            } 
            // After a flash1 read in DiagSelection, the dump is parsed as the model description:
            // model name, release, and each device's package ID and version. Each device is placed
            // on the tap at AbsPos − 1 (AbsPos 1 is tap 0) and added to ProductInfo. No model name
            // means manual selection.
            if (ArgObj.Flash == "flash1" && ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
            {
                this.serialinterface.description = mConfig.GetDescriptionFromFlashBank1();
                this.serialinterface.ModelName = mConfig.GetDetectedModelName();
                this.serialinterface.release = mConfig.GetDetectedRelease();
                if (serialinterface.ProductInfo != null)
                {
                    serialinterface.ProductInfo.Clear();
                }
                int count = mConfig.GetDetectedDeivceCount();
                for (int i = 0; i < count; i++)
                {
                    DeviceInfo newProduct = new DeviceInfo();
                    string name00 = mConfig.GetDetectedDevice(i);
                    VersionInfo version00 = mConfig.GetDetectedVersion(name00);
                    this.serialinterface.JTAGTaps[version00.AbsPos - 1].PackageID = name00;
                    this.serialinterface.JTAGTaps[version00.AbsPos - 1].Version = version00.ToString();
                    newProduct.ID = name00;
                    newProduct.Version = version00;
                    this.serialinterface.ProductInfo.Add(newProduct);
                }
                if (this.serialinterface.ModelName == null)
                {
                    ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                }
            }
            e.Result = ArgObj;//ModelName
        }

        private void backgroundWorker_xc3sprog_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs the ShellCommand from the worker argument through the native library.
            string cmd = (e.Argument as ArgumentObj).ShellCommand;
            ParseCommand(cmd.Length, cmd);
        }
        //전원 다시 입력, Reboot
        private void backgroundWorker_Reboot_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs once every row succeeded and the main MCU was programmed. It halts that CPU. If
            // ArgObj.Flash is "flash1", it erases that bank in Manual mode and otherwise writes a
            // fresh description from ProgramVersion. It then resumes, logs the time since
            // ReferenceStartTime and reopens the UART. A non-OK init, examine or halt ends the
            // worker at that step.
            ProgramErrors prev;
            if (IsAttached == false)
            {
                AttachChain();
            }

            Target db = mConfig.GetTargetInfo("str911fam46");
            Flash bank = mConfig.GetFlashInfo("str911fam46", "flash1");

            string cmd = "set init";
            prev = FormAdvance.ParseCommand(cmd.Length, cmd);
            if (prev != ProgramErrors.OK)
                return;
            cmd = "set examine";
            prev = FormAdvance.ParseCommand(cmd.Length, cmd);
            if (prev != ProgramErrors.OK)
                return;
            cmd = "set halt 5 " + db.name + ".cpu";
            prev = FormAdvance.ParseCommand(cmd.Length, cmd);
            if (prev != ProgramErrors.OK)
                return;
            if (ArgObj.Flash == "flash1")
            {
                switch (ArgObj.modes)
                {
                    case UpdateOptions.Manual:
                        // The erase arguments are sent as written.
                        cmd = "set flash erase " + db.name + ".flash1 0 1";
                        prev = FormAdvance.ParseCommand(cmd.Length, cmd);
                        break;
                    default:
                        ProgramVersion();
                        cmd = "set flash prog " + db.name + ".cpu erase unlock \""
                            + mConfig.ModelTempDescrptionPath
                            + "\""
                            + " " + bank.Base + " bin";
                        prev = FormAdvance.ParseCommand(cmd.Length, cmd);
                        break;
                }
                
            }
            
            cmd = "set resume";
            prev = FormAdvance.ParseCommand(cmd.Length, cmd);
            DateTime elapsedStopTime = DateTime.Now;
            TimeSpan elapsedTime = elapsedStopTime - ReferenceStartTime;
            // A run started 95.5 seconds earlier prints "Total elapsed time: 95.5seconds".
            DisplayStatus(0, string.Format("Total elapsed time: {0}seconds\n\r", elapsedTime.TotalSeconds), LogLevels.User);
            this.IsRun = false;
            this.serialinterface.InitializeUART();
        }
        #endregion
        #region backgroundWorker_Read_RunWorkerCompleted
        /// <summary>
        /// Only a flash1 read goes on, by starting the detect worker with the result object; every
        /// other read ends here.
        /// </summary>
        private void backgroundWorker_Read_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ArgumentObj temp = e.Result as ArgumentObj;
            if (temp.Flash == "flash1")
            {
                if (backgroundWorker_Detect.IsBusy) return;
                this.backgroundWorker_Detect.RunWorkerAsync(temp);
            }
        }
        #endregion


    }
}
