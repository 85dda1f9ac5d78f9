// Stand-in for OpenNETCF.Win32.KeyboardHook, KeyData and WM (Smart Device Framework), as the
// launcher's hotkey handler names them. The desktop has no system-wide keyboard hook for it to
// install, and the launcher connects no handler, so the hook only keeps its Enabled flag.
namespace OpenNETCF.Win32
{
    public class KeyboardHook
    {
        public bool Enabled { get; set; }
    }

    public struct KeyData
    {
        public int KeyCode;
        public int ScanCode;
    }

    public enum WM
    {
        KEYDOWN = 0x0100
    }
}
