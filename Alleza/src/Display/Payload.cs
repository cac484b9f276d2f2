/*
 * Decodes four payload bytes into video properties. ToVideoFormat combines Byte1 (format family)
 * with Byte2 (scan bits and a rate code). For SD, when IspayloadAsepect is set, it also uses an
 * aspect bit from Byte3. InputSDILevel reads Byte1 alone, SamplingStructure reads the low nibble
 * of Byte3 and VideoBITDepth reads the low two bits of Byte4. MappingStructure joins a
 * caller-supplied VideoFormat with the sampling and depth decoded here. Every getter recomputes
 * from the public fields, so changing a byte changes later results with no reset step.
 */
namespace Alleza.Display
{
    public class Payload
    {
        /// <summary>
        /// Byte1 selects format family and SDI level. Byte2 holds scan bits (7-6) and a rate code
        /// (low nibble). Byte3 holds an aspect bit (7) and a sampling code (low nibble). Byte4
        /// holds the bit depth in its low two bits.
        /// </summary>
        public byte Byte1;
        public byte Byte2;
        public byte Byte3;
        public byte Byte4;
        /// <summary>
        /// When true, SD payloads (Byte1 0x81) choose wide or narrow variants from AspectRatio;
        /// when false they get the narrow SD575 or SD480.
        /// </summary>
        public bool IspayloadAsepect = false;

        /// <summary>
        /// All-zero bytes decode as Unknown SDI level and frame rate, but as Interlaced scan,
        /// YCbCr422 sampling and 8-bit depth, since zero is a valid code for those fields.
        /// </summary>
        public Payload()
        { }

        public Payload(byte byte1, byte byte2, byte byte3, byte byte4)
        {
            Byte1 = byte1;
            Byte2 = byte2;
            Byte3 = byte3;
            Byte4 = byte4;
        }

        public VideoFormat ToVideoFormat
        {
            get
            {
                VideoFormat vf = new VideoFormat();
                if (vf.FormatBase != VideoFormatBases.HD540P)
                    switch (Byte1)
                    {
                        // SD family: the low nibble of Byte2 picks 575 lines (code 5) or 480 lines
                        // (code 6); any other nibble leaves FormatBase as the new VideoFormat set
                        // it.
                        case 0x81:  // 129
                            switch (Byte2 & 0xF)
                            {
                                case 5:
                                    if (IspayloadAsepect)
                                        vf.FormatBase = AspectRatio == AspectRatios.AR_4_3 ? VideoFormatBases.SD575 : VideoFormatBases.SD575Wide;
                                    else
                                        vf.FormatBase = VideoFormatBases.SD575;
                                    break;
                                case 6:
                                    if (IspayloadAsepect)
                                        vf.FormatBase = AspectRatio == AspectRatios.AR_4_3 ? VideoFormatBases.SD480 : VideoFormatBases.SD480Wide;
                                    else
                                        vf.FormatBase = VideoFormatBases.SD480;
                                    break;
                            }
                            break;
                        // 0x84/0x88 give 720 lines and 0x85/0x89 give 1080 lines, so each format
                        // base is shared by the HD and 3G-A levels that InputSDILevel reports;
                        // 0x8A to 0x8D fall to NOSYNC here.
                        case 0x84: case 0x88: // 132, 136
                            vf.FormatBase = VideoFormatBases.HD720;
                            break;
                        case 0x85: case 0x89: // 133, 137
                            vf.FormatBase = VideoFormatBases.HD1080;
                            break;
                        default:
                            vf.FormatBase = VideoFormatBases.NOSYNC;
                            break;
                    }
                // Scan is set before the rate switch because several rate codes read it; codes 9,
                // 10 and 11 then overwrite it with Progressive.
                vf.Scan = Scan;
                // Example: Byte2 = 0x45 has scan bits 01 and rate code 5, and since 5 is not below
                // 5 Scan returns Interlaced, giving FrameRate50. Byte2 = 0xC5 gives Progressive
                // and FrameRate25.
                switch (Byte2 & 0xF)
                {
                    case 2: case 3:
                        // PsF and Unknown scans also take the non-progressive value here, so they
                        // report 48.
                        vf.FrameRate = vf.Scan != VideoScans.Progressive ? VideoFrameRates.FrameRate48 : VideoFrameRates.FrameRate24;
                        break;
                    case 5:
                        vf.FrameRate = vf.Scan != VideoScans.Progressive
                            ? VideoFrameRates.FrameRate50 : VideoFrameRates.FrameRate25;
                        break;
                    case 9:
                        vf.Scan = VideoScans.Progressive;
                        vf.FrameRate = VideoFrameRates.FrameRate50;
                        break;
                    case 6: case 7:
                        // The test is the reverse of the cases above: progressive gives 30 and
                        // every other scan gives 60.
                        vf.FrameRate = vf.Scan == VideoScans.Progressive ? VideoFrameRates.FrameRate30 : VideoFrameRates.FrameRate60;
                        break;
                    case 10: case 11:
                        vf.Scan = VideoScans.Progressive;
                        vf.FrameRate = VideoFrameRates.FrameRate60;
                        break;
                    default:
                        vf.FrameRate = VideoFrameRates.Unknown;
                        break;
                }

                return vf;
            }
        }

        public InputSDILevels InputSDILevel
        {
            get
            {
                // 3G-B spans four Byte1 codes, none of which ToVideoFormat maps to a format base.
                switch (Byte1)
                {
                    case 0x81:
                        return InputSDILevels.SD;
                    case 0x84: case 0x85:
                        return InputSDILevels.HD;
                    case 0x88: case 0x89:
                        return InputSDILevels._3GA;
                    case 0x8A:
                    case 0x8B:
                    case 0x8C:
                    case 0x8D:
                        return InputSDILevels._3GB;
                    default:
                        return InputSDILevels.Unknown;
                }
            }
        }

