/*
 * One state of a channel state machine: each handler receives the owning controller, so the state
 * can act on it, covering commit, synchronous commit, running raw data, setting changes and a
 * begin/end pair around application-setting changes.
 */
using System;

namespace ZENDARO.Core.StateMachine
{
    public interface IState
    {
        void OnCommit(IStateController stateController);
        void OnSynchronousCommit(IStateController stateController);
        void OnRun(IStateController stateController,object rawData);
        void OnSettingChanged(IStateController stateController);
        void BeginChangeApplicationSettings(IStateController stateController);
        void EndChangeApplicationSettings(IStateController stateController);
        event EventHandler OnRunEvent;
        event EventHandler OnSyncRunEvent;
    }
}
