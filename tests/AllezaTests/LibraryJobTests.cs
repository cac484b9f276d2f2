/*
 * Runs the library's device classes against a device server process and pseudo-terminals, and
 * checks what they return and what they send. StandIns starts the server once per test class,
 * giving it the meter file that the meters read and the device names. A background thread collects
 * the server's output lines into one list shared under a lock: the first Devices.Length lines name
 * a port per device, and every later line is a command a device received, prefixed with the
 * device's name. Tests open ports found through Port, set readings with See, and compare command
 * logs with Received after a Clear. Scan limits which serial ports a scanning Connect can see.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Alleza.CCM;
using Alleza.Display;
using Alleza.Remote;
using Alleza.Remote.Konica;
using Alleza.ThreadSafe;
using Alleza.util.ANSI;
using Xunit;
using TestPatternGenerator = Alleza.CCM.RemoteTarget.TestPatternGenerator;

namespace Alleza.Tests
{
    /// <summary>
    /// The device stand-ins of stubs/ for one test class: the device server (its ptys named by
    /// device, the commands each device received) and the meter data file that the simulated
    /// CA-210/CA-310 (libole32.so, $CA200_DATA), TRUEYE and CS-2000 read. The test host needs
    /// LD_PRELOAD, LD_LIBRARY_PATH and STANDIN_SERVER, which stubs/devices/StandIns.targets puts
    /// in the runsettings.
    /// </summary>
    public sealed class StandIns : IDisposable
    {
        // The first lines the server prints name the ports, one a device.
        static readonly string[] Devices = { "trueye", "cs2000", "diag", "diag:MONITOR:8", "none" };
        /// <summary>
        /// Started by the constructor and killed in Dispose; its standard output ends when it
        /// exits, which lets the reader thread finish.
        /// </summary>
        readonly Process server;
        /// <summary>
        /// Filled by the reader thread and read by the test thread, so every access takes the lock;
        /// Port, Received and Clear all rely on the port lines staying at the front.
        /// </summary>
        readonly List<string> lines = new List<string>();
        /// <summary>
        /// Created empty by GetTempFileName and filled by See before the server starts, so the
        /// first read already finds a reading.
        /// </summary>
        readonly string meter = Path.GetTempFileName();
        /// <summary>
        /// Unique per fixture, so fixtures in different processes never share the ttyUSB links that
        /// Scan makes.
        /// </summary>
        readonly string portDir = Path.Combine(Path.GetTempPath(), "standin-ports-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// The wait allows up to 100 × 50 ms = 5 s for the port lines; if fewer arrive, the
        /// constructor returns anyway and a later Port call fails in First.
        /// </summary>
        public StandIns()
        {
            See("95.047 100 108.883");
            // The library code runs in this process, so it reads the same file through the
            // environment variable that the server gets through -m.
            Environment.SetEnvironmentVariable("CA200_DATA", meter);
            ProcessStartInfo psi = new ProcessStartInfo(Environment.GetEnvironmentVariable("STANDIN_SERVER"),
                "-m " + meter + " " + string.Join(" ", Devices));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardInput = true;
            server = Process.Start(psi);
            // A background thread, so that a server that never closes its output cannot keep the
            // test host alive.
            new Thread(() => { string l; while ((l = server.StandardOutput.ReadLine()) != null) lock (lines) lines.Add(l); }) { IsBackground = true }.Start();
            for (int i = 0; i < 100 && Count() < Devices.Length; i++)
                Thread.Sleep(50);
        }

        int Count() { lock (lines) return lines.Count; }

        /// <summary>What the meters see: "X Y Z", or an error code such as "ER10".</summary>
        public void See(string what) { File.WriteAllText(meter, what + "\n"); }

        /// <summary>
        /// Searches only the port lines, so a received command is never taken for a port; the key
        /// is the first word the server prints for that port, followed by a space, and the port is
        /// the second word.
        /// </summary>
        public string Port(string device)
        {
            lock (lines) return lines.Take(Devices.Length).First(l => l.StartsWith(device + " ")).Split(' ')[1];
        }

        /// <summary>Commands a device received since the last Clear.</summary>
        public string[] Received(string device)
        {
            // Gives commands still on their way through the pipe time to reach the list before it
            // is read.
            Thread.Sleep(100);
            // Strips the device name and its space, leaving only the command text.
            lock (lines) return lines.Skip(Devices.Length).Where(l => l.StartsWith(device + " ")).Select(l => l.Substring(device.Length + 1)).ToArray();
        }

        /// <summary>Forgets the commands received so far, once those still on their way (a
        /// Disconnect at the end of the last test) have come.</summary>
        public void Clear()
        {
            Thread.Sleep(100);
            // Keeps the port lines; if fewer than Devices.Length lines ever arrived, the count is
            // negative and RemoveRange throws.
            lock (lines) lines.RemoveRange(Devices.Length, lines.Count - Devices.Length);
        }

        /// <summary>Runs a scanning Connect while the machine's only serial ports are these devices'.</summary>
        public bool Scan(Func<bool> connect, params string[] devices)
        {
            // Starts from an empty directory, so links from an earlier Scan are gone.
            if (Directory.Exists(portDir))
                Directory.Delete(portDir, true);
            Directory.CreateDirectory(portDir);
            // An absolute path, such as one from ScriptedPort, is linked as it is; a name goes
            // through Port. Links are numbered in argument order, and with no devices the
            // directory stays empty.
            for (int i = 0; i < devices.Length; i++)
                symlink(devices[i].StartsWith("/") ? devices[i] : Port(devices[i]), Path.Combine(portDir, "ttyUSB" + i));
            // Set only while connect runs; the finally clears it even when connect throws.
            Environment.SetEnvironmentVariable("STANDIN_PORTS", portDir);
            try { return connect(); }
            finally { Environment.SetEnvironmentVariable("STANDIN_PORTS", null); }
        }

        [DllImport("libc")]
        static extern int symlink(string target, string link);

        /// <summary>
        /// Kills the server, waits up to 10 s for it to exit, then removes the meter file and the
        /// link directory.
        /// </summary>
        public void Dispose()
        {
            server.Kill();
            server.WaitForExit(10000);
            File.Delete(meter);
            if (Directory.Exists(portDir))
                Directory.Delete(portDir, true);
        }
    }

    /// <summary>
    /// The library's jobs, each run from a caller's side through its own classes against the
    /// stand-ins, and the error paths its code checks.
    /// </summary>
    public class LibraryJobTests : IClassFixture<StandIns>
    {
        readonly StandIns s;

        /// <summary>
        /// xUnit builds a new instance for each test but passes the same fixture each time, so this
        /// Clear makes every test start with an empty command log.
        /// </summary>
        public LibraryJobTests(StandIns standIns)
        {
            s = standIns;
            s.Clear();
        }

        [Fact]
        public void CA210AndCA310MeasureWhatTheMeterSees()
        {
            // Both classes read the same meter file, so one reading serves both.
            s.See("12.5 25 37.5");
            foreach (IColorAnalyzer ca in new IColorAnalyzer[] { new CA210(), new CA310() })
            {
                float x, y, z;
                Assert.True(ca.Connect());
                Assert.True(ca.CalZero());
                Assert.True(ca.Measure(out x, out y, out z));
                Assert.Equal(new[] { 12.5f, 25f, 37.5f }, new[] { x, y, z });
                // Disconnected inside the loop, so the second analyzer connects on its own.
                ca.Disconnect();
            }
        }

        [Fact]
        public void TRUEYEConnectsByIdMeasuresAndKeepsItsMemory()
        {
            s.See("1.5 2.5 3.5");
            TRUEYE te = new TRUEYE();
            Assert.True(s.Scan(() => te.Connect("1"), "TRUEYE"));
            te.UserTimeOut = 50;
            float x, y, z;
            // Every measurement mode must give back the same reading.
            foreach (TRUEYE.MeasurementModes mode in Enum.GetValues(typeof(TRUEYE.MeasurementModes)))
            {
                te.Modes = mode;
                Assert.True(te.Measure(out x, out y, out z));
                Assert.Equal(new[] { 1.5f, 2.5f, 3.5f }, new[] { x, y, z });
            }

            te.SerialNumber = "305419896";
            // Write, then read back through GetInfo, which refreshes Model and SerialNumber.
            Assert.True(te.SetSerialNumber());
            Assert.True(te.GetInfo());
            Assert.Equal("TRUEYE", te.Model);
            Assert.Equal("305419896", te.SerialNumber);

            // A reference stores the target XYZ (block 1) and what the sensor saw (block 2).
            te.lightSource = TRUEYE.LightSources.DMD_4840;
            Assert.True(te.GetMatrixK());
            // Cast on a two-dimensional array enumerates in row-major order, so Take(9) gives the
            // first nine elements in that order.
            Assert.Equal(new float[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, te.TransK.Cast<float>().Take(9));
            Assert.True(te.SetReference(0, 1, 95.047f, 100f, 108.883f));
            Assert.True(te.GetCalTargetData());
            // Row 1 of TransK holds whatever the last Get call read, so after GetCalSensorData it
            // holds the meter's 1.5 2.5 3.5 instead.
            Assert.Equal(new[] { 95.047f, 100f, 108.883f }, new[] { te.TransK[1, 0], te.TransK[1, 1], te.TransK[1, 2] });
            Assert.True(te.GetCalSensorData());
            Assert.Equal(new[] { 1.5f, 2.5f, 3.5f }, new[] { te.TransK[1, 0], te.TransK[1, 1], te.TransK[1, 2] });

            te.IntegrationTime = ADC.IntegrationIntervals.ms64;
            te.ReferenceCurrent = ADC.ReferenceCurrents.nA320;
            Assert.True(te.SetConfiguration(0, 6, te.Regs.CREGL));
            byte reg;
            // Reads back the register written by SetConfiguration and compares it with a fixed
            // value.
            Assert.True(te.GetConfiguration(0, 6, out reg));
            Assert.Equal(0x26, reg);
            te.Disconnect();
        }

        [Fact]
        public void CS2000MeasuresInTheSpeedModeSet()
        {
            s.See("10 20 30");
            CS2000 cs = new CS2000();
            Assert.True(s.Scan(cs.Connect, "CS2000"));
            cs.IntegrationTimeInSecond = 1;
            cs.SpeedMode = CS2000.SpeedModes.Multi;
            float x, y, z;
            Assert.True(cs.Measure(out x, out y, out z));
            Assert.Equal(new[] { 10f, 20f, 30f }, new[] { x, y, z });
            Assert.Equal("CS-2000(A)", cs.ProductName);
            // TrimEnd drops a trailing CR that may come with the reply.
            Assert.Equal("10012345", cs.SerialNumber.TrimEnd('\r'));
            cs.Disconnect();
            Assert.False(cs.IsConnected);
            // Pins every command from Connect to Disconnect in order, so adding or reordering a
            // command in CS2000 breaks this check.
            Assert.Equal(new[] { "RMTS,1", "SPMS,0", "SPMS,2,1", "MEAS,1", "MEDR,2,1,1", "IDDR", "IDDR", "RMTS,0" }, s.Received("CS2000"));
        }

        [Fact]
        public void DiagConnectsToItsPlatformAndReadsTheDeviceInfo()
        {
            BlackBox bb = new BlackBox();
            Assert.True(bb.Connect(s.Port("X-CON"), "X-CON"));
            Assert.True(bb.GetInfo());
            Assert.Equal(new[] { "X-CON", "1.23", "0x0042", "2015-06-01", "00FF00FF" },
                new[] { bb.Model, bb.FirmwareVersion, bb.DeviceID, bb.ReleaseDate, bb.DNA });
            bb.Disconnect();

            // A shell of another platform is refused (and its port closed).
            Diag monitor = new Diag();
            // Connecting to a port whose shell reports another platform must fail and leave the
            // port closed.
            Assert.False(monitor.Connect(s.Port("MONITOR"), "X-CON"));
            Assert.False(monitor.sp.IsOpen);
        }

        [Fact]
        public void BlackBoxWritesFormatPatternAndColourRegisters()
        {
            BlackBox bb = new BlackBox();
            Assert.True(bb.Connect(s.Port("X-CON"), "X-CON"));
            // Drops the commands sent while connecting, so only those from VideoFormat and TPG are
            // compared.
            s.Clear();
            bb.VideoFormat = new VideoFormat(VideoFormatBases.HD1080, VideoFrameRates.FrameRate60, VideoScans.Progressive);
            bb.TPG(TestPatternGenerator.ExternalBB, 1023, 0, 0);
            YCbCr red = YCbCr.Red100;
            // Each 10-bit component goes out as its top 8 bits (>> 2), and the low two bits of Y,
            // Cb and Cr are packed into 0x2F at bits 5–4, 3–2 and 1–0. For example, a Y of 0x3FF
            // gives 255 and contributes 3 << 4 = 0x30.
            Assert.Equal(new[] { "p", "bp", "w 0x26 18", "p", "bp", "w 0x27 7",
                "w 0x2C " + (red.Y >> 2), "w 0x2D " + (red.Cb >> 2), "w 0x2E " + (red.Cr >> 2),
                "w 0x2F " + ((red.Y & 3) << 4 | (red.Cb & 3) << 2 | (red.Cr & 3)) }, s.Received("X-CON"));
            bb.Disconnect();

            // The stand-in shows what it was sent: a CA-210 looking at it sees BT.709 red.
            CA210 ca = new CA210();
            float x, y, z;
            Assert.True(ca.Connect());
            Assert.True(ca.Measure(out x, out y, out z));
            // Compared as xy chromaticity to three decimal places, so small differences in
            // luminance do not matter.
            Color_xy xy = ColorSpace.GetFromXYZ(x, y, z);
            Assert.Equal(0.64, xy.x, 3);
            Assert.Equal(0.33, xy.y, 3);
        }

        [Fact]
        public void ColourMathsTablesFormatsPayloadAndSmartByte()
        {
            Color_xy white = ColorSpace.PredefinedWhite(WhitePoints.D65_CIE);
            Color_uv uv = ColorSpace.GetFrom_xy(white);
            EBUTestColor.Sample ebu1 = new EBUTestColor().GetSample(1);
            // D65 converted to uv must match EBU sample 1 to three decimals.
            Assert.Equal(ebu1.u, uv.x, 3);
            Assert.Equal(ebu1.v, uv.y, 3);
            Assert.Equal("EBU19", new EBUTestColor().GetSample(19).SampleName);
            // x = 41.24 / (41.24 + 21.26 + 1.93) = 41.24 / 64.43 ≈ 0.640 and y = 21.26 / 64.43 ≈
            // 0.330.
            Color_xy red = ColorSpace.GetFromXYZ(41.24f, 21.26f, 1.93f);
            Assert.Equal(0.64, red.x, 3);
            Assert.Equal(0.33, red.y, 3);
            Assert.Equal(0.33, new ColorSpace(ColorSpaces.AdobeRGB).Red.y, 3);

            // A 59.94 rate with 562 and 540 maps to the interlaced 1080 format, whose totals are
            // checked too; 525 and 480 at 60 map to VGA.
            VideoFormat vf = VideoFormat.DetectBy(59.94f, 562, 1920, 540);
            Assert.Equal("1080i/60", vf.ToString());
            Assert.Equal(2200, vf.HTotal);
            Assert.Equal(1125, vf.VTotal);
            Assert.Equal("VGA/60", VideoFormat.DetectBy(60f, 525, 640, 480).ToString());

            Payload p = new Payload(0x89, 0xCB, 0x00, 0x01);
            VideoFormat pf = p.ToVideoFormat;
            Assert.True(pf == new VideoFormat(VideoFormatBases.HD1080, VideoFrameRates.FrameRate60, VideoScans.Progressive));
            // The HashSet lookup needs GetHashCode to agree with ==, so equal formats built in
            // different ways must hash alike.
            Assert.Contains(pf, new HashSet<VideoFormat> { new VideoFormat(VideoFormatBases.HD1080, VideoFrameRates.FrameRate60, VideoScans.Progressive) });
            Assert.Equal(InputSDILevels._3GA, p.InputSDILevel);
            Assert.Equal(SamplingStructures.YCbCr422, p.SamplingStructure);
            Assert.Equal(BitDepths._10Bit, p.VideoBITDepth);
            Assert.Equal(MappingStructures.Structure1, p.MappingStructure(pf));

            // Built through the conversion from byte. 0xA5 is 10100101, so bit 0 and bit 7 are set
            // and bit 1 is clear; ~ gives 0x5A and & 0x0F gives 0x05.
            SmartByte b = (byte)0xA5;
            Assert.True(b.BIT0 && !b.BIT1 && b.BIT7);
            Assert.Equal("0xA5", b.ToString());
            Assert.Equal("10100101", b.ToBits());
            Assert.Equal(0x5A, (byte)~b);
            Assert.Equal(0x05, (byte)(b & (SmartByte)(byte)0x0F));
            SmartByte none = null;
            // Comparing against null must go through the operator without throwing.
            Assert.True(none == null);
            Assert.False(b == none);
        }

        [Fact]
        public void ParseANSIAndInvokeIfNeededReachAControlOnItsThread()
        {
            // The colour escape is removed and the trailing LF dropped, while the CR stays.
            Assert.Equal("OK 1\r", new ParseANSI().GetDecodedString("\x1b[32mOK 1\r\n"));

            Form form = null;
            RichTextBox box = null;
            int uiThread = 0, ranOn = 0;
            UiThread.Run((Action)(() =>
            {
                form = new Form();
                box = new RichTextBox();
                form.Controls.Add(box);
                form.Show();
                uiThread = Thread.CurrentThread.ManagedThreadId;
            }));

            // The calls come from a thread of their own, so that a UI thread that never answers
            // fails the test instead of stopping the run.
            Exception error = null;
            Thread caller = new Thread(() =>
            {
                try
                {
                    // Called from another thread, so the delegate must be marshalled; the thread
                    // ids show where it ran.
                    box.InvokeIfNeeded(() => ranOn = Thread.CurrentThread.ManagedThreadId);
                    Assert.Equal(uiThread, ranOn);
                    ParseANSI parser = new ParseANSI();
                    parser.DebugLog = box;
                    // The escape clears the box, then "AB" is written and the backspace removes
                    // the B, leaving "A".
                    parser.GetDecodedString("\x1b[2JAB\b");
                    string text = null;
                    // Text is read on the UI thread through the overload that passes the control
                    // to the delegate.
                    box.InvokeIfNeeded<RichTextBox>(b => text = b.Text, box);
                    Assert.Equal("A", text);
                    form.InvokeIfNeeded(form.Close);
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            caller.IsBackground = true;
            caller.Start();
            // Twenty seconds is the limit before the UI thread is taken as hung.
            Assert.True(caller.Join(20000), "the UI thread did not answer");
            if (error != null)
                throw new Exception("call on the UI thread failed", error);
        }

        [Fact]
        public void RemoteTargetRoutesTPGToMonitorOrBlackBox()
        {
            RemoteTargetCollection targets = new RemoteTargetCollection();
            targets.Add(new RemoteTarget());
            // The collection exposes each item as a property named "#" plus its index.
            PropertyDescriptor row = TypeDescriptor.GetProperties(targets)["#0"];
            RemoteTarget rt = (RemoteTarget)row.GetValue(targets);
            MonitorCollection monitors = new MonitorCollection();
            monitors.Add(rt.Mon);
            Assert.Same(rt.Mon, TypeDescriptor.GetProperties(monitors)[0].GetValue(monitors));
            Assert.True(rt.Mon.Connect(s.Port("MONITOR"), "MONITOR"));
            Assert.True(rt.bb.Connect(s.Port("X-CON"), "X-CON"));
            // Drops the connection traffic, so only the pattern commands are compared.
            s.Clear();

            rt.SelectTPG(TestPatternGenerator.POSTLUT);
            Assert.Equal(255, rt.GetTPGDepth());
            rt.TPG(255, 128, 0);
            rt.SelectTPG(TestPatternGenerator.ExternalBB);
            Assert.Equal(1023, rt.GetTPGDepth());
            rt.TPG(1023, 1023, 1023);

            // The monitor gets the source selection, a depth query and the levels as text.
            Assert.Equal(new[] { "tpg POSTLUT", "tpg POSTLUT depth", "tpg POSTLUT 255 128 0" }, s.Received("MONITOR"));
            YCbCr white = YCbCr.White100;
            // The list has no 0x26 write, and this test does not assign VideoFormat. The low bits
            // of white's components are all zero, so 0x2F gets 0.
            Assert.Equal(new[] { "p", "bp", "w 0x27 7", "w 0x2C " + (white.Y >> 2), "w 0x2D " + (white.Cb >> 2),
                "w 0x2E " + (white.Cr >> 2), "w 0x2F 0" }, s.Received("X-CON"));
            rt.Mon.Disconnect();
            rt.bb.Disconnect();

            // The step count is a power of two less two, none for 0.
            rt.NumberOfStep = 0;
            // With no steps, 0 stays 0.
            Assert.Equal(0, rt.NumberOfStep);
        }

        [Fact]
        public void MeterErrorCodesMakeTheMetersFail()
        {
            float x, y, z;
            CA210 ca = new CA210();
            TRUEYE te = new TRUEYE();
            CS2000 cs = new CS2000();
            Assert.True(ca.Connect());
            Assert.True(s.Scan(te.Connect, "TRUEYE"));
            Assert.True(s.Scan(cs.Connect, "CS2000"));
            // The error reading is set only after every meter has connected, so only the later
            // calls fail.
            s.See("ER10");

            Assert.False(ca.CalZero());
            Assert.False(ca.IsZeroCalibrated);
            Assert.False(ca.Measure(out x, out y, out z));
            Assert.False(te.Measure(out x, out y, out z));
            Assert.Equal("Over measurement range", TRUEYE.GetErrorMessageByCheckCode("ER10"));
            // CS2000 throws where the other meters return false, and the message carries the
            // device's code.
            InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => cs.Measure(out x, out y, out z));
            Assert.Equal("ER10", e.Message.Trim());
            te.Disconnect();
            cs.Disconnect();
        }

        [Fact]
        public void WrongRepliesAndSilentPortsAreRefused()
        {
            // A TRUEYE talking to a diagnostic shell: the replies have the wrong shape.
            TRUEYE te = new TRUEYE();
            // Opened by hand with IsConnected set, skipping Connect, so the TRUEYE reply parsing
            // meets the shell's replies.
            te.sp = new SerialPort(s.Port("X-CON"), 38400, Parity.Even, 7, StopBits.Two);
            te.sp.Open();
            te.IsConnected = true;
            float x, y, z;
            Assert.False(te.GetInfo());
            Assert.False(te.Measure(out x, out y, out z));
            te.sp.Close();

            // No device on the port.
            Assert.False(new Diag().Connect(s.Port("NONE"), "X-CON"));
            Assert.False(s.Scan(new CS2000().Connect, "NONE"));
            // Scan with no devices leaves no serial port at all.
            Assert.False(s.Scan(new TRUEYE().Connect));

            // A CS-2000 port that answers with empty lines is tried three times and closed; a
            // CS-2000 that stops answering is disconnected all the same.
            CS2000 cs = new CS2000();
            // Three empty replies, one for each attempt, must end in failure with the port closed.
            Assert.False(s.Scan(cs.Connect, ScriptedPort("\r\n", "\r\n", "\r\n")));
            Assert.False(cs.sp.IsOpen);
            // Two replies and then silence: Connect succeeds and the Disconnect that follows meets
            // no answer.
            Assert.True(s.Scan(cs.Connect, ScriptedPort("OK00\r\n", "OK00\r\n")));
            cs.Disconnect();
            Assert.False(cs.IsConnected);
        }

        // A pseudo-terminal whose far end answers the lines it gets with these replies, one a
        // line, and is silent after them.
        static string ScriptedPort(params string[] replies)
        {
            // Reads the far end one byte at a time up to each LF, then writes the next reply;
            // after the last reply the thread ends, so further lines go unanswered. The name
            // returned is that of the near end, found from the master's descriptor.
            int master, slave;
            Assert.Equal(0, openpty(out master, out slave, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero));
            new Thread(() =>
            {
                byte[] b = new byte[1];
                foreach (string reply in replies)
                {
                    do read(master, b, (IntPtr)1); while (b[0] != 0x0A);
                    // reply.Length equals its byte count because the replies are ASCII.
                    write(master, Encoding.ASCII.GetBytes(reply), (IntPtr)reply.Length);
                }
            }) { IsBackground = true }.Start();
            return Marshal.PtrToStringAnsi(ptsname(master));
        }

        /// <summary>
        /// size_t and ssize_t are passed as IntPtr, which matches their width on 64-bit Linux.
        /// </summary>
        [DllImport("libc")]
        static extern int openpty(out int master, out int slave, IntPtr name, IntPtr termp, IntPtr winp);
        [DllImport("libc")]
        static extern IntPtr ptsname(int fd);
        [DllImport("libc")]
        static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")]
        static extern IntPtr write(int fd, byte[] buf, IntPtr count);

        // A reply whose end arrives just before spWrite's last poll is kept, not thrown away.
        [Fact]
        public void DiagKeepsAReplyThatEndsOnTheLastPoll()
        {
            int master, slave;
            Assert.Equal(0, openpty(out master, out slave, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero));
            Diag d = new Diag();
            d.sp = new SerialPort(Marshal.PtrToStringAnsi(ptsname(master)), 115200);
            d.sp.Open();
            d.UserTimeOut = 300;
            d.EndOfReturn = "\r";
            // The device answers "OK" at once and its CR 1.65 s later: the polls come at 0.6, 0.9,
            // 1.2, 1.5 and 1.8 s after the command.
            new Thread(() =>
            {
                byte[] b = new byte[1];
                // Waits for the CR that ends the command "v\r".
                do read(master, b, (IntPtr)1); while (b[0] != 0x0D);
                write(master, new byte[] { (byte)'O', (byte)'K' }, (IntPtr)2);
                // 1.65 s falls after the 1.5 s poll and before the one at 1.8 s, so only the last
                // poll sees the CR.
                Thread.Sleep(1650);
                write(master, new byte[] { 0x0D }, (IntPtr)1);
            }) { IsBackground = true }.Start();
            // The whole reply, CR included, must come back.
            Assert.Equal("OK\r", d.spWrite("v\r"));
            d.sp.Close();
        }
    }
}
