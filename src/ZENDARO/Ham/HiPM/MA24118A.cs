namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// MA24118A Peak Power Broadband Sensor
    /// </summary>
    internal class MA24118A : MA24108A
    {
        /// <summary>
        /// The MA24118A supports a frequency range of 10MHz to 18GHz.
        /// </summary>
        public override double MaxFrequency
        {
            // 18 GHz, the same as the base class, stated again here.
            get { return 1.8E10; }
        }
    }
}
