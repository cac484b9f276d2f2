/*
 * Byte-backed enums that name display and analyzer settings such as column and layout modes,
 * aspect ratios and markers, audio channel and meter options, color matrices, spaces and channels,
 * gamma, keys, input types and marker styles. Each enum uses byte as its underlying type, so every
 * value fits in one byte. Some enums are plain code lists. Others pack two fields into separate
 * nibbles or combine flag bits with OR, so a value may be a combination rather than a single
 * member. Several enums also give two names to one value.
 */
using System;

namespace Alleza.Display
{
    /// <summary>
    /// Every code lives in the upper nibble and steps by 0x10, leaving the lower nibble zero.
    /// </summary>
    public enum ALM_Columns : byte
    {
        Off = 0x00,
        SingleColumn = 0x10,
        DualColumns = 0x20,
        CompactSingleColumn = 0x30,
        QuadColumns = 0x40,
        VerticalColumns = 0x60
    }
    public enum Anaglyphs : byte
    {
        Off = 0x00,
        Color = 0x01,
        HalfColor = 0x02,
        Optimized = 0x03,
        Gray = 0x04,
    }
    /// <summary>
    /// Codes do not follow declaration order: LayoutALM8 is 0x08 while LayoutALM16 is 0x05. Match
    /// layouts by member, not by numeric ordering.
    /// </summary>
    public enum AnalyzerLayouts : byte
    {
        Normal = 0x00,
        LayoutWFM = 0x01,
        LayoutWAV = 0x02,
        LayoutDECK = 0x03,
        LayoutVS = 0x04,
        LayoutALM8 = 0x08,
        LayoutALM16 = 0x05,
        LayoutQUAD = 0x06,
        LayoutQUAD2 = 0x07,
    }
    public enum AnalyzerPositions : byte
    {
        LeftTop = 0x00,
        LeftBottom = 0x01,
        RightTop = 0x02,
        RightBottom = 0x03
    }
    public enum AnalyzerSizes : byte
    {
        Small = 0x00,
        Medium = 0x01,
        Large = 0x02,
        Full = 0x03,
    }
    /// <summary>
    /// Members are bit flags, and the combined members are ORs of them. For example,
    /// AR_4_3_AND_185_1 is 0x01 | 0x04 = 0x05, and AR_16_9_AND_4_3 is 0x02 | 0x01 = 0x03. Other
    /// combinations, such as 0x06, have no name.
    /// </summary>
    public enum AspectMarkerTypes : byte
    {
        Off = 0x00,
        AR_4_3 = 0x01,
        AR_16_9 = 0x02,
        AR_185_1 = 0x04,
        AR_235_1 = 0x08,
        AR_13_9 = 0x10,
        AR_14_9 = 0x20,
        AR_4_3_AND_185_1 = 0x05,
        AR_4_3_AND_235_1 = 0x09,
        AR_16_9_AND_4_3 = 0x03
    }
    /// <summary>
    /// Codes other than Default are the width-to-height ratio times 100, truncated. For example,
    /// 16:9 = 1.777… gives 177 = 0xB1, and 2.35:1 gives 235 = 0xEB.
    /// </summary>
    public enum AspectRatios : byte
    {
        Default = 0x00,
        AR_5_4 = 0x7d,// 125
        AR_4_3 = 0x85,// 133
        AR_4_3_NTSC = 0x87,// 135
        AR_3_2 = 0x96,// 150
        AR_16_10 = 0xA0,// 160
        AR_5_3 = 0xA6,// 166
        AR_16_9 = 0xB1,// 177
        AR_17_9 = 0xBC,// 188
        AR_185_1 = 0xB9,// 185
        AR_235_1 = 0xEB,// 235
        AR_4_235 = 0xAA, // 170
        Payload = 0xAB,
    }
    /// <summary>
    /// Two 4-bit fields: left channel n is n−1 in the low nibble, and right channel n is (n−1)
    /// shifted into the high nibble. Combine them with OR, so LeftChannel3 | RightChannel5 = 0x02 |
    /// 0x40 = 0x42.
    /// </summary>
    public enum AudioChannels : byte
    {
        LeftChannel1 = 0x00,
        LeftChannel2 = 0x01,
        LeftChannel3 = 0x02,
        LeftChannel4 = 0x03,
        LeftChannel5 = 0x04,
        LeftChannel6 = 0x05,
        LeftChannel7 = 0x06,
        LeftChannel8 = 0x07,
        LeftChannel9 = 0x08,
        LeftChannel10 = 0x09,
        LeftChannel11 = 0x0a,
        LeftChannel12 = 0x0b,
        LeftChannel13 = 0x0c,
        LeftChannel14 = 0x0d,
        LeftChannel15 = 0x0e,
        LeftChannel16 = 0x0f,

