using System;

using static ZENDARO.SysServices.SSEnum;
using static ZENDARO.Common.Terminator;

namespace ZENDARO.VnaApp
{
	public class VnaEnum
	{
		/// <summary>
		/// Indexed by GraphTypeEnum value minus one: ReturnLoss (1) maps to index 0, CableLoss (2)
		/// to 1 and SWR (3) to 2, so reordering either side breaks the pairing.
		/// </summary>
		public static string[] GraphTypeString = new string[] { "ReturnLoss", "CableLoss", "SWR" };

		/// <summary>
		/// App configure type
		/// </summary>
		public enum AppConfigType
		{	
			Standard	= 0x00,
			None		= 0x01
		};

		/// <summary>
		/// Operation result of Cal Files
		/// </summary>
		public enum CalFilesErrorEnum
		{
			InvalidFile            = 0x00,
			NoCalExist             = 0x01,
			IncompatibleFile       = 0x02,
			IncompatibleNumPoints  = 0x03,
			IncompatibleCalType    = 0x04,
			IncompatibleFreq       = 0x05,
			IncompatibleRecvrType  = 0x06,
			PointsExceedMax        = 0x07,
			PointsLessThanMin      = 0x08,
			BadState               = 0x09,
			InvalidCalType         = 0x0a,
			ReceiverConfigNotAvailable  = 0x0b,
			Valid                  = 0x0c,
			InvalidPortSelection   = 0x0d,
		}

		/// <summary>
		/// Flags enum: members are meant to be OR-ed together, so each value other than Clear and
		/// None occupies its own bit.
		/// </summary>
		[FlagsAttribute]
		public enum ParamDefEnum
		{
			/// <summary>
			/// Clear takes the implicit value 0, the empty flag set, so testing (x &amp; Clear) !=
			/// 0 is never true; compare with == instead.
			/// </summary>
			Clear,
			A1    =  0x00000001,      
			A2    =  0x00000002,
			B1    =  0x00000008,
			B2    =  0x00000010,
			One   =  0x00000040,
			pm    =  0x00000080,
			/// <summary>
			/// None is 0x81, the bits of One and pm together, so HasFlag(None) is true for any
			/// value holding both of those bits.
			/// </summary>
			None  =  0x00000081,
			All   =  A1 | A2 | B1 | B2 | One | pm,
			// S-parameter ratios the views use as numerator and denominator.
			ParamS11 = 0x00000100,
			ParamS21 = 0x00000200,
			SmallS11 = 0x00000400,
			SmallS21 = 0x00000800,
			// The external reference input a VVM measurement can ratio against.
			ExternalReferenceSignal = 0x00001000
		}

		/// <summary>
		/// Cal Kit Color
		/// </summary>
		public enum CalKitColor
		{
			Red		= 0x00,
			Blue    = 0x01,
			Green   = 0x02,
			Silver	= 0x03,
			Orange  = 0x04,
			NA      = 0x05,
			Black = 0x6,
		};

		/// <summary>
		/// Cal Measurement Type
		/// </summary>
		public enum  CalMeasurementType
		{
			Open				= 0x00,
			Short				= 0x01,
			Short1				= 0x02,
			Short2				= 0x03,
			Load				= 0x05,
			Thru				= 0x06,
			Recip				= 0x07,
			Isol				= 0x08,
			Regular				= 0x19,
			ZeroSensor			= 0x1a,
			ThruUpdate			= 0x21,
			UncorrectedWithLive	= 0x22,
			Thru_LineSweep = 0x23,
			FourTerm_Line = 0x24,
			ECAL = 0x25,
			SIGLE_SOURCE_ACQ = 0x26,
			RECEIVER_LEVELING = 0x27,
			Normal = 0x28,
			// Responses of the reflection and reference plane cal steps.
			Reflection = 0x30,
			RefPlane = 0x31,
			// A cal kit option step of another instrument that the presenters name.
			CalOption85052D = 0x32,
			// Steps the calibration handler of the calibration window follows.
			CalTypeNotSet = 0x40,
			Receiver1Select = 0x41,
			Receiver2Select = 0x42,
			ReceiversSourceSelect = 0x43,
			CalPowerSensor1 = 0x44,
			NoCalPowerSensor1 = 0x45,
			CalPowerSensor2 = 0x46,
			NoCalPowerSensor2 = 0x47,
			// Procedure steps of the SCPI calibration commands (019), measured with no port when
			// the completed-measurements table lists them.
			Initialization = 0x48,
			InitialOpen = 0x49,
			Save = 0x4A
		};

		/// <summary>
		/// Cal Method
		/// </summary>
		public enum CalMethod
		{
			SOLT				= 0x01,
			SSLT				= 0x04,
			Transient = 0x5,
			Continuous = 0x6,
			OnePort = 0x7,
			OpenShort = 0x8,
			TMS = 0x9,
			Full2Port = 0xa,
			// Cal methods of the views with no counterpart above.
			FlashCal = 0x10,
			LowStab = 0x11,
			FullRefl_80_WidenOpen = 0x12,
			Refl_FixedShort_WidenOpen = 0x13
		}

