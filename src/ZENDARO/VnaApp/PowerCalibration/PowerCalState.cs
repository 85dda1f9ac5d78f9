/*
 * Initial, PreparedForPowerCal and AfterPowerCal reuse the values of Idle, Run and Complete.
 */
namespace ZENDARO.VnaApp.PowerCalibration
{
    public enum PowerCalState
    { Idle, Run, Complete, Abort,
      Initial = Idle, PreparedForPowerCal = Run, AfterPowerCal = Complete };
}
