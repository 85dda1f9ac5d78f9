using System.Collections.Generic;
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.VnaApp.DataQueues
{
    /// <summary>
    /// One channel's measured points grouped by port, with the processing parameters used.
    /// </summary>
    public interface IChannelData
    {
        /// <summary>
        /// Dataframe are placed next to each other
        /// such that they do not disturb the other measurement
        /// Data.
        /// </summary>
        object DataSyncObject { get; }

        /// <summary>
        /// Needed because we have to extract
        /// interesting parameters about the dsp parms.
        /// </summary>
        IDSPParamsList DspParams { get; set; }

        /// <summary>
        /// Point count of the data held here.
        /// </summary>
        uint NumPoints { get; set; }

        /// <summary>
        /// The Reference Channel that paired
        /// the measurement of interest.
        /// </summary>
        MTEnum.PortNumberEnum RefChannel { get; set; }

        Dictionary<MTEnum.PortNumberEnum, List<ITracePoint>> TracePoints { get; set; }
    }
}
