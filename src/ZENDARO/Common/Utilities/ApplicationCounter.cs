/*
 * Keeps one shared set of six named counters, each a long value with a text time stamp. A static
 * factory builds the dictionary, starting every Value at 0 and stamping each counter with the
 * local time, and Instance returns what the static Lazy wrapper around that factory yields. The
 * counters are classes handed out by reference, so callers update them in place.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Core.Interfaces.Common.Generic;

namespace ZENDARO.Common.Utilities
{
    public class ApplicationCounter
    {
        public long Value { get; set; }
        /// <summary>
        /// Text from ToLongTimeString, so it holds the time of day only, with no date, in the
        /// current culture's format.
        /// </summary>
        public string TimeStamp { get; set; }
    }

    internal class ApplictionCounterControl : IApplictionCounters
    {
        public IDictionary<AppCounterEnums, ApplicationCounter> Counters { get; set; }
    }

    public class ApplicationCounters
    {
        /// <summary>
        /// Sets up all six counters at once, each stamped with the time it was created.
        /// </summary>
        private static Func<IApplictionCounters> _createInstance = () =>
        {
            // An enum value left out of this list makes the dictionary indexer throw
            // KeyNotFoundException.
            var appCounters = new ApplictionCounterControl()
            {
                Counters = new Dictionary<AppCounterEnums, ApplicationCounter>()
                {
                    {AppCounterEnums.VnaRawDataQueue, new ApplicationCounter {TimeStamp = DateTime.Now.ToLongTimeString()}},
                    {AppCounterEnums.PowerMeterDataRawDataQueue, new ApplicationCounter {TimeStamp = DateTime.Now.ToLongTimeString()}},
                    {AppCounterEnums.ActionControl, new ApplicationCounter {TimeStamp = DateTime.Now.ToLongTimeString()}},
                    {AppCounterEnums.DataFilter, new ApplicationCounter {TimeStamp = DateTime.Now.ToLongTimeString()}},
                    {AppCounterEnums.DisplayControl, new ApplicationCounter {TimeStamp = DateTime.Now.ToLongTimeString()}},
                    {AppCounterEnums.MessageAction, new ApplicationCounter {TimeStamp = DateTime.Now.ToLongTimeString()}}
                }
            };
            return appCounters;
        };

        //Use the Lazy class
        private static ZENDARO.Core.Interfaces.Common.Generic.Lazy<IApplictionCounters> _instance = new ZENDARO.Core.Interfaces.Common.Generic.Lazy<IApplictionCounters>(_createInstance);

        public static IApplictionCounters Instance()
        {
            return _instance.Value;
        }
    }
}
