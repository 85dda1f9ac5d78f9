/*
 * Collects action items from setting changes into a shared local queue, then on command processing
 * compacts them and runs them. Enqueue appends an action list's items under the local-queue lock.
 * CompactAndExecuteActions stops rendering, sorts the local items into one bucket per ActionType
 * and drops repeats in each bucket. It pushes each bucket as one batch onto that type's final
 * queue, updates the configuration repository, then drains and executes the final queues type by
 * type. The synchronous state-controller event runs this directly; the other event only calls the
 * notifier returned in RegisterTask.
 */
namespace ZENDARO.Core.Actions {
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using ZENDARO.Common;
    using ZENDARO.Common.DebugTool;
    using ZENDARO.Common.Extensions;
    using ZENDARO.Common.Generic;
    using ZENDARO.Common.MessageCenters;
    using ZENDARO.Core.StateMachine;

    /// <summary>
    /// This is a critial resource, change of any code should be extremly careful!
    /// </summary>
    public class ActionController : IActionController {
        #region Constants and Fields

        /// <summary>
        /// Only the initial capacity of the local queue; Queue&lt;T&gt; grows past it, so more than
        /// 20 pending items are still kept.
        /// </summary>
        private const int MaxNumOfLocalItems = 20;

        /// <summary>
        /// Initial capacity of each per-type final queue, not a limit on how many batches it holds.
        /// </summary>
        private const int MaxNumOfFinalItems = 6;

        private readonly object _fQueLock = new object();

        private readonly object _lQueLock = new object();

        private readonly object _contextLock = new object();

        /// <summary>
        /// One final queue per ActionType name; SortQueueItem and CopyAndDequeue index by
        /// (int)ActionType, so every ActionType value must cast to an index below this count, for
        /// example values 0 to n-1.
        /// </summary>
        private readonly int _numOfQueues = OpenNETCF.Enum2.GetNames(typeof(IntMTConstants.ActionType)).Length;

        /// <summary>
        /// An explicit backing field so Enqueue can pass it by ref to IActionList.AddToQueue, which
        /// an auto-property would not allow.
        /// </summary>
        private Queue<IActionItem> _localQueue;

        private IConfigurationRepositry _configRepositry;

        /// <summary>
        /// Stays null until RegisterTask runs, so until then the asynchronous command path does
        /// nothing.
        /// </summary>
        private Action _notifyTaskManagerTaskPending;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionController"/> class.
        /// </summary>
        /// <param name="config">The configuration repository.</param>
        /// <param name="stateController">The state controller.</param>
        public ActionController(IConfigurationRepositry config, IStateController stateController) {
            // Goes through the setter so the repository's DequeueProcessingEvent is forwarded from
            // this controller.
            this.ConfigRepositry = config;
            this.LocalQueue = new Queue<IActionItem>(MaxNumOfLocalItems);
            // Index i of FinalQueues holds batches of items whose ActionType casts to i.
            this.FinalQueues = new List<Queue<Queue<IActionItem>>>(this._numOfQueues);
            for (var index = 0; index < this._numOfQueues; index++) {
                this.FinalQueues.Add(new Queue<Queue<IActionItem>>(MaxNumOfFinalItems));
            }

            this.StateController = stateController;
            // Asynchronous path: only calls the notifier from RegisterTask; the work itself is the
            // Operation handed to the task manager there.
            stateController.OnCommandProcessing += (s, e) => this.CompactAndReleaseThread();
            // Synchronous path: compacts and executes on the thread raising the event, serialized
            // with any other run by _contextLock.
            stateController.OnSynchronousCommandProcessing += (s, e) => this.CompactAndExecuteActions();
            this.IsAlive = true;
        }

        ~ActionController() {
        }

        #endregion

        #region Events

        public event EventHandler OnSettingChanges;

        public event EventHandler DequeueProcessingEvent;

        public event EventHandler OnPostProcessingAbort;

        public event EventHandler OnPostProcessingResume;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the idle actions.
        /// </summary>
        public IActionList CurrentActions { get; set; }

        /// <summary>
        /// Gets or sets the commit thread.
        /// </summary>
        /// <value>
        /// The commit thread.
        /// </value>
        private System.Threading.Thread CommitThread { get; set; }

        /// <summary>
        /// Gets or sets the final queues, one per action type.
        /// </summary>
        private List<Queue<Queue<IActionItem>>> FinalQueues { get; set; }

        /// <summary>
        /// Gets or sets the local queue.
        /// </summary>
        /// <value>
        /// The local queue.
        /// </value>
        private Queue<IActionItem> LocalQueue { get { return _localQueue; } set { _localQueue = value; } }

        /// <summary>
        /// Gets or sets the state controller.
        /// </summary>
        private IStateController StateController { get; set; }

        /// <summary>
        /// Gets or sets the configuration repository.
        /// </summary>
        public IConfigurationRepositry ConfigRepositry {
            get { return this._configRepositry; }
            // Detaches from the previous repository before attaching to the new one, so a replaced
            // repository no longer raises DequeueProcessingEvent through here; a null value throws
            // on the subscription.
            set {
                if (this._configRepositry != null) {
                    this._configRepositry.DequeueProcessingEvent -= this.ConfigRepositryDequeueProcessingEvent;
                }
                this._configRepositry = value;
                this._configRepositry.DequeueProcessingEvent += this.ConfigRepositryDequeueProcessingEvent;
            }
        }

