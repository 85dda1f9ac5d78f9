// Replaces the missing vendor control library EvreRex.TextViewer with the members the GUI calls:
// the library's Windows CE settings.
namespace EvreRex.TextViewer
{
    /// <summary>
    /// Settings of the TextViewer library that apply to Windows CE only.
    /// </summary>
    public class WinCESettings : EvreRex.Common.WinCESettings
    {
        /// <summary>
        /// Static, so one value applies to every viewer in the process: draw without GDI+.
        /// </summary>
        public static bool DisableGdiPlus;
    }
}
