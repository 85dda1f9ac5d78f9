namespace ZENDARO.Core.Actions {
    using ZENDARO.ObjectContainer;
    using ZENDARO.Core.StateMachine;
    using Funq;

    /// <summary>
    /// Controller is responsible for controlling the service and is shared by all service classes
    /// </summary>
    public class ActionControllerFactory : AbstractFactory {
        /// <summary>
        /// The name grows cumulatively: the channel strings are appended in turn, so channel 2's
        /// key holds the prefix plus channel strings 0 to 2.
        /// </summary>
        private string chanName = "CORE_APP";
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionControllerFactory"/> class.
        /// </summary>
        internal ActionControllerFactory(int numOfChannels) {
            this.NumOfChannels = numOfChannels;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The number of channels
        /// </summary>
        internal int NumOfChannels { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Registrates the dependencies.
        /// </summary>
        public override void RegistrateDependencies() {
            this.OnRegistrateDependencies();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Called when [registrate dependencies].
        /// </summary>
        protected override void OnRegistrateDependencies() {
            var container = ObjectRepository.GetAppObjectStoreContainer();
            for (var i = 0; i < this.NumOfChannels; i++) {
                // The field changes each iteration and the lambdas run later, so the current key
                // is copied to a local for ResolveNamed to capture.
                this.chanName = MTConstants.CoreAppName + MTConstants.ChannelString[i];
                var name = this.chanName;
                // Each channel gets its own repository and controller under the same key. The
                // controller resolves the IStateController registered under that key, which must
                // be registered elsewhere.
                container.Register<IConfigurationRepositry>(this.chanName,
                                                            c => { return new ConfigurationRepositry(); });

                container.Register<IActionController>(this.chanName,
                                                      c =>
                                                      new ActionController(
                                                          c.ResolveNamed<IConfigurationRepositry>(name),
                                                          c.ResolveNamed<IStateController>(name)));
            }
        }

        #endregion
    }
}