		/// <summary>
		/// Cal Numbering
		/// </summary>
		public enum CalNum
		{
			CalA = 0x00,
		}
		/// <summary>
		///  Cal Status
		/// </summary>
		public enum CalStatus
		{
			CalPass			= 0X00,
			CalFail			= 0x01,
			CalAbort		= 0x02,
			CalNotExist		= 0x03,
			CalGood			= 0x04,
			SuccessOutOfRangePoints = 0x5,
		}
		/// <summary>
		/// Correction type
		/// </summary>
		public enum CalType
		{
			ResponseOnePort			= 0x01,
			FullTwoPort				= 0x02,
			OnePathTwoPortForward	= 0x03,
			OnePathTwoPortReverse	= 0x04,
			TFRForwardPath			= 0x05,
			TFRReversePath			= 0x06,
			TFRBothPaths			= 0x07,
			FullOnePort				= 0x08,
			ReflectionBothPort		= 0x09,
            ResponseBothPort		= 0x0A,
            ThruUpdate				= 0x0B,
			OnePortScalar = 0xc,
			FullTerm = 0xd,
			A_B_TRANSMISSION_ONLY = 0xe,
			A_B_TRANSMISSION_ONLY_ON_SECOND_SOURCE = 0xf,
			B_A_TRANSMISSION_ONLY = 0x10,
			B_A_TRANSMISSION_ONLY_ON_SECOND_SOURCE = 0x11,
			FULL_TWO_PORT_ON_BOTH_SOURCE = 0x12,
			FULL_TWO_PORT_ISO_ON_SECOND_SOURCE = 0x13,
			FULL_TWO_PORT_ON_BOTH_SOURCE_2KIT = 0x14,
			FULL_TWO_PORT_ISO_ON_SECOND_SOURCE_2KIT = 0x15,
			ECAL = 0x16
		};
		/// <summary>
		/// Type of correction that is performed as part of another type of correction
		/// </summary>
		public enum CalTypeSubSet
		{
			None,
			Response,
		}
		/// <summary>
		/// Channel Bit Enumeration
		/// </summary>
		public enum ChannelBitEnum
		{
			Ch1 = 0x01,
			Ch2 = 0x02,
			Ch3 = 0x04,
			Ch4 = 0x08,
			System = 0x10
		}

		/// <summary>
		/// Channel State Enumeration
		/// </summary>
		public enum ChannelStateEnum
		{
			RFCalState = 0X00,
			AbortCalState = 0x01,
			MeasureState = 0x02,
			TroubleShootingState = 0x03,
			CalState = 0x04,
		}

		/// <summary>
		/// Connector Sex enum
		/// </summary>
		public enum ConnectorSex
		{
			Female	= 0x01,
			Male	= 0x02,
			None	= 0x00,
		}

		public enum ErrorModelType
		{
			S11 = 0x01,
		}

		/// <summary>
		/// error terms
		/// </summary>
		public enum ErrorTerms
		{
			ED1 = 0x00,
			EP1S= 0x01,
			ET11= 0x02,
			ET21= 0x03,
			EP2L= 0x04,
			EX21= 0x05,
			ED2 = 0x06,
			EP2S= 0x07,
			ET22= 0x08,
			ET12= 0x09,
			EP1L= 0x0a,
			EX12= 0x0b,
		};

		/// <summary>
		/// LastItem equals the number of real entries, so it can size arrays indexed by this enum;
		/// keep it last and one past the final entry.
		/// </summary>
		public enum FinalDataEnum
		{
			Real = 0,
			Imag = 1,
			ConjugateSquare = 2,
			LastItem = 3,
			Asquareb = ConjugateSquare,
			ImagB = Imag,
			RealB = Real
		}

		/// <summary>
		/// correction method
		/// </summary>
		public enum FlexCalMethodEnum
		{
			FullTermCals    = 0x00,
			ReflectionOnly  = 0x01,
			CustomizeCal    = 0x02
		}

		/// <summary>
		/// Frequency Count Error enum
		/// </summary>
		public enum FreqCounterError
		{
			FreqCounterNotResponding    = 0,
		}
		/// <summary>
		/// graph type
		/// </summary>
		public enum GraphTypeEnum
		{
			LogMag                   = 0x00,
			ReturnLoss               = 0x01,
			CableLoss                = 0x02,
			SWR                      = 0x03,
			Phase                    = 0x04,
			SmithChartImpedance      = 0x05,
			SmithChartAdmitance      = 0x06,
			GroupDelay               = 0x07,
			Polar                    = 0x08,
			Real                     = 0x09,
			Imaginary                = 0x0a,
			RealImpedance            = 0x0b,
			ImaginaryImpedance       = 0x0c,
			LogMagDivByTwo			 = 0x0d,
			LogMagAndPhase           = 0x0e,
			RealImpedAndImagImped    = 0x0f,
			LinMagAndPhase           = 0x10,
			UnwrapPhase				 = 0x11,
			Default                  = 0x12,
			DataofData = 0x13,
			// Graph types of other instruments that the presenters name.
			DUALCORRELATION = 0x14,
			DUALEDELAY = 0x15,
			BLACKBOXIMPOTRAN = 0x16,
			BLACKBOXADMITTRAN = 0x17,
			Impedance = 0x18,
			ImpedanceMagnitude = 0x19,
			LeakageSeries = 0x1a,
			LeakageParallel = 0x1b,
			TDSParallel = 0x1c,
			TDSSeries = 0x1d,
			TDLRSeries = 0x1e,
		};

		/// <summary>
		/// The Rectilinear names say which end of the Y axis holds the larger value;
		/// ToGraphTypeGroup picks the group for each graph type.
		/// </summary>
		public enum GraphTypeGroup
		{
			RectilinearTopGreaterThanBottom = 0x00,
			RectilinearBottomGreaterThanTop = 0x01,
			SmithChartImpedance             = 0x02,
			SmithChartAdmitance             = 0x03,
			Polar                           = 0x04,
			Log = 0x5,
			Linear = 0x6,
			RealImg = 0x7,
			RealImgOhm = 0x8,
			SParam = 0x9,
			RectangularGraph = RectilinearTopGreaterThanBottom,
			PolarGraph = Polar,
			Impedance = SmithChartImpedance,
			Admittance = SmithChartAdmitance
		};

		/// <summary>
		/// HW Calibration enum
		/// </summary>
		public enum HardwareCalEnum
		{
			IFCal    = 0x00,
			TenMhzCal= 0x01,
			AllCal   = 0x02,
			SelfTest = 0x03,
		}

