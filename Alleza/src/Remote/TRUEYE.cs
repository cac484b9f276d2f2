/*
 * Drives a colour-measuring instrument over a serial port using text commands that end in a
 * carriage return, and treats any reply starting with "OK" as success. Connect finds the port.
 * Every other command method returns false at once unless IsConnected is set. Measurement and "eep
 * get" reads split the reply first on a space and then on ';', and ParseFloat turns each
 * 8-hex-digit field into a float. GetCalSensorData, GetCalTargetData and GetMatrixK all write rows
 * of the shared TransK and hexTransK tables, so whichever ran last decides their contents. Measure
 * depends on CalZero through the isZeroCalibrated flag.
 */
using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Alleza.util;

namespace Alleza.Remote
{
    /// <summary>
    /// The System.ComponentModel attributes here and on the properties below are display metadata.
    /// Category and Description group and label each property where a property grid shows this
    /// object, and Browsable(false) hides Regs from it.
    /// </summary>
    [TypeConverter(typeof(util.TRUEYEConverter))]
    public class TRUEYE : Diag, IColorAnalyzer
    {
        [Description("TRUEYE 연결 시도를 할것인지 표시하거나 설정합니다.")]
        [Category("TRUEYE")]
        [Browsable(true)]
        public bool Enable
        {
            get {  return enable; }
            set {  enable = value; }
        }
        [Description("적분시간을 표시하거나 설정합니다. 단위: msec")]
        [Category("Integration time")]
        public ADC.IntegrationIntervals IntegrationTime
        {
            // IntegrationTime lives in the low four bits of regs.CREGL. For example, with CREGL =
            // 0x35 the getter yields 5, and setting 2 gives (0x35 & 0xF0) | 2 = 0x32. A value
            // above 15 would also change the upper bits, because it is ORed in unmasked.
            get { return (ADC.IntegrationIntervals)(regs.CREGL & 15); }
            set { regs.CREGL = (byte)((regs.CREGL & 0xf0) | (byte)value); }
        }
        [Category("Reference Current")]
        [Description("Reference Current를 표시하거나 설정합니다. 단위: nA")]
        public ADC.ReferenceCurrents ReferenceCurrent
        {
            // ReferenceCurrent occupies bits 4 to 6 and is masked but not shifted, so the enum
            // values are expected as already-shifted bit patterns. With CREGL = 0x35 the getter
            // yields 0x30. Setting 0x20 gives (0x35 & 0x8F) | 0x20 = 0x25, which keeps the
            // integration-time nibble 5 and bit 7 intact.
            get { return (ADC.ReferenceCurrents)(regs.CREGL & 0x70); }
            set { regs.CREGL = (byte)((regs.CREGL & 0x8f) | (byte)value); }
        }
        [Description("제품의 일련번호를 표시합니다.")]
        [Category("TRUEYE")]
        public string SerialNumber
        {
            // The text is parsed as an unsigned decimal number by SetSerialNumber, and a
            // successful GetInfo replaces it with the serial field of the "ver" reply.
            get { return serialNumber; }
            set { serialNumber = value; }
        }
        [Category("TRUEYE")]
        [Description("교정의 허용 오차 범위를 제한하거나 표시합니다.")]
        public float Tolerance
        {
            get { return tolerance; }
            set { tolerance = value; }
        }
        float tolerance = 0.2f;
        [Category("TRUEYE")]
        [Description("사용중인 제품의 O점 조정(Zero Calibration)의 유무를 표시합니다.")]
        public bool IsZeroCalibrated
        {
            get { return isZeroCalibrated; }
            set { isZeroCalibrated = value; }
        }
        [Description("측정의 모드를 선택하거나 현재 상태를 표시합니다.")]
        [Browsable(true)]
        [Category("TRUEYE")]
        public MeasurementModes Modes
        {
            get { return modes; }
            set { modes = value; }
        }
        /// <summary>
        /// Selects which command Measure sends. XYZ replies are read as decimal text, and the other
        /// three modes are read as hex-encoded floats.
        /// </summary>
        public enum MeasurementModes
        {
            MEAS = 1,
            RAW = 2,
            DYN = 3,
            XYZ = 4,
        };
        MeasurementModes modes = MeasurementModes.MEAS;
        /// <summary>
        /// The numeric value of each member is sent as hex as the first argument of every "eep get"
        /// command. Renumbering or reordering the members therefore changes which stored data is
        /// read. The members count 0 to 13 in order, so TBD = 14 continues the sequence. For
        /// example, S_5000 is 12 and is sent as "0xC".
        /// </summary>
        public enum LightSources
        {
            DMD_4840 = 0,
            DMD_5850,
            DMD_7850,
            PMD_9050,
            PMD_9900,
            PMD_1700,
            PMD_1800,
            PMD_2400,
            PMD_3200,
            S_700,
            OIC_5003,
            OIC_7002,
            S_5000,
            S_7000,
            TBD = 14
        };
        [Category("TRUEYE")]
        [Description("교정 광원의 Type을 지정하거나 현재 상태플 표시한다.")]
        [Browsable(true)]
        public LightSources lightSource
        {
            // Feeds both the name lookup in SetReference(int) and the first argument of the "eep
            // get" reads.
            get { return lightsource; }
            set { lightsource = value; }
            
        }
        LightSources lightsource = LightSources.TBD;
        [Browsable(false)]
        [Category("TRUEYE")]
        [Description("Register를 설정하거나 상태를 표시합니다. 구현예정.")]
        [TypeConverter(typeof(util.ADCConverter))]
        public ADC Regs
        {
            get { return regs; }
            set { regs = value; }
        }
        /// <summary>
        /// The same object is exposed through the public field and through the Regs property.
        /// IntegrationTime and ReferenceCurrent only change its CREGL value in memory; writing a
        /// register to the device goes through SetConfiguration.
        /// </summary>
        public ADC regs = new ADC();


