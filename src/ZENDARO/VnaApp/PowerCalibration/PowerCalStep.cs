/*
 * Power calibration progress; BothPortsCalibrated is 3, the bitwise OR of the two per-port values
 * 1 and 2.
 */
namespace ZENDARO.VnaApp.PowerCalibration
{
    internal enum PowerCalStep
    {
        None = 0,
        Port1Calibrated = 1,
        Port2Calibrated = 2,
        BothPortsCalibrated = 3,
    }
}