		/// <summary>
		/// hold function
		/// </summary>
		public enum HoldFunctionEnum
		{
			Continuous				=  0x00,
			SingleSweepAndHold		=  0x01,
			ExternalTrigger			=  0x02,
		};

		public enum HoldStateEnum
		{
			Run  = 0,
			Hold = 1
		}

		public enum InstrumentEnum
		{
			Sonic = 0x00
		}

		///<summary>Styles of limit line.</summary>
		public enum LimitLineMode : int
		{
			Segmented		= 0,
			Single			= 1,
			Delta = 2,
			// The views' names of the two modes: a single limit, and limits of segments.
			// No limit line mode chosen.
			None = 0x10
		}

		/// <summary>The results summaries after a segmented limit line test</summary>
		public enum LimitLineResultEnum : int
		{
			Fail			 = 0,
			Pass			 = 1,
			FailUpperOnly	 = 2,
			FailLowerOnly	 = 3

		}

		/// <summary>
		/// limit test type
		/// </summary>
		public enum LimitTestType
		{
			Upper = 0x01,
			Lower = 0x02,
			// The limit test that checks one single limit, and the limit shown without a test.
			Single = 0x10,
			LimitOnly = 0x11
		}

		/// <summary>
		/// line type
		/// </summary>
		public enum LineType
		{
			LossLess = 0x00,
			Coaxial  = 0x01,
			Waveguide= 0x02,
			StepLine = 0x3,
			// Line types of the views with no counterpart above.
			Arbitrary = 0x10,
			Pipe = 0x11,
			Psr = 0x12,
			Through = 0x13
		}

		/// <summary>
		/// load type
		/// </summary>
		public enum LoadType
		{
			BroadBandFixedLoad = 0x00
		}

		/// <summary>
		/// advanced mode driven-port/receiver pairs
		/// </summary>
		public enum MTMeasParam
		{
			MeastrlMeasNone =  0x00,
			MeastrlMeasA1B1 =  0x01,
			MeastrlMeasA1B2 =  0x02,
			MeastrlMeasA2B1 =  0x03,
			MeastrlMeasA2B2 =  0x04,
			MeastrlMaxCount =  0x05,
			MeasureAllParams=  0x06,
			AUTO_PARAM = MeasureAllParams,
			Receiver_Bx_Power = MeasureAllParams,
			Forward_Sx1 = MeastrlMeasNone,
			Forward_Sxi1 = MeastrlMeasA1B1,
			Forward_Sxr1 = MeastrlMeasA1B2,
			Reverse_Sx2 = MeastrlMeasA2B1,
			Reverse_Sxi2 = MeastrlMeasA2B2
		};

		/// <summary>
		/// Marker Number Enum
		/// </summary>
		public enum MarkerEnum
		{
			Mkr1    = 0x00,
			Mkr2    = 0x01,
			Mkr3    = 0x02,
			Mkr4    = 0x03,
			Mkr5    = 0x04,
			Mkr6    = 0x05,
			Mkr7    = 0x06,
			Mkr8    = 0x07,
			Mkr9    = 0x08,
			Mkr10   = 0x09,
			Mkr11   = 0x0A,
			/// <summary>
			/// Mkr0 is numbered after Mkr12 (0x0C), not first, so Mkr1..Mkr12 map to indices 0..11
			/// and Mkr0 takes index 12.
			/// </summary>
			Mkr12   = 0x0B,
			Mkr0    = 0x0C,
			AllOff  = 0xFF,
		}

		/// <summary>
		/// marker readout format
		/// </summary>
		public enum MarkerReadoutFormat
		{
			None	= 0x00,
			Trace   = 0x01,
			Sreen	= 0x02,
			Table	= 0x03,
		}
		/// <summary>
		/// marker readout style
		/// </summary>
		public enum MarkerReadoutStyle
		{
			SameAsGraphType   = 0x00,
			SmithImpedance    = 0x01,
			SmithAdmitance    = 0x02,
			LogMag = 0x3,
			LinearMag = 0x4,
			LogMagPhase = 0x5,
			LinearMagPhase = 0x6,
			PolarLinearMag = 0x7
		}
		/// <summary>
		/// Marker search type
		/// </summary>
		public enum MarkerSearchType
		{
			Peak			=	0x00,
			Valley			=	0x01,
			PeakValley		=	0x02
		}

		/// <summary>
		/// Marker Type
		/// </summary>
		public enum MarkerTypeEnum
		{
			/// <summary>
			/// Values match SweepDomainEnum (0x00, 0x02, 0x03), which allows a direct cast between
			/// them; 0x01 is unused in both.
			/// </summary>
			Frequency	=	0x00,
			Time		=	0x02,
			Distance	=	0x03
		}

		/// <summary>
		/// Marker Valid State
		/// </summary>
		public enum MarkerValidState
		{
			InBound          = 0x00,
			OutOfLowBound    = 0x01,
            OutOfHighBound   = 0x02,
			Normal = InBound,
			Valid = InBound,
			ValidState = InBound,
			MarkState = InBound,
			LowerBoundaryViolation = OutOfLowBound,
			MinimumExceed = OutOfLowBound,
			UpperBoundaryViolation = OutOfHighBound,
			MaximumExceed = OutOfHighBound
		}

		/// <summary>
		/// math operation
		/// </summary>
		public enum MathOperationEnum
		{
			Add             = 0x01,
			Subtract        = 0x02,
			Multiply        = 0x03,
			Divide          = 0x04,
			AddDivByTwo     = 0x05,
			MulDivByTwo     = 0x06,
			Inverted = 0x7,
		}

		/// <summary>
		/// measurement mode
		/// </summary>
		public enum MeasurementMode
		{
			Vna     = 0x00,
			PM      = 0x01,
			ExtVVM  = 0x02,
			IntVVM  = 0x03,
			ADC = ExtVVM,
			TwoRcvrNA = IntVVM
		}

