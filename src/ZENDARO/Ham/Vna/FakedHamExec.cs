using System;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    /// <summary>
    /// Fake class to mimic Ham exec information
    /// </summary>
    internal class FakedHamExec : IHamExec
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FakedHamExec"/> class.
        /// </summary>
        /// <param name="sweepController">The SweepController.</param>
        public FakedHamExec(ISweepController sweepController)
        {
            // The controller must implement IFakeSweepController, or this cast throws.
            SweepController = (IFakeSweepController) sweepController;
        }


        /// <summary>
        /// Leaves SweepController null, so Start and Stop throw NullReferenceException on an
        /// instance built this way.
        /// </summary>
        public FakedHamExec()
        {
        }

        /// <summary>
        /// Gets or sets the sweep controller.
        /// </summary>
        private IFakeSweepController SweepController { get; set; }

        /// <summary>
        /// Starts  start.
        /// </summary>
        /// <param name="value">
        /// The struct containing the new configuration to the vna hw.
        /// </param>
        public void Start(
            VnaHam.ManagedDspTypes.DspConst.START_FUNCTION value
            )
        {
            // The START_FUNCTION contents are ignored; only the start itself reaches the
            // controller.
            SweepController.Start();
        }

        /// <summary>
        /// Event used to notify subscribers raw markers have been read from the
        /// VNA
        /// </summary>
        public event EventHandler OnRawInfoDisplayData
        {
            // Subscriptions are dropped, so handlers are never called.
            add { }
            remove { }
        }

        /// <summary>
        /// Stops the stop.
        /// </summary>
        /// <param name="value">
        /// The struct containing the new configuration to the vna hw.
        /// </param>
        public void Stop(
            VnaHam.ManagedDspTypes.DspConst.STOP_FUNCTION value
            )
        {
            // The STOP_FUNCTION contents are ignored; only the stop itself reaches the controller.
            SweepController.Stop();
        }

        /// <summary>
        /// Execute IF cal 
        /// </summary>
        public void StartFactoryIFCal()
        {
            // No-Op
        }

        /// <summary>
        /// Holds the current sweep
        /// </summary>
        public void Hold()
        {
            // No-OP
        }

        /// <summary>
        /// Unholds the current sweep
        /// </summary>
        public void UnHold()
        {
            // No-OP
        }

        /// <summary>
        /// No power sensor is linked in simulation, so no zeroing starts.
        /// </summary>
        public bool ZeroSensor()
        {
            return false;
        }

    }
}
