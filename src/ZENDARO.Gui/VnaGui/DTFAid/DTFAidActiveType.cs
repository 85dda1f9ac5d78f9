/*
 * Which DTFAid part is active: setup, value 0, or cable list.
 */
namespace ZENDARO.Gui.VnaGui.DTFAid
{
    public enum DTFAidActiveType
    {
        Setup = 0,
        CableList,
    }
}
