namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// Model MA24104A Peak Power Sensor
    /// This sensor is a simple sensor and does not have programmable aperture.
    /// </summary>
    internal class MA24104A : MA24105A
    {
        /// <summary>
        /// Default frequency to set when software initializes.
        /// </summary>
        public override double DefaultFrequency
        {
            // Matches MinFrequency, so the default sits at the bottom of the range, 600 MHz.
            get { return 600000000; }
        }

        /// <summary>
        /// Minimum Frequency in Hz that MA24104A supports.
        /// </summary>
        public override double MinFrequency
        {
            get { return 6E8; }
        }
    }
}
