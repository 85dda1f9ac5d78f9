using System.Diagnostics;

namespace ZENDARO.SysService.Profiling
{
    /// <summary>
    /// This class is a timer which calculate the duration
    /// </summary>
    class MonitorTimer : IMonitorTimer
    {
        /// <summary>
        /// Private data member
        /// _stopWatch is the instance of stopwatch
        /// _duration carries time
        /// </summary>
        private Stopwatch _stopWatch;
        private long _duration = 0;

        #region Constructor
        /// <summary>
        /// Constructor: Default
        /// </summary>
        public MonitorTimer()
        {
            // The watch is started at once, but ElapsedMilliseconds stays 0 until StopTime is
            // called.
            _stopWatch = Stopwatch.StartNew();
        }
        #endregion

        #region Public Functions
        /// <summary>
        /// This function starts watch
        /// </summary>
        public void StartTime()
        {
            // Reset clears earlier time so each StartTime to StopTime pair measures on its own.
            _stopWatch.Reset();
            _stopWatch.Start();

        }
        /// <summary>
        /// This function stops watch and return duration
        /// </summary>
        /// <returns>the measured duration in milliseconds</returns>
        public long StopTime()
        {
            _stopWatch.Stop();
            _duration = _stopWatch.ElapsedMilliseconds;
            return _duration;
        }
        /// <summary>
        /// Returns the duration recorded at the last StopTime, not a live reading.
        /// </summary>
        public long ElapsedMilliseconds
        {
            get
            {
                return _duration;
            }
        }
        #endregion
    }
}
