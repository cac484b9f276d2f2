/*
 * Models a video signal format: a base format, frame rate, frame-rate divider, scan type, cadence,
 * aspect ratio, color matrix, and a set of horizontal and vertical raster timings. Assigning
 * FormatBase fills in default aspect ratio, divider, color matrix and sometimes a frame rate, then
 * recomputes the timings, which also depend on the current FrameRate and Scan. DetectByVTotal
 * builds a format from a measured vertical rate and line total, and DetectBy refines that guess
 * with a data-enable width and a line count. ToString renders a short label such as "1080P/60".
 * Equality and hashing compare all descriptive fields, except that any two NOSYNC formats are
 * equal and any two Unknown formats are equal.
 */
using System;

namespace Alleza.Display
{
    /// <summary>
    /// Mutable value-like type: every property can be changed after construction, and equality
    /// compares the current field values.
    /// </summary>
    public class VideoFormat
    {
        /// <summary>
        /// Backing field for FormatBase; it is written without running the setter only by its
        /// initializer, so a default-constructed instance starts as Unknown with no derived
        /// defaults applied.
        /// </summary>
        protected VideoFormatBases _videoFormatBase = VideoFormatBases.Unknown;

        public virtual VideoFormatBases FormatBase
        {
            get { return _videoFormatBase; }
            // The order matters: the field is stored first because CalculateTimings switches on
            // FormatBase, and the color matrix and derived fields are set before timings are
            // recalculated.
            set
            {
                _videoFormatBase = value;

                // Sets aspect ratio, divider and, for the 60 and 50 families, a frame rate; base
                // formats not listed here keep their previous aspect ratio, divider and frame
                // rate.
                switch (value)
                {
                    case VideoFormatBases.SD480Wide:
                    case VideoFormatBases.SD575Wide:
                    case VideoFormatBases.HD720:
                    case VideoFormatBases.HD_960x1080:
                    case VideoFormatBases.HD1080:
                    case VideoFormatBases.HD540P:
                        this._aspectRatio = AspectRatios.AR_16_9;
                        this._videoFrameRateDivider = VideoFrameRateDividers.Div1000;
                        break;
                    // These formats force FrameRate60 with the 1001 divider, replacing any rate
                    // set earlier; a caller that wants another rate must set FrameRate after
                    // FormatBase.
                    case VideoFormatBases.NTSC:
                    case VideoFormatBases.SD480:
                    case VideoFormatBases.SD480_VESA:
                        this._aspectRatio = AspectRatios.AR_4_3;
                        this._videoFrameRateDivider = VideoFrameRateDividers.Div1001;
                        this._videoFrameRate = VideoFrameRates.FrameRate60;
                        break;
                    case VideoFormatBases.PAL:
                    case VideoFormatBases.SD575:
                        this._aspectRatio = AspectRatios.AR_4_3;
                        this._videoFrameRateDivider = VideoFrameRateDividers.Div1000;
                        this._videoFrameRate = VideoFrameRates.FrameRate50;
                        break;
                    // The VESA computer formats only get a 4:3 aspect ratio here; their frame rate
                    // and divider are left as they were.
                    case VideoFormatBases.VGA_640x480:
                    case VideoFormatBases.SVGA_800x600:
                    case VideoFormatBases.XGA_1024x768:
                    case VideoFormatBases.WXGA_1280x768:
                    case VideoFormatBases.SXGA_1280x1024:
                    case VideoFormatBases.UXGA_1600x1200:
                    case VideoFormatBases.WUXGA_1920x1200:
                        this._aspectRatio = AspectRatios.AR_4_3;
                        break;
                }
                // Second switch picks the color matrix independently of the first; formats absent
                // from both lists, such as DC2048 or the VESA formats, fall to RGB.
                switch (value)
                {
                    case VideoFormatBases.HD720:
                    case VideoFormatBases.HD_960x1080:
                    case VideoFormatBases.HD1080:
                    case VideoFormatBases.HD540P:
                    case VideoFormatBases.QHD_960x540:
                        ColorMatrix = ColorMatrixes.BT709;
                        break;
                    case VideoFormatBases.NTSC:
                    case VideoFormatBases.PAL:
                    case VideoFormatBases.SD480:
                    case VideoFormatBases.SD480Wide:
                    case VideoFormatBases.SD575:
                    case VideoFormatBases.SD575Wide:

                        ColorMatrix = ColorMatrixes.BT601;
                        break;
                    default:
                        ColorMatrix = ColorMatrixes.RGB;
                        break;
                }

                // Runs with whatever FrameRate and Scan are current, so for a freshly built object
                // the rate-dependent horizontal totals may not yet match the final rate.
                CalculateTimings();
            }
        }