		/// <summary>
		/// power leven
		/// </summary>
		public enum PowerLevel
		{
			High		 = 0x00,
			Low			 = 0x01,
		}

		/// <summary>
		/// power on setup enum
		/// </summary>
		public enum PowerOnSetupEnum
		{
			Default			= 0x00,
			LastSetup       = 0x01,
			UserSavedSetup  = 0x02
		}

		/// <summary>
		/// preset setup enum
		/// </summary>
		public enum PresetSetupEnum
		{
			Default			= 0x00,
			UserSavedSetup	= 0x01,
			Default0		= 0x02
		}

		/// <summary>
		/// preset state enum
		/// </summary>
		public enum PresetStateEnum
		{
			Starting			= 0x00,
			InProcess			= 0x01,
			Completed			= 0x02
		}

		/// <summary>
		/// RF correction status
		/// </summary>
		public enum RFCalApplyStatusEnum
		{
			UnCorrected = 0x00,
			Corrected   = 0x01
		}
		public enum RFCalibrationType
		{
			CalReflection = 0x00,
		}

		/// <summary>
		/// recip xtalk table
		/// </summary>
		public enum RecipOrthoTableEnum
		{
			AybyXDriving    = 0x00,
			SXX             = 0x01
		}
		/// <summary>
		/// response cal type
		/// </summary>
		public enum ResponseCalType
		{
			Open    = 0x01,
			Short   = 0x02,
			None    = 0x00,
		}

		/// <summary>
		/// response enum
		/// </summary>
		public enum ResponseEnum
		{
			UserDefined				= 0x00,
			S11						= 0x01,
			S12                     = 0x02,
			S21                     = 0x03,
			S22                     = 0x04,
			ScalarS21               = 0x05,
			ExtSrcPort1             = 0x06,
			ExtSrcPort2             = 0x07,
			UserDefined2            = 0x08,
			UserDefined3            = 0x09,
			UserDefined4            = 0x0a,
			LOGMAG                  = 0x0b,
			None = 0xc,
			EXTERN = 0xf,
			Sparameter = 0x10,
			// Responses of other instruments that the presenters name.
			FCL1PH = 0x11,
			ResponseMax = 0x12,
			ResponseMin = 0x13
		}
		/// <summary>
		/// S1P port enum
		/// </summary>
		public enum S1PPortEnum
		{
			Port1 = 0x00,
		}

		/// <summary>
		/// scale type enum
		/// </summary>
        public enum ScaleTypeEnum
		{
			LogMag				= 0x00,
			ReturnLoss			= 0x01,
			CableLoss			= 0x02,
			Swr					= 0x03,
			DTFReturnLoss		= 0x04,
			DTFSwr				= 0x05,
			ScalarCableLoss		= 0x06,
			Phase				= 0x07,
			Transmission		= 0x08,
			SmithChart			= 0x09,
			GroupDelay			= 0x0a,
			Real				= 0x0b,
			Imaginary			= 0x0c,
			RealImpedance		= 0x0d,
			ImaginaryImpedance	= 0x0e,
			LogMagDivByTwo		= 0x0f,
			InvertedSmithChart  = 0x10,
			UnwrapPhase			= 0x11,
			// Scales of the views with no counterpart above.
			Linear = 0x20,
			Log = 0x21,
			BC = 0x22
		}

		/// <summary>
		/// RawBuffer and FirstItem are both 0, so ToString on 0 may return either name; FirstItem
		/// marks where iteration over the buffers starts.
		/// </summary>
		public enum SparamBufferEnum
		{
			RawBuffer			= 0,
			FirstItem			= 0,
			CorrectedBuffer		= 1,
			PostProcessingBuffer= 2,
			Raw = RawBuffer,
			Real = RawBuffer,
			Measurement = RawBuffer,
			Meas = RawBuffer,
			Corrected = CorrectedBuffer,
			Imaginary = CorrectedBuffer,
			Cal = CorrectedBuffer,
			Response = CorrectedBuffer,
			PostProcess = PostProcessingBuffer,
			ColdSource = PostProcessingBuffer
		}

		public enum SparamSXPEnum
		{
			S11 = 0x00, 
			S12 = 0x01,
			S21 = 0x02,
			S22 = 0x03,
			// A calibrated term that is no S-parameter; the SCPI calibrated-terms mask skips it (019).
			Q = 0x04,
		}

		/// <summary>
		/// Standard parameter
		/// </summary>
		public enum StdParam
		{
			Length				= 0x00,
			Resistance			= 0x01,
			LineImped			= 0x02,
			CapZ				= 0x03,
			Cap1				= 0x04,
			Cap2				= 0x05,
			Cap3				= 0x06,
			IndZ				= 0x07,
			Ind1				= 0x08,
			Ind2				= 0x09,
			Ind3				= 0x0a,
			LineLoss			= 0x0b,
			RefFrequency		= 0x0c,
			Length1				= 0x0d,
			Length2				= 0x0e,
			Length3				= 0x0f,
			ShortAngle			= 0x10,
			IndZALRM			= 0x11,
			SlidingLoadCutoff	= 0x12,
			Loading				= 0x13,
			LoadL0 = 0x14,
			CType = 0x15,
			C0C = 0x16,
			LoadRs = 0x17,
			OpenC3 = 0x18,
			Delay = Length,
			CoaxialOffsetLength = Length,
			C0 = CapZ,
			Capacitance0 = CapZ,
			LoadCapacitance0 = CapZ,
			C1 = Cap1,
			Capacitance1 = Cap1,
			LoadCapacitance = Cap1,
			C2 = Cap2,
			Capacitance2 = Cap2,
			LoadCapacitance1 = Cap2,
			C3 = Cap3,
			Capacitance3 = Cap3,
			LoadCapacitance2 = Cap3,
			Inductance0 = IndZ,
			ConstLoss = IndZ,
			Offset3 = IndZ,
			L0 = IndZ,
			d0 = IndZ,
			ThruLength = IndZ,
			Inductance1 = Ind1,
			FreqDependLoss = Ind1,
			Offset2 = Ind1,
			LoadL1 = Ind1,
			Inductance2 = Ind2,
			NonLinear = Ind2,
			Offset = Ind2,
			LoadL2 = Ind2,
			Inductance3 = Ind3,
			Loss4 = Ind3,
			LoadL3 = Ind3,
			Impedance = LineImped,
			Z0 = LineImped,
			LoadImped = LineImped,
			LoadRo = Resistance,
			LoadRes = Resistance,
			RefFreq = RefFrequency,
			F0 = RefFrequency,
			Freq = RefFrequency,
			L0spec = LineLoss,
			LoadLength1 = Length1,
			LoadLength2 = Length2,
			LoadLength3 = Length3
		}

