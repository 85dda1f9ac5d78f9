// Stand-in for OpenNETCF.Win32.KeyboardHook, KeyData and WM (Smart Device Framework), as the
// launcher's hotkey handler names them. The desktop has no system-wide keyboard hook for it to
// install, so the hook keeps its Enabled flag and raises KeyDetected for no key.
namespace OpenNETCF.Win32
{
    public delegate void KeyHookEventHandler(WM keyMessage, KeyData keyData);

    public class KeyboardHook
    {
        public bool Enabled { get; set; }

        public event KeyHookEventHandler KeyDetected;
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
