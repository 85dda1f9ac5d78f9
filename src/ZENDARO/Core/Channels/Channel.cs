namespace ZENDARO.Core.Channels {
    using System;
    using System.Collections.Generic;
    using ZENDARO.Common.Extensions;
    using static ZENDARO.Core.MTEnum;

    /// <summary>
    /// A channel is a logical data container
    /// </summary>
    internal class Channel : IChannel {
        #region Constructors and Destructors



        /// <summary>
        /// Initializes a new instance of the <see cref="Channel"/> class.
        /// </summary>
        /// <param name="chanNum">The chan num.</param>
        internal Channel(ChannelEnum chanNum) {
            this.ChannelNum = chanNum;
            this.ApplicationCollection = new List<IApplication>();
        }

        #endregion

        #region IChannel Members

        /// <summary>
        /// Gets or sets the active application.
        /// </summary>
        /// <value>The active application.</value>
        public IApplication ActiveApplication {
            get { return this.activeApplication; }
            set {
                // Assigning an application raises no event; only a type change fires
                // ActiveApplicationChangedEvent.
                if (this.ActiveApplication != value) {
                    this.activeApplication = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the active application.
        /// </summary>
        /// <value>The active application.</value>
        public ApplicationEnum ActiveApplicationType {
            get { return this.activeApplicationType; }
            set {
                // Fires only on an actual change, so setting the same type again is silent.
                if (this.activeApplicationType != value) {
                    this.activeApplicationType = value;
                    this.ActiveApplicationChangedEvent.Fire(this, this.activeApplicationType, this.ChannelNum);
                }
            }
        }

        /// <summary>
        /// Gets or sets the application collection.
        /// </summary>
        /// <value>The application collection.</value>
        public IEnumerable<IApplication> ApplicationCollection { get; set; }

        /// <summary>
        /// Gets the channel num.
        /// </summary>
        /// <value>The channel num.</value>
        public ChannelEnum ChannelNum { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public bool IsDisplay { get; internal set; }

        /// <summary>
        /// Occurs when [application changed event].
        /// </summary>
        public event EventHandler ActiveApplicationChangedEvent;

        #endregion

        #region Fields

        private ApplicationEnum activeApplicationType;
        private IApplication activeApplication;

        #endregion
    }
}
