/*
 * Turns a requested sweep (start, stop, point count) or a list of discrete frequencies into an
 * array of per-point hardware settings structures, then copies that array byte for byte into
 * DataBuffer; the swept builders also sum those bytes into ListChecksum. One shared instance,
 * reached through Instance, holds the settings that every point uses: board revision, sweep
 * direction, port orientation, power level, reference DAC value, and the attenuation source in the
 * static AttenDelegate. IsRev2Board picks which list builder and which per-frequency calculation
 * run, so it must be set before ComputeFrequencyList is called. Per-point attenuation comes from
 * AttenDelegate or from a built-in default table.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;


namespace SonicHWLib.Sonic_uWaveVnaNios
{
    /// <summary>
    /// The constructor is private, so Instance is the only way to get an object. The list sizes are
    /// kept in static fields and are shared in any case.
    /// </summary>
    public class FreqListComputation
    {//class to compute the control settings.

        /// <summary>
        /// Signature shared by ComputeFrequencyList_Rev1 and ComputeFrequencyList_Rev2, so
        /// ComputeFrequencyList can forward to whichever one IsRev2Board selected.
        /// </summary>
        private delegate void ComputeFrequencyList_Delagate(double StartFrequency, double StopFrequency, double FrequencyStep, uint NumberOfPoints, int HiRes, int Dithering);

        /// <summary>
        /// FR is read only by the FTC formula in ComputeFromFrequency.
        /// </summary>
        private const double FR = 26.0;
        /// <summary>
        /// ComputeFromFrequency splits FMEAS into N1W whole steps of FR1N plus N1F/4095 of a step.
        /// FM = FR1N * (N1W + N1F / D2F) then rebuilds FMEAS to within a 4095th of a step.
        /// </summary>
        private const double FR1N = 25.0;
        private const double R1 = 1.0;
        private const double R2 = 1.0;
        private const double R3 = 1.0;
        private const double RR = 1.0;
        private const double D2PS2 = 4.0;
        private const double D1F = 2500.0;
        private const double NRWH = 104.0;
        private const double NRWL = 103.0;
        private const double GR = 15.0;
        private const double N3F = 0.0;
        private const double D3F = 2.0;
        private const double D3 = 4.0;
        /// <summary>
        /// D2F scales the fractional parts in ComputeFromFrequency. N1F and N2F are rounded to
        /// whole counts of 1/4095, so a fraction of 0.56 becomes round(0.56 * 4095) = 2293.
        /// </summary>
        private const double D2F = 4095.0;
        /// <summary>
        /// DRFM is loaded as the DRF denominator in ComputeFromFrequency_Rev2, but only for
        /// high-resolution points at or below 46.875 MHz.
        /// </summary>
        private const double DRFM = 4194303.0;
        private const double FIFN = 0.195;
        // number of dac points on split ramp
        public const int NUM_VT_DAC_VALs = 11;
        // default number of lookups points in factory cal file
        private const UInt16 FREF_DEFAULT = 512;

        /// <summary>
        /// These statics are computed once, in textual order. N3W = 100, so G3 = (Int32)(100 /
        /// 10.385 - 0.5) = 9, FOSC3 = 26 * 100 / 1 = 2600, and FOSC3D = 2600 / 4 = 650.
        /// ComputeFromFrequency declares locals named N3W, N3F, G3 and D3 that hide these members
        /// inside that method.
        /// </summary>
        static double N3W = 100;
        static double G3 = (Int32)(N3W / 10.385 - 0.5);
        static double FOSC3 = 26 * (N3W + N3F) / R3;
        static double FOSC3D = FOSC3 / D3;
        /// <summary>
        /// Both counts are static and shared by every instance. Each list builder overwrites them,
        /// and NumberOfBytesInList returns the byte count of the DataBuffer built last.
        /// </summary>
        private static uint _numFreqListPoints;
        private static int _numDataBufferBytes;

        public enum CalStatusState
        {
            DEFAULT_CAL = 0,
            VALID_CAL,
            INVALID_CAL
        }

        /// <summary>
        /// PowerLevel is compared with these codes. OUTPUT_POWER_MAX (and on Rev2 also
        /// OUTPUT_POWER_IFCAL_MAX) forces zero flatness attenuation. OUTPUT_POWER_HIGH selects the
        /// high-power column of the default table and the first half of the EEPROM attenuation
        /// lists. Any other code takes the other column or the second half.
        /// </summary>
        private const UInt32 OUTPUT_POWER_HIGH_CUSTOM = 1;
        private const UInt32 OUTPUT_POWER_HIGH = 2;
        private const UInt32 OUTPUT_POWER_LOW = 3;
        private const UInt32 OUTPUT_POWER_MAX = 4;
        private const UInt32 OUTPUT_POWER_IFCAL_MAX = 5;
        private const UInt32 OUTPUT_POWER_IFCAL_HIGH = 6;
        private const UInt32 OUTPUT_POWER_IFCAL_LOW = 7;

        /// <summary>
        /// MHZ converts between MHz and Hz. Per-point Frequency fields are stored as (ulong)(MHz *
        /// MHZ), and discrete and factory lists, which are given in Hz, are divided by it before
        /// computing.
        /// </summary>
        public const UInt32 GHZ = 1000000000;
        public const UInt32 MHZ = 1000000;
        public const UInt32 KHZ = 1000;
        public const UInt32 HZ = 1;

        /// <summary>
        /// MEAS_DIR_FORWARD has the same value as FORWARD_SWEEP, so a point whose Direction was
        /// resolved to FORWARD_SWEEP gets FWD_NREV = 1, and any other Direction gets 0.
        /// </summary>
        public const UInt16 MEAS_DIR_FORWARD = 0b0000000000000001;
        public const UInt16 MEAS_DIR_REVERSE = 0b0000000000000010;

        const int TRUE = -1;
        const int FALSE = 0;

        /// <summary>
        /// FULL_REVERSING_SWEEP is the OR of the other two. The list builders mask SweepDirection
        /// with FORWARD_SWEEP | REVERSE_SWEEP, so higher bits are dropped before the direction is
        /// resolved.
        /// </summary>
        public const UInt16 FORWARD_SWEEP = 0x0001;
        public const UInt16 REVERSE_SWEEP = 0x0002;
        public const UInt16 FULL_REVERSING_SWEEP = 0x0003;

        const Int16 SensorID_Unknown = 0;
        /// <summary>
        /// Only SensorID_SC8268 is tested. With that sensor, per-port attenuation comes from
        /// AttenDelegate up to 40000 MHz; with any other ID only up to 26500 MHz. For other IDs,
        /// GetEEPROMOutputAtten also reads _AttenValues without interpolation above 26400 MHz.
        /// </summary>
        const Int16 SensorID_SC8268 = 9;
        const Int16 SensorID_MA24126A = 6;

        /// <summary>
        /// _FrequencyList holds Rev1 settings and _FrequencyList_rev2 holds Rev2 settings. Each is
        /// replaced by a new array on every list computation for its revision and is pinned while
        /// its bytes are copied into DataBuffer.
        /// </summary>
        public ComputedSettingsStruct[] _FrequencyList;

        private ComputedSettingsStruct_Rev2[] _FrequencyList_rev2;
        /// <summary>
        /// Contains the calculated frequency settings information, to be used by the debug application
        /// </summary>
        public static DebugFrequencyStruct ComputedFreqSettings;
        /// <summary>
        /// The frequency list to send to the VNA, to be mapped to the structure in VnaHelperFuncs.cs
        /// </summary>
        public byte[] DataBuffer;

        /// <summary>
        /// Flag to enable debug information output
        /// </summary>
        private bool bOutputDebugInfo;

        /// <summary>
        /// The value of the reference dac
        /// </summary>
        private UInt16 _refDacValue; // FREF = 512
        /// <summary>
        /// The power attenuation value
        /// </summary>
        private UInt32 _attenuation;
        /// <summary>
        /// The configuration singleton fetched in the constructor. The factory calibration list,
        /// its point count and MaxFactoryPoints are read from it.
        /// </summary>
        private IVnaConfigurationDetailed _vnaConfig;
        /// <summary>
        /// Keeps the array reference read in the constructor. ComputeCalibrationFrequencyList and
        /// GetEEPROMOutputAtten read _vnaConfig.FactoryCalFrequencyList afresh on each call
        /// instead.
        /// </summary>
        private double[] _factoryCalFrequencyList;
        /// <summary>
        /// Frequencies of the last computed list. They are in MHz for swept and single-frequency
        /// lists. After a discrete fill this is the caller's own list in Hz, as IsListInMhz
        /// reports.
        /// </summary>
        private List<double> _recentFrequencyList;
        private CalStatusState _calvalidity;
        private static FreqListComputation _instance;

        private uint _outputPowerLevel;
        private bool _isRev2HW;
        /// <summary>
        /// Null until IsRev2Board is first assigned, because the constructor does not set it.
        /// ComputeFrequencyList calls it without a check.
        /// </summary>
        private ComputeFrequencyList_Delagate ComputeFrequencyListDelagate;
        /// <summary>
        /// Byte sum of the DataBuffer built by the same call. It accumulates in a UInt32 that wraps
        /// on overflow in the default unchecked context.
        /// </summary>
        private uint _listChecksum;

        /// <summary>
        /// Signature for per-port flatness attenuation lookups. The settings calculations pass
        /// portNumber as 1 or 2 and the frequency in MHz.
        /// </summary>
        public delegate UInt32 GetFlatnessValue(double freqInMHz, UInt32 powerLevel, int portNumber);

        /// <summary>
        /// Static, and set by EstablishAttenInterpolationDelegate or PrepareForPowerCal. It is
        /// invoked without a null check by every full (non-FastMode) point computation at a power
        /// level other than the max levels, so it must be bound before such a computation.
        /// </summary>
        public static GetFlatnessValue AttenDelegate;

        /// <summary>
        /// Port 1 and port 2 calibration attenuations. Each list is a high-power half followed by
        /// an other-power half, indexed in step with the factory calibration frequency list. Both
        /// stay null until UpdateAttenuation stores them.
        /// </summary>
        private List<UInt16> _AttenValues;
        private List<UInt16> _AttenValues2;

        /// <summary>
        /// One entry per split-ramp DAC point (NUM_VT_DAC_VALs = 11). InitVTDACs fills FRDAC and
        /// FR1OS, and UpdateVTDACs overwrites FRDAC only.
        /// </summary>
        double[] FR1OS = new double[NUM_VT_DAC_VALs];
        double[] NRWC = new double[NUM_VT_DAC_VALs];
        double[] NRFC = new double[NUM_VT_DAC_VALs];
        double[] DRFC = new double[NUM_VT_DAC_VALs];
        double[] FR1CAE = new double[NUM_VT_DAC_VALs];
        double[] FRDAC = new double[NUM_VT_DAC_VALs];

        /// <summary>
        /// Size = 22 equals eleven 2-byte UInt16 values, so the struct occupies exactly the VTDac1
        /// buffer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 22)]
        unsafe public struct VTDAC_CAL_Data
        {
            public unsafe fixed UInt16 VTDac1[11]; //offset 0
        }

        public static VTDAC_CAL_Data VTDacCalData = new VTDAC_CAL_Data();

        /// <summary>
        /// Each table holds 3002 bytes and is indexed by the integer VCO frequency minus 3000 in
        /// ComputeFromFrequency_Rev2, so only frequencies from 3000 to 6001 can be looked up. They
        /// are read only while VCOCalDataValid is true.
        /// </summary>
        public static byte[] RFVCOCalData = new byte[3002];
        public static byte[] LOVCOCalData = new byte[3002];
        public static bool VCOCalDataValid = false;

        /// <summary>
        /// These values are loaded from serial EEPROM on power up of the unit.
        /// They are set up here to be consistent with prior VNA units
        /// </summary>
        private void InitVTDACs()
        {
            // FRDAC rises with the index while FR1OS falls from 2399, through 0 at index 5, to
            // -2496, pairing each DAC code with an offset.
            FRDAC[0] = 0xB5;
            FR1OS[0] = 2399;

            FRDAC[1] = 0xED;
            FR1OS[1] = 2000;

            FRDAC[2] = 0x127;
            FR1OS[2] = 1500;

            FRDAC[3] = 0x157;
            FR1OS[3] = 1000;

            FRDAC[4] = 0x184;
            FR1OS[4] = 500;

            FRDAC[5] = 0x1AE;
            FR1OS[5] = 0;

            FRDAC[6] = 0x1D6;
            FR1OS[6] = -500;

            FRDAC[7] = 0x1FD;
            FR1OS[7] = -1000;

            FRDAC[8] = 0x224;
            FR1OS[8] = -1500;

            FRDAC[9] = 0x24A;
            FR1OS[9] = -2000;

            FRDAC[10] = 0x272;
            FR1OS[10] = -2496;
        }

        /// <summary>
        /// Copies the eleven calibrated DAC codes into FRDAC. The struct is passed by value, and
        /// FR1OS keeps the values from InitVTDACs.
        /// </summary>
        unsafe public void UpdateVTDACs(VTDAC_CAL_Data VTDAC_cal_data)
        {
            FRDAC[0] = VTDAC_cal_data.VTDac1[0];
            FRDAC[1] = VTDAC_cal_data.VTDac1[1];
            FRDAC[2] = VTDAC_cal_data.VTDac1[2];
            FRDAC[3] = VTDAC_cal_data.VTDac1[3];
            FRDAC[4] = VTDAC_cal_data.VTDac1[4];
            FRDAC[5] = VTDAC_cal_data.VTDac1[5];
            FRDAC[6] = VTDAC_cal_data.VTDac1[6];
            FRDAC[7] = VTDAC_cal_data.VTDac1[7];
            FRDAC[8] = VTDAC_cal_data.VTDac1[8];
            FRDAC[9] = VTDAC_cal_data.VTDac1[9];
            FRDAC[10] = VTDAC_cal_data.VTDac1[10];
        }

        /// <summary>
        /// IsListInMhz, SweepDirection and FastMode get their starting values here. IsRev2Board,
        /// AttenDelegate and the attenuation lists are not set, so callers must set them before
        /// computing lists that need them.
        /// </summary>
        private FreqListComputation()
        {
            _vnaConfig = VnaConfiguration_KH.Instance;
            InitVTDACs();
            // Depends on _vnaConfig being assigned first in this constructor.
            _factoryCalFrequencyList = _vnaConfig.FactoryCalFrequencyList;
            _refDacValue = FREF_DEFAULT;
            _recentFrequencyList = new List<double>();
            IsListInMhz = true;
            SweepDirection = FORWARD_SWEEP;
            // With FastMode true, the swept builders fill only PointNumber, Direction and
            // Frequency for each point and skip the full settings calculation.
            FastMode = true;
        }

        public static FreqListComputation Instance
        {
            get
            {
                // Created on first access and returned on every later access.
                if (_instance == null)
                {
                    _instance = new FreqListComputation();
                }

                return _instance;
            }
        }

        public UInt32 MaxFactoryPoints
        {
            get { return (UInt32)_vnaConfig.MaxFactoryPoints; }
        }

        public bool FastMode
        {
            get;
            set;
        }

        public bool IsListInMhz
        {
            get;
            set;
        }

        public UInt32 NumFactoryPoints
        {
            get { return (UInt32)_vnaConfig.NumFactoryCalPoints; }
        }

        public double[] FactoryCalFrequencyList
        {
            get { return _factoryCalFrequencyList; }
        }

        public List<double> MostRecentFrequencyList
        {
            get { return _recentFrequencyList; }
        }

        public UInt16 ReferenceDacValue
        {
            get { return _refDacValue; }
            set { _refDacValue = value; }
        }

        /// <summary>
        /// The list builders overwrite this value, so a value set here lasts only until the next
        /// list computation.
        /// </summary>
        public UInt32 NumFreqListPoints
        {
            get { return _numFreqListPoints; }
            set { _numFreqListPoints = value; }
        }

        /// <summary>
        /// Size of the last DataBuffer: point count times sizeof the settings structure for the
        /// revision used. It is 0 before any list is built.
        /// </summary>
        public Int32 NumberOfBytesInList()
        {
            return _numDataBufferBytes;
        }

        public UInt32 Attenuation
        {
            set { _attenuation = value; }
            get { return _attenuation; }
        }

        public CalStatusState CalValidity
        {
            set { _calvalidity = value; }
            get { return _calvalidity; }
        }

        public UInt32 PowerLevel
        {
            // Callers outside the assembly can set the level but not read it. The settings
            // calculations compare it with the OUTPUT_POWER codes.
            internal get { return _outputPowerLevel; }
            set { _outputPowerLevel = value; }
        }

        public UInt32 ListChecksum
        {
            get { return _listChecksum; }
        }

        /// <summary>
        /// When true, sweep directions are swapped, and the port 1 and port 2 flatness attenuations
        /// trade places between FlatnessAtten and FlatnessAtten2.
        /// </summary>
        public bool Port1IsOnLeft
        {
            get;
            set;
        }

        public bool IsRev2Board
        {
            get { return _isRev2HW; }
            // This setter is the only place that binds ComputeFrequencyListDelagate.
            // ComputeDiscreteFillFrequencyList reads the property directly instead.
            set
            {
                _isRev2HW = value;
                if (_isRev2HW)
                {
                    ComputeFrequencyListDelagate = ComputeFrequencyList_Rev2;
                }
                else
                {
                    ComputeFrequencyListDelagate = ComputeFrequencyList_Rev1;
                }
            }
        }

        public UInt16 SweepDirection
        {
            get;
            set;
        }

        public Byte PowerCalSensorID
        {
            get;
            set;
        }

        /// <summary>
        /// Fills one Rev1 settings structure through the pointer. The pointer must address a pinned
        /// element whose Direction field is already set. The frequency is scaled into a measurement
        /// range by a prescaler factor and split into whole and fractional synthesizer counts. An
        /// LO is then derived from the resulting IF. Fixed divider and gain fields, band control
        /// lines and per-port flatness attenuation are written last.
        /// </summary>
        unsafe public void ComputeFromFrequency(double Frequency_MHz, int HiRes, int Dithering, ComputedSettingsStruct* thisSettingsInfo)
        {
            UInt16 thisDirection;
            double IFFreq_MHz;
            double D1;
            double D2;
            double DM;
            double N2;
            double N2F;
            double N1W;
            double N1F;
            double N3W;
            double N3F;
            double G3;
            double FM;
            double DRF;
            double IFSetting;
            double IF2;
            double LO2;
            double FMEAS;
            double FREFC;
            double D2PS1;
            double FTC;
            double IFBW=0.0;

            double D3 = 1.0;

            IFFreq_MHz = Frequency_MHz;
            thisDirection = (*thisSettingsInfo).Direction;

            (*thisSettingsInfo).InvertPhase = 0;

            // FIF1 is 2600, except in the narrow FREFC windows (2595, 2605], (5195, 5205] and
            // (7795, 7805], where 2625 is used. FTC depends only on this choice.
            double FIF1 = 2600;

            // Above 8000 MHz the input is divided by 2, 4, 8 or 16, keeping FMEAS in (2200, 4400]
            // for inputs up to 70400. For 12000 MHz the divider is 4 and FMEAS = 3000. D2PS1 holds
            // the reciprocal, so a later FM / D2PS1 multiplies back up.
            if (IFFreq_MHz > 8000)
            {
                IFBW = 3.5;
                double Divider;

                if (IFFreq_MHz > 35200)
                {
                    Divider = 16;
                }
                else if (IFFreq_MHz > 17600)
                {
                    Divider = 8;
                }
                else if (IFFreq_MHz > 8800)
                {
                    Divider = 4;
                }
                else
                {
                    Divider = 2;
                }
                D2PS1 = 1.0 / Divider;

                FMEAS = IFFreq_MHz / Divider;
            }
            else
            {
                // Points at or below 10 MHz use the narrower 0.28 offset. IFBW is later added to
                // the IF to form IFSetting.
                if (Frequency_MHz <= 10)
                {
                    IFBW = 0.28;
                }
                else
                {
                    IFBW = 3.5;
                }

                // At or below 137.5 MHz the point is heterodyned: 650 is added here and subtracted
                // again from IF2, and HET_EN is set for the same range. For 5 MHz, FREFC = 655.
                if (IFFreq_MHz <= 137.5)
                {
                    FREFC = IFFreq_MHz + 650;
                    D3 = 4.0;
                }
                else
                {
                    FREFC = IFFreq_MHz;
                }

                // Picks D2PS1 so that FMEAS = FREFC * D2PS1 falls in (2200, 4400]. For example,
                // 655 takes 4 (2620), 1000 takes 4 (4000), and 3000 takes 1. Above 4400 the factor
                // is 1/2, which halves FREFC.
                if (FREFC > 7805)
                {
                    D2PS1 = 1.0 / 2.0;
                }
                else if (FREFC > 7795)
                {
                    FIF1 = 2625;
                    D2PS1 = 1.0 / 2.0;
                }
                else if (FREFC > 5205)
                {
                    D2PS1 = 1.0 / 2.0;
                }
                else if (FREFC > 5195)
                {
                    FIF1 = 2625;
                    D2PS1 = 1.0 / 2.0;
                }
                else if (FREFC > 4400)
                {
                    D2PS1 = 1.0 / 2.0;
                }
                else if (FREFC > 2605)
                {
                    D2PS1 = 1.0 / 1.0;
                }
                else if (FREFC > 2595)
                {
                    FIF1 = 2625;
                    D2PS1 = 1.0 / 1.0;
                }
                else if (FREFC > 2200)
                {
                    D2PS1 = 1.0 / 1.0;
                }
                else if (FREFC > 1100)
                {
                    D2PS1 = 2.0;
                }
                else if (FREFC > 550)
                {
                    D2PS1 = 4.0;
                }
                else if (FREFC > 275)
                {
                    D2PS1 = 8.0;
                }
                else
                {
                    D2PS1 = 16.0;
                }

                FMEAS = FREFC * D2PS1;
            }

            // FTC depends only on FIF1 and is written to the N3F field. (2600 / 26 - 100) * 260 =
            // 0, and 2625 gives about 250.
            FTC = (FIF1 / FR - 100.0) * 260.0;

            // Splits FMEAS into N1W whole steps of FR1N and N1F in 4095ths. FMEAS = 4000 gives N1W
            // = 160 and N1F = 0. FMEAS = 2620 gives N1W = 104 and N1F = round(0.8 * 4095) = 3276.
            N1W = (int)(FMEAS / FR1N);
            N1F = Math.Round((FMEAS / FR1N - N1W) * D2F);
            // High resolution nudges the fraction up by one count. When N1F already equals 4095,
            // N1W is bumped instead; the recomputed fraction then rounds to 0, and N1F becomes 1.
            if (HiRes == 1)
            {
                if (N1F < D2F)
                {
                    N1F = N1F + 1;
                }
                else
                {
                    N1W = N1W + 1;
                    N1F = Math.Round((FMEAS / FR1N - N1W) * D2F) + 1;
                }
            }

            // FM is the frequency that the whole and fractional counts actually produce. It can
            // differ from FMEAS by the rounding of N1F.
            FM = FR1N * (N1W + N1F / D2F);

            // High resolution derives a reference correction DM from FMEAS / FM. It re-expresses
            // FIF1 / DM as an integer N3F plus a fraction G3 / DRF, with G3 scaled by 4194304, and
            // recomputes N3W and FM from that fraction.
            if (HiRes == 1)
            {
                DM = FMEAS / FM * FR1N;
                N3F = Math.Round(FIF1 / DM);
                G3 = (Int32)(4194304 * ((FIF1 / DM) - N3F));
                DRF = Math.Round(G3 / ((FIF1 / DM) - N3F));
                N3W = FIF1 / (N3F + G3 / DRF);
                FM = N3W * (N1W + N1F / D2F);
            }
            else
            {
                // Without high resolution, the reference stays at FR1N. N3F = round(2600 / 25) =
                // 104, or 105 for 2625, with G3 = 0 and DRF = 1. These values go to the NRW, NRF
                // and DRF fields.
                DM = FR1N;
                N3W = FR1N;
                N3F = Math.Round(FIF1 / DM);
                G3 = 0;
                DRF = 1;
            }

            // IF2 undoes the prescaler and, for heterodyned points, the 650 offset. For 5 MHz,
            // 2620 / 4 - 650 = 5; for 1000 MHz, 4000 / 4 = 1000; for 12000 MHz, 3000 / 0.25 =
            // 12000.
            if (IFFreq_MHz <= 137.5)
            {
                IF2 = FM / D2PS1 - 650.0;
            }
            else
            {
                IF2 = FM / D2PS1;
            }
            IFSetting = IF2 + IFBW;
            // Above 8000 MHz the LO is IFSetting divided by a harmonic number D1M from 2 to 11,
            // chosen by IFSetting. For example, 12003.5 lies between 8803.5 and 13203.5, so D1M =
            // 3 and LO2 is about 4001.17.
            if (IFFreq_MHz > 8000)
            {
                D1 = 1;
                double D1M;

                if (IFSetting > 39603.5)
                {
                    D1M = 11;
                }
                else if (IFSetting > 30803.5)
                {
                    D1M = 9;
                }
                else if (IFSetting > 22003.5)
                {
                    D1M = 7;
                }
                else if (IFSetting > 16003.5)
                {
                    D1M = 5;
                }
                else if (IFSetting > 13203.5)
                {
                    D1M = 4;
                }
                else if (IFSetting > 8803.5)
                {
                    D1M = 3;
                }
                else
                {
                    D1M = 2;
                }

                D2 = 1.0 / D1M;

                LO2 = IFSetting * D2;

                // Here N2 is how far LO2 lies above the last multiple of N3W. If LO2 is within 0.1
                // of a multiple, it is lowered by 2 * IFBW / D1M and InvertPhase is set. For LO2 =
                // 4001.17 and N3W = 25, the remainder is 1.17, so nothing changes.
                N2 = LO2 % N3W;
                if ((N2 < 0.1) || (N3W - N2 < 0.1))
                {
                    LO2 = LO2 - (2 * IFBW / D1M);
                    (*thisSettingsInfo).InvertPhase = 1;
                }
            }
            else
            {
                double LO2M;
                // At or below 34.375, the LO is generated 64 times higher and divided down; D1 =
                // 64 later sets LODIV_EN. For 5 MHz, IFSetting 5.28 becomes LO2M = 337.92.
                if (IFSetting > 34.375)
                {
                    D1 = 1;
                    LO2M = IFSetting;
                }
                else
                {
                    D1 = 64;
                    LO2M = IFSetting * D1;
                }

                // Scales LO2M into (2200, 4400] by a power-of-two D2, or halves it with the LO
                // doubler enabled above 4400. For example, 1003.5 uses D2 = 4 (LO2 = 4014), 337.92
                // uses 8 (2703.36), and 53.5 uses 64 (3424).
                if (LO2M > 4400)
                {
                    D2 = 0.5;
                    (*thisSettingsInfo).myCtrlLines.LODBL_EN = 1;
                }
                else
                {
                    if (LO2M > 2200)
                    {
                        D2 = 1.0;
                    }
                    else if (LO2M > 1100)
                    {
                        D2 = 2.0;
                    }
                    else if (LO2M > 550)
                    {
                        D2 = 4.0;
                    }
                    else if (LO2M > 275)
                    {
                        D2 = 8.0;
                    }
                    else if (LO2M > 137.5)
                    {
                        D2 = 16.0;
                    }
                    else if (LO2M > 68.75)
                    {
                        D2 = 32.0;
                    }
                    else
                    {
                        D2 = 64.0;
                    }
                    (*thisSettingsInfo).myCtrlLines.LODBL_EN = 0;
                }

                LO2 = LO2M * D2;
            }

            // Splits LO2 into N2 whole steps of N3W and N2F in 4095ths: 4014 / 25 = 160.56 gives
            // N2 = 160 and N2F = round(0.56 * 4095) = 2293. In the above-8000 path, this
            // overwrites the remainder that N2 held.
            N2 = (int)(LO2 / N3W);
            N2F = Math.Round((LO2 / N3W - N2) * D2F);

            // The fractional factors (the 1/2 to 1/16 dividers and the 0.5 doubler value) are
            // stored as 1. The structure fields are integers, so a value below 1 would truncate to
            // 0.
            if (D2PS1 < 1.0)
            {
                D2PS1 = 1.0;
            }
            if (D2 < 1.0)
            {
                D2 = 1.0;
            }

            // load comb generator selection data, attenuator, and control lines, limited to one port for now
            (*thisSettingsInfo).D1 = (UInt16)D2PS1;
            (*thisSettingsInfo).D1F = 0xFFF;
            (*thisSettingsInfo).D2 = 2;
            (*thisSettingsInfo).D2F = 0xFFF;
            (*thisSettingsInfo).D3 = (UInt16)D3;
            (*thisSettingsInfo).D3F = 0x104;
            (*thisSettingsInfo).D2PS1 = (UInt16)D2;
            (*thisSettingsInfo).Frequency = (UInt64)(Frequency_MHz * MHZ);
            (*thisSettingsInfo).G1 = 7;
            (*thisSettingsInfo).G2 = 7;
            (*thisSettingsInfo).G3 = 7;
            (*thisSettingsInfo).N1F = (UInt16)N1F;
            (*thisSettingsInfo).N1W = (UInt16)N1W;
            (*thisSettingsInfo).N2F = (UInt16)N2F;
            (*thisSettingsInfo).N2W = (UInt16)N2;
            (*thisSettingsInfo).N3F = (UInt16)FTC;
            (*thisSettingsInfo).N3W = 100;
            (*thisSettingsInfo).R1 = (byte)R1;
            (*thisSettingsInfo).R2 = (byte)R2;
            (*thisSettingsInfo).R3 = (byte)R3;
            (*thisSettingsInfo).DRF = (UInt32)DRF;
            (*thisSettingsInfo).GR = (byte)GR;
            (*thisSettingsInfo).NRF = (UInt32)G3;
            (*thisSettingsInfo).NRW = (UInt16)N3F;
            (*thisSettingsInfo).RR = (byte)RR;
            (*thisSettingsInfo).VT1DAC_FOS = 0;
            (*thisSettingsInfo).VT2DAC_FREF = _refDacValue;
            (*thisSettingsInfo).FOS_DitherLow = 0;
            (*thisSettingsInfo).FOS_DitherHigh = 0;
            (*thisSettingsInfo).myCtrlLines.VNA_ON = 1;
            (*thisSettingsInfo).myCtrlLines.HET_EN = (byte)((IFFreq_MHz <= 137.5)?1:0);
            // Above 8000 MHz, UWSRC_EN and SAMP_EN are set and MIXER_EN is cleared; at or below
            // 8000 MHz it is the reverse.
            if (IFFreq_MHz <= 8000)
            {
                (*thisSettingsInfo).myCtrlLines.UWSRC_EN = 0;
                (*thisSettingsInfo).myCtrlLines.SAMP_EN = 0;
                (*thisSettingsInfo).myCtrlLines.MIXER_EN = 1;
            }
            else
            {
                (*thisSettingsInfo).myCtrlLines.UWSRC_EN = 1;
                (*thisSettingsInfo).myCtrlLines.SAMP_EN = 1;
                (*thisSettingsInfo).myCtrlLines.MIXER_EN = 0;
            }
            // RFDBL_EN is set in (4400, 8000], (8800, 10000], (17600, 20000] and (35200, 40000]
            // MHz, and cleared elsewhere.
            if ((Frequency_MHz > 4400 && Frequency_MHz <= 8000) || //RF Output doubler selection - these are multipliers
                (Frequency_MHz > 8800 && Frequency_MHz <= 10000) ||
                (Frequency_MHz > 17600 && Frequency_MHz <= 20000) ||
                (Frequency_MHz > 35200 && Frequency_MHz <= 40000))
            {
                (*thisSettingsInfo).myCtrlLines.RFDBL_EN = 1;
            }
            else
            {
                (*thisSettingsInfo).myCtrlLines.RFDBL_EN = 0;
            }
            (*thisSettingsInfo).myCtrlLines.FILTER = (byte)((Frequency_MHz <= 10) ? 1 : 0);

            // Between 8000 and 40000 MHz, exactly one of LOW, MID and HIGH is set across these
            // three tests. For example, 14000 MHz sets MID, with X2 set and X4 clear. At or below
            // 8000 MHz and above 40000 MHz, all three are clear.
            if (((Frequency_MHz > 10000) && (Frequency_MHz <= 12600)) || //band states
                ((Frequency_MHz > 20000) && (Frequency_MHz <= 25200)))
            {
                (*thisSettingsInfo).myCtrlLines.LOW = 1;
            }
            else
            {
                (*thisSettingsInfo).myCtrlLines.LOW = 0;
            }
            if (((Frequency_MHz > 12600) && (Frequency_MHz <= 16000)) ||
                ((Frequency_MHz > 25200) && (Frequency_MHz <= 32000)))
            {
                (*thisSettingsInfo).myCtrlLines.MID = 1;
            }
            else
            {
                (*thisSettingsInfo).myCtrlLines.MID = 0;
            }

            if ((Frequency_MHz > 8000 && Frequency_MHz <= 10000) ||
                (Frequency_MHz > 16000 && Frequency_MHz <= 20000) ||
                (Frequency_MHz > 32000 && Frequency_MHz <= 40000))
            {
                (*thisSettingsInfo).myCtrlLines.HIGH = 1;
            }
            else
            {
                (*thisSettingsInfo).myCtrlLines.HIGH = 0;
            }

            (*thisSettingsInfo).myCtrlLines.X2 = (byte)((Frequency_MHz > 10000) ? 1 : 0);
            (*thisSettingsInfo).myCtrlLines.X4 = (byte)((Frequency_MHz > 20000) ? 1 : 0);
            (*thisSettingsInfo).myCtrlLines.LODIV_EN = 0; /* default value */

            // The first matching case wins, so a 64-times LO overrides the frequency bands;
            // otherwise Frequency_MHz picks the band. The 4396.5–4400 MHz slice differs from the
            // band below only in CTLA_LO.
            if (D1 == 64)
            {
                (*thisSettingsInfo).myCtrlLines.LODIV_EN = 1;
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 1; /* decrement to 1 to compensate for divider */
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 0;
            }
            else if (Frequency_MHz <= 137.5)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency_MHz <= 275)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency_MHz <= 550)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency_MHz <= 1100)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency_MHz <= 2200)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency_MHz <= 4396.5)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency_MHz <= 4400)
            {/* 4.4 ghz */
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 1; //changed because band plan changed
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency_MHz <= 8000)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency_MHz <= 8800)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 0;
            }
            else if (Frequency_MHz <= 10000)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 0;
            }
            else if (Frequency_MHz <= 17600)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 0;
            }
            else if (Frequency_MHz <= 20000)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 0;
            }
            else if (Frequency_MHz <= 35200)
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 1;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 0;
            }
            else
            {
                (*thisSettingsInfo).myCtrlLines.CTLA_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLC_RF = 0;
                (*thisSettingsInfo).myCtrlLines.CTLA_LO = 0;
                (*thisSettingsInfo).myCtrlLines.CTLB_LO = 0;
            }

            (*thisSettingsInfo).myCtrlLines.IFSelect_RFnUW = (byte)((Frequency_MHz <= 10) ? 1 : 0);

            (*thisSettingsInfo).myCtrlLines.FWD_NREV = (byte)((thisDirection == MEAS_DIR_FORWARD) ? 1 : 0);
            (*thisSettingsInfo).myCtrlLines.REF_TUNESEL = 0;

            double ThisFrequency = Frequency_MHz;

            // On this revision only OUTPUT_POWER_MAX skips attenuation. Every other level,
            // including the IF calibration levels, goes through the lookups below.
            if (PowerLevel == OUTPUT_POWER_MAX)
            {
                (*thisSettingsInfo).FlatnessAtten = 0;
                (*thisSettingsInfo).FlatnessAtten2 = 0;
            }
            else // This means it is >= OUTPUT_POWER_HIGH
            {
                // The upper limit for calibrated attenuation depends on the power sensor: 40000
                // MHz with SensorID_SC8268, 26500 MHz with any other ID. Above the limit, the
                // built-in default table is used.
                double ChangeSensorIDFreq = 40000;
                if (PowerCalSensorID != SensorID_SC8268)
                {
                    ChangeSensorIDFreq = 26500;
                }

                if (ThisFrequency <= ChangeSensorIDFreq)
                {
                    // With Port1IsOnLeft, the port 2 value goes to FlatnessAtten and the port 1
                    // value to FlatnessAtten2, mirroring the direction swap in the list builders.
                    if (Port1IsOnLeft)
                    {
                        (*thisSettingsInfo).FlatnessAtten = AttenDelegate(ThisFrequency, PowerLevel, 2);
                        (*thisSettingsInfo).FlatnessAtten2 = AttenDelegate(ThisFrequency, PowerLevel, 1);
                    }
                    else
                    {
                        (*thisSettingsInfo).FlatnessAtten = AttenDelegate(ThisFrequency, PowerLevel, 1);
                        (*thisSettingsInfo).FlatnessAtten2 = AttenDelegate(ThisFrequency, PowerLevel, 2);
                    }
                }
                else
                {
                    if (Port1IsOnLeft)
                    {
                        (*thisSettingsInfo).FlatnessAtten = DefaultOutputPowerAtten(ThisFrequency, PowerLevel, 2);
                        (*thisSettingsInfo).FlatnessAtten2 = DefaultOutputPowerAtten(ThisFrequency, PowerLevel, 1);
                    }
                    else
                    {
                        (*thisSettingsInfo).FlatnessAtten = DefaultOutputPowerAtten(ThisFrequency, PowerLevel, 1);
                        (*thisSettingsInfo).FlatnessAtten2 = DefaultOutputPowerAtten(ThisFrequency, PowerLevel, 2);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the IF offset added to the Rev2 IFSetting: 0.38 within the 0.02 MHz just below a
        /// listed frequency, 0.42 from the listed frequency to 0.02 above it, and 0.4 elsewhere.
        /// The first window hit in list order wins. So 24.99 returns 0.38, 25.01 returns 0.42, and
        /// 49.505 returns 0.42 from 49.5 before 49.51 is tested.
        /// </summary>
        double GetIFFrequency(double FreqMHz)
        {
            double[] IFFreqList ={    1.0,    1.2,    1.6,    2.0,    2.4,    3.2,    5.6,  6.4,    8.8,    9.6,
                                 12.0,   12.1,   12.8,   15.2,   16.0,   16.4,   19.52, 19.84,  22.8,   24.6,
                                 24.8,   24.9,   25.0,   25.1,   25.2,   32.7,   33.0,  33.2,   34.0,   39.52,
                                 39.68,  39.76,  39.84,  39.92,  40.08,  40.16,  45.0,  49.4,   49.5,   49.51,
                                 49.533, 49.55,  49.56,  49.571, 49.633, 49.666, 49.683,49.7,   49.8,   50.254,
                                 56.685, 56.8};
            const double Df = 0.02;

            foreach (double Freq in IFFreqList)
            {
                if ((FreqMHz >= (Freq - Df)) && (FreqMHz < Freq))
                {
                    return 0.38;
                }
                if ((FreqMHz >= Freq) && (FreqMHz < (Freq + Df)))
                {
                    return 0.4 + Df;
                }
            }

            return 0.4;
        }

        #region "Functions for revision 2 board"
        /// <summary>
        /// Fills one Rev2 settings structure through the pointer, whose Direction must already be
        /// set. The frequency is divided by D3M, raised by a power-of-two prescaler into (3000,
        /// 6000] MHz and split against REFSCALE. An LO is then built from that reference plus the
        /// GetIFFrequency offset and split the same way. The gap between the two becomes an IF
        /// phase accumulator. Points at or below 46.875 MHz are heterodyned against FIF1.
        /// </summary>
        unsafe public void ComputeFromFrequency_Rev2(double Frequency, int HiRes, int Dithering, ComputedSettingsStruct_Rev2* thisSettingsInfo)
        {
            UInt16 thisDirection;

            double N1W;
            double N1F;
            double N2F;
            double NC;
            double NRF;
            double NRW;
            double IFSetting;
            double FREF_DES;

            double REFSCALE = 100.0;

            double D2PS1;
            double D2PS2;

            double FREF;
            double D2;
            double D1;
            double NM;
            double N2W;
            double DM;
            double DRF;
            double LO2M;
            double FIF1;

            thisSettingsInfo->Frequency = (ulong)(Frequency * MHZ);
            double FIF_REQD_LASTCALC_MHZ;

            // High resolution above 46.875 MHz uses a slightly larger reference scale. This
            // changes FIF1 and every split against REFSCALE below.
            if (HiRes != 0)
            {
                if (Frequency > 46.875)
                {
                    REFSCALE = 100.00004768371582;
                }
            }
            FIF1 = 2 * REFSCALE;

            thisDirection = thisSettingsInfo->Direction;

            thisSettingsInfo->InvertPhase = 0;

            // GetIFFrequency receives the requested frequency, not the frequency reduced by D3M.
            FIF_REQD_LASTCALC_MHZ = GetIFFrequency(Frequency);
            double D3M;

            // D3M keeps FM at or below 6000 MHz for inputs up to 48000. For example, 10000 MHz
            // gives 5000, 15000 gives 3750, and 30000 gives 3750.
            if (Frequency > 6000)
            {
                if (Frequency > 20000)
                {
                    D3M = 8;
                }
                else if (Frequency > 10000)
                {
                    D3M = 4;
                }
                else
                {
                    D3M = 2;
                }
            }
            else
            {
                D3M = 1;
            }

            double FM = Frequency / D3M;

            double FMEAS;

            // At or below 46.875 MHz the point is offset upward by FIF1 (200 without the
            // high-resolution scale), so 10 MHz becomes FMEAS = 210.
            if (FM <= 46.875)
            {
                FMEAS = FIF1 + FM;
            }
            else
            {
                FMEAS = FM;
            }

            // Chooses D2PS1 so that FMEAS * D2PS1 lies in (3000, 6000]. For example, 210 takes 16
            // (3360) and 1000 takes 4 (4000). The VCO table lookups below index by this scaled
            // value minus 3000.
            if (FMEAS > 3000)
            {
                D2PS1 = 1;
            }
            else if (FMEAS > 1500)
            {
                D2PS1 = 2;
            }
            else if (FMEAS > 750)
            {
                D2PS1 = 4;
            }
            else if (FMEAS > 375)
            {
                D2PS1 = 8;
            }
            else if (FMEAS > 187.5)
            {
                D2PS1 = 16;
            }
            else if (FMEAS > 93.75)
            {
                D2PS1 = 32;
            }
            else
            {
                D2PS1 = 64;
            }

            FMEAS = FMEAS * D2PS1;

            // Splits the prescaled frequency into N1W whole units of REFSCALE and N1F in
            // 2097151ths, truncating. 4000 gives N1W = 40 and N1F = 0. 3360 gives N1W = 33 and N1F
            // = floor(0.6 * 2097151) = 1258290, and the resulting FREF is slightly below 3360.
            N1W = (int)(FMEAS / REFSCALE);
            N1F = Math.Floor((FMEAS / REFSCALE - N1W) * 2097151);

            FREF = REFSCALE * (N1W + N1F / 2097151);

            // High resolution adjusts the LO multiplier DM and recomputes FREF from it. For low
            // frequencies, NC becomes a whole NRW and a fraction NRF / DRFM. When NC is at or
            // below REFSCALE, one whole step is borrowed into the fraction: 1 is subtracted from
            // NRW and DRF is added to NRF.
            if (HiRes == 1)
            {
                if (Frequency <= 46.875)
                {
                    D2 = FREF / D2PS1 - FIF1;
                    NC = REFSCALE * Frequency / D2;
                    D1 = 1;
                    DRF = DRFM;
                    if (NC > REFSCALE)
                    {
                        NRW = (int)(NC / D1 + 0.5);
                        NRF = (int)((NC - REFSCALE) / D1 * DRF + 0.5);
                    }
                    else
                    {
                        NRW = (int)(NC / D1 + 0.5) - 1;
                        NRF = (int)((NC - REFSCALE) / D1 * DRF + 0.5) + DRF;
                    }
                    DM = D1 * (NRW + NRF / DRF);  // Change LO multiplier accumulator (NC)
                    FREF = DM * (N1W + N1F / 2097151); // Change reference multiplier accumulator
                }
                else
                {
                    // Above 46.875 MHz, NRF is fixed at 2, and DRF is the rounded denominator that
                    // makes 2 / DRF closest to the fractional part of NC.
                    D1 = 1;
                    NC = FMEAS / FREF * REFSCALE;
                    NRW = (int)(NC / D1);
                    NRF = 2;
                    DRF = (int)(NRF / (NC / D1 - NRW) + 0.5);

                    DM = D1 * (NRW + NRF / DRF);
                    FREF = DM * (N1W + N1F / 2097151);
                }
            }
            else
            {
                // Without high resolution, DM = 100, NRW = 100, NRF = 0 and DRF = 1.
                DM = REFSCALE;
                NRW = Math.Floor(DM + 0.5);
                NRF = 0;
                DRF = 1;
            }

            // The RF table is indexed by the integer part of FREF minus 3000. FREF = 4000 reads
            // entry 1000, and an FREF just under 3360 reads entry 359.
            if (VCOCalDataValid == true)
            {
                thisSettingsInfo->RFVCOValue = RFVCOCalData[(Int32)FREF - 3000];
            }
            else
            {
                thisSettingsInfo->RFVCOValue = 0;
            }

            // FREF_DES is the frequency the reference chain delivers at the output. For
            // heterodyned points, the prescaler is undone and 2 * DM is removed (3360 / 16 - 200 =
            // 10 for a 10 MHz point). Otherwise the prescaler is undone and D3M reapplied (4000 /
            // 4 * 1 = 1000).
            if (Frequency <= 46.875)
            {
                FREF_DES = FREF / D2PS1 - (2 * DM);
            }
            else
            {
                FREF_DES = FREF / D2PS1 * D3M;
            }

            // IFSetting is that output plus the IF offset, for example 1000 + 0.4 = 1000.4.
            IFSetting = FREF_DES + FIF_REQD_LASTCALC_MHZ;

            thisSettingsInfo->myCtrlLines.LODBL_EN = 0;
            // Above 6000.4 MHz the LO runs at a harmonic LO2M of 2, 3, 5 or 7, and only the factor
            // 2 enables the LO doubler. Otherwise LO2M is 1.
            if (IFSetting > 6000.4)
            {
                D1 = 1;

                if (IFSetting > 30000.4)
                {
                    LO2M = 7;
                }
                else if (IFSetting > 18000.4)
                {
                    LO2M = 5;
                }
                else if (IFSetting > 8000.4)
                {
                    LO2M = 3;
                }
                else
                {
                    LO2M = 2;
                    thisSettingsInfo->myCtrlLines.LODBL_EN = 1;
                }
            }
            else
            {
                LO2M = 1;
            }

            D2 = IFSetting / LO2M;

            // Heterodyned points run the LO 64 times higher and divide it down; D1 = 64 later sets
            // LODIV_EN. For example, 10.4 becomes 665.6.
            if (Frequency <= 46.875)
            {
                D1 = 64;
                D2 = D2 * D1;
            }
            else
            {
                D1 = 1;
            }

            // Uses the same prescaler ladder as the reference to bring D2 into (3000, 6000]. For
            // example, 1000.4 takes 4 (4001.6) and 665.6 takes 8 (5324.8).
            if (D2 > 3000)
            {
                D2PS2 = 1;
            }
            else if (D2 > 1500)
            {
                D2PS2 = 2;
            }
            else if (D2 > 750)
            {
                D2PS2 = 4;
            }
            else if (D2 > 375)
            {
                D2PS2 = 8;
            }
            else if (D2 > 187.5)
            {
                D2PS2 = 16;
            }
            else if (D2 > 93.75)
            {
                D2PS2 = 32;
            }
            else
            {
                D2PS2 = 64;
            }

            D2 = D2 * D2PS2;

            // Splits the LO against DM, rounding the fraction to the nearest 2097151th. 4001.6 /
            // 100 gives N2W = 40 and N2F = floor(0.016 * 2097151 + 0.5) = 33554. NM is the LO
            // these counts give, and NC is that LO scaled back to the output, about 1000.4.
            N2W = (int)(D2 / DM);
            N2F = Math.Floor((D2 / DM - N2W) * 2097151 + 0.5);

            NM = DM * (N2W + N2F / 2097151);
            NC = NM / D2PS2 * LO2M / D1;

            if (VCOCalDataValid == true)
            {
                // The LO table is indexed the same way. NM is just under 4001.6, so it reads entry
                // 1001.
                thisSettingsInfo->LOVCOValue = LOVCOCalData[(Int32)NM - 3000];
            }
            else
            {
                thisSettingsInfo->LOVCOValue = 0;
            }

            if (D2PS1 < 1)
            {
                D2PS1 = 1;
            }
            if (D2PS2 < 1)
            {
                D2PS2 = 1;
            }

            // UseVCOValues is 0xA5 when the VCO tables were read and 0 otherwise, matching the
            // RFVCOValue and LOVCOValue choices above.
            thisSettingsInfo->UseVCOValues = (VCOCalDataValid == true) ? (byte)0xA5 : (byte)0;
            // The reference prescaler goes to the D1 field and the LO prescaler to the D2PS1
            // field.
            thisSettingsInfo->D1 = (UInt16)D2PS1;
            thisSettingsInfo->D1F = 0x1FFFFF;
            thisSettingsInfo->D2 = 2;
            thisSettingsInfo->D2F = 0x1FFFFF;
            thisSettingsInfo->D2PS1 = (UInt16)D2PS2;
            thisSettingsInfo->G1 = 31;
            thisSettingsInfo->G2 = 31;
            thisSettingsInfo->N1F = (UInt32)N1F;
            thisSettingsInfo->N1W = (UInt16)N1W;
            thisSettingsInfo->N2F = (UInt32)N2F;
            thisSettingsInfo->N2W = (UInt16)N2W;
            thisSettingsInfo->R1 = 1;
            thisSettingsInfo->R2 = 1;
            thisSettingsInfo->DRF = (UInt32)DRF;
            thisSettingsInfo->GR = 2 | 4 | 1;
            thisSettingsInfo->NRF = (UInt32)NRF;
            thisSettingsInfo->NRW = (UInt16)NRW;
            thisSettingsInfo->RR = 0xA;
            thisSettingsInfo->VT1DAC_FOS = 0;
            thisSettingsInfo->VT2DAC_FREF = _refDacValue;
            //IFside DDS phase accumulator
            double IFPhaseAccumulator = (NC - FREF_DES) * 8 / 160.0 * Math.Pow(2, 32);
            // Scales the gap between the LO output NC and FREF_DES by 8 / 160 and 2^32, and the
            // cast truncates the fraction. In the 1000 MHz example the gap is just under 0.4,
            // giving about 0.02 * 2^32, roughly 85.9 million.
            thisSettingsInfo->IFPhaseAccumulator = (UInt32)IFPhaseAccumulator;

            thisSettingsInfo->myCtrlLines.VNA_ON = 1;
            // On this revision HET_EN marks points at or below 46.875 MHz.
            thisSettingsInfo->myCtrlLines.HET_EN = (byte)((Frequency <= 46.875) ? 1 : 0);
            if (Frequency <= 8000)
            {
                thisSettingsInfo->myCtrlLines.UWSRC_EN = 0;
                thisSettingsInfo->myCtrlLines.SAMP_EN = 0;
                thisSettingsInfo->myCtrlLines.MIXER_EN = 1;
            }
            else
            {
                thisSettingsInfo->myCtrlLines.UWSRC_EN = 1;
                thisSettingsInfo->myCtrlLines.SAMP_EN = 1;
                thisSettingsInfo->myCtrlLines.MIXER_EN = 0;
            }
            // On this revision the RF doubler is used only for (6000, 8000] MHz.
            if (Frequency > 6000 && Frequency <= 8000)   //RF Output doubler selection - these are multipliers
            {
                thisSettingsInfo->myCtrlLines.RFDBL_EN = 1;
            }
            else
            {
                thisSettingsInfo->myCtrlLines.RFDBL_EN = 0;
            }
            if (((Frequency > 10000) && (Frequency <= 12600)) || //band states
                ((Frequency > 20000) && (Frequency <= 25200)))
            {
                thisSettingsInfo->myCtrlLines.LOW = 1;
            }
            else
            {
                thisSettingsInfo->myCtrlLines.LOW = 0;
            }
            if (((Frequency > 12600) && (Frequency <= 16000)) ||
                ((Frequency > 25200) && (Frequency <= 32000)))
            {
                thisSettingsInfo->myCtrlLines.MID = 1;
            }
            else
            {
                thisSettingsInfo->myCtrlLines.MID = 0;
            }

            if ((Frequency > 8000 && Frequency <= 10000) ||
                (Frequency > 16000 && Frequency <= 20000) ||
                (Frequency > 32000 && Frequency <= 40000))
            {
                thisSettingsInfo->myCtrlLines.HIGH = 1;
            }
            else
            {
                thisSettingsInfo->myCtrlLines.HIGH = 0;
            }

            thisSettingsInfo->myCtrlLines.X2 = (byte)((Frequency > 10000) ? 1 : 0);
            thisSettingsInfo->myCtrlLines.X4 = (byte)((Frequency > 20000) ? 1 : 0);
            thisSettingsInfo->myCtrlLines.LODIV_EN = 0; /* default value */

            // As in the Rev1 calculation, a 64-times LO overrides the band choice. Otherwise the
            // bands follow the prescaler boundaries 187.5, 375, 750, 1500, 3000 and 6000 MHz, and
            // everything above 8000 MHz shares one setting.
            if (D1 == 64)
            {
                thisSettingsInfo->myCtrlLines.LODIV_EN = 1;
                thisSettingsInfo->myCtrlLines.CTLA_RF = 1; /* decrement to 1 to compensate for divider */
                thisSettingsInfo->myCtrlLines.CTLB_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLC_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLA_LO = 1;
                thisSettingsInfo->myCtrlLines.CTLB_LO = 0;
            }
            else if (Frequency <= 187.5)
            {
                thisSettingsInfo->myCtrlLines.CTLA_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLB_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLC_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLA_LO = 1;
                thisSettingsInfo->myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency <= 375)
            {
                thisSettingsInfo->myCtrlLines.CTLA_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLB_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLC_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLA_LO = 1;
                thisSettingsInfo->myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency <= 750)
            {
                thisSettingsInfo->myCtrlLines.CTLA_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLB_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLC_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLA_LO = 1;
                thisSettingsInfo->myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency <= 1500)
            {
                thisSettingsInfo->myCtrlLines.CTLA_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLB_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLC_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLA_LO = 1;
                thisSettingsInfo->myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency <= 3000)
            {
                thisSettingsInfo->myCtrlLines.CTLA_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLB_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLC_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLA_LO = 1;
                thisSettingsInfo->myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency <= 6000)
            {
                thisSettingsInfo->myCtrlLines.CTLA_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLB_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLC_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLA_LO = 1;
                thisSettingsInfo->myCtrlLines.CTLB_LO = 1;
            }
            else if (Frequency <= 8000)
            {
                thisSettingsInfo->myCtrlLines.CTLA_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLB_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLC_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLA_LO = 0;
                thisSettingsInfo->myCtrlLines.CTLB_LO = 1;
            }
            else
            {
                thisSettingsInfo->myCtrlLines.CTLA_RF = 1;
                thisSettingsInfo->myCtrlLines.CTLB_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLC_RF = 0;
                thisSettingsInfo->myCtrlLines.CTLA_LO = 0;
                thisSettingsInfo->myCtrlLines.CTLB_LO = 0;
            }

            thisSettingsInfo->myCtrlLines.FWD_NREV = (byte)((thisDirection == MEAS_DIR_FORWARD) ? 1 : 0);
            thisSettingsInfo->myCtrlLines.REF_TUNESEL = 0;

            // On this revision, both the max and the IF-calibration max levels give zero
            // attenuation.
            if (PowerLevel == OUTPUT_POWER_MAX || PowerLevel == OUTPUT_POWER_IFCAL_MAX)
            {
                thisSettingsInfo->FlatnessAtten = 0;
                thisSettingsInfo->FlatnessAtten2 = 0;
            }
            else // This means it is >= OUTPUT_POWER_HIGH
            {
                double ChangeSensorIDFreq = 40000;
                if (PowerCalSensorID != SensorID_SC8268)
                {
                    ChangeSensorIDFreq = 26500;
                }

                if (Frequency <= ChangeSensorIDFreq)
                {
                    if (Port1IsOnLeft)
                    {
                        thisSettingsInfo->FlatnessAtten = AttenDelegate(Frequency, PowerLevel, 2);
                        thisSettingsInfo->FlatnessAtten2 = AttenDelegate(Frequency, PowerLevel, 1);
                    }
                    else
                    {
                        thisSettingsInfo->FlatnessAtten = AttenDelegate(Frequency, PowerLevel, 1);
                        thisSettingsInfo->FlatnessAtten2 = AttenDelegate(Frequency, PowerLevel, 2);
                    }
                }
                else
                {
                    if (Port1IsOnLeft)
                    {
                        thisSettingsInfo->FlatnessAtten = DefaultOutputPowerAtten(Frequency, PowerLevel, 2);
                        thisSettingsInfo->FlatnessAtten2 = DefaultOutputPowerAtten(Frequency, PowerLevel, 1);
                    }
                    else
                    {
                        thisSettingsInfo->FlatnessAtten = DefaultOutputPowerAtten(Frequency, PowerLevel, 1);
                        thisSettingsInfo->FlatnessAtten2 = DefaultOutputPowerAtten(Frequency, PowerLevel, 2);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Forwards to the builder chosen by IsRev2Board. FrequencyStep is passed on, but both
        /// builders replace it with (StopFrequency - StartFrequency) / (NumberOfPoints - 1).
        /// </summary>
        public void ComputeFrequencyList(double StartFrequency, double StopFrequency, double FrequencyStep, UInt32 NumberOfPoints, int HiRes, int Dithering)
        {
            ComputeFrequencyListDelagate(StartFrequency, StopFrequency, FrequencyStep, NumberOfPoints, HiRes, Dithering);
        }

        /// <summary>
        /// Allocates the Rev1 settings array and gives every point its index and direction. It
        /// walks the frequencies from start to stop, filling either just the frequency (FastMode)
        /// or all settings. It then copies the pinned array into DataBuffer while summing the
        /// checksum.
        /// </summary>
        unsafe private void ComputeFrequencyList_Rev1(double StartFrequency, double StopFrequency, double FrequencyStep, UInt32 NumberOfPoints, int HiRes, int Dithering)
        {   // this function goes through the list of frequencies, and assigns all the control settings for each frequency
            // in the frequency list
            UInt16 ListPointNumber = 0;
            UInt32 ListSize = 0;
            double thisFrequency = StartFrequency;
            double accumulatedFrequency = StartFrequency;
            // Only the forward and reverse bits of SweepDirection are kept.
            int ThisSweepDirectionCombined = SweepDirection & (FORWARD_SWEEP | REVERSE_SWEEP);

            // For example, start 100, stop 200 and 5 points give a 25 MHz step: 100, 125, 150, 175
            // and 200. With one point the divisor is 0, but the step is never used, because it is
            // applied only when the list has more than one point.
            FrequencyStep = (StopFrequency - StartFrequency) / (int)(NumberOfPoints - 1);

            _numFreqListPoints = NumberOfPoints;
            _FrequencyList = new ComputedSettingsStruct[NumFreqListPoints];

            _recentFrequencyList = new List<double>((int)NumFreqListPoints);
            IsListInMhz = true;

            // sizeof on the settings structure gives its unmanaged size, so DataBuffer is exactly
            // the byte image of the array.
            _numDataBufferBytes = (int)NumFreqListPoints * sizeof(ComputedSettingsStruct);
            DataBuffer = new byte[_numDataBufferBytes];

            ListSize = NumFreqListPoints;

            // A full reversing sweep becomes forward, or reverse when Port1IsOnLeft. Otherwise
            // Port1IsOnLeft swaps forward to reverse and anything else to forward. Every point in
            // the list gets the same direction.
            if (ThisSweepDirectionCombined == FULL_REVERSING_SWEEP)
            {
                ThisSweepDirectionCombined = FORWARD_SWEEP;
                if (Port1IsOnLeft)
                    ThisSweepDirectionCombined = REVERSE_SWEEP;
            }
            else
            {
                if (Port1IsOnLeft)
                    ThisSweepDirectionCombined = (ThisSweepDirectionCombined == FORWARD_SWEEP) ? REVERSE_SWEEP : FORWARD_SWEEP;
            }

            // Pinning keeps the array's address fixed while the pointer walks it and while its
            // bytes are read below.
            fixed (ComputedSettingsStruct* p = _FrequencyList)
            {
                ComputedSettingsStruct* thisSettingsInfo = p;

                for (int i = 0; i < ListSize; i++)
                {
                    (*thisSettingsInfo).PointNumber = ListPointNumber;
                    (*thisSettingsInfo).Direction = (UInt16)ThisSweepDirectionCombined;
                    // The last point is set to StopFrequency exactly, so accumulated error in the
                    // step never leaves it short.
                    if (i == ListSize - 1)
                    {
                        thisFrequency = StopFrequency;
                    }

                    // FastMode writes only Frequency, in Hz. The other fields keep the zeros of
                    // the freshly allocated array.
                    if (FastMode)
                    {
                        (*thisSettingsInfo).Frequency = (ulong)(thisFrequency * MHZ);
                    }
                    else
                    {
                        ComputeFromFrequency(thisFrequency, HiRes, Dithering, thisSettingsInfo);
                    }
                    _recentFrequencyList.Add(thisFrequency);

                    if (ListSize > 1)
                    {
                        // The running sum keeps full precision, while each point is rounded to 6
                        // decimal places (1 Hz in MHz units) and clamped at StopFrequency. The
                        // pointer advances only when there is more than one point, which keeps a
                        // one-point list on its single element.
                        accumulatedFrequency = accumulatedFrequency + FrequencyStep;
                        thisFrequency = Math.Round(accumulatedFrequency, 6);
                        if (thisFrequency > StopFrequency)
                        {
                            thisFrequency = StopFrequency;
                        }
                        thisSettingsInfo++;
                    }
                    ListPointNumber++;
                }

                // The checksum is rebuilt from zero over exactly the bytes copied, so it matches
                // the DataBuffer built in this call.
                _listChecksum = 0;

                ComputedSettingsStruct* structure_ptr = p;
                byte* converted_byte_ptr = (byte*)structure_ptr;

                for (int k = 0; k < _numDataBufferBytes; k++)
                {
                    DataBuffer[k] = *converted_byte_ptr;
                    _listChecksum += *converted_byte_ptr;
                    converted_byte_ptr++;
                }
            }
        }

        /// <summary>
        /// Same procedure as the Rev1 builder, but producing ComputedSettingsStruct_Rev2 entries
        /// through ComputeFromFrequency_Rev2. A change to one builder's stepping or direction logic
        /// needs the same change in the other.
        /// </summary>
        unsafe public void ComputeFrequencyList_Rev2(double StartFrequency, double StopFrequency, double FrequencyStep, UInt32 NumberOfPoints, int HiRes, int Dithering)
        {   // this function goes through the list of frequencies, and assigns all the control settings for each frequency
            // in the frequency list
            UInt16 ListPointNumber = 0;
            UInt32 ListSize = 0;
            double thisFrequency = StartFrequency;
            double accumulatedFrequency = StartFrequency;
            int ThisSweepDirectionCombined = SweepDirection & (FORWARD_SWEEP | REVERSE_SWEEP);

            FrequencyStep = (StopFrequency - StartFrequency) / (int)(NumberOfPoints - 1);

            _numFreqListPoints = NumberOfPoints;
            _FrequencyList_rev2 = new ComputedSettingsStruct_Rev2[NumFreqListPoints];

            _recentFrequencyList = new List<double>((int)NumFreqListPoints);
            IsListInMhz = true;

            _numDataBufferBytes = (int)NumFreqListPoints * sizeof(ComputedSettingsStruct_Rev2);
            DataBuffer = new byte[_numDataBufferBytes];

            ListSize = NumFreqListPoints;

            if (ThisSweepDirectionCombined == FULL_REVERSING_SWEEP)
            {
                ThisSweepDirectionCombined = FORWARD_SWEEP;
                if (Port1IsOnLeft)
                    ThisSweepDirectionCombined = REVERSE_SWEEP;
            }
            else
            {
                if (Port1IsOnLeft)
                    ThisSweepDirectionCombined = (ThisSweepDirectionCombined == FORWARD_SWEEP) ? REVERSE_SWEEP : FORWARD_SWEEP;
            }

            fixed (ComputedSettingsStruct_Rev2* p = _FrequencyList_rev2)
            {
                ComputedSettingsStruct_Rev2* thisSettingsInfo = p;

                for (int i = 0; i < ListSize; i++)
                {
                    (*thisSettingsInfo).PointNumber = ListPointNumber;
                    (*thisSettingsInfo).Direction = (UInt16)ThisSweepDirectionCombined;
                    if (i == ListSize - 1)
                    {
                        thisFrequency = StopFrequency;
                    }

                    if (FastMode)
                    {
                        (*thisSettingsInfo).Frequency = (ulong)(thisFrequency * MHZ);
                    }
                    else
                    {
                        ComputeFromFrequency_Rev2(thisFrequency, HiRes, Dithering, thisSettingsInfo);
                    }
                    _recentFrequencyList.Add(thisFrequency);

                    if (ListSize > 1)
                    {
                        accumulatedFrequency = accumulatedFrequency + FrequencyStep;
                        thisFrequency = Math.Round(accumulatedFrequency, 6);
                        if (thisFrequency > StopFrequency)
                        {
                            thisFrequency = StopFrequency;
                        }
                        thisSettingsInfo++;
                    }
                    ListPointNumber++;
                }

                _listChecksum = 0;

                ComputedSettingsStruct_Rev2* structure_ptr = p;
                byte* converted_byte_ptr = (byte*)structure_ptr;

                for (int k = 0; k < _numDataBufferBytes; k++)
                {
                    DataBuffer[k] = *converted_byte_ptr;
                    _listChecksum += *converted_byte_ptr;
                    converted_byte_ptr++;
                }
            }
        }

        /// <summary>
        /// Builds settings for an arbitrary list of frequencies in Hz, for whichever board
        /// IsRev2Board currently reports. Unlike the swept builders, it ignores FastMode and always
        /// computes full settings with dithering 0. It also keeps the caller's list itself as the
        /// recent list, so later changes to that list show through MostRecentFrequencyList.
        /// </summary>
        unsafe public void ComputeDiscreteFillFrequencyList(List<double> discreteFreqList, int HiRes)
        {   // this function goes through the list of frequencies, and assigns all the control settings for each frequency
            // in the frequency list
            UInt16 ListPointNumber = 0;
            int ThisSweepDirectionCombined = SweepDirection & (FORWARD_SWEEP | REVERSE_SWEEP);

            _numFreqListPoints = (UInt32)discreteFreqList.Count;

            _recentFrequencyList = discreteFreqList;
            // The recent list holds Hz here, so IsListInMhz is cleared.
            IsListInMhz = false;

            if (ThisSweepDirectionCombined == FULL_REVERSING_SWEEP)
            {
                ThisSweepDirectionCombined = FORWARD_SWEEP;
                if (Port1IsOnLeft)
                    ThisSweepDirectionCombined = REVERSE_SWEEP;
            }
            else
            {
                if (Port1IsOnLeft)
                    ThisSweepDirectionCombined = (ThisSweepDirectionCombined == FORWARD_SWEEP) ? REVERSE_SWEEP : FORWARD_SWEEP;
            }


            if (IsRev2Board)
            {
                _FrequencyList_rev2 = new ComputedSettingsStruct_Rev2[NumFreqListPoints];

                fixed (ComputedSettingsStruct_Rev2* p = _FrequencyList_rev2)
                {
                    ComputedSettingsStruct_Rev2* thisSettingsInfo = p;

                    for (ListPointNumber = 0; ListPointNumber < NumFreqListPoints; ListPointNumber++)
                    {
                        (*thisSettingsInfo).PointNumber = ListPointNumber;
                        (*thisSettingsInfo).Direction = (UInt16)ThisSweepDirectionCombined;
                        // Each frequency is converted from Hz to MHz, so 2.5e9 Hz becomes 2500.
                        ComputeFromFrequency_Rev2(discreteFreqList[ListPointNumber] / MHZ, HiRes, 0, thisSettingsInfo);
                        thisSettingsInfo++;
                    }
                    // The buffer is sized and allocated after the loop, still inside the fixed
                    // block, so the array stays pinned while it is copied.
                    _numDataBufferBytes = (int)NumFreqListPoints * sizeof(ComputedSettingsStruct_Rev2);
                    DataBuffer = new byte[_numDataBufferBytes];
                    ComputedSettingsStruct_Rev2* structure_ptr = p;
                    byte* converted_byte_ptr = (byte*)structure_ptr;

                    _listChecksum = 0;

                    // The bytes are copied and summed into _listChecksum in the same pass, as the
                    // swept lists do.
                    for (int i = 0; i < _numDataBufferBytes; i++)
                    {
                        DataBuffer[i] = *converted_byte_ptr;
                        _listChecksum += *converted_byte_ptr;
                        converted_byte_ptr++;
                    }
                }
            }
            else
            {
                _FrequencyList = new ComputedSettingsStruct[NumFreqListPoints];
                fixed (ComputedSettingsStruct* p = _FrequencyList)
                {
                    ComputedSettingsStruct* thisSettingsInfo = p;

                    for (ListPointNumber = 0; ListPointNumber < NumFreqListPoints; ListPointNumber++)
                    {
                        (*thisSettingsInfo).PointNumber = ListPointNumber;
                        (*thisSettingsInfo).Direction = (UInt16)ThisSweepDirectionCombined;
                        ComputeFromFrequency(discreteFreqList[ListPointNumber] / MHZ, HiRes, 0, thisSettingsInfo);
                        thisSettingsInfo++;
                    }
                    _numDataBufferBytes = (int)NumFreqListPoints * sizeof(ComputedSettingsStruct);
                    DataBuffer = new byte[_numDataBufferBytes];
                    ComputedSettingsStruct* structure_ptr = p;
                    byte* converted_byte_ptr = (byte*)structure_ptr;

                    for (int i = 0; i < _numDataBufferBytes; i++)
                    {
                        DataBuffer[i] = *converted_byte_ptr;
                        converted_byte_ptr++;
                    }
                }
            }

            // Debug output is written only when bOutputDebugInfo is set. It prints the Frequency
            // field of each _FrequencyList entry.
            if (bOutputDebugInfo == true)
            {
                Trace.WriteLine(",Frequency ");

                for (int j = 0; j < NumFreqListPoints; j++)
                {
                    Trace.WriteLine("," + _FrequencyList[j].Frequency.ToString());
                }
            }

        }

        /// <summary>
        /// The single point goes through whichever builder IsRev2Board selected. It lands in the
        /// same list array, DataBuffer and ListChecksum as a full sweep.
        /// </summary>
        public void ComputeSingleFrequency(double Frequency, int HiRes, int Dithering)
        {   // this function computes the control settings for a single frequency
            UInt32 NumberOfPoints = 1;

            // The stop frequency is the requested frequency, because the loop sets the only point
            // to the stop frequency as the last point. The recent list is then rebuilt here with
            // the requested frequency.
            ComputeFrequencyList(Frequency, Frequency, 0, NumberOfPoints, HiRes, Dithering);
            _recentFrequencyList = new List<double>(1);
            IsListInMhz = true;
            _recentFrequencyList.Add(Frequency);
        }

        /// <summary>
        /// Computes full settings for every entry of the factory calibration list (in Hz) by
        /// copying it into a new list and running the discrete fill. NumberOfPointsInList receives
        /// NumFactoryCalPoints from the configuration, while the list passed on has one point per
        /// array entry.
        /// </summary>
        public void ComputeCalibrationFrequencyList(ref int NumberOfPointsInList,
                                                    int HiRes, int Dithering)
        {   // this function computes the control settings for all of the frequency cal points
                double[] freqList = _vnaConfig.FactoryCalFrequencyList;
                NumberOfPointsInList = _vnaConfig.NumFactoryCalPoints;
                // discrete fill list... convert the array to a list
                var discreteFreqList = new List<double>(freqList.GetLength(0));
                discreteFreqList.AddRange(freqList);

                ComputeDiscreteFillFrequencyList(discreteFreqList, HiRes);
            if (bOutputDebugInfo == true)
            {
                Trace.WriteLine(",Frequency ");

                for (int j = 0; j < NumFreqListPoints; j++)
                {
                    Trace.WriteLine("," + _FrequencyList[j].Frequency.ToString());
                }
            }
        }
        /// <summary>
        /// Gets the power attenuation value from the DefaultPowerTable
        /// </summary>
        /// <param name="freqMHz">Testing frequency</param>
        /// <param name="outputPowerLevel">Current power level</param>
        /// <param name="portNumber">Port number</param>
        /// <returns></returns>
        public UInt32 DefaultOutputPowerAtten(double freqMHz, UInt32 outputPowerLevel, int portNumber)
        {
            // Each row holds an upper frequency bound in MHz, then the attenuation for
            // OUTPUT_POWER_HIGH (0 in every row), then the attenuation for other levels. A
            // frequency uses the first row whose bound is at or above it.
            double[,] DefaultPowerTable = {
            //freqMHz, high power atten, other power level atten
              { 1.0E+00, 0.0E+00, 23.0E+01 },
              { 2.0E+00, 0.0E+00, 275 },
              { 3.0E+00, 0.0E+00, 28.0E+01 },
              { 10.000001E+00, 0.0E+00, 23.0E+01 },
              { 137.500001E+00, 0.0E+00, 24.0E+01 },
              { 2200.000001E+00, 0.0E+00, 245 },
              { 3.010526316E+03, 0.0E+00, 25.0E+1 },
              { 4.052631579E+03, 0.0E+00, 240 },
              { 4284.210526E+00, 0.0E+00, 200 },
              { 4.400000001E+03, 0.0E+00, 29.0E+01 },
              { 4502.857143E+00, 0.0E+00, 31.5E+01 },
              { 4708.571429E+00, 0.0E+00, 31.5E+01 },
              { 5.531428572E+03, 0.0E+00, 31.5E+1 },
              { 6560.000000E+00, 0.0E+00, 315 },
              { 7.074285714E+03, 0.0E+00, 270 },
              { 7485.714285E+00, 0.0E+00, 25.0E+01 },
              { 7.794285714E+03, 0.0E+00, 220 },
              { 8000.000001E+00, 0.0E+00, 150 },
              { 10000.000001E+00, 0.0E+00, 15.0E+01 },
              { 16000.000001E+00, 0.0E+00, 120 },
              { 2.000000001E+04, 0.0E+00, 15.0E+01 },
              { 2.6500E+4 , 0.0E+00, 15.0E+01 },
              { 30000.000001E+00, 0.0E+00, 15.0E+01 },
              { 31000.000001E+00, 0.0E+00, 15.0E+01 },
              { 35200.000001E+00, 0.0E+00, 100 }
            };

            UInt32 retVal;
            Int32 index;
            Int32 rows = DefaultPowerTable.GetLength(0);
            index = rows - 1; // set defaults to the last table entry

            // Frequencies above the last bound keep the last row. For example, 5000 MHz passes the
            // 4708.57 row and stops at the 5531.43 row, giving 315 for levels other than
            // OUTPUT_POWER_HIGH. 40000 MHz gives 100, and 1 MHz or less gives 230. portNumber does
            // not affect the result.
            if (freqMHz <= DefaultPowerTable[rows - 1, 0])
            {
                index = 0;
                while (freqMHz > DefaultPowerTable[index, 0])
                {
                    index++;
                }
            }

            Int32 powerLevelColumn = (outputPowerLevel == FreqListComputation.OUTPUT_POWER_HIGH) ? 1 : 2;

            // The cast to UInt32 truncates, and every value in the table is a whole number.
            retVal = (UInt32)DefaultPowerTable[index, powerLevelColumn];

            return retVal;
        }

        /// <summary>
        /// Looks up calibrated attenuation for a port. The factory calibration list (in Hz) gives
        /// the frequency grid, and _AttenValues or _AttenValues2 give the values, with the second
        /// half of each list holding levels other than OUTPUT_POWER_HIGH. pwrIndex is half the port
        /// 1 list's count for both ports, so both lists need the same layout and length.
        /// </summary>
        private UInt32 GetEEPROMOutputAtten(double freqInMHz, UInt32 powerLevel, int portNumber)
        {
            double[] tempList = _vnaConfig.FactoryCalFrequencyList;
            int i = 0;
            int pwrIndex = 0;
            int tenMHzIndex = 0;
            UInt16 retVal = 0;

            List<UInt16> attenList = _AttenValues;
            if (portNumber == 2)
            {
                attenList = _AttenValues2;
            }

            if (powerLevel == OUTPUT_POWER_HIGH)
            {
                pwrIndex = 0;
            }
            else
            {
                pwrIndex = _AttenValues.Count / 2;
            }

            // i becomes the first grid point at or above the requested frequency, clamped to the
            // last point. Interpolation then uses the bracket from i - 1 to i.
            for (i = 0; i < tempList.Length; i++)
            {
                if (freqInMHz * MHZ <= tempList[i])
                    break;
            }
            if (i > (tempList.Length - 1))
                i = (tempList.Length - 1);

            tenMHzIndex = 0;
            for (tenMHzIndex = 0; tenMHzIndex < tempList.Length; tenMHzIndex++)
            {
                // The test needs an exact match to 10.000001 MHz; if there is none, tenMHzIndex ends
                // at the list length.
                if (Math.Abs(tempList[tenMHzIndex] / MHZ - 10.000001) <= 0.0)
                    break;
            }

            // At or below 10 MHz, the value stored at the grid point equal to 10.000001 MHz is
            // used.
            if (freqInMHz <= 10)
            {   // < 10 MHz
                retVal = attenList[pwrIndex + tenMHzIndex];
            }
            else if ((PowerCalSensorID != SensorID_SC8268 && freqInMHz > 26400))
            {   // > 26.4 GHz, with 33XXXN
                retVal = _AttenValues[pwrIndex + i - 1];
            }
            else
            {   // 10 MHz < x < 26.4 GHz, 33XXX
                // Linear interpolation, with the fraction truncated toward zero. For example, grid
                // points at 100 MHz and 200 MHz holding 100 and 120, asked for 150 MHz, give 100 +
                // (int)(20 * 0.5) = 110.
                double freq = freqInMHz * MHZ;
                double freq2 = tempList[i];
                double freq1 = tempList[i - 1];
                int atten2 = attenList[pwrIndex + i];
                int atten1 = attenList[pwrIndex + i - 1];
                int retValProvisional = atten1 + (int)((atten2 - atten1) * ((freq - freq1) / (freq2 - freq1)));
                retVal = (UInt16)retValProvisional;
            }
            return retVal;
        }
        /// <summary>
        /// Binds the static AttenDelegate to this instance's default table (useDefault) or to the
        /// EEPROM interpolation. The choice applies to every later full settings computation.
        /// </summary>
        public void EstablishAttenInterpolationDelegate(bool useDefault)
        {
            if (useDefault)
            {
                AttenDelegate = DefaultOutputPowerAtten;
                return;
            }
            AttenDelegate = GetEEPROMOutputAtten;
        }

        /// <summary>
        /// During power calibration, every point and port gets the current Attenuation. The lambda
        /// reads the property at each call, so changing Attenuation between list computations takes
        /// effect without rebinding.
        /// </summary>
        public void PrepareForPowerCal()
        {
            AttenDelegate = (freq, pow, port) => { return Attenuation; };
        }

        /// <summary>
        /// Stores the caller's list reference, not a copy, so later edits to that list change the
        /// attenuation lookups. Port numbers other than 1 and 2 are ignored.
        /// </summary>
        public void UpdateAttenuation(ref List<UInt16> powerCalValues, int portNum)
        {
            if (portNum == 1)
            {
                _AttenValues = powerCalValues;
            }
            else if (portNum == 2)
            {
                _AttenValues2 = powerCalValues;
            }
        }

        /// <summary>
        /// Writes the port 1 and port 2 attenuation lists side by side as "Port1, Port2" text lines
        /// under rootPath + "PowerCal\\", so rootPath needs a trailing separator. Nothing is
        /// written when the port 1 list is empty, and a missing port 2 value is written as 0.
        /// Exceptions inside the try block are caught and discarded, so the caller gets no
        /// indication of failure.
        /// </summary>
        public void SavePowerCalDataToFile(string rootPath)
        {   
            if (_AttenValues.Count <= 0)
            {// No header to save
                return;
            }
            // An empty port 2 list is replaced by another empty list with port 1's capacity, so
            // every row's second column is written as 0.
            if (_AttenValues2.Count <= 0)
            {
                _AttenValues2 = new List<UInt16>(_AttenValues.Count);
            }

            string localDataPath = rootPath + "PowerCal\\";
            string powerCalPath = localDataPath + "eepromPowerCalData.txt";
            TextWriter writer;

            try
            {
                if (!Directory.Exists(localDataPath))
                {// check if directory exists
                    Directory.CreateDirectory(localDataPath);
                }

                // File.CreateText overwrites any existing file, and the using block closes it even
                // if a write throws.
                using (writer = File.CreateText(powerCalPath))
                {//save new file
                    writer.WriteLine("Port1, Port2");
                    for (int i = 0; i < _AttenValues.Count; i++)
                    {
                        UInt16 port2Value = (i < _AttenValues2.Count) ? _AttenValues2[i] : (UInt16)0;
                        string line = _AttenValues[i] + ", " + port2Value;
                        writer.WriteLine(line);
                    }
                }
            }
            catch (Exception)
            { }
        }
    }
}