        protected VideoFrameRates _videoFrameRate = VideoFrameRates.Unknown; 
        /// <summary>
        /// Setting the frame rate does not recompute timings; HTotal, VTotal, HActive and VActive
        /// recompute on read, but the sync and porch getters do not.
        /// </summary>
        public virtual VideoFrameRates FrameRate
        {
            get { return _videoFrameRate; }
            set
            {                
                _videoFrameRate = value;
            }
        }

        protected VideoScans _videoScan;
        /// <summary>
        /// Like FrameRate, changing Scan does not by itself refresh the stored timing fields.
        /// </summary>
        public virtual VideoScans Scan
        {
            get { return _videoScan; }
            set
            {
                _videoScan = value;
            }
        }

        protected VideoFrameRateDividers _videoFrameRateDivider = VideoFrameRateDividers.Div1000;
        public virtual VideoFrameRateDividers FrameRateDivider
        {
            get { return _videoFrameRateDivider; }
            set
            {
                _videoFrameRateDivider = value;
            }
        }

        protected VideoCadences _videoCadence;
        public virtual VideoCadences Cadence
        {
            get { return _videoCadence; }
            set
            {
                _videoCadence = value;
            }
        }

        /// <summary>
        /// Defaults to 16:9 until a FormatBase with a known aspect is assigned.
        /// </summary>
        protected AspectRatios _aspectRatio = AspectRatios.AR_16_9;
        public virtual AspectRatios AspectRatio
        {
            get { return _aspectRatio; }
            set
            {
                _aspectRatio = value;
            }
        }
        /// <summary>
        /// Delegates to NormalizeAspectRatio, so an unrecognized ratio reads as the 16:9 value.
        /// </summary>
        public virtual float NormalizedAspectRatio
        {
            get
            {
                return NormalizeAspectRatio(AspectRatio);
            }
        }

        /// <summary>
        /// Public field rather than a property, so it can be changed directly; it takes part in
        /// Equals and GetHashCode.
        /// </summary>
        public ColorMatrixes ColorMatrix;

        // Video Timings (overridden in derived class only if needed)
        //
        protected int hTotal;
        protected int vTotal;
        protected int hActive;
        protected int vActive;
        protected int hSyncWidth;
        protected int vSyncWidth;
        protected int hBackPorch;
        protected int vBackPorch;
        protected int hFrontPorch;
        protected int vFrontPorch;

        /// <summary>
        /// These four getters call CalculateTimings before returning, so they reflect the current
        /// FrameRate and Scan; CalculateTimings can itself change Scan, AspectRatio and the divider
        /// for the 540-line formats.
        /// </summary>
        public virtual int HTotal { get { CalculateTimings(); return hTotal; } }
        public virtual int VTotal { get { CalculateTimings(); return vTotal; } }
        public virtual int HActive { get { CalculateTimings(); return hActive; } }
        public virtual int VActive { get { CalculateTimings(); return vActive; } }
        /// <summary>
        /// The sync and porch getters return stored values from the most recent CalculateTimings
        /// run; after changing FrameRate or Scan, read HTotal, VTotal, HActive or VActive first to
        /// refresh them.
        /// </summary>
        public virtual int HSyncWidth { get { return hSyncWidth; } }
        public virtual int VSyncWidth { get { return vSyncWidth; } }
        public virtual int HBackPorch { get { return hBackPorch; } }
        public virtual int VBackPorch { get { return vBackPorch; } }
        public virtual int HFrontPorch { get { return hFrontPorch; } }
        public virtual int VFrontPorch { get { return vFrontPorch; } }
        
