/*
 * Drives one FTDI USB device. InitNS24 lists the attached FTDI interfaces and picks an NS24
 * location ID. InitializeUART passes that ID to the native command parser, opens the next location
 * as a serial port and starts a reader thread. InitializeJTAG sends adapter setup text to the same
 * parser. The reader thread passes each received chunk through the static SendMessage delegate
 * into ReceiveMessageHandler, which appends it to the static Log string and queues it for
 * ParseBuffer's ANSI decoding. The console helpers send commands one byte at a time with spWrite,
 * then poll Log every 100 ms for an expected ending and clear Log once they find it; the version
 * parsers add DeviceInfo records to ProductInfo, which FindeModelName_m1 matches against an XML
 * model file.
 */
using System;
using FTD2XX_NET;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Resources;
using System.Reflection.Emit;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.Threading;
using System.Diagnostics;
using Alleza.util.ANSI;

namespace Alleza.Nup
{
	//*****************************************************************
	// Purpose:
	// Serial Port  Communication Parameters
	//	- baudrate
	//	- databits
	// - stopbits
	// - paritybits
	// - handshake
	// - timeout
	//******************************************************************
	public class SerialInterface : FTDI
	{
		private FTDI.FT_STATUS ftStatus;
		public uint numDevices = 0;
		/// <summary>
		/// Filled by InitNS24 with one node per FTDI interface the driver reports; InitNS24 then
		/// reads each node's SerialNumber and LocId.
		/// </summary>
		private FTDI.FT_DEVICE_INFO_NODE[] ftdiDeviceList;
		public JTAGInfoCollection jtagtaps = new JTAGInfoCollection();
		public NS24InfoCollection ns24s = new NS24InfoCollection();
		/// <summary>
		/// InitNS24 sets this to the chosen NS24 location. InitializeUART then sets it to that
		/// location plus one, the interface it opens. serial_port holds the same value each time.
		/// </summary>
		public uint locationID = 0;
		// --------------------------------------------
		// Serial Port Communication Parameters
		uint baudrate = 115200;
		/// <summary>
		/// Together with baudrate these defaults give 8 data bits, one stop bit, parity value 0 and
		/// flow-control value 0. InitializeUART passes the fields to the driver as they stand when
		/// it runs, so a setter call takes effect only on the next InitializeUART.
		/// </summary>
		byte databits = 8;
		byte stopbits = 1;
		byte paritybits = 0;
		ushort flowcontrol = 0;
		/// <summary>
		/// Read timeout in milliseconds passed to SetTimeouts.
		/// </summary>
		uint timeout = 5000;
		/// <summary>
		/// Gates ReceiveMessageHandler: received text reaches Log and the queue only while this is
		/// true.
		/// </summary>
		bool IsRS232Opened = false;
		/// <summary>
		/// Exposed as Port. After InitNS24 or InitializeUART it holds an FTDI location ID, the same
		/// value as locationID.
		/// </summary>
		uint serial_port = 0;
		/// <summary>
		/// Set by InitializeJTAG from the native parser's return value.
		/// </summary>
		public bool IsJTAGOpen = false;

        [Category("RS232")]
        [Description("COM PORT Number")]
        [Browsable(true)]
        public uint Port
        {
            get { return this.serial_port; }
            set { this.serial_port = value; }
        }

        [Category("RS232")]
        [Description("BaudRate")]
        [Browsable(true)]
        public uint BaudRate
        {
            set { this.baudrate = value; }
            get { return this.baudrate; }
        }
        [Category("RS232")]
        [Description("DataBits")]
        [Browsable(true)]

        public byte DataBits
        {
            set { this.databits = value; }
            get { return this.databits; }
        }
        [Category("RS232")]
        [Description("StopBits")]
        [Browsable(false)]

        public byte StopBits
        {
            set { this.stopbits = value; }
            get { return this.stopbits; }
        }
        [Category("RS232")]
        [Description("ParityBits")]
        [Browsable(false)]

        public byte ParityBits
        {
            set { this.paritybits = value; }
            get { return this.paritybits; }
        }
        [Category("RS232")]
        [Description("FlowControl")]
        [Browsable(false)]

        public ushort FlowControl
        {
            set { this.flowcontrol = value; }
            get { return this.flowcontrol; }
        }
        [Category("RS232")]
        [Description("Timeout")]
        [Browsable(false)]

        public uint Timeout
        {
            set { this.timeout = value; }
            get { return this.timeout; }
        }

        /// <summary>
        /// Setting this to false stops ReceiveMessageHandler from storing text, while the reader
        /// thread keeps reading and passing chunks to it.
        /// </summary>
        [Browsable(true)]
        [Category("RS232")]
        [Description("시러얼통신을 통해 데이타 수신 여부를 설정하거나 현재 상태를 표시합니다.")]
        public bool IsRS232Open
        {
            set { this.IsRS232Opened = value; }
            get { return this.IsRS232Opened; }
        }


		// Model Information
		public string[] tapname = new string[20];
		public uint[]  tapposition = new uint[20];
		public uint[] tapidcode = new uint[20];
		public uint[] tapirlength = new uint[20];
        /// <summary>
        /// Set only through ModelName; the constructor resets it to null.
        /// </summary>
        private string modelname = null;
        public string description = null;
        public string release = null;
		/// <summary>
		/// Changed by SetOEM, and by the version parsers when a version token has S or M after its
		/// first character. The last such token parsed decides the value.
		/// </summary>
		public OemOptions oem = OemOptions.selrerex;
        /// <summary>
        /// Shown by the Version property; nothing in this class assigns it after initialization.
        /// </summary>
        public string UdatedVersion = "0.0.0.0";
        public HasEvent hasEvent = new HasEvent();

		//---------------------------------------------------
        // Propergy Editor Dispay
        [Browsable(false)]
        [Category("TargetSystem")]
        [Description("OEM을 설정하거나 검출된 모델의 OEM을 표시합니다.")]
        public OemOptions OEM
        {
            get { return this.oem; }
        }
        [Category("TargetSystem")]
        [Browsable(true)]
        [Description("Model name을 설정하거나 검출된 모델 명을 표시합니다.")]
        public string ModelName
        {
            set { this.modelname = value; }
            get { return this.modelname;}
        }
        [Browsable(false)]
        [Category("TargetSystem")]
        [Description("검출된 모델의 개요를 표시합니다.")]
        public string Description
        {
            get { return this.description; }
        }
        [Category("TargetSystem")]
        [Browsable(true)]
        [Description("검출된 모델 버전을 표시합니다.")]
        public string Version
        {
            get { return this.UdatedVersion; }
        }
        [Category("TargetSystem")]
        [Browsable(false)]
        [Description("검출된 모델 버전을 표시합니다.")]
        public string Release
        {
            get { return this.release; }
        }

