/*
 * Supplies the revision 2 factory calibration frequency plan: a 19-band table from 1 MHz to 40 GHz
 * with different point spacing than revision 1, and, for each of five hardware ranges, how many
 * points and leading bands it uses.
 */
namespace SonicHWLib.Sonic_uWaveVnaNios
{
    class VnaRev2Configuration : IVnaFrequencyPlan
    {

        /// <summary>
        /// Same columns as revision 1: start MHz, stop MHz, step MHz, first index, point count. The
        /// step is (stop - start) / (points - 1); for example, (46.875 - 10.000001) / 9 =
        /// 4.0972221111. The first band, (10 - 1) / 9, steps exactly 1 MHz. Each start index is the
        /// previous start plus its count (10 + 10 = 20, 20 + 20 = 40).
        /// </summary>
        private double[,] _factoryCalFrequencyTable_rev2 = new double[,]
        {
            { 1, 10, 1.0, 0, 10},                                            //   1 -   10 MHz   1.0 MHz/pt  10 points
            {10.000001, 46.875, 4.097222111111111111111111111111, 10, 10},   //  10 -   46.875 MHz 4.097222 MHz/pt 10 points
            {46.875001, 187.5, 7.40131573684210526315789473684210526, 20, 20},// 46.875 - 187.5 MHz 7.401316 MHz/pt 20 points
            {187.500001, 375, 8.9285713809523809, 40, 22},                   // 187.5 - 375 MHz   8.9285713 MHz/pt 22 points
            {375.000001, 750, 19.73684205263157895, 62, 20},                 // 375 - 750 MHz     19.736842 MHz/pt  20 points
            {750.000001, 1500, 39.4736841578947368421052631578947368421, 82, 20}, //750 - 1500 MHz  39.473684 MHz/pt  20 points
            {1500.000001, 3000, 78.9473683684210526315789473684210526315, 102, 20}, //1500 - 3000 MHz  78.947368 MHz/pt  20 points
            {3000.000001,6000, 157.894736789473684210526315789473684211, 122, 20}, //3000 - 6000 MHz  157.894736 MHz/pt  20 points
            {6000.000001,8000, 57.1428571142857142857142857142857142857, 142, 36}, //6000 - 8000 MHz  57.1428571 MHz/pt  36 points
            {8000.000001,10000, 105.2631578421052631578947368421052632, 178, 20}, //8000 - 10000 MHz  105.26315842 MHz/pt  20 points
            {10000.000001,12600, 103.99999996, 198, 26}, //10000 - 12600 MHz  103.99999996 MHz/pt  26 points
            {12600.000001,14000, 107.692307615384615384615384615384615, 224, 14}, //12600 - 14000 MHz  107.69230763 MHz/pt  14 points
            {14000.000001,16000, 105.2631578421052631578947368421052632, 238, 20}, //14000 - 16000 MHz  105.2631578421 MHz/pt  20 points
            {16000.000001, 20000, 102.5641025384615384615384615384615385, 258, 40}, //16000 - 20000 MHz  102.5641025384615 MHz/pt  40 points
            {20000.000001, 25200, 101.9607842941176470588235294117647059, 298, 52}, //20000 - 25200 MHz  101.9607842941176 MHz/pt  52 points
            {25200.000001,30000, 102.1276595531914893617021276595744681, 350, 48}, //25200 - 30000 MHz  102.1276595531914 MHz/pt  48 points
            {30000.000001, 32000, 105.2631578421052631578947368421052632, 398, 20}, //30000 - 32000 MHz  105.2631578421 MHz/pt  20 points
            {32000.000001, 35200, 110.3448275517241379310344827586206897, 418, 30}, //32000 - 35200 MHz  110.34482755 MHz/pt  30 points
            {35200.000001, 40000, 97.9591836530612, 448, 50}  //35200 - 40000 MHz  97.9591836530612 MHz/pt  50 points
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
        /// Each count is the sum of the point counts of the range's leading bands. For example, 8
        /// GHz uses bands 0 to 8: 142 + 36 = 178. For 14 GHz, 224 + 14 = 238.
        /// </summary>
        private const int NumFactoryFrequencyBands8Ghz = 9;
        private const int NumFactoryPoints8Ghz = 178;
        private const int NumFactoryFrequencyBands14Ghz = 12;
        private const int NumFactoryPoints14Ghz = 238;
        private const int NumFactoryFrequencyBands20Ghz = 14;
        private const int NumFactoryPoints20Ghz = 298;
        private const int NumFactoryFrequencyBands30Ghz = 16;
        private const int NumFactoryPoints30Ghz = 398;
        /// <summary>
        /// These maxima equal the 40 GHz values: 19 bands and 448 + 50 = 498 points.
        /// </summary>
        private int MAX_FACTORY_FREQUENCY_BANDS = 19;
        private const int NumFactoryFrequencyBands40Ghz = 19;
        private int MAX_FACTORY_POINTS = 498;
        private const int NumFactoryPoints40Ghz = 498;

        public double[,] FactoryCalFrequencyTable
        {
            get { return _factoryCalFrequencyTable_rev2; }
        }

        public int[,] PointsBands
        {
            get { return _pointsBands; }
        }

        /// <summary>
        /// Indexed by (int)HardwareConfigEnum_KH in the same row order as revision 1, so both plans
        /// must keep the ranges in the same sequence.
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
