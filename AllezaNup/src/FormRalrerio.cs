/*
 * Drives a Windows Forms firmware-update tool that detects a connected board, fetches release data
 * and packages over HTTP, and programs the chips on a JTAG chain. It works through text commands
 * sent to a native library via P/Invoke, a serial/JTAG adapter object and an XML configuration
 * object. An update run is a chain of background workers: Detect identifies the model over the
 * serial debugger, its completion checks the XML data and downloads the package, Extraction tests
 * and unpacks the archive with an external nz.exe, and Program flashes one grid row at a time. The
 * shared ArgumentObj carries the current row Index, the progress counters and the isFinished flag,
 * and timerForIcon_Tick polls that flag to start the next row or reset the controls once all rows
 * are done. A separate thread polls the serial interface and draws decoded terminal characters
 * into the log box, while status messages at the logging levels also go to a timestamped log file
 * next to the executable.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Collections;
using System.ComponentModel;
using System.Threading;
using System.Diagnostics;
using System.Xml;
using System.Net;
using Alleza.ThreadSafe;
using Alleza.util.ANSI;

namespace Alleza.Nup {

	public partial class FormRalrerio : Form, IJTAGRescan, IOpenable, IProgramable, ISetAutomode, ISetManualmode, IRead {

		/// <summary>
		/// Registers a managed delegate that the native library calls with log lines; the delegate
		/// passed is kept in a field so the garbage collector does not reclaim it while native code
		/// still holds the pointer.
		/// </summary>
		[DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern void AddLogCallback(CallBackPrintLogForDll callback);

		/// <summary>
		/// Unregisters the same delegate instance during form closing.
		/// </summary>
		[DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern void RemoveLogCallback(CallBackPrintLogForDll callback);

		/// <summary>
		/// Single entry point for every native operation: a command is passed as text together with
		/// its length, and the result maps onto ProgramErrors, where OK is zero.
		/// </summary>
		[DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern ProgramErrors ParseCommand(int argc, string args);

		/// <summary>
		/// Number of taps found by the last scan; BuildTap and BuildTarget walk positions from this
		/// count minus one down to zero.
		/// </summary>
		[DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern int GetTapCount();

		/// <summary>
		/// Returns a native pointer to the tap at a zero-based position, which
		/// jtag_tap.ptrTojtag_tap converts.
		/// </summary>
		[DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr GetTapbyPos(int pos);

		[DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr GetTapbyDottedName(int pos);

		/// <summary>
		/// Registers the flash-write progress callback; its return value is ignored here.
		/// </summary>
		[DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr AddProgressCallback(CallBackPrintLogForWriteFlash callback);

		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Overload with an int array as lParam, used by SetTabSize to pass the tab-stop list.
		/// </summary>
		[DllImport("User32.dll", CharSet = CharSet.Auto)]
		public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int[] lParam);

		/// <summary>
		/// Reports whether the system sees an internet connection and sets Description to
		/// connection flags, which the update handlers print in hex when offline.
		/// </summary>
		[DllImport("wininet.dll")]
		private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

		/// <summary>
		/// Attempts per EnterDebugger retry loop; a loop counter that reaches this value also
		/// signals that every attempt failed.
		/// </summary>
		private const UInt16 ENTER_DEBUGGER_RETRY = 2;
		/// <summary>
		/// Attempts for version parsing in Detect and for the whole flash sequence in the Program
		/// worker.
		/// </summary>
		private const Byte PARSE_VERSION_RETRY = 2;

		public int previouslenght = 0;

		/// <summary>
		/// Log writer shared by every Log call; it is opened in Load and closed in FormClosing, so
		/// Log must not run before Load or after closing.
		/// </summary>
		public StreamWriter mErrorReport = null;

		/// <summary>
		/// Single state object shared by the UI thread, the timer and every background worker; the
		/// workers read and write this field rather than their DoWork argument.
		/// </summary>
		public ArgumentObj ArgObj = new ArgumentObj();
		/// <summary>
		/// Configuration and XML data: paths, server address, model and package lists, and device,
		/// target and flash descriptions.
		/// </summary>
		public ConfigXml mConfig = new ConfigXml();
		/// <summary>
		/// Serial and JTAG adapter state; in debug mode it is shown in the property grid, so edits
		/// there reach propertyGridNup_PropertyValueChanged.
		/// </summary>
		public SerialInterface serialinterface = new SerialInterface();
		public bool detailenable = true;
		/// <summary>
		/// Decides whether InitOutLog clears the log and resets verbosity. Load sets it true around
		/// its own call and false afterwards, and each update or manual-check run sets it true
		/// after its call, so the first run after Load skips the reset and later runs perform it.
		/// </summary>
		private static bool FirstIssued;

		/// <summary>
		/// Win32 rich-edit message that sets tab stops in dialog template units.
		/// </summary>
		const int EM_SETTABSTOPS = 0x00CB;

		private bool mIsDebugMode = false;

		/// <summary>
		/// True while an operation runs; the timer rotates the spinner icon only when it is set.
		/// ActivateControl(false) sets it and ActivateControl(true) clears it.
		/// </summary>
		bool IsRun = false;

		/// <summary>
		/// Both callback delegates are held in fields for the lifetime of the form so the native
		/// side always calls a live managed target.
		/// </summary>
		private CallBackPrintLogForDll mPrintLogForDLL;
		private CallBackPrintLogForWriteFlash mPrintLogForWriteFlash;
		/// <summary>
		/// Thread running PollMessage; it loops with no exit condition, and FormClosing aborts it.
		/// </summary>
		private Thread mTerminalthread;
		/// <summary>
		/// Backing field of ProgarmAutoMode; SetAutomode and SetManualmode toggle it, and Open and
		/// the property grid handler branch on it.
		/// </summary>
		private bool mProgramAutoMode;

		/// <summary>
		/// Download result codes; DownloadFilefromSelrerex and DownloadDB return only OK or
		/// WebException, and any other failure is thrown wrapped in an exception.
		/// </summary>
		public enum DownloadErrors : int {
			OK = 0,
            FileNotFoundException = 1,
            ArgumentOutOfRangeException = 2,
            WebException = 3,
            Exception = 255,
        }

		/// <summary>
		/// Results of native commands as returned by ParseCommand; positive non-zero values are
		/// application failures, and the negative range carries JTAG-level errors.
		/// </summary>
		public enum ProgramErrors {
			OK = 0,
			UserCancel = 1,
			FPGAFail = 2,
			MCUFail = 3,
			TargetNotDefined = 4,
			FlashBankNotDefined = 5,
			UNKNOWN = 255,
			/// <summary>
			/// ERROR_JTAG_CONNECTION_FAIL is tested by name, in AttachChain after the tap scan;
			/// elsewhere results are only compared against OK.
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
			ERROR_JTAG_CONNECTION_FAIL = -111,
		};

		/// <summary>
		/// The mode argument is compared exactly with "debug", so any other string, including null,
		/// leaves debug mode off. SetTabSize needs the rich text box handle, which is why it runs
		/// after InitializeComponent.
		/// </summary>
		public FormRalrerio(string mode) {
			InitializeComponent();
			SetTabSize(8);

			if (mode == "debug") {
				this.IsDebugMode = true;
			}
		}

		private void FormRalrerio_Load(object sender, EventArgs e) {
			string[] _varible = this.ProductVersion.Split(new char[] { '.', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
			this.Text = this.Text + " Ver" + _varible[0] + "." + _varible[1] + "." + _varible[2];
			comboBoxVersion.Enabled = false;
			comboBoxModelList.Enabled = false;
			checkBoxManual.Enabled = true;
			// Load starts at MaximumSize so that the bttnDetail_Click call below collapses the
			// detail row and shrinks the form to MinimumSize.
			this.Size = MaximumSize;
			this.bttnDetail_Click(this, null);
			// The OEM is taken from the first word of the title, and DownloadDB and the model
			// XPath below both use that OEM.
			serialinterface.SetOEM(this.Text.Split(' ')[0]);
			serialinterface.mMainMCU = "str911fam46_cpu";
			// XPath that selects the MODEL elements of the current OEM series; the property grid
			// handler rebuilds it when OEM changes.
			mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM + "']/MODEL";
			try {
				// The log file name comes from the title, including the version suffix just added,
				// and an earlier log with that name is removed so each run starts a fresh log.
				if (File.Exists(Application.StartupPath + "\\" + this.Text + ".log.txt")) {
					File.Delete(Application.StartupPath + "\\" + this.Text + ".log.txt");
				}
			} catch {
				mErrorReport = new StreamWriter(Stream.Null); // the old log cannot be removed (held open or read-only): this run keeps no log
			}
			// Still null only when the deletion succeeded or no old file existed; the file is then
			// opened for appending.
			if (mErrorReport == null) mErrorReport = File.AppendText(Application.StartupPath + "\\" + this.Text + ".log.txt");

			OperatingSystem os = Environment.OSVersion;
			Log("OS -->" + os.Platform.ToString() + ":" + os.Version.ToString(), mErrorReport);

			// The delegates are created here but registered with the native library only after the
			// adapter opens below.
			mPrintLogForDLL = new CallBackPrintLogForDll(CallBackPrintLogDll);
			mPrintLogForWriteFlash = new CallBackPrintLogForWriteFlash(CallBackFlashWrite);

			// Debug mode shows the serial interface in the property grid; otherwise both the grid
			// and the terminal log are hidden.
			if (this.IsDebugMode) {
				this.propertyGridNup.SelectedObject = this.serialinterface;
				this.propertyGridNup.Dock = DockStyle.Fill;
				this.splitContainerPropertryGridNup.Panel2Collapsed = false;
			} else {
				this.propertyGridNup.Visible = false;
				this.rtbLog.Visible = false;
			}
			// Starts with an empty file grid and the detail columns hidden.
			InitializeTable(false);
			// Passing true here makes InitOutLog clear the log and send "set verbose 0" once at
			// startup.
			FirstIssued = true;
			InitOutLog(FirstIssued);
			FirstIssued = false;

			// When the adapter fails to open, the rest of Load is skipped: no callbacks are
			// registered, no terminal thread runs and SetAutomode is never called.
			if (serialinterface.InitNS24() == FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
				AddLogCallback(mPrintLogForDLL);
				AddProgressCallback(mPrintLogForWriteFlash);
				ActivateANSIDecoder();
				this.SetAutomode();
			} else {
				MessageBox.Show("Fail to open serial port!\rPlease, check if service module is correctly installed.", "Warning");
				return;
			}
			this.propertyGridNup.Refresh();
		}

		/// <summary>
		/// Teardown order: stop native logging first, end the terminal thread, release the chain,
		/// and only then close the log file, because DetachChain still writes to it through
		/// DisplayStatus.
		/// </summary>
		private void FormRalrerio_FormClosing(object sender, FormClosingEventArgs e) {
			RemoveLogCallback(mPrintLogForDLL);
			// Null when Load returned early because the adapter did not open.
			if (mTerminalthread != null) {
				mTerminalthread.Abort();
				mTerminalthread.Join();
			}
			DeactivateRS232();
			this.DetachChain();
			mErrorReport.Close();
		}

		/// <summary>
		/// As an MDI child the form clears the parent's childFormNumber slot; as a standalone form
		/// it ends the whole process.
		/// </summary>
		private void FormRalrerio_FormClosed(object sender, FormClosedEventArgs e) {
			if (this.MdiParent != null) {
				((FormIDEMDIParent)this.MdiParent).childFormNumber = null;
			} else {
				Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
				currentProcess.Kill();
			}
		}

		public bool IsDebugMode {
			get {
				return mIsDebugMode;
			}
			set {
				mIsDebugMode = value;
			}
		}
		
		/// <summary>
		/// Starts the background poll loop; Load calls it once, after the callbacks are registered.
		/// </summary>
		public void ActivateANSIDecoder() {
			this.mTerminalthread = new Thread(new ThreadStart(PollMessage));
			this.mTerminalthread.Start();
		}

		/// <summary>
		/// Delegate shapes for the native callbacks and the cross-thread helpers;
		/// CallBackPrintLogForDll and CallBackPrintLogForWriteFlash must match the native callback
		/// signatures.
		/// </summary>
		public delegate void CallBackCheckedVersion(bool bReceive);
		public delegate void CallBackPrintLog(int value, string msg, LogLevels levels);
		public delegate void CallBackDisplayStatus(string msg);
		public delegate void CallBackRefreshControl(int row, string result);
		public delegate void CallBackPrintLogForDll(IntPtr priv, string file, int line, string function, string msg);
		public delegate void CallBackPrintLogForWriteFlash(int pg, string msg);
		public delegate void CallBackParseTerminal(ArrayList charset);
		public delegate void CallBackActivateControl(bool state);

		/// <summary>
		/// Routing levels for DisplayStatus: DebugSave only logs, Progress only moves the bar, User
		/// sets the status line and logs, and Progress_Info_DebugSave does all three; Default has
		/// no case and writes nothing.
		/// </summary>
		public enum LogLevels {
			DebugSave = 1,
			Progress = 2,
			Progress_Info_DebugSave = 3,
			User = 4,
			Default = 255,
		};

		/// <summary>
		/// Set when the user picks a version in manual mode; the Detect completion handler uses
		/// selectedPackage as the package name and then clears this flag.
		/// </summary>
		public bool isConfirmed = false;
		string selectedPackage = null;

		/// <summary>
		/// Writes one line of the form "&lt;local date-time&gt; :message" followed by a carriage
		/// return, and flushes at once so the file is current even if the process is killed.
		/// </summary>
		public static void Log(string logMessage, TextWriter w) {
			w.WriteLine("{0} :{1}\r", DateTime.Now.ToString(), logMessage);
			w.Flush();
		}

		/// <summary>
		/// Start time for the elapsed-time report printed by the Reboot worker; set when a
		/// programming run starts.
		/// </summary>
		DateTime ReferenceStartTime;

		#region  DisplayStatus section
		/// <summary>
		/// Progress callback from the native flash writer. ipg is the percent done of the current
		/// action, and the overall progress is spread across CountOfActions actions.
		/// </summary>
		private void CallBackFlashWrite(int ipg, string msg) {
			// Prevents the division below from dividing by zero when no actions were counted.
			if (ArgObj.CountOfActions == 0) {
				ArgObj.CountOfActions = 1;
			}
			// Overall percent = (ipg + IndexOfCurrentAction × 100) / CountOfActions, using integer
			// division. With 3 actions, the second action at 50 percent gives (50 + 100) / 3 = 50.
			// Any value above 100 is clamped to 100.
			if ((((ipg + (ArgObj.IndexOfCurrentAction * 100)) / ArgObj.CountOfActions) <= 100)) {
				this.dgvProgress.InvokeIfNeeded(() => {
					this.dgvProgress.Rows[0].Cells[0].Value = ((ipg + (ArgObj.IndexOfCurrentAction * 100)) / ArgObj.CountOfActions);
				});
			} else {
				this.dgvProgress.InvokeIfNeeded(() => {
					this.dgvProgress.Rows[0].Cells[0].Value = (100);
				});
			}

			// A report of 100 closes the current action, so the next callback's percent is offset
			// by one more full action.
			if (ipg == 100)
				ArgObj.IndexOfCurrentAction++;

			this.dgvStatus.InvokeIfNeeded(() => {
				this.dgvStatus.Rows[0].Cells[0].Value = msg;
			});

			// The per-row progress cell shows the raw percent of the row at ArgObj.Index, not the
			// overall value.
			if (this.dgvInformation.RowCount != 0) {
				this.dgvInformation.InvokeIfNeeded(() => {
					dgvInformation.Rows[ArgObj.Index].Cells["ColStatus"].Value = ipg;
				});
			}
		}
		
		/// <summary>
		/// Native log callback. A null message clears the terminal box; any other message goes to
		/// the serial interface's string buffer and to the log file.
		/// </summary>
		private void CallBackPrintLogDll(IntPtr priv, string file, int line, string function, string msg) {
			if (msg == null) {
				rtbLog.InvokeIfNeeded(() => {
					rtbLog.Clear();
				});
				return;
			}
			serialinterface.AddString(msg);
			Log(msg, mErrorReport);
		}
		
		/// <summary>
		/// When update is true, clears the terminal box and sets native verbosity to 0; otherwise
		/// does nothing.
		/// </summary>
		private void InitOutLog(bool update) {
			if (update) {
				this.rtbLog.Clear();
				string temp = "set verbose 0";
				ParseCommand(temp.Length, temp);
			}
		}

		/// <summary>
		/// Every control update is marshalled through InvokeIfNeeded, so background workers and
		/// native callbacks may call this method.
		/// </summary>
		private void DisplayStatus(int value, string msg, LogLevels levels) {
			switch (levels) {
				// Sent to the serial interface's string buffer and the log file, but not to the
				// status line.
				case LogLevels.DebugSave:
					serialinterface.AddString(msg);
					Log(msg, mErrorReport);
					break;

				case LogLevels.Progress:
					this.dgvProgress.InvokeIfNeeded(() => {
						this.dgvProgress.Rows[0].Cells[0].Value = value;
					});
					this.dgvProgress.InvokeIfNeeded(() => {
						this.dgvProgress.Update();
					});
					break;
				case LogLevels.Progress_Info_DebugSave:
					this.dgvProgress.InvokeIfNeeded(() => {
						this.dgvProgress.Rows[0].Cells[0].Value = value;
					});
					this.dgvProgress.InvokeIfNeeded(() => {
						this.dgvProgress.Update();
					});

					this.dgvStatus.InvokeIfNeeded(() => {
						this.dgvStatus.Rows[0].Cells[0].Value = msg;
					});
					this.dgvStatus.InvokeIfNeeded(() => {
						this.dgvStatus.Update();
					});

					serialinterface.AddString(msg);
					Log(msg, mErrorReport);
					break;
				case LogLevels.User:
					this.dgvStatus.InvokeIfNeeded(() => {
						this.dgvStatus.Rows[0].Cells[0].Value = msg;
					});
					this.dgvStatus.InvokeIfNeeded(() => {
						this.dgvStatus.Update();
					});

					serialinterface.AddString(msg);
					Log(msg, mErrorReport);
					break;
			}
		}

		#endregion

		/// <summary>
		/// Downloads one XML file from the configured server into DefaultXmlPath, replacing any
		/// local copy. The option "deviceDB" fetches the device file by its name; any other option
		/// becomes the query string of GetXml.aspx, for example "U=&lt;oem&gt;&amp;C=M" for a model
		/// list.
		/// </summary>
		private DownloadErrors DownloadFilefromSelrerex(string filename, string option) {
			string localFile = mConfig.DefaultXmlPath + filename;
			try {
				// The local copy is deleted first because the stream below uses CreateNew, which
				// fails when the file exists.
				if (File.Exists(localFile)) {
					File.Delete(localFile);
				}
				DisplayStatus(0, string.Format("Downloading {0} from server....", filename), LogLevels.User);
				using (FileStream localFileStream = new FileStream(localFile, FileMode.CreateNew)) {
					BinaryWriter reqdataStream = new BinaryWriter(localFileStream);

					HttpWebRequest reqServer;
					if (option == "deviceDB") {
						reqServer = (HttpWebRequest)WebRequest.Create(mConfig.WebServerAddr + mConfig.DeviceXmlName);
					} else {
						reqServer = (HttpWebRequest)WebRequest.Create(mConfig.WebServerAddr + "GetXml.aspx?" + option);
					}
					// Timeout in milliseconds: 180000 ms is three minutes.
					reqServer.Timeout = 180000;
					Stream res = reqServer.GetResponse().GetResponseStream();

					byte[] buff = new byte[1024];
					int read = 0;
					// Copies in 1 KB blocks until Read returns 0 at the end of the stream.
					while ((read = res.Read(buff, 0, buff.Length)) > 0) {
						localFileStream.Write(buff, 0, read);
					}
					localFileStream.Close();
					reqdataStream.Close();
				}
			} catch (WebException) {
				DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
				return DownloadErrors.WebException;
			} catch (Exception e) {
				throw new Exception("DownloadFilefromSelrerex",e);
			}

			return DownloadErrors.OK;
		}

		/// <summary>
		/// Refreshes the local XML databases in order: the package list, one or more model lists,
		/// then the device list. Each file is reloaded after its download only to read its /DOC
		/// date attribute for the log, and the code of the first failing download is returned.
		/// </summary>
		private DownloadErrors DownloadDB() {
			DownloadErrors err;
			XmlDocument dbDoc = new XmlDocument();
			string datestring;

			DisplayStatus(0, "Download release information...\n\r", LogLevels.DebugSave);
			
			try{
				if (!Directory.Exists(mConfig.DefaultXmlPath)){
					Directory.CreateDirectory(mConfig.DefaultXmlPath);
				}
				// A title starting with "Nup" sends an empty query; any other title asks for its
				// OEM's packages with "U=<oem>".
				if((err = DownloadFilefromSelrerex(mConfig.PackageXmlName, ((this.Text.Split(' ')[0] != "Nup") ? "U=" + serialinterface.OEM.ToString() : ""))) != DownloadErrors.OK) {
					return err;
				} else {
					dbDoc.Load(mConfig.DefaultXmlPath + mConfig.PackageXmlName);
					datestring = dbDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
					DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", datestring), LogLevels.DebugSave);

					// The "Nup" title downloads its own model list and then four more model lists
					// with fixed U values, each into its own file; other titles download only
					// their OEM's list.
					switch (this.Text.Split(' ')[0]) {
						case "Nup":
							if ((err = DownloadFilefromSelrerex(mConfig.ModelXmlName, "U=" + serialinterface.OEM.ToString() + "&C=M")) != DownloadErrors.OK) {
								return err;
							} else {
								dbDoc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
								datestring = dbDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
								DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", datestring), LogLevels.DebugSave);
								if ((err = DownloadFilefromSelrerex(mConfig.MarsahllModelXmlName, "U=velvito&C=M")) != DownloadErrors.OK) {
									return err;
								} else {
									dbDoc.Load(mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName);
									datestring = dbDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
									DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", datestring), LogLevels.DebugSave);
									if ((err = DownloadFilefromSelrerex(mConfig.RalrerioModelXmlName, "U=ralrerio&C=M")) != DownloadErrors.OK) {
										return err;
									} else {
										dbDoc.Load(mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName);
										datestring = dbDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
										DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", datestring), LogLevels.DebugSave);
										if ((err = DownloadFilefromSelrerex(mConfig.DravonixModelXmlName, "U=dravonix&C=M")) != DownloadErrors.OK) {
											return err;
										} else {
											dbDoc.Load(mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName);
											datestring = dbDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
											DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", datestring), LogLevels.DebugSave);
											if ((err = DownloadFilefromSelrerex(mConfig.IxrinoModelXmlName, "U=ixrino&C=M")) != DownloadErrors.OK) {
												return err;
											} else {
												dbDoc.Load(mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName);
												datestring = dbDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
												DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", datestring), LogLevels.DebugSave);
											}
										}
									}
								}
							}
							break;

						default:
							if ((err = DownloadFilefromSelrerex(mConfig.ModelXmlName, "U=" + serialinterface.OEM.ToString() + "&C=M")) != DownloadErrors.OK) {
								return err;
							}
							dbDoc.Load(mConfig.DefaultXmlPath + mConfig.ModelXmlName);
							datestring = dbDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
							DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", datestring), LogLevels.DebugSave);
							break;
					}
					// The device list is downloaded last, for every title.
					if ((err = DownloadFilefromSelrerex(mConfig.DeviceXmlName, "deviceDB")) != DownloadErrors.OK) {
						return err;
					} else {
						dbDoc.Load(mConfig.DefaultXmlPath + mConfig.DeviceXmlName);
						datestring = dbDoc.DocumentElement.CreateNavigator().Select("/DOC").Current.GetAttribute("date", "");
						DisplayStatus(0, string.Format("Success...Update date:{0}\n\r", datestring), LogLevels.DebugSave);
					}
				}
			} catch (Exception e) {
				throw new Exception("DownloadDB",e);
			}
			DisplayStatus(0, "Release information is successfully downloaded.\n\r", LogLevels.User);
			// Marks the XML set as present; the OEM change handler and fatal extraction results
			// clear the flag again.
			mConfig.IsExistXML = true;
			return DownloadErrors.OK;
		}

		/// <summary>
		/// Rebuilds the model combo box from the IDCodes of the taps found by the last chain scan,
		/// using the config's model list for that chain. A false state returns at once, so the
		/// state checks further down always pass.
		/// </summary>
		private void UpdateModelList(bool state) {
			if (!state) 
				return;

			// A chain of two taps gives a two-element IDCode array, in tap-list order.
			string[] strNow = new string[serialinterface.JTAGTaps.Count];
			for (int i = 0; i < strNow.Length; i++) {
				strNow[i] = serialinterface.JTAGTaps[i].IDCode;
			}

			mConfig.CreateModelListByChain(strNow);

			if (this.comboBoxModelList.Items != null) {
				this.comboBoxModelList.InvokeIfNeeded(() => {
					this.comboBoxModelList.Items.Clear();
				});
			}

			int index = 0;
			if (state) {
				DisplayStatus(0, "Updating model list\n\r", LogLevels.DebugSave);
			}
			foreach (string Modelname in mConfig.mModelList) {
				string temp = Modelname;
				this.comboBoxModelList.InvokeIfNeeded(() => {
					this.comboBoxModelList.Items.Add(temp); ;
				});

				if (state) {
					DisplayStatus(0, "\t" + string.Format("{0:D2}:{1}\n\r", index++, Modelname), LogLevels.DebugSave);
				}
				// When the user did not just change the model, ModelName is cleared; this runs
				// inside the loop, so it happens only when the model list is not empty.
				if (!mConfig.IsModelChanged) {
					serialinterface.ModelName = null;
				}
			}
		}

		private void ClearFileListTable() {
			dgvInformation.InvokeIfNeeded(() => {
				dgvInformation.Rows.Clear();
			});
		}

		/// <summary>
		/// True shows the detail columns and false hides them; this method only ever shows
		/// ColDetect and only ever hides ColTapPosition.
		/// </summary>
		private void InitializeTable(bool state) {
			this.dgvInformation.Rows.Clear();
			if (state) {
				dgvInformation.Columns["ColTargetName"].Visible = true;
				dgvInformation.Columns["ColFileType"].Visible = true;
				dgvInformation.Columns["ColResult"].Visible = true;
				dgvInformation.Columns["ColDetect"].Visible = true;
				dgvInformation.Columns["ColRemark"].Visible = true;
			} else {
				dgvInformation.Columns["ColTargetName"].Visible = false;
				dgvInformation.Columns["ColFileType"].Visible = false;
				dgvInformation.Columns["ColResult"].Visible = false;
				dgvInformation.Columns["ColRemark"].Visible = false;
				dgvInformation.Columns["ColTapPosition"].Visible = false;
			}
		}

		/// <summary>
		/// Adds files the user chose to the package's file list and to the grid with unknown
		/// versions. A model must be selected first, because the file list is looked up by model
		/// name.
		/// </summary>
		private void AddFiles(OpenFileDialog dlg) {
			int index = 0;
			if (serialinterface.ModelName == null) { 
				MessageBox.Show("Select model manually from the list.");
				return;
			}
			PackagesInfo packageListCopyRef = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

			// Every selected file joins the package list, but a grid row is added only when its
			// path contains a dot; the last dot-separated part becomes the file type.
			foreach (string item in dlg.FileNames) {
				FileXmlInfo tempfile = new FileXmlInfo();
				tempfile.name = item;
				tempfile.update = true;
				packageListCopyRef.FileList.Add(tempfile);
				string[] strs = item.Split('.');
				if (strs.Count() >= 2) {
					string chipname;
					if (strs[strs.Count() - 1].CompareTo("xsvf") == 0) {
						chipname = "None";
					} else {
						chipname = "None";
					}
					string filetype = strs[strs.Count() - 1];

					// Row cells in column order: status, file, target name, file type, result
					// "ready", detected and latest version, full path in the remark column, tap
					// position 0, checked.
					dgvInformation.Rows.Add(new Object[] { 0, item, chipname, filetype, "ready", "Unknown", "Unknown", item, 0, true });
					index++;
				}
			}
		}

		/// <summary>
		/// Adds one grid row for a file that exists, and returns false only when it does not. The
		/// row shows the file name, keeps the full path in the remark column (which the Program
		/// worker reads) and labels its progress cell "Wait..". A name with no dot adds no row but
		/// still returns true.
		/// </summary>
		private bool AddFiles(string strfilenames, string chipname, string detectedversion, string latestversion, string tapposition, bool isUpdate) {
			string filetype;
			int index = 0;
			if (!File.Exists(strfilenames))
				return false;
			// For "C:\pkg\a.b.bin" the name is "a.b.bin" and the file type is "bin".
			string[] strs = strfilenames.Split(new char[] { '\\' });
			string[] filename = strs[strs.Count() - 1].Split(new char[] { '.' });
			if (filename.Count() > 1) {
				filetype = filename[filename.Count() - 1];
				dgvInformation.Rows.Add(new Object[] { 0, strs[strs.Count() - 1], chipname, filetype, "ready", detectedversion, latestversion, strfilenames, tapposition, isUpdate });
				if (dgvInformation.Rows.Count > 0) {
					((DataGridViewProgressbarCell)(dgvInformation.Rows[dgvInformation.Rows.Count - 1].Cells["ColStatus"])).DrawText = "Wait..";
				}
				index++;
			}
			return true;
		}

		/// <summary>
		/// True re-enables the update and release controls, blocks row deletion and clears IsRun.
		/// False disables those controls, allows row deletion and sets IsRun.
		/// </summary>
		private void ActivateControl(bool state) {
			if (state) {
				bttnUpdate.InvokeIfNeeded(() => {
					bttnUpdate.Enabled = true;
				});
				radioButtonBeta.InvokeIfNeeded(() => {
					radioButtonBeta.Enabled = true;
				});
				radioButtonRC.InvokeIfNeeded(() => {
					radioButtonRC.Enabled = true;
				});
				radioButtonRTM.InvokeIfNeeded(() => {
					radioButtonRTM.Enabled = true;
				});
				this.dgvInformation.InvokeIfNeeded(() => {
					this.dgvInformation.AllowUserToDeleteRows = false;
				});
				IsRun = false;
			} else {
				bttnUpdate.InvokeIfNeeded(() => {
					bttnUpdate.Enabled = false;
				});
				radioButtonBeta.InvokeIfNeeded(() => {
					radioButtonBeta.Enabled = false;
				});
				radioButtonRC.InvokeIfNeeded(() => {
					radioButtonRC.Enabled = false;
				});
				radioButtonRTM.InvokeIfNeeded(() => {
					radioButtonRTM.Enabled = false;
				});
				this.dgvInformation.InvokeIfNeeded(() => {
					this.dgvInformation.AllowUserToDeleteRows = true;
				});
				IsRun = true;
			}
		}

		/// <summary>
		/// Sets a row's result text and, in automatic mode, updates its version and progress cells
		/// from the matching package file entry. An entry matches when the last path segment of its
		/// name equals the row's file column.
		/// </summary>
		private void RefreshdgvInformation(int row, string result, ArgumentObj argObj) {
			this.dgvInformation.InvokeIfNeeded(() => {
				dgvInformation.Rows[row].Cells["ColResult"].Value = result;
			});

			// Manual rows have no package entries, so only the result text changes.
			if (argObj.modes == UpdateOptions.Manual)
				return;

			// Called for its effect on the device data; the list it returns is not used here.
			serialinterface.GetDeviceInfo();

			PackagesInfo packageListCopyRef = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
			switch (result) {
				case "Updating":
					foreach (FileXmlInfo tempfile in packageListCopyRef.FileList) {
						string[] strname = tempfile.name.Split(new char[] { '\\' });
						if (strname[strname.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString()) {
							this.dgvInformation.InvokeIfNeeded( () => {
								dgvInformation.Rows[row].Cells["ColDetect"].Value = tempfile.DetectedVersion.ToString() == "0.0.0.0" ? "Unknown" : tempfile.DetectedVersion.ToString();
							});
							this.dgvInformation.InvokeIfNeeded(() => {
								dgvInformation.Rows[row].Selected = true;
							});
							this.dgvInformation.InvokeIfNeeded(() => {
								dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.DeepSkyBlue;
							});
						}
					}
					break;
				// Shows the updated version, resets the bar and labels the row OK. The result text
				// "Completed" is what the Program completion handler checks for.
				case "Completed":
					foreach (FileXmlInfo tempfile in packageListCopyRef.FileList) {
						string[] strname = tempfile.name.Split(new char[] { '\\' });
						if (strname[strname.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString()) {
							this.dgvInformation.InvokeIfNeeded(() => {
								dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString();
							});
							this.dgvInformation.InvokeIfNeeded(() => {
								dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black;
							});
							this.dgvInformation.InvokeIfNeeded(() => {
								dgvInformation.Rows[row].Cells["ColStatus"].Value = 0;
							});
							this.dgvInformation.InvokeIfNeeded(() => {
								((DataGridViewProgressbarCell)(dgvInformation.Rows[row].Cells["ColStatus"])).DrawText = "OK";
							});
							serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
						}
					}
					break;
				// Same as Completed, except the row is labelled FAIL.
				case "Failed":
					foreach (FileXmlInfo tempfile in packageListCopyRef.FileList) {
						string[] strname = tempfile.name.Split(new char[] { '\\' });
						if (strname[strname.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString()) {
							this.dgvInformation.InvokeIfNeeded(() => {
								dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.UpdatedVersion.ToString();
							});
							this.dgvInformation.InvokeIfNeeded(() => {
								dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black;
							});
							this.dgvInformation.InvokeIfNeeded(() => {
								dgvInformation.Rows[row].Cells["ColStatus"].Value = 0;
							});
							this.dgvInformation.InvokeIfNeeded(() => {
								((DataGridViewProgressbarCell)(dgvInformation.Rows[row].Cells["ColStatus"])).DrawText = "FAIL";
							});
							serialinterface.UdatedVersion = tempfile.UpdatedVersion.ToString();
						}
					}
					break;
				
				// Any other result, such as the empty string from ProgramAuto when nothing needs
				// updating, shows the detected version as the latest and labels the row OK.
				default :
					foreach (FileXmlInfo tempfile in packageListCopyRef.FileList) {
						string[] strname = tempfile.name.Split(new char[] { '\\' });
						if (strname[strname.Count() - 1] == dgvInformation.Rows[row].Cells["ColFile"].Value.ToString()) {
							this.dgvInformation.InvokeIfNeeded(() => {
								dgvInformation.Rows[row].Cells["ColLatest"].Value = tempfile.DetectedVersion.ToString();
							});
							this.dgvInformation.InvokeIfNeeded(() => {
								dgvInformation.Rows[row].DefaultCellStyle.SelectionBackColor = Color.Black;
							});
							this.dgvInformation.InvokeIfNeeded(() => {
								dgvInformation.Rows[row].Cells["ColStatus"].Value = 0;
							});
							this.dgvInformation.InvokeIfNeeded(() => {
								((DataGridViewProgressbarCell)(dgvInformation.Rows[row].Cells["ColStatus"])).DrawText = "OK";
							});
						}
					}
					break;
			}
			this.dgvInformation.InvokeIfNeeded(() => {
				this.dgvInformation.Refresh();
			});

		}

		/// <summary>
		/// Starts an asynchronous download of the package archive from the server's /OCU/ folder
		/// into DefaultXmlPath and returns true at once; webClient_DownloadFileCompleted handles
		/// the outcome.
		/// </summary>
		private bool DownloadPackages(string filename) {
			bool success = true;
			WebClient webClient;
			string localFileName;
			webClient = new WebClient();
			
			if (!Directory.Exists(mConfig.DefaultXmlPath)) {
				Directory.CreateDirectory(mConfig.DefaultXmlPath);
			}
			localFileName = mConfig.DefaultXmlPath + filename;
			DisplayStatus(0, string.Format("Request to download {0}\n\r", filename), LogLevels.User);
			DisplayStatus(0, string.Format("Save as {0}\n\r", localFileName), LogLevels.DebugSave);

			//Attach event handlers for the download progress events
			
			webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(webClient_DownloadFileCompleted);
			webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);
			webClient.DownloadFileAsync(new Uri(mConfig.WebServerAddr + "/OCU/" + filename), localFileName);

			return success;
		}

		/// <summary>
		/// Feeds WebClient progress to the progress bar only.
		/// </summary>
		public void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e) {
			DisplayStatus(e.ProgressPercentage, "", LogLevels.Progress);
		}

		/// <summary>
		/// On success, checks that the package file exists under the name GetPackageName derives
		/// and then starts extraction with ArgObj. On failure, sets isFinished so the timer resets
		/// the controls.
		/// </summary>
		public void webClient_DownloadFileCompleted(Object sender, AsyncCompletedEventArgs e) {
			if (e.Error == null) {
				DisplayStatus(0, string.Format("Release package is successfully downloaded.\n\r"), LogLevels.User);
			} else {
				DisplayStatus(0, string.Format("Fail to download release package.\n\r"), LogLevels.User);
				ArgObj.isFinished = true;
				return;
			}
			// GetPackageName re-reads the package list; if no file with that name exists, the run
			// stops here.
			if (!File.Exists(mConfig.DefaultXmlPath + GetPackageName())) {
				DisplayStatus(0, string.Format("ERROR : File not found {0}\n\r", mConfig.DefaultXmlPath + GetPackageName()), LogLevels.User);
				return;
			}
			DisplayStatus(0, string.Format("Package file: {0} downloaded.....OK\n\r", GetPackageName()), LogLevels.DebugSave);
			backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
		}

		/// <summary>
		/// Outcome of QueryModel: DBException for any data lookup failure, and DETECTError when no
		/// model is known yet but a model list exists.
		/// </summary>
		public enum QueryErrors {
			OK=0,
			DBException=1,
			DETECTError=2,
			MANUAL_OK=3
		}

		/// <summary>
		/// Checks package, model and model-device data in that order. Each lookup returns null on
		/// success or an error text, which is logged and mapped to DBException.
		/// </summary>
		private QueryErrors QueryModel() {
			string str = null;
			str = mConfig.GetPackageInfo();
			if (str != null) {
				DisplayStatus(0, string.Format("{0}\n\r", str), LogLevels.DebugSave);
				return QueryErrors.DBException;
			}

			if (serialinterface.ModelName != null) {
				str = mConfig.GetModelInfo(serialinterface.ModelName);
				if (str != null) {
					DisplayStatus(0, string.Format("{0}\n\r", str), LogLevels.User);
					return QueryErrors.DBException;
				}
			} else {
				// With no model selected, an empty model list is a data problem; otherwise the
				// user can still pick a model, so the result is DETECTError.
				if (mConfig.mModelList.Count == 0) {
					return QueryErrors.DBException;
				}
				return QueryErrors.DETECTError;
			}

			str = mConfig.GetModelDeviceInfo();
			if (str != null) {
				DisplayStatus(0, string.Format("{0}\n\r", str), LogLevels.User);
				return QueryErrors.DBException;
			}

			return QueryErrors.OK;
		}

		/// <summary>
		/// Same checks as QueryModel reduced to a bool; here a missing model name is a plain
		/// failure.
		/// </summary>
		private bool VerifyResult() {
			string str = null;
			str = mConfig.GetPackageInfo();
			if (str != null) {
				DisplayStatus(0, string.Format("{0}\n\r", str), LogLevels.DebugSave);
				return false;
			}

			if (serialinterface.ModelName != null) {
				str = mConfig.GetModelInfo(serialinterface.ModelName);
				if (str != null) {
					DisplayStatus(0, string.Format("{0}\n\r", str), LogLevels.User);
					return false;
				}
			} else {
				return false;

			}

			str = mConfig.GetModelDeviceInfo();
			if (str != null) {
				DisplayStatus(0, string.Format("{0}\n\r", str), LogLevels.User);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Records whether the user picked a different model, sets the baud rate for it, reloads
		/// the version list and empties that model's package file list.
		/// </summary>
		private void comboBoxModelList_SelectedIndexChanged(object sender, EventArgs e) {
			if (serialinterface.ModelName != (string)comboBoxModelList.SelectedItem) {
				serialinterface.ModelName = (string)comboBoxModelList.SelectedItem;
				mConfig.IsModelChanged = true;
			} else {
				mConfig.IsModelChanged = false;
			}
			// "BCI-SE1" uses 38400 baud; every other model uses 115200.
			switch (serialinterface.ModelName) {
				case "BCI-SE1":
					serialinterface.BaudRate = 38400;
					break;
				default:
					serialinterface.BaudRate = 115200;
					break;
			}
			this.UpdateVersionList();
			// Looked up with the combo item as the key; the null check covers a model with no
			// package data.
			PackagesInfo packageListCopyRef = (PackagesInfo)mConfig.mPackageList[comboBoxModelList.SelectedItem];
			if (packageListCopyRef != null) {
				packageListCopyRef.FileList.Clear();
			}
		}

		/// <summary>
		/// Returns the package archive name for the current model, or null when no model is
		/// selected or no package data exists. The name is set inside the loop over the file list,
		/// so a package with an empty file list also yields null.
		/// </summary>
		private string GetPackageName() {
			string fileName = null;
			try {
				serialinterface.GetDeviceInfo();
				if (serialinterface.ModelName != null){
					PackagesInfo tempPackageList = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
					if (tempPackageList == null) {
						DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
						return fileName;
					}

					foreach(FileXmlInfo tempfile in tempPackageList.FileList) {
						fileName = tempPackageList.Package.name;
					}
				} else {
					DisplayStatus(0, "Select model manually\n\r", LogLevels.User);
					return fileName;
				}
			} catch (Exception e) {
				throw new Exception("GetPackageName Error",e);
			}
			return fileName;
		}

		/// <summary>
		/// Fills the grid from the package file list and binds each file to its tap's ImageFile.
		/// Manual selection adds every entry whose version comparison gives ALWAYSUPDATE.
		/// Diagnostic selection adds each entry whose device id matches a detected device, after
		/// comparing versions with that device. Returns false when a listed file is missing on
		/// disk.
		/// </summary>
		private bool CheckUpdate(ArgumentObj argObj) {
			bool state = true;
			ArrayList mArray;

			mArray = serialinterface.GetDeviceInfo();
			PackagesInfo packageListCopyRef = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];

			switch (argObj.modelSelections) {

				case ArgumentObj.ModelSelections.ManualSelction:
					if (packageListCopyRef != null) {
						foreach (FileXmlInfo tempfile in packageListCopyRef.FileList) {
							if (tempfile.CompareVesion(null) == FileXmlInfo.Difference.ALWAYSUPDATE) {
								string filename = tempfile.name;
								// The chip name is the device id up to the first underscore, so
								// "str911fam46_cpu" becomes "str911fam46".
								string strchipname = tempfile.devid.Split('_')[0];
								// order is 1-based: order 2 gives tap position "1" here and
								// jtagtaps[1] below.
								state = AddFiles(filename, strchipname, "Unknown", tempfile.LatestVersion.ToString(), (tempfile.order - 1).ToString(), true);
							}
							if (!state) {
								DisplayStatus(0, string.Format("Error: {0} is not found.\n\r", tempfile.name), LogLevels.User);
								break;
							}
							// An order of 0 is used directly as index 0 instead of becoming -1.
							if (tempfile.order > 0) {
								serialinterface.jtagtaps[tempfile.order - 1].ImageFile = tempfile.name;
							} else {
								serialinterface.jtagtaps[tempfile.order].ImageFile = tempfile.name;
							}
						}
					}
					break;

				case ArgumentObj.ModelSelections.DiagSelection:
					if (packageListCopyRef != null) {
						foreach (FileXmlInfo tempfile in packageListCopyRef.FileList) {
							foreach (DeviceInfo info in mArray) {
								if (tempfile.devid == info.ID) {
									// Compares against the detected version before the entry's
									// DetectedVersion and update fields are read below.
									tempfile.CompareVesion(info.Version);
									string filename = tempfile.name;
									string strchipname = tempfile.devid.Split('_')[0];
									state = AddFiles(filename, strchipname, tempfile.DetectedVersion.ToString(), tempfile.LatestVersion.ToString(), (tempfile.order - 1).ToString(), tempfile.update);
									if (!state) {
										DisplayStatus(0, string.Format("Error: {0} is not found.\n\r", tempfile.name), LogLevels.User);
										break;
									}
									if (tempfile.order > 0) {
										serialinterface.jtagtaps[tempfile.order - 1].ImageFile = tempfile.name;
									} else {
										serialinterface.jtagtaps[tempfile.order].ImageFile = tempfile.name;
									}
								}
							}
							// A missing file also stops the outer loop.
							if (!state) {
								break;
							}
						}
					}
					break;

				default:
					break;
			}
			this.propertyGridNup.InvokeIfNeeded(() => {
				this.propertyGridNup.Refresh();
			});

			return state;
		}

		private void RefreshPropertyGrid(bool state) {
			if (state) {
				this.propertyGridNup.Refresh();
			}
		}

		/// <summary>
		/// Finds the package entry whose full name equals the given path; manual runs have no
		/// package entries and get null.
		/// </summary>
		private FileXmlInfo GetFileinfo(string filename, ArgumentObj argObj) {
			if (argObj.modes == UpdateOptions.Manual)
				return null;

			PackagesInfo tempPackageList = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
			foreach (FileXmlInfo tempfileList in tempPackageList.FileList) {
				if (filename == tempfileList.name) {
					return tempfileList;
				}
			}
			return null;
		}

		#region delegate about Icon, Check event
		/// <summary>
		/// Timer tick that animates the spinner and also sequences runs. When a worker has set
		/// isFinished, it programs the next grid row if ArgObj.Index is still below the row count;
		/// otherwise it resets the index, the model choice and all selection controls. Other code
		/// sets Index to the row count to force the reset path.
		/// </summary>
		public void timerForIcon_Tick(object sender, EventArgs e) {
			if (IsRun) {
				label1.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
				label1.Invalidate();
			}

			if (ArgObj.isFinished) {
				if (ArgObj.Index < dgvInformation.Rows.Count) {
					ProgramNextTarget();
				} else {
					ArgObj.Index = 0;
					serialinterface.ModelName = null;
					ActivateControl(true);
					this.comboBoxModelList.InvokeIfNeeded(() => {
						comboBoxModelList.Items.Clear();
					});
					this.comboBoxModelList.InvokeIfNeeded(() => {
						comboBoxModelList.Text = "";
					});
					this.comboBoxVersion.InvokeIfNeeded(() => {
						comboBoxVersion.Items.Clear();
					});
					this.comboBoxVersion.InvokeIfNeeded(() => {
						comboBoxVersion.Text = "";
					});
					this.checkBoxManual.InvokeIfNeeded(() => {
						checkBoxManual.Enabled = true;
					});
					this.comboBoxVersion.InvokeIfNeeded(() => {
						comboBoxVersion.Enabled = true;
					});
					this.comboBoxModelList.InvokeIfNeeded(() => {
						comboBoxModelList.Enabled = true;
					});
					this.checkBoxManual.InvokeIfNeeded(() => {
						checkBoxManual.Checked = false;
					});
				}
				// Cleared after handling, so each finish is acted on only once.
				ArgObj.isFinished = false;
			}
		}
		#endregion

		/// <summary>
		/// Hex dump of a string in the system ANSI encoding, two lowercase digits per byte, with a
		/// newline inserted before every 0x1B byte; "A", 0x1B, "B" gives "41\n1b42".
		/// </summary>
		public string str2hex(string strData) {
			string str_hex = "";
			byte[] bytes;

			bytes = str2bytes(strData);
			foreach (byte c in bytes) {
				if (c == 0x1b) {
					str_hex = str_hex + '\n';
				}
				str_hex += string.Format("{0:x2}", c);
			}
			return str_hex;
		}

		public byte[] str2bytes(string byteData) {
			return Encoding.Default.GetBytes(byteData);
		}

		/// <summary>
		/// Draws decoded terminal characters. A clear-screen flag empties the box, character 8
		/// (backspace) removes the last character, and anything else is appended with its
		/// background and font colours.
		/// </summary>
		public void TerminalMessage(ArrayList charset) {
			foreach (ANSIChar temp in charset) {
				if (temp.clearscreen) {
					rtbLog.InvokeIfNeeded(() => {
						rtbLog.Clear();
					});
				}
				if (temp.character == 8) {
					rtbLog.InvokeIfNeeded(() => {
						if (rtbLog.TextLength > 0) {
							// The box is read-only, so deleting through SelectedText needs
							// ReadOnly lifted briefly.
							rtbLog.ReadOnly = false;
							rtbLog.Select(rtbLog.TextLength - 1, 1);
							rtbLog.SelectedText = "";
							rtbLog.ReadOnly = true;
						}
					});
				} else {
					rtbLog.InvokeIfNeeded(() => {
						// The background colour applies to the whole box, so the last character's
						// colour wins.
						rtbLog.BackColor = temp.backgroundcolor;
					});
					rtbLog.InvokeIfNeeded(() => {
						rtbLog.SelectionColor = temp.fontcolor;
					});
					rtbLog.InvokeIfNeeded(() => {
						rtbLog.AppendText(((char)temp.character).ToString());
					});
				}
			}
		}

		/// <summary>
		/// Runs on mTerminalthread. Every 10 ms it asks the serial interface to parse its buffer
		/// and draws any characters that come back. The loop has no exit condition.
		/// </summary>
		public void PollMessage() {
			while (true) {
				serialinterface.ParseBuffer();
				ArrayList data = new ArrayList();
				data = serialinterface.GetResult();
				if (data != null) {
					if (data.Count > 0) {
						this.TerminalMessage(data);
					}
				}
				Thread.Sleep(10);
			}
		}

		#region buttonclick event

		/// <summary>
		/// Tab stops are in dialog units, each a quarter of an average character width, so space ×
		/// 4 puts a stop every space characters; 8 gives 32 units.
		/// </summary>
		public void SetTabSize(int space) {
			int[] tabStops = new int[] { space * 4 };
			SendMessage(rtbLog.Handle, EM_SETTABSTOPS, tabStops.Length, tabStops);
		}

		/// <summary>
		/// Automatic update: resets the log, refreshes the XML databases when online or switches to
		/// local data when offline, reattaches the JTAG chain, lists the models for the detected
		/// chain and starts the Detect worker. Early exits set isFinished so the timer re-enables
		/// the controls.
		/// </summary>
		private void bttnUpdate_Click(object sender, EventArgs e) {
			int temp;
			bool netstate;
			serialinterface.SetOEM(this.Text.Split(' ')[0]);
			this.bttnUpdate.Enabled = false;
			this.Cursor = Cursors.WaitCursor;

			DisplayStatus(0, "", LogLevels.Progress);
			try {
				// The manual check box decides whether files come from a model the user picks or
				// from detection.
				ArgObj.modelSelections = checkBoxManual.Checked ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
				InitOutLog(FirstIssued);
				FirstIssued = true;
				this.comboBoxModelList.Text = " ";

				mConfig.IsExistXmlDB();
				this.ClearFileListTable();

				// Offline runs show the connection flags in hex, continue with the existing local
				// files and later skip the package download.
				netstate = InternetGetConnectedState(out temp, 0);
				if (netstate) {
					if (DownloadDB() != DownloadErrors.OK) {
						DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
						ArgObj.isFinished = true;
						this.Cursor = Cursors.Default;
						return;
					}
				} else {
					DisplayStatus(0, string.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", temp), LogLevels.User);
					this.mConfig.IsLocalUpdate = true;
				}

				// Detaching before attaching means the chain is always rescanned with the current
				// hardware.
				if (IsAttached) {
					DetachChain();
				}
				if (!IsAttached) {
					AttachChain();
				}
				if (!IsAttached) {
					ArgObj.isFinished = true;
					this.Cursor = Cursors.Default;
					return;
				}

				this.propertyGridNup.InvokeIfNeeded(() => {
					this.propertyGridNup.Refresh();
				});

				// The model list is rebuilt here only in automatic mode; in manual mode
				// checkBoxManual_CheckedChanged has already built it.
				this.UpdateModelList(!checkBoxManual.Checked);
				this.UpdateVersionList();

				this.checkBoxManual.Enabled = false;
				this.comboBoxVersion.Enabled = false;
				this.comboBoxModelList.Enabled = false;

				// If a detection is already running it is left to finish, and this click only
				// leaves the controls disabled.
				if (backgroundWorker_Detect.IsBusy) { 
					return; 
				} 
				backgroundWorker_Detect.RunWorkerAsync(ArgObj); 
			} catch (Exception eUpdate) {
				this.DisplayStatus(0, string.Format("{0}\n\r", eUpdate.ToString()), LogLevels.DebugSave);
				this.Cursor = Cursors.Default;
				ReportErrors();
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Offers to report errors. In local-update mode it first announces termination and closes
		/// the form. Then No closes the form, while Yes flushes the log and opens the report form
		/// with the log file name.
		/// </summary>
		public void ReportErrors() {
			if (this.mConfig.IsLocalUpdate) {
				MessageBox.Show("Critical errors are occured. this program will be terminated.", this.ProductName, MessageBoxButtons.OK);
				this.Close();
			}
			if (MessageBox.Show("Cirtical errors are occured. could you report this errors?", this.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No) {
				this.Close(); 
			} else {
				this.mErrorReport.Flush();
				FormReport report = new FormReport(this.Text+".log.txt");
				report.Show();
			}
		}

		/// <summary>
		/// Exit codes of nz.exe, cast directly from Process.ExitCode; VerifyZipfile also returns
		/// UserStop when a package file has no version.
		/// </summary>
		public enum ZipErrors {
			OK = 0,
			Warning = 1,
			ErrorFatal = 2,
			Command = 7,
			Memory = 8,
			Unknown = 99,
			UserStop = 255,
		}

		private ZipErrors VerifyZipfile(string filename) {
			DisplayStatus(0, string.Format("Verify {0}...", filename), LogLevels.User);

			Process p = new Process();
			p.StartInfo.UseShellExecute = false;
			p.StartInfo.RedirectStandardOutput = true;
			p.StartInfo.FileName = Application.StartupPath + "\\nz.exe";
			p.StartInfo.CreateNoWindow = true;
			p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			p.StartInfo.Arguments = "t \"" + mConfig.DefaultXmlPath + filename + "\"";
			p.Start();
			// Output is read to the end before WaitForExit so that a full pipe cannot block the
			// child process.
			string strOutput = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			p.Refresh();
			Thread.Sleep(2000);

			string[] strbuf = strOutput.Split(new char[] { '\r', '\n' });
			string[] dirbuff = new string[strbuf.Length];
			int nFile = 0;
			for (int i = 0; i < strbuf.Length; i++) {
				if (strbuf[i].StartsWith("Testing")) {
					// The sixth space-separated word of a Testing line is taken as the entry name.
					dirbuff[nFile] = (strbuf[i].Split(' '))[5];
					nFile++;
				}
			}
			int comparecount = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList.Count;
			for (int stcompare = 0; stcompare < nFile; stcompare++) {
				// Entry names are dot-separated: field 2 is the device id and fields 4 to 7 the
				// version, so "x.y.DEV.z.1.2.3.4" maps to device DEV with version 1.2.3.4.
				string[] buffarray = dirbuff[stcompare].Split(new char[] { '.' });
				int i;
				for (i = 0; i < comparecount; i++) {
					// "MCU" in an entry name is mapped to the device id "str911fam46_cpu" used by
					// the package list.
					if (buffarray[2] == "MCU") {
						buffarray[2] = "str911fam46_cpu";
					}
					if (((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).devid == buffarray[2]) {
						((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).name = mConfig.DefaultXmlPath + dirbuff[stcompare];
						((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion.Major = Convert.ToByte(buffarray[4]);
						((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion.Minor = Convert.ToByte(buffarray[5]);
						((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion.Revision = Convert.ToByte(buffarray[6]);
						((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion.Build = Convert.ToByte(buffarray[7]);
						break;
					}
				}
			}

			for (int i = 0; i < comparecount; i++) {
				if (((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion.ToString() == "0.0.0.0") {
					string[] searchpackages = filename.Split('.');
					DisplayStatus(0, string.Format("Error: " + mConfig.UpdateReleaseOption + " " + searchpackages[3] + "." + searchpackages[4] + "." + searchpackages[5] + "." + searchpackages[6] + ". Package is not compatible with the {0}\n\r", serialinterface.ModelName), LogLevels.User);
					return ZipErrors.UserStop;
				}
			}

			DisplayStatus(0, string.Format("{0}\n\r", (ZipErrors)p.ExitCode), LogLevels.User);
			return (ZipErrors)p.ExitCode;
		}

		/// <summary>
		/// Toggles between the full layout, with the detail row at height 168, and the collapsed
		/// layout at MinimumSize.
		/// </summary>
		private void bttnDetail_Click(object sender, EventArgs e) {
			if (this.Size == MaximumSize) {
				this.bttnDetail.Text = "Detail";
				this.tableLayoutPanel1.RowStyles[1].Height = 0.0F;
				this.Size = this.MinimumSize;
			} else {
				this.bttnDetail.Text = "Default";
				this.tableLayoutPanel1.RowStyles[1].Height = 168F;
				this.Size = this.MaximumSize;
			}
		}

		/// <summary>
		/// Ends the process at once, so the FormClosing teardown does not run.
		/// </summary>
		private void bttnExit_Click(object sender, EventArgs e) {
			Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
			currentProcess.Kill();

		}
		/// <summary>
		/// Each release radio button stores its option string, which release queries and error
		/// messages use.
		/// </summary>
		private void radioButtonBeta_CheckedChanged(object sender, EventArgs e) {
			if (radioButtonBeta.Checked) {
				mConfig.UpdateReleaseOption = "BETA";
			}
		}

		private void radioButtonRTM_CheckedChanged(object sender, EventArgs e) {
			if (radioButtonRTM.Checked) {
				mConfig.UpdateReleaseOption = "RTM";
			}
		}

		private void radioButtonRC_CheckedChanged(object sender, EventArgs e) {
			if (radioButtonRC.Checked) {
				mConfig.UpdateReleaseOption = "RC";
			}
		}
		#endregion
		#region Implement interface functions

		/// <summary>
		/// Opens the UART and JTAG ports, scans the chain, rebuilds the tap and target tables from
		/// the device XML and prepares ip00cx chips. Returns true and sets IsAttached only when
		/// every step passes; a failed port open or tap scan sets IsAttached to false.
		/// </summary>
		public bool AttachChain() {
			ProgramErrors index;
			if (serialinterface.InitializeUART() != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
				DisplayStatus(0, "Fail to open serial port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
				this.Cursor = Cursors.Default;
				return IsAttached = false;
			}
			this.propertyGridNup.InvokeIfNeeded(() => {
				this.propertyGridNup.Refresh();
			});
			DisplayStatus(0, "Serial COM port opened.\n\r", LogLevels.DebugSave);
			
			// The JTAG interface description comes from the configuration as text.
			if (serialinterface.InitializeJTAG(mConfig.GetInterfaceInfo().ToString()) != FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
				DisplayStatus(0, "Fail to open JTAG port!\rPlease, check if service module is correctly installed.\n\r", LogLevels.User);
				this.Cursor = Cursors.Default;
				return IsAttached = false;
			}

			// Both tables are emptied before the scan because BuildTap appends to jtagtaps.
			serialinterface.jtagtaps.Clear();
			serialinterface.ProductInfo.Clear();

			string temp = "set tap scan";
			index = ParseCommand(temp.Length, temp);
			if (index == ProgramErrors.ERROR_JTAG_CONNECTION_FAIL) {
				MessageBox.Show("Please check service card connection, target power, etc.");
				DisplayStatus(0, "Please chheck service card connection, target power, etc.\n\r", LogLevels.User);
				return IsAttached = false;
			}
			
			this.BuildTap(false);
			this.BuildTarget(false);

			this.propertyGridNup.InvokeIfNeeded(() => {
				this.propertyGridNup.Refresh();
			});
			this.propertyGridNup.InvokeIfNeeded(() => {
				this.propertyGridNup.Update();
			});
			
			// Each ip00cx chip is initialised, examined, halted and has its PLL set; a failing
			// command returns false at once and leaves IsAttached unchanged.
			for (int i = 0; i < serialinterface.jtagtaps.Count; i++) {
				if (serialinterface.jtagtaps[i].ChipName == "ip00cx") {
					temp = "set init";
					if (ParseCommand(temp.Length, temp) != ProgramErrors.OK) { return false; }
					temp = "set examine";
					if (ParseCommand(temp.Length, temp) != ProgramErrors.OK) { return false; }
					temp = "set halt 5 " + serialinterface.jtagtaps[i].ChipName + ".cpu";
					if (ParseCommand(temp.Length, temp) != ProgramErrors.OK) { return false; }
					temp = "set pll ip00cx";
					if (ParseCommand(temp.Length, temp) != ProgramErrors.OK) { return false; }
				}
			}

			this.propertyGridNup.InvokeIfNeeded(() => {
				this.propertyGridNup.Refresh();
			});
			DisplayStatus(0, "Get flash information from xml(device)...\n\r", LogLevels.DebugSave);
			return IsAttached = true;
		}

		/// <summary>
		/// Closes the serial port, then releases native resources in reverse order of setup: flash
		/// banks, targets, taps and finally the JTAG interface.
		/// </summary>
		public void DetachChain() {
			serialinterface.Close();
			DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);

			string temp = "set flash release";
			ParseCommand(temp.Length, temp);

			temp = "set release";
			ParseCommand(temp.Length, temp);
			temp = "set tap release";
			ParseCommand(temp.Length, temp);
			temp = "set jtag quit";
			ParseCommand(temp.Length, temp);

			DisplayStatus(0, "JTAG Port closed.\n\r", LogLevels.DebugSave);

			IsAttached = false;
		}

		public void DeactivateRS232() {
		}

		bool IsAttached = false;

		/// <summary>
		/// Walks the native tap positions from the last down to 0, looks up each IDCode in the
		/// device XML and rebuilds that tap with its chip name, tap name and IR length; Position
		/// counts up from 0 in walk order. An unknown IDCode stops the walk and returns false, and
		/// an empty chain returns false before any output.
		/// </summary>
		private bool BuildTap(bool isSilent) {
			ushort count = 0;
			int IndexOfTap = 0;

			IndexOfTap = GetTapCount();
			if (IndexOfTap == 0) {
				return false;
			}
			if (!isSilent)
				DisplayStatus(0, "Information of chain...\n\r", LogLevels.DebugSave);

			while (IndexOfTap > 0) {
				// With three taps, the first pass reads position 2, gets Position 0 and rebuilds
				// tap 2; the last pass reads position 0 and gets Position 2.
				jtag_tap tempTaps = jtag_tap.ptrTojtag_tap((GetTapbyPos(IndexOfTap - 1)));
				JTAGInfo tempDeviceInfo = mConfig.GetDeviceInfo(tempTaps.GetID());
				if (tempDeviceInfo == null) {
					if (!isSilent)
						DisplayStatus(0, mConfig.ExceptionError + "\n\r", LogLevels.DebugSave);
					return false;
				}
				TapInfo tempTapInfo = new TapInfo();
				tempDeviceInfo.Position = count++;
				IndexOfTap--;
				serialinterface.jtagtaps.Add(tempDeviceInfo);

				if (tempDeviceInfo != null) {
					// IndexOfTap was already decremented, so it equals the native position just
					// read.
					string temp = "set tap rebuild " + IndexOfTap.ToString() + " " + tempDeviceInfo.ChipName + " " + tempDeviceInfo.TapName + " 0x01 0x01 " + tempDeviceInfo.IRLength + " false true";
					ParseCommand(temp.Length, temp);
				}
			}
			// Tells the native side that the rebuild is complete; not reached when the walk
			// stopped on an unknown device.
			string temp1 = "set tap rebuild complete";
			ParseCommand(temp1.Length, temp1);

			if (!isSilent)
				DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
			return true;
		}

		/// <summary>
		/// For every tap named "cpu", declares its target from the target XML and its flash bank
		/// flash0, plus flash1 for str911fam46. IsExistVersionMemory is reset for each cpu tap, so
		/// it reflects the last cpu tap visited.
		/// </summary>
		private bool BuildTarget(bool isSilent) {
			int IndexOfTap = 0;
			IndexOfTap = GetTapCount();
			if (!isSilent)
				DisplayStatus(0, "Information of target...\n\r", LogLevels.DebugSave);

			while (IndexOfTap > 0) {
				jtag_tap tempTaps = jtag_tap.ptrTojtag_tap((GetTapbyPos(IndexOfTap - 1)));
				IndexOfTap--;
				JTAGInfo tempDeviceInfo = mConfig.GetDeviceInfo(tempTaps.GetID());
				if (tempDeviceInfo == null) {
					if (!isSilent)
						DisplayStatus(0, mConfig.ExceptionError+"\n\r", LogLevels.DebugSave);
					return false;
				}
				if (tempDeviceInfo.TapName == "cpu") {
					Target tempTargetInfo = mConfig.GetTargetInfo(tempDeviceInfo.ChipName);
					// Command fields: core, endianness, tap name "<name>.cpu", target name,
					// working-area address and working-area size.
					string temp = "set target " + tempTargetInfo.core + " " +
						tempTargetInfo.Endian + " " +
						tempTargetInfo.name + ".cpu " +
						tempTargetInfo.name + " " +
						tempTargetInfo.Working_Area + " " +
						tempTargetInfo.Sizeof_Working_Area;
					ParseCommand(temp.Length, temp);

					Flash tempFlashInfo = mConfig.GetFlashInfo(tempDeviceInfo.ChipName, "flash0");
					string temp1 = "set flash target " +
						tempFlashInfo.Name + "." + tempFlashInfo.Bank + " " +
						tempFlashInfo.FlashLoader + " " +
						tempFlashInfo.Base + " " +
						tempFlashInfo.Size + " " +
						tempFlashInfo.ChipWidth + " " +
						tempFlashInfo.BusWidth + " " +
						tempFlashInfo.Name + ".cpu";
					ParseCommand(temp1.Length, temp1);

					mConfig.IsExistVersionMemory = false;
					if (tempTargetInfo.name == "str911fam46") {
						tempFlashInfo = mConfig.GetFlashInfo(tempDeviceInfo.ChipName, "flash1");
						string temp2 = "set flash target " +
							tempFlashInfo.Name + "." + tempFlashInfo.Bank + " " +
							tempFlashInfo.FlashLoader + " " +
							tempFlashInfo.Base + " " +
							tempFlashInfo.Size + " " +
							tempFlashInfo.ChipWidth + " " +
							tempFlashInfo.BusWidth + " " +
							tempFlashInfo.Name + ".cpu";
						ParseCommand(temp2.Length, temp2);
						mConfig.IsExistVersionMemory = true;
					}
				}
			}
			if (!isSilent)
				DisplayStatus(0, "Finish to create device db...\n\r", LogLevels.DebugSave);
			return true;
		}

		/// <summary>
		/// Counts progress actions for the package entries marked for update, asks for confirmation
		/// and starts the Program worker at row 0. Each entry counts 1, a bin entry 1 more and a
		/// bit entry 4 more, because IsSPIFLASH was just set true; one bin and one bit entry give 2
		/// + 5 = 7.
		/// </summary>
		public void ProgramAuto(ArgumentObj argObj) {
			serialinterface.IsSPIFLASH = true;
			ArgObj.CountOfActions = 0;
			ArgObj.IndexOfCurrentAction = 0;
			ArgObj.Index = 0;
			ArgObj.modes = UpdateOptions.Auto;
			PackagesInfo tempPackageList = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
			foreach (FileXmlInfo tempfile in tempPackageList.FileList) {
				if (tempfile.update) {
					ArgObj.CountOfActions++;
					if (tempfile.EXT == "bin") {
						ArgObj.CountOfActions++;
					} 
					if (tempfile.EXT == "bit") {
						if (serialinterface.IsSPIFLASH) {
							ArgObj.CountOfActions = ArgObj.CountOfActions + 4;
						} else {
							ArgObj.CountOfActions++;
						}
					}
				}
			}

			// Nothing to update: each row gets the default result, and isFinished lets the timer
			// reset the controls.
			if (ArgObj.CountOfActions == 0) {
				int row = 0;
				foreach (FileXmlInfo tempfile in tempPackageList.FileList) {
					this.RefreshdgvInformation(row, "", argObj);
					row++;
				}
				DisplayStatus(0, "This version is already the most recent version. You don't need to update.\n\r", LogLevels.User);

				this.ActivateControl(true);
				ArgObj.isFinished = true;
				return;
			}

			string str = this.Text.Split(' ')[0];
			// Every title takes the same path, because the "Nup" case falls into the default
			// branch.
			switch (str) {
				case "Nup":
				default: {

					IsRun = false;
					string message = "Would you like to update?";
					string caption = "";
					MessageBoxButtons button = MessageBoxButtons.OKCancel;
					DialogResult result;

					result = MessageBox.Show(message, caption, button);
					ArgObj.isFinished = false;
					if (result == DialogResult.Cancel) {
						this.ActivateControl(true);
						ArgObj.isFinished = true;
						// Cancel sets Index to the row count so the timer takes its reset path
						// instead of programming row 0.
						ArgObj.Index = (ushort)dgvInformation.Rows.Count;
						return;
					}
					IsRun = true;
					DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
					DisplayStatus(0, "", LogLevels.Progress);
					ActivateControl(false);
					// If a run is already in progress it keeps going, and this call ends after
					// disabling the controls.
					if (backgroundWorker_Program.IsBusy) { 
						return; 
					} 
					ReferenceStartTime = DateTime.Now;
					// Cleared here and set by the worker when it programs an str911fam46 target;
					// when set, the Reboot worker runs after all rows complete.
					mConfig.IsContainedSTR9 = false;
					backgroundWorker_Program.RunWorkerAsync(ArgObj); 
				}
				break;
			}
		}

		/// <summary>
		/// Clears the grid and, when a model is selected, removes the same number of entries from
		/// the front of its package file list; then reattaches to rescan the chain.
		/// </summary>
		public void JTAGRescan() {
			if (dgvInformation.Rows.Count > 0) {
				while (dgvInformation.Rows.Count > 0) {
					if (serialinterface.ModelName != null) {
						PackagesInfo tempPackageInfoList = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
						tempPackageInfoList.FileList.RemoveAt(0);
						dgvInformation.Rows.RemoveAt(0);
					} else {
						dgvInformation.Rows.RemoveAt(0); 
					}
				}
			}
			if (IsAttached) {
				DetachChain();
			}

			if (!IsAttached) {
				AttachChain();
			}
			this.propertyGridNup.InvokeIfNeeded(() => {
				this.propertyGridNup.Refresh();
			});
		}

		/// <summary>
		/// Lets the user choose image files. In automatic mode they go into the grid and the
		/// package list; otherwise their names are offered to the property grid's image-file list.
		/// </summary>
		public void Open() {
			OpenFileDialog filesDialog = new OpenFileDialog();
			filesDialog.Multiselect = true;
			filesDialog.Filter = "Image files (*.bin;*xsvf)|*.bin;*.xsvf";
			if (filesDialog.ShowDialog(this) == DialogResult.OK) {
				if (this.ProgarmAutoMode) {
					AddFiles(filesDialog);
				} else {
					foreach (string item in filesDialog.FileNames) {
						PropertyItemFileList.items = new string[filesDialog.FileNames.Length];
						PropertyItemFileList.items = filesDialog.FileNames;
					}
				}
			}
		}

		private void dgvInformation_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e) {
		}

		/// <summary>
		/// Writes the model description block to ModelTempDescrptionPath for flashing into flash1:
		/// a start marker, the model name, the release and version, one "DEVID:&lt;order&gt;
		/// &lt;devid&gt; &lt;latest version&gt;" line per package file, an end marker and a
		/// terminating NUL, all in the system ANSI encoding.
		/// </summary>
		public void ProgramVersion() {
			this.mConfig.GetTargetInfo("str911fam46");
			this.mConfig.GetFlashInfo("str911fam46", "flash1");
			// Deleted first because the stream is opened with CreateNew.
			if (File.Exists(this.mConfig.ModelTempDescrptionPath)) {
				File.Delete(this.mConfig.ModelTempDescrptionPath);
			}
			FileStream fs = new FileStream(mConfig.ModelTempDescrptionPath, FileMode.CreateNew);
			BinaryWriter w = new BinaryWriter(fs);
			string modelname = this.serialinterface.ModelName;
			string release = ((PackagesInfo)mConfig.mPackageList[modelname]).Package.release;
			string version = ((PackagesInfo)mConfig.mPackageList[modelname]).Note.version.ToString();
			// For model "M" with release "RTM" and a version that prints as "2", the header lines
			// read "Model Name: M" and "Version: RTM.2".
			string description = "DESC_START\n" + "Model Name: " + modelname + "\nVersion: " + release + "." + version + "\n";
			int count = ((PackagesInfo)mConfig.mPackageList[modelname]).FileList.Count;
			for (int i = 0; i < count; i++) {
				description += "DEVID:" + Convert.ToString(((FileXmlInfo)(((PackagesInfo)mConfig.mPackageList[modelname]).FileList[i])).order) + " " + ((FileXmlInfo)(((PackagesInfo)mConfig.mPackageList[modelname]).FileList[i])).devid + " " + ((FileXmlInfo)(((PackagesInfo)mConfig.mPackageList[modelname]).FileList[i])).LatestVersion.ToString() + "\n";
			}
			description += "DESC_END\n" + '\0';
			byte[] buf = Encoding.Default.GetBytes(description);
			fs.Write(buf, 0, buf.Length);

			fs.Close();
			w.Close();
		}

		public void ProgramManual() {
			ProgramManual(ArgObj);
		}
		/// <summary>
		/// Manual run: resets every row's progress and counts actions from the checked rows with
		/// the same weights as ProgramAuto (bit rows add 4 only when IsSPIFLASH is set), then
		/// starts the Program worker in manual mode at row 0.
		/// </summary>
		public void ProgramManual(ArgumentObj argObj) {
			ArgObj.CountOfActions = 0;
			ArgObj.IndexOfCurrentAction = 0;
			for (int i = 0; i < dgvInformation.Rows.Count; i++) {
				dgvInformation.Rows[i].Cells["ColStatus"].Value = 0;
				if ((bool)dgvInformation.Rows[i].Cells["ColChecked"].Value) {
					ArgObj.CountOfActions++;
					if (dgvInformation.Rows[i].Cells["ColFileType"].Value.ToString() == "bin") {
						ArgObj.CountOfActions++;
					} 
					if (dgvInformation.Rows[i].Cells["ColFileType"].Value.ToString() == "bit") {
						if (serialinterface.IsSPIFLASH) {
							ArgObj.CountOfActions = ArgObj.CountOfActions + 4;
						} else {
							ArgObj.CountOfActions++;
						}
					}
				}
			}

			DisplayStatus(0, "Updating is in progress. It will take several minutes to update.\n\r", LogLevels.User);
			DisplayStatus(0, "", LogLevels.Progress);
			IsRun = true;

			if (backgroundWorker_Program.IsBusy) { 
				return;
			}
			ArgObj.Index = 0;
			ArgObj.modes = UpdateOptions.Manual;
			ReferenceStartTime = DateTime.Now;
			mConfig.IsContainedSTR9 = false;
			backgroundWorker_Program.RunWorkerAsync(ArgObj);
		}

		/// <summary>
		/// The timer calls this for each following row; the worker reads ArgObj.Index, which the
		/// previous row's completion handler advanced.
		/// </summary>
		public void ProgramNextTarget() {
			if (backgroundWorker_Program.IsBusy) { 
				return; 
			} 
			ActivateControl(false); 
			ArgumentObj temp_ArgObj = ArgObj;
			backgroundWorker_Program.RunWorkerAsync(temp_ArgObj); 
		}

		public enum DBs {
			localDB = 0,
			WebDB = 1,
		}
		
		/// <summary>
		/// Programs the description file into flash1 of str911fam46: init, examine, halt, write at
		/// the bank base, resume. Returns the first non-OK result, or OK.
		/// </summary>
		private ProgramErrors ProgramVersionAll() { 
			ProgramErrors index; 
			Target tempTargetInfo = mConfig.GetTargetInfo("str911fam46"); 
			Flash tempFlashInfo = mConfig.GetFlashInfo("str911fam46", "flash1");

			string temp = "set init";
			index = ParseCommand(temp.Length, temp);
			if (index != ProgramErrors.OK) { return index; }
			temp = "set examine";
			index = ParseCommand(temp.Length, temp);
			if (index != ProgramErrors.OK) { return index; }
			temp = "set halt 5 " + tempTargetInfo.name + ".cpu";
			index = ParseCommand(temp.Length, temp);
			if (index != ProgramErrors.OK) { return index; }

			temp = "set flash prog " + tempTargetInfo.name + ".cpu erase unlock \"" + mConfig.ModelTempDescrptionPath + "\" " + tempFlashInfo.Base + " bin";
			index = ParseCommand(temp.Length, temp);
			if (index != ProgramErrors.OK) { return index; }
			temp = "set resume";
			index = ParseCommand(temp.Length, temp);
			if (index != ProgramErrors.OK) { return index; } 
			return index;
		}
		
		public bool ProgarmAutoMode {
			get { return this.mProgramAutoMode; }
			set { this.mProgramAutoMode = value; }
		}
		
		/// <summary>
		/// Automatic mode enables the update, detail, exit and release controls.
		/// </summary>
		public void SetAutomode() {
			this.ProgarmAutoMode = true;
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
		/// Manual mode disables those controls and leaves the property grid enabled for direct
		/// editing.
		/// </summary>
		public void SetManualmode() {
			this.ProgarmAutoMode = false;
			bttnUpdate.Enabled = false;
			bttnUpdate.Refresh();
			bttnDetail.Enabled = false;
			bttnDetail.Refresh();
			bttnExit.Enabled = false;
			bttnExit.Refresh();
			radioButtonBeta.Enabled = false;
			radioButtonRC.Enabled = false;
			radioButtonRTM.Enabled = false;
			this.propertyGridNup.Enabled = true;
		}

		#endregion

		/// <summary>
		/// Reacts to edits in the property grid while it shows the serial interface, keyed by the
		/// property's label.
		/// </summary>
		private void propertyGridNup_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
			if (propertyGridNup.SelectedObject.Equals(serialinterface)) {
				switch (e.ChangedItem.Label) {
					case ("ImageFile"):
						// A non-empty image path adds a grid row for the parent tap at its
						// position.
						if (e.ChangedItem.Value.ToString() != "") {
							AddFiles(e.ChangedItem.Value.ToString(), ((JTAGInfo)(e.ChangedItem.Parent).Value).ChipName, "unknown", "unknown", ((JTAGInfo)(e.ChangedItem.Parent).Value).Position.ToString(), true);
						}
						break;
					case ("Enabled"):
						// Disabling a tap removes the first row whose path equals the tap's image
						// file. In automatic mode the package entry at the same index is removed
						// too, which relies on rows and entries being in the same order.
						if (!(bool)e.ChangedItem.Value) { 
							for (int i = 0; i < dgvInformation.Rows.Count; i++) {
								if (dgvInformation.Rows[i].Cells["ColRemark"].Value.ToString() == ((JTAGInfo)(e.ChangedItem.Parent).Value).ImageFile.ToString()) {
									dgvInformation.Rows.RemoveAt(i);
									if (ProgarmAutoMode) {
										PackagesInfo tempPackageList = (PackagesInfo)mConfig.mPackageList[serialinterface.ModelName];
										tempPackageList.FileList.RemoveAt(i);
									}
									return;
								}
							}
						} else { 
							if (((JTAGInfo)(e.ChangedItem.Parent).Value).ImageFile.ToString() != "") {
							}
						}
						break;
					case ("OEM"):
						// A new OEM needs a new XPath and resets the XML and local flags, so the
						// XML data counts as absent and server data is used.
						mConfig.ModelXmlHeader = "/DOC/MODEL_DB[@series ='" + serialinterface.OEM + "']/MODEL";
						mConfig.IsExistXML = false;
						mConfig.IsLocalUpdate = false;
						break;
					case ("IsRS232Open"):
						// Opens or closes the UART to follow the property value.
						if ((bool)e.ChangedItem.Value) {
							if (serialinterface.InitializeUART() == FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
								DisplayStatus(0, "Serial COM port opened\n\r", LogLevels.DebugSave);
							}
						} else {
							serialinterface.Close();
							DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
						}
						break;
					case ("NS24"):
						break;
				}
			}
		}

		private void mViewLogText_KeyPress(object sender, KeyPressEventArgs e) {
		}

		/// <summary>
		/// Checking the box repeats the update click's preparation up to the model list, then
		/// enables the model and version combos and disables the release buttons. Unchecking only
		/// resets the confirmation flag and the combo and radio states.
		/// </summary>
		private void checkBoxManual_CheckedChanged(object sender, EventArgs e) {
			int temp;
			bool netstate;

			// Any model choice is dropped whenever the box changes.
			serialinterface.ModelName = null;
			if (checkBoxManual.Checked) {
				serialinterface.SetOEM(this.Text.Split(' ')[0]);
				this.Cursor = Cursors.WaitCursor;

				DisplayStatus(0, "", LogLevels.Progress);
				try {
					ArgObj.modelSelections = checkBoxManual.Checked ? ArgumentObj.ModelSelections.ManualSelction : ArgumentObj.ModelSelections.DiagSelection;
					InitOutLog(FirstIssued);
					FirstIssued = true;
					comboBoxModelList.Text = " ";

					mConfig.IsExistXmlDB();
					ClearFileListTable();

					netstate = InternetGetConnectedState(out temp, 0);
					if (netstate) {
						if (DownloadDB() != DownloadErrors.OK) {
							DisplayStatus(0, "ERROR : Cannot find the package. The server may be in maintenance. Please, try later.\n\r", LogLevels.User);
							this.Cursor = Cursors.Default;
							ArgObj.isFinished = true;
							return;
						}
					} else {
						DisplayStatus(0, string.Format("Warning (0x{0:X}) : 인터넷을 연결할 수 없습니다.\n\r", temp), LogLevels.User);
						mConfig.IsLocalUpdate = true;
					}

					if (IsAttached) {
						DetachChain();
					}
					if (!IsAttached) {
						AttachChain();
					}
					if (!IsAttached) {
						this.Cursor = Cursors.Default;
						ArgObj.isFinished = true;
						return;
					}
					this.propertyGridNup.InvokeIfNeeded(() => {
						this.propertyGridNup.Refresh();
					});

					UpdateModelList(checkBoxManual.Checked);

					this.comboBoxVersion.Items.Clear();
					this.comboBoxVersion.Text = "";

					comboBoxModelList.Enabled = true;
					comboBoxVersion.Enabled = true;

					this.radioButtonBeta.Enabled = false;
					this.radioButtonRC.Enabled = false;
					this.radioButtonRTM.Enabled = false;
				} catch (Exception eUpdate) {
					this.DisplayStatus(0, string.Format("{0}\n\r", eUpdate.ToString()), LogLevels.DebugSave);
					this.Cursor = Cursors.Default;
					ReportErrors();
				}
				this.Cursor = Cursors.Default;
			} else {
				this.isConfirmed = false;
				this.comboBoxModelList.Enabled = false;
				this.comboBoxVersion.Enabled = false;
				this.radioButtonBeta.Enabled = true;
				this.radioButtonRC.Enabled = true;
				this.radioButtonRTM.Enabled = true;
			}
		}

		/// <summary>
		/// Loads the release XML, finds the release whose version equals the last space-separated
		/// word of the selected item, and keeps the last path segment of its filename attribute as
		/// the package to use. Both "RTM 1.2" and "1.2" select version 1.2.
		/// </summary>
		private void comboBoxVersion_SelectedIndexChanged(object sender, EventArgs e) {
			this.mConfig.mXmlDBDoc = new XmlDocument();
			this.mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);

			XmlNode _RootNode = this.mConfig.mXmlDBDoc.DocumentElement;
			System.Xml.XPath.XPathNavigator _MainNavigator = _RootNode.CreateNavigator();
			System.Xml.XPath.XPathNodeIterator _Nodes = _MainNavigator.Select(mConfig.ReleaseXmlHeader+ "[@version='" + this.comboBoxVersion.SelectedItem.ToString().Split(' ').Last() + "']");

			// No matching release discards the loaded document and leaves isConfirmed unchanged.
			if (_Nodes == null || _Nodes.Count == 0) {
				mConfig.mXmlDBDoc = null;
				return;
			}
			_Nodes.MoveNext();

			string[] _string;
			_string = _Nodes.Current.GetAttribute("filename", "").Split('/');
			this.selectedPackage = _string[_string.Length - 1];
			this.isConfirmed = true;
		}

		#region Terminal emulation

		/// <summary>
		/// Ctrl+A, C, V and X act on the terminal box directly.
		/// </summary>
		private void rtbLog_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e) {
			if ((e.Control && e.KeyCode == Keys.A)) {
				((System.Windows.Forms.RichTextBox)(sender)).SelectAll();
			}
			if ((e.Control && e.KeyCode == Keys.C)) {
				((System.Windows.Forms.RichTextBox)(sender)).Copy();
			}
			if ((e.Control && e.KeyCode == Keys.V)) {
				((System.Windows.Forms.RichTextBox)(sender)).Paste();
			}
			if ((e.Control && e.KeyCode == Keys.X)) {
				((System.Windows.Forms.RichTextBox)(sender)).Cut();
			}
		}

		/// <summary>
		/// Shell input: "exit" or "root" returns to ROOT mode, internal commands are handled next,
		/// and anything they do not consume is sent according to the current mode.
		/// </summary>
		private void shellControl1_CommandEntered(object sender, Alleza.UILibrary.CommandEnteredEventArgs e) {
			string command = e.Command;
			if (command.StartsWith("exit") || command.StartsWith("root")) {
				shellControl1.Clear();
				shellControl1.Prompt = ">>>";
				shellControl1.Mode = "ROOT";
			}
			if (!ProcessInternalCommand(command)) {
				switch (shellControl1.Mode) {
					case "Monitor":
					case "Debug":
						uint bytesToWrite = 0;
						byte[] data = new byte[10];
						char[] pChar = command.ToCharArray();
						// In Monitor and Debug modes the command is typed to the serial port one
						// byte at a time, 10 ms apart, followed by a carriage return; only the low
						// byte of each character is sent.
						for (int i = 0; i < command.Length; i++) {						
							data[0] = (byte)pChar[i];							serialinterface.Write(data, 1, ref bytesToWrite);
							Thread.Sleep(10);
						}
						data[0] = (byte)'\r';
						serialinterface.Write(data, 1, ref bytesToWrite);
						break;
					// NSOpenOCD and XC3SProg modes pass the whole line to the native parser and
					// keep their prompt.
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
				}
			}
		}

		/// <summary>
		/// Handles cls, history and help in any mode. In ROOT mode it also switches modes by
		/// command prefix and returns true, so the line is not forwarded; in other modes it returns
		/// false, so the line is forwarded even if it was handled here.
		/// </summary>
		private bool ProcessInternalCommand(string command) {
			if (command == "cls") {
				shellControl1.Clear();
				rtbLog.Clear();
			}

			if (command == "history") {
				string[] commands = shellControl1.GetCommandHistory();
				StringBuilder historyBuilder = new StringBuilder(commands.Length);

				foreach (string c in commands) {
					historyBuilder.Append(c);
					historyBuilder.Append(Environment.NewLine);
				}
				shellControl1.WriteText(historyBuilder.ToString());
			}

			if (command == "help") {
				this.rtbLog.AppendText(GetHelpText());
			}
			if (shellControl1.Mode == "ROOT") {
				ParserErrors temp;
				// Entering Debug mode first leaves any debugger session, then tries EnterDebugger
				// up to ENTER_DEBUGGER_RETRY times. If every try fails it returns false, and since
				// ROOT has no case in the caller's switch, nothing more happens.
				if (command.StartsWith("debug") || command.StartsWith("monitor")) {
					serialinterface.ExitDebugger();
					int i;
					for (i = 0; i < ENTER_DEBUGGER_RETRY; i++){
						temp = serialinterface.EnterDebugger();
						Thread.Sleep(10);
						if (temp == ParserErrors.ErrorOK){
							break;
						}
					}

                    if (i == ENTER_DEBUGGER_RETRY) {
						return false;
					}

					shellControl1.Clear();
					shellControl1.Prompt = "SYS>>";
					shellControl1.Mode = "Debug";
				}  
				if (command.StartsWith("XC3SProg") || command.StartsWith("xc3sprog")) {
					shellControl1.Clear();
					shellControl1.Prompt = "XC3SProg>>";
					shellControl1.Mode = "XC3SProg";
				}
				if (command.StartsWith("NSOpenOCD") || command.StartsWith("nsopenocd")) {
					shellControl1.Clear();
					shellControl1.Prompt = "NSOpenOCD>>";
					shellControl1.Mode = "NSOpenOCD";
				}
				if (command.StartsWith("com")) {
					shellControl1.Clear();
					shellControl1.Prompt = ">>>";
					shellControl1.Mode = "COM";
				}
				return true;
			}
			return false;
		}

		private string helpText;

		private string GetHelpText() {
			return helpText;
		}

		/// <summary>
		/// Keeps the caret visible: scrolls only when the caret's position falls below the box
		/// height, with layout suspended during the check.
		/// </summary>
		private void rtbLog_TextChanged(object sender, EventArgs e) {
			this.SuspendLayout();
			if (((System.Windows.Forms.RichTextBox)(sender)).GetPositionFromCharIndex(((System.Windows.Forms.RichTextBox)(sender)).SelectionStart).Y > ((System.Windows.Forms.RichTextBox)(sender)).Height) {
				((System.Windows.Forms.RichTextBox)(sender)).ScrollToCaret();
			}
			this.ResumeLayout(true);
		}

		/// <summary>
		/// Builds the text that the help command shows.
		/// </summary>
		private void shellControl1_Load(object sender, EventArgs e) {
			StringBuilder help_Start = new StringBuilder();
			help_Start.Append("Commands Available");
			help_Start.Append(Environment.NewLine);
			help_Start.Append("prompt : Changes prompt. Usage (prompt=<desired_prompt>");
			help_Start.Append(Environment.NewLine);
			help_Start.Append("history : prints history of entered commands");
			help_Start.Append(Environment.NewLine);
			help_Start.Append("cls : Clears the screen");
			help_Start.Append(Environment.NewLine);
			help_Start.Append("set xc3sprog : help for FPGA Read/Write. refer to helper");
			this.helpText = help_Start.ToString();
		}
		#endregion
		#region read Memory implement
		
		/// <summary>
		/// Reattaches the chain, asks for a target, a range and a destination file, then starts the
		/// Read worker with flash0 and a single progress action.
		/// </summary>
		public void ReadMemory() {
			if (IsAttached) {
				DetachChain();
			}
			if (!IsAttached) {
				AttachChain();
			}
			FormRange formRange = new FormRange();
			if (formRange.ShowDialog(this) == DialogResult.OK) {
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = "Binary file(*.bin)|*.bin";
				if (saveFileDialog.ShowDialog(this) == DialogResult.OK) {
					ArgObj.FileName = saveFileDialog.FileName;
					ArgObj.TargetMCU = formRange.TargetMCU;
					ArgObj.Flash = "flash0";
					ArgObj.StartAddress = formRange.StartAddress;
					ArgObj.Size = formRange.Length;
					ArgObj.CountOfActions = 1;
					ArgObj.IndexOfCurrentAction = 0;

					dgvProgress.Rows[0].Cells[0].Value = 0;
					backgroundWorker_Read.RunWorkerAsync(ArgObj);
				}
			}
		}

		/// <summary>
		/// Reads 0x400 bytes at 0x00100000 from flash1 of str911fam46 into ModelDescrptionPath.
		/// Because Flash is flash1, under diagnostic selection the Read worker parses the
		/// description, and its completion starts Detect, which then finishes without probing the
		/// serial port.
		/// </summary>
		public void ReadMemoryAsTemp() {
			ArgObj.FileName = mConfig.ModelDescrptionPath;
			ArgObj.TargetMCU = "str911fam46";
			ArgObj.Flash = "flash1";
			ArgObj.StartAddress = "0x00100000";
			ArgObj.Size = "0x400";
			ArgObj.CountOfActions = 1;
			ArgObj.IndexOfCurrentAction = 0;

			dgvProgress.Rows[0].Cells[0].Value = 0;
			if (backgroundWorker_Read.IsBusy) { 
				return;
			}
			backgroundWorker_Read.RunWorkerAsync(ArgObj);
		}

		#endregion

		/// <summary>
		/// Downloads the release XML for the model chosen in the combo and the release option, then
		/// lists each matching release as "&lt;release&gt; &lt;version&gt;". Errors are shown in a
		/// message box.
		/// </summary>
		private void bttnVersion_Click(object sender, EventArgs e) {
			try {
				if (!Directory.Exists(mConfig.DefaultXmlPath)){
					Directory.CreateDirectory(mConfig.DefaultXmlPath);
				}
				if (DownloadFilefromSelrerex(mConfig.ReleaseXmlName, "C=R&T=" + comboBoxModelList.SelectedItem.ToString() + "&R=" + mConfig.UpdateReleaseOption) != DownloadErrors.OK) {
					return;
				}
				comboBoxVersion.Items.Clear();
				DisplayStatus(0, string.Format("Success\n\r"), LogLevels.DebugSave);

				mConfig.mXmlDBDoc = new XmlDocument();
				mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);

				XmlNode _RootNode = mConfig.mXmlDBDoc.DocumentElement;
				System.Xml.XPath.XPathNavigator _MainNavigator = _RootNode.CreateNavigator();
				if (comboBoxModelList.SelectedItem == null) {
					return;
				}
				System.Xml.XPath.XPathNodeIterator _Nodes = _MainNavigator.Select(mConfig.ReleaseXmlHeader+ "[@target='" + comboBoxModelList.SelectedItem.ToString() + "']");
				if (_Nodes == null || _Nodes.Count == 0) {
					mConfig.mXmlDBDoc = null;
					return;
				} else {
					while (_Nodes.MoveNext()) {
						comboBoxVersion.Items.Add(_Nodes.Current.GetAttribute("release", "") + " " + _Nodes.Current.GetAttribute("version", ""));
					}
				}
			} catch (Exception excep) { 
				System.Windows.Forms.MessageBox.Show(excep.ToString());
			}
		}

		/// <summary>
		/// In manual mode, downloads the release XML for the current model and release option and
		/// lists the matching versions; in automatic mode it only clears the version combo. A
		/// failed download or no matching release sets isFinished so the timer resets the controls.
		/// </summary>
		private void UpdateVersionList() {
			if (!this.checkBoxManual.Checked) {
				this.comboBoxVersion.InvokeIfNeeded(() => {
					this.comboBoxVersion.Text = "";
				});
				this.comboBoxVersion.InvokeIfNeeded(() => {
					this.comboBoxVersion.Items.Clear();
				});
				return;
			}

			try {
				if (!Directory.Exists(mConfig.DefaultXmlPath)){
					Directory.CreateDirectory(mConfig.DefaultXmlPath);
				}
				if (DownloadFilefromSelrerex(mConfig.ReleaseXmlName, "C=R&T=" + serialinterface.ModelName + "&R=" + mConfig.UpdateReleaseOption) != DownloadErrors.OK) {
					ArgObj.isFinished = true;
					return;
				}
				this.comboBoxVersion.InvokeIfNeeded(() => {
					this.comboBoxVersion.Items.Clear();
				});
				DisplayStatus(0, string.Format("Success\n\r"), LogLevels.DebugSave);

				mConfig.mXmlDBDoc = new XmlDocument();
				mConfig.mXmlDBDoc.Load(mConfig.DefaultXmlPath + mConfig.ReleaseXmlName);

				XmlNode _RootNode = mConfig.mXmlDBDoc.DocumentElement;
				System.Xml.XPath.XPathNavigator _MainNavigator = _RootNode.CreateNavigator();
				System.Xml.XPath.XPathNodeIterator _Nodes = _MainNavigator.Select(mConfig.ReleaseXmlHeader + "[@target='" + serialinterface.ModelName + "']");
				if (_Nodes == null || _Nodes.Count == 0) {
					DisplayStatus(0, string.Format("Error: "+mConfig.UpdateReleaseOption + " Package for {0} is not available\n\r", serialinterface.ModelName), LogLevels.User);
					mConfig.mXmlDBDoc = null;
					ArgObj.isFinished = true;
					return;
				} else {
					while (_Nodes.MoveNext()) {
						var nodes = _Nodes;
						this.comboBoxVersion.InvokeIfNeeded(() => {
							comboBoxVersion.Items.Add(nodes.Current.GetAttribute("version", ""));
						});
					}
				}
				DisplayStatus(0, string.Format("Select a version for {0} from lists\n\r", serialinterface.ModelName), LogLevels.User);
			} catch (Exception excep) { 
				System.Windows.Forms.MessageBox.Show(excep.ToString());
			}
		}
		#region enums

		/// <summary>
		/// Auto runs work from package entries; Manual runs work only from grid rows.
		/// </summary>
		public enum UpdateOptions {
			Auto = 0,
			Manual = 1,
		}

		/// <summary>
		/// Same values as ArgumentObj.ModelSelections, which is the type the form's code uses.
		/// </summary>
		public enum ModelSelections {
			DiagSelection = 0,
			NeedManualSelection = 1,
			ManualSelction = 2,
		}

		#endregion

		/// <summary>
		/// Direction and level flags for four pins; the FTH variants below cover eight pins.
		/// </summary>
		public struct FTC_INPUT_OUTPUT_PINS {
			public bool bPin0InputOutputState;
			public bool bPin0LowHighState;
			public bool bPin1InputOutputState;
			public bool bPin1LowHighState;
			public bool bPin2InputOutputState;
			public bool bPin2LowHighState;
			public bool bPin3InputOutputState;
			public bool bPin3LowHighState;
		}

		public struct FTC_LOW_HIGH_PINS {
			public bool bPin0LowHighState;
			public bool bPin1LowHighState;
			public bool bPin2LowHighState;
			public bool bPin3LowHighState;
		}

		public struct FTH_INPUT_OUTPUT_PINS {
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

		public struct FTH_LOW_HIGH_PINS {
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
		/// Run state that the workers and the timer share: file and target fields for reads, Index
		/// of the grid row being programmed, CountOfActions and IndexOfCurrentAction for overall
		/// progress, and isFinished, which the workers set and the timer clears.
		/// </summary>
		public class ArgumentObj {
			public string ShellCommand;
			public string FileName;
			public string TargetMCU;
			public string Flash;
			public string StartAddress;
			public string Size;
			/// <summary>
			/// Other code sets this to the row count to mark a run as done.
			/// </summary>
			public ushort Index;
			public int CountOfActions;
			public int IndexOfCurrentAction;
			public bool isFinished;
			public ZipErrors ExtractionStatus;
			public UpdateOptions modes;
			public DBs dbOptions;
			public ModelSelections modelSelections;

			/// <summary>
			/// New runs default to server data and to diagnostic model detection.
			/// </summary>
			public ArgumentObj() {
				dbOptions = DBs.WebDB;
				modelSelections = ModelSelections.DiagSelection;
			}

			public enum DBs {
				localDB = 0,
				WebDB = 1,
			}

			public enum ModelSelections {
				DiagSelection = 0,
				NeedManualSelection = 1,
				ManualSelction = 2,
			}
		}

		/// <summary>
		/// Programs the grid row at ArgObj.Index, throwing FileNotFoundException when its file is
		/// missing. Rows whose tap has no target description take the FPGA path; other rows get the
		/// flash sequence, tried up to PARSE_VERSION_RETRY times. Unchecked rows are only marked
		/// Completed.
		/// </summary>
		private void backgroundWorker_Program_DoWork(object sender, DoWorkEventArgs e) {
			int index = ArgObj.Index;
			if (!File.Exists(dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString())) { 
				throw new FileNotFoundException(); 
			}
			// ColTapPosition holds the tap index as text; Convert.ToByte limits it to 0–255.
			string chipname = serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[index].Cells["ColTapPosition"].Value)].ChipName;
			Target tempTargetInfo = mConfig.GetTargetInfo(chipname);
			ProgramErrors state = ProgramErrors.OK;
			// In automatic mode the package entry is updated before programming; manual rows have
			// no entry.
			FileXmlInfo fileInfo = GetFileinfo(dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString(), ArgObj);
			if (fileInfo != null) {
				fileInfo.UpdateVersion();
			}
			if ((bool)dgvInformation.Rows[index].Cells["ColChecked"].Value) {
				RefreshdgvInformation(index, "Updating", ArgObj);
				if (tempTargetInfo == null) {
					string filetype = dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();
					// The gpio setting is changed before the FPGA commands and set to "1 1 1"
					// afterwards.
					string temp2 = "set jtag gpio 1 0 0";
					ParseCommand(temp2.Length, temp2);
					switch (filetype) {
						case "xsvf":
							if (!IsAttached) {
								AttachChain();
							}
							temp2 = "set fpga prog \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\"";
							state = ParseCommand(temp2.Length, temp2);
							break;
						case "pof":
							if (!IsAttached) {
								AttachChain();
							}
							temp2 = "set fpga prog \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\"";
							state = ParseCommand(temp2.Length, temp2);
							break;
						case "bit":
							string position = dgvInformation.Rows[index].Cells["ColTapPosition"].Value.ToString();
							string file = dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString();
							// Tries interfaces ftdi_0 to ftdi_3 in turn, detaching the chain
							// first. For each: a -v command, then with SPI flash a command using
							// the chip's loader bitstream, then after 100 ms the -v command again
							// if that step succeeded. The result of the last command decides
							// whether to stop.
							for (int i = 0; i < 4; i++) {
								if (IsAttached) {
									DetachChain();
								}
								string interfacetype = "ftdi_" + i.ToString();
								temp2 = "set xc3sprog -c " + interfacetype + " -p " + position + " -v \"" + file + "|w|0|BIT\"";
								state = ParseCommand(temp2.Length, temp2);
								if (serialinterface.IsSPIFLASH) {
									temp2 = "set xc3sprog -c " + interfacetype + " -p " + position + " -I \"" + mConfig.DefaultXmlPath + serialinterface.jtagtaps[Convert.ToByte(dgvInformation.Rows[index].Cells["ColTapPosition"].Value)].ChipName + ".loader.bit\" \"" + file + "|w|0|BIT\"";
									state = ParseCommand(temp2.Length, temp2);
								}
								if (state == ProgramErrors.OK) { 
									System.Threading.Thread.Sleep(100);
									temp2 = "set xc3sprog -c " + interfacetype + " -p " + position + " -v \"" + file + "|w|0|BIT\"";
									state = ParseCommand(temp2.Length, temp2);
								}
								if (state == ProgramErrors.OK) { break; }
							}
							break;
						// Any other file type without a target description fails as FPGAFail.
						default:
							state = ProgramErrors.FPGAFail;
							break;
					}
					temp2 = "set jtag gpio 1 1 1";
					ParseCommand(temp2.Length, temp2);
				} else {
					int retry = PARSE_VERSION_RETRY;
					Flash tempFlashInfo = new Flash();
					// A single-tap chain with an lm3sx00 target uses gpio "1 0 1"; every other
					// case uses "1 0 0".
					if (serialinterface.JTAGTaps.Count == 1) {
						if (tempTargetInfo.name == "lm3sx00") {
							string temp2 = "set jtag gpio 1 0 1";
							ParseCommand(temp2.Length, temp2);
						} else {
							string temp2 = "set jtag gpio 1 0 0";
							ParseCommand(temp2.Length, temp2);
						}
					} else {
						string temp2 = "set jtag gpio 1 0 0";
						ParseCommand(temp2.Length, temp2);
					}
					// state starts as OK, so the first attempt skips the reconnect. A retry after
					// a failure detaches, reattaches and sets JTAG speed 1000, and gives up if
					// that command fails.
					while (retry-- != 0) {
						if (tempTargetInfo.name == "str911fam46") {
							mConfig.IsContainedSTR9 = true;
						}
						if (!IsAttached) {
							AttachChain();
						}
						if (state != ProgramErrors.OK) {
							DetachChain();
							AttachChain();
							string temp1 = "set jtag speed 1000";
							state = ParseCommand(temp1.Length, temp1);
							if (state != ProgramErrors.OK) {
								ArgObj.isFinished = true;
								return;
							}
						}
						this.rtbLog.InvokeIfNeeded(() => {
							this.rtbLog.Refresh();
						});

						this.rtbLog.InvokeIfNeeded(() => {
							this.rtbLog.Update();
						});

						this.propertyGridNup.InvokeIfNeeded(() => {
							this.propertyGridNup.Refresh();
						});

						this.propertyGridNup.InvokeIfNeeded(() => {
							this.propertyGridNup.Update();
						});

						// Without a flash0 description, this row ends with no result.
						tempFlashInfo = mConfig.GetFlashInfo(tempTargetInfo.name, "flash0");
						if (tempFlashInfo == null) {
							ArgObj.isFinished = true;
							return;
						}
						string temp = "set init";
						state = ParseCommand(temp.Length, temp);
						// Nested sequence: init, examine, halt, flash config for str911fam46,
						// program with erase and unlock at the bank base, verify, gpio "1 1 1" and
						// resume at 0x0. Any non-OK result skips the rest of the attempt.
						if (state == ProgramErrors.OK) {
							temp = "set examine";
							state = ParseCommand(temp.Length, temp);
							if (state == ProgramErrors.OK) {
								temp = "set halt 5 " + dgvInformation.Rows[index].Cells["ColTargetName"].Value.ToString() + ".cpu";
								state = ParseCommand(temp.Length, temp);
								if (state == ProgramErrors.OK) {
									if (tempTargetInfo.name == "str911fam46") {
										temp = "set flash config " + tempFlashInfo.FlashLoader + " 0x100000 0x20000 0x0 0x100000 enable";
										state = ParseCommand(temp.Length, temp);
									}
									temp = "set flash prog " + tempTargetInfo.name + ".cpu erase unlock \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\" " + tempFlashInfo.Base + " " + dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();
									state = ParseCommand(temp.Length, temp);
									if (state == ProgramErrors.OK) {
										temp = "set flash verify \"" + dgvInformation.Rows[index].Cells["ColRemark"].Value.ToString() + "\" " + tempFlashInfo.Base + " " + dgvInformation.Rows[index].Cells["ColFileType"].Value.ToString();
										state = ParseCommand(temp.Length, temp);
										if (state == ProgramErrors.OK) {
											temp = "set jtag gpio 1 1 1";
											ParseCommand(temp.Length, temp);
											temp = "set resume 0x0";
											state = ParseCommand(temp.Length, temp);
											if (state == ProgramErrors.OK) {
												break;
											}
										}
									}
								}
							}
						}
					}

					// When both attempts fail, the row is left with no result and isFinished stops
					// the run.
					if (state != ProgramErrors.OK) {
						ArgObj.isFinished = true;
						return;
					}
				}
				// Only the FPGA path can reach Failed here, because the flash path has already
				// returned on failure.
				if (state == ProgramErrors.OK) {
					RefreshdgvInformation(index, "Completed", ArgObj);
				} else {
					RefreshdgvInformation(index, "Failed", ArgObj);
					DisplayStatus(0, "ERROR : Failed to update firmware\n\r", LogLevels.User);
				}
			} else {
				// Unchecked rows set isFinished here, while for checked rows the completion
				// handler sets it.
				RefreshdgvInformation(index, "Completed", ArgObj);
				ArgObj.isFinished = true;
			}
		}

		/// <summary>
		/// Runs after every row: restores the default selection and data options and advances
		/// Index. After the last row it checks that every row says Completed; if so and an
		/// str911fam46 was programmed, it starts the Reboot worker. isFinished lets the timer
		/// continue with the next row.
		/// </summary>
		private void backgroundWorker_Program_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			ArgObj.modelSelections = ArgumentObj.ModelSelections.DiagSelection;
			ArgObj.dbOptions = ArgumentObj.DBs.WebDB;
			ArgObj.Index = (ushort)(ArgObj.Index + 1);
			bool state = true;

			// With 3 rows, finishing row 2 makes Index 3 and triggers the final check.
			if (ArgObj.Index == dgvInformation.Rows.Count) {
				for (int i = 0; i < dgvInformation.Rows.Count; i++) {
					if (dgvInformation.Rows[i].Cells["ColResult"].Value.ToString() != "Completed") {
						state = false;
						break;
					}
				}
				if (state&&mConfig.IsContainedSTR9) {
					mConfig.IsContainedSTR9 = false;
					this.backgroundWorker_Reboot.RunWorkerAsync();
				}
			}
			// state can only be false after the final check, so earlier rows never print this
			// message.
			if (!state){
				DisplayStatus(0, "ERROR : Failed to update firmware\r", LogLevels.User);
			}

			ArgObj.isFinished = true;
		}

		/// <summary>
		/// Identifies the model over the serial debugger. It makes up to two EnterDebugger tries at
		/// 115200 baud; if both fail, it reopens the UART at 38400 and tries twice more, then makes
		/// two further tries in every case. A timeout on the last try means manual selection;
		/// otherwise the version and gamma data are parsed and the model is looked up in the model
		/// file for the OEM.
		/// </summary>
		private void backgroundWorker_Detect_DoWork(object sender, DoWorkEventArgs e) {
			Byte retry = 0;
			serialinterface.BaudRate = 115200;
			ParserErrors state = ParserErrors.ErrorOK;
			// flash1 means this worker was started after a description read, which already set the
			// model; detection is skipped and the run is marked finished.
			if (ArgObj.Flash == "flash1") {
				ArgObj.isFinished = true;
				e.Result = ArgObj;
				return;
			} else {
				if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection) {
					ActivateControl(false);
					for (retry = 0; retry < ENTER_DEBUGGER_RETRY; retry++) {
						state = serialinterface.EnterDebugger();
						Thread.Sleep(100);
						if (state == ParserErrors.ErrorOK) {
							break;
						}
					}

					if (retry == ENTER_DEBUGGER_RETRY) {
						serialinterface.Close();
						DisplayStatus(0, "Serial COM port closed.\n\r", LogLevels.DebugSave);
						serialinterface.BaudRate = 38400;
						if (serialinterface.InitializeUART() == FTD2XX_NET.FTDI.FT_STATUS.FT_OK) {
							DisplayStatus(0, "Serial COM port opened\n\r", LogLevels.DebugSave);
						}
						for (retry = 0; retry < ENTER_DEBUGGER_RETRY; retry++) {
							state = serialinterface.EnterDebugger();
							Thread.Sleep(100);
							if (state == ParserErrors.ErrorOK) {
								break;
							}
						}
					}
					for (retry = 0; retry < ENTER_DEBUGGER_RETRY; retry++) {
						state = serialinterface.EnterDebugger();
						Thread.Sleep(100);
						if (state == ParserErrors.ErrorOK) {
							break;
						}
					}

					// Only a timeout forces manual selection; any other failure still goes on to
					// version parsing.
					if ((state == ParserErrors.ErrorTimeOut) && (retry == ENTER_DEBUGGER_RETRY)) {
						ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
					} else {
						for (retry = 0; retry < PARSE_VERSION_RETRY; retry++) {
							state = serialinterface.ParseVersion("ver\r");
							if (state == ParserErrors.ErrorOK) {
								break;
							}
							Thread.Sleep(0);
						}
						// Version parsing that times out or never succeeds also asks for manual
						// selection, but the model lookup below still runs and can override that
						// choice.
						if ((state == ParserErrors.ErrorTimeOut) || (retry == PARSE_VERSION_RETRY)) {
							ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
						} else if (state == ParserErrors.ErrorOK) {
							state = serialinterface.ParseGammaVersion("ccm\r");
						}

						// The "Nup" title picks the model file by OEM; the first OEM case does no
						// lookup and keeps the previous selection state.
						if (this.Text.Split(' ')[0] == "Nup") {
							switch (serialinterface.OEM) {
								case (OemOptions.sony):
									break;
								case (OemOptions.dravonix):
									serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.DravonixModelXmlName, mConfig.mModelList);
									ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
									break;
								case (OemOptions.ixrino):
									serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.IxrinoModelXmlName, mConfig.mModelList);
									ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
									break;
								case (OemOptions.ralrerio):
									serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.RalrerioModelXmlName, mConfig.mModelList);
									ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
									break;
								case (OemOptions.velvito):
									serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.MarsahllModelXmlName, mConfig.mModelList);
									ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
									break;
								case (OemOptions.dormelor):
								default:
									serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
									ArgObj.modelSelections = serialinterface.ModelName!=null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
									break;
							}
						} else {
							serialinterface.ModelName = serialinterface.FindeModelName_m1(mConfig.DefaultXmlPath + mConfig.ModelXmlName, mConfig.mModelList);
							ArgObj.modelSelections = serialinterface.ModelName != null ? ArgumentObj.ModelSelections.DiagSelection : ArgumentObj.ModelSelections.NeedManualSelection;
						}
					}
				}
				e.Result = ArgObj;
			}
		}

		/// <summary>
		/// Runs on the UI thread. Refreshes the model list after a successful detection, validates
		/// the model data and resolves the package name, applies a version chosen manually, and
		/// shows the model and version without firing their change handlers. Then either starts the
		/// package download, or goes straight to extraction when the archive already exists or
		/// updates are local.
		/// </summary>
		private void backgroundWorker_Detect_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			if (ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection) {
				mConfig.IsModelChanged = true;
				UpdateModelList(!checkBoxManual.Checked);
			}

			QueryErrors temp;
			temp = QueryModel();
			// Detection failed and no model is chosen, so the user must pick one; isFinished
			// returns the controls.
			if ((temp == QueryErrors.DETECTError)&&(ArgObj.modelSelections == ArgumentObj.ModelSelections.NeedManualSelection)) {
				DisplayStatus(0, "Failed to detect model, please select your model manually.\n\r", LogLevels.User);
				MessageBox.Show("Select model manually from the list.");
				ActivateControl(true);
				bttnUpdate.Enabled = true;
				ArgObj.isFinished = true;
				this.Cursor = Cursors.Default;
				return;
			} else if (temp == QueryErrors.DBException) {
				DisplayStatus(0, "Warning: Not available model.\n\r", LogLevels.User);
				IsRun = false;
				bttnUpdate.Enabled = true;
				ArgObj.isFinished = true;
				this.Cursor = Cursors.Default;
				return;
			}

			ClearFileListTable();

			if (this.GetPackageName() == null) {
				IsRun = false;
				bttnUpdate.Enabled = true;
				this.Cursor = Cursors.Default;
				ArgObj.isFinished = true;
				return;
			}

			// A version chosen in manual mode replaces the package name and zeroes every entry's
			// latest version, which VerifyZipfile then fills from the archive.
			if (this.isConfirmed) {
				((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.name = this.selectedPackage;
				for (int i = 0; i < ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList.Count; i++) {
					((FileXmlInfo)((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).FileList[i]).LatestVersion = new VersionInfo();
				}
			}
			// The handlers are detached while the combos are set, so these programmatic changes do
			// not run model or version selection again.
			this.comboBoxModelList.SelectedIndexChanged -= new System.EventHandler(this.comboBoxModelList_SelectedIndexChanged);
			this.comboBoxVersion.SelectedIndexChanged -= new System.EventHandler(this.comboBoxVersion_SelectedIndexChanged);
			this.comboBoxModelList.Text = serialinterface.ModelName;
			this.comboBoxVersion.Items.Add(((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version);
			this.comboBoxVersion.Text = ((PackagesInfo)mConfig.mPackageList[serialinterface.ModelName]).Package.version;
			this.comboBoxModelList.SelectedIndexChanged += new System.EventHandler(this.comboBoxModelList_SelectedIndexChanged);
			this.comboBoxVersion.SelectedIndexChanged += new System.EventHandler(this.comboBoxVersion_SelectedIndexChanged);
			this.isConfirmed = false;

			if (!mConfig.IsLocalUpdate && !System.IO.File.Exists(mConfig.DefaultXmlPath + this.GetPackageName())) {
				// DownloadPackages returns true once the download has started, so this path
				// returns and webClient_DownloadFileCompleted starts the extraction.
				if (!DownloadPackages(this.GetPackageName())) {
					DisplayStatus(0, "Check Internet connection. Anyway, local binary file will be used\n\r", LogLevels.User);
					// The dialog offers Abort, Retry and Ignore: Abort finishes the run, Retry
					// clears local mode, and Ignore returns.
					var result = MessageBox.Show("인터넷이 연결되어 있지 않습니다. 종료 하시려면 'Abort',재시도 하시려면 'Retry', 인터넷을 사용 하지 않고 특정 배포 패키지를 사용하시려면 'Ignore'를 선택 하세요. , ", this.ProductName, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Asterisk);
					if (result == DialogResult.Abort) {
						this.Cursor = Cursors.Default;
						ArgObj.isFinished = true;
						return;
					}
					if (result == DialogResult.Retry) {
						mConfig.IsLocalUpdate = false;
					}
					if (result == DialogResult.Ignore) {
						return;
					}
				} else {
					this.Cursor = Cursors.Default;
					return;
				}
			} else {
				if (backgroundWorker_Extraction.IsBusy) { 
					return;
				}
				backgroundWorker_Extraction.RunWorkerAsync(ArgObj);
			}
		}

		/// <summary>
		/// For server-based runs, tests the archive and extracts it with "nz.exe x -y -otemp" in
		/// the startup folder. A fatal test result deletes the archive and clears the XML and local
		/// flags so the next run downloads again. Local runs skip both steps and leave
		/// ExtractionStatus as it was.
		/// </summary>
		private void backgroundWorker_Extraction_DoWork(object sender, DoWorkEventArgs e) {
			string name = GetPackageName();
			try {
				if (!mConfig.IsLocalUpdate) {
					ZipErrors errCode = VerifyZipfile(name);
					switch (errCode) {
						case (ZipErrors.OK):
							DisplayStatus(0, string.Format("Extracting {0}...", name), LogLevels.User);
							Process p = new Process();
							p.StartInfo.UseShellExecute = false;
							p.StartInfo.FileName = Application.StartupPath + "\\nz.exe";
							p.StartInfo.CreateNoWindow = true;
							p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
							p.StartInfo.WorkingDirectory = Application.StartupPath;
							p.StartInfo.Arguments = "x -y -otemp \"" + mConfig.DefaultXmlPath + name + "\"";
							p.Start();
							p.WaitForExit();
							p.Refresh();
							Thread.Sleep(2000);
							// The extraction exit code is only displayed; ExtractionStatus is set
							// to OK whatever the code is.
							DisplayStatus(0, string.Format("{0}\n\r", (ZipErrors)p.ExitCode), LogLevels.User);
							ArgObj.ExtractionStatus = ZipErrors.OK;
							break;
						case (ZipErrors.ErrorFatal):
							DisplayStatus(0, string.Format("Zip Error code:{0}\n\r", errCode.ToString()), LogLevels.DebugSave);
							mConfig.IsLocalUpdate = false;
							mConfig.IsExistXML = false;
							if (File.Exists(mConfig.DefaultXmlPath + name)) {
								File.Delete(mConfig.DefaultXmlPath + name);
							}
							ArgObj.ExtractionStatus = ZipErrors.ErrorFatal;
							break;
						default:
							DisplayStatus(0, string.Format("Zip Error code:{0}\n\r", errCode.ToString()), LogLevels.DebugSave);
							ArgObj.ExtractionStatus = ZipErrors.Unknown;
							break;
					}
				}
			} catch (Exception eExtract) {
				// Wrapped with the package name; the completion handler receives it through
				// e.Error.
				throw new Exception("ExtractFiles:"+name, eExtract);
			}
			e.Result = ArgObj;
		}

		/// <summary>
		/// Continues a successful extraction with CheckUpdate and then ProgramAuto. If a file is
		/// missing, it deletes the archive, reports the error and sets Index to the row count so
		/// the timer resets instead of programming.
		/// </summary>
		private void backgroundWorker_Extraction_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			if (e.Error == null && ArgObj.ExtractionStatus == ZipErrors.OK) {
				if (!this.CheckUpdate(ArgObj)) {
					DisplayStatus(0, "Corruption detected. Cleaned up. Please, try again.\n\r", LogLevels.User);
					File.Delete(mConfig.DefaultXmlPath + this.GetPackageName());
					ReportErrors();
					ArgObj.Index = (ushort)dgvInformation.Rows.Count;
					ArgObj.isFinished = true;
					return;
				}
				ProgramAuto(ArgObj);
			} else {
				ArgObj.isFinished = true;
			}
		}

		/// <summary>
		/// Three FPGA loader names are read back through the tool at fixed chain positions 5, 4 and
		/// 0; any other target is treated as a CPU, and its flash range is dumped between init,
		/// examine, halt and resume. With flash1 and diagnostic selection, the dumped description
		/// then sets the model, the release and each tap's package id and version.
		/// </summary>
		private void backgroundWorker_Read_DoWork(object sender, DoWorkEventArgs e) {
			if (ArgObj.TargetMCU == "xc3s200anft256.loader.bit") {
				string temp = "set xc3sprog -c ftdi -p 5 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
				ParseCommand(temp.Length, temp);
				MessageBox.Show("Read back is completed");
			} else if (ArgObj.TargetMCU == "xc6slx25t3csg324c.loader.bit") {
				string temp = "set xc3sprog -c ftdi -p 4 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
				ParseCommand(temp.Length, temp);
				MessageBox.Show("Read back is completed");
			} else if (ArgObj.TargetMCU == "xc6slx150t3fgg676c.loader.bit") {
				string temp = "set xc3sprog -c ftdi -p 0 -I \"" + mConfig.DefaultXmlPath + ArgObj.TargetMCU + "\" \"" + ArgObj.FileName + "|R|0|BIT\"";
				ParseCommand(temp.Length, temp);
				MessageBox.Show("Read back is completed");
			} else {
				string temp = "set init";
				ParseCommand(temp.Length, temp);
				temp = "set examine";
				ParseCommand(temp.Length, temp);
				temp = "set halt 5 " + ArgObj.TargetMCU + ".cpu";
				ParseCommand(temp.Length, temp);
				temp = "set flash dump " + ArgObj.TargetMCU + ".cpu \"" + ArgObj.FileName + "\" " + ArgObj.StartAddress + " " + ArgObj.Size;
				ParseCommand(temp.Length, temp);
				temp = "set resume";
				ParseCommand(temp.Length, temp);
			}

			if (ArgObj.Flash == "flash1" && ArgObj.modelSelections == ArgumentObj.ModelSelections.DiagSelection) {
				serialinterface.description = mConfig.GetDescriptionFromFlashBank1();
				serialinterface.ModelName = mConfig.GetDetectedModelName();
				serialinterface.release = mConfig.GetDetectedRelease();
				if (serialinterface.ProductInfo != null) {
					serialinterface.ProductInfo.Clear();
				}
				int count = mConfig.GetDetectedDeivceCount();
				for (int i = 0; i < count; i++){
					DeviceInfo tempInfo = new DeviceInfo();
					string strDeviceID = mConfig.GetDetectedDevice(i);
					VersionInfo version = mConfig.GetDetectedVersion(strDeviceID);
					// AbsPos is 1-based, so a device at AbsPos 1 is written to JTAGTaps[0].
					serialinterface.JTAGTaps[version.AbsPos - 1].PackageID = strDeviceID;
					serialinterface.JTAGTaps[version.AbsPos - 1].Version = version.ToString();
					tempInfo.ID = strDeviceID;
					tempInfo.Version = version;
					serialinterface.ProductInfo.Add(tempInfo);
				}
				// If the description names no model, the user must select one manually.
				if (serialinterface.ModelName == null) {
					ArgObj.modelSelections = ArgumentObj.ModelSelections.NeedManualSelection;
				}
			}
			e.Result = ArgObj;
		}

		/// <summary>
		/// Runs a single native command taken from the argument's ShellCommand.
		/// </summary>
		private void backgroundWorker_xc3sprog_DoWork(object sender, DoWorkEventArgs e) {
			ArgumentObj tempObj = (ArgumentObj)(e.Argument);
			string temp = tempObj.ShellCommand;
			ParseCommand(temp.Length, temp);
		}

		/// <summary>
		/// Final step after a fully successful run that included an str911fam46. Halts that target
		/// and, for flash1 runs, either erases flash1 (manual) or rewrites the description
		/// (automatic), then resumes, reports the elapsed time and reopens the UART. A failing
		/// init, examine or halt returns at once, without the report.
		/// </summary>
		private void backgroundWorker_Reboot_DoWork(object sender, DoWorkEventArgs e) {
			if (!IsAttached) {
				AttachChain();
			}
			ProgramErrors index;
			Target tempTargetInfo = mConfig.GetTargetInfo("str911fam46");
			Flash tempFlashInfo = mConfig.GetFlashInfo("str911fam46", "flash1");

			string temp = "set init";
			index = ParseCommand(temp.Length, temp);
			if (index != ProgramErrors.OK) { return; }

			temp = "set examine";
			index = ParseCommand(temp.Length, temp);
			if (index != ProgramErrors.OK) { return; }

			temp = "set halt 5 " + tempTargetInfo.name + ".cpu";
			index = ParseCommand(temp.Length, temp);
			if (index != ProgramErrors.OK) { return; }
			
			if (ArgObj.Flash == "flash1") {
				switch (ArgObj.modes) {
					case (UpdateOptions.Manual):
						temp = "set flash erase " + tempTargetInfo.name + ".flash1 0 1";
						index = ParseCommand(temp.Length, temp);
						break;
					case (UpdateOptions.Auto):
						ProgramVersion();
						temp = "set flash prog " + tempTargetInfo.name + ".cpu erase unlock \"" + mConfig.ModelTempDescrptionPath + "\" " + tempFlashInfo.Base + " bin";
						index = ParseCommand(temp.Length, temp);
						break;
				}
			}

			temp = "set resume";
			index = ParseCommand(temp.Length, temp);
			DateTime finishTime = DateTime.Now;
			// Measured from ReferenceStartTime, which was set when the run started.
			TimeSpan timeGap = finishTime - ReferenceStartTime;
			DisplayStatus(0, string.Format("Total elapsed time: {0}seconds\n\r", timeGap.TotalSeconds), LogLevels.User);
			IsRun = false;
			serialinterface.InitializeUART();
		}

		/// <summary>
		/// After a flash1 read, starts Detect with the same object unless Detect is already
		/// running.
		/// </summary>
		private void backgroundWorker_Read_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			ArgumentObj tempObj = (ArgumentObj)e.Result;
			if (tempObj.Flash == "flash1") {
				if (backgroundWorker_Detect.IsBusy) { 
					return; 
				} 
				backgroundWorker_Detect.RunWorkerAsync(tempObj); 
			}
		}
	}
}
