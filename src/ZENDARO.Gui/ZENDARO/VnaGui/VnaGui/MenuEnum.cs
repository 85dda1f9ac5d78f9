/*
 * Holds shared menu constants: static string arrays for menu choices and nested enums for the same
 * or related choices. Many arrays list their entries in the same order as a matching enum, so an
 * enum value cast to int can index the array, though several pairs differ in length. Besides an
 * empty constructor the class has only static and nested members, so creating an instance gives no
 * state. GPSState here is the state GPSWindow derives from its GPS view and uses to choose row
 * styles.
 */
using System;

namespace ZENDARO.VnaGui.VnaGui
{
    public class MenuEnum
    {
        /// <summary>
        /// Empty; every other member is static or nested, so an instance holds nothing.
        /// </summary>
        public MenuEnum()
        {
        }

        #region Activetrace Number

        /// <summary>
        /// Five counts in the same order as the first five DataPoints members.
        /// </summary>
        public static String[] SonicDataPointsString = new[] { "130", "259", "517", "1033", "2065"};
        /// <summary>
        /// Same five entries as the array above; DataPoints has eight members, so Points4129 and
        /// later have no entry here.
        /// </summary>
        public static String[] DataPointsString = new[] { "130", "259", "517", "1033", "2065"};

        /// <summary>
        /// Order matches SweepType: Continuous, Single, External.
        /// </summary>
        public static String[] SweepTypeString = new[] { "ContinuousSweep", "Single", "ExtTrigger"};

        /// <summary>
        /// Order matches ClassicGraphType, one entry per member.
        /// </summary>
        public static String[] ClassicGraphTypeString = new[] { "FreqSWR", "FreqRL", "CableLossOnePort", "DTFSWR", "DTFRL"};
        /// <summary>
        /// Order matches SingleGraphType: return loss, DTF return loss, cable loss, VSWR, DTF VSWR.
        /// </summary>
        public static String[] SingleGraphTypeString = new[]
                                                           {
                                                               "Graph_ReturnLoss", "Graph_DTF_ReturnLoss", "Graph_CableLoss", "Graph_VSWR", "Graph_DTF_VSWR"
                                                           };

        /// <summary>
        /// Three entries in DualGraphType order.
        /// </summary>
        public static String[] DualGraphTypeString = new[]{"Graph_ReturnLoss_DTF", "Graph_VSWR_DTF", "Graph_CableLossDTFReturnLoss"};

        /// <summary>
        /// Four entries matching the CalMode members in order.
        /// </summary>
        public static String[] CalModeStrings = new[] { "OSL", "InstaCal", "TRES", "OSLTRES"};
        /// <summary>
        /// The first two CalMode entries only, OSL and InstaCal.
        /// </summary>
        public static String[] CalModeClassicStrings = new[] { "OSL", "InstaCal"};

        /// <summary>
        /// Order matches WindowingType.
        /// </summary>
        public static String[] WindowingString = new[] { "Rectangular", "Nominal", "LowSideLobe", "MinSideLobe"};

        /// <summary>
        /// Eight entries, M1 to M8, one per MarkerNumber member.
        /// </summary>
        public static String[] MarkerNumString = new[] { "M1", "M2", "M3", "M4", "M5", "M6", "M7", "M8"};

        /// <summary>
        /// Order matches MarkerDisplayType: table, marker only, none.
        /// </summary>
        public static String[] MarkerDisplayTypeString = new[]
                                                             {
                                                                 "MkrDisplayTable", "MkrDisplayMkrOnly", "MkrDisplayNone"
                                                             };

        /// <summary>
        /// Six entries in VnaMenuKeys order; the fifth, "Mkr", pairs with Marker.
        /// </summary>
        public static String[] VnaMenuKeysString = new string[]{ "Measurement", "FreqDist",
                                                                 "Amplitude",
                                                                 "Calibration", "Mkr", "Limit"
                                                               };
        /// <summary>
        /// Order matches InstaCalControls: Off, Open, Short, Load.
        /// </summary>
        public static String[] InstaCalControlsString = new[] { "Off", "Open", "Short", "Load"};
        public static String[] TraceDisplayModeString = new[] { "TraceOnly", "MemoryOnly", "TraceAndMemory"};

        /// <summary>
        /// Four entries: index 3 is the average operation, the value of TraceMathOperation.Average.
        /// </summary>
        public static String[] TraceMathOperationString = new[] { "TRMathNone", "TRSubMem", "TRPlusMem", "TRAvgMem"};
        /// <summary>
        /// Five entries: index 3 is multiply and index 4 divide, the values of
        /// TraceMathOperation.Multiplication and Division.
        /// </summary>
        public static String[] TraceDataOperationString = new[] { "TRMathNone", "TRSubMem", "TRPlusMem", "TRMultiplyMem", "TRDivideMem"};

