/*
 * Groups application-level enumerations for the instrument code as nested types of one class that
 * derives from the Core MTEnum, alongside one static string array. The class has no instance
 * state, so callers use the nested enums and the static array directly. Many enums carry sentinel
 * members named First…, Last… or Max…, whose values serve as loop bounds or counts. Some of these
 * sentinels are inclusive and some are one past the end. A few enums use power-of-two values that
 * combine with | into masks.
 */
using System;
using ZENDARO.SysServices;
using System.Drawing;

namespace ZENDARO.VnaApp
{
	/// <summary>
	/// App-level MT enums. ApplicationEnum, PortNumberEnum, ChannelEnum and
	/// ChannelSubChannelLayoutEnum are inherited from Core.MTEnum, so both names give one type.
	/// </summary>
	public class MTEnum : ZENDARO.Core.MTEnum
	{
		/// <summary>
		/// Empty constructor. Every member is a nested enum or the static GraphTypeString array, so
		/// an instance holds nothing.
		/// </summary>
		public MTEnum()
		{
		}

		/// <summary>
		/// The strings match the names of the GraphTypeEnum members ReturnLoss, CableLoss and Swr,
		/// whose values are 1 to 3. The array indices run 0 to 2, so an enum value maps to index
		/// value minus one: ReturnLoss (1) is at index 0.
		/// </summary>
		public static string[] GraphTypeString = new string[] {	"ReturnLoss", 
																			"CableLoss", 
																			"Swr"
																		};
		/// <summary>
		/// Standard is 0, so a default-initialized AppConfigType is Standard, not None.
		/// </summary>
		public enum AppConfigType
		{
			Standard,
			None
		}

		/// <summary>
		/// Valid sits at 12, not 0, so a zero or default value reads as InvalidFile. A success
		/// check must compare against Valid explicitly.
		/// </summary>
		public enum CalFilesErrorEnum
		{
			InvalidFile,			//The contents of the file are in an invalid format
			NoCalExist,				//Specific calibration does not exist
			IncompatibleFile,		//The file type is not compatible
			IncompatibleNumPoints,	//Number of frequency points does not match
			IncompatibleCalType,	//Application type is incompatible
			IncompatibleFreq,		//Frequency does not match
			IncompatibleRecvrType,	//Receiver type is incompatible.
			PointsExceedMax,		//Frequency Points setting exceed 5000
			PointsLessThanMin,		//Frequency Points setting less than 3
			BadState,
			InvalidCalType,			//Invalid Cal Tyoe
			ReceiverConfigNotAvailable, //Disabled because receiver config not available
			Valid,
			InvalidPortSelection	//Invalid Port SElection
		}

		public enum CalKitColor
		{
			Red,
			Blue,
			Green,
			Silver,
			Orange,
			NA
		}

		/// <summary>
		/// These values are fixed numbers, not positions. StdType uses the same names with other
		/// values (Short1 0, Open 1, Load 2), so casting between the two enums through int does not
		/// keep the meaning.
		/// </summary>
		public enum CalMeasurementType
		{
			Open = 1,
			Short1 = 2,
			Load = 5,
			Regular = 25
		};

		public enum CalMethod
		{
			SOLT = 1
		}

		public enum CalNum
		{
			CalA
		}

		public enum CalPort
		{
			Port1,
			/// <summary>
			/// Alias of Port1 (0). A loop from Port1 up to LastSinglePort inclusive visits exactly
			/// one port.
			/// </summary>
			LastSinglePort = Port1
		}

		public enum CalStandardModel
		{
			Open,
			Short,
			Load
		}

		/// <summary>
		/// CalPass is 0, so an uninitialized CalStatus field reads as CalPass.
		/// </summary>
		public enum CalStatus
		{
			CalPass,
			CalFail,
			CalAbort,
			CalNotExist,
			CalGood
		}

		public enum CalType
		{
			FullOnePort = 8
		}

		public enum CalTypeSubSet
		{
			None,
			Response
		}