        /// <summary>
        /// Read-only here. ParseVersion copies it into the ID of each Firmware entry, and
        /// ParseVersion_OLD into the ID of the first entry.
        /// </summary>
        public string mMainMCU = null;
        [Browsable(false)]
        [Category("TargetSystem")]
        [Description("검출된 모델 버전을 표시합니다.")]
        public string MainMCU
        {
            get { return this.mMainMCU; }
        }

        /// <summary>
        /// Only stored and shown; no method in this class reads it.
        /// </summary>
        private bool isSPIFLASH;
        [Browsable(true)]
        [Category("TargetSystem")]
        [Description("FPGA의 SPI Flash 메모리에 프로그램 여부를 표시하거나 설정합니다.")]
        public bool IsSPIFLASH
        {
            get { return this.isSPIFLASH; }
            set { this.isSPIFLASH = value; }
        }
        /// <summary>
        /// Read-only as a property, but the same collection is reachable and changeable through the
        /// public jtagtaps field.
        /// </summary>
        [TypeConverter(typeof(JTAGInfoCollectionConverter))]
        public JTAGInfoCollection JTAGTaps
        {
            get { return this.jtagtaps; }
        }

        /// <summary>
        /// User's NS24 choice as location-ID text. Null means no choice, and the getter then falls
        /// back to the device list.
        /// </summary>
        private string ns24 = null;
        [Browsable(true)]
        [Category("TargetSystem")]
        [Description("사용할 NS24 서비스 카드를 선택하거나 표시합니다.")]
        [TypeConverter(typeof(ListConverter))]
        public string NS24
        {
            get
            {
                // Yields "" when no choice is made and the list is empty, and InitNS24 turns that
                // into FT_DEVICE_NOT_FOUND.
                string t = "";
                if (this.ns24 != null)
                    t = this.ns24;
                else
                    if (PropertyItemNS24List.items.Length > 0)
                    {
                        // Array.Sort compares the IDs as text, not as numbers, so "10" comes
                        // before "9". The sort also reorders the shared items array in place on
                        // every call made without a choice.
                        Array.Sort(PropertyItemNS24List.items);
                        t = PropertyItemNS24List.items[0];
                    }
                return t;
            }
            set
            {
                this.ns24 = value;
            }
        }
        /// <summary>
        /// Native entry point that takes one command line as text plus its length. InitializeUART
        /// ignores its result, while InitializeJTAG treats any non-zero result as failure.
        /// </summary>
        [DllImport("NSOpenOCD.dll", CallingConvention = CallingConvention.Cdecl)]
        static extern UInt32 ParseCommand(Int32 argc, String args);

		/// <summary>
		/// Repeats the field defaults for modelname and oem; the FTDI base constructor runs before
		/// this body.
		/// </summary>
		public SerialInterface()
		{
            modelname = null;
            oem = OemOptions.selrerex;
		}

		/// <summary>
		/// Counts FTDI interfaces, reads their info nodes and keeps the location IDs of those whose
		/// serial-number text is exactly "A". It stores them in the shared
		/// PropertyItemNS24List.items that also feeds the NS24 drop-down. It returns the driver's
		/// status on a failed call, FT_DEVICE_NOT_FOUND with no interfaces or no usable NS24 value,
		/// and FT_OK otherwise. For example, serials "A", "B", "A" at locations 33, 34 and 49 give
		/// items {"33","49"}.
		/// </summary>
		public FT_STATUS InitNS24()
		{
            FT_STATUS ret = FT_STATUS.FT_OK;
            uint numDevs = 0;
            this.ftStatus = GetNumberOfDevices(ref numDevs);
            if (this.ftStatus != FT_STATUS.FT_OK) return this.ftStatus;
            if (numDevs == 0)
            {
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            }
            this.ftdiDeviceList = new FT_DEVICE_INFO_NODE[numDevs];

            // Populate our device list
            ftStatus = GetDeviceList(ftdiDeviceList);
            // The list holds one entry per "A" interface; it is cut to that count below.
            PropertyItemNS24List.items = new string[numDevs];
            if (ftStatus == FT_STATUS.FT_OK)
            {
                uint count=0;
                foreach (FT_DEVICE_INFO_NODE info in ftdiDeviceList)
                {
                    // Exact, case-sensitive string comparison; a node with a null serial number
                    // does not match.
                    if (info.SerialNumber == "A")
                    {
                        PropertyItemNS24List.items[count++] = info.LocId.ToString();
                    }
                }
                Array.Resize(ref PropertyItemNS24List.items, (int)count);
            }
            else
            {
                return ftStatus;
            }
            // NS24 falls back to the lowest listed location ID when none is chosen. An empty list
            // gives "", which is reported as device not found.
            if (NS24 == "") return FT_STATUS.FT_DEVICE_NOT_FOUND;
            // NS24 is read after the list is rebuilt, so an unset choice picks from the fresh
            // list. A user choice is used as is, even if it is not in the list, and
            // Convert.ToUInt32 throws FormatException on text that is not a number.
            locationID = serial_port = Convert.ToUInt32(NS24);
            return ret;
		}
		/// <summary>
		/// Passes the NS24 location to the native parser as its NS24_ID, then opens the interface
		/// one location higher as a UART, applies baud rate, framing, flow control and timeouts,
		/// and starts the reader thread. The first failing FTDI call returns its status at once,
		/// and later settings are then not applied.
		/// </summary>
		public FT_STATUS InitializeUART()
		{
            // Convert.ToUInt32 throws FormatException on the empty string, so InitNS24 must have
            // found a device (or NS24 must have been set) before this runs.
            locationID = serial_port = Convert.ToUInt32(NS24);
            String args = "set jtag NS24_ID " + locationID;                
            ParseCommand(args.Length, args);
            // Worked example: NS24 "33" sends "set jtag NS24_ID 33" and the UART is opened at
            // location 34, which both locationID and Port then hold.
            locationID = serial_port = locationID + 1;

            // Open our device
           ftStatus = Close();
            ftStatus = OpenByLocation(locationID);
            if (ftStatus != FT_STATUS.FT_OK)                
            {
                return ftStatus;
            }

            // Set our baud rate
            ftStatus = SetBaudRate(this.baudrate);
            if (ftStatus != FT_STATUS.FT_OK)
            {
                return ftStatus;
            }
			// data bits : 8, stop bit 1 and parity none.
			ftStatus = SetDataCharacteristics(this.databits,this.stopbits,this.paritybits);
            if (ftStatus != FT_STATUS.FT_OK)
            {
                return ftStatus;
            }

			//UInt16 usFlowControl, Byte uXon, Byte uXoff
			ftStatus = SetFlowControl(this.flowcontrol, 17, 19);
			if(ftStatus != FT_STATUS.FT_OK)
            {
                return ftStatus;
            }
			//  Set read and write timeouts to 5 sec and 5 sec
			ftStatus = SetTimeouts(this.timeout, 0);
			if(ftStatus != FT_STATUS.FT_OK)
            {
                return ftStatus;
            }
			// Starts a reader thread that never ends. It is a background thread, so it does not keep
			// the process alive after the forms close. Calling this again starts another reader.
			Thread thrReceivedata = new Thread(this.ReceviceDataFromSerial);
			thrReceivedata.IsBackground = true;
			thrReceivedata.Start(); 
			// Set only after every setting succeeded and the thread started, so any early return
			// leaves reception switched off.
			IsRS232Opened = true;
            return FT_STATUS.FT_OK;

		}
		/// <summary>
		/// option is the text after "set jtag ". For example, option "ns24 3000" sends exactly the
		/// default command.
		/// </summary>
		public FT_STATUS InitializeJTAG(string option)
		{

            // Default adapter settings apply when option is null. A setup the library refuses
            // (non-zero) gives FT_OTHER_ERROR and leaves IsJTAGOpen false.
            String args = "set jtag ns24 3000";            
            FT_STATUS ret = FT_STATUS.FT_OK;
            if (option != null)
            {
                args = "set jtag " + option;                
            }
            if (ParseCommand(args.Length, args) != 0)
                ret = FT_STATUS.FT_OTHER_ERROR;
            if(ret == FT_STATUS.FT_OK)
                 this.IsJTAGOpen = true;
            else
                this.IsJTAGOpen = false;
            return ret;
		}

