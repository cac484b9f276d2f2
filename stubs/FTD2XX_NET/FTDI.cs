// Stand-in for FTDI's managed D2XX wrapper (FTD2XX_NET.dll), used because the real wrapper and
// its native ftd2xx driver cannot be had here. It lists one NS24 service card, whose second
// interface is wired to the serial console of a simulated board. The board is read from the file
// named by ALLEZA_BOARD, by default board.txt beside this assembly (see stubs/board/board.txt).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace FTD2XX_NET
{
    /// <summary>
    /// Imitates the D2XX wrapper's list, open, configure, read and write calls. Bytes written to
    /// the console interface go to Board. Board's replies are appended to rxBuffer, and the event
    /// handle is set when RX-character notification is on. Read then drains rxBuffer.
    /// </summary>
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_DEVICE_NOT_FOUND = 2,
            FT_DEVICE_NOT_OPENED = 3,
            FT_OTHER_ERROR = 18
        }

        /// <summary>
        /// Only LocId and SerialNumber exist here, while the wrapper's node also carries Flags,
        /// Type, ID, Description and ftHandle.
        /// </summary>
        public class FT_DEVICE_INFO_NODE
        {
            public uint LocId;
            public string SerialNumber;
        }

        public class FT_EVENTS
        {
            public const uint FT_EVENT_RXCHAR = 0x00000001;
        }

        // The card's two interfaces: "A" drives JTAG, "B" one location above is the console.
        const uint CardLocation = 0x211;
        const uint ConsoleLocation = CardLocation + 1;

        bool isOpen;
        uint eventMask;
        EventWaitHandle rxEvent;
        readonly StringBuilder rxBuffer = new StringBuilder();

        public FTDI()
        {
        }

        // The card's two interfaces (none with a "card off" line), then the other FTDI devices
        // the board file lists ("ftdi <serial number>" lines), each at a location of its own.
        static List<string> Devices()
        {
            string[] lines = File.ReadAllLines(Board.FilePath());
            List<string> serials = lines.Contains("card off") ? new List<string>() : new List<string> { "A", "B" };
            foreach (string text in lines)
                if (text.StartsWith("ftdi "))
                    serials.Add(text.Substring(5).Trim());
            return serials;
        }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            devcount = (uint)Devices().Count;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            List<string> serials = Devices();
            for (int i = 0; i < devicelist.Length && i < serials.Count; i++)
            {
                devicelist[i] = new FT_DEVICE_INFO_NODE();
                // The card's interfaces get 0x211 and 0x212, and any other entry gets 0x100 plus
                // its index; for example, the third entry gets 0x102, unlike the wrapper, which
                // reports each device's real location.
                devicelist[i].LocId = serials[0] == "A" && i < 2 ? CardLocation + (uint)i : 0x100 + (uint)i;
                devicelist[i].SerialNumber = serials[i];
            }
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenByLocation(uint location)
        {
            // Only the card's two locations open, so devices added by ftdi lines are listed but
            // give FT_DEVICE_NOT_FOUND.
            if (location != CardLocation && location != ConsoleLocation)
                return FT_STATUS.FT_DEVICE_NOT_FOUND;
            isOpen = true;
            if (location == ConsoleLocation)
                Board.Attach(this);
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Close()
        {
            if (!isOpen)
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            isOpen = false;
            Board.Detach(this);
            lock (rxBuffer)
                rxBuffer.Length = 0;
            return FT_STATUS.FT_OK;
        }

        FT_STATUS Opened()
        {
            return isOpen ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_OPENED;
        }

        /// <summary>
        /// These ignore their arguments and only report whether the handle is open, where the
        /// wrapper configures the chip.
        /// </summary>
        public FT_STATUS SetBaudRate(uint BaudRate) { return Opened(); }
        public FT_STATUS SetDataCharacteristics(byte DataBits, byte StopBits, byte Parity) { return Opened(); }
        public FT_STATUS SetFlowControl(ushort FlowControl, byte Xon, byte Xoff) { return Opened(); }
        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout) { return Opened(); }

        public FT_STATUS SetEventNotification(uint eventmask, EventWaitHandle eventhandle)
        {
            lock (rxBuffer)
            {
                eventMask = eventmask;
                rxEvent = eventhandle;
                if (rxBuffer.Length > 0)
                    Signal();
            }
            return Opened();
        }

        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
        {
            lock (rxBuffer)
                RxQueue = (uint)rxBuffer.Length;
            return Opened();
        }

        public FT_STATUS Read(out string dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            lock (rxBuffer)
            {
                int n = Math.Min((int)numBytesToRead, rxBuffer.Length);
                dataBuffer = rxBuffer.ToString(0, n);
                rxBuffer.Remove(0, n);
                numBytesRead = (uint)n;
            }
            return Opened();
        }

        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            numBytesWritten = 0;
            if (!isOpen)
                return FT_STATUS.FT_DEVICE_NOT_OPENED;
            // Bytes go to the simulated console instead of over USB, and Board drops bytes that
            // come from a handle that is not its owner, such as the JTAG interface.
            for (int i = 0; i < numBytesToWrite; i++)
                Board.Receive(this, dataBuffer[i]);
            numBytesWritten = (uint)numBytesToWrite;
            return FT_STATUS.FT_OK;
        }

        void Deliver(string text)
        {
            lock (rxBuffer)
            {
                rxBuffer.Append(text);
                Signal();
            }
        }

        void Signal()
        {
            if (rxEvent != null && (eventMask & FT_EVENTS.FT_EVENT_RXCHAR) != 0)
                rxEvent.Set();
        }

        // The board's console: it runs until ESC stops it at the SYS> debugger prompt (ESC always
        // goes back there), echoes what is typed and answers each line at CR. ccm enters the
        // SYS>CCM> register console, q leaves the current one. The last handle that opened the console interface gets its output.
        static class Board
        {
            enum Modes { Running, Sys, Ccm }

            static readonly object sync = new object();
            static FTDI owner;
            static Modes mode = Modes.Running;
            static readonly StringBuilder line = new StringBuilder();
            static bool silent;
            static readonly List<string> verLines = new List<string>();
            static readonly Dictionary<int, byte> registers = new Dictionary<int, byte>();
            static bool hasCcm;

            public static void Attach(FTDI handle)
            {
                lock (sync)
                {
                    owner = handle;
                    Load();
                }
            }

            public static void Detach(FTDI handle)
            {
                lock (sync)
                    if (owner == handle)
                        owner = null;
            }

            public static string FilePath()
            {
                string path = Environment.GetEnvironmentVariable("ALLEZA_BOARD");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Path.GetDirectoryName(new Uri(typeof(FTDI).Assembly.CodeBase).LocalPath), "board.txt");
                return path;
            }

            static void Load()
            {
                string path = FilePath();
                silent = false;
                hasCcm = false;
                verLines.Clear();
                registers.Clear();
                foreach (string text in File.ReadAllLines(path))
                {
                    string[] words = text.Split(new char[] { ' ' }, 2);
                    if (words[0] == "console" && words.Length > 1 && words[1].Trim() == "off")
                        silent = true;
                    else if (words[0] == "ver" && words.Length > 1)
                        verLines.Add(words[1]);
                    else if (words[0] == "ccm" && words.Length > 1)
                    {
                        string[] reg = words[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        registers[Number(reg[0])] = (byte)Number(reg[1]);
                        hasCcm = true;
                    }
                }
            }

            static int Number(string text)
            {
                if (text.StartsWith("0x"))
                    return Convert.ToInt32(text.Substring(2), 16);
                return Convert.ToInt32(text);
            }

            static void Send(string text)
            {
                if (owner != null)
                    owner.Deliver(text);
            }

            static void Prompt()
            {
                if (mode == Modes.Sys)
                    Send("SYS>");
                else if (mode == Modes.Ccm)
                    Send("SYS>CCM>");
            }

            public static void Receive(FTDI handle, byte b)
            {
                lock (sync)
                {
                    if (handle != owner || silent)
                        return;
                    if (b == 0x1B)
                    {
                        mode = Modes.Sys;
                        line.Length = 0;
                        Send("\r\n");
                        Prompt();
                    }
                    else if (mode == Modes.Running)
                        return;
                    else if (b == 0x0D)
                    {
                        Send("\r\n");
                        Execute(line.ToString().Trim());
                        line.Length = 0;
                        Prompt();
                    }
                    else if (b == 0x08 && line.Length > 0)
                    {
                        line.Length--;
                        Send("\b \b");
                    }
                    else if (b >= 0x20 && b < 0x7F)
                    {
                        line.Append((char)b);
                        Send(((char)b).ToString());
                    }
                }
            }

            static void Execute(string command)
            {
                string[] words = command.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0] == "p")
                    return;
                if (words[0] == "q")
                {
                    mode = mode == Modes.Ccm ? Modes.Sys : Modes.Running;
                    return;
                }
                if (mode == Modes.Sys && words[0] == "ver")
                {
                    foreach (string text in verLines)
                        Send(text + "\r\n");
                    return;
                }
                if (mode == Modes.Sys && words[0] == "ccm" && hasCcm)
                {
                    mode = Modes.Ccm;
                    return;
                }
                if (mode == Modes.Ccm && words[0] == "w" && words.Length == 3)
                {
                    int reg = Number(words[1]);
                    registers[reg] = (byte)Number(words[2]);
                    Row(reg);
                    return;
                }
                if (mode == Modes.Ccm && words[0] == "d" && words.Length == 3)
                {
                    int start = Number(words[1]);
                    for (int reg = start; reg < start + Number(words[2]); reg++)
                        Row(reg);
                    return;
                }
                Send("Unknown command: " + command + "\r\n");
            }

            // One register a row: address, value in decimal, hex and binary, and as a character.
            static void Row(int reg)
            {
                byte value;
                registers.TryGetValue(reg, out value);
                char c = value >= 0x20 && value < 0x7F ? (char)value : '.';
                Send(string.Format("0x{0:X2}\t=\t{1}\t0x{1:X2}\t{2}\t|\t{3}\r\n",
                    reg, value, Convert.ToString(value, 2).PadLeft(8, '0'), c));
            }
        }
    }
}
