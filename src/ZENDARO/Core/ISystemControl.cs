using System;
using System.Collections.Generic;

using ZENDARO.Common.Events;
using ZENDARO.Core.Channels;

namespace ZENDARO.Core
{
    /// <summary>
    /// Controls the whole application: the channels, reset levels and erasing of stored data.
    /// </summary>
    public interface ISystemControl
    {
        IChannelCollection ChannelCollection { get; }

        void ExitApplication();

        bool InitializationPhase { get; set; }
        
        bool IsBlankFrequency { get; set; }

        bool IsNiDeviceCtrl { get; set; }

        bool IsPresetPending { get; set; }

        /// <summary>
        /// Normal Reset includes Reset and Preset after Self Test \BIVLevel2 is finished.
        /// </summary>
        void Reset();

        /// <summary>
        /// Factory Default means erase user files and run Reset
        /// </summary>
        void FactoryDefault();

        /// <summary>
        /// Master Reset means run Factory Default and Erase User Partition
        /// </summary>
        void MasterReset();

        /// <summary>
        /// Resets using only the given conditions.
        /// </summary>
        void Reset(IList<MTEnum.ResetCondition> conditions);

        bool EraseFactoryFiles();

        bool EraseUserFiles();

        bool EraseCustomFiles();

        bool EraseEventLogs();

        bool EraseUserPartition();

        void StartApplication();

        MTEnum.PortNumberEnum SweepingPort { get; set; }

        void HoldAllChannels();

        void ResumeAllChannels();

        /// <summary>
        /// The bool argument reports the result of the reset.
        /// </summary>
        event EventHandler<OneParamEventArg<bool>> ResetCompletedEvent;
    }
}
