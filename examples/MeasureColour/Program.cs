/*
 * Shows one colour on the pattern generator and measures it with the colorimeter. The generator is
 * connected first, then the meter is connected and zero-calibrated, and a single XYZ reading is
 * printed with its xy and u'v' values. Exit code 1 marks any failed step.
 */
using System;
using Alleza.Display;
using Alleza.Remote;
using Alleza.Remote.Konica;
using TestPatternGenerator = Alleza.CCM.RemoteTarget.TestPatternGenerator;

namespace MeasureColour
{
    /// <summary>
    /// Shows a colour on a BlackBox pattern generator, measures it with a CA-210 and prints its
    /// chromaticity. Usage: MeasureColour [r g b], 10-bit levels (default 1023 0 0, red).
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            ushort r = 1023, g = 0, b = 0;
            // Any other argument count keeps the default red; ushort.Parse throws on text that is
            // not a number from 0 to 65535.
            if (args.Length == 3)
            {
                r = ushort.Parse(args[0]);
                g = ushort.Parse(args[1]);
                b = ushort.Parse(args[2]);
            }

            BlackBox bb = new BlackBox();
            if (!bb.Connect())
            {
                Console.WriteLine("No BlackBox found.");
                return 1;
            }
            CA210 ca = new CA210();
            // The || short-circuits, so CalZero runs only on a connected meter.
            if (!ca.Connect() || !ca.CalZero())
            {
                Console.WriteLine("The CA-210 did not connect or zero-calibrate.");
                bb.Disconnect();
                return 1;
            }

            bb.TPG(TestPatternGenerator.ExternalBB, r, g, b);
            float X, Y, Z;
            bool measured = ca.Measure(out X, out Y, out Z);
            // Both devices are released before the result is checked, so a failed reading still
            // disconnects them.
            ca.Disconnect();
            bb.Disconnect();
            if (!measured)
            {
                Console.WriteLine("The measurement failed.");
                return 1;
            }

            Color_xy xy = ColorSpace.GetFromXYZ(X, Y, Z);
            Color_uv uv = ColorSpace.GetFrom_xy(xy);
            Console.WriteLine("RGB {0} {1} {2}: XYZ {3:F3} {4:F3} {5:F3}", r, g, b, X, Y, Z);
            Console.WriteLine("x {0:F4} y {1:F4}  u' {2:F4} v' {3:F4}", xy.x, xy.y, uv.x, uv.y);
            return 0;
        }
    }
}
