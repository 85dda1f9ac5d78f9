/*
 * Holds the application's stopwatches, keyed by AppTimerEnums, behind the IApplictionTimers
 * interface.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace ZENDARO.Common.Utilities
{
    class ApplictionTimerControl : IApplictionTimers
    {
        public IDictionary<AppTimerEnums, Stopwatch> Timers { get; set; }
    }
}
