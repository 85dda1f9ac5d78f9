namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// Peak Power Broadband Sensor
    /// </summary>
    internal class MA24126A : MA24108A
    {
        /// <summary>
        /// The MA24126A supports a frequency range of 10MHz to 26GHz.
        /// </summary>
        public override double MaxFrequency
        {
            get
            {
                // The SC8268 model spans 1 MHz to 40 GHz; otherwise the range is 10 MHz to 26 GHz.
                return this.ModelNumber.Equals("SC8268") ? 40000000000.0 : 26000000000.0;
            }
        }

        /// <summary>
        /// The MA24126A supports a frequency range of 10MHz to 26GHz.
        /// </summary>
        public override double MinFrequency
        {
            get
            {
                return this.ModelNumber.Equals("SC8268") ? 1000000.0 : 10000000.0;
            }
        }
    }
}