        private bool enable;
        private string serialNumber;
        /// <summary>
        /// Measure reads this flag to decide whether to run CalZero first, and CalZero sets it
        /// after an OK reply. Setting it from outside therefore skips or forces that step.
        /// </summary>
        bool isZeroCalibrated;

        object thisLock = new object();
        /// <summary>
        /// Rows are indexed by the loop counter of the filling method, and each row holds three
        /// parsed values. GetCalSensorData and GetCalTargetData fill rows 0 to 4, while GetMatrixK
        /// fills only rows 0 to 2 and leaves rows 3 and 4 as an earlier call left them. hexTransK
        /// keeps the same fields as "0x"-prefixed text.
        /// </summary>
        public float[,] TransK = new float[5, 3];
        public string[,] hexTransK = new string[5, 3];

        public TRUEYE()
        {
            // Both values are settings of the base class. The carriage return matches the
            // terminator appended to every command in this class.
            EndOfReturn = "\r";
            ExitCount = 25;
        }
        // convert from hex to float
        public static float ParseFloat(string hex)
        {
            // Only the first eight characters are read. A shorter string throws
            // IndexOutOfRangeException, and any later characters such as a trailing '\r' are
            // ignored. Lower-case and upper-case hex digits are both accepted, and a character
            // below '0' leaves its nibble as zero.
            byte[] b = new byte[8];

            for (int i = 0; i < 8; ++i)
            {
                if (hex[i] >= 'a')
                    b[i] = (byte)(hex[i] - 'a' + 10);
                else if (hex[i] >= 'A')
                    b[i] = (byte)(hex[i] - 'A' + 10);
                else if (hex[i] >= '0')   // '0' - '9'
                    b[i] = (byte)(hex[i] - '0');
            }
            // The eight digits are read as the big-endian hex form of an IEEE-754 single, so the
            // bytes are reversed for BitConverter on a little-endian machine. For example,
            // "3F800000" gives bb = {00, 00, 80, 3F}, which reads as 1.0f.
            byte[] bb = {
                             (byte)((b[6] << 4) | b[7]),
                             (byte)((b[4] << 4) | b[5]),
                             (byte)((b[2] << 4) | b[3]),       
                             (byte)((b[0] << 4) | b[1])       
                         };
            return BitConverter.ToSingle(bb, 0);
        }