		/// <summary>
		/// StdType
		/// </summary>
		public enum StdType
		{
			Short1              = 0x00,
			Open                = 0x01,
			Load                = 0x02,
			ThruRecip           = 0x03,
			None                = 0x04,
		}
		public enum SubCalType
		{
			None,
			Response
		}
        /// <summary>
        /// Enumarates success or fail
        /// </summary>
        public enum SuccessFailStatus
        {
            /// <summary>
            /// success
            /// </summary>
            Success,

            /// <summary>
            /// fail
            /// </summary>
            Fail,
        }

		/// <summary>
		/// sweep dir
		/// </summary>
		public enum SweepDirEnum
		{
			Forward     = 0x00,
			Reverse     = 0x01,
			Both        = 0x02,
		}
		/// <summary>
		/// sweep domain
		/// </summary>
		public enum SweepDomainEnum
		{
			/// <summary>
			/// Time and Distance share their numbers with MarkerTypeEnum; TraceDomainEnum uses 1
			/// for Time instead, so never cast between the two.
			/// </summary>
			Frequency   =	0x00,
			Time        =	0x02,
			Distance	=	0x03,
		}

		/// <summary>
		/// sweep type
		/// </summary>
		public enum SweepTypeEnum
		{
			LinearFrequencySweep= 0x00,
		}

		/// <summary>
		/// system connector
		/// </summary>
		public enum SystemConnector
		{
			KMale			= 0x01,
			KFemale			= 0x02,
			VMale			= 0x03,
			VFemale			= 0x04,
			NMale			= 0x05,
			NFemale			= 0x06,
			GPC7			= 0x07,
			ThreePtFiveMale	= 0x08,
			ThreePtFiveFemale=0x09,
			N75OhmF         = 0x0a
		}
		/// <summary>
		/// system state
		/// </summary>
		public enum SystemStateEnum
		{
			InitializationState	= 0x00,
			MeasureState		= 0x01,
			RFCalState			= 0x02,
			TroubleshootingState= 0x03,
			HardwareCalState	= 0x04,
			IFCalState			= 0x05,
			IFCalAbortState		= 0x06,
			AbortState			= 0x07,
			PowerUpSelfTest		= 0x08,
			TriggerSelfTest		= 0x09
		}

		/// <summary>
		/// TDDC Term
		/// </summary>
		public enum TDDCTerm
		{
			AutoExtrapolate = 0x00,
			LineImpedance   = 0x01,
			Open            = 0x02,
			Short           = 0x03,
			Other           = 0x04
		}
		/// <summary>
		/// TD display unit enum
		/// </summary>
		public enum TDDisplayUnitEnum
		{
			Distance        = 0x00,
			Time            = 0x01
		}
		/// <summary>
		/// TD gate function
		/// </summary>
		public enum TDGateFunctionEnum
		{
			On      = 0x00,
			Off     = 0x01,
			Display = 0x02
			
		}
		/// <summary>
		/// TD gate shape
		/// </summary>
		public enum TDGateShapeEnum
		{
			Minimum         = 0x00,
			Nominal         = 0x01,
			Wide            = 0x02,
			Maximum         = 0x03,
			DolphChebyshev  = 0x04,
			KaiserBessel    = 0x05
		}

        public enum TDModeEnum
        {
            FrequencyNoTimeGate         = 0x00,
            FrequencyTimeGate           = 0x01,
            TimeLowPass                 = 0x02,
            TimeBandPass                = 0x03
        }
		/// <summary>
		/// TD response type
		/// </summary>
        public enum TDResponseType
        {
            Bandpass    = 0x00,
            BPPhasor    = 0x01,
            Lowpass     = 0x02,
            LPStep      = 0x03,
            LPTDR       = 0x04,
            BandpassStep = 0x5,
            None = 0x10
            
        }
		/// <summary>
		/// TD sparam type
		/// </summary>
		public enum TDSparamType
		{
			Reflective      = 0x00,
			Transmissive    = 0x01
		}
		/// <summary>
		/// TD trip definition enum
		/// </summary>
		public enum TDTripDefinitionEnum
		{
			OneWay      = 0x01,
			RoundTrip   = 0x02,
			Auto        = 0x03,
		}
		/// <summary>
		/// TD window shape
		/// </summary>
		public enum TDWindowShapeEnum
		{
			Rectangular     = 0x00,
			Nominal         = 0x01,
			LowSideLobe     = 0x02,
			MinSideLobe     = 0x03,
			DolphChebyshev  = 0x04,
			KaiserBessel    = 0x05
		}

		/// <summary>
		/// thru selection
		/// </summary>
		public enum ThruSelection
		{
			UserThru        = 0x00,
			FirstPortThru   = 0x01,
			SecondPortThru  = 0x02,
			None = 0x3,
		}

