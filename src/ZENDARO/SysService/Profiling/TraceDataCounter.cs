/*
 * A counter of outstanding trace data with a trigger that wakes a waiting thread. Increment sets
 * an auto-reset event that WaitTrigger consumes. count and the first-call flag are static and
 * shared by all instances, while the timer and index properties belong to each instance.
 */
using System.Threading;


namespace ZENDARO.SysService.Profiling
{
    internal class TraceDataCounter : IPerformanceCounter
    {
        private static long count = 0;
        private static bool first = true;
        private static AutoResetEvent _triggerEvent = new AutoResetEvent(false);

        public long Increment()
        {
            _triggerEvent.Set();
            count++;
            // Wraps to 0 once the count leaves -10..10; for example, the 11th increment from 0
            // returns 0.
            if (count < -10 || count > 10)
            {
                Reset();
            }
            return count;
        }

        public long Decrement()
        {
            count--;
            // Only the first Decrement in the process resets the count, so that call returns 0.
            if (first)
            {
                first = false;
                Reset();
            }
            return count;
        }

        public long Reset()
        {
            count = 0;
            return count;
        }

        public long OutstandingCount
        {
            get { return count; }
        }

        public bool WaitTrigger(int timeout)
        {
            // Returns true if an increment happened since the last successful wait or within
            // timeout milliseconds. The event resets itself when it releases a waiter.
            return _triggerEvent.WaitOne(timeout, false);
        }

        public IMonitorTimer Timer
        {
            get
            {
                // Created on first access and kept for this instance.
                if (_monitorTimer == null)
                    _monitorTimer = new MonitorTimer();
                return _monitorTimer;
            }
        }

        private IMonitorTimer _monitorTimer = null;

        public int StartIndex { get; set; }

        public int StopIndex { get; set; }

        public int NumBytes { get; set; }
    }
}
