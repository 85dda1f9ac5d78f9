/*
 * Summary table setting rows; MaxItem, value 4, counts the four rows.
 */
namespace ZENDARO.Gui.PowerMeter.SummaryTable
{
    public enum SummarySettingItem
    { 
        Modulation = 0,
        DutyCycle,
        VideoBW,
        CCDFThreshold,

        MaxItem
    }
}
