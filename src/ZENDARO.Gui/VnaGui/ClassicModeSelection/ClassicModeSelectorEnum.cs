/*
 * Classic mode choices; MaxList, value 6, counts the six modes.
 */
namespace ZENDARO.Gui.VnaGui.ClassicModeSelection
{
    public enum ClassicModeSelectorEnum
    {
        FreqSWR = 0,
        FreqRL,
        CableLoss,
        TwoPCL,
        DTFSWR,
        DTFRL,

        MaxList
    }
}
