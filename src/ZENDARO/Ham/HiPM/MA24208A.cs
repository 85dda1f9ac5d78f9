namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// HiPM MA24208A Preak Power Single Path Sensor
    /// </summary>
    internal class MA24208A : MA24218A
    {
        /// <summary>
        /// 8Ghz is the max supported frequency on the MA24208A 
        /// </summary>
        public override double MaxFrequency
        {
            get { return 8000000000.0; }
        }
    }
}
