/*
 * Gathers the view layer's enumerations, static lookup tables that turn enum values into display
 * labels, short codes, default cal kits and bandwidth numbers, and extension methods that convert
 * between trace, graph, scale, response, measurement, connector and cal kit types. The tables are
 * public static fields built once and shared by every caller, and the methods read them:
 * ToConnectorString chains IsUserDefined, ToUserDefineConnectorId (DefaultCalKits) and
 * ConnectorTypeNames, and ToNearestIFBWValue maps an allowed list through IFBWValues before
 * GetNearestIFBW picks a value. The switch-based conversions fall back to a fixed member for
 * unlisted input, while dictionary indexer lookups throw KeyNotFoundException for missing keys.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.CalKits;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    /// Holds no instance state: its members are nested enums, public static tables filled when the
    /// class is first used, and static methods. Because the tables are plain public fields, every
    /// caller sees the same dictionary and list objects.
    /// </summary>
    public static class GuiEnum
    {
        #region Enumerations

        /// <summary>
        /// The four aliases share values with the first four members, so RequestSuccessfull ==
        /// AutoReferenceCompleted is true. A switch cannot have case labels for both names of one
        /// value, and ToString on such a value may return either name.
        /// </summary>
        public enum AutoReferenceMesssageEnum
        {
            /// <summary>
            /// Value 0, so an unset field of this type reads as AutoReferenceCompleted.
            /// </summary>
            AutoReferenceCompleted,
            NoTraceAvailableOnPortSelected,
            MultipleTracesOnPortSelected,
            ErrorEncountered,
            // Other names the views use for the results above.
            RequestSuccessfull = AutoReferenceCompleted,
            IgnoreThisPort = NoTraceAvailableOnPortSelected,
            MoreThatOneMatch = MultipleTracesOnPortSelected,
            InternalError = ErrorEncountered 
        }

        public enum ColorScheme
        {
            Standard,
            Daytime,
            Nighttime
        }

        public enum LineType
        {
            Coax,
            Waveguide
        }
        public enum AppConfigType
        {
            Standard,
            None
        }
        public enum ColorMode
        {
            Normal,
            Inverted
        }

        /// <summary>
        /// Raw and UNCORRECTED both equal Absolute (0), and HasReference equals Relative (1).
        /// Invalid keeps the value 2 because it is declared before the aliases, which take existing
        /// values and add none.
        /// </summary>
        public enum DataType
        {
            Absolute,
            Relative,
            Invalid,
            Raw = Absolute,
            HasReference = Relative,
            UNCORRECTED = Absolute
        }

        public enum DataMathOperation
        {
            Normal,
            Addition,
            Subtraction,
            Multiplication,
            Division,
        }

        /// <summary>
        /// NoData is 0 and so the value of an uninitialised field. Current and Stale are aliases
        /// for CurrentData (1) and LastData (2).
        /// </summary>
        public enum DataState
        {
            NoData,
            CurrentData,
            LastData,
            Current = CurrentData,
            Stale = LastData
        }

        public enum TraceMathOperation
        {
            None,
            Addition,
            Subtraction,
            Average
        }

        public enum LabelLocation
        {
            Header,
            Footer
        }

        /// <summary>
        /// Single is 0, so the default display format is Single.
        /// </summary>
        public enum DisplayFormat
        { 
            Single,
            Dual,
        }

        public enum TracesShown
        {
            TraceOnly,
            MemoryOnly,
            TraceAndMemory
        }

        public enum AreaSelection
        {
            GraphOnly,
            FullScreen
        }

        public enum MarkerPosition
        {
            Start,
            Middle,
            End,
        }

        /// <summary>
        /// The last two modes name a range between markers; the first two have no such bound.
        /// </summary>
        public enum TrackingMode
        {
            Peak,
            Valley,
            PeakBetweenMarkers,
            ValleyBetweenMarkers
        }

        public enum MarkerType
        {
            Reference,
            Delta
        }

        /// <summary>
        /// Values are explicit and not contiguous: None 0, Trace 1, Table 3, and no member has 2.
        /// Code that casts from an integer must use these exact numbers, and default(MarkerReadout)
        /// is None even though None is declared last.
        /// </summary>
        public enum MarkerReadout
        {
            Trace = 1,
            Table = 3,
            None = 0
        }

        public enum MarkerDisplayMode
        {
            MarkerAndTableOn,
            MakerOnOnly,
            MarkerAndTableOff,
            MaxPeak,
            Bar,
        }

        public enum DomainEnum
        { 
            Freq,
            Distance,
            Time
        }
        

        /// <summary>
        /// Members take 0 to 15 by position. Each conversion below has its own fallback: a new
        /// member gets the ReturnLoss scale, S11 response, Frequency domain, ReturnLoss graph and
        /// ReturnLoss measurement unless those switches are extended. It also needs a
        /// TraceTypeShortNames entry, or label lookups throw.
        /// </summary>
        public enum TraceTypeEnum
        {
            ReturnLoss,
            CableLoss,
            SWR,
            DTFReturnLoss,
            DTFSwr,
            LogMagA1,
            LogMagB1,
            ScalarCableLoss,
            Phase,
            Transmission,
            SMITH,
            GroupDelay,
            LogMagA2,
            LogMagB2,
            UnwrapPhase,
            // The real/imaginary trace that the SCPI trace command refuses on CAA instruments (019).
            REAL_IMAG,
        }

        /// <summary>
        /// NotOk is 0, so an unset status reads as NotOk rather than NA.
        /// </summary>
        public enum CalValidStatus
        {
            NotOk,
            Ok,
            NA,
        }

        /// <summary>
        /// The first fifteen members take 0 to 14 by position, with ThruUpdate at 14. CalTypeNames
        /// and CalTypeNamesVna label the first fourteen, CalTypeNamesShortForm also labels
        /// ThruUpdate, and none of the tables labels anything from None upward.
        /// </summary>
        public enum CalType
        {
            ResponsePort1,
            ResponsePort2,
            ResponseBothPorts,
            FullTwoPort,
            OnePathTwoPortForward,
            OnePathTwoPortReverse,
            TFRForwardPath,
            TFRReversePath,
            TFRBothPaths,
            FullReflPort1,
            FullReflPort2,
            FullReflBothPorts,
            OnePathTwoPortForwardSensor,
            TFRForwardSensor,
            ThruUpdate,
            // Cal types of the VNA and cable-and-antenna views with no counterpart above.
            None = 100,
            FullSOLT_1_2,
            FullSOLT_2_2,
            OnePortSOLT1,
            OnePortSOLT1_2,
            OnePortSOLT2_2,
            S1Port,
            S1Port1_2,
            S1Port2_2,
            ScalarLow,
            ScalarHigh,
            LowStabVectorial,
            LowStabVectorial1Port,
            LowStabVectorial2Port,
            LowStabVectorial4Port,
            NPort_Cascade_1_Port,
            NPort_Cascade_2_Ports,
            NPort_Cascade_1_Port_and_Line,
            NPort_Cascade_2_Ports_and_Lines
        }

        public enum CalModeType
        {
            Standard,
            ThruUpdate
        }

        /// <summary>
        /// SonicCalMethodToString has an entry for each of these four members, and ToSonicCalMethod
        /// produces them from a CalType and a CalMode.
        /// </summary>
        public enum SonicCalMethod
        {
            OSL,
            Instacal,
            TransExternalSensor,
            OnePathTwoPortForwardSensor
        }

        public enum CalMethod
        {
            SOLT,
            SSLT
        }

        /// <summary>
        /// Values are implicit by position: the twelve fixed coax connectors are 0 to 11, the ten
        /// waveguide bands 12 to 21, the four user-defined families of ten 22 to 61, None 62, and
        /// the other-instrument members 63 onward. IsUserDefined, ConnectorTypeNames and
        /// DefaultCalKits each list members explicitly, so a new member must be added to each of
        /// them that applies.
        /// </summary>
        public enum ConnectorType
        {
            KConn_M,
            KConn_F,
            NConn_M,
            NConn_F,
            SMA_M,
            SMA_F,
            TNC_M,
            TNC_F,
            SevenSixteen_M,
            SevenSixteen_F,
            FourPointThree_M,
            FourPointThree_F,
            WG11,
            WG12,
            WG13,
            WG14,
            WG15,
            WG16,
            WG17,
            WG18,
            WG20,
            WG22,
            CoaxSolxUserDefined1,
            CoaxSolxUserDefined2,
            CoaxSolxUserDefined3,
            CoaxSolxUserDefined4,
            CoaxSolxUserDefined5,
            CoaxSolxUserDefined6,
            CoaxSolxUserDefined7,
            CoaxSolxUserDefined8,
            CoaxSolxUserDefined9,
            CoaxSolxUserDefined10,
            CoaxSsltUserDefined1,
            CoaxSsltUserDefined2,
            CoaxSsltUserDefined3,
            CoaxSsltUserDefined4,
            CoaxSsltUserDefined5,
            CoaxSsltUserDefined6,
            CoaxSsltUserDefined7,
            CoaxSsltUserDefined8,
            CoaxSsltUserDefined9,
            CoaxSsltUserDefined10,
            WaveguideSolxUserDefined1,
            WaveguideSolxUserDefined2,
            WaveguideSolxUserDefined3,
            WaveguideSolxUserDefined4,
            WaveguideSolxUserDefined5,
            WaveguideSolxUserDefined6,
            WaveguideSolxUserDefined7,
            WaveguideSolxUserDefined8,
            WaveguideSolxUserDefined9,
            WaveguideSolxUserDefined10,
            WaveguideSsltUserDefined1,
            WaveguideSsltUserDefined2,
            WaveguideSsltUserDefined3,
            WaveguideSsltUserDefined4,
            WaveguideSsltUserDefined5,
            WaveguideSsltUserDefined6,
            WaveguideSsltUserDefined7,
            WaveguideSsltUserDefined8,
            WaveguideSsltUserDefined9,
            WaveguideSsltUserDefined10,
            /// <summary>
            /// Has the label "--" in ConnectorTypeNames but no DefaultCalKits entry.
            /// ToConnectorString(None) gives "--", while ToUserDefineConnectorId(None) throws
            /// KeyNotFoundException.
            /// </summary>
            None,

            // Connector types of other instruments that the SCPI connector mapping names (019
            // CommandHelper); none of this instrument's kits has them.
            TUNED_MALE_7_16,
            TUNED_FEM_7_16,
            TUNED_TWO_2_8MM_MALE,
            TUNED_TWO_2_8MM_FEMALE,
            TUNED_TWO_4_8MM_MALE,
            TUNED_TWO_4_8MM_FEMALE,
            N_A_50,
            N_C_24,
            N_C_40,
            N_D_50,
            N_F_40,
            _85050_U85033_SERIES
        }

        /// <summary>
        /// Inside GuiEnum the simple name GraphTypeEnum binds to this nested two-member enum, not
        /// to the VnaEnum type brought in by the using static directive. GraphTypeShortNames and
        /// ToGraphType therefore spell out ZENDARO.VnaApp.VnaEnum.GraphTypeEnum to reach the other
        /// one.
        /// </summary>
        public enum GraphTypeEnum
        { 
            LogMag,
            SWR
        }

        /// <summary>
        /// ReturnLoss is pinned to 1, so no member is 0 and default(MeasurementType) is an unnamed
        /// value that ToSingleTraceType and ToDualTraceType both reject. ToSingleTraceType accepts
        /// ReturnLoss through B1 (1 to 7) and ToDualTraceType accepts the four combined types (8 to
        /// 11); both reject every later member.
        /// </summary>
        public enum MeasurementType
        {
            ReturnLoss = 1,
            CableLoss,
            SWR,
            DTFReturnLoss,
            DTFSWR,
            A1,
            B1,
            /// <summary>
            /// Combined types from here to A1AndB1 are the ones ToDualTraceType splits into a first
            /// and second trace.
            /// </summary>
            ReturnLossAndDTFReturnLoss,
            SWRAndDTFSWR,
            CableLossAndDTFReturnLoss,
            A1AndB1,
            // Measurement types of other instruments that the presenters name.
            DeembedNetwork,
            ImportedCalNetwork,
            Imbalance,
            Cw,
            PulsedCw,
            PulsedSParameter,
            AmplitudeVsFrequency,
            SParameter,
            // The VNA graph formats the measurement buttons choose from.
            LogM,
            LogPA,
            Phase,
            GroupDelay,
            LinPA,
            LinPB,
            LinAB,
            LinPARatio,
            LinPBRatio,
            LinABRatio,
        }

        /// <summary>
        /// Polar's explicit 4 is the value it would get by position after Impedance (3).
        /// VVMMeasurementFormatsViewToString labels the other four members but not Polar.
        /// </summary>
        public enum MeasurementFormat
        { 
            LogMagAndPhase,
            LinMagAndPhase,
            VSWR,
            Impedance,
            Polar = 4
        }

        public enum CalPort
        {
            Port1,
            Port2,
            Port12
        }

        /// <summary>
        /// ToSonicCalMethod tests only for Automatic, so Manual and OneWay both go through its
        /// CalType switch.
        /// </summary>
        public enum CalMode
        {
            Manual,
            Automatic,
            OneWay
        }

        //Time Domain
        public enum TDWindowType
        {
            /// <summary>
            /// Values are pinned 0 to 3, so each member keeps its number even if the declarations
            /// are reordered.
            /// </summary>
            Rectangluar = 0,
            Nominal = 1,
            LowSideLobe = 2,
            MinSideLobe = 3
        }


        public enum EventLogName
        {
            System,
            Operation,
            Debug,
            KeyStrokes,
            SCPI
        }

        public enum OperationMode
        {
            Standard,
            Service,
            Debug,
            OfflineMode,
            MANUAL
        }

        /// <summary>
        /// State of Sweep Run/Hold by Front Panel
        /// </summary>
        public enum SweepState
        {
            Run,
            Hold,
            Compromised
        }

        public enum SweepType
        {
            Single,
            Continuous,
            ExternalTrigger,
            // A sweep type the SCPI sweep state command refuses to change (019); nothing sets it.
            Hold
        }

        /// <summary>
        /// Declared from widest to narrowest. IFBWValues gives each member its number, and IFBWVNA
        /// and IFBWCAA keep this descending order, which GetNearestIFBW relies on.
        /// </summary>
        public enum IFBWEnum
        {
            _100kHz,
            _50kHz,
            _20kHz,
            _10kHz,
            _5kHz,
            _2kHz,
            _1kHz,
            _500Hz,
            _200Hz,
            _100Hz,
            _50Hz,
            _20Hz,
            _10Hz,
        }

        public enum IPAddressType
        {
            Static,
            Dynamic,
        }

        public enum RFImmunityState
        {
            High,
            Low
        }

        public enum GPSState
        {

            NotConnected,
            Connected
        }

        /// <summary>
        /// NoFault is an alias for None (2), so a fault-free state compares equal under either
        /// name. Temperature is 0 and is therefore the value of an uninitialised FaultState.
        /// </summary>
        public enum FaultState
        {

            Temperature,
            FaultUnit,
            None,
            NoFault = None
        }

        /// <summary>
        /// English is 0 and is the default of an unset choice.
        /// </summary>
        public enum LanguageChoice
        {
            English,
            French,
            German,
            Italian,
            Spanish,
            Russian,
            Portugese,
            Japanese,
            Korean,
            Chinese
        }
       
        /// <summary>
        /// Classic is 0 and therefore default(SkinType); the member named Default has the value 2,
        /// not 0.
        /// </summary>
        public enum SkinType
        {
            Classic,
            Advance,
            // Skins of other instruments that the presenters' application switch names.
            Default,
            PNA
        }

        public enum PowerCalStatus
        {
            InProgress,
            Complete,
            Aborted,
            Erased
        }


        public enum SortType
        {
            Name,
            FileType,
            Size,
            Date
        }

        public enum SortOrder
        {
            Ascending,
            Descending
        }

        /// <summary>
        /// Measurement types take 0 to 9 by position, and the display formats are pinned from 100
        /// (Amplitude 100 through Imaginary 103). The two groups share one enum without overlapping
        /// values. VVMMeasurementTypeViewToString labels only Reflection, Transmission, AOverB and
        /// BOverA.
        /// </summary>
        public enum VVMMeasurementType
        {
            Reflection,
            Transmission,
            AOverB,
            BOverA,
            AOverOne,
            BOverOne,
            S12,
            // Measurement types of the VVM presenter with no counterpart above.
            SParam22,
            SParam21ExternalRef,
            SParam12ExternalRef,
            // The display formats of a VVM measurement.
            Amplitude = 100,
            Phase,
            Real,
            Imaginary
        }

        public enum SParamEnum
        {
            S11,
            S21,
            S12,
            S22
        }

        #endregion

        /// <summary>
        /// Labels fourteen of the sixteen trace types. UnwrapPhase and REAL_IMAG have no entry, so
        /// the indexer throws KeyNotFoundException for them; where they can occur, TryGetValue or
        /// ContainsKey is needed.
        /// </summary>
        public static Dictionary<TraceTypeEnum, string> TraceTypeShortNames = new Dictionary<TraceTypeEnum, string>()
        {
            {TraceTypeEnum.ReturnLoss, "Return Loss"},
            {TraceTypeEnum.CableLoss, "Cable Loss"},
            {TraceTypeEnum.SWR, "VSWR"},
            {TraceTypeEnum.DTFReturnLoss, "DTF Return Loss"},
            {TraceTypeEnum.DTFSwr, "DTF VSWR"},
            {TraceTypeEnum.LogMagA1, "A1"},
            {TraceTypeEnum.LogMagB1, "B1"},
            {TraceTypeEnum.ScalarCableLoss, "Transmission (Ext. Sensor)"},
            {TraceTypeEnum.Phase, "Phase"},
            {TraceTypeEnum.Transmission, "Transmission (2-Port)"},
            {TraceTypeEnum.SMITH, "Smith"},
            {TraceTypeEnum.GroupDelay, "Group Delay"},
            {TraceTypeEnum.LogMagA2, "A2"},
            {TraceTypeEnum.LogMagB2, "B2"},
        };

        /// <summary>
        /// Every graph type that ToGraphType can return (ReturnLoss, CableLoss, SWR, GroupDelay,
        /// LogMag, Phase, UnwrapPhase, SmithChartImpedance) has an entry here. Chaining ToGraphType
        /// into this table therefore finds a label for any trace type.
        /// </summary>
        public static Dictionary<ZENDARO.VnaApp.VnaEnum.GraphTypeEnum, string> GraphTypeShortNames = new Dictionary<ZENDARO.VnaApp.VnaEnum.GraphTypeEnum, string>()
        {
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.LogMag, "Log Mag"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.ReturnLoss, "Return Loss"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.CableLoss, "Cable Loss"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.SWR, "SWR"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.Phase, "Phase"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.UnwrapPhase, "Unwrap Ph"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.SmithChartImpedance, "Smith"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.SmithChartAdmitance, "Inv Smith"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.GroupDelay, "Group Delay"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.Polar, "Log Polar"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.Real, "Real"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.Imaginary, "Imaginary"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.RealImpedance, "Real Imp"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.ImaginaryImpedance, "Imaginary Imp"},
            {ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.LogMagDivByTwo, "Log Mag/2"},
        };

        /// <summary>
        /// Every member from KConn_M through None has a label; the twelve members after None have
        /// none, and lookups for them throw. The forty user-defined members reuse "User 1" to "User
        /// 10" across the four families, so a label alone does not identify the member.
        /// ToConnectorString and ToCalKitName add the cal kit label after it.
        /// </summary>
        public static Dictionary<ConnectorType, string> ConnectorTypeNames = new Dictionary<ConnectorType, string>()
        {
            {ConnectorType.KConn_M, "K (male)"},
            {ConnectorType.NConn_M, "N (male)"},
            {ConnectorType.SMA_M, "SMA (male)"},
            {ConnectorType.TNC_M, "TNC (male)"},
            {ConnectorType.SevenSixteen_M, "7/16 (male)"},
            {ConnectorType.FourPointThree_M, "4.3-10 (male)"},
            {ConnectorType.KConn_F, "K (female)"},
            {ConnectorType.NConn_F, "N (female)"},
            {ConnectorType.SMA_F, "SMA (female)"},
            {ConnectorType.TNC_F, "TNC (female)"},
            {ConnectorType.SevenSixteen_F, "7/16 (female)"},
            {ConnectorType.FourPointThree_F, "4.3-10 (female)"},
            {ConnectorType.CoaxSolxUserDefined1, "User 1"},
            {ConnectorType.CoaxSolxUserDefined2, "User 2"},
            {ConnectorType.CoaxSolxUserDefined3, "User 3"},
            {ConnectorType.CoaxSolxUserDefined4, "User 4"},
            {ConnectorType.CoaxSolxUserDefined5, "User 5"},
            {ConnectorType.CoaxSolxUserDefined6, "User 6"},
            {ConnectorType.CoaxSolxUserDefined7, "User 7"},
            {ConnectorType.CoaxSolxUserDefined8, "User 8"},
            {ConnectorType.CoaxSolxUserDefined9, "User 9"},
            {ConnectorType.CoaxSolxUserDefined10, "User 10"},
            {ConnectorType.CoaxSsltUserDefined1, "User 1"},
            {ConnectorType.CoaxSsltUserDefined2, "User 2"},
            {ConnectorType.CoaxSsltUserDefined3, "User 3"},
            {ConnectorType.CoaxSsltUserDefined4, "User 4"},
            {ConnectorType.CoaxSsltUserDefined5, "User 5"},
            {ConnectorType.CoaxSsltUserDefined6, "User 6"},
            {ConnectorType.CoaxSsltUserDefined7, "User 7"},
            {ConnectorType.CoaxSsltUserDefined8, "User 8"},
            {ConnectorType.CoaxSsltUserDefined9, "User 9"},
            {ConnectorType.CoaxSsltUserDefined10, "User 10"},
            {ConnectorType.WG11, "WG11A/WR229/R40 (3.30 to 4.90 GHz)"},
            {ConnectorType.WG12, "WG12/WR187/R48 (3.95 to 5.85 GHz)"},
            {ConnectorType.WG13, "WG13/WR159/R58 (4.90 to 7.00 GHz)"},
            {ConnectorType.WG14, "WG14/WR137/R70 (5.85 to 8.20 GHz)"},
            {ConnectorType.WG15, "WG15/WR112/R84 (7.05 to 10.0 GHz)"},
            {ConnectorType.WG16, "WG16/ER90/R100 (8.20 to 12.4 GHz)"},
            {ConnectorType.WG17, "WG17/WR75/R120 (10.0 to 15.0 GHz)"},
            {ConnectorType.WG18, "WG18/WR62/R140 (12.4 to 18.0 GHz)"},
            {ConnectorType.WG20, "WG20/WR42/R220 (18.0 to 26.5 GHz)"},
            {ConnectorType.WG22, "WG22/WR28/R320 (26.5 to 40.0 GHz)"},
            {ConnectorType.WaveguideSolxUserDefined1, "User 1"},
            {ConnectorType.WaveguideSolxUserDefined2, "User 2"},
            {ConnectorType.WaveguideSolxUserDefined3, "User 3"},
            {ConnectorType.WaveguideSolxUserDefined4, "User 4"},
            {ConnectorType.WaveguideSolxUserDefined5, "User 5"},
            {ConnectorType.WaveguideSolxUserDefined6, "User 6"},
            {ConnectorType.WaveguideSolxUserDefined7, "User 7"},
            {ConnectorType.WaveguideSolxUserDefined8, "User 8"},
            {ConnectorType.WaveguideSolxUserDefined9, "User 9"},
            {ConnectorType.WaveguideSolxUserDefined10, "User 10"},
            {ConnectorType.WaveguideSsltUserDefined1, "User 1"},
            {ConnectorType.WaveguideSsltUserDefined2, "User 2"},
            {ConnectorType.WaveguideSsltUserDefined3, "User 3"},
            {ConnectorType.WaveguideSsltUserDefined4, "User 4"},
            {ConnectorType.WaveguideSsltUserDefined5, "User 5"},
            {ConnectorType.WaveguideSsltUserDefined6, "User 6"},
            {ConnectorType.WaveguideSsltUserDefined7, "User 7"},
            {ConnectorType.WaveguideSsltUserDefined8, "User 8"},
            {ConnectorType.WaveguideSsltUserDefined9, "User 9"},
            {ConnectorType.WaveguideSsltUserDefined10, "User 10"},
            {ConnectorType.None, "--"},
        };

        /// <summary>
        /// Fourteen labels for CalType values 0 to 13. ThruUpdate and every member from None (100)
        /// up have no entry and throw on indexer lookup. CalTypeNamesVna has the same fourteen
        /// keys, worded with S-parameters.
        /// </summary>
        public static Dictionary<CalType, string> CalTypeNames = new Dictionary<CalType, string>()
        {
            {CalType.FullReflPort1, "Full Reflection - Port 1"},
            {CalType.FullReflPort2, "Full Reflection - Port 2"},
            {CalType.FullReflBothPorts, "Full Reflection Both Ports"},
            {CalType.FullTwoPort, "Full 2 Port"},
            {CalType.OnePathTwoPortForward, "1-Path 2-Port - Fwd Path"},
            {CalType.OnePathTwoPortReverse, "2 Port Rev Path"},
            {CalType.ResponsePort1, "Reflection Response - Port 1"},
            {CalType.ResponsePort2, "Reflection Response - Port 2"},
            {CalType.ResponseBothPorts, "Response Reflection Both Ports"},
            {CalType.TFRForwardPath, "Transmission - Fwd Path"},
            {CalType.TFRReversePath, "Transmission - Rev Path"},
            {CalType.TFRBothPaths, "Transmission Both Paths"},
            {CalType.OnePathTwoPortForwardSensor, "1-Path 2-Port - Fwd path (Ext. Sensor)"},
            {CalType.TFRForwardSensor, "Transmission - Fwd Path (Ext. Sensor)"}
        };

        /// <summary>
        /// Same keys as CalTypeNames; a CalType valid in one table is valid in the other.
        /// </summary>
        public static Dictionary<CalType, string> CalTypeNamesVna = new Dictionary<CalType, string>()
        {
            {CalType.FullReflPort1, "Full Reflection – S11"},
            {CalType.FullReflPort2, "Full Reflection – S22"},
            {CalType.FullReflBothPorts, "Full Reflection Both – S11 & S22"},
            {CalType.FullTwoPort, "Full 2 Port – S11, S21, S12, S22"},
            {CalType.OnePathTwoPortForward, "1-Path 2-Port – S11 & S21"},
            {CalType.OnePathTwoPortReverse, "1-Path 2-Port – S22 & S12"},
            {CalType.ResponsePort1, "Reflection Response – S11"},
            {CalType.ResponsePort2, "Reflection Response – S22"},
            {CalType.ResponseBothPorts, "Reflection Response Both – S11 & S22"},
            {CalType.TFRForwardPath, "Transmission – S21"},
            {CalType.TFRReversePath, "Transmission – S12"},
            {CalType.TFRBothPaths, "Transmission Both – S21 & S12"},
            {CalType.OnePathTwoPortForwardSensor, "1-Path 2-Port – S11 & Ext. Sensor"},
            {CalType.TFRForwardSensor, "Transmission - Fwd Ext. Sensor"}
        };

        /// <summary>
        /// Adds ThruUpdate to the same fourteen keys for fifteen four-character codes. The two
        /// sensor codes, 2PES and TRES, are the same strings SonicCalMethodToString gives the
        /// matching sensor methods.
        /// </summary>
        public static Dictionary<CalType, string> CalTypeNamesShortForm = new Dictionary<CalType, string>()
        {
            {CalType.FullReflPort1, "RFP1"},
            {CalType.FullReflPort2, "RFP2"},
            {CalType.FullReflBothPorts, "RFBP"},
            {CalType.FullTwoPort, "RF2P"},
            {CalType.OnePathTwoPortForward, "2PFP"},
            {CalType.OnePathTwoPortReverse, "2PRP"},
            {CalType.ResponsePort1, "RRP1"},
            {CalType.ResponsePort2, "RRP2"},
            {CalType.ResponseBothPorts, "RRBP"},
            {CalType.TFRForwardPath, "TRFP"},
            {CalType.TFRReversePath, "TRRP"},
            {CalType.TFRBothPaths, "TRBP"},
            {CalType.OnePathTwoPortForwardSensor, "2PES"},
            {CalType.TFRForwardSensor, "TRES"},
            {CalType.ThruUpdate, "RFTH"}
        };

        /// <summary>
        /// One entry per SonicCalMethod member, so a lookup on any value from ToSonicCalMethod
        /// succeeds.
        /// </summary>
        public static Dictionary<SonicCalMethod, string> SonicCalMethodToString = new Dictionary<SonicCalMethod, string>()
        {
            { SonicCalMethod.Instacal, "InstaCal"},
            { SonicCalMethod.OSL, "OSL"},
            {SonicCalMethod.OnePathTwoPortForwardSensor, "2PES"},
            { SonicCalMethod.TransExternalSensor, "TRES"},
        };

        /// <summary>
        /// Maps each of the 62 members from KConn_M to WaveguideSsltUserDefined10 to a
        /// CalKitConst.ConnectorId; None and the later members are absent.
        /// ToConnectorType(ConnectorId) maps every id here back to its key: KConn_M_T40 splits into
        /// KConn, M and T40 and rebuilds as KConn_M, and FourPointThree_F_10 becomes
        /// FourPointThree_F.
        /// </summary>
        public static Dictionary<ConnectorType, CalKitConst.ConnectorId> DefaultCalKits = new Dictionary<ConnectorType, CalKitConst.ConnectorId>()
        {   
            { ConnectorType.KConn_M, CalKitConst.ConnectorId.KConn_M_T40}, 
            { ConnectorType.KConn_F, CalKitConst.ConnectorId.KConn_F_T40}, 
            { ConnectorType.NConn_M, CalKitConst.ConnectorId.NConn_M_T18}, 
            { ConnectorType.NConn_F, CalKitConst.ConnectorId.NConn_F_T18}, 
            { ConnectorType.SMA_M, CalKitConst.ConnectorId.SMA_M}, 
            { ConnectorType.SMA_F, CalKitConst.ConnectorId.SMA_F},
            { ConnectorType.TNC_M, CalKitConst.ConnectorId.TNC_M}, 
            { ConnectorType.TNC_F, CalKitConst.ConnectorId.TNC_F},
            { ConnectorType.SevenSixteen_M, CalKitConst.ConnectorId.SevenSixteen_M}, 
            { ConnectorType.SevenSixteen_F, CalKitConst.ConnectorId.SevenSixteen_F},
            { ConnectorType.FourPointThree_M, CalKitConst.ConnectorId.FourPointThree_M_10}, 
            { ConnectorType.FourPointThree_F, CalKitConst.ConnectorId.FourPointThree_F_10},
            { ConnectorType.CoaxSolxUserDefined1, CalKitConst.ConnectorId.CoaxSolxUserDefined1}, 
            { ConnectorType.CoaxSolxUserDefined2, CalKitConst.ConnectorId.CoaxSolxUserDefined2},
            { ConnectorType.CoaxSolxUserDefined3, CalKitConst.ConnectorId.CoaxSolxUserDefined3}, 
            { ConnectorType.CoaxSolxUserDefined4, CalKitConst.ConnectorId.CoaxSolxUserDefined4},
            { ConnectorType.CoaxSolxUserDefined5, CalKitConst.ConnectorId.CoaxSolxUserDefined5}, 
            { ConnectorType.CoaxSolxUserDefined6, CalKitConst.ConnectorId.CoaxSolxUserDefined6},
            { ConnectorType.CoaxSolxUserDefined7, CalKitConst.ConnectorId.CoaxSolxUserDefined7},
            { ConnectorType.CoaxSolxUserDefined8, CalKitConst.ConnectorId.CoaxSolxUserDefined8}, 
            { ConnectorType.CoaxSolxUserDefined9, CalKitConst.ConnectorId.CoaxSolxUserDefined9},
            { ConnectorType.CoaxSolxUserDefined10, CalKitConst.ConnectorId.CoaxSolxUserDefined10},
            { ConnectorType.CoaxSsltUserDefined1, CalKitConst.ConnectorId.CoaxSsltUserDefined1}, 
            { ConnectorType.CoaxSsltUserDefined2, CalKitConst.ConnectorId.CoaxSsltUserDefined2},
            { ConnectorType.CoaxSsltUserDefined3, CalKitConst.ConnectorId.CoaxSsltUserDefined3}, 
            { ConnectorType.CoaxSsltUserDefined4, CalKitConst.ConnectorId.CoaxSsltUserDefined4},
            { ConnectorType.CoaxSsltUserDefined5, CalKitConst.ConnectorId.CoaxSsltUserDefined5}, 
            { ConnectorType.CoaxSsltUserDefined6, CalKitConst.ConnectorId.CoaxSsltUserDefined6},
            { ConnectorType.CoaxSsltUserDefined7, CalKitConst.ConnectorId.CoaxSsltUserDefined7},
            { ConnectorType.CoaxSsltUserDefined8, CalKitConst.ConnectorId.CoaxSsltUserDefined8}, 
            { ConnectorType.CoaxSsltUserDefined9, CalKitConst.ConnectorId.CoaxSsltUserDefined9},
            { ConnectorType.CoaxSsltUserDefined10, CalKitConst.ConnectorId.CoaxSsltUserDefined10},
            { ConnectorType.WG11, CalKitConst.ConnectorId.WG11}, 
            { ConnectorType.WG12, CalKitConst.ConnectorId.WG12},
            { ConnectorType.WG13, CalKitConst.ConnectorId.WG13}, 
            { ConnectorType.WG14, CalKitConst.ConnectorId.WG14},
            { ConnectorType.WG15, CalKitConst.ConnectorId.WG15}, 
            { ConnectorType.WG16, CalKitConst.ConnectorId.WG16},
            { ConnectorType.WG17, CalKitConst.ConnectorId.WG17},
            { ConnectorType.WG18, CalKitConst.ConnectorId.WG18}, 
            { ConnectorType.WG20, CalKitConst.ConnectorId.WG20},
            { ConnectorType.WG22, CalKitConst.ConnectorId.WG22},
            { ConnectorType.WaveguideSolxUserDefined1, CalKitConst.ConnectorId.WaveguideSolxUserDefined1}, 
            { ConnectorType.WaveguideSolxUserDefined2, CalKitConst.ConnectorId.WaveguideSolxUserDefined2},
            { ConnectorType.WaveguideSolxUserDefined3, CalKitConst.ConnectorId.WaveguideSolxUserDefined3}, 
            { ConnectorType.WaveguideSolxUserDefined4, CalKitConst.ConnectorId.WaveguideSolxUserDefined4},
            { ConnectorType.WaveguideSolxUserDefined5, CalKitConst.ConnectorId.WaveguideSolxUserDefined5}, 
            { ConnectorType.WaveguideSolxUserDefined6, CalKitConst.ConnectorId.WaveguideSolxUserDefined6},
            { ConnectorType.WaveguideSolxUserDefined7, CalKitConst.ConnectorId.WaveguideSolxUserDefined7},
            { ConnectorType.WaveguideSolxUserDefined8, CalKitConst.ConnectorId.WaveguideSolxUserDefined8}, 
            { ConnectorType.WaveguideSolxUserDefined9, CalKitConst.ConnectorId.WaveguideSolxUserDefined9},
            { ConnectorType.WaveguideSolxUserDefined10, CalKitConst.ConnectorId.WaveguideSolxUserDefined10},
            { ConnectorType.WaveguideSsltUserDefined1, CalKitConst.ConnectorId.WaveguideSsltUserDefined1}, 
            { ConnectorType.WaveguideSsltUserDefined2, CalKitConst.ConnectorId.WaveguideSsltUserDefined2},
            { ConnectorType.WaveguideSsltUserDefined3, CalKitConst.ConnectorId.WaveguideSsltUserDefined3}, 
            { ConnectorType.WaveguideSsltUserDefined4, CalKitConst.ConnectorId.WaveguideSsltUserDefined4},
            { ConnectorType.WaveguideSsltUserDefined5, CalKitConst.ConnectorId.WaveguideSsltUserDefined5}, 
            { ConnectorType.WaveguideSsltUserDefined6, CalKitConst.ConnectorId.WaveguideSsltUserDefined6},
            { ConnectorType.WaveguideSsltUserDefined7, CalKitConst.ConnectorId.WaveguideSsltUserDefined7},
            { ConnectorType.WaveguideSsltUserDefined8, CalKitConst.ConnectorId.WaveguideSsltUserDefined8}, 
            { ConnectorType.WaveguideSsltUserDefined9, CalKitConst.ConnectorId.WaveguideSsltUserDefined9},
            { ConnectorType.WaveguideSsltUserDefined10, CalKitConst.ConnectorId.WaveguideSsltUserDefined10}
        };

        /// <summary>
        /// Gives all thirteen IFBWEnum members a number, for example _50kHz → 50000 and _10Hz → 10.
        /// ToNearestIFBWValue looks every allowed member up here, so any member placed in an
        /// allowed list resolves.
        /// </summary>
        public static Dictionary<IFBWEnum, double> IFBWValues = new Dictionary<IFBWEnum, double>()
        {
            { IFBWEnum._100kHz, 100000},
            { IFBWEnum._50kHz, 50000},
            { IFBWEnum._20kHz, 20000},
            { IFBWEnum._10kHz, 10000},
            { IFBWEnum._5kHz, 5000},
            { IFBWEnum._2kHz, 2000},
            { IFBWEnum._1kHz, 1000},
            { IFBWEnum._500Hz, 500},
            { IFBWEnum._200Hz, 200},
            { IFBWEnum._100Hz, 100},
            { IFBWEnum._50Hz, 50},
            { IFBWEnum._20Hz, 20},
            { IFBWEnum._10Hz, 10}
        };

        /// <summary>
        /// All thirteen members, widest first, as GetNearestIFBW requires.
        /// </summary>
        public static List<IFBWEnum> IFBWVNA = new List<IFBWEnum>()
        {
           IFBWEnum._100kHz,
           IFBWEnum._50kHz,
           IFBWEnum._20kHz,
           IFBWEnum._10kHz,
           IFBWEnum._5kHz,
           IFBWEnum._2kHz,
           IFBWEnum._1kHz,
           IFBWEnum._500Hz,
           IFBWEnum._200Hz,
           IFBWEnum._100Hz,
           IFBWEnum._50Hz,
           IFBWEnum._20Hz,
           IFBWEnum._10Hz
        };

        /// <summary>
        /// An eight-member subset that keeps the widest-first order: 100000, 50000, 10000, 2000,
        /// 1000, 200, 100, 10 once mapped through IFBWValues.
        /// </summary>
        public static List<IFBWEnum> IFBWCAA = new List<IFBWEnum>()
        {
           IFBWEnum._100kHz,
           IFBWEnum._50kHz,
           IFBWEnum._10kHz,
           IFBWEnum._2kHz,
           IFBWEnum._1kHz,
           IFBWEnum._200Hz,
           IFBWEnum._100Hz,
           IFBWEnum._10Hz
        };


        /// <summary>
        /// Four of the VVM measurement types; the others, and the formats pinned from 100, have no
        /// entry and throw on indexer lookup.
        /// </summary>
        public static Dictionary<VVMMeasurementType, string> VVMMeasurementTypeViewToString = new Dictionary<VVMMeasurementType, string>()
        {
            { VVMMeasurementType.Reflection, "Reflection"},
            { VVMMeasurementType.Transmission, "Transmission"},
            {VVMMeasurementType.AOverB, "A/B" },
            {VVMMeasurementType.BOverA, "B/A" }
        };

        /// <summary>
        /// Polar has no label here, so only the first four formats can be shown through this table.
        /// </summary>
        public static Dictionary<MeasurementFormat, string> VVMMeasurementFormatsViewToString = new Dictionary<MeasurementFormat, string>()
        {
            {MeasurementFormat.LogMagAndPhase, "LogMag/Phase" },
            {MeasurementFormat.LinMagAndPhase, "LinMag/Phase" },
            {MeasurementFormat.VSWR, "SWR" },
            {MeasurementFormat.Impedance, "Impedance" }
        };

        /// <summary>
        /// Four time-domain response types with both a long name and the bracketed abbreviation in
        /// one string.
        /// </summary>
        public static Dictionary<TDResponseType, string> TimeDomainResponseTypeToString = new Dictionary<TDResponseType, string>()
        {
            {TDResponseType.BPPhasor, "Phasor Impulse (BPI)" },
            {TDResponseType.Bandpass, "Standard (BP)" },
            {TDResponseType.Lowpass, "Impulse (LPI)" },
            {TDResponseType.LPStep, "Step (LPS)" }
        };

        #region Extention Methods
        /// <summary>
        /// For a user-defined connector the result is the shared label, a colon, then the kit's own
        /// label. For example, CoaxSsltUserDefined3 with kit label "Lab" gives "User 3: Lab". Other
        /// connectors get only their ConnectorTypeNames label, such as "N (female)".
        /// GetCalKitDelegate is called only in the user-defined case. Connectors without a label
        /// throw KeyNotFoundException.
        /// </summary>
        public static string ToConnectorString(this ConnectorType connector, Func<CalKitConst.ConnectorId, ICalKit> GetCalKitDelegate)
        {
            if(connector.IsUserDefined())
            {
                var connectorId = connector.ToUserDefineConnectorId();
                return ConnectorTypeNames[connector] + ": " + GetCalKitDelegate(connectorId).Label; 
            }
            return ConnectorTypeNames[connector];
        }

        /// <summary>
        /// Looks up DefaultCalKits for any connector, not only user-defined ones, so NConn_M gives
        /// NConn_M_T18. None and the other-instrument members throw KeyNotFoundException.
        /// </summary>
        public static CalKitConst.ConnectorId ToUserDefineConnectorId(this ConnectorType connector)
        {
            return DefaultCalKits[connector];
        }

        /// <summary>
        /// Automatic mode takes priority over the cal type: any CalType with CalMode.Automatic
        /// gives Instacal. In Manual or OneWay mode, only the two external-sensor cal types get
        /// their own methods.
        /// </summary>
        public static SonicCalMethod ToSonicCalMethod(this CalType calType, CalMode calMode)
        {
            SonicCalMethod sonicCalMethod;
            if(calMode == CalMode.Automatic)
                sonicCalMethod = SonicCalMethod.Instacal;
            else
            {
               switch (calType)
               { 
                    case CalType.TFRForwardSensor:
                        sonicCalMethod = SonicCalMethod.TransExternalSensor;
                        break;
                    case CalType.OnePathTwoPortForwardSensor:
                        sonicCalMethod = SonicCalMethod.OnePathTwoPortForwardSensor;
                        break;
                    // Every other cal type in a non-automatic mode ends here, including ThruUpdate
                    // and every member from None (100) up. For example, FullTwoPort with
                    // CalMode.OneWay gives OSL.
                    default:
                        sonicCalMethod = SonicCalMethod.OSL;
                        break;
                }
            }

            return sonicCalMethod;
        }

        /// <summary>
        /// True for exactly the forty members of the four user-defined families (coax and
        /// waveguide, each in Solx and Sslt form, numbered 1 to 10). False for the fixed
        /// connectors, the waveguide bands, None and the other-instrument members. Members are
        /// tested one by one rather than by range, so a new user-defined member needs its own line
        /// here. ToCalKitName uses CalKitConst.IsUserDefined on ids instead of this method.
        /// </summary>
        public static bool IsUserDefined(this ConnectorType connector)
        {
            return connector == ConnectorType.CoaxSolxUserDefined1 ||
                connector == ConnectorType.CoaxSolxUserDefined2 ||
                connector == ConnectorType.CoaxSolxUserDefined3 ||
                connector == ConnectorType.CoaxSolxUserDefined4 ||
                connector == ConnectorType.CoaxSolxUserDefined5 ||
                connector == ConnectorType.CoaxSolxUserDefined6 ||
                connector == ConnectorType.CoaxSolxUserDefined7 ||
                connector == ConnectorType.CoaxSolxUserDefined8 ||
                connector == ConnectorType.CoaxSolxUserDefined9 ||
                connector == ConnectorType.CoaxSolxUserDefined10 ||
                connector == ConnectorType.WaveguideSsltUserDefined1 ||
                connector == ConnectorType.WaveguideSsltUserDefined2 ||
                connector == ConnectorType.WaveguideSsltUserDefined3 ||
                connector == ConnectorType.WaveguideSsltUserDefined4 ||
                connector == ConnectorType.WaveguideSsltUserDefined5 ||
                connector == ConnectorType.WaveguideSsltUserDefined6 ||
                connector == ConnectorType.WaveguideSsltUserDefined7 ||
                connector == ConnectorType.WaveguideSsltUserDefined8 ||
                connector == ConnectorType.WaveguideSsltUserDefined9 ||
                connector == ConnectorType.WaveguideSsltUserDefined10 ||
                connector == ConnectorType.CoaxSsltUserDefined1 ||
                connector == ConnectorType.CoaxSsltUserDefined2 ||
                connector == ConnectorType.CoaxSsltUserDefined3 ||
                connector == ConnectorType.CoaxSsltUserDefined4 ||
                connector == ConnectorType.CoaxSsltUserDefined5 ||
                connector == ConnectorType.CoaxSsltUserDefined6 ||
                connector == ConnectorType.CoaxSsltUserDefined7 ||
                connector == ConnectorType.CoaxSsltUserDefined8 ||
                connector == ConnectorType.CoaxSsltUserDefined9 ||
                connector == ConnectorType.CoaxSsltUserDefined10 ||
                connector == ConnectorType.WaveguideSolxUserDefined1 ||
                connector == ConnectorType.WaveguideSolxUserDefined2 ||
                connector == ConnectorType.WaveguideSolxUserDefined3 ||
                connector == ConnectorType.WaveguideSolxUserDefined4 ||
                connector == ConnectorType.WaveguideSolxUserDefined5 ||
                connector == ConnectorType.WaveguideSolxUserDefined6 ||
                connector == ConnectorType.WaveguideSolxUserDefined7 ||
                connector == ConnectorType.WaveguideSolxUserDefined8 ||
                connector == ConnectorType.WaveguideSolxUserDefined9 ||
                connector == ConnectorType.WaveguideSolxUserDefined10;
        }

        /// <summary>
        /// Reverse lookup of a kit display name in CalKitConst.CalKitNames using ordinal,
        /// case-sensitive string equality. The matching ConnectorId gives both the connector sex,
        /// through CalKitConst.ToConnectorSex, and the ConnectorType, through the ConnectorId
        /// overload below.
        /// </summary>
        public static ConnectorType ToConnectorType(this string name, out ConnectorSex sex)
        {
            var elements = CalKitConst.CalKitNames.Where(ckName => ckName.Value == name).Select(ckName => ckName.Key);
            // Returns inside the first iteration, so only the first match in the table's
            // enumeration order counts. With no match the body never runs and the
            // ArgumentException below is thrown.
            foreach (var element in elements)
            {
                sex = CalKitConst.ToConnectorSex(element);
                return element.ToConnectorType();
            }
            throw new ArgumentException("Invalid Name");
        }

        /// <summary>
        /// Rebuilds a ConnectorType member name from the ConnectorId member name. It splits on '_',
        /// keeps the first segment, and appends _F or _M when either appears as a whole segment,
        /// testing F first. For example, KConn_F_T40 gives "KConn_F" and WG16 gives "WG16".
        /// </summary>
        public static ConnectorType ToConnectorType(this CalKitConst.ConnectorId connectorId)
        {
            var connectorTypeStrings = connectorId.ToString().Split('_');

            // Enumerable.Contains on the segment array matches only a whole segment equal to "F"
            // or "M", not a letter inside one such as the F of FourPointThree.
            var connectorTypeString = connectorTypeStrings.Contains("F") ? 
                connectorTypeStrings[0] + "_F" : connectorTypeStrings.Contains("M") ? 
                connectorTypeStrings[0] + "_M" : connectorTypeStrings[0];

            // Enum.Parse here is case-sensitive and throws ArgumentException when the rebuilt name
            // is not a ConnectorType member.
            return (ConnectorType) Enum.Parse(typeof(ConnectorType), connectorTypeString);
        }

        /// <summary>
        /// User-defined ids, as decided by CalKitConst.IsUserDefined, give the shared
        /// ConnectorTypeNames label with the kit label in brackets. For example,
        /// WaveguideSolxUserDefined2 with kit label "Horn" gives "User 2 (Horn)". Other ids are
        /// read straight from CalKitConst.CalKitNames, and the delegate is called only for
        /// user-defined ids.
        /// </summary>
        public static string ToCalKitName(this CalKitConst.ConnectorId id, Func<CalKitConst.ConnectorId, ICalKit> GetCalKitDelegate)
        {
            return CalKitConst.IsUserDefined(id) ?
                ConnectorTypeNames[id.ToConnectorType()] + " (" + GetCalKitDelegate(id).Label + ")" :
                CalKitConst.CalKitNames[id];
        }

        /// <summary>
        /// The four receiver traces share the LogMag scale; every other listed trace type has a
        /// scale of its own.
        /// </summary>
        public static ScaleTypeEnum ToScaleType(this TraceTypeEnum traceType)
        {
            switch (traceType)
            {
                case TraceTypeEnum.ReturnLoss:
                    return ScaleTypeEnum.ReturnLoss;
                case TraceTypeEnum.CableLoss:
                    return ScaleTypeEnum.CableLoss;
                case TraceTypeEnum.SWR:
                    return ScaleTypeEnum.Swr;
                case TraceTypeEnum.DTFReturnLoss:
                    return ScaleTypeEnum.DTFReturnLoss;
                case TraceTypeEnum.DTFSwr:
                    return ScaleTypeEnum.DTFSwr;
                case TraceTypeEnum.LogMagA1:
                case TraceTypeEnum.LogMagB1:
                case TraceTypeEnum.LogMagA2:
                case TraceTypeEnum.LogMagB2:
                    return ScaleTypeEnum.LogMag;
                case TraceTypeEnum.Phase:
                    return ScaleTypeEnum.Phase;
                case TraceTypeEnum.SMITH:
                    return ScaleTypeEnum.SmithChart;
                case TraceTypeEnum.GroupDelay:
                    return ScaleTypeEnum.GroupDelay;
                case TraceTypeEnum.ScalarCableLoss:
                    return ScaleTypeEnum.ScalarCableLoss;
                case TraceTypeEnum.Transmission:
                    return ScaleTypeEnum.Transmission;
            }

            // Fallback for trace types with no case, which are UnwrapPhase and REAL_IMAG. A newly
            // added trace type also lands here rather than failing.
            return ScaleTypeEnum.ReturnLoss;
        }

        /// <summary>
        /// Only the four receiver traces write drivingPort, numerator and denominator and set
        /// isUserDefined. Every other trace type leaves the three ref arguments as the caller
        /// passed them. ScalarCableLoss gives ScalarS21 and Transmission gives S21; all the rest,
        /// including Phase, SMITH, GroupDelay and the DTF traces, fall to S11.
        /// </summary>
        public static ResponseEnum ToResponseType(this TraceTypeEnum traceType, out bool isUserDefined, ref Core.MTEnum.PortNumberEnum drivingPort, ref ParamDefEnum numerator, ref ParamDefEnum denominator)
        {
            // Set before the switch because an out parameter must be assigned on every return
            // path, and only the receiver cases change it.
            isUserDefined = false;
            switch (traceType)
            {
                // Receiver traces are reported as a user-defined ratio over One. The A1 and B1
                // traces are driven from Port1, and the A2 and B2 traces from Port2.
                case TraceTypeEnum.LogMagA1:
                    isUserDefined = true;
                    drivingPort = Core.MTEnum.PortNumberEnum.Port1;
                    numerator = ParamDefEnum.A1;
                    denominator = ParamDefEnum.One;
                    return ResponseEnum.UserDefined;
                case TraceTypeEnum.LogMagA2:
                    isUserDefined = true;
                    drivingPort = Core.MTEnum.PortNumberEnum.Port2;
                    numerator = ParamDefEnum.A2;
                    denominator = ParamDefEnum.One;
                    return ResponseEnum.UserDefined;
                case TraceTypeEnum.LogMagB1:
                    isUserDefined = true;
                    drivingPort = Core.MTEnum.PortNumberEnum.Port1;
                    numerator = ParamDefEnum.B1;
                    denominator = ParamDefEnum.One;
                    return ResponseEnum.UserDefined;
                case TraceTypeEnum.LogMagB2:
                    isUserDefined = true;
                    drivingPort = Core.MTEnum.PortNumberEnum.Port2;
                    numerator = ParamDefEnum.B2;
                    denominator = ParamDefEnum.One;
                    return ResponseEnum.UserDefined;
                case TraceTypeEnum.ScalarCableLoss:
                    return ResponseEnum.ScalarS21;
                case TraceTypeEnum.Transmission:
                    return ResponseEnum.S21;
            }

            return ResponseEnum.S11;
        }

        /// <summary>
        /// Only the two DTF traces use the Distance domain; every other trace type, REAL_IMAG
        /// included, is swept in Frequency.
        /// </summary>
        public static SweepDomainEnum ToSweepDomain(this TraceTypeEnum traceType)
        {
            switch (traceType)
            {
                case TraceTypeEnum.DTFReturnLoss:
                case TraceTypeEnum.DTFSwr:
                    return SweepDomainEnum.Distance;
                default:
                    return SweepDomainEnum.Frequency;
            }
        }

        /// <summary>
        /// DTFSwr shares the SWR graph with SWR. DTFReturnLoss has no case and reaches the
        /// ReturnLoss fallback, as REAL_IMAG does. Scalar and two-port transmission share LogMag
        /// with the four receiver traces.
        /// </summary>
        public static ZENDARO.VnaApp.VnaEnum.GraphTypeEnum ToGraphType(this TraceTypeEnum traceType)
        {
            switch (traceType)
            {
                case TraceTypeEnum.ReturnLoss:
                    return ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.ReturnLoss;
                case TraceTypeEnum.CableLoss:
                    return ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.CableLoss;
                case TraceTypeEnum.SWR:
                case TraceTypeEnum.DTFSwr:
                    return ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.SWR;
                case TraceTypeEnum.GroupDelay:
                    return ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.GroupDelay;
                case TraceTypeEnum.LogMagA1:
                case TraceTypeEnum.LogMagB1:
                case TraceTypeEnum.ScalarCableLoss:
                case TraceTypeEnum.Transmission:
                case TraceTypeEnum.LogMagA2:
                case TraceTypeEnum.LogMagB2:
                    return ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.LogMag;
                case TraceTypeEnum.Phase:
                    return ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.Phase;
                case TraceTypeEnum.UnwrapPhase:
                    return ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.UnwrapPhase;
                case TraceTypeEnum.SMITH:
                    return ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.SmithChartImpedance;
            }

            return ZENDARO.VnaApp.VnaEnum.GraphTypeEnum.ReturnLoss;
        }

        /// <summary>
        /// Port 2 receiver traces fold onto the port 1 measurement types: LogMagA2 gives A1 and
        /// LogMagB2 gives B1. Phase, SMITH, GroupDelay, UnwrapPhase, both transmissions and
        /// REAL_IMAG all fall to ReturnLoss.
        /// </summary>
        public static MeasurementType ToMeasurementType(this TraceTypeEnum traceType)
        {
            switch (traceType)
            {
                case TraceTypeEnum.ReturnLoss:
                    return MeasurementType.ReturnLoss;
                case TraceTypeEnum.CableLoss:
                    return MeasurementType.CableLoss;
                case TraceTypeEnum.SWR:
                    return MeasurementType.SWR;
                case TraceTypeEnum.DTFReturnLoss:
                    return MeasurementType.DTFReturnLoss;
                case TraceTypeEnum.DTFSwr:
                    return MeasurementType.DTFSWR;
                case TraceTypeEnum.LogMagA1:
                case TraceTypeEnum.LogMagA2:
                    return MeasurementType.A1;
                case TraceTypeEnum.LogMagB1:
                case TraceTypeEnum.LogMagB2:
                    return MeasurementType.B1;
            }

            return MeasurementType.ReturnLoss;
        }

        /// <summary>
        /// Returns true and sets traceType for the seven single measurements. For anything else,
        /// including the combined types, it returns false and leaves traceType as passed in. A
        /// round trip through ToMeasurementType does not restore port 2 traces: LogMagB2 gives B1,
        /// which gives LogMagB1.
        /// </summary>
        public static bool ToSingleTraceType(this MeasurementType measType, ref TraceTypeEnum traceType)
        {
            switch (measType)
            {
                case MeasurementType.ReturnLoss:
                    traceType = TraceTypeEnum.ReturnLoss;
                    return true;
                case MeasurementType.CableLoss:
                    traceType = TraceTypeEnum.CableLoss;
                    return true;
                case MeasurementType.SWR:
                    traceType = TraceTypeEnum.SWR;
                    return true;
                case MeasurementType.DTFSWR:
                    traceType = TraceTypeEnum.DTFSwr;
                    return true;
                case MeasurementType.DTFReturnLoss:
                    traceType = TraceTypeEnum.DTFReturnLoss;
                    return true;
                case MeasurementType.A1:
                    traceType = TraceTypeEnum.LogMagA1;
                    return true;
                case MeasurementType.B1:
                    traceType = TraceTypeEnum.LogMagB1;
                    return true;
                default:
                    return false;
            }
          }

        /// <summary>
        /// trace1Type gets the frequency-domain trace (or A1) and trace2Type the DTF trace (or B1).
        /// For example, CableLossAndDTFReturnLoss gives CableLoss and DTFReturnLoss. On false, both
        /// refs are left unchanged, which covers the single types and every type from
        /// DeembedNetwork on.
        /// </summary>
        public static bool ToDualTraceType(this MeasurementType measType, ref TraceTypeEnum trace1Type, ref TraceTypeEnum trace2Type)
        {
            switch (measType)
            {
                case MeasurementType.ReturnLossAndDTFReturnLoss:
                    trace1Type = TraceTypeEnum.ReturnLoss;
                    trace2Type = TraceTypeEnum.DTFReturnLoss;
                    return true;
                case MeasurementType.SWRAndDTFSWR:
                    trace1Type = TraceTypeEnum.SWR;
                    trace2Type = TraceTypeEnum.DTFSwr;
                    return true;
                case MeasurementType.CableLossAndDTFReturnLoss:
                    trace1Type = TraceTypeEnum.CableLoss;
                    trace2Type = TraceTypeEnum.DTFReturnLoss;
                    return true;
                case MeasurementType.A1AndB1:
                    trace1Type = TraceTypeEnum.LogMagA1;
                    trace2Type = TraceTypeEnum.LogMagB1;
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// true gives "External" and false gives "Internal"; no other text is possible.
        /// </summary>
        public static string ToExtRefString(this bool isExtRefConnected)
        {
            return isExtRefConnected ? "External" : "Internal";
        }

        /// <summary>
        /// Only the five point counts 130, 259, 517, 1033 and 2065 are printed, formatted with the
        /// invariant culture (2065 gives "2065"). Any other count, including zero and negatives,
        /// shows "-".
        /// </summary>
        public static string ToDataPointString(this int dataPoints)
        {
            switch (dataPoints)
            {
                case 130:
                case 259:
                case 517:
                case 1033:
                case 2065:
                    return dataPoints.ToString(CultureInfo.InvariantCulture);
                default:
                    return "-";
            }
        }

        /// <summary>
        /// Converts the allowed members to numbers through IFBWValues, keeping their order, then
        /// snaps frequency to one of them. With IFBWCAA and 25000, the midpoints 75000 and 30000
        /// are not exceeded but 6000 is, so 10000 is returned. An empty list makes GetNearestIFBW
        /// index -1 and throw ArgumentOutOfRangeException.
        /// </summary>
        public static double ToNearestIFBWValue(double frequency, List<IFBWEnum> allowedEnums)
        {
            // A new list is built for each call, so the shared IFBWValues table and the caller's
            // enum list are only read.
            var allowedValues = new List<double>(allowedEnums.Count);
            foreach (var ifbwEnum in allowedEnums)
            {
                allowedValues.Add(IFBWValues[ifbwEnum]);
            }
            return GetNearestIFBW(frequency, ref allowedValues);
        }

        /// <summary>
        /// Walks adjacent pairs from the widest value and returns the first value whose midpoint
        /// with the next one lies below frequency, so the list must be in descending order. A
        /// frequency exactly on a midpoint goes to the narrower side: with 100000 and 50000, 75000
        /// is not greater than 75000 and the loop moves on. A single-element list skips the loop
        /// and returns that element.
        /// </summary>
        private static double GetNearestIFBW(double frequency, ref List<double> allowedValues)
        {
            for (var i = 0; i < allowedValues.Count - 1; i++)
            {
                // Example with IFBWVNA and 30000: 75000 and 35000 are not exceeded, but (20000 +
                // 10000) / 2 = 15000 is, so 20000 is returned.
                if (frequency > (allowedValues[i] + allowedValues[i + 1]) / 2)
                {
                    return allowedValues[i];
                }
            }
            // Reached when no midpoint lies below frequency. For example, 5 or 0 with IFBWVNA
            // gives 10, because the last midpoint is (20 + 10) / 2 = 15.
            return allowedValues[allowedValues.Count - 1];
        }
        #endregion
    }
}