		/// <summary>
		/// Members can be ORed into one int mask: for example, Ch1 | Ch3 = 5 and Ch1 | System = 17.
		/// The enum has no FlagsAttribute, so ToString on such a mix yields the number rather than
		/// member names.
		/// </summary>
		public enum ChannelBitEnum
		{
			/// <summary>
			/// For Ch1 to Ch4 each bit is 1 &lt;&lt; (int)ChannelEnum value. System is 1 &lt;&lt; 4
			/// = 16 here, while ChannelEnum.System is 2.
			/// </summary>
			Ch1 = 1 << 0,
			Ch2 = 1 << 1,
			Ch3 = 1 << 2,
			Ch4 = 1 << 3,
			System = 1 << 4
		}

		public enum ChannelStateEnum
		{
			RFCalState,
			AbortCalState,
			MeasureState,
			TroubleShootingState,
			CalState
		}

		public enum ConnectorSex
		{
			/// <summary>
			/// Female is 1, Male follows at 2 and None is 0, so an unset ConnectorSex reads as
			/// None.
			/// </summary>
			Female = 1,
			Male,
			None = 0
		}

		public enum DisplayInfoType
		{
			Error,
			Warning,
			Info
		}

		public enum DspStatusType
		{
			UNKNOWN_ERR,
			LOCK_FAIL_ERROR,
			BREAK_LOCK_ERROR,
			GAIN_RANGING_ERROR,
			TIME_OUT_ERR,
			EXT_TRIG_TOO_FAST,
			EXT_10MHZ_CHNG,
			NO_EXT_TRIG,
			CAL_PASS,
			CAL_FAIL,
			ALC_VERIFY_CAL_FAIL,
			SELFTEST_PASS,
			SELFTEST_FAIL,
			START_IF_CAL,
			PM_NO_RESPERR,				// power meter no response
			FC_NO_RESPERR,				// frequency counter no response
			CAL_OUTOF_RNGERR,
			HW_CAL_PCT_DONE,
			UNSETTLE_MEAS_FOUND,
			UNKNOWN_CONFIG_MSG,
			UNKNOWN_EXEC_MSG,
			UNKNOWN_QUERY_MSG,
			UNKNOWN_DATA_MSG,
			DSP_DATA_OUT_ERR,
			SDD_SUCCESS,
			SDD_FAILURE,
			ALC_MAX_ERR,
			PWR_GAP_IN_ALC_CAL,
			ALC_PWR_LVL_BAND_FAIL,
			CAL_ABORT,
			IF_CAL_PASS,
			IF_CAL_FAIL,
			IF_CAL_ABORT,
			POWER_SENSOR_OUT_OF_RNG,
			FINAL_SELFTEST_PASS,
			FINAL_SELFTEST_FAIL,
			TRIGGER_SELFTEST_ABORT,
			PWRUP_SELFTEST_PCT_DONE,
			PT_CAL_NOT_EXIST,
			LO_LOWF_CAL_NOT_EXIST,
			LO_HIGHF_CAL_NOT_EXIST,
			ALC_OFFSET_CAL_NOT_EXIST,
			ALC_CAL_STEP,
			PC_SENDS_START_SWP_CH17,
			FLASH_MEM_SEGMENT_OVERFLOW,
			EXT_SRC_LCKERR,
			EXT_SRC_NO_RESPERR,			// external source no response
			EXT_SRC_RF_OFF_FAIL,
			EXT_SRC_RF_ON_FAIL,
			EXT_SRC_FREQLIST_FAIL,
			EXT_SRC_FREQ_FAIL,
			EXT_SRC_PWR_FAIL,
			PROGRAM_EXT_SRC_FREQLIST,
			HWC_10MHZ_CAL_MAX_ERR,
			CAL_NOT_EXIST,
			FPC_CAL_MAX_ERR,
			CAL_GOOD,
			LO_LOWF_CAL_GOOD,
			LO_HIGHF_CAL_GOOD,
			CAL_NOT_EXIST_W_INFO,
			CAL_GOOD_W_INFO,
			MEAS_MAXP_BELOW_DFTP_AT_FREQ,
			MEAS_MINP_ABOVE_DFTP_AT_FREQ,
			MEAS_MINP_ABOVE_SPEC_AT_FREQ,
			ALC_SLOPE_NOT_INCREASE,
			ALC_VERIFY_NOT_ACCURATE_AT_FREQ,
			LPC_CAL_MAX_ERR,
			EXT_SRC_FAST_TRIG_LCKERR,
			EXT_SRC_FAST_TRIG_NO_RESPONSE,
			EXT_10MHZ_REF_CONNECTED,
			MP_NO_RESPERR,				// modular power meter no response
			MP_SET_SWITCH_FAIL,			// modular power meter set switch fail
			SWEEP_TIME_UPDATE,
			/// <summary>
			/// LAST_STATUS_TYPE is 73, the number of status values declared before it, and can
			/// serve as an array size or loop bound.
			/// </summary>
			LAST_STATUS_TYPE
		}

