/*
 * Checks three library parts without any form: ColorSpace matrices against known colour
 * coordinates, ParseANSI's decoding of a colour escape, and ADCCollection's per-item property
 * descriptors. Only the ParseANSI test touches static state, and it clears the shared decoded list
 * before and after.
 */
using System.ComponentModel;
using System.Drawing;
using Alleza.CCM;
using Alleza.Display;
using Alleza.Remote;
using Alleza.util.ANSI;
using Xunit;

namespace Alleza.Tests
{
    // One class, so the tests run one after another: ParseANSI keeps its colours and decoded
    // characters in static fields.
    public class LibraryBuildTests
    {
        [Fact]
        public void ColorSpaceGivesBT709MatrixAndTransformsSourceToTarget()
        {
            ColorSpace bt709 = new ColorSpace(ColorSpaces.BT709);
            Matrix npm = bt709.ToNPM();
            // Written row by row, as npm's nine indices are read.
            float[] expected = {
                0.4124f, 0.3576f, 0.1805f,
                0.2126f, 0.7152f, 0.0722f,
                0.0193f, 0.1192f, 0.9505f
            };
            for (int i = 0; i < 9; i++)
                Assert.Equal(expected[i], npm[i], 5e-4);

            Matrix t = ColorSpace.Transform(bt709, new ColorSpace(ColorSpaces.BT709));
            for (int i = 0; i < 9; i++)
                Assert.Equal(i % 4 == 0 ? 1.0 : 0.0, t[i], 1e-5);

            // EBU red, taken to NTSC 1953 RGB, shows on an NTSC 1953 display as EBU red.
            ColorSpace ebu = new ColorSpace(ColorSpaces.EBU);
            ColorSpace ntsc = new ColorSpace(ColorSpaces.NTSC1953);
            float[] red = ntsc.ToNPM() * (ColorSpace.Transform(ebu, ntsc) * new float[] { 1, 0, 0 });
            // Chromaticity from XYZ: x = X/(X+Y+Z), y = Y/(X+Y+Z), which must match the EBU red
            // primary.
            Assert.Equal(ebu.Red.x, red[0] / (red[0] + red[1] + red[2]), 1e-4);
            Assert.Equal(ebu.Red.y, red[1] / (red[0] + red[1] + red[2]), 1e-4);
        }

        [Fact]
        public void ParseANSIAppliesColourEscape()
        {
            ParseANSI p = new ParseANSI();
            // DecodedANSICode is static, so characters left by earlier decodes would shift the
            // indices below.
            ParseANSI.DecodedANSICode.Clear();
            p.AddANSIString("A\x1b[31;44mB");
            p.ParseBuffer();

            // The escape adds no entry of its own: "A" and "B" give two, and 31;44 sets red text
            // on blue, leaving "A" in the default DarkGray.
            Assert.Equal(2, ParseANSI.DecodedANSICode.Count);
            ANSIChar a = (ANSIChar)ParseANSI.DecodedANSICode[0];
            ANSIChar b = (ANSIChar)ParseANSI.DecodedANSICode[1];
            Assert.Equal((byte)'A', a.character);
            Assert.Equal(Color.DarkGray, a.fontcolor);
            Assert.Equal((byte)'B', b.character);
            Assert.Equal(Color.Red, b.fontcolor);
            Assert.Equal(Color.Blue, b.backgroundcolor);
            ParseANSI.DecodedANSICode.Clear();
        }

        [Fact]
        public void ADCCollectionGivesOnePropertyPerItem()
        {
            ADCCollection coll = new ADCCollection();
            ADC first = new ADC();
            ADC second = new ADC();
            coll.Add(first);
            coll.Add(second);

            PropertyDescriptorCollection pds = TypeDescriptor.GetProperties(coll);

            Assert.Equal(2, pds.Count);
            // Each item's property is named "#" plus its index in the collection.
            Assert.Equal("#0", pds[0].Name);
            Assert.Equal("#1", pds[1].Name);
            Assert.Same(second, pds[1].GetValue(coll));
            Assert.Equal(typeof(ADC), pds[1].PropertyType);
        }
    }
}
