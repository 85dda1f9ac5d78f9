using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZENDARO.VnaHam.ManagedDspTypes
{
	public class DspConst
	{
		#region Constant Defines
		/// <summary>
		/// A polynomial of this order has MAX_ORDER_OF_EQUATION + 1 coefficients, which is why the
		/// pretune coefficient arrays hold 5 entries.
		/// </summary>
		public const Int32 MAX_ORDER_OF_EQUATION = 4;
		/// <summary>
		/// Must equal SRC_LO_TYPE.SRC_LO_COUNT. Both say there are two entries, one for the source
		/// and one for the LO.
		/// </summary>
		public const Int32 SRC_LO_COUNT = 2;

		/// <summary>
		/// The frequency and power list records are fixed-size arrays. These values mark where the
		/// used part of a list ends. 9999 dBm lies far outside any real power level, so it cannot
		/// be mistaken for a setting.
		/// </summary>
		public const double FREQ_LIST_TERMINATOR = -1.0;
		public const Int32 FREQ_INDEX_TERMINATOR = -1;
		public const float POWER_LIST_TERMINATOR = 9999.0F;
		public const Int32 POWER_INDEX_TERMINATOR = -1;
		/// <summary>
		/// These byte values are the same numbers as GAIN_RANGE_MODE AUTO, NORMAL and SENSITIVE.
		/// Keep the two sets in step.
		/// </summary>
		public const Byte GAIN_RANGING_AUTO_MODE = 0;
		public const Byte GAIN_RANGING_NORMAL_MODE = 1;
		public const Byte GAIN_RANGING_SENSITIVE_MODE = 2;

		/// <summary>
		/// Per-band point counts for ALC calibration. None may exceed ALC_BAND_MAX_NUM_PTS (45),
		/// because each band's points go into arrays of that fixed size. The largest count here is
		/// 40.
		/// </summary>
		public const int ALC_70K_200K_NUM_PTS = 6;
		public const int ALC_200K1H_3M_NUM_PTS = 8;
		public const int ALC_3M1H_10M_NUM_PTS = 8;
		public const int ALC_10M1H_50M_NUM_PTS = 9;
		public const int ALC_50M1H_500M_NUM_PTS = 6;
		public const int ALC_500M1H_1500M_NUM_PTS = 11;
		public const int ALC_1500M1H_2500M_NUM_PTS = 11;
		public const int ALC_2500M1H_3175M_NUM_PTS = 10;
		public const int ALC_3175M1H_3500M_NUM_PTS = 20;
		public const int ALC_3500M1H_5000M_NUM_PTS = 20;
		public const int ALC_5000M1H_6500M_NUM_PTS = 8;
		public const int ALC_6500M1H_8000M_NUM_PTS = 8;
		public const int ALC_8000M1H_9500M_NUM_PTS = 11;
		public const int ALC_9500M1H_10000M_NUM_PTS = 11;
		public const int ALC_10000M1H_13000M_NUM_PTS = 16;
		public const int ALC_13000M1H_16000M_NUM_PTS = 16;
		public const int ALC_16000M1H_19000M_NUM_PTS = 21;
		public const int ALC_19000M1H_20000M_NUM_PTS = 21;
		public const int ALC_20000M1H_27000M_NUM_PTS = 36;
		public const int ALC_27000M1H_33000M_NUM_PTS = 31;
		public const int ALC_33000M1H_38000M_NUM_PTS = 26;
		public const int ALC_38000M1H_40000M_NUM_PTS = 11;
		public const int ALC_40000M1H_50000M_NUM_PTS = 40;
		public const int ALC_50000M1H_60000M_NUM_PTS = 40;
		public const int ALC_60000M1H_67000M_NUM_PTS = 36;
		public const int ALC_67000M1H_70000M_NUM_PTS = 16;
		/// <summary>
		/// SizeConst for the per-band Freq and LvlPwrOfst arrays in ALC_CAL_DATA. Changing it
		/// changes the size of ALC_CAL_DATA and of ALC_CAL_COEFFICIENTS.
		/// </summary>
		public const int ALC_BAND_MAX_NUM_PTS = 45;
		/// <summary>
		/// SizeConst for the Pwr and Dac arrays of ALC_CAL_DATA. PwrCalDataPnts says how many of
		/// these slots are in use.
		/// </summary>
		public const int ALC_PWR_LVL_NUM_POINTS = 200;

		public const int MAX_LVL_PWR_TERM = 180;

		/// <summary>
		/// SizeConst for PASS_THROUGH_CONFIG.ascii_data, and the upper bound for ascii_data_size,
		/// counting the terminating 0.
		/// </summary>
		public const int MAX_PASS_THROUGH_WORDS = 10000;
		public const Int32 MAX_LO_CAL_DAC_BANDS = 200;
		public const int MAX_BANDS = 50;          //  The maximum number of bands per port (dependent on PC-DSP limit)
		public const Int32 MAX_SEGMENTS = 50;

		public const int MAX_SQM_CAL_BANDS = 501;

		/// <summary>
		/// Attenuator steps are 10 dB apart. HW_CONFIG.atten rounds non-zero settings to the
		/// nearest 10.
		/// </summary>
		public const Int32 ATTEN_0DB = 0;
		public const Int32 ATTEN_10DB = 10;
		public const Int32 ATTEN_20DB = 20;
		public const Int32 ATTEN_30DB = 30;
		public const Int32 ATTEN_40DB = 40;
		public const Int32 ATTEN_50DB = 50;
		public const Int32 ATTEN_60DB = 60;
		public const Int32 ATTEN_70DB = 70;

		public const Int32 DFLT_POINTS = 201; //  Ideally the same as the PC-DSP define in dspmeas.h

		public const Int32 DSP_ASCII_STR_LEN = 20;

		public const int MAX_PWR_SWP_CAL_FREQ_PTS = 402;
		public const int MAX_PWR_SWP_CAL_PWR_PTS = 200;
		public const int MAX_PWR_SWP_FREQ_PTS = 402;

		public const Int32 MIN_CW_POINTS = 1; // Ideally the same as the PC-DSP define in dspmeas.h
		public const Int32 MIN_NUM_POINTS = 3; // Ideally the same as the PC-DSP define in dspmeas.h
		/// <summary>
		/// SizeConst for every per-point array: frequency, power, index, DAC and flat-power tables.
		/// Changing it resizes all of those records. For example, FREQ_LIST alone is 25002 × 8 =
		/// 200016 bytes.
		/// </summary>
		public const Int32 MAX_NUM_POINTS = 25002; // Ideally the same as the PC-DSP define in dspmeas.h

		public const double F_20GHZ = 20.0e+9;
		public const double F_40GHZ = 40.0e+9;
		public const double F_67GHZ = 67.0e+9;

		/// <summary>
		/// A const is copied into calling assemblies when they compile. These getters return the
		/// value built into this assembly at run time instead.
		/// </summary>
		public static int GetMaxNumPointDefine()
		{
			return MAX_NUM_POINTS;
		}
		public static Int32 GetMaxPwrSwpCalFreqPts()
		{
			return MAX_PWR_SWP_CAL_FREQ_PTS;
		}
		public static Int32 GetMaxPwrSwpCalPwrPts()
		{
			return MAX_PWR_SWP_CAL_PWR_PTS;
		}
		public static Int32 GetMaxPwrSwpFreqPts()
		{
			return MAX_PWR_SWP_FREQ_PTS;
		}

		#endregion // Constant Defines

		#region DSP Types
		/// <summary>
		/// Pack = 1 places fields back to back with no padding, so these records must match the
		/// processor's byte layout exactly. Reordering, adding or retyping a field changes every
		/// later offset.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct ACTIVE_CHANNEL_CONFIG
		{
			/// <summary>
			/// 16 words of 32 bits each, 64 bytes in all.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
			public UInt32[] ActiveChannel;
		}
		/// <summary>
		/// ALC_TOTAL_BANDS is the band count and the SizeConst of ALC_CAL_COEFFICIENTS.Alc_Cal. A
		/// new band has to go before it, with values kept consecutive from 0.
		/// </summary>
		public enum ALC_BAND_TYPE
		{
			ALC_70K_200K = 0,
			ALC_200K1H_3M = 1,
			ALC_3M1H_10M = 2,
			ALC_10M1H_50M = 3,
			ALC_50M1H_500M = 4,
			ALC_500M1H_1500M = 5,
			ALC_1500M1H_2500M = 6,
			ALC_2500M1H_3175M = 7,
			ALC_3175M1H_3500M = 8,
			ALC_3500M1H_5000M = 9,
			ALC_5000M1H_6500M = 10,
			ALC_6500M1H_8000M = 11,
			ALC_8000M1H_9500M = 12,
			ALC_9500M1H_10000M = 13,
			ALC_10000M1H_13000M = 14,
			ALC_13000M1H_16000M = 15,
			ALC_16000M1H_19000M = 16,
			ALC_19000M1H_20000M = 17,
			ALC_20000M1H_27000M = 18, //First F band
			ALC_27000M1H_33000M = 19,
			ALC_33000M1H_38000M = 20,
			ALC_38000M1H_40000M = 21,//2th F band
			ALC_40000M1H_50000M = 22,
			ALC_50000M1H_60000M = 23,
			ALC_60000M1H_67000M = 24,
			ALC_67000M1H_70000M = 25,
			ALC_TOTAL_BANDS = 26,
		}

		/// <summary>
		/// Layout: 4-byte version, 24-byte time stamp, 2 shaper DAC words (8 bytes), 26 × 2148-byte
		/// band records (55848 bytes), and a 4-byte checksum. That makes 55888 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct ALC_CAL_COEFFICIENTS
		{
			public UInt32 Alc_Ver;                  // version of this struct
			public TIME_STAMP_STRUCT time_stamp;  //Time the calibration was done
			/// <summary>
			/// Sized by the shaper band count (2). Index it with ALC_SHAPER_DAC_BANDS values.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)ALC_SHAPER_DAC_BANDS.ALC_SHAPER_TOTAL_BANDS)]
			public UInt32[] Shaper_Dac;             // ALC shaper DAC numbers per band
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)ALC_BAND_TYPE.ALC_TOTAL_BANDS)]
			public ALC_CAL_DATA[] Alc_Cal;          // ALC power calibration data per band
			public Int32 Checksum;                  // checksum to verify the struct
		}

		/// <summary>
		/// One band's record is 4 + 200×4 + 200×4 + 4 + 45×8 + 45×4 = 2148 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct ALC_CAL_DATA
		{
			/// <summary>
			/// Only the first PwrCalDataPnts entries of Pwr and Dac are meaningful. The count must
			/// not exceed ALC_PWR_LVL_NUM_POINTS.
			/// </summary>
			public UInt32 PwrCalDataPnts;            // number of power level calibrtaion points
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = ALC_PWR_LVL_NUM_POINTS)]
			public float[] Pwr;                      // ALC detector power level in dBm
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = ALC_PWR_LVL_NUM_POINTS)]
			public UInt32[] Dac;                     // ALC power level DAC numbers
			/// <summary>
			/// Only the first LvlCalDataPnts entries of Freq and LvlPwrOfst are meaningful. The
			/// count must not exceed ALC_BAND_MAX_NUM_PTS.
			/// </summary>
			public UInt32 LvlCalDataPnts;            // number of level shifter calibration points
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = ALC_BAND_MAX_NUM_PTS)]
			public double[] Freq;                    // level shifter calibration frequency
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = ALC_BAND_MAX_NUM_PTS)]
			public float[] LvlPwrOfst;               // level shifter calibrtaion offset
		}

		public enum ALC_FIXED_GAIN_TYPE
		{
			ALC_FIXED_GAIN_DISABLE = 0,
			ALC_FIXED_GAIN_ENABLE = 1,
			TOTAL_ALC_FIXED_GAIN_CNT = 2,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct ALC_MAX_PWR
		{
			public double max_high_pwr;           //  maximum power in high power mode, Volt or power
			public double max_low_pwr;            //  maximum power in low power mode, Volt or power
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct ALC_OFFSET_CAL_COEFF
		{
			public TIME_STAMP_STRUCT time_stamp;   //Time the calibration was done
			/// <summary>
			/// The three entries pair up by index with voltage. Index 0 holds 0.5 dBm, 1 holds 1.5
			/// dBm and 2 holds 2.5 dBm.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public UInt32[] dac;                     // dac number for 0.5, 1.5 and 2.5 dBm
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public float[] voltage;
			public Int32 Checksum;                 // checksum to verify the struct
		}
		public enum ALC_SHAPER_DAC_BANDS
		{
			ALC_SHAPER_10000M1H_20000M = 0,
			ALC_SHAPER_20000M1H_40000M = 1,
			ALC_SHAPER_TOTAL_BANDS = 2,
		}

		public enum ALC_STEP_TYPE
		{
			SWITCH_SHAPER_STEP = 0,
			PWR_LVL_STEP = 1,
			LVL_PWR_STEP = 2,
			ALC_VERIFY_STEP = 3,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct ALC_VERIFY_FAIL_INFO
		{
			public double verify_freq;            // frequency point that failed alc verification
			public float expect_pwr;           // calibration power in dBm
			public float meas_pwr;              // actual measured power in dBm
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct ANALOG_IN_CAL_CONFIG
		{
			public TIME_STAMP_STRUCT time_stamp;   //Time the calibration was done
			public float slope;
			public float anlg_in_0v;
			public Int32 Checksum;                 // checksum to verify the struct
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct APPLY_HW_CAL_CONFIG
		{
			public UInt32 Apply_ALC_Cal;            // non-0 means apply hardware cal. 0 turns off hardware cal; NO cal shapers
		}

		public enum APP_STATE
		{
			TR = 0,
			HARMONIC = 1,
			IMD = 2,
		}

		public enum AUTO_SCALE_TYPE
		{
			Auto_Scale_Active_Trace = 0,
			Auto_Scale_Active_Channel = 1,
			Auto_Scale_All_Channels = 2,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct AUX_IO_CONFIG
		{
			public UInt32 LimitPassFailEnable;      // non-0 enables limit test
			public UInt32 LimitPassFail;            // status of the testing --- 0 means passed, 1 means failed 
			public UInt32 OutputEnable;             // non-0 means enable attachment - output
			public UInt32 OutputValue;              // value of the output
			public UInt32 InputEnable;              // non-0 means enable attachment - input
			public UInt32 InputValue;              // value of the input
		}

		/// <summary>
		/// Pack = 4: rcvr_freq takes 8 bytes and each equation record 20 bytes, 48 bytes in all.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct BB_MMWAVE_EXT_MSBAND
		{
			public double rcvr_freq;             // receiver frequency
			public DSP_EQNINFO LO;
			public DSP_EQNINFO RF;
		}

		/// <summary>
		/// 25002 doubles followed by a 4-byte count, 200020 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct BND_SW_FREQ_LIST
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_NUM_POINTS)]
			public double[] Freq;
			public int NumBands;
		}

		/// <summary>
		/// Real and imaginary parts are 4-byte floats, so one complex value takes 8 bytes.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct CMPLX
		{
			public float real;
			public float imag;
		}

		public enum COLLECTION_MODE
		{
			SIMULTANEOUS = 0,
			PORT1_ONLY = 1,
			PORT2_ONLY = 2,
		}
		public enum COMMAND_TYPE
		{
			CONFIG_COMMAND = 1,
			EXECUTE_COMMAND = 2,
			QUERY_COMMAND = 3,
			DSP_DATA_COMMAND = 4,
			DSP_INFO_DISPLAY_COMMAND = 5,
			COMMAND_TYPE_LAST = 6
		};

		public enum DC_TYPE
		{
			DC2_OFF_DC1_OFF = 0,
			DC2_OFF_DC1_ON = 1,
			DC2_ON_DC1_OFF = 2,
			DC2_ON_DC1_ON = 3,
			MAX_DC_COUNT = 4,
		}

		/// <summary>
		/// These numbers identify the configuration records on the link to the processor. Keep the
		/// existing values when adding entries.
		/// </summary>
		public enum DIF_CONFIG_ID
		{
			DIF_MEAS_CONFIG = 0,
			DIF_SYSTEM_MEAS_CONFIG = 1,
			DIF_HW_CONFIG = 2,
			DIF_FREQ_LIST = 3,
			DIF_FREQ_INDEX = 4,
			DIF_SEGMENT_SWEEP_CONFIG = 5,
			DIF_POWER_LIST = 6,
			DIF_POWER_INDEX = 7,
			DIF_ACTIVE_CHANNEL_CONFIG = 8,
			DIF_PASS_THROUGH_MODE = 9,
			DIF_AUX_IO_CONFIG = 10,
			DIF_EXT_ANALOG_OUT_CONFIG = 11,
			DIF_PRETUNE_CAL_COEF_CONFIG = 12,
			DIF_ALC_CAL_COEF_CONFIG = 13,
			DIF_LO_CAL_COEF_CONFIG = 14,
			DIF_IF_GR_CONFIG = 15,
			DIF_TBS_INIT_FREQ_TBL_CONFIG = 16,
			DIF_TBS_WRITE_LATCH_CONFIG = 17,
			DIF_TBS_DAC_NUMBER_LIST = 18,
			DIF_TBS_FREQ_TBL_CONFIG = 19,
			DIF_TBS_ALL_FREQ_TBL_CONFIG = 20,
			DIF_TBS_ALC_CONFIG = 21,
			DIF_ALC_OFFSET_CAL_COEF_CONFIG = 22,
			DIF_APPLY_HW_CAL_CONFIG = 23,
			DIF_ANALOG_IN_CAL_CONFIG = 24,
			DIF_FLAT_PWR_CAL_CONFIG = 25,
			DIF_INSTRUMENT_SETTINGS = 26,
			DIF_LINEAR_CAL_CONFIG = 27,
			DIF_MEAS_TRANSLATION_TABLE = 28,
			DIF_GEN_CHANNEL_CONFIG = 29,
			DIF_SQM_CAL_COEF_CONFIG = 30,
		}
		public enum DIF_DATA_ID
		{
			DIF_MEASUREMENT_DATA = 0,
			DIF_RCV_CAL_COEF = 1,
			DIF_FLATNESS_CAL_COEF = 2,
			DIF_LINEAR_CAL_COEF = 3,
			DIF_TBS_ANALOG_MON_DATA = 4,
			DIF_TBS_ALC_LVL_PWR_DATA = 5,
		}
		public enum DIF_EXEC_ID
		{
			DIF_STOP_SWEEP = 0,
			DIF_START_SWEEP = 1,
			DIF_HOLD_SWEEP = 2,
			DIF_UNHOLD_SWEEP = 3,
			DIF_TRIGGER_SWEEP = 4,
			DIF_PWR_RESET_DUT_AUT = 5,
		}
		public enum DIF_INFO_DISPLAY_ID
		{
			DIF_LOCK_ERROR = 0,
			DIF_ERROR = 1,
			DIF_WARNING = 2,
			DIF_INFO = 3,
		}

		public enum DIF_QUERY_ID
		{
			DIF_QUERY_10MHZ_CAL_DAC_NUM = 0,
			DIF_QUERY_PRETUNE_CAL_COEF = 1,
			DIF_QUERY_ALC_CAL_COEF = 2,
			DIF_QUERY_LO_CAL_COEF = 3,
			DIF_QUERY_POWER_METER_TYPE = 4,
			DIF_QUERY_TBS_READ_LATCH = 5,
			DIF_QUERY_TBS_RF_BANDSWITCH = 6,
			DIF_QUERY_TBS_FREQ_TABLE = 7,
			DIF_QUERY_TBS_ALL_FREQ_TABLE = 8,
			DIF_QUERY_ALC_OFFSET_CAL_COEF = 9,
			DIF_QUERY_EXT_SRC_ID = 10,
			DIF_QUERY_DSP_VERSION = 11,
			DIF_QUERY_ANALOG_IN_CAL_COEF = 12,
			DIF_QUERY_FLAT_PWR_CAL_COEF = 13,
			DIF_QUERY_IF_CAL_STATUS = 14,
			DIF_QUERY_10MHZ_CAL_STATUS = 15,
			DIF_QUERY_PRETUNE_CAL_STATUS = 16,
			DIF_QUERY_ALC_CAL_STATUS = 17,
			DIF_QUERY_ANALOG_IN_CAL_STATUS = 18,
			DIF_QUERY_LO_CAL_STATUS = 19,
			DIF_QUERY_ALC_OFST_CAL_STATUS = 20,
			DIF_QUERY_INSTRUMENT_SETTINGS = 21,
			DIF_QUERY_LINEAR_CAL_COEF = 22,
			DIF_QUERY_SQM_CAL_COEF = 23,
			DIF_QUERY_SQM_CAL_STATUS = 24
		}

		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct DSP_EQNINFO
		{
			public Int32 cw_flag;               //  band connects to source
			public Int32 mult;                  //  high band multiplier
			public Int32 div;                   //  low band divider
			public double offset;               //  offset
		}

		/// <summary>
		/// With Pack = 4 this record is 16 bytes of frequencies plus seven 20-byte equation records
		/// plus a 4-byte flag, 160 bytes in all.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct DSP_MSBAND
		{
			public double strtFreq;         //  The start frequency of this frequency band, in Hertz
			public double stpFreq;          //  The stop  frequency of this frequency band, in Hertz
			public DSP_EQNINFO intSrc1;     //  Internal source equation information
			public DSP_EQNINFO ExtSrc1;     //  External source 1 equation information
			public DSP_EQNINFO ExtSrc2;     //  External source 2 equation information
			public DSP_EQNINFO ExtSrc3;     //  External source 3 equation information
			public DSP_EQNINFO ExtSrc4;     //  External source 4 equation information
			public DSP_EQNINFO rcvr;        //  Receiver equation information
			public DSP_EQNINFO rcvr_src;    //  Source of receiver
			public UInt32 Ext_mmWave_En; //  flag to determine if the band is an svfo band
		}

		/// <summary>
		/// 20 words of 32 bits, DSP_ASCII_STR_LEN long.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct DSP_VERSION
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = DSP_ASCII_STR_LEN)]
			public UInt32[] VerName;
		}

		public enum DUT_AUT_FUNCTION
		{
			DUT_AUT_OFF = 0,
			DUT_AUT_ON_HOLD_ALL_CHANNELS = 1,
		}

		public enum EXTERNAL_SRCS
		{
			EXT_SRC1 = 0,
			EXT_SRC2 = 1,
			EXT_SRC3 = 2,
			EXT_SRC4 = 3,
			MAX_EXT_SRCS = 4,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct EXT_ANALOG_OUT_INPUT_CONFIG
		{
			/// <summary>
			/// Enum fields and enum arrays marshal as 4-byte integers here.
			/// </summary>
			public EXT_ANALOG_OUT_MODE mode;       // external analog is on/off, DC voltage sweep range, or a driven port        
			public float StartV;                 // start voltage
			public float StopV;                  // stop voltage
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public float[] Voltage;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public TTL_LEVEL[] ttl_level;            // high or low ttl 
			public float ttl_pulse_width;        // pulse width of the ttl                             
		}

		public enum EXT_ANALOG_OUT_MODE
		{
			EXT_ANLG_OUT_OFF = 0,         // EXT_ANLG_OUT_OFF means the voltage is set sent to main board only when in this mode
			VOLTAGE_SWEEP_RANGE = 1,
			DRIVEN_PORT = 2,
			TTL = 3,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct EXT_SOURCE_ID
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
			public UInt32[] SrcName;                   //Class of External Source
			public UInt32 MaxNumPoint;              //Maximum number of points supported by the external source driver
			public float VerID;                     //External source driver version ID
			public double LowFreq;                   //Lower frequency in Hz that the external source will operate
			public double HighFreq;                  //Upper Frequency in Hz that the external source will operate
			public float LowPwr;                   //Lower power in dBm that the external source will output
			public float HighPwr;                  //Upper power in dBm that the external source will output
		}

		public enum EXT_TRIG_EDGE_TYPE
		{
			EXT_TRIG_POS_EDGE = 0,
			EXT_TRIG_NEG_EDGE = 1,
		}

		/// <summary>
		/// Pack = 4 with 25002 floats followed by 25002 doubles. The freq table starts on a 4-byte
		/// boundary. Only the first dataPoint entries of each table are used.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct FLAT_PWR_CAL_CONFIG
		{
			public UInt32 fpc_Ver;
			public TIME_STAMP_STRUCT time_stamp;     //Time the calibration was done
			public UInt32 dataPoint;                 //Number of data points in the calibration struct
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_NUM_POINTS)]
			public float[] pwr_offset_tbl;          //Table for the offset power correctionMAX_NUM_POINTS = 25002
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_NUM_POINTS)]
			public double[] freq;                  //Frequency table
			public Int32 Checksum;                 //checksum to verify the struct
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct FREQ_ATTRIBUTES
		{
			public UInt32 DataPoints;               // number of regular points
			public UInt32 CwMode;                   // equals 1 if in CW Mode
		}

		/// <summary>
		/// An 8-byte attribute header followed by MAX_NUM_POINTS 32-bit indexes.
		/// FREQ_INDEX_TERMINATOR is -1.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct FREQ_INDEX
		{
			public FREQ_ATTRIBUTES Attr;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = DspConst.MAX_NUM_POINTS)]
			public Int32[] Index;
		}
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct FREQ_LIST
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = DspConst.MAX_NUM_POINTS)]
			public Double[] Freq;
		}

		public enum FREQ_TYPE
		{
			HIGH_FREQ = 0,
			LOW_FREQ = 1,
			TOTAL_FREQ_TYPE = 2,
		}

		public enum GAIN_RANGE_MODE
		{
			AUTO = 0,
			NORMAL = 1,
			SENSITIVE = 2,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct GENERAL_INFO
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
			public Int32[] intVal;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
			public float[] floatVal;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
			public double[] doubleVal;
		}

		/// <summary>
		/// A plain bool marshals by default as a 4-byte Win32 BOOL, so autoIfNormalization takes 4
		/// bytes in this packed layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct GEN_CHANNEL_CONFIG
		{
			public UInt32 ExtSrcFastTrigMode;       // 0 is not fast external trigger; 1 is fast external trigger
			public UInt32 SweepTimeEnable;          // 0 denotes available sweep type, Trigger Only; 1 denotes available sweep type Manual or Auto
			public float SweepDelay;               // extra sweep time following the completion of source/LO phase locking only valid in Trigger Only mode
			public float ManualSweepTime;          // either the user request sweep time in Manual and Auto, the sweep time following external/back panel trigger after receiving trigger event in Trigger Only mode 
			public SWEEP_DELAY_TYPE SweepDelayType;    // determine the sweep delay is at the the beginning of the sweep or between Source/LO phase locking and source dwell time
			public UInt32 PointCollectNeeded;       // Specifies the number of points that needs to be collected by DSP in fast trigger mode for unittest purpose.
			public bool autoIfNormalization;     //This can be set only when measurement mode is direct access
		}

		/// <summary>
		/// Values are single bits, so modules can be combined with OR. ALL_MOD is 1 + 2 + 4 + 8 =
		/// 15, meaning every bit is set.
		/// </summary>
		public enum HARDWARE_MODULE_TYPE
		{
			SRC1_MOD = 1,
			IF1_MOD = 2,
			RF_MOD = 4,
			DSP_MOD = 8,
			ALL_MOD = SRC1_MOD + IF1_MOD + RF_MOD + DSP_MOD,
		}
		public enum HOLD_FUNCTION
		{
			HOLD_NOW_PER_DISP_CHAN = 0,
			HOLD_NOW_ALL_CHAN = 1,
			SINGLE_AND_HOLD_PER_DISP_CHAN = 2,
			SINGLE_AND_HOLD_ALL_DISP_CHAN = 3,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct HWC_10MHZ_CAL_COEFF
		{
			public TIME_STAMP_STRUCT time_stamp;     //Time the calibration was done
			public UInt32 dac;                       //10MHz DAC
			public Int32 Checksum;                 //checksum to verify the struct
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct HW_CONFIG
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
			public UInt32[] atten;          // attenuator value, if setting is non-zero value rounds to the nearest 10
			public UInt32 BiasTee;          // non-0 turns the bias tee on
			public UInt32 RF;               // non-0 turns the RF end
			public UInt32 Force_BiasTee_Off; // 0 allows the manual source power to turn on port bias-tee if the value
											 //is greater than or equal to 10 dBm; 1 forces the manual source power 
											 //to not turn on the port bias-tee 
			public UInt32 Force_RF_Off;     // 0 allows the manual source power to turn on port RF if the value
											 //is greater than or equal to -31 dBm; 1 forces the manual source power 
											 //to not turn on the port RF
			public float Hold_Src1_Power;  // Source 1 Power setting when RF ends are held off prior to starting 
										   // a sweep or prior to the start frequency being specified.

		}

		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct HardwareConfig
		{
			public double MinFreq;
			public double MaxFreq;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct IFCalGainRatioData
		{
			public float if280K_Fwd;
			public float if280K_Fwd_i;
			public float if280K_Rev;
			public float if280K_Rev_i;
			public float if3p5M_Fwd;
			public float if3p5M_Fwd_i;
			public float if3p5M_Rev;
			public float if3p5M_Rev_i;
		}

		public enum IF_AD_FREQ_TYPE
		{
			IF_12P35MHZ_TYPE = 0,
			IF_13P65MHZ_TYPE = 1,
			IF_12MHZ_TYPE = 2,
			IF_16MHZ_TYPE = 3,
			IF_13P8MHZ_TYPE = 4,
			IF_10P7MHZ_TYPE = 5,
			TOTAL_IF_AD_TYPES = 6,
		}

		/// <summary>
		/// Both tables have 4 entries. The field comments give 0 to 60 as the valid range.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct IF_GR_CONFIG
		{
			public UInt32 auto_IF_GR;               // 0 set the gain ranging manual; 1 set the gain ranging auto
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public UInt32[] IF_atten_value;         // IF meas path attenuator port 1 and 2 gain value table, valid values are 0 - 60
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public UInt32[] IF_GR_value;            // IF meas path gain amp port 1 and 2 gain value table, valid values are 0 - 60
		}

		public enum IF_MEAS_BAND_TYPE
		{
			LOW_BAND_TYPE = 0,
			HIGH_BAND_TYPE = 1,
			EXTERNAL_TYPE = 2,
			TOTAL_IF_MEAS_BANDS = 3,
		}
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct INSTRUMENT_SETTINGS
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
			public UInt32[] Serial_num;                   //ascii string
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
			public UInt32[] System_Model;                 //ascii string
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
			public UInt32[] Option_str;                   //ascii string
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
			public UInt32[] KeyOne;                   //sequence for switch between modes
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
			public UInt32[] KeyTwo;                   //sequence for switch between modes
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
			public UInt32[] Scramble;                 //scramble string for sequence for switch between modes
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
			public UInt32[] Inst_pswd;                //ascii string for switch between INSTR & CAL
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
			public UInt32[] Admin_pswd;               //ascii string for switch between INSTR & CAL
		}

		/// <summary>
		/// pwr_offset_tbl is flattened row by row: 402 frequency rows × 200 power columns = 80400
		/// floats, 321600 bytes. The entry for frequency i and power j is at i × 200 + j.
		/// numFreqPts and power_Pts must not exceed these limits.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct LINEAR_CAL_CONFIG
		{
			public UInt32 lpc_Ver;
			public TIME_STAMP_STRUCT time_stamp;     //Time the calibration was done
			public Int32 Checksum;                  //checksum to verify the struct
			public Int32 numFreqPts;//The user-configured number of frequency points
			public Int32 power_Pts;//The user-configured number of linearizer power points
			public float power_start;//The user-configured lower power level of the instrument  
			public float power_stop;//The user-configured upper power level of the instrument    
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PWR_SWP_CAL_FREQ_PTS)]
			public double[] datafreq;// Frequency table 
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PWR_SWP_CAL_FREQ_PTS * MAX_PWR_SWP_CAL_PWR_PTS)]
			public float[] pwr_offset_tbl;// Power offset table: row is frequency; column is power
		}

		/// <summary>
		/// Each value is one bit of lock_err_bits, so several lock errors can be reported at once.
		/// Test them with AND, not equality.
		/// </summary>
		public enum LOCK_ERROR_BITS
		{
			SRC1_OFST_LCK = 0x0001,
			SRC1_MAIN_LCK = 0x0002,
			LO1_OFST_LCK = 0x0004,
			LO1_MAIN_LCK = 0x0008,
			LO1_HET_LCK = 0x0010,
			DDS_REF_LCK = 0x0020,
			SRC1_ALC_STATUS = 0x0040,
			SRC1_HET_LCK = 0x0080,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct LOCK_ERROR_INFO
		{
			public UInt32 lock_err_bits;        // Denotes the lock error bits
			public UInt32 Driving_Port;         // The Port currently being driven
			public float src1_power;          // The power that source 1 is at during the lock error
			public double src1_freq;            // The frequency that source 1 is at during the lock error
			public double src1_main_freq;       // The main freq of source 1 during the lock error
			public double src1_ofst_freq;       // The offset freq of source 1 during the lock error
			public double src1_dds_freq;        // The dds reference freq of source 1 during the lock error
			public double src1_het_freq;        // The het freq of source 1 during the lock error
			public UInt32 src1_pretune_dac;     // The source 1 pretune DAC value during the lock error, 0-65535
			public UInt32 src1_level_dac;       // The source 1 level DAC value during the lock error, 0-65535
			public UInt32 src1_shaper_dac;      // The source 1 shaper DAC value during the lock error, 0-65535
			public double lo1_freq;             // The freq lo 1 is at during the lock error
			public double lo1_main_freq;        // The main freq of lo 1 during the lock error
			public double lo1_ofst_freq;        // The offset freq of lo 1 during the lock error
			public double lo1_dds_freq;         // The dds reference freq of lo 1 during the lock error
			public double lo1_het_freq;         // The het freq of lo 1 during the lock error
			public UInt32 lo1_pretune_dac;      // The lo 1 pretune dac value during the lock error, 0-65535
			public UInt32 lo1_level_dac;        // The lo 1 level dac value during the lock error, 0-65535
			public UInt32 common_offset;        // The Common Dac index value during the lock error relating to the 
												// common offset frequency
			public UInt32 a0_bs1_control_bits;      //Control bits from BS1 driver layer
			public double IF_freq;              // The calculated IF Frequency
			public UInt32 a4_bs1;                   //Bit-bang values sent to program the Source with Lock Error
			public UInt32 a6_bs1;                   //Bit-bang values sent to program the Source with Lock Error
			public UInt32 a7_bs1;                   //Bit-bang values sent to program the Source with Lock Error
			public UInt32 a16_bs1;                  //Bit-bang values sent to program the Source with Lock Error
			public UInt32 a17_bs1;                  //Bit-bang values sent to program the Source with Lock Error
			public UInt32 a18_bs1;                  //Bit-bang values sent to program the Source with Lock Error
		}

		public enum LO_CAL_MODULE_TYPE
		{
			LO_CAL_VS = 0,
			LO_CAL_MOD_BB = 1,
		}
		public enum LO_CAL_POWER_METER_CHANNEL_TYPE
		{
			LO_CHAN_A_LOW_BAND_CONNECT = 0,
			LO_CHAN_A_HIGH_BAND_CONNECT = 1,
			LO_CHAN_B_LOW_BAND_CONNECT = 2,
			LO_CHAN_B_HIGH_BAND_CONNECT = 3,
		}

		/// <summary>
		/// Only the first DacPts entries of Dac_Num and freq are used, and the count must not
		/// exceed MAX_LO_CAL_DAC_BANDS (200).
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct LO_CAL_STRUCT
		{
			public UInt32 Lo_Ver;
			public TIME_STAMP_STRUCT time_stamp;     //Time the calibration was done
			public UInt32 DacPts;                    //num of pt for each frequency
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_LO_CAL_DAC_BANDS)]
			public UInt32[] Dac_Num;                 //LO_pretune DAC Value
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_LO_CAL_DAC_BANDS)]
			public double[] freq;                  //Frequency table
			public Int32 Checksum;                 //checksum to verify the struct
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MAGPHASE
		{
			public float magnitude;
			public float phase;
		}

		public enum MEASUREMENT_DIRECTION
		{
			FORWARD = 1,
			REVERSE = 2,
			BOTH = 3,
		}

		public enum MEASUREMENT_MODE
		{
			TRADITIONAL = 0,
			REALTIME = 1,
		}

		/// <summary>
		/// NO_RATIO_CHANNELS and CHAN_DC1 share the value 4. The first four entries are A1, A2, B1
		/// and B2, and the DC channels follow. MEAS_CHANNELS (6) is the full count.
		/// </summary>
		public enum MEAS_CHANNEL_TYPE
		{
			CHAN_A1 = 0,
			CHAN_A2 = 1,
			CHAN_B1 = 2,
			CHAN_B2 = 3,
			NO_RATIO_CHANNELS = 4,
			CHAN_DC1 = 4,
			CHAN_DC2 = 5,
			MEAS_CHANNELS = 6,
		}

		/// <summary>
		/// Pack = 0 means default packing. Three 4-byte fields give 12 bytes without padding.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 0)]
		public struct MEAS_CONFIG
		{
			public UInt32 RFInHold;         //  Hold the RF input. 0 does not.
			public UInt32 MeasurementMode;  //  MEASUREMENT_MODE must be traditional for vector analyzer.
			//Thus, MeasurementMode must stay either Traditional(0).
			//Measurement mode only is accepted for DirectAccess mode.
			public UInt32 SourcePower;      //  XA Projects only. Force Model into low power mode below -10 dBm.
		}

		/// <summary>
		/// Values of MEAS_CONFIG.MeasurementMode: the application's MeasurementMode (Vna, PM,
		/// ExtVVM, IntVVM), which the hardware takes as its VnaMeasurementMode.
		/// </summary>
		public static class MEAS_MODE_TYPE
		{
			public const UInt32 VNA_MODE = 0, VSWR_MODE = 1, EXT_VVM_MODE = 2, INT_VVM_MODE = 3;
		}

		/// <summary>
		/// Output power levels of MEAS_CONFIG.SourcePower, as the source takes them (the power
		/// calibration's high and low levels).
		/// </summary>
		public enum PowerMode
		{
			HIPOWER = 2,
			LOWPOWER = 3
		}

		public enum MEAS_PARAM
		{
			MEASTRL_MEAS_NONE = 0,
			MEASTRL_MEAS_A1B1B2 = 1,
			MEASTRL_MEAS_A2B1B2 = 2,
			MEASTRL_MEAS_A1A2B1B2 = 3,
			MEASTRL_MEAS_A1B1 = 4,
			MEASTRL_MEAS_A1B2 = 5,
			MEASTRL_MEAS_A2B1 = 6,
			MEASTRL_MEAS_A2B2 = 7,
			MEASTRL_MEAS_A1A2B1 = 8,
			MEASTRL_MEAS_A1A2B2 = 9,
			MEASTRL_MAX_COUNT = 10,
		}
		/// <summary>
		/// LAST_SPARAM_DEF is an alias of B2 and marks the last receiver entry. UNITY comes after
		/// it.
		/// </summary>
		public enum MEAS_PARAM_TYPE
		{
			A1 = 0,
			A2 = 1,
			B1 = 2,
			B2 = 3,
			LAST_SPARAM_DEF = 3,
			UNITY = 4,
		}

		/// <summary>
		/// Each array holds 3 enum values of 4 bytes each. MEASTRL_MEAS_NONE (0) marks an empty
		/// trace slot.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct MEAS_TRANSLATION_TABLE
		{
			public UInt32 SamplerBounceEn;       // 1 is sampler bounce enabled, 0 is disabled
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public MEAS_PARAM[] Meas_trans_tbl_swp1; // first Sweep measurement translation table, MEAS_NONE means no trace or empty trace
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public MEAS_PARAM[] Meas_trans_tbl_swp2; // second Sweep measurement translation table, MEAS_NONE means no trace or empty trace
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public DC_TYPE[] Ext_Analog_In_swp1; // Analog in power reference is enable/disable for first sweeep
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
			public DC_TYPE[] Ext_Analog_In_swp2; // Analog in power reference is enable/disable for second sweeep
		}
		public enum MODEL_TYPE
		{
			MODEL_MS4642A = 0,
			MODEL_MS4644A = 1,
			MODEL_MS4647A = 2,
			MODEL_MS4614A = 3,
			MODEL_MS4616A = 4,
		}
		public enum MP_QUERY_TYPE
		{
			MP_BOOTUP_QUERY = 0,
			MP_CONFIG_QUERY = 1,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct OSLCharacterizationHeaderStruct
		{
			public string TimeStamp;               // Time the characterization was done
			public float MainBoardTemperature; // Main Board temperature
			public float OptionBoardTemperature;        // MFP Board temperature
		}
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct OSLCharacterizationPointStruct
		{
			public double Frequency;                   // Port Frequency
			public double LoadReal;                    // Load Real Value
			public double LoadImag;                    // Load Imag Value
			public double OpenReal;                    // Open Real Value
			public double OpenImag;                    // Open Imag Value
			public double ShortReal;                   // Short Real Value
			public double ShortImag;                   // Short Imag Value
		}

		/// <summary>
		/// ascii_data_size counts the terminating 0 and must stay at or below
		/// MAX_PASS_THROUGH_WORDS. For example, a 5-character command gives a size of 6.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct PASS_THROUGH_ATTRIBUTES
		{
			public UInt32 GPIB_addr;          // GPIB address to send pass through data to
			public UInt32 ascii_data_size;    // size of ascii_data. This includes 
											  // Caution! contains terminating 0 
											  // Caution! Set ascii_data_size max to MAX_PASS_THROUGH_WORDS
		}
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct PASS_THROUGH_CONFIG
		{
			public PASS_THROUGH_ATTRIBUTES attr;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_PASS_THROUGH_WORDS)]
			public UInt32[] ascii_data;       // ascii GPIB command data to be passed
		}

		/// <summary>
		/// Ports are numbered from 1. Arrays sized MAX_PORTS (3) can therefore be indexed with
		/// PORT_1 and PORT_2 directly.
		/// </summary>
		public enum PORT_NUM_TYPE
		{
			PORT_1 = 1,
			PORT_2 = 2,
			MAX_PORTS = 3,
			// The names the sweep controller and the port rotation use.
			PORT_3 = 3,
			fPORT_1 = PORT_1,
			fPORT_2 = PORT_2,
			PORT_NUM_1 = PORT_1,
			PORT_NUM_2 = PORT_2,
			PORT_NUM_3 = PORT_3,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct POWER_ATTRIBUTES
		{
			public UInt32 PwrDataPoints;            // number of regular points
			public UInt32 Single_Pwr_Mode;          // equals 1 if multiple power level
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct POWER_INDEX
		{
			public POWER_ATTRIBUTES pwr_attr;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = DspConst.MAX_NUM_POINTS)]
			public Int32[] PwrIndex;
		}
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct POWER_LIST
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = DspConst.MAX_NUM_POINTS)]
			public float[] PwrList;           // List of power level
		}

		public enum POWER_METER_CHANNEL_TYPE
		{
			CHANNEL_A_LOW_FREQ = 0,
			CHANNEL_A_HIGH_FREQ = 1,
			CHANNEL_B_LOW_FREQ = 2,
			CHANNEL_B_HIGH_FREQ = 3,
		}

		public enum POWER_METER_TYPE
		{
			RENDALOR_POWER_METER_ONE_SENSOR = 0,
			RENDALOR_POWER_METER_TWO_SENSORS = 1,
			OTHER_POWER_METER = 2,
		}
		/// <summary>
		/// Five coefficients for a 4th-order polynomial in frequency, in the order a, b, c, d, e
		/// given below.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct PRETUNE_CAL_COEFFICIENTS
		{
			public TIME_STAMP_STRUCT time_stamp;      //Time the calibration was done
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
			public double[] PTC_src_coeffs;       // Coeffs for Source pretune,    DAC number = a*F^4+b*F^3+c*F^2+d*F+e
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
			public double[] PTC_lo_coeffs;        // Coeffs for LO pretune 
			public Int32 Checksum;                  // checksum to verify the struct
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct QDATA_CAL_CONFIG
		{
			public UInt32 CalEnabled;               // non-0 means QData required; 0 does not.
		}

		public enum RCVR_CONFIG
		{
			STANDARD = 0,
			MULT_SRC = 1,
			MIXER = 2,
		}

		public enum RF_BANDSWITCH_TYPE
		{
			PORT1_NO_ISOL = 0,
			PORT2_NO_ISOL = 1,
			PORT1_ISOL = 2,
			PORT2_ISOL = 3,
		}
		public enum SCRIPT_ID
		{
			Script_Id_None,
			FrequencySweep_Frequency_StartFreq,
			FrequencySweep_Frequency_StopFreq,
			FrequencySweep_Frequency_CenterFreq,
			FrequencySweep_Frequency_SpanFreq,
			FrequencySweep_Frequency_NumPoints,
			FrequencySweep_Frequency_CwFreq,
			FrequencySweep_CwMode_IsCwOn,
			Marker_MarkerCollection_MrkrNum,
			Marker_NumericValueChanged,
			Marker_SetAllMarkerOnOrOff,
			Marker_MarkerTable,
			Marker_CoupledMarkers,
			Marker_DispalyMarkers,
			Marker_MarkerMode,
			Marker_DisplayStatistics,
			Sweep_Types,
			Sweep_GraphMode,
			Sweep_DisplayIFBW,
			Sweep_DisplayPower,
			Sweep_DisplayAveraging,
			Sweep_HoldFunctions,
			Hold_BiasTee,
			Hold_RF,
			Hold_DUT_Protection,
			Trigger_TriggerMode,
			Trigger_ManualTrigger,
			Trigger_ExternalTrigger,
			Trigger_GPIBTrigger,
			Trigger_TriggerDelay,
			Trigger_TriggerOn,
			Trigger_Handshake,
			Averaging_AveragingIsOn,
			Averaging_AveragingFactor,
			Averaging_AveragingType,
			Averaging_IFBW,
			Averaging_TraceSmoothing,
			Averaging_Smoothing,
			Power_Port1_Power,
			Power_Port2_Power,
			Power_Source_Attenuator1,
			Power_Test_Attenuator1,
			Power_Source_Attenuator2,
			Power_Test_Attenuator2,
			Power_Cal_Port_Selection,
			Power_Cal_Target_Power,
			Power_Cal_Target_Start_Power,
			Power_Receiver_Port2_Ref,
			Power_Receiver_Type,
			Power_Receiver_Port,
			Power_Receiver_Driver_Port,
			Power_Receiver_Begin_Cal,
			Power_Setup_Port_Selection,
			Power_Setup_Apply_Slope,
			Power_Setup_Slope,
			Power_Setup_Port_Power,
			Power_External_Source,
			Power_Ext_Source_Power,
			Power_Apply_Cal_To_SParam,
			Channel_Setup_Number,
			Channel_Setup_Layout,
			Channel_Set_Active_Channel,
			Channel_Toggle_Maximum,
			Trace_Set_Trace_Number,
			Trace_Set_Active_Trace,
			Trace_Set_Layout,
			Response_Item,
			Response_Numerator,
			Response_Denominator,
			Response_Driving_Port,
			Scale_LogMag_Resolution,
			Scale_LogMag_Reference_Value,
			Scale_LogMag_Reference_Position,
			Scale_Phase_Resolution,
			Scale_Phase_Reference_Value,
			Scale_Phase_Reference_Position,
			Scale_Phase_Wrap_Offset,
			Scale_Auto_Scale,
			Scale_Vertical_Divisions,
			Scale_Apply_Divisions_To_All,
			Trace_Format_Graph_Type,
			Trace_Format_Trace_Impedence,
			Trace_Format_Chart_Mode,
			Trace_Format_Start_Angle,
			Trace_Format_Stop_Angle,
			Measurement_Embedding_Is_On,
			Measurement_Embedding_Recall_Setting,
			Measurement_Imped_Xfer_Transformation,
			Measurement_Imped_Xfer_Port,
			Measurement_Imped_Xfer_Resistive_Term,
			Measurement_Imped_Xfer_Reactive_Term,
			Measurement_Line_Type,
			Measurement_Dielectric,
			Measurement_Spur_Reduction,
			Measurement_Realtime,
			Measurement_RefPlane_Port,
			Measurement_RefPlane_Distance,
			Measurement_RefPlane_Time,
			Measurement_RefPlane_Phase_Offset,
			Measurement_RefPlane_Loss,
			Measurement_RefPlane_Order,
			Measurement_Group_Delay_Order,
			Utility_Frequency_Blanking,
			Utility_IFBW_Enhancer,
			Utility_Factory_RF_Cal,
			Utility_Factory_Receiver_Cal,
			Utility_Auto_Sense,
			Utility_Module_Orientation,
			Utility_Load_Characterization,
			Utility_Gain_Ranging,
			Utility_Gain_Mode
		}

		/// <summary>
		/// This record is serialized with the .NET serializer and never laid out for the processor.
		/// That is why it can hold a string.
		/// </summary>
		[Serializable]
		public struct SCRIPT_INFO
		{
			public SCRIPT_ID scriptId;
			public Double doubleValue;
			public Boolean boolValue;
			public Int32 intValue;
			public string stringValue;
		}

		/// <summary>
		/// 4 + 4 + 3 floats + 4 floats = 36 bytes per segment. Ext_SegPwr is indexed by
		/// EXTERNAL_SRCS.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct SEGMENT_PARAMS
		{
			public UInt32 SegIFBW;                // IF BW of the segment, in Hz
			public UInt32 SegAvg;                 // Average Factor of the segment
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)PORT_NUM_TYPE.MAX_PORTS)]
			public float[] Int_SegPwr;            // LO INT on power of the segment, in dBm
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)EXTERNAL_SRCS.MAX_EXT_SRCS)]
			public float[] Ext_SegPwr;            // External On Power of the segment, in dBm
		}

		/// <summary>
		/// 50 segments × 36 bytes, plus two 50-entry arrays of 4-byte counts, 2200 bytes in all.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct SEGMENT_SWEEP_CONFIG
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_SEGMENTS)]
			public SEGMENT_PARAMS[] SegmentParam; // The segment param includes IFBW, average, list power array
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_SEGMENTS)]
			public Int32[] SegmentPts;             // The points of this above defined segment, will be calculated in DSP,
												   // not regarding the PC-GUI passed in information.
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_SEGMENTS)]
			public UInt32[] PointsToCollect;          // Specifies the number of points that needs to be collected by DSP in triggered mode for unittest purpose.
		}

		/// <summary>
		/// hw_type and test_name take 4 bytes each, so the doubles begin at byte 8.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct SELFTEST_INFO
		{
			public HARDWARE_MODULE_TYPE hw_type;      //   Hardware module type
			public SELFTEST_NAME test_name;           //   Name of test
			public double max_low;                   //   minimum acceptable value for test
			public double max_high;                  //   maximum acceptable value for test
			public double selftest_val;              //   General purpose selftest value
			public double selftest_val2;             //   General purpose selftest value
			public double selftest_val3;             //   General purpose selftest value
			public double selftest_val4;             //   General purpose selftest value
		}

		/// <summary>
		/// LAST_SELFTEST_NAME (128) is the count of tests. New tests go before it.
		/// </summary>
		public enum SELFTEST_NAME
		{
			ST_SRC1_BD_REV = 0,
			ST_SRC1_M_LF_LCK = 1,
			ST_SRC1_M_HF_LCK = 2,
			ST_SRC1_O_LF_LCK = 3,
			ST_SRC1_O_HF_LCK = 4,
			ST_LO1_M_LF_LCK = 5,
			ST_LO1_M_HF_LCK = 6,
			ST_LO1_O_LF_LCK = 7,
			ST_LO1_O_HF_LCK = 8,
			ST_LO1_H_LF_LCK = 9,
			ST_LO1_H_HF_LCK = 10,
			ST_SRC1_H_LF_LCK = 11,
			ST_SRC1_H_HF_LCK = 12,
			ST_DDS_LF_LCK = 13,
			ST_DDS_HF_LCK = 14,
			ST_SRC1_ALC_LCK = 15,
			ST_SRC1_M_C_2P5G_LCK = 16,
			ST_SRC1_M_C_3P75G_LCK = 17,
			ST_SRC1_M_C_5G_LCK = 18,
			ST_SRC1_M_I_2P5G_LCK = 19,
			ST_SRC1_M_I_3P75G_LCK = 20,
			ST_SRC1_M_I_5G_LCKT = 21,
			ST_SRC1_O_I_2P5G_LCK = 22,
			ST_SRC1_O_I_3P75G_LCK = 23,
			ST_SRC1_O_I_5G_LCK = 24,
			ST_LO1_M_C_2P5G_LCK = 25,
			ST_LO1_M_C_3P75G_LCK = 26,
			ST_LO1_M_C_5G_LCK = 27,
			ST_LO1_M_I_2P5G_LCK = 28,
			ST_LO1_M_I_3P75G_LCK = 29,
			ST_LO1_M_I_5G_LCK = 30,
			ST_LO1_O_C_2P5G_LCK = 31,
			ST_LO1_O_C_3P75G_LCK = 32,
			ST_LO1_O_C_5G_LCK = 33,
			ST_LO1_O_I_2P5G_LCK = 34,
			ST_LO1_O_I_3P75G_LCK = 35,
			ST_LO1_O_I_5G_LCK = 36,
			ST_LO1_H_C_1G_LCK = 37,
			ST_LO1_H_C_2G_LCK = 38,
			ST_LO1_H_I_1G_LCK = 39,
			ST_LO1_H_I_2G_LCK = 40,
			ST_SRC1_H_I_1G_LCK = 41,
			ST_SRC1_H_I_2G_LCK = 42,
			ST_DDS_I_3P75G_LCK = 43,
			ST_SRC1_M_C_2P5G_V = 44,
			ST_SRC1_M_C_3P75G_V = 45,
			ST_SRC1_M_C_5G_V = 46,
			ST_SRC1_M_I_2P5G_V = 47,
			ST_SRC1_M_I_3P75G_V = 48,
			ST_SRC1_M_I_5G_V = 49,
			ST_SRC1_O_I_2P5G_V = 50,
			ST_SRC1_O_I_3P75G_V = 51,
			ST_SRC1_O_I_5G_V = 52,
			ST_LO1_M_C_2P5G_V = 53,
			ST_LO1_M_C_3P75G_V = 54,
			ST_LO1_M_C_5G_V = 55,
			ST_LO1_M_I_2P5G_V = 56,
			ST_LO1_M_I_3P75G_V = 57,
			ST_LO1_M_I_5G_V = 58,
			ST_LO1_O_C_2P5G_V = 59,
			ST_LO1_O_C_3P75G_V = 60,
			ST_LO1_O_C_5G_V = 61,
			ST_LO1_O_I_2P5G_V = 62,
			ST_LO1_O_I_3P75G_V = 63,
			ST_LO1_O_I_4P95G_V = 64,
			ST_LO1_H_I_1G_V = 65,
			ST_LO1_H_I_2G_V = 66,
			ST_SRC1_H_I_1G_V = 67,
			ST_SRC1_H_I_2G_V = 68,
			ST_DDS_REF_I_3P75G_V = 69,
			ST_SRC1_ALCAMP_C_2P5G_V = 70,
			ST_SRC1_ALCAMP_C_3P75G_V = 71,
			ST_SRC1_ALCAMP_C_5G_V = 72,
			ST_IF1_BD_REV = 73,
			ST_IF1_10M_INT_BAD = 74,
			ST_IF1_TEMP_SENSOR = 75,
			ST_IF1_POS_5V = 76,
			ST_IF1_POS_12V = 77,
			ST_IF1_POS_3P3V = 78,
			ST_IF1_NEG_5V = 79,
			ST_IF1_F1_AX_T1 = 80,
			ST_IF1_F1_AX_T2 = 81,
			ST_IF1_F1_AX_T3 = 82,
			ST_IF1_F1_AX_T4 = 83,
			ST_IF1_F1_AX_T5 = 84,
			ST_IF1_F1_B1_T1 = 85,
			ST_IF1_F1_B1_T2 = 86,
			ST_IF1_F1_B1_T3 = 87,
			ST_IF1_F1_B1_T4 = 88,
			ST_IF1_F1_B1_T5 = 89,
			ST_IF1_F1_B2_T1 = 90,
			ST_IF1_F1_B2_T2 = 91,
			ST_IF1_F1_B2_T3 = 92,
			ST_IF1_F1_B2_T4 = 93,
			ST_IF1_F1_B2_T5 = 94,
			ST_IF1_F2_AX_T1 = 95,
			ST_IF1_F2_AX_T2 = 96,
			ST_IF1_F2_AX_T3 = 97,
			ST_IF1_F2_AX_T4 = 98,
			ST_IF1_F2_AX_T5 = 99,
			ST_IF1_F2_B1_T1 = 100,
			ST_IF1_F2_B1_T2 = 101,
			ST_IF1_F2_B1_T3 = 102,
			ST_IF1_F2_B1_T4 = 103,
			ST_IF1_F2_B1_T5 = 104,
			ST_IF1_F2_B2_T1 = 105,
			ST_IF1_F2_B2_T2 = 106,
			ST_IF1_F2_B2_T3 = 107,
			ST_IF1_F2_B2_T4 = 108,
			ST_IF1_F2_B2_T5 = 109,
			ST_RF_BD_REV = 110,
			ST_RF_NEG_13P3V = 111,
			ST_RF_POS_5V = 112,
			ST_RF_NEG_10V = 113,
			ST_RF_NEG_5V = 114,
			ST_RF_POS_3P3V = 115,
			ST_RF_POS_10V = 116,
			ST_DSP_CHIP_REV = 117,
			ST_FPGA_SW_REV = 118,
			ST_DSP_FPGA_WR_COMM = 119,
			ST_DSP_INT_MEM = 120,
			ST_DSP_SDRAM_MEM = 121,
			ST_FLASH_MEM = 122,
			ST_DMA_INT_SDRAM_MEM = 123,
			ST_DMA_SDRAM_INT_MEM = 124,
			ST_IRQ = 125,
			ST_LINK_PORT = 126,
			ST_TIMER = 127,
			LAST_SELFTEST_NAME = 128,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct SQM_CAL_CONFIG
		{
			public UInt32 SQM_cal_Ver;
			public UInt32 Number_Of_Band_Use;      //number of bands have valid dac setting(s)
			public TIME_STAMP_STRUCT time_stamp;    //Time the calibration was done
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_SQM_CAL_BANDS)]
			public UInt32[] Dac_Num;                 //SQM_ALC DAC Value
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_SQM_CAL_BANDS)]
			public double[] freq;                  //per band reference Frequency table
			public Int32 Checksum;                  //checksum to verify the struct
		}

		public enum SRC_LO_TYPE
		{
			SRC1_IDX = 0,
			LO1_IDX = 1,
			SRC_LO_COUNT = 2,
		}

		public enum START_FUNCTION
		{
			START_MEASURE_STATE = 0,
			START_TRIG_IF_CAL_STATE = 1,
			START_AUTO_IF_CAL_STATE = 2,
			START_AUTO_10MHZ_CAL_STATE = 3,
			START_PRETUNE_CAL_STATE = 4,
			START_RECEIVER_CAL_STATE = 5,
			START_FLATNESS_CAL_STATE = 6,
			START_LINEAR_CAL_STATE = 7,
			START_ALC_CAL_STATE = 8,
			START_VERIFY_ALC_CAL_STATE = 9,
			START_EXT_ANALOG_IN_CAL_STATE = 10,
			START_POWERUP_SELFTEST = 11,
			START_TRIGGER_SELFTEST = 12,
			START_LO_CAL_STATE = 13,
			START_TROUBLESHOOT_STATE = 14,
			START_ALC_OFFSET_CAL_STATE = 15,
			START_MANUAL_10MHZ_CAL_STATE = 16,
			START_SQM_CAL_STATE = 17,
		}

		/// <summary>
		/// LAST_STATUS_TYPE (72) is the count of status codes. Keep existing numbers when adding
		/// codes.
		/// </summary>
		public enum STATUS_TYPE
		{
			UNKNOWN_ERR = 0,
			LOCK_FAIL_ERROR = 1,
			BREAK_LOCK_ERROR = 2,
			GAIN_RANGING_ERROR = 3,
			TIME_OUT_ERR = 4,
			TRIG_TOO_FAST = 5,
			EXT_10MHZ_CHNG = 6,
			NO_EXT_TRIG = 7,
			CAL_PASS = 8,
			CAL_FAIL = 9,
			ALC_VERIFY_CAL_FAIL = 10,
			SELFTEST_PASS = 11,
			SELFTEST_FAIL = 12,
			START_IF_CAL = 13,
			PM_NO_RESPERR = 14,
			FC_NO_RESPERR = 15,
			CAL_OUTOF_RNGERR = 16,
			HW_CAL_PCT_DONE = 17,
			UNSETTLE_MEAS_FOUND = 18,
			UNKNOWN_CONFIG_MSG = 19,
			UNKNOWN_EXEC_MSG = 20,
			UNKNOWN_QUERY_MSG = 21,
			UNKNOWN_DATA_MSG = 22,
			DSP_DATA_OUT_ERR = 23,
			SDD_SUCCESS = 24,
			SDD_FAILURE = 25,
			ALC_MAX_ERR = 26,
			PWR_GAP_IN_ALC_CAL = 27,
			ALC_PWR_LVL_BAND_FAIL = 28,
			CAL_ABORT = 29,
			IF_CAL_PASS = 30,
			IF_CAL_FAIL = 31,
			IF_CAL_ABORT = 32,
			POWER_SENSOR_OUT_OF_RNG = 33,
			FINAL_SELFTEST_PASS = 34,
			FINAL_SELFTEST_FAIL = 35,
			TRIGGER_SELFTEST_ABORT = 36,
			PWRUP_SELFTEST_PCT_DONE = 37,
			PT_CAL_NOT_EXIST = 38,
			LO_LOWF_CAL_NOT_EXIST = 39,
			LO_HIGHF_CAL_NOT_EXIST = 40,
			ALC_OFFSET_CAL_NOT_EXIST = 41,
			ALC_CAL_STEP = 42,
			PC_SENDS_START_SWP_CH17 = 43,

			FLASH_MEM_SEGMENT_OVERFLOW = 44,

			//Messages related to the PMQ External Sources
			EXT_SRC_LCKERR = 45,
			EXT_SRC_NO_RESPERR = 46,
			EXT_SRC_RF_OFF_FAIL = 47,
			EXT_SRC_RF_ON_FAIL = 48,
			EXT_SRC_FREQLIST_FAIL = 49,
			EXT_SRC_FREQ_FAIL = 50,
			EXT_SRC_PWR_FAIL = 51,
			PROGRAM_EXT_SRC_FREQLIST = 52,

			//Messages related to the 10MHz Cal
			HWC_10MHZ_CAL_MAX_ERR = 53,
			CAL_NOT_EXIST = 54,
			FPC_CAL_MAX_ERR = 55,
			CAL_GOOD = 56,
			LO_LOWF_CAL_GOOD = 57,
			LO_HIGHF_CAL_GOOD = 58,
			CAL_NOT_EXIST_W_INFO = 59,
			CAL_GOOD_W_INFO = 60,
			MEAS_MAXP_BELOW_DFTP_AT_FREQ = 61,
			MEAS_MINP_ABOVE_DFTP_AT_FREQ = 62,
			MEAS_MINP_ABOVE_SPEC_AT_FREQ = 63,
			ALC_SLOPE_NOT_INCREASE = 64,
			ALC_VERIFY_NOT_ACCURATE_AT_FREQ = 65,
			LPC_CAL_MAX_ERR = 66,

			EXT_SRC_FAST_TRIG_LCKERR = 67,
			EXT_SRC_FAST_TRIG_NO_RESPONSE = 68,
			EXT_10MHZ_REF_CONNECTED = 69,
			POWER_BUTTON_PRESSED = 70,
			POWER_MONITOR_STATUS_CHANGE = 71,

			LAST_STATUS_TYPE = 72
		}

		public enum STOP_FUNCTION
		{
			DEFAULT_STOP = 0,
			POWERUP_STOP = 1,
			ABORT_CAL_STATE = 2,
			STOP_FOR_MEASURE_STATE = 3,
			STOP_FOR_CHANGE_10MHZ_DAC_STATE = 4,
			STOP_FOR_SAVE_10MHZ_DAC_STATE = 5,
			STOP_FOR_ABORT_10MHZ_DAC_STATE = 6,
			STOP_POWERUP_SELFTEST = 7,
			STOP_TRIGGER_SELFTEST = 8,
			ABORT_IF_CAL_STATE = 9,
			ABORT_TRIGGER_SELFTEST = 10,
			ABORT_TS_SRC_LVL_DAC_SWEEP = 11,
		}
		public enum SUB_STATUS_TYPE
		{
			NO_SUBSTAT = 0,
			ALC_VERIFY_FAIL_SSTAT = 1,
			LOCK_ERROR_SSTAT = 2,
			/// <summary>
			/// ALC_CAL_STEP here is 4. It is a separate value from STATUS_TYPE.ALC_CAL_STEP, which
			/// is 42.
			/// </summary>
			SELFTEST_SSTAT = 3,         //tells the SELFTEST_INFO switch how to interpret the struct
			ALC_CAL_STEP = 4,
			GENERAL_SSTAT = 5,
			MISC_SSTAT = 6, //arbitrary other things
		}

		/// <summary>
		/// Values of SWEEP_CONFIG.SweepDir (VnaEnum.SweepDirEnum).
		/// </summary>
		public enum SWEEP_DIR
		{
			DUAL_DIR_SWEEP = VnaApp.VnaEnum.SweepDirEnum.Both
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct SWEEP_CONFIG
		{
			public double StartFrequency;            //End User configuration, Start Freq in H
			public double StopFrequency;             //End User configuration, Stop Freq in H
			public UInt32 NumberOfPoints;            //End User configuration, Number of Points
			public UInt32 SamplesPerPoint;           //End User configuration, Average Factor
			public UInt32 SweepType;                 //Defines the Sweep Type
			public UInt32 HiResolutionEnable;        //End User configuration, non-0 enables high resolution (FRACN)
			public UInt32 DoIfCal;                   //Does an IF cal after source and receiver are locked
			public UInt32 IncdIFGainOverride;        //Do a new measurement if the gain settings have changed
			public UInt32 DitherEnable;              //Non equally spaced frequency list, 1 means enable, 0 means disable      
			public UInt32 DitherTableSize;           //Non equally spaced frequency list, the number discrete frequency points
			public UInt32 SweepFactoryFrequencies;   //Not implemented
			public UInt32 SweepDir;                  //Used to control whether the pmeas_struct indicates the linear sweep direction
													 //1 is forward, 2 is reverse
			public System.Collections.Generic.List<double> DiscreteFreqList;     //Non equally spaced frequency list, a list of frequency in H
			public UInt32 SweepCount;                //Used only for SP_ZERO meas to indicate whether the measurement belongs to FWD sweep(1)  or REV Sweep(2).
		}

		public enum SWEEP_DELAY_TYPE
		{
			DLY_BEFORE_START_SWEEP = 0,
			DLY_AFTER_PHASE_LOCK = 1,
			DLY_AFTER_LLOAD = 2,
			DLY_LEVEL_DIP = 3,
		}

		public enum SWEEP_NUM_TYPE
		{
			SWEEP_1 = 0,
			SWEEP_2 = 1,
			MAX_SWEEPS_PER_PORT = 2,
		}

		public enum SWEEP_TYPE
		{
			LINEAR_FREQ_SWEEP = 0,
			LOG_FREQ_SWEEP = 1,
			POWER_SWEEP = 2,
			MULTI_FREQ_GAIN_CMP = 3,
			LINEAR_SEGMENT_SWEEP_FREQ_BASED = 4,
			LINEAR_SEGMENT_SWEEP_POINT_BASED = 5,
		}

		public enum SYSCONFIG_UPDATE_EXTENT
		{
			Main_Board_and_Module_Board = 0,
			Main_Board_Only = 1,
			Module_Board_Only = 2,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct SYSTEM_MEAS_CONFIG
		{
			public TRIGGER_MODE TriggerMode;     /* Means of triggering the VNA measurments,
                                                               Internal Auto, Internal Manual, External, GPIB*/
			public TRIGGER_TYPE TriggerType;     /* Level of triggering, per sweep, point or channel. */
			public UInt32 GainRangingEn;            /* 1 or 0 to enable or disable Gain Ranging */
			public double LowSrcFreq;            /* Lowest Frequency External source can output */
			public double HighSrcFreq;           /* Highest Frequency External source can output */
			public double LowRcvrFreq;           /* Lowest Frequency External source can output */
			public double HighRcvrFreq;          /* Highest Frequency External source can output */
			public float Src_Reset_Pwr;            /* External source power outside acceptable range, MAX_GUARANTEE_POWER due to frequency */
			public float LowSysPwr;                /* Lowest power External source can output */
			public float HighSysPwr;               /* Highest power External source can output */
			public float MaxGuaranteePwr;          /* Guaranteed maximum power within a specified frequency range */
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public UInt32[] Ext_Src_addr;              /* Unique GPIB Addresses for up to four external sources. */
			public UInt32 Power_Meter_addr;         /* Unique GPIB Addresses for external power meter */
			public UInt32 Freq_Counter_addr;        /* Unique GPIB Addresses for external frequency counter */
			public UInt32 LockStatusEn;             /* 1 or 0 to enable or disable Lock Status */
			public UInt32 TriggerHandshakeEn;       /* 1 or 0 to enable or disable trigger handshake status */
			public UInt32 BlankFreq;                /* CW Frequency of the external source that is blanked. */
			public MODEL_TYPE System_Model;           /* The three models,MS464xx(series C) means 4x series,S332x means 32x,S337x means 37x */
													  //The following fields are used to support backward compatibility of A and B series model and current C series model
			public SYSTEM_OPTION_MASKS System_Option;          /* Any special system configurations */
			public UInt32 SpurCheckEn;              /* 1 or 0 to enable or disable Dirty Spur Checker during clean spur optimization */
			public UInt32 comm_ofst_en;             /* a flag to determine whether to support common offset for external analog and external source */
			public UInt32 auto_aaf;                 /* a flag to determine whether dsap will select proper IF bandwidth for ALCOOP, 1 means auto on, 0 means auto off */
			public UInt32 aaf_value;                /* Specify the IF band width that AAF should be. Only effect when auto_AAF is TRUE */
			public UInt32 auto_IF_AD_Freq;          /* a flag to determine whether IF_AD_Freq_Type is consider by driver. When auto_IF_AD_Freq = TRUE, 
													 * the driver will decide the IF_AD_Freq_Type; when auto_IF_AD_Freq = FALSE, the driver will use the
													 * IF_AD_Freq_Type as configured by user */
			public IF_AD_FREQ_TYPE IF_AD_Freq_Type;       // Do not use the auto_IF_AD_Freq to force the IF_AD_Freq_Type
			public UInt32 auto_IF_meas_mux_input;   /* a flag to determine whether IF_meas_mux_input is consider by driver. 
													 * When auto_IF_meas_mux_input = TRUE, the driver will decide the IF_meas_mux_input;
													 * when auto_IF_meas_mux_input = FALSE, the driver will use the IF_meas_mux_input 
													 * as configured by user. */
			public IF_MEAS_BAND_TYPE IF_meas_mux_input;   // Do not use the auto_IF_meas_mux_input to force the IF_meas_mux_input
			public UInt32 IF_Meas_Path_en;          // flag for if meas path amp enable or disable, 1 is enable, 0 is disable
			public UInt32 IF_Amp_Low_Gain;          // setting the if meas path amp gain low, 1 is low gain, 0 is high gain
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
			public float[] Ext_Src_Pwr;                // Source configured power for external sources
			public UInt32 Lvl_Status_En;            // a flag for Level status enabled or disabled.
			public EXT_TRIG_EDGE_TYPE Ext_Trig_Edge;       // Type of the external trigger edge 
			public float Trig_Delay;                   // Trigger delay in second.
			public UInt32 IFBW_Enhance_En;          // a flag to determine whether enable adc enhancer for time domain or not
		} // end of SYSTEM_MEAS_CONFIG

		/// <summary>
		/// Option values are bits and may be combined. OPTION_51_61_62 is 0x10 | 0x20 | 0x40 =
		/// 0x70.
		/// </summary>
		public enum SYSTEM_OPTION_MASKS
		{
			NO_OPTIONS = 0x00,
			RACK_MOUNT_001 = 0x00000001,        /* Rack mount hardware */
			TIME_DOMAIN_002 = 0x00000002,       /* Time domain enable */
			ADDITIONAL_SATA_004 = 0x00000004,   /* Additional SATA Source */
			RECEIVER_OFFSET_007 = 0x00000008,   /* Receiver offset is enabled */
			DIRECT_ACCESS_LOOPS_051 = 0x00000010,   /* Direct access option 51 enabled */
			ACTIVE_MEASUREMENT_SUITE_061 = 0x00000020,  /* Suite 061 */
			ACTIVE_MEASUREMENT_SUITE_062 = 0x00000040,  /* Suite 062 */
			OPTION_51_61_62 = ACTIVE_MEASUREMENT_SUITE_061 | ACTIVE_MEASUREMENT_SUITE_062 | DIRECT_ACCESS_LOOPS_051,
			LOW_END_FREQ_EXTENSION_070 = 0x00000080,    /* Low end frequency extension */
			K_CONNECTOR_MALE = 0x00001000,      /* Male 2.92 mm */
			K_CONNECTOR_FEMALE = 0x00002000,        /* Female 2.92 mm */
			V_CONNECTOR_MALE = 0x4000,      /* Male 1.85 mm */
			V_CONNECTOR_FEMALE = 0x8000,        /* Female 1.85 mm */
			EXTENDED_POWER_RANGE_008 = 0x00000100,    /* Extended power range option */
			REAL_TIME_MODE_009 = 0x00000200,    /* Real-time mode */
			LOW_END_FREQ_EXTENSION_005 = 0x00000400,    /* Low end frequency extension, 10 MHz  */
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct SystemConfigFields
		{
			public string ModelNumber;
			public UInt32 ExternalSerialNumber;
			public UInt32 InternalSerialNumber;
			public UInt32 NumberOfPowerOns;
			public string BoardID;
			public UInt32 HoursOfOperation;
			public UInt64[] OptionsInstalled;
			public string KeypadBoardID;
			public string KeypadMControllerVersion;
			public string OptionBoardID;
			public UInt32 OptionBoardSerialNumber;
			public string CPLVersion;
		}

		/// <summary>
		/// Two enum fields of 4 bytes each, 8 bytes in all.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TBS_ALC_CONFIG
		{
			public PORT_NUM_TYPE port_num;     // The port which will be changed
			public ALC_FIXED_GAIN_TYPE fix_gain_mode; // enable/disable fixed gain mode
		}
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TBS_DAC_NUMBER_LIST
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_NUM_POINTS)]
			public UInt32[] dac_num;
		}

		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct TBS_FREQ_TABLE
		{
			public double Src_ofst_freq;               // Source offset frequency in Hz
			public double Src_lower_bound_freq;        // Source lower bound synth frequency Hz
			public double Src_upper_bound_freq;        // Source upper bound synth frequency Hz
			public double Lo_ofst_freq;                // LO offset frequency in Hz
			public double Lo_lower_bound_freq;         // LO lower bound synth frequency Hz
			public double Lo_upper_bound_freq;         // LO upper bound synth frequency Hz
			public double Het_osc_Lo_freq;             // LO HET osc frequency in Hz
			public double Het_osc_Src_freq;            // Source Het osc frequency in Hz
			public double Src_DDS_freq;                // Source DDS ref frequency in Hz
			public double Lo_DDS_freq;                 // LO DDS ref frequency in Hz
			public UInt32 Src_level_dac_p1;                // Source Level DAC at 33 dBm
			public UInt32 Src_level_dac_p2;                // Souce Level DAC at -47 dBm
			public UInt32 Lo_level_dac;                    // LO level DAC
			public UInt32 Src_shaper_dac_p1;               // 1st source shaper DAC
			public UInt32 Src_shaper_dac_p2;               // 2nd source shaper DAC
			public UInt32 src_clamp_dac_p1;                // 1st source clamp DAC
			public UInt32 src_clamp_dac_p2;                // 2nd source clamp DAC
			public UInt32 Src_pretune_dac;                 // source DAC setting
			public UInt32 Lo_pretune_dac;                  // LO DAC setting
			public UInt32 Lo_VCO_Band_en;              // LO VCO band bit-bang
			public UInt32 Src_VCO_Band_en;             // Source  VCO band bit-bang
			public UInt32 ALC_bandwidth_en2;           // ALC bandwidth bit-bang
			public UInt32 Lo_switch_filter_control_en; // LO switch control bit-bang
			public UInt32 Lo_high_band_en;             // LO high band bit-bang
			public UInt32 Src_high_band_en;            // Source high band bit-bang
			public UInt32 Het2_Osc_en;                 // Second Het osc bit-bang
			public UInt32 Shaper_Gain_en;              // Source shaper gain bit-bang
			public UInt32 Low_band_ALC_en;             // ALC bandwidth G band bit-bang
			public UInt32 High_band_ALC_en;            // ALC bandwidth F band bit-bang
			public UInt32 ALC_bandwidth_en;            // ALC bandwidth bit-bang
			public UInt32 SQM_ALC_en;                  // SQM ALC bit-bang
			public UInt32 Het1_Osc_en;                 // First Het osc bit-bang
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TBS_INIT_FREQ_TABLE
		{
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
			public UInt32[] FreqTable0;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public UInt32[] FreqTable1;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
			public UInt32[] FreqTable2;

			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
			public UInt32[] VcxoTable0;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
			public UInt32[] VcxoTable1;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
			public UInt32[] VcxoTable2;
			[MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
			public UInt32[] VcxoTable3;
		}

		public enum TBS_MODE
		{
			TBS_DFLT_MODE = 0,
			TBS_SRC1_BD_REV = 1,
			TBS_DDS1_REF_V = 2,
			TBS_SRC1_M_V_HB = 3,
			TBS_SRC1_M_V_FREQ_SWP = 4,
			TBS_SRC1_O_V_HB = 5,
			TBS_SRC1_O_V_FREQ_SWP = 6,
			TBS_SRC1_H_V_HB = 7,
			TBS_LO1_M_V_HB = 8,
			TBS_LO1_M_V_FREQ_SWP = 9,
			TBS_LO1_O_V_HB = 10,
			TBS_LO1_O_V_FREQ_SWP = 11,
			TBS_LO1_H_V_HB = 12,
			TBS_ALC1_LVL_AMP_V_FREQ_SWP = 13,
			TBS_ALC1_LOG_AMP_V_FREQ_SWP = 14,
			TBS_ALC1_PWR_LVL_DAC_V_FREQ_SWP = 15,
			TBS_ALC1_MOD_DR_V_FREQ_SWP = 16,
			TBS_SRC1_PT_DAC_V_FREQ_SWP = 17,
			TBS_LO1_PT_DAC_V_FREQ_SWP = 18,
			TBS_LO1_PWR_FLAT_DAC_V_FREQ_SWP = 19,
			TBS_ALC1_LVL_AMP_V_PWR_DAC_SWP = 20,
			TBS_ALC1_LOG_AM_V_PWR_DAC_SWP = 21,
			TBS_ALC1_PWR_LVL_DAC_V_PWR_DAC_SWP = 22,
			TBS_ALC1_MOD_DR_V_PWR_DAC_SWP = 23,
			TBS_LO1_PWR_FLAT_DAC_V_PWR_DAC_SWP = 24,
			TBS_IF1_10MHZ_INT_BAD = 25,
			TBS_IF1_TEMP_SENSOR = 26,
			TBS_IF1_POS_5V = 27,
			TBS_IF1_POS_12V = 28,
			TBS_IF1_POS_3PT3V = 29,
			TBS_IF1_NEG_5V = 30,
			TBS_IF1_BD_REV = 31,
			TBS_IF1_AMON_IN = 32,
			TBS_RF_BD_REV = 33,
			TBS_RF_NEG_13PT3V = 34,
			TBS_RF_POS_5V = 35,
			TBS_RF_NEG_10V = 36,
			TBS_RF_NEG_5V = 37,
			TBS_RF_POS_3PT3V = 38,
			TBS_RF_POS_10V = 39,
			TBS_RF_POS_LOG_OUT = 40,
			TBS_ALC1_SRC_LVL_DAC_SWP = 41,
			TBS_ALC1_VERIFY = 42,
			TBS_LAST_ENTRY = 43,
		}
		public enum TBS_READ_LATCH_ADDR_TYPE
		{
			A31_BS1_ADDR = 0,
			A1_BS1_IMAGE_ADDR = 1,
			A2_BS1_IMAGE_ADDR = 2,
			A3_BS1_IMAGE_ADDR = 3,
			A4_BS1_IMAGE_ADDR = 4,
			A6_BS1_IMAGE_ADDR = 5,
			A7_BS1_IMAGE_ADDR = 6,
			A16_BS1_IMAGE_ADDR = 7,
			A26_BS1_IMAGE_ADDR = 8,
		}

		/// <summary>
		/// Each write address is twice the latch number: A1 is 2 and A30 is 60. Read addresses are
		/// numbered separately, starting from 0.
		/// </summary>
		public enum TBS_WRITE_LATCH_ADDR_TYPE
		{
			A1_BS1_ADDR = 2,
			A2_BS1_ADDR = 4,
			A3_BS1_ADDR = 6,
			A4_BS1_ADDR = 8,
			A5_BS1_ADDR = 10,
			A6_BS1_ADDR = 12,
			A7_BS1_ADDR = 14,
			A8_BS1_ADDR = 16,
			A9_BS1_ADDR = 18,
			A11_BS1_ADDR = 22,
			A12_BS1_ADDR = 24,
			A13_BS1_ADDR = 26,
			A14_BS1_ADDR = 28,
			A15_BS1_ADDR = 30,
			A16_BS1_ADDR = 32,
			A17_BS1_ADDR = 34,
			A18_BS1_ADDR = 36,
			A19_BS1_ADDR = 38,
			A20_BS1_ADDR = 40,
			A21_BS1_ADDR = 42,
			A22_BS1_ADDR = 44,
			A23_BS1_ADDR = 46,
			A24_BS1_ADDR = 48,
			A25_BS1_ADDR = 50,
			A26_BS1_ADDR = 52,
			A27_BS1_ADDR = 54,
			A28_BS1_ADDR = 56,
			A29_BS1_ADDR = 58,
			A30_BS1_ADDR = 60,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TDGateParams
		{
			public UInt32 FreqTimeGateOn;	// turns the short mode on for Freq time gate
			public UInt32 TDGateOn;         // indicates if a time domain gate has been specified
			public UInt32 GateType;         // bandpass or notch time domain gate specifications
			public UInt32 GateNotch;        // notch time domain gate in notch mode
			public double GateStartTime;   // start time of the gate
			public double GateStopTime;     // stop time of the gate
			public double GateStartDist;     // start distance of the gate
			public double GateStopDist;     // stop distance of the gate
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TDLowpassParams
		{
			public UInt32 LowpassMode;      // lowpass mode on or off
			public UInt32 LowpassRespType;  // step or impulse response type required
			public UInt32 LowpassDCTermType;// with or without the DC termination type (applies to step mode only)
			public double PortRefDelayLength;// the port reference delay length (missed connection), in meters
		}

		/// <summary>
		/// Six 4-byte fields, 24 bytes. It is embedded in every calibration record, so its size
		/// shifts the fields that follow it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TIME_STAMP_STRUCT
		{
			public UInt32 Year;   //Year the calibration was done
			public UInt32 Date;   //Date the calibration was done
			public UInt32 Month;  //Month the calibration was done
			public UInt32 Hour;   //Hour the calibration was done
			public UInt32 Minute; //Minute the calibration was done
			public UInt32 Second; //Second the calibration was done
		}
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TRACE_HEAD
		{
			public PORT_NUM_TYPE Refchannel;                      //  port number of the traces associated with this trace head
			public UInt32 TraceStartIndex;                //  starting trace data index for this sweep.
			public UInt32 TraceStopIndex;                 //  last trace data index for this sweep.
			public UInt32 SweepCount;                     //  The sweep index. ranging from 0 to amount of sweep-1
			public UInt32 Synchronize_Display;            //  Determines whether the display should redraw all the sweeps in the trace message,
														  //  or only the completed ones.
			public float SweepTime;                       //  Sweep freq resolution.
			public MEAS_PARAM MeasTranslationParam;       //  Measurement translation parameter. one of MEAS_NONE, A1B1B2, etc....
			public DC_TYPE DC_Param;                      //  DC parameter state
			public UInt32 PwrSwp_FreqIdx;                 //  Specific Frequency Index
			public Int32 spare1;                       //  For Future Use
			public Int32 spare2;                       //  For Future Use 
			/// <summary>
			/// The private spare still takes 4 bytes in the layout. Removing it would shorten the
			/// record.
			/// </summary>
			private Int32 spare3;                          //private spare member, for internal use
		}

		// PER_POINT -------
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TRACE_PER_POINT
		{
			public CMPLX a1;              // A1(Un-normalized)
			public CMPLX a2;              // A2(Un-normalized)
			public CMPLX b1;              // B1(Un-normalized)
			public CMPLX b2;              // B2(Un-normalized)
			public float pm;                    // analog in power level
			public float dc2;                   // dc2 power level 
			public UInt16 measurementDirection;       // measurement direction, whether this is a forward or reverse sweep
													  //Bit[0] 0 -> Forward, 1 -> Reverse;
			public UInt16 gainSettingBitmap;          // gain setting used for IFCal, each bit represents a different 
													  // gain setting of the IF section.
													  // Bitmap:
													  //  [0]: amp gain setting:        0 = high gain(default); 1 = low gain
													  //  [1]: main gain setting:       0 = normal(default); 1 = sensitive
													  //  [2]: interracial gain setting: 0 = gain after muxing(default); 
													  //                                 1 = gain before muxing
													  //  [3]: auto/normal setting:     0 = auto(default); 1 = normal
		}

		public enum TRIGGER_MODE
		{
			INT_TRIG_AUTO = 0,
			INT_TRIG_MANUAL = 1,
			EXT_TRIG = 2,
			GPIB_TRIG = 3,
		}

		public enum TRIGGER_TYPE
		{
			TRIG_PER_POINT = 0,
			TRIG_PER_SWEEP = 1,
			TRIG_PER_CHAN = 2,
			TRIG_ALL_CHAN = 3,
		}

		public enum TTL_LEVEL
		{
			HIGH_TTL = 0,
			LOW_TTL = 1,
			HIGH_PULSE_TTL = 2,
			LOW_PULSE_TTL = 3,
		}

		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		public struct TimeDomainParams
		{
			public UInt64 StartFreq;		// sweep start frequency
			public UInt64 StopFreq;		// sweep stop frequency
			public UInt32 NumPoints;		// number of points in sweep
			public double FreqStep;	       // frequency step size
			public double StartTime;       // starting time for the time domain response
			public double StopTime;        // stopping time for the time domain response
			public double StartDist;        // starting distance for the time domain response
			public double StopDist;        // stopping time for the time domain response
			public UInt32 LineMediaType;	// transmission line media type
			public double PropVelOrCutOffFreq; // Velocity of propagation or cut-off frequency
			public double CableLoss;	// Cable loss specified in dB/m
			public UInt32 TDReflParamTimePathCalculation; // method of time path calculation for reflections
			public UInt32 WindowType;	// window type to be used in transform
			public UInt32 PhasorImpulse;    // Phasor impulse selection: ON 1, OFF 0, use default 2
		}
		/// <summary>
		/// Six 16-bit fields, 12 bytes. It does not share a layout with TIME_STAMP_STRUCT and
		/// cannot replace it.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 4)]
		public struct TimeStampStruct
		{
			public UInt16 Year;
			public UInt16 Month;
			public UInt16 Day;
			public UInt16 Hour;
			public UInt16 Minute;
			public UInt16 Second;
		}

		/// <summary>
		/// The byte base type makes this enum 1 byte wide wherever it is stored.
		/// </summary>
		public enum UFNDriverEnum : byte
		{
			Ufn_Tmc = 0x01,
			Serial_Class = 0x02,
			USBSER_Class = 0x03,
			NONE = 0x04,
			UFN_DRIVER_TYPE_UFN_TMC = Ufn_Tmc,
			UFN_DRIVER_TYPE_SERIAL_EXPOSED = Serial_Class,
			UFN_DRIVER_TYPE_USB_MODEM = USBSER_Class,
			UFN_DRIVER_TYPE_NONE = NONE,
			VNAMANAGEDDRIVEROFF = NONE
		};

		public enum UNHOLD_FUNCTION
		{
			CONTINUOUS_SWEEP_PER_DISP_CHAN = 0,
			RESTART_SWEEP_PER_DISP_CHAN = 1,
			CONTINUOUS_SWEEP_ALL_DISP_CHAN = 2,
			RESTART_SWEEP_ALL_DISP_CHAN = 3,
		}
		#endregion // DSP Types
	}
}
