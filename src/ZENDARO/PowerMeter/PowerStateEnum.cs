/*
 * Four power meter states with values 0 to 3; each uppercase alias shares its counterpart's value
 * and dictionary key.
 */
namespace ZENDARO.PowerMeter
{
    internal enum PowerStateEnum
    {
        MeasurementState,
        CalibrationState,
        IdleState,
        ZeroingState,
        POWERMEAS_STATE = MeasurementState,
        POWERCAL_STATE = CalibrationState,
        IDLE_STATE = IdleState,
        ZEROING_STATE = ZeroingState
    }
}