		/// <summary>
		/// LastItem is the count of trace buffers (2), usable as an array size; keep it last.
		/// </summary>
		public enum TraceBuffEnum
		{
			Foreground = 0,
			Background = 1,
			LastItem   = 2,
			Trace = Foreground,
			Memory = Background
		}
		/// <summary>
		/// trace conversion type
		/// </summary>
		public enum TraceConversionEnum
		{
			ZReflection			= 0x01,
			ZTransmission		= 0x02,
			YReflection			= 0x03,
			YTransmission		= 0x04,
			OneOverS			= 0x05
		}

		/// <summary>
		/// trace data buff enum
		/// </summary>
		public enum TraceDataBuffEnum
		{
			InOutData		            = 0x00,
			DataBeforeMemMath           = 0x01,
			DataAfterMemMath            = 0x02,
			DataBeforeTracePostProcessing  = 0x03,
			InOut = InOutData,
			Normal = InOutData,
			PreConversion = DataAfterMemMath		
		};

		/// <summary>
		/// trace domain enum
		/// </summary>
		public enum TraceDomainEnum
		{
			Frequency           = 0x00,
			Time                = 0x01
		}

		/// <summary>
		/// trace enum
		/// </summary>
		public enum TraceEnum
		{
			Tr1 =	0x00,
			Tr2 =	0x01,
			Tr3  =	0x02,
			Tr4  =	0x03,
			/// <summary>
			/// TraceMax (4) is the number of traces, not a trace; a loop from Tr1 while i &lt;
			/// TraceMax visits Tr1..Tr4.
			/// </summary>
			TraceMax = 4,
			
		}
		/// <summary>
		/// trace math enum
		/// </summary>
		public enum TraceMathEnum
		{
			None           = 0x00,
			Addition       = 0x01,
			Subtraction    = 0x02,
			Multiplication = 0x03,
			Division       = 0x04,
			Average        = 0x05,
			MulDivByTwo    = 0x06,
			Normalization = 0x7,
			Inverted = 0x8,
		};

		/// <summary>
		/// trace memory buff
		/// </summary>
		public enum TraceMemoryBuffEnum
		{
			RawData				= 0x00,
			DataBeforeFormatted = 0x01
		}

		/// <summary>
		/// view trace enum
		/// </summary>
		public enum ViewTraceEnum
		{
			Active          = 0x00,
			Memory          = 0x01,
			ActiveAndMemory = 0x02,
			None = 0x3,
		}
	}

	/// <summary>
	/// extension method helper class for VnaEnum
	/// </summary>
	public static class VnaEnumExtension
	{
		//=====================================================================================
		//                              SweepDomain
		//=====================================================================================
		/// <summary>
		/// Extension method for VnaEnum.SweepDomain
		/// </summary>
		public static VnaEnum.SweepDomainEnum ToSweepDomain(this VnaEnum.ScaleTypeEnum scaleType)
		{
			if(scaleType == VnaEnum.ScaleTypeEnum.DTFReturnLoss || scaleType == VnaEnum.ScaleTypeEnum.DTFSwr)
				return VnaEnum.SweepDomainEnum.Distance;
			else
				return VnaEnum.SweepDomainEnum.Frequency;
		}


		//=====================================================================================
		//                              VnaEnum.GraphTypeEnum
		//=====================================================================================
		/// <summary>
		/// Extension method for VnaEnum.GraphTypeEnum to convert graphType, the time domain flag and
		/// the response type to a ScaleTypeEnum. 
		/// </summary>
		/// <returns>a ScaleTypeEnum</returns>
		public static VnaEnum.ScaleTypeEnum ToCAAScaleType(this VnaEnum.GraphTypeEnum graphType, bool isTimeDomain, VnaEnum.ResponseEnum responseType)
		{

			if (isTimeDomain)
			{
				switch(graphType)
				{
					case VnaEnum.GraphTypeEnum.ReturnLoss: return VnaEnum.ScaleTypeEnum.DTFReturnLoss;
					// CableLoss has no DTF counterpart, so in the time domain it uses the DTF
					// return-loss scale.
					case VnaEnum.GraphTypeEnum.CableLoss:  return VnaEnum.ScaleTypeEnum.DTFReturnLoss;
					case VnaEnum.GraphTypeEnum.SWR:        return VnaEnum.ScaleTypeEnum.DTFSwr;
					// Any other graph type in the time domain falls back to DTFReturnLoss, so this
					// branch never reaches the ReturnLoss default below.
					default:                               return VnaEnum.ScaleTypeEnum.DTFReturnLoss;
				}
			}
			else
			{
				switch (graphType)
				{
					// LogMag is split by response: S21 gives Transmission, ScalarS21 gives
					// ScalarCableLoss, and any other response, S12 included, gives plain LogMag.
					case VnaEnum.GraphTypeEnum.LogMag: switch (responseType)
                    {
                         case VnaEnum.ResponseEnum.S21: return VnaEnum.ScaleTypeEnum.Transmission;
                         case VnaEnum.ResponseEnum.ScalarS21: return VnaEnum.ScaleTypeEnum.ScalarCableLoss;
                         default: return VnaEnum.ScaleTypeEnum.LogMag;
                    }
                    case VnaEnum.GraphTypeEnum.ReturnLoss: return VnaEnum.ScaleTypeEnum.ReturnLoss;
					case VnaEnum.GraphTypeEnum.CableLoss:    return VnaEnum.ScaleTypeEnum.CableLoss;
					case VnaEnum.GraphTypeEnum.SWR:      return VnaEnum.ScaleTypeEnum.Swr;
					case VnaEnum.GraphTypeEnum.Phase:    return VnaEnum.ScaleTypeEnum.Phase;
					case VnaEnum.GraphTypeEnum.UnwrapPhase: return VnaEnum.ScaleTypeEnum.UnwrapPhase;
					case VnaEnum.GraphTypeEnum.SmithChartImpedance:    return VnaEnum.ScaleTypeEnum.SmithChart;
					case VnaEnum.GraphTypeEnum.GroupDelay:   return VnaEnum.ScaleTypeEnum.GroupDelay;

				}
			}
			// Reached for frequency-domain graph types with no case above, for example Real, Polar
			// or SmithChartAdmitance; they all fall back to ReturnLoss.
			return VnaEnum.ScaleTypeEnum.ReturnLoss;
		}

