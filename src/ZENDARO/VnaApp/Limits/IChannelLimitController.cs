using System.Collections.Generic;
using MeasurementTypeEnumerations = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.Limits
{
    /// <summary>
    /// One limit controller per trace of a channel.
    /// </summary>
    public interface IChannelLimitController
    {
        ILimitController this[MeasurementTypeEnumerations.TraceEnum key] { get; }

        /// <summary>
        /// Utility Method to Clear all Limits for each associate trace.
        /// </summary>
        void ClearAllLimitsInChannel();

        IEnumerator<ILimitController> GetEnumerator();

        /// <summary>
        /// Updates the limits of every trace.
        /// </summary>
        void UpdateAllLimits();
    }
}
