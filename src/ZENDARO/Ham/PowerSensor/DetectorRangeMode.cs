namespace ZENDARO.Ham.PowerSensor
{
    /// <summary>
    /// Numeric values are fixed, and Mid is 3 rather than lying between Low and High.
    /// </summary>
    public enum DetectorRangeMode
    {
        Auto = 0,
        Low = 1,
        High = 2,
        Mid = 3,
        // The names the power calibration and the sensors use.
        AUTO = Auto,
        LOWER = Low,
        LowPower = Low,
        HighPower = High
    }
}