		/// <summary>
		/// Runs on the reader thread once for each chunk read. Log is appended here and is read and
		/// reset by the polling methods on the caller's thread, while the same text is queued under
		/// thisLock for ParseBuffer.
		/// </summary>
		public void ReceiveMessageHandler(string msg, UInt32 len)
		{
			if(this.IsRS232Open == true) // Debugger Enter Check
			{
				Log += msg;
				AddString(msg);
			}
		}
		/// <summary>
		/// Reader-thread body. It registers an auto-reset event for received characters and points
		/// SendMessage at ReceiveMessageHandler. It then loops: it waits for the event, asks how
		/// many bytes are waiting, reads them as one string and passes that on. The event starts
		/// signalled, so the first pass reads whatever is already buffered, which may be nothing.
		/// </summary>
		public void ReceviceDataFromSerial()
		{
			uint bytes = 0;
			uint rxbytes = 0;

			string ReceiveString;
			EventWaitHandle m_event = new
				EventWaitHandle(true,EventResetMode.AutoReset);
			SetEventNotification( FT_EVENTS.FT_EVENT_RXCHAR, m_event);
			// SendMessage is static, so the instance whose reader started most recently receives
			// the text read by every reader.
			SendMessage = new CallBackSendMessage(this.ReceiveMessageHandler);
			while(true)
			{
				m_event.WaitOne();
				GetRxBytesAvailable(ref bytes);
				Read(out ReceiveString, bytes, ref rxbytes);
                SendMessage(ReceiveString, rxbytes);
			}
		}
		/// <summary>
		/// Polls Log every 100 ms until it ends with the expected text, then clears Log and returns
		/// true. It returns false once more than timeout_ms has passed and leaves Log as it is
		/// then. The text must be the very last characters, so anything arriving after it before
		/// the next poll makes the check miss.
		/// </summary>
		public bool WaitforBootLog(int timeout_ms)
		{
			DateTime startTime = System.DateTime.Now;
			while(true)
			{
				if(Log != null)
				{
					// 관련 Bootlog의 종료 string check.
                    
					if(
                        Log.EndsWith("ESC key for debugger\r\n")
                       )
					{
						//검출된  bootlog = string clear
						Log = null;
						return true;
					}
				}
				// Elapsed time is measured with the wall clock after each check, so even with
				// timeout_ms 0 Log is tested at least once.
				DateTime stopTime = System.DateTime.Now;
				if( (stopTime-startTime).TotalMilliseconds > timeout_ms)
					break;
				System.Threading.Thread.Sleep(100);
			}
            return false;
		}
		/// <summary>
		/// Sends ESC, then CR, then "p" and CR through spWrite, and waits a second. It then gives
		/// the console about one more second to show text ending in "SYS&gt;". A match clears Log
		/// and returns ErrorOK. ErrorTimeOut returns with Log untouched. Text left in Log from
		/// before the call also counts toward the match.
		/// </summary>
		public  ParserErrors EnterDebugger()
		{
            // 부트로그 종료 후 엔터키를 누른다.
            uint numBytesRead = 0;
            // Ten bytes are allocated, but each Write sends only the first, with count 1.
            byte[] WriteData = new byte[10];
            WriteData[0] = 0x1B;
            ftStatus = Write(WriteData, 1, ref numBytesRead); 
            System.Threading.Thread.Sleep(100);
            WriteData[0] = 0x0D;

            ftStatus = Write(WriteData, 1, ref numBytesRead);
            System.Threading.Thread.Sleep(100);
            spWrite("p\r");
            System.Threading.Thread.Sleep(1000);

            // 커멘트 입력모드로 진입하였는지 확인.
			DateTime startTime = System.DateTime.Now;
			while(true)
			{
				if(Log != null)
				{
					if(Log.EndsWith("SYS>"))
					{
						Log = null;
						return ParserErrors.ErrorOK;				
					}
				}
				DateTime stopTime = System.DateTime.Now;
				if( (stopTime-startTime).TotalMilliseconds > 1000)
				{
					return ParserErrors.ErrorTimeOut;
				}
				System.Threading.Thread.Sleep(100);
			}
		}
        