        /// <summary>
        /// Fills the ten timing fields from the current FormatBase, FrameRate and Scan; base
        /// formats without a case, such as Unknown and NOSYNC, leave every field as it was (zero on
        /// a new object).
        /// </summary>
        protected virtual void CalculateTimings()
        {            
            switch (FormatBase)
            {                
                // SD
                //
                case VideoFormatBases.NTSC:
                case VideoFormatBases.SD480:
                case VideoFormatBases.SD480Wide:
                    hTotal = 858;
                    vTotal = 525;
                    hActive = 720;
                    vActive = 487;
                    hSyncWidth = 62;
                    vSyncWidth = 3;
                    hBackPorch = 57;
                    vBackPorch = 15;
                    // Front porch is whatever remains of the total after active, sync and back
                    // porch: 858 - 720 - 62 - 57 = 19 pixels, and 525 - 487 - 3 - 15 = 20 lines.
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    // Progressive narrows the active height to 483 after the porches were derived,
                    // so the front porches still reflect the 487-line figure.
                    if (Scan == VideoScans.Progressive)
                    {
                        hActive = 720; vActive = 483;
                    }
                    break;

                case VideoFormatBases.PAL:
                case VideoFormatBases.SD575:
                case VideoFormatBases.SD575Wide:
                    hTotal = 864;
                    vTotal = 625;
                    hActive = 720;
                    vActive = 576;
                    hSyncWidth = 63;
                    vSyncWidth = 3;
                    hBackPorch = 69;
                    vBackPorch = 19;
                    // For the 625-line family: 864 - 720 - 63 - 69 = 12 pixels and 625 - 576 - 3 -
                    // 19 = 27 lines; Scan has no effect here.
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;

                case VideoFormatBases.SD480_VESA:
                    hTotal = 858;
                    vTotal = 525;
                    hActive = 720;
                    vActive = 480;
                    hSyncWidth = 62;
                    vSyncWidth = 3;
                    hBackPorch = 57;
                    vBackPorch = 15;
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    // Progressive widens the active width to 800 after the porches were computed
                    // from 720, so hFrontPorch stays 19.
                    if (Scan == VideoScans.Progressive)
                    {
                        hActive = 800; vActive = 480;
                    }
                    break;

                // HD
                //
                case VideoFormatBases.HD720:
                    // The horizontal total is chosen by frame rate; for any rate not listed,
                    // hTotal keeps whatever value it already held.
                    switch (FrameRate)
                    {
                        case VideoFrameRates.FrameRate24:
                            hTotal = 4125;
                            break;
                        case VideoFrameRates.FrameRate25:
                            hTotal = 3960;
                            break;
                        case VideoFrameRates.FrameRate30:
                            hTotal = 3300;
                            break;
                        case VideoFrameRates.FrameRate50:
                            hTotal = 1980;
                            break;
                        case VideoFrameRates.FrameRate60:
                            hTotal = 1650;
                            break;
                    }
                    vTotal = 750;
                    hActive = 1280;
                    vActive = 720;
                    hSyncWidth = 40;
                    vSyncWidth = 5;
                    hBackPorch = 220;
                    vBackPorch = 20;
                    // At 60 Hz this gives 1650 - 1280 - 40 - 220 = 110 pixels; at 50 Hz, 1980 -
                    // 1540 = 440; vertically 750 - 720 - 5 - 20 = 5 lines.
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;

                case VideoFormatBases.HD540P:
                    // This case writes Scan, AspectRatio and the divider, so merely reading HTotal
                    // or VActive on this format forces it to progressive 16:9 with the 1000
                    // divider.
                    Scan = VideoScans.Progressive;
                    this.AspectRatio = AspectRatios.AR_16_9;
                    this._videoFrameRateDivider = VideoFrameRateDividers.Div1000;
                    switch (FrameRate)
                    {
                        case VideoFrameRates.FrameRate24:
                        case VideoFrameRates.FrameRate48:
                            hTotal = 2750;
                            break;
                        case VideoFrameRates.FrameRate25:
                        case VideoFrameRates.FrameRate50:
                            hTotal = 2640;
                            break;
                        case VideoFrameRates.FrameRate30:
                        case VideoFrameRates.FrameRate60:
                            hTotal = 2200;
                            break;
                    }
                    vTotal = 1125;
                    hActive = 1920;
                    vActive = 540;
                    hSyncWidth = 44;
                    vSyncWidth = 5;
                    hBackPorch = 148;
                    vBackPorch = 36;
                    // With hTotal 2200 (30 or 60): 2200 - 1920 - 44 - 148 = 88 pixels; vertically
                    // 1125 - 540 - 5 - 36 = 544 lines of front porch.
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;

                // AJA Kona3 Display Architecture
                //
                case VideoFormatBases.QHD_960x540:
                    // Has the same side effects on Scan, AspectRatio and divider as the 540-line
                    // case above, and uses half of the 1920-wide horizontal figures.
                    Scan = VideoScans.Progressive;
                    this.AspectRatio = AspectRatios.AR_16_9;
                    this._videoFrameRateDivider = VideoFrameRateDividers.Div1000;
                    switch (FrameRate)
                    {
                        case VideoFrameRates.FrameRate24:
                        case VideoFrameRates.FrameRate48:
                            hTotal = 1375;
                            break;
                        case VideoFrameRates.FrameRate25:
                        case VideoFrameRates.FrameRate50:
                            hTotal = 1320;
                            break;
                        case VideoFrameRates.FrameRate30:
                        case VideoFrameRates.FrameRate60:
                            hTotal = 1100;
                            break;
                    }
                    vTotal = 1125;
                    hActive = 960;
                    vActive = 540;
                    hSyncWidth = 22;
                    vSyncWidth = 5;
                    hBackPorch = 74;
                    vBackPorch = 36;
                    // With hTotal 1100: 1100 - 960 - 22 - 74 = 44 pixels, exactly half of the 88
                    // from the 1920-wide case.
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;


                // AJA Kona3 Display Architecture
                //
                case VideoFormatBases.HD_960x1080:
                    // Horizontal totals are half those of HD1080 for the same rate groups; an
                    // unlisted rate leaves hTotal unchanged.
                    switch(FrameRate)
                    {
                        case VideoFrameRates.FrameRate24:
                        case VideoFrameRates.FrameRate48:
                            hTotal = 1375;
                            break;
                        case VideoFrameRates.FrameRate25:
                        case VideoFrameRates.FrameRate50:
                            hTotal = 1320;
                            break;
                        case VideoFrameRates.FrameRate30:
                        case VideoFrameRates.FrameRate60:
                            hTotal = 1100;
                            break;
                    }
                    vTotal = 1125;
                    hActive = 960;
                    vActive = 1080;
                    hSyncWidth = 22;
                    vSyncWidth = 5;
                    hBackPorch = 74;
                    // Back porch depends on scan: progressive gives 1125 - 1080 - 5 - 36 = 4
                    // front-porch lines, any other scan gives 1125 - 1080 - 5 - 15 = 25.
                    vBackPorch = Scan == VideoScans.Progressive ? 36 : 15;
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;
                case VideoFormatBases.HD1080:
                // DC2048 shares the 1920x1080 timing table even though the FormatBase setter gives
                // it no aspect ratio and an RGB color matrix.
                case VideoFormatBases.DC2048:
                    switch (FrameRate)
                    {
                        // 24 and 48 share a total, as do 25/50 and 30/60; for example 2640 gives
                        // 2640 - 1920 - 44 - 148 = 528 front-porch pixels.
                        case VideoFrameRates.FrameRate24:
                        case VideoFrameRates.FrameRate48:
                            hTotal = 2750;
                            break;
                        case VideoFrameRates.FrameRate25:
                        case VideoFrameRates.FrameRate50:
                            hTotal = 2640;
                            break;
                        case VideoFrameRates.FrameRate30:
                        case VideoFrameRates.FrameRate60:
                            hTotal = 2200;
                            break;
                    }
                    vTotal = 1125;
                    hActive = 1920;
                    vActive = 1080;
                    hSyncWidth = 44;
                    vSyncWidth = 5;
                    hBackPorch = 148;
                    // Same scan-dependent vertical back porch as the 960-wide case, giving 4 or 25
                    // front-porch lines.
                    vBackPorch = Scan == VideoScans.Progressive ? 36 : 15;
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;

                // VESA TIMINGS
                //
                case VideoFormatBases.VGA_640x480:
                    // VESA cases do not look at FrameRate or Scan; each has one fixed set of
                    // values.
                    hTotal = 800;
                    vTotal = 525;
                    hActive = 640;
                    vActive = 480;
                    hSyncWidth = 96;
                    vSyncWidth = 2;
                    hBackPorch = 48;
                    vBackPorch = 33;
                    // 800 - 640 - 96 - 48 = 16 pixels and 525 - 480 - 2 - 33 = 10 lines.
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;
                    
                case VideoFormatBases.SVGA_800x600:
                    hTotal = 1056;
                    vTotal = 628;
                    hActive = 800;
                    vActive = 600;
                    hSyncWidth = 128;
                    vSyncWidth = 4;
                    hBackPorch = 88;
                    vBackPorch = 23;
                    // 1056 - 800 - 128 - 88 = 40 pixels and 628 - 600 - 4 - 23 = 1 line.
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;

                case VideoFormatBases.XGA_1024x768:
                    hTotal = 1344;
                    vTotal = 806;
                    hActive = 1024;
                    vActive = 768;
                    hSyncWidth = 136;
                    vSyncWidth = 6;
                    hBackPorch = 160;
                    vBackPorch = 29;
                    // 1344 - 1024 - 136 - 160 = 24 pixels and 806 - 768 - 6 - 29 = 3 lines.
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;

                case VideoFormatBases.WXGA_1280x768:
                    hTotal = 1330;
                    vTotal = 795;
                    hActive = 1280;
                    vActive = 768;
                    hSyncWidth = 17;
                    vSyncWidth = 3;
                    hBackPorch = 28;
                    vBackPorch = 23;
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;

                case VideoFormatBases.SXGA_1280x1024:
                    hTotal = 1688;
                    vTotal = 1066;
                    hActive = 1280;
                    vActive = 1024;
                    hSyncWidth = 112;
                    vSyncWidth = 3;
                    hBackPorch = 248;
                    vBackPorch = 38;
                    // 1688 - 1280 - 112 - 248 = 48 pixels and 1066 - 1024 - 3 - 38 = 1 line.
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;                    

                case VideoFormatBases.UXGA_1600x1200:
                    hTotal = 2160;
                    vTotal = 1250;
                    hActive = 1600;
                    vActive = 1200;
                    hSyncWidth = 192;
                    vSyncWidth = 3;
                    hBackPorch = 304;
                    vBackPorch = 46;
                    // 2160 - 1600 - 192 - 304 = 64 pixels and 1250 - 1200 - 3 - 46 = 1 line.
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;
                    
                case VideoFormatBases.WUXGA_1920x1200:
                    hTotal = 2600;
                    vTotal = 1235;
                    hActive = 1920;
                    vActive = 1200;
                    hSyncWidth = 208;
                    vSyncWidth = 3;
                    hBackPorch = 336;
                    vBackPorch = 38;
                    hFrontPorch = hTotal - hActive - hSyncWidth - hBackPorch;
                    vFrontPorch = vTotal - vActive - vSyncWidth - vBackPorch;
                    break;

            }
        }