		public enum ErrorModelType
		{
			S11 = 1
		}

		/// <summary>
		/// One-port terms run ED1 (0) to ET11 (2), giving three terms. MaxOnePortErrorTerms (3) is
		/// reused as ET21, so the two-port terms continue from 3 without a gap.
		/// </summary>
		public enum ErrorTerms
		{
			ED1,
			FirstErrorTerms = ED1,
			EP1S,
			ET11,
			LastOnePortTerm = ET11,
			MaxOnePortErrorTerms,

			ET21 = MaxOnePortErrorTerms,
			EP2L,
			EX21,
			ED2,
			EP2S,
			ET22,
			ET12,
			EP1L,
			EX12,
			LastTwoPortTerms = EX12,
			/// <summary>
			/// MaxTwoPortErrorTerms is 12, one past EX12 (11), and so equals the total count of
			/// one-port and two-port terms.
			/// </summary>
			MaxTwoPortErrorTerms
		}

		public enum FinalDataEnum
		{
			Real,
			Imag,
			ConjugateSquare,
			LastItem
		}

		public enum FlexCalMethodEnum
		{
			FullTermCals,
			ReflectionOnly,
			CustomizeCal
		}

		public enum FreqCounterError
		{
			FreqCounterNotResponding
		}

		public enum GraphDither
		{
			SEND_NONE = 0,  // all display on
			SEND_FIRST = 1, // off
			SEND_SECOND = 2,// off to on
			/// <summary>
			/// SEND_ALL is 1 | 2 = 3, the combination of both single flags.
			/// </summary>
			SEND_ALL = SEND_FIRST | SEND_SECOND  // off
		}

		public enum GraphTypeEnum
		{
			LogMag,
			InitialGraphType = LogMag,
			ReturnLoss,
			CableLoss,
			Swr,
			DTFReturnLoss,
			DTFSwr,
			/// <summary>
			/// LastGraphType is 6, one past DTFSwr (5). A loop from InitialGraphType (0) while
			/// below LastGraphType visits all six graph types.
			/// </summary>
			LastGraphType
		}

		public enum GraphTypeGroup
		{
			Rectilinear
		}

		public enum HardwareCalEnum
		{
			IFCal,
			TenMhzCal,
			AllCal,
			SelfTest
		}

		public enum HardwareModuleTypeEnum
		{
			Src1Mod,
			InitialMod = Src1Mod,
			IF1Mod,
			RFMod,
			DSPMod,
			/// <summary>
			/// LastMod is 4, one past DSPMod, and counts the modules starting from InitialMod (0).
			/// </summary>
			LastMod
		}

		public enum HoldFunctionEnum
		{
			Continuous,
			SingleSweepAndHold
		}

		public enum HoldStateEnum
		{
			Run,
			Hold
		}

		public enum IFCalType
		{
			Trigger,
			Automatic
		}

		public enum InstrumentEnum
		{
			Sonic = 0
		}

		public enum IntraTraceDataUsageTypeEnum
		{
			/// <summary>
			/// Values 1 and 2 are separate bits, so both usages combine as Data | DataMemMath = 3.
			/// </summary>
			Data = 1 << 0,
			DataMemMath = 1 << 1
		}

		public enum LOCalModuleType
		{
			VectorStar,
			ModularBB
		}

		public enum LimitOperationType
		{
			Rectilinear
		}

		public enum LimitTestType
		{
			None,
			Upper,
			Lower
		}

		// Can be one of these line types:
		public enum LineType
		{
			Coaxial = 1,//   : Coaxial         : _MTLineTypeCoaxial
		}

		public enum LoadType
		{
			BroadBandFixedLoad  //  : BBFixedLoad     : _MTLoadTypeBBFixedLoad
		}

