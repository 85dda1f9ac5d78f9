namespace ZENDARO.Gui.Common.Forms.Dialogs.MenuPage
{
    /// <summary>
    /// Max equals the mode count, 7. Add new modes before it.
    /// </summary>
    public enum MenuModeImages
    {
        CableAntennaAnalyzer = 0,
        CableAntennaAnalyzerClassic,      
        PowerMeter,
        HighAccuracyPowerMeter,
        Vna,
        VVM,
        VIP,
        Max //make sure to add new modes above max
    }
}
