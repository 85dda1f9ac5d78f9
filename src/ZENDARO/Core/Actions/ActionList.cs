namespace ZENDARO.Core.Actions {
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// An operator for easily reorginaze conditions
    /// </summary>
    /// <typeparam name="T">Any object type which the target can be defined.</typeparam>
    public class ActionList<T> : IActionList {
        /// <summary>
        /// Present only when the delegate constructor is used; that constructor always turns
        /// post-processing abort on.
        /// </summary>
        private readonly Action _abortDelegate;
        private readonly bool _abortPostProcessing;
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionList&lt;T&gt;" /> class.
        /// </summary>
        public ActionList(T actionFlag, List<IActionItem> actions, bool abortPostProcessing) {
            this.ActionFlag = actionFlag;
            this.Actions = actions;
            this._abortPostProcessing = abortPostProcessing;
        }

        public ActionList(T actionFlag, List<IActionItem> actions, Action abortDelegate) {
            this.ActionFlag = actionFlag;
            this.Actions = actions;
            this._abortDelegate = abortDelegate;
            this._abortPostProcessing = true;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the action flag.
        /// </summary>
        /// <value>The action flag.</value>
        private T ActionFlag { get; set; }

        /// <summary>
        /// Gets or sets the actions.
        /// </summary>
        /// <value>The actions.</value>
        public List<IActionItem> Actions { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds the To queue.
        /// </summary>
        /// <param name="localQueue">The local queue.</param>
        public void AddToQueue(ref Queue<IActionItem> localQueue) {
            // Items are appended in list order. The list is held by reference, so later changes to
            // it affect what is queued.
            foreach (var action in this.Actions) {
                localQueue.Enqueue(action);
            }
        }

        /// <summary>
        /// Returns true whenever abort was requested, whether or not a delegate exists. Calling it
        /// has side effects, because the delegate runs on every call.
        /// </summary>
        public bool AbortProcessing() {
            if (!this._abortPostProcessing) {
                return false;
            }
            if (this._abortDelegate!=null) {
                this._abortDelegate();
            }
            
            return true;
        }
        #endregion
    }
}
