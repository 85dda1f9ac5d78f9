/*
 * Wires a state controller, an action controller and a processing controller together for one
 * application and drives them through one task manager. The constructor subscribes to their
 * events. Post-processing requests run the processing controller, and an abort from the action
 * controller clears the data queue and aborts processing, while a resume resumes it. Dequeue
 * notifications are re-raised from this object. InitApplication registers both the data queue and
 * the action controller with the task manager and then starts it, and a request to refresh the
 * processing list waits until the next StartSweep.
 */
namespace ZENDARO.Core.Channels {
    using ZENDARO.Core.StateMachine;
    using System;
    using static ZENDARO.Core.MTEnum;
    using ZENDARO.Common.Extensions;
    using ZENDARO.Common.Generic;
    using ZENDARO.Core.Actions;
    using ZENDARO.Core.PostProcessings;

    /// <summary>
    /// Application level object for running a application environment
    /// </summary>
    public abstract class AbstractApplication : IApplication {
        #region Fields

        /// <summary>
        /// One instance per application; the data queue and the action controller both register
        /// with it.
        /// </summary>
        private TaskManager _taskManager;

        private Action UpdateProcessListDelegate;

        #endregion

        #region Constructors and Destructors


        protected AbstractApplication(IStateController stateController,
                                      IActionController actionController,
                                      IApplicationProcessingController processingController,
                                      ApplicationEnum appType) {
            this.ProcessingController = processingController;
            this.ApplicationType = appType;
            this.ActionController = actionController;
            this.StateController = stateController;
            this._taskManager = new TaskManager();
            this.StateController.OnPostProcesing += (o, e) => {
                                             // The sender of OnPostProcesing must be an
                                             // IApplicationContext; any other sender makes this
                                             // cast throw.
                                             var appContext = (IApplicationContext)o;
                                             this.ProcessingController.Run(appContext);
                                         };

            this.ActionController.DequeueProcessingEvent += (s, e) =>
                {
                    if (this.DequeueProcessingEvent != null) {
                        this.DequeueProcessingEvent(s, e);
                    }
                };

            this.ActionController.OnPostProcessingAbort += (s, e) =>
                {
                    // Pending data in the state controller's queue is dropped before the
                    // processing controller is aborted.
                    this.StateController.DataQueue.ClearQueue();
                    this.ProcessingController.AbortProcessing();
                };

            this.ActionController.OnPostProcessingResume += (s, e) =>
                {
                    this.ProcessingController.ResumeProcessing();
                };

            // Starts as a no-op; the refresh event swaps in RefreshingProcessingList, and
            // StartSweep runs it once and resets it, so several refresh requests between sweeps
            // cause a single refresh.
            this.UpdateProcessListDelegate = () => { };
            processingController.RefreshingProcessingListNeededEvent += this.ProcessingControllerRefreshingProcessingListNeededEvent;
        }

        private void ProcessingControllerRefreshingProcessingListNeededEvent(object sender, EventArgs e) {
            this.UpdateProcessListDelegate = this.ProcessingController.RefreshingProcessingList;
        }

        /// <summary>
        /// These constructors leave all three controllers null; the public methods then return
        /// early and IsAlive reports true.
        /// </summary>
        protected AbstractApplication() {
        }

        protected AbstractApplication(ApplicationEnum appType) {
            this.ApplicationType = appType;
        }
        #endregion

        #region Events

        public event EventHandler DequeueProcessingEvent;

        public event EventHandler OnResumeSweepEvent;

        public event EventHandler OnHoldSweepEvent;

        public event EventHandler PresetCompletedEvent;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the type of the application.
        /// </summary>
        public ApplicationEnum ApplicationType { get; protected set; }

        /// <summary>
        /// Gets the action controller.
        /// </summary>
        public IActionController ActionController { get; private set; }

        /// <summary>
        /// Gets the processing controller.
        /// </summary>
        public IApplicationProcessingController ProcessingController { get; private set; }

        /// <summary>
        /// Gets the state controller.
        /// </summary>
        public IStateController StateController { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the state is synchronized globally.
        /// </summary>
        public bool SynchronizeGlobally {
            // The value is held only by the state controller, so this property needs one to be
            // set.
            get { return this.StateController.SynchronizeGlobally; }
            set { this.StateController.SynchronizeGlobally = value; }
        }

        #endregion

        #region Public Methods

        public abstract void ResumeSweep();

        public abstract void HoldSweep();

        public abstract void Preset();

        /// <summary>
        /// Registers the queues at the task manager and starts it.
        /// </summary>
        public virtual void InitApplication() {
            if (this.StateController == null) {
                return;
            }
            // Both registrations happen before Start; ActionController keeps the returned notifier
            // for its asynchronous command path.
            this.StateController.DataQueue.RegisterTask(this._taskManager.RegistrateTask);
            this.ActionController.RegisterTask(this._taskManager.RegistrateTask);
            this._taskManager.Start();
        }

        public void EnterIdleState() {
            if (this.StateController == null) {
                return;
            }
            this.StateController.OnBeginChangeApplicationSettings();
        }

        public void ExitIdleState() {
            if (this.StateController == null) {
                return;
            }
            this.StateController.OnEndChangeApplicationSettings();
        }

        public void SettingChanges() {
            if (this.ActionController == null) {
                return;
            }
            this.ActionController.SettingChanges();
        }

        public void Commit() {
            if (this.StateController == null) {
                return;
            }
            this.StateController.OnCommit();
        }

        public void Send() {
            if (this.StateController == null) {
                return;
            }
            this.StateController.OnSynchronousCommit();
        }

        public void StopSweep() {
            if (this.StateController == null) {
                return;
            }
            this.StateController.DataQueue.ClearAndStopQueue();
        }

        public void StartSweep() {
            if (this.StateController == null) {
                return;
            }
            // Applies a pending processing-list refresh, if one was requested, before the queue is
            // enabled again; the reset makes it run only once.
            this.UpdateProcessListDelegate();
            this.UpdateProcessListDelegate = () => { };
            this.StateController.DataQueue.EnableQueue();
        }

        public bool IsAlive() {
            if (this.ActionController == null) {
                // With no action controller the application counts as alive; otherwise this turns
                // false once the controller has caught a TimeoutException.
                return true;
            }
            return this.ActionController.IsAlive;
        }

        #endregion

        #region Methods

        protected virtual void OnResumeSweep() {
            // Derived classes raise OnResumeSweepEvent through this hook; an override can add work
            // around the raise.
            this.OnResumeSweepEvent.Fire(this);
        }

        protected virtual void OnHoldSweep() {
            this.OnHoldSweepEvent.Fire(this);
        }

        protected virtual void OnPresetCompleted() {
            this.PresetCompletedEvent.Fire(this);
        }

        #endregion
    }
}
