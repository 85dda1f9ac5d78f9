namespace ZENDARO.Core.Actions {
    using System;

    using ZENDARO.Common;

    /// <summary>
    /// Object to mapping remote to local config
    /// </summary>
    public abstract class AbstractConfigurationRepositry : IConfigurationRepositry {
        /// <summary>
        /// Updates the local variables.
        /// </summary>
        public abstract void UpdateLocalVariables();

        /// <summary>
        /// DequeueProcessing Event.
        /// </summary>
        public event EventHandler DequeueProcessingEvent;

        /// <summary>
        /// ActionController subscribes to this event and forwards it as its own
        /// DequeueProcessingEvent.
        /// </summary>
        public virtual void FireDequeueProcessingEvent(object sender, EventArgs arg) {
            if (this.DequeueProcessingEvent != null) {
                this.DequeueProcessingEvent(sender, arg);
            }
        }
    }
}
