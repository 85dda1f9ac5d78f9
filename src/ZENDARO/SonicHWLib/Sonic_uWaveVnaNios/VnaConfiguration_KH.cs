/*
 * Holds the analyzer's frequency configuration. It chooses a per-revision frequency plan (revision
 * 1 unless IsRev2HW is set). Assigning HardwareConfig maps MaxFreq to a hardware range, takes that
 * range's point and band counts from the plan, and expands the plan's band table into a flat list
 * of factory calibration frequencies in Hz plus a list of band-switch frequencies. Table columns
 * are read through the five index fields. Instance returns the object most recently built by
 * either constructor, or builds a default 1 MHz to 8 GHz one on first use.
 */
using System;
using SonicHWLib.SonicVnaCommon;

namespace SonicHWLib.Sonic_uWaveVnaNios
{
    public class VnaConfiguration_KH : IVnaConfigurationDetailed, IVnaConfiguration
    {
        private const long GHZ = 1000000000;
        private const double MHZ = 1e6;

        private IVnaFrequencyPlan _freqPlan;

        /// <summary>
        /// Cached from the plan by Init and used for the minimum, maximum and band-switch values.
        /// </summary>
        private double[,] _factoryCalFrequencyTable;

        #region Private Class Fields

        private int _numFactoryCalPoints;
        private HardwareConfigEnum_KH _hwConfigEnum;
        private int _numFreqTableBands;                         // number of bands in factory freq table
        private double _minFrequency;
        private double _maxFrequency;
        /// <summary>
        /// Static, so each construction replaces the object that Instance returns.
        /// </summary>
        private static VnaConfiguration_KH _instance;
        private bool _isRev2HW;

        // Used for indexing the frequency table
        private int startFreqIndex = 0;
        private int stopFreqIndex = 1;
        private int stepSizeIndex = 2;
        private int startIdxIndex = 3;
        private int numPointsIndex = 4;
        private SonicHWLib.SonicVnaCommon.HardwareConfig _hardwareConfig;
        /// <summary>
        /// Columns of PointsBands (point count, then band count), plus the first band's row.
        /// </summary>
        private static readonly int PointsIndex = 0;
        private static readonly int BandsIndex = 1;
        private static readonly int Band0 = 0;


        /// <summary>
        /// Flat list in Hz, sized to the factory point count and rebuilt on each HardwareConfig
        /// assignment.
        /// </summary>
        private double[] _factoryCalFrequencyList;
        private double[] _factoryCalBandswitchFrequencyList;


        #endregion

        // Constructors
        public VnaConfiguration_KH()
        {
            _instance = this;
            IsRev2HW = false;
            Init();
            var config = new SonicHWLib.SonicVnaCommon.HardwareConfig{MinFreq=1e6, MaxFreq=8e9 };
            HardwareConfig = config;
        }
    
		/// <summary>
		/// Keeps the revision 1 plan, since _isRev2HW starts false.
		/// </summary>
		public VnaConfiguration_KH(SonicHWLib.SonicVnaCommon.HardwareConfig config)
		{
			_instance = this;
			Init();
			HardwareConfig = config;
		}

        public static VnaConfiguration_KH Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new VnaConfiguration_KH();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Swaps only the plan and its table. The point counts and lists that depend on them are
        /// recomputed only when HardwareConfig is assigned.
        /// </summary>
        private void Init()
        {
            if (_isRev2HW)
            {
                _freqPlan = new VnaRev2Configuration();
            }
            else
            {
                _freqPlan = new VnaRev1Configuration();
            }
            _factoryCalFrequencyTable = _freqPlan.FactoryCalFrequencyTable;
       }

        #region IVnaConfig Members

        public SonicHWLib.SonicVnaCommon.HardwareConfig HardwareConfig
        {
            get { return _hardwareConfig; }
            set
            {
                _hardwareConfig = value;

                // Needs an exact match. 8e9 casts to 8,000,000,000, which equals 8L *
                // 1,000,000,000; any other value, such as 12e9, falls to the 8 GHz default.
                switch ((long)_hardwareConfig.MaxFreq)
                {
                    case 8L * (int)GHZ:
                        _hwConfigEnum = HardwareConfigEnum_KH.EightGHz;
                        break;
                    case 14L * (int)GHZ:
                        _hwConfigEnum = HardwareConfigEnum_KH.FourteenGHz;
                        break;
                    case 20L * (int)GHZ:
                        _hwConfigEnum = HardwareConfigEnum_KH.TwentyGHz;
                        break;
                    case 30L * (int)GHZ:
                        _hwConfigEnum = HardwareConfigEnum_KH.ThirtyGHz;
                        break;
                    case 40L * (int)GHZ:
                        _hwConfigEnum = HardwareConfigEnum_KH.FortyGHz;
                        break;
                    default:
                        _hwConfigEnum = HardwareConfigEnum_KH.EightGHz;
                        break;
                }

                // Example with the revision 1 plan and 8 GHz: 216 points and 9 bands, so the
                // minimum is table[0, 0] = 1 MHz and the maximum is table[8, 1] = 8000 MHz. Both
                // values are in MHz, as the table is.
                _numFactoryCalPoints = _freqPlan.PointsBands[(int)_hwConfigEnum, PointsIndex];
                _numFreqTableBands = _freqPlan.PointsBands[(int)_hwConfigEnum, BandsIndex];
                _minFrequency = _factoryCalFrequencyTable[Band0, StartFreqIndex];
                _maxFrequency = _factoryCalFrequencyTable[_numFreqTableBands - 1, StopFreqIndex];

                // The array must be allocated before the list is filled, and the fill needs the
                // point and band counts set above.
                _factoryCalFrequencyList = new double[_numFactoryCalPoints];
                PopulateFactoryCalFreqList();
                PopulateFactoryCalBandswitchFreqList();
            }

        }