		public enum MTMeasParam
		{
			MEASTRL_MEAS_NONE,		// = 0x00
			MEASTRL_MEAS_A1B1,      //= 0x01,
			MEASTRL_MEAS_A1B2,      //= 0x02,
			MEASTRL_MEAS_A2B1,
			MEASTRL_MEAS_A2B2,
			/// <summary>
			/// MEASTRL_MAX_COUNT is 5 and counts the five members from MEASTRL_MEAS_NONE through
			/// MEASTRL_MEAS_A2B2.
			/// </summary>
			MEASTRL_MAX_COUNT,
			MEASURE_ALL_PARAMS,		//6
		}

		public enum MarkerEnum
		{
			Mkr1,
			Mkr2,
			Mkr3,
			Mkr4,
			Mkr5,
			Mkr6,
			Mkr7,
			Mkr8,
			Mkr9,
			Mkr10,
			Mkr11,
			Mkr12,
			/// <summary>
			/// Mkr0 is declared last and so has value 12, after Mkr1 (0) through Mkr12 (11). For
			/// Mkr1 to Mkr12, the marker number is the enum value plus one.
			/// </summary>
			Mkr0,
		};

		public enum MarkerReadoutFormat
		{
			None,
			Trace,
			Sreen,
			Table
		}

		public enum MarkerReadoutStyle
		{
			SameAsGraphType,
			LogMag,
			LogMagDivTwo,
			SWR
		}

		public enum MarkerSearchType
		{
			Max,
			Min,
			MaxMin
		}

		public enum MarkerTypeEnum
		{
			Frequency,
			/// <summary>
			/// Time is pinned to 2, so the value 1 names no member and Distance becomes 3.
			/// </summary>
			Time = 2,
			Distance
		}

		public enum MathOperationEnum
		{
			/// <summary>
			/// Numbering starts at 1, so 0 names no operation and a default MathOperationEnum
			/// matches none of the members.
			/// </summary>
			Add = 1,
			Subtract,
			Multiply,
			Divide
		}

		public enum MeasureSweep
		{
			Sweep1,
			Sweep2,
			Sweep3,
			/// <summary>
			/// Sweep1_2 aliases Sweep3 (2). The members after it keep counting from Sweep3, so
			/// Sweep4 is 3, Sweep16 is 15 and SweepNone is 16.
			/// </summary>
			Sweep1_2 = Sweep3,
			Sweep4,
			Sweep5,
			Sweep6,
			Sweep7,
			Sweep8,
			Sweep9,
			Sweep10,
			Sweep11,
			Sweep12,
			Sweep13,
			Sweep14,
			Sweep15,
			Sweep16,
			SweepNone
		}

		public enum Model
		{
			MS4642A,
			MS4644A,
			MS4647A,
			MS4645A,
			DEFAULT
		}

		public enum ModuleType
		{
			VectorStar,
			ModularBB
		}

		public enum NumberOfSubCals
		{
			One
		}

		/// <summary>
		/// A1, FirstRefChan and LastRefChan all equal 1, so they compare equal to each other. The
		/// value 1 can print as any of those names. With the ushort base, every combination fits in
		/// 16 bits.
		/// </summary>
		[FlagsAttribute]
		public enum ParamDefEnum : ushort
		{
			Clear = 0,
			A1 = 1,
			FirstRefChan = A1,
			A2 = 2,
			LastRefChan = 1,
			FirstTestChan = 4,
			B1 = 8,
			B2 = 16,
			LastTestChan = 32,
			One = 64,
			/// <summary>
			/// None is One | A1 = 64 | 1 = 65, a combined value rather than 0. Clear is the zero
			/// value.
			/// </summary>
			None = One | A1
		}

		public enum PowerMeterChannel
		{
			ChannelA,
			ChannelB
		}

		public enum PowerMeterError
		{
			PowerMeterNotResponding,
			PowerSensorOutOfRange
		}

		public enum PowerMeterTypeEnum
		{
			RendalorOneSensor,
			RendalorTwoSensors,
			OtherPowerMeter,
			NoMeter
		}

		public enum PowerOnSetupEnum
		{
			Default,
			LastSetup,
			UserSavedSetup
		}

		public enum PresetSetupEnum
		{
			Default,
			UserSavedSetup,
			Default0
		}

		public enum PresetStateEnum
		{
			Starting,
			InProcess,
			Completed
		}

		public enum PrintoutType
		{
			PassFail,
			PassFailValue,
			PassFailValueSpec
		}

		public enum QueryStatus
		{
			Success,
			Fail,
			NoResponse
		}

