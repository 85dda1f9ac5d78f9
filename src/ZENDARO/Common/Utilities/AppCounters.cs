using System.Collections.Generic;

namespace ZENDARO.Common.Utilities
{
    /// <summary>
    /// Counter names
    /// </summary>
    public enum AppCounterEnums
    {
        /// <summary>
        /// Keys into IApplictionCounters.Counters, one counter per named queue or stage.
        /// </summary>
        DataFilter,
        VnaRawDataQueue,
        PowerMeterDataRawDataQueue,
        ActionControl,
        DisplayControl,
        MessageAction
    }

    /// <summary>
    /// Interface defining the dictionary access
    /// </summary>
    public interface IApplictionCounters
    {
		IDictionary<AppCounterEnums, ApplicationCounter> Counters { get; set; } 
    }
}