        /// <summary>
        /// LeftAll shares 0x0f with LeftChannel16, so a stored 0x0f cannot tell them apart, and
        /// Enum.ToString may return either name.
        /// </summary>
        LeftAll = 0x0f,

        /// <summary>
        /// Channel 1 is zero in either nibble, so RightChannel1 equals LeftChannel1 (0x00), and a
        /// zero byte means channel 1 on both sides.
        /// </summary>
        RightChannel1 = 0x00,
        RightChannel2 = 0x10,
        RightChannel3 = 0x20,
        RightChannel4 = 0x30,
        RightChannel5 = 0x40,
        RightChannel6 = 0x50,
        RightChannel7 = 0x60,
        RightChannel8 = 0x70,
        RightChannel9 = 0x80,
        RightChannel10 = 0x90,
        RightChannel11 = 0xa0,
        RightChannel12 = 0xb0,
        RightChannel13 = 0xc0,
        RightChannel14 = 0xd0,
        RightChannel15 = 0xe0,
        RightChannel16 = 0xf0,

        RightAll = 0xf0
    }
    public enum AudioMeterDecay : byte
    {
        Standard = 0x00,
        Slow_1 = 0x01,
        Slow_2 = 0x03,
    }
    /// <summary>
    /// Speeds are coded in the upper nibble in steps of 0x10, from 0x00 for 4 s to 0x50 for 300 s.
    /// </summary>
    public enum AudioPeakLogSpeeds : byte
    {
        _4s = 0x00,
        _8s = 0x10,
        _20s = 0x20,
        _60s = 0x30,
        _120s = 0x40,
        _300s = 0x50,
    }
    public enum AudioPhaseMonitorDelay : byte
    {
        F1 = 0x00,
        F4 = 0x01,
        F8 = 0x02,
        F16 = 0x03,
    }
    public enum AudioPhaseMonitorGain : byte
    {
        Off = 0x00,
        ONx1 = 0x01,
        ONx2 = 0x02,
        ONx4 = 0x03,
        ONx8 = 0x04,
    }
    public enum AudioSpectrumAnalyzerDecay : byte
    {
        Slow = 0x00,
        Medium = 0x01,
        Fast = 0x02,
        VeryFast = 0x03,
    }
    /// <summary>
    /// Each code equals its bit count, so 0x0a is 10. Unknown sits at 0xff, outside that scheme.
    /// </summary>
    public enum BitDepths : byte
    {
        _8Bit = 0x08,
        _10Bit = 0x0a,
        _12Bit = 0x0c,
        Unknown = 0xff
    }
    /// <summary>
    /// Bit 0x02 selects luma and bit 0x04 selects chroma, so LumaChromaGuide is 0x02 | 0x04.
    /// </summary>
    public enum ClipGuideModes : byte
    {
        LumaGuide = 0x02,
        LumaGuideOnMono = 0x0A,// = 0x8+0x2
        ChromaGuide = 0x04,
        ChromaGuideOnMono = 0x0C,// = 0x8+0x4
        LumaChromaGuide = 0x06,
        LumaChromaGuideOnMono = 0x0E,// = 0x8+0x6
        Mono = 0x08
    }
    /// <summary>
    /// 0x01 is a flag bit, and red, green and blue take bits 0x02, 0x04 and 0x08. Each OfMono
    /// member is its color bit | 0x01. RGB = 0x0E holds all three color bits, and Mono = 0x0F adds
    /// the flag.
    /// </summary>
    public enum ColorChannel : byte
    {
        MonoFlag = 0x01,
        Red = 0x02,
        RedOfMono = 0x03,
        Green = 0x04,
        GreenOfMono = 0x05,
        Blue = 0x08,
        BlueOfMono = 0x09,
        RGB = 0x0E,
        Mono = 0x0F
    }
    /// <summary>
    /// Full-range entries sit from 0x80 up, with the high bit set; every other entry is below 0x80.
    /// </summary>
    public enum ColorMatrixes : byte
    {
        Default = 0x00,
        RGB = 0x01,
        modRGB = 0x02,
        BT601 = 0x3D, //	ITU-R BT.601
        xvYCC601 = 0x3E, //	xvYCC601
        BT709 = 0x4F, //	ITU-R BT.709-4
        xvYCC709 = 0x50, //	xvYCC709
        YOnly = 0x7F, //	YCbCr, Y only
        FullRGB = 0x80, //	Full Range RGB
        FullBT601 = 0x81, //	Full Range ITU-R BT.601
        FullBT709 = 0x82 //	Full Range ITU-R BT.709-4
    }
    public enum ColorSpaces : byte
    {
        Default = 0x00,
        RGB = 0x01,// (s)RGB - D65; gamma = 2.2 (s)RGB = IEC 61966-2-1 (= sRGB, sYCC)
        AdobeRGB = 0x02,
        SMPTE_C = 0x03,// SMPTE-C/EBU
        BT709 = 0x04,
        xvYCC601 = 0x05,
        xvYCC709 = 0x06,
        NTSC1953 = 0x80,
        EBU = 0x81,
        BETA = 0x82,
        Unknown = 0xFF
    }
    public enum Directions : byte
    {
        NormalScan = 0x00,
        ReverseScan = 0x01,
        ClockWise = 0x02,
        CounterClockWise = 0x03
    }
    public enum FanControls : byte
    {
        Off = 0x00,
        Auto = 0x01,
        Max = 0x02
    }
    public enum FormatDisplayOptions : byte
    {
        Off = 0x00,
        On = 0x01,
        Auto = 0x02
    }
    /// <summary>
    /// Each code is the gamma times 10, so Gamma2R2 = 0x16 = 22 means 2.2. Codes run from 1.0
    /// (0x0A) to 3.0 (0x1E) in steps of 0.1.
    /// </summary>
    public enum Gammas : byte
    {
        Gamma1R0 = 0x0A,
        Gamma1R1 = 0x0B,
        Gamma1R2 = 0x0C,
        Gamma1R3 = 0x0D,
        Gamma1R4 = 0x0E,
        Gamma1R5 = 0x0F,
        Gamma1R6 = 0x10,
        Gamma1R7 = 0x11,
        Gamma1R8 = 0x12,
        Gamma1R9 = 0x13,
        Gamma2R0 = 0x14,
        Gamma2R1 = 0x15,
        Gamma2R2 = 0x16,
        Gamma2R3 = 0x17,
        Gamma2R4 = 0x18,
        Gamma2R5 = 0x19,
        Gamma2R6 = 0x1A,
        Gamma2R7 = 0x1B,
        Gamma2R8 = 0x1C,
        Gamma2R9 = 0x1D,
        Gamma3R0 = 0x1E,
    }

