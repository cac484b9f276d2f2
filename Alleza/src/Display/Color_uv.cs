namespace Alleza.Display
{
    /// <summary>
    /// FloatPair derivative class for Color uv ('u prime, v prime')
    /// </summary>
    public class Color_uv : FloatPair
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fu">u' value</param>
        /// <param name="fv">v' value</param>
        public Color_uv(float fu, float fv) : base(fu, fv) { }
    }
}
