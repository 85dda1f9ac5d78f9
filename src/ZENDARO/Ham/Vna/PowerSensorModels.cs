/*
 * Gives each power sensor model that the power calibration knows a model-number string taken from
 * the matching SensorModelEnum member with nameof, so each string always equals the enum name and
 * follows it if the member is renamed.
 */
using ZENDARO.Ham.HiPM;

namespace ZENDARO.Ham.Vna
{
    /// <summary>
    /// The model numbers a power sensor reports (IPowerSensorMeasurement.SensorModelNumber), one
    /// for each model of SensorModelEnum that the power calibration knows.
    /// </summary>
    public static class PowerSensorModels
    {
        /// <summary>
        /// Each value is the member's name as text: PSN50 gives "PSN50", MA24106A gives "MA24106A".
        /// </summary>
        public const string PSN50 = nameof(SensorModelEnum.PSN50);
        public const string MA24106A = nameof(SensorModelEnum.MA24106A);
        public const string MA24104A = nameof(SensorModelEnum.MA24104A);
        public const string MA24118A = nameof(SensorModelEnum.MA24118A);
        public const string MA24108A = nameof(SensorModelEnum.MA24108A);
        public const string MA24126A = nameof(SensorModelEnum.MA24126A);
        public const string SC8268 = nameof(SensorModelEnum.SC8268);
        public const string MA24240A = nameof(SensorModelEnum.MA24240A);
        public const string MA24105A = nameof(SensorModelEnum.MA24105A);
        public const string MA24140A = nameof(SensorModelEnum.MA24140A);
        public const string MA24208A = nameof(SensorModelEnum.MA24208A);
        public const string MA24218A = nameof(SensorModelEnum.MA24218A);
    }
}
