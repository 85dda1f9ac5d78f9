namespace EvreRex
{
    /// <summary>
    /// Settings of the TouchList library that apply to Windows CE only; the image settings are
    /// EvreRex.Common's.
    /// </summary>
    public class WinCESettings : EvreRex.Common.WinCESettings
    {
        /// <summary>
        /// Static, so one value applies to every list in the process: draw without GDI+.
        /// </summary>
        public static bool DisableGdiPlus;
    }
}
