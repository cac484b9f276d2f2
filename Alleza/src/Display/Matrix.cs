using System;

namespace Alleza.Display
{
    /// <summary>
    /// 3x3 matrix of floats, stored row by row: index 0..2 is the first row, 3..5 the second and
    /// 6..8 the third.
    /// </summary>
    public class Matrix
    {
        private float[] m = new float[9];

        /// <summary>
        /// Takes the nine values row by row, either as nine arguments or as one float[9].
        /// </summary>
        public Matrix(params float[] m)
        {
            Array.Copy(m, this.m, 9);
        }

        public float this[int i]
        {
            get { return m[i]; }
            set { m[i] = value; }
        }

        /// <summary>
        /// Inverse through the cofactors divided by the determinant. A singular matrix gives
        /// infinities or NaN, as float division by zero does not throw.
        /// </summary>
        public static Matrix Inverse(Matrix a)
        {
            // Cofactors of the first row, reused for the determinant.
            float c0 = a[4] * a[8] - a[5] * a[7];
            float c1 = a[5] * a[6] - a[3] * a[8];
            float c2 = a[3] * a[7] - a[4] * a[6];
            float det = a[0] * c0 + a[1] * c1 + a[2] * c2;

            // The adjugate is the transposed cofactor matrix.
            return new Matrix(
                c0 / det, (a[2] * a[7] - a[1] * a[8]) / det, (a[1] * a[5] - a[2] * a[4]) / det,
                c1 / det, (a[0] * a[8] - a[2] * a[6]) / det, (a[2] * a[3] - a[0] * a[5]) / det,
                c2 / det, (a[1] * a[6] - a[0] * a[7]) / det, (a[0] * a[4] - a[1] * a[3]) / det);
        }

        public static Matrix operator *(Matrix a, Matrix b)
        {
            Matrix r = new Matrix(new float[9]);
            for (int row = 0; row < 3; row++)
            {
                for (int col = 0; col < 3; col++)
                {
                    r[row * 3 + col] = a[row * 3] * b[col] + a[row * 3 + 1] * b[3 + col] + a[row * 3 + 2] * b[6 + col];
                }
            }
            return r;
        }

        /// <summary>
        /// Matrix times a column vector of three values.
        /// </summary>
        public static float[] operator *(Matrix a, float[] v)
        {
            return new float[] {
                a[0] * v[0] + a[1] * v[1] + a[2] * v[2],
                a[3] * v[0] + a[4] * v[1] + a[5] * v[2],
                a[6] * v[0] + a[7] * v[1] + a[8] * v[2]
            };
        }

        public static float[] operator *(Matrix a, ushort[] v)
        {
            return a * new float[] { v[0], v[1], v[2] };
        }
    }
}
