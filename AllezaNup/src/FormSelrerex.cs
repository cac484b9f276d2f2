/*
 * Runs a firmware-update window end to end: it downloads XML release and model databases, attaches
 * to a JTAG chain through the serial interface object, works out the connected model, fetches and
 * extracts a release package and programs each listed image into its target. Control runs from
 * bttnUpdate_Click (or checkBoxManual) through DownloadDB and AttachChain to
 * backgroundWorker_Detect, whose completion handler starts the package download or
 * backgroundWorker_Extraction, then CheckUpdate, ProgramAuto and backgroundWorker_Program for one
 * grid row at a time. The shared ArgObj carries the row index, progress counts, mode and
 * isFinished flag between these steps. timerForIcon_Tick polls isFinished and either programs the
 * next row or resets the controls. Device work is sent as text commands to ParseCommand, and its
 * log and progress callbacks feed rtbLog, the status grids and a log file, while a polling thread
 * renders terminal output into rtbLog.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net;
using System.Xml;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Linq;
using System.Xml.XPath;
using Alleza.ThreadSafe;
using Alleza.util.ANSI;

namespace Alleza.Nup
{
    public partial class FormSelrerex : Form, IJTAGRescan, IOpenable, IProgramable, ISetAutomode, ISetManualmode, IRead
    {
        #region Option setting
        /// <summary>
        /// Number of EnterDebugger attempts in each retry loop of ProcessInternalCommand and
        /// backgroundWorker_Detect; those loops detect that every attempt failed by comparing their
        /// counter with this value after the loop ends.
        /// </summary>
        const ushort ENTER_DEBUGGER_RETRY    = 2;
        /// <summary>
        /// Number of ParseVersion attempts in backgroundWorker_Detect before detection falls back
        /// to manual model selection.
        /// </summary>
        const byte   PARSE_VERSION_RETRY     = 2;
        /// <summary>
        /// Win32 edit-control message id that SetTabSize sends to rtbLog to set its tab stops.
        /// </summary>
        const int    EM_SETTABSTOPS          = 0x00CB;
        #endregion
        #region Class members
        /// <summary>
        /// True while an update runs; timerForIcon_Tick spins the busy icon only while it is set,
        /// and ActivateControl flips it together with the buttons (false when the controls are
        /// enabled again).
        /// </summary>
        bool IsRun;
        /// <summary>
        /// Static, so it is shared by every instance of the form; InitOutLog clears the log and
        /// sends "set verbose 0" only when passed true. Load sets it true for one call and then
        /// false, and each update start passes the current value and then sets it true, so the
        /// first start after Load skips the reset and every later start performs it.
        /// </summary>
        private static bool FirstIssued;
        /// <summary>
        /// This mode is Debugger or Production Tools mode
        /// </summary>
        bool mIsDebugMode;
        /// <summary>
        /// Specifies active status
        /// </summary>
        bool IsAttached;
        /// <summary>
        /// Program duration
        /// </summary>
        DateTime ReferenceStartTime;

        /// <summary>
        /// Kept in fields so the exact delegate instances handed to AddLogCallback and
        /// AddProgressCallback stay referenced by the form and the same log instance can be passed
        /// to RemoveLogCallback when the form closes.
        /// </summary>
        CallBackPrintLogForDll mPrintLogForDLL;
        /// <summary>
        /// Progress callback registered with AddProgressCallback; Load points it at
        /// CallBackFlashWrite.
        /// </summary>
        CallBackPrintLogForWriteFlash mPrintLogForWriteFlash;
        /// <summary>
        /// Thread running PollMessage's endless loop; ActivateANSIDecoder starts it and FormClosing
        /// aborts it and waits for it.
        /// </summary>
        Thread mTerminalthread;        
        /// <summary>
        /// Backing field of ProgarmAutoMode; SetAutomode sets it and SetManualmode clears it, and
        /// Open uses it to decide whether chosen images go to the grid or to PropertyItemFileList.
        /// </summary>
        bool mProgramAutoMode;

        /// <summary>
        /// One shared argument object: every worker is started with it, and its Index, progress
        /// counters, modes and isFinished flag are read and written by workers, completion handlers
        /// and the timer alike, so a change in one stage is seen by the next.
        /// </summary>
        public FormSelrerex.ArgumentObj ArgObj = new ArgumentObj();
        /// <summary>
        /// Open configuration
        /// </summary>
        public ConfigXml mConfig = new ConfigXml();

        public int previouslenght;

        /// <summary>
        /// Set by comboBoxVersion_SelectedIndexChanged when the chosen version is found in the
        /// release XML; the detect completion handler then applies selectedPackage and clears it,
        /// and unchecking manual mode clears it as well.
        /// </summary>
        public bool isConfirmed;

        /// <summary>
        /// Last '/'-separated segment of the chosen release node's filename attribute; e.g.
        /// "dir/sub/file.pkg" is stored as "file.pkg" and later replaces the model's package name.
        /// </summary>
        private string selectedPackage;
        /// <summary>
        /// Writer behind every Log call; Load opens it in append mode next to the executable, or
        /// sets a writer over Stream.Null when the old log cannot be deleted, and FormClosing
        /// closes it.
        /// </summary>
        public StreamWriter mErrorReport;
        /// <summary>
        /// Interface object used throughout: it holds the model name, OEM, baud rate, JTAG tap list
        /// and detected device info, and debug mode shows it in propertyGridNup, whose edits come
        /// back through propertyGridNup_PropertyValueChanged.
        /// </summary>
        public SerialInterface serialinterface = new SerialInterface();
        public bool detailenable = true;

        /// <summary>
        /// Filled by shellControl1_Load and returned by GetHelpText for the shell's help command;
        /// it stays null until that load event has run.
        /// </summary>
        private string helpText;

        #endregion

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="mode">Open mode</param>
        public FormSelrerex(string mode)
        {
            this.InitializeComponent();
            // rtbLog exists only once InitializeComponent has built the controls, so the tab setup
            // must follow it; 8 gives a 32-unit tab stop.
            SetTabSize(8);

            // Any mode other than exactly "debug", null included, leaves production mode, in which
            // Load hides the property grid and rtbLog.
            if (mode == "debug")
                IsDebugMode = true;
        }

        #region ISetManualmode & ISetAutomode Members

        /// <summary>
        /// Sets the form up in a fixed order: version in the title, OEM and model XPath from the
        /// title's first word, the log file, callbacks, debug or production layout, empty table,
        /// one log reset, then the interface. When InitNS24 fails it returns before the callbacks
        /// are registered, the terminal thread starts and automatic mode enables the buttons.
        /// </summary>
        private void FormSelrerex_Load(object sender, EventArgs e)
        {
            string[] appVersionList  = this.ProductVersion.Split(new char[] { '.', ' ' }, StringSplitOptions.RemoveEmptyEntries);            
            this.Text += " Ver" + appVersionList[0] + "." + appVersionList[1] + "." + appVersionList[2];
            
            comboBoxVersion.Enabled     = false;
            comboBoxModelList.Enabled   = false;
            checkBoxManual.Enabled      = true;
            // Starting at MaximumSize makes the bttnDetail_Click call below take its collapse
            // branch, so the window opens in the compact layout with the detail row at height 0.
            Size                        = MaximumSize;
            bttnDetail_Click(this, null);
            // determine what type of app it is and set the OEM property
            serialinterface.SetOEM(this.Text.Split(' ')[0]);
            // determine the main MCU
            serialinterface.mMainMCU = "str911fam46_cpu";
            // determine the xml file prefix
            mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM + "']/MODEL";

            // The previous log, named after the full title plus ".log.txt", is removed so every
            // run starts a fresh file; e.g. a title "Tool Ver1.2.3" gives "Tool Ver1.2.3.log.txt"
            // in the startup folder.
            try
            {
                if (File.Exists(Application.StartupPath + "\\" + this.Text + ".log.txt"))
                    File.Delete(Application.StartupPath + "\\" + this.Text + ".log.txt");
            }
            catch { mErrorReport = new StreamWriter(Stream.Null); } // the old log cannot be removed (held open or read-only): this run keeps no log

            // Only opened when the catch above did not already install a null writer;
            // File.AppendText creates the file when it does not exist.
            if (mErrorReport == null) mErrorReport = File.AppendText(Application.StartupPath + "\\" + this.Text + ".log.txt");
            OperatingSystem os = Environment.OSVersion;
            // The first entry of each log records the OS platform and version for later error
            // reports.
            Log("OS -->" + os.Platform.ToString() + ":" + os.Version.ToString(), mErrorReport);

            // Method-group conversion creates each callback delegate once here, so registration in
            // Load and removal in FormClosing use the same instance.
            mPrintLogForDLL = CallBackPrintLogDll;
            mPrintLogForWriteFlash = CallBackFlashWrite;
            // Debug mode shows serialinterface in the property grid and expands its panel;
            // production mode hides both the grid and rtbLog.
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
            // Starts with an empty grid and most detail columns hidden (see
            // InitializeTable(false)).
            InitializeTable(false);
            // FirstIssued is true for this single InitOutLog call only, so rtbLog is cleared and
            // verbosity set once at start-up.
            FirstIssued = true;
            InitOutLog(FirstIssued);
            FirstIssued = false;

            // Any status other than FT_OK shows the warning and ends Load here, so no callbacks,
            // terminal thread or automatic-mode controls are set up.
            if (serialinterface.InitNS24() != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                MessageBox.Show("Fail to open serial port!\rPlease, check if service module is correctly installed.", "Warning");
                return;
            }

            // Callbacks are registered before the terminal thread starts and before SetAutomode
            // enables the Update button, so output from the first command already reaches the log
            // and the progress grid.
            AddLogCallback(mPrintLogForDLL);
            AddProgressCallback(mPrintLogForWriteFlash);
            ActivateANSIDecoder();
            SetAutomode();
            propertyGridNup.Refresh();
        }

        /// <summary>
        /// Tears down in order: unregisters the log callback, stops the terminal thread, releases
        /// the chain and only then closes the log writer, because DetachChain still writes through
        /// DisplayStatus into that writer.
        /// </summary>
        private void FormSelrerex_FormClosing(object sender, FormClosingEventArgs e)
        {
            RemoveLogCallback(mPrintLogForDLL);
            if (mTerminalthread != null)
            {
                // PollMessage never returns on its own, so the thread is aborted and Join waits
                // until it has actually ended before the port is closed.
                mTerminalthread.Abort();
                mTerminalthread.Join();
            }
            DeactivateRS232();
            DetachChain();
            mErrorReport.Close();
        }

        /// <summary>
        /// As an MDI child it clears the parent's childFormNumber reference; as a standalone window
        /// it ends the whole process with Kill.
        /// </summary>
        private void FormSelrerex_FormClosed(Object sender, FormClosedEventArgs e)
        {
            if (MdiParent != null)
                ((FormIDEMDIParent)MdiParent).childFormNumber = null;
            else
            {
                Process myProc = Process.GetCurrentProcess();
                myProc.Kill();
            }
        }
        #endregion

        #region Delegate functions
        /// <summary>
        /// Set by the constructor for mode "debug" and read in Load to pick the debug or production
        /// layout.
        /// </summary>
        public bool IsDebugMode
        {
            get { return mIsDebugMode; }
            set { mIsDebugMode = value; }
        }
        /// <summary>
        /// Each call starts a new foreground thread running PollMessage; Load calls it once, after
        /// the callbacks are registered.
        /// </summary>
        public void ActivateANSIDecoder()
        {
            mTerminalthread = new Thread(PollMessage);
            mTerminalthread.Start();
        }

        /// <summary>
        /// Writes one line, "&lt;DateTime.Now&gt; :&lt;message&gt;" plus a carriage return, and
        /// flushes at once so each entry reaches the file even when bttnExit or FormClosed end the
        /// process with Kill.
        /// </summary>
        public static void Log(string logMessage, TextWriter w)
        {
            w.WriteLine("{0} :{1}\r", DateTime.Now.ToString(), logMessage);
            w.Flush();
        }

        /// <summary>
        /// Updates image
        /// </summary>
        /// <param name="ipg">Image percentage</param>
        /// <param name="msg">Status message</param>
        private void CallBackFlashWrite(int ipg, string msg)
        {
            // Overall progress spreads CountOfActions steps over 0–100: each step contributes
            // ipg/CountOfActions, offset by 100 per finished step; a zero count is raised to 1 so
            // the division below cannot divide by zero.
            if (ArgObj.CountOfActions == 0)
                ArgObj.CountOfActions = 1;

            // Update progress
            if (((ipg + ArgObj.IndexOfCurrentAction * 100) / ArgObj.CountOfActions) <= 100)
            {
                // Integer division: with CountOfActions 4, IndexOfCurrentAction 1 and ipg 50 the
                // bar shows (50 + 100) / 4 = 37; any result above 100 is clamped to 100 in the
                // else branch.
                dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = (ipg + ArgObj.IndexOfCurrentAction * 100) / ArgObj.CountOfActions);
            }
            else
            {
                dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = 100);
            }

            // An ipg of exactly 100 closes one action, so later calls are offset by another 100; a
            // step that never reports 100 leaves the offset where it was.
            if (ipg == 100)
                ArgObj.IndexOfCurrentAction++;
            // The status cell shows the message, and when the grid has rows the row at
            // ArgObj.Index shows this action's raw ipg in its ColStatus progress cell.
            dgvStatus.InvokeIfNeeded(() => dgvStatus.Rows[0].Cells[0].Value = msg);

            // Update status table
            if (dgvInformation.RowCount != 0)
                dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[ArgObj.Index].Cells["ColStatus"].Value = ipg);
        }

        /// <summary>
        /// Redirects debug messages to log view
        /// </summary>
        /// <param name="priv"></param>
        /// <param name="file"></param>
        /// <param name="line"></param>
        /// <param name="function"></param>
        /// <param name="msg"></param>
        private void CallBackPrintLogDll(IntPtr priv, string file, int line, string function, string msg)
        {
            // A null message is a request to clear rtbLog and nothing else; any other message goes
            // to serialinterface.AddString, the same path DisplayStatus uses for log text, and
            // into the log file.
            if (msg == null)
            {
                rtbLog.InvokeIfNeeded(() => rtbLog.Clear());
                return;
            }

            serialinterface.AddString(msg);
            Log(msg, mErrorReport);
        }

        /// <summary>
        /// Acts only when update is true: clears rtbLog and sends "set verbose 0" through
        /// ParseCommand, passing the command's length first as every ParseCommand call here does.
        /// </summary>
        private void InitOutLog(bool update)
        {
            if (update)
            {
                rtbLog.Clear();
                string msg = "set verbose 0";
                ParseCommand(msg.Length, msg);
            }
        }

        /// <summary>
        /// Updates status of program view and update progress
        /// </summary>
        /// <param name="value"></param>
        /// <param name="msg"></param>
        /// <param name="levels"></param>
        private void DisplayStatus(int value, string msg, LogLevels levels)
        {
            // The level picks the sinks: DebugSave only logs (AddString and file), Progress only
            // sets the progress cell to value, Progress_Info_DebugSave does both and also sets the
            // status cell, User sets the status cell and logs; Default and any other value do
            // nothing.
            switch (levels)
            {
                case LogLevels.DebugSave:
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                case LogLevels.Progress:
                    // Grid writes go through InvokeIfNeeded because DisplayStatus is also called
                    // from the background workers and the download callbacks.
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = value);
                    // Update repaints the grid at once, so the new value shows even while the
                    // calling thread stays busy with the next step.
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
                default:
                    break;
            }
        }

        /// <summary>
        /// Download file from the update server
        /// </summary>
        /// <param name="filename">file name to download</param>
        /// <param name="option">option for file request</param>
        /// <returns></returns>
        private DownloadErrors DownloadFilefromSelrerex(string filename, string option)
        {
            // The target path is DefaultXmlPath plus the file name, so DefaultXmlPath must end
            // with a separator; any existing copy is deleted first.
            string strPathFilename = mConfig.DefaultXmlPath + filename;
            try
            {
                if (File.Exists(strPathFilename))
                    File.Delete(strPathFilename);

                DisplayStatus(0, string.Format("Downloading {0} from server....", filename), LogLevels.User);
                // FileMode.CreateNew throws when the file exists, which the delete above prevents;
                // the using block disposes the stream even when the request throws.
                using (FileStream outStream = new FileStream(strPathFilename, FileMode.CreateNew))
                {
                    BinaryWriter writer = new BinaryWriter(outStream);
                    // Create a request for the URL. 		
                    HttpWebRequest request;
                    // Option "deviceDB" fetches DeviceXmlName directly from the server address;
                    // any other option becomes the query of GetXml.aspx, e.g. "U=abc&C=M" requests
                    // WebServerAddr + "GetXml.aspx?U=abc&C=M", and an empty option sends the query
                    // mark with nothing after it.
                    if (option == "deviceDB")
                        request = (HttpWebRequest)WebRequest.Create(mConfig.WebServerAddr + mConfig.DeviceXmlName);
                    else
                        request = (HttpWebRequest)WebRequest.Create(mConfig.WebServerAddr + "GetXml.aspx?" + option);
                    // The timeout is in milliseconds: 180000 allows three minutes for GetResponse.
                    request.Timeout = 180000;

                    // Get the response.
                    Stream responseStream = request.GetResponse().GetResponseStream();
                    
                    // Read the stream data.
                    byte[] buff = new byte[1024];
                    int len = 0;
                    // Copies the response body in 1024-byte chunks until Read returns 0, writing
                    // straight to outStream; writer wraps the same stream and is closed with it.
                    while ((len = responseStream.Read(buff, 0, buff.Length)) > 0)
                        outStream.Write(buff, 0, len);
                                      
                    outStream.Close();
                    writer.Close();
                }
            }
            catch (WebException)
            {
                // Any WebException, including timeouts and HTTP error statuses, is reported in the
                // status cell and turned into a return code, so callers can abort without an
                // exception.
                DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
                return DownloadErrors.WebException;
            }
            catch (Exception ex)
            {
                // Other failures, such as a locked target file, are rethrown wrapped with the
                // method name as message and the original as InnerException; DownloadDB wraps once
                // more, so the logged ToString shows the chain.
                throw new Exception("DownloadFilefromSelrerex", ex);
            }
            // Reached only after the whole body was written and the stream closed.
            return DownloadErrors.OK;
        }

        /// <summary>
        /// Downloads DB database from the server, and then stores the database into the folder of the execution.
        /// </summary>
        /// <returns> DownloadErrors</returns>
        private DownloadErrors DownloadDB()
        {
            // Downloads the release index, then the model XML files, then the device XML, logging
            // each file's DOC date; the first download returning an error ends the method with
            // that error and skips the rest. Other exceptions come back wrapped as "DownloadDB",
            // and IsExistXML is set only when every file arrived.
            DownloadErrors err;
            XmlDocument doc = new XmlDocument();
            // With XmlResolver null, Load does not fetch external DTDs or entities referenced by
            // the downloaded files.
            doc.XmlResolver = null;

            DisplayStatus(0, "Download release information...\n\r", LogLevels.DebugSave);
            try
            {
                #region donwload process
                // Check folder
                if (!Directory.Exists(mConfig.DefaultXmlPath))
                    Directory.CreateDirectory(mConfig.DefaultXmlPath);

                // Download xml for version information
                string strPathFile = mConfig.PackageXmlName;
                string unit = String.Empty;
                // The index query names the OEM only for titles whose first word is not "Nup",
                // e.g. "U=" followed by the OEM value; a "Nup" title sends an empty query.
                if (Text.Split(' ')[0] != "Nup")
                    unit = "U=" + serialinterface.OEM;
                else
                    unit = "";
                if ((err = DownloadFilefromSelrerex(strPathFile, unit)) != DownloadErrors.OK)
                    return err;

                // The date attribute is read only for the status line; Load throws on malformed or
                // truncated XML, which surfaces as the wrapped "DownloadDB" exception in the
                // caller's catch.
                doc.Load(mConfig.DefaultXmlPath + mConfig.PackageXmlName);
                string date = doc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);

                // "Nup" titles fetch the base model file plus four per-OEM model files, each saved
                // under its own config name so backgroundWorker_Detect can pick the one matching
                // the OEM; other titles fetch only the base model file.
                if (Text.Split(' ')[0] == "Nup")
                {
                    // Download xml for str9 (base) to be used for detecting str9
                    if ((err = DownloadFilefromSelrerex(mConfig.ModelXmlName, "U=" + serialinterface.OEM + "&C=M")) != DownloadErrors.OK)
                        return err;
                    doc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
                    date = doc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);

                    //
                    // Download model xml for OEM series
                    //
                    if ((err = DownloadFilefromSelrerex(mConfig.MarsahllModelXmlName, "U=velvito&C=M")) != DownloadErrors.OK)
                        return err;
                    doc.Load(mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName);
                    date = doc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);

                    if ((err = DownloadFilefromSelrerex(mConfig.RalrerioModelXmlName, "U=ralrerio&C=M")) != DownloadErrors.OK)
                        return err;
                    doc.Load(mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName);
                    date = doc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);

                    if ((err = DownloadFilefromSelrerex(mConfig.DravonixModelXmlName, "U=dravonix&C=M")) != DownloadErrors.OK)
                        return err;
                    doc.Load(mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName);
                    date = doc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);

                    if ((err = DownloadFilefromSelrerex(mConfig.IxrinoModelXmlName, "U=ixrino&C=M")) != DownloadErrors.OK)
                        return err;
                    doc.Load(mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName);
                    date = doc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                }
                else
                {
                    // Download xml for str9 (base) to be used for detecting str9
                    if ((err = DownloadFilefromSelrerex(mConfig.ModelXmlName, "U=" + serialinterface.OEM + "&C=M")) != DownloadErrors.OK)
                        return err;
                    doc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
                    date = doc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                }

                // Download xml for Device to be used for detecting device
                if ((err = DownloadFilefromSelrerex(mConfig.DeviceXmlName, "deviceDB")) != DownloadErrors.OK)
                    return err;
                doc.Load(mConfig.DefaultXmlPath + mConfig.DeviceXmlName);
                date = doc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", date), LogLevels.DebugSave);
                #endregion
            }
            catch (Exception ex) { throw new Exception("DownloadDB", ex); }
            DisplayStatus(0, "Release information is successfully downloaded.\n\r", LogLevels.User);
            // IsExistXML records that every database file is on disk for this session; editing the
            // OEM in the property grid clears it again.
            mConfig.IsExistXML = true;
            return DownloadErrors.OK;
        }

        /// <summary>
        /// Rebuilds comboBoxModelList from the ID codes of the scanned taps: CreateModelListByChain
        /// turns them into mModelList, which is copied into the combo and logged with numbers from
        /// 00. Called with false it returns at once, so every later check of state sees true.
        /// </summary>
        private void UpdateModelList(bool state)
        {
            if (state == false)
                return;
            // IDCodeList holds one ID code per entry of JTAGTaps, in tap order, so the model list
            // depends on the last AttachChain scan.
            string[] IDCodeList = new string[serialinterface.JTAGTaps.Count];
            for(int i=0;i<IDCodeList.Length;i++)
            {
                IDCodeList[i] = serialinterface.JTAGTaps[i].IDCode;
            }
            mConfig.CreateModelListByChain(IDCodeList);

            if (comboBoxModelList.Items != null)
                comboBoxModelList.InvokeIfNeeded(() => comboBoxModelList.Items.Clear());

            int count = 0;
            if (state == true)
                DisplayStatus(0, "Updating model list\n\r", LogLevels.DebugSave);
            foreach (string Modelname in mConfig.mModelList)
            {
                comboBoxModelList.InvokeIfNeeded(() => comboBoxModelList.Items.Add(Modelname));

                if (state == true)
                {
                    // count++ numbers entries from 00; e.g. the third model is logged as a tab,
                    // "02:" and its name.
                    DisplayStatus(0, string.Format("\t{0:D2}:{1}\n\r", count++, Modelname), LogLevels.DebugSave);
                }
                // When the model was not changed by the user, ModelName is cleared on each pass,
                // so detection must set it again afterwards; an empty model list leaves ModelName
                // untouched.
                if (mConfig.IsModelChanged == false)
                    serialinterface.ModelName = null;
            }
        }

        /// <summary>
        /// Clears every file row through InvokeIfNeeded, so it can run from workers; each new
        /// detection calls it before rows are added again.
        /// </summary>
        private void ClearFileListTable()
        {
            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows.Clear());
        }

        /// <summary>
        /// Clear list and Initializes GridView header
        /// </summary>
        private void InitializeTable(bool state)
        {
            // Clears directly, without InvokeIfNeeded, so it must run on the UI thread as it does
            // from Load. true shows five detail columns; false hides TargetName, FileType, Result,
            // Remark and TapPosition and leaves ColDetect as it is.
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
        /// Adds user-chosen images in automatic mode: each file is appended to the current model's
        /// package FileList with update set, and a grid row is added only when the name has an
        /// extension. Without a selected model it asks for one and adds nothing.
        /// </summary>
        private void AddFiles(OpenFileDialog dlg)
        {
            Int32 count = 0;

            if (serialinterface.ModelName == null)
            {
                MessageBox.Show("Select model manually from the list.");
                return;
            }
            PackagesInfo tempPackage = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

            foreach (string file in dlg.FileNames)
			{
				FileXmlInfo file_xml = new FileXmlInfo();
				file_xml.name = file;
				file_xml.update = true;
                tempPackage.FileList.Add(file_xml);                

				// Splitting on '.' gives two or more parts whenever the path contains a dot, e.g.
				// "C:\img\a.bin" gives ["C:\img\a", "bin"]; a dot in a folder name also counts.
				string[] s = file.Split(new Char[] { '.' });
				if (s.Count() >= 2)
				{
					string extname;
					// Every extension maps to the target name "None"; the tap scan later decides
					// the real target.
					switch (s[s.Count() - 1])
					{
						case "xsvf":
							// if it's xsvf, don't know the target name yet, because the tap scan is not performed yet 
							extname = "None";
							break;
						default:
							extname = "None";
							break;
					}

					string ext = s[s.Count() - 1];
                    // The full path is used both as the displayed file and as the remark, which
                    // the program worker opens and passes to the flash commands; the tap position
                    // cell is 0 and the row starts checked.
                    dgvInformation.Rows.Add(0, file, extname, ext, "ready", "Unknown", "Unknown", file, 0, true);
                    count++;
				}
			}
		}

        /// <summary>
        /// Adds one grid row for an image that exists on disk and returns false only when the file
        /// is missing; a name without an extension adds no row yet still returns true. The file
        /// cell shows the last path segment while the full path goes into the remark cell used for
        /// programming.
        /// </summary>
        private bool AddFiles(string strfilenames, string chipname, string detectedversion, string latestversion, string tapposition, bool isUpdate)
        {
            if (File.Exists(strfilenames) == false)
                return false;

            string[] path = strfilenames.Split('\\');
            // e.g. "C:\pkg\fw.1.bin" gives the file cell "fw.1.bin" and extension "bin", since
            // only the last dot-separated part counts.
            string[] s = path[path.Length - 1].Split(new Char[] { '.' });
            if (s.Count() > 1)
            {
                string ext = s[s.Count() - 1];
				dgvInformation.Rows.Add(0, path[path.Length - 1], chipname, ext, "ready", detectedversion, latestversion, strfilenames, tapposition, isUpdate);
                // The new row is the last one, so its progress cell shows "Wait.." until the
                // worker writes a value into it.
                if (dgvInformation.Rows.Count > 0)
                    ((DataGridViewProgressbarCell)dgvInformation.Rows[dgvInformation.Rows.Count - 1].Cells["ColStatus"]).DrawText = "Wait..";
            }
            return true;
        }

        /// <summary>
        /// true enables the Update button and release radios, forbids deleting rows and clears
        /// IsRun; false reverses all of that and marks a run in progress. Every change goes through
        /// InvokeIfNeeded because workers call it too.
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

        private void RefreshdgvInformation(int row, string result, FormSelrerex.ArgumentObj argObj)
        {
            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColResult"].Value = result);

            if (argObj.modes == UpdateOptions.Manual)
                return;

            serialinterface.GetDeviceInfo();
            PackagesInfo tempPackage = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

            switch (result)
            {
                case "Updating":
                    foreach (FileXmlInfo tempfile in tempPackage.FileList)
                    {
                        string[] name = tempfile.name.Split('\\');
                        // The match is by file name only, so package files with the same name in
                        // different folders all update this row.
                        if (name[name.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColDetect"].Value = tempfile.DetectedVersion.ToString() == "0.0.0.0"?"Unknown":tempfile.DetectedVersion.ToString());
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Selected = true);
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.DeepSkyBlue);
                        }
                    }
                    break;
                case "Completed":
                    foreach (FileXmlInfo tempfile in tempPackage.FileList)
                    {
                        string[] name = tempfile.name.Split('\\');
                        if (name[name.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString());
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black);

                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColStatus"].Value = 0);
                            dgvInformation.InvokeIfNeeded(() => ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells["ColStatus"]).DrawText = "OK");
                            // serialinterface keeps only the last updated version written here, so
                            // after several matches it holds the last one.
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }
                    }
                    break;
                case "Failed":
                    foreach (FileXmlInfo tempfile in tempPackage.FileList)
                    {
                        string[] name = tempfile.name.Split('\\');
                        if (name[name.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString());
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black);

                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColStatus"].Value = 0);
                            dgvInformation.InvokeIfNeeded(() => ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells["ColStatus"]).DrawText = "FAIL");
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }
                    }
                    break;
                default:
                    foreach (FileXmlInfo tempfile in tempPackage.FileList)
                    {
                        string[] name = tempfile.name.Split('\\');
                        if (name[name.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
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

        /// <summary>
        /// Starts an asynchronous download of WebServerAddr + "/OCU/" + name into DefaultXmlPath
        /// and returns true at once; the result arrives later in webClient_DownloadFileCompleted,
        /// which starts extraction.
        /// </summary>
        private bool DownloadPackages(string filename)
        {
            bool isdownloading = true;

            string filepath;
            System.Net.WebClient webClient = new System.Net.WebClient();

            if (Directory.Exists(mConfig.DefaultXmlPath) == false)
                Directory.CreateDirectory(mConfig.DefaultXmlPath);

            filepath = mConfig.DefaultXmlPath + filename;
            DisplayStatus(0, string.Format("Request to download {0}\n\r", filename), LogLevels.User);
            DisplayStatus(0, string.Format("Save as {0}\n\r", filepath), LogLevels.DebugSave);
            // Both handlers are attached before DownloadFileAsync is called, so no progress or
            // completion event can be missed.
            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
            webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
            // e.g. base address "B" and name "p.zip" give the request "B/OCU/p.zip", saved as
            // DefaultXmlPath + "p.zip".
            webClient.DownloadFileAsync(new Uri(mConfig.WebServerAddr + "/OCU/" + filename), filepath);

            return isdownloading;
        }

        /// <summary>
        /// Passes the download percentage (0 to 100) to the progress cell only.
        /// </summary>
        public void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DisplayStatus(e.ProgressPercentage, "", LogLevels.Progress);
        }

        //Eventhandler section
        public void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On error only isFinished is set, so the timer resets the form; on success the
            // package is looked up again through GetPackageName and extraction starts. A missing
            // file is only reported and leaves isFinished untouched.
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
            DisplayStatus(0, string.Format("Package file: {0} downloaded.....OK\n\r", GetPackageName()), LogLevels.DebugSave);
            // The rest of the flow continues in backgroundWorker_Extraction_DoWork and its
            // completion handler.
            backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
        }

        /// <summary>
        /// Loads package, model and model-device info in that order and stops at the first non-null
        /// error string. Without a model name it returns DBException when mModelList is empty and
        /// DETECTError when models exist but none is chosen; the detect completion handler treats
        /// DETECTError with NeedManualSelection as a request for manual choice.
        /// </summary>
        private FormSelrerex.QueryErrors QueryModel()
        {
            string error = null;

            error = mConfig.GetPackageInfo();
            if (error != null)
            {
                // Package errors go only to the log, while model and device errors below also
                // reach the status cell.
                DisplayStatus(0, string.Format("{0}\n\r", error), LogLevels.DebugSave);
                return QueryErrors.DBException;
            }

            if (serialinterface.ModelName != null)
            {
                error = mConfig.GetModelInfo(serialinterface.ModelName);
                if (error != null)
                {
                    DisplayStatus(0, string.Format("{0}\n\r", error), LogLevels.User);
                    return QueryErrors.DBException;
                }
            }
            else
            {
                if (mConfig.mModelList.Count == 0)
                    return QueryErrors.DBException;
                else
                    return QueryErrors.DETECTError;
            }

            error = mConfig.GetModelDeviceInfo();
            if (error != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", error), LogLevels.User);
                return QueryErrors.DBException;
            }
            return QueryErrors.OK;
        }

        /// <summary>
        /// Runs the same three lookups as QueryModel but returns only a bool: false for any error
        /// or for a missing model name.
        /// </summary>
        private bool VerifyResult()
        {
            string error = null;

            error = mConfig.GetPackageInfo();
            if (error != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", error), LogLevels.DebugSave);
                return false;
            }

            if (serialinterface.ModelName != null)
            {
                error = mConfig.GetModelInfo(serialinterface.ModelName);
                if (error != null)
                {
                    DisplayStatus(0, string.Format("{0}\n\r", error), LogLevels.User);
                    return false;
                }
            }
            else
                return false;

            error = mConfig.GetModelDeviceInfo();
            if (error != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", error), LogLevels.User);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores the chosen model and flags IsModelChanged when it differs from the previous one,
        /// so UpdateModelList keeps it; then sets the baud rate, refreshes the version list and
        /// empties the chosen model's package file list so files are rebuilt for it.
        /// </summary>
        private void comboBoxModelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (serialinterface.ModelName != (string)comboBoxModelList.SelectedItem)
            {
                serialinterface.ModelName = (string)comboBoxModelList.SelectedItem;
                mConfig.IsModelChanged = true;
            }
            else
                mConfig.IsModelChanged = false;

            // One named model uses 38400 baud and all others 115200; backgroundWorker_Detect
            // resets the rate to 115200 and may lower it again by itself.
            switch (serialinterface.ModelName)
            {
                case "BCI-SE1":
                    serialinterface.BaudRate = 38400U;
                    break;
                default:
                    serialinterface.BaudRate = 115200U;
                    break;
            }
            UpdateVersionList();
            PackagesInfo tempPackage = (PackagesInfo)mConfig.mPackageList[comboBoxModelList.SelectedItem];
            if (tempPackage != null)
                tempPackage.FileList.Clear();
        }

        /// <summary>
        /// Returns the current model's package name, or null when no model is chosen or the model
        /// has no package entry, both reported in the status cell. The name is assigned once per
        /// file in the loop, so a package with an empty FileList also yields null.
        /// </summary>
        private string GetPackageName()
        {
            string packagename = null;
            PackagesInfo tempPackage;

            try
            {
                serialinterface.GetDeviceInfo();
                if (serialinterface.ModelName != null)
                {
                    tempPackage = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                    if (tempPackage == null)
                    {
                        DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
                        return packagename;
                    }

                    foreach (FileXmlInfo temfileinfo in tempPackage.FileList)
                        packagename = tempPackage.Package.name;
                }
                else
                {
                    DisplayStatus(0, "Select model manually\n\r", LogLevels.User);
                    return packagename;
                }
            }
            catch (Exception ex) { throw new Exception("GetPackageName Error",ex); }
            return packagename;
        }

        /// <summary>
        /// Builds grid rows and tap image assignments from the current package. Manual selection
        /// adds files whose CompareVesion(null) gives ALWAYSUPDATE; diagnostic selection pairs each
        /// package file with the detected device of the same id and adds it with its own update
        /// flag. It returns false as soon as an image is missing, which the extraction handler
        /// treats as corruption.
        /// </summary>
        private bool CheckUpdate(FormSelrerex.ArgumentObj argObj)
        {
            bool ret = true;
            ArrayList updateList = serialinterface.GetDeviceInfo();
            PackagesInfo tempPackage = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

            switch (argObj.modelSelections)
            {
                case ArgumentObj.ModelSelections.ManualSelction:
                    if (tempPackage != null)
                    {
                        foreach (FileXmlInfo tmp in tempPackage.FileList)
                        {
                            if (tmp.CompareVesion(null) == FileXmlInfo.Difference.ALWAYSUPDATE)
                            {
                                string imageFile, chipname;
                                imageFile = tmp.name;
                                // The chip name is the device id up to its first underscore, e.g.
                                // "abc_cpu" gives "abc".
                                chipname = tmp.devid.Split('_')[0];
                                // The tap position cell gets order − 1, so order 1 becomes tap 0.
                                ret = AddFiles(imageFile, chipname , "Unknown", tmp.LatestVersion.ToString(), (tmp.order - 1).ToString(), true);
                            }
                            // Files that are not ALWAYSUPDATE leave ret as it was, so they still
                            // get their tap image assigned below.
                            if (ret == false)
                            {
                                DisplayStatus(0, string.Format("Error: {0} is not found.\n\r", tmp.name), LogLevels.User);
                                break;
                            }
                            else
                            {
                                // Positive orders are 1-based; order 0 also maps to tap 0, so
                                // orders 0 and 1 target the same tap.
                                if (tmp.order > 0)
                                    serialinterface.jtagtaps[tmp.order - 1].ImageFile = tmp.name;
                                else
                                    serialinterface.jtagtaps[tmp.order].ImageFile = tmp.name;
                            }
                                
                        }
                    }
                    break;
                case ArgumentObj.ModelSelections.DiagSelection:
                    if (tempPackage != null)
                    {
                        foreach (FileXmlInfo tmp in tempPackage.FileList)
                        {
                            // Each package file is compared with every detected device; a file
                            // whose id matches none adds no row and gets no tap image.
                            foreach (DeviceInfo di in updateList)
                            {
                                if (tmp.devid == di.ID)
                                {
                                    tmp.CompareVesion(di.Version);
                                    string imageFile, chipname;
                                    imageFile = tmp.name;
                                    chipname = tmp.devid.Split('_')[0];
                                    ret = AddFiles(imageFile, chipname, tmp.DetectedVersion.ToString(), tmp.LatestVersion.ToString(), (tmp.order - 1).ToString(), tmp.update);
                                    if (ret == false)
                                    {
                                        DisplayStatus(0, string.Format("Error: {0} is not found.\n\r", tmp.name), LogLevels.User);
                                        // This break leaves only the device loop; the check after
                                        // that loop ends the file loop as well.
                                        break;
                                    }
                                    else
                                    {
                                        if (tmp.order > 0)
                                            serialinterface.jtagtaps[tmp.order - 1].ImageFile = tmp.name;
                                        else
                                            serialinterface.jtagtaps[tmp.order].ImageFile = tmp.name;
                                    }
                                        
                                }
                            }
                            if (ret == false)
                                break;
                        }
                    }
                    break;
                default:
                    break;
            }
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            return ret;
        }
        private void RefreshPropertyGrid(bool state)
        {
            if (state == true)
                propertyGridNup.Refresh();
        }

        /// <summary>
        /// Returns the package entry whose full name equals the given path, compared exactly, so
        /// case or separator differences do not match; manual mode always gives null because its
        /// rows are not tied to a package.
        /// </summary>
        private FileXmlInfo GetFileinfo(string filename, FormSelrerex.ArgumentObj argObj)
        {
            if (argObj.modes == UpdateOptions.Manual)
                return null;
            PackagesInfo tempPackageInfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            foreach (FileXmlInfo file in tempPackageInfo.FileList)
            {
                if (filename == file.name)
                    return file;
            }
            return null;
        }
        #endregion

        #region Global Event Functions
        /// <summary>
        /// Acts as the scheduler between stages: while IsRun it rotates the label image 90° each
        /// tick, and when a stage sets isFinished it either programs the row at ArgObj.Index or,
        /// once Index reaches the row count, clears the model and version controls for a new run.
        /// isFinished is cleared afterwards so each finish is handled once.
        /// </summary>
        public void timerForIcon_Tick(object sender, EventArgs e)
        {
            if (IsRun == true)
            {
                // Rotating the image in place and invalidating gives a spinning icon; four ticks
                // bring it back to its starting orientation.
                label1.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                label1.Invalidate();
            }

            if (ArgObj.isFinished == true)
            {
                // Setting Index to the row count elsewhere (cancel or corrupt package) forces the
                // reset branch here instead of another programming run.
                if (ArgObj.Index < dgvInformation.Rows.Count)
                    ProgramNextTarget();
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
                ArgObj.isFinished = false;
            }
        }
        #endregion

        #region ANSI Parser Functions
        /// <summary>
        /// Turns each byte into two lowercase hex digits and puts a newline before every 0x1B, so
        /// each escape sequence starts a new line; e.g. bytes 41 1B 5B give "41\n1b5b".
        /// </summary>
        public string str2hex(string strData)
        {
            string strResult = "";
            byte[] ASCII_DATA = str2bytes(strData);

            foreach (byte bt in ASCII_DATA)
            {
                if (bt == 0x1B)
                    strResult += '\n';
                strResult += string.Format("{0:x2}", bt);
            }

            return strResult;
        }

        /// <summary>
        /// Encodes with the system's default ANSI code page, so characters outside that code page
        /// become replacement bytes.
        /// </summary>
        public byte[] str2bytes(string byteData)
        {
            //	Convert string to byte array.
            ASCIIEncoding ascii = new ASCIIEncoding();
            return System.Text.Encoding.Default.GetBytes(byteData);
        }

        /// <summary>
        /// Renders decoded terminal characters into rtbLog: a clear-screen flag empties it, 0x08
        /// (backspace) removes the last character, and every other character is appended after
        /// applying its colours. Each UI step is marshalled on its own because this runs on the
        /// polling thread.
        /// </summary>
        public void TerminalMessage(ArrayList charset)
        {
            foreach (ANSIChar c in charset)
            {
                #region parse Character
                if (c.clearscreen)
                    rtbLog.InvokeIfNeeded(() => rtbLog.Clear());
                if (c.character == 0x8)
                {
                    rtbLog.InvokeIfNeeded(() =>
                    {
                        if (rtbLog.TextLength > 0)
                        {
                            // ReadOnly is restored right after the deletion, so the user still
                            // cannot type into the log.
                            rtbLog.ReadOnly = false;
                            rtbLog.Select(rtbLog.TextLength - 1, 1);
                            rtbLog.SelectedText = "";
                            rtbLog.ReadOnly = true;
                        }
                    });
                }
                else
                {
                    // BackColor belongs to the whole control, so each character's background
                    // colour recolours the entire log, while SelectionColor sets the colour used
                    // for the appended character.
                    rtbLog.InvokeIfNeeded(() => rtbLog.BackColor = c.backgroundcolor);
                    rtbLog.InvokeIfNeeded(() => rtbLog.SelectionColor = c.fontcolor);
                    rtbLog.InvokeIfNeeded(() => rtbLog.AppendText(((char)c.character).ToString()));
                }
                #endregion
            }
        }
        /// <summary>
        /// Endless loop on the terminal thread: parse serialinterface's buffer, fetch decoded
        /// characters, render any, then sleep so the loop does not spin; it ends only when
        /// FormClosing aborts the thread.
        /// </summary>
        public void PollMessage()
        {
            while (true)
            {
                serialinterface.ParseBuffer();
                ArrayList charset = new ArrayList();
                charset = serialinterface.GetResult();
                if (charset != null)
                    if (charset.Count > 0)
                    {
                        TerminalMessage(charset);
                    }
                // The 10 ms pause caps the loop at roughly 100 polls per second.
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// EM_SETTABSTOPS takes tab stops in dialog template units, where an average character is 4
        /// units wide; space 8 therefore sets a stop every 32 units, about 8 characters.
        /// </summary>
        public void SetTabSize(int space)
        {
            int[] a = { space * 4 };
            SendMessage(rtbLog.Handle, EM_SETTABSTOPS, a.Length, a);
        }
        #endregion

        #region UI on Click functions
        /// <summary>
        /// Starts OCU process
        /// </summary>
        private void bttnUpdate_Click(object sender, EventArgs e)
        {
            #region OCU Start routine

            // Starts an automatic run: OEM from the title, reset log and table, fresh databases
            // when online (local mode when not), a new chain attach, model and version lists, then
            // backgroundWorker_Detect, whose completion handler continues. Failures before the
            // worker set isFinished so the timer resets the controls; exceptions are logged and
            // handed to ReportErrors.
            serialinterface.SetOEM(this.Text.Split(' ')[0]);
            bttnUpdate.Enabled = false;
            Cursor = Cursors.WaitCursor;
            DisplayStatus(0, "", LogLevels.Progress);
            try
            {
                // Check whether the detection of the device is needed or not
                ArgObj.modelSelections = checkBoxManual.Checked == true ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
                // Passes FirstIssued's current value, false only on the first start after Load,
                // then sets it, so every later start clears the log and resets verbosity.
                InitOutLog(FirstIssued);
                FirstIssued = true;
                comboBoxModelList.Text = " ";
                mConfig.IsExistXmlDB();
                ClearFileListTable();
                
                // Get Internet state(test whether this PC connect internet or not)
                int connDesc;
                bool IsConnect;
                // InternetGetConnectedState returns whether a connection exists; connDesc receives
                // its connection flags, shown in hex in the offline warning.
                IsConnect = InternetGetConnectedState(out connDesc, 0);
                if (IsConnect == true)
                {
                    // Download database for device from server
                    if (DownloadDB() != DownloadErrors.OK)
                    {
                        DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
                        Cursor = Cursors.Default;
                        ArgObj.isFinished = true;
                        return;
                    }
                }
                else
                {
                    DisplayStatus(0, string.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", connDesc), LogLevels.User);
                    // IsLocalUpdate makes the detect handler skip the package download and the
                    // extraction worker skip verification and unzipping.
                    mConfig.IsLocalUpdate = true;
                }
                // Any existing attachment is dropped first, so every run rescans the chain and
                // rebuilds taps and targets.
                if (IsAttached)
                    DetachChain();
                if (!IsAttached)
                    AttachChain();
                // AttachChain sets IsAttached; still false means the port, JTAG open or scan
                // failed, and the run stops with isFinished set.
                if (!IsAttached)
                {
                    Cursor = Cursors.Default;
                    ArgObj.isFinished = true;
                    return;
                }
                propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());

                // With the box unchecked the model list is rebuilt from the scanned taps, and
                // UpdateVersionList only empties the version combo.
                UpdateModelList(checkBoxManual.Checked == false);
                UpdateVersionList();
                // Deactivate controls for Automatic mode
                checkBoxManual.Enabled = false;
                comboBoxVersion.Enabled = false;
                comboBoxModelList.Enabled = false;

                // A detection already running is left alone, since RunWorkerAsync throws while the
                // worker is busy.
                if (backgroundWorker_Detect.IsBusy == true)
                    return;
                backgroundWorker_Detect.RunWorkerAsync(ArgObj);
            }
            catch (Exception ex)
            {
                DisplayStatus(0, string.Format("{0}\n\r", ex.ToString()), LogLevels.DebugSave);
                Cursor = Cursors.Default;
                ReportErrors();
            }
            #endregion
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// With IsLocalUpdate set it shows a termination message and requests Close before asking
        /// whether to report; No closes the form, Yes flushes the log and opens FormReport with the
        /// log file name.
        /// </summary>
        public void ReportErrors()
        {

            if (mConfig.IsLocalUpdate == true)
            {
                MessageBox.Show("Critical errors are occured. this program will be terminated.", this.ProductName, MessageBoxButtons.OK);
                Close();
            }
            DialogResult choice = MessageBox.Show("Cirtical errors are occured. could you report this errors?", this.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Hand);

            if (choice == DialogResult.No)
            {
                Close();
                return;
            }
            // Flushing makes sure every logged line is in the file before FormReport opens it.
            mErrorReport.Flush();

            FormReport dlg = new FormReport(this.Text + ".log.txt");
            dlg.Show();
        }

        private FormSelrerex.ZipErrors VerifyZipfile(string filename)
        {
            DisplayStatus(0, string.Format("Verify {0}...", filename), LogLevels.User);

            Process procZip = new Process();
            procZip.StartInfo.UseShellExecute = false;
            procZip.StartInfo.RedirectStandardOutput = true;
            procZip.StartInfo.FileName = Application.StartupPath + "\\nz.exe";
            procZip.StartInfo.CreateNoWindow = true;
            procZip.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            procZip.StartInfo.Arguments = "t \"" + mConfig.DefaultXmlPath + filename + "\"";
            procZip.Start();
            // Standard output is read to the end before WaitForExit, so a full redirect buffer
            // cannot stall the child process.
            string output = procZip.StandardOutput.ReadToEnd();
            procZip.WaitForExit();
            procZip.Refresh();
            Thread.Sleep(2000);

            // collect the names of the tested files in the package
            string[] lines = output.Split(new char[] { '\r', '\n' });
            string[] octs = new string[lines.Length];
            int countFiles = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].StartsWith("Testing"))
                {
                    // Field 5 of a "Testing" line split on single spaces is taken as the file
                    // name; runs of spaces produce empty fields that count toward that index.
                    octs[countFiles] = lines[i].Split(' ')[5];
                    countFiles++;
                }
            }

            int releaseMCU = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList.Count;

            for (int i = 0; i < countFiles; i++)
            {
                // Archive names are dot-separated: field 2 is the device id and fields 4 to 7 the
                // version bytes, e.g. "a.b.dev.c.1.2.3.4.ext" gives device "dev" and version
                // 1.2.3.4.
                string[] Version = octs[i].Split('.');
                for (int j = 0; j < releaseMCU; j++)
                {
                    // A device field of "MCU" is renamed to the main MCU id that Load also stores
                    // in mMainMCU before matching.
                    if (Version[2] == "MCU")
                        Version[2] = "str911fam46_cpu";

                    FileXmlInfo fileinfo = (FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[j];
                    if (fileinfo.devid == Version[2])
                    {
                        fileinfo.name = mConfig.DefaultXmlPath + octs[i];
                        // Convert.ToByte throws for fields that are not whole numbers from 0 to
                        // 255, which ends the extraction worker with that exception.
                        fileinfo.LatestVersion.Major = Convert.ToByte(Version[4]);
                        fileinfo.LatestVersion.Minor = Convert.ToByte(Version[5]);
                        fileinfo.LatestVersion.Revision = Convert.ToByte(Version[6]);
                        fileinfo.LatestVersion.Build = Convert.ToByte(Version[7]);
                        break;
                    }
                }
            }

            for (int i = 0; i < releaseMCU; i++)
            {
                if (((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion.ToString() == "0.0.0.0")
                {
                    string[] tempname = filename.Split('.');
                    DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " " + tempname[3] + "." + tempname[4] + "." + tempname[5] + "." + tempname[6] + ". Package is not compatible with the {0}\n\r", serialinterface.ModelName), LogLevels.User);
                    return ZipErrors.UserStop;
                }
            }
            
            DisplayStatus(0, string.Format("{0}\n\r", (ZipErrors)procZip.ExitCode), LogLevels.User);

            // The exit code is cast to ZipErrors by value (0 OK, 2 ErrorFatal and so on); a code
            // without a member still casts and prints as its number.
            return (ZipErrors)procZip.ExitCode;
        }

        // expand or contract dialog for detail controls
        private void bttnDetail_Click(object sender, EventArgs e)
        {            
            // The current Size alone decides the branch: MaximumSize collapses to height 0 and
            // MinimumSize, any other size expands to row height 168 and MaximumSize.
            if(Size == MaximumSize)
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
        
        // kill the program
        private void bttnExit_Click(object sender, EventArgs e)
        {
            // Kill ends the process at once, so FormClosing's cleanup (thread stop, chain release,
            // log close) does not run.
            Process proc = Process.GetCurrentProcess();
            proc.Kill();
        }

        
        /// <summary>
        /// Check if the release type Beta is selected
        /// </summary>
        private void radioButtonBeta_CheckedChanged(object sender, EventArgs e)
        {
            // Each release radio sets UpdateReleaseOption only when it becomes checked; the value
            // goes into the R= part of release queries and into error messages.
            if (radioButtonBeta.Checked == true)
                mConfig.UpdateReleaseOption = "BETA";
        }

        /// <summary>
        /// Check if the release type RTM is selected
        /// </summary>
        private void radioButtonRTM_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRTM.Checked == true)
                mConfig.UpdateReleaseOption = "RTM";
        }

        /// <summary>
        /// Check if the release type RC is selected
        /// </summary>
        private void radioButtonRC_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRC.Checked == true)
                mConfig.UpdateReleaseOption = "RC";
        }

        /// <summary>
        /// Connects OpenOCD DLL and sets operating mode
        /// </summary>
        /// <returns>JTAG connection dependent</returns>
        public bool AttachChain()
        {
            // Open interface
            if (serialinterface.InitializeUART() != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                // The UART must open first; any failure here or below returns false with
                // IsAttached cleared.
                DisplayStatus(0, "Fail to open serial port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
                Cursor = Cursors.Default;
                return IsAttached = false;
            }
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            DisplayStatus(0, "Serial COM port opened.\n\r", LogLevels.DebugSave);
            // JTAG is opened with the interface description from mConfig; only FT_OK continues.
            if (serialinterface.InitializeJTAG(mConfig.GetInterfaceInfo().ToString()) != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                DisplayStatus(0, "Fail to open JTAG port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
                Cursor = Cursors.Default;
                return IsAttached = false;
            }

            // Clears the tap list and OpenOCD doesn't own it yet
            serialinterface.jtagtaps.Clear();
            // Tap and product lists are emptied before "set tap scan", so BuildTap fills jtagtaps
            // from this scan only.
            serialinterface.ProductInfo.Clear();
            string cmdstr = "set tap scan";
            #region scan taps and print info
             
            ProgramErrors error;
            // Only ERROR_JTAG_CONNECTION_FAIL stops the attach; other scan results continue into
            // BuildTap.
            if ((error = ParseCommand(cmdstr.Length, cmdstr)) == ProgramErrors.ERROR_JTAG_CONNECTION_FAIL)
            {
                MessageBox.Show("Please check service card connection, target power, etc.");
                DisplayStatus(0, "Please chheck service card connection, target power, etc.\n\r", LogLevels.User);
                return IsAttached = false;
            }


            // BuildTap registers each tap with the parser and BuildTarget then defines targets and
            // flash banks for cpu taps; neither result stops the attach.
            BuildTap(false);
            BuildTarget(false);

            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Update());
            #endregion
            // Every tap with the named chip gets init, examine, halt and pll commands; a failing
            // step returns false without setting IsAttached.
            for (int o = 0; o < serialinterface.jtagtaps.Count; o++)
            {
                if (serialinterface.jtagtaps[o].ChipName == "ip00cx")
                {
                    cmdstr = "set init";
                    if (ParseCommand(cmdstr.Length, cmdstr) != ProgramErrors.OK)
                        return false;
                    cmdstr = "set examine";
                    if (ParseCommand(cmdstr.Length, cmdstr) != ProgramErrors.OK)
                        return false;
                    cmdstr = "set halt 5 " + serialinterface.jtagtaps[o].ChipName + ".cpu";
                    if (ParseCommand(cmdstr.Length, cmdstr) != ProgramErrors.OK)
                        return false;
                    cmdstr = "set pll ip00cx";
                    if (ParseCommand(cmdstr.Length, cmdstr) != ProgramErrors.OK)
                        return false;
                }
            }
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());

            DisplayStatus(0, "Get flash information from xml(device)...\n\r", LogLevels.DebugSave);
            // Success sets IsAttached, which callers test right after calling.
            return IsAttached = true;
        }

        /// <summary>
        /// OpenOCD DLL disconnects with DLL
        /// </summary>
        public void DetachChain()
        {
            // Closes the serial port, then sends the flash, target, tap and JTAG release commands
            // in that order without checking their results, and always clears IsAttached.
            serialinterface.Close();
            DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);

            string msg = "set flash release";
            FormSelrerex.ProgramErrors err;
            err = ParseCommand(msg.Length, msg);
            msg = "set release";
            err = ParseCommand(msg.Length, msg);
            msg = "set tap release";
            err = ParseCommand(msg.Length, msg);
            msg = "set jtag quit";
            err = ParseCommand(msg.Length, msg);
            DisplayStatus(0, "JTAG Port closed.\n\r", LogLevels.DebugSave);
            IsAttached = false;
        }


        /// <summary>
        /// This function will be called when the program terminated.
        /// </summary>
        public void DeactivateRS232()
        {
        }

        /// <summary>
        /// Builds tap from OpenOCD DLL
        /// </summary>
        /// <param name="isSilent">Suppresses message from DLL</param>
        /// <returns></returns>
        private bool BuildTap(bool isSilent)
        {
            // Walks the chain from the last position down to 0, looks up each ID in the device DB,
            // appends the result to jtagtaps and re-registers the tap with the parser. For 3 taps,
            // chain position 2 gets Position 0 and rebuild index 2, position 1 gets 1 and 1, and
            // position 0 gets Position 2 and rebuild index 0.
            ushort index = 0;
            int TapCount = 0;
            TapCount = GetTapCount();
            if (TapCount == 0)
                return false;

            if (!isSilent)
                DisplayStatus(0, "Information of chain...\n\r", LogLevels.DebugSave);

            for (; TapCount > 0; )
            {
                #region Collect DB information by ID code

                jtag_tap tmptap = jtag_tap.ptrTojtag_tap(GetTapbyPos(TapCount-1));
                JTAGInfo jtaginfo = mConfig.GetDeviceInfo(tmptap.GetID());
                // An unknown ID ends the build with the DB error, leaving taps already added in
                // jtagtaps and sending no "complete" command.
                if (jtaginfo == null)
                {
                    if (!isSilent) DisplayStatus(0, string.Format("{0}\n\r", mConfig.ExceptionError), LogLevels.DebugSave);
                    return false;
                }

                TapInfo tapinfo = new TapInfo();
                jtaginfo.Position = index++;
                TapCount--;

                #endregion

                serialinterface.jtagtaps.Add(jtaginfo);

                #region update info to OpenOCD DLL
                string msg;
                if(jtaginfo != null)
                {
                    // The fields 0x01 0x01 and "false true" are sent unchanged for every tap; the
                    // index, names and IR length come from the loop and the DB.
                    msg = "set tap rebuild " + TapCount.ToString() + " " + jtaginfo.ChipName + " " +jtaginfo.TapName + " 0x01 0x01 " + jtaginfo.IRLength + " false true";
                    ParseCommand(msg.Length, msg);
                }
                #endregion
            }

            #region Update OpenOCD DLL
            // Sent once after the loop, and only when every tap was found in the DB.
            string cmdstr = "set tap rebuild complete";
            ProgramErrors error;
            error = ParseCommand(cmdstr.Length, cmdstr);

            if (!isSilent)
                DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
            return true;
            #endregion
        }

        /// <summary>
        /// Builds target from OpenOCD DLL
        /// </summary>
        /// <param name="isSilent">Suppresses message from DLL</param>
        /// <returns></returns>
        private bool BuildTarget(bool isSilent)
        {
            // Scans the chain again and, for each tap named "cpu", defines its target and flash0
            // bank from the DB; the main MCU also gets flash1 and sets IsExistVersionMemory. The
            // flag is reset for every cpu tap, so the last cpu tap decides it.
            int TapCount = 0;
            TapCount = GetTapCount();

            if (!isSilent)
                DisplayStatus(0, "Information of target...\n\r", LogLevels.DebugSave);

            for (; TapCount > 0; )
            {
                #region Collect DB information by ID code
                jtag_tap tmptap = jtag_tap.ptrTojtag_tap(GetTapbyPos(TapCount-1));
                TapCount--;
                JTAGInfo jtaginfo = mConfig.GetDeviceInfo(tmptap.GetID());
                if (jtaginfo == null)
                {
                    if (!isSilent) DisplayStatus(0, string.Format("{0}\n\r", mConfig.ExceptionError), LogLevels.DebugSave);
                    return false;
                }
                if (jtaginfo.TapName == "cpu")
                {
                    Target target = mConfig.GetTargetInfo(jtaginfo.ChipName);
                    // Target fields in order: core, endianness, <name>.cpu, name, working area
                    // address and working area size, all from the DB entry.
                    string msg = "set target " + target.core + " " + target.Endian + " " + target.name + ".cpu " + target.name + " " + target.Working_Area + " " + target.Sizeof_Working_Area;
                    ParseCommand(msg.Length, msg);

                    Flash flash = mConfig.GetFlashInfo(jtaginfo.ChipName, "flash0");
                    // Flash bank fields in order: <name>.<bank>, loader, base, size, chip width,
                    // bus width and the owning <name>.cpu target.
                    msg = "set flash target " + flash.Name + "." + flash.Bank + " " + flash.FlashLoader + " " + flash.Base + " " + flash.Size + " " + flash.ChipWidth + " " + flash.BusWidth + " " + flash.Name + ".cpu";
                    ParseCommand(msg.Length, msg);

                    mConfig.IsExistVersionMemory = false;

                    if (target.name == "str911fam46")
                    {
                        Flash flash1 = mConfig.GetFlashInfo(jtaginfo.ChipName, "flash1");
                        msg = "set flash target " + flash1.Name + "." + flash1.Bank + " " + flash1.FlashLoader + " " + flash1.Base + " " + flash1.Size + " " + flash1.ChipWidth + " " + flash1.BusWidth + " " + flash1.Name + ".cpu";
                        ParseCommand(msg.Length, msg);

                        mConfig.IsExistVersionMemory = true;
                    }
                }
                #endregion

            }
            if (!isSilent)
                DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
            return true;
        }

        #region Update functions

        /// <summary>
        /// Programs in automatic mode
        /// </summary>
        /// <param name="argObj">Arguement</param>
        public void ProgramAuto(FormSelrerex.ArgumentObj argObj)
        {
            // Prepares an automatic run: forces SPI flash mode, resets progress counters and row
            // index, counts the actions CallBackFlashWrite spreads over the bar, and either ends
            // early when nothing needs updating or asks for confirmation and starts
            // backgroundWorker_Program at row 0. It works on the shared ArgObj; argObj only
            // reaches RefreshdgvInformation.
            serialinterface.IsSPIFLASH = true;
            ArgObj.CountOfActions = 0;
            ArgObj.IndexOfCurrentAction = 0;
            ArgObj.Index = 0;
            ArgObj.modes = UpdateOptions.Auto;
            PackagesInfo tempPackageInfo;

            tempPackageInfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            // A file to update counts 1 action, a .bin one more, and a .bit 4 more with SPI flash
            // (always set above) or 1 without; e.g. one bin and one bit give 2 + 5 = 7.
            foreach (FileXmlInfo file in tempPackageInfo.FileList)
            {
                if (file.update == true)
                {
                    ArgObj.CountOfActions++;
                    if (file.EXT == "bin")
                    {
                        ArgObj.CountOfActions++;
                    }
                    if (file.EXT == "bit")
                    {
                        // Calculation for update with SPI FLASH
                        if (serialinterface.IsSPIFLASH == true)
                            ArgObj.CountOfActions = ArgObj.CountOfActions + 4;
                        else
                            ArgObj.CountOfActions++;
                    }
                }
            }
            // Zero actions means nothing to update: each row is refreshed with an empty result
            // (shown as OK) and isFinished lets the timer reset the form.
            if (ArgObj.CountOfActions == 0)
            {
                int row = 0;
                foreach (FileXmlInfo file in tempPackageInfo.FileList)
                {
                    RefreshdgvInformation(row, "", argObj);
                    row++;
                }
                DisplayStatus(0, "This version is already the most recent version. You don't need to update.\n\r", LogLevels.User);
                ActivateControl(true);
                ArgObj.isFinished = true;
                return;
            }

            #region Request Version Upgrade
            // IsRun is cleared while the question is open so the icon stops turning, and set again
            // only when the user accepts.
            IsRun = false;
            string message = "Would you like to update?";
            string title = "";
            MessageBoxButtons buttons = MessageBoxButtons.OKCancel;
            DialogResult comfirm = MessageBox.Show(message, title, buttons);
            ArgObj.isFinished = false;
            if (comfirm == DialogResult.Cancel)
            {
                ActivateControl(true);
                ArgObj.isFinished = true;
                // Cancel sets Index to the row count so the timer takes its reset branch instead
                // of programming the next row.
                ArgObj.Index = (ushort)dgvInformation.Rows.Count;
                return;
            }
            IsRun = true;
            #endregion

            DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
            DisplayStatus(0, "", LogLevels.Progress);
            ActivateControl(false);

            // A worker that is still busy keeps the controls disabled and no new run starts.
            if (backgroundWorker_Program.IsBusy == true)
                return;

            // Start time for the total duration that backgroundWorker_Reboot_DoWork reports.
            ReferenceStartTime = DateTime.Now;

            // Cleared here; the program worker sets it when it programs a main-MCU row, and the
            // completion handler then runs the reboot step.
            mConfig.IsContainedSTR9 = false;

            backgroundWorker_Program.RunWorkerAsync(ArgObj);
        }

        /// <summary>
        /// JTAG rescan with updating dgvInformaiton
        /// </summary>
        public void JTAGRescan()
        {
            // Removes every grid row, and with a model selected also the package file at the
            // front, one pair per pass, so rows and FileList must be in the same order; then
            // reattaches the chain for a fresh scan.
            if (dgvInformation.Rows.Count > 0)
            {
                while (dgvInformation.Rows.Count > 0)
                {
                    if (serialinterface.ModelName != null)
                    {
                        PackagesInfo tempPackageInfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                        tempPackageInfo.FileList.RemoveAt(0);
                        dgvInformation.Rows.RemoveAt(0);
                    }
                    else
                    {
                        dgvInformation.Rows.RemoveAt(0);
                    }
                }
            }
            if (IsAttached)
                DetachChain();
            if (!IsAttached)
                AttachChain();
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
        }

        /// <summary>
        /// Opens image
        /// </summary>
        public void Open()
        {
            // Lets the user pick one or more .bin or .xsvf images; automatic mode adds them
            // through AddFiles, manual mode replaces PropertyItemFileList.items with the whole
            // selection, and cancelling changes nothing.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            dlg.Filter = "Image files (*.bin;*xsvf)|*.bin;*.xsvf";
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                if (ProgarmAutoMode == true)
                    AddFiles(dlg);
                else
                {
                    foreach (string file in dlg.FileNames)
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

        /// <summary>
        /// Writes the model description file to be programmed into version memory
        /// </summary>
        public void ProgramVersion()
        {
            mConfig.GetTargetInfo("str911fam46");
            mConfig.GetFlashInfo("str911fam46", "flash1");

            // Deleted first because FileMode.CreateNew throws when the file exists.
            if (File.Exists(mConfig.ModelTempDescrptionPath))
                File.Delete(mConfig.ModelTempDescrptionPath);

            FileStream outStream = new FileStream(mConfig.ModelTempDescrptionPath, FileMode.CreateNew);
            BinaryWriter writer = new BinaryWriter(outStream);

            string modelname = serialinterface.ModelName;
            PackagesInfo tempPackage = (PackagesInfo)mConfig.mPackageList[modelname];
            string release = tempPackage.Package.release;
            string version = tempPackage.Note.version.ToString();
            string description = "DESC_START\nModel Name: " + modelname + "\nVersion: " + release + "." + version + "\n";

            int count = tempPackage.FileList.Count;
            for (int i = 0; i < count; i++)
            {
                FileXmlInfo fileinfo = (FileXmlInfo)tempPackage.FileList[i];
                description += "DEVID:" + Convert.ToString(fileinfo.order) + " " + fileinfo.devid + " " + fileinfo.LatestVersion.ToString() + "\n";
            }
            description += "DESC_END\n\0";

            // Encoded with the default code page; the trailing NUL becomes a single zero byte in
            // the file.
            byte[] buff = System.Text.Encoding.Default.GetBytes(description);
            outStream.Write(buff, 0, buff.Length);
            outStream.Close();
            writer.Close();
        }

        public void ProgramManual()
        {
            // Forwards the shared ArgObj to the overload below.
            ProgramManual(ArgObj);
        }

        /// <summary>
        /// Programs in manual mode
        /// </summary>
        /// <param name="argObj">Arguement</param>
        public void ProgramManual(FormSelrerex.ArgumentObj argObj)
        {
            // Manual run over every grid row: progress cells go to 0 and checked rows are counted
            // as in ProgramAuto, except that IsSPIFLASH is not forced here; then the worker starts
            // at row 0 in Manual mode. Unlike ProgramAuto it disables no controls and asks no
            // question.
            ArgObj.CountOfActions = 0;
            ArgObj.IndexOfCurrentAction = 0;
            for (int row = 0; row < dgvInformation.Rows.Count; row++)
            {
                dgvInformation.Rows[row].Cells["ColStatus"].Value = 0;
                // ColChecked must hold a bool; the cast throws on a null cell.
                if ((bool)dgvInformation.Rows[row].Cells["ColChecked"].Value == true)
                {
                    ArgObj.CountOfActions++;
                    if (dgvInformation.Rows[row].Cells["ColFileType"].Value.ToString() == "bin")
                        ArgObj.CountOfActions++;
                    if (dgvInformation.Rows[row].Cells["ColFileType"].Value.ToString() == "bit")
                    {
                        if (serialinterface.IsSPIFLASH == true)
                            ArgObj.CountOfActions = ArgObj.CountOfActions + 4;
                        else
                            ArgObj.CountOfActions++;
                    }
                }
            }

            DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
            DisplayStatus(0, "", LogLevels.Progress);
            IsRun = true;

            // Index and mode are set only after the busy check, so a running worker keeps its own
            // row.
            if (backgroundWorker_Program.IsBusy == true)
                return;

            ArgObj.Index = 0;
            ArgObj.modes = UpdateOptions.Manual;
            ReferenceStartTime = DateTime.Now;
            mConfig.IsContainedSTR9 = false;
            backgroundWorker_Program.RunWorkerAsync(ArgObj);
        }

        public void ProgramNextTarget()
        {
            // Called by the timer for the row at ArgObj.Index, which the previous
            // RunWorkerCompleted already advanced.
            if (backgroundWorker_Program.IsBusy == true)
                return;
            ActivateControl(false);
            backgroundWorker_Program.RunWorkerAsync(ArgObj);
        }

        /// <summary>
        /// Programs the description file at flash1's base of the main MCU through init, examine,
        /// halt, erase-unlock-program as bin and resume, returning the first non-OK result and
        /// skipping later steps; ProgramVersion must have written the file first.
        /// </summary>
        private FormSelrerex.ProgramErrors ProgramVersionAll()
        {
            FormSelrerex.ProgramErrors error;
            Target selectedTarget = mConfig.GetTargetInfo("str911fam46");
            Flash selectedFlashInfo = mConfig.GetFlashInfo("str911fam46", "flash1");

            string msg = "set init";
            error = ParseCommand(msg.Length, msg);
            if (error != ProgramErrors.OK) return error;

            msg = "set examine";
            error = ParseCommand(msg.Length, msg);
            if (error != ProgramErrors.OK) return error;

            msg = "set halt 5 " + selectedTarget.name + ".cpu";
            error = ParseCommand(msg.Length, msg);
            if (error != ProgramErrors.OK) return error;

            msg = "set flash prog " + selectedTarget.name + ".cpu erase unlock \"" + mConfig.ModelTempDescrptionPath + "\" " + selectedFlashInfo.Base + " bin";
            error = ParseCommand(msg.Length, msg);
            if (error != ProgramErrors.OK) return error;

            msg = "set resume";
            error = ParseCommand(msg.Length, msg);
            return error;
        }

        public bool ProgarmAutoMode
        {
            get { return mProgramAutoMode; }
            set { mProgramAutoMode = value; }
        }

        /// <summary>
        /// Enables the update, detail, exit and release controls; Load calls it once the interface
        /// opened.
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

        public void SetManualmode()
        {
            // Disables the same controls and enables the property grid, where per-tap image files
            // are set instead.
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

        /// <summary>
        /// Reacts to grid edits of serialinterface by label: ImageFile adds a row for that tap,
        /// Enabled=false removes the row whose remark equals the tap's image file (and in automatic
        /// mode the package file at the same index), OEM rebuilds the model XPath and clears the DB
        /// flags, and IsRS232Open opens or closes the UART.
        /// </summary>
        private void propertyGridNup_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (propertyGridNup.SelectedObject.Equals(serialinterface) == false)
                return;

            switch (e.ChangedItem.Label)
            {
                case "ImageFile":
                    // An empty path adds nothing; the tap's ChipName and Position fill the new row
                    // and both versions read "unknown".
                    if (e.ChangedItem.Value.ToString() != "")
                        AddFiles(e.ChangedItem.Value.ToString(), ((JTAGInfo)e.ChangedItem.Parent.Value).ChipName, "unknown", "unknown", ((JTAGInfo)e.ChangedItem.Parent.Value).Position.ToString(), true);
                    break;
                case "Enabled":
                    if ((bool)e.ChangedItem.Value == false)
                    {
                        for (int i = 0; i < dgvInformation.Rows.Count; i++)
                        {
                            if (dgvInformation.Rows[i].Cells["ColRemark"].Value.ToString() == ((JTAGInfo)e.ChangedItem.Parent.Value).ImageFile.ToString())
                            {
                                // Only the first matching row is removed; the return skips the
                                // remaining rows.
                                dgvInformation.Rows.RemoveAt(i);
                                if (ProgarmAutoMode == true)
                                {
                                    PackagesInfo tempPackageInfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                                    tempPackageInfo.FileList.RemoveAt(i);
                                }
                                return;
                            }
                        }
                    }
                    break;
                case "OEM":
                    // e.g. OEM x gives "/DOC/MODEL_DB[@series ='x']/MODEL"; clearing IsExistXML
                    // and IsLocalUpdate drops the records of downloaded databases and offline
                    // mode.
                    mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM + "']/MODEL";
                    mConfig.IsExistXML = false;
                    mConfig.IsLocalUpdate = false;
                    break;
                case "IsRS232Open":
                    // The new value of the property decides between opening and closing; the open
                    // result is logged only on success.
                    if ((bool)e.ChangedItem.Value == true)
                    {
                        if (serialinterface.InitializeUART() == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                            DisplayStatus(0, "Serial COM port opened\n\r", LogLevels.DebugSave);
                    }
                    else
                    {
                        serialinterface.Close();
                        DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
                    }
                    break;
                case "NS24":
                    break;
                default:
                    break;
            }
        }

        private void mViewLogText_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Switches between manual and automatic model selection
        /// </summary>
        private void checkBoxManual_CheckedChanged(object sender, EventArgs e)
        {
            // Clears the model first. Checking repeats the start of bttnUpdate_Click (DB download,
            // chain reattach), then fills the model combo and enables manual model and version
            // choice with the release radios disabled; unchecking clears isConfirmed and restores
            // the automatic layout.
            serialinterface.ModelName = null;
            if (checkBoxManual.Checked == true)
            {
                serialinterface.SetOEM(this.Text.Split(' ')[0]);
                Cursor = Cursors.WaitCursor;
                DisplayStatus(0, "", LogLevels.Progress);
                try
                {
                    ArgObj.modelSelections = checkBoxManual.Checked == true ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
                    InitOutLog(FirstIssued);
                    FirstIssued = true;
                    comboBoxModelList.Text = " ";
                    mConfig.IsExistXmlDB();
                    ClearFileListTable();

                    int connDesc;
                    bool IsConnect;
                    IsConnect = InternetGetConnectedState(out connDesc, 0);
                    if (IsConnect == true)
                    {
                        if (DownloadDB() != DownloadErrors.OK)
                        {
                            DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
                            Cursor = Cursors.Default;
                            ArgObj.isFinished = true;
                            return;
                        }
                    }
                    else
                    {
                        DisplayStatus(0, string.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", connDesc), LogLevels.User);
                        mConfig.IsLocalUpdate = true;
                    }
                    if (IsAttached)
                        DetachChain();
                    if (!IsAttached)
                        AttachChain();
                    if (!IsAttached)
                    {
                        Cursor = Cursors.Default;
                        ArgObj.isFinished = true;
                        return;
                    }
                    propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());

                    // The box is checked here, so UpdateModelList rebuilds and logs the model list
                    // from the scanned taps.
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
                    DisplayStatus(0, string.Format("{0}\n\r", ex.ToString()), LogLevels.DebugSave);
                    Cursor = Cursors.Default;
                    ReportErrors();
                }
                Cursor = Cursors.Default;
                return;
            }

            isConfirmed = false;
            comboBoxModelList.Enabled = false;
            comboBoxVersion.Enabled = false;
            radioButtonBeta.Enabled = true;
            radioButtonRC.Enabled = true;
            radioButtonRTM.Enabled = true;
        }

        /// <summary>
        /// Selects the package of the chosen version
        /// </summary>
        private void comboBoxVersion_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reloads the release XML and finds the node whose version attribute equals the last
            // space-separated word of the chosen item, e.g. "RTM 1.2" looks for version='1.2',
            // which covers items from both bttnVersion_Click and UpdateVersionList. No match
            // clears mXmlDBDoc.
            mConfig.mXmlDBDoc = new XmlDocument();
            mConfig.mXmlDBDoc.XmlResolver = null;
            mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
            XmlNode node = mConfig.mXmlDBDoc.DocumentElement;
            XPathNavigator navigator = node.CreateNavigator();
            XPathNodeIterator nodes = navigator.Select(mConfig.ReleaseXmlHeader + "[@version='" + comboBoxVersion.SelectedItem.ToString().Split(' ').Last() + "']");
            if ((nodes == null) || (nodes.Count == 0))
            {
                mConfig.mXmlDBDoc = null;
                return;
            }
            // MoveNext moves to the first match; further matches are ignored.
            nodes.MoveNext();
            string[] path = nodes.Current.GetAttribute("filename", "").Split('/');
            selectedPackage = path[path.Length - 1];
            isConfirmed = true;
        }

        private void rtbLog_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Ctrl+A, C, V and X are handled by hand as select all, copy, paste and cut on the box
            // that raised the event.
            if (e.Control && e.KeyCode == Keys.A)
                ((RichTextBox)sender).SelectAll();
            if (e.Control && e.KeyCode == Keys.C)
                ((RichTextBox)sender).Copy();
            if (e.Control && e.KeyCode == Keys.V)
                ((RichTextBox)sender).Paste();
            if (e.Control && e.KeyCode == Keys.X)
                ((RichTextBox)sender).Cut();
        }

        private void shellControl1_CommandEntered(object sender, Alleza.UILibrary.CommandEnteredEventArgs e)
        {
            // "exit" and "root" prefixes return the shell to ROOT mode before anything else; in
            // ROOT mode ProcessInternalCommand always reports the command as handled, so the mode
            // switch below runs only in the other modes.
            string command = e.Command;
            if (command.StartsWith("exit") || command.StartsWith("root"))
            {
                shellControl1.Clear();
                shellControl1.Prompt = ">>>";
                shellControl1.Mode = "ROOT";
            }

            // Monitor and Debug send the text to the serial port, NSOpenOCD and XC3SProg pass it
            // to ParseCommand and keep their prompt, and COM does nothing.
            if (ProcessInternalCommand(command))
                return;

            switch (shellControl1.Mode)
            {
                case "Monitor":
                case "Debug":
                    uint written = 0;
                    byte[] buffer = new byte[10];
                    char[] chars = command.ToCharArray();
                    for (int i = 0; i < command.Length; i++)
                    {
                        // One byte per character with a 10 ms gap; characters above 255 lose their
                        // high byte in the cast.
                        buffer[0] = (byte)chars[i];
                        serialinterface.Write(buffer, 1, ref written);
                        Thread.Sleep(10);
                    }
                    // 13 is a carriage return, ending the line for the device.
                    buffer[0] = 13;
                    serialinterface.Write(buffer, 1, ref written);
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

        private bool ProcessInternalCommand(string command)
        {
            // cls, history and help run in any mode but do not count as handled; the return value
            // decides whether the caller forwards the text.
            if (command == "cls")
            {
                shellControl1.Clear();
                rtbLog.Clear();
            }
            if (command == "history")
            {
                string[] history = shellControl1.GetCommandHistory();
                StringBuilder stringBuilder = new StringBuilder(history.Length);
                foreach (string entry in history)
                {
                    stringBuilder.Append(entry);
                    stringBuilder.Append(Environment.NewLine);
                }
                shellControl1.WriteText(stringBuilder.ToString());
            }
            if (command == "help")
                rtbLog.AppendText(GetHelpText());

            // Outside ROOT every command returns false and goes to the mode switch in the caller.
            if (shellControl1.Mode != "ROOT")
                return false;

            // "debug" and "monitor" both lead to Debug mode: any previous session is exited and
            // EnterDebugger is tried up to ENTER_DEBUGGER_RETRY times (2) with 10 ms pauses; if
            // every attempt fails it returns false and the mode stays ROOT.
            if (command.StartsWith("debug") || command.StartsWith("monitor"))
            {
                serialinterface.ExitDebugger();
                ushort retry;
                for (retry = 0; retry < ENTER_DEBUGGER_RETRY; retry++)
                {
                    ParserErrors error = serialinterface.EnterDebugger();
                    Thread.Sleep(10);
                    if (error == ParserErrors.ErrorOK)
                        break;
                }
                if (retry == ENTER_DEBUGGER_RETRY)
                    return false;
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

        private void rtbLog_TextChanged(object sender, EventArgs e)
        {
            this.SuspendLayout();
            // Scrolls to the caret only when its pixel Y lies below the box's height, so new text
            // at the end stays visible; layout is suspended around the check.
            if (rtbLog.GetPositionFromCharIndex(rtbLog.SelectionStart).Y > rtbLog.Height)
                rtbLog.ScrollToCaret();
            this.ResumeLayout(true);
        }

        private void shellControl1_Load(object sender, EventArgs e)
        {
            // Builds the help text shown by the help command, with lines joined by
            // Environment.NewLine.
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Commands Available");
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("prompt : Changes prompt. Usage (prompt=<desired_prompt>");
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("history : prints history of entered commands");
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("cls : Clears the screen");
            stringBuilder.Append(Environment.NewLine);
            stringBuilder.Append("set xc3sprog : help for FPGA Read/Write. refer to helper");
            helpText = stringBuilder.ToString();
        }

        /// <summary>
        /// Reads back a memory range of the selected target into a file
        /// </summary>
        public void ReadMemory()
        {
            // Reattaches the chain, asks for target and range and then a .bin output file, stores
            // them in ArgObj with flash0 and one action, and starts backgroundWorker_Read;
            // cancelling either dialog stops here with the chain attached.
            if (IsAttached)
                DetachChain();
            if (!IsAttached)
                AttachChain();

            FormRange dlgRange = new FormRange();
            if (dlgRange.ShowDialog(this) != DialogResult.OK)
                return;

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Binary file(*.bin)|*.bin";
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;

            ArgObj.FileName = dlg.FileName;
            ArgObj.TargetMCU = dlgRange.TargetMCU;
            ArgObj.Flash = "flash0";
            ArgObj.StartAddress = dlgRange.StartAddress;
            ArgObj.Size = dlgRange.Length;
            ArgObj.CountOfActions = 1;
            ArgObj.IndexOfCurrentAction = 0;
            dgvProgress.Rows[0].Cells[0].Value = 0;
            backgroundWorker_Read.RunWorkerAsync(ArgObj);
        }

        /// <summary>
        /// Reads the version memory into the model description file
        /// </summary>
        public void ReadMemoryAsTemp()
        {
            // Reads 0x400 bytes (1024) from 0x00100000 of the main MCU into ModelDescrptionPath;
            // Flash "flash1" is what makes the read worker parse the description and its
            // completion handler start detection.
            ArgObj.FileName = mConfig.ModelDescrptionPath;
            ArgObj.TargetMCU = "str911fam46";
            ArgObj.Flash = "flash1";
            ArgObj.StartAddress = "0x00100000";
            ArgObj.Size = "0x400";
            ArgObj.CountOfActions = 1;
            ArgObj.IndexOfCurrentAction = 0;
            dgvProgress.Rows[0].Cells[0].Value = 0;
            if (backgroundWorker_Read.IsBusy == true)
                return;
            backgroundWorker_Read.RunWorkerAsync(ArgObj);
        }
       
        /// <summary>
        /// Lists the available release versions of the selected model
        /// </summary>
        private void bttnVersion_Click(object sender, EventArgs e)
        {
            // Downloads the release list for the selected model and release option and fills the
            // version combo with "<release> <version>" per matching node; any exception, such as a
            // null selected model, is shown in a message box.
            try
            {
                if (Directory.Exists(mConfig.DefaultXmlPath) == false)
                    Directory.CreateDirectory(mConfig.DefaultXmlPath);

                // e.g. model M with option RTM gives the query "C=R&T=M&R=RTM".
                string unit = "C=R&T=" + comboBoxModelList.SelectedItem.ToString() + "&R=" + mConfig.UpdateReleaseOption;

                if (DownloadFilefromSelrerex(mConfig.ReleaseXmlName, unit) != DownloadErrors.OK)
                    return;

                comboBoxVersion.Items.Clear();
                DisplayStatus(0, string.Format("Success\n\r"), LogLevels.DebugSave);
                mConfig.mXmlDBDoc = new XmlDocument();
                mConfig.mXmlDBDoc.XmlResolver = null;
                mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
                XmlNode node = mConfig.mXmlDBDoc.DocumentElement;
                XPathNavigator navigator = node.CreateNavigator();
                XPathNodeIterator nodes;
                if (comboBoxModelList.SelectedItem != null)
                {
                    nodes = navigator.Select(mConfig.ReleaseXmlHeader + "[@target='" + comboBoxModelList.SelectedItem.ToString() + "']");
                    if ((nodes == null) || (nodes.Count == 0))
                        mConfig.mXmlDBDoc = null;
                    else
                    {
                        while (nodes.MoveNext())
                            comboBoxVersion.Items.Add(nodes.Current.GetAttribute("release", "") + " " + nodes.Current.GetAttribute("version", ""));
                    }
                }
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
        }

        /// <summary>
        /// Update combobox of version
        /// </summary>
        /// <returns></returns>
        private void UpdateVersionList()
        {
            // With the box unchecked it only empties the version combo. Otherwise it downloads the
            // release list for ModelName and lists each matching node's version, or reports that
            // no package exists; a failed download or empty list sets isFinished so the timer
            // resets the form.
            if (checkBoxManual.Checked == false)
            {
                comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Text = "");
                comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Items.Clear());
                return;
            }

            try
            {
                if (Directory.Exists(mConfig.DefaultXmlPath) == false)
                    Directory.CreateDirectory(mConfig.DefaultXmlPath);

                string unit = "C=R&T=" + serialinterface.ModelName + "&R=" + mConfig.UpdateReleaseOption;

                if (DownloadFilefromSelrerex(mConfig.ReleaseXmlName, unit) != DownloadErrors.OK)
                {
                    ArgObj.isFinished = true;
                    return;
                }
                comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Items.Clear());
                DisplayStatus(0, string.Format("Success\n\r"), LogLevels.DebugSave);
                mConfig.mXmlDBDoc = new XmlDocument();
                mConfig.mXmlDBDoc.XmlResolver = null;
                mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
                XmlNode node = mConfig.mXmlDBDoc.DocumentElement;
                XPathNavigator navigator = node.CreateNavigator();
                XPathNodeIterator nodes = navigator.Select(mConfig.ReleaseXmlHeader + "[@target='" + serialinterface.ModelName + "']");
                // No node for the model means no package in the chosen release option; the loaded
                // document is dropped.
                if ((nodes == null) || (nodes.Count == 0))
                {
                    DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
                    mConfig.mXmlDBDoc = null;
                    ArgObj.isFinished = true;
                    return;

                }
                while (nodes.MoveNext())
                {
                    comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Items.Add(nodes.Current.GetAttribute("version", "")));
                }
                DisplayStatus(0, string.Format("Select a version for {0} from lists\n\r", serialinterface.ModelName), LogLevels.User);
            }
            catch (Exception error)
            {
                MessageBox.Show(error.ToString());
            }
        }
        #endregion

        #region BackgroundWorker Region
        #region backgroundWorker_Program
        /// <summary>
        /// Programs the grid row at ArgObj.Index. The chip comes from jtagtaps at the row's tap
        /// position; without a target entry it is treated as an FPGA image, otherwise as MCU flash
        /// with up to two attempts. Unchecked rows are marked Completed without programming, and
        /// RunWorkerCompleted advances Index afterwards.
        /// </summary>
        private void backgroundWorker_Program_DoWork(object sender, DoWorkEventArgs e)
        {
            ushort index = ArgObj.Index;
            // The remark cell holds the full image path; a missing file throws, which ends the
            // worker and still runs RunWorkerCompleted.
            if (File.Exists(dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString()) != true)
                throw new FileNotFoundException();

            // gives the chainposition of the target to program (multi tap only)
            string chipname = serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[index].Cells["ColTapPosition"].Value)].ChipName;

            // Search DB for Selected target.                
            Target selectedTarget = mConfig.GetTargetInfo(chipname);
            ProgramErrors error = ProgramErrors.OK;

            // In automatic mode the matching package entry's version is updated before
            // programming; manual mode finds no entry.
            FileXmlInfo selectedfileinfo = GetFileinfo(dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString(), ArgObj);
            if (selectedfileinfo != null)
                selectedfileinfo.UpdateVersion();

            if ((bool)dgvInformation.Rows[index].Cells["ColChecked"].Value == false)
            {
                RefreshdgvInformation(index, "Completed", ArgObj);
                ArgObj.isFinished = true;
                return;
            }

            RefreshdgvInformation(index, "Updating", ArgObj);

            if (selectedTarget == null)
            {
                string imageType = dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();
                // GPIO "1 0 0" is sent before FPGA work and "1 1 1" after it, as given.
                string cmdstring = "set jtag gpio 1 0 0";
                ParseCommand(cmdstring.Length, cmdstring);
                switch (imageType)
                {
                    case "xsvf":
                        // xsvf and pof need an attached chain and use the same "set fpga prog"
                        // command with the quoted path.
                        if (IsAttached == false)
                            AttachChain();
                        cmdstring = "set fpga prog \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\"";
                        error = ParseCommand(cmdstring.Length, cmdstring);                        
                        break;
                    case "pof":
                        if (IsAttached == false)
                            AttachChain();
                        cmdstring = "set fpga prog \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\"";
                        error = ParseCommand(cmdstring.Length, cmdstring);
                        break;
                    case "bit":
                        string pos = dgvInformation.Rows[index].Cells["ColTapPosition"].Value.ToString();
                        string path = dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString();
                        // Adapters ftdi_0 to ftdi_3 are tried in turn, and the loop stops at the
                        // first one whose program and verify both return OK.
                        for (int pg = 0; pg < 4; pg++)
                        {
                            // Disconnect JTAG for xc3sprog
                            if (IsAttached == true)
                                DetachChain();
                            string ftdi = "ftdi_" + pg.ToString();
                            // e.g. tap 2 and path P on adapter 0 give: set xc3sprog -c ftdi_0 -p 2
                            // -v "P|w|0|BIT".
                            cmdstring = "set xc3sprog -c " + ftdi + " -p " + pos + " -v \"" + path + "|w|0|BIT\"";
                            error = ParseCommand(cmdstring.Length, cmdstring);
                            // Update FPGA PROM
                            if (serialinterface.IsSPIFLASH == true)
                            {
                                // With SPI flash, a loader bitstream named "<chip>.loader.bit" in
                                // DefaultXmlPath is passed with -I ahead of the image.
                                cmdstring = "set xc3sprog -c " + ftdi + " -p " + pos + " -I \"" + mConfig.DefaultXmlPath + serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[index].Cells["ColTapPosition"].Value)].ChipName + ".loader.bit\" \"" + path + "|w|0|BIT\"";
                                error = ParseCommand(cmdstring.Length, cmdstring);
                            }
                            // Verify
                            if(error == ProgramErrors.OK)
                            {
                                Thread.Sleep(100);
                                cmdstring = "set xc3sprog -c " + ftdi + " -p " + pos + " -v \"" + path + "|w|0|BIT\"";
                                error = ParseCommand(cmdstring.Length, cmdstring);
                            }
                            if (error == ProgramErrors.OK)
                                break;
                        }
                        break;
                    default:
                        // Any other extension without a target entry fails the row.
                        error = ProgramErrors.FPGAFail;
                        break;
                }
                cmdstring = "set jtag gpio 1 1 1";
                ParseCommand(cmdstring.Length, cmdstring);
            }
            else
            {
                // retry = 2 allows at most two passes of the loop below (2, then 1, then stop at
                // 0).
                int retry = 2;
                string msg;
                Flash selectedFlashInfo = new Flash();

                // A single-tap chain whose target is one named part gets GPIO "1 0 1"; every other
                // case gets "1 0 0".
                if (serialinterface.JTAGTaps.Count == 1 && selectedTarget.name == "lm3sx00")
                {
                    msg = "set jtag gpio 1 0 1";
                    ParseCommand(msg.Length, msg);
                }
                else
                {
                    msg = "set jtag gpio 1 0 0";
                    ParseCommand(msg.Length, msg);
                }

                while (retry-- != 0)
                {
                    // To be used for base code update
                    if (selectedTarget.name == "str911fam46")
                        mConfig.IsContainedSTR9 = true;
                    if (IsAttached == false)
                        AttachChain();
                    // error starts as OK, so only the second pass, after a failure, reattaches and
                    // sets JTAG speed 1000 before retrying; if that fails too the worker ends with
                    // isFinished.
                    if (error != ProgramErrors.OK)
                    {
                        DetachChain();
                        AttachChain();
                        msg = "set jtag speed 1000";
                        error = ParseCommand(msg.Length, msg);
                        if (error != ProgramErrors.OK)
                        {
                            ArgObj.isFinished = true;
                            return;
                        }
                    }

                    // Refresh main window
                    rtbLog.InvokeIfNeeded(() => rtbLog.Refresh());
                    rtbLog.InvokeIfNeeded(() => rtbLog.Update());
                    propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
                    propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Update());

                    // A target without a flash0 entry ends the worker at once.
                    selectedFlashInfo = mConfig.GetFlashInfo(selectedTarget.name, "flash0");

                    if (selectedFlashInfo == null)
                    {
                        ArgObj.isFinished = true;
                        return;
                    }

                    // Each step runs only when the previous one returned OK; the first failure
                    // leaves error set for the next pass.
                    msg = "set init";
                    error = ParseCommand(msg.Length, msg);
                    if (error == ProgramErrors.OK)
                    {
                        msg = "set examine";
                        error = ParseCommand(msg.Length, msg);
                        if (error == ProgramErrors.OK)
                        {
                            msg = "set halt 5 " + dgvInformation.Rows[index].Cells["ColTargetName"].Value.ToString() + ".cpu";
                            error = ParseCommand(msg.Length, msg);
                            if (error == ProgramErrors.OK)
                            {
                                if (selectedTarget.name == "str911fam46")
                                {
                                    // The main MCU gets a flash config command before programming;
                                    // its arguments are sent as given.
                                    msg = "set flash config " + selectedFlashInfo.FlashLoader + " 0x100000 0x20000 0x0 0x100000 enable";
                                    error = ParseCommand(msg.Length, msg);

                                }
                                // Programs the image at flash0's base with erase and unlock, using
                                // the row's extension as the type, e.g. set flash prog t.cpu erase
                                // unlock "P" base bin.
                                msg = "set flash prog " + selectedTarget.name + ".cpu erase unlock \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\" " + selectedFlashInfo.Base + " " + dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();

                                error = ParseCommand(msg.Length, msg);
                                if (error == ProgramErrors.OK)
                                {
                                    msg = "set flash verify \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\" " + selectedFlashInfo.Base + " " + dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();
                                    error = ParseCommand(msg.Length, msg);
                                    if (error == ProgramErrors.OK)
                                    {
                                        msg = "set jtag gpio 1 1 1";
                                        ParseCommand(msg.Length, msg);

                                        // A successful resume at 0x0 after verify ends the retry
                                        // loop.
                                        msg = "set resume 0x0";
                                        error = ParseCommand(msg.Length, msg);
                                        if (error == ProgramErrors.OK)
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                // An MCU failure after the last pass ends the worker here, so ColResult keeps
                // "Updating" and the completion handler counts the row as not completed.
                if (error != ProgramErrors.OK)
                {
                    ArgObj.isFinished = true;
                    return;
                }
            }
            // Only FPGA rows reach the Failed branch, because MCU failures returned above.
            if (error == ProgramErrors.OK)
                RefreshdgvInformation(index, "Completed", ArgObj);
            else
            {
                RefreshdgvInformation(index, "Failed", ArgObj);
                DisplayStatus(0, "ERROR : Failed to update firmware\n\r", LogLevels.User);
            }
        }

        /// <summary>
        /// Moves to the next target and reboots the base MCU when all targets are completed
        /// </summary>
        private void backgroundWorker_Program_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs after every program run, including one that threw: resets selection and DB
            // options, advances Index, and after the last row checks that every ColResult is
            // "Completed". Only then, and only when a main-MCU row was programmed,
            // backgroundWorker_Reboot runs; isFinished hands control back to the timer.
            ArgObj.modelSelections = FormSelrerex.ArgumentObj.ModelSelections.DiagSelection;
            ArgObj.dbOptions = FormSelrerex.ArgumentObj.DBs.WebDB;
            ArgObj.Index++;

            // Detect str9 failure
            bool b = true;
            if (ArgObj.Index == dgvInformation.Rows.Count)
            {
                for (int i = 0; i < dgvInformation.Rows.Count; i++)
                {
                    if (dgvInformation.Rows[i].Cells["ColResult"].Value.ToString() != "Completed")
                    {
                        b = false;
                        break;
                    }

                }
                if (b == true && mConfig.IsContainedSTR9 == true)
                {
                    mConfig.IsContainedSTR9 = false;
                    backgroundWorker_Reboot.RunWorkerAsync();
                }
            }
            // b stays true before the last row, so this error only appears when the final check
            // finds a row that did not complete.
            if (b == false)
                DisplayStatus(0, "ERROR : Failed to update firmware\r", LogLevels.User);
            ArgObj.isFinished = true;
        }
        #endregion

        #region BackgroundWorker_Detect
        /// <summary>
        /// Selects model
        /// </summary>
        private void backgroundWorker_Detect_DoWork(object sender, DoWorkEventArgs e)
        {
            // Set default serial baud rate
            serialinterface.BaudRate = 115200U;
            
            // A flash1 read from ReadMemoryAsTemp has already done its detection in the read
            // worker, so this worker only signals completion.
            if (ArgObj.Flash == "flash1")
            {
                ArgObj.isFinished = true;                    
                e.Result = ArgObj;
                return;
            }

            // Only diagnostic selection probes the device; manual selection returns ArgObj
            // unchanged.
            if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
            {
                ActivateControl(false);
                ushort temp = 0000;
                ParserErrors error = ParserErrors.ErrorOK;

                // Enter debugger
                for (temp = 0; temp < ENTER_DEBUGGER_RETRY; temp++)
                {
                    // Each EnterDebugger attempt is followed by 100 ms before its result is
                    // checked.
                    error = serialinterface.EnterDebugger();
                    Thread.Sleep(100);
                    if (error == ParserErrors.ErrorOK)
                        break;
                }
                // After every attempt fails at 115200 baud the UART is reopened at 38400 and entry
                // is tried again at that rate.
                if (temp == ENTER_DEBUGGER_RETRY)
                {
                    serialinterface.Close();
                    DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
                    serialinterface.BaudRate = 38400U;
                    if (serialinterface.InitializeUART() == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                    {
                        DisplayStatus(0, "Serial COM port opened\n\r", LogLevels.DebugSave);
                    }
                    for (temp = 0; temp < ENTER_DEBUGGER_RETRY; temp++)
                    {
                        error = serialinterface.EnterDebugger();
                        Thread.Sleep(100);
                        if (error == ParserErrors.ErrorOK)
                            break;
                    }
                }
                // A further round of attempts always follows at the rate now set; only a timeout
                // on its last attempt selects manual selection.
                for (temp = 0; temp < ENTER_DEBUGGER_RETRY; temp++)
                {
                    error = serialinterface.EnterDebugger();
                    Thread.Sleep(100);
                    if (error == ParserErrors.ErrorOK)
                        break;
                }
                if (error == ParserErrors.ErrorTimeOut && temp == ENTER_DEBUGGER_RETRY)
                {
                    ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                }
                else
                {
                    // Parse version
                    for (temp = 0; temp < PARSE_VERSION_RETRY; temp++)
                    {
                        // The version is requested with "ver" and a carriage return, up to
                        // PARSE_VERSION_RETRY times with no delay.
                        error = serialinterface.ParseVersion("ver\r");
                        if (error == ParserErrors.ErrorOK)
                            break;
                        Thread.Sleep(0);
                    }
                    // A timeout or exhausted retries mark manual selection, but the model lookup
                    // below still runs and overwrites modelSelections except in the OEM case that
                    // does no lookup.
                    if (error == ParserErrors.ErrorTimeOut || temp == PARSE_VERSION_RETRY)
                    {
                        ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                    }
                    else if (error == ParserErrors.ErrorOK)
                    {
                        // Only a successful version parse is followed by the "ccm" query.
                        error = serialinterface.ParseGammaVersion("ccm\r");
                    }
                    // "Nup" titles look the model up in the XML matching the OEM, one OEM case
                    // doing no lookup; other titles use the base model XML. A null result from
                    // FindeModelName_m1 means manual selection.
                    if (this.Text.Split(' ')[0] == "Nup")
                    {
                        switch (serialinterface.OEM)
                        {
                            case OemOptions.sony:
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
                            default:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = serialinterface.ModelName == null ? ArgumentObj.ModelSelections.NeedManualSelection : ArgumentObj.ModelSelections.DiagSelection;
                                break;

                        }
                    }
                    else
                    {
                        serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
                        ArgObj.modelSelections = serialinterface.ModelName == null ? ArgumentObj.ModelSelections.NeedManualSelection : ArgumentObj.ModelSelections.DiagSelection;
                    }
                }
            }
            e.Result = ArgObj;
        }

        /// <summary>
        /// Runs on the UI thread after detection: refreshes the list for a detected model, queries
        /// the DB, and stops for manual selection or an unknown model; otherwise it clears the
        /// table, checks the package name, applies a confirmed manual package, shows model and
        /// version, then starts the download or goes to extraction.
        /// </summary>
        private void backgroundWorker_Detect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
            {
                // IsModelChanged true keeps the detected ModelName through UpdateModelList, which
                // otherwise clears it.
                mConfig.IsModelChanged = true;
                UpdateModelList(checkBoxManual.Checked == false);
            }
            FormSelrerex.QueryErrors error = QueryModel();

            if ((error == QueryErrors.DETECTError) && (ArgObj.modelSelections == ArgumentObj.ModelSelections.NeedManualSelection))
            {
                DisplayStatus(0, "Failed to detect model, please select your model manually.\n\r", LogLevels.User);
                MessageBox.Show("Select model manually from the list.");
                ActivateControl(true);
                bttnUpdate.Enabled = true;
                ArgObj.isFinished = true;
                Cursor = Cursors.Default;
                return;
            }
            else if (error == QueryErrors.DBException)
            {
                DisplayStatus(0, "Warning: Not available model.\n\r", LogLevels.User);
                IsRun = false;
                bttnUpdate.Enabled = true;
                ArgObj.isFinished = true;
                Cursor = Cursors.Default;
                return;
            }

            ClearFileListTable();

            if (GetPackageName() == null)
            {
                IsRun = false;
                bttnUpdate.Enabled = true;
                Cursor = Cursors.Default;
                ArgObj.isFinished = true;
                return;
            }

            // A version confirmed in manual mode replaces the package file name and resets every
            // file's LatestVersion, which VerifyZipfile fills again from the archive.
            if (isConfirmed == true)
            {
                ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.name = selectedPackage;
                for (int i = 0; i < ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList.Count; i++)
                {
                    ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion = new VersionInfo();
                }
            }
            
            // Set model & version combobox
            comboBoxModelList.SelectedIndexChanged -= new EventHandler(comboBoxModelList_SelectedIndexChanged);
            // Both combos' handlers are detached while they are set from code, so the model
            // handler does not empty the package files and the version handler does not reload the
            // release XML; they are attached again right after.
            comboBoxVersion.SelectedIndexChanged -= new EventHandler(comboBoxVersion_SelectedIndexChanged);
            comboBoxModelList.Text = serialinterface.ModelName;
            comboBoxVersion.Items.Add(((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version);
            comboBoxVersion.Text = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version;
            comboBoxModelList.SelectedIndexChanged += new EventHandler(comboBoxModelList_SelectedIndexChanged);
            comboBoxVersion.SelectedIndexChanged += new EventHandler(comboBoxVersion_SelectedIndexChanged);
            isConfirmed = false;
            
            // Download package from web server
            if (mConfig.IsLocalUpdate == false && !File.Exists(mConfig.DefaultXmlPath + GetPackageName()))
            {
                // DownloadPackages returns true once the download starts, so this usually resets
                // the cursor and returns; webClient_DownloadFileCompleted then starts extraction.
                if (DownloadPackages(GetPackageName()) == false)
                {
                    DisplayStatus(0, "Check Internet connection. Anyway, local binary file will be used\n\r", LogLevels.User);
                 
                    // The message offers Abort, Retry and Ignore: Abort ends the run with
                    // isFinished, Retry only clears IsLocalUpdate, and Ignore returns without
                    // further action.
                    DialogResult result = MessageBox.Show("인터넷이 연결되어 있지 않습니다. 종료 하시려면 'Abort',재시도 하시려면 'Retry', 인터넷을 사용 하지 않고 특정 배포 패키지를 사용하시려면 'Ignore'를 선택 하세요. , ", this.ProductName, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Asterisk);
                    if (result == DialogResult.Abort)
                    {
                        Cursor = Cursors.Default;
                        ArgObj.isFinished = true;
                        return;
                    }
                    if (result == DialogResult.Retry)
                    {
                        mConfig.IsLocalUpdate = false;
                    }
                    if (result == DialogResult.Ignore)
                    {
                        return;
                    }
                }
                else
                {
                    Cursor = Cursors.Default;
                    return;
                }
            }
            else
            {
                // The package is already on disk, or the run is offline, so extraction starts
                // directly unless it is still busy.
                if (backgroundWorker_Extraction.IsBusy == true)
                    return;
                backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
            }
        }

        #endregion

        #region backgroundWorker_Extraction
        /// <summary>
        /// Online, verifies the package and extracts it with nz.exe; a fatal verify deletes the
        /// package and clears the DB flags so the next run downloads it again, and other codes set
        /// status Unknown. Offline nothing runs and ExtractionStatus keeps its previous value.
        /// </summary>
        private void backgroundWorker_Extraction_DoWork(object sender, DoWorkEventArgs e)
        {
            string file = GetPackageName();

            try
            {
                // If not removable memory(LocalUpdate is not required)
                if (mConfig.IsLocalUpdate == false)
                {
                    // Entry for unzipping file
                    ZipErrors error = VerifyZipfile(file);
                    switch (error)
                    {
                        case ZipErrors.OK:
                            DisplayStatus(0, string.Format("Extracting {0}...", file), LogLevels.User);
                            Process proc = new Process();
                            proc.StartInfo.UseShellExecute = false;
                            proc.StartInfo.FileName = Application.StartupPath + "\\nz.exe";
                            proc.StartInfo.CreateNoWindow = true;
                            proc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            proc.StartInfo.WorkingDirectory = Application.StartupPath;
                            // The working directory is the application folder, so the relative
                            // "temp" output in the arguments resolves there; -y is passed so the
                            // tool does not stop for prompts.
                            proc.StartInfo.Arguments = "x \"" + mConfig.DefaultXmlPath + file + "\" -y -otemp";
                            proc.Start();
                            proc.WaitForExit();
                            proc.Refresh();
                            Thread.Sleep(2000);
                            // The exit code is only logged; ExtractionStatus is set to OK
                            // regardless of it.
                            DisplayStatus(0, string.Format("{0}\n\r", (ZipErrors)proc.ExitCode), LogLevels.User);
                            ArgObj.ExtractionStatus = ZipErrors.OK;
                            break;
                        case ZipErrors.ErrorFatal:
                            DisplayStatus(0, string.Format("Zip Error code:{0}\n\r", error.ToString()), LogLevels.DebugSave);
                            mConfig.IsLocalUpdate = false;
                            mConfig.IsExistXML = false;
                            if (File.Exists(mConfig.DefaultXmlPath + file))
                                File.Delete(mConfig.DefaultXmlPath + file);
                            ArgObj.ExtractionStatus = ZipErrors.ErrorFatal;
                            break;
                        default:
                            DisplayStatus(0, string.Format("Zip Error code:{0}\n\r", error.ToString()), LogLevels.DebugSave);
                            ArgObj.ExtractionStatus = ZipErrors.Unknown;
                            break;
                    }
                }
            }
            catch (Exception ex) { throw new Exception("ExtractFiles:" + file, ex); }
            e.Result = ArgObj;
        }

        /// <summary>
        /// Only a run without exception and with ExtractionStatus OK continues: CheckUpdate builds
        /// the grid and ProgramAuto starts programming. A missing image deletes the package,
        /// reports errors and sets Index to the row count so the timer resets instead of
        /// programming.
        /// </summary>
        private void backgroundWorker_Extraction_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && ArgObj.ExtractionStatus == ZipErrors.OK)
            {
                if (CheckUpdate(ArgObj) == false)
                {
                    DisplayStatus(0, "Corruption detected. Cleaned up. Please, try again.\n\r", LogLevels.User);
                    File.Delete(mConfig.DefaultXmlPath + GetPackageName());
                    ReportErrors();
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

        /// <summary>
        /// Three loader bitstream names select an xc3sprog read-back at fixed chain positions 5, 4
        /// or 0 into FileName; any other target is read with init, examine, halt, flash dump and
        /// resume, results ignored. A flash1 read with diagnostic selection then parses the
        /// description into ModelName, release, ProductInfo and each tap's PackageID and Version.
        /// </summary>
        private void backgroundWorker_Read_DoWork(object sender, DoWorkEventArgs e)
        {
            if (ArgObj.TargetMCU == "xc3s200anft256.loader.bit")
            {
                string msg = "set xc3sprog -c ftdi -p 5 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ProgramErrors error = ParseCommand(msg.Length, msg);
                MessageBox.Show("Read back is completed");
            }
            else if (ArgObj.TargetMCU == "xc6slx25t3csg324c.loader.bit")
            {
                string msg2 = "set xc3sprog -c ftdi -p 4 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ProgramErrors error = ParseCommand(msg2.Length, msg2);
                MessageBox.Show("Read back is completed");
            }
            else if (ArgObj.TargetMCU == "xc6slx150t3fgg676c.loader.bit")
            {
                string msg3 = "set xc3sprog -c ftdi -p 0 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
                ProgramErrors error = ParseCommand(msg3.Length, msg3);
                MessageBox.Show("Read back is completed");
            }
            else
            {
                string msg = "set init";
                ParseCommand(msg.Length, msg);
                msg = "set examine";
                ParseCommand(msg.Length, msg);
                msg = "set halt 5 " + ArgObj.TargetMCU + ".cpu";
                ParseCommand(msg.Length, msg);
                // e.g. target t, file F, start 0x00100000 and size 0x400 give: set flash dump
                // t.cpu "F" 0x00100000 0x400.
                msg = "set flash dump " + ArgObj.TargetMCU + ".cpu \"" + ArgObj.FileName + "\" " + ArgObj.StartAddress + " " + ArgObj.Size;
                ParseCommand(msg.Length, msg);
                msg = "set resume";
                ParseCommand(msg.Length, msg);
            }


            if (ArgObj.Flash == "flash1" && ArgObj.modelSelections == FormSelrerex.ArgumentObj.ModelSelections.DiagSelection)
            {
                #region Detect device
                // Get description
                serialinterface.description = mConfig.GetDescriptionFromFlashBank1();
                serialinterface.ModelName = mConfig.GetDetectedModelName();
                serialinterface.release = mConfig.GetDetectedRelease();

                // Get device names from description
                if (serialinterface.ProductInfo != null)
                    serialinterface.ProductInfo.Clear();

                // Each detected device's AbsPos is 1-based, so AbsPos 1 updates JTAGTaps[0].
                int devicecount = mConfig.GetDetectedDeivceCount();
                for (int i = 0; i < devicecount; i++)
                {
                    DeviceInfo tempdeviceinfo = new DeviceInfo();
                    string strMCUName = mConfig.GetDetectedDevice(i);
                    VersionInfo ver = mConfig.GetDetectedVersion(strMCUName);

                    serialinterface.JTAGTaps[ver.AbsPos - 1].PackageID = strMCUName;
                    serialinterface.JTAGTaps[ver.AbsPos - 1].Version = ver.ToString();

                    tempdeviceinfo.ID = strMCUName;
                    tempdeviceinfo.Version = ver;
                    serialinterface.ProductInfo.Add(tempdeviceinfo);
                }

                // No detected model name marks manual selection for the detection that runs next.
                if (serialinterface.ModelName == null)
                {
                    ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                }
                #endregion
            }
            e.Result = ArgObj;
        }

        /// <summary>
        /// Runs the shell command carried by the worker's own argument object, not the shared
        /// ArgObj, and drops the result.
        /// </summary>
        private void backgroundWorker_xc3sprog_DoWork(object sender, DoWorkEventArgs e)
        {
            string msg = (e.Argument as ArgumentObj).ShellCommand;
            ParseCommand(msg.Length, msg);
        }

        /// <summary>
        /// Attaches if needed and connects to the main MCU; with Flash "flash1" it erases flash1
        /// (arguments 0 1) in manual mode or writes a fresh description to flash1's base otherwise,
        /// then resumes, logs the time since ReferenceStartTime, clears IsRun and reopens the UART.
        /// A failed init, examine or halt returns early and skips all of that.
        /// </summary>
        private void backgroundWorker_Reboot_DoWork(object sender, DoWorkEventArgs e)
        {
            if (IsAttached == false)
                AttachChain();

            FormSelrerex.ProgramErrors error;
            // Detect str9
            Target selectedTarget = mConfig.GetTargetInfo("str911fam46");

            // Always original flash
            Flash selectedFlashInfo = mConfig.GetFlashInfo("str911fam46", "flash1");

            // Connect to cpu            
            string msg = "set init";
            error = ParseCommand(msg.Length, msg);
            if (error != ProgramErrors.OK) return;

            msg = "set examine";
            error = ParseCommand(msg.Length, msg);
            if (error != ProgramErrors.OK) return;

            msg = "set halt 5 " + selectedTarget.name + ".cpu";
            error = ParseCommand(msg.Length, msg);
            if (error != ProgramErrors.OK) return;

            // Any Flash value other than "flash1" skips the version-memory step and goes straight
            // to resume.
            if (ArgObj.Flash == "flash1")
            {
                switch(ArgObj.modes)
                {
                    case UpdateOptions.Manual:
                        msg = "set flash erase " + selectedTarget.name +  ".flash1 0 1";
                        error = ParseCommand(msg.Length, msg);
                        break;
                    default:
                        ProgramVersion();
                        msg = "set flash prog " + selectedTarget.name + ".cpu erase unlock \"" + mConfig.ModelTempDescrptionPath + "\" " + selectedFlashInfo.Base + " bin";
                        error = ParseCommand(msg.Length, msg);
                        break;
                }                
            }

            msg = "set resume";
            error = ParseCommand(msg.Length, msg);

            DateTime ReferenceEndTime = DateTime.Now;
            // e.g. a run lasting 3.5 minutes logs 210 seconds, counted from the start set in
            // ProgramAuto or ProgramManual.
            TimeSpan Elapsed = ReferenceEndTime - ReferenceStartTime;

            DisplayStatus(0, string.Format("Total elapsed time: {0}seconds\n\r", Elapsed.TotalSeconds), LogLevels.User);
            IsRun = false;

            // Restore PC
            serialinterface.InitializeUART();
        }

        /// <summary>
        /// After a flash1 read, detection runs next with the returned ArgObj, and its DoWork sees
        /// flash1 and only signals completion; other reads end here.
        /// </summary>
        private void backgroundWorker_Read_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FormSelrerex.ArgumentObj tempArgObj = e.Result as FormSelrerex.ArgumentObj;
            if ((tempArgObj).Flash == "flash1")
            {
                if (backgroundWorker_Detect.IsBusy == true)
                    return;
                backgroundWorker_Detect.RunWorkerAsync(tempArgObj);
            }
        }
        #endregion

        #endregion

        #region Nested types
        /// <summary>
        /// Mutable bag shared by all workers; the constructor starts with WebDB and DiagSelection,
        /// and the other fields begin as null, 0 or false.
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
            /// Grid row being programmed; ushort, and set to the row count elsewhere to force the
            /// timer's reset branch.
            /// </summary>
            public ushort Index;
            /// <summary>
            /// Total progress steps that CallBackFlashWrite spreads over 0 to 100.
            /// </summary>
            public int CountOfActions;
            /// <summary>
            /// Steps already finished; CallBackFlashWrite raises it whenever a step reports 100.
            /// </summary>
            public int IndexOfCurrentAction;
            /// <summary>
            /// Set when a stage ends; timerForIcon_Tick consumes it and clears it again.
            /// </summary>
            public bool isFinished;
            public FormSelrerex.ZipErrors ExtractionStatus;
            public FormSelrerex.UpdateOptions modes;
            public FormSelrerex.ArgumentObj.DBs dbOptions;
            public FormSelrerex.ArgumentObj.ModelSelections modelSelections;

            public ArgumentObj()
            {
                dbOptions = DBs.WebDB;
                modelSelections = ModelSelections.DiagSelection;
            }

            public enum DBs
            {
                localDB = 0,
                WebDB = 1,
            }

            /// <summary>
            /// DiagSelection probes the device, ManualSelction uses the user's choice, and
            /// NeedManualSelection marks a failed detection.
            /// </summary>
            public enum ModelSelections
            {
                DiagSelection = 0,
                NeedManualSelection = 1,
                ManualSelction = 2,
            }
        }

        /// <summary>
        /// CallBackPrintLogForDll and CallBackPrintLogForWriteFlash match CallBackPrintLogDll and
        /// CallBackFlashWrite, which Load registers with the parser.
        /// </summary>
        public delegate void CallBackActivateControl(bool state);
        public delegate void CallBackCheckedVersion(bool bReceive);
        public delegate void CallBackDisplayStatus(string msg);
        public delegate void CallBackParseTerminal(ArrayList charset);
        public delegate void CallBackPrintLog(int value, string msg, FormSelrerex.LogLevels levels);
        public delegate void CallBackPrintLogForDll(IntPtr priv, string file, int line, string function, string msg);
        public delegate void CallBackPrintLogForWriteFlash(int pg, string msg);
        public delegate void CallBackRefreshControl(int row, string result);

        public enum DBs
        {
            localDB = 0,
            WebDB = 1,
        }

        /// <summary>
        /// DownloadFilefromSelrerex returns only OK or WebException; its other failures are thrown
        /// as wrapped exceptions.
        /// </summary>
        public enum DownloadErrors
        {
            OK = 0,
            FileNotFoundException = 1,
            ArgumentOutOfRangeException = 2,
            WebException = 3,
            Exception = 255,
        }

        /// <summary>
        /// Pin state layouts: the four-pin structs carry direction and level flags per pin, the
        /// eight-pin ones the same for eight pins.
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

        /// <summary>
        /// Routing levels for DisplayStatus; Default (255) matches no case there and is ignored.
        /// </summary>
        public enum LogLevels
        {
            DebugSave = 1,
            Progress = 2,
            Progress_Info_DebugSave = 3,
            User = 4,
            Default = 255,
        }

        public enum ModelSelections
        {
            DiagSelection = 0,
            NeedManualSelection = 1,
            ManualSelction = 2,
        }

        /// <summary>
        /// ParseCommand results: only OK counts as success; small positive values are tool-level
        /// failures, values from -100 downward are JTAG errors, and AttachChain singles out
        /// ERROR_JTAG_CONNECTION_FAIL.
        /// </summary>
        public enum ProgramErrors
        {
            OK = 0,
            UserCancel = 1,
            FPGAFail = 2,
            MCUFail = 3,
            TargetNotDefined = 4,
            FlashBankNotDefined = 5,
            UNKNOWN = 255,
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
        }

        /// <summary>
        /// QueryModel returns OK, DBException or DETECTError; MANUAL_OK is not returned by it.
        /// </summary>
        public enum QueryErrors
        {
            OK = 0,
            DBException = 1,
            DETECTError = 2,
            MANUAL_OK = 3,
        }

        public enum UpdateOptions
        {
            Auto = 0,
            Manual = 1,
        }

        /// <summary>
        /// Values match the archive tool's exit codes, since VerifyZipfile and the extraction
        /// worker cast ExitCode directly; UserStop (255) is also returned by VerifyZipfile for a
        /// package that does not fit the model.
        /// </summary>
        public enum ZipErrors
        {
            OK = 0,
            Warning = 1,
            ErrorFatal = 2,
            Command = 7,
            Memory = 8,
            Unknown = 99,
            UserStop = 255,
        }
        #endregion
	}
}
