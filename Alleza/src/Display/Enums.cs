/*
 * Defines byte-sized codes for display settings and states, such as frame rates, scan modes,
 * power, inputs, tally lamps, formats and color options. Most enums are plain lists of distinct
 * values. Several instead pack fields into one byte by bit range (ScreenAligns, TallyColors,
 * Sources, MarkerMatTypes) and carry mask members for pulling a field out with a bitwise AND.
 * Every enum except SDI_ErrorDisplayOptions is backed by byte, so a cast to byte yields the stored
 * code directly.
 */
namespace Alleza.Display
{
    public enum VideoFrameRateDividers : byte
    {
        Default = 0x00,
        Div1000 = 0x01,
        Div1001 = 0x02
    }
    public enum VideoScans : byte
    {
        Unknown = 0x00,
        Interlaced = 0x01,
        Progressive = 0x02,
        PsF = 0x03
    }
    public enum VideoCadences : byte
    {
        Normal = 0x00,
        PullDown3to2 = 0x01,
        PullDown2to1 = 0x02,
        PullUp2to3 = 0x03,
        PullUp1to2 = 0x04,
        PullUp1to3 = 0x05,
        PullUp1to4 = 0x06,
        PullUp1to5 = 0x07
    }
    /// <summary>
    /// For members such as FrameRate24 or FrameRate120 the value equals the named rate, so casting
    /// to byte gives that number, but this does not hold for every member.
    /// </summary>
    public enum VideoFrameRates : byte
    {
        Default = 0,
        FrameRate59R9 = 59,
        FrameRate60 = 60,
        FrameRate60R3 = 63,
        FrameRate50 = 50,
        FrameRate48 = 48,
        FrameRate30 = 30,
        FrameRate25 = 25,
        FrameRate24 = 24,
        FrameRate100 = 100,
        FrameRate120 = 120,
        FrameRate200 = 200,
        FrameRate240 = 240,
        /// <summary>
        /// A byte stops at 255 and cannot hold 480, so this member's value is 242, which is
        /// distinct from FrameRate240's 240; do not read it as a rate.
        /// </summary>
        FrameRate480 = 242,
        FrameRate56 = 56,
        FrameRate70 = 70,
        FrameRate72 = 72,
        FrameRate75 = 75,
        FrameRate80 = 80,
        FrameRate85 = 85,
        Unknown = 255
    }
    /// <summary>
    /// The mat type sits in the high nibble. ANDing a byte with Mask (0xf0) isolates it, for
    /// example 0x23 &amp; 0xf0 = 0x20, which is Black.
    /// </summary>
    public enum MarkerMatTypes : byte
    {
        Clear = 0x00,
        HalfTone = 0x10,
        Black = 0x20,
        Mask = 0xf0
    }
    public enum PeakingColors : byte
    {
        Off = 0x00,
        White = 0x01,
        Green = 0x02,
        Blue = 0x03,
        Red = 0x04
    }

    /// <summary>
    /// Values rise in declared order from Off (0x00) to On (0xff), so an ordering comparison
    /// between members follows that order.
    /// </summary>
    public enum PowerStates : byte
    {
        Off = 0x00,
        Initializing = 0x20,
        StandBy = 0x40,
        Sleep = 0x80,
        EcoOn = 0xF0,
        On = 0xff
    }


    public enum PictureDelayOptions : byte
    {
        Normal = 0xFF,
        Fast = 0x7f,
        Fastest = 0x00
    };
    /// <summary>
    /// Each value is the timeout in minutes, for example Hour_1 = 0x3C = 60 and Hour_2 = 0x78 =
    /// 120. AlwaysOn is zero.
    /// </summary>
    public enum PowerSavingOptions : byte
    {
        AlwaysOn = 0x00,
        Minute_2 = 0x02,
        Minute_5 = 0x05,
        Minute_10 = 0x0A,
        Minute_30 = 0x1E,
        Hour_1 = 0x3C,
        Hour_2 = 0x78
    }
    public enum Rotaries : byte
    {
        Null = 0x00,
        Rotary1 = 0x01,
        Rotary2 = 0x02,
        Rotary3 = 0x03,
        Rotary4 = 0x04,
        Rotary5 = 0x05,
        Rotary6 = 0x06,
        Rotary7 = 0x07,
        Rotary8 = 0x08,
        All = 0xFF
    }

    public enum RotaryDirection : byte
    {
        Push = 0x00,
        Left = 0x01,
        Right = 0x02
    };

