/*
 * Calibration states: measurement, calibration, and cal on or off.
 */
namespace ZENDARO.VnaApp.RFCalibration.StateController
{
    internal enum CalStateEnum
    {
        MeasurementState,
        CalibrationState,
        CalOnState,
        CalOffState,
    }
}
