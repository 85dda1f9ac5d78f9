using System.Collections.Generic;
using System.Diagnostics;

namespace ZENDARO.Common.Utilities
{
    /// <summary>
    /// Timer names
    /// </summary>
    public enum AppTimerEnums
    {
        /// <summary>
        /// Keys into IApplictionTimers.Timers; Sweep times a sweep.
        /// </summary>
        Sweep
    }

    /// <summary>
    /// Interface defining the dictionary access
    /// </summary>
    public interface IApplictionTimers
    {
        IDictionary<AppTimerEnums, Stopwatch> Timers { get; set; }
    }
}
