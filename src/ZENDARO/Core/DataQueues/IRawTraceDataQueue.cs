/*
 * Per-channel queue of raw trace data, bound to a channel ID and an application context; data
 * arrives through an event-handler-shaped method, and the queue can be enabled, cleared, or
 * cleared and stopped.
 */
using System;
using ZENDARO.Common.Generic;

namespace ZENDARO.Core.DataQueues
{
    public interface IRawTraceDataQueue
    {
        MTEnum.ChannelEnum ChannelID { get; set; }
        IApplicationContext ApplicationContext { get; set; }

        void ClearAndStopQueue();
        void ClearQueue();
        void EnableQueue();
        void InjectRawTraceData(object sender, EventArgs e);
        void RegisterTask( Func<TaskContext, Action> registerOperation);
        event EventHandler OnChannelTraceData;
    }
}
