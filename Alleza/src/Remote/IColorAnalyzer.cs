using System.IO.Ports; 

namespace Alleza.Remote
{
    /// <summary>
    /// Common contract for serial colour meters. Measure and CalZero report success through their
    /// bool return.
    /// </summary>
    public interface IColorAnalyzer
    {
        /// <summary>
        /// Measure XYZ Value
        /// </summary>
        bool Measure(out float X, out float Y, out float Z);
        /// <summary>
        /// Calibration
        /// </summary>
        bool CalZero();
        /// <summary>
        /// Connect
        /// </summary>
        bool Connect();
        /// <summary>
        /// Disconnect
        /// </summary>
        void Disconnect();
        /// <summary>
        /// Check Connection
        /// </summary>
        bool IsConnected { get; }
        /// <summary>
        /// Connect---->Check Calibration Val
        /// </summary>
        bool IsZeroCalibrated { get; }

         /// <summary>
         /// The serial port the meter talks through. It is settable, so the port can be set or
         /// replaced from outside the implementation.
         /// </summary>
         SerialPort sp { get; set; }
    }
}
