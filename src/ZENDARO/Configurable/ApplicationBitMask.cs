using ZENDARO.Common;

namespace ZENDARO.Configurable
{
    /// <summary>
    /// Enumerate Application applications.  The value is use as IDs for health check.  PLease modify health 
    /// file once we added anything here. 
    /// </summary>
    public enum ApplicationBitMask
    {
        /// <summary>
        /// Cable and Antenna S11
        /// </summary>       
        VnaApp = 2,
        /// <summary>
        /// Power Meter App
        /// </summary>       
        PowerMeter = 6,
        /// <summary>
        /// High Accuracy Power Meter
        /// </summary>
        HighAccuracyPM = 10,
        /// <summary>
        /// MicroWave VNA S21
        /// </summary>       
        uWaveVnaApp = 26,
        /// <summary>
        /// Classic Cal Mode. Refers to Cable & Antenna Classic Cal Mode in VnaApp.
        /// </summary>
        CAClassic = 201,
        /// <summary>
        /// Vector Voltmeter
        /// </summary>       
        VVM = 102,
        /// <summary>
        /// VIP
        /// </summary>
        VIP = 202,
        InstaCal = 203
    }


}