    /// <summary>
    /// This is the only enum here backed by int rather than byte.
    /// </summary>
    public enum SDI_ErrorDisplayOptions : int
    {
        Off = 0x00,
        On = 0x01,
        Auto = 0x02
    };

    /// <summary>
    /// Zoom and NormalForAnalog are the only members with the high bit (0x80) set.
    /// </summary>
    public enum Scans : byte
    {
        Normal = 0x00,
        Over = 0x01,
        Full = 0x02,
        Native = 0x03,
        Zoom = 0x80,
        NormalForAnalog = 0x81
    };
    /// <summary>
    /// The horizontal choice uses bits 0 to 2 and the vertical choice uses bits 4 to 6, so one of
    /// each can be ORed together. For example, Center | Bottom = 0x42, and 0x42 &amp;
    /// VerticalAligns = 0x40 gives back Bottom.
    /// </summary>
    public enum ScreenAligns : byte
    {
        Left = 0x01,
        Center = 0x02,
        Right = 0x04,
        HorizontalAligns = 0x07,
        Top = 0x10,
        Middle = 0x20,
        Bottom = 0x40,
        VerticalAligns = 0x70
    };
    /// <summary>
    /// A video source uses the low nibble and an audio source uses the high nibble, so both fit in
    /// one byte, for example VideoSource3 | AudioSource2 = 0x12. VideoSource1 and AudioSource1 are
    /// both 0x00, so Enum.ToString on zero may return either name.
    /// </summary>
    public enum Sources : byte
    {
        VideoSource1 = 0x00,
        VideoSource2 = 0x01,
        VideoSource3 = 0x02,
        VideoSource4 = 0x03,
        VideoSource5 = 0x04,
        VideoSource6 = 0x05,
        VideoSource7 = 0x06,
        VideoSource8 = 0x07,
        VideoSource9 = 0x08,
        VideoSource10 = 0x09,
        VideoSource11 = 0x0A,
        VideoSource12 = 0x0B,
        VideoSource13 = 0x0C,
        VideoSource14 = 0x0D,
        VideoSource15 = 0x0E,
        VideoSource16 = 0x0F,
        AudioSource1 = 0x00,
        AudioSource2 = 0x10,
        AudioSource3 = 0x20,
        AudioSource4 = 0x30,
        AudioSource5 = 0x40,
        AudioSource6 = 0x50,
        AudioSource7 = 0x60,
        AudioSource8 = 0x70,
        AudioSource9 = 0x80,
        AudioSource10 = 0x90,
        AudioSource11 = 0xA0,
        AudioSource12 = 0xB0,
        AudioSource13 = 0xC0,
        AudioSource14 = 0xD0,
        AudioSource15 = 0xE0,
        AudioSource16 = 0xF0
    };
    public enum TimeCodeOptions : byte
    {
        Off = 0x00,
        LTC = 0x01,
        VITC1 = 0x02,
        VITC2 = 0x03
    };
    public enum Utilities : byte
    {
        WFM = 0x00,
        VectorScope = 0x01,
        APM = 0x02,
        ALM = 0x03,
        APL = 0x04,
        ASA = 0x05,
        Histogram = 0x06
    };

