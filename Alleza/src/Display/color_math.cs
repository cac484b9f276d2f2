/*
 * Supplies fixed color references: YCbCr holds three unsigned 16-bit components and offers named
 * presets for black, gray, white and 75 and 100 variants of the colored bars, and EBUTestColor
 * pairs nineteen numbered test samples with a YCbCr code and Y, u and v readings. Every preset
 * property builds a new instance on each call, so a caller may change the returned fields without
 * affecting later reads. GetSample maps a number from 1 to 19 onto the matching EBU property.
 * Nothing here converts between the stored forms; all values are constants.
 */
using System;
using System.Runtime.InteropServices;

namespace Alleza.Display
{
    /// <summary>
    /// The Guid attribute fixes the identifier this class exposes through COM interop.
    /// </summary>
    [Guid("85464001-2986-46E2-933D-ED206E0D39BA")]
    public class YCbCr
    {
        /// <summary>
        /// Components are ushort and the constructor stores them without range checks, so any value
        /// from 0 to 65535 is kept as given.
        /// </summary>
        public ushort Y;
        public ushort Cb;
        public ushort Cr;

        public YCbCr(ushort y, ushort cb, ushort cr)
        {
            Y = y;
            Cb = cb;
            Cr = cr;
        }

        /// <summary>
        /// The neutral presets (Black, BTB, Gray, White75, White100) all use Cb = Cr = 512 and
        /// differ only in Y, while every colored preset moves Cb and Cr away from 512.
        /// </summary>
        public static YCbCr Black
        {
            get
            {
                return new YCbCr(064, 512, 512);
            }
        }

        /// <summary>
        /// BTB has Y = 0, below Black's 64, making it the lowest luma among these presets.
        /// </summary>
        public static YCbCr BTB
        {
            get
            {
                return new YCbCr(000, 512, 512);
            }
        }

        public static YCbCr Gray
        {
            get
            {
                return new YCbCr(256, 512, 512);
            }
        }

        public static YCbCr White75
        {
            get
            {
                return new YCbCr(721, 512, 512);
            }
        }

        public static YCbCr White100
        {
            get
            {
                return new YCbCr(940, 512, 512);
            }
        }

        /// <summary>
        /// Each 75 preset has a lower Y than its 100 counterpart, for example Yellow 674 against
        /// 877.
        /// </summary>
        public static YCbCr Yellow75
        {
            get
            {
                return new YCbCr(674, 176, 543);
            }
        }

        public static YCbCr Yellow100
        {
            get
            {
                return new YCbCr(877, 064, 553);
            }
        }

        public static YCbCr Cyan75
        {
            get
            {
                return new YCbCr(581, 589, 176);
            }
        }

        public static YCbCr Cyan100
        {
            get
            {
                return new YCbCr(754, 615, 064);
            }
        }

        public static YCbCr Green75
        {
            get
            {
                return new YCbCr(534, 253, 207);
            }
        }

        public static YCbCr Green100
        {
            get
            {
                return new YCbCr(691, 167, 105);
            }
        }

        public static YCbCr Magenta75
        {
            get
            {
                return new YCbCr(251, 771, 817);
            }
        }

        public static YCbCr Magenta100
        {
            get
            {
                return new YCbCr(313, 857, 919);
            }
        }

        public static YCbCr Red75
        {
            get
            {
                return new YCbCr(204, 435, 848);
            }
        }

        public static YCbCr Red100
        {
            get
            {
                return new YCbCr(250, 409, 960);
            }
        }

        public static YCbCr Blue75
        {
            get
            {
                return new YCbCr(111, 848, 481);
            }
        }

        public static YCbCr Blue100
        {
            get
            {
                return new YCbCr(127, 960, 471);
            }
        }
    }

    
    /// <summary>
    /// The samples are static properties, yet GetSample is an instance member, so numbered lookup
    /// needs an EBUTestColor object.
    /// </summary>
    public class EBUTestColor
    {
        /// <summary>
        /// Sample is a struct, so copies are independent, but its YCbCr field is a class reference
        /// that copies of the same value share.
        /// </summary>
        public struct Sample
        {
            public string SampleName;
            public string Description;
            public YCbCr YCbCr;
            public float Y;
            public float u;
            public float v;

            /// <summary>
            /// Parameters u and v shadow the fields, hence this.u and this.v; y differs from the
            /// field Y only in case, so it needs no prefix.
            /// </summary>
            public Sample(string name, string desc, YCbCr data, float y, float u, float v)
            {
                SampleName = name;
                Description = desc;
                YCbCr = data;
                Y = y;
                this.u = u;
                this.v = v;
            }


        }

        /// <summary>
        /// Any number outside 1 to 19, including 0 or a negative, matches no case and returns EBU1,
        /// the value sam starts with.
        /// </summary>
        public Sample GetSample(int sampleNum)
        {
            Sample sam = EBU1;

            switch (sampleNum)
            {
                case 1: sam = EBU1; break;
                case 2: sam = EBU2; break;
                case 3: sam = EBU3; break;
                case 4: sam = EBU4; break;
                case 5: sam = EBU5; break;
                case 6: sam = EBU6; break;
                case 7: sam = EBU7; break;
                case 8: sam = EBU8; break;
                case 9: sam = EBU9; break;
                case 10: sam = EBU10; break;
                case 11: sam = EBU11; break;
                case 12: sam = EBU12; break;
                case 13: sam = EBU13; break;
                case 14: sam = EBU14; break;
                case 15: sam = EBU15; break;
                case 16: sam = EBU16; break;
                case 17: sam = EBU17; break;
                case 18: sam = EBU18; break;
                case 19: sam = EBU19; break;
            }

            return sam;
        }

