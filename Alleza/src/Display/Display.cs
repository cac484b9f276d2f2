using System;

namespace Alleza.Display
{
    /// <summary>
    /// A pair of floats
    /// </summary>
    public class FloatPair
    {
        /// <summary>
        /// Defaults to the smallest positive float rather than zero; the constructor always
        /// overwrites both.
        /// </summary>
        public float x = 1e-45f;
        public float y = 1e-45f;

        /// <summary>
        /// A pair of floats
        /// </summary>
        /// <param name="fx">x</param>
        /// <param name="fy">y</param>
        public FloatPair(float fx, float fy)
        {
            this.x = fx;
            this.y = fy;
        }
    }

    /// <summary>
    /// Is a set of points
    /// </summary>
    public class ColorSpace
    {
        /// <summary>
        /// The red point
        /// </summary>
        public Color_xy Red;

        /// <summary>
        /// The green point
        /// </summary>
        public Color_xy Green;

        /// <summary>
        /// The blue point
        /// </summary>
        public Color_xy Blue;

        /// <summary>
        /// The white point
        /// </summary>
        public Color_xy White;

        private ColorSpaces _colorSpace;

        public string Name = String.Empty;


        /// <summary>
        /// Creates a color space.
        /// </summary>
        /// <param name="space">The color space to create</param>
        public ColorSpace(ColorSpaces space)
        {
            // Goes through the Space setter so the primaries, white point and Name are filled in
            // before the object is used.
            Space = space;
        }

        /// <summary>
        /// The color space to express
        /// </summary>
        public ColorSpaces Space
        {
            get
            {
                return _colorSpace;
            }
            set
            {
                // Each case sets all four chromaticities and the Name together, so a ColorSpace
                // never mixes points from two standards.
                switch (value)
                {
                    case ColorSpaces.AdobeRGB:
                        Red = new Color_xy(0.64f, 0.33f);
                        Green = new Color_xy(.21f, .71f);
                        Blue = new Color_xy(.15f, .06f);
                        White = ColorSpace.PredefinedWhite(WhitePoints.D65_CIE);
                        Name = "AdobeRGB";
                        break;

                    case ColorSpaces.BETA:
                        // BETA has no primaries yet; selecting it throws before _colorSpace
                        // changes, so the previous space is kept.
                        throw new Exception("Not Yet Implemented");

                    case ColorSpaces.BT709:
                        Red = new Color_xy(0.64f, 0.33f);
                        Green = new Color_xy(.3f, .6f);
                        Blue = new Color_xy(.15f, .06f);
                        White = ColorSpace.PredefinedWhite(WhitePoints.D65_CIE);
                        Name = "BT.709";
                        break;

                    case ColorSpaces.EBU:
                        Red = new Color_xy(0.64f, 0.33f);
                        Green = new Color_xy(.29f, .6f);
                        Blue = new Color_xy(.15f, .06f);
                        White = ColorSpace.PredefinedWhite(WhitePoints.D65_CIE);
                        Name = "EBU";
                        break;

                    case ColorSpaces.NTSC1953:
                        Red = new Color_xy(.67f, .33f);
                        Green = new Color_xy(.21f, .71f);
                        Blue = new Color_xy(.14f, .08f);
                        White = ColorSpace.PredefinedWhite(WhitePoints.IlluminantC);
                        Name = "NTSC1953";
                        break;

                    // RGB shares the SMPTE C primaries and D65 white, so both report the name
                    // "SMPTE C".
                    case ColorSpaces.RGB:
                    case ColorSpaces.SMPTE_C:
                        Red = new Color_xy(.63f, .34f);
                        Green = new Color_xy(.31f, .595f);
                        Blue = new Color_xy(.155f, .070f);
                        White = ColorSpace.PredefinedWhite(WhitePoints.D65_CIE);
                        Name = "SMPTE C";
                        break;

                    // Any other value gets BT.709 primaries with D65 but is named "Unknown", so it
                    // cannot be told apart from BT.709 by its points.
                    default:
                        Red = new Color_xy(0.64f, 0.33f);
                        Green = new Color_xy(.3f, .6f);
                        Blue = new Color_xy(.15f, .06f);
                        White = ColorSpace.PredefinedWhite(WhitePoints.D65_CIE);
                        Name = "Unknown";
                        break;
                }

                // Stored last, so Space only reports a value whose case completed without
                // throwing.
                this._colorSpace = value;
            }
        }
        
