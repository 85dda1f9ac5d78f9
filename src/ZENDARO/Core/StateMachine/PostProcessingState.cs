/*
 * The post-processing state. Each run raises OnRunEvent with the raw data as sender, and the
 * controller's handler casts that sender to IApplicationContext. Commits are passed to the
 * command-processing state, which returns the machine here and raises that state's events. A
 * settings change moves to command processing, and beginning a settings change moves to idle.
 */
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Extensions;
using System;
namespace ZENDARO.Core.StateMachine
{
    class PostProcessingState : IState
    {
        private EventHandler runEvent;
        private EventHandler syncRunEvent;

        /// <summary>
        /// Default Constructor
        /// </summary>
        public PostProcessingState()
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
            // Command processing sets NextState back to post-processing and raises its own
            // OnRunEvent, so a commit leaves the machine in this state.
            _stateController.CommmandProcessingState.OnCommit(stateController);
        }
        public void OnRun(IStateController stateController, object rawData)
        {
            // Passes rawData as the sender; StateController's handler casts it to
            // IApplicationContext, so other data types throw there.
            this.runEvent?.Invoke(rawData, EventArgs.Empty);
        }

        public void OnSettingChanged(IStateController stateController)
        {
            var _stateController = stateController as StateController;
            _stateController.NextState = _stateController.CommmandProcessingState;
            DebugOutput.WriteLine("<pps> -> <cps>", CategoryEnum.StateMachine);
        }

        public void OnSynchronousCommit(IStateController stateController)
        {
            DebugOutput.WriteLine("OnSyncCommit<pps>", CategoryEnum.StateMachine);
           var _stateController = stateController as StateController;
            // The command state raises its sync event first, then this state raises its own, so
            // both sets of subscribers hear about one commit.
            _stateController.CommmandProcessingState.OnSynchronousCommit(stateController);
            this.syncRunEvent.Fire(this);
        }
        public void BeginChangeApplicationSettings(IStateController stateController)
        {
            var _stateController = stateController as StateController;
            _stateController.NextState = _stateController.IdleState;
            DebugOutput.WriteLine("<pps> -> <idle>", CategoryEnum.StateMachine);
        }
        public void EndChangeApplicationSettings(IStateController stateController)
        {
            var _stateController = stateController as StateController;
            _stateController.NextState = _stateController.PostProcessingState;
        }
    }
}
