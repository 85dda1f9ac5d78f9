/*
 * Builds the factory calibration frequency grid from a fixed band table. Each row gives start,
 * stop, step, first point index and point count. Setting ModelConfig reads the point and band
 * counts from PointsBands and takes the minimum from band 0's start and the maximum from the last
 * band's stop. It then fills a flat list of every calibration point and a list of band-switch
 * frequencies, both scaled by MHZ (1e6). Every constructor runs that setter and stores itself in
 * the static _instance, so Instance returns the most recently constructed object. It creates a
 * FourGHz one only if none exists yet.
 */
using System;

namespace SonicHWLib.ModelConfiguration
{
    public class VnaConfiguration : IVnaConfiguration
    {
        #region Data Members
        /// <summary>
        /// These limits equal the table row's counts (11 bands, 1175 points) but are not read from
        /// it, so editing the table leaves them unchanged.
        /// </summary>
        private const int MAX_FACTORY_FREQUENCY_BANDS = 11;
        private const int MAX_FACTORY_POINTS = 1175;
        private const int NumFactoryFrequencyBands4Ghz = 11;
        private const int NumFactoryPoints4Ghz = 1175;
        private const int _PointsIndex = 0;
        private const int _BandsIndex = 1;
        private const int _Band0 = 0;
        private const double MHZ = 1e6;

        private double[] _factoryCalBandswitchFrequencyList;
        private double[] _factoryCalFrequencyList;
        private ModelConfig _modelConfig;
        private int _numFactoryCalPoints;
        private int _numFreqTableBands;
        private double _minFrequency;
        private double _maxFrequency;
        private static VnaConfiguration _instance;

        //points, bands
        private static readonly int[,] PointsBands =
            {
                { NumFactoryPoints4Ghz, NumFactoryFrequencyBands4Ghz }
            };

        //start, stop, step size, start index, number of points
        private double[,] _factoryCalFrequencies =
            {
                { 2.0, 2.929999, 0.077499916667, 0, 13 },
                { 2.93, 6.054999, 0.142045409091, 13, 23 },
                { 6.055, 24.804999, 0.446428547619, 36, 43 },
                { 24.805, 49.804999, 1.190476142857, 79, 22 },
                { 49.805, 99.804999, 2.380952333333, 101, 22 },
                { 99.805, 137.499999, 3.426818090909, 123, 12 },
                { 137.5, 149.804999, 3.07624975, 135, 5 },
                { 149.805, 549.999999, 3.70550925, 140, 109 },
                { 550.0, 1099.999999, 3.716216209459, 249, 149 },
                { 1100.0, 2199.999999, 3.741496595238, 398, 295 },
                { 2200.0, 4000.0, 3.742203742204, 693, 482 }
            };
        #endregion Data Members

        #region Constructors
        public VnaConfiguration()
        {
            _instance = this;
            ModelConfig = ModelConfig.FourGHz;
        }

        /// <summary>
        /// Like the default constructor, this also replaces the object that Instance returns.
        /// </summary>
        public VnaConfiguration(ModelConfig config)
        {
            _instance = this;
            ModelConfig = config;
        }

