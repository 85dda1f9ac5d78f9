/*
 * Holds the frequency limits and factory calibration frequency tables for one VNA hardware model,
 * reached through a shared static instance that each constructor replaces. Assigning
 * HardwareConfig derives the hardware enum and the minimum and maximum sweep frequencies from the
 * configured maximum frequency. The band table is kept in MHz and read through the column-index
 * properties. Its per-band point counts add up to the running start indices and to the totals that
 * PointsBands pairs with each frequency range. The bandswitch list and FindBandswitchIndex rely on
 * the band count, point count and calibration list, which this class only receives through their
 * public setters.
 */
using SonicHWLib.SonicVnaCommon;
using SonicHWLib.Sonic_RfVna;

namespace SonicHWLib.Sonic_RfVna.USB_Vna_331P
{
    /// <summary>
    /// Configuration class needed by VNA.
    /// </summary>
    public class VnaConfiguration_S331P : IVnaConfigurationDetailed
    {
        /// <summary>
        /// For 9 bands the number of required points is 216.
        /// </summary>
        private const int NumFactoryFrequencyBands8Ghz = 9;
        /// <summary>
        /// For 9 bands the number of required points is 216.
        /// </summary>
        private const int NumFactoryPoints8Ghz = 216;
        /// <summary>
        /// For 12 bands the number of required points is 279.
        /// </summary>
        private const int NumFactoryFrequencyBands14Ghz = 12;
        /// <summary>
        /// For 12 bands the number of required points is 279.
        /// </summary>
        private const int NumFactoryPoints14Ghz = 279;
        /// <summary>
        /// For 14 bands the number of required points is 341.
        /// </summary>
        private const int NumFactoryFrequencyBands20Ghz = 14;
        /// <summary>
        /// For 14 bands the number of required points is 341.
        /// </summary>
        private const int NumFactoryPoints20Ghz = 341;
        /// <summary>
        /// For 16 bands the number of required points is 443.
        /// </summary>
        private const int NumFactoryFrequencyBands30Ghz = 16;
        /// <summary>
        /// For 16 bands the number of required points is 443.
        /// </summary>
        private const int NumFactoryPoints30Ghz = 443;
        /// <summary>
        /// For 19 bands the number of required points is 496.
        /// </summary>
        private const int NumFactoryFrequencyBands40Ghz = 19;
        /// <summary>
        /// For 19 bands the number of required points is 496.
        /// </summary>
        private const int NumFactoryPoints40Ghz = 496;
        /// <summary>
        /// GHZ is a long, so 4 * GHZ and 6 * GHZ are integer constants usable as switch case labels
        /// against the truncated MaxFreq. MHZ is a double and converts MHz table values and limits
        /// to Hz.
        /// </summary>
        private const long GHZ = 1000000000L;
        private const double MHZ = 1000000;

        /// <summary>
        /// Column positions within each row of _factoryCalFrequencies, in the start, stop, step,
        /// startIdx, numPoints order of the table's header comment; they are exposed read-only
        /// through the *Index properties.
        /// </summary>
        private int startFreqIndex = 0;
        private int stopFreqIndex = 1;
        private int stepSizeIndex = 2;
        private int startIdxIndex = 3;
        private int numPointsIndex = 4;

        /// <summary>
        /// Row count of _factoryCalFrequencies (19) and the sum of its numPoints column (496),
        /// which also equals the last row's startIdx 471 plus its 25 points.
        /// </summary>
        private int MAX_FACTORY_FREQUENCY_BANDS = 19;
        private int MAX_FACTORY_POINTS = 496;

        /// <summary>
        /// Returned by Instance; every constructor overwrites it, so Instance hands out the most
        /// recently constructed object.
        /// </summary>
        private static VnaConfiguration_S331P _instance;
        private SonicHWLib.SonicVnaCommon.HardwareConfig _hardwareConfig;
        /// <summary>
        /// Assigned only in the HardwareConfig setter, together with _minFrequency and
        /// _maxFrequency.
        /// </summary>
        private HardwareConfigEnum_KH _hwConfigEnum;
        /// <summary>
        /// Starts at 0 and changes only through NumFactoryCalPoints; FindBandswitchIndex scans this
        /// many entries of _factoryCalFrequencyList.
        /// </summary>
        private int _numFactoryCalPoints;
        /// <summary>
        /// Changes only through NumFreqTableBands; PopulateFactoryCalBandswitchFreqList builds one
        /// entry fewer than this count.
        /// </summary>
        private int _numFreqTableBands;
        private double _minFrequency;
        private double _maxFrequency;

