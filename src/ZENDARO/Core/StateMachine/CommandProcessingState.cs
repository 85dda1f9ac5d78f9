/*
 * The command-processing state. Commits and the end of a settings change move the machine to
 * post-processing, and a settings change keeps it here. Beginning a settings change goes to idle.
 * A commit raises OnRunEvent and a synchronous commit raises OnSyncRunEvent, which the controller
 * passes on to its own subscribers. Each method casts the controller to StateController, so
 * another IStateController implementation would cause a null reference.
 */
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using System;

namespace ZENDARO.Core.StateMachine
{
    internal class CommandProcessingState : IState
    {
        private EventHandler runEvent;
        private EventHandler syncRunEvent;

        public CommandProcessingState()
        {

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
        public void OnCommit(IStateController stateController)
        {
            var _stateController = stateController as StateController;
            _stateController.NextState = _stateController.PostProcessingState;
            DebugOutput.WriteLine("<cps> -> <pps>", CategoryEnum.StateMachine);
            // The next state is set before the event is raised, so handlers already see
            // post-processing as current.
            this.runEvent.Fire(this);
        }

        public void OnRun(IStateController stateController, object rawData)
        {
            var _stateController = stateController as StateController;
            // Clears and stops the queue, then enables it again, so any trace data buffered before
            // the command is dropped.
            _stateController.DataQueue.ClearAndStopQueue();
            _stateController.DataQueue.EnableQueue();
        }

        public void OnSettingChanged(IStateController stateController)
        {
            var _stateController = stateController as StateController;
            _stateController.NextState = _stateController.CommmandProcessingState;
        }

        public void OnSynchronousCommit(IStateController stateController)
        {
            DebugOutput.WriteLine("OnSyncCommit<cps>", CategoryEnum.StateMachine);
            var _stateController = stateController as StateController;
            _stateController.NextState = _stateController.PostProcessingState;
            this.syncRunEvent.Fire(this);
        }
        public void BeginChangeApplicationSettings(IStateController stateController)
        {
            var _stateController = stateController as StateController;
            _stateController.NextState = _stateController.IdleState;
            DebugOutput.WriteLine("<cps> -> <idle>", CategoryEnum.StateMachine);
        }
        public void EndChangeApplicationSettings(IStateController stateController)
        {
            var _stateController = stateController as StateController;
            _stateController.NextState = _stateController.PostProcessingState;
            DebugOutput.WriteLine("<cps> -> <pps>", CategoryEnum.StateMachine);
        }
    }
}