        #region 생성자

        /// <summary>
        /// Bypasses the FormatBase setter, so ColorMatrix keeps its type's default value and all
        /// timings read as zero until a FormatBase is assigned.
        /// </summary>
        public VideoFormat()
        {
        }

        /// <summary>
        /// Goes through the FormatBase setter, so the format's default aspect ratio, divider, color
        /// matrix and timings are applied.
        /// </summary>
        public VideoFormat(VideoFormatBases formatBase)
        {
            this.FormatBase = formatBase;
        }

        /// <summary>
        /// FormatBase is set first so that the supplied rate and scan overwrite the setter's
        /// defaults; e.g. NTSC with FrameRate30 ends at 30, not the setter's 60.
        /// </summary>
        public VideoFormat(VideoFormatBases formatBase, VideoFrameRates rate, VideoScans scan)
        {
            this.FormatBase = formatBase;

            this.FrameRate = rate;
            this.Scan = scan;
        }

        #endregion

        /// <summary>
        /// Returns a new instance on each read, so compare results with == or Equals rather than by
        /// reference.
        /// </summary>
        public static VideoFormat NOSYNC
        {
            get { return new VideoFormat(VideoFormatBases.NOSYNC); }
        }

        /// <summary>
        /// Maps each known ratio to width divided by height, e.g. 16:9 gives 16 / 9 = 1.7777778.
        /// </summary>
        public static float NormalizeAspectRatio(AspectRatios ar)
        {
            switch (ar)
            {
                case AspectRatios.AR_5_4: return 1.25f;
                case AspectRatios.AR_4_3:  return 1.333333333f;
                case AspectRatios.AR_4_3_NTSC: return 1.35021097f;                
                case AspectRatios.AR_3_2: return 1.5f;
                case AspectRatios.AR_16_9: return 1.7777778f;
                case AspectRatios.AR_16_10: return 1.6f;
                case AspectRatios.AR_5_3: return 1.66666666666f;
                case AspectRatios.AR_17_9: return 1.88888888888f;
                case AspectRatios.AR_235_1: return 2.35f;
            }
            // Any ratio not listed, including an unknown one, falls back to the 16:9 value.
            return 1.7777778f;
        }
        /// <summary>
        /// Starts from DetectByVTotal and then reclassifies a few ambiguous results using DE
        /// (active width) and LineCnt (counted lines), each allowed a tolerance of one.
        /// </summary>
        public static VideoFormat DetectBy(float fV, int vTotal, int DE, int LineCnt)
        {
            VideoFormat vf = VideoFormat.DetectByVTotal(fV, vTotal);
            switch (vf.FormatBase)
            {
                case VideoFormatBases.NTSC:
                case VideoFormatBases.SD480:
                case VideoFormatBases.SD480Wide:
                    // About 240 counted lines in a 480-line family is taken as the interlaced
                    // VESA-timed 480 format; Scan is set before FormatBase so the setter's timing
                    // run sees it.
                    if (LineCnt >= 239 && LineCnt <= 241)
                    {
                        vf.Scan = VideoScans.Interlaced;
                        // The FormatBase setter for this format forces FrameRate60 and the 1001
                        // divider, replacing the detected rate.
                        vf.FormatBase = VideoFormatBases.SD480_VESA;
                    }
                    else if (DE >= 639 && DE <= 641)
                    {
                        // An active width near 640 with about 480 counted lines is reclassified as
                        // VGA; other combinations keep the original guess.
                        if (LineCnt >= 479 && LineCnt <= 481)
                        {
                            vf.Scan = VideoScans.Progressive;
                            vf.FormatBase = VideoFormatBases.VGA_640x480;
                        }
                    }
                    break;
                case VideoFormatBases.SD575:
                    // A 625-line total at 75 Hz is treated as SVGA instead; the SVGA setter branch
                    // leaves FrameRate75 intact.
                    if (vf.FrameRate == VideoFrameRates.FrameRate75)
                    {
                        vf.Scan = VideoScans.Progressive;
                        vf.FormatBase = VideoFormatBases.SVGA_800x600;
                    }
                    break;
                case VideoFormatBases.SVGA_800x600:
                    // SVGA detected at 60 Hz is marked with the FrameRate60R3 variant, which
                    // ToString still prints as "/60".
                    if (vf.FrameRate == VideoFrameRates.FrameRate60)
                    {
                        vf.FrameRate = VideoFrameRates.FrameRate60R3;
                    }
                    break;
                case VideoFormatBases.PAL:
                    break;
            }
            return vf;
        }

