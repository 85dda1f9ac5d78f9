namespace ZENDARO.Gui.PowerMeter.SummaryTable
{
    /// <summary>
    /// To specify measurement item.
    /// </summary>
    public enum SummaryDataItem
    { 
        /// <summary>
        /// MaxItem equals the number of measurement items, 10. Add new items before it.
        /// </summary>
        ForwardAverage = 0,
        CrestFactor,
        BurstPowerManual,
        BurstPowerAuto,
        PeakEnvelopePower,
        CCDF,
        ReverseAverage,
        ReflectionCoef,
        ReturnLoss,
        VSWR,

        MaxItem //make sure to add new menu before this one.
    }
}