        /// <summary>
        /// Covers only the first four SParam members; the user entries are in
        /// ExpandedSParamStrings.
        /// </summary>
        public static String[] SParamStrings = new[]{"S11", "S21", "S12", "S22"};
        /// <summary>
        /// Eight entries in SParam order, so UserDefine1 (value 4) maps to "User1".
        /// </summary>
        public static String[] ExpandedSParamStrings = new[]{"S11", "S21", "S12", "S22", "User1", "User2", "User3", "User4"};
        /// <summary>
        /// Lower-case names in the same order as NonRatioVna.
        /// </summary>
        public static String[] NumeratorStrings = new[]{"a1", "b1", "a2", "b2"};

        public static String[] DrivingPortStrings = new[]{"Port 1", "Port 2"};

        public static String[] DomainTypeStrings = new[]{"Frequency", "Distance", "Time"};

        /// <summary>
        /// Four entries matching TraceNum Tr1 to Tr4.
        /// </summary>
        public static String[] TraceNumStrings = new[]{"Tr1", "Tr2", "Tr3", "Tr4"};

        /// <summary>
        /// Order matches LowPassResponseType: Impulse, Step.
        /// </summary>
        public static String[] TDLowPassResponseStrings = new[]{"Impulse (LPI)", "Step (LPS)"};
        /// <summary>
        /// Order matches BandPassResponseType: Standard, Phasor.
        /// </summary>
        public static String[] TDBandPassResponseStrings = new[]{"Standard (BP)", "Phasor Impulse (BPI)"};

        public static String[] VnaMeasMenuKeyStrings = new[] { "ActiveTrace", "S Parameter",
                                                               "GraphType", 
                                                               "SweepDomain", "# of Traces",
                                                               "Trace Format"
                                                             };
        /// <summary>
        /// Four layout names in the same order as LayoutEnum members.
        /// </summary>
        public static String[] LayoutStrings = new[]{ "Single", "Dual", "Tri", "Quad"};
        public static String[] KittyHawkAdvancedGraphTypeStrings = new[] { "Transmission (2-Port)", "Transmission (Ext. Sensor)", "Smith Chart", "1-Port Phase" };
        public static String[] SonicAdvancedGraphTypeStrings = new[] { "Smith Chart", "1-Port Phase", "Transmission (Ext. Sensor)" };

        /// <summary>
        /// Order matches DutLineType; the next two arrays match CalMethod and CalType the same way.
        /// </summary>
        public static String[] CalLineStrings = new[]{"Coax", "Waveguide"};
        public static String[] CalMethodStrings = new[]{ "SOLT", "SSLT"};
        public static String[] CalSweepTypeStrings = new[]{ "Standard", "Flex"};

        /// <summary>
        /// Order matches AdvanceLimitState: Off, Single, Segmented.
        /// </summary>
        public static String[] AdvanceLimitSelectionStateString = new []{"Off", "Single", "Segmented"};
        #endregion
        #region Activetrace

        /// <summary>
        /// Two members, while TraceNumStrings and TraceNum have four.
        /// </summary>
        public enum ActiveTraceNumber
        {
            TR1,
            TR2,
        }
        #endregion

        #region Cal menu

        public enum CalMode
        {
            OSL,
            Instacal,
            TRES,
            OSLTRES
        }

        public enum OnOff
        {
            On,
            Off
        }

        #endregion

        #region WindowingType
        public enum WindowingType
        {
            Rectangluar,
            Nominal,
            LowSideLobe,
            MinSideLobe,
        }
        #endregion
        /// <summary>
        /// Eight markers; values 0 to 7 line up with MarkerNumString.
        /// </summary>
        public enum MarkerNumber
        {
            Mkr1,
            Mkr2,
            Mkr3,
            Mkr4,
            Mkr5,
            Mkr6,
            Mkr7,
            Mkr8
        }

        #region Marker
        public enum MarkerDisplayType
        {
            MkrTable,
            MkrOnly,
            MkrOff
        }

        public enum MarkerType
        {
            Reference,
            Delta
        }
        #endregion

        #region Limit/Marker Seg
        /// <summary>
        /// None comes last with value 3, after the three real domains.
        /// </summary>
        public enum MenuDomain
        {
            Frequency,
            Distance,
            Time,
            None           
        }
        #endregion
        public enum InstaCalControls
        {
            Off,
            Open,
            Short,
            Load
        }

        /// <summary>
        /// A1AndB1 is a separate member with value 2, not a flag combination of A1 and B1.
        /// </summary>
        public enum NonRatioParams
        {
            A1,
            B1,
            A1AndB1
        }

        public enum NonRatioVna
        {
            A1,
            B1, 
            A2,
            B2
        }

        public enum VnaMenuKeys
        {
            Measurement,
            FreqDist,
            Amplitude,
            Calibration,
            Marker,
            Limit
        }

        #region DataPoints
        /// <summary>
        /// Eight members with values 0 to 7; only 0 to 4 have strings in DataPointsString.
        /// </summary>
        public enum DataPoints
        {
            Points130,
            Points259,
            Points517,
            Points1033,
            Points2065,
            Points4129,
            Points8257,
            Points16513
        }
        #endregion
        #region Sweep Controls
        public enum SweepType
        {
            Continuous,
            Single,
            External
        }
        #endregion
        #region Trace Controls
        public enum TraceDisplayMode
        {
            TraceOnly,
            MemoryOnly,
            TraceAndMemory
        }