        public static VnaConfiguration Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VnaConfiguration();
                }
                return _instance;
            }
        }
        #endregion Constructors

        #region Properties
        public ModelConfig ModelConfig
        {
            get { return _modelConfig; }
            internal set
            {
                _modelConfig = value;
                // (int)ModelConfig selects the PointsBands row, with column 0 giving points and
                // column 1 bands. The table has one row, so only an enum value of 0 avoids
                // IndexOutOfRangeException; that row gives 1175 points and 11 bands.
                _numFactoryCalPoints = PointsBands[(int)_modelConfig, _PointsIndex];
                _numFreqTableBands = PointsBands[(int)_modelConfig, _BandsIndex];
                // Minimum and maximum stay in table units and are not multiplied by MHZ: 2.0 comes
                // from band 0's start and 4000.0 from row 10's stop.
                _minFrequency = _factoryCalFrequencies[_Band0, StartFreqIndex];
                _maxFrequency = _factoryCalFrequencies[_numFreqTableBands - 1, StopFreqIndex];
                // This must run after the counts above are set, because the point list sizes its
                // array and its band loop from them.
                PopulateFactoryCalFreqList();
                PopulateFactoryCalBandswitchFreqList();
            }
        }

        public int NumFactoryCalPoints
        {
            get { return _numFactoryCalPoints; }
        }

        public double MinFrequency
        {
            get { return _minFrequency; }
        }

        public double MaxFrequency
        {
            get { return _maxFrequency; }
            private set { _maxFrequency = value; }
        }

        private int NumFreqTableBands
         {
            get { return _numFreqTableBands; }
        }
        

        //Indexes into the structures
        private const int _StartFreqIndex = 0;
        private const int _StopFreqIndex = 1;
        private const int _StepSizeIndex = 2;
        private const int _StartIdxIndex = 3;
        private const int _NumPointsIndex = 4;


        int StartFreqIndex { get { return _StartFreqIndex; } }
        int StopFreqIndex { get { return _StopFreqIndex; } }
        int StepSizeIndex { get { return _StepSizeIndex; } }
        int StartIdxIndex { get { return _StartIdxIndex; } }
        int NumPointsIndex { get { return _NumPointsIndex; } }

        private double[,] FactoryCalFrequencies 
        {
            get { return _factoryCalFrequencies; }
        }
        
        public int MaxFactoryFrequencyBands 
        {
            get { return MAX_FACTORY_FREQUENCY_BANDS; }
        }

        public int MaxFactoryPoints 
        {
            get { return MAX_FACTORY_POINTS; }
        }

        /// <summary>
        /// Returns the stored array itself, so a caller that changes elements alters the grid for
        /// every reader.
        /// </summary>
        public double[] FactoryCalFrequencyList
        {
            get { return _factoryCalFrequencyList; }
        }
        public double[] FactoryCalBandswitchFrequencyList
        {
            get { return _factoryCalBandswitchFrequencyList; }
        }
        #endregion Properties


        #region Private Methods
        /// <summary>
        /// Walks the bands in order. Each band starts at its start value, and the step is added
        /// once per point; the points are written consecutively into one array. Each band's last
        /// point is replaced by the stop value, so accumulated step error cannot shift the band
        /// edge. In band 0, 2.0 plus 12 steps of 0.077499916667 gives 2.929999000004; that is
        /// snapped to 2.929999 and stored as 2929999.
        /// </summary>
        private void PopulateFactoryCalFreqList()
        {

            double tmp_freq = 0;
            double temp_step_size;
            int temp_num_points;
            int idx = 0;
            // k is the write position across all bands, and the start-index column is never read.
            // The point counts 13+23+43+22+22+12+5+109+149+295+482 sum to 1175, and this sum must
            // equal _numFactoryCalPoints for the writes to stay inside the array.
            ushort k = 0;

            int num_f_bands = NumFreqTableBands;
            _factoryCalFrequencyList = new double[_numFactoryCalPoints];
            for(int i = 0 ; i < num_f_bands ; i++)
            {
                tmp_freq = FactoryCalFrequencies[i, _StartFreqIndex];

                temp_num_points = (int)FactoryCalFrequencies[i, _NumPointsIndex];
                temp_step_size = FactoryCalFrequencies[i, _StepSizeIndex];
                idx = 0;
                for ( ; idx < temp_num_points; idx++)
                {
                    // On the band's last point, the stop value is taken instead of the accumulated
                    // one.
                    if (idx == (temp_num_points - 1))
                    {
                        if (tmp_freq != FactoryCalFrequencies[i, StopFreqIndex])
                        {
                            tmp_freq = FactoryCalFrequencies[i, StopFreqIndex];
                        }
                    }

                    // Math.Round with no mode rounds halves to even.
                    _factoryCalFrequencyList[k++] = Math.Round(tmp_freq * MHZ);
                    tmp_freq += temp_step_size;
                }
            }
        }
        /// <summary>
        /// Stores one switch frequency per boundary between adjacent bands: the start of the higher
        /// band times 1e6, left unrounded. With 11 bands this gives 10 entries, the first from 2.93
        /// and the last from 2200.0.
        /// </summary>
        private void PopulateFactoryCalBandswitchFreqList()
        {
            _factoryCalBandswitchFrequencyList = new double[_numFreqTableBands - 1];
            for (int i = 0; i < _numFreqTableBands - 1; i++)
            {
                _factoryCalBandswitchFrequencyList[i] = FactoryCalFrequencies[i + 1, StartFreqIndex] * MHZ;
            }
        }
        #endregion Private Methods
    }
}
