using System;
using System.Runtime.InteropServices;

namespace Alleza.Nup
{
    public class Target
    {
        public string FlashLoader;

        public string name;
        public string core;
        public string Endian;
        public string Working_Area;
        public string Sizeof_Working_Area;
    }

    public class Flash
    {
        public string Name;
        public string Bank;
        public string FlashLoader;
        public string Base;
        public string Size;
        public string ChipWidth;
        public string BusWidth;
    }

    /// <summary>
    /// The field order and the one-byte bool marshalling must match the native tap layout exactly,
    /// or every field after a mismatch is read from the wrong offset.
    /// </summary>
    public struct jtag_tap
    {
        public IntPtr chip;     // "NS8050U4";
        public IntPtr tapname;  // "cprj";
        public IntPtr dotted_name;      // "NS8050U4.cprj";
        public int abs_chain_position;  // 0;
        [MarshalAs(UnmanagedType.U1)]
        public bool disabled_after_reset;      // 0;
        [MarshalAs(UnmanagedType.U1)]
        public bool enabled;      // 0;
        public int ir_length;       // 5;
        public uint ir_capture_value; // 1;
        public IntPtr expected; // 0;
        public uint ir_capture_mask; // 0;
        public IntPtr expected_mask; // 0;
        public uint idcode; // 0;
        [MarshalAs(UnmanagedType.U1)]
        public bool hasidcode; // false;
        public IntPtr expected_ids; // 0x31f5a630;
        public byte expected_ids_cnt; // 1;
        [MarshalAs(UnmanagedType.U1)]
        public bool ignore_version; // false;
        public IntPtr cur_instr; // 0x00000000
        public int bypass; // 0;
        public IntPtr event_action; // 0x00000000
        public IntPtr next_tap; // 0x00000000

        public string GetID()
        {
            // Reads the first 4-byte ID at expected_ids. A null pointer means no expected ID is
            // configured and gives zero.
            uint idValue = expected_ids == IntPtr.Zero ? 0u : (uint)Marshal.ReadInt32(expected_ids);
            return String.Format("0x{0, 8:X8}", idValue);
        }

        public string GetDottedName()
        {
            // A null name pointer gives null. The caller's string concatenation then treats it as
            // empty.
            if (dotted_name != IntPtr.Zero)
            {
                return Marshal.PtrToStringAnsi(dotted_name);
            }

            return null;
        }

        public string GetIrLengthStr()
        {
            return String.Format("{0:D}", ir_length);
        }

        public String GetJtagTapInfoStr()
        {
            return GetDottedName() + " " + GetID() + " " + GetIrLengthStr();
        }

        /// <summary>
        /// At the end of the chain this returns a copy of the same tap, so a walk must stop when
        /// next_tap is zero rather than wait for a different result.
        /// </summary>
        public jtag_tap GetNextTap()
        {
            if (next_tap.ToInt64() == 0)
                return this;

            return (jtag_tap)Marshal.PtrToStructure(next_tap, typeof(jtag_tap));
        }

        public static jtag_tap ptrTojtag_tap(IntPtr ptr)
        {
            return (jtag_tap)Marshal.PtrToStructure(ptr, typeof(jtag_tap));
        }
    }
}