        /// <summary>
        /// Create Color_xy.  1-X-Y = Z, so Z is eliminated.
        /// </summary>
        /// <param name="X">The tristimulus value for the starting color space</param>
        /// <param name="Y">The tristimulus value for the starting color space</param>
        /// <param name="Z">The tristimulus value for the starting color space</param>
        /// <returns>Range = 0 to 1</returns>
        public static Color_xy GetFromXYZ(float X, float Y, float Z)
        {
            // Float division by zero does not throw in C#; an all-zero input gives NaN, so the
            // catch rarely supplies the zero result.
            try
            {
                return new Color_xy(X / (X + Y + Z), Y / (X + Y + Z));
            }
            catch
            {
                return new Color_xy(0f, 0f);
            }
        }


        /// <param name="x">Range = 0 to 1</param>
        /// <param name="y">Range = 0 to 1</param>
        public static Color_uv GetFrom_xy(float x, float y)
        {
            // Shared denominator of the CIE 1976 u'v' conversion; for D65 (0.31272, 0.32903) it is
            // about 6.3229, giving u' about 0.1978 and v' about 0.4683.
            float x4 = (-2 * x) + (12 * y) + 3;

            // Checked explicitly because float division would otherwise give Infinity or NaN
            // without an error.
            if (x4 == 0)
            {
                throw new InvalidOperationException("Divide by zero");
            }

            return new Color_uv((4 * x) / x4, (9 * y) / x4);

        }

        public static Color_uv GetFrom_xy(Color_xy xy)
        {
            return ColorSpace.GetFrom_xy(xy.x, xy.y);
        }

        /// <summary>
        /// Creates the white point associated with the correlated chromaticitiy (CCT) temperature (often marked by °K).
        /// </summary>
        public static Color_xy PredefinedWhite(WhitePoints wp)
        {
            // Values not listed below fall through and return (0, 0), which ToNPM would later
            // divide by.
            Color_xy Ret = new Color_xy(0f, 0f);

            switch (wp)
            {
                case WhitePoints.D50_CIE: Ret = new Color_xy(0.34567f, 0.35851f); break;
                case WhitePoints.D55_CIE: Ret = new Color_xy(0.33243f, 0.34744f); break;
                case WhitePoints.D65_CIE: Ret = new Color_xy(0.31272f, 0.32903f); break;
                case WhitePoints.D75_CIE: Ret = new Color_xy(0.29903f, 0.31488f); break;
                case WhitePoints.D93_JAPAN: Ret = new Color_xy(0.283f, 0.298f); break;
                case WhitePoints.IlluminantA: Ret = new Color_xy(0.44758f, 0.40745f); break;
                case WhitePoints.IlluminantC: Ret = new Color_xy(0.31006f, 0.31616f); break;
            }

            return Ret;

        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Columns are the red, green and blue primaries as (x, y, z), with z = 1 - x - y; for
        /// BT.709 red this is (0.64, 0.33, 0.03).
        /// </summary>
        public Matrix PrimaryMatrix()
        {
            return new Matrix(this.Red.x, this.Green.x, this.Blue.x,
                this.Red.y, this.Green.y, this.Blue.y,
                1 - (this.Red.x + this.Red.y), 1 - (this.Green.x + this.Green.y), 1 - (this.Blue.x + this.Blue.y));
        }

        /// <summary>
        /// Builds the normalized primary matrix: the primaries are scaled so that RGB (1, 1, 1)
        /// maps to the white point with Y = 1.
        /// </summary>
        public Matrix ToNPM()
        {
            Matrix X = this.PrimaryMatrix();
            // White point as XYZ with Y fixed at 1; for D65 this is about (0.9504, 1, 1.0889).
            // White.y must not be zero.
            float[] Y = new float[] { this.White.x / this.White.y, 1.0f, (1.0f - (this.White.x + this.White.y)) / this.White.y };
            // Solves for the per-primary scale factors that make the columns add up to the white
            // XYZ.
            float[] D = Matrix.Inverse(X) * Y;
            Matrix D2 = new Matrix(D[0], 0, 0, 0, D[1], 0, 0, 0, D[2]);
            // Scales each column of the primary matrix by its factor, so the middle row holds the
            // luminance weights.
            return X * D2;
        }

        public static Matrix Transform(ColorSpace s, ColorSpace t)
        {
            // Inverse of the target matrix times the source matrix: source RGB to XYZ, then XYZ
            // to target RGB.
            Matrix outMatrix = Matrix.Inverse(t.ToNPM()) * s.ToNPM();
            float A = outMatrix[0] + outMatrix[1] + outMatrix[2];
            float B = outMatrix[3] + outMatrix[4] + outMatrix[5];
            float C = outMatrix[6] + outMatrix[7] + outMatrix[8];

            // Largest row sum. Dividing by it keeps every row sum at or below 1, so full white
            // cannot drive a channel above full scale.
            float X = A > B ? A > C ? A : C : B > C ? B : C;

            for (int i = 0; i < 9; ++i)
            {
                outMatrix[i] /= X;
            }

            return outMatrix;

        }
    }

}