        /// <summary>
        /// Band 0 frequencies in Hz, ascending from 160 kHz to just below 200 kHz, where band 1
        /// begins; returned by GetFactoryFrequencyBand(0).
        /// </summary>
        private double[] _band0FactoryFrequencies =
        {
             160000,
             165000,
             170000,
             176250,
             176300,
             180000,
             185000,
             187000,
             188000,
             189000,
             190000,
             195000,
             199999
        };

        /// <summary>
        /// Band 1 frequencies in Hz, ascending from 200 kHz to the 6 GHz ceiling of the SixGHz
        /// configuration; returned by GetFactoryFrequencyBand(1). Entries beyond int range are held
        /// exactly because the element type is double.
        /// </summary>
        private double[] _band1FactoryFrequencies =
        {
             200000,
             210000,
             215000,
             220000,
             225000,
             235000,
             245000,
             255000,
             260000,
             275000,
             285000,
             295000,
             300000,
             315000,
             325000,
             350000,
             375000,
             400000,
             415000,
             425000,
             450000,
             475000,
             500000,
             525000,
             550000,
             575000,
             625000,
             675000,
             725000,
             775000,
             875000,
             1500000,
             1750000,
             2000000,
             2200000,
             2300000,
             2400000,
             2500000,
             2600000,
             2900000,
             3000000,
             3200000,
             3400000,
             3600000,
             3800000,
             5000000,
             6000000,
             6500000,
             7000000,
             7500000,
             8000000,
             8500000,
             9000000,
             10000000,
             11000000,
            11500000,
             12000000,
             13000000,
             13500000,
             14000000,
             15000000,
             16000000,
             18000000,
             20000000,
             22000000,
             24000000,
             26000000,
             28000000,
             30000000,
             31000000,
             32000000,
             34000000,
             36000000,
             38000000,
             40000000,
             41000000,
             42000000,
             43000000,
             44000000,
             45000000,
             46000000,
             47000000,
             48000000,
             56000000,
             73000000,
             76000000,
             94000000,
             96000000,
            100000000,
             125000000,
            150000000,
             175000000,
            200000000,
             250000000,
             300000000,
             350000000,
            400000000,
             450000000,
             500000000,
             600000000,
             650000000,
             700000000,
             750000000,
             800000000,
             825000000,
             850000000,
             875000000,
             900000000,
             925000000,
             950000000,
             975000000,
             1000000000,
             1050000000,
             1100000000,
             1150000000,
             1200000000,
             1250000000,
             1300000000,
             1325000000,
             1350000000,
             1375000000,
             1400000000,
             1450000000,
             1500000000,
             1600000000,
             1650000000,
             1700000000,
             1750000000,
             1800000000,
             1850000000,
             1900000000,
             1950000000,
             2000000000,
             2050000000,
             2175000000,
             2200000000,
             2250000000,
             2300000000,
             2350000000,
             2400000000,
             2425000000,
             2450000000,
             2475000000,
             2500000000,
             2525000000,
             2535000000,
             2545000000,
             2550000000,
             2555000000,
             2560000000,
             2565000000,
             2570000000,
             2575000000,
             2580000000,
             2585000000,
             2590000000,
             2595000000,
             2600000000,
             2625000000,
             2650000000,
             2655000000,
             2660000000,
             2665000000,
             2670000000,
             2675000000,
             2700000000,
             2725000000,
             2750000000,
             2775000000,
             2800000000,
             2850000000,
             2900000000,
             2950000000,
             2999990000,
             3000000000,
             3025000000,
             3050000000,
             3075000000,
             3080000000,
            3085000000,
             3090000000,
             3095000000,
            3096000000,
            3097000000,
             3098000000,
             3099990000,
             3100000000,
             3125000000,
             3150000000,
             3155000000,
             3160000000,
             3165000000,
             3170000000,
            3175000000,
             3180000000,
             3185000000,
             3190000000,
             3195000000,
             3196000000,
             3197000000,
             3198000000,
             3199990000,
             3200000000,
             3205000000,
             3210000000,
             3215000000,
             3220000000,
             3225000000,
             3250000000,
             3255000000,
             3260000000,
             3265000000,
             3270000000,
             3275000000,
            3300000000,
             3325000000,
             3350000000,
             3375000000,
             3400000000,
             3405000000,
            3415000000,
             3425000000,
             3440000000,
             3450000000,
             3475000000,
             3500000000,
             3525000000,
             3550000000,
             3575000000,
             3600000000,
             3625000000,
             3650000000,
             3675000000,
             3700000000,
             3800000000,
             3975000000,
             4000000000,
             4050000000,
             4100000000,
            4125000000,
            4150000000,
             4175000000,
             4200000000,
             4250000000,
             4450000000,
             4500000000,
             4525000000,
             4550000000,
             4575000000,
             4600000000,
            4625000000,
             4650000000,
             4675000000,
             4700000000,
             4725000000,
             4750000000,
             4775000000,
             4800000000,
             4825000000,
             4850000000,
            4975000000,
             5000000000,
            5125000000,
             5150000000,
             5175000000,
            5200000000,
             5225000000,
            5250000000,
             5260000000,
             5270000000,
            5280000000,
            5290000000,
             5291000000,
            5292000000,
             5293000000,
             5294000000,
            5295000000,
            5296000000,
            5297000000,
            5298000000,
             5299000000,
             5300000000,
            5305000000,
             5310000000,
            5315000000,
             5320000000,
            5325000000,
            5350000000,
             5400000000,
            5450000000,
             5500000000,
            5550000000,
            5600000000,
             5650000000,
             5675000000,
             5700000000,
             5725000000,
             5750000000,
            5775000000,
            5800000000,
            5825000000,
            5850000000,
            5875000000,
             5900000000,
             5925000000,
             5950000000,
             5975000000,
             5985000000,
            5995000000,
            6000000000
        };

