/*
 * Returns HidController.Instance typed only as a Windows Forms IMessageFilter.
 */
using IMessageFilter = System.Windows.Forms.IMessageFilter;

namespace ZENDARO.SysServices.HidControl
{
    public static class KBoardHook
    {
        public static IMessageFilter Instance
        {
            get { return HidController.Instance; }
        }
    }
}