		public enum RFCalApplyStatusEnum
		{
			UnCorrected,
			Corrected
		}

		public enum RFCalibrationType
		{
			CalReflection
		}

		public enum RangeType
		{
			Start,
			Stop
		}

		public enum RecallType
		{
			Single,
			All
		};

		public enum RecipOrthoTableEnum
		{
			AYBY_XDriving,
			FirstItem = AYBY_XDriving,
			SXX,
			/// <summary>
			/// LastItem is SXX + 1 = 2, one past the last real member, so it acts as a count (two
			/// entries). In SparamBufferEnum and TraceDataBuffEnum, LastItem is instead the last
			/// real member.
			/// </summary>
			LastItem = SXX + 1
		}

		/// <summary>
		/// Numbering starts at 1 with no zero member, so a default-initialized RemoteLanguageSel
		/// (0) is not any named language.
		/// </summary>
		public enum RemoteLanguageSel
		{
			Native = 1,
			Lightning = 2,
			HP8510 = 3
		}

		public enum ResponseCalType
		{
			Open = 1,
			Short = 2,
			None = 0
		}

		public enum ResponseEnum
		{
			UserDefined,
			/// <summary>
			/// UserDefined is 0, and S11 through S22 take the values 1 to 4. Firstsparam and
			/// LastOnePortSparam are both 1, while LastTwoPortSparam and Lastsparam are both 4. A
			/// loop from Firstsparam to Lastsparam inclusive therefore visits four S-parameters,
			/// and UserDefined is excluded.
			/// </summary>
			S11 = 1,
			Firstsparam = S11,
			LastOnePortSparam = S11,

			S12 = 2,
			S21 = 3,
			S22 = 4,
			LastTwoPortSparam = S22,

			Lastsparam = S22
		}

		public enum S1PPortEnum
		{
			Port1
		};