        /// <summary>
        /// Types "reset" and CR, which takes about 600 ms at spWrite's pacing of 100 ms per byte,
        /// then waits a second. It then checks for a "SYS&gt;" ending for about one more second,
        /// with the same result codes and Log handling as EnterDebugger.
        /// </summary>
        public ParserErrors Reset()
        {
            // Console 아래에 reset 명령어를 입력한다.
            spWrite("reset\r");
            System.Threading.Thread.Sleep(1000);
            // Reboot 명령어가 입력 되었는지 확인.
            DateTime startTime = System.DateTime.Now;
            while (true)
            {
                if (Log != null)
                {
                    if (Log.EndsWith("SYS>"))
                    {
                        Log = null;
                        return ParserErrors.ErrorOK;
                    }
                }
                DateTime stopTime = System.DateTime.Now;
                if ((stopTime - startTime).TotalMilliseconds > 1000)
                {
                    return ParserErrors.ErrorTimeOut;
                }
                System.Threading.Thread.Sleep(100);
            }
        }
        /// <summary>
        /// Sends "timer" and CR, then checks Log for about one second. Text containing both "is"
        /// and "NOT" ends the wait. Text containing "is" without "NOT" sends the command again on
        /// that poll. Anything else keeps waiting. Log is cleared at the end and the result is true
        /// in every case, so callers cannot tell a timeout from success.
        /// </summary>
        public bool DisableTimer()
        {
            string strBuff = "timer\r";
            spWrite(strBuff);
            System.Threading.Thread.Sleep(1000);
            DateTime startTime = System.DateTime.Now;
            while (true)
            {
                if (Log != null)
                {
                    if (Log.Contains("is") && Log.Contains("NOT"))
                    {
                        break;
                    }
                    else if (Log.Contains("is") && !Log.Contains("NOT"))
                    {
                        // Log keeps earlier replies, so this branch repeats on each poll until
                        // "NOT" appears anywhere in Log. Each resend also spends about 600 ms in
                        // spWrite, which counts toward the one-second window.
                        spWrite(strBuff);
                    }
                }
                DateTime stopTime = System.DateTime.Now;
                if ((stopTime - startTime).TotalMilliseconds > 1000)
                {
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            Log = null;
            return true;
        }
        public ParserErrors ParseVersion_OLD(string cmd)
        {
            int count = 0;
            // At each position Split tries these in order, so "YS>" only removes a "YS>" that was
            // not already consumed as part of "SYS>".
            string[] separators = {"\r\n", "ver", "SYS>", "YS>"};
            

            spWrite("ver\r");

            // spWrite takes about 400 ms to send "ver\r", and the 10 s polling window starts only
            // after this further second.
            System.Threading.Thread.Sleep(1000);

            DateTime startTime = System.DateTime.Now;

            while (true)
            {
                if (Log != null)
                {
                    // The reply counts as complete only when Log ends with the prompt; until then
                    // the loop sleeps 100 ms and tries again.
                    if (Log.EndsWith("SYS>"))
                    {
                        //Received message의 특정분만 파싱하여 리턴한다.
                        string[] messages = Log.Split(separators, StringSplitOptions.RemoveEmptyEntries);

                        // Main Model 정보를 추출한다.
                        count = messages.Length;
                        // Unlike the other format failures, this return leaves Log uncleared.
                        if (count == 0)
                        {
                            return ParserErrors.ErrorFormat;
                        }

                        // Main Model 정보를 추출한다.
                        DeviceInfo data = new DeviceInfo();
                        char[] delimiterChars = { ' ', '\t', ':' };

                        // 1) 첫번재 줄은 main program 정보

                        string[] items = messages[0].Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                        if (items!=null && items.Length == 3)
                        {
                            data.Name = items[0];
                            data.ID = MainMCU;
                            char[] delimiterChars2 = { '.', 'S', 'M' };
                            // Worked example: a token "1.2.3S" splits on '.', 'S' and 'M' into
                            // "1", "2", "3", giving Major 1, Minor 2, Revision 3 and Build 0.
                            // Missing parts stay 0 and parts past the fourth are ignored.
                            string[] ieTargetVersion = items[2].Split(delimiterChars2, StringSplitOptions.RemoveEmptyEntries);
                            data.Version.Major = 0;
                            data.Version.Minor = 0;
                            data.Version.Revision = 0;
                            data.Version.Build = 0;
                            int ones = ieTargetVersion.Length;
                            if(ieTargetVersion != null && ieTargetVersion.Length >0)
                            {
                                if (ones > 0)
                                {
                                    // Convert.ToByte throws on any part that is not a decimal
                                    // number from 0 to 255, such as "300" or "v2", and the
                                    // exception leaves this method.
                                    data.Version.Major = Convert.ToByte(ieTargetVersion[0]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Minor = Convert.ToByte(ieTargetVersion[1]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Revision = Convert.ToByte(ieTargetVersion[2]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Build = Convert.ToByte(ieTargetVersion[3]);
                                    ones--;
                                }

                                ProductInfo.Add(data);
                            }
                            else
                            {
                                Log = null;
                                return ParserErrors.ErrorFormat;
                            }
                        }
                        else
                        {
                            Log = null;
                            return ParserErrors.ErrorFormat;
                        }

                 
                        // count is the number of split lines. The method returns ErrorOK once each
                        // line has been used, so a one-line reply yields only the main entry.
                        count--;
                        if (count == 0)
                        {
                            Log = null;
                            return ParserErrors.ErrorOK;
                        }

                        // 2) 두번재 줄은 update 프로그램 정보
                        // SWUD 	v2.9 R93 SM0000000    69fce54ad6f03490 PARSER v2.k
                        items = messages[1].Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                        // Exactly nine tokens after splitting on space, tab and colon; any other
                        // count stops parsing with ErrorFormat.
                        if (items != null && items.Length == 9)
                        {
                            data = new DeviceInfo();
                            data.Name = items[0];
                            data.ID = items[2];
                            string ToFind = "S";
                            // IndexOf must be above 0, so an S or M as the token's first character
                            // is ignored. When both letters appear later, the M test runs second
                            // and its OEM wins.
                            int index = items[4].IndexOf(ToFind);
                            if (index > 0)
                            {
                                data.SubModel = "selrerex";
                                this.oem = OemOptions.selrerex;
                            }
                            ToFind = "M";
                            index = items[4].IndexOf(ToFind);
                            if (index > 0)
                            {
                                data.SubModel = "marshall";
                                this.oem = OemOptions.marshall;
                            }
                            char[] delimiterChars2 = { '.', 'S', 'M' };
                            string[] ieTargetVersion = items[4].Split(delimiterChars2, StringSplitOptions.RemoveEmptyEntries);
                            data.Version.Major = 0;
                            data.Version.Minor = 0;
                            data.Version.Revision = 0;
                            data.Version.Build = 0;
                            int ones = ieTargetVersion.Length;
                            if (ieTargetVersion != null && ieTargetVersion.Length > 0)
                            {
                                if (ones > 0)
                                {
                                    data.Version.Major = Convert.ToByte(ieTargetVersion[0]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Minor = Convert.ToByte(ieTargetVersion[1]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Revision = Convert.ToByte(ieTargetVersion[2]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Build = Convert.ToByte(ieTargetVersion[3]);
                                    ones--;
                                }
                                // Indexes 6 and 8 are stored as text without further checks; the
                                // nine-token test guarantees they exist.
                                data.Release = items[6];
                                data.DNA = items[8];
                                ProductInfo.Add(data);
                            }
                            else
                            {
                                Log = null;
                                return ParserErrors.ErrorFormat;
                            }
                        }
                        else
                        {
                            Log = null;
                            return ParserErrors.ErrorFormat;
                        }

                        count--;
                        if (count == 0)
                        {
                            Log = null;
                            return ParserErrors.ErrorOK;
                        }

                        // 3) 세번재 줄은 splash 프로그램 정
                        // SPLUD 	v3.3 S M0000000    695d9f1949edf2ae PARSER v2.k
                        items = messages[2].Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                        if (items != null && items.Length == 9)
                        {
                            data = new DeviceInfo();
                            data.Name = items[0];
                            data.ID = items[2];
                            string ToFind = "S";
                            int index = items[4].IndexOf(ToFind);
                            if (index > 0)
                            {
                                data.SubModel = "selrerex";
                                this.oem = OemOptions.selrerex;
                            }
                            ToFind = "M";
                            index = items[4].IndexOf(ToFind);
                            if (index > 0)
                            {
                                data.SubModel = "marshall";
                                this.oem = OemOptions.marshall;
                            }
                            char[] delimiterChars2 = { '.', 'S', 'M' };
                            string[] ieTargetVersion = items[4].Split(delimiterChars2, StringSplitOptions.RemoveEmptyEntries);
                            data.Version.Major = 0;
                            data.Version.Minor = 0;
                            data.Version.Revision = 0;
                            data.Version.Build = 0;
                            int ones = ieTargetVersion.Length;
                            if (ieTargetVersion != null && ieTargetVersion.Length > 0)
                            {
                                if (ones > 0)
                                {
                                    data.Version.Major = Convert.ToByte(ieTargetVersion[0]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Minor = Convert.ToByte(ieTargetVersion[1]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Revision = Convert.ToByte(ieTargetVersion[2]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Build = Convert.ToByte(ieTargetVersion[3]);
                                    ones--;
                                }
                                data.Release = items[6];
                                data.DNA = items[8];
                                ProductInfo.Add(data);
                            }
                            else
                            {
                                Log = null;
                                return ParserErrors.ErrorFormat;
                            }
                        }
                        else
                        {
                            Log = null;
                            return ParserErrors.ErrorFormat;
                        }
                        count--;
                        if (count == 0)
                        {
                            Log = null;
                            return ParserErrors.ErrorOK;
                        }

                        // 4) 4번재 줄은 PMDUD 프로그램 정보
                        // PMDUD 	v2.0 S M0000000    694206a262e9a1a2 PARSER v2.k

                        items = messages[3].Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                        if (items != null && items.Length == 9)
                        {
                            data = new DeviceInfo();
                            data.Name = items[0];
                            data.ID = items[2];
                            string ToFind = "S";
                            int index = items[4].IndexOf(ToFind);
                            if (index > 0)
                            {
                                data.SubModel = "selrerex";
                                this.oem = OemOptions.selrerex;
                            }
                            ToFind = "M";
                            index = items[4].IndexOf(ToFind);
                            if (index > 0)
                            {
                                data.SubModel = "marshall";
                                this.oem = OemOptions.marshall;
                            }
                            char[] delimiterChars2 = { '.', 'S', 'M' };
                            string[] ieTargetVersion = items[4].Split(delimiterChars2, StringSplitOptions.RemoveEmptyEntries);
                            data.Version.Major = 0;
                            data.Version.Minor = 0;
                            data.Version.Revision = 0;
                            data.Version.Build = 0;
                            int ones = ieTargetVersion.Length;
                            if (ieTargetVersion != null && ieTargetVersion.Length > 0)
                            {
                                if (ones > 0)
                                {
                                    data.Version.Major = Convert.ToByte(ieTargetVersion[0]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Minor = Convert.ToByte(ieTargetVersion[1]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Revision = Convert.ToByte(ieTargetVersion[2]);
                                    ones--;
                                }
                                if (ones > 0)
                                {
                                    data.Version.Build = Convert.ToByte(ieTargetVersion[3]);
                                    ones--;
                                }
                                data.Release = items[6];
                                data.DNA = items[8];
                                ProductInfo.Add(data);
                            }
                            else
                            {
                                Log = null;
                                return ParserErrors.ErrorFormat;
                            }
                        }
                        else
                        {
                            Log = null;
                            return ParserErrors.ErrorFormat;
                        }


                        // Clear String
                        Log = null;
                        return ParserErrors.ErrorOK;
                    }
                }

                DateTime stopTime = System.DateTime.Now;
                TimeSpan loop_time = stopTime - startTime;
                if (loop_time.TotalMilliseconds > 10000) // 10초 경과
                {
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            return ParserErrors.ErrorTimeOut;
        }

        /// <summary>
        /// Sends "ver", waits for a reply ending in "SYS&gt;", then scans every line twice token by
        /// token. The first pass handles "Firmware": the name is the token before it, the version
        /// the token after it, and the ID comes from MainMCU. The second pass handles "DevID": the
        /// name is the token before it, the ID the one after, and the version the token three
        /// after. All Firmware entries are therefore appended before all DevID entries. ProductInfo
        /// is not cleared here, so repeated calls keep appending.
        /// </summary>
        public ParserErrors ParseVersion(string cmd)
        {
            int count = 0;
            string[] separators = { "\r\n", "ver", "SYS>", "YS>" };


            spWrite("ver\r");

            System.Threading.Thread.Sleep(1000);

            DateTime startTime = System.DateTime.Now;

            while (true)
            {
                if (Log != null)
                {
                    if (Log.EndsWith("SYS>"))
                    {
                        //Received message의 특정분만 파싱하여 리턴한다.
                        string[] messages = Log.Split(separators, StringSplitOptions.RemoveEmptyEntries);

                        // Main Model 정보를 추출한다.
                        count = messages.Length;
                        if (count == 0)
                        {
                            return ParserErrors.ErrorFormat;
                        }

                        for (int V = 0; V < count; V++)
                        {
                            char[] delimiterChars = { ' ', '\t', ':' };
                            string[] devices = messages[V].Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                            if (devices == null)
                            {
                                Log = null;
                                return ParserErrors.ErrorFormat;
                            }
                            // A line of only spaces or tabs gives no tokens and is skipped. Lines
                            // whose first token is "F-1" are skipped in both passes.
                            if (devices.Length > 0 && devices[0] != "F-1")
                            {
                                // Main Model 정보를 추출한다.
                                for (int k = 0; k < devices.Length; k++)
                                {
                                    // Needs a token on each side of "Firmware"; at either end of
                                    // the line the index throws IndexOutOfRangeException out of
                                    // this method.
                                    if (devices[k] == "Firmware")
                                    {
                                        DeviceInfo data = new DeviceInfo();
                                        data.Name = devices[k-1];
                                        data.ID = MainMCU;
                                        string ToFind = "S";
                                        int index = devices[k+1].IndexOf(ToFind);
                                        if (index > 0)
                                        {
                                            data.SubModel = "selrerex";
                                            this.oem = OemOptions.selrerex;
                                        }
                                        ToFind = "M";
                                        index = devices[k+1].IndexOf(ToFind);
                                        if (index > 0)
                                        {
                                            data.SubModel = "marshall";
                                            this.oem = OemOptions.marshall;
                                        }
                                        char[] delimiterChars2 = { '.', 'S', 'M' };
                                        // Worked example: the token "2.10S" gives parts "2" and
                                        // "10", so Major 2, Minor 10, Revision and Build 0. The S
                                        // at index 4 has already set the S-option OEM above.
                                        string[] ieTargetVersion = devices[k+1].Split(delimiterChars2, StringSplitOptions.RemoveEmptyEntries);
                                        data.Version.Major = 0;
                                        data.Version.Minor = 0;
                                        data.Version.Revision = 0;
                                        data.Version.Build = 0;
                                        int ones = ieTargetVersion.Length;
                                        // The else branch is reached only when the token consists
                                        // solely of dots, S and M and so leaves no parts.
                                        if (ieTargetVersion != null && ieTargetVersion.Length > 0)
                                        {
                                            if (ones > 0)
                                            {
                                                data.Version.Major = Convert.ToByte(ieTargetVersion[0]);
                                                ones--;
                                            }
                                            if (ones > 0)
                                            {
                                                data.Version.Minor = Convert.ToByte(ieTargetVersion[1]);
                                                ones--;
                                            }
                                            if (ones > 0)
                                            {
                                                data.Version.Revision = Convert.ToByte(ieTargetVersion[2]);
                                                ones--;
                                            }
                                            if (ones > 0)
                                            {
                                                data.Version.Build = Convert.ToByte(ieTargetVersion[3]);
                                                ones--;
                                            }

                                            ProductInfo.Add(data);
                                        }
                                        else
                                        {
                                            Log = null;
                                            return ParserErrors.ErrorFormat;
                                        }
                                    }
                                }
                            }
                        }
                        for (int V = 0; V < count; V++)
                        {
                            char[] delimiterChars = { ' ', '\t', ':' };
                            string[] devices = messages[V].Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
                            if (devices == null)
                            {
                                Log = null;
                                return ParserErrors.ErrorFormat;
                            }
                            if (devices.Length > 0 && devices[0] != "F-1")
                            {
                                // Main Model 정보를 추출한다.
                                for (int k = 0; k < devices.Length; k++)
                                {
                                    // DevID needs at least three tokens after it, because the
                                    // version is read from the third.
                                    if (devices[k] == "DevID")
                                    {
                                        DeviceInfo data = new DeviceInfo();
                                        data.Name = devices[k-1];
                                        data.ID = devices[k+1];
                                        string ToFind = "S";
                                        int index = devices[k+3].IndexOf(ToFind);
                                        if (index > 0)
                                        {
                                            data.SubModel = "selrerex";
                                            this.oem = OemOptions.selrerex;
                                        }
                                        ToFind = "M";
                                        index = devices[k+3].IndexOf(ToFind);
                                        if (index > 0)
                                        {
                                            data.SubModel = "marshall";
                                            this.oem = OemOptions.marshall;
                                        }
                                        char[] delimiterChars2 = { '.', 'S', 'M' };
                                        string[] ieTargetVersion = devices[k+3].Split(delimiterChars2, StringSplitOptions.RemoveEmptyEntries);
                                        data.Version.Major = 0;
                                        data.Version.Minor = 0;
                                        data.Version.Revision = 0;
                                        data.Version.Build = 0;
                                        int ones = ieTargetVersion.Length;
                                        if (ieTargetVersion != null && ieTargetVersion.Length > 0)
                                        {
                                            if (ones > 0)
                                            {
                                                data.Version.Major = Convert.ToByte(ieTargetVersion[0]);
                                                ones--;
                                            }
                                            if (ones > 0)
                                            {
                                                data.Version.Minor = Convert.ToByte(ieTargetVersion[1]);
                                                ones--;
                                            }
                                            if (ones > 0)
                                            {
                                                data.Version.Revision = Convert.ToByte(ieTargetVersion[2]);
                                                ones--;
                                            }
                                            if (ones > 0)
                                            {
                                                data.Version.Build = Convert.ToByte(ieTargetVersion[3]);
                                                ones--;
                                            }
                                            // Indexes 6 and 8 count from the start of the line,
                                            // not from DevID; the length tests guard them and give
                                            // "Unknown" when they are absent.
                                            data.Release = devices.Length>7 ? devices[6] : "Unknown";
                                            data.DNA = devices.Length > 8 ? devices[8] : "Unknown";
                                            // An "MCU" entry first removes whatever sits at index
                                            // 0, which after the first pass is the earliest
                                            // Firmware entry if there is one, and is then appended
                                            // at the end. With ProductInfo empty, RemoveAt(0)
                                            // throws ArgumentOutOfRangeException.
                                            if (data.Name == "MCU")
                                            {
                                                ProductInfo.RemoveAt(0);
                                            }
                                            ProductInfo.Add(data);
                                        }
                                        else
                                        {
                                            Log = null;
                                            return ParserErrors.ErrorFormat;
                                        }
                                    }
                                }
                            }
                        }
                        // Clear String
                        Log = null;
                        return ParserErrors.ErrorOK;
                    }
                }

                DateTime stopTime = System.DateTime.Now;
                TimeSpan loop_time = stopTime - startTime;
                if (loop_time.TotalMilliseconds > 10000) // 10초 경과
                {
                    break;
                }
                System.Threading.Thread.Sleep(100);
            }
            return ParserErrors.ErrorTimeOut;
        }

		/***************************************************
		 * Byte Conversion functions                       *
		 * ************************************************/
        public byte[] StrToByteArray(string str)
        {
            // UTF-8, whereas spWrite encodes with Encoding.Default; the two give the same bytes
            // for plain ASCII text.
            UTF8Encoding encoding = new System.Text.UTF8Encoding();
            return encoding.GetBytes(str);
        }
		/// <summary>
		/// Writes the text one byte per Write call and sleeps 100 ms after each, so an n-byte
		/// command takes about n × 100 ms; "reset\r" takes about 600 ms. The Write statuses are not
		/// checked.
		/// </summary>
		public void spWrite(string msg)
		{ 
			uint numBytesRead = 0;
			byte[] WriteData = System.Text.Encoding.Default.GetBytes(msg); 
			for(int k=0; k<WriteData.Length;k++)
			{
				byte[] temp = new byte[1];
				temp[0] = WriteData[k];
				Write(temp, 1, ref numBytesRead);	
				System.Threading.Thread.Sleep(100);			
			}
		}

        /// <summary>
        /// Sends "ccm" and waits for the console to end with "SYS&gt;CCM&gt;". It then sends two
        /// further commands and waits for the next "SYS&gt;CCM&gt;" to read four numbers from the
        /// output. A plain "SYS&gt;" ending in the first stage, or no prompt within 10 s in either
        /// stage, returns ErrorNonCCM. On success one DeviceInfo named "PMD" with ID "GAMMA" is
        /// added to ProductInfo.
        /// </summary>
        public ParserErrors ParseGammaVersion(string cmd)
        {
            spWrite("ccm\r");

            System.Threading.Thread.Sleep(1000);

            DateTime startTime = System.DateTime.Now;
            // 메세지 검출
            while (true)
            {
                if (Log != null)
                {
                    // Text ending in "SYS>CCM>" does not end in "SYS>", so this test cannot take
                    // the CCM prompt for the plain one.
                    if (Log.EndsWith("SYS>"))
                    {
                        Log = null;
                        return ParserErrors.ErrorNonCCM;
                    }
                    if (Log.EndsWith("SYS>CCM>"))
                    {
                        Log = null;
                        spWrite("w 0x00 0x50\r");
                        System.Threading.Thread.Sleep(100);
                        spWrite("d 0x06 0x4\r");
                        System.Threading.Thread.Sleep(1000);
                        break;
                    }
                }

                DateTime stopTime = System.DateTime.Now;
                TimeSpan loop_time = stopTime - startTime;
                if (loop_time.TotalMilliseconds > 10000) // 10초 경과
                {
                    return ParserErrors.ErrorNonCCM;
                }
                // The log is cleared on every pass before the sleep, so a prompt only counts if it
                // arrives complete within one 100 ms sleep. A prompt split across two reads is
                // thrown away and the loop runs until the timeout.
                Log = null;
                System.Threading.Thread.Sleep(100);
            }

            // Gamma Version is displayed 
            startTime = System.DateTime.Now;
            while (true)
            {
                if (Log != null)
                {
                    if (Log.EndsWith("SYS>CCM>"))
                    {
                        //Log Parsing
                        DeviceInfo data = new DeviceInfo();
                        string[] substrings = new string[100];
                        // Splitting on tab, LF and CR keeps empty pieces, so each CR LF pair adds
                        // an empty string that counts toward the fixed offsets. The parts are
                        // taken 7, 15, 23 and 31 pieces from the end, stepping back by 8. For
                        // example, 40 pieces give Major from index 33, Minor from 25, Revision
                        // from 17 and Build from 9. Fewer than 31 pieces throw
                        // IndexOutOfRangeException.
                        substrings = Log.Split(new char[]{'\t', '\n', '\r'});
                        data.Version.Major = Convert.ToByte( substrings[substrings.Length - 7]);
                        data.Version.Minor = Convert.ToByte(substrings[substrings.Length - 7 - 8]);
                        data.Version.Revision = Convert.ToByte(substrings[substrings.Length - 7 - 16]);
                        data.Version.Build = Convert.ToByte(substrings[substrings.Length - 7 - 24]);
                        data.Name = "PMD";
                        data.ID = "GAMMA";
                        ProductInfo.Add(data);
                        return ParserErrors.ErrorOK;
                    }
                }
                DateTime stopTime = System.DateTime.Now;
                TimeSpan loop_time = stopTime - startTime;
                if (loop_time.TotalMilliseconds > 10000) // 10초 경과
                {
                    return ParserErrors.ErrorNonCCM;
                }
                Log = null;
                System.Threading.Thread.Sleep(100);
            }
        }
		/***************************************************
		 * Get Devices Action functions                    *
		 * ************************************************/
        public ArrayList GetDeviceInfo()
        {
            // Returns the live ProductInfo list itself, so changes by the caller show up in this
            // object.
            return this.ProductInfo;
        }

        // Model을 찾아  Model Name를 Return.
        public string FindeModelName_m1(string xmlpath, ArrayList modelList)
        {
            // Loads the XML at xmlpath and tries each name in modelList in order, looking at each
            // MODEL element with that name attribute. A MODEL matches when every ProductInfo entry
            // with DNA other than "0000000" finds a JTAGCHAIN under it holding a TAP whose devid
            // equals the entry's ID. It returns the name read from that query's iterator on a
            // match and null otherwise. Any exception, including file and XPath errors, is
            // rethrown wrapped with the message "GetModelDeviceInfo".
            string str = null;
            try
            {
                bool checkready = false;

                XmlDocument xDoc = new XmlDocument();
                xDoc.Load(xmlpath);
                XPathNavigator nav = xDoc.CreateNavigator();
                
                // select all model information.
                foreach (string ss in modelList)
                {
                    // The name is placed into the XPath text as is; descendant:: from the document
                    // root finds MODEL elements at any depth.
                    XPathNodeIterator tmpIterator = nav.Select("descendant::MODEL[@name='"+ss+"']");
                    uint i = 0;
                    for (int j = 0; j < tmpIterator.Count; j++)
                    {
                        tmpIterator.MoveNext();
                        for (i = 0; i < ProductInfo.Count; i++)
                        {
                            // Entries whose DNA is exactly "0000000" are not checked. If every
                            // entry is skipped, checkready stays false and this MODEL does not
                            // match.
                            if (((DeviceInfo)ProductInfo[(int)i]).DNA != "0000000")
                            {
                                // IHasXmlNode gives the XmlNode behind the iterator's position, so
                                // the JTAGCHAIN query searches only this MODEL's subtree.
                                XmlNode myNode = ((IHasXmlNode)tmpIterator.Current).GetNode();
                                XPathNavigator nav2 = myNode.CreateNavigator();
                                XPathNodeIterator NodeIterator2 = nav2.Select("descendant::JTAGCHAIN[TAP/@devid='" + ((DeviceInfo)ProductInfo[(int)i]).ID + "']");
                                // The first checked entry with no matching chain rejects this
                                // MODEL and stops the entry loop.
                                if (NodeIterator2.Count != 0)
                                {
                                    checkready = true;
                                    str = NodeIterator2.Current.GetAttribute("name", "");
                                }
                                else
                                {
                                    checkready = false;
                                    str = null;
                                    break;
                                }
                            }
                        }
                        // i reaches Count only when the entry loop finished without a break;
                        // together with checkready this marks a full match and stops the MODEL
                        // loop.
                        if (i == ProductInfo.Count)
                        {
                            if (checkready == true)
                            {
                                break;
                            }
                        }
                    }
                    if (checkready == true)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("GetModelDeviceInfo", ex);
            }
            return str;
        }
        // Receive Message

                // 문자열 정제 함수
        public bool AddString(string str)
        {
                // Called on the reader thread; the lock on thisLock pairs with the one in
                // GetString. The result is true in every case.
                lock (thisLock)
                {
                    receivcestringbuffer.Add(str);
                }
     
            return true;
        }

        // 문자열 Return
        public string GetString()
        {
            // Removes and returns the oldest queued chunk, first in first out, or returns null
            // when the queue is empty, which ends ParseBuffer's loop.
            string str = null;
            if (receivcestringbuffer.Count > 0)
            {
                lock (thisLock)
                {
                    str = (string)receivcestringbuffer[0];
                    receivcestringbuffer.RemoveAt(0);
                }
            }

            return str;
        }
        /// <summary>
        /// Hands over everything decoded so far as a shallow ArrayList copy and empties the shared
        /// list. It returns null, not an empty list, when nothing is waiting.
        /// </summary>
        public ArrayList GetResult()
        {
            ArrayList ss = new ArrayList();
            if (receivestring != null && receivestring.Count > 0)
            {
                ss = (ArrayList)receivestring.Clone();
                receivestring.Clear();
            }
            else
            {
                ss = null;
            }
            return ss;

        }

        // Runs the text queued by AddString through the ANSI decoder into the list GetResult hands out.
        public void ParseBuffer()
        {
            string str;
            while ((str = GetString()) != null)
            {
                // ParseANSI.DecodedANSICode is cleared after each chunk, so one chunk's decoded
                // output is not copied into receivestring twice.
                ansiparser.AddANSIString(str);
                ansiparser.ParseBuffer();
                receivestring.AddRange(ParseANSI.DecodedANSICode);
                ParseANSI.DecodedANSICode.Clear();
            }
        }
        
		/// <summary>
		/// Sends "p", "p" and "q", each followed by CR, which takes about 600 ms at spWrite's
		/// pacing, then waits one more second; no reply is checked.
		/// </summary>
		public void ExitDebugger()
		{
			spWrite("p\r");
            spWrite("p\r");
            spWrite("q\r");
			System.Threading.Thread.Sleep(1000);
		}

        /// <summary>
        /// Every program name not listed falls back to selrerex, the same default used by the
        /// constructor.
        /// </summary>
        public void SetOEM(string ProgramName)
        {
            // Matching is exact and case-sensitive, so a name that differs only in case falls to
            // the default.
            switch (ProgramName)
            {
                case "OrchidUpdate":
                    this.oem = OemOptions.marshall;
                    break;

                case "SonyUpdate":
                    this.oem = OemOptions.sony;
                    break;

                case "DorvanexUpdate":
                    this.oem = OemOptions.dorvanex;
                    break;

                case "RalrerioUpdate":
                    this.oem = OemOptions.ralrerio;
                    break;

                case "IxrinoUpdate":
                    this.oem = OemOptions.ixrino;
                    break;

                case "DravonixUpdate":
                    this.oem = OemOptions.dravonix;
                    break;

                default:
                    this.oem = OemOptions.selrerex;
                    break;
            }
        }

        /// <summary>
        /// Static, so every instance shares the decoded results. ParseBuffer fills this list and
        /// GetResult drains it.
        /// </summary>
        public static ArrayList receivestring = new ArrayList(0);
        /// <summary>
        /// Static queue of raw received chunks. AddString appends to it and GetString removes from
        /// it, each under the per-instance thisLock.
        /// </summary>
        public static ArrayList receivcestringbuffer = new ArrayList();
        private object thisLock = new object();
        /// <summary>
        /// Per-instance ANSI decoder fed by ParseBuffer; ParseBuffer then reads the decoded output
        /// from the static ParseANSI.DecodedANSICode list.
        /// </summary>
        private ParseANSI ansiparser = new ParseANSI();
        public static ArrayList receivcebytebuffer = new ArrayList();
        /// <summary>
        /// Console text gathered since the last reset. ReceiveMessageHandler appends to it, and the
        /// polling methods test its ending and set it to null when they consume a reply, so the
        /// next command starts from empty text.
        /// </summary>
        public static string Log = null;
        /// <summary>
        /// DeviceInfo records appended by ParseVersion, ParseVersion_OLD and ParseGammaVersion.
        /// Only ParseVersion's "MCU" case removes an entry, so repeated version queries add further
        /// records.
        /// </summary>
        public ArrayList ProductInfo = new ArrayList();
        // NSUPC SendMessage Delegate
        public delegate void CallBackSendMessage(string msg, uint len);
        /// <summary>
        /// Assigned by ReceviceDataFromSerial when a reader thread starts, and null until then.
        /// </summary>
        public static CallBackSendMessage SendMessage;
    }

}