    public enum HdmioutLEDStatus : byte
    {
        OFF = 0x00,
        Green = 0x01,
        Red = 0x02,
        Green_Red = 0x03
    }

    public enum InputSDILevels : byte
    {
        SD = 0x00,
        HD = 0x01,
        _3GA = 0x02,
        _3GB = 0x03,
        UnknownHD = 0x04,
        UnknownSD = 0x05,
        Unknown3G = 0x06,
        Unknown = 0x07
    }
    public enum InputTypes : byte
    {
        SDI = 0x00,
        CVBS = 0x01,
        YC = 0x02,
        COMP = 0x03,
        HDMI = 0x04,
        DVI = 0x05,
        DVI_A = 0x06,
        HD15 = 0x07,
        OPTION = 0x08,
    }
    /// <summary>
    /// The codes match Windows virtual-key codes. Enter is 0x0D, the arrows are 0x25–0x28, and
    /// Key1–Key24 (0x70–0x87) are F1–F24.
    /// </summary>
    public enum Keys : byte
    {
        Null = 0x00,
        Enter = 0x0d,
        Left = 0x25,
        Up = 0x26,
        Right = 0x27,
        Down = 0x28,
        Key1 = 0x70,
        Key2 = 0x71,
        Key3 = 0x72,
        Key4 = 0x73,
        Key5 = 0x74,
        Key6 = 0x75,
        Key7 = 0x76,
        Key8 = 0x77,
        Key9 = 0x78,
        Key10 = 0x79,
        Key11 = 0x7a,
        Key12 = 0x7b,
        Key13 = 0x7c,
        Key14 = 0x7d,
        Key15 = 0x7e,
        Key16 = 0x7f,
        Key17 = 0x80,
        Key18 = 0x81,
        Key19 = 0x82,
        Key20 = 0x83,
        Key21 = 0x84,
        Key22 = 0x85,
        Key23 = 0x86,
        Key24 = 0x87,
        All = 0xff
    }

    public enum MappingStructures : byte
    {
        Structure1 = 0x00,
        Structure2 = 0x01,
        Structure3 = 0x02,
        Structure4 = 0x03,

        /// <summary>
        /// The structure is unknown
        /// </summary>
        Unknown = 0x04
    }
    public enum MarkerCrossHatchSizes : byte
    {
        Off = 0x00,
        Small = 0x01,
        Medium = 0x02,
        Large = 0x03,
        G_Marker = 0x04,
    }
    public enum MarkerLineTypes : byte
    {
        Gray = 0x00,
        HalfTone = 0x01,
        White = 0x02,
        Invert = 0x03,
        Mask = 0x0f,
    }
}