        // error reply message
        public static string GetErrorMessageByCheckCode(string code)
        {
            // A null code returns "null". Otherwise surrounding whitespace such as "\r" is
            // trimmed, so " ER05\r" becomes "ER05" and maps to "No user calibration values". Any
            // trimmed code that is not exactly four characters long, or is not listed, gives
            // "Unknown".
            if (code == null)
                return "null";

            code = code.Trim();
            if (code.Length != 4)
                return "Unknown";

            switch (code)
            {
                case "OK00":
                    return "Command was processed normally";
                case "ER00":
                    return "Invalid command string or number of parameters received.";
                case "ER02":
                    return "Measurement error";
                case "ER05":
                    return "No user calibration values";
                case "ER10":
                    return "Over measurement range";
                case "ER17":
                    return "Parameter error";
                case "ER20":
                    return "No data";
                case "ER30":
                    return "Flash memory error";
                case "ER51":
                    return "CCD Peltier abnormality";
                case "ER52":
                    return "Temperature count abnormality";
                case "ER71":
                    return "Outside synchronization signal range";
                case "ER81":
                    return "Shutter operation abnormality";
                case "ER82":
                    return "Internal ND filter operation malfunction";
                case "ER83":
                    return "Measurement area abnormality";
                case "ER99":
                    return "Program abnormality";
                default:
                    return "Unknown";
            }
        }

        // set reference for calibration
        public bool SetReference(int IndexOfTarget, int IndexOfSample, float X, float Y, float Z)
        {
            // Sends REF with the target and sample indices followed by the bit patterns of X, Y
            // and Z, all in hex without a "0x" prefix. It is true only when the reply starts with
            // "OK".
            bool ret = false;
            if (!IsConnected)
                return ret;

            byte[] x = BitConverter.GetBytes(X);
            byte[] y = BitConverter.GetBytes(Y);
            byte[] z = BitConverter.GetBytes(Z);
            // Reassembling the bytes lowest-first reproduces each float's IEEE bit pattern on a
            // little-endian host. For example, X = 1.0f gives xx = 0x3F800000, sent as "3F800000".
            // The "X" format drops leading zeros, so 0.0f is sent as "0" and a target index of 10
            // as "A".
            uint xx = (uint)(x[3] << 24 | x[2] << 16 | x[1] << 8 | x[0]);
            uint yy = (uint)(y[3] << 24 | y[2] << 16 | y[1] << 8 | y[0]);
            uint zz = (uint)(z[3] << 24 | z[2] << 16 | z[1] << 8 | z[0]);
            
            // The delay is raised to 50 only for this command and then set to 10, whatever value
            // it had before the call.
            TransmitDelay = 50;

            string msg = spWrite("REF " + IndexOfTarget.ToString("X") + " " + IndexOfSample.ToString("X") + " "
                + xx.ToString("X") + " "
                + yy.ToString("X") + " "
                + zz.ToString("X") + "\r");

            if (msg != null && msg.StartsWith("OK"))
                ret = true;

            TransmitDelay = 10;

            return ret;
        }

