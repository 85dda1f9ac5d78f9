// Stand-in for Microsoft.WindowsCE.Forms.Message (.NET Compact Framework): a window message as
// MessageWindow.SendMessage carries it.
using System;

namespace Microsoft.WindowsCE.Forms
{
    public struct Message
    {
        public IntPtr HWnd { get; set; }
        public int Msg { get; set; }
        public IntPtr WParam { get; set; }
        public IntPtr LParam { get; set; }
    }
}
