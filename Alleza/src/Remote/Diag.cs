/*
 * Talks to a device's diagnostic console over a serial port. Connect opens a port at 115200 baud,
 * 8 data bits, no parity and one stop bit, sends an escape byte and carriage-return/"p" sequences,
 * and keeps the port only if the reply ends with the "SYS>" prompt and the "ver" reply names the
 * wanted platform. All traffic then goes through spWrite, which clears unread input, writes the
 * message one byte at a time and polls until the reply ends with EndOfReturn. TransmitDelay,
 * UserTimeOut, ExitCount and EndOfReturn are shared state read on every exchange; Connect raises
 * the delay and timeout for the handshake and restores them before returning.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO.Ports;
using Alleza.util.ANSI;

namespace Alleza.Remote
{
    /// <summary>
    /// Uses GetDecodedString, inherited from ParseANSI, to turn raw port text into the reply
    /// string.
    /// </summary>
    public class Diag : ParseANSI, IDisposable
    {
        private string strdna = "";
        private string strfirmwareVersion = "";
        private string strdeviceID = "";
        private bool isConnected = false;
        private SerialPort Serial = null;
        private string modelName = null;
        private string releaseDate = null;
        /// <summary>
        /// Milliseconds slept after each single byte that spWrite(string) writes; for example,
        /// "ver\r" at 10 ms takes about 40 ms to send.
        /// </summary>
        private int transmitDelay = 10;
        /// <summary>
        /// Length in milliseconds of each wait step in spWrite: one initial wait, up to ExitCount
        /// waits for the first byte, and up to five read polls.
        /// </summary>
        private int userTimeOut = 200;
        /// <summary>
        /// Number of extra userTimeOut waits for a first reply byte. spWrite returns an empty
        /// string whenever this counter reaches ExitCount.
        /// </summary>
        public int ExitCount = 1;
        /// <summary>
        /// Suffix that marks a reply as complete; spWrite keeps reading until the text ends with
        /// it.
        /// </summary>
        public string EndOfReturn = string.Empty;
        [Description("세트의 원격 연결상태를 표시하거나 설정합니다."), CategoryAttribute("Diag")]
        public bool IsConnected
        {
            set { this.isConnected = value; }
            get { return this.isConnected; }
        }
        [BrowsableAttribute(false), Description("사용 중인 시리업포트 정보를 표시합니다."), CategoryAttribute("Diag")]
        public SerialPort sp
        {
            set { this.Serial = value; }
            get { return this.Serial; }
        }
        [BrowsableAttribute(false), CategoryAttribute("Diag"), Description("제품명을 표시합니다.")]
        public string Model
        {
            set { this.modelName = value; }
            get { return this.modelName; }
        }
        [BrowsableAttribute(false), CategoryAttribute("Diag"), Description("Firmware 버전의 배포일자를 표시합니다.")]
        public string ReleaseDate
        {
            set { this.releaseDate = value; }
            get { return this.releaseDate; }
        }

        [Description("Device의 고유한 정보입니다. 사용자가 수정하시면 안됩니다."), CategoryAttribute("Diag")]
        public string DNA
        {
            set { this.strdna = value; }
            get { return this.strdna; }
        }
        [CategoryAttribute("Diag"), Description("연결된 BlackBox의 Firmware Version입니다. 사용자가 수정하시면 안됩니다.")]
        public string FirmwareVersion
        {
            set { this.strfirmwareVersion = value; }
            get { return this.strfirmwareVersion; }
        }
        [Description("모델에 관련된 Device 정보입니다. 사용자가 수정하시면 안됩니다."), CategoryAttribute("Diag"), BrowsableAttribute(false)]
        public string DeviceID
        {
            set { this.strdeviceID = value; }
            get { return this.strdeviceID; }
        }
        [Description("통신시 문자 전송의 간격을 ms단위로 표시하거나 지정합니다."), CategoryAttribute("Diag"), BrowsableAttribute(false)]
        public int TransmitDelay
        {
            set { this.transmitDelay = value; }
            get { return this.transmitDelay; }
        }
        [Description("통신시 응답 시간에 대한 Timeout을 지정하거나 표시합니다."), CategoryAttribute("Diag"), BrowsableAttribute(false)]
        public int UserTimeOut
        {
            set { this.userTimeOut = value; }
            get { return this.userTimeOut; }
        }

        public Diag()
        {
        }
        public virtual bool Connect(string portName, string targetPlatform)
        {
            // The caller's timing values are saved here so the slower handshake timing (50 ms per
            // byte, 1000 ms per wait) does not stay in effect after Connect.
            int curTransDelay = 0, curUserTimeout = 0;
            
            curTransDelay = this.transmitDelay;
            curUserTimeout = this.userTimeOut;
            this.transmitDelay = 50;
            this.userTimeOut = 1000;

            this.isConnected = false;
            this.sp = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
            this.sp.Open();
            // Sends a single escape byte, then pauses 100 ms before the console commands.
            this.sp.Write(new byte[1] { 0x1b }, 0, 1);
            Thread.Sleep(100);
            // The reply to "\rp\r" is discarded; only the reply to the following lone "\r" is
            // checked for the prompt.
            string sr = spWrite("\rp\r");
            sr = spWrite("\r");
            if (sr.EndsWith("SYS>"))
            { // 진단모드 진입 
                // GetPlatform sends "ver" and must return exactly targetPlatform, or the port is
                // closed again.
                if (GetPlatform() == targetPlatform)
                {
                    this.isConnected = true;
                    this.transmitDelay = 1;
                }
                else
                {
                    this.isConnected = false;
                    this.sp.Close();
                }
            }
            else
            {
                this.isConnected = false;
                this.sp.Close();
            }

            // Restored on both success and failure, so later exchanges use the caller's delay and
            // timeout.
            this.transmitDelay = curTransDelay;
            this.userTimeOut = curUserTimeout;

            return this.isConnected;
        }
        /// <summary>
        /// Tries each name from SerialPort.GetPortNames in turn and stops at the first port whose
        /// prompt and platform match, leaving sp open on it. If none match, it returns false.
        /// </summary>
        public virtual bool Connect(string targetPlatform)
        {
            int curTransDelay = 0; ;
            int curUserTimeout = 0;

            this.isConnected = false;
            curTransDelay = this.transmitDelay;
            curUserTimeout = this.userTimeOut;
            this.transmitDelay = 50;
            this.userTimeOut = 1000;
            foreach (string portName in SerialPort.GetPortNames())
            { // connect target platform serial port
                try {
                    this.sp = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
                    this.sp.Open();
                    // Clears input already waiting on the port so old bytes are not taken as the
                    // handshake reply.
                    this.sp.DiscardInBuffer();
                    this.sp.Write(new byte[1] { 0x1b }, 0, 1);
                    Thread.Sleep(100);
                    string sr = spWrite("\r\rp\r");
                    if (sr != null && sr.EndsWith("SYS>"))
                    { // 진단모드 진입 
                        if (GetPlatform() == targetPlatform)
                        {
                            this.isConnected = true;
                            break;
                        }
                        else
                        {
                            this.isConnected = false;
                            this.sp.DiscardOutBuffer();
                            this.sp.DiscardInBuffer();
                            this.sp.Close();
                        }
                    }
                    else
                    {
                        this.isConnected = false;
                        this.sp.DiscardOutBuffer();
                        this.sp.DiscardInBuffer();
                        this.sp.Close();
                    }
                } catch {
                    sp.Close();
                    sp = null;
                }

            }
            this.transmitDelay = curTransDelay;
            this.userTimeOut = curUserTimeout;

            return this.isConnected;
        }
        /// <summary>
        /// Only closes the port; the SerialPort object stays referenced until Dispose.
        /// </summary>
        public virtual void Disconnect()
        {
            this.isConnected = false;
            if (this.sp != null)
                this.sp.Close();
        }
        public virtual string spWrite(string msg)
        {
            return spWrite(msg, this.transmitDelay);
        }
        /// <summary>
        /// Returns null for messages that start with "#", because nothing is sent for them. It
        /// returns an empty string on a closed port, a timeout or a reply that never ends with
        /// EndOfReturn, and the decoded reply otherwise. msg must be at least one character long,
        /// or Substring throws.
        /// </summary>
        public virtual string spWrite(string msg, int delay)
        {
            string str = null;
            string txtString = this.GetDecodedString(msg);
            // thisLock serialises exchanges, so two threads cannot interleave bytes or read each
            // other's replies.
            lock (thisLock)
            {
                if (this.sp.IsOpen)
                {
                    // Drops unread bytes so the reply read below starts with this command's
                    // output.
                    if (this.sp.BytesToRead > 0)
                        this.sp.ReadExisting();
                    if (msg.Substring(0, 1) != "#")
                    {
                        // Encodes the text with the port's own Encoding, so the bytes sent match
                        // the port's settings.
                        byte[] buff = this.sp.Encoding.GetBytes(msg);
                        for (int i = 0, iLen = buff.Length; i < iLen; i++)
                        {
                            this.sp.Write(buff, i, 1);
                            System.Threading.Thread.Sleep(delay);
                        }


                        // With userTimeOut 200 and ExitCount 1, the first reply byte is looked for
                        // after a 200 ms wait and at most one more 200 ms wait. The whole call can
                        // last about 1.4 s.
                        System.Threading.Thread.Sleep(this.userTimeOut);
                        byte check = 0;
                        while (this.sp.BytesToRead == 0 && check < this.ExitCount)
                        {
                            System.Threading.Thread.Sleep(this.userTimeOut);
                            check++;
                        }
                        if (check == this.ExitCount)
                        {
                            str = string.Empty;
                        }
                        else
                        {
                            check = 0;
                            // Reading continues until the text ends with EndOfReturn. A reply that
                            // has not ended so after the fifth poll (5 × userTimeOut) gives an empty string.
                            do
                            {
                                System.Threading.Thread.Sleep(this.userTimeOut);
                                check++;
                                if (this.sp.BytesToRead > 0)
                                {
                                    str += this.GetDecodedString(this.sp.ReadExisting());
                                }
                            } while ((str == null || str.EndsWith(this.EndOfReturn) == false) && check < 5);
                            if (str == null || str.EndsWith(this.EndOfReturn) == false)
                                str = string.Empty;
                        }
                    }
                }
                else
                {
                    str = string.Empty;
                }
            }
            return str;

        }
        /// <summary>
        /// The base class gathers no device information and always reports failure; subclasses may
        /// override it.
        /// </summary>
        public virtual bool GetInfo() { return false; }
       
        /// <summary>
        /// Returns the second whitespace-separated token of the "ver" reply when that reply ends
        /// with "SYS&gt;", and null otherwise. For text "a b\r\nSYS&gt;" the tokens are a, b, an
        /// empty token and SYS&gt;, so "b" is returned. A bare "SYS&gt;" reply has only one token,
        /// so indexing throws and "Invald" is returned.
        /// </summary>
        private string GetPlatform()
        {
            string str = null;
            string r_str = this.spWrite("ver\r");

            try
            {
                if (r_str.EndsWith("SYS>"))
                {
                    char[] chars = { ' ', '\r', '\n', '\t' };
                    str = r_str.Split(chars)[1];
                }
            }
            catch (Exception ex)
            {
                str = "Invald";
            }

            return str;
        }

        #region IDisposable Support
        private bool disposed = false;
        /// <summary>
        /// Shared lock for spWrite; it is created with the instance.
        /// </summary>
        private object thisLock = new object();
        /// <summary>
        /// The port is closed and disposed only on an explicit Dispose, not from the finalizer. The
        /// disposed flag makes repeated calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing && this.sp != null)
                {
                    // 관리되는 상태(관리되는 개체)를 삭제합니다.
                    this.sp.Close();
                    this.sp.Dispose();
                }
                this.disposed = true;
            }
        }


        #region IDisposable 멤버

        public void Dispose()
        {
            // 이 코드를 변경하지 마세요. 정리 코드를 Dispose(bool disposing)에 입력합니다.
            Dispose(true);
            // Stops the finalizer from running again after the cleanup has already been done.
            GC.SuppressFinalize(this);
        }

        #endregion
        /// <summary>
        /// The finalizer passes false, so it does not touch the SerialPort.
        /// </summary>
        ~Diag()
        {
                Dispose(false);

        }
        #endregion
    }
}