        /// <summary>
        /// Classifies by the line total with a small tolerance window around each nominal value,
        /// then snaps fV to a standard rate. Interlaced formats are matched on lines per field,
        /// e.g. 261 to 265 for the 525-line system.
        /// </summary>
        public static VideoFormat DetectByVTotal(float fV, int vTotal)
        {
            VideoFormat vf = new VideoFormat();
            switch (vTotal)
            {
                // Interlaced - SD
                //  
                case 261:
                case 262:
                case 263:
                case 264:
                case 265:
                    vf.Scan = VideoScans.Interlaced;
                    // The setter gives SD480 a 60 Hz rate and the 1001 divider; the rate is
                    // replaced below by the measured one, but the divider remains.
                    vf.FormatBase = VideoFormatBases.SD480;
                    break;
                case 310:
                case 311:
                case 312:
                case 313:
                case 314:
                    vf.Scan = VideoScans.Interlaced;
                    // Likewise SD575 gets a provisional 50 Hz rate from the setter, overwritten
                    // below.
                    vf.FormatBase = VideoFormatBases.SD575;
                    break;

                // Interlaced - HD
                //  
                case 560:
                case 561:
                case 562:
                case 563:
                case 564:
                case 565:
                case 566:
                case 567:
                case 568:
                    // About 562 lines per field is half of the 1125-line HD total, so it is read
                    // as interlaced 1080.
                    vf.Scan = VideoScans.Interlaced;
                    vf.FormatBase = VideoFormatBases.HD1080;
                    break;

                // Progressive - SD
                //
                case 523:
                case 524:
                case 525:
                case 526:
                case 527:
                    vf.Scan = VideoScans.Progressive;
                    vf.FormatBase = VideoFormatBases.SD480;
                    break;
                case 623:
                case 624:
                case 625:
                case 626:
                    vf.Scan = VideoScans.Progressive;
                    vf.FormatBase = VideoFormatBases.SD575;
                    break;

                // VESA
                // 
                case 500:
                    // VGA is matched only on an exact total of 500, unlike the windows used for
                    // other formats.
                    vf.Scan = VideoScans.Progressive;
                    vf.FormatBase = VideoFormatBases.VGA_640x480;
                    break;
                case 627:
                case 628:
                case 629:
                case 630:
                    vf.Scan = VideoScans.Progressive;
                    vf.FormatBase = VideoFormatBases.SVGA_800x600;
                    break;
                case 798:
                case 799:
                case 800:
                case 801:
                case 802:
                case 803:
                case 804:
                case 805:
                case 806:
                case 807:
                    vf.Scan = VideoScans.Progressive;
                    vf.FormatBase = VideoFormatBases.XGA_1024x768;
                    break;
                case 1062:
                case 1063:
                case 1064:
                case 1065:
                case 1066:
                case 1067:
                    vf.Scan = VideoScans.Progressive;
                    vf.FormatBase = VideoFormatBases.SXGA_1280x1024;
                    break;
                case 789:
                case 790:
                case 791:
                case 792:
                case 793:
                case 794:
                case 795:
                case 796:
                    // The 789 to 796 window sits just below the 798 to 807 window used for XGA, so
                    // the two never overlap.
                    vf.Scan = VideoScans.Progressive;
                    vf.FormatBase = VideoFormatBases.WXGA_1280x768;
                    break;

                // HD - Progressive                
                //
                case 748:
                case 749:
                case 750:
                case 751:
                case 752:
                    vf.Scan = VideoScans.Progressive;
                    vf.FormatBase = VideoFormatBases.HD720;
                    break;

                case 1123:
                case 1124:
                case 1125:
                case 1126:
                case 1127:
                    vf.Scan = VideoScans.Progressive;
                    vf.FormatBase = VideoFormatBases.HD1080;
                    break;

                // UXGA                
                //
                case 1247:
                case 1248:
                case 1249:
                case 1250:
                case 1251:
                    vf.Scan = VideoScans.Progressive;
                    vf.FormatBase = VideoFormatBases.UXGA_1600x1200;
                    break;
                case 1234:
                case 1235:
                case 1236:
                    vf.Scan = VideoScans.Progressive;
                    vf.FormatBase = VideoFormatBases.WUXGA_1920x1200;
                    break;

                default:
                    // Scan is not touched for an unmatched total, and the setter assigns an RGB
                    // color matrix with no timings.
                    vf.FormatBase = VideoFormatBases.Unknown;
                    break;
            }            
            
            // Round the VRate
            //
            if (73 < fV && fV < 77)
            {
                // Bands are tested in this order, so a rate inside an earlier band wins: 54.5
                // matches 54 to 65 and becomes 60 before the 49 to 55 band is checked.
                fV = 75;
            }            
            else if (54 < fV && fV < 65)
            {
                fV = 60;
            }            
            else if (49 < fV && fV <= 55)
            {
                // Example: a measured 50.0 fails the 54 to 65 test and lands here as 50; 59.94
                // became 60 above.
                fV = 50;
            }
            else if (46 < fV && fV <= 49)
            {
                fV = 48;
            }
            else if (28 < fV && fV <= 31)
            {
                fV = 30;
            }
            else if (24.5 < fV && fV <= 27)
            {
                // 24.5 itself is excluded here and falls to the next band, becoming 24; 23.976
                // also becomes 24.
                fV = 25;
            }
            else if (23 < fV && fV <= 24.5)
            {
                fV = 24;
            }

            // Casting truncates, so a rate outside every band, such as 40.7, becomes 40 and is
            // reported as Unknown below.
            int vRate = (int)fV;            
            switch (vRate)
            {
                case 24:
                    vf.FrameRate = VideoFrameRates.FrameRate24;
                    break;
                case 25:
                    vf.FrameRate = VideoFrameRates.FrameRate25;
                    break;
                case 30:
                    vf.FrameRate = VideoFrameRates.FrameRate30;
                    break;
                case 48:
                    vf.FrameRate = VideoFrameRates.FrameRate48;
                    // A 48 Hz measurement also switches Scan to PsF, replacing whatever the vTotal
                    // match set.
                    vf.Scan = VideoScans.PsF;
                    break;
                case 50:
                    vf.FrameRate = VideoFrameRates.FrameRate50;
                    break;
                case 60:
                    vf.FrameRate = VideoFrameRates.FrameRate60;
                    break;
                case 75:
                    vf.FrameRate = VideoFrameRates.FrameRate75;
                    break;
                // Unmatched rates leave FrameRate Unknown, which makes ToString return "UNKNOWN".
                default:
                    vf.FrameRate = VideoFrameRates.Unknown;
                    break;
            }
            return vf;
        }

