/*
 * Concrete application that hands its controllers to the base class, which wires their events,
 * while the sweep and preset overrides are empty, so calling them raises no event.
 */
namespace ZENDARO.Core.Channels {
    using ZENDARO.Core.Actions;
    using static ZENDARO.Core.MTEnum;
    using ZENDARO.Core.PostProcessings;
    using ZENDARO.Core.StateMachine;


    /// <summary>
    /// Sweep and preset operations are no-ops here.
    /// </summary>
    public class Application : AbstractApplication {
        public Application(IStateController stateController, IActionController actionController, IApplicationProcessingController processingController, ApplicationEnum appType)
            : base(stateController, actionController, processingController, appType) {
        }

        /// <summary>
        /// Builds an instance with no controllers, so IsAlive reports true.
        /// </summary>
        protected Application() {
        }

        protected Application(ApplicationEnum appType)
            : base(appType) {
        }

        #region Implementation of IApplication

        /// <summary>
        /// Does not call OnResumeSweep, so OnResumeSweepEvent never fires from here.
        /// </summary>
        public override void ResumeSweep() {
        }

        public override void HoldSweep() {
        }

        public override void Preset() {
        }

        #endregion
    }
}