		public enum SelfTestNameEnum
		{
			Src1BoardIdRev,
			Src1MainPLLLowBndLocked,
			Src1MainPLLHighBndLocked,
			Src1OffsetPLLLowBndLocked,
			Src1OffsetPLLHighBndLocked,
			LO1MainPLLLowBndLocked,
			LO1MainPLLHighBndLocked,
			LO1OffsetPLLLowBndLocked,
			LO1OffsetPLLHighBndLocked,
			LO1HetPLLLowBndLocked,
			LO1HetPLLHighBndLocked,
			Src1HetPLLLowBndLocked,
			Src1HetPLLHighBndLocked,
			VCXOLowBndLocked,
			VCXOHighBndLocked,
			Src1Unlevel,
			Src1MainPLLCommonOffsetMode2Pt5GHzLocked,
			Src1MainPLLCommonOffsetMode3Pt75GHzLocked,
			Src1MainPLLCommonOffsetMode5GHzLocked,
			Src1MainPLLIndependentOffsetMode2Pt5GHzLocked,
			Src1MainPLLIndependentOffsetMode3Pt75GHzLocked,
			Src1MainPLLIndependentOffsetMode5GHzLocked,
			Src1OffsetPLLIndependentOffsetMode2Pt5GHzLocked,
			Src1OffsetPLLIndependentOffsetMode3Pt75GHzLocked,
			Src1OffsetPLLIndependentOffsetMode5GHzLocked,
			LO1MainPLLCommonOffsetMode2Pt5GHzLocked,
			LO1MainPLLCommonOffsetMode3Pt75GHzLocked,
			LO1MainPLLCommonOffsetMode5GHzLocked,
			LO1MainPLLIndependentOffsetMode2Pt5GHzLocked,
			LO1MainPLLIndependentOffset3Pt75GHzLocked,
			LO1MainPLLIndependentOffset5GHzLocked,
			LO1OffsetPLLCommonOffset2Pt5GHzLocked,
			LO1OffsetPLLCommonOffset3Pt75GHzLocked,
			LO1OffsetPLLCommonOffset5GHzLocked,
			LO1OffsetPLLIndependentOffsetMode2Pt5GHzLocked,
			LO1OffsetPLLIndependentOffsetMode3Pt75GHzLocked,
			LO1OffsetPLLIndependentOffsetMode5GHzLocked,
			LO1HetPLLCommonOffsetMode1GHzLocked,
			LO1HetPLLCommonOffsetMode2GHzLocked,
			LO1HetPLLIndependentOffsetMode1GHzLocked,
			LO1HetPLLIndependentOffsetMode2GHzLocked,
			Src1HetPLLIndependentOffsetMode1GHzLocked,
			Src1HetPLLIndependentOffsetMode2GHzLocked,
			DDSPLLIndependentOffsetMode3Pt75GHzLocked,
			Src1MainPLLCommonOffsetMode2Pt5GHzErrorVoltage,
			Src1MainPLLCommonOffsetMode2Pt75GHzErrorVoltage,
			Src1MainPLLCommonOffsetMode5GHzErrorVoltage,
			Src1MainPLLIndependentOffset2Pt5GHzErrorVoltage,
			Src1MainPLLIndependentOffset3Pt75GHzErrorVoltage,
			Src1MainPLLIndependentOffset5GHzErrorVoltage,
			Src1OffsetPLLIndependentOffset2Pt5GHzErrorVoltage,
			Src1OffsetPLLIndependentOffset3Pt75GHzErrorVoltage,
			Src1OffsetPLLIndependentOffset5GHzErrorVoltage,
			LO1MainPLLCommonOffsetMode2Pt5GhzErrorVoltage,
			LO1MainPLLCommonOffsetMode3Pt75GhzErrorVoltage,
			LO1MainPLLCommonOffsetMode5GhzErrorVoltage,
			LO1MainPLLIndependentOffsetMode2Pt5GhzErrorVoltage,
			LO1MainPLLIndependentOffsetMode3Pt75GhzErrorVoltage,
			LO1MainPLLIndependentOffsetMode5GHzErrorVoltage,
			LO1OffsetPLLCommonOffsetMode2Pt5GHzErrorVoltage,
			LO1OffsetPLLCommonOffsetMode3Pt75GHzErrorVoltage,
			LO1OffsetPLLCommonOffsetMode5GHzErrorVoltage,
			LO1OffsetPLLIndependentOffsetMode2Pt5GHzErrorVoltage,
			LO1OffsetPLLIndependentOffsetMode3Pt75GHzErrorVoltage,
			LO1OffsetPLLIndependentOffsetMode4Pt95GHzErrorVoltage,
			LO1HetPLLIndependentOffsetMode1GHzErrorVoltage,
			LO1HetPLLIndependentOffsetMode2GHzErrorVoltage,
			Src1HetPLLIndependentOffsetMode1GHzErrorVoltage,
			Src1HetPLLIndependentOffsetMode2GHzErrorVoltage,
			VCXORefPLLIndependentOffsetMode3P75GHzErrorVoltage,
			Src1AlcAmplifier2Pt5GHzVoltage,
			Src1AlcAmplifier3Pt75GHzVoltage,
			Src1AlcAmplifier5GhzVoltage,
			IF1BoardIDRevision,
			IF110MhzInternalOscillator,
			IF1TemperatureSensor,
			IF1Pos5VoltsSupply,
			IF1Pos12VoltsSupply,
			IF1Pos3Pt3VoltsSupply,
			IF1Neg5VoltsSupply,
			IF1Freq1AxNoGain,
			IF1Freq1AxNeg26Attenuation,
			IF1Freq1AxPos14Gain,
			IF1Freq1AxPos28Gain,
			IF1Freq1AxPos37Gain,
			IF1Freq1B1NoGain,
			IF1Freq1B1Neg26Attenuation,
			IF1Freq1B1Pos14Gain,
			IF1Freq1B1Pos28Gain,
			IF1Freq1B1Pos37Gain,
			IF1Freq1B2NoGain,
			IF1Freq1B2Neg26Attenuation,
			IF1Freq1B2Pos14Gain,
			IF1Freq1B2Pos28Gain,
			IF1Freq1B2Pos37Gain,
			IF1Freq2AxNoGain,
			IF1Freq2AxNeg26Attenuation,
			IF1Freq2AxPos14Gain,
			IF1Freq2AxPos28Gain,
			IF1Freq2AxPos37Gain,
			IF1Freq2B1NoGain,
			IF1Freq2B1Neg26Attenuation,
			IF1Freq2B1Pos14Gain,
			IF1Freq2B1Pos28Gain,
			IF1Freq2B1Pos37Gain,
			IF1Freq2B2NoGain,
			IF1Freq2B2Neg26Attenuation,
			IF1Freq2B2Pos14Gain,
			IF1Freq2B2Pos28Gain,
			IF1Freq2B2Pos37Gain,
			RFDeckBoardIDRevision,
			RFDeckNeg13Pt3VoltsSupply,
			RFDeckPos5VoltsSupply,
			RFDeckNeg10VoltsSupply,
			RFDeckNeg5VoltsSupply,
			RFDeckPos3Pt3VoltsSupply,
			RFDeckPos10VoltsSupply,
			DSPChipRevision,
			FpgaSwRevision,
			DSPFpgaCommunication,
			DSPMemory,
			DSPSDram,
			DSPFlashMemory,
			DSPDMAExternalMemory,
			DSPDMAInternalMemory,
			DSPInterrupt,
			DSPBoardLinkPort,
			DSPBoardTimer,

