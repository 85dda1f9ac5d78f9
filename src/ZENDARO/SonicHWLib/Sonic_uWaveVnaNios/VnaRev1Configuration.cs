/*
 * Supplies the revision 1 factory calibration frequency plan: a 19-band table from 1 MHz to 40 GHz
 * and, for each of five hardware ranges, how many points and leading bands of that table the range
 * uses.
 */
namespace SonicHWLib.Sonic_uWaveVnaNios
{
    class VnaRev1Configuration : IVnaFrequencyPlan
    {

        /// <summary>
        /// Each step equals (stop - start) / (points - 1). For example, (100 - 10.000001) / 45 =
        /// 1.99999997777778. Each start index equals the previous start index plus its point count
        /// (0 + 11 = 11, 11 + 46 = 57). Each start sits 1 Hz above the previous stop, so boundary
        /// frequencies are not repeated.
        /// </summary>
        private double[,] _factoryCalFrequencyTable_rev1 = new double[,]
        {
            { 1, 10, 0.9, 0, 11},										    //   1-10     MHz   0.9 MHz/pt  11 points
            {10.000001, 100, 1.99999997777778, 11, 46},					    //  10-100    MHz   2.0 MHz/pt  46 points
            {100.000001, 137.5, 6.24999983333333, 57, 7},				    // 100-137.5  MHz   6.25 MHz/pt  7 points
            {137.500001, 255.0, 5.34090904545455, 64, 23},                  // 137.5-255  MHz   5.3409 MHz/pt 23 points
            {255.000001, 550.0, 13.4090908636364, 87, 23},                  // 255-550    MHz  13.4091 MHz/pt 23 points
            {550.000001, 1100, 24.9999999545455, 110, 23},				    // 550-1100   MHz  25 MHz/pt  23 points
            {1100.000001, 2200, 49.9999999545455, 133, 23},				    // 1100-2200  MHz  50 MHz/pt  23 points
            {2200.000001, 4400, 99.9999999545455, 156, 23},				    // 2200-4400  MHz  100 MHz/pt 23 points
            {4400.000001, 8000, 99.9999999722222, 179, 37},				    // 4400-8000  MHz  100 MHz/pt 37 points
            {8000.000001, 10000, 99.99999995, 216, 21},					    // 8000-10000 MHz  100 MHz/pt 21 points
            {10000.000001, 12600, 99.9999999615384, 237, 27},               //10000-12600 MHz 100 MHz/pt 27 points
            {12600.000001, 14000, 99.9999999285714, 264, 15},               //12600-14000 MHz 100 MHz/pt 15 points
            {14000.000001, 16000, 99.99999995, 279, 21},                    //14000-16000 MHz 100 MHz/pt 21 points
            {16000.000001, 20000, 99.999999975, 300, 41},                   //16000-20000 MHz 100 MHz/pt 41 points
            {20000.000001, 25200, 99.9999999807692, 341, 53},               //20000-25200 MHz 100 MHz/pt 53 points
            {25200.000001, 30000, 99.9999999791667, 394, 49},               //25200-30000 MHz 100 MHz/pt 49 points
            {30000.000001, 32000, 199.9999999, 443, 11},                    //30000-32000 MHz 200 MHz/pt 11 points
            {32000.000001, 35200, 199.9999999375, 454, 17},                 //32000-35200 MHz 200 MHz/pt 17 points
            {35200.000001, 40000, 199.999999958333, 471, 25}                //35200-40000 MHz 200 MHz/pt 25 points
        };


        public int MaxFactoryFrequencyBands
        {
            get { return MAX_FACTORY_FREQUENCY_BANDS; }
        }

        public int MaxFactoryPoints
        {
            get { return MAX_FACTORY_POINTS; }
        }

        /// <summary>
        /// Each range uses the first N bands, and its point count is the sum of their counts. For
        /// example, 8 GHz uses bands 0 to 8, giving 179 + 37 = 216, which is also the start index
        /// of the band that follows.
        /// </summary>
        private const int NumFactoryFrequencyBands8Ghz = 9;
        private const int NumFactoryPoints8Ghz = 216;
        private const int NumFactoryFrequencyBands14Ghz = 12;
        private const int NumFactoryPoints14Ghz = 279;
        private const int NumFactoryFrequencyBands20Ghz = 14;
        private const int NumFactoryPoints20Ghz = 341;
        private const int NumFactoryFrequencyBands30Ghz = 16;
        private const int NumFactoryPoints30Ghz = 443;
        /// <summary>
        /// These maxima equal the 40 GHz values: 19 bands and 471 + 25 = 496 points.
        /// </summary>
        private int MAX_FACTORY_FREQUENCY_BANDS = 19;
        private const int NumFactoryFrequencyBands40Ghz = 19;
        private int MAX_FACTORY_POINTS = 496;
        private const int NumFactoryPoints40Ghz = 496;

        public double[,] FactoryCalFrequencyTable
        {
            get { return _factoryCalFrequencyTable_rev1; }
        }

        public int[,] PointsBands
        {
            get { return _pointsBands; }
        }

        /// <summary>
        /// Rows are read with (int)HardwareConfigEnum_KH as the row index, so their order (8, 14,
        /// 20, 30, 40 GHz) must match that enum's numeric order.
        /// </summary>
        private static readonly int[,] _pointsBands = new[,] { 
            { NumFactoryPoints8Ghz, NumFactoryFrequencyBands8Ghz }, 
            { NumFactoryPoints14Ghz, NumFactoryFrequencyBands14Ghz }, 
            { NumFactoryPoints20Ghz, NumFactoryFrequencyBands20Ghz }, 
            { NumFactoryPoints30Ghz, NumFactoryFrequencyBands30Ghz }, 
            { NumFactoryPoints40Ghz, NumFactoryFrequencyBands40Ghz } 
        };
    }
}
