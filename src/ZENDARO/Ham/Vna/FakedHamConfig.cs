using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
	/// <summary>
	/// Fake class that mimic VNA Ham Config information
	/// </summary>
	internal class FakedHamConfig : IHamConfig
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="FakedHamConfig"/> class.
		/// </summary>
        /// <param name="sweepController">The SweepController.</param>
        public FakedHamConfig(ISweepController sweepController)
		{
            // The cast throws InvalidCastException unless the controller also implements
            // IFakeSweepController.
            SweepController = (IFakeSweepController)sweepController;
		}

        /// <summary>
        /// Gets or sets the sweep controller.
        /// </summary>
        private IFakeSweepController SweepController { get; set; }

        /// <summary>
        /// Configures the channelmeasurement.
        /// </summary>
        /// <param name="config">
        /// The struct containing the new configuration of the vna.
        /// </param>
        public void ChannelMeasurement(
            VnaHam.ManagedDspTypes.DspConst.MEAS_CONFIG config
            )
        {
            // No-Op
        }

        /// <summary>
        /// Configures the channelmeasuretranslation.
        /// </summary>
        /// <param name="config">
        /// The struct containing the new configuration of the vna.
        /// </param>
        public void ChannelMeasureTranslation(
            VnaHam.ManagedDspTypes.DspConst.MEAS_TRANSLATION_TABLE config
            )
        {
            // No-Op
        }

        /// <summary>
        /// Configures the frequencyindex.
        /// </summary>
        /// <param name="config">
        /// The struct containing the new configuration of the vna.
        /// </param>
        public void FrequencyIndex(
            VnaHam.ManagedDspTypes.DspConst.FREQ_INDEX config
            )
        {
            // No-Op
        }

        /// <summary>
        /// Configures the frequencylist.
        /// </summary>
        /// <param name="config">
        /// The struct containing the new configuration of the vna.
        /// </param>
        public void FrequencyList(
            VnaHam.ManagedDspTypes.DspConst.FREQ_LIST config
            )
        {
            // No-Op
        }

        /// <summary>
        /// Configures the sweepconfig.
        /// </summary>
        /// <param name="config">
        /// The struct containing the new configuration of the vna.
        /// </param>
        public void SweepConfig(
            VnaHam.ManagedDspTypes.DspConst.SWEEP_CONFIG config
            )
        {
            // The only configuration forwarded to the simulated sweep; every other setting here is
            // discarded.
            SweepController.SetConfiguration(config);
        }

        /// <summary>
        /// Configures the DAC register value
        /// </summary>
        /// <param name="dacVal"></param>
        public void FreqRefDAC(ushort dacVal)
        {
            //No-Op
        }

        /// <summary>
        /// Configures the channel data processing (translation)
        /// </summary>
        /// <param name="config"></param>
        public void MeasConfig(VnaHam.ManagedDspTypes.DspConst.MEAS_CONFIG config)
        {
            //No-Op
        }

        /// <summary>
        /// Enables/Disables the full frequency sweeps for factory
        /// </summary>
        /// <param name="isOn"></param>
        public void FactoryFreqSweep(bool isOn)
        {
            //No-Op
        }
    }
}