        /// <summary>
        /// Builds a base label, optionally appends a scan suffix, then a rate suffix; e.g. HD1080,
        /// Progressive, FrameRate60 gives "1080P/60".
        /// </summary>
        public override string ToString()
        {
            string strResult = string.Empty;
            bool appendScan = false;

            // Analog NO SYNC                
            //            
            if (_videoFormatBase == VideoFormatBases.NOSYNC)
            {
                // Checked before the Unknown test so a NOSYNC format prints as such even when its
                // scan and rate are Unknown.
                return "NO SYNC";
            }

            // Any single Unknown field among base, scan and rate yields "UNKNOWN", regardless of
            // the others.
            if (_videoFormatBase == VideoFormatBases.Unknown ||
                _videoScan == VideoScans.Unknown ||
                _videoFrameRate == VideoFrameRates.Unknown)
            {
                return "UNKNOWN";
            }                                        

            switch (FormatBase)
            {
                // NTSC and PAL return immediately, without scan or rate suffixes.
                case VideoFormatBases.NTSC:
                    return "NTSC";
                case VideoFormatBases.PAL:
                    return "PAL";

                case VideoFormatBases.SD480:
                case VideoFormatBases.SD480Wide:
                case VideoFormatBases.SD480_VESA:
                    strResult = "480";
                    appendScan = true;
                    break;

                case VideoFormatBases.SD575:
                case VideoFormatBases.SD575Wide:
                    strResult = "575";
                    appendScan = true;
                    break;

                case VideoFormatBases.HD720:
                    strResult = "720";
                    appendScan = true;
                    break;

                case VideoFormatBases.HD540P:
                case VideoFormatBases.QHD_960x540:
                    // The 540-line formats are labelled as 1080 interlaced, or as 1080PsF at 24 or
                    // 48, with no scan suffix added afterwards.
                    strResult = "1080i";
                    if (FrameRate == VideoFrameRates.FrameRate24 || FrameRate == VideoFrameRates.FrameRate48)
                    {
                        strResult = "1080PsF";
                    }                    
                    break;

                case VideoFormatBases.HD_960x1080:
                case VideoFormatBases.HD1080:
                    strResult = "1080";
                    appendScan = true;
                    break;

                case VideoFormatBases.NOSYNC:
                    strResult = "NO SYNC";
                    break;

                case VideoFormatBases.Unsupported:
                    strResult = "UNSUPPORTED";
                    break;

                // VESA
                //
                case VideoFormatBases.VGA_640x480:
                    strResult = "VGA";
                    break;
                case VideoFormatBases.WVGA_800x480:
                    strResult = "WVGA";
                    break;
                case VideoFormatBases.SVGA_800x600:
                    strResult = "SVGA";
                    break;
                case VideoFormatBases.WSVGA_1024x600:
                    strResult = "WSVGA";
                    break;

                case VideoFormatBases.XGA_1024x768:
                    strResult = "XGA";
                    break;

                case VideoFormatBases.WXGA_1280x768:
                    strResult = "WXGA";
                    break;

                case VideoFormatBases.SXGA_1280x1024:
                    strResult = "SXGA";
                    break;

                case VideoFormatBases.UXGA_1600x1200:
                    strResult = "UXGA";
                    break;
                case VideoFormatBases.WUXGA_1920x1200:
                    strResult = "WUXGA";
                    break;

                // Unlisted bases, such as DC2048, get an empty base label followed only by the
                // scan and rate suffixes, e.g. "P/24".
                default:
                    appendScan = true;
                    break;
            }

            // Scan values other than these three add no suffix.
            if (appendScan)
            {
                switch (Scan)
                {
                    case VideoScans.Interlaced: strResult += "i"; break;
                    case VideoScans.Progressive: strResult += "P"; break;
                    case VideoScans.PsF: strResult += "PsF"; break;
                }
            }

            // Rates not listed here, or Unknown, add nothing; 48 is printed as "/24".
            switch (FrameRate)
            {
                case VideoFrameRates.FrameRate24:
                    strResult += "/24";
                    break;
                case VideoFrameRates.FrameRate25:
                    strResult += "/25";
                    break;
                case VideoFrameRates.FrameRate30:
                    strResult += "/30";
                    break;
                case VideoFrameRates.FrameRate48:
                    strResult += "/24";
                    break;
                case VideoFrameRates.FrameRate120:
                    strResult += "/120";
                    break;
                case VideoFrameRates.FrameRate50:
                    strResult += "/50";
                    break;
                case VideoFrameRates.FrameRate60:
                case VideoFrameRates.FrameRate60R3:
                    strResult += "/60";
                    break;
                case VideoFrameRates.FrameRate75:
                    strResult += "/75";
                    break;
            }                            
            return strResult;
        }

