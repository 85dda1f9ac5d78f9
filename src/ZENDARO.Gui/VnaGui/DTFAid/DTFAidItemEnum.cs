/*
 * DTFAid rows grouped as range, cable and time settings, followed by Continue; MaxItem, value 12,
 * counts every row.
 */
namespace ZENDARO.Gui.VnaGui.DTFAid
{
    public enum DTFAidItemEnum
    {
        StartDistance = 0,
        StopDistance,
        StartFrequency,
        StopFrequency,
        DataPoints,
        Windowing,

        CableName,
        PropV,
        CableLoss,

        StartTime,
        StopTime,
        Continue,


        MaxItem
    }
}