    public enum UserRotaryModes : byte
    {
        Empty = 0x00,
        Bright = 0x01,
        Contrast = 0x02,
        Chroma = 0x03,
        Sharpness = 0x04,
        Volume = 0x05,
        Peaking = 0x06
    };
    /// <summary>
    /// Codes 0x00 to 0x0F fill a four-bit range, with unnamed slots listed as Reserved. Unknown
    /// (0xFF) lies outside that range.
    /// </summary>
    public enum SamplingStructures : byte
    {
        YCbCr422 = 0x00,
        YCbCr444 = 0x01,
        GBR444 = 0x02,
        S420 = 0x03,
        YCbCrA4224 = 0x04,
        YCbCrA4444 = 0x05,
        GBRA4444 = 0x06,
        Reserved7 = 0x07,
        YCbCrD4224 = 0x08,
        YCbCrD4444 = 0x09,
        GBRD4444 = 0x0A,
        ReservedB = 0x0B,
        ReservedC = 0x0C,
        ReservedD = 0x0D,
        ReservedE = 0x0E,
        ReservedF = 0x0F,
        Unknown = 0xFF
    };
    public enum StereoscopicModes : byte
    {
        Off = 0x00,
        LeftEye = 0x01,
        RightEye = 0x02,
        Blending = 0x03,
        LuminanceDifference = 0x04,
        ChromaDifference = 0x05
    };
    /// <summary>
    /// Right-side lamps use bits 0 to 2 and left-side lamps use the same pattern shifted left by
    /// three. For example, LeftAmber = RightAmber &lt;&lt; 3 = 0x18. A two-sided color is the OR of
    /// both sides, and All (0x3f) sets all six bits.
    /// </summary>
    public enum TallyColors : byte
    {
        Off = 0x00,
        RightRed = 0x01,
        RightGreen = 0x02,
        RightBlue = 0x04,
        RightAmber = 0x03,  // Red + Green
        RightMagenta = 0x05,    // Red + Blue
        LeftRed = 0x08,
        LeftGreen = 0x10,
        LeftBlue = 0x20,
        LeftAmber = 0x18,
        LeftMagenta = 0x28,
        Red = 0x09,         // RightRed + LeftRed
        Green = 0x12,       // RightGreen + LeftGreen
        Blue = 0x24,        // RightBlue + LeftBlue
        Amber = 0x1b,       // RightAmber + LeftAmber
        Magenta = 0x2d,     // RightMagenta + LeftMagenta
        All = 0x3f          // Red + Green + Blue
    };
    /// <summary>
    /// Codes run without gaps from 0x00 to 0x35.
    /// </summary>
    public enum VideoFormatBases : byte
    {
        Default = 0x00,
        Unknown = 0x01,
        NOSYNC = 0x02,
        Unsupported = 0x03,
        NTSC = 0x04,
        PAL = 0x05,
        SD480 = 0x06,
        SD480Wide = 0x07,
        SD575 = 0x08,
        SD575Wide = 0x09,
        ED480 = 0x0A,
        ED576 = 0x0B,
        HD720 = 0x0C,
        HD_960x1080 = 0x0D,
        HD1080 = 0x0E,
        HD540P = 0x0F,
        HD_480x270 = 0x10,
        QHD_960x540 = 0x11,
        DIGITALCINEMA2K = 0x12,
        DIGITALCINEMA4K = 0x13,
        DIGITALCINEMA8K = 0x14,


        QVGA_320x240 = 0X15,
        WQVGA_480x272 = 0x16,
        VGA_640x480 = 0x17,
        WVGA_800x480 = 0x18,
        WVGA_848x480 = 0x19,
        WVGA_854x480 = 0x1A,
        SVGA_800x600 = 0x1B,
        WSVGA_1024x600 = 0x1C,
        XGA_1024x768 = 0x1D,
        XGAplus_1152x864 = 0x1E,
        WXGA_1280x768 = 0x1F,
        WXGA_1280x800 = 0x20,
        WXGA_1366x768 = 0x21,
        WXGAplus_1440x900 = 0x22,
        SXGA_1280x1024 = 0x23,
        WSXGA_1440x900 = 0x24,
        SXGAplus_1400x1050 = 0x25,
        WSXGAplus_1680x1050 = 0x26,
        UXGA_1600x1200 = 0x27,
        WUXGA_1920x1200 = 0x28,
        QXGA_2048x1536 = 0x29,
        WQXGA_2560x1600 = 0x2A,
        QSXGA_2560x2048 = 0x2B,
        WQSXGA_3200x2048 = 0x2C,
        QUXGA_3200x2400 = 0x2D,
        WUQXGA_3840x2400 = 0x2E,

        XGA_512x768    = 0x2F,
        SXGA_640x1024  = 0x30,
        WXGA_640x768   = 0x31,
        UXGA_800x1200  = 0x32,
        WUXGA_960x1200 = 0x33,
        SD480_VESA     = 0x34,

        DC2048 = 0x35,
    };
    public enum WFMRGBParade : byte
    {
        White = 0x00,
        Parade = 0x01
    };
    /// <summary>
    /// Apart from Default, False_Color and USER, the codes are plain numbers such as D65_CIE = 65
    /// rather than bit flags. USER takes the top byte value, 255.
    /// </summary>
    public enum WhitePoints : byte
    {
        Default = 0x00,
        False_Color = 0x01,
        IlluminantA = 31,
        IlluminantB = 49,
        IlluminantC = 68,
        D50_CIE = 50,
        D55_CIE = 55,
        D65_CIE = 65,
        D75_CIE = 75,
        D93_JAPAN = 93,
        USER = 255
    };
}
