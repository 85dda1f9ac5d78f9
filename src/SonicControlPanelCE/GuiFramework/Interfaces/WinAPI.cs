/*
 * Windows CE platform calls: the full-screen shell call from aygshell, plus foreground-window and
 * mouse-capture queries from coredll.
 */
using System;
using System.Runtime.InteropServices;

namespace GuiFramework.Interfaces
{
    public class WinAPI
    {
        /// <summary>
        /// Flags for the SHFullScreen state argument; each is a distinct power of two, so several
        /// can be combined with a bitwise OR.
        /// </summary>
        internal const int SHFS_SHOWTASKBAR = 1;
        internal const int SHFS_HIDETASKBAR = 2;
        internal const int SHFS_SHOWSIPBUTTON = 4;
        internal const int SHFS_HIDESIPBUTTON = 8;
        internal const int SHFS_SHOWSTARTICON = 16;
        internal const int SHFS_HIDESTARTICON = 32;

        /// <summary>
        /// SetLastError lets callers read the Win32 error code through Marshal.GetLastWin32Error
        /// after a failed call.
        /// </summary>
        [DllImport("aygshell.dll", EntryPoint = "SHFullScreen", SetLastError = true)]
        internal static extern bool SHFullScreen(IntPtr hwndRequester, int dwState);

        [DllImport("coredll.dll", EntryPoint = "GetForegroundWindow", SetLastError = true)]
        internal static extern IntPtr GetForegroundWindow();

        [DllImport("coredll.dll", EntryPoint = "GetCapture")]
        public static extern IntPtr GetCapture();

        public static void FullScreen()
        {
        }
    }
}
