/*
 * Controller of a channel's state machine: it offers the IState operations without the controller
 * argument, plus a lock object, the channel's raw trace data queue, a global-synchronisation flag,
 * and events named for the command, post-processing, synchronous command and idle stages.
 */
using System;
using ZENDARO.Core.DataQueues;

namespace ZENDARO.Core.StateMachine
{
    public interface IStateController
    {
        event EventHandler OnCommandProcessing;
        event EventHandler OnPostProcesing;
        event EventHandler OnSynchronousCommandProcessing;
        event EventHandler OnIdle;
        Object StateLock { get; set; }

        IRawTraceDataQueue DataQueue { get; }

        void OnCommit();
        void OnRun(object rawData);
        void OnSettingChanged();
        void OnSynchronousCommit();
        void OnBeginChangeApplicationSettings();
        void OnEndChangeApplicationSettings();
        bool SynchronizeGlobally { get; set; }

    }
}
