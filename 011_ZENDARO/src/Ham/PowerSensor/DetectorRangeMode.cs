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
        Mid = 3
    }
}