			/// <summary>
			/// LAST_SELFTEST_NAME is 128, the number of self-test entries declared above it, and
			/// can size per-test arrays.
			/// </summary>
			LAST_SELFTEST_NAME
		}

		public enum SparamBufferEnum
		{
			RawBuffer,
			FirstItem = RawBuffer,
			CorrectedBuffer,
			PostProcessingBuffer,
			/// <summary>
			/// LastItem equals PostProcessingBuffer (2) and is an inclusive bound. Looping from
			/// FirstItem to LastItem inclusive covers three buffers.
			/// </summary>
			LastItem = PostProcessingBuffer
		}

		public enum SparamSXPEnum
		{
			S11 = 0
		}

		public enum StdParam
		{
			Length,
			Resistance,
			LineImped,
			CapZ,
			Cap1,
			Cap2,
			Cap3,
			IndZ,
			Ind1,
			Ind2,
			Ind3,
			LineLoss,
			RefFrequency,
			Length1,
			Length2,
			Length3,
			ShortAngle,
			IndZALRM,
			SlidingLoadCutoff
		}

		public enum StdType
		{
			Short1 = 0,
			Open = 1,
			Load = 2,
			/// <summary>
			/// None is 3, not 0, so a default StdType reads as Short1.
			/// </summary>
			None = 3
		}

		public enum SubCalType
		{
			None,
			Response
		}

		public enum SuccessFailStatus
		{
			Success,
			Fail
		}

		public enum SweepTypeEnum
		{
			LinearFrequencySweep
		}

		public enum SystemConnector
		{
			KMale = 1,
			KFemale,
			VMale,
			VFemale,
			NMale,
			NFemale,
			GPC7,
			ThreePtFiveMale,
			ThreePtFiveFemale,
			N75OhmF
		}

		/// <summary>
		/// Each option occupies one bit of a 64-bit mask, so options are tested with &amp; and
		/// combined with |.
		/// </summary>
		[FlagsAttribute]
		public enum SystemOptionBitMask : ulong
		{
			NoOptions =					0x0,
			RackMount_001 =             0x1,
			TimeDomain_002 =            0x2,
			AdditionalSATA_004 =        0x4,
			ReceiverOffset_007 =        0x8,
			DirectAccessLoops_051 =     0x10,
			ActiveMeasurementSuite_061 = 0x20,
			ActiveMeasurementSuite_062 = 0x40,
			LowEndFrequencyExtension_070 = 0x80,
			K_Connector_Male =          0x100,
			K_Connector_Female =        0x200,
			V_Connector_Male =          0x400,
			V_Connector_Female =        0x800,
			ModularBB =                 0x1000,
			/// <summary>
			/// AllOptions evaluates to 0x10FF. It holds the eight option bits 0x1 through 0x80 plus
			/// ModularBB (0x1000), but none of the four connector bits 0x100 through 0x800.
			/// </summary>
			AllOptions =                (RackMount_001 | TimeDomain_002 | AdditionalSATA_004 | ReceiverOffset_007 | LowEndFrequencyExtension_070 | 
											ModularBB | ActiveMeasurementSuite_061 | DirectAccessLoops_051 | ActiveMeasurementSuite_062),
			/// <summary>
			/// DefaultOptions evaluates to 0x46F: six option bits plus V_Connector_Male (0x400). It
			/// leaves out DirectAccessLoops_051, LowEndFrequencyExtension_070 and ModularBB.
			/// </summary>
			DefaultOptions =            (ReceiverOffset_007 | AdditionalSATA_004 | TimeDomain_002 | RackMount_001 | ActiveMeasurementSuite_061 | ActiveMeasurementSuite_062 | V_Connector_Male )
		}

