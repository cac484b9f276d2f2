/*
 * Drives a video signal device by sending text command lines through the inherited spWrite, with
 * register writes taking the form "w <address> <value>\r". Properties turn video format, test
 * pattern, overlay flags, user bits, time code and a 10-bit YCbCr color into register values. The
 * fields reg26, reg27 and ycbcr hold what this object last wrote, so a setter that changes a few
 * bits can resend a whole register. These fields start from their initializers, not from a device
 * readback. TPG maps an RGB triple to YCbCr with a BT.709 matrix and shows it as a raster pattern.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using Alleza.util;
using Alleza.Display;
using TestPatternGenerator = Alleza.CCM.RemoteTarget.TestPatternGenerator;

namespace Alleza.Remote
{
    public class BlackBox : Diag
    {
        [Browsable(true)]
        [Category("BlackBox")]
        [Description("BlackBox 연결 시도를 할것인지 표시하거나 설정합니다.")]
        public bool Enable { get { return enable; } set { enable = value; } }
        private bool enable;

        /// <summary>
        /// Mirrors the code last sent to register 0x26. The VideoFormat setter picks it from its
        /// format table.
        /// </summary>
        private byte reg26 = 10;    //  = VideoFormat>HD1080>60i
        private VideoFormat vf;
        /// <summary>
        /// Starts as 10-bit studio-range white with neutral chroma: Y 940, Cb and Cr 512. UpdateLSB
        /// reads the low bits of all three components from here.
        /// </summary>
        private YCbCr ycbcr = new YCbCr(940, 512, 512);
        /// <summary>
        /// The low nibble holds the test pattern index, and bits 0x10–0x80 are overlay flags. The
        /// field starts at 0, so the first flag write also sends pattern 0 (ColorBar).
        /// </summary>
        private byte reg27;

        /// <summary>
        /// Sets vf to match reg26's initial code 10, so the VideoFormat getter agrees with the
        /// register shadow before any format is set.
        /// </summary>
        public BlackBox()
        {
            vf = new VideoFormat();
            vf.FormatBase = VideoFormatBases.HD1080;
            vf.FrameRate = VideoFrameRates.FrameRate60;
            vf.Scan = VideoScans.Interlaced;
        }

        public bool Connect()
        {
            return base.Connect("X-CON");
        }
        public override void Disconnect()
        {
            base.Disconnect();
        }

        /// <summary>
        /// Keeps base.GetInfo's result unless the "ver" reply ends with "SYS&gt;". In that case the
        /// fields are parsed and true is returned. A reply too short for the fixed indices throws
        /// inside the try and yields false.
        /// </summary>
        public override bool GetInfo()
        {
            bool r = base.GetInfo();
            string info = "";

            info = spWrite("ver\r");

            try
            {
                if (info.EndsWith("SYS>"))
                {
                    // Split does not remove empty entries, so each "\r\n" pair leaves an empty
                    // token that still counts. The indices 1, 2, 4, 9 and 10 therefore depend on
                    // the reply's exact layout. The later tokens are "name:value", and [1] after
                    // ':' keeps only the text between the first and second colon.
                    Model = info.Split(new char[] { ' ', '\r', '\n', '\t' })[1];
                    string str = info.Split(new char[] { ' ', '\r', '\n', '\t' })[2];
                    FirmwareVersion = str.Split(new char[] { ':' })[1];
                    str = info.Split(new char[] { ' ', '\r', '\n', '\t' })[9];
                    ReleaseDate = str.Split(new char[] { ':' })[1];
                    str = info.Split(new char[] { ' ', '\r', '\n', '\t' })[10];
                    DNA = str.Split(new char[] { ':' })[1];
                    str = info.Split(new char[] { ' ', '\r', '\n', '\t' })[4];
                    DeviceID = str.Split(new char[] { ':' })[1];
                    r = true;
                }
            }
            catch
            {
                r = false;
            }
            return r;
        }

        public VideoFormat VideoFormat
        {
            get { return vf; }
            set
            {
                // Example: HD1080, Progressive, 25 fps maps to 15 and sends "w 0x26 15\r". An
                // unsupported combination throws before anything is sent, so reg26, vf and the
                // device stay unchanged.
                switch (value.FormatBase)
                {
                    // SD bases ignore the frame rate. Any scan other than Interlaced, including
                    // PsF, gets the progressive code.
                    case VideoFormatBases.SD480:
                        reg26 = (byte)(value.Scan == VideoScans.Interlaced ? 0 : 2);
                        break;
                    case VideoFormatBases.SD575:
                        reg26 = (byte)(value.Scan == VideoScans.Interlaced ? 1 : 3);
                        break;
                    case VideoFormatBases.HD720:
                        switch (value.FrameRate)
                        {
                            case VideoFrameRates.FrameRate24:
                                reg26 = 4;
                                break;
                            case VideoFrameRates.FrameRate25:
                                reg26 = 5;
                                break;
                            case VideoFrameRates.FrameRate30:
                                reg26 = 6;
                                break;
                            case VideoFrameRates.FrameRate50:
                                reg26 = 7;
                                break;
                            case VideoFrameRates.FrameRate60:
                                reg26 = 8;
                                break;
                            default:
                                throw new ArgumentException();
                        }
                        break;
                    case VideoFormatBases.HD1080:
                        switch (value.Scan)
                        {
                            case VideoScans.Interlaced:
                                switch (value.FrameRate)
                                {
                                    case VideoFrameRates.FrameRate50:
                                        reg26 = 9;
                                        break;
                                    case VideoFrameRates.FrameRate60:
                                        reg26 = 10;
                                        break;
                                    default:
                                        throw new ArgumentException();
                                }
                                break;
                            case VideoScans.Progressive:
                                switch (value.FrameRate)
                                {
                                    case VideoFrameRates.FrameRate24:
                                        reg26 = 14;
                                        break;
                                    case VideoFrameRates.FrameRate25:
                                        reg26 = 15;
                                        break;
                                    case VideoFrameRates.FrameRate30:
                                        reg26 = 16;
                                        break;
                                    case VideoFrameRates.FrameRate50:
                                        reg26 = 17;
                                        break;
                                    case VideoFrameRates.FrameRate60:
                                        reg26 = 18;
                                        break;
                                    default:
                                        throw new ArgumentException();
                                }
                                break;
                            case VideoScans.PsF:
                                switch (value.FrameRate)
                                {
                                    case VideoFrameRates.FrameRate24:
                                        reg26 = 11;
                                        break;
                                    case VideoFrameRates.FrameRate25:
                                        reg26 = 12;
                                        break;
                                    case VideoFrameRates.FrameRate30:
                                        reg26 = 13;
                                        break;
                                    default:
                                        throw new ArgumentException();
                                }
                                break;
                            default:
                                throw new ArgumentException();
                        }
                        break;
                    default:
                        throw new ArgumentException();
                }
                // "p" and "bp" are sent before the register write here and in the Pattern setter,
                // but not in the flag setters.
                spWrite("p\r");
                spWrite("bp\r");
                // The address is written as hex text, while the value is written as decimal text
                // from byte.ToString.
                spWrite("w 0x26 " + reg26.ToString() + "\r");
                // vf is replaced only after the commands are sent, so the getter reports the last
                // accepted format.
                vf = value;
            }
        }

        #region enums
        /// <summary>
        /// The ordinal (0–8) becomes the low nibble of register 0x27. For example, Raster is 7.
        /// </summary>
        public enum TestPatterns { ColorBar, Pathological, LumaStep, ChromaStep1, ChromaStep2, StripeVertical, StripeHorizontal, Raster, Rainbow }
        #endregion

        public TestPatterns Pattern
        {
            set
            {
                spWrite("p\r");
                spWrite("bp\r");

                // Keeps the upper-nibble flags and replaces the low nibble. For example, reg27
                // 0x30 with Raster becomes 0x37.
                reg27 = (byte)((reg27 & 0xF0) | (byte)value);
                UpdateReg27();
            }
        }

        /// <summary>
        /// Write-only: true sets bit 0x10 and false clears it, then the whole register 0x27 is
        /// resent with the current pattern and other flags.
        /// </summary>
        public bool Frame
        {
            set
            {
                reg27 = (byte)((reg27 & ~0x10) | (value ? 0x10 : 0));
                UpdateReg27();
            }
        }

        /// <summary>
        /// Works like Frame, using bit 0x20.
        /// </summary>
        public bool CenterMarker
        {
            set
            {
                reg27 = (byte)((reg27 & ~0x20) | (value ? 0x20 : 0));
                UpdateReg27();
            }
        }

        /// <summary>
        /// Inverted: true clears bit 0x40 and false sets it. ChromaMode below uses the same
        /// inversion on bit 0x80.
        /// </summary>
        public bool Box
        {
            set
            {
                reg27 = (byte)((reg27 & ~0x40) | (value ? 0 : 0x40));
                UpdateReg27();
            }
        }

        public bool ChromaMode
        {
            set
            {
                reg27 = (byte)((reg27 & ~0x80) | (value ? 0 : 0x80));
                UpdateReg27();
            }
        }

        private void UpdateReg27()
        {
            spWrite("w 0x27 " + reg27.ToString() + "\r");
        }

        /// <summary>
        /// Sends both the address and the data as decimal text, so WriteReg(0x27, 5) sends "w 39
        /// 5\r". The shadow fields are not updated, so later flag or LSB writes resend their own
        /// stored values.
        /// </summary>
        public void WriteReg(byte addr, byte data)
        {
            spWrite("w " + addr.ToString() + " " + data.ToString() + "\r");
        }

        public string UserBit
        {
            set
            {
                // The value must be exactly eight characters. It is cut into four two-character
                // pieces, each prefixed "0x", for registers 0x65–0x68. For example, "12AB34CD"
                // sends 0x12, 0xAB, 0x34 and 0xCD. The characters themselves are not checked.
                if (value.Length != 8)
                {
                    throw new ArgumentException();
                }
                spWrite("w 0x65 0x" + value.Substring(0, 2) + "\r");
                spWrite("w 0x66 0x" + value.Substring(2, 2) + "\r");
                spWrite("w 0x67 0x" + value.Substring(4, 2) + "\r");
                spWrite("w 0x68 0x" + value.Substring(6, 2) + "\r");
            }
        }

        public DateTime TimeCode
        {
            set
            {
                string h;
                string m;
                string s;
                // Decimal digits are sent behind "0x", so 12:34:56 becomes 0x12, 0x34, 0x56, with
                // each decimal digit in its own nibble. The date and sub-second parts are ignored,
                // and register 0x64 always gets 0x00.
                h = value.Hour.ToString("00");
                m = value.Minute.ToString("00");
                s = value.Second.ToString("00");
                spWrite("w 0x61 0x" + h + "\r");
                spWrite("w 0x62 0x" + m + "\r");
                spWrite("w 0x63 0x" + s + "\r");
                spWrite("w 0x64 0x00 \r");
            }
        }

        /// <summary>
        /// TPG applies this matrix to RGB values to get Y, Cb and Cr scaled by 1024. The Y row
        /// divided by 1024 gives 0.2126, 0.7152 and 0.0722, the BT.709 luma weights, and sums to
        /// 1024. Each chroma row sums to about 0, so equal R, G and B give zero chroma.
        /// </summary>
        public Matrix YcbcrToRGB()
        {
            Matrix yMtx = new Matrix(new float[] {
                217.7024f, 732.3648f, 73.9328f,
                -120.00042f, -403.6891f, 523.6895f,
                523.6895f, -475.67023f, -48.01928f
            });
            return yMtx;
        }

        public void TPG(TestPatternGenerator source, ushort r, ushort g, ushort b)
        {
            // Maps each 0–1023 input onto the 64–940 video range in int arithmetic, which
            // truncates. For example, 1023 gives 940, 0 gives 64, and 512 gives 64 + 448512/1023 =
            // 64 + 438 = 502.
            ushort[] rgb = new ushort[3] { (ushort)(64 + r * (940 - 64) / 1023), (ushort)(64 + g * (940 - 64) / 1023), (ushort)(64 + b * (940 - 64) / 1023) };
            float[] ycbcr = (YcbcrToRGB() * rgb);
            // Dividing by 1024 removes the matrix's integer scaling.
            ycbcr[0] *= (1f / 1024f);
            ycbcr[1] *= (1f / 1024f);
            ycbcr[2] *= (1f / 1024f);
            // Adding 0.5 before the cast rounds positive values to nearest, and negative results
            // clamp to 0. Chroma also gets the 512 neutral offset. White input (1023, 1023, 1023)
            // gives Y 940 with Cb and Cr at 512.
            ushort y = (ushort)((ycbcr[0] + 0.5f) < 0 ? 0 : (ycbcr[0] + 0.5f));
            ushort u = (ushort)((ycbcr[1] + 0.5f + 512) < 0 ? 0 : (ycbcr[1] + 0.5f + 512));
            ushort v = (ushort)((ycbcr[2] + 0.5f + 512) < 0 ? 0 : (ycbcr[2] + 0.5f + 512));
            // Switches to the raster pattern first (this also sends "p", "bp" and register 0x27),
            // then writes the color.
            Pattern = TestPatterns.Raster;
            YCbCr = new YCbCr(y, u, v);
        }

        public int GetTPGDepth(TestPatternGenerator source)
        {
            int r = 0;
            switch (source)
            {
                case TestPatternGenerator.ExternalBB:
                    // 1023 is the largest 10-bit code, which matches the input range TPG scales
                    // from. Every other source returns 0.
                    r = 1023;   // 10bit전용
                    break;
            }
            return r;
        }

        public void SelectTPG(TestPatternGenerator tpg)
        {
            switch (tpg)
            {
                case TestPatternGenerator.ABT:
                case TestPatternGenerator.POSTLUT:
                case TestPatternGenerator.PRELUT:
                case TestPatternGenerator.ExternalBB:
                    break;
            }
        }

        public YCbCr YCbCr
        {
            set
            {
                // Sends the upper 8 bits (>> 2) of each 10-bit component to 0x2C–0x2E. The low 2
                // bits of all three components are packed into 0x2F, with Y in bits 5–4, Cb in
                // bits 3–2 and Cr in bits 1–0. For example, (940, 512, 512) sends 235, 128, 128
                // and 0x2F = 0.
                spWrite("w 0x2C " + (value.Y >> 2).ToString() + "\r");
                spWrite("w 0x2D " + (value.Cb >> 2).ToString() + "\r");
                spWrite("w 0x2E " + (value.Cr >> 2).ToString() + "\r");
                spWrite("w 0x2F " + (((value.Y & 0x03) << 4) | ((value.Cb & 0x03) << 2) | (value.Cr & 0x03)).ToString() + "\r");
                ycbcr = value;
            }
        }

        public ushort Y
        {
            set
            {
                // Rejects values above 1023 before sending anything. The shadow is updated before
                // UpdateLSB because register 0x2F packs the low bits of all three components. Cb
                // and Cr below follow the same pattern.
                if (value > 1023)
                {
                    throw new ArgumentOutOfRangeException();
                }
                spWrite("w 0x2C " + (value >> 2).ToString() + "\r");
                ycbcr.Y = value;
                UpdateLSB();
            }
        }

        public ushort Cb
        {
            set
            {
                if (value > 1023)
                {
                    throw new ArgumentOutOfRangeException();
                }
                spWrite("w 0x2D " + (value >> 2).ToString() + "\r");
                ycbcr.Cb = value;
                UpdateLSB();
            }
        }

        public ushort Cr
        {
            set
            {
                if (value > 1023)
                {
                    throw new ArgumentOutOfRangeException();
                }
                spWrite("w 0x2E " + (value >> 2).ToString() + "\r");
                ycbcr.Cr = value;
                UpdateLSB();
            }
        }

        /// <summary>
        /// Rebuilds register 0x2F from the stored components. For example, Y=941, Cb=514 and Cr=511
        /// give (1&lt;&lt;4) | (2&lt;&lt;2) | 3 = 27.
        /// </summary>
        private void UpdateLSB()
        {
            int lsb = (ycbcr.Y & 0x03) << 4;
            lsb |= (ycbcr.Cb & 0x03) << 2;
            lsb |= (ycbcr.Cr & 0x03);
            spWrite("w 0x2F " + lsb.ToString() + "\r");
        }

        ~BlackBox()
        {

        }
    }
}