        // select reference by pre-defined TYPE
        public bool SetReference(int IndexOfTarget)
        {
            // Maps the selected lightSource to its hyphenated name, with TBD or any unlisted value
            // sent as "TBD". It then sends two commands, REF with a "0x"-prefixed target and COM
            // with the name. Because ret is only ever set to true, the method succeeds if either
            // reply starts with "OK".
            bool ret = false;
            if (!IsConnected)
                return false;

            string str;
            switch(lightSource)
            {
                case LightSources.DMD_4840:
                    str = "DMD-4840";
                    break;
                case LightSources.DMD_5850:
                    str = "DMD-5850";
                    break;
                case LightSources.DMD_7850:
                    str = "DMD-7850";
                    break;
                case LightSources.PMD_9050:
                    str = "PMD-9050";
                    break;
                case LightSources.PMD_9900:
                    str = "PMD-9900";
                    break;
                case LightSources.PMD_1700:
                    str = "PMD-1700";
                    break;
                case LightSources.PMD_1800:
                    str = "PMD-1800";
                    break;
                case LightSources.PMD_2400:
                    str = "PMD-2400";
                    break;
                case LightSources.PMD_3200:
                    str = "PMD-3200";
                    break;
                case LightSources.S_700:
                    str = "S-700";
                    break;
                case LightSources.S_5000:
                    str = "S-5000";
                    break;
                case LightSources.S_7000:
                    str = "S-7000";
                    break;
                case LightSources.OIC_5003:
                    str = "OIC-5003";
                    break;
                case LightSources.OIC_7002:
                    str = "OIC-7002";
                    break;
                default:
                    str = "TBD";
                    break;
            }

            TransmitDelay = 50;

            string msg;

            msg = spWrite("REF 0x" + IndexOfTarget.ToString("X") + " " + str+"\r");
            if (msg != null && msg.StartsWith("OK"))
                ret = true;

            msg = spWrite("COM," + str + "\r");
            if (msg != null && msg.StartsWith("OK"))
                ret = true;

            TransmitDelay = 10;

            return ret;
        }

        // get an RGB correction value
        public bool GetRGBOffset(out float X, out float Y, out float Z)
        {
            // Reads the entry for the current light source with arguments 0x03 0x00; for example,
            // S_700 sends "eep get 0x9 0x03 0x00". The reply must split on spaces into exactly two
            // parts. Its second part is cut at ';' and '\r', and the first three pieces are parsed
            // with ParseFloat. Fewer than three pieces, or a piece shorter than eight characters,
            // throws, since nothing here catches it.
            bool ret = false;
            X = Y = Z = 0;

            if (!IsConnected)
                return ret;

            string[] ss;
            string[] token = new string[9];

            string msg = spWrite("eep get 0x" + ((int)lightSource).ToString("X") + " 0x03 0x00\r");
            if (msg != null && msg.StartsWith("OK"))
            {
                ss = msg.Split(' ');
                if (ss.Length == 2)
                {
                    token = ss[1].Split(';', '\r');
                    X = ParseFloat(token[0]);
                    Y = ParseFloat(token[1]);
                    Z = ParseFloat(token[2]);

                    ret = true;
                }
            }
            return ret;
        }

        // get firmware & product info
        public override bool GetInfo()
        {
            // "ver" must produce exactly five pieces when split on space and '\r', for example
            // "OK00 model fw serial\r" giving the four fields plus the empty piece after '\r'.
            // Model, FirmwareVersion and SerialNumber are assigned only in that case, and true is
            // returned only from there.
            bool ret = false;
            if (!IsConnected)
                return ret;

            string[] ss;

            string msg = spWrite("ver\r");
            if (msg != null && msg.StartsWith("OK"))
            {
                ss = msg.Split(' ', '\r');
                if(ss.Length == 5)
                {
                    Model = ss[1];
                    FirmwareVersion = ss[2];
                    SerialNumber = ss[3];
                    return true;
                }                
            }
            return false;
        }

        // set indicator on/off
        public bool TurnOnIndicator(bool isOn)
        {
            // Sends "lcd on" or "lcd off" and succeeds only when the reply starts with "OK".
            bool ret = false;
            if (!IsConnected)
                return ret;

            string msg = null;

            if (isOn)
                msg = spWrite("lcd on\r");
            else
                msg = spWrite("lcd off\r");

            if (msg != null && msg.StartsWith("OK"))
                ret = true;

            return ret;
        }

