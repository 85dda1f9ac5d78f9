using System;
using System.Threading;

namespace ZENDARO.Builder
{
    /// <summary>
    /// Checks the application's liveness on a background thread. Every period it asks both probes;
    /// when both answer true it sends the heartbeat, otherwise it reports the hang through onHang.
    /// A probe that throws counts as not alive. Stop ends the checks.
    /// </summary>
    public class WatchDog
    {
        private readonly TimeSpan _period;
        private readonly Action<string> _onHang;
        private readonly Func<bool> _hardwareAlive;
        private readonly Func<bool> _applicationAlive;
        private readonly Func<bool> _heartbeat;
        private readonly ManualResetEvent _stopped = new ManualResetEvent(false);
        private readonly Thread _thread;

        public WatchDog(int periodInSeconds, Action<string> onHang, Func<bool> hardwareAlive, Func<bool> applicationAlive, Func<bool> heartbeat)
        {
            _period = TimeSpan.FromSeconds(periodInSeconds);
            _onHang = onHang;
            _hardwareAlive = hardwareAlive;
            _applicationAlive = applicationAlive;
            _heartbeat = heartbeat;
            _thread = new Thread(Run) { IsBackground = true, Name = "WatchDog" };
            _thread.Start();
        }

        public void Stop()
        {
            _stopped.Set();
        }

        private void Run()
        {
            while (!_stopped.WaitOne(_period))
            {
                string hang = Check(_hardwareAlive, "hardware channel") ?? Check(_applicationAlive, "application");
                if (hang == null)
                {
                    _heartbeat();
                }
                else
                {
                    _onHang(hang);
                }
            }
        }

        private static string Check(Func<bool> probe, string name)
        {
            try
            {
                return probe() ? null : "The " + name + " is not responding.";
            }
            catch (Exception e)
            {
                return "The " + name + " is not responding: " + e.Message;
            }
        }
    }
}