        /// <summary>
        /// One row per band, in MHz. Each start is the previous stop plus 0.000001 MHz (1 Hz), so
        /// adjacent bands share no frequency. Step is (stop - start) / (numPoints - 1); for row 0
        /// that is (10 - 0.16) / 10 = 0.984. startIdx is the running total of earlier numPoints;
        /// for row 2 that is 11 + 46 = 57. Totals after 9, 12, 14, 16 and 19 rows are 216, 279,
        /// 341, 443 and 496.
        /// </summary>
        private double[,] _factoryCalFrequencies = {
            // start,     stop,    step,startIdx,numPoints
            {    0.16,  10,        0.984,      0,       11 },
            {10.000001,100,    1.99999997777778, 11,  46 },
            {100.000001,137.5,   6.24999983333333, 57,   7 },
            {137.500001,255,   5.34090904545455, 64,  23 },
            {255.000001,550,  13.4090908636364,  87,  23 },
            {550.000001,1100, 24.9999999545455, 110,  23 },
            {1100.000001,2200,49.9999999545455, 133,  23 },
            {2200.000001,4400,99.9999999545455, 156,  23 },
            {4400.000001,8000,99.9999999722222, 179,  37 },
            {8000.000001,10000,99.99999995,      216,  21 },
            {10000.000001,12600,99.9999999615384,237, 27 },
            {12600.000001,14000,99.9999999285714,264, 15 },
            {14000.000001,16000,99.99999995,    279,  21 },
            {16000.000001,20000,99.999999975,   300,  41 },
            {20000.000001,25200,99.9999999807692,341, 53 },
            {25200.000001,30000,99.9999999791667,394, 49 },
            {30000.000001,32000,199.9999999, 443,     11 },
            {32000.000001,35200,199.9999999375, 454,  17 },
            {35200.000001,40000,199.999999958333, 471,25 }
         };

        /// <summary>
        /// Filled only through FactoryCalFrequencyList. FindBandswitchIndex needs it to hold at
        /// least NumFactoryCalPoints entries.
        /// </summary>
        private double[] _factoryCalFrequencyList;
        /// <summary>
        /// Start frequency in Hz of each band after the first. It is built by
        /// PopulateFactoryCalBandswitchFreqList or assigned through its property.
        /// </summary>
        private double[] _factoryCalBandswitchFrequencyList;

