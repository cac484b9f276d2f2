/*
 * Wraps a CA200SRVRLib Ca200Class instance, created in the constructor, so the program can drive a
 * CA210 colour analyzer through IColorAnalyzer. Connect sets SingleCa.RemoteMode to 1 and then
 * calls AutoConnect, while Disconnect and Dispose set RemoteMode to 0 and call AutoConnect again.
 * Measurement and zero calibration go through ca200.SingleCa, and failures come back as false
 * instead of exceptions.
 */
using System;
using CA200SRVRLib;
using System.IO.Ports;
using System.ComponentModel;

namespace Alleza.Remote.Konica
{
    [TypeConverter(typeof(Alleza.util.CA210Converter))]
    public class CA210 : Ca200, IColorAnalyzer
    {
        private bool enable;

        [Browsable(true),
        Category("CA210"),
        Description("CA210 연결 시도를 할것인지 표시하거나 설정합니다.")]
        public bool Enable
        {
            get {return enable;}
            set {enable = value;}
        }
        
        /// <summary>
        /// CA200 에서 Ca200을 상속받는다.
        /// </summary>
        public Ca200 ca200;
        /// <summary>
        /// Set true by AutoConnect or Connect once ca200.AutoConnect returns without throwing, and
        /// false by a successful Disconnect; callers can also overwrite it through IsConnected.
        /// </summary>
        private bool isConnected;
        private SerialPort Serial;
        /// <summary>
        /// Starts true, so IsZeroCalibrated reports true until a CalZero call throws.
        /// </summary>
        private bool isZeroCalibrated = true;

        public CA210()
        {
            ca200 =  new CA200SRVRLib.Ca200Class();
        }

        public bool IsConnected
        {
            get { return isConnected;  }
            set { isConnected = value;  }
        }

        public SerialPort sp
        {
            get {return Serial; }
            set {Serial = value; }
        }

        public void AutoConnect()
        {
            // Any exception from ca200.AutoConnect is discarded, and isConnected keeps its
            // previous value.
            try
            {
                ca200.AutoConnect();
                isConnected = true;
            }
            catch
            {
            }
        }

        public Ca SingleCa
        {
            get { return ca200.SingleCa; }
        }

        public Cas Cas
        {
            get { return ca200.Cas; }
        }

        /// <summary>
        /// Supplies a baud rate of 38400, so SetConfiguration(0, s, 1) runs as SetConfiguration(0,
        /// s, 1, 38400).
        /// </summary>
        public void SetConfiguration(int CaNumberVal, string ConnecStringVal, int PortVal)
        {
            SetConfiguration(CaNumberVal, ConnecStringVal, PortVal, 38400);
        }

        public void SetConfiguration(int CaNumberVal, string ConnecStringVal, int PortVal, int BaudRateVal)
        {
            ca200.SetConfiguration(CaNumberVal, ConnecStringVal, PortVal, BaudRateVal);
        }

        public bool Connect()
        {
            try
            {
                // RemoteMode is set on SingleCa before AutoConnect runs; an exception from either
                // step returns false and leaves isConnected unchanged.
                ca200.SingleCa.RemoteMode = 1;
                ca200.AutoConnect();
                isConnected = true;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void Disconnect()
        {
            try
            {
                // Uses the same steps as Connect but with RemoteMode 0; if either call throws,
                // isConnected keeps its current value.
                ca200.SingleCa.RemoteMode = 0;
                ca200.AutoConnect();
                isConnected = false;
            }
            catch
            {
            }
        }

        public bool IsZeroCalibrated
        {
            get { return isZeroCalibrated; }
        }

        public bool CalZero()
        {
            try
            {
                ca200.SingleCa.CalZero();
                isZeroCalibrated = true;
                return true;
            }
            catch
            {
                isZeroCalibrated = false;
                return false;
            }
        }

        public bool Measure(out float X, out float Y, out float Z)
        {
            try
            {
                // Readings are taken from SingleProbe only after Measure returns; on any
                // exception, all three outputs become 0 and the method returns false, so callers
                // must check the return value rather than the numbers.
                ca200.SingleCa.Measure(0);
                X = ca200.SingleCa.SingleProbe.X;
                Y = ca200.SingleCa.SingleProbe.Y;
                Z = ca200.SingleCa.SingleProbe.Z;
                return true;
            }
            catch
            {
                X = Y = Z = 0.0f;
                return false;
            }
        }

        #region IDisposable Members

        private bool disposed = false;

        private void Dispose(bool disposing)
        {
            // The flag turns repeated Dispose calls into no-ops.
            if (!this.disposed)
            {
                // The COM calls run only on an explicit Dispose, because on the finalizer path the
                // wrapped object may already be released.
                if (disposing)
                {
                    ca200.SingleCa.RemoteMode = 0;
                    ca200.AutoConnect();
                }

                // Modify disposed variable.
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~CA210()
        {
            Dispose(false);
        }
        #endregion
    }
}
