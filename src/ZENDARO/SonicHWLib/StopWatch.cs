using System.Diagnostics;
using System.Threading;

namespace SonicHWLib
{
    /// <summary>
    /// Elapsed-time measurement with an optional timeout in milliseconds. Go starts (or restarts)
    /// the measurement; with no timeout given, TimedOut never reports true.
    /// </summary>
    public class StopWatch
    {
        private readonly Stopwatch _watch = new Stopwatch();
        private readonly long _timeout_ms;

        public StopWatch() : this(long.MaxValue)
        {
        }

        public StopWatch(long timeout_ms)
        {
            _timeout_ms = timeout_ms;
        }

        public void Go()
        {
            _watch.Reset();
            _watch.Start();
        }

        public long Elapsed_ms()
        {
            return _watch.ElapsedMilliseconds;
        }

        public long Elapsed_us()
        {
            return _watch.ElapsedTicks * 1000000L / Stopwatch.Frequency;
        }

        public bool TimedOut()
        {
            return Elapsed_ms() >= _timeout_ms;
        }

        public void Wait(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
    }
}