        /// <summary>
        /// EBU1's u and v equal ColorSpace.GetFrom_xy applied to the D65 white (0.31272, 0.32903):
        /// x4 = -0.62544 + 3.94836 + 3 = 6.32292, u = 1.25088 / 6.32292 ≈ 0.1978, v = 2.96127 /
        /// 6.32292 ≈ 0.4683.
        /// </summary>
        public static Sample EBU1
        {
            get
            {
                return new Sample("EBU1", "100% White", new YCbCr(940, 512, 512), 100f, .1978f, .4683f);
            }
        }

        /// <summary>
        /// The YCbCr codes of EBU2, EBU3 and EBU4 equal YCbCr.Red100, Green100 and Blue100, and
        /// EBU1 equals White100, though each is built as a separate object.
        /// </summary>
        public static Sample EBU2
        {
            get
            {
                return new Sample("EBU2", "Primary Red", new YCbCr(250, 409, 960), 21.3f, .4507f, .5229f);
            }
        }

        public static Sample EBU3
        {
            get
            {
                return new Sample("EBU3", "Primary Green", new YCbCr(691, 167, 105), 71.5f, .1250f, .5625f);
            }
        }

        /// <summary>
        /// The Y values of the three primaries add up to EBU1's 100: 21.3 + 71.5 + 7.2 = 100.
        /// </summary>
        public static Sample EBU4
        {
            get
            {
                return new Sample("EBU4", "Primary Blue", new YCbCr(127, 960, 471), 7.2f, .1754f, .1579f);
            }
        }

        /// <summary>
        /// From EBU5 on, no YCbCr code matches a YCbCr preset, and Y runs from 6.0 (EBU17) up to
        /// 43.6 (EBU13).
        /// </summary>
        public static Sample EBU5
        {
            get
            {
                return new Sample("EBU5", "Dark Skin", new YCbCr(381, 470, 578), 9.6f, .2530f, .5015f);
            }
        }

        public static Sample EBU6
        {
            get
            {
                return new Sample("EBU6", "Light Skin", new YCbCr(636, 457, 599), 37.7f, .2366f, .4931f);
            }
        }

        public static Sample EBU7
        {
            get
            {
                return new Sample("EBU7", "Light Greyish Red", new YCbCr(582, 478, 592), 29.8f, .2364f, .4848f);
            }
        }

        public static Sample EBU8
        {
            get
            {
                return new Sample("EBU8", "Light Yellow Green", new YCbCr(577, 340, 480), 29.9f, .1807f, .5452f);
            }
        }

        public static Sample EBU9
        {
            get
            {
                return new Sample("EBU9", "Light Bluish Green", new YCbCr(579, 544, 411), 29.8f, .1629f, .4552f);
            }
        }

        public static Sample EBU10
        {
            get
            {
                return new Sample("EBU10", "Light Violet", new YCbCr(586, 597, 543), 30.1f, .2087f, .4157f);
            }
        }

        public static Sample EBU11
        {
            get
            {
                return new Sample("EBU11", "Foliage", new YCbCr(433, 443, 487), 13.4f, .1813f, .5207f);
            }
        }

        public static Sample EBU12
        {
            get
            {
                return new Sample("EBU12", "Medium Red", new YCbCr(460, 465, 703), 19.4f, .3248f, .4974f);
            }
        }

        public static Sample EBU13
        {
            get
            {
                return new Sample("EBU13", "Medium Green", new YCbCr(658, 380, 370), 43.6f, .1505f, .5329f);
            }
        }

        public static Sample EBU14
        {
            get
            {
                return new Sample("EBU14", "Medium Blue", new YCbCr(470, 639, 468), 17.2f, .1791f, .3706f);
            }
        }

        public static Sample EBU15
        {
            get
            {
                return new Sample("EBU15", "Dark Red", new YCbCr(319, 490, 616), 6.5f, .3046f, .4895f);
            }
        }

        public static Sample EBU16
        {
            get
            {
                return new Sample("EBU16", "Dark Green", new YCbCr(487, 422, 396), 19.9f, .1462f, .5321f);
            }
        }

        public static Sample EBU17
        {
            get
            {
                return new Sample("EBU17", "Dark Blue", new YCbCr(321, 617, 491), 6.0f, .1825f, .3422f);
            }
        }

        public static Sample EBU18
        {
            get
            {
                return new Sample("EBU18", "Medium Yellow Red", new YCbCr(655, 349, 673), 43.5f, .2726f, .5273f);
            }
        }

        /// <summary>
        /// EBU19 is the highest number GetSample reaches, so a new sample needs both a property and
        /// a matching case there.
        /// </summary>
        public static Sample EBU19
        {
            get
            {
                return new Sample("EBU19", "Medium Purple", new YCbCr(494, 601, 593), 20.0f, .2349f, .4034f);
            }
        }
    }
}
