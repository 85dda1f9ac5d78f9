namespace ZENDARO.Core.Actions {
    using System;

    /// <summary>
    /// Execute one action
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ActionItem<T> : IActionItem {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionItem&lt;T&gt;"/> class.
        /// </summary>
        public ActionItem(T actionFlag, IntMTConstants.ActionType type, Action executionDelegate) {
            this.ActionFlag = actionFlag;
            this.ActionType = type;
            this.ExecutionDelegate = executionDelegate;
        }

        #endregion

        /// <summary>
        /// A null abortDelegate leaves AbortDelegate unassigned, so it stays null.
        /// </summary>
        public ActionItem(T actionFlag, IntMTConstants.ActionType type, Action executionDelegate, Action abortDelegate) {
            this.ActionFlag = actionFlag;
            this.ActionType = type;
            this.ExecutionDelegate = executionDelegate;
            if (abortDelegate != null) {
                this.AbortDelegate = abortDelegate;
            }
        }

        /// <summary>
        /// Gets or sets the type of the action.
        /// </summary>
        /// <value>
        /// The type of the action.
        /// </value>
        public IntMTConstants.ActionType ActionType { get; set; }

        /// <summary>
        /// Gets or sets the abort delegate.
        /// </summary>
        /// <value>
        /// The abort delegate.
        /// </value>
        public Action AbortDelegate { get; set; }

        #region Properties

        /// <summary>
        /// Gets or sets the action flag.
        /// </summary>
        /// <value>The action flag.</value>
        private T ActionFlag { get; set; }

        /// <summary>
        /// Gets or sets the execution delegate.
        /// </summary>
        /// <value>The execution delegate.</value>
        private Action ExecutionDelegate { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Executes this instance.
        /// </summary>
        public void Execute() {
            // Throws if the delegate passed to the constructor was null.
            this.ExecutionDelegate();
        }

        #endregion
    }
}