		/// <returns>a ScaleTypeEnum</returns>
		public static VnaEnum.ScaleTypeEnum ToVnaScaleType(this VnaEnum.GraphTypeEnum graphType)
		{
			switch(graphType)
			{
				case VnaEnum.GraphTypeEnum.LogMag: return VnaEnum.ScaleTypeEnum.LogMag;
				case VnaEnum.GraphTypeEnum.SWR: return VnaEnum.ScaleTypeEnum.Swr;
				case VnaEnum.GraphTypeEnum.Phase: return VnaEnum.ScaleTypeEnum.Phase;
				case VnaEnum.GraphTypeEnum.UnwrapPhase: return VnaEnum.ScaleTypeEnum.UnwrapPhase;
				case VnaEnum.GraphTypeEnum.SmithChartImpedance: return VnaEnum.ScaleTypeEnum.SmithChart;
				case VnaEnum.GraphTypeEnum.GroupDelay: return VnaEnum.ScaleTypeEnum.GroupDelay;
				case VnaEnum.GraphTypeEnum.Real: return VnaEnum.ScaleTypeEnum.Real;
				case VnaEnum.GraphTypeEnum.Imaginary: return VnaEnum.ScaleTypeEnum.Imaginary;
				case VnaEnum.GraphTypeEnum.RealImpedance: return VnaEnum.ScaleTypeEnum.RealImpedance;
				case VnaEnum.GraphTypeEnum.ImaginaryImpedance: return VnaEnum.ScaleTypeEnum.ImaginaryImpedance;
				case VnaEnum.GraphTypeEnum.LogMagDivByTwo: return VnaEnum.ScaleTypeEnum.LogMagDivByTwo;
				// An admittance Smith chart is drawn on the inverted Smith scale; ToGraphType maps
				// it back to SmithChartAdmitance.
				case VnaEnum.GraphTypeEnum.SmithChartAdmitance: return VnaEnum.ScaleTypeEnum.InvertedSmithChart;
			}

			return VnaEnum.ScaleTypeEnum.LogMag;
		}

		/// <summary>
		/// Only the loss scales run with the larger value at the bottom of the axis; this agrees
		/// with ToGraphTypeGroup, which puts ReturnLoss and CableLoss in
		/// RectilinearBottomGreaterThanTop.
		/// </summary>
		public static Boolean IsTopGreaterBottom(this VnaEnum.ScaleTypeEnum scaleType)
		{
			switch (scaleType)
			{
				
				case VnaEnum.ScaleTypeEnum.ReturnLoss:
				case VnaEnum.ScaleTypeEnum.CableLoss:
				case VnaEnum.ScaleTypeEnum.DTFReturnLoss:
					return false;

				default:
					return true;
			}
		}

		/// <param name="scaleType"></param>
		/// <returns>a GraphTypeEnum</returns>
		public static VnaEnum.GraphTypeEnum ToGraphType(this VnaEnum.ScaleTypeEnum scaleType)
		{
			// Round trips are lossy: DTF scales fold into their frequency-domain graph types, and
			// Transmission and ScalarCableLoss both fold into LogMag.
			switch(scaleType)
			{
				case VnaEnum.ScaleTypeEnum.CableLoss: return VnaEnum.GraphTypeEnum.CableLoss;

				case VnaEnum.ScaleTypeEnum.DTFReturnLoss:
				case VnaEnum.ScaleTypeEnum.ReturnLoss: return VnaEnum.GraphTypeEnum.ReturnLoss;

				case VnaEnum.ScaleTypeEnum.DTFSwr:
				case VnaEnum.ScaleTypeEnum.Swr: return VnaEnum.GraphTypeEnum.SWR;

				case VnaEnum.ScaleTypeEnum.GroupDelay: return VnaEnum.GraphTypeEnum.GroupDelay;

				case VnaEnum.ScaleTypeEnum.Imaginary: return VnaEnum.GraphTypeEnum.Imaginary;

				case VnaEnum.ScaleTypeEnum.ImaginaryImpedance: return VnaEnum.GraphTypeEnum.ImaginaryImpedance;

				case VnaEnum.ScaleTypeEnum.InvertedSmithChart: return VnaEnum.GraphTypeEnum.SmithChartAdmitance;

				case VnaEnum.ScaleTypeEnum.LogMag:
				case VnaEnum.ScaleTypeEnum.ScalarCableLoss:
				case VnaEnum.ScaleTypeEnum.Transmission:
					return VnaEnum.GraphTypeEnum.LogMag;

				case VnaEnum.ScaleTypeEnum.LogMagDivByTwo: return VnaEnum.GraphTypeEnum.LogMagDivByTwo;

				case VnaEnum.ScaleTypeEnum.Phase: return VnaEnum.GraphTypeEnum.Phase;

				case VnaEnum.ScaleTypeEnum.UnwrapPhase: return VnaEnum.GraphTypeEnum.UnwrapPhase;

				case VnaEnum.ScaleTypeEnum.Real: return VnaEnum.GraphTypeEnum.Real;

				case VnaEnum.ScaleTypeEnum.RealImpedance: return VnaEnum.GraphTypeEnum.RealImpedance;

				case VnaEnum.ScaleTypeEnum.SmithChart: return VnaEnum.GraphTypeEnum.SmithChartImpedance;
			}

			// Every ScaleTypeEnum member is listed above, so this is reached only by a value cast
			// from an undefined integer.
			return VnaEnum.GraphTypeEnum.ReturnLoss;
		}

