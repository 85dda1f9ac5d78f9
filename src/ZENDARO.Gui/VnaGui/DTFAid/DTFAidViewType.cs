/*
 * DTFAid view choices, with None last at value 3.
 */
namespace ZENDARO.Gui.VnaGui.DTFAid
{
    public enum DTFAidViewType
    {
        DTFAid = 0,
        DistanceInfo,
        TimeInfo,
        None,
    }
}
