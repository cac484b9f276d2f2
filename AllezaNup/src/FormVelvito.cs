/*
 * Drives a firmware update station from one WinForms window. It opens a serial port and a JTAG
 * chain through serialinterface and the native NSOpenOCD library, identifies the board, and
 * fetches release XML and a package archive from a web server. It then tests and unpacks the
 * archive with nz.exe and writes each image to MCU flash or an FPGA. Every device action is a text
 * command sent to ParseCommand, whose log and progress callbacks feed the grids and the log file.
 * An update runs as a chain: bttnUpdate_Click, then the Detect, download and Extraction stages,
 * then one Program worker run per grid row. The shared ArgObj carries the row index, the progress
 * counters and the isFinished flag, which timerForIcon_Tick polls to start the next row or reset
 * the controls.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Collections;
using System.IO;
using System.ComponentModel;
using FTD2XX_NET;
using System.Threading;
using Alleza.ThreadSafe;
using Alleza.util.ANSI;

namespace Alleza.Nup
{
    /// <summary>
    /// Host-facing form. Besides its own buttons, outside callers can reach it through the
    /// implemented interfaces, and FormVelvito_FormClosed treats a non-null MdiParent as a
    /// FormIDEMDIParent. Most members share ArgObj, mConfig and serialinterface, so changing how
    /// one stage uses them affects the others.
    /// </summary>
    public class FormVelvito : Form, IJTAGRescan, IOpenable, IProgramable, ISetAutomode, ISetManualmode, IRead
    {
        #region Constants
        /// <summary>
        /// Number of EnterDebugger attempts per round. After each retry loop, the code compares the
        /// loop counter with this value to tell that every attempt failed, so that comparison must
        /// stay in step with the loop bound.
        /// </summary>
        const UInt16 ENTER_DEBUGGER_RETRY = 2;
        /// <summary>
        /// Number of ParseVersion attempts in backgroundWorker_Detect_DoWork; reaching it counts as
        /// a failed version query and leads to NeedManualSelection.
        /// </summary>
        const Byte PARSE_VERSION_RETRY = 2;
        /// <summary>
        /// Rich edit message that sets tab stops; SetTabSize sends it with an array of stops
        /// measured in dialog units.
        /// </summary>
        private const int EM_SETTABSTOPS = 0x00CB;
        #endregion

        #region Components
        private System.ComponentModel.IContainer components;
        private ToolStripPanel BottomToolStripPanel;
        private Label label1;
        private DataGridView dgvProgress;
        private DataGridViewProgressbarColumn Column1;
        private RadioButton radioButtonBeta;
        private ToolStripContainer toolStripContainer1;
        private SplitContainer splitContainerPropertryGridNup;
        private TableLayoutPanel tableLayoutPanel1;
        private DataGridView dgvStatus;
        private DataGridViewTextBoxColumn dataGridViewProgressbarColumn1;
        private Alleza.UILibrary.ShellControl shellControl1;
        private RichTextBox rtbLog;
        private DataGridView dgvInformation;
        private DataGridViewProgressbarColumn ColSTATUS;
        private DataGridViewTextBoxColumn ColFile;
        private DataGridViewTextBoxColumn ColTargetName;
        private DataGridViewTextBoxColumn ColFileType;
        private DataGridViewTextBoxColumn ColResult;
        private DataGridViewTextBoxColumn ColDetect;
        private DataGridViewTextBoxColumn ColLatest;
        private DataGridViewTextBoxColumn ColRemark;
        private DataGridViewTextBoxColumn ColTapPosition;
        private DataGridViewCheckBoxColumn ColChecked;
        private Panel panel1;
        private CheckBox checkBoxManual;
        private RadioButton radioButtonRTM;
        private RadioButton radioButtonRC;
        private ComboBox comboBoxModelList;
        private Label lblUserMessage;
        private Button bttnUpdate;
        private Button bttnExit;
        private Button bttnDetail;
        private PropertyGrid propertyGridNup;
        private Button bttnVersion;
        private ToolStripPanel TopToolStripPanel;
        private ToolStripPanel RightToolStripPanel;
        private ToolStripPanel LeftToolStripPanel;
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
        /// Enabled in InitializeComponent with no Interval set, so it ticks at the WinForms default
        /// of 100 ms. In timerForIcon_Tick it spins the label image while IsRun is set. It is also
        /// the scheduler that picks up ArgObj.isFinished to program the next row or reset the
        /// controls.
        /// </summary>
        private System.Windows.Forms.Timer TimerForIcon;
        /// <summary>
        /// One worker per update stage. Their DoWork handlers run off the UI thread, which is why
        /// controls are touched through InvokeIfNeeded. Completion handlers chain the next stage: a
        /// flash1 Read leads to Detect, Detect to download or Extraction, Extraction to Program,
        /// and a fully successful Program run to Reboot.
        /// </summary>
        private BackgroundWorker backgroundWorker_xc3sprog;
        private BackgroundWorker backgroundWorker_Read;
        private BackgroundWorker backgroundWorker_Detect;
        private BackgroundWorker backgroundWorker_Extraction;
        private BackgroundWorker backgroundWorker_Program;
        private BackgroundWorker backgroundWorker_Reboot;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private ComboBox comboBoxVersion;
        #endregion

        #region Variables
        /// <summary>
        /// Single state object shared by all stages. The workers, the web client callbacks, the
        /// progress callback and the timer all read and write this instance rather than their event
        /// arguments; only backgroundWorker_xc3sprog_DoWork uses e.Argument. Its Index field is the
        /// dgvInformation row being handled.
        /// </summary>
        public ArgumentObj ArgObj = new ArgumentObj();
        /// <summary>
        /// Configuration object that supplies the local folder (DefaultXmlPath), the server
        /// address, the XML file names and the parsed lists. mPackageList is keyed by model name,
        /// and its FileList entries drive both the grid and the flash commands.
        /// </summary>
        public ConfigXml mConfig = new ConfigXml();
        /// <summary>
        /// Serial and JTAG access object. It also holds the scanned taps (jtagtaps/JTAGTaps), the
        /// model name and the product info, and in debug mode it is the object shown and edited in
        /// propertyGridNup.
        /// </summary>
        public SerialInterface serialinterface = new SerialInterface();
        public bool detailenable = true;
        /// <summary>
        /// True while an update is running. It makes the timer rotate the label image, and
        /// ActivateControl sets and clears it together with the enabled state of the update
        /// controls.
        /// </summary>
        bool IsRun = false;

        public int previouslenght = 0;
        /// <summary>
        /// Log writer opened in FormVelvito_Load and closed in FormVelvito_FormClosing; Log flushes
        /// it after every entry. Anything that logs must run between those two points.
        /// </summary>
        public StreamWriter mErrorReport;
        private bool mIsDebugMode;
        /// <summary>
        /// Whether the JTAG chain is open. Only AttachChain and DetachChain write it, and most
        /// flows detach and attach again to force a fresh scan.
        /// </summary>
        private bool IsAttached;
        /// <summary>
        /// Set when a Program run starts; backgroundWorker_Reboot_DoWork subtracts it from the
        /// current time to report the total seconds.
        /// </summary>
        private DateTime ReferenceStartTime;
        /// <summary>
        /// Delegates handed to native code are kept in fields so the garbage collector does not
        /// reclaim them while the library still holds their function pointers. A delegate created
        /// inline for AddLogCallback could be collected, and the next native callback would then
        /// fail.
        /// </summary>
        private CallBackPrintLogForDll mPrintLogForDLL;
        private CallBackPrintLogForWriteFlash mPrintLogForWriteFlash;
        /// <summary>
        /// Thread running PollMessage; it loops until FormVelvito_FormClosing aborts it.
        /// </summary>
        private Thread mTerminalthread;
        private bool mProgramAutoMode;
        /// <summary>
        /// Package file name picked through comboBoxVersion.
        /// backgroundWorker_Detect_RunWorkerCompleted uses it, together with isConfirmed, to
        /// replace the package name for the model.
        /// </summary>
        private string selectedPackage;
        private string helpText;
        #endregion

        #region Static Variables
        /// <summary>
        /// Decides whether InitOutLog clears the log and resets verbosity. Load passes true once
        /// and then resets it. The update handlers pass the current value and then set it to true,
        /// so the first update after start keeps the start-up log and later ones clear it.
        /// </summary>
        static Boolean FirstIssued = false;
        #endregion

        #region DLL Import
        #region OpenOCD
        [DllImport("NSOpenOCD.dll", EntryPoint = "AddLogCallback", CallingConvention = CallingConvention.Cdecl)]
        static extern void AddLogCallback(CallBackPrintLogForDll callback);
        [DllImport("NSOpenOCD.dll", EntryPoint = "RemoveLogCallback", CallingConvention = CallingConvention.Cdecl)]
        static extern void RemoveLogCallback(CallBackPrintLogForDll callback);
        /// <summary>
        /// Entry point for every device action. The command text (for example "set init" or "set
        /// flash prog ...") is passed with its length. The returned ProgramErrors value is the only
        /// success signal callers check.
        /// </summary>
        [DllImport("NSOpenOCD.dll", EntryPoint = "ParseCommand", CallingConvention = CallingConvention.Cdecl)]
        static extern ProgramErrors ParseCommand(int argc, String args);
        [DllImport("NSOpenOCD.dll", EntryPoint = "GetTapCount", CallingConvention = CallingConvention.Cdecl)]
        static extern int GetTapCount();
        /// <summary>
        /// Returns a native tap pointer that jtag_tap.ptrTojtag_tap turns into a managed tap.
        /// BuildTap and BuildTarget call it with positions from GetTapCount()-1 down to 0.
        /// </summary>
        [DllImport("NSOpenOCD.dll", EntryPoint = "GetTapbyPos", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetTapbyPos(int pos);
        [DllImport("NSOpenOCD.dll", EntryPoint = "GetTapbyDottedName", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr GetTapbyDottedName(int pos);
        /// <summary>
        /// Registers the delegate the library calls with a percentage and a message during writes;
        /// CallBackFlashWrite turns those calls into grid updates.
        /// </summary>
        [DllImport("NSOpenOCD.dll", EntryPoint = "AddProgressCallback", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr AddProgressCallback(CallBackPrintLogForWriteFlash callback);
        #endregion OpenOCD
        #region General Windows Handling
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Overload taking an int array as lParam, used by SetTabSize so the marshaller passes a
        /// pointer to the tab stop values.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int[] lParam);
        #endregion
        #region Check Internet Connection
        /// <summary>
        /// Reports whether the machine has an internet connection and returns connection flags in
        /// Description. The update handlers print those flags in hex when it returns false.
        /// </summary>
        [DllImport("wininet.dll")]
        private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);
        #endregion
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Standard dispose pattern: the designer container, which holds the timer, is released
        /// only on an explicit dispose.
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
        /// Designer-built layout. tableLayoutPanel1 stacks, top to bottom: the button panel (row
        /// 0), dgvInformation (row 1), rtbLog (row 2), the shell control (row 3) and dgvStatus (row
        /// 4); bttnDetail_Click changes the height of row 1. The property grid sits in Panel2,
        /// which stays collapsed until debug mode opens it. Other methods address dgvInformation
        /// columns by name and pass cells to Rows.Add in this column order, so renaming or
        /// reordering columns breaks them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVelvito));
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
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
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
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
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
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.pictureBox3);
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
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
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
            // FormVelvito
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
            this.Name = "FormVelvito";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(this.FormVelvito_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormVelvito_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormVelvito_FormClosing);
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
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProgress)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Constructor/Destuctor
        /// <summary>
        /// Builds the controls, sets the log tab stops, and turns on debug mode only for the exact
        /// argument "debug"; any other string, including null, keeps the normal layout. Reading
        /// rtbLog.Handle in SetTabSize creates the control's handle here, before the form is shown.
        /// </summary>
        public FormVelvito(string mode)
        {
            InitializeComponent();

            SetTabSize(8);

            if (mode == "debug")
            {
                IsDebugMode = true;
            }
        }

        /// <summary>
        /// Start-up sequence: title and layout first, then the log file, the native callbacks, the
        /// tables and finally the service interface. The OEM comes from the first word of the
        /// title, so the title text decides which server queries and model lists are used later.
        /// </summary>
        private void FormVelvito_Load(object sender, EventArgs e)
        {
            // extract version information from Product version
            string[] separator = { ".", " " };
            string[] arrValues = this.ProductVersion.Split(separator, StringSplitOptions.RemoveEmptyEntries);
            this.Text = this.Text + " Ver" + arrValues[0] + "." + arrValues[1] + "." + arrValues[2];
            
            comboBoxVersion.Enabled = false;
            comboBoxModelList.Enabled = false;
            checkBoxManual.Enabled = true;

            // The form is set to its maximum size first so that bttnDetail_Click takes its first
            // branch. That branch hides the detail row, labels the button Detail and shrinks the
            // window to MinimumSize.
            Size = MaximumSize;
            bttnDetail_Click(this, null);
            // Uses the word before the first space of the title, for example "Nup" from "Nup
            // Ver1.2.3"; DownloadDB and the Detect worker branch on the same word.
            serialinterface.SetOEM(this.Text.Split(' ')[0]);

            // Not recommeded implementation
            serialinterface.mMainMCU = "str911fam46_cpu";
            // XPath to the MODEL nodes of the series matching the OEM. The OEM case in
            // propertyGridNup_PropertyValueChanged rebuilds it the same way when the OEM changes.
            mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM.ToString() + "']/MODEL";

            // error log preparation
            try {
                // Removes the previous run's log so each run starts a fresh file, named after the
                // window title, in the start-up folder.
                if (File.Exists(Application.StartupPath + "\\" + Text + ".log.txt")) 
                {
                    File.Delete(Application.StartupPath + "\\" + Text + ".log.txt");
                }
            } catch (Exception) {
                mErrorReport = new StreamWriter(Stream.Null); // the old log cannot be removed (held open or read-only): this run keeps no log
            }
            // Opens the real log only when the catch did not already set a null-stream writer.
            // AppendText creates the file, since it was just deleted.
            if (mErrorReport == null) mErrorReport = File.AppendText(Application.StartupPath + "\\" + this.Text + ".log.txt");

            OperatingSystem os = Environment.OSVersion;
            Log("OS -->" + os.Platform.ToString() + ":" + os.Version.ToString(), mErrorReport);

            // The callbacks are stored in fields before they are registered with the library
            // below; see the field comments for why.
            mPrintLogForDLL = CallBackPrintLogDll;
            mPrintLogForWriteFlash = CallBackFlashWrite;

            // Debug mode shows serialinterface in the property grid and opens Panel2. Otherwise
            // the grid and the log box are hidden, leaving only the status rows for the user.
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

            // Starts with the reduced column set; ColDetect keeps its designer visibility.
            InitializeTable(false);
			
			// InitOutLog is called with true once here, which clears the log and sends "set
			// verbose 0". The flag is then reset so the first update click does not clear again.
			FirstIssued = true;
			InitOutLog(FirstIssued);
			FirstIssued = false;

			// The log and progress callbacks are registered, the terminal polling thread started
			// and auto mode set only when the service interface opens. On failure the form stays
			// open without them after the warning.
			if (serialinterface.InitNS24() == FTDI.FT_STATUS.FT_OK)
			{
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

        /// <summary>
        /// Tear-down order: stop native logging into this form, stop the terminal thread, release
        /// the port and the chain, then close the log. DetachChain still logs through mErrorReport,
        /// so the writer is closed last.
        /// </summary>
        private void FormVelvito_FormClosing(object sender, FormClosingEventArgs e)
        {
            RemoveLogCallback(mPrintLogForDLL);

            if (mTerminalthread != null)
            {
                // PollMessage never returns on its own, so the thread is aborted and joined before
                // the serial interface it reads from is closed.
                mTerminalthread.Abort();
                mTerminalthread.Join();
            }

            DeactivateRS232();
            DetachChain();
            mErrorReport.Close();
        }

        /// <summary>
        /// As an MDI child the form clears the parent's reference to it. Run on its own, it ends
        /// the whole process after closing, which also stops any worker still running.
        /// </summary>
        private void FormVelvito_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (MdiParent != null)
            {
                ((FormIDEMDIParent)MdiParent).childFormNumber = null;
            }
            else
            {
                Process p = Process.GetCurrentProcess();
                p.Kill();
            }
        }
        #endregion Constructor/Destructor

        #region Properties of this class
        public bool IsDebugMode
        {
            get { return mIsDebugMode; }
            set { mIsDebugMode = value; }
        }
        #endregion Properties of this class

        #region Methods

        #region Actions for Access
        /// <summary>
        /// Starts the foreground thread that feeds decoded serial output into rtbLog. It is stopped
        /// through mTerminalthread in FormVelvito_FormClosing or when the process ends.
        /// </summary>
        public void ActivateANSIDecoder()
        {
                mTerminalthread = new Thread(PollMessage);
                mTerminalthread.Start();
        }
        #endregion

        #region Command Line Handler
        /// <summary>
        /// Appends one timestamped line and flushes at once, so entries reach the file even when
        /// the process is ended with Kill. The \r in the format, followed by WriteLine's newline,
        /// puts a carriage return before each line end.
        /// </summary>
        public static void Log(string logMessage, TextWriter w)
        {
            w.WriteLine(DateTime.Now.ToString() + " :{0}\r", logMessage);
            w.Flush();
        }

        /// <summary>
        /// Progress callback from the library during flash and FPGA writes. ipg is the percentage
        /// of the current action, while the bar shows overall progress across CountOfActions.
        /// Example: with 4 actions, on action index 1 at ipg 50, the bar shows (50 + 1*100)/4 = 37
        /// with integer division. Values above 100 are clamped, and ipg 100 moves on to the next
        /// action.
        /// </summary>
        private void CallBackFlashWrite(int ipg, string msg)
        {

            // Guards the divisions below against zero when no action count was prepared.
            // ReadMemory sets 1, and the program paths count their actions first.
            if (ArgObj.CountOfActions == 0) ArgObj.CountOfActions = 1;
            if ((ipg + (ArgObj.IndexOfCurrentAction * 100)) / ArgObj.CountOfActions <= 100)
            {
                dgvProgress.InvokeIfNeeded(() => { dgvProgress.Rows[0].Cells[0].Value = (ipg + (ArgObj.IndexOfCurrentAction * 100)) / ArgObj.CountOfActions; });
            }
            else
            {
                dgvProgress.InvokeIfNeeded(() => { dgvProgress.Rows[0].Cells[0].Value = 100; });
                
            }
            // Each report of exactly 100 advances the action index once, so the next callback
            // counts from the next action's share of the bar.
            if (ipg == 100)
            {
                ArgObj.IndexOfCurrentAction++;
            }

            dgvStatus.InvokeIfNeeded(() => { dgvStatus.Rows[0].Cells[0].Value = msg; });
            // Writes the raw per-action percentage into the status cell of the row being
            // programmed, ArgObj.Index; nothing is written while the table is empty.
            if (dgvInformation.RowCount != 0)
            {
                dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[ArgObj.Index].Cells["ColStatus"].Value = ipg; });
            }
        }
        /// <summary>
        /// Log callback from the library. A null message is the signal to clear rtbLog. Any other
        /// message is passed to serialinterface.AddString, as DisplayStatus does, and written to
        /// the log file. The file, line and function arguments are not used.
        /// </summary>
        private void CallBackPrintLogDll(IntPtr priv,String file, Int32 line, String function, String msg)
        {
            if (msg == null)
            {
                rtbLog.InvokeIfNeeded(() => { rtbLog.Clear(); });
                return;
            }
            serialinterface.AddString(msg);
            Log(msg, mErrorReport);
        }

        /// <summary>
        /// With update true, clears the on-screen log and sends "set verbose 0" to the library;
        /// with false it does nothing.
        /// </summary>
        private void InitOutLog(Boolean update)
        {
            if (update == true)
            {
                
                rtbLog.Clear();
                string param = "set verbose 0";
                ParseCommand(param.Length, param);
            }
        }

        /// <summary>
        /// Routes a message by level. DebugSave goes to serialinterface and the log file only.
        /// Progress only sets the bar to value. Progress_Info_DebugSave sets the bar and the status
        /// line and logs. User sets the status line and logs. value is ignored except at the two
        /// progress levels, and any other level is dropped.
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
                    dgvProgress.InvokeIfNeeded(() => { dgvProgress.Rows[0].Cells[0].Value = value; });
                    dgvProgress.InvokeIfNeeded(() => { dgvProgress.Update(); });
                    break;
                case LogLevels.Progress_Info_DebugSave:
                    dgvProgress.InvokeIfNeeded(() => { dgvProgress.Rows[0].Cells[0].Value = value; });
                    dgvProgress.InvokeIfNeeded(() => { dgvProgress.Update(); });
                    dgvStatus.InvokeIfNeeded(() => { dgvStatus.Rows[0].Cells[0].Value = msg; });
                    dgvStatus.InvokeIfNeeded(() => { dgvStatus.Update(); });
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                case LogLevels.User:
                    dgvStatus.InvokeIfNeeded(() => { dgvStatus.Rows[0].Cells[0].Value = msg; });
                    dgvStatus.InvokeIfNeeded(() => { dgvStatus.Update(); });
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                default:
                    break;
            }
        }
        #endregion CLI Command Util

        #region Global Methods

        #region Actions for Device
        #region Common Dev control
        /// <summary>
        /// Set when a version is chosen in comboBoxVersion. It is cleared once the Detect
        /// completion has used it, or when the manual box is unchecked.
        /// </summary>
        public bool isConfirmed = false;
        
        #endregion Common Dev control

        /// <summary>
        /// Fetches one server file into DefaultXmlPath. The option "deviceDB" requests the device
        /// XML by its name; any other option becomes the query string of GetXml.aspx, for example
        /// "U=x&amp;C=M". A failed request shows a message and returns WebException. Any other
        /// failure, such as a locked local file, is rethrown wrapped with this method's name.
        /// </summary>
        DownloadErrors DownloadFilefromSelrerex(string filename, string option)
        {
            string temp = mConfig.DefaultXmlPath + filename;
            try
            {
                // Deletes the old copy first, because FileMode.CreateNew below throws when the
                // file exists.
                if (File.Exists(temp)) File.Delete(temp);

                DisplayStatus(0, String.Format("Downloading {0} from server....", filename), LogLevels.User);
                using (FileStream fs = new FileStream(temp, FileMode.CreateNew))
                {
                    BinaryWriter w = new BinaryWriter(fs);

                    HttpWebRequest fileReq;
                    if (option == "deviceDB")
                    {
                        fileReq = (HttpWebRequest)WebRequest.Create(mConfig.WebServerAddr + mConfig.DeviceXmlName);
                    }
                    else
                    {
                        fileReq = (HttpWebRequest)WebRequest.Create(mConfig.WebServerAddr + "GetXml.aspx?" + option);
                    }
                    // 180000 ms, three minutes, before GetResponse gives up with a WebException.
                    fileReq.Timeout = 180000;
                    Stream fileReqStrResp = fileReq.GetResponse().GetResponseStream();
                    byte[] fileReqBuffer = new byte[1024];
                    int size;
                    // Copies the response in 1024-byte blocks until Read returns 0 at the end of
                    // the stream.
                    while ((size = fileReqStrResp.Read(fileReqBuffer, 0, fileReqBuffer.Length)) > 0)
                    {
                        fs.Write(fileReqBuffer, 0, size);
                    }
                    fs.Close();
                    w.Close();
                }
            }
            catch (WebException)
            {
                DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
                return DownloadErrors.WebException;
            }
            catch (Exception ex)
            {
                throw new Exception("DownloadFilefromSelrerex", ex);
            }
            return DownloadErrors.OK;
        }

        /// <summary>
        /// Downloads the release databases in a fixed order: package XML, model list(s), then
        /// device XML. Each file is parsed right after its download and its DOC date attribute
        /// logged, so a malformed file fails here rather than later. The first non-OK download
        /// result is returned at once, and exceptions are wrapped. Success marks the XML as present
        /// in mConfig.
        /// </summary>
        DownloadErrors DownloadDB()
        {
            DownloadErrors err;

            XmlDocument xmldoc = new XmlDocument();

            DisplayStatus(0, "Download release information...\n\r", LogLevels.DebugSave);
            string date;

            try
            {
                if (!Directory.Exists(mConfig.DefaultXmlPath)) Directory.CreateDirectory(mConfig.DefaultXmlPath);

                string filename = mConfig.PackageXmlName;
                string option;
                // A "Nup" title asks for the package list without an OEM filter; any other title
                // limits the list to the current OEM with U=<OEM>.
                if (Text.Split(' ')[0] == "Nup") //OEM version
                {
                    option = "";
                }
                else
                {
                    option = "U=" + serialinterface.OEM.ToString();
                }

                if ((err = DownloadFilefromSelrerex(filename, option)) != DownloadErrors.OK)
                {
                    return err;
                }
                xmldoc.Load(mConfig.DefaultXmlPath + mConfig.PackageXmlName);
                date = xmldoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);

                // The "Nup" build downloads the model list for the current OEM plus one list per
                // OEM name handled in backgroundWorker_Detect_DoWork, since detection chooses its
                // list by OEM. Other builds need only their own list.
                switch (this.Text.Split(' ')[0])
                {
                    case "Nup":
                        if ((err = DownloadFilefromSelrerex(mConfig.ModelXmlName, "U=" + serialinterface.OEM.ToString() + "&C=M")) != DownloadErrors.OK) 
                            return err;
                        xmldoc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
                        date = xmldoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        if ((err = DownloadFilefromSelrerex(mConfig.MarsahllModelXmlName, "U=velvito&C=M")) != DownloadErrors.OK) 
                            return err;
                        xmldoc.Load(mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName);
                        date = xmldoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        if ((err = DownloadFilefromSelrerex(mConfig.RalrerioModelXmlName, "U=ralrerio&C=M")) != DownloadErrors.OK) 
                            return err;
                        xmldoc.Load(mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName);
                        date = xmldoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        if ((err = DownloadFilefromSelrerex(mConfig.DravonixModelXmlName, "U=dravonix&C=M")) != DownloadErrors.OK)
                            return err;
                        xmldoc.Load(mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName);
                        date = xmldoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        if ((err = DownloadFilefromSelrerex(mConfig.IxrinoModelXmlName, "U=ixrino&C=M")) != DownloadErrors.OK)
                            return err;
                        xmldoc.Load(mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName);
                        date = xmldoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        break;
                    default:
                        if ((err = DownloadFilefromSelrerex(mConfig.ModelXmlName, "U=" + serialinterface.OEM.ToString() + "&C=M")) != DownloadErrors.OK) 
                            return err;
                        xmldoc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
                        date = xmldoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                        break;
                }

                // The device XML is fetched last for every build; BuildTap and BuildTarget look up
                // taps by IDCODE in it.
                if ((err = DownloadFilefromSelrerex(mConfig.DeviceXmlName, "deviceDB")) != DownloadErrors.OK) return err;
                xmldoc.Load(mConfig.DefaultXmlPath + mConfig.DeviceXmlName);
                date = xmldoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                DisplayStatus(0, String.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
            }
            catch (Exception ex)
            {
                throw new Exception("DownloadDB", ex);
            }
            DisplayStatus(0, "Release information is successfully downloaded.\n\r", LogLevels.User);
            mConfig.IsExistXML = true;
            return DownloadErrors.OK;
        }

        /// <summary>
        /// Fills comboBoxModelList with the models mConfig finds compatible with the IDCODEs on the
        /// scanned chain, logging each as "\t00:name", "\t01:name" and so on. It does nothing when
        /// passed false, so callers pass !checkBoxManual.Checked for auto mode. While
        /// IsModelChanged is false and at least one model is listed, serialinterface.ModelName is
        /// cleared, so an earlier choice is not reused.
        /// </summary>
        private void UpdateModelList(bool state)
        {
            if (state != true)
            {
                return;
            }
            // The IDCODE array follows JTAGTaps order, which BuildTap filled starting from the
            // highest chain position.
            string[] TapOnChain = new string[serialinterface.JTAGTaps.Count];
            for (int i = 0; i < TapOnChain.Length; i++)
            {
                TapOnChain[i] = serialinterface.JTAGTaps[i].IDCode;
            }
            mConfig.CreateModelListByChain(TapOnChain);

            if (comboBoxModelList.Items != null)
            {
                comboBoxModelList.InvokeIfNeeded(() => { comboBoxModelList.Items.Clear(); });
            }

            UInt16 index = 0;

            if (state == true) DisplayStatus(0, "Updating model list\n\r", LogLevels.DebugSave);
            foreach (string Modelname in mConfig.mModelList)
            {
                comboBoxModelList.InvokeIfNeeded(() => { comboBoxModelList.Items.Add(Modelname); });
                if (state == true)
                {
                    DisplayStatus(0, String.Format("\t{0:D2}:{1}\n\r", index++, Modelname), LogLevels.DebugSave);
                }
                if (!mConfig.IsModelChanged)
                {
                    serialinterface.ModelName = null;
                }
            }
        }

        /// <summary>
        /// Empties the grid only; the FileList entries in mConfig stay.
        /// </summary>
        private void ClearFileListTable()
        {
            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows.Clear(); });
        }


        /// <summary>
        /// true shows the detail columns used when files come from a package. false clears the
        /// table and hides the target, type, result, remark and tap position columns, as at
        /// start-up.
        /// </summary>
        private void InitializeTable(Boolean state)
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

        /// <summary>
        /// Adds user-picked files for the selected model in auto mode. Each file is appended to the
        /// model's FileList with update set. A file with an extension also gets a grid row whose
        /// ColRemark holds the full path the Program worker opens, with ColTapPosition 0 and
        /// ColChecked true. Without a model it only shows a message.
        /// </summary>
        private void AddFiles(OpenFileDialog dlg)
        {
            UInt16 rowCount = 0;
            if (serialinterface.ModelName == null) 
            {
                MessageBox.Show("Select model manually from the list.");
                return;
            }
            PackagesInfo objpackageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

            foreach (string filename in dlg.FileNames)
            {
                FileXmlInfo objFileXmlInfo = new FileXmlInfo();
                objFileXmlInfo.name = filename;
                objFileXmlInfo.update = true;
                objpackageinfo.FileList.Add(objFileXmlInfo);
                // Example: "C:\img\a.b.bin" splits into three parts, so the type is "bin". A name
                // without a dot yields one part, so it gets a FileList entry but no row.
                string[] fn = filename.Split('.');
                if (fn.Count() >= 2)
                {
                    string result;
                    if (fn[fn.Count() - 1].CompareTo("xsvf") == 0) result = "None";
                    else result = "None";
                    string filetype = fn[fn.Count() - 1];
                    dgvInformation.Rows.Add(0, filename, result, filetype, "ready", "Unknown", "Unknown", filename, 0, true);
                    rowCount++;
                }
            }
        }

        /// <summary>
        /// Adds one package file as a grid row and returns false only when the path does not exist.
        /// ColFile gets the bare file name, which RefreshdgvInformation later matches against
        /// FileList names; ColRemark gets the full path used by the programming commands. A file
        /// without an extension returns true but adds no row.
        /// </summary>
        private bool AddFiles(string strfilenames, string chipname, string detectedversion, string latestversion, string tapposition, bool isUpdate)
        {
            string filetype;
            UInt16 rowCount = 0;

            if (File.Exists(strfilenames) != true) return false;

            string[] strpath = strfilenames.Split('\\');
            string[] fn = strpath[strpath.Count() - 1].Split('.');
            if (fn.Count() > 1)
            {
                filetype = fn[fn.Count() - 1];
                dgvInformation.Rows.Add(0, strpath[strpath.Count()-1], chipname, filetype, "ready", detectedversion, latestversion,
                    strfilenames, tapposition, isUpdate);
                // The new row is the last one; its progress cell reads "Wait.." until programming
                // updates it.
                if (dgvInformation.Rows.Count > 0)
                {
                    ((DataGridViewProgressbarCell)(dgvInformation.Rows[dgvInformation.Rows.Count - 1].Cells["ColStatus"])).DrawText = "Wait..";
                }
                rowCount++;
            }
            return true;
        }

        /// <summary>
        /// true re-enables the update button and release choices and clears IsRun; false disables
        /// them and sets IsRun, which starts the spinner. Users can delete rows only while the
        /// controls are disabled. Calls go through InvokeIfNeeded because the Detect worker calls
        /// this from its own thread.
        /// </summary>
        private void ActivateControl(Boolean state)
        {
            if (state == true)
            {
                bttnUpdate.InvokeIfNeeded(() => { bttnUpdate.Enabled = true; });
                radioButtonBeta.InvokeIfNeeded(() => { radioButtonBeta.Enabled = true; });
                radioButtonRC.InvokeIfNeeded(() => { radioButtonRC.Enabled = true; });
                radioButtonRTM.InvokeIfNeeded(() => { radioButtonRTM.Enabled = true; });
                dgvInformation.InvokeIfNeeded(() => { dgvInformation.AllowUserToDeleteRows = false; });
                IsRun = false;
            }
            else
            {
                bttnUpdate.InvokeIfNeeded(() => { bttnUpdate.Enabled = false; });
                radioButtonBeta.InvokeIfNeeded(() => { radioButtonBeta.Enabled = false; });
                radioButtonRC.InvokeIfNeeded(() => { radioButtonRC.Enabled = false; });
                radioButtonRTM.InvokeIfNeeded(() => { radioButtonRTM.Enabled = false; });
                dgvInformation.InvokeIfNeeded(() => { dgvInformation.AllowUserToDeleteRows = true; });
                IsRun = true;
            }
        }

        /// <summary>
        /// Writes the result text into ColResult; backgroundWorker_Program_RunWorkerCompleted later
        /// requires every row to read exactly "Completed". In manual mode that is all. In auto mode
        /// it refreshes device info and updates the row from the FileList entry whose file name
        /// equals ColFile. Updating shows the detected version. Completed and Failed show the
        /// updated version with OK or FAIL. Any other text shows OK, with the detected version as
        /// latest.
        /// </summary>
        private void RefreshdgvInformation(int row, string result, ArgumentObj argObj)
        {
            dgvInformation.InvokeIfNeeded(() => {
                dgvInformation.Rows[row].Cells["ColResult"].Value = result;
            });

            if (argObj.modes != UpdateOptions.Auto)
            {
                return;
            }
            serialinterface.GetDeviceInfo(); // Reconfirm 
            PackagesInfo objPackageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            switch (result)
            {
                case "Updating":
                    foreach (FileXmlInfo tempfile in objPackageinfo.FileList)
                    {
                        string[] arrdr = tempfile.name.Split('\\');
                        // FileList names are full paths while ColFile holds only the last path
                        // segment, so the comparison uses the part after the final backslash.
                        if (arrdr[arrdr.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].Cells["ColDetect"].Value = tempfile.DetectedVersion.ToString() == "0.0.0.0" ? "Unknown" : tempfile.DetectedVersion.ToString(); });
                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].Selected = true; });
                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.DeepSkyBlue; });
                        }
                    }
                    break;

                case "Completed":
                    foreach (FileXmlInfo tempfile in objPackageinfo.FileList)
                    {
                        string[] arrdr = tempfile.name.Split('\\');
                        if (arrdr[arrdr.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString(); });
                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black; });
                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].Cells["ColStatus"].Value = 0; });
                            dgvInformation.InvokeIfNeeded(() => { ((DataGridViewProgressbarCell)(dgvInformation.Rows[row].Cells["ColStatus"])).DrawText = "OK"; });
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }
                    }
                    break;
                case "Failed":
                    foreach (FileXmlInfo tempfile in objPackageinfo.FileList)
                    {
                        string[] arrdr = tempfile.name.Split('\\');
                        if (arrdr[arrdr.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString(); });
                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black; });
                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].Cells["ColStatus"].Value = 0; });
                            dgvInformation.InvokeIfNeeded(() => { ((DataGridViewProgressbarCell)(dgvInformation.Rows[row].Cells["ColStatus"])).DrawText = "FAIL"; });
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }
                    }
                    break;

                // Reached with the empty result that ProgramAuto passes when nothing needs
                // updating.
                default:
                    foreach (FileXmlInfo tempfile in objPackageinfo.FileList)
                    {
                        string[] arrdr = tempfile.name.Split('\\');
                        if (arrdr[arrdr.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {

                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.DetectedVersion.ToString(); });
                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black; });
                            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Rows[row].Cells["ColStatus"].Value = 0; });
                            dgvInformation.InvokeIfNeeded(() => { ((DataGridViewProgressbarCell)(dgvInformation.Rows[row].Cells["ColStatus"])).DrawText = "OK"; });
                        }
                    }
                    break;
            }
            dgvInformation.InvokeIfNeeded(() => { dgvInformation.Refresh(); });
        }

        /// <summary>
        /// Starts an asynchronous download of the package from the server's /OCU/ folder into
        /// DefaultXmlPath and returns true at once. Progress goes to the bar, and
        /// webClient_DownloadFileCompleted continues the sequence.
        /// </summary>
        bool DownloadPackages(string filename)
        {
            bool state = true;
            string localpath; // path at end

            WebClient webClient = new WebClient();

            if (!Directory.Exists(mConfig.DefaultXmlPath)) Directory.CreateDirectory(mConfig.DefaultXmlPath);
            localpath = mConfig.DefaultXmlPath + filename;

            DisplayStatus(0, String.Format("Request to download {0}\n\r", filename), LogLevels.User);
			DisplayStatus(0, String.Format("Save as {0}\n\r", localpath), LogLevels.DebugSave);
            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
            webClient.DownloadFileAsync(new Uri(mConfig.WebServerAddr + "/OCU/" + filename), localpath);

            return state;
        }

        /// <summary>
        /// Forwards the web client's percentage to the progress bar.
        /// </summary>
        public void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DisplayStatus(e.ProgressPercentage,"",LogLevels.Progress);
        }
        /// <summary>
        /// End of the package download. On error it sets isFinished so the timer restores the
        /// controls. On success it checks that the file named by GetPackageName exists, then starts
        /// the Extraction worker with the shared ArgObj.
        /// </summary>
        public void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                DisplayStatus(0, "Release package is successfully downloaded.\n\r", LogLevels.User);
			}
            else
            {
                DisplayStatus(0, "Fail to download release package.\n\r", LogLevels.User);
                ArgObj.isFinished = true;
                return;
            }
            if (!File.Exists(mConfig.DefaultXmlPath + GetPackageName()))
            {
                DisplayStatus(0, String.Format("ERROR : File not found {0}\n\r", mConfig.DefaultXmlPath + GetPackageName()), LogLevels.User);
                return;
            }
            DisplayStatus(0, String.Format("Package file: {0} downloaded.....OK\n\r", GetPackageName()), LogLevels.DebugSave);

            backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
        }

        /// <summary>
        /// Checks the databases in order: package info, then the model (or, with no model, whether
        /// any model was offered), then the device info for that model. A non-null string from
        /// mConfig is an error text and is displayed. No model with an empty model list gives
        /// DBException. No model with a non-empty list gives DETECTError, which the Detect
        /// completion turns into a manual-selection prompt.
        /// </summary>
        private QueryErrors QueryModel()
        {
            String querystring = null;

            querystring = mConfig.GetPackageInfo();
            if (querystring != null)
            {
                DisplayStatus(0, String.Format("{0}\n\r", querystring), LogLevels.DebugSave);
                return QueryErrors.DBException;
            }

            if (serialinterface.ModelName != null)
            {
                querystring = mConfig.GetModelInfo(serialinterface.ModelName);
                if (querystring != null)
                {
                    DisplayStatus(0, String.Format("{0}\n\r", querystring), LogLevels.User);
                    return QueryErrors.DBException;
                }
            }
            else
            {
                if (mConfig.mModelList.Count == 0)
                {
                    return QueryErrors.DBException;
                }
                else
                {
                    return QueryErrors.DETECTError;
                }

            }

            querystring = mConfig.GetModelDeviceInfo();
            if (querystring != null)
            {
                DisplayStatus(0, String.Format("{0}\n\r", querystring), LogLevels.User);
                return QueryErrors.DBException;
            }

            return QueryErrors.OK;
        }

        /// <summary>
        /// Same checks as QueryModel reduced to a bool: false on any error text or when no model is
        /// set.
        /// </summary>
        private bool VerifyResult()
        {
            String querystring = null;

            querystring = mConfig.GetPackageInfo();

            if (querystring != null)
            {
                DisplayStatus(0, String.Format("{0}\n\r", querystring), LogLevels.DebugSave);
                return false;
            }

            if (serialinterface.ModelName != null)
            {
                querystring = mConfig.GetModelInfo(serialinterface.ModelName);
                if (querystring != null)
                {
                    DisplayStatus(0, String.Format("{0}\n\r", querystring), LogLevels.User);
                    return false;
                }
            }
            else
            {
                return false;
            }
            querystring = mConfig.GetModelDeviceInfo();
            if (querystring != null)
            {
                DisplayStatus(0, String.Format("{0}\n\r", querystring), LogLevels.User);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Records a manual model choice; IsModelChanged tells UpdateModelList not to clear
        /// ModelName. The serial baud rate depends on the model: 38400 for "BCI-SE1", 115200 for
        /// all others. The model's FileList is then emptied so the files added next belong to this
        /// choice only.
        /// </summary>
        private void comboBoxModelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (serialinterface.ModelName != (String)comboBoxModelList.SelectedItem)
            {
                serialinterface.ModelName = (String)comboBoxModelList.SelectedItem;
                mConfig.IsModelChanged = true;
            }
            else
            {
                mConfig.IsModelChanged = false;
            }
            switch (serialinterface.ModelName)
            {
                case "BCI-SE1":
                    serialinterface.BaudRate = 38400;
                    break;
                default:
                    serialinterface.BaudRate = 115200;
                    break;
            }
			// With the manual box checked, this downloads the release list for the new model and
			// fills comboBoxVersion.
			UpdateVersionList();
            PackagesInfo info = (PackagesInfo)mConfig.mPackageList[comboBoxModelList.SelectedItem];
            if (info != null) info.FileList.Clear();
        }

        /// <summary>
        /// Returns the package archive name for the current model after calling GetDeviceInfo. It
        /// returns null with a message when no model is set or the release has no package for it.
        /// It also returns null when the package has no FileList entries, because the name is only
        /// taken inside that loop. Exceptions are rethrown wrapped.
        /// </summary>
        string GetPackageName()
        {
            String filename = null;

            try
            {
                serialinterface.GetDeviceInfo();
                if (serialinterface.ModelName != null)
                {
                    PackagesInfo info = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                    if (info == null)
                    {
                        DisplayStatus(0, String.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
                        return filename;
                    }
                    foreach (object obj in info.FileList)
                    {
                        FileXmlInfo finfo = (FileXmlInfo)obj;
                        filename = info.Package.name;
                    }
                }
                else
                {
                    DisplayStatus(0, "Select model manually\n\r", LogLevels.User);
                    return filename;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetPackageName Error", ex);
            }
            return filename;
        }


        /// <summary>
        /// Turns the package's FileList into grid rows and assigns image files to taps. With manual
        /// selection, every file whose comparison against a null version reports ALWAYSUPDATE is
        /// listed with detected version Unknown. With diagnosis, each file is matched to the
        /// detected device with the same ID, compared with its version, and listed with detected
        /// and latest versions and its update flag. Returns false as soon as a listed file is
        /// missing on disk.
        /// </summary>
        bool CheckUpdate(ArgumentObj argObj)
        {
            bool ret = true;

			ArrayList infos = serialinterface.GetDeviceInfo(); // in case, refind the information
			PackagesInfo objPackageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];			
			switch (argObj.modelSelections)
			{
				case ArgumentObj.ModelSelections.ManualSelction: //Manual lookup table
					if (objPackageinfo != null)
					{
						foreach (FileXmlInfo fi in objPackageinfo.FileList) 
                        {
                            if (fi.CompareVesion(null) == FileXmlInfo.Difference.ALWAYSUPDATE)
                            {
                                String filename = fi.name;
                                // The chip name is the device ID up to the first underscore, so
                                // "str911fam46_cpu" gives "str911fam46".
                                String chipname = fi.devid.Split('_')[0];
                                // order counts taps from 1, while grid tap positions and jtagtaps
                                // start at 0, hence order-1.
                                ret = AddFiles(filename, chipname, "Unknown", fi.LatestVersion.ToString(), (fi.order-1).ToString(), true);
                                
                            }
                            if (ret == false)
                            {
                                DisplayStatus(0, String.Format("Error: {0} is not found.\n\r", fi.name), LogLevels.User);
                                break;
                            }
                            // order 0 is mapped to tap 0 as well, so the index never goes below
                            // zero.
                            if (fi.order > 0) serialinterface.jtagtaps[fi.order-1].ImageFile = fi.name;
                            else serialinterface.jtagtaps[fi.order].ImageFile = fi.name;
						}
					}
					break;
				case ArgumentObj.ModelSelections.DiagSelection: //Model matching
					if (objPackageinfo != null)
					{
						foreach (FileXmlInfo fi in objPackageinfo.FileList)
						{
							foreach (DeviceInfo di in infos)
							{
								if (fi.devid == di.ID)
								{
									fi.CompareVesion(di.Version);
                                    String filename = fi.name;
                                    String chipname = fi.devid.Split('_')[0];
                                    ret = AddFiles(filename, chipname, fi.DetectedVersion.ToString(), fi.LatestVersion.ToString(), (fi.order-1).ToString(), fi.update);
                                    if (ret == false)
                                    {
                                        DisplayStatus(0, String.Format("Error: {0} is not found.\n\r", fi.name), LogLevels.User);
                                        break;
                                    }
                                    if (fi.order > 0) serialinterface.jtagtaps[fi.order - 1].ImageFile = fi.name;
                                    else serialinterface.jtagtaps[fi.order].ImageFile = fi.name;
								}
							}
                            // Also stops the outer loop once a file is missing, keeping the false
                            // result.
                            if (ret == false)
                                break;
						}
					}
					break;
				default:
					break;
			}
			propertyGridNup.InvokeIfNeeded(() => { propertyGridNup.Refresh(); });
			return ret;
        }

        private void RefreshPropertyGrid(bool state)
        {
            if (state == true)
                propertyGridNup.Refresh();
        }

        #region actions for UI components setting
        /// <summary>
        /// Finds the FileList entry whose full path equals the row's ColRemark; in manual mode it
        /// returns null, so the Program worker skips the version update. The paths match because
        /// VerifyZipfile set each entry's name to DefaultXmlPath plus the archived file name, and
        /// CheckUpdate copied that name into ColRemark.
        /// </summary>
        private FileXmlInfo GetFileinfo(string filename, ArgumentObj argObj)
        {
            if (argObj.modes != UpdateOptions.Auto)
            {
                return null;
            }
            PackagesInfo objPackageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            foreach (FileXmlInfo fileinfo in objPackageinfo.FileList)
            {
                if (filename == fileinfo.name)
                {
                    return fileinfo;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Turns the label image a quarter turn per tick while running. isFinished is the handshake
        /// with the workers. When it is set, the timer starts the next row if Index is below the
        /// row count; after the last row it resets the model, version and manual-selection
        /// controls. It then clears the flag so each completion is handled once.
        /// </summary>
        public void timerForIcon_Tick(Object sender, EventArgs e)
        {
            if (IsRun == true)
            {
                label1.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                label1.Invalidate();
            }
            if (ArgObj.isFinished == true)
            {
                // Paths that want to stop the sequence set Index to the row count before setting
                // isFinished, which sends the timer into the reset branch.
                if (ArgObj.Index < dgvInformation.Rows.Count)
                {
                    ProgramNextTarget();
                    
                }
                else
                {
                    ArgObj.Index = 0;
                    serialinterface.ModelName = null;
                    ActivateControl(true);
                    comboBoxModelList.InvokeIfNeeded(() => { comboBoxModelList.Items.Clear(); });
                    comboBoxModelList.InvokeIfNeeded(() => { comboBoxModelList.Text = ""; });
                    comboBoxVersion.InvokeIfNeeded(() => { comboBoxVersion.Items.Clear(); });
                    comboBoxVersion.InvokeIfNeeded(() => { comboBoxVersion.Text = ""; });
                    checkBoxManual.InvokeIfNeeded(() => { checkBoxManual.Enabled = true; });
                    comboBoxVersion.InvokeIfNeeded(() => { comboBoxVersion.Enabled = true; });
                    comboBoxModelList.InvokeIfNeeded(() => { comboBoxModelList.Enabled = true; });
                    checkBoxManual.InvokeIfNeeded(() => { checkBoxManual.Checked = false; });

                }
                ArgObj.isFinished = false;
            }
        }

		/// <summary>
		/// Hex dump of a string, two lowercase digits per byte, with a line break before each ESC
		/// (27). Example: "A", ESC, "[" gives "41", a newline, then "1b5b".
		/// </summary>
		public String str2hex(String strData)
		{
			String s = "";
			byte[] bytes = str2bytes(strData);
			foreach (byte ch in bytes)
			{
				if (ch == 27)
				{
					s += '\n';
				}
				s += string.Format("{0:x2}", ch);
			}
			return s;
		}
		/// <summary>
		/// Converts with Encoding.Default, the system's ANSI code page.
		/// </summary>
		public byte[] str2bytes(string byteData)
		{
			ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
			return System.Text.Encoding.Default.GetBytes(byteData);
		}

        /// <summary>
        /// Renders decoded terminal characters into rtbLog. A clearscreen flag clears the box
        /// first, and a backspace (0x08) deletes the last character. Anything else sets the box
        /// background and the selection colour from the item, then appends the character. The box
        /// is made writable only for the deletion and read-only again at once.
        /// </summary>
        public void TerminalMessage(ArrayList charset)
        {
            foreach (ANSIChar temp in charset)
            {
                if (temp.clearscreen == true)
                {
                    rtbLog.InvokeIfNeeded(() => { rtbLog.Clear(); });
				}
				if (temp.character == 0x8) // backSpace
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
					Color temp_color;
					temp_color = temp.backgroundcolor;
                    rtbLog.InvokeIfNeeded(() => { rtbLog.BackColor = temp_color; });
					rtbLog.InvokeIfNeeded(() => { rtbLog.SelectionColor = temp.fontcolor; });
					rtbLog.InvokeIfNeeded(() => { rtbLog.AppendText("" + (char)temp.character); });
				}
            }
        }
        /// <summary>
        /// Loop of the terminal thread. Every 10 ms it lets serialinterface parse its buffer and
        /// renders any characters returned. It has no exit condition; FormVelvito_FormClosing
        /// aborts it.
        /// </summary>
        public void PollMessage()
        {
            while (true)
            {
                serialinterface.ParseBuffer();
                ArrayList outcharset = new ArrayList();
                outcharset = serialinterface.GetResult();

                if ((outcharset != null) && (outcharset.Count > 0)) // add exception after initial stage
                {
					TerminalMessage(outcharset);
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Sets one tab stop width for rtbLog. Tab stops are given in dialog units, four per
        /// average character width, so space 8 gives 32 units, a tab every eight characters.
        /// </summary>
        public void SetTabSize(int space)
        {
            int[] tabStops = new int[] { space * 4 };
            SendMessage(rtbLog.Handle, EM_SETTABSTOPS, tabStops.Length, tabStops);
        }

		/// <summary>
		/// Starts the automatic update. It chooses detection or manual lookup from the checkbox and
		/// refreshes the release databases when online; otherwise it marks a local update. It then
		/// rescans the chain, refreshes the model and version lists and hands over to the Detect
		/// worker. A failure before that sets isFinished so the timer resets the controls. An
		/// exception is logged and passed to ReportErrors.
		/// </summary>
		private void bttnUpdate_Click(object sender, EventArgs e)
        {
            serialinterface.SetOEM(this.Text.Split(' ')[0]);
            bttnUpdate.Enabled = false;
            Cursor = System.Windows.Forms.Cursors.WaitCursor;

            DisplayStatus(0, "", LogLevels.Progress);
            try
            {
                ArgObj.modelSelections = (checkBoxManual.Checked == true) ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
                InitOutLog(FirstIssued);
                FirstIssued = true;
                comboBoxModelList.Text = " ";

                mConfig.IsExistXmlDB();
                ClearFileListTable();

                int desc;
                // Offline, the update continues with files already on disk. IsLocalUpdate makes
                // the Detect completion skip the download and the Extraction worker skip testing
                // and unpacking.
                bool ret = InternetGetConnectedState(out desc, 0);
                if (ret == true)
                {
                    if (DownloadDB() != DownloadErrors.OK)
                    {
                        DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
                        Cursor = System.Windows.Forms.Cursors.Default;
                        ArgObj.isFinished = true;
                        return;
                    }
                }
                else
                {
                    DisplayStatus(0, String.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", desc), LogLevels.User);
                    mConfig.IsLocalUpdate = true;
                }

                // Detaches and attaches again so taps, targets and ImageFile assignments come from
                // a fresh scan. If the attach fails, IsAttached stays false and the sequence ends
                // below.
                if (IsAttached)
                {
                    DetachChain();
                }

                if (!IsAttached)
                {
                    AttachChain();
                }

                if (!IsAttached)
                {
                    Cursor = System.Windows.Forms.Cursors.Default;
                    ArgObj.isFinished = true;
                    return;
                }

                propertyGridNup.InvokeIfNeeded(() => { propertyGridNup.Refresh(); });

                // In auto mode the list is built from the chain; with the box checked this does
                // nothing.
                UpdateModelList(!checkBoxManual.Checked);
				
				UpdateVersionList();
				checkBoxManual.Enabled = false;
                comboBoxVersion.Enabled = false;
                comboBoxModelList.Enabled = false;
                // The Detect worker is started only when idle; otherwise the click ends after this
                // setup.
                if (backgroundWorker_Detect.IsBusy != true)
                {
                    backgroundWorker_Detect.RunWorkerAsync(ArgObj);
                }
            }
            catch (Exception ex)
            {
                DisplayStatus(0, String.Format("{0}\n\r", ex.ToString()), LogLevels.DebugSave);
                Cursor = System.Windows.Forms.Cursors.Default;
                ReportErrors();
            }
            Cursor = System.Windows.Forms.Cursors.Default;
        }

        /// <summary>
        /// Offered after critical failures. In a local update it announces termination and closes
        /// the form. It then asks whether to report: No closes the form, Yes flushes the log and
        /// opens FormReport with the log file name.
        /// </summary>
        public void ReportErrors()
        {
            if (mConfig.IsLocalUpdate == true)
            {
                MessageBox.Show("Critical errors are occured. this program will be terminated.", ProductName, MessageBoxButtons.OK);
                this.Close();
            }
            if (MessageBox.Show("Cirtical errors are occured. could you report this errors?", ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Stop)
                == DialogResult.No)
            {
                this.Close();
                return;
            }
            mErrorReport.Flush();
            FormReport FormReport = new FormReport(this.Text + ".log.txt");
            FormReport.Show();
        }

        private ZipErrors VerifyZipfile(string filename)
        {
            DisplayStatus(0, String.Format("Verify {0}...", filename), LogLevels.User);
            Process proc = new Process();
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.FileName = Application.StartupPath + "\\nz.exe";
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // Runs the t command on the quoted archive path in DefaultXmlPath. Standard output is
            // read to the end before WaitForExit so the child cannot block on a full pipe.
            proc.StartInfo.Arguments = "t \"" + mConfig.DefaultXmlPath + filename + "\"";

            proc.Start();
            string temp = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            proc.Refresh();
            // Fixed 2 s pause after the test finishes.
            Thread.Sleep(2000);

            string[] templines = temp.Split('\r', '\n');
            string[] filenames = new string[templines.Length];
            int realzipCount = 0;
            for (int i = 0; i < templines.Length; i++)
            {
                if (templines[i].StartsWith("Testing"))
                {
                    // Token 5 of the tool's output line, split on single spaces, is taken as the
                    // archived file name.
                    filenames[realzipCount] = templines[i].Split(' ')[5];
                    realzipCount++;
                }
            }
            int fileCount = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList.Count;
            for (int i = 0; i < realzipCount; i++)
            {
                string[] realfilenames = filenames[i].Split('.');
                int j = 0;
                for (j = 0; j < fileCount; j++) 
                {
                    // "MCU" in part 2 stands for "str911fam46_cpu". Example:
                    // "x.y.MCU.z.1.2.3.4.bin" sets that device's latest version to 1.2.3.4.
                    // Convert.ToByte throws for parts that are not numbers from 0 to 255.
                    if (realfilenames[2] == "MCU") realfilenames[2] = "str911fam46_cpu";
                    if (((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).devid == realfilenames[2])
                    {
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).name = mConfig.DefaultXmlPath + filenames[i];
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Major = Convert.ToByte(realfilenames[4]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Minor = Convert.ToByte(realfilenames[5]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Revision = Convert.ToByte(realfilenames[6]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j]).LatestVersion.Build = Convert.ToByte(realfilenames[7]);
                        break;
                    }
                }
            }
            for (int i = 0; i < fileCount; i++)
            {
                if (((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion.ToString() == "0.0.0.0")
                {
                    // The message quotes parts 3 to 6 of the archive name split on dots, so the
                    // archive name needs at least seven dot-separated parts.
                    string[] screendisplay = filename.Split('.');
                    DisplayStatus(0, String.Format("Error: " + mConfig.UpdateReleaseOption + " " + screendisplay[3] + "." + screendisplay[4] + "." + screendisplay[5] + "." + screendisplay[6] + ". Package is not compatible with the {0}\n\r", serialinterface.ModelName), LogLevels.User);
                    return ZipErrors.UserStop;
                }
            }
            DisplayStatus(0, String.Format("{0}\n\r", (ZipErrors)proc.ExitCode), LogLevels.User);
            return (ZipErrors)proc.ExitCode;
        }

        /// <summary>
        /// Toggles between the compact view and the full view, depending on whether the form is at
        /// its maximum size. Compact: dgvInformation row height 0, MinimumSize, button reads
        /// Detail. Full: row height 168, MaximumSize, button reads Default.
        /// </summary>
        private void bttnDetail_Click(object sender, EventArgs e)
        {
            if (Size == MaximumSize)
            {
                bttnDetail.Text = "Detail";
                tableLayoutPanel1.RowStyles[1].Height = 0;
                Size = MinimumSize;
            }
            else
            {
                bttnDetail.Text = "Default";
                tableLayoutPanel1.RowStyles[1].Height = 168;
                Size = MaximumSize;
            }
        }

        /// <summary>
        /// Ends the process at once. Unlike closing the window, this path does not pass through
        /// FormVelvito_FormClosing, so the log relies on Log flushing every line.
        /// </summary>
        private void bttnExit_Click(object sender, EventArgs e)
        {
            Process p = Process.GetCurrentProcess();
            p.Kill();
        }
        #endregion Actions for Device

        /// <summary>
        /// The release option (BETA, RTM or RC) goes into the R= parameter of release list
        /// downloads and into error texts. Each handler acts only for the button that became
        /// checked.
        /// </summary>
        private void radioButtonBeta_CheckedChanged(object sender, EventArgs e)
        {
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

        /// <summary>
        /// Opens the serial port and the JTAG interface, clears and rescans the chain, registers
        /// taps and targets with the library and prepares any "ip00cx" CPU. It returns false with
        /// IsAttached false when either port fails or the scan reports a connection failure; other
        /// scan results continue. It returns true after setting IsAttached.
        /// </summary>
        public bool AttachChain()
        {
            /* Open for Serial */
            if (serialinterface.InitializeUART() != FTDI.FT_STATUS.FT_OK)
            {
                DisplayStatus(0, "Fail to open serial port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);

                Cursor = System.Windows.Forms.Cursors.Default;
                return IsAttached = false;
            }
            propertyGridNup.InvokeIfNeeded(() => { propertyGridNup.Refresh(); });
            DisplayStatus(0, "Serial COM port opened.\n\r", LogLevels.DebugSave);

            /* Open for JTAG */
            if (serialinterface.InitializeJTAG(mConfig.GetInterfaceInfo().ToString()) != FTDI.FT_STATUS.FT_OK)
            {
                DisplayStatus(0, "Fail to open JTAG port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);

                Cursor = System.Windows.Forms.Cursors.Default;
                return IsAttached = false;
            }

            // BuildTap appends to these lists, so they are emptied before each scan.
            serialinterface.jtagtaps.Clear();
            serialinterface.ProductInfo.Clear();
            string param = "set tap scan";
            ProgramErrors err = ParseCommand(param.Length, param);
            if (err == ProgramErrors.ERROR_JTAG_CONNECTION_FAIL)
            {
                MessageBox.Show("Please check service card connection, target power, etc.");
                DisplayStatus(0, "Please chheck service card connection, target power, etc.\n\r", LogLevels.User);

                return IsAttached = false;
            }

            // BuildTap fills jtagtaps, which the ip00cx loop below reads. BuildTarget then
            // registers each cpu tap's target and flash banks.
            BuildTap(false);
            BuildTarget(false);

            propertyGridNup.InvokeIfNeeded(() => { propertyGridNup.Refresh(); });
            propertyGridNup.InvokeIfNeeded(() => { propertyGridNup.Update(); });

            // Each tap whose chip is "ip00cx" is initialised, examined, halted and sent the pll
            // command; the first failing command makes AttachChain return false.
            for (int i = 0; i < serialinterface.jtagtaps.Count; i++) // cpu module detected
            {
                if (serialinterface.jtagtaps[i].ChipName == "ip00cx")
                {
                    param = "set init";
                    if (ParseCommand(param.Length, param) != ProgramErrors.OK) return false;
                    param = "set examine";
                    if (ParseCommand(param.Length, param) != ProgramErrors.OK) return false;
                    param = "set halt 5 " + serialinterface.jtagtaps[i].ChipName + ".cpu";
                    if (ParseCommand(param.Length, param) != ProgramErrors.OK) return false;

                    /* Check MCU Pol Clock */
                    param = "set pll ip00cx";
                    if (ParseCommand(param.Length, param) != ProgramErrors.OK) return false;
                }
            }
            propertyGridNup.InvokeIfNeeded(() => { propertyGridNup.Refresh(); });
            DisplayStatus(0, "Get flash information from xml(device)...\n\r", LogLevels.DebugSave);

            return IsAttached = true;
        }

        /// <summary>
        /// Closes the serial port, sends the library's release commands for flash, target and taps,
        /// then quits JTAG. Command results are ignored, and IsAttached becomes false in every
        /// case.
        /// </summary>
        public void DetachChain()
        {

            serialinterface.Close();
            DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);

            string param = "set flash release";
            ParseCommand(param.Length, param);
            param = "set release";
            ParseCommand(param.Length, param);
            param = "set tap release";
            ParseCommand(param.Length, param);
            param = "set jtag quit";
            ParseCommand(param.Length, param);
            DisplayStatus(0, "JTAG Port closed.\n\r", LogLevels.DebugSave);

            IsAttached = false;
        }

        public void DeactivateRS232()
        {
        }

        /// <summary>
        /// Registers the scanned taps with the library, walking positions from the highest down.
        /// Example with three taps: position 2 becomes jtagtaps[0] with Position 0 and is rebuilt
        /// as index 2, then come positions 1 and 0. Each IDCODE must be known in the device XML. An
        /// unknown one logs mConfig's error and returns false, keeping the taps added so far and
        /// skipping "rebuild complete".
        /// </summary>
        private bool BuildTap(bool isSilent)
        {
            UInt16 index = 0;
            int ret = 0;
            ret = GetTapCount();
            // An empty chain returns false before anything is logged or rebuilt.
            if (ret == 0) return false;
            if (isSilent == false)
            {
                DisplayStatus(0, "Information of chain...\n\r", LogLevels.DebugSave);
            }
            while (ret > 0)
            {
                //Find device information by idcode
                jtag_tap tap = jtag_tap.ptrTojtag_tap(GetTapbyPos(ret-1));
                JTAGInfo jtagInfo = mConfig.GetDeviceInfo(tap.GetID());
                if (jtagInfo == null)
                {
                    if (isSilent == false)
                    {
                        DisplayStatus(0, String.Format("{0}\n\r", mConfig.ExceptionError), LogLevels.DebugSave);
                    }
                    return false;
                }
                TapInfo taginfoTemp = new TapInfo();
                jtagInfo.Position = index++;
                ret--;
                serialinterface.jtagtaps.Add(jtagInfo);

                if (jtagInfo != null)
                {
                    // The rebuild command carries the library position, the chip and tap names,
                    // the IR length from the device XML and fixed further fields.
                    string param = "set tap rebuild " + ret.ToString() + " " + jtagInfo.ChipName + " " + jtagInfo.TapName + " " +
                        "0x01 0x01 " + jtagInfo.IRLength + " " + "false true";
                    ParseCommand(param.Length, param);
                }
            }
            // Sent only after every tap has been rebuilt.
            string param1 = "set tap rebuild complete";
            ParseCommand(param1.Length, param1);

            if (isSilent == false)
            {
                DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
            }
            return true;
        }

        /// <summary>
        /// For every tap named "cpu", sends the target definition and its flash0 bank from the
        /// device XML; "str911fam46" also gets flash1 and sets IsExistVersionMemory. The flag is
        /// reset for each cpu tap, so it reflects the cpu tap handled last, the one at the lowest
        /// position. An unknown IDCODE returns false.
        /// </summary>
        private bool BuildTarget(bool isSilent)
        {
            int ret = 0;
            ret = GetTapCount();

            if (isSilent == false)
            {
                DisplayStatus(0, "Information of target...\n\r", LogLevels.DebugSave);
            }
            while (ret > 0)
            {
                jtag_tap tap = jtag_tap.ptrTojtag_tap(GetTapbyPos(ret - 1));

                ret--;
                JTAGInfo jtagInfo = mConfig.GetDeviceInfo(tap.GetID());
                if (jtagInfo == null)
                {
                    if (isSilent == false)
                    {
                        DisplayStatus(0, String.Format("{0}\n\r", mConfig.ExceptionError), LogLevels.DebugSave);
                    }
                    return false;
                }
                if (jtagInfo.TapName == "cpu")
                {
                    Target target = mConfig.GetTargetInfo(jtagInfo.ChipName);
                    string param = "set target " + target.core + " " + target.Endian + " " + target.name + ".cpu " +
                    target.name + " " + target.Working_Area + " " + target.Sizeof_Working_Area;

                    ParseCommand(param.Length, param);

                    Flash flash = mConfig.GetFlashInfo(jtagInfo.ChipName, "flash0");
                    param = "set flash target " + flash.Name + "." + flash.Bank + " " + flash.FlashLoader + " " + flash.Base + " " +
                        flash.Size + " " + flash.ChipWidth + " " + flash.BusWidth + " " + flash.Name + ".cpu";

                    ParseCommand(param.Length, param);

                    mConfig.IsExistVersionMemory = false;

                    if (target.name == "str911fam46")
                    {
                        Flash flash1 = mConfig.GetFlashInfo(jtagInfo.ChipName, "flash1");
                        param = "set flash target " + flash1.Name + "." + flash1.Bank + " " + flash1.FlashLoader + " " + flash1.Base + " " +
                            flash1.Size + " " + flash1.ChipWidth + " " + flash1.BusWidth + " " + flash1.Name + ".cpu";

                        ParseCommand(param.Length, param);
                        mConfig.IsExistVersionMemory = true;
                    }

                }

            }

            if (isSilent == false)
            {
                DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
            }
            return true;
        }

		/// <summary>
		/// Prepares an automatic update of the detected model: counts the actions for the progress
		/// bar, asks for confirmation and starts the Program worker at row 0. Each file marked for
		/// update is one action; a bin file adds one more, and a bit file adds four with SPI flash
		/// or one without. IsSPIFLASH is forced true first, so bit files count five here. Example:
		/// one bin and one bit file give 2 + 5 = 7.
		/// </summary>
		public void ProgramAuto(ArgumentObj argObj)
		{
			serialinterface.IsSPIFLASH = true;
			ArgObj.CountOfActions = 0;
			ArgObj.IndexOfCurrentAction = 0;
			ArgObj.Index = 0;
			ArgObj.modes = UpdateOptions.Auto;

			PackagesInfo packageinfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
			foreach (FileXmlInfo fileinfo in packageinfo.FileList)
			{
				if (fileinfo.update == true)
				{
					ArgObj.CountOfActions++;
					if (fileinfo.EXT == "bin")
						ArgObj.CountOfActions++;
					if (fileinfo.EXT == "bit")
					{
						ArgObj.CountOfActions = (serialinterface.IsSPIFLASH == true) ? ArgObj.CountOfActions + 4 : ArgObj.CountOfActions + 1;
					}
				}
			}
			// Nothing to update: each row is refreshed with an empty result, which shows OK with
			// the detected version, and the sequence ends through the timer.
			if (ArgObj.CountOfActions == 0)
			{
				int i = 0;
				foreach (object obj in packageinfo.FileList)
				{
					FileXmlInfo fileinfo = (FileXmlInfo)obj;
					RefreshdgvInformation(i, "", argObj);
					i++;
				}
				DisplayStatus(0, "This version is already the most recent version. You don't need to update.\n\r", LogLevels.User);

				ActivateControl(true);
				ArgObj.isFinished = true;
				return;
			}
			String querystring = null;
			querystring = "Would you like to update?";
			MessageBoxButtons querybutton = MessageBoxButtons.OKCancel;
			DialogResult result;

			// IsRun is cleared while the question is open so the spinner stops, and set again once
			// the user agrees.
			IsRun = false;
			result = MessageBox.Show(querystring, "", querybutton);
			ArgObj.isFinished = false;
			if (result == DialogResult.Cancel)
			{
				// if cancel is selected ...
				ActivateControl(true);
				ArgObj.isFinished = true;
				// Index equals the row count, so the timer resets the controls instead of
				// programming a row.
				ArgObj.Index = (ushort)(dgvInformation.Rows.Count);
				return;
			}
			IsRun = true;
			DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
			DisplayStatus(0, "", LogLevels.Progress);

			ActivateControl(false);		
			if (backgroundWorker_Program.IsBusy != true)
			{
				ReferenceStartTime = DateTime.Now;
				mConfig.IsContainedSTR9 = false;
				backgroundWorker_Program.RunWorkerAsync(ArgObj);
			}
		}

        /// <summary>
        /// Clears the grid and, when a model is set, the matching FileList entries, removing one of
        /// each per step from the front. It then detaches and attaches again so the chain is
        /// rescanned.
        /// </summary>
        public void JTAGRescan()
        {
            // perform repair ....
            if (dgvInformation.Rows.Count > 0)
            {
                while (dgvInformation.Rows.Count > 0)
                {
                    if (serialinterface.ModelName != null)// in case Auto-mode
                    {
                        PackagesInfo info = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                        info.FileList.RemoveAt(0);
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

            if (!IsAttached)
            {
                AttachChain();
            }

            propertyGridNup.InvokeIfNeeded(() => { propertyGridNup.Refresh(); });
        }
        #region IOpenable Members
        /// <summary>
        /// Lets the user pick .bin or .xsvf images. In auto mode they become grid rows through
        /// AddFiles; otherwise the chosen names are stored in PropertyItemFileList.items for the
        /// property grid.
        /// </summary>
        public void Open()
        {

            OpenFileDialog fileOpenDialog = new OpenFileDialog();
            fileOpenDialog.Multiselect = true;
            fileOpenDialog.Filter = "Image files (*.bin;*xsvf)|*.bin;*.xsvf";
            if (fileOpenDialog.ShowDialog(this) == DialogResult.OK)
            {
                if (ProgarmAutoMode == true)
				{
                    AddFiles(fileOpenDialog);
				}
				else
				{
					foreach (String filename in fileOpenDialog.FileNames)
					{
						PropertyItemFileList.items = new String[fileOpenDialog.FileNames.Length];
                        PropertyItemFileList.items = fileOpenDialog.FileNames;
					}
				}
            }
        }
        #endregion
        private void dgvInformation_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
        }

        #region Automatic operation
        /// <summary>
        /// Writes the version descriptor to ModelTempDescrptionPath, replacing any old file. The
        /// text holds "DESC_START", the model name, "Version: &lt;release&gt;.&lt;note
        /// version&gt;", one "DEVID:&lt;order&gt; &lt;devid&gt; &lt;latest version&gt;" line per
        /// FileList entry, "DESC_END" and a closing zero character, encoded with the ANSI code
        /// page. The Reboot worker flashes this file to flash1.
        /// </summary>
        public void ProgramVersion()
        {
            Target target = mConfig.GetTargetInfo("str911fam46");
            Flash flash = mConfig.GetFlashInfo("str911fam46", "flash1");
            if (File.Exists(mConfig.ModelTempDescrptionPath)) File.Delete(mConfig.ModelTempDescrptionPath);
            FileStream fs = new FileStream(mConfig.ModelTempDescrptionPath, FileMode.CreateNew);
            BinaryWriter w = new BinaryWriter(fs);

            String modeltemp = serialinterface.ModelName;
            String releasetemp = ((PackagesInfo)mConfig.mPackageList[modeltemp]).Package.release;
            String versiontemp = ((PackagesInfo)mConfig.mPackageList[modeltemp]).Note.version.ToString();
            string temp = "DESC_START\nModel Name: " + modeltemp + "\nVersion: " + releasetemp + "." + versiontemp + "\n";
            int count, i;
            for (count = ((PackagesInfo)mConfig.mPackageList[modeltemp]).FileList.Count, i = 0; i < count; i++)
            {
                temp += "DEVID:" + Convert.ToString(((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[modeltemp]).FileList[i]).order)
                    + " " + ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[modeltemp]).FileList[i]).devid
                    + " " + ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[modeltemp]).FileList[i]).LatestVersion.ToString() + "\n";
            }
            temp += "DESC_END\n\0";
            Byte[] binaryPart = System.Text.Encoding.Default.GetBytes(temp);
            fs.Write(binaryPart, 0, binaryPart.Length);
            fs.Close();
            w.Close();
        }

		public void ProgramManual()
		{
            ProgramManual(ArgObj);
        }
        /// <summary>
        /// Programs the rows checked in the grid, counting actions as ProgramAuto does but with the
        /// current IsSPIFLASH value. Every row's status cell is reset to 0 first. ColChecked is
        /// cast to bool, a value every row added by AddFiles provides. Index and mode are set only
        /// when the Program worker is idle.
        /// </summary>
        public void ProgramManual(ArgumentObj argObj)
        {
			ArgObj.CountOfActions = 0;
			ArgObj.IndexOfCurrentAction = 0;
			for (int i = 0; i < dgvInformation.Rows.Count; i++)
			{
				dgvInformation.Rows[i].Cells["ColStatus"].Value = 0;
				if ((bool)dgvInformation.Rows[i].Cells["ColChecked"].Value == true)
				{
					ArgObj.CountOfActions++;
					if (dgvInformation.Rows[i].Cells["ColFileType"].Value.ToString() == "bin")
					{
						ArgObj.CountOfActions++;
					}
					if (dgvInformation.Rows[i].Cells["ColFileType"].Value.ToString() == "bit")
					{
						ArgObj.CountOfActions = (serialinterface.IsSPIFLASH == true) ? ArgObj.CountOfActions + 4 : ArgObj.CountOfActions + 1;
					}
				}
			}

			DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
			DisplayStatus(0, "", LogLevels.Progress);

            IsRun = true;
            
            if (backgroundWorker_Program.IsBusy != true)
            {
                ArgObj.Index = 0;
                ArgObj.modes = UpdateOptions.Manual;
                ReferenceStartTime = DateTime.Now;
                mConfig.IsContainedSTR9 = false;
                backgroundWorker_Program.RunWorkerAsync(ArgObj);
            }
        }

        /// <summary>
        /// Starts the Program worker for row ArgObj.Index with the controls disabled; nothing
        /// happens while the worker is still busy.
        /// </summary>
        public void ProgramNextTarget()
        {
            if (backgroundWorker_Program.IsBusy)
                return;
            ActivateControl(false);
			ArgumentObj obj = ArgObj;
            backgroundWorker_Program.RunWorkerAsync(obj);
        }

        /// <summary>
        /// Flashes the descriptor written by ProgramVersion to the str911fam46 flash1 base address:
        /// init, examine, halt, program with erase and unlock, resume. Returns the first failing
        /// command's result, or OK.
        /// </summary>
        ProgramErrors ProgramVersionAll()
        {
            ProgramErrors result;

            Target target = mConfig.GetTargetInfo("str911fam46");
            Flash flash = mConfig.GetFlashInfo("str911fam46", "flash1");

            string param = "set init";
            result = ParseCommand(param.Length, param);
            if (result != ProgramErrors.OK) return result;
            param = "set examine";
            result = ParseCommand(param.Length, param);
            if (result != ProgramErrors.OK) return result;
            param = "set halt 5 " + target.name + ".cpu";
            result = ParseCommand(param.Length, param);
            if (result != ProgramErrors.OK) return result;


            param = "set flash prog " + target.name + ".cpu" + " erase unlock \""
                + mConfig.ModelTempDescrptionPath + "\" " + flash.Base + " bin";
            result = ParseCommand(param.Length, param);
            if (result != ProgramErrors.OK) return result;

            param = "set resume";
            result = ParseCommand(param.Length, param);
            if (result != ProgramErrors.OK) return result;

            return result;
        }
        #endregion

        #region Dual-act elements : Operatiion mode : GUI ;Primary , automatically started up, Diagnostic
        /// <summary>
        /// true when images come from packages and the file list (auto mode); false when Open hands
        /// file names to the property grid (manual mode).
        /// </summary>
        public Boolean ProgarmAutoMode
        {
            get { return mProgramAutoMode; }
            set { mProgramAutoMode = value; }
        }

		/// <summary>
		/// Auto mode: the update, detail and exit buttons and the release choices are enabled.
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
		/// Manual mode disables those buttons and the release choices and leaves programming to the
		/// property grid.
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
            
            radioButtonBeta.Enabled = false;
            radioButtonRC.Enabled = false;
            radioButtonRTM.Enabled = false;
            propertyGridNup.Enabled = true;

        }

		#endregion

		/// <summary>
		/// Reacts to edits of serialinterface in the property grid. ImageFile adds the chosen file
		/// as a row for that tap. Enabled false removes the row whose ColRemark equals the tap's
		/// image, and in auto mode also the FileList entry at the same index, which relies on rows
		/// and FileList sharing indices. OEM rebuilds the model XPath and marks the XML for
		/// download again. IsRS232Open opens or closes the serial port.
		/// </summary>
		private void propertyGridNup_PropertyValueChanged(Object s, PropertyValueChangedEventArgs e)
		{
			if (propertyGridNup.SelectedObject.Equals(serialinterface))
			{
                switch(e.ChangedItem.Label)
                {
                    case "ImageFile": // if user program is inserted into
                        if (e.ChangedItem.Value.ToString() != "")
                        {
                            AddFiles(e.ChangedItem.Value.ToString(), ((JTAGInfo)e.ChangedItem.Parent.Value).ChipName,"unknown","unknown",((JTAGInfo)e.ChangedItem.Parent.Value).Position.ToString(), true);
                        }
                        break;

                    case "Enabled":
                        if ((bool)e.ChangedItem.Value == false)
                        {
                            for (int position = 0; position < dgvInformation.Rows.Count; position++)
                            {
                                if (dgvInformation.Rows[position].Cells["ColRemark"].Value.ToString() == ((JTAGInfo)e.ChangedItem.Parent.Value).ImageFile.ToString())
                                {
                                    dgvInformation.Rows.RemoveAt(position);
                                    if (ProgarmAutoMode == true)
                                    {
                                        PackagesInfo info = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                                        info.FileList.RemoveAt(position);
                                    }
                                    return;
                                }
                            }
                        }
                        break;

                    case "OEM" :
                        mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM.ToString() + "']/MODEL";
                        mConfig.IsExistXML = false;
                        mConfig.IsLocalUpdate = false;
                        break;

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

		/// <summary>
		/// Checking the box repeats the start of an update (databases, rescan) and then lets the
		/// user pick the model and version instead of detecting them. The model list is built from
		/// the chain and the version list emptied; the combos are enabled and the release radios
		/// disabled. Unchecking drops a confirmed version choice and restores the release radios.
		/// ModelName is cleared in both cases.
		/// </summary>
		private void checkBoxManual_CheckedChanged(object sender, EventArgs e)
		{
            serialinterface.ModelName = null;
			if (checkBoxManual.Checked)
			{
                serialinterface.SetOEM(this.Text.Split(' ')[0]);
                Cursor = System.Windows.Forms.Cursors.WaitCursor;

                DisplayStatus(0, "", LogLevels.Progress);
                try
                {
                    ArgObj.modelSelections = (checkBoxManual.Checked == true) ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
                    InitOutLog(FirstIssued);
                    FirstIssued = true;
                    comboBoxModelList.Text = " ";

                    mConfig.IsExistXmlDB();
                    ClearFileListTable();

                    int desc;
                    bool ret = InternetGetConnectedState(out desc, 0);
                    if (ret == true)
                    {
                        if (DownloadDB() != DownloadErrors.OK)
                        {
                            DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
                            Cursor = System.Windows.Forms.Cursors.Default;
                            ArgObj.isFinished = true;
                            return;
                        }
                    }
                    else
                    {
                        DisplayStatus(0, String.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", desc), LogLevels.User);
                        mConfig.IsLocalUpdate = true;
                    }

                    if (IsAttached)
                    {
                        DetachChain();
                    }

                    if (!IsAttached)
                    {
                        AttachChain();
                    }

                    if (!IsAttached)
                    {
                        Cursor = System.Windows.Forms.Cursors.Default;
                        ArgObj.isFinished = true;
                        return;
                    }

                    propertyGridNup.InvokeIfNeeded(() => { propertyGridNup.Refresh(); });

                    UpdateModelList(checkBoxManual.Checked);

                    comboBoxVersion.Items.Clear();
                    comboBoxVersion.Text = "";

                    comboBoxModelList.Enabled = true;
                    comboBoxVersion.Enabled = true;
                    radioButtonBeta.Enabled = false;
                    radioButtonRC.Enabled = false;
                    radioButtonRTM.Enabled = false;
                }
                catch (Exception ex)
                {
                    DisplayStatus(0, String.Format("{0}\n\r", ex.ToString()), LogLevels.DebugSave);
                    Cursor = System.Windows.Forms.Cursors.Default;
                    ReportErrors();
                }
                Cursor = System.Windows.Forms.Cursors.Default;
            }
            else
			{
                isConfirmed = false;
                comboBoxModelList.Enabled = false;
                comboBoxVersion.Enabled = false;
                radioButtonBeta.Enabled = true;
                radioButtonRC.Enabled = true;
                radioButtonRTM.Enabled = true;
            }

        }

		/// <summary>
		/// Looks up the chosen version in the release XML. The item's last space-separated word is
		/// taken as the version, so "RTM 1.2" and "1.2" both select 1.2. The entry's file name
		/// after the last slash becomes selectedPackage, and isConfirmed is set for
		/// backgroundWorker_Detect_RunWorkerCompleted. With no matching entry the loaded document
		/// is dropped.
		/// </summary>
		private void comboBoxVersion_SelectedIndexChanged(object sender, EventArgs e)
		{
            mConfig.mXmlDBDoc = new XmlDocument();
            mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
            XmlNode root = mConfig.mXmlDBDoc.DocumentElement;
            XPathNavigator nav = root.CreateNavigator();
            XPathNodeIterator nodes = nav.Select(mConfig.ReleaseXmlHeader + "[@version='" + comboBoxVersion.SelectedItem.ToString().Split(' ').Last() + "']");

            if (nodes == null || nodes.Count == 0)
            {
                mConfig.mXmlDBDoc = null;
                return;
            }
            nodes.MoveNext();
            string fullpath = nodes.Current.GetAttribute("filename", "");
            string[] pathcomponets = fullpath.Split('/');
            selectedPackage = pathcomponets[pathcomponets.Length - 1];
            isConfirmed = true;
		}

        /// <summary>
        /// Ctrl+A, C, V and X on the log box call the matching RichTextBox methods directly.
        /// </summary>
        private void rtbLog_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                (sender as RichTextBox).SelectAll();
            }
            if (e.Control && e.KeyCode == Keys.C)
            {
                (sender as RichTextBox).Copy();
            }
            if (e.Control && e.KeyCode == Keys.V)
            {
                (sender as RichTextBox).Paste();
            }
            if (e.Control && e.KeyCode == Keys.X)
            {
                (sender as RichTextBox).Cut();
            }
        }
        /// <summary>
        /// "exit" or "root" switches to ROOT mode first. Commands that ProcessInternalCommand
        /// handles stop there; the rest are routed by mode. Monitor and Debug send the text to the
        /// board one character at a time with 10 ms gaps, then a carriage return. NSOpenOCD and
        /// XC3SProg pass it to ParseCommand and keep their prompt, and COM ignores it.
        /// </summary>
        private void shellControl1_CommandEntered(object sender, Alleza.UILibrary.CommandEnteredEventArgs e)
        {
            string command = e.Command;
            if (command.StartsWith("exit") || command.StartsWith("root"))
            {
                shellControl1.Clear();
                shellControl1.Prompt = ">>>";
                shellControl1.Mode = "ROOT";
            }
            if (ProcessInternalCommand(command) != true)
            {
                switch (shellControl1.Mode)
                {
                    case "Monitor":
                    case "Debug":
                        UInt32 temp = 0;
                        // Only the first byte is sent per Write call; the (Byte) cast keeps the
                        // low eight bits of each char.
                        Byte[] temp_char = new Byte[10]; // 8 bytes over is not acceptable

                        char[] myChars = command.ToCharArray();
                        for (int i = 0; i < command.Length; i++)
                        {
                            temp_char[0] = (Byte)myChars[i];
                            serialinterface.Write(temp_char, 1, ref temp);
                            Thread.Sleep(10);
                        }
                        temp_char[0] = 0x0D;
                        serialinterface.Write(temp_char, 1, ref temp);
                        break;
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
        /// <summary>
        /// cls, history and help run in every mode. Outside ROOT the method returns false so the
        /// caller forwards the command. In ROOT it switches mode for the debug/monitor, XC3SProg,
        /// NSOpenOCD and com prefixes and returns true, unknown commands included. It returns false
        /// only when the board does not enter the debugger within ENTER_DEBUGGER_RETRY tries.
        /// </summary>
        private Boolean ProcessInternalCommand(string command)
        {
            if (command == "cls")
            {
                shellControl1.Clear();
                rtbLog.Clear();
            }
            if (command == "history")
            {
                String[] history = shellControl1.GetCommandHistory();
                StringBuilder sb = new StringBuilder(history.Length);
                foreach (String s in history)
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
            if (shellControl1.Mode != "ROOT")
            {

                return false;
            }
            ParserErrors response;
            if (command.StartsWith("debug") || command.StartsWith("monitor"))
            {
                /* Exit Shell Mode */
                serialinterface.ExitDebugger();

                /* Enter Shell Mode */
                int i;
                // i equals ENTER_DEBUGGER_RETRY only when every attempt failed, since a success
                // breaks out earlier.
                for (i = 0; i < ENTER_DEBUGGER_RETRY; i++)
                {
                    response = serialinterface.EnterDebugger();
                    Thread.Sleep(10);
                    if (response == ParserErrors.ErrorOK) break;
                }
                if (i == ENTER_DEBUGGER_RETRY) return false;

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
            return true;
        }
        private string GetHelpText()
        {
            return helpText;
        }
        /// <summary>
        /// Scrolls to the caret only when its position lies below the visible height, so new text
        /// stays in view; layout is suspended around the check.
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

        /// <summary>
        /// Builds the text shown by the help command; GetHelpText returns null until the shell
        /// control has loaded.
        /// </summary>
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
            helpText = sb.ToString();
        }

        /// <summary>
        /// Dumps a memory range to a file. It rescans the chain, asks for the target and range in
        /// FormRange and for a .bin file name, fills ArgObj (flash0, one action for the bar) and
        /// starts the Read worker. Cancelling either dialog stops without reading.
        /// </summary>
        public void ReadMemory()
        {
            if (IsAttached)
            {
                DetachChain();
            }

            if (!IsAttached)
            {
                AttachChain();
            }

            FormRange formrange = new FormRange();
            if (formrange.ShowDialog(this) != DialogResult.OK) return;
            SaveFileDialog savefiledialog = new SaveFileDialog();
            savefiledialog.Filter = "Binary file(*.bin)|*.bin";

            if (savefiledialog.ShowDialog(this) != DialogResult.OK) return;
            
            ArgumentObj temp = new ArgumentObj();
            ArgObj.FileName = savefiledialog.FileName;
            ArgObj.TargetMCU = formrange.TargetMCU;
            ArgObj.Flash = "flash0";
            ArgObj.StartAddress = formrange.StartAddress;
            ArgObj.Size = formrange.Length;

            ArgObj.CountOfActions = 1;
            ArgObj.IndexOfCurrentAction = 0;
            dgvProgress.Rows[0].Cells[0].Value = 0;
            backgroundWorker_Read.RunWorkerAsync(ArgObj);
        }

        /// <summary>
        /// Reads the descriptor area from flash1 of str911fam46: 0x400 bytes (1024) starting at
        /// 0x00100000, into ModelDescrptionPath. Flash "flash1" makes the Read worker parse the
        /// descriptor and its completion start the Detect worker. Detect's DoWork then returns at
        /// once, so detection rests on the descriptor alone.
        /// </summary>
        public void ReadMemoryAsTemp()
        {
            ArgObj.FileName = mConfig.ModelDescrptionPath;
            ArgObj.TargetMCU = "str911fam46";
            ArgObj.Flash = "flash1";
            ArgObj.StartAddress = "0x00100000";
            ArgObj.Size = "0x400";

            ArgObj.CountOfActions = 1;
            ArgObj.IndexOfCurrentAction = 0;
            dgvProgress.Rows[0].Cells[0].Value = 0;

            if (backgroundWorker_Read.IsBusy)
                return;
            backgroundWorker_Read.RunWorkerAsync(ArgObj);
        }

		/// <summary>
		/// Downloads the release list for the model selected in the combo and the current release
		/// option. It fills comboBoxVersion with "&lt;release&gt; &lt;version&gt;" items for that
		/// model; comboBoxVersion_SelectedIndexChanged takes the last word as the version. Errors
		/// are shown in a message box.
		/// </summary>
		private void bttnVersion_Click(object sender, EventArgs e)
		{
            try
            {
                if (!Directory.Exists(mConfig.DefaultXmlPath)) Directory.CreateDirectory(mConfig.DefaultXmlPath);
                if (DownloadFilefromSelrerex(mConfig.ReleaseXmlName, "C=R&T=" + comboBoxModelList.SelectedItem.ToString() + "&R=" + mConfig.UpdateReleaseOption) == DownloadErrors.OK)
                {
                    comboBoxVersion.Items.Clear();

                    DisplayStatus(0, String.Format("Success\n\r"), LogLevels.DebugSave);
                    mConfig.mXmlDBDoc = new XmlDocument();
                    mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
                    XmlNode root = mConfig.mXmlDBDoc.DocumentElement;
                    XPathNavigator nav = root.CreateNavigator();
                    if (comboBoxModelList.SelectedItem == null) return;
                    XPathNodeIterator nodes = nav.Select(mConfig.ReleaseXmlHeader + "[@target='" +
                        comboBoxModelList.SelectedItem.ToString() + "']");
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
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
		}

		/// <summary>
		/// With the manual box unchecked, it only empties the version list. Otherwise it downloads
		/// the release list for serialinterface.ModelName and fills the combo with its versions. A
		/// failed download or no matching entry sets isFinished so the timer resets the controls.
		/// </summary>
		private void UpdateVersionList()
		{
			if (checkBoxManual.Checked == false)
			{
				comboBoxVersion.InvokeIfNeeded(() => { comboBoxVersion.Text = ""; });
				comboBoxVersion.InvokeIfNeeded(() => { comboBoxVersion.Items.Clear(); });
				return;
			}
			try
			{
				if (!Directory.Exists(mConfig.DefaultXmlPath)) Directory.CreateDirectory(mConfig.DefaultXmlPath);

				if (DownloadFilefromSelrerex(mConfig.ReleaseXmlName, "C=R&T=" + serialinterface.ModelName + "&R=" + mConfig.UpdateReleaseOption) != DownloadErrors.OK)
				{
					ArgObj.isFinished = true;
					return;
				}
				comboBoxVersion.InvokeIfNeeded(() => { comboBoxVersion.Items.Clear(); });
				DisplayStatus(0, String.Format("Success\n\r"), LogLevels.DebugSave);
				mConfig.mXmlDBDoc = new XmlDocument();
				mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
				XmlNode root = mConfig.mXmlDBDoc.DocumentElement;
				XPathNavigator nav = root.CreateNavigator();
				XPathNodeIterator nodes = nav.Select(mConfig.ReleaseXmlHeader + "[@target='" +
					serialinterface.ModelName + "']");
				if (nodes == null || nodes.Count == 0)
				{
					DisplayStatus(0, String.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
					mConfig.mXmlDBDoc = null;
					ArgObj.isFinished = true;
					return;
				}
				while (nodes.MoveNext())
				{
					comboBoxVersion.InvokeIfNeeded(() => { comboBoxVersion.Items.Add(nodes.Current.GetAttribute("version", "")); });
				}
				DisplayStatus(0, String.Format("Select a version for {0} from lists\n\r", serialinterface.ModelName), LogLevels.User);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.ToString());
			}
		}

        /// <summary>
        /// Programs one grid row, ArgObj.Index. Rows whose tap has no target definition are treated
        /// as FPGA images and handled by file type. The others are MCU images written to flash0,
        /// with up to two attempts. The row ends as Completed or Failed through
        /// RefreshdgvInformation; the completion handler then advances Index and the timer starts
        /// the next row.
        /// </summary>
        private void backgroundWorker_Program_DoWork(object sender, DoWorkEventArgs e)
        {
            ushort index = ArgObj.Index; 
            // A missing image throws. BackgroundWorker passes the exception to RunWorkerCompleted
            // in e.Error, and that handler still advances the index and sets isFinished, so the
            // sequence moves on.
            if (!File.Exists(dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString()))
            {
                throw new FileNotFoundException();
            }

            // ColTapPosition holds the jtagtaps index; Convert.ToByte limits it to 0-255.
            string chipname = serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[index].Cells["ColTapPosition"].Value)].ChipName;
            Target target = mConfig.GetTargetInfo(chipname);
            ProgramErrors result = ProgramErrors.OK;
            FileXmlInfo fileinfo = GetFileinfo(dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString(), ArgObj); // step #1 check version.
            if (fileinfo != null)
            {
                // In auto mode the FileList entry's version is updated before programming; manual
                // rows have no entry.
                fileinfo.UpdateVersion();
            }
            // An unchecked row is reported Completed without being programmed, so it does not fail
            // the final all-Completed check.
            if ((bool)dgvInformation.Rows[index].Cells["ColChecked"].Value != true)
            {

                RefreshdgvInformation(index, "Completed", ArgObj);
                ArgObj.isFinished = true;
                return;
            }

            RefreshdgvInformation(index, "Updating", ArgObj);


            if (target == null) // program fpga
            {

                string filetype = dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();
                // Sent before FPGA programming and followed by "set jtag gpio 1 1 1" afterwards,
                // whatever the result.
                string param0 = "set jtag gpio 1 0 0";
                ParseCommand(param0.Length, param0);
                switch (filetype)
                {
                    // xsvf and pof images go through the library's fpga prog command, which
                    // reports progress through the callback; the chain is attached first when
                    // needed.
                    case "xsvf": // xsvf should be performed by nsopenocd in order to indicate progress bar
                        if (IsAttached != true) AttachChain();
                        {
                            string param = "set fpga prog \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\"";
                            result = ParseCommand(param.Length, param);
                        }
                        break;
                    case "pof":
                        if (IsAttached != true) AttachChain();
                        string param1 = "set fpga prog \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\"";
                        result = ParseCommand(param1.Length, param1);
                        break;
                    case "bit":
                        string position = dgvInformation.Rows[index].Cells["ColTapPosition"].Value.ToString();
                        string image = dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString();
                        // Tries the cables ftdi_0 to ftdi_3 in turn, stopping at the first that
                        // succeeds, and detaches the library's chain before each try. With SPI
                        // flash, a second command passes a loader bitstream named after the chip,
                        // taken from DefaultXmlPath, with -I together with the image. After
                        // success it pauses 100 ms and verifies.
                        for (int i = 0; i < 4; i++)
                        {
                            if (IsAttached) DetachChain();
                            string cable = "ftdi_" + i.ToString();
                            string param = "set xc3sprog -c " + cable + " -p " + position + " -v \"" + image + "|w|0|BIT\"";
                            result = ParseCommand(param.Length, param);

                            if (serialinterface.IsSPIFLASH == true)
                            {
                                param = "set xc3sprog -c " + cable + " -p " + position + " -I " + "\"" + mConfig.DefaultXmlPath
                                    + serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[index].Cells["ColTapPosition"].Value)].ChipName + ".loader.bit"
                                    + "\" " + "\"" + image + "|w|0|BIT\"";
                                result = ParseCommand(param.Length, param);
                            }
                            if (result == ProgramErrors.OK)
                            {
                                Thread.Sleep(100);
                            // for verify from C#.dll because nsopenocd doesn't support BIT format
                            param = "set xc3sprog -c " + cable + " -p " + position + " -v \"" + image + "|w|0|BIT\"";
                            result = ParseCommand(param.Length, param);
                            }
                            if (result == ProgramErrors.OK)
                            {
                                break;
                            }
                        }

                        break;
                    default:
                        result = ProgramErrors.FPGAFail;
                        break;
                }
                string param2 = "set jtag gpio 1 1 1";
                ParseCommand(param2.Length, param2);
            }
            else // program mcu
            {
                // Up to two attempts. result starts as OK, so the reconnect block below runs only
                // on the second attempt after a failure: detach, attach and "set jtag speed 1000".
                int Retry = 2;
                Flash flash = new Flash();


                // A one-tap chain with an lm3sx00 target gets "gpio 1 0 1"; every other MCU case
                // gets "gpio 1 0 0".
                if (serialinterface.JTAGTaps.Count == 1 && target.name == "lm3sx00")
                {
                    string param2 = "set jtag gpio 1 0 1";
                    ParseCommand(param2.Length, param2);
                }
                else
                {
                    string param2 = "set jtag gpio 1 0 0";
                    ParseCommand(param2.Length, param2);
                }
                while (Retry-- != 0)
                {

                    // Marking an str911fam46 target makes the completion handler start the Reboot
                    // worker after a fully successful run.
                    if (target.name == "str911fam46")
                    {
                        mConfig.IsContainedSTR9 = true;
                    }
                    if (IsAttached != true) AttachChain();
                    if (result != ProgramErrors.OK)
                    {
                        DetachChain();
                        AttachChain();
                        string param = "set jtag speed 1000";
                        result = ParseCommand(param.Length, param);

                        if (result != ProgramErrors.OK)
                        {
                            ArgObj.isFinished = true;
                            return;
                        }
                    }
                    rtbLog.InvokeIfNeeded(() => { rtbLog.Refresh(); });
                    rtbLog.InvokeIfNeeded(() => { rtbLog.Update(); });
                    propertyGridNup.InvokeIfNeeded(() => { propertyGridNup.Refresh(); });
                    propertyGridNup.InvokeIfNeeded(() => { propertyGridNup.Update(); });

                    flash = mConfig.GetFlashInfo(target.name, "flash0");
                    if (flash == null)
                    {
                        ArgObj.isFinished = true;
                        return;
                    }
                    // Each step runs only when the previous one returned OK. The order is: init,
                    // examine, halt the CPU named in ColTargetName, the extra flash config for
                    // str911fam46, program with erase and unlock at the flash0 base, verify, gpio,
                    // resume at 0x0. Only a successful resume ends the retry loop early.
                    string param1 = "set init";
                    result = ParseCommand(param1.Length, param1);
                    if (result == ProgramErrors.OK)
                    {
                        param1 = "set examine";
                        result = ParseCommand(param1.Length, param1);
                        if (result == ProgramErrors.OK)
                        {
                            param1 = "set halt 5 " + dgvInformation.Rows[index].Cells["ColTargetName"].Value.ToString() + ".cpu";
                            result = ParseCommand(param1.Length, param1);

                            if (result == ProgramErrors.OK)
                            {
                                if (target.name == "str911fam46")
                                {
                                    param1 = "set flash config " + flash.FlashLoader + " " + "0x100000 0x20000 0x0 0x100000 enable";
                                    result = ParseCommand(param1.Length, param1);
                                }

                                param1 = "set flash prog " + target.name + ".cpu" + " erase unlock \""
                                + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString()
                                + "\" " + flash.Base + " " + dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();
                                result = ParseCommand(param1.Length, param1);


                                if (result == ProgramErrors.OK)
                                {
                                    param1 = "set flash verify \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\" "
                                    + flash.Base + " " + dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();
                                    result = ParseCommand(param1.Length, param1);

                                    if (result == ProgramErrors.OK)
                                    {
                                        param1 = "set jtag gpio 1 1 1";
                                        ParseCommand(param1.Length, param1);

                                        param1 = "set resume 0x0";
                                        result = ParseCommand(param1.Length, param1);

                                        if (result == ProgramErrors.OK)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // After the second failed attempt the worker returns before the result update
                // below, so the row keeps "Updating" in ColResult; the completion handler counts
                // that as not Completed.
                if (result != ProgramErrors.OK)
                {
                    ArgObj.isFinished = true;
                    return;
                }
            }
            // The FPGA path reaches here and records its outcome whatever the result; the MCU path
            // reaches it only with OK.
            if (result == ProgramErrors.OK)
            {
                RefreshdgvInformation(index, "Completed", ArgObj);
            }
            else
            {
                RefreshdgvInformation(index, "Failed", ArgObj);
                DisplayStatus(0, "ERROR : Failed to update firmware\n\r", LogLevels.User);
            }

        }

        /// <summary>
        /// Runs after every Program worker run, whether it succeeded, failed or threw. It restores
        /// the detection and web-database defaults for the next update, moves Index to the next row
        /// and sets isFinished for the timer. After the last row every row must read Completed. If
        /// so and an str911fam46 was programmed, the Reboot worker writes the descriptor and
        /// restarts the CPU.
        /// </summary>
        private void backgroundWorker_Program_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
            bool bCompeleted = true;
			ArgObj.modelSelections = ArgumentObj.ModelSelections.DiagSelection;
			ArgObj.dbOptions = ArgumentObj.DBs.WebDB;
			ArgObj.Index++;
            if (ArgObj.Index == dgvInformation.Rows.Count)
            {
                for (int i = 0; i < dgvInformation.Rows.Count; i ++ )
                {
                    if (dgvInformation.Rows[i].Cells["ColResult"].Value.ToString() != "Completed")
                    {
                        bCompeleted = false;
                        break;
                    }
                }
                if ((mConfig.IsContainedSTR9 == true) && (bCompeleted == true))
                {
                    mConfig.IsContainedSTR9 = false;
                    backgroundWorker_Reboot.RunWorkerAsync();
                }
            }
            // bCompeleted is false only after the last row, when some row did not complete.
            if (bCompeleted != true) DisplayStatus(0, "ERROR : Failed to update firmware\r", LogLevels.User);
			ArgObj.isFinished = true;
		}

        /// <summary>
        /// Identifies the model over the serial console. It is skipped for a flash1 read, whose
        /// descriptor already set the model, and for manual selection. Otherwise it enters the
        /// debugger (115200 baud, then 38400 if that fails), queries "ver" and "ccm", and looks the
        /// reply up in the model list chosen by OEM. A failed step or no match leaves
        /// NeedManualSelection; a match leaves DiagSelection with ModelName set.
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
            {
                ActivateControl(false);
                UInt16 Retry = 0;
                ParserErrors Response = ParserErrors.ErrorOK;

                // Two tries at 115200 baud, 100 ms apart. If both fail, the port is reopened at
                // 38400 and tried twice more. The loop after that always runs another round at the
                // current rate, and only its outcome decides the branch below.
                for (Retry = 0; Retry < ENTER_DEBUGGER_RETRY; Retry++)
                {
                    Response = serialinterface.EnterDebugger();
                    Thread.Sleep(100);
                    if (Response == ParserErrors.ErrorOK) break;
                }
                if (Retry == ENTER_DEBUGGER_RETRY)
                {
					serialinterface.Close();

					DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
					serialinterface.BaudRate = 38400;
					if (serialinterface.InitializeUART() == FTDI.FT_STATUS.FT_OK)
					{
						DisplayStatus(0, "Serial COM port opened\n\r", LogLevels.DebugSave);
					}

					for (Retry = 0; Retry < ENTER_DEBUGGER_RETRY; Retry++)
					{
						Response = serialinterface.EnterDebugger();
						Thread.Sleep(100);
						if (Response == ParserErrors.ErrorOK) break;
					}
				}
                for (Retry = 0; Retry < ENTER_DEBUGGER_RETRY; Retry++)
                {
                    Response = serialinterface.EnterDebugger();
                    Thread.Sleep(100);
                    if (Response == ParserErrors.ErrorOK) break;
                }

                // Only a timeout after all tries counts as no debugger; other failure codes still
                // go on to the version query.
                if (Response == ParserErrors.ErrorTimeOut && Retry == ENTER_DEBUGGER_RETRY)
                {
                    ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                }
                else // Rudimental parsing
                {
                    for (Retry = 0; Retry < PARSE_VERSION_RETRY; Retry++)
                    {
                        Response = serialinterface.ParseVersion("ver\r");
                        if (Response == ParserErrors.ErrorOK) { break; }
                        Thread.Sleep(0);
                    }

                    // A failed version query sets NeedManualSelection, but the model lookup below
                    // still runs and sets DiagSelection again when it finds a name.
                    if (Response == ParserErrors.ErrorTimeOut || Retry == PARSE_VERSION_RETRY)
                    {
                        ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                    }
                    else if (Response == ParserErrors.ErrorOK)
                    {
                        Response = serialinterface.ParseGammaVersion("ccm\r");
                    }

                    // "Nup" builds pick the downloaded model list for the OEM; for sony no lookup
                    // is done and ModelName keeps its value. Other builds use their own model
                    // list. A null name from FindeModelName_m1 means manual selection is needed.
                    if (Text.Split(' ')[0] == "Nup") //OEM version
                    {
                        switch (serialinterface.OEM)
                        {
                            case OemOptions.sony:
                                break;
                            case OemOptions.dravonix:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = (serialinterface.ModelName != null) ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                break;
                            case OemOptions.ixrino:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = (serialinterface.ModelName != null) ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                break;
                            case OemOptions.ralrerio:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = (serialinterface.ModelName != null) ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                break;
                            case OemOptions.velvito:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = (serialinterface.ModelName != null) ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                break;
                            default:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = (serialinterface.ModelName != null) ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                break;
                        }
                    }
                    else
                    {
                        serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
                        ArgObj.modelSelections = (serialinterface.ModelName != null) ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                    }
                }
            }
			e.Result = ArgObj;
		}

		/// <summary>
		/// Decides what follows detection. A detected model is kept, because IsModelChanged stops
		/// UpdateModelList from clearing it, and listed. An unidentified model prompts for manual
		/// selection, a database error ends with a warning, and a missing package ends quietly.
		/// Otherwise the model and version are shown and a confirmed manual version overrides the
		/// package. The package is then downloaded, or extracted right away when it is already
		/// available.
		/// </summary>
		private void backgroundWorker_Detect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
			{
				mConfig.IsModelChanged = true;
				UpdateModelList(!checkBoxManual.Checked);
			}

			QueryErrors QueryResult = QueryModel();

			// DETECTError together with NeedManualSelection means models exist for the chain but
			// none was identified, so the user is asked to pick one and the sequence ends.
			if ((QueryResult == QueryErrors.DETECTError) && (ArgObj.modelSelections == ArgumentObj.ModelSelections.NeedManualSelection))
			{
				DisplayStatus(0, "Failed to detect model, please select your model manually.\n\r", LogLevels.User);
				MessageBox.Show("Select model manually from the list.");
				ActivateControl(true);
				bttnUpdate.Enabled = true; // this case dupication
				ArgObj.isFinished = true;
				Cursor = System.Windows.Forms.Cursors.Default;
				return;
			}

			if (QueryResult == QueryErrors.DBException)
			{
				DisplayStatus(0, "Warning: Not available model.\n\r", LogLevels.User);
				IsRun = false;
				bttnUpdate.Enabled = true; // this case dupication
				ArgObj.isFinished = true;
				Cursor = System.Windows.Forms.Cursors.Default;
				return;
			}

			// Inialize Filelist table and set target models as spin control
			ClearFileListTable();

			if (GetPackageName() == null)
			{
				IsRun = false;
				bttnUpdate.Enabled = true; // this case dupication
				Cursor = System.Windows.Forms.Cursors.Default;
				ArgObj.isFinished = true;
				return;
			}
			// A version confirmed through comboBoxVersion replaces the package name and resets
			// every file's LatestVersion to a new VersionInfo, so VerifyZipfile fills the versions
			// from the chosen archive.
			if (isConfirmed == true)
			{
                ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.name = selectedPackage;
                for (int i = 0; i < ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList.Count; i++)
                {
                    ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion = new VersionInfo();
                }
			}
			// The handlers are detached while the combos are filled in code, so setting their text
			// runs neither comboBoxModelList_SelectedIndexChanged, which downloads the release
			// list and empties FileList, nor the version handler. They are reattached right after.
			comboBoxModelList.SelectedIndexChanged -= new System.EventHandler(comboBoxModelList_SelectedIndexChanged);
			comboBoxVersion.SelectedIndexChanged -= new System.EventHandler(comboBoxVersion_SelectedIndexChanged);
			comboBoxModelList.Text = serialinterface.ModelName;

			comboBoxVersion.Items.Add(((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version);
			comboBoxVersion.Text = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version;

			comboBoxModelList.SelectedIndexChanged += new System.EventHandler(comboBoxModelList_SelectedIndexChanged);
			comboBoxVersion.SelectedIndexChanged += new System.EventHandler(comboBoxVersion_SelectedIndexChanged);
			isConfirmed = false;

			// Downloads only for an online update whose archive is not yet in DefaultXmlPath.
			// DownloadPackages returns after starting the download, and
			// webClient_DownloadFileCompleted then starts the Extraction worker. In every other
			// case it starts here.
			if ((mConfig.IsLocalUpdate != true) && (File.Exists(mConfig.DefaultXmlPath + GetPackageName()) != true))
			{
				if (DownloadPackages(GetPackageName()) != true)
				{
					DisplayStatus(0, "Check Internet connection. Anyway, local binary file will be used\n\r", LogLevels.User);
					// On a false result the user chooses: Abort ends the sequence, Retry clears
					// IsLocalUpdate and Ignore continues. After Retry or Ignore the method ends
					// here without starting extraction.
					DialogResult result = MessageBox.Show("인터넷이 연결되어 있지 않습니다. 종료 하시려면 'Abort',재시도 하시려면 'Retry', 인터넷을 사용 하지 않고 특정 배포 패키지를 사용하시려면 'Ignore'를 선택 하세요. , "
							, ProductName, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Asterisk);
					if (result == DialogResult.Abort)
					{
						Cursor = System.Windows.Forms.Cursors.Default;
						ArgObj.isFinished = true;
						return;
					}
					else if (result == DialogResult.Retry)
					{
						mConfig.IsLocalUpdate = false;
					}
					else if (result == DialogResult.Ignore)
					{
						// nothing happened !
					}
				}
				else
				{
					Cursor = System.Windows.Forms.Cursors.Default;
					return;
				}
			}
			// ahead sequence...
			else
			if (backgroundWorker_Extraction.IsBusy != true)
			{
				backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
			}
		}

        /// <summary>
        /// Tests and unpacks the archive for an online update. For a local update nothing is done,
        /// and ExtractionStatus keeps its earlier value, which is OK (0) on a fresh ArgumentObj. A
        /// test result of OK extracts with "x -y -otemp" in the start-up folder. A fatal result
        /// deletes the archive and clears IsLocalUpdate and IsExistXML so the files are fetched
        /// again. Other results, including UserStop for a package missing a device, become Unknown.
        /// </summary>
        private void backgroundWorker_Extraction_DoWork(object sender, DoWorkEventArgs e)
        {
            string PacakageName = GetPackageName(); // just package filename 

            try
            {
                if (mConfig.IsLocalUpdate != true)
                {
                    ZipErrors verifyresult = VerifyZipfile(PacakageName);
                    switch (verifyresult)
                    {
                        case ZipErrors.OK:
                            DisplayStatus(0, String.Format("Extracting {0}...", PacakageName), LogLevels.User);
                            Process proc = new Process();
                            proc.StartInfo.UseShellExecute = false;
                            proc.StartInfo.FileName = Application.StartupPath + "\\nz.exe";
                            proc.StartInfo.CreateNoWindow = true;
                            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            proc.StartInfo.WorkingDirectory = Application.StartupPath;
                            proc.StartInfo.Arguments = "x -y -otemp \"" + mConfig.DefaultXmlPath + PacakageName + "\"";
                            proc.Start();
                            proc.WaitForExit();
                            proc.Refresh();
                            // Fixed 2 s pause after the tool exits, before the extracted files are
                            // used.
                            Thread.Sleep(2000);
                            DisplayStatus(0, String.Format("{0}\n\r", (ZipErrors)proc.ExitCode), LogLevels.User);
                            ArgObj.ExtractionStatus = ZipErrors.OK;
                            break;
                        case ZipErrors.ErrorFatal:
                            DisplayStatus(0, String.Format("Zip Error code:{0}\n\r", verifyresult.ToString()), LogLevels.DebugSave);
                            mConfig.IsLocalUpdate = false;
                            mConfig.IsExistXML = false;
                            if (File.Exists(mConfig.DefaultXmlPath + PacakageName))
                                File.Delete(mConfig.DefaultXmlPath + PacakageName);
                            ArgObj.ExtractionStatus = ZipErrors.ErrorFatal;
                            break;
                        default:
                            DisplayStatus(0, String.Format("Zip Error code:{0}\n\r", verifyresult.ToString()), LogLevels.DebugSave);
                            ArgObj.ExtractionStatus = ZipErrors.Unknown;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("ExtractFiles:" + PacakageName, ex);
            }
            e.Result = ArgObj;
        }

        /// <summary>
        /// Continues only when extraction succeeded: CheckUpdate builds the rows and tap images,
        /// and ProgramAuto asks and starts programming. If a listed file is missing, the archive is
        /// deleted, errors are reported and Index is set to the row count, so the timer resets
        /// instead of programming. Any other outcome just sets isFinished.
        /// </summary>
        private void backgroundWorker_Extraction_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && ArgObj.ExtractionStatus == ZipErrors.OK)
			{
				if (CheckUpdate(ArgObj) != true)
				{
					DisplayStatus(0, "Corruption detected. Cleaned up. Please, try again.\n\r", LogLevels.User);
					File.Delete(mConfig.DefaultXmlPath + GetPackageName());
					ReportErrors();
					ArgObj.Index = (ushort)(dgvInformation.Rows.Count);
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
        /// Reads back a target. Three known FPGA loader names each select a fixed chain position
        /// for an xc3sprog read ("|R|0|BIT") into FileName. Any other TargetMCU is treated as an
        /// MCU and dumped with the library's flash dump between init/halt and resume. Command
        /// results are not checked. For a flash1 read during detection, the dumped descriptor then
        /// supplies model, release and per-device versions.
        /// </summary>
        private void backgroundWorker_Read_DoWork(object sender, DoWorkEventArgs e)
        {
            if (ArgObj.TargetMCU == "xc3s200anft256.loader.bit")
            {
                string param1 = "set xc3sprog -c ftdi -p 5 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ParseCommand(param1.Length, param1);
                MessageBox.Show("Read back is completed");
            }

            else if (ArgObj.TargetMCU == "xc6slx25t3csg324c.loader.bit")
            {
                string param1 = "set xc3sprog -c ftdi -p 4 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ParseCommand(param1.Length, param1);
                MessageBox.Show("Read back is completed");
            }

            else if (ArgObj.TargetMCU == "xc6slx150t3fgg676c.loader.bit")
            {
                string param1 = "set xc3sprog -c ftdi -p 0 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ParseCommand(param1.Length, param1);
                MessageBox.Show("Read back is completed");
            }
            else
            {
                string param1 = "set init";
                ParseCommand(param1.Length, param1);
                param1 = "set examine";
                ParseCommand(param1.Length, param1);
                param1 = "set halt 5 " + ArgObj.TargetMCU + ".cpu";
                ParseCommand(param1.Length, param1);
                param1 = "set flash dump " + ArgObj.TargetMCU + ".cpu \"" + ArgObj.FileName + "\"" + " " + ArgObj.StartAddress + " " + ArgObj.Size;
                ParseCommand(param1.Length, param1);
                param1 = "set resume";
                ParseCommand(param1.Length, param1);
            }
            if ((ArgObj.Flash == "flash1") && (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection))
            {
                serialinterface.description = mConfig.GetDescriptionFromFlashBank1();
                serialinterface.ModelName = mConfig.GetDetectedModelName();
                serialinterface.release = mConfig.GetDetectedRelease();
                if (serialinterface.ProductInfo != null)
                {
                    serialinterface.ProductInfo.Clear();
                }
                int deviceCount = mConfig.GetDetectedDeivceCount();
                int i;
                string deviceID;
                for (i = 0; i < deviceCount; i++)
                {
                    DeviceInfo deviceinfo = new DeviceInfo();
                    deviceID = mConfig.GetDetectedDevice(i);
                    VersionInfo version = mConfig.GetDetectedVersion(deviceID);
                    // AbsPos counts chain taps from 1, so AbsPos-1 indexes JTAGTaps.
                    serialinterface.JTAGTaps[version.AbsPos - 1].PackageID = deviceID; // to local table
                    serialinterface.JTAGTaps[version.AbsPos - 1].Version = version.ToString(); // to local table
                    deviceinfo.ID = deviceID;
                    deviceinfo.Version = version;
                    serialinterface.ProductInfo.Add(deviceinfo); // just for chain checking
                }
                // No model in the descriptor switches to manual selection for the Detect
                // completion.
                if (serialinterface.ModelName == null)
                {
                    ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                }
            }
            e.Result = ArgObj;
        }

        /// <summary>
        /// Runs the one shell command passed in the worker argument's ShellCommand; the result is
        /// not checked.
        /// </summary>
        private void backgroundWorker_xc3sprog_DoWork(object sender, DoWorkEventArgs e)
		{
			string param = (e.Argument as ArgumentObj).ShellCommand;
			ParseCommand(param.Length, param);
        }

        /// <summary>
        /// Finishing step after a successful run that programmed an str911fam46. It halts the CPU;
        /// when the shared ArgObj names flash1, it sends "set flash erase &lt;name&gt;.flash1 0 1"
        /// in manual mode or writes a freshly built descriptor in other modes. It then resumes,
        /// reports the elapsed time and reopens the serial port. A failing init, examine or halt
        /// ends the worker without a message.
        /// </summary>
        private void backgroundWorker_Reboot_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!IsAttached)
            {
                AttachChain();
            }
            ProgramErrors r;
            Target target = mConfig.GetTargetInfo("str911fam46");
            Flash flash = mConfig.GetFlashInfo("str911fam46", "flash1");

            string param1 = "set init";
            r = ParseCommand(param1.Length, param1);
            if (r != ProgramErrors.OK)
            {
                return;
            }
            param1 = "set examine";
            r = ParseCommand(param1.Length, param1);
            if (r != ProgramErrors.OK)
            {
                return;
            }

            param1 = "set halt 5 " + target.name + ".cpu";
            r = ParseCommand(param1.Length, param1);
            if (r != ProgramErrors.OK)
            {
                return;
            }
            if (ArgObj.Flash == "flash1")
            {
                switch (ArgObj.modes)
                {
                    case UpdateOptions.Manual:
                        param1 = "set flash erase " + target.name + ".flash1" + " 0 1";
                        r = ParseCommand(param1.Length, param1);
                        break;
                    default:
                        ProgramVersion();
                        param1 = "set flash prog " + target.name + ".cpu" + " erase unlock \"" 
                            + mConfig.ModelTempDescrptionPath + "\" " + flash.Base + " bin";
                        r = ParseCommand(param1.Length, param1);
                        break;
                }

            }

            param1 = "set resume";
            r = ParseCommand(param1.Length, param1);
            DateTime endtime = DateTime.Now;
            TimeSpan timetaken = endtime - ReferenceStartTime;
            // Example: a run started at 10:00:00 and finished at 10:03:30 prints 210 seconds.
            DisplayStatus(0, String.Format("Total elapsed time: {0}seconds\n\r", timetaken.TotalSeconds), LogLevels.User);

            IsRun = false;

            serialinterface.InitializeUART();
        }
        /// <summary>
        /// A flash1 read is part of detection, so its completion hands the result to the Detect
        /// worker; other reads end here.
        /// </summary>
        private void backgroundWorker_Read_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ArgumentObj temp = e.Result as ArgumentObj;
            if (temp.Flash == "flash1")  // identification purpose
            {
                if (backgroundWorker_Detect.IsBusy != true)
                    backgroundWorker_Detect.RunWorkerAsync(temp);
            }
        }
        #endregion Global Methods
        #endregion Methods

        #region Arguments for Main process
        /// <summary>
        /// Arguments and progress state for every stage. One instance, ArgObj, is reused across
        /// runs, so fields keep their previous values unless a stage resets them. ProgramAuto and
        /// ReadMemory set the counters, and the Program completion resets the selections.
        /// </summary>
        public class ArgumentObj
        {
            public enum ModelSelections
            {
                DiagSelection = 0,
                NeedManualSelection = 1,
                ManualSelction = 2,
            }
            public enum DBs
            {
                localDB = 0,
                WebDB = 1,
            }

            /// <summary>
            /// Command text for backgroundWorker_xc3sprog_DoWork.
            /// </summary>
            public String ShellCommand;
            /// <summary>
            /// Read parameters: FileName is the output path, TargetMCU the target or FPGA loader
            /// name, and Flash the bank name ("flash1" marks descriptor reads used for detection).
            /// StartAddress and Size are text placed into the dump command.
            /// </summary>
            public String FileName;
            public String TargetMCU;
            public String Flash;
            public String StartAddress;
            public String Size;
            /// <summary>
            /// Row of dgvInformation being programmed; as UInt16, values above 65535 wrap.
            /// </summary>
            public UInt16 Index;
            /// <summary>
            /// Total number of progress actions and the one in progress; CallBackFlashWrite divides
            /// by CountOfActions.
            /// </summary>
            public int CountOfActions;
            public int IndexOfCurrentAction;
            /// <summary>
            /// Set by a stage when it is done or gives up; timerForIcon_Tick consumes and clears
            /// it.
            /// </summary>
            public bool isFinished;
            /// <summary>
            /// Outcome of the Extraction worker, read by its completion handler.
            /// </summary>
            public ZipErrors ExtractionStatus;
            public UpdateOptions modes;
            public DBs dbOptions;
            public ModelSelections modelSelections;
            /// <summary>
            /// Starts with the web database and automatic detection.
            /// </summary>
            public ArgumentObj()
            {
                dbOptions = DBs.WebDB;
                modelSelections = ModelSelections.DiagSelection;

            }

        }

        public enum UpdateOptions
        {
            /// <summary>
            /// Auto: files come from a package and its FileList. Manual: rows picked by the user.
            /// RefreshdgvInformation and GetFileinfo skip package work in Manual.
            /// </summary>
            Auto = 0,
            Manual = 1,
        }

        public enum DBs
        {
            /// <summary>
            /// Same members as ArgumentObj.DBs; the code in this class uses the nested one.
            /// </summary>
            localDB = 0,
            WebDB = 1,
        }

        public enum ModelSelections
        {
            /// <summary>
            /// Same members as ArgumentObj.ModelSelections; the code in this class uses the nested
            /// one.
            /// </summary>
            DiagSelection = 0,
            NeedManualSelection = 1,
            ManualSelction = 2,
        }
        #endregion

        #region Logs and MessageBox
        public enum LogLevels
        {
            /// <summary>
            /// DisplayStatus matches these values exactly, not as flags. Progress_Info_DebugSave is
            /// 3, numerically DebugSave plus Progress, yet its case also writes the status line. A
            /// value such as 5, or Default, reaches no case and is dropped.
            /// </summary>
            DebugSave = 1,
            Progress = 2,
            User = 4,
            Progress_Info_DebugSave = 3,
            Default = 255,
        }
        public delegate void CallBackDisplayStatus(String msg);
        #endregion

        #region Results
        #region ProgramErrors.
        //! result values of Program related process.
        /*!
           contains result values of Program related process.
        */
        public enum ProgramErrors
        {
            /// <summary>
            /// 0 is success and the small positive values are this program's own results. The
            /// negative values are JTAG errors returned through ParseCommand; AttachChain treats
            /// -111 as a missing connection.
            /// </summary>
            OK = 0, /*!< command succeeded */
            UserCancel = 1,
            FPGAFail, /*!< error for FPGA Program*/
            MCUFail, /*!< error for MCU Program*/
            TargetNotDefined,  /*!< error that target information is not defined*/
            FlashBankNotDefined, /*!< it means that one file is undefined*/
            UNKNOWN = 0xFF,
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
        };
        #endregion

        public enum QueryErrors
        {
            /// <summary>
            /// QueryModel returns OK, DBException or DETECTError; MANUAL_OK is not produced in this
            /// class.
            /// </summary>
            OK = 0,
            DBException = 1,
            DETECTError = 2,
            MANUAL_OK = 3,
        }

        public enum DownloadErrors
        {
            /// <summary>
            /// DownloadFilefromSelrerex returns only OK or WebException; other failures are thrown.
            /// </summary>
            OK = 0,
            FileNotFoundException = 1,
            ArgumentOutOfRangeException = 2,
            WebException = 3,
            Exception = 0xFF,
        };

        public enum ZipErrors
        {
            /// <summary>
            /// VerifyZipfile and the Extraction worker cast nz.exe exit codes to this type. The
            /// class sets 99 (Unknown) itself for unexpected results and 255 (UserStop) for a
            /// package missing a device.
            /// </summary>
            OK = 0,
            Warning = 1,
            ErrorFatal = 2,
            Command = 7,
            Memory = 8,
            Unknown = 99,
            UserStop = 255,
        }
        #endregion

        #region Deletegates for Thread operation
        public delegate void CallBackParseTerminal(ArrayList charset);
        /// <summary>
        /// Direction and level flags for four pins, two fields per pin.
        /// </summary>
        public struct FTC_INPUT_OUTPUT_PINS
        {
            public Boolean bPin0InputOutputState;
            public Boolean bPin0LowHighState;
            public Boolean bPin1InputOutputState;
            public Boolean bPin1LowHighState;
            public Boolean bPin2InputOutputState;
            public Boolean bPin2LowHighState;
            public Boolean bPin3InputOutputState;
            public Boolean bPin3LowHighState;
        };

        public struct FTC_LOW_HIGH_PINS
        {
            public Boolean bPin0LowHighState;
            public Boolean bPin1LowHighState;
            public Boolean bPin2LowHighState;
            public Boolean bPin3LowHighState;
        };

        /// <summary>
        /// Direction and level flags for eight pins, two fields per pin.
        /// </summary>
        public struct FTH_INPUT_OUTPUT_PINS
        {
            public Boolean bPin0InputOutputState;
            public Boolean bPin0LowHighState;
            public Boolean bPin1InputOutputState;
            public Boolean bPin1LowHighState;
            public Boolean bPin2InputOutputState;
            public Boolean bPin2LowHighState;
            public Boolean bPin3InputOutputState;
            public Boolean bPin3LowHighState;
            public Boolean bPin4InputOutputState;
            public Boolean bPin4LowHighState;
            public Boolean bPin5InputOutputState;
            public Boolean bPin5LowHighState;
            public Boolean bPin6InputOutputState;
            public Boolean bPin6LowHighState;
            public Boolean bPin7InputOutputState;
            public Boolean bPin7LowHighState;
        };

        public struct FTH_LOW_HIGH_PINS
        {
            public Boolean bPin0LowHighState;
            public Boolean bPin1LowHighState;
            public Boolean bPin2LowHighState;
            public Boolean bPin3LowHighState;
            public Boolean bPin4LowHighState;
            public Boolean bPin5LowHighState;
            public Boolean bPin6LowHighState;
            public Boolean bPin7LowHighState;
        };
        #endregion

        #region using over Nsopenocd DLL 
        public delegate void CallBackPrintLog(Int32 value, String msg, LogLevels levels);
        #region for NS Dll File
        /// <summary>
        /// Must match the native log callback; the instance passed to AddLogCallback is kept alive
        /// in mPrintLogForDLL.
        /// </summary>
        public delegate void CallBackPrintLogForDll(IntPtr priv, String file, Int32 line, String function, String msg);
        #endregion
        #region for Display Progress Value
        /// <summary>
        /// Native progress callback carrying a percentage and a message, served by
        /// CallBackFlashWrite and kept alive in mPrintLogForWriteFlash.
        /// </summary>
        public delegate void CallBackPrintLogForWriteFlash(Int32 pg, String msg);
        public delegate void CallBackRefreshControl(int row, string result);
        #endregion
        #endregion

        #region Active control for progressing update sequence
        public delegate void CallBackActivateControl(bool state);
        #endregion

        public delegate void CallBackCheckedVersion(Boolean bReceive);
    }
}
