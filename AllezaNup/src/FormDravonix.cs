/*
 * Runs the main window of a firmware updater. It talks to a JTAG chain through an FTDI adapter and
 * the native NSOpenOCD command library, downloads model, package, device and release XML files and
 * release archives from a web server, detects the attached model over a serial debug console, and
 * programs each image onto its tap. The automatic path runs: Update click → DownloadDB →
 * AttachChain → detect worker → detect completion (QueryModel, GetPackageName, download or
 * extract) → extraction worker → CheckUpdate → ProgramAuto → one program-worker run per grid row.
 * timerForIcon_Tick watches the one shared ArgObj for isFinished to start the next row or reset
 * the UI. serialinterface holds the taps and model name, mConfig holds the parsed XML, and a
 * separate terminal thread renders decoded serial output into rtbLog.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Alleza.UILibrary;
using System.Xml;
using System.Xml.XPath;
using System.Drawing;
using System.Collections;
using System.Text;
using Alleza.TerminalLayout;
using FTD2XX_NET;
using System.Threading;
using System.Net.NetworkInformation;
using System.Diagnostics;
using Alleza.ThreadSafe;
using Alleza.util.ANSI;


namespace Alleza.Nup
{
    public partial class FormDravonix : Form, IJTAGRescan, IOpenable, IProgramable, ISetAutomode, ISetManualmode, IRead
    {
        /// <summary>
        /// Number of "ver" requests tried in the detect worker before the model has to be picked by
        /// hand.
        /// </summary>
        const byte PARSE_VERSION_RETRY = 2;
        /// <summary>
        /// Attempts at EnterDebugger per round, both in the detect worker and in the shell's
        /// "debug"/"monitor" command; a loop counter that ends equal to this value means every
        /// attempt in that round failed.
        /// </summary>
        const ushort ENTER_DEBUGGER_RETRY = 2;

        //Properties
        private bool IsRun;
        public Int32 previouslenght=0;
        /// <summary>
        /// Backing field for IsDebugMode; only the constructor sets it, and Load reads it to decide
        /// whether the property grid and log box are shown.
        /// </summary>
        private Boolean mIsDebugMode;
        /// <summary>
        /// The one argument object handed to every background worker; workers, their completion
        /// handlers and the timer all read and write its fields with no lock, so the order in which
        /// they run decides what each one sees.
        /// </summary>
        public ArgumentObj ArgObj = new ArgumentObj();
        /// <summary>
        /// Holds the XML-derived data (package list keyed by model name, model list, device, target
        /// and flash lookups) plus flags such as IsLocalUpdate and IsContainedSTR9 that steer the
        /// update flow.
        /// </summary>
        public ConfigXml mConfig = new ConfigXml();
        /// <summary>
        /// True only after AttachChain has finished every step; DetachChain clears it, and callers
        /// use "detach if attached, then attach if not" to force a fresh chain scan.
        /// </summary>
        private Boolean IsAttached;
        /// <summary>
        /// Set when a programming run starts; the reboot worker subtracts it from the current time
        /// to report the total elapsed seconds.
        /// </summary>
        private DateTime ReferenceStartTime;
        /// <summary>
        /// Log file writer; Load creates it, Log writes and flushes through it, and FormClosing
        /// closes it last because DetachChain still logs.
        /// </summary>
        public StreamWriter mErrorReport;
        /// <summary>
        /// Serial and JTAG front end that the UI thread, the background workers and the terminal
        /// thread all use; it keeps the tap list (jtagtaps/JTAGTaps), the current ModelName and the
        /// OEM.
        /// </summary>
        public SerialInterface serialinterface = new SerialInterface();
        /// <summary>
        /// The two callback delegates are kept in fields so they stay reachable while the native
        /// library holds their pointers; a delegate held only by a local could be collected, and
        /// the next native call would then run through a freed thunk.
        /// </summary>
        private CallBackPrintLogForDll mPrintLogForDLL;
        private CallBackPrintLogForWriteFlash mPrintLogForWriteFlash;
        /// <summary>
        /// Runs PollMessage; FormClosing aborts and joins it.
        /// </summary>
        private Thread mTerminalthread;
        /// <summary>
        /// Backing field for ProgarmAutoMode; Open and the property grid's "Enabled" handler branch
        /// on it to decide whether the model's package file list is kept in step with the grid.
        /// </summary>
        private bool mProgramAutoMode = false;
        public bool detailenable = true; 
        /// <summary>
        /// Static gate for InitOutLog: Load holds it true only around its own call, and each Update
        /// or manual-checkbox run passes the current value before setting it true, so the first run
        /// keeps the startup log and later runs clear it.
        /// </summary>
        private static bool FirstIssued = false;
        /// <summary>
        /// Set by comboBoxVersion_SelectedIndexChanged when a listed version was found; detect
        /// completion then swaps in selectedPackage and clears the flag.
        /// </summary>
        public bool isConfirmed = false;
        /// <summary>
        /// Archive file name (last '/' segment of the release node's filename attribute) chosen in
        /// the version combo.
        /// </summary>
        private string selectedPackage = null;
        /// <summary>
        /// Filled by shellControl1_Load and stays null until the shell control has loaded.
        /// </summary>
        string helpText;

        /// <summary>
        /// Registers the delegate the native library calls for each log line; it is paired with
        /// RemoveLogCallback in FormClosing.
        /// </summary>
        [DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void AddLogCallback(CallBackPrintLogForDll callback);

        /// <summary>
        /// Unregisters the log delegate so the library stops calling into the closing form.
        /// </summary>
        [DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void RemoveLogCallback(CallBackPrintLogForDll callback);

        /// <summary>
        /// Every library command goes through here as a single string with its length passed as
        /// argc, for example "set tap scan" with 12; the result is read as a ProgramErrors value.
        /// </summary>
        [DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern ProgramErrors ParseCommand(int argc, string args);

        /// <summary>
        /// Tap count from the last scan; BuildTap and BuildTarget walk positions count-1 down to 0
        /// through GetTapbyPos.
        /// </summary>
        [DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int GetTapCount();

        /// <summary>
        /// Returns a native pointer that jtag_tap.ptrTojtag_tap turns into a managed tap record.
        /// </summary>
        [DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetTapbyPos(int pos);

        [DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetTapbyDottedName(int pos);

        /// <summary>
        /// Registers the delegate that reports flash-write progress as a percentage and a message.
        /// </summary>
        [DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr AddProgressCallback(CallBackPrintLogForWriteFlash callback);

        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Win32 edit-control message: wParam is the count of entries in lParam and lParam holds
        /// tab stops in dialog template units; a single entry sets evenly spaced stops.
        /// </summary>
        private const int EM_SETTABSTOPS = 0x00CB;
        /// <summary>
        /// Overload taking an int array, used by SetTabSize to pass the tab-stop list.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int[] lParam);



        /// <summary>
        /// Constructor
        /// </summary>
        public FormDravonix(string mode)
        {
            // SetTabSize reads rtbLog.Handle, so it has to come after InitializeComponent has
            // created rtbLog.
            InitializeComponent();
            SetTabSize(8);
            // Only the exact string "debug" turns debug mode on; any other value, null included,
            // leaves it off.
            if (mode == ("debug"))
            {
                IsDebugMode = true;
            }
        }


        /// <summary>
        /// When form is loaded, initialize components
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormDravonix_Load(object sender, EventArgs e)
        {
            string[] versions = this.ProductVersion.Split(new string[] { ".", " " }, StringSplitOptions.RemoveEmptyEntries);
            this.Text+=(" Ver" + versions[0] + "." + versions[1] + "." + versions[2]);
            // The model and version combos start disabled; detection or the manual checkbox
            // enables them later.
            comboBoxVersion.Enabled = false;

            comboBoxModelList.Enabled = false;
            checkBoxManual.Enabled = true;
            // The form starts at MaximumSize so that the call to bttnDetail_Click below takes its
            // "shrink" branch and opens collapsed, with the detail row at height 0.
            Size = MaximumSize;
            bttnDetail_Click(this, null);
            //Setting option (basic product name)
            serialinterface.SetOEM(Text.Split(' ')[0]);
            serialinterface.mMainMCU = "str911fam46_cpu";
            // XPath for the MODEL elements under the MODEL_DB whose series attribute equals the
            // OEM; the property grid's "OEM" case rebuilds it.
            mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM + "']/MODEL";
            //Open Log file
            try
            {
                // The previous run's log is deleted so each run starts a fresh file named from the
                // full title, version included, in the startup folder.
                if (File.Exists(Application.StartupPath + "\\" + Text + ".log.txt")) File.Delete(Application.StartupPath + "\\" + Text + ".log.txt");
            }
            catch
            {
                mErrorReport = new StreamWriter(Stream.Null); // the old log cannot be removed (held open or read-only): this run keeps no log
            }
            // Reached with a null writer when the delete succeeded or there was no old file; when
            // the catch above has already set a null stream, that one is kept.
            if (mErrorReport == null) mErrorReport = File.AppendText(Application.StartupPath + "\\" + Text + ".log.txt");
            OperatingSystem os = System.Environment.OSVersion;
            Log("OS -->" + os.Platform + ":" + os.Version.ToString(), mErrorReport);

            // The delegates are created before any registration so the same instances can later be
            // passed to RemoveLogCallback.
            mPrintLogForDLL = new CallBackPrintLogForDll(CallBackPrintLogDll);
            mPrintLogForWriteFlash = new CallBackPrintLogForWriteFlash(CallBackFlashWrite);
            // Debug mode shows the property grid bound to serialinterface, filling its panel;
            // otherwise both the grid and the log box are hidden.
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
            

            // The information grid starts empty with the detail columns hidden.
            InitializeTable(false);
            
            // With FirstIssued true, InitOutLog clears the log box and sends "set verbose 0" to
            // the library; resetting it right after means the first Update click does not clear
            // again.
            FirstIssued = true;
            InitOutLog(FirstIssued);
            FirstIssued = false;

            //Confiure FTDI chip for Interface with UART-JTAG Tap controller
            if (serialinterface.InitNS24() != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                MessageBox.Show("Fail to open serial port!\rPlease, check if service module is correctly installed.", "Warning");
                return;
            }

            // Callbacks are registered before the terminal thread starts so that early library
            // output is captured.
            AddLogCallback(mPrintLogForDLL);
            AddProgressCallback(mPrintLogForWriteFlash);
            ActivateANSIDecoder();
            
            // Enables the update, detail, exit and release controls for automatic mode.
            SetAutomode();
            propertyGridNup.Refresh();
        }

        /// <summary>
        /// When form is closing... 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormDravonix_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The callback is removed first so the library cannot call into a form that is being
            // torn down.
            RemoveLogCallback(mPrintLogForDLL);
            if(mTerminalthread!=null)
            {
                // PollMessage loops forever and never returns by itself, so the thread is aborted
                // and joined before the serial interface it reads is closed.
                mTerminalthread.Abort();
                mTerminalthread.Join();
            }

            // DetachChain closes the serial port and releases the JTAG side, logging as it goes;
            // the log writer is therefore closed only afterwards.
            DeactivateRS232();
            DetachChain();
            mErrorReport.Close();
        }

        private void FormDravonix_FormClosed(object sender, FormClosedEventArgs e)
        {
            // As an MDI child the form only clears the parent's childFormNumber reference;
            // standalone, the whole process is killed, which also ends any running background
            // worker.
            if (this.MdiParent != null)
                ((FormIDEMDIParent)this.MdiParent).childFormNumber = null;
            else
            {
                Process thisProc = Process.GetCurrentProcess();
                thisProc.Kill();
            }
        }
        //Properties
        public Boolean IsDebugMode
        {
            get { return mIsDebugMode; }
            set { mIsDebugMode = value; }
        }

        //Functions
        public void ActivateANSIDecoder()
        {
            // The thread is not marked as a background thread, so it keeps the process alive until
            // it is aborted or the process is killed.
            mTerminalthread = new Thread(delegate() { PollMessage(); });
            mTerminalthread.Start();
        }

        /// <summary>
        /// Writes one line "&lt;current time&gt; :&lt;message&gt;\r" and flushes at once, so the
        /// file already holds every line if the process is killed later.
        /// </summary>
        public static void Log(String logMessage, System.IO.TextWriter w)

        {
            w.WriteLine(DateTime.Now.ToString() + " :{0}\r", logMessage);
            w.Flush();
        }

        /// <summary>
        /// Maps the library's per-action percentage to an overall bar: overall = (ipg +
        /// IndexOfCurrentAction*100) / CountOfActions with integer division. For example, with 4
        /// actions and the second one (index 1) at 50 %, (50 + 100) / 4 = 37.
        /// </summary>
        private void CallBackFlashWrite(int ipg, string msg)
        {
            // Guards the division above when no action was counted.
            if (ArgObj.CountOfActions == 0) ArgObj.CountOfActions = 1;
            // Values above 100, which happen when more actions report than were counted, are
            // clamped to 100.
            if (((ipg + ArgObj.IndexOfCurrentAction * 100)/ArgObj.CountOfActions) <= 100)
                dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = ((ipg + ArgObj.IndexOfCurrentAction * 100) / ArgObj.CountOfActions));
           else
                dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = 100);
           // A report of exactly 100 closes the current action, so the next action's percentages
           // start from the next hundred.
           if (ipg == 100) ArgObj.IndexOfCurrentAction++;
            dgvStatus.InvokeIfNeeded(() => dgvStatus.Rows[0].Cells[0].Value = msg);
            // The row being programmed (ArgObj.Index) shows the raw per-action percentage in its
            // own status cell.
            if (dgvInformation.RowCount != 0)
                dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[ArgObj.Index].Cells["ColStatus"].Value = ipg);
        }

        /// <summary>
        /// Receives every native log line; a null message is treated as a request to clear the log
        /// box, and anything else goes to serialinterface.AddString and the log file.
        /// </summary>
        private void CallBackPrintLogDll(IntPtr priv, String file, int line, String function, String msg)
        {
            if (msg == null)
            {
                rtbLog.InvokeIfNeeded(() => rtbLog.Clear());
                return;
            }
            // Same pair of writes as DisplayStatus at DebugSave level.
            serialinterface.AddString(msg);
            Log(msg, mErrorReport);
        }

        /// <summary>
        /// Does nothing unless update is true; it then clears the log box and sets the library's
        /// verbosity to 0.
        /// </summary>
        private void InitOutLog(Boolean update)
        {
            if (update)
            {
                rtbLog.Clear();
                string command = "set verbose 0";
                ParseCommand(command.Length, command);
            }

        }

        /// <summary>
        /// The switch in DisplayStatus matches exact values only: 0x03 has its own case that does
        /// everything 0x01 and 0x02 do plus the status cell, and any other value, Default included,
        /// does nothing.
        /// </summary>
        public enum LogLevels
        {
            DebugSave = 0x01,
            Progress = 0x02,
            Progress_Info_DebugSave = 0x03,
            User = 0x04,
            Default = 0xff
        }

        /// <summary>
        /// Single output path for status: the message can go to the serial text buffer, the log
        /// file, the progress cell and the status cell depending on the level, and value is used
        /// only for progress. UI writes go through InvokeIfNeeded, so workers can call this.
        /// </summary>
        private void DisplayStatus(int value, string msg, LogLevels levels)
        {
            switch (levels)
            {
                // Log-only level: the message reaches the text buffer and the file but no grid
                // cell.
                case LogLevels.DebugSave:
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                // Sets the bar and forces a repaint; callers pass value 0 with an empty message to
                // reset it.
                case LogLevels.Progress:
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = value);
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Update());
                    break;
                // Progress, status line, text buffer and file all in one call.
                case LogLevels.Progress_Info_DebugSave:
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Rows[0].Cells[0].Value = value);
                    dgvProgress.InvokeIfNeeded(() => dgvProgress.Update());
                    dgvStatus.InvokeIfNeeded(() => dgvStatus.Rows[0].Cells[0].Value = msg);
                    dgvStatus.InvokeIfNeeded(() => dgvStatus.Update());
                    serialinterface.AddString(msg);
                    Log(msg, mErrorReport);
                    break;
                // User-facing text: status cell, text buffer and file, with the progress bar left
                // untouched.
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
        /// The download helpers return OK or WebException; other failures are thrown as wrapped
        /// exceptions instead of being returned as the remaining codes.
        /// </summary>
        public enum DownloadErrors
        {
            OK = 0x00,
            FileNotFoundException,
            ArgumentOutOfRangeException,
            WebException,
            Exception = 0xff
        }

        /// <summary>
        /// Downloads one file into DefaultXmlPath. option "deviceDB" fetches WebServerAddr +
        /// DeviceXmlName directly; any other option becomes the query string of GetXml.aspx, so
        /// "U=x&amp;C=M" requests ".../GetXml.aspx?U=x&amp;C=M" and "" requests ".../GetXml.aspx?".
        /// </summary>
        private FormDravonix.DownloadErrors DownloadFilefromSelrerex(String filename, String option)
        {
            string localFilePath = mConfig.DefaultXmlPath + filename;
            try
            {
                // Create a new file, or overwrite the existing file.
                if (System.IO.File.Exists(localFilePath) == true)
                {
                    // The old copy is removed first because FileMode.CreateNew throws when the
                    // file exists.
                    System.IO.File.Delete(localFilePath);
                }
                // The file is created before the request is sent, so a failed request leaves an
                // empty or partial file at this path.
                DisplayStatus(0, string.Format("Downloading {0} from server....", filename), LogLevels.User);
                using (FileStream fs = new FileStream(localFilePath, FileMode.CreateNew))
                {
                    BinaryWriter writer = new BinaryWriter(fs);
                    HttpWebRequest req; 
                    // The device database has a fixed file name on the server; every other
                    // download goes through the query page.
                    if (option == "deviceDB")
                        req = (HttpWebRequest)
                        WebRequest.Create(mConfig.WebServerAddr + mConfig.DeviceXmlName);
                    else
                        req= (HttpWebRequest)
                        WebRequest.Create(mConfig.WebServerAddr + "GetXml.aspx?" + option);

                    // Timeout of 180000 ms, that is three minutes, for getting the response.
                    req.Timeout = 180000;
                    Stream stream = req.GetResponse().GetResponseStream();
                    byte[] buff = new byte[1024];
                    int c = 0;
                    // Copies the response in 1 KB chunks until Read returns 0.
                    while ((c = stream.Read(buff, 0, buff.Length)) > 0)
                    {
                        fs.Write(buff, 0, c);

                    }
                    fs.Close();
                    writer.Close();
                }

            }
            catch (WebException)
            {
                // Only web errors turn into a return code with a status message; anything else,
                // such as a file-system error, is rethrown below with this method's name as the
                // message.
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
        /// Fetches, in order, the package XML, the model XML or XMLs and the device XML, loading
        /// each one to log its /DOC date. The first non-OK download ends the method with that code,
        /// and IsExistXML is set only after all of them have succeeded.
        /// </summary>
        private FormDravonix.DownloadErrors DownloadDB()
        {
            DownloadErrors err;
            System.Xml.XmlDocument tempDoc = new System.Xml.XmlDocument();
            // Clearing the resolver stops the document from resolving external entities or DTDs
            // while loading.
            tempDoc.XmlResolver = null;
            DisplayStatus(0, "Download release information...\n\r", LogLevels.DebugSave);

            try
            {
                if (!Directory.Exists(mConfig.DefaultXmlPath)) Directory.CreateDirectory(mConfig.DefaultXmlPath);
                // The "Nup" product requests the package list with an empty query; every other
                // product asks for its own OEM with "U=<OEM>".
                if ((err = DownloadFilefromSelrerex(mConfig.PackageXmlName, (Text.Split(' ')[0] == "Nup") ? "":("U=" + serialinterface.OEM))) == DownloadErrors.OK)
                {
                    // Loading also checks that the downloaded file is well-formed XML; a parse
                    // error throws and is wrapped as "DownloadDB".
                    tempDoc.Load(mConfig.DefaultXmlPath + mConfig.PackageXmlName);
                    XPathNavigator nav = tempDoc.DocumentElement.CreateNavigator();
                    string msgDefinedDate = nav.Select("/DOC").Current.GetAttribute("date", "");
                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", msgDefinedDate), LogLevels.DebugSave);

                    // The product key chooses how many model files are needed.
                    switch (Text.Split(' ')[0])
                    {
                        // "Nup" downloads the model XML for its OEM and then four fixed per-OEM
                        // model files, which the detect worker later picks from by OEM.
                        case "Nup":
                            if ((err = DownloadFilefromSelrerex(mConfig.ModelXmlName, "U=" + serialinterface.OEM + "&C=M")) == DownloadErrors.OK)
                            {
                                tempDoc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
                                msgDefinedDate = tempDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                                DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", msgDefinedDate), LogLevels.DebugSave);
                            
                                if ((err = DownloadFilefromSelrerex(mConfig.MarsahllModelXmlName, "U=velvito&C=M")) == DownloadErrors.OK)
                                {
                                    tempDoc.Load(mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName);
                                    msgDefinedDate = tempDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", msgDefinedDate), LogLevels.DebugSave);
                                }
                                else return err;

                                if ((err = DownloadFilefromSelrerex(mConfig.RalrerioModelXmlName, "U=ralrerio&C=M")) == DownloadErrors.OK)
                                {
                                    tempDoc.Load(mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName);
                                    msgDefinedDate = tempDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");

                                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", msgDefinedDate), LogLevels.DebugSave);
                                }
                                else return err;

                                if ((err = DownloadFilefromSelrerex(mConfig.DravonixModelXmlName, "U=dravonix&C=M")) == DownloadErrors.OK)
                                {
                                    tempDoc.Load(mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName);
                                    msgDefinedDate = tempDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");

                                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", msgDefinedDate), LogLevels.DebugSave);
                                }
                                else return err;

                                if ((err = DownloadFilefromSelrerex(mConfig.IxrinoModelXmlName, "U=ixrino&C=M")) == DownloadErrors.OK)
                                {
                                    tempDoc.Load(mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName);
                                    msgDefinedDate = tempDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");

                                    DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", msgDefinedDate), LogLevels.DebugSave);
                                }
                                else return err;
                            }
                            else return err;
                            break;
                        // Any other product needs only its own model XML.
                        default:
                            if ((err = DownloadFilefromSelrerex(mConfig.ModelXmlName, "U=" + serialinterface.OEM + "&C=M")) == DownloadErrors.OK)
                            {
                                tempDoc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
                                msgDefinedDate = tempDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                                DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", msgDefinedDate), LogLevels.DebugSave);
                            }
                            else return err;
                            break;
                    }
                    
                    // The device database is fetched last, for every product.
                    if ((err = DownloadFilefromSelrerex(mConfig.DeviceXmlName, "deviceDB")) == DownloadErrors.OK)
                    {
                        tempDoc.Load(mConfig.DefaultXmlPath + mConfig.DeviceXmlName);
                        msgDefinedDate = tempDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
                        DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", msgDefinedDate), LogLevels.DebugSave);
                    }
                    else return err;
                }
                else return err;
            }
            catch (Exception e)
            {
                // Every failure other than a web error reaches the caller as an exception named
                // "DownloadDB".
                throw new Exception("DownloadDB",e);
            }
            DisplayStatus(0, "Release information is successfully downloaded.\n\r", LogLevels.User);
            // Marks the XML set as present; the property grid's "OEM" case clears this again.
            mConfig.IsExistXML = true;

            return DownloadErrors.OK;
        }

        /// <summary>
        /// Refreshes the model combo from the models that mConfig matches against the scanned
        /// chain; with state false it does nothing.
        /// </summary>
        private void UpdateModelList(Boolean state)
        {
            if (!state) return;

            // Each tap's IDCode is collected in tap-list order as the key for the model match.
            string[] arrayOfTapList = new string[serialinterface.JTAGTaps.Count];
            for (int i = 0; i < arrayOfTapList.Length; i++)
                arrayOfTapList[i] = serialinterface.JTAGTaps[i].IDCode;

            // Rebuilds mConfig.mModelList, which this loop and the detect worker's model lookup
            // both use.
            mConfig.CreateModelListByChain(arrayOfTapList);
            // The combo is cleared through InvokeIfNeeded because the detect completion path calls
            // this as well.
            if (comboBoxModelList.Items != null) comboBoxModelList.InvokeIfNeeded(() => comboBoxModelList.Items.Clear());

            int order = 0;
            if (state) DisplayStatus(0, "Updating model list\n\r", LogLevels.DebugSave);
            // With an empty model list the combo stays empty and ModelName is left as it was.
            foreach (string Modelname in mConfig.mModelList)
            {
                comboBoxModelList.InvokeIfNeeded(() => comboBoxModelList.Items.Add(Modelname));
                // Each model is logged with a two-digit index, for example "\t00:<model>",
                // "\t01:<model>".
                if (state) DisplayStatus(0, string.Format("\t{0:D2}:{1}\n\r", order++, Modelname), LogLevels.DebugSave);
                // Unless the model was just changed by the user or set by detection, any previous
                // selection is cleared whenever at least one model is listed.
                if (!mConfig.IsModelChanged) serialinterface.ModelName = null;
            }
        }

        /// <summary>
        /// Clears all grid rows from any thread.
        /// </summary>
        private void ClearFileListTable()
        {
            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows.Clear());
        }


        /// <summary>
        /// Shows or hides the detail columns; true shows five of them, while false hides four plus
        /// ColTapPosition and leaves ColDetect as it is. It touches the grid directly, so it must
        /// run on the UI thread.
        /// </summary>
        private void InitializeTable(Boolean state)
        {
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
        /// Adds hand-picked image files both to the selected model's package file list (flagged
        /// update) and to the grid; it needs a selected model first.
        /// </summary>
        private void AddFiles(OpenFileDialog dlg)
        {
            int count = 0;
            // Without a model there is no package list to add to, so the user is asked to pick
            // one.
            if (serialinterface.ModelName == null)
            {
                MessageBox.Show("Select model manually from the list.");
                return;
            }
            // The package is looked up by the current model name in mConfig.mPackageList.
            PackagesInfo packageInfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

            foreach (string filename in dlg.FileNames)
            {

                FileXmlInfo flist = new FileXmlInfo();
                flist.name = filename;
                flist.update = true;
                // Every chosen file goes into the package list, while only names containing a dot
                // get a grid row, so the two lists can differ in length here.
                packageInfo.FileList.Add(flist);
                string[] strfilename = filename.Split('.');
                // The last dot-separated part is the extension; "a.b.bin" gives "bin".
                if (strfilename.Count() >= 2)
                {
                    string chipname;
                    if (strfilename[strfilename.Count() - 1].CompareTo("xsvf") == 0) chipname = "None";
                    else chipname = "None";
                    string ext = strfilename[strfilename.Count() - 1];
                    // Row values in column order: status 0, file, chip, type, result "ready",
                    // detected "Unknown", latest "Unknown", full path as remark, tap position 0,
                    // checked true.
                    dgvInformation.Rows.Add(0, filename, chipname, ext, "ready", "Unknown", "Unknown", filename, 0, true);
                    count++;
                }
            }
        }

        /// <summary>
        /// Adds one grid row for an image file and returns false only when the file does not exist;
        /// a name without an extension adds no row but still returns true.
        /// </summary>
        private Boolean AddFiles(string strfilenames, string chipname, string detectedversion, string latestversion, string tapposition, Boolean isUpdate)
        {
            string ext;
            int count = 0;
            if (!File.Exists(strfilenames)) return false;
                // ColFile gets just the last backslash segment, while ColRemark keeps the full
                // path that the program worker later opens.
                string[] name = strfilenames.Split('\\');
                string[] ext_filename = name[name.Count() - 1].Split('.');
                // For "C:\pkg\a.b.bin" the name is "a.b.bin" and the type is "bin".
                if (ext_filename.Count() > 1)
                {
                    ext = ext_filename[ext_filename.Count() - 1];
                    dgvInformation.Rows.Add(0, name[name.Count() - 1], chipname, ext, "ready", detectedversion, latestversion, strfilenames, tapposition, isUpdate);
                    // The new row's progress cell shows "Wait.." until programming reaches it.
                    if (dgvInformation.Rows.Count > 0) ((DataGridViewProgressbarCell)dgvInformation.Rows[dgvInformation.Rows.Count - 1].Cells["ColStatus"]).DrawText = "Wait..";
                    count++;
                }
            
            return true;
        }
        /// <summary>
        /// Is locked or not 
        /// </summary>
        /// <param name="state">TRUE : un-lock, FALSE : lock</param>
        private void ActivateControl(Boolean state)
        {
            if (state)
            {
                bttnUpdate.InvokeIfNeeded(() => bttnUpdate.Enabled = true);
                radioButtonBeta.InvokeIfNeeded(() => radioButtonBeta.Enabled = true);
                radioButtonRC.InvokeIfNeeded(() => radioButtonRC.Enabled = true);
                radioButtonRTM.InvokeIfNeeded(() => radioButtonRTM.Enabled = true);
                // Row deletion is allowed while locked and turned off when unlocked, the opposite
                // of the other controls.
                dgvInformation.InvokeIfNeeded(() => dgvInformation.AllowUserToDeleteRows = false);
                // IsRun also drives the spinning icon in timerForIcon_Tick.
                IsRun = false;
            }
            else
            {
                bttnUpdate.InvokeIfNeeded(() => bttnUpdate.Enabled = false);
                radioButtonBeta.InvokeIfNeeded(() => radioButtonBeta.Enabled = false);
                radioButtonRC.InvokeIfNeeded(() => radioButtonRC.Enabled = false);
                radioButtonRTM.InvokeIfNeeded(() => radioButtonRTM.Enabled = false);
                // Locking marks a run as in progress, so the timer starts rotating the icon.
                dgvInformation.InvokeIfNeeded(() => dgvInformation.AllowUserToDeleteRows = true);
                IsRun = true;
            }
        }

        /// <summary>
        /// Results of QueryModel: DETECTError means no model was detected although candidate models
        /// exist; DBException covers every lookup failure and an empty model list.
        /// </summary>
        public enum QueryErrors
        {
            OK = 0x00,
            DBException,
            DETECTError,
            MANUAL_OK
        }

        /// <summary>
        /// Writes the result text to a row and, only in Auto mode, updates its version, colour and
        /// progress cells from the matching package file.
        /// </summary>
        private void RefreshdgvInformation(Int32 row, string result, FormDravonix.ArgumentObj argObj)
        {
            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColResult"].Value = result);
            // Manual rows may have no entry in the package list, so everything after this is
            // skipped for them.
            if (argObj.modes != UpdateOptions.Auto) return;

            // Its return value is not used; only the call itself is made.
            serialinterface.GetDeviceInfo();
            PackagesInfo packageInfo = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

            // The result string chooses what is shown; any value other than the three named ones,
            // such as the "" passed by ProgramAuto, falls to the default branch.
            switch (result)
            {
                // Files are matched by their last path segment against ColFile, so every package
                // file with the same name updates this row.
                case "Updating":
                    foreach (FileXmlInfo tempfile in packageInfo.FileList)
                    {
                        string[] filename = tempfile.name.Split('\\');
                        if (filename[filename.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColDetect"].Value =  tempfile.DetectedVersion.ToString() == "0.0.0.0" ? "Unknown" : tempfile.DetectedVersion.ToString());
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Selected = true);
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.DeepSkyBlue);
                        }
                    }
                    break;
                // On success the row shows the updated version, resets its bar and draws "OK".
                case "Completed":
                    foreach (FileXmlInfo tempfile in packageInfo.FileList)
                    {
                        string[] filename = tempfile.name.Split('\\');
                        if (filename[filename.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString());
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black);
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColStatus"].Value = 0);
                            dgvInformation.InvokeIfNeeded(() => ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells["ColStatus"]).DrawText = "OK");
                            // The last completed or failed file's updated version is also recorded
                            // on serialinterface.
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }
                    }
                    break;
                // Same cells as Completed, but the bar draws "FAIL".
                case "Failed":
                    foreach (FileXmlInfo tempfile in packageInfo.FileList)
                    {
                        string[] filename = tempfile.name.Split('\\');
                        if (filename[filename.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString());
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black);
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColStatus"].Value = 0);
                            dgvInformation.InvokeIfNeeded(() => ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells["ColStatus"]).DrawText = "FAIL");
                            serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
                        }
                    }
                    break;
                // Default branch: the detected version goes into ColLatest and the bar draws "OK",
                // as used when no update was needed.
                default:
                    foreach (FileXmlInfo tempfile in packageInfo.FileList)
                    {
                        string[] filename = tempfile.name.Split('\\');
                        if (filename[filename.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString())
                        {
                            // The detected version, not the update version, is what fills the
                            // latest column here.
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.DetectedVersion.ToString());
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black);
                            dgvInformation.InvokeIfNeeded(() => dgvInformation.Rows[row].Cells["ColStatus"].Value = 0);
                            dgvInformation.InvokeIfNeeded(() => ((DataGridViewProgressbarCell)dgvInformation.Rows[row].Cells["ColStatus"]).DrawText = "OK");
                        }
                    }
                    break;
            }
            // One repaint after all the cell writes.
            dgvInformation.InvokeIfNeeded(() => dgvInformation.Refresh());
        }

        /// <summary>
        /// Starts an asynchronous download of the archive from WebServerAddr + "/OCU/" + filename
        /// into DefaultXmlPath and returns at once.
        /// </summary>
        private bool DownloadPackages(string filename)
        {
            bool state = true;

            // A new WebClient per call, with the two handlers below attached before the download
            // starts.
            System.Net.WebClient ReqServer = new System.Net.WebClient();

            if (!Directory.Exists(mConfig.DefaultXmlPath)) Directory.CreateDirectory(mConfig.DefaultXmlPath);
            string localFilePath = mConfig.DefaultXmlPath + filename;

            DisplayStatus(0, string.Format("Request to download {0}\n\r", filename), LogLevels.User);
            DisplayStatus(0, string.Format("Save as {0}\n\r", localFilePath), LogLevels.DebugSave);

                
            ReqServer.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
            ReqServer.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
            // The method returns before the transfer ends, so its return value does not report the
            // download's outcome; webClient_DownloadFileCompleted carries the flow on.
            ReqServer.DownloadFileAsync(new Uri(mConfig.WebServerAddr + "/OCU/" + filename), localFilePath);
                    
            return state;
        }

        /// <summary>
        /// Feeds the transfer percentage straight to the progress bar.
        /// </summary>
        public void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DisplayStatus(e.ProgressPercentage, "", LogLevels.Progress);
        }


        /// <summary>
        /// Continues the update after an archive download: on success it checks the file and starts
        /// the extraction worker with ArgObj.
        /// </summary>
        public void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // On failure isFinished lets the timer reset the UI, or move on if grid rows remain.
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

            // The archive name is recomputed through GetPackageName, which queries the device
            // again and must give the same name that was downloaded.
            if (!System.IO.File.Exists(mConfig.DefaultXmlPath + GetPackageName()))
            {
                DisplayStatus(0, string.Format("ERROR : File not found {0}\n\r", (mConfig.DefaultXmlPath + GetPackageName())), LogLevels.User);
                return;
            }

            DisplayStatus(0, string.Format("Package file: {0} downloaded.....OK\n\r", GetPackageName()), LogLevels.DebugSave);
            // The extraction worker verifies and unpacks the archive; its completion handler then
            // fills the grid and starts programming.
            backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
        }



        /// <summary>
        /// Checks, in order, the package list, the selected model and that model's device list; the
        /// first lookup that returns a message gives DBException.
        /// </summary>
        private QueryErrors QueryModel()
        {
            string Message = null;
            // A non-null return is an error message; null means success.
            Message = mConfig.GetPackageInfo();
            if (Message != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", Message), LogLevels.DebugSave);
                return QueryErrors.DBException;
            }

            // Without a model there is nothing further to look up: an empty model list means the
            // database has nothing for this chain (DBException), otherwise the user can still pick
            // a model (DETECTError).
            if (serialinterface.ModelName != null)
            {
                Message = mConfig.GetModelInfo(serialinterface.ModelName);
                if (Message != null)
                {
                    DisplayStatus(0, string.Format("{0}\n\r", Message), LogLevels.User);
                    return QueryErrors.DBException;
                }
            }
            else
            {
                // DBException here stops the run with "Not available model" in the detect
                // completion handler.
                if (mConfig.mModelList.Count == 0) return QueryErrors.DBException;
                return QueryErrors.DETECTError;
            }

            // The model's device information is loaded last, once the model is known.
            Message = mConfig.GetModelDeviceInfo();
            if (Message != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", Message), LogLevels.User);
                return QueryErrors.DBException;
            }


            return QueryErrors.OK;
        }

        /// <summary>
        /// Same three-step lookup as QueryModel, reduced to true when every step succeeds.
        /// </summary>
        private Boolean VerifyResult()
        {
            //Comparison of detected and updated result

            string Message = null;
            Message = mConfig.GetPackageInfo();
            if (Message != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", Message), LogLevels.DebugSave);
                return false;
            }

            if (serialinterface.ModelName != null)
            {
                Message = mConfig.GetModelInfo(serialinterface.ModelName);
                if (Message != null)
                {
                    DisplayStatus(0, string.Format("{0}\n\r", Message), LogLevels.User);
                    return false;
                }
            }
            else
                return false;

            Message = mConfig.GetModelDeviceInfo();
            if (Message != null)
            {
                DisplayStatus(0, string.Format("{0}\n\r", Message), LogLevels.User);
                return false;
            }


            return true;
        }
        /// <summary>
        /// Records whether the selection really changed (read by UpdateModelList), sets the baud
        /// rate for the model, reloads the version list and clears the stored file list of the
        /// chosen model's package.
        /// </summary>
        private void comboBoxModelList_SelectedIndexChanged(object sender, EventArgs e)
        {
            
            // IsModelChanged is true only when the new selection differs from the current
            // ModelName.
            if (serialinterface.ModelName != (string)comboBoxModelList.SelectedItem)
            {
                serialinterface.ModelName = (string)comboBoxModelList.SelectedItem;
                mConfig.IsModelChanged = true;
            }
            else
                mConfig.IsModelChanged = false;

            // "BCI-SE1" uses 38400 baud; every other model uses 115200.
            switch (serialinterface.ModelName)
            {
                case "BCI-SE1":
                    serialinterface.BaudRate = 38400;
                    break;
                default:
                    serialinterface.BaudRate = 115200;
                    break;
            }
            // In manual mode this downloads the release XML for the new model and fills the
            // version combo.
            UpdateVersionList();
            // Empties the package's file list so the next extraction starts from a fresh list; a
            // model with no package entry is skipped.
            PackagesInfo temp = (PackagesInfo)mConfig.mPackageList[comboBoxModelList.SelectedItem];
            if (temp != null)
                temp.FileList.Clear();
        }

        /// <summary>
        /// Returns the archive name of the current model's package, or null with a user message
        /// when no model is selected or no package exists for it.
        /// </summary>
        private string GetPackageName()
        {
            string filename = null;
            try
            {
                // Device information is queried before the lookup; its result is not used here.
                serialinterface.GetDeviceInfo();
                if (serialinterface.ModelName != null)
                {
                    PackagesInfo packages = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                    if (packages == null)
                    {
                        DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
                        return filename;
                    }
                    // Every iteration assigns the same package name, so the result is that name
                    // when the file list has at least one entry and null when the list is empty.
                    foreach (FileXmlInfo temp in packages.FileList)
                        filename = packages.Package.name;
                }
                else
                {
                    DisplayStatus(0, "Select model manually\n\r", LogLevels.User);
                    return filename;
                }
            }
            catch (Exception e)
            {
                // Any failure surfaces as "GetPackageName Error" with the cause inside.
                throw new Exception("GetPackageName Error", e);
            }
            return filename;
        }


        /// <summary>
        /// Fills the grid from the current package and points each tap at its image file. It
        /// returns false as soon as an image file is missing, and every caller then treats the
        /// package as corrupt.
        /// </summary>
        private bool CheckUpdate(FormDravonix.ArgumentObj argObj)
        {
            bool result = true;
            // DeviceList holds the versions read from the device, which the Diag branch compares
            // against the package.
            ArrayList DeviceList = serialinterface.GetDeviceInfo();
            PackagesInfo packages = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];


            // Manual selection adds only files that always need updating; Diag selection adds each
            // package file that matches a detected device.
            switch (argObj.modelSelections)
            {
                // This case name is spelled "ManualSelction" in the enum.
                case ArgumentObj.ModelSelections.ManualSelction:
                    if (packages != null)
                    {
                        foreach (FileXmlInfo temp in packages.FileList)
                        {
                            // Passing null asks for the comparison without a detected version;
                            // only ALWAYSUPDATE files get a grid row.
                            if (temp.CompareVesion(null) == FileXmlInfo.Difference.ALWAYSUPDATE)
                            {
                                string filename = temp.name;
                                string chipname = temp.devid.Split('_')[0];
                                // The grid's tap position is order - 1: a package order of 1 shows
                                // tap "0", and an order of 0 shows "-1".
                                result = AddFiles(filename, chipname, "Unknown", temp.LatestVersion.ToString(), (temp.order - 1).ToString(), true);
                            }

                            // result keeps the outcome of the last AddFiles call, so a file that
                            // was not added is judged by the previous file's result.
                            if (!result)
                            {
                                DisplayStatus(0, string.Format("Error: {0} is not found.\n\r", temp.name), LogLevels.User);
                                break;
                            }
                            else
                            {
                                // The tap index is order - 1, with order 0 mapped to tap 0 instead
                                // of -1.
                                if (temp.order > 0) serialinterface.jtagtaps[temp.order - 1].ImageFile = temp.name;
                                else serialinterface.jtagtaps[temp.order].ImageFile = temp.name;
                            }

                        }
                    }
                    break;
                // Device and package entries are matched by exact devid; a package file with no
                // detected device gets no row.
                case ArgumentObj.ModelSelections.DiagSelection:
                    if (packages != null)
                    {
                        // Each matching pair records the detected version first, so the row shows
                        // both detected and latest versions and its update flag.
                        foreach (FileXmlInfo xmlfile in packages.FileList)
                        {
                            foreach (DeviceInfo devicefile in DeviceList)
                                if (xmlfile.devid == devicefile.ID)
                                {
                                    // Compares with the detected version; this sets the file's
                                    // DetectedVersion and update flag, which the next lines read.
                                    xmlfile.CompareVesion(devicefile.Version);
                                    string filename = xmlfile.name;
                                    string chipname = xmlfile.devid.Split('_')[0];
                                    // The update flag becomes the row's checkbox, so files already
                                    // up to date are added unchecked.
                                    result = AddFiles(filename, chipname, xmlfile.DetectedVersion.ToString(), xmlfile.LatestVersion.ToString(), (xmlfile.order - 1).ToString(), xmlfile.update);
                                    if (!result)
                                    {
                                        DisplayStatus(0, string.Format("Error: {0} is not found.\n\r", xmlfile.name), LogLevels.User);
                                        break;
                                    }
                                    else
                                    {
                                        // Same order-to-tap mapping as in the manual branch.
                                        if (xmlfile.order > 0) serialinterface.jtagtaps[xmlfile.order - 1].ImageFile = xmlfile.name;
                                        else serialinterface.jtagtaps[xmlfile.order].ImageFile = xmlfile.name;
                                    }
                                }
                            // The inner break only leaves the device loop; this one stops the
                            // package loop after a missing file.
                            if (!result) break;
                        }
                    }

                    break;
            }
            
            // Shows the new ImageFile values on the taps.
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            
            return result;
        }
        private void RefreshPropertyGrid(Boolean state)
        {
            if (state) propertyGridNup.Refresh();
        }

        /// <summary>
        /// Returns the package entry whose full path equals filename, only in Auto mode; manual
        /// runs and unmatched names get null.
        /// </summary>
        private FileXmlInfo GetFileinfo(string filename,FormDravonix.ArgumentObj argObj)
        {
            // Manual rows may not belong to the package list, so no lookup is made for them.
            if (argObj.modes != UpdateOptions.Auto) return null;

            PackagesInfo packages = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            foreach (FileXmlInfo temp in packages.FileList)
                if (filename == temp.name) return temp;
            return null;
        }

        /// <summary>
        /// Drives the row-by-row programming loop. Each time isFinished is set, the tick either
        /// programs the next row or, when no rows remain, resets the selection and controls; it
        /// then clears the flag so each completion is handled once.
        /// </summary>
        public void timerForIcon_Tick(object sender, EventArgs e)
        {
            // While a run is active the icon image is turned 90 degrees per tick.
            if (IsRun) 
            {
                label1.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                label1.Invalidate();
            }

            // isFinished is set by both success and failure paths, so the next row is started
            // whether or not the last one succeeded.
            if (ArgObj.isFinished)
            {
                // ProgramAuto's cancel path and the corruption path set Index to the row count to
                // force the reset branch below.
                if (ArgObj.Index < dgvInformation.Rows.Count)
                {
                    ProgramNextTarget(); //There are target ip's
                }
                else
                {
                    // Reset for the next run: the index and model are cleared and the model,
                    // version and manual controls are unlocked and emptied.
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

                // Cleared even when ProgramNextTarget returned early because the worker was still
                // busy; the worker's completion handler then sets it again.
                ArgObj.isFinished = false;
            }
        }

        /// <summary>
        /// Converts one string(ascii) to each string(hex),remove ESC string(Fix the hex value) 
        /// </summary>
        /// <param name="strData"></param>
        /// <returns></returns>
        public string str2hex(string strData)
        {
            string strResult = "";
            byte[] bytes = str2bytes(strData);
            foreach (byte b in bytes)
            {
                // The ESC byte itself is still written as "1b" on the next line.
                if (b == 0x1b) strResult = strResult + '\n';
                strResult += string.Format("{0:x2}", b);
            }
            return strResult;
        }


        /// <summary>
        /// Converts string to bytes
        /// </summary>
        /// <param name="byteData"></param>
        /// <returns></returns>
        public byte[] str2bytes(string byteData)
        {
            ASCIIEncoding encoding = new ASCIIEncoding();

            return Encoding.Default.GetBytes(byteData);
        }


        /// <summary>
        /// Display Log of text
        /// </summary>
        /// <param name="charset"></param>
        public void TerminalMessage(ArrayList charset)
        {
            foreach (ANSIChar temp in charset)
            {
                // A clear-screen flag empties the box before this character is handled.
                if (temp.clearscreen)
                    rtbLog.InvokeIfNeeded(() => rtbLog.Clear());

                // Backspace (0x08) removes the last character instead of being printed.
                if (temp.character == 0x08)
                {
                    rtbLog.InvokeIfNeeded(() =>
                    {
                        if (rtbLog.TextLength > 0)
                        {
                            // The box is read-only, so it is opened briefly to let the selected
                            // character be replaced with nothing.
                            rtbLog.ReadOnly = false;
                            rtbLog.Select(rtbLog.TextLength - 1, 1);
                            rtbLog.SelectedText = "";
                            rtbLog.ReadOnly = true;
                        }
                    });
                    continue;
                }
                // BackColor applies to the whole control, so each character's background colour
                // recolours the entire box.
                rtbLog.InvokeIfNeeded(() => rtbLog.BackColor = temp.backgroundcolor);
                // Selection colour set at the end of the text colours the character appended next.
                rtbLog.InvokeIfNeeded(() => rtbLog.SelectionColor = temp.fontcolor);
                rtbLog.InvokeIfNeeded(() => rtbLog.AppendText(((char)temp.character).ToString()));
            }
        }

        /// <summary>
        /// Terminal loop on mTerminalthread: parse whatever the serial interface has buffered,
        /// render any decoded characters, then sleep about 10 ms.
        /// </summary>
        public void PollMessage()
        {
            // The loop has no exit; it ends only when the thread is aborted or the process is
            // killed.
            while (true)
            {
                serialinterface.ParseBuffer();
                ArrayList ArrCharset = new ArrayList();
                ArrCharset = serialinterface.GetResult();
                if (ArrCharset != null && ArrCharset.Count > 0)
                {
                    TerminalMessage(ArrCharset);
                }
                // The pause keeps the loop from spinning a core while no serial data arrives.
                Thread.Sleep(10);
            }

        }
        /// <summary>
        /// Sets rtbLog's tab width in characters; EM_SETTABSTOPS counts in dialog units with 4 per
        /// average character, so 8 characters become 32 units.
        /// </summary>
        public void SetTabSize(int space)
        {
            // A single entry gives evenly spaced stops at that interval.
            var rParam = new Int32[] { space * 4 };

            // Reading rtbLog.Handle creates the window if needed, so the message reaches a real
            // control.
            SendMessage(rtbLog.Handle, EM_SETTABSTOPS, rParam.Length, rParam);

        }

        /// <summary>
        /// Reports whether the machine has an internet connection, with flags in Description;
        /// bttnUpdate_Click and checkBoxManual_CheckedChanged check it before downloading anything.
        /// </summary>
        [DllImport("wininet.dll")]
        private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

        /// <summary>
        /// Starts an automatic update: resets output, refreshes the XML databases when online,
        /// reattaches the chain, refreshes the model list and hands detection to
        /// backgroundWorker_Detect.
        /// </summary>
        private void bttnUpdate_Click(object sender, EventArgs e)
        {
            // The OEM is re-derived from the title in case the property grid changed it.
            serialinterface.SetOEM(Text.Split(' ')[0]);

            bttnUpdate.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            // A Progress call with value 0 and an empty message resets the bar.
            DisplayStatus(0, "", LogLevels.Progress);

            try
            {
                int Description;
                // The manual checkbox chooses ManualSelction; otherwise the model is detected
                // (DiagSelection).
                ArgObj.modelSelections = (checkBoxManual.Checked) ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
                // Passes the previous FirstIssued value, so the first click keeps the log and
                // later clicks clear it.
                InitOutLog(FirstIssued);
                FirstIssued = true;
                // The model combo is shown as a single space until detection fills it.
                comboBoxModelList.Text = " ";
                mConfig.IsExistXmlDB();
                ClearFileListTable();

                // Online runs refresh the XML databases; offline runs fall back to local files.
                bool state = InternetGetConnectedState(out Description, 0);

                if (state)
                {
                    // A failed database download ends the run, and isFinished lets the timer reset
                    // the controls.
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
                    // Offline: the warning shows the connection flags in hex, and IsLocalUpdate
                    // makes the extraction worker skip verify and extract and makes detect
                    // completion use the local archive.
                    DisplayStatus(0, string.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", Description), LogLevels.User);
                    mConfig.IsLocalUpdate = true;
                }

                // Detaching first forces a full rescan even when a chain is already attached.
                if (IsAttached) DetachChain();
                if (!IsAttached) { AttachChain(); }

                // The run cannot continue without a chain; isFinished hands control back to the
                // timer.
                if (!IsAttached) 
                { 
                    ArgObj.isFinished = true; 
                    this.Cursor = Cursors.Default; 
                    return;
                }
                propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
                // The model list is filled from the chain only for automatic detection.
                UpdateModelList(!checkBoxManual.Checked);
                UpdateVersionList();

                // The manual checkbox is locked until detection finishes.
                checkBoxManual.Enabled = false; //It will be enabled when detect event is completed.
                comboBoxVersion.Enabled = false;
                comboBoxModelList.Enabled = false;
                // When a detection is already running, the click ends here with the combos left
                // disabled.
                if (backgroundWorker_Detect.IsBusy) return;
                backgroundWorker_Detect.RunWorkerAsync(ArgObj);
            }
            catch (Exception ex)
            {
                // The full exception text goes to the log before the error dialogs.
                DisplayStatus(0, string.Format("{0}\n\r", ex.ToString()), LogLevels.DebugSave);
                this.Cursor = Cursors.Default;
                ReportErrors();
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// After a critical error, either closes the form or lets the user send the log through
        /// FormReport.
        /// </summary>
        public void ReportErrors()
        {
            // In local (offline) mode there is nowhere to send a report, so the form is closed.
            if (mConfig.IsLocalUpdate)
            {
                MessageBox.Show("Critical errors are occured. this program will be terminated.", ProductName, MessageBoxButtons.OK);
                this.Close();
            }

            // Answering No closes the form; Yes keeps it open and opens the report window.
            if (MessageBox.Show("Cirtical errors are occured. could you report this errors?", ProductName, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Error) == DialogResult.No)
            {
                this.Close();
                return;
            }

            // The log is flushed so the report window reads the full file, named by title as in
            // Load.
            mErrorReport.Flush();
            FormReport formReport = new FormReport(Text + ".log.txt");
            formReport.Show();
        }

        /// <summary>
        /// Named values for the archive tool's exit code, which VerifyZipfile casts directly; codes
        /// without a name print as numbers. UserStop is also returned when the package does not fit
        /// the model, and Unknown is assigned by the extraction worker for other codes.
        /// </summary>
        public enum ZipErrors
        {
            OK = 0x00,
            Warning,
            ErrorFatal,
            /// <summary>
            /// Gap values (3 to 6) have no name here.
            /// </summary>
            Command = 0x07,
            Memory = 0x08,
            /// <summary>
            /// 0x63 is 99.
            /// </summary>
            Unknown = 0x63,

            /// <summary>
            /// 0xff is 255.
            /// </summary>
            UserStop = 0xff
        }

        /// <summary>
        /// Tests the archive with nz.exe, reads each tested file name to fill the package's image
        /// paths and latest versions, and fails with UserStop if any package file got no version
        /// from the archive.
        /// </summary>
        private ZipErrors VerifyZipfile(string filename)
        {
            //Using 7-zip module
            DisplayStatus(0, string.Format("Verify {0}...", filename), LogLevels.User);
            Process p = new Process();
            // Output is redirected and read to the end before WaitForExit, so the child cannot
            // block on a full output pipe.
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;
            // The tool must sit next to the application executable.
            p.StartInfo.FileName = Application.StartupPath + "\\nz.exe";
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // "t" with the quoted archive path, for example t "<DefaultXmlPath><archive>".
            p.StartInfo.Arguments = "t \"" + mConfig.DefaultXmlPath + filename + "\"";
            p.Start();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            p.Refresh();
            // Fixed two-second pause after the tool has exited.
            System.Threading.Thread.Sleep(2000);

            // Splitting on both CR and LF leaves empty entries between them, which fail the
            // "Testing" check and are skipped.
            string[] Rows = output.Split(new char[] { '\r', '\n' });
            string[] outputFilename = new string[Rows.Length];


            int i = 0;
            // outputFilename is sized to the row count, but only its first i entries are filled.
            for (Int32 row = 0; row < Rows.Length; row++)
            {
                if (Rows[row].StartsWith("Testing"))
                {
                    // The file name is taken as the sixth space-separated token; without
                    // RemoveEmptyEntries, runs of spaces count as empty tokens, so the line layout
                    // must match exactly.
                    outputFilename[i] = Rows[row].Split(' ')[5];
                    i++;
                }
            }
            // The current model's package must exist; its file list is what gets filled.
            PackagesInfo s = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

            // Number of package file entries to match archive names against.
            Int32 numofN24 = s.FileList.Count;
            //Get latest version from file name
            for (Int32 i2 = 0; i2 < i; i2++)
            {
                // Archive names are read by dot position: part 2 is the device id and parts 4 to 7
                // are the version, so a name "a.b.MCU.x.1.2.3.4.bin" gives device str911fam46_cpu
                // and version 1.2.3.4.
                string[] filename_version = outputFilename[i2].Split('.');
                int idex = 0;
                for (idex = 0; idex < numofN24; idex++)
                {
                    // The token "MCU" stands for the main processor's device id used in the
                    // package list.
                    if (filename_version[2] == "MCU") filename_version[2] = "str911fam46_cpu";
                    // The first package entry with the same devid takes the archive path and
                    // version; Convert.ToByte throws on a non-number or a value above 255.
                    if (((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[idex]).devid == filename_version[2])
                    {
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[idex]).name = mConfig.DefaultXmlPath + outputFilename[i2];
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[idex]).LatestVersion.Major = Convert.ToByte(filename_version[4]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[idex]).LatestVersion.Minor = Convert.ToByte(filename_version[5]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[idex]).LatestVersion.Revision = Convert.ToByte(filename_version[6]);
                        ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[idex]).LatestVersion.Build = Convert.ToByte(filename_version[7]);
                        // Only one package entry is filled per archive file.
                        break;

                    }
                }
            }

            for (int idex = 0; idex < numofN24; idex++)
            {
                if (((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[idex]).LatestVersion.ToString() == "0.0.0.0")
                {
                    // The error text rebuilds a version from parts 3 to 6 of the archive's own
                    // file name.
                    string[] filename_version = filename.Split('.');
                    DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " " + filename_version[3] + "." + filename_version[4] + "." + filename_version[5] + "." + filename_version[6] +". Package is not compatible with the {0}\n\r", serialinterface.ModelName), LogLevels.User);
                    return ZipErrors.UserStop;
                }
            }
            DisplayStatus(0, string.Format("{0}\n\r", (ZipErrors)p.ExitCode), LogLevels.User);
            // Otherwise the tool's exit code decides the result.
            return (FormDravonix.ZipErrors)p.ExitCode;
        }

        /// <summary>
        /// Switches between the compact view (detail row height 0, MinimumSize) and the detail view
        /// (row height 168, MaximumSize); the button text names the view it will switch to.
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
        /// Kills the process at once, so FormClosing's callback removal, thread stop, detach and
        /// log close do not run.
        /// </summary>
        private void bttnExit_Click(object sender, EventArgs e)
        {
            Process p = Process.GetCurrentProcess();
            p.Kill();
        }

        /// <summary>
        /// The release option (BETA, RTM or RC) is sent as "R=" in the release query and appears in
        /// package error messages.
        /// </summary>
        private void radioButtonBeta_CheckedChanged(object sender, EventArgs e)
        {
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
        /// Opens the UART and JTAG, scans the chain, declares taps and targets in the library, and
        /// prepares any ip00cx chip; it returns the new IsAttached value.
        /// </summary>
        public Boolean AttachChain()
        {
            //Init debugger, targets

            ProgramErrors rvalue;
            string parameters;


            // No JTAG step is tried without the serial port.
            if (serialinterface.InitializeUART() != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
            {
                DisplayStatus(0, "Fail to open serial port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
                this.Cursor = Cursors.Default;
                // Assigns false and returns it in one expression.
                return IsAttached = false;
            }
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());

            DisplayStatus(0, "Serial COM port opened.\n\r", LogLevels.DebugSave);
            // The JTAG port is opened with the interface description from the configuration.
            if (serialinterface.InitializeJTAG(mConfig.GetInterfaceInfo().ToString()) != FTDI.FT_STATUS.FT_OK)
            {
                DisplayStatus(0, "Fail to open JTAG port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
                this.Cursor = Cursors.Default;
                return IsAttached = false;
            }

            // Taps and product info from any earlier scan are dropped before BuildTap refills
            // them.
            serialinterface.jtagtaps.Clear();
            serialinterface.ProductInfo.Clear();

            // The scan result stops attachment only on a connection failure; other errors fall
            // through to building the taps.
            parameters = "set tap scan";
            rvalue = ParseCommand(parameters.Length, parameters);
            if (rvalue == ProgramErrors.ERROR_JTAG_CONNECTION_FAIL)
            {
                MessageBox.Show("Please check service card connection, target power, etc.");
                DisplayStatus(0, "Please chheck service card connection, target power, etc.\n\r", LogLevels.User);
                return IsAttached = false;
            }

            // BuildTap must run before BuildTarget: it fills serialinterface.jtagtaps, which the
            // loop below reads.
            BuildTap(false);
            BuildTarget(false);

            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Update());

            // Each ip00cx on the chain is initialised, examined, halted and sent "set pll ip00cx";
            // the first failing command returns false.
            for (int i = 0; i < serialinterface.jtagtaps.Count; i++)
            {
                // The early returns in this loop leave IsAttached unchanged.
                if (serialinterface.jtagtaps[i].ChipName == "ip00cx")
                {
                    parameters = "set init";
                    if (ParseCommand(parameters.Length, parameters) != ProgramErrors.OK) return false;

                    parameters = "set examine";
                    if (ParseCommand(parameters.Length, parameters) != ProgramErrors.OK) return false;

                    //Halt MCU
                    parameters = "set halt 5 " + serialinterface.jtagtaps[i].ChipName + ".cpu";
                    if (ParseCommand(parameters.Length, parameters) != ProgramErrors.OK) return false;

                    //Unlock pll if the IP00Cx is set
                    parameters = "set pll ip00cx";
                    if (ParseCommand(parameters.Length, parameters) != ProgramErrors.OK) return false;
                }
            }

            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            DisplayStatus(0, "Get flash information from xml(device)...\n\r", LogLevels.DebugSave);

            // Assigns true and returns it.
            return IsAttached = true;
        }

        /// <summary>
        /// Closes the serial port, then releases flash, targets and taps and quits JTAG in the
        /// library, ignoring each result; it can be called when nothing is attached.
        /// </summary>
        public void DetachChain()
        {
            // Serial first, then the library releases in this order.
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

            // Cleared even if a release command failed, so the next attach starts from scratch.
            IsAttached = false;
        }

        public void DeactivateRS232()
        {

        }

        /// <summary>
        /// Turns the library's scan into serialinterface.jtagtaps and redeclares each tap in the
        /// library. It returns false on an empty chain or on an IDCODE the device database does not
        /// know, keeping the taps added up to that point.
        /// </summary>
        private Boolean BuildTap(Boolean isSilent)
        {
            UInt16 pos = 0;
            int det;


            // Number of taps found by "set tap scan".
            det = GetTapCount();

            // With no taps nothing is built, and the caller goes on to BuildTarget with an empty
            // list.
            if (det == 0) return false;
            if (!isSilent) DisplayStatus(0, "Information of chain...\n\r", LogLevels.DebugSave);

            // Walks scan positions from last to first; with 3 taps it reads positions 2, 1, 0.
            while (det > 0)
            {

                jtag_tap temp;
                // Native tap record for scan position det - 1.
                temp = jtag_tap.ptrTojtag_tap(GetTapbyPos(det - 1));

                // Device information is looked up by the tap's IDCODE; null means the database has
                // no entry.
                JTAGInfo _td = mConfig.GetDeviceInfo(temp.GetID());
                
                // An unknown device stops the build with the configuration's error text.
                if (_td == null)
                {
                    if (!isSilent) DisplayStatus(0, string.Format("{0}\n\r", mConfig.ExceptionError), LogLevels.DebugSave);
                    return false;
                }
                // Position counts up in walk order, so with 3 taps scan position 2 gets Position 0
                // and scan position 0 gets Position 2; the list index matches Position.
                _td.Position = pos++;
                det--;


                serialinterface.jtagtaps.Add(_td);

                if(_td!=null)
                {
                    // After the decrement det is the scan position, so with 3 taps the first
                    // command is "set tap rebuild 2 <chip> <tap> 0x01 0x01 <irlen> false true".
                    string parameters = "set tap rebuild " + det.ToString() + " " + _td.ChipName + " " + _td.TapName + " 0x01 0x01 " + _td.IRLength + " false true";
                    ParseCommand(parameters.Length, parameters);
                }

            }

            // Closes the redeclaration so the library uses the rebuilt chain.
            string command = "set tap rebuild complete";
            ParseCommand(command.Length, command);
            if (!isSilent) DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
            return true;
        }

        /// <summary>
        /// Declares a debug target and its flash banks in the library for every tap whose tap name
        /// is "cpu".
        /// </summary>
        private Boolean BuildTarget(Boolean isSilent)
        {
            Int32 det;

            det = GetTapCount();
        

            if (!isSilent) DisplayStatus(0, "Information of target...\n\r", LogLevels.DebugSave);
            
            // Walks the scan positions in the same last-to-first order as BuildTap.
            while (det > 0)
            {
                jtag_tap temp = jtag_tap.ptrTojtag_tap(GetTapbyPos(det - 1));
                det--;

                JTAGInfo _td = mConfig.GetDeviceInfo(temp.GetID());
                if (_td == null)
                {
                    if (!isSilent) DisplayStatus(0, string.Format("{0}\n\r", mConfig.ExceptionError), LogLevels.DebugSave);
                    return false;
                }
                // Only CPU taps get targets; FPGA taps are programmed without one.
                if (_td.TapName == "cpu")
                {
                    Target target = mConfig.GetTargetInfo(_td.ChipName);
                    // Built from the target's database entry: core, endianness, "<name>.cpu",
                    // name, working-area address and size.
                    string parameters = "set target " + target.core + " " + target.Endian + " " + target.name + ".cpu " + target.name + " " + target.Working_Area + " " + target.Sizeof_Working_Area;
                    ParseCommand(parameters.Length, parameters);
                    // flash0 is declared for every CPU target.
                    Flash flash = mConfig.GetFlashInfo(_td.ChipName, "flash0");
                    parameters = "set flash target " + flash.Name + "." + flash.Bank + " " + flash.FlashLoader + " " + flash.Base + " " + flash.Size + " " + flash.ChipWidth + " " + flash.BusWidth + " " + flash.Name + ".cpu";
                    ParseCommand(parameters.Length, parameters);
                    // Reset for each CPU tap, so the final value comes from the last CPU tap
                    // walked, which is the one with the lowest scan position.
                    mConfig.IsExistVersionMemory = false;
                    // str911fam46 also declares flash1, the bank that holds the version
                    // description.
                    if (target.name == "str911fam46")
                    {
                        Flash flash1 = mConfig.GetFlashInfo(_td.ChipName, "flash1");
                        parameters = "set flash target " + flash1.Name + "." + flash1.Bank + " " + flash1.FlashLoader + " " + flash1.Base + " " + flash1.Size + " " + flash1.ChipWidth + " " + flash1.BusWidth + " " + flash1.Name + ".cpu";
                        ParseCommand(parameters.Length, parameters);
                        mConfig.IsExistVersionMemory = true;
                    }
                }
            }
            if (!isSilent) DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);

            return true;
        }

        /// <summary>
        /// Counts the actions for the progress bar, asks for confirmation and starts programming
        /// the first row in Auto mode; when nothing needs updating it finishes at once.
        /// </summary>
        public void ProgramAuto(ArgumentObj argObj)
        {
            // Forced to true here, so a bit file always counts the four SPI-flash actions in Auto
            // mode.
            serialinterface.IsSPIFLASH = true;
            // ArgObj is reset directly; callers pass the same instance as argObj.
            ArgObj.CountOfActions = 0; //Initialize count of actions
            ArgObj.IndexOfCurrentAction = 0; //Initialize Index
            ArgObj.Index = 0;
            ArgObj.modes = UpdateOptions.Auto; //programming for Auto update
            PackagesInfo packages = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
            
            // Only files flagged update are counted.
            foreach (FileXmlInfo temp in packages.FileList)
            {
                if (temp.update)
                {
                    // One action per file, with bin adding one and bit adding four, so one bin and
                    // one bit file make (1+1) + (1+4) = 7 actions, the divisor in
                    // CallBackFlashWrite.
                    ArgObj.CountOfActions++;
                    if (temp.EXT == "bin") ArgObj.CountOfActions++;
                    // Nested if without braces: the else belongs to the inner IsSPIFLASH test.
                    if (temp.EXT == "bit") if(serialinterface.IsSPIFLASH) ArgObj.CountOfActions+=4; else ArgObj.CountOfActions++;
                }
            }
            // Nothing to update: each row is refreshed with an empty result, which shows its
            // detected version with "OK".
            if (ArgObj.CountOfActions == 0)
            {
                Int32 row = 0;
                
                // Rows are refreshed by position, one per package file, starting at row 0.
                foreach (FileXmlInfo temp in packages.FileList)
                {
                    RefreshdgvInformation(row, "", argObj);
                    row++;
                }
                DisplayStatus(0, "This version is already the most recent version. You don't need to update.\n\r", LogLevels.User);
                
                ActivateControl(true);
                ArgObj.isFinished = true;
                return;
            }
            else
            {
                // The icon stops spinning while the confirmation dialog is open.
                IsRun = false;
                // Cancel ends the run without programming anything.
                DialogResult answer = MessageBox.Show("Would you like to update?", "", MessageBoxButtons.OKCancel);
                ArgObj.isFinished = false;
                if (answer == DialogResult.Cancel)
                {
                    ActivateControl(true);
                    ArgObj.isFinished = true;
                    // Setting Index to the row count makes the timer take its reset branch instead
                    // of programming a row.
                    ArgObj.Index = (UInt16)dgvInformation.Rows.Count;
                    return;
                }
                IsRun = true;
                DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
                DisplayStatus(0, "", LogLevels.Progress);
                ActivateControl(false);
                // When a programming worker is still busy, the controls stay locked and nothing
                // new starts.
                if (backgroundWorker_Program.IsBusy) return;
                // Start time for the elapsed-time line written by the reboot worker.
                ReferenceStartTime = DateTime.Now;
                mConfig.IsContainedSTR9 = false;
                // Starts with row 0; each completion advances Index and the timer starts the next
                // row.
                backgroundWorker_Program.RunWorkerAsync(ArgObj);
            }
    }


    /// <summary>
    /// Empties the grid, dropping the matching first package entry with each row when a model is
    /// set, and then reattaches to rescan the chain.
    /// </summary>
    public void JTAGRescan()
    {
        if (dgvInformation.Rows.Count > 0)
        {
            // Rows and package entries are removed from the front one pair at a time, which
            // assumes both lists hold the same files in the same order.
            while (dgvInformation.Rows.Count > 0)
            {
                if (serialinterface.ModelName != null)
                {
                    PackagesInfo packages = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                    // The package must exist for the current model, or this lookup fails.
                    packages.FileList.RemoveAt(0);
                    dgvInformation.Rows.RemoveAt(0);
                }
                else
                {
                    dgvInformation.Rows.RemoveAt(0);
                }
            }
        }

        // Detach then attach forces a fresh scan.
        if (IsAttached) DetachChain();
        if (!IsAttached) AttachChain();

        propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
    }


    /// <summary>
    /// Lets the user pick image files; in auto mode they go into the grid and the package,
    /// otherwise they become the choices offered by the property grid's file list.
    /// </summary>
    public void Open()
    {
        OpenFileDialog dlg = new OpenFileDialog();
        dlg.Multiselect = true;
        // Filter for *.bin and *.xsvf images.
        dlg.Filter = "Image files (*.bin;*xsvf)|*.bin;*.xsvf";
        if (dlg.ShowDialog(this) == DialogResult.OK)
        {
            // Auto mode adds the files to the model's package through AddFiles.
            if (ProgarmAutoMode == true)
            {
                AddFiles(dlg);
                return;
            }
            // Every iteration assigns the same full list; the result is the selected file names.
            foreach (string temp in dlg.FileNames)
            {
                PropertyItemFileList.items = new string[dlg.FileNames.Length];
                PropertyItemFileList.items = dlg.FileNames;
            }
        }
    }

    private void dgvInformation_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
    {

    }


    /// <summary>
    /// Writes the version description file at ModelTempDescrptionPath: DESC_START, the model name,
    /// "Version: &lt;release&gt;.&lt;package note version&gt;", one "DEVID:&lt;order&gt;
    /// &lt;devid&gt; &lt;latest version&gt;" line per package file, DESC_END and a NUL byte.
    /// </summary>
    public void ProgramVersion()
    {
        Target target = mConfig.GetTargetInfo("str911fam46");
        Flash flash = mConfig.GetFlashInfo("str911fam46", "flash1");
        // Deleted first because CreateNew throws on an existing file.
        if (File.Exists(mConfig.ModelTempDescrptionPath))
        {
            File.Delete(mConfig.ModelTempDescrptionPath);
        }
        // Create a new file, or overwrite the existing file.
        FileStream fs = new FileStream(mConfig.ModelTempDescrptionPath, FileMode.CreateNew);
        BinaryWriter writer = new BinaryWriter(fs);
        string name = serialinterface.ModelName;
        string release = ((PackagesInfo)mConfig.mPackageList[name]).Package.release;
        string version = ((PackagesInfo)mConfig.mPackageList[name]).Note.version.ToString();
        // Lines end with "\n" only.
        string Description = "DESC_START\n"
                            + "Model Name: " + name + "\n"
                            + "Version: " + release + "." + version + "\n";

        int numtap = ((PackagesInfo)mConfig.mPackageList[name]).FileList.Count;
        for (int index = 0; index < numtap; index++)
        {
            Description += ("DEVID:" + Convert.ToString(((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[name]).FileList[index]).order) + " " + ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[name]).FileList[index]).devid + " " + ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[name]).FileList[index]).LatestVersion.ToString() + "\n");
        }
        // The trailing NUL ends the text for whatever reads the flash bank back.
        Description += "DESC_END\n\0";

        // Encoded with the system default code page, as in str2bytes.
        byte[] tBuffer = Encoding.Default.GetBytes(Description);

        fs.Write(tBuffer, 0, tBuffer.Length);
        fs.Close();
        writer.Close();
    }

    /// <summary>
    /// Parameterless entry that runs the manual programming path with the form's ArgObj.
    /// </summary>
    public void ProgramManual()
    {
        ProgramManual(ArgObj);
    }

    /// <summary>
    /// Counts checked rows the same way as ProgramAuto, resets each row's bar and starts
    /// programming from row 0 in Manual mode.
    /// </summary>
    public void ProgramManual(ArgumentObj argObj)
    {
        ArgObj.CountOfActions = 0; //Initialize count of actions
        ArgObj.IndexOfCurrentAction = 0; //Initialize Index

        // Every row's bar is reset, checked or not.
        for (int row = 0; row < dgvInformation.Rows.Count; row++)
        {
            // Rows left unchecked are later marked Completed by the program worker without being
            // programmed.
            dgvInformation.Rows[row].Cells["ColStatus"].Value = 0;
            if ((bool)dgvInformation.Rows[row].Cells["ColChecked"].Value)
            {
                ArgObj.CountOfActions++;
                if (dgvInformation.Rows[row].Cells["ColFileType"].Value.ToString() == "bin") ArgObj.CountOfActions++;
                // Unlike ProgramAuto, IsSPIFLASH is used as it currently stands when bit files are
                // counted.
                if (dgvInformation.Rows[row].Cells["ColFileType"].Value.ToString() == "bit") if (serialinterface.IsSPIFLASH) ArgObj.CountOfActions+=4; else ArgObj.CountOfActions++;
            }
        }
        
        DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
        DisplayStatus(0, "", LogLevels.Progress);
        

        IsRun = true;



        // A busy worker leaves the counters already reset and returns without starting.
        if (backgroundWorker_Program.IsBusy) return;
        ArgObj.Index = 0;
        // Manual mode skips the package lookups in RefreshdgvInformation and GetFileinfo.
        ArgObj.modes = UpdateOptions.Manual; //programming for Manual update
        ReferenceStartTime = DateTime.Now;
        mConfig.IsContainedSTR9 = false;
        backgroundWorker_Program.RunWorkerAsync(ArgObj);
    }

    /// <summary>
    /// Programs the row at ArgObj.Index, which the previous worker's completion handler has already
    /// advanced.
    /// </summary>
    public void ProgramNextTarget()
    {

        // The timer calls this on every finished signal, so a still-running worker makes the call
        // do nothing.
        if (backgroundWorker_Program.IsBusy) return;
        ActivateControl(false);
        FormDravonix.ArgumentObj res = ArgObj;

        // The same shared ArgObj is passed on.
        backgroundWorker_Program.RunWorkerAsync(res);
    }

    /// <summary>
    /// Initialises, examines and halts the str911fam46, programs the version description file to
    /// the flash1 base and resumes; it returns the first non-OK result or OK.
    /// </summary>
    private ProgramErrors ProgramVersionAll()
    {
        ProgramErrors rvalue;
        Target target = mConfig.GetTargetInfo("str911fam46");
        Flash flash = mConfig.GetFlashInfo("str911fam46", "flash1");
        string parameters;
        parameters = "set init";

        rvalue = ParseCommand(parameters.Length, parameters);
        if (rvalue != ProgramErrors.OK)
        {
            return rvalue;
        }

        parameters = "set examine";
        rvalue = ParseCommand(parameters.Length, parameters);
        if (rvalue != ProgramErrors.OK)
        {
            return rvalue;
        }

        //Halt tartgetMCU
        parameters = "set halt 5 " + target.name + ".cpu";
        rvalue = ParseCommand(parameters.Length, parameters);
        if (rvalue != ProgramErrors.OK)
        {
            return rvalue;
        }
        // "erase unlock" with the description path and the flash1 base address, as a bin image.
        parameters = "set flash prog " + target.name + ".cpu erase unlock \"" + mConfig.ModelTempDescrptionPath + "\" " + flash.Base + " bin";
        rvalue = ParseCommand(parameters.Length, parameters);
        if (rvalue != ProgramErrors.OK)
        {
            return rvalue;
        }
        parameters = "set resume";
        rvalue = ParseCommand(parameters.Length, parameters);
        if (rvalue != ProgramErrors.OK)
        {
            return rvalue;
        }
        // OK when every step succeeded.
        return rvalue;
    }

    /// <summary>
    /// True after SetAutomode and false after SetManualmode; Open and the property grid's "Enabled"
    /// case branch on it.
    /// </summary>
    public Boolean ProgarmAutoMode
    {
        get { return mProgramAutoMode; }
        set { mProgramAutoMode = value; }
    }

    /// <summary>
    /// Auto mode turns on the update, detail and exit buttons and the release choices.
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
    /// Manual mode turns those controls off and relies on the property grid for tap and image
    /// choices.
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
        // The property grid stays usable for picking images per tap.
        propertyGridNup.Enabled = true;
    }

    
    /// <summary>
    /// Applies property-grid edits on serialinterface: picking an image adds a grid row, disabling
    /// a tap removes its row, OEM changes rebuild the model XPath, and the IsRS232Open toggle opens
    /// or closes the UART.
    /// </summary>
    private void propertyGridNup_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
    {
        // Edits are acted on only while the grid shows serialinterface itself.
        if (propertyGridNup.SelectedObject.Equals(serialinterface))
        {
            switch (e.ChangedItem.Label)
            {
                // The edited item's parent is the tap's JTAGInfo, which supplies the chip name and
                // tap position for the new row.
                case "ImageFile":
                    if (e.ChangedItem.Value.ToString() != "")
                    {
                        // An empty path adds no row.
                        AddFiles(e.ChangedItem.Value.ToString(), ((JTAGInfo)(e.ChangedItem.Parent.Value)).ChipName, "unknown", "unknown", ((JTAGInfo)(e.ChangedItem.Parent.Value)).Position.ToString(), true);
                    }
                    break;
                // Only switching a tap off removes anything; switching it on adds no row.
                case "Enabled":

                    if (!(bool)e.ChangedItem.Value)
                    {
                        for (int row = 0; row < dgvInformation.Rows.Count; row++)
                        {
                            // The tap's image path is compared with each row's full path
                            // (ColRemark), and the first match is removed.
                            if (dgvInformation.Rows[row].Cells["ColRemark"].Value.ToString() == ((JTAGInfo)(e.ChangedItem.Parent.Value)).ImageFile.ToString())
                            {
                                dgvInformation.Rows.RemoveAt(row);
                                // In auto mode the package entry with the same index goes too,
                                // which assumes grid rows and package files are in the same order.
                                if (ProgarmAutoMode)
                                {
                                    PackagesInfo packages = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
                                    packages.FileList.RemoveAt(row);
                                }
                                break;
                            }
                        }
                    }

                    break;
                // A new OEM changes which models the XPath header selects and marks the XML
                // databases as neither present nor local, so they are downloaded again.
                case "OEM":
                    mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM + "']/MODEL";
                    mConfig.IsExistXML = false;
                    mConfig.IsLocalUpdate = false;
                    break;
                // Opens or closes the UART to follow the new value, logging the change.
                case "IsRS232Open":
                    if (((Boolean)e.ChangedItem.Value) == true)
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
                case "NS24":
                    break;
                default:
                    break;
            }
        }
    }

    private void mViewLogText_KeyPress(object sender, KeyPressEventArgs e)
    {

    }

    /// <summary>
    /// Switches between detected and hand-picked models; checking the box runs the same database
    /// refresh and chain reattach as the Update button but leaves the model choice to the combos.
    /// </summary>
    private void checkBoxManual_CheckedChanged(object sender, EventArgs e)
    {
        // The model is cleared whichever way the box was toggled.
        serialinterface.ModelName = null;
        // Unchecking locks the combos and gives the release choice back.
        if (!checkBoxManual.Checked)
        {
            isConfirmed = false;
            comboBoxModelList.Enabled = false;
            comboBoxVersion.Enabled = false;
            radioButtonBeta.Enabled = true;
            radioButtonRC.Enabled = true;
            radioButtonRTM.Enabled = true;
            return;
        }

        // Preparation from here to the reattach matches bttnUpdate_Click.
        serialinterface.SetOEM(Text.Split(' ')[0]);
        this.Cursor = Cursors.WaitCursor;
        DisplayStatus(0, "", LogLevels.Progress);

        try
        {
            int Description;
            // The box is checked at this point, so this selects ManualSelction.
            ArgObj.modelSelections = (checkBoxManual.Checked) ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
            InitOutLog(FirstIssued);
            FirstIssued = true;
            comboBoxModelList.Text = " ";
            // Return value not used.
            mConfig.IsExistXmlDB();
            ClearFileListTable();

            // Online runs refresh the databases; offline runs set IsLocalUpdate and keep the local
            // files.
            if (InternetGetConnectedState(out Description, 0))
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
                DisplayStatus(0, string.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", Description), LogLevels.User);
                mConfig.IsLocalUpdate = true;
            }

            // Detach then attach forces a fresh scan.
            if (IsAttached) DetachChain();
            if (!IsAttached) AttachChain();

            if (!IsAttached)
            {
                this.Cursor = Cursors.Default;
                ArgObj.isFinished = true;
                return;
            }
            propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
            // Fills the model combo from the chain; picking a model then triggers
            // comboBoxModelList_SelectedIndexChanged and the version list.
            UpdateModelList(checkBoxManual.Checked);

            comboBoxVersion.Items.Clear();
            comboBoxVersion.Text = "";
            comboBoxModelList.Enabled = true;
            comboBoxVersion.Enabled = true;
            // The release choice is locked while versions are chosen by hand.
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

    /// <summary>
    /// Finds the release node for the chosen version in the downloaded release XML and records its
    /// archive name for the next detect completion.
    /// </summary>
    private void comboBoxVersion_SelectedIndexChanged(object sender, EventArgs e)
    {
        mConfig.mXmlDBDoc = new System.Xml.XmlDocument();
        mConfig.mXmlDBDoc.XmlResolver = null;
        // Reads the release XML that bttnVersion_Click or UpdateVersionList downloaded.
        mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
        XPathNavigator rootNavigator = mConfig.mXmlDBDoc.DocumentElement.CreateNavigator();
        // The version is the last space-separated word, so "RTM 1.2" and "1.2" both select version
        // "1.2".
        XPathNodeIterator nodes = rootNavigator.Select(mConfig.ReleaseXmlHeader + "[@version='" + comboBoxVersion.SelectedItem.ToString().Split(' ').Last() + "']");
        // No matching node clears the loaded document and leaves isConfirmed as it was.
        if (nodes == null || nodes.Count == 0)
        {
            mConfig.mXmlDBDoc = null;
            return;
        }

        nodes.MoveNext();
        // Only the last '/' segment of the filename attribute is kept; "a/b/pkg.7z" gives
        // "pkg.7z".
        string[] packagePath = nodes.Current.GetAttribute("filename", "").Split('/');
        selectedPackage = packagePath[packagePath.Length - 1];
        // Detect completion uses the chosen package only while this flag is set, and then clears
        // it.
        isConfirmed = true;
    }

    #region Event area

    /// <summary>
    /// Ctrl+A, C, V and X on the log box select all, copy, paste and cut.
    /// </summary>
    private void rtbLog_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        if ((e.Control) && ((e.KeyCode == Keys.A)))
            ((RichTextBox)sender).SelectAll();
        if ((e.Control) && ((e.KeyCode == Keys.C)))
            ((RichTextBox)sender).Copy();
        if ((e.Control) && ((e.KeyCode == Keys.V)))
            ((RichTextBox)sender).Paste();
        if ((e.Control) && ((e.KeyCode == Keys.X)))
            ((RichTextBox)sender).Cut();
    }

    /// <summary>
    /// Handles a shell line: "exit"/"root" go back to ROOT mode, internal commands run first, and
    /// otherwise the current mode decides whether the text goes to the device's serial console or
    /// to the library.
    /// </summary>
    private void shellControl1_CommandEntered(object sender, CommandEnteredEventArgs e)
    {
        string strCommand;
        strCommand = e.Command;
        // Prefix match, so "exit now" and "rooted" both return the shell to ROOT.
        if (strCommand.StartsWith("exit") || strCommand.StartsWith("root"))
        {
            shellControl1.Clear();
            shellControl1.Prompt = ">>>";
            shellControl1.Mode = "ROOT";
        }
        // ProcessInternalCommand returns false outside ROOT and when entering the debugger fails.
        if (ProcessInternalCommand(strCommand))
        {
            return;
        }
        else
        {
            switch (shellControl1.Mode)
            {
                case "ROOT":
                    break;
                // In the console modes the line is written one byte at a time with 10 ms between
                // bytes and then a carriage return; each character is cast straight to a byte, so
                // characters above 255 lose their high bits.
                case "Monitor":
                case "Debug":
                    uint length = 0;
                    byte[] buffer = new byte[10];
                    char[] strbuffer = strCommand.ToCharArray();
                    // Only buffer[0] is sent; the rest of the 10-byte buffer is not used.
                    for (int index = 0; index < strCommand.Length; index++)
                    {
                        buffer[0] = (byte)strbuffer[index];
                        serialinterface.Write(buffer, 1, ref length);
                        System.Threading.Thread.Sleep(10);
                    }
                    // The CR ends the command on the device side.
                    buffer[0] = (byte)ANSI_CONST.CR;
                    serialinterface.Write(buffer, 1, ref length);
                    return;
                // The whole line is passed to the library, then the shell is cleared and stays in
                // NSOpenOCD mode.
                case "NSOpenOCD":
                    {
                        ParseCommand(strCommand.Length, strCommand);
                        shellControl1.Clear();
                        shellControl1.Prompt = "NSOpenOCD>>";
                        shellControl1.Mode = "NSOpenOCD";
                        break;
                    }
                // Same as NSOpenOCD mode, with the XC3SProg prompt.
                case "XC3SProg":
                    {
            
                        ParseCommand(strCommand.Length, strCommand);
                        shellControl1.Clear();
                        shellControl1.Prompt = "XC3SProg>>";
                        shellControl1.Mode = "XC3SProg";
                        break;
                    }
                case "COM":
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Runs commands known to the shell itself; "cls", "history" and "help" work in any mode, while
    /// mode switches work only in ROOT. In ROOT it returns true for any text, including text it
    /// does not recognise.
    /// </summary>
    private bool ProcessInternalCommand(string command)
    {
        // process the default command immediately and exit.
        if (command == "cls")
        {
            shellControl1.Clear();
            rtbLog.Clear();
        }

        if (command == "history")
        {
            string[] commandHistory = shellControl1.GetCommandHistory();
            // The capacity is only an initial size; the builder grows as needed.
            StringBuilder sb = new StringBuilder(commandHistory.Length);

            foreach (string commandEntry in commandHistory)
            {
                sb.Append(commandEntry);
                sb.Append(Environment.NewLine);
            }

            shellControl1.WriteText(sb.ToString());
        }

        // The help text goes to the log box, not the shell.
        if (command == "help")
        {
            rtbLog.AppendText(GetHelpText());
        }

        // Outside ROOT the caller passes the line on to the current mode.
        if (shellControl1.Mode != "ROOT")
        {
            return false;
        }

        // Leaves any debugger session and then tries to enter it up to ENTER_DEBUGGER_RETRY times,
        // 10 ms apart.
        if (command.StartsWith("debug") || command.StartsWith("monitor"))
        {
            // Exiting first puts the device in a known state before entering again.
            serialinterface.ExitDebugger();
            int retry;
            for (retry = 0; retry < ENTER_DEBUGGER_RETRY; retry++)
            {
                ParserErrors rvalue = serialinterface.EnterDebugger();
                System.Threading.Thread.Sleep(10);
                if (rvalue == ParserErrors.ErrorOK)
                    break;
            }
            // A counter equal to the limit means every attempt failed, so the shell stays in ROOT.
            if (retry == ENTER_DEBUGGER_RETRY)
                return false;

            shellControl1.Clear();
            shellControl1.Prompt = "SYS>>";
            shellControl1.Mode = "Debug";
        }
        // Prefix match on either case spelling.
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

        // COM mode: the caller's switch does nothing for it.
        if (command.StartsWith("com"))
        {
            shellControl1.Clear();
            shellControl1.Prompt = ">>>";
            shellControl1.Mode = "COM";
        }
        // Reached for any ROOT input, so unknown commands are accepted and ignored.
        return true;
    }



    /// <summary>
    /// Returns the help text built when the shell control loaded.
    /// </summary>
    private string GetHelpText()
    {
        return helpText;
    }


    /// <summary>
    /// Scrolls only when the caret has moved below the visible height of the box.
    /// </summary>
    private void rtbLog_TextChanged(object sender, EventArgs e)
    {
        this.SuspendLayout();
        // Caret position in client pixels compared with the control height.
        if (rtbLog.GetPositionFromCharIndex(rtbLog.SelectionStart).Y > rtbLog.Height)
        {
            rtbLog.ScrollToCaret();
        }

        this.ResumeLayout(true);
    }

    /// <summary>
    /// Builds the help text once when the shell control loads.
    /// </summary>
    private void shellControl1_Load(object sender, EventArgs e)
    {
        StringBuilder helpTextBuilder;
        helpTextBuilder = new StringBuilder();
        helpTextBuilder.Append("Commands Available");
        helpTextBuilder.Append(Environment.NewLine);
        helpTextBuilder.Append("prompt : Changes prompt. Usage (prompt=<desired_prompt>");
        helpTextBuilder.Append(Environment.NewLine);
        helpTextBuilder.Append("history : prints history of entered commands");
        helpTextBuilder.Append(Environment.NewLine);
        helpTextBuilder.Append("cls : Clears the screen");
        helpTextBuilder.Append(Environment.NewLine);
        helpTextBuilder.Append("set xc3sprog : help for FPGA Read/Write. refer to helper");

        // Cached in helpText for GetHelpText.
        helpText = helpTextBuilder.ToString();
    }

    #endregion

    #region Implement interface
    //Read memory
    public void ReadMemory()
    {

        // The chain is reattached before asking for a range so the targets and flash banks are
        // freshly declared.
        if (IsAttached) DetachChain();
        if (!IsAttached) AttachChain();

        // FormRange supplies the target MCU, start address and length as strings.
        FormRange range = new FormRange();
        if (range.ShowDialog(this) != DialogResult.OK)
            return;

        // Only .bin files are offered.
        SaveFileDialog dlg = new SaveFileDialog();
        dlg.Filter = "Binary file(*.bin)|*.bin";
        if (dlg.ShowDialog(this) != DialogResult.OK)
            return;
        ArgumentObj temp = new ArgumentObj();
        // The read worker takes its parameters from the shared ArgObj.
        ArgObj.FileName = dlg.FileName;
        ArgObj.TargetMCU = range.TargetMCU;
        // "flash0" keeps the read completion from starting model detection, which only a "flash1"
        // read does.
        ArgObj.Flash = "flash0";
        ArgObj.StartAddress = range.StartAddress;
        ArgObj.Size = range.Length;
        // One action, so CallBackFlashWrite's percentage maps straight onto the bar.
        ArgObj.CountOfActions = 1; //Initialize count of actions
        ArgObj.IndexOfCurrentAction = 0; //Initialize Index
        dgvProgress.Rows[0].Cells[0].Value = 0;
        // Starts the read with no busy check.
        backgroundWorker_Read.RunWorkerAsync(ArgObj);
    }
    #endregion
    #region UpdateBetaVersion from Xml
    /// <summary>
    /// Reads the version description area of the str911fam46 into ModelDescrptionPath; the "flash1"
    /// marker makes the read worker parse it and the completion start detection.
    /// </summary>
    public void ReadMemoryAsTemp()
    {
        // The file that mConfig parses for the model name, release and device versions.
        ArgObj.FileName = mConfig.ModelDescrptionPath;
        ArgObj.TargetMCU = "str911fam46";
        // "flash1" is the marker that the read worker, the detect worker and the reboot worker all
        // test.
        ArgObj.Flash = "flash1";
        // 0x400 bytes (1024) from address 0x00100000.
        ArgObj.StartAddress = "0x00100000";
        ArgObj.Size = "0x400";
        ArgObj.CountOfActions = 1; //Initialize count of actions
        ArgObj.IndexOfCurrentAction = 0; //Initialize Index
        dgvProgress.Rows[0].Cells[0].Value = 0;
        // A busy read worker leaves the request unstarted.
        if (backgroundWorker_Read.IsBusy) return;
        backgroundWorker_Read.RunWorkerAsync(ArgObj);
    }
    #endregion

    /// <summary>
    /// Downloads the release XML for the selected model and release option and fills the version
    /// combo with "&lt;release&gt; &lt;version&gt;" entries.
    /// </summary>
    private void bttnVersion_Click(object sender, EventArgs e)
    {
        try
        {
            if (!Directory.Exists(mConfig.DefaultXmlPath)) Directory.CreateDirectory(mConfig.DefaultXmlPath);
            // Query "C=R&T=<model>&R=<release>"; a web failure returns quietly after the status
            // message.
            if (DownloadFilefromSelrerex(mConfig.ReleaseXmlName, "C=R&T=" + comboBoxModelList.SelectedItem.ToString() + "&R=" + mConfig.UpdateReleaseOption) != DownloadErrors.OK)
                return;

            comboBoxVersion.Items.Clear();
            DisplayStatus(0, string.Format("Success\n\r"), LogLevels.DebugSave);
            mConfig.mXmlDBDoc = new System.Xml.XmlDocument();
            mConfig.mXmlDBDoc.XmlResolver = null;
            mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
            XmlNode root = mConfig.mXmlDBDoc.DocumentElement;
            XPathNavigator rootNavigator = root.CreateNavigator();

            if (comboBoxModelList.SelectedItem == null) return;
            // Selects release nodes whose target attribute equals the selected model.
            System.Xml.XPath.XPathNodeIterator nodes = rootNavigator.Select(mConfig.ReleaseXmlHeader + "[@target='" + comboBoxModelList.SelectedItem.ToString() + "']");

            if (nodes == null || nodes.Count == 0)
            {
                mConfig.mXmlDBDoc = null;
                return;
            }
           
            // Each entry joins the release and version attributes, and
            // comboBoxVersion_SelectedIndexChanged later takes the last word as the version.
            while (nodes.MoveNext())
            {
                comboBoxVersion.Items.Add(nodes.Current.GetAttribute("release", "") + " " + nodes.Current.GetAttribute("version", ""));
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString());
        }
    }

    /// <summary>
    /// Refreshes the version combo for the current model in manual mode; in any other mode it only
    /// empties the combo.
    /// </summary>
    private void UpdateVersionList()
    {
        // Automatic detection takes the version from the package, so the combo is cleared.
        if (!checkBoxManual.Checked)
        {
            comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Text = "");
            comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Items.Clear());
            return;
        }
        try
        {
            if (!Directory.Exists(mConfig.DefaultXmlPath)) Directory.CreateDirectory(mConfig.DefaultXmlPath);
            // Same release query as bttnVersion_Click but keyed by ModelName; a failure sets
            // isFinished so the timer resets the controls.
            if (DownloadFilefromSelrerex(mConfig.ReleaseXmlName, "C=R&T=" + serialinterface.ModelName + "&R=" + mConfig.UpdateReleaseOption) != DownloadErrors.OK)
            {
                ArgObj.isFinished = true;
                return;
            }
            comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Items.Clear());
           
            DisplayStatus(0, string.Format("Success\n\r"), LogLevels.DebugSave);
            mConfig.mXmlDBDoc = new System.Xml.XmlDocument();
            mConfig.mXmlDBDoc.XmlResolver = null;
            mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);
            XmlNode root = mConfig.mXmlDBDoc.DocumentElement;
            XPathNavigator rootNavigator = root.CreateNavigator();
            // Release nodes whose target is the current model.
            XPathNodeIterator nodes = rootNavigator.Select(mConfig.ReleaseXmlHeader + "[@target='" + serialinterface.ModelName + "']");
            // No release for this model and release option: user message, document dropped, and
            // the run marked finished.
            if (nodes == null || nodes.Count == 0)
            {
                DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
                mConfig.mXmlDBDoc = null;
                ArgObj.isFinished = true;
                return;
            }

            // Only the version attribute is listed here.
            while (nodes.MoveNext())
            {
                comboBoxVersion.InvokeIfNeeded(() => comboBoxVersion.Items.Add(nodes.Current.GetAttribute("version", "")));
            }

            DisplayStatus(0, string.Format("Select a version for {0} from lists\n\r", serialinterface.ModelName), LogLevels.User);
        }
        catch (Exception ex)
        {
            MessageBox.Show(ex.ToString());
        }
    }

    /// <summary>
    /// Programs the grid row at ArgObj.Index: FPGA images when the tap's chip has no target entry,
    /// otherwise MCU flash. It marks the row Completed or Failed and sets isFinished when the MCU
    /// path gives up.
    /// </summary>
    private void backgroundWorker_Program_DoWork(object sender, DoWorkEventArgs e)
    {
        UInt16 Index = 0;
        // Row index taken from the shared ArgObj, which the completion handler advances after each
        // row.
        Index = ArgObj.Index;
        // A missing file throws; the exception reaches the completion handler, which still
        // advances the index.
        if (!File.Exists(dgvInformation.Rows[Index].Cells["ColRemark"].Value.ToString()))
        {
            throw new FileNotFoundException();
        }
        // ColTapPosition is an index into serialinterface.jtagtaps; Convert.ToByte throws on a
        // negative or non-numeric value.
        string chipname = serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[Index].Cells["ColTapPosition"].Value)].ChipName;
        // A null target means a non-CPU tap, which takes the FPGA branch.
        Target target = mConfig.GetTargetInfo(chipname);

        ProgramErrors Result = ProgramErrors.OK;

        // In Auto mode the matching package entry records its update version before programming.
        FileXmlInfo tempFile = GetFileinfo(dgvInformation.Rows[Index].Cells["ColRemark"].Value.ToString(), ArgObj);
        if (tempFile != null) tempFile.UpdateVersion();

        // An unchecked row is marked Completed and skipped, and counts as a success in the
        // completion check.
        if (!(bool)dgvInformation.Rows[Index].Cells["ColChecked"].Value)
        {
            RefreshdgvInformation(Index, "Completed", ArgObj);
            ArgObj.isFinished = true;
            return;
        }

        // Highlights the row and shows its detected version while it is programmed.
        RefreshdgvInformation(Index, "Updating", ArgObj);

        // FPGA path: the library GPIO is set with "1 0 0" before programming and "1 1 1"
        // afterwards.
        if (target == null)
        {
            string filetype = dgvInformation.Rows[Index].Cells["ColFileType"].Value.ToString();
            // Runs before any FPGA image type is handled.
            string parameters = "set jtag gpio 1 0 0";
            ParseCommand(parameters.Length, parameters);
            #region program process
            // xsvf and pof images use the same "set fpga prog" command with the quoted file path
            // and need the chain attached.
            if (filetype == "xsvf")
            {
                if (!IsAttached) AttachChain();
                parameters = "set fpga prog \"" + dgvInformation.Rows[Index].Cells["ColRemark"].Value.ToString() + "\"";

                Result = ParseCommand(parameters.Length, parameters);
            }
            else if (filetype == "pof")
            {
                // Same command as the xsvf branch.
                if (!IsAttached) AttachChain();

                parameters = "set fpga prog \"" + dgvInformation.Rows[Index].Cells["ColRemark"].Value.ToString() + "\"";

                Result = ParseCommand(parameters.Length, parameters);
            }
            else if (filetype == "bit")
            {
                String portname;
                string tapposition = dgvInformation.Rows[Index].Cells["ColTapPosition"].Value.ToString();
                string filename = dgvInformation.Rows[Index].Cells["ColRemark"].Value.ToString();

                // Tries the cables ftdi_0 to ftdi_3 in turn and stops at the first one that
                // programs and verifies.
                for (int times = 0; times < 4; times++)
                {
                    // The chain is detached first; the xc3sprog commands take their own cable and
                    // tap position.
                    if (IsAttached) DetachChain();
                    // Cable name per attempt: "ftdi_0", "ftdi_1", "ftdi_2", "ftdi_3".
                    string cable = "ftdi_" + times.ToString();

                    portname = "set xc3sprog -c " + cable + " -p " + tapposition + " -v \"" + filename + "|w|0|BIT\"";
                    Result = ParseCommand(portname.Length, portname);

                    // if not support, do loader programming
                    if (serialinterface.IsSPIFLASH)
                    {
                        // SPI flash writes go through "<chip>.loader.bit" from DefaultXmlPath,
                        // passed with -I before the image.
                        portname = "set xc3sprog -c " + cable + " -p " + tapposition + " -I \"" + mConfig.DefaultXmlPath + serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[Index].Cells["ColTapPosition"].Value)].ChipName + ".loader.bit\" \"" + filename + "|w|0|BIT\"";
                        Result = ParseCommand(portname.Length, portname);
                    }
                    // A successful write is followed, after 100 ms, by a "-v" pass whose result
                    // decides the attempt.
                    if (Result == ProgramErrors.OK)
                    {
                        System.Threading.Thread.Sleep(100);
                        portname = "set xc3sprog -c " + cable + " -p " + tapposition + " -v \"" + filename + "|w|0|BIT\"";
                        Result = ParseCommand(portname.Length, portname);
                    }
                    // When all four cables fail, Result keeps the last failure and the row is
                    // marked Failed below.
                    if (Result == ProgramErrors.OK)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Any other file type on a non-CPU tap fails without a library call.
                Result = ProgramErrors.FPGAFail;
            }
            // Always sent after the FPGA branch, whatever the result.
            parameters = "set jtag gpio 1 1 1";
            ParseCommand(parameters.Length, parameters);
            #endregion
        }
        else
        {

            // retry-- != 0 gives exactly two passes for a starting value of 2.
            UInt32 retry = 2;
            Flash flash = new Flash();
            string parameters;

            // The GPIO value depends on the chain: a single lm3sx00 tap gets "1 0 1", every other
            // chain gets "1 0 0".
            if (serialinterface.JTAGTaps.Count == 1 && target.name == "lm3sx00")
            {
                parameters = "set jtag gpio 1 0 1";
                ParseCommand(parameters.Length, parameters);
            }
            else
            {
                parameters = "set jtag gpio 1 0 0";
                ParseCommand(parameters.Length, parameters);
            }

            // Each pass runs init, examine, halt, program, verify and resume, and breaks out as
            // soon as resume succeeds.
            while (retry-- != 0)
            {
                //ST9 family must detect to set 'flash config' options with external variables.
                if (target.name == "str911fam46")
                {
                    mConfig.IsContainedSTR9 = true;
                }

                // Attaches if a previous step or the FPGA path detached the chain.
                if (!IsAttached) AttachChain();
                // Result starts at OK, so only the second pass, after a failure, reattaches and
                // lowers the JTAG speed to 1000.
                if (Result != ProgramErrors.OK)
                {
                    DetachChain();
                    AttachChain();
                    // If even the speed change fails, the run ends with isFinished and the row
                    // keeps "Updating".
                    parameters = "set jtag speed 1000";
                    Result = ParseCommand(parameters.Length, parameters);
                    if (Result != ProgramErrors.OK)
                    {
                        ArgObj.isFinished = true;
                        return;
                    }
                }

                rtbLog.InvokeIfNeeded(() => rtbLog.Refresh());
                rtbLog.InvokeIfNeeded(() => rtbLog.Update());
                propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Refresh());
                propertyGridNup.InvokeIfNeeded(() => propertyGridNup.Update());
                // Programming always targets flash0; a missing bank ends the run.
                flash = mConfig.GetFlashInfo(target.name, "flash0");
                if (flash == null)
                {
                    ArgObj.isFinished = true;
                    return;
                }
                //INIT, Debug_run, halt
                parameters = "set init";
                Result = ParseCommand(parameters.Length, parameters);
                if (Result == ProgramErrors.OK)
                {
                    parameters = "set examine";
                    Result = ParseCommand(parameters.Length, parameters);
                    if (Result == ProgramErrors.OK)
                    {
                        // Halts "<target name>.cpu" using the ColTargetName cell.
                        parameters = "set halt 5 " + dgvInformation.Rows[Index].Cells["ColTargetName"].Value.ToString() + ".cpu";
                        Result = ParseCommand(parameters.Length, parameters);
                        if (Result == ProgramErrors.OK)
                        {
                            if (target.name == "str911fam46")
                            {
                                // For str911fam46 the flash configuration is sent before
                                // programming; its result is overwritten by the program step.
                                parameters = "set flash config " + flash.FlashLoader + " 0x100000 0x20000 0x0 0x100000 enable";
                                Result = ParseCommand(parameters.Length, parameters);
                            }
                            // "erase unlock", quoted path, flash0 base and the file type from the
                            // grid, for example "... 0x0 bin".
                            parameters = "set flash prog " + target.name + ".cpu erase unlock \"" + dgvInformation.Rows[Index].Cells["ColRemark"].Value.ToString() + "\" " + flash.Base + " " + dgvInformation.Rows[Index].Cells["ColFileType"].Value;
                            Result = ParseCommand(parameters.Length, parameters);
                            if (Result == ProgramErrors.OK)
                            {
                                // Verify uses the same file, base and type.
                                parameters = "set flash verify \"" + dgvInformation.Rows[Index].Cells["ColRemark"].Value.ToString() + "\" " + flash.Base + " " + dgvInformation.Rows[Index].Cells["ColFileType"].Value;
                                Result = ParseCommand(parameters.Length, parameters);
                                if (Result == ProgramErrors.OK)
                                {
                                    // The GPIO is restored to "1 1 1" before resuming; its result
                                    // is ignored.
                                    parameters = "set jtag gpio 1 1 1";
                                    ParseCommand(parameters.Length, parameters);

                                    // Resumes execution at address 0x0.
                                    parameters = "set resume 0x0";
                                    Result = ParseCommand(parameters.Length, parameters);
                                    if (Result == ProgramErrors.OK)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // After both passes fail the MCU path ends here, leaving the row at "Updating"; only
            // the FPGA path reaches the Failed branch below.
            if (Result != ProgramErrors.OK)
            {
                ArgObj.isFinished = true;
                return;
            }
        }
        #region program PostProcess
            // Success shows the updated version and "OK" on the bar.
            if (Result == ProgramErrors.OK)
            {
                RefreshdgvInformation(Index, "Completed", ArgObj);
            }
            else
            {
                // Reached only from the FPGA path with a failed result.
                RefreshdgvInformation(Index, "Failed", ArgObj);
                DisplayStatus(0 ,"ERROR : Failed to update firmware\n\r",LogLevels.User);
            }
        #endregion
    }

    /// <summary>
    /// Advances to the next row; after the last row it checks every row for "Completed" and, when
    /// all succeeded and an str911fam46 was programmed, starts the reboot worker that writes the
    /// version description.
    /// </summary>
    private void backgroundWorker_Program_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {

        // Selection and database options go back to their defaults for the next run.
        ArgObj.modelSelections = ArgumentObj.ModelSelections.DiagSelection;
        ArgObj.dbOptions = ArgumentObj.DBs.WebDB;
        // The next tick of the timer programs this new index if rows remain.
        ArgObj.Index++;
       
        
        bool result = true;
        // The result check runs only once, after the last row.
        if (ArgObj.Index == dgvInformation.Rows.Count)
        {
            for (int row = 0; row < dgvInformation.Rows.Count; row++)
            {
                // Any row not "Completed", a row left at "Updating" included, fails the run.
                if (dgvInformation.Rows[row].Cells["ColResult"].Value.ToString() != "Completed")
                {
                    result = false;
                    break;
                }
            }

            // IsContainedSTR9 is set by the program worker for str911fam46 targets and cleared
            // here so the reboot runs once.
            if (result && mConfig.IsContainedSTR9)
            {
                mConfig.IsContainedSTR9 = false;
                // Started with no busy check.
                backgroundWorker_Reboot.RunWorkerAsync();
            }
        }
        // result stays true for every row but the last, so this message appears at most once per
        // run.
        if (!result) DisplayStatus(0, "ERROR : Failed to update firmware\r", LogLevels.User);
        // Lets the timer continue with the next row or reset the UI.
        ArgObj.isFinished = true;
        
    }

    
    /// <summary>
    /// Identifies the model: after a flash1 description read it only finishes; for automatic
    /// detection it enters the device's debugger, reads its version and looks the model up in the
    /// OEM's model XML, falling back to NeedManualSelection when any step fails.
    /// </summary>
    private void backgroundWorker_Detect_DoWork(object sender, DoWorkEventArgs e)
    {
        // Every detection starts from 115200 baud.
        this.serialinterface.BaudRate = 115200;

        // The description read has already set the model, so probing is skipped.
        if (ArgObj.Flash == "flash1") //reading Model information->
        {
            ArgObj.isFinished = true;
            e.Result = ArgObj;
            return;
        }
        // Manual selection skips probing and goes straight to the result.
        if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
        {
            // Locks the controls; ActivateControl marshals each change to the UI thread.
            ActivateControl(false);
            UInt16 retry = 0;
            ParserErrors rvalue = ParserErrors.ErrorOK;
            // First round at the current baud rate, 100 ms after each attempt.
            for (retry = 0; retry < ENTER_DEBUGGER_RETRY; retry++)
            {
                rvalue = serialinterface.EnterDebugger();
                System.Threading.Thread.Sleep(100);
                if (rvalue == ParserErrors.ErrorOK)
                    break;
            }
            //Change baudrate ASAP
            if (retry == ENTER_DEBUGGER_RETRY)
            {
                // When the first round fails, the port is reopened at 38400 baud for a
                // slow-booting device and a second round is tried.
                serialinterface.Close();
                DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
                // The rate takes effect when InitializeUART reopens the port just below.
                serialinterface.BaudRate = 38400; //Slow Boot
                if (serialinterface.InitializeUART() == FTDI.FT_STATUS.FT_OK)
                    DisplayStatus(0, "Serial COM port opened\n\r", LogLevels.DebugSave);
                //Detection again
                for (retry = 0; retry < ENTER_DEBUGGER_RETRY; retry++)
                {
                    rvalue = serialinterface.EnterDebugger();
                    System.Threading.Thread.Sleep(100);
                    if (rvalue == ParserErrors.ErrorOK)
                        break;
                }
            }

            // A further round runs regardless, so its result is what decides the outcome below.
            for (retry = 0; retry < ENTER_DEBUGGER_RETRY; retry++)
            {
                rvalue = serialinterface.EnterDebugger();
                System.Threading.Thread.Sleep(100);
                if (rvalue == ParserErrors.ErrorOK)
                    break;
            }

            // Only a timeout on every attempt of the last round sends the user to manual
            // selection; other errors continue to the version request.
            if (rvalue == ParserErrors.ErrorTimeOut && retry == ENTER_DEBUGGER_RETRY)
            {
                ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
            }
            else
            {

                // Sends "ver\r" up to PARSE_VERSION_RETRY times.
                for (retry = 0; retry < PARSE_VERSION_RETRY; retry++)
                {
                    rvalue = serialinterface.ParseVersion("ver\r");
                    if (rvalue == ParserErrors.ErrorOK)
                        break;
                System.Threading.Thread.Sleep(0);
                }
                // A timeout or running out of attempts marks the model for manual selection, but
                // the model lookup below still runs and can reset the selection.
                if (rvalue == ParserErrors.ErrorTimeOut || retry == PARSE_VERSION_RETRY)
                {
                    ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
                }
                else
                    if (rvalue == ParserErrors.ErrorOK)
                    {
                        // After a good version reply, "ccm\r" is sent as well; its result is not
                        // used further here.
                        rvalue = serialinterface.ParseGammaVersion("ccm\r");
                    }
                #region Query the device version db
                // The product key and OEM choose which model XML file the model name is searched
                // in.
                switch (Text.Split(' ')[0])
                {
                    case "Nup":
                        // OEM-specific model files were downloaded by DownloadDB for the "Nup"
                        // product.
                        switch (serialinterface.OEM)
                        {
                            // For this OEM, ModelName and the selection mode are left as they
                            // were.
                            case OemOptions.sony:
                                break;
                            case OemOptions.dravonix:
                                // Each lookup searches the given model file within mModelList; a
                                // null name means manual selection, any name means detection
                                // succeeded.
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = (serialinterface.ModelName != null) ?
                                                                ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                break;
                            case OemOptions.ixrino:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = (serialinterface.ModelName != null) ?
                                                                ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                break;
                            case OemOptions.ralrerio:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = (serialinterface.ModelName != null) ?
                                                                ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                break;
                            case OemOptions.velvito:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = (serialinterface.ModelName != null) ?
                                                                ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                break;
                            case OemOptions.dormelor:
                            // dormelor and any unlisted OEM use the OEM's own model file.
                            default:
                                serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
                                ArgObj.modelSelections = (serialinterface.ModelName != null) ?
                                                                ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                                break;
                        }
                        break;
                    default:
                        // Other products have only their own model XML.
                        serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
                        ArgObj.modelSelections = (serialinterface.ModelName != null) ?
                                                        ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
                        break;
                }
                #endregion
            }
        }

        // The completion handler reads ArgObj directly; e.Result carries the same instance.
        e.Result = ArgObj;
    }

    /// <summary>
    /// Turns the detect result into an update: checks the model in the database, takes the package
    /// name, applies a hand-picked version, shows the model and version, then extracts the local
    /// archive or downloads it first.
    /// </summary>
    private void backgroundWorker_Detect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // For a detected model the combo is refilled while keeping ModelName, because
        // IsModelChanged is true.
        if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
        {
            mConfig.IsModelChanged = true;
            UpdateModelList(!checkBoxManual.Checked);
        }
        // QueryModel also loads the model's package and device information that the following
        // steps use.
        QueryErrors result = QueryModel();

        // With no detected model the user must pick one; the controls are unlocked and the run
        // ends.
        if (result == QueryErrors.DETECTError && ArgObj.modelSelections == ArgumentObj.ModelSelections.NeedManualSelection)
        {
            DisplayStatus(0, "Failed to detect model, please select your model manually.\n\r", LogLevels.User);
            MessageBox.Show("Select model manually from the list.");

            ActivateControl(true);
            bttnUpdate.Enabled = true;
            ArgObj.isFinished = true;
            this.Cursor = Cursors.Default;

            return;
        }
        // Database lookup failure ends the run with the update button re-enabled.
        if (result == QueryErrors.DBException)
        {
            DisplayStatus(0, "Warning: Not available model.\n\r", LogLevels.User);
            IsRun = false;
            bttnUpdate.Enabled = true;
            ArgObj.isFinished = true;
            this.Cursor = Cursors.Default;
            return;

        }
        // Old rows are dropped before the new package's files are added by CheckUpdate.
        ClearFileListTable();
        // No package for the model ends the run.
        if (GetPackageName() == null)
        {
            IsRun = false;
            bttnUpdate.Enabled = true;
            this.Cursor = Cursors.Default;
            ArgObj.isFinished = true;
            return;
        }

        // A version picked in the combo replaces the package's archive name, and every file's
        // latest version is reset so VerifyZipfile refills it from the chosen archive.
        if (isConfirmed)
        {
            ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.name = selectedPackage;
            // Each file gets a new empty VersionInfo.
            for (Int32 i = 0; i < ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList.Count; i++)
            {
                ((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion = new VersionInfo();
            }
        }

        // Both handlers are detached while the combos are filled, so setting the text does not
        // rerun the selection logic (baud rate, version download, file-list clearing); they are
        // attached again afterwards.
        comboBoxModelList.SelectedIndexChanged -= new EventHandler(comboBoxModelList_SelectedIndexChanged);
        comboBoxVersion.SelectedIndexChanged -= new EventHandler(comboBoxVersion_SelectedIndexChanged);
        comboBoxModelList.Text = serialinterface.ModelName;
        // The package version is added as an item and shown as the combo text.
        comboBoxVersion.Items.Add(((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version);
        comboBoxVersion.Text = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version;
        comboBoxModelList.SelectedIndexChanged += new EventHandler(comboBoxModelList_SelectedIndexChanged);
        comboBoxVersion.SelectedIndexChanged += new EventHandler(comboBoxVersion_SelectedIndexChanged);
        // The manual version choice applies to this run only.
        isConfirmed = false;
        // Offline runs, and runs whose archive is already present, go straight to extraction;
        // otherwise the archive is downloaded first.
        if (mConfig.IsLocalUpdate || System.IO.File.Exists(mConfig.DefaultXmlPath + GetPackageName()) == true)
        {
            // A busy extraction worker leaves the request unstarted.
            if (backgroundWorker_Extraction.IsBusy) return;

            backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
        }
        else
        {
            // A download that has started ends the handler here; its completion handler starts
            // extraction.
            if (!DownloadPackages(GetPackageName()))
            {
                DisplayStatus(0, "Check Internet connection. Anyway, local binary file will be used\n\r", LogLevels.User);
                // Abort ends the run, Retry clears IsLocalUpdate, and Ignore returns with nothing
                // more started.
                DialogResult dres = MessageBox.Show("인터넷이 연결되어 있지 않습니다. 종료 하시려면 'Abort',재시도 하시려면 'Retry', 인터넷을 사용 하지 않고 특정 배포 패키지를 사용하시려면 'Ignore'를 선택 하세요. , ", this.ProductName, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Asterisk);
                if (dres == DialogResult.Abort)
                {
                    this.Cursor = Cursors.Default;
                    ArgObj.isFinished = true;
                    return;
                }
                // Retry clears local mode but starts nothing in this handler.
                if (dres == DialogResult.Retry) mConfig.IsLocalUpdate = false;
                if (dres == DialogResult.Ignore) return;
            }
            else
            {
                // The download continues in the background; its completion handler takes over.
                this.Cursor = Cursors.Default;
                return;
            }
        }
    }

    /// <summary>
    /// Verifies and unpacks the package archive unless the run is offline, and records the outcome
    /// in ArgObj.ExtractionStatus for the completion handler.
    /// </summary>
    private void backgroundWorker_Extraction_DoWork(object sender, DoWorkEventArgs e)
    {
        // Asks the device again and rebuilds the archive name from the current model.
        string filename = GetPackageName();

        try
        {
            // In local mode ExtractionStatus keeps its previous value; a new ArgumentObj starts
            // with 0, which is ZipErrors.OK, so a first offline run continues to CheckUpdate.
            if (mConfig.IsLocalUpdate == false)
            {
                // Verification also fills the package's image paths and latest versions from the
                // archive's file names.
                ZipErrors err = VerifyZipfile(filename);
                switch (err)
                {
                    case ZipErrors.OK:
                        DisplayStatus(0, string.Format("Extracting {0}...", filename), LogLevels.User);
                        Process p = new Process();
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.FileName = Application.StartupPath + "\\nz.exe";
                        p.StartInfo.CreateNoWindow = true;
                        p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        p.StartInfo.WorkingDirectory = Application.StartupPath;
                        // "x -y -otemp" extracts everything with automatic yes answers into a
                        // "temp" folder under the working directory set just above.
                        p.StartInfo.Arguments = "x -y -otemp \"" + mConfig.DefaultXmlPath + filename + "\"";
                        p.Start();
                        p.WaitForExit();
                        p.Refresh();
                        // Fixed two-second pause after the tool has exited.
                        System.Threading.Thread.Sleep(2000);
                        DisplayStatus(0, string.Format("{0}\n\r", (ZipErrors)p.ExitCode), LogLevels.User);
                        // Marked OK whatever exit code the extraction itself returned; the code is
                        // only logged.
                        ArgObj.ExtractionStatus = ZipErrors.OK;
                        break;
                    // A fatal test result deletes the archive and clears the local and XML flags,
                    // so the next run downloads both again.
                    case ZipErrors.ErrorFatal:
                        DisplayStatus(0, string.Format("Zip Error code:{0}\n\r", err.ToString()), LogLevels.DebugSave);
                        mConfig.IsLocalUpdate = false;
                        mConfig.IsExistXML = false;
                        if (File.Exists(mConfig.DefaultXmlPath + filename))
                            File.Delete(mConfig.DefaultXmlPath + filename);
                        ArgObj.ExtractionStatus = ZipErrors.ErrorFatal;
                        break;
                    // Warnings, incompatible packages (UserStop) and any other code stop the
                    // update as Unknown.
                    default:
                        DisplayStatus(0, string.Format("Zip Error code:{0}\n\r", err.ToString()), LogLevels.DebugSave);
                        ArgObj.ExtractionStatus = ZipErrors.Unknown;
                        break;
                }
                
            }
        }
        catch (Exception ex)
        {
            // Any failure in verify or extract surfaces with the archive name in the message.
            throw new Exception("ExtractFiles:" + filename, ex);
        }

        // The completion handler reads ArgObj directly.
        e.Result = ArgObj;
    }

    /// <summary>
    /// On a clean extraction it fills the grid through CheckUpdate and starts ProgramAuto;
    /// otherwise it marks the run finished.
    /// </summary>
    private void backgroundWorker_Extraction_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // e.Error covers exceptions from the worker, such as a failed tool start.
        if (e.Error == null && ArgObj.ExtractionStatus == FormDravonix.ZipErrors.OK)
        {
            // A missing image file means the archive is treated as corrupt: it is deleted, errors
            // are reported and the run is forced to its reset.
            if (!CheckUpdate(ArgObj))
            {
                DisplayStatus(0, "Corruption detected. Cleaned up. Please, try again.\n\r", LogLevels.User);
                // The archive is deleted so the next run downloads it again.
                File.Delete(mConfig.DefaultXmlPath + GetPackageName());

                ReportErrors();
                // Index set to the row count makes the timer reset instead of programming.
                ArgObj.Index = (UInt16)dgvInformation.Rows.Count;
                ArgObj.isFinished = true;
                return;
            }
            // ProgramAuto counts actions, asks for confirmation and starts programming row 0.
            ProgramAuto(ArgObj);
            return;
        }
        // Any error or non-OK status just ends the run.
        ArgObj.isFinished = true;
    }

    /// <summary>
    /// Reads target memory into ArgObj.FileName: three known FPGA loader bitstreams are read back
    /// through xc3sprog, and anything else is dumped from MCU flash. After a flash1 read in Diag
    /// mode it parses the description into the model, release and per-tap versions.
    /// </summary>
    private void backgroundWorker_Read_DoWork(object sender, DoWorkEventArgs e)
    {
        // Each loader bitstream is read with its own fixed tap position (5, 4 or 0) and the
        // "|R|0|BIT" mode.
        if (ArgObj.TargetMCU == ("xc3s200anft256.loader.bit"))
        {
            // The loader file comes from DefaultXmlPath and the output goes to the chosen file.
            String portname = "set xc3sprog -c ftdi -p 5 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
            ParseCommand(portname.Length, portname);

            // The message box is shown from the worker thread, and the worker waits until it is
            // closed.
            MessageBox.Show("Read back is completed");
        }
        else if (ArgObj.TargetMCU == ("xc6slx25t3csg324c.loader.bit"))
        {
            String portname = "set xc3sprog -c ftdi -p 4 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
            ParseCommand(portname.Length, portname);

            MessageBox.Show("Read back is completed");
        }
        else if (ArgObj.TargetMCU == ("xc6slx150t3fgg676c.loader.bit"))
        {
            String portname = "set xc3sprog -c ftdi -p 0 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
            ParseCommand(portname.Length, portname);

            MessageBox.Show("Read back is completed");
        }
        else
        {

            // MCU read: init, examine, halt, dump and resume, with every result ignored.
            string parameters;
            parameters = "set init";
            ParseCommand(parameters.Length, parameters);

            parameters = "set examine";
            ParseCommand(parameters.Length, parameters);

            parameters = "set halt 5 " + ArgObj.TargetMCU + ".cpu";
            ParseCommand(parameters.Length, parameters);

            parameters = "set flash dump " + ArgObj.TargetMCU + ".cpu \"" + ArgObj.FileName + "\" " + ArgObj.StartAddress + " " + ArgObj.Size + "";
            ParseCommand(parameters.Length, parameters);

            parameters = "set resume";
            ParseCommand(parameters.Length, parameters);
        }
        // Only the description read in Diag mode is parsed.
        if (ArgObj.Flash == "flash1" && ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection)
        {
            // mConfig parses the file that was just dumped, and the getters below read from that
            // parse.
            serialinterface.description = mConfig.GetDescriptionFromFlashBank1();
            serialinterface.ModelName = mConfig.GetDetectedModelName();
            serialinterface.release = mConfig.GetDetectedRelease();
            if (serialinterface.ProductInfo != null) serialinterface.ProductInfo.Clear();
            int count = mConfig.GetDetectedDeivceCount();
            for (int i = 0; i < count; i++)
            {
                DeviceInfo tInfo = new DeviceInfo();
                string deviceid = mConfig.GetDetectedDevice(i);
                VersionInfo versionInfo = mConfig.GetDetectedVersion(deviceid);
                // AbsPos is 1-based, so AbsPos 1 updates tap index 0.
                serialinterface.JTAGTaps[versionInfo.AbsPos-1].PackageID = deviceid;
                serialinterface.JTAGTaps[versionInfo.AbsPos-1].Version = versionInfo.ToString();
                tInfo.ID = deviceid;
                tInfo.Version = versionInfo;
                
                serialinterface.ProductInfo.Add(tInfo);
            }
            // A description without a model name sends the user to manual selection.
            if(serialinterface.ModelName == null) ArgObj.modelSelections=ArgumentObj.ModelSelections.NeedManualSelection;
        }
        // The completion handler reads Flash from this result to decide whether to start
        // detection.
        e.Result = ArgObj;
    }

    /// <summary>
    /// Runs a single library command taken from the worker argument's ShellCommand.
    /// </summary>
    private void backgroundWorker_xc3sprog_DoWork(object sender, DoWorkEventArgs e)
    {
        // The argument must be an ArgumentObj; any other type makes the cast null and the next
        // line throws.
        String parameters = (e.Argument as ArgumentObj).ShellCommand;
        ParseCommand(parameters.Length, parameters);
    }

    /// <summary>
    /// After a fully successful run that programmed an str911fam46: halts it, erases or rewrites
    /// its flash1 description depending on the update mode, resumes it, reports the elapsed time
    /// and reopens the UART.
    /// </summary>
    private void backgroundWorker_Reboot_DoWork(object sender, DoWorkEventArgs e)
    {
        string parameters;
        ProgramErrors rvalue;
        // Attaches if programming left the chain detached.
        if (!IsAttached) AttachChain();
        Target target = mConfig.GetTargetInfo("str911fam46");
        Flash flash = mConfig.GetFlashInfo("str911fam46", "flash1");
        // A failure in init, examine or halt returns without the elapsed-time line, leaving IsRun
        // set.
        parameters = "set init";
        rvalue = ParseCommand(parameters.Length, parameters);
        if (rvalue != ProgramErrors.OK)
        {
            return;
        }

        parameters = "set examine";
        rvalue = ParseCommand(parameters.Length, parameters);
        if (rvalue != ProgramErrors.OK)
        {
            return;
        }

        //Halt tartgetMCU
        parameters = "set halt 5 " + target.name + ".cpu";
        rvalue = ParseCommand(parameters.Length, parameters);
        if (rvalue != ProgramErrors.OK)
        {
            return;
        }

        // The flash1 step runs only when ArgObj.Flash is "flash1", as set by ReadMemoryAsTemp;
        // otherwise only the resume follows.
        if(ArgObj.Flash=="flash1")
        switch (ArgObj.modes)
        {
            // Manual runs erase flash1 with the arguments "0 1".
            case UpdateOptions.Manual:
                parameters = "set flash erase " + target.name + ".flash1 0 1";
                rvalue = ParseCommand(parameters.Length, parameters);
                break;
            // Auto runs write a new description file and program it to the flash1 base, as
            // ProgramVersionAll does.
            case UpdateOptions.Auto:
                ProgramVersion();
                parameters = "set flash prog " + target.name + ".cpu erase unlock \"" + mConfig.ModelTempDescrptionPath + "\" " + flash.Base + " bin";
                rvalue = ParseCommand(parameters.Length, parameters);
                break;

        }

        // Resumes the CPU whatever the flash step returned.
        parameters = "set resume";
        rvalue = ParseCommand(parameters.Length, parameters);
        DateTime referenceStopTime = DateTime.Now;
        TimeSpan elapsedTime;
        // Time since ReferenceStartTime, reported in seconds with fractions.
        elapsedTime = referenceStopTime - ReferenceStartTime;
        DisplayStatus(0, string.Format("Total elapsed time: {0}seconds\n\r", elapsedTime.TotalSeconds), LogLevels.User);

        // Stops the spinning icon and reopens the UART for the console.
        IsRun = false;
        serialinterface.InitializeUART();
    }
        

    /// <summary>
    /// A completed description read (flash1) starts detection, which skips probing and goes to the
    /// detect completion with the model taken from flash.
    /// </summary>
    private void backgroundWorker_Read_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        FormDravonix.ArgumentObj argObj_internal = (FormDravonix.ArgumentObj)e.Result;
        // Uses the worker's result, which is the shared ArgObj.
        if (argObj_internal.Flash == "flash1")
        {
            if (backgroundWorker_Detect.IsBusy) return;
            // A busy detect worker leaves the request unstarted.
            backgroundWorker_Detect.RunWorkerAsync(argObj_internal);
        }
    }

    /// <summary>
    /// Parameter bundle shared by every worker: read parameters (FileName, TargetMCU, Flash,
    /// StartAddress, Size), the current grid row, progress counters, the isFinished signal for the
    /// timer, the extraction outcome and the update and selection modes.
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
        /// Row of dgvInformation being programmed; it is a UInt16, so casts from the row count keep
        /// only the low 16 bits.
        /// </summary>
        public UInt16 Index;
        /// <summary>
        /// Divisor for the overall progress and index of the action now running, both used by
        /// CallBackFlashWrite.
        /// </summary>
        public int CountOfActions;
        public int IndexOfCurrentAction;
        /// <summary>
        /// Set by workers and handlers when a step ends; timerForIcon_Tick consumes it and clears
        /// it.
        /// </summary>
        public bool isFinished;
        /// <summary>
        /// Starts at the enum's 0 value, which is OK.
        /// </summary>
        public ZipErrors ExtractionStatus;
        public UpdateOptions modes;
        public DBs dbOptions;
        public ModelSelections modelSelections;

        /// <summary>
        /// New objects default to the web database and automatic detection.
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

        /// <summary>
        /// ManualSelction is the user's own pick, NeedManualSelection means detection failed, and
        /// DiagSelection means detected or to be detected.
        /// </summary>
        public enum ModelSelections
        {
            DiagSelection = 0,
            NeedManualSelection = 1,
            ManualSelction = 2
        }
    }

    public delegate void CallBackActivateControl(bool state);
    public delegate void CallBackCheckedVersion(bool bReceive);
    public delegate void CallBackDisplayStatus(string msg);
    public delegate void CallBackParseTerminal(ArrayList charset);
    public delegate void CallBackPrintLog(int value, string msg, LogLevels levels);
    /// <summary>
    /// Signature the native library calls for each log line: private pointer, source file, line,
    /// function and message (null to request a clear).
    /// </summary>
    public delegate void CallBackPrintLogForDll(IntPtr priv, String file, int line, String function, String msg);
    /// <summary>
    /// Progress callback signature: per-action percentage and a status message.
    /// </summary>
    public delegate void CallBackPrintLogForWriteFlash(int pg, string msg);
    public delegate void CallBackRefreshControl(int row, string result);

    public enum DBs
    {
        localDB = 0,
        WebDB = 1
    }

    /// <summary>
    /// Four pins, each with a direction flag and a level flag.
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
    /// Level flags only, for four pins.
    /// </summary>
    public struct FTC_LOW_HIGH_PINS
    {
        public bool bPin0LowHighState;
        public bool bPin1LowHighState;
        public bool bPin2LowHighState;
        public bool bPin3LowHighState;
    }

    /// <summary>
    /// Eight pins, each with a direction flag and a level flag.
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
    /// Level flags only, for eight pins.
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

    public enum ModelSelections
    {
        DiagSelection = 0,
        NeedManualSelection = 1,
        ManualSelction = 2
    }

    /// <summary>
    /// Codes returned by ParseCommand: 0 is success, small positive values are application failures
    /// and negative values are JTAG failures; -106 has no name, and an unlisted value still
    /// compares unequal to OK.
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
        /// <summary>
        /// Only ERROR_JTAG_CONNECTION_FAIL gets special handling, in AttachChain.
        /// </summary>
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
        ERROR_JTAG_CONNECTION_FAIL = -111
    }

    /// <summary>
    /// Auto turns on the package lookups in RefreshdgvInformation and GetFileinfo and makes the
    /// reboot worker rewrite the description; Manual makes it erase flash1 instead.
    /// </summary>
    public enum UpdateOptions
    {
        Auto = 0,
        Manual = 1
    }
    }



}
