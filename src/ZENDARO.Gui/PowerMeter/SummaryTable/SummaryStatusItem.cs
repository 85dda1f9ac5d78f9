/*
 * Summary status rows in declared order; MaxItem, value 6, counts them.
 */
namespace ZENDARO.Gui.PowerMeter.SummaryTable
{
    public enum SummaryStatusItem
    {
        Freq = 0,
        Zero,
        OffsetValue,
        Relative,
        MaxHold,
        RunningAvg,

        MaxItem
    }
}