        /// <summary>
        /// Gets or sets the render control.
        /// </summary>
        public IRenderControl RenderControl { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is alive.
        /// </summary>
        public bool IsAlive { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers the compact and execute operation at the task manager.
        /// </summary>
        /// <param name="registerOperation">The register operation.</param>
        public void RegisterTask(Func<TaskContext, Action> registerOperation) {
            // The callback receives the operation to schedule and returns the action that signals
            // it is pending; CompactAndReleaseThread calls that action.
            this._notifyTaskManagerTaskPending = registerOperation(new TaskContext {
                Operation = this.CompactAndExecuteActions,
                Priority = default(TaskPriority)
            });
        }

        /// <summary>
        /// Enqueues the current actions and notifies the state controller.
        /// </summary>
        public void SettingChanges() {
            // CurrentActions must be set beforehand, since Enqueue calls its methods; the items
            // are queued before OnSettingChanges and the state controller are notified.
            this.Enqueue(this.CurrentActions);
            if (this.OnSettingChanges != null) {
                this.OnSettingChanges(this, new EventArgs());
            }
            this.StateController.OnSettingChanged();
        }

        #endregion

        #region Methods

        private void ConfigRepositryDequeueProcessingEvent(object sender, EventArgs e) {
            if (this.DequeueProcessingEvent != null) {
                this.DequeueProcessingEvent(sender, e);
            }
        }

        private void CopyAndDequeue() {
            this.OnPostProcessingResume.Fire(this);
            // Types run in index order: every batch of type 0 executes before any item of type 1,
            // whatever the enqueue order.
            for (var index = 0; index < this._numOfQueues; index++) {
                var queues = new List<Queue<IActionItem>>(this.FinalQueues[index].Count);
                // Only the draining happens under the final-queue lock; items run after it is
                // released, so batches added meanwhile wait for the next pass.
                lock (this._fQueLock) {
                    while (this.FinalQueues[index].Count > 0) {
                        queues.Add(this.FinalQueues[index].Dequeue());
                    }
                }
                queues.ForEach(this.ExecuteQueueItem);
            }
        }

        private void ExecuteQueueItem(Queue<IActionItem> tQue) {
            if (tQue.Count > 0) {
                // Logged only for non-empty batches, since compaction also pushes empty ones.
                DebugOutput.WriteNameValue("qc", tQue.Count.ToString(CultureInfo.InvariantCulture), default(CategoryEnum));
            }

            while (tQue.Count > 0) {
                var item = tQue.Dequeue();
                // Rendering was stopped in CompactAndExecuteActions; a Render item restarts it
                // just before it executes.
                if (item.ActionType == IntMTConstants.ActionType.Render && this.RenderControl != null) {
                    this.RenderControl.StartRender();
                }
                item.Execute();
            }
        }

        private void SortQueueItem(Queue<IActionItem> inputQueue, ref List<Queue<IActionItem>> sortedQueues) {
            while (inputQueue.Count > 0) {
                var item = inputQueue.Dequeue();
                // Order within each type is kept, because items are dequeued in order and appended
                // to their bucket.
                sortedQueues[(int)item.ActionType].Enqueue(item);
            }
        }

        private void CompactAndReleaseThread() {
            if (this._notifyTaskManagerTaskPending != null) {
                this._notifyTaskManagerTaskPending();
            }
        }

        private void CompactLocalAndAddToFinalQueue() {
            // The count is read without the local-queue lock; items added after this check wait
            // for the next pass.
            if (this.LocalQueue.Count <= 0) {
                return;
            }

            var sortedQueues = new List<Queue<IActionItem>>(this._numOfQueues);
            for (var index = 0; index < this._numOfQueues; index++) {
                sortedQueues.Add(new Queue<IActionItem>());
            }

            // Sorting empties LocalQueue, so its lock is held only for the move and not for
            // compaction.
            lock (this._lQueLock) {
                this.SortQueueItem(this.LocalQueue, ref sortedQueues);
            }

            // Each type gets a batch on every pass, even an empty one. Example: local [A(Render),
            // B, A(Render)] gives Render batch [A], batch [B] for B's type, and empty batches for
            // the rest.
            for (var index = 0; index < this._numOfQueues; index++) {
                var compacted = this.CompactLocalQueue(sortedQueues[index]);
                lock (this._fQueLock) {
                    this.FinalQueues[index].Enqueue(compacted);
                }
            }
        }

        private Queue<IActionItem> CompactLocalQueue(Queue<IActionItem> locQueue) {
            var result = new Queue<IActionItem>();
            while (locQueue.Count > 0) {
                var item = locQueue.Dequeue();
                // Keeps the first occurrence of each item; Contains uses Equals, which ActionItem
                // does not override, so only the same instance queued twice is dropped.
                if (!result.Contains(item)) {
                    result.Enqueue(item);
                }
            }
            return result;
        }

        private void Enqueue(IActionList action) {
            // For ActionList, AbortProcessing also runs its abort delegate when one was given.
            if (action.AbortProcessing()) {
                this.OnPostProcessingAbort.Fire(this);
            }

            lock (this._lQueLock) {
                // The lock keeps this append from interleaving with SortQueueItem draining the
                // same queue.
                action.AddToQueue(ref this._localQueue);
            }
        }

        private void CompactAndExecuteActions() {
            try {
                if (this.RenderControl != null) {
                    this.RenderControl.StopRender();
                }

                // Batching, configuration update and execution run as one unit; the repository is
                // updated after new items are batched and before any of them run.
                lock (this._contextLock) {
                    this.CompactLocalAndAddToFinalQueue();
                    this.ConfigRepositry.UpdateLocalVariables();
                    this.CopyAndDequeue();
                }

                if (this.RenderControl != null) {
                    this.RenderControl.StartRender();
                }
            } catch (TimeoutException ex) {
                this.IsAlive = false;
                MessageCenter.Instance.LogDebugMessage(this, ex);
            }
        }

        #endregion
    }
}