		/// <summary>
		/// For the first eight members, 1 &lt;&lt; value gives the matching SystemOptionBitMask
		/// bit: ReceiverOffset_007 is 3 and 1 &lt;&lt; 3 = 0x8. ModularBB_080 (8) does not follow
		/// this rule, because 1 &lt;&lt; 8 = 0x100 is K_Connector_Male, while the ModularBB bit is
		/// 0x1000.
		/// </summary>
		public enum SystemOptionEnum
		{
			RackMount_001,
			TimeDomain_002,
			AdditionalSATA_004,
			ReceiverOffset_007,
			DirectAccessLoops_051,
			ActiveMeasurementSuite_061,
			ActiveMeasurementSuite_062,
			LowEndFrequencyExtension_070,
			ModularBB_080,
			/// <summary>
			/// LastOption is 9, the number of options declared before it.
			/// </summary>
			LastOption
		}

		public enum SystemStateEnum
		{
			InitializationState,
			MeasureState,
			RFCalState,
			TroubleshootingState,
			HardwareCalState,
			IFCalState,
			IFCalAbortState,
			AbortState,
			PowerUpSelfTest,
			TriggerSelfTest
		}

		public enum TDDCTerm
		{
			AutoExtrapolate,
			LineImpedance,
			Open,
			Short,
			Other
		}

		public enum TDDisplayUnitEnum
		{
			Distance,
			Time
		}

		public enum TDExtrapolationMethodType
		{
			MagPhase,
			PhaseOnly,
			UserDefined
		}

		public enum TDGateFunctionEnum
		{
			On,
			Off,
			Display
		}

		public enum TDGateShapeEnum
		{
			Minimum,
			Nominal,
			Wide,
			Maximum,
			DolphChebyshev,
			KaiserBessel
		}

		public enum TDModeEnum
		{
			FrequencyNoTimeGate,
			FrequencyTimeGate,
			TimeLowPass,
			TimeBandPass
		}

		public enum TDResponseEnum
		{
			Impulse,
			Step
		}

		public enum TDSparamType
		{
			Reflective,
			Transmissive
		}

		public enum TDTripDefinitionEnum
		{
			OneWay,
			RoundTrip,
			Auto
		}

		public enum TDWindowShapeEnum
		{
			Rectangular,
			Nominal,
			LowSideLobe,
			MinSideLobe,
			DolphChebyshev,
			KaiserBessel
		}

		public enum TraceBuffEnum
		{
			Foreground,
			Background,
			/// <summary>
			/// LastItem is a separate member at 2, after the two buffers, so it acts as a count
			/// rather than an inclusive bound.
			/// </summary>
			LastItem
		}

		public enum TraceConversionEnum
		{
			/// <summary>
			/// Numbering starts at 1, so 0 names no conversion.
			/// </summary>
			ZReflection = 1,
			ZTransmission,
			YReflection,
			YTransmission,
			OneOverS
		}

		public enum TraceDataBuffEnum
		{
			InOutData,
			FirstItem = InOutData,
			DataBeforeMemMath,
			DataAfterMemMath,
			DataBeforeTracePostProcessing,
			InOutDataAfterMFGC,
			/// <summary>
			/// LastItem equals InOutDataAfterMFGC (4) and is inclusive, so looping from FirstItem
			/// to LastItem covers five buffers.
			/// </summary>
			LastItem = InOutDataAfterMFGC
		}

		public enum TraceDomainEnum
		{
			Frequency,
			Time
		}

		public enum TraceEnum
		{
			Tr1,
			Tr2,
			Tr3,
			Tr4,
			/// <summary>
			/// TraceMax is 4, one past Tr4, and counts the traces Tr1 to Tr4.
			/// </summary>
			TraceMax
		}

		public enum TraceMemoryBuffEnum
		{
			RawData,
			DataBeforeFormatted
		}

		public enum ViewTraceEnum
		{
			Data,
			Memory,
			DataAndMemory,
			DataMemoryMath,
			/// <summary>
			/// Off is declared last with value 4, so a default ViewTraceEnum is Data, not Off.
			/// </summary>
			Off
		}
	}
}
