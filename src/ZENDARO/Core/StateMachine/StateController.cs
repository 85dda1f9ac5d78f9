using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.CrossCutting;
using System;
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.DataQueues;

namespace ZENDARO.Core.StateMachine
{
    /// <summary>
    /// Routes commits, data and settings events to the current NextState, starting in idle.
    /// </summary>
    class StateController : IStateController
    {
        private IRawTraceDataQueue _dataQueue;
        private bool _synchronousCommitState;
        private Action _commitDelegate;

        /// <summary>
        /// The constructor gets a lock object and a reference of the thread safe raw trace data queue.
        /// Initial state is the idle state.
        /// </summary>
        internal StateController(IState postProcessingState, IState commandProcessingState, IState idleState, IRawTraceDataQueue dataQueue)
        {
            this.StateLock = new object();
            this.IdleState = idleState;
            this.PostProcessingState = postProcessingState;
            this.CommmandProcessingState = commandProcessingState;
            this.NextState = idleState;
            this.PostProcessingState.OnRunEvent += PostProcessingState_OnRunEvent;
            CommmandProcessingState.OnRunEvent += CommmandProcessingState_OnRunEvent;
            CommmandProcessingState.OnSyncRunEvent += CommmandProcessingState_OnSyncRunEvent;
            this.DataQueue = dataQueue;
            _synchronousCommitState = false;
            // Default commit mode is asynchronous; SynchronizeGlobally swaps the delegate.
            _commitDelegate = () => { NextState.OnCommit(this); };
        }

        private void CommmandProcessingState_OnSyncRunEvent(object sender, EventArgs e)
        {
            this.OnSynchronousCommandProcessing.Fire(sender);
        }

        public event EventHandler OnCommandProcessing;

        public event EventHandler OnPostProcesing;
        public event EventHandler OnSynchronousCommandProcessing;

        public IState IdleState { get; set; }

        /// <summary>
        /// The state is in commando processing state block.
        /// Here is the OnCommitEvent routed to the forwarder for this.
        /// After this it routes the event to the next state.
        /// </summary>
        public IState CommmandProcessingState { get; set; }
        public IState NextState { get; set; }

        /// <summary>
        /// The state is in post processing state.
        /// After the post processing is completed it goes to the CmndProhdlock eventually.
        /// </summary>
        public IState PostProcessingState { get; set; }
        /// <summary>
        /// This is a shared lock for all internal states.
        /// </summary>
        public object StateLock
        {
            get; set;
        }

        public IRawTraceDataQueue DataQueue
        {
            get { return _dataQueue; }
            set
            {
                //unregister from old data queue
                if (_dataQueue != null)
                {
                    _dataQueue.OnChannelTraceData -= dataQueue_OnChannelTraceData;
                }
                _dataQueue = value;
                // Value must not be null, or subscribing throws.
                _dataQueue.OnChannelTraceData += dataQueue_OnChannelTraceData;
            }
        }

        public bool SynchronizeGlobally
        {
            get { return _synchronousCommitState; }
            set
            {
                // Only a real mode change replaces the delegate and logs.
                if (_synchronousCommitState != value)
                {
                    _synchronousCommitState = value;
                    if (_synchronousCommitState)
                    {
                        _commitDelegate = () => { NextState.OnSynchronousCommit(this); };
                        DebugOutput.WriteLine("OnEnterSynchcronousCommitMode", CategoryEnum.StateMachine);
                    }
                    else
                    {
                        _commitDelegate = () => { NextState.OnCommit(this); };
                        DebugOutput.WriteLine("OnEnterAsynchcronousCommitMode", CategoryEnum.StateMachine);
                    }
                }
            }
        }

        public void OnCommit()
        {
            // Running work is signalled to cancel before the transition and reset after, so new
            // work is not cancelled.
            CheckCancelAttribute.SignalCancelEvent();
            _commitDelegate();
            CheckCancelAttribute.RestCanelEvent();
        }

        public void OnRun(object rawData)
        {
            try
            {
                // A cancel request raised while handling data is swallowed, so cancellation just
                // ends that run.
                NextState.OnRun(this, rawData);
            }
            catch (CanelRequestException)
            {
            }
        }

        public void OnSettingChanged()
        {
            CheckCancelAttribute.SignalCancelEvent();
            NextState.OnSettingChanged(this);
            CheckCancelAttribute.RestCanelEvent();
        }

        public void OnSynchronousCommit()
        {
            // Unlike OnCommit, this path sends no cancel signal.
            NextState.OnSynchronousCommit(this);
        }

        private void CommmandProcessingState_OnRunEvent(object sender, EventArgs e)
        {
            OnCommandProcessing?.Invoke(sender, e);
        }

        void dataQueue_OnChannelTraceData(object sender, EventArgs e)
        {
            // Trace data is routed through the current state, so idle drops it.
            OnRun(sender);
        }

        private void PostProcessingState_OnRunEvent(object sender, EventArgs e)
        {
            // Sender must be an IApplicationContext with a non-null Context; otherwise this throws
            // before OnPostProcesing is raised.
            var context = (IApplicationContext)sender;
            context.Context.GetType();
            this.OnPostProcesing?.Invoke(sender, e);
        }

        public event EventHandler OnIdle;
        public void OnBeginChangeApplicationSettings()
        {
            DebugOutput.WriteLine("OnBeginChangeAppSettings++", CategoryEnum.StateMachine);
            // The transition happens before OnIdle so listeners see the idle state.
            NextState.BeginChangeApplicationSettings(this);
            //trigging also run based event to finish the cation in idle state
            OnIdle?.Invoke(this, new EventArgs());
        }
        public void OnEndChangeApplicationSettings()
        {
            DebugOutput.WriteLine("OnEndChangeAppSettings--", CategoryEnum.StateMachine);
            // Uses the state current before the call, which decides the next state.
            NextState.EndChangeApplicationSettings(this); //this call is respected to this state

            //trigging event to finish the cation in CMD proc state
            OnCommandProcessing?.Invoke(this, new EventArgs());
        }
    }
}