        // set serial number of device
        public bool SetSerialNumber()
        {
            bool ret = false;

            if (!IsConnected)
                return ret;

            byte[] a = new byte[4];
            // Convert.ToUInt32 turns a null string into 0, while non-numeric text or a value
            // outside the uint range throws to the caller. A result of 0 returns true without
            // writing anything to the device.
            uint sn = Convert.ToUInt32(serialNumber);
            if (sn == 0)
                return true;

            // The number is split lowest byte first and written to addresses 0xFFC to 0xFFF. For
            // example, "305419896" (0x12345678) writes 0x78 to 0xFFC, 0x56 to 0xFFD, 0x34 to 0xFFE
            // and 0x12 to 0xFFF.
            a[0] = (byte)(sn & 0xff);
            a[1] = (byte)((sn >> 8) & 0xff);
            a[2] = (byte)((sn >> 16) & 0xff);
            a[3] = (byte)((sn >> 24) & 0xff);
            ret = true;

            // All four writes are attempted even after a failure, and any reply that is missing or
            // not "OK" makes the result false.
            string msg = spWrite("eep w 0xFFC 0x" + a[0].ToString("X2")+"\r");
            if (msg == null || !msg.StartsWith("OK"))
                ret = false;
            msg = spWrite("eep w 0xFFD 0x" + a[1].ToString("X2") + "\r");
            if (msg == null || !msg.StartsWith("OK"))
                ret = false;
            msg = spWrite("eep w 0xFFE 0x" + a[2].ToString("X2") + "\r");
            if (msg == null || !msg.StartsWith("OK"))
                ret = false;
            msg = spWrite("eep w 0xFFF 0x" + a[3].ToString("X2") + "\r");
            if (msg == null || !msg.StartsWith("OK"))
                ret = false;

            return ret;
        }

        // get a value for calibration
        public bool GetCalSensorData()
        {
            bool ret = false;
            if (!IsConnected)
                return ret;

            string[] ss;
            string[] token = new string[12];
            string[] value = new string[10];

            ret = true;
            // Reads five rows with arguments 0x02 and the row index, for example "eep get 0x0 0x02
            // 0x3" for row 3 of DMD_4840. A failed row keeps its earlier values and makes the
            // result false, while the loop continues with the next row.
            for (int i = 0; i < 5; ++i)
            {
                string msg = spWrite("eep get 0x" + ((int)lightSource).ToString("X") + " 0x02 0x" + i.ToString("X") + "\r");
                if (msg != null && msg.StartsWith("OK"))
                {
                    ss = msg.Split(' ');
                    if (ss.Length == 2)
                    {
                        value = ss[1].Split(';', '\r');

                        token[0] = value[0];
                        token[1] = value[1];
                        token[2] = value[2];
                        TransK[i, 0] = ParseFloat(token[0]);
                        hexTransK[i, 0] = "0x" + token[0];
                        TransK[i, 1] = ParseFloat(token[1]);
                        hexTransK[i, 1] = "0x" + token[1];
                        TransK[i, 2] = ParseFloat(token[2]);
                        hexTransK[i, 2] = "0x" + token[2];
                    }
                    else
                        ret = false;
                }
                else
                    ret = false;
            }
            return ret;
        }

        // get a value for target 
        public bool GetCalTargetData()
        {
            bool ret = false;
            if (!IsConnected)
                return ret;

            string[] ss;
            string[] token = new string[12];
            string[] value = new string[10];

            ret = true;
            // Identical to GetCalSensorData except for the 0x01 argument. It writes into the same
            // TransK and hexTransK rows, so running one of the two methods replaces what the other
            // stored.
            for (int i = 0; i < 5; ++i)
            {
                string msg = spWrite("eep get 0x" + ((int)lightSource).ToString("X") + " 0x01 0x" + i.ToString("X") + "\r");
                if (msg != null && msg.StartsWith("OK"))
                {
                    ss = msg.Split(' ');
                    if (ss.Length == 2)
                    {
                        value = ss[1].Split(';', '\r');

                        token[0] = value[0];
                        token[1] = value[1];
                        token[2] = value[2];
                        TransK[i, 0] = ParseFloat(token[0]);
                        hexTransK[i, 0] = "0x" + token[0];
                        TransK[i, 1] = ParseFloat(token[1]);
                        hexTransK[i, 1] = "0x" + token[1];
                        TransK[i, 2] = ParseFloat(token[2]);
                        hexTransK[i, 2] = "0x" + token[2];
                    }
                    else
                        ret = false;
                }
                else
                    ret = false;
            }
            return ret;
        }

