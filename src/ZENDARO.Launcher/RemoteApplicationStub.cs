/*
 * Receives window messages from the interface process and turns each launcher command into a .NET
 * event. The window is a Windows CE MessageWindow whose text comes from the constructor. WndProc
 * decodes messages with id 0x400 by their WParam, logs them and raises the matching event, which
 * StateMachine subscribes to. Each Fire method checks for null, so an event with no subscriber is
 * skipped.
 */
using System;
using System.Diagnostics;
using Microsoft.WindowsCE.Forms;

namespace WELRETIX.Launcher
{
    /// <summary>
    /// Private Message Dispatcher for launcer and gui cummunication
    /// </summary>
    internal class RemoteApplicationStub : MessageWindow
    {
        /// <summary>
        /// Only messages with this id are decoded; all others pass straight to the base handler.
        /// </summary>
        private const int WmAppCustomMessage = 0x400; // WM_App + n

        public RemoteApplicationStub(string text)
        {
            Text = text;
        }


        #region Event handlling
        /// <summary>
        /// WndProc raises each event for one LauncherCommand value. The public Fire methods can
        /// also raise the first five of them directly.
        /// </summary>
        public event EventHandler AppPendingShutdownEvent;
        public event EventHandler AppStillAliveEvent;
        public event EventHandler AppStartedEvent;
        public event EventHandler AppResetFailCounterEvent;
        public event EventHandler AppIncrementFailCounterEvent;
        public event EventHandler PauseHeartbeatMonitorEvent;
        public event EventHandler ResumeHeartbeatMonitorEvent;

        public void FireResumeHeartbeatMonitorEvent(EventArgs e)
        {
            var handler = ResumeHeartbeatMonitorEvent;
            if (handler != null) handler(this, e);
        }

        public void FirePauseHeartbeatMonitorEvent(EventArgs e)
        {
            var handler = PauseHeartbeatMonitorEvent;
            if (handler != null) handler(this, e);
        }


        /// <summary>
        /// The two counter events have private Fire methods, so outside code can raise them only
        /// through a window message.
        /// </summary>
        private void FireIncreamentCounterEvent(EventArgs e)
        {
            EventHandler handler = AppIncrementFailCounterEvent;
            if (handler != null) handler(this, e);
        }


        private void FireResetCounterEvent(EventArgs e)
        {
            EventHandler handler = AppResetFailCounterEvent;
            if (handler != null) handler(this, e);
        }

        public void FireAppStartedEvent(EventArgs e)
        {
            EventHandler handler = AppStartedEvent;
            if (handler != null) handler(this, e);
        }

        public void FireAppStillAliveEvent(EventArgs e)
        {
            EventHandler handler = AppStillAliveEvent;
            if (handler != null) handler(this, e);
        }

        public void FireAppPendingShutdownEvent(EventArgs e)
        {
            EventHandler handler = AppPendingShutdownEvent;
            if (handler != null) handler(this, e);
        }
        #endregion

        /// <summary>
        /// Each Fire call runs synchronously inside this method, so the subscribed StateMachine
        /// handlers finish before the message reaches the base procedure.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WmAppCustomMessage:
                    // WParam holds a LauncherCommand value; for example, 0x202 raises
                    // AppStillAliveEvent. A value not listed falls through the inner switch and is
                    // ignored.
                    switch ((int)m.WParam)
                    {
                        case (int)LauncherCommand.NotifyWarmRestart:
                            Trace.WriteLine("Recieved application pending shutdown message");
                            FireAppPendingShutdownEvent(EventArgs.Empty);
                            break;

                        case (int)LauncherCommand.ResetStartUpFailCounter:
                            Trace.WriteLine("Recieved reset fail counter message");
                            FireResetCounterEvent(EventArgs.Empty);
                            break;

                        case (int)LauncherCommand.IncrementStartUpFailCounter:
                            Trace.WriteLine("Recieved increment fail counter message");
                            FireIncreamentCounterEvent(EventArgs.Empty);
                            break;

                        case (int)LauncherCommand.Heartbeat:
                            Trace.WriteLine("Recieved heatbeat message");
                            FireAppStillAliveEvent(EventArgs.Empty);
                            break;

                        case (int)LauncherCommand.NotiyApplicationStarted:
                            Trace.WriteLine("Recieved heatbeat message");
                            FireAppStartedEvent(EventArgs.Empty);
                            break;

                        case (int)LauncherCommand.PauseHeartbeatMonitor:
                            Trace.WriteLine("Recieved pause heartbeat monitor");
                            FirePauseHeartbeatMonitorEvent(EventArgs.Empty);
                            break;

                        case (int)LauncherCommand.ResumeHearbeatMonitor:
                            Trace.WriteLine("Recieved resume heartbeat monitor");
                            FireResumeHeartbeatMonitorEvent(EventArgs.Empty);
                            break;
                    }
                    break;
            }
            // Every message, decoded or not, is still passed to the base window procedure.
            base.WndProc(ref m);
        }
    }

}
