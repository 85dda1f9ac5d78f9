/*
 * Sensor measurement modes with fixed values from 0 to 17. The first ten follow the same order as
 * the fields of InlineSensorMeasurements.
 */
namespace ZENDARO.Core.Interfaces.Common.Constants
{
    public enum MeasurementModeEnum
    {
        /// <summary>
        /// Values are written out explicitly, so adding a member never renumbers the others.
        /// </summary>
        FwdAveragePower = 0,
        CrestFactor = 1,
        BurstAverageManual = 2,
        BurstAverageAuto = 3,
        PeakEnvelopePower = 4,
        CCDF = 5,
        RevAveragePower = 6,
        ReflectionCoeff = 7,
        ReturnLoss = 8,
        VSWR = 9,
        FwdMaxPeakPower = 10,
        FwdMinPeakPower = 11,
        FwdWaveform = 12,
        RevPeakPower = 13,
        PeakDelta = 14,
        Duty = 15,
        ReversePeakRatio = 16,
        /// <summary>
        /// Burst measurement before the sensor is given a mode.
        /// </summary>
        Burst = 17
    }
}
