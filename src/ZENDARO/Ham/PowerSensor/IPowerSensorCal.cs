/*
 * Calibration contract where state and table come back as untyped objects and measurements come
 * back as floats.
 */
namespace ZENDARO.Ham.PowerSensor
{
    public interface IPowerSensorCal
    {
        object GetCalState();
        object GetFrequencyPowerTable();
        float PerformMeasurement(float frequency, float referencePowerLevel, int index);
        void SaveCal();
    }
}
