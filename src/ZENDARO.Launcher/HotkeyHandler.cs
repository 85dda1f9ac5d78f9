/*
 * Watches keyboard input through a hook that is enabled at construction. It turns each key message
 * into one of two events: one for an Escape key press and one for every other message.
 */
using System;
using OpenNETCF.Win32;
using OpenNETCF.Windows.Forms;

namespace WELRETIX.Launcher
{
    internal class HotkeyHandler
    {
        private const int VkEscape = 0x1B;
        private readonly KeyboardHook _kbHook;

        public HotkeyHandler()
        {
            // The hook is enabled at construction and KhKeyDetected is connected to it.
            _kbHook = new KeyboardHook { Enabled = true };
            _kbHook.KeyDetected += KhKeyDetected;
        }

        #region Event Handling

        public event EventHandler OnEscKeyDown;
        public event EventHandler OnEScKeyUp;
        public void KhKeyDetected(WM keyMessage, KeyData keyData)
        {
            // An Escape key-down counts only with key code 0x1B and a scan code of zero. Any other
            // message, including other key-downs, raises OnEScKeyUp.
            if (((int)keyMessage == (int)WM.KEYDOWN) & keyData.KeyCode == VkEscape && keyData.ScanCode == 0)
            {
                if (OnEscKeyDown != null) OnEscKeyDown(this, EventArgs.Empty);
            }
            else
            {
                if (OnEScKeyUp != null) OnEScKeyUp(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
