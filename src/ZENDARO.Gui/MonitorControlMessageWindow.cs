/*
 * Hidden message window that makes the host exit the application when it receives the custom
 * message WM_USER + 1000 (2024) and passes every other message to the default handling.
 */
using Microsoft.WindowsCE.Forms;

namespace ZENDARO.Gui
{
    internal sealed class MonitorControlMessageWindow : MessageWindow
    {
        private const int WM_USER = 1024;
        private Main_Gui _host;

        internal MonitorControlMessageWindow(Main_Gui host)
            : base()
        {
            _host = host;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == (1000 + WM_USER))
                _host.ExitApplication();
            else
                base.WndProc(ref m);
        }
    }
}