        // get an ADC offset correction value
        public bool GetADCOffset(out float X, out float Y, out float Z)
        {
            bool ret = false;
            X = Y = Z = 0;

            if (!IsConnected)
                return ret;

            string[] ss;
            string[] token = new string[9];

            // Reads with arguments 0x04 0x00 and parses the reply the same way as GetRGBOffset,
            // with the same exceptions on short replies.
            string msg = spWrite("eep get 0x" + ((int)lightSource).ToString("X") + " 0x04 0x00\r");
            if (msg != null && msg.StartsWith("OK"))
            {
                ss = msg.Split(' ');
                if (ss.Length == 2)
                {
                    token = ss[1].Split(';', '\r');
                    X = ParseFloat(token[0]);
                    Y = ParseFloat(token[1]);
                    Z = ParseFloat(token[2]);

                    ret = true;
                }
            }
            return ret;
        }

        // measure raw ADC output value of 3 channels by integration time and measurement area
        public bool GetRawData(out float X, out float Y, out float Z)
        {
            bool ret = false;
            X = Y = Z = 0;

            if (!IsConnected)
                return ret;

            string[] ss;
            string[] token = new string[3];

            try
            {
                // Sends "RAW" and splits the data on ';' only, so exactly three fields are
                // required. ParseFloat reads just eight characters of the last one, so a trailing
                // carriage return does not matter. Any exception is caught and reported as false
                // with all outputs zero.
                string msg = spWrite("RAW\r");
                if (msg != null && msg.StartsWith("OK"))
                {
                    ss = msg.Split(' ');
                    if (ss.Length == 2)
                    {
                        token = ss[1].Split(';');
                        if (token.Length == 3)
                        {
                            X = ParseFloat(token[0]);
                            Y = ParseFloat(token[1]);
                            Z = ParseFloat(token[2]);

                            ret = true;
                        }
                    }
                }
            }
            catch
            {
                X = Y = Z = 0;
                ret = false;
            }
            return ret;
        }

        // measure raw ADC output value of 3 channels by application settings
        public bool GetDynaMeasuring(out float X, out float Y, out float Z)
        {
            bool ret = false;
            X = Y = Z = 0;

            if (!IsConnected)
                return false;

            string[] ss;
            string[] token = new string[3];

            try
            {
                // Same as GetRawData but sends "DYN". It matches Measure in DYN mode, apart from
                // the exception handling and the zero-calibration step.
                string msg = spWrite("DYN\r");
                if (msg != null && msg.StartsWith("OK"))
                {
                    ss = msg.Split(' ');
                    if (ss.Length == 2)
                    {
                        token = ss[1].Split(';');
                        if (token.Length == 3)
                        {
                            X = ParseFloat(token[0]);
                            Y = ParseFloat(token[1]);
                            Z = ParseFloat(token[2]);

                            ret = true;
                        }
                    }
                }
            }
            catch
            {
                X = Y = Z = 0;
                ret = false;
            }
            return ret;
        }

        // get a matrix value of K1, K2, K3
        public bool GetMatrixK()
        {
            bool ret = false;
            if (!IsConnected)
                return ret;

            string[] ss;
            string[] token = new string[9];

            string[] value = new string[9];

            ret = true;
            // Reads three rows with arguments 0x00 and the row index into rows 0 to 2 of TransK
            // and hexTransK. A failed row keeps its old values and makes the result false.
            for (int i = 0; i < 3; ++i)
            {
                string msg = spWrite("eep get 0x" + ((int)lightSource).ToString("X") + " 0x00 0x" + i.ToString("X") + "\r");
                if (msg != null && msg.StartsWith("OK"))
                {
                    ss = msg.Split(' ');
                    if (ss.Length == 2)
                    {
                        value = ss[1].Split(';', '\r');

                        token[0] = value[0];
                        token[1] = value[1];
                        token[2] = value[2];
                        TransK[i, 0] = ParseFloat(token[0]);
                        hexTransK[i, 0] = "0x" + token[0];
                        TransK[i, 1] = ParseFloat(token[1]);
                        hexTransK[i, 1] = "0x" + token[1];
                        TransK[i, 2] = ParseFloat(token[2]);
                        hexTransK[i, 2] = "0x" + token[2];
                    }
                    else
                        ret = false;
                }
                else
                    ret = false;
            }
            return ret;
        }

