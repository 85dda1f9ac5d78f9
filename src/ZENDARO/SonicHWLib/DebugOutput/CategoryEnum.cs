namespace SonicHWLib.DebugOutput
{
    /// <summary>
    /// Tags debug output by subsystem; the values are fixed at 0 through 6.
    /// </summary>
    public enum CategoryEnum
    {
        PowerManagement = 0,
        Keypad = 1,
        RfVna = 2,
        uWaveVna = 3,
        IfGainCal = 4,
        WinCE_IO = 5,
        SelfTest = 6
    }
}