        /// <summary>
        /// Constructor
        /// </summary>
        public VnaConfiguration_S331P()
        {
            // Default construction assumes 6 GHz hardware. Assigning through the HardwareConfig
            // property rather than the field is what fills in the enum and the frequency limits.
            _instance = this;
            // Initialize to 6GHz hw config
            HardwareConfig = new SonicHWLib.SonicVnaCommon.HardwareConfig()
            {
                MinFreq = 150E3,
                MaxFreq = 6000 * MHZ
            };
        }
        public VnaConfiguration_S331P(SonicHWLib.SonicVnaCommon.HardwareConfig config)
        {
            _instance = this;
            // This goes through the setter, so a config whose MaxFreq is neither exactly 4 GHz nor
            // 6 GHz is treated as 6 GHz.
            HardwareConfig = config;
        }

        /// <summary>
        /// Global point of access to the instantiated static object.
        /// </summary>
        public static VnaConfiguration_S331P Instance
        {
            get
            {
                // A default 6 GHz instance is created lazily, only when no constructor has run
                // yet.
                if (_instance == null)
                {
                    _instance = new VnaConfiguration_S331P();
                }
                return _instance;
            }
        }
        /// <summary>
        /// Method is invoked from within the Initialize sequence in RFVNA.cs
        /// </summary>
        public void Initialize()
        {
        }

        /// <summary>
        /// Linear search for an exact double match among the first NumFactoryCalPoints entries of
        /// _factoryCalFrequencyList. It returns the matching position, or NumFactoryCalPoints
        /// itself when nothing matches, so callers must compare the result against that count
        /// before using it as an index.
        /// </summary>
        private int FindBandswitchIndex(double bandswitchFrequency)
        {
            int index = 0;
            for (index = 0; index < NumFactoryCalPoints; index++)
            {
                if (bandswitchFrequency == _factoryCalFrequencyList[index])
                {
                    break;
                }
            }
            return index;
        }

        // #### IVnaConfiguration INTERFACE METHODS ##############################
        /// <summary>
        /// Gets/Sets the hardware configuration
        /// </summary>
        public SonicHWLib.SonicVnaCommon.HardwareConfig HardwareConfig
        {
           
            get
            {
                return _hardwareConfig;
            }
            set
            {
                _hardwareConfig = value;

                // MaxFreq is truncated to long before matching. 6000 * MHZ becomes 6000000000 and
                // hits the 6 * GHZ case, while a maximum with a fractional part or any other value
                // falls to the default.
                switch ((long)_hardwareConfig.MaxFreq)
                {
                    case 4 * GHZ:
                        _hwConfigEnum = HardwareConfigEnum_KH.FourGHz;
                        _minFrequency = 150e3;
                        _maxFrequency = 4000 * MHZ;
                        break;
                    case 6 * GHZ:
                        _hwConfigEnum = HardwareConfigEnum_KH.SixGHz;
                        _minFrequency = 150e3;
                        _maxFrequency = 6000 * MHZ;
                        break;
                    // An unmatched maximum, for example 8 GHz, still yields SixGHz with a 150 kHz
                    // to 6 GHz range.
                    default:
                        // there should be no default as far as 
                        // frequency limits are concerned.
                        _hwConfigEnum = HardwareConfigEnum_KH.SixGHz;
                        _minFrequency = 150e3;
                        _maxFrequency = 6000 * MHZ;
                        break;
                }
            }
        }

        /// <summary>
        /// Both constructors run the HardwareConfig setter, so this reflects the most recent
        /// HardwareConfig assignment.
        /// </summary>
        public HardwareConfigEnum_KH HardwareConfigEnum
        {
          
            get
            {
                return _hwConfigEnum;
            }
        }

        /// <summary>
        /// number of factory calibration frequency points
        /// </summary>
        public int NumFactoryCalPoints
         {
           
            get
            {
                 return _numFactoryCalPoints; 
            }
            set
            {
                 _numFactoryCalPoints = value; 
            }
        }

        /// <summary>
        /// number of factory calibration frequency bands
        /// </summary>
        public int NumFreqTableBands
        {
            get
            {
                return _numFreqTableBands;
            }
            set
            {
                _numFreqTableBands = value;
            }
        }

        /// <summary>
        /// Returns the frequency value for the minimum possible sweep frequency.
        /// </summary>
        public double MinFrequency
        {
               // This is 150 kHz after any HardwareConfig assignment, because every branch of the
               // setter assigns 150e3 regardless of the incoming MinFreq.
               get
            {
                return _minFrequency;
             }
        }

