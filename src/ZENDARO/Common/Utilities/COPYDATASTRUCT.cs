/*
 * Matches Win32 COPYDATASTRUCT for WM_COPYDATA; Sequential layout keeps dwData, cbData (byte
 * count) and lpData in native order.
 */
using System;

namespace ZENDARO.Common.Utilities
{
    [System.Runtime.InteropServices.StructLayout(
        System.Runtime.InteropServices.LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;
    }
}
