/*
 * Drives a CS2000 colorimeter over a serial line with text commands that end in a carriage return,
 * and implements IColorAnalyzer. Connect tries the port names the system reports, in order, at
 * 9600 baud 8N1. It keeps the first port that answers OK to the RMTS,1 handshake and then sets
 * Normal speed mode. All later calls share the sp port through Write and ReadLine, reading one
 * reply line per command. Measure needs a prior successful Connect: it starts a measurement, waits
 * the time the device reports, then fetches X, Y and Z as hex-encoded floats decoded by
 * ParseFloat.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.ComponentModel;

namespace Alleza.Remote.Konica
{
    public class CS2000 : IDisposable, IColorAnalyzer
    {
        #region Fields

        /// <summary>
        /// Backing store of sp. Connect replaces it with a new SerialPort for each port it tries,
        /// and sets it to null when opening or talking to that port throws.
        /// </summary>
        private SerialPort Serial;
        private bool disposed;
        /// <summary>
        /// Set to true only by a successful handshake in Connect. Disconnect clears it, and the
        /// IsConnected setter can also change it directly.
        /// </summary>
        private bool isConnected;

        /// <summary>
        /// Normal and Fast send SPMS,0 and SPMS,1. Multi and Manual add parameters taken from the
        /// integration-time properties, as SpeedMode shows.
        /// </summary>
        public enum SpeedModes : int
        {
            Normal = 0,
            Fast = 1,
            Multi = 2,
            Manual = 3
        }

        private bool enable;
        [Description("CS2000 연결 시도를 할것인지 표시하거나 설정합니다.")]
        [Browsable(true)]
        [Category("CS2000")]
        public bool Enable
        {
            get { return enable; }
            set { enable = value; }
        }

        private int intTime = 2;
        /// <summary>
        /// 측정 시간(1~16초). 기본값은 2초. 범위를 벋어난 값을 설정하면 ArgumentOutOfRangeException 예외가 발생합니다.
        /// </summary>
        public int IntegrationTimeInSecond
        {
            get { return intTime; }
            set
            {
                // Accepts 1 to 16 inclusive. The value is only stored here and reaches the device
                // when SpeedMode is set to Multi.
                if (value > 0 && value < 17)
                    intTime = value;
                else
                    throw new ArgumentOutOfRangeException();
            }
        }

        private int intTimeInMicrosecond = 1;
        /// <summary>
        /// 측정 시간(5ms~120s). 단위는 ㎲(마이크로초)
        /// </summary>
        public int IntegrationTimeInMicrosecond
        {
            get { return intTimeInMicrosecond; }
            set
            {
                // The value is only stored here and is sent to the device when SpeedMode is set to
                // Manual.
                if (5000 <= value && value <= 120000000)
                    intTimeInMicrosecond = value;
                else
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// 응답 문자열
        /// </summary>
        public string strReturn;

        /// <summary>
        /// 기기 정보
        /// </summary>
        public string ProductName
        {
            get
            {
                // Every read of this property sends a new IDDR query and waits for its reply,
                // which can wait without limit because ReadTimeout is infinite outside the
                // handshake. A reply OK00,A,B,C yields A(B); any other token count yields an empty
                // string.
                Write("IDDR\r");
                string msg = ReadLine();
                if (msg != null)
                {
                    string[] tokens = msg.Split(',');
                    if (tokens.Length == 4)
                        return tokens[1] + "(" + tokens[2] + ")";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 일련 번호
        /// </summary>
        public string SerialNumber
        {
            get
            {
                // Sends the same IDDR query as ProductName and returns the fourth token, so
                // OK00,A,B,C gives C.
                Write("IDDR\r");
                string msg = ReadLine();
                if (msg != null)
                {
                    string[] tokens = msg.Split(',');
                    if (tokens.Length == 4)
                        return tokens[3];
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 로그 기록용 객체
        /// </summary>
        public object DebugLog;
        private object thisLock = new object();

        #endregion Fields

        /// <summary>
        /// Manual 모드에서 내부 ND 필터를 사용할 것인지를 표시하거나 설정합니다.
        /// </summary>
        public bool EnableInternalND = false;

        #region Methods

        public CS2000()
        {           
        }

        /// <summary>
        /// 시리얼 포트 이름
        /// </summary>
        public string PortName
        {
            // Goes straight to sp, so a port must already have been created by Connect or assigned
            // through sp.
            get { return sp.PortName; }
            set { sp.PortName = value; }
        }

        private void Write(string msg)
        {
            // SerialPort.WriteLine appends its NewLine string, a line feed unless changed, after
            // the message. Nothing is sent while the port is closed.
            if (sp.IsOpen)
                sp.WriteLine(msg);
        }

        private string ReadLine()
        {
            // Reads are serialized on thisLock. A null result only means the port was not open,
            // since SerialPort.ReadLine otherwise returns a line, waits, or throws on timeout.
            lock (thisLock)
            {
                if (sp.IsOpen)
                    return sp.ReadLine();
            }
            return null;
        }

        /// <summary>
        /// 시리얼 포트 개방 여부를 표시합니다.
        /// </summary>
        public bool IsConnected { get { return isConnected; } set { isConnected = value; } }

        /// <summary>
        /// 장치에 연결합니다. 사용 가능한 모든 시리얼 포트에 연결을 시도합니다.
        /// </summary>
        /// <returns>성공하면 true, 실패하면 false를 반환합니다.</returns>
        public bool Connect()
        {
            if (IsConnected) return true;

            int trial;

            foreach (string p in SerialPort.GetPortNames())
            {
                trial = 0;
                // Each candidate port gets a new connection with 9600 baud, no parity, 8 data
                // bits, one stop bit and infinite timeouts.
                sp = new SerialPort(
                    p,
                    9600,
                    Parity.None,
                    8,
                    StopBits.One
                );
                sp.ReadTimeout = -1;
                sp.WriteTimeout = -1;
                sp.Encoding = Encoding.UTF8;
                try
                {
                    sp.Open();

                    // Makes up to three handshake attempts per port, each with a one-second read
                    // timeout that is set back to infinite afterwards. A reply shorter than two
                    // characters counts as a failed attempt. A timeout makes ReadLine throw, which
                    // jumps to the catch below and moves on to the next port.
                    for (; trial < 3; trial++)
                    {
                        Write("RMTS,1\r");
                        sp.ReadTimeout = 1000;
                        strReturn = ReadLine();
                        sp.ReadTimeout = -1;

                        if (strReturn == null || strReturn.Length < 2)
                            continue;
                        else
                        {
                            if (strReturn.Substring(0, 2) == "OK")
                            {
                                // Setting Normal mode also reads the SPMS reply. sp stays open on
                                // this port for later commands.
                                SpeedMode = CS2000.SpeedModes.Normal;
                                return isConnected = true;
                            }
                        }
                    }
                    // After three replies that are not OK, this port is closed before the next one
                    // is tried.
                    if (isConnected == false && trial == 3)
                        sp.Close();
                }
                catch
                {
                    // Opening or talking to the port threw, for example on a busy port or a read
                    // timeout. The port is dropped and the loop continues with the next name.
                    sp.Close();
                    sp = null;
                }
            }
            // Stays false when no port answered OK.
            return this.IsConnected;
        }

        /// <summary>
        /// 시리얼 포트를 닫습니다.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (sp.IsOpen)
                {
                    // RMTS,0 takes the device out of remote mode. isConnected is cleared on an OK
                    // reply or when the exchange throws, and the port is closed in every case.
                    Write("RMTS,0\r");
                    sp.ReadTimeout = 1000;
                    strReturn = ReadLine();
                    sp.ReadTimeout = -1;

                    // A missing or short reply returns early. The finally block still closes the
                    // port, but isConnected keeps its value.
                    if (strReturn == null || strReturn.Length < 2)
                        return;
                    else
                    {
                        if (strReturn.Substring(0, 2) == "OK")
                            isConnected = false;
                    }
                }
            }
            catch
            {
                isConnected = false;
            }
            finally
            {
                // sp is null when Connect never ran or when its last port ended in the catch.
                if (sp != null)
                    sp.Close();
            }
        }

        /// <summary>
        /// 연결된 시리얼 포트
        /// </summary>
        [Description("SerialPort")]
        [Category("CS2000")]
        public SerialPort sp
        {
            get { return Serial; }
            set { Serial = value; }
        }

        /// <summary>
        /// MEAS 명령으로 측정한 뒤 MEDR 명령으로 X, Y, Z 값을 얻어옵니다.
        /// </summary>
        public bool Measure(out float X, out float Y, out float Z)
        {
            X = Y = Z = 0f;

            // Returns false with all three outputs zero when the port is closed.
            if (!sp.IsOpen)
                return false;

            string result;
            int measuring = 0;
            
            // Discards leftover bytes so that the next ReadLine returns the reply to this MEAS
            // command and not an older line.
            if (sp.BytesToRead > 0)
                sp.ReadExisting();
            
            Write("MEAS,1\r");
            result = ReadLine();
            
            // An ER reply is thrown with the reply text as its message. GetErrorMessageByCheckCode
            // can map that code to text.
            if (result == null || result.Length < 2)
                return false;
            else if (result.Substring(0, 2) == "ER")
                throw new InvalidOperationException(result);

            // The second comma field is taken as the measuring time in seconds, so a reply OK00,3
            // sleeps 3000 ms. The line read after the sleep is discarded, and with the infinite
            // timeout that read waits until the line arrives.
            measuring = int.Parse(result.Split(',')[1]);
            Thread.Sleep(measuring * 1000);
            result = ReadLine();

            // The reply must start with OK and have exactly four comma tokens, each field being
            // eight hex digits. Any other shape returns false with zeros.
            Write("MEDR,2,1,1\r");
            result = ReadLine();
            
            if (result == null || result.Length < 2)
                return false;

            if (result.Substring(0, 2) == "OK")
            {
                string[] tokens = result.Split(',');
                if (tokens.Length == 4)
                {
                    X = ParseFloat(tokens[1]);
                    Y = ParseFloat(tokens[2]);
                    Z = ParseFloat(tokens[3]);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 측정 모드를 설정합니다.
        /// </summary>
        public SpeedModes SpeedMode
        {
            set
            {
                // Example: Manual with 10000 microseconds and EnableInternalND true sends
                // SPMS,3,10000,1, while Multi with 2 seconds sends SPMS,2,2.
                switch (value)
                {
                    case SpeedModes.Normal:
                    case SpeedModes.Fast:
                        Write("SPMS," + (value == SpeedModes.Normal ? "0" : "1") + "\r");
                        break;
                    case SpeedModes.Multi :
                        Write("SPMS,2," + this.IntegrationTimeInSecond.ToString() + "\r");
                        break;
                    case SpeedModes.Manual :
                        Write("SPMS,3," + 
                            this.IntegrationTimeInMicrosecond.ToString() + "," + 
                            (EnableInternalND ? "1" : "0") + "\r");
                        break;
                    default:
                        throw new ArgumentException();
                }
                // The device answers SPMS with one line; it is read here so that the next query
                // gets its own reply.
                ReadLine();
            }
        }

        /// <summary>
        /// Decodes eight hex digits as a big-endian IEEE 754 single. Digits 0-9 map by subtracting
        /// '0'; upper-case A-F first give 17-22, and subtracting 7 brings them to 10-15. The byte
        /// pairs are then reversed for BitConverter, which reads in machine byte order,
        /// little-endian on common platforms. Example: 3F800000 gives bytes 00 00 80 3F, which is
        /// 1.0.
        /// </summary>
        private static float ParseFloat(string hex)
        {
            byte[] n = new byte[8];

            for (int i = 0; i < 8; i++)
            {
                n[i] = (byte)(hex[i] - '0');
                if (n[i] > 15) n[i] -= 7;
            }

            byte[] b = new byte[] { (byte)((n[ 6] << 4) | n[ 7]), (byte)((n[ 4] << 4) | n[ 5]), 
                                    (byte)((n[ 2] << 4) | n[ 3]), (byte)((n[ 0] << 4) | n[ 1]) };

            return BitConverter.ToSingle(b, 0);
        }

        /// <summary>
        /// 결과 값에 따른 오류 문자열을 반환합니다.
        /// </summary>
        public static string GetErrorMessageByCheckCode(string code)
        {
            // Null yields the text null. Surrounding whitespace such as a trailing carriage return
            // is trimmed, so " ER10\r" maps to Over measurement range. Any other length is
            // Unknown.
            if (code == null) return "null";
            code = code.Trim();
            if (code.Length != 4) return "Unknown";

            switch (code)
            {
                case "OK00" :
                    return "Command was processed normally";
                case "ER00" :
                    return "Invalid command string or number of parameters received.";
                case "ER02" :
                    return "Measurement error";
                case "ER05" :
                    return "No user calibration values";
                case "ER10" :
                    return "Over measurement range";
                case "ER17" :
                    return "Parameter error";
                case "ER20" :
                    return "No data";
                case "ER30" :
                    return "Flash memory error";
                case "ER51" :
                    return "CCD Peltier abnormality";
                case "ER52" :
                    return "Temperature count abnormality";
                case "ER71" :
                    return "Outside synchronization signal range";
                case "ER81" :
                    return "Shutter operation abnormality";
                case "ER82" :
                    return "Internal ND filter operation malfunction";
                case "ER83" :
                    return "Measurement area abnormality";
                case "ER99" :
                    return "Program abnormality";
                default:
                    return "Unknown";
            }
        }

        #region IColorAnalyzer Members

        /// <summary>
        /// 영점 조정을 지원하지 않습니다.
        /// </summary>
        public bool CalZero()
        {
            // Always throws InvalidOperationException, while IsZeroCalibrated always returns true.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// 영점 조정이 되었는지 여부를 표시합니다.
        /// </summary>
        public bool IsZeroCalibrated { get { return true; } }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// 리소스를 해제합니다.
        /// </summary>
        /// <param name="disposing">false면 finalization에 의해서 호출된 것입니다.</param>
        private void Dispose( bool disposing )
	    {
            // Only sets the disposed flag. The serial port is closed by Disconnect, not here.
            if( !disposed )
            {
                disposed = true;
            }
        }

        /// <summary>
        /// 리소스를 해제합니다.
        /// </summary>
        public void Dispose()
        {
            this.Dispose( true );
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Does the same as Dispose with disposing false, which here only sets the flag.
        /// </summary>
        ~CS2000()
        {
            Dispose(false);
        }

        #endregion

        #endregion
    }
}
