/*
 * Signals a separate launcher process by sending WM_USER messages to the window titled
 * "ZENDARO_LAUNCHER", with the WParam code selecting the action. The window is looked up lazily
 * and cached in a static field. Each notifier returns false without sending when the handle is
 * IntPtr.Zero, and true after sending. The fail count reported by StartupFailCount is only what
 * InitializeStartupFailCounter stored, and the reset and increment messages do not change it.
 * TriggerHeartBeatTick turns a stream of tick calls into periodic alive messages.
 */
using System.Diagnostics;
using PostSharp.Extensibility;
using ZENDARO.Core.CrossCutting;
using OpenNETCF.Win32;
using Microsoft.WindowsCE.Forms;

namespace ZENDARO.Common.Threading
{
    public class LauncherProxy
    {
        /// <summary>
        /// WM_USER is the base of the application-defined message range. Every request uses this
        /// same message and differs only in WParam.
        /// </summary>
        private const int WM_USER = 0x0400;
        private const int WP_USER_WARM_RESTART = 256;
        private const int WP_USER_RESET_FAIL_COUNT_TO_ZERO = 512;
        private const int WP_USER_INCREMENT_FAIL_COUNT = 513;
        private const int WP_USER_APP_ALIVE = 514;
        private const int WP_USER_APP_STARTED = 515;
        private const int WP_USER_PAUSE_HEARTBEAT_MONITOR = 516;
        private const int WP_USER_RESUME_HEARTBEAT_MONITOR = 517;
        private const long HEART_BEAT_INTERVAL = 500;

        /// <summary>
        /// Local copy of the launcher's fail count. It is set only through
        /// InitializeStartupFailCounter.
        /// </summary>
        private static int _startupFailCount = 0;
        /// <summary>
        /// Counts calls to TriggerHeartBeatTick since the last heartbeat.
        /// </summary>
        private static long _tickCount = 0;
        private static Win32Window _launcherWindow = null;

        public static void InitializeStartupFailCounter(int value)
        {
            _startupFailCount = value;
        }
		
		public static int StartupFailCount
        {
            get { return _startupFailCount; }
        }

        public static Win32Window LauncherWindow
        {
            get
            {
                // The lookup repeats on every access while the cached value is null. Once a window
                // is found, it is reused until the setter replaces it.
                if (_launcherWindow == null)
                    _launcherWindow = Win32Window.FindWindow(null, "ZENDARO_LAUNCHER");
                return _launcherWindow;
            }
            set
            {
                _launcherWindow = value;
            }
        }

        public static bool NotifyWarmRestart()
        {
			// The window is read once into a local, so the handle check and the message use the
			// same object.
			Win32Window wnd = LauncherWindow;
			
			if (wnd.Handle == System.IntPtr.Zero) {
                return false;
            }
			
			Message msg;
			msg = new Message();

            msg.HWnd = wnd.Handle;
			msg.Msg = WM_USER;
			msg.WParam = (System.IntPtr)WP_USER_WARM_RESTART;
			
			// The request carries no data beyond WParam. LParam is left at its default.
			MessageWindow.SendMessage(ref msg);

			return true;
        }

        [Async]
        public static bool ResetStartUpFailCounter()
        {
			Win32Window wnd = LauncherWindow;
			if (wnd.Handle == System.IntPtr.Zero) {
                return false;
            }
			
			Message msg;
			msg = new Message();

            msg.HWnd  = wnd.Handle;
			msg.Msg = WM_USER;
			msg.WParam = (System.IntPtr)WP_USER_RESET_FAIL_COUNT_TO_ZERO;
			
			MessageWindow.SendMessage(ref msg);
			return true;

        }

        /// <summary>
        /// This and the following notifiers read LauncherWindow once for the check and again for
        /// HWnd.
        /// </summary>
        public static bool IncrementStartUpFailCounter()
        {
			if (LauncherWindow.Handle == System.IntPtr.Zero) {
                return false;
            }
			
			Message msg;
			msg = new Message();

            msg.HWnd = LauncherWindow.Handle;
			msg.Msg = WM_USER;
			msg.WParam = (System.IntPtr)WP_USER_INCREMENT_FAIL_COUNT;
			
			MessageWindow.SendMessage(ref msg);
			return true;
        }

        public static bool NotifyAppStillAlive()
        {
            if (LauncherWindow.Handle == System.IntPtr.Zero) {
                return false;
            }

			Message msg;
			msg = new Message();

            msg.HWnd = LauncherWindow.Handle;
			msg.Msg = WM_USER;
			msg.WParam = (System.IntPtr)WP_USER_APP_ALIVE;
			
			MessageWindow.SendMessage(ref msg);
			// Only the heartbeat is traced. With the TCP trace listener installed, this line also
			// reaches LOG sessions.
			Trace.WriteLine("Heartbeat sent ->");
			return true;
        }

        public static bool NotifyAppStartEvent()
        {
			if (LauncherWindow.Handle == System.IntPtr.Zero) {
                return false;
            }
			
			Message msg;
			msg = new Message();

            msg.HWnd = LauncherWindow.Handle;
			msg.Msg = WM_USER;
			msg.WParam = (System.IntPtr)WP_USER_APP_STARTED;
			
			MessageWindow.SendMessage(ref msg);
			return true;
        }

        public static void TriggerHeartBeatTick()
        {
            // Reset the ticks, we send a heartbeat when it's time
            if (_tickCount++ > HEART_BEAT_INTERVAL)
            {
                _tickCount = 0;
                NotifyAppStillAlive();
            }
        }

        // Pause the launcher's heartbeat monitor.
        public static bool PauseHeartBeatMonitor()
        {
			if (LauncherWindow.Handle == System.IntPtr.Zero) {
                return false;
            }
			
			Message msg;
			msg = new Message();

            msg.HWnd = LauncherWindow.Handle;

			msg.Msg = WM_USER;
			msg.WParam = (System.IntPtr)WP_USER_PAUSE_HEARTBEAT_MONITOR;
			
			MessageWindow.SendMessage(ref msg);
			return true;
        }

        // Resume the launcher's heartbeat monitor.
        public static bool ResumeHeartBeatMonitor()
        {
			if (LauncherWindow.Handle == System.IntPtr.Zero) {
                return false;
            }
			
			Message msg;
			msg = new Message();

            msg.HWnd = LauncherWindow.Handle;

			msg.Msg = WM_USER;
			msg.WParam = (System.IntPtr)WP_USER_RESUME_HEARTBEAT_MONITOR;
			
			MessageWindow.SendMessage(ref msg);
			return true;
        }
    }
}
