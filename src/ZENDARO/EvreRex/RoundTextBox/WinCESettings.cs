namespace EvreRex.RoundTextBox
{
    /// <summary>
    /// Settings of the RoundTextBox library that apply to Windows CE only; the image settings are
    /// EvreRex.Common's.
    /// </summary>
    public class WinCESettings : EvreRex.Common.WinCESettings
    {
        /// <summary>
        /// Static, so one value applies to every text box in the process: draw without GDI+.
        /// </summary>
        public static bool TurnOffGDI;
    }
}
