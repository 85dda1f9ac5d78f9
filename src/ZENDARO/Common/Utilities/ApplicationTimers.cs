/*
 * Hands out one shared timer control, created lazily on the first Instance call. The control holds
 * a single Stopwatch, not yet started, under the Sweep key.
 */
using System.Diagnostics;
using ZENDARO.Core.Interfaces.Common.Generic;

namespace ZENDARO.Common.Utilities
{
    public class ApplicationTimers
    {
        private static readonly Lazy<IApplictionTimers> _instance = new Lazy<IApplictionTimers>(() =>
        {
            var timerControl = new ApplictionTimerControl();
            timerControl.Timers = new System.Collections.Generic.Dictionary<AppTimerEnums, Stopwatch>() { { AppTimerEnums.Sweep, new Stopwatch() } };

            return timerControl;
        });

        // PostSharp does not support static constructor. Use singleton in this case.
        public static IApplictionTimers Instance()
        {
            // Lazy's default mode runs the factory once, even if threads race on first access.
            return _instance.Value;
        }
    }
}