		public static TerminatorType ToYTerminator(this VnaEnum.ScaleTypeEnum scaleType)
		{
			// The scale type goes through ToGraphType first, so two scale types that share a graph
			// type, such as Swr and DTFSwr, get the same Y terminator.
			return ToYTerminator(ToGraphType(scaleType));
		}

		public static VnaEnum.GraphTypeGroup ToGraphTypeGroup(this VnaEnum.GraphTypeEnum type)
		{
			switch (type)
			{
				case VnaEnum.GraphTypeEnum.ReturnLoss: 
				case VnaEnum.GraphTypeEnum.CableLoss:  
					return VnaEnum.GraphTypeGroup.RectilinearBottomGreaterThanTop;
				
				case VnaEnum.GraphTypeEnum.SWR:         
				case VnaEnum.GraphTypeEnum.Phase:       
				case VnaEnum.GraphTypeEnum.GroupDelay:  
					return VnaEnum.GraphTypeGroup.RectilinearTopGreaterThanBottom;

				case VnaEnum.GraphTypeEnum.SmithChartImpedance: 
					return VnaEnum.GraphTypeGroup.SmithChartImpedance;

				case VnaEnum.GraphTypeEnum.SmithChartAdmitance: 
					return VnaEnum.GraphTypeGroup.SmithChartAdmitance;

				case VnaEnum.GraphTypeEnum.Polar:
					return VnaEnum.GraphTypeGroup.Polar;
			}

			// Any graph type not listed, LogMag included, falls back to the
			// top-greater-than-bottom rectilinear group.
			return VnaEnum.GraphTypeGroup.RectilinearTopGreaterThanBottom;
		}

		public static TerminatorType ToYTerminator(this VnaEnum.GraphTypeEnum graphType)
		{
			switch(graphType)
			{
				case VnaEnum.GraphTypeEnum.SWR: return TerminatorType.UnitLessUnit;
				case VnaEnum.GraphTypeEnum.Phase: return TerminatorType.AngleUnit;
				case VnaEnum.GraphTypeEnum.UnwrapPhase: return TerminatorType.AngleUnit;
				// LinMagAndPhase uses UnitLessUnit for its first Y axis; ToY2Terminator gives its
				// second axis AngleUnit.
				case VnaEnum.GraphTypeEnum.LinMagAndPhase: return TerminatorType.UnitLessUnit;
				case VnaEnum.GraphTypeEnum.GroupDelay: return TerminatorType.TimeUnit;
				case VnaEnum.GraphTypeEnum.SmithChartImpedance: return TerminatorType.OhmUnit;
				case VnaEnum.GraphTypeEnum.Real: return TerminatorType.UnitLessUnit;
				case VnaEnum.GraphTypeEnum.Imaginary: return TerminatorType.UnitLessUnit;
				case VnaEnum.GraphTypeEnum.RealImpedance:
				case VnaEnum.GraphTypeEnum.ImaginaryImpedance: 
				case VnaEnum.GraphTypeEnum.RealImpedAndImagImped: return TerminatorType.OhmUnit;
				case VnaEnum.GraphTypeEnum.SmithChartAdmitance: return TerminatorType.SiemensUnit;
				// LogMag, ReturnLoss, CableLoss, Polar, LogMagDivByTwo and LogMagAndPhase all fall
				// here and use PowerUnit (dB).
				default:	 return TerminatorType.PowerUnit;
			}
		}
		
		/// <summary>
		/// Terminator for the second Y axis; for graph types drawn with two quantities it may
		/// differ from ToYTerminator (for example, LogMagAndPhase gives PowerUnit there and AngleUnit here).
		/// </summary>
		public static TerminatorType ToY2Terminator(this VnaEnum.GraphTypeEnum graphType)
		{
			switch(graphType)
			{
				case VnaEnum.GraphTypeEnum.SWR:
				case VnaEnum.GraphTypeEnum.Phase:
				case VnaEnum.GraphTypeEnum.GroupDelay:
				case VnaEnum.GraphTypeEnum.Real:
				case VnaEnum.GraphTypeEnum.Imaginary:
				case VnaEnum.GraphTypeEnum.RealImpedance:
				case VnaEnum.GraphTypeEnum.ImaginaryImpedance:
				case VnaEnum.GraphTypeEnum.UnwrapPhase:
					return TerminatorType.UnitLessUnit;
					
				case VnaEnum.GraphTypeEnum.SmithChartImpedance:
				case VnaEnum.GraphTypeEnum.RealImpedAndImagImped:
					return TerminatorType.OhmUnit;
					
				case VnaEnum.GraphTypeEnum.SmithChartAdmitance:
					return TerminatorType.SiemensUnit;					
					
				case VnaEnum.GraphTypeEnum.LogMagAndPhase:
				case VnaEnum.GraphTypeEnum.LinMagAndPhase:
					return TerminatorType.AngleUnit;
					
				default:
					return TerminatorType.PowerUnit;
			}
		}

		public static TerminatorType ToXTerminator(this VnaEnum.SweepDomainEnum sweepDomain, DistanceUnit distanceUnit)
		{
			switch (sweepDomain)
			{
				case VnaEnum.SweepDomainEnum.Distance:
					// Only the distance domain depends on the unit: Meter selects the meter
					// terminator, and every other DistanceUnit selects feet.
					if (distanceUnit == DistanceUnit.Meter)
						return TerminatorType.DistanceMeterUnit;
					else
						return TerminatorType.DistanceFtUnit;

				case VnaEnum.SweepDomainEnum.Time:
					return TerminatorType.TimeUnit;
				
				// Frequency, along with any undefined value, uses the Frequency terminator.
				default:
					return TerminatorType.FreqUnit;
			}
		}

	}
}