        VideoScans Scan
        {
            get
            {
                // Bits 7 and 6 of Byte2 select the scan; the value 2 has no meaning here and
                // returns Unknown.
                switch ((Byte2 & 0xC0) >> 6)
                {
                    case 0:
                        return VideoScans.Interlaced;
                    case 1:
                        // With bits 01, rate codes below 5 (such as the 24/48 codes 2 and 3) mean
                        // PsF, and higher codes mean interlaced.
                        return (Byte2 & 0xF) < 5 ? VideoScans.PsF : VideoScans.Interlaced;
                    case 3:
                        return VideoScans.Progressive;
                    default:
                        return VideoScans.Unknown;
                }
            }
        }

        AspectRatios AspectRatio
        {
            get
            {
                switch (Byte1)
                {
                    case 0x81:
                        // Only SD payloads carry an aspect flag, in bit 7 of Byte3: clear means
                        // 4:3 and set means 16:9. All other Byte1 values report 16:9.
                        return (Byte3 & 0x80) != 0x80 ? AspectRatios.AR_4_3 : AspectRatios.AR_16_9;
                    default:
                        return AspectRatios.AR_16_9;
                }
            }
        }

        public SamplingStructures SamplingStructure
        {
            get
            {
                VideoFormat vf = ToVideoFormat;

                // The low nibble of Byte3 selects the sampling. Codes 7 and 11 to 14 are Unknown,
                // and 15 is treated like 1.
                switch (Byte3 & 0xF)
                {
                    case 0:
                        vf.ColorMatrix = ColorMatrixes.BT709;
                        return SamplingStructures.YCbCr422;
                    case 1:
                    case 0xF:
                        vf.ColorMatrix = ColorMatrixes.BT709;
                        return SamplingStructures.YCbCr444;
                    case 2:
                        vf.ColorMatrix = ColorMatrixes.RGB;
                        return SamplingStructures.GBR444;
                    case 3:
                        return SamplingStructures.S420;
                    case 4:
                        vf.ColorMatrix = ColorMatrixes.BT709;
                        return SamplingStructures.YCbCrA4224;
                    case 5:
                        vf.ColorMatrix = ColorMatrixes.BT709;
                        return SamplingStructures.YCbCrA4444;
                    case 6:
                        vf.ColorMatrix = ColorMatrixes.RGB;
                        return SamplingStructures.GBRA4444;
                    case 8:
                        vf.ColorMatrix = ColorMatrixes.BT709;
                        return SamplingStructures.YCbCrD4224;
                    case 9:
                        vf.ColorMatrix = ColorMatrixes.BT709;
                        return SamplingStructures.YCbCrD4444;
                    case 10:
                        vf.ColorMatrix = ColorMatrixes.RGB;
                        return SamplingStructures.GBRD4444;
                    default:
                        vf.ColorMatrix = ColorMatrixes.BT709;
                        return SamplingStructures.Unknown;
                }
            }
        }

        public BitDepths VideoBITDepth
        {
            get
            {
                // Only the low two bits of Byte4 count, and the value 3 gives Unknown.
                switch (Byte4 & 3)
                {
                    case 0:
                        return BitDepths._8Bit;
                    case 1:
                        return BitDepths._10Bit;
                    case 2:
                        return BitDepths._12Bit;
                    default:
                        return BitDepths.Unknown;
                }
            }
        }

        /// <summary>
        /// The format base comes from the argument, while sampling and depth come from this
        /// payload's own bytes, so the result mixes both sources. Any depth other than 10-bit,
        /// including 12-bit and Unknown, takes the non-10-bit branch.
        /// </summary>
        public MappingStructures MappingStructure(VideoFormat vf)
        {
            // A null format yields Unknown rather than throwing.
            if (vf == null) return MappingStructures.Unknown;
            switch (vf.FormatBase)
            {
                case VideoFormatBases.HD1080:
                case VideoFormatBases.DC2048:
                    // Example: a Byte3 nibble of 0 with Byte4 bits 1 gives YCbCr422 at 10 bits, so
                    // 1080 returns Structure1; at 8 bits it would return Structure4. Sampling
                    // codes S420 and the D variants return Unknown.
                    switch (SamplingStructure)
                    {
                        case SamplingStructures.YCbCr422:
                            return VideoBITDepth != BitDepths._10Bit ? MappingStructures.Structure4 : MappingStructures.Structure1;
                        case SamplingStructures.YCbCr444:
                        case SamplingStructures.GBR444:
                        case SamplingStructures.YCbCrA4444:
                        case SamplingStructures.GBRA4444:
                            return VideoBITDepth != BitDepths._10Bit ? MappingStructures.Structure3 : MappingStructures.Structure2;
                        default:
                            return MappingStructures.Unknown;
                    }
                case VideoFormatBases.HD720:
                    switch (SamplingStructure)
                    {
                        case SamplingStructures.YCbCr422:
                            // Unlike 1080, 10-bit 4:2:2 has no 720 mapping here and returns
                            // Unknown.
                            return VideoBITDepth != BitDepths._10Bit ? MappingStructures.Structure4 : MappingStructures.Unknown;
                        case SamplingStructures.YCbCr444:
                        case SamplingStructures.GBR444:
                        case SamplingStructures.YCbCrA4444:
                        case SamplingStructures.GBRA4444:
                            return VideoBITDepth != BitDepths._10Bit ? MappingStructures.Structure3 : MappingStructures.Structure2;
                        default:
                            return MappingStructures.Unknown;
                    }
            }
            // Every format base other than HD1080, DC2048 and HD720 falls out of the switch to
            // this line.
            return MappingStructures.Unknown;
        }
    }
}