        /// <summary>
        /// ReferenceEquals covers the same instance and both-null; the object casts on the next
        /// check compare against null without re-entering this operator.
        /// </summary>
        public static bool operator ==(VideoFormat a, VideoFormat b)
        {
            if (System.Object.ReferenceEquals(a, b))
            {
                return true;
            }

            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(VideoFormat a, VideoFormat b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Compares field by field, except that NOSYNC or Unknown on both sides counts as equal
        /// whatever the other fields hold.
        /// </summary>
        public override bool Equals(object obj)
        {
            // cast to yours or its base type, the as operator
            // will just set it to null instead of throwing an
            // exception
            VideoFormat p = obj as VideoFormat;
            // This uses the overloaded == above, which returns true here only when p is null.
            if (p == null)
            {
                return false;
            }            

            if (this._videoFormatBase == VideoFormatBases.NOSYNC && p._videoFormatBase == VideoFormatBases.NOSYNC)
            {
                return true;
            }

            if (this._videoFormatBase == VideoFormatBases.Unknown && p._videoFormatBase == VideoFormatBases.Unknown)
            {
                return true;
            }
            
            // Reads through the public properties, so a derived class that overrides them changes
            // what equality compares.
            return (
                this.Cadence == p.Cadence &&
                this.FormatBase == p.FormatBase &&
                this.FrameRate == p.FrameRate &&
                this.FrameRateDivider == p.FrameRateDivider &&
                this.Scan == p.Scan &&
                this.AspectRatio == p.AspectRatio &&
                this.ColorMatrix == p.ColorMatrix);
        }

        /// <summary>
        /// Mirrors Equals: NOSYNC and Unknown hash only the base so that instances Equals treats as
        /// equal also hash equally; because the fields are mutable, an instance used as a
        /// dictionary key must not be changed afterwards.
        /// </summary>
        public override int GetHashCode()
        {
            if (this._videoFormatBase == VideoFormatBases.NOSYNC || this._videoFormatBase == VideoFormatBases.Unknown)
            {
                return this._videoFormatBase.GetHashCode();
            }
            // Combines each field with the usual multiply-by-31 scheme; unchecked lets the product
            // wrap around on overflow instead of throwing.
            unchecked
            {
                int hash = this.FormatBase.GetHashCode();
                hash = hash * 31 + this.Cadence.GetHashCode();
                hash = hash * 31 + this.FrameRate.GetHashCode();
                hash = hash * 31 + this.FrameRateDivider.GetHashCode();
                hash = hash * 31 + this.Scan.GetHashCode();
                hash = hash * 31 + this.AspectRatio.GetHashCode();
                hash = hash * 31 + this.ColorMatrix.GetHashCode();
                return hash;
            }
        }
    }
}
