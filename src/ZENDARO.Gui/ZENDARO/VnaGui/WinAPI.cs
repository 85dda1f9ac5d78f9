/*
 * Wraps native Windows CE calls from coredll and aygshell for the GUI: window styles, showing a
 * form without activating it, system time, key events, sound and wave-out volume. The style
 * helpers read a window's style word, OR in extra bits, write it back and refresh the control so
 * the new style is drawn. GetVolume converts the raw wave-out volume to a 0..max scale.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace ZENDARO.VnaGui
{
    // System related APIs
    internal class WinAPI
    {
        /// <summary>
        /// GWL_STYLE is the GetWindowLong/SetWindowLong index of the style word; the TCS_ and BS_
        /// values are bits that get ORed into it.
        /// </summary>
        public const int GWL_STYLE = -16;
        public const int TCS_BUTTONS = 0x0100;
        public const int TCS_HOTTRACK = 0x0040;
        public const int BS_MULTILINE = 0x00002000;

        const int SW_HIDE = 0;
        const int SW_SHOW = 1;

        /// <summary>
        /// Flags for keybd_event: press a key with KEYEVENTF_KEYDOWN (0) and release it with
        /// KEYEVENTF_KEYUP.
        /// </summary>
        public const int KEYEVENTF_KEYUP = 0x0002;
        public const int KEYEVENTF_KEYDOWN = 0x0000;


        /// <summary>
        /// Bit flags for SHFullScreen's dwState; flags for different screen elements can be ORed
        /// together in one call.
        /// </summary>
        internal const int SHFS_HIDESIPBUTTON = 8;
        internal const int SHFS_HIDESTARTICON = 32;
        internal const int SHFS_HIDETASKBAR = 2;
        internal const int SHFS_SHOWSIPBUTTON = 4;
        internal const int SHFS_SHOWSTARTICON = 16;
        internal const int SHFS_SHOWTASKBAR = 1;

        [DllImport("coredll", SetLastError = true)]
        private static extern int FindWindow(string className, string windowText);
        
        [DllImport("coredll", EntryPoint = "ShowWindow")]
        private static extern int ShowWindow(IntPtr hwnd, int command);
       

        [DllImport("coredll", EntryPoint = "EnableWindow", SetLastError = true)]
        public static extern bool EnableWindow(int hwnd, bool enabled);

        [DllImport("coredll", EntryPoint = "MoveWindow", SetLastError = true)]
        private static extern IntPtr MoveWindow(IntPtr hwnd, int x, int y, int w, int l, int repaint);


        [DllImport("coredll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("coredll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        
        [DllImport("coredll.dll", EntryPoint = "GetSystemTime", SetLastError = true)]
        public static extern void WinCEGetSystemTime(ref SystemTime st);

        [DllImport("coredll.dll", EntryPoint = "SetSystemTime", SetLastError = true)]
        public static extern bool WinCESetSystemTime(ref SystemTime st);

        /// <summary>
        /// The field order and ushort widths match the native SYSTEMTIME layout, which
        /// GetSystemTime fills and SetSystemTime reads by ref.
        /// </summary>
        public struct SystemTime
        {
            public ushort Year, Month, DayOfWeek, Day, Hour, Minute, Second, Millisecond;
        }


        [DllImport("coredll.dll", EntryPoint = "keybd_event", SetLastError = true)]
        public static extern void keybd_event(	byte bVk, byte bScan, int dwFlags, int dwExtraInfo);

        [DllImport("coredll.dll", EntryPoint = "GetForegroundWindow", SetLastError = true)]
        internal static extern IntPtr GetForegroundWindow();

        [DllImport("coredll", EntryPoint = "SendMessage")]
        public static extern uint SendMessage(IntPtr hWnd, uint msg, uint wparam, uint lparam);
     
        [DllImport("aygshell.dll", SetLastError = true)]
        internal static extern bool SHFullScreen(IntPtr hwndRequester, int dwState);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern int waveOutGetVolume(IntPtr hwo, out uint dwVolume);

        [DllImport("coredll.dll", SetLastError = true)]
        public static extern int waveOutSetVolume(IntPtr hwo, uint dwVolume);

        [DllImport("coredll.dll")]
        public static extern int PlaySound(string szSound, IntPtr hModule, int flags);


        /// <summary>
        /// Reads the current style first so its existing bits are kept; writing BS_MULTILINE alone
        /// would clear them. Reading Handle creates the native control if it does not exist yet.
        /// </summary>
        public static void MakeButtonMultiline(Button b)
        {
            IntPtr btnHandle = b.Handle;
            int style = GetWindowLong(btnHandle, GWL_STYLE);
            SetWindowLong(btnHandle, GWL_STYLE, style | BS_MULTILINE);
            b.Refresh();
        }

        /// <summary>
        /// ORs in both bits so the tabs draw as buttons with hot tracking, and the control keeps
        /// its other styles.
        /// </summary>
        public static void TabControlHotTrack(TabControl b)
        {
            IntPtr tabHandle = b.Handle;
            int style = GetWindowLong(tabHandle, GWL_STYLE);
            SetWindowLong(tabHandle, GWL_STYLE, style | TCS_BUTTONS | TCS_HOTTRACK);
            b.Refresh();
        }

        public static void HideTaskBar()
        {
            IntPtr h = GetForegroundWindow();
        }

        /// <summary>
        /// Shows the form without activating it, so the window that has focus keeps it.
        /// </summary>
        public static void ShowWithouActivation(Form f)
        {
            IntPtr h = f.Handle;
            // SW_SHOWNA
            ShowWindow(h, 8);
        }

        #region Volume

        public static int GetVolume(int max)
        {
            uint u = 0;
            // With IntPtr.Zero as the device handle, the call reads the default output. The low 16
            // bits hold the left-channel level; that level is used as the mono value.
            waveOutGetVolume(IntPtr.Zero, out u);
            ushort mono = (ushort)(u & 0xFFFF);
            // Integer division scales 0..0xFFFF to 0..max. With max 100 the step is 65535/100 =
            // 655, so 0xFFFF gives 100 and 0x8000 (32768) gives 50. A max of 0 throws
            // DivideByZeroException.
            int ret = (mono / (0xFFFF / max));

            return ret;
        }


        /// <summary>
        /// Returns the volume as a percentage, from 0 to 100.
        /// </summary>
        public static int GetVolume()
        {
            return GetVolume(100);
        }



        #endregion

        static StringBuilder directoryListing(string path, string indent)
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            DirectoryInfo[] children = dir.GetDirectories();
            StringBuilder newstr = new StringBuilder();
            foreach (DirectoryInfo child in children)
            {
                newstr.AppendLine(indent + child.Name);

                newstr.Append(directoryListing(child.FullName, indent + ".."));
            }
            return newstr;
        }
       
    
    }
}
