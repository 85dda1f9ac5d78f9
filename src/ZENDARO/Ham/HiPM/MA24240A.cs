namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// MA24240A Peak Power Broadband Sensor
    /// </summary>
    internal class MA24240A : MA24108A
    {
        /// <summary>
        /// The MA24240A supports a frequency range of 1MHz to 40GHz.
        /// </summary>
        public override double MinFrequency
        {
            get
            {
                // The SC8268 model reaches down to 1 MHz; other models stop at 10 MHz.
                return ModelNumber.Equals("SC8268") ? 1000000.0 : 10000000.0;
            }
        }

        /// <summary>
        /// The MA24240A supports a frequency range of 1MHz to 40GHz.
        /// </summary>
        public override double MaxFrequency
        {
            get { return 40000000000.0; }
        }
    }
}