        /// <summary>
        /// The returns the frequency value for the maximum possible sweep frequency.
        /// </summary>
        public double MaxFrequency
        {
             get
            {
                return _maxFrequency;
             }
           // MinFrequency has no setter, so the limits change only through the HardwareConfig
           // setter or this private setter.
           private set
            {
                _maxFrequency = value;
            }
        
        }

        /// <summary>
        /// Column positions for reading the band table; for example FactoryCalFrequencies[2,
        /// StartIdxIndex] is 57 and FactoryCalFrequencies[0, StepSizeIndex] is 0.984.
        /// </summary>
        public int StartFreqIndex { get { return startFreqIndex; } }
        public int StopFreqIndex { get { return stopFreqIndex; } }
        public int StepSizeIndex { get { return stepSizeIndex; } }
        public int StartIdxIndex { get { return startIdxIndex; } }
        public int NumPointsIndex { get { return numPointsIndex; } }
        /// <summary>
        /// The setter replaces the whole table. The column-index properties and
        /// PopulateFactoryCalBandswitchFreqList then read whatever table is current.
        /// </summary>
        public double[,] FactoryCalFrequencies { get { return _factoryCalFrequencies; } set { _factoryCalFrequencies = value; } }
        public int MaxFactoryFrequencyBands { get { return MAX_FACTORY_FREQUENCY_BANDS; } }
        public int MaxFactoryPoints { get { return MAX_FACTORY_POINTS; } }

        /// <summary>
        /// Each row pairs a total point count with the number of leading band-table rows that
        /// produce it, ordered from the 8 GHz range to the 40 GHz range. For example, the first 9
        /// rows hold 11 + 46 + 7 + 23 * 5 + 37 = 216 points.
        /// </summary>
        static readonly int[,] PointsBands =
        {
            {NumFactoryPoints8Ghz,  NumFactoryFrequencyBands8Ghz},
            {NumFactoryPoints14Ghz,  NumFactoryFrequencyBands14Ghz},
            {NumFactoryPoints20Ghz,  NumFactoryFrequencyBands20Ghz},
            {NumFactoryPoints30Ghz, NumFactoryFrequencyBands30Ghz},
            {NumFactoryPoints40Ghz, NumFactoryFrequencyBands40Ghz}
        };

        /// <summary>
        /// The getter and setter pass the array reference itself, so changes a caller makes to the
        /// returned array are seen by FindBandswitchIndex.
        /// </summary>
        public double[] FactoryCalFrequencyList
        {
            get
            {
                return _factoryCalFrequencyList;
            }
            set
            {
                _factoryCalFrequencyList = value;
            }
        }

        public double[] FactoryCalBandswitchFrequencyList
        {
            get
            {
                return _factoryCalBandswitchFrequencyList;
            }
            set
            {
                _factoryCalBandswitchFrequencyList = value;
            }
        }

        /// <summary>
        /// Get the factory cal frequency band requested.
        /// </summary>
        /// <param name="band">the request band index from 0th</param>
        /// <returns></returns>
        public double[] GetFactoryFrequencyBand(int band)
        {
            // Only bands 0 and 1 have lists; any other index, negative ones included, yields null.
            // The arrays returned are the class's own fields, not copies.
            if (band == 0)
            {
                return _band0FactoryFrequencies;
            }
            else if (band == 1)
            {
                return _band1FactoryFrequencies;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// Populate the table that has the factory calibration frequency points.
        /// </summary>
        private void PopulateFactoryCalFrequencyTable()
        {

        }
        /// <summary>
        /// Populate the bandswitch frequency list
        /// </summary>
        private void PopulateFactoryCalBandswitchFreqList()
        {
            // Needs NumFreqTableBands of at least 1, because 0 gives a negative array size, which
            // throws; it also needs at most 19 bands, since row i + 1 must exist. Each entry is
            // the next band's start converted to Hz. With 9 bands there are 8 entries, the first
            // about 10.000001 * 1e6 = 10000001 Hz.
            _factoryCalBandswitchFrequencyList = new double[_numFreqTableBands - 1];
            for (int i = 0; i < _numFreqTableBands - 1; i++)
            {
                _factoryCalBandswitchFrequencyList[i] =
                    _factoryCalFrequencies[i + 1, StartFreqIndex] * MHZ;
            }
        }
    }
}