        public HardwareConfigEnum_KH HardwareConfigEnum
        {
            get
            {
                return _hwConfigEnum;
            }
        }

        public int NumFactoryCalPoints
        {
            get { return _numFactoryCalPoints; }
        }

        public int NumFreqTableBands
        {
            get { return _numFreqTableBands; }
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

        #endregion

        #region IVnaConfigurationDetailed Members

        public int StartFreqIndex
        {
            get { return startFreqIndex; }
        }

        public int StopFreqIndex
        {
            get { return stopFreqIndex; }
        }

        public int StepSizeIndex
        {
            get { return stepSizeIndex; }
        }

        public int StartIdxIndex
        {
            get { return startIdxIndex; }
        }

        public int NumPointsIndex { get { return numPointsIndex; } }

        /// <summary>
        /// Read from the current plan directly, so it follows IsRev2HW immediately even before
        /// HardwareConfig is assigned again.
        /// </summary>
        public double[,] FactoryCalFrequencies
        {
            get { return _freqPlan.FactoryCalFrequencyTable; }
        }

        public int MaxFactoryFrequencyBands
        {
            get { return _freqPlan.MaxFactoryFrequencyBands; }
        }

        public int MaxFactoryPoints
        {
            get { return _freqPlan.MaxFactoryPoints; }
        }
        public double[] FactoryCalFrequencyList
        {
            get { return _factoryCalFrequencyList; }
        }

        public double[] FactoryCalBandswitchFrequencyList
        {
            get { return _factoryCalBandswitchFrequencyList; }

        }

        #endregion

        /// <summary>
        /// Setting this swaps the plan, but the counts, limits and lists keep their old values
        /// until HardwareConfig is assigned again, so it has to be set first.
        /// </summary>
        public bool IsRev2HW 
        { 
            get { return _isRev2HW; } 
            set 
            { 
                _isRev2HW = value; 
                Init(); 
            } 
        }


        /// <summary>
        /// Walks the first NumFreqTableBands rows and writes each band's points in order. The point
        /// counts of those bands must add up to _numFactoryCalPoints, or the index runs past the
        /// array.
        /// </summary>
        private void PopulateFactoryCalFreqList()
        {
            // note frequency table is in MHz

            var freqTemp = 0.0;
            var freqStepSize = 0.0;
            int numPoints;
            var k = 0;
            UInt16 calFreqIndex = 0;

            for (var i = 0; i < NumFreqTableBands; i++)
            {
                freqTemp = FactoryCalFrequencies[i, startFreqIndex];
                numPoints = (int)FactoryCalFrequencies[i, numPointsIndex];
                freqStepSize = FactoryCalFrequencies[i, stepSizeIndex];

                // Steps numPoints - 1 times from the start and then writes the stop value
                // directly, so step roundoff never moves the band's end. Example for revision 1
                // band 0: 1, 1.9, …, 9.1 MHz, then 10 MHz, giving 11 values.
                for (k = 0; k < numPoints-1; k++)
                {
                    FactoryCalFrequencyList[calFreqIndex++] = Math.Round(freqTemp * MHZ);     // convert to Hz
                    freqTemp = freqTemp + freqStepSize;
                }
                // stop frequency added directly
                FactoryCalFrequencyList[calFreqIndex++] = Math.Round(FactoryCalFrequencies[i, stopFreqIndex] * MHZ);
            }
           

        }

         /// <summary>
         /// One entry per boundary, holding the start of the next band in Hz without rounding.
         /// Example for revision 1 at 8 GHz: 8 entries, the first about 10,000,001 Hz.
         /// </summary>
         private void PopulateFactoryCalBandswitchFreqList()
        {
            // Size calibration frequency model list to the number of frequency bands in factory frequency table
            _factoryCalBandswitchFrequencyList = new double[_numFreqTableBands-1];      // not complete - includes 1st point in next band 

            for (var bndIndex = 0; bndIndex < _numFreqTableBands - 1; bndIndex++ )
			{			
				_factoryCalBandswitchFrequencyList[bndIndex] = _factoryCalFrequencyTable[bndIndex + 1, StartFreqIndex] * MHZ;
			}
        }


    }
}
