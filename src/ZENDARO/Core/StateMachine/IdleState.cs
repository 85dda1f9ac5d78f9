/*
 * The idle state ignores commits, runs and setting changes, so trace data arriving while idle is
 * dropped. Only the end of a settings change leaves it: it moves to post-processing and raises
 * OnRunEvent. This state never raises OnSyncRunEvent.
 */
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Extensions;
using System;

namespace ZENDARO.Core.StateMachine
{
    class IdleState : IState
    {
        private EventHandler runEvent;
        private EventHandler syncRunEvent;

        public IdleState()
        {

        }

        public void OnCommit(IStateController stateController)
        {
        }

        public void OnRun(IStateController stateController, object rawData)
        {
        }

        public void OnSettingChanged(IStateController stateController)
        {
        }

        public void OnSynchronousCommit(IStateController stateController)
        {
        }

        public void BeginChangeApplicationSettings(IStateController stateController)
        {
            var _stateController = stateController as StateController;
            _stateController.NextState = _stateController.IdleState;
        }
        public void EndChangeApplicationSettings(IStateController stateController)
        {
            var _stateController = stateController as StateController;
            _stateController.NextState = _stateController.PostProcessingState;
            DebugOutput.WriteLine("<idle> -> <pps>", CategoryEnum.StateMachine); ;
            // Raised after NextState is switched, so subscribers resume with post-processing
            // already active.
            this.runEvent.Fire(this);
        }

        public event EventHandler OnRunEvent
        {
            add { runEvent += value; }
            remove { runEvent -= value; }
        }
        public event EventHandler OnSyncRunEvent
        {
            add { syncRunEvent += value; }
            remove { syncRunEvent -= value; }
        }
    }
}
