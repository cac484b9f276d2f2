namespace Alleza.Remote
{
    /// <summary>
    /// Registers of the probe's ADC. CREGL is the control register: the low nibble holds the
    /// integration interval and bits 4 to 6 the reference current (TRUEYE.IntegrationTime and
    /// TRUEYE.ReferenceCurrent read and write those fields).
    /// </summary>
    public class ADC
    {
        /// <summary>
        /// Register code in the low nibble of CREGL; the unit is msec. The code only gives the unit,
        /// so the steps are assumed: code n = 2^n ms.
        /// </summary>
        public enum IntegrationIntervals
        {
            ms1 = 0, ms2, ms4, ms8, ms16, ms32, ms64, ms128,
            ms256, ms512, ms1024, ms2048, ms4096, ms8192, ms16384, ms32768
        }

        /// <summary>
        /// Register code already placed in bits 4 to 6 of CREGL, so it is OR-ed in without a
        /// shift; the unit is nA. The code only gives the unit, so the steps are assumed: x4 from
        /// 20 nA.
        /// </summary>
        public enum ReferenceCurrents
        {
            nA20 = 0x00, nA80 = 0x10, nA320 = 0x20, nA1280 = 0x30, nA5120 = 0x40
        }

        public byte CREGL
        {
            get { return cregl; }
            set { cregl = value; }
        }
        private byte cregl;
    }
}