        /// <summary>
        /// Multiplication is declared equal to Average, so both have value 3 and compare equal; a
        /// switch cannot hold separate cases for them, and Division follows with 4.
        /// </summary>
        public enum TraceMathOperation
        {
            None,
            Subtraction,
            Addition,
            Average,
            Multiplication = Average,
            Division
        }

        /// <summary>
        /// The four user-defined members carry values 4 to 7.
        /// </summary>
        public enum SParam
        {
            S11,
            S21,
            S12,
            S22,
            UserDefine1,
            UserDefine2,
            UserDefine3,
            UserDefine4
        }

        public enum DrivingPort
        {
            Port1,
            Port2
        }

        /// <summary>
        /// Three members in the same order as DomainTypeStrings.
        /// </summary>
        public enum DomainType
        {
            Freq,
            Dist,
            Time
        }

        public enum TraceNum
        {
            Tr1,
            Tr2,
            Tr3,
            Tr4
        }

        public enum LowPassResponseType
        {
            Impulse,
            Step
        }

        public enum BandPassResponseType
        {
            Standard,
            Phasor
        }

        #endregion

        #region Layout
        /// <summary>
        /// Four members in the same order as LayoutStrings: Single, Dual, Tri, Quad.
        /// </summary>
        public enum LayoutEnum
        {
            R1C1,
            R2C1,
            R2C2C1,
            R2C2
        }

        public enum DisplayFormat
        {
            Single,
            Dual
        }
        #endregion

        #region AdvanceSettings

        /// <summary>
        /// Four members; value 2 is SmithChart and value 3 OnePortPhase.
        /// </summary>
        public enum AdvanceGraphType
        {
            Transmission,
            TwoPortCableLoss,
            SmithChart,
            OnePortPhase
        }

        /// <summary>
        /// Three members; SmithChart is 0 here but 2 in AdvanceGraphType, so the two enums cannot
        /// be exchanged by value.
        /// </summary>
        public enum SonicAdvanceGraphType
        {
            SmithChart,
            OnePortPhase,
            ExtSensor
        }

        public enum DutLineType
        {
            Coax,
            Waveguide
        }

        public enum CalMethod
        {
            Solt,
            Sslt
        }

        public enum CalType
        {
            Standard,
            Flex
        }

        public enum AdvanceLimitState
        {
            Off,
            Single,
            Segmented
        }

        #endregion
        #region ClassicMenu

        /// <summary>
        /// Order matches ClassicGraphTypeString, value 0 to 4.
        /// </summary>
        public enum ClassicGraphType
        {
            FreqSWR,
            FreqRL,
            CableLoss,
            DTFSWR,
            DTFRL
        }

        public enum SingleGraphType
        {
            ReturnLoss,
            DTFReturnLoss,
            CableLoss,
            VSWR,
            DTFVSWR,
        }

        public enum DualGraphType
        {
            ReturnLossAndDTFReturnLoss,
            SWRAndDTFSWR,
            CableLossAndDTFReturnLoss
        }
        #endregion
        #region SweepState
        public enum SweepState
        {
            Run,
            Hold
        }
        #endregion
        #region Distance Unit
        public enum DistanceUnit
        {
            Meter,
            Ft
        }
        #endregion

        /// <summary>
        /// GPSWindow maps Connected with current data to ConnectedSignalDetected, Connected with
        /// last data to ConnectedSignalLost, other Connected cases to ConnectedNoSignal, and
        /// unconnected cases to NotConnectedSignalLost or NotConnected; it also casts the view's
        /// state to this enum by value.
        /// </summary>
        public enum GPSState
        {
            NotConnected,
            ConnectedNoSignal,
            ConnectedSignalDetected,
            ConnectedSignalLost,
            NotConnectedSignalLost
        }

        #region ACCAdministration
        public enum RFImmunity
        {
            High,
            Low
        }

        public enum PowerLevel
        {
            High,
            Low
        }
        #endregion

        #region Battery Status
        /// <summary>
        /// Three runs of nine levels: plain members hold 0 to 8, Connected members 9 to 17,
        /// BatteryFull 18, Warning members 19 to 27 and BatteryNone 28, so the same level is 9
        /// apart between plain and Connected and 19 apart between plain and Warning.
        /// </summary>
        public enum BatteryStatus
        {
            BatteryRed,
            BatteryYellow,
            Battery25,
            Battery37P5,
            Battery50,
            Battery62P5,
            Battery75,
            Battery87P5,
            Battery100,
            BatteryConnectedRed,
            BatteryConnectedYellow,
            BatteryConnected25,
            BatteryConnected37P5,
            BatteryConnected50,
            BatteryConnected62P5,
            BatteryConnected75,
            BatteryConnected87P5,
            BatteryConnected100,
            BatteryFull,
            BatteryWarningRed,
            BatteryWarningYellow,
            BatteryWarning25,
            BatteryWarning37P5,
            BatteryWarning50,
            BatteryWarning62P5,
            BatteryWarning75,
            BatteryWarning87P5,
            BatteryWarning100,
            BatteryNone
        }


        #endregion
    }
}
