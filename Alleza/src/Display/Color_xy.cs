namespace Alleza.Display
{
    /// <summary>
    /// FloatPair derivative class for Color xy
    /// </summary>
    public class Color_xy : FloatPair
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fx">x value</param>
        /// <param name="fy">y value</param>
        public Color_xy(float fx, float fy) : base(fx, fy) { }
    }
}
