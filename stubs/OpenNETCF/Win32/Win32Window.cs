// Stand-in for OpenNETCF.Win32.Win32Window (Smart Device Framework): finds a window by its title.
// The windows that can be found are the MessageWindows of this machine (Microsoft.WindowsCE.Forms
// stand-in); a title nobody holds gives a window whose Handle is zero.
using System;
using Microsoft.WindowsCE.Forms;

namespace OpenNETCF.Win32
{
    public class Win32Window
    {
        private Win32Window(IntPtr handle)
        {
            Handle = handle;
        }

        public IntPtr Handle { get; private set; }

        public static Win32Window FindWindow(string className, string windowName)
        {
            return new Win32Window(MessageWindow.FindWindow(windowName));
        }
    }
}
