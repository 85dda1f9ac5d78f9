/*
 * Styles for VIP display items, from zone name to scratch count, numbered from zero.
 */
namespace ZENDARO.Gui.VIP.VIPDisplay
{
    public enum VIPItemStyle    
    {
        ZoneName = 0,
        Diameter,
        Result,
        Defects,
        DefectCount,
        DefectArea,
        Scratches,
        ScratchesCount,
    }
}