        // get a configuration register of ADC 
        public bool GetConfiguration(int component, int addr, out byte reg)
        {
            bool ret = false;
            reg = 0;

            if (!IsConnected)
                return ret;

            string[] ss;
            string[] token = new string[2];

            // Component and address are padded to at least two hex digits; for example, component
            // 1 and address 0x10 send "ADC r 0x01 0x10".
            string msg = spWrite("ADC r 0x" + component.ToString("X2") + " 0x" + addr.ToString("X2") + "\r");
            if (msg != null && msg.StartsWith("OK"))
            {
                // The reply field after the space must have three ';'-separated parts, and the
                // register value is the third, parsed as hex. A non-hex value throws, since there
                // is no catch here. The last field is the empty piece after '\r'.
                ss = msg.Split(' ', '\r');
                if (ss.Length == 3)
                {
                    token = ss[1].Split(';');
                    if (token.Length == 3)
                    {
                        reg = Convert.ToByte(token[2], 16);
                        ret = true;
                    }
                }
            }
            return ret;
        }
        // set a configuration register of ADC
        public bool SetConfiguration(int component, int addr, byte reg)
        {
            bool ret = false;
            if (!IsConnected)
                return ret;

            // Writes one register as "ADC w" followed by component, address and value, each padded
            // to at least two hex digits. This is how a value such as regs.CREGL can be sent to
            // the device.
            string msg = spWrite("ADC w 0x" + component.ToString("X2") + " 0x" + addr.ToString("X2") + " 0x" + reg.ToString("X2") + "\r");
            if (msg != null && msg.StartsWith("OK"))
                ret = true;

            return ret;
        }

        // clear calibration info as null
        public bool ClearCalInfo(int addr, byte reg)
        {
            bool ret = false;
            if (!IsConnected)
                return ret;

            // Sends the same "eep w" write that SetSerialNumber uses, storing the byte reg at
            // addr. The byte is whatever the caller passes.
            string msg = spWrite("eep w 0x" + addr.ToString("X2") + " 0x" + reg.ToString("X2") + "\r");
            if (msg != null && msg.StartsWith("OK"))
                ret = true;

            return ret;
        }

        // measure one time
        public bool Measure(out float X, out float Y, out float Z)
        {
            bool ret = false;
            X = Y = Z = 0;

            if (!IsConnected)
                return ret;

            // The result of CalZero is ignored, so the measurement goes ahead even if zero
            // calibration fails.
            if (!isZeroCalibrated)
                CalZero();

            string[] ss;
            string[] token = new string[3];

            string msg = null;

            // A modes value outside the four listed members sends nothing, leaving msg null so the
            // method returns false.
            switch (modes)
            {
                case MeasurementModes.XYZ:
                    msg = spWrite("XYZ\r");
                    break;
                case MeasurementModes.DYN:
                    msg = spWrite("DYN\r");
                    break;
                case MeasurementModes.MEAS:
                    msg = spWrite("MEAS\r");
                    break;
                case MeasurementModes.RAW:
                    msg = spWrite("RAW\r");
                    break;
            }
            if (msg != null && msg.StartsWith("OK"))
            {
                ss = msg.Split(' ');
                if (ss.Length == 2)
                {
                    token = ss[1].Split(';');
                    if (token.Length == 3)
                    {
                        // In XYZ mode the fields are decimal text parsed with the current culture.
                        // The other modes carry hex float bit patterns. There is no catch here, so
                        // malformed text throws to the caller.
                        if (modes == MeasurementModes.XYZ)
                        {
                            X = Convert.ToSingle(token[0]);
                            Y = Convert.ToSingle(token[1]);
                            Z = Convert.ToSingle(token[2]);
                        }
                        else  // RAW, DYN, MEAS
                        {
                            X = ParseFloat(token[0]);
                            Y = ParseFloat(token[1]);
                            Z = ParseFloat(token[2]);
                        }

                        ret = true;
                    }
                }
            }
            return ret;
        }

