/*
 * A trace listener that sends every trace message to the LOG sessions through
 * TelnetServer.SendToAll. The static install and uninstall methods manage a single shared
 * instance. The _isTraceOn flag keeps repeated installs from adding it twice, and repeated
 * removals from removing another listener.
 */
using System;
using System.Diagnostics;

namespace ZENDARO.Remoting
{
    public class TcpTraceListener : TraceListener, IDisposable
    {
        private static int _index = 0;  // Index into the listeners collection where
        // the instance of this class is registered
        private static TcpTraceListener _currentListener;
        private static bool _isTraceOn;

        public void Dispose()
        {
            Close();
        }

        public static void InstallTcpTraceListener()
        {
            // Installing twice is a no-op, so one trace line is never sent twice.
            if (_isTraceOn) return;

            if (_currentListener == null)
                _currentListener = new TcpTraceListener();
            // Add returns the new position, and RemoveAt later uses it.
            _index = Trace.Listeners.Add(_currentListener);
            _isTraceOn = true;
        }

        public static void UnInstallTcpTraceListener()
        {
            if (!_isTraceOn) return;

            if (_currentListener == null)
            {
                // Not currently installed, do nothing.
                return;
            }
            try
            {
                Trace.Listeners.RemoveAt(_index);
                _isTraceOn = false;
            }
            catch (ArgumentOutOfRangeException ex)
            {

            }
        }

        /// <summary>
        /// Write and WriteLine are handled the same way. Each message reaches clients as a separate
        /// line.
        /// </summary>
        public override void Write(string message)
        {
            TelnetServer.SendToAll("LOG", message);
        }

        public override void WriteLine(string message)
        {
            TelnetServer.SendToAll("LOG", message);
        }
    }
}