        // execute ZERO calibration
        public bool CalZero()
        {
            bool ret = false;
            if (!IsConnected)
                return ret;

            // "ZRC" is sent on every call, but true is returned and the flag is set only when the
            // flag was still false beforehand. Once it is true, later calls still send the command
            // and return false.
            string msg = spWrite("ZRC\r");
            if (!isZeroCalibrated)
            {
                if (msg != null && msg.StartsWith("OK"))
                {
                    isZeroCalibrated = true;
                    ret = true;
                }
            }

            return ret;
        }


        // find automatically RS-232 port to connect
        public bool Connect()
        {
            // The caller's TransmitDelay and UserTimeOut are saved, set to 50 and 1000 while
            // probing, and restored before returning. Each port from GetPortNames is opened at
            // 38400 baud, even parity, 7 data bits and two stop bits. "COM,1" is sent, and sent
            // once more if the first reply starts with "ER". Only a reply starting with "OK00"
            // keeps the port open in sp and stops the search. Any other reply closes the port, and
            // an exception closes it and clears sp.
            IsConnected = false;
            int delay = TransmitDelay;
            int utimeout = UserTimeOut;
            TransmitDelay = 50;
            UserTimeOut = 1000;

            string[] ports = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string s in ports)
            {
                try
                {
                    sp = new System.IO.Ports.SerialPort(s,
                        38400,
                        System.IO.Ports.Parity.Even,
                        7,
                        System.IO.Ports.StopBits.Two);
                    sp.Open();

                    string msg = spWrite("COM,1\r");
                    if (msg != null && msg.StartsWith("ER"))
                        msg = spWrite("COM,1\r");

                    if (msg != null && msg.StartsWith("OK00"))
                    {
                        IsConnected = true;
                        break;
                    }
                    else
                        IsConnected = false;

                    sp.Close();
                }
                catch
                {
                    sp.Close();
                    sp = null;
                }
            }

            TransmitDelay = delay;
            UserTimeOut = utimeout;
            return IsConnected;
        }
        // selecet connecting port using ID of a pre-defined light source
        public bool Connect(string TargetID)
        {
            // Same probing as Connect() but sends "COM," followed by TargetID. The first port
            // whose reply to that ID starts with "OK00" is kept open.
            IsConnected = false;
            int delay = TransmitDelay;
            int utimeout = UserTimeOut;
            TransmitDelay = 50;
            UserTimeOut = 1000;

            string[] ports = System.IO.Ports.SerialPort.GetPortNames();
            foreach (string s in ports)
            {
                try
                {
                    sp = new System.IO.Ports.SerialPort(s,
                        38400,
                        System.IO.Ports.Parity.Even,
                        7,
                        System.IO.Ports.StopBits.Two);
                    sp.Open();

                    string msg = spWrite("COM," + TargetID + "\r");
                    if (msg != null && msg.StartsWith("ER"))
                        msg = spWrite("COM," + TargetID + "\r");

                    if (msg != null && msg.StartsWith("OK00"))
                    {
                        IsConnected = true;
                        break;
                    }
                    else
                        IsConnected = false;

                    sp.Close();
                }
                catch
                {
                    sp.Close();
                    sp = null;
                }
            }

            TransmitDelay = delay;
            UserTimeOut = utimeout;
            return IsConnected;
        }
        // disconnect
        public override void Disconnect()
        {
            // Sends "COM,0" whenever a port object exists, whether or not IsConnected is set, and
            // then leaves the rest of the disconnect to the base class.
            if (sp != null)
                spWrite("COM,0\r");
            base.Disconnect();
        }
        ~TRUEYE()
        {
        }

    }
}
