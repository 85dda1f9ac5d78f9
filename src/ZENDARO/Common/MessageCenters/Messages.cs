/*
 * Enums shared by message logging and display: who sent a message (SourceEnum), what it says
 * (MessageEnum), which parameter it concerns (ParamEnum), its severity (MessageTypeEnum), where it
 * appears (DisplayLocationEnum) and how it is shown (DisplayModeEnum). IMessage bundles a source,
 * these codes, free text and an exception into one record. None of these enums sets explicit
 * values, so each member's number is its position. Inserting a member in the middle shifts every
 * later number, which matters wherever the numbers are stored or compared.
 */
using System;
using System.Xml.Serialization;

namespace ZENDARO.Common.MessageCenters
{
    /// <summary>
    /// Origin of a message; every LogMessage and LogKeyStroke overload in IMessageCenter takes it.
    /// </summary>
    public enum SourceEnum
    {
        Gui,
        MT,
        HAM,
        SysService,
        SCPI,
        VIP
    }

    /// <summary>
    /// All other messages are related to warnings, errors or to infomations, displayed on the message window only.
    /// </summary>
    public enum MessageEnum
    {
        // Regular messages --------------------------------------------------------------------------
        None,
        /// <summary>
        /// Blank is distinct from None, which as member 0 is the value of any MessageEnum field
        /// left unset.
        /// </summary>
        Blank,

        // Warning messages --------------------------------------------------------------------------
        OutOfAbsoluteRange,
        /// <summary>
        /// Together with OutOfAbsoluteRange, this matches the two kinds in OutOfRangeEnum used by
        /// OutOfRangeException.
        /// </summary>
        OutOfRelativeRange,
        OutOfCalibrationRange,
        OutOfDMaxRange,
        PLLUnlock,
        MemoryFull,
        FileNotExist,
        TemperatureOutOfRange,
        ChangeNotAllowed,

        // Information messages ----------------------------------------------------------------------
        LoadingChar,
        LoadCharCompleted,
        BatteryFault,

        /// <summary>
        /// The group headings in this enum are comments only and give members no severity;
        /// ShowMessage takes severity separately as a MessageTypeEnum.
        /// </summary>
        CommandError,            
        ExecutionError,          
        DeviceSpecificError,
        QueryError,

        // Cal Messages ----------------------------------------------------------------------
        CalInProgress,
        CalcCoeff,
        CalCompleted,
        CalAborted,
        CalOff,

        //mm Cal Messages ----------------------------------------------------------------------
        IFGainCalInProgress,                   
        IFGainCalCompleted,

        //mm PowerCal Messages ------------------------------------------------------------------
        PowerCalInProgress,                    
        PowerCalExited,                        
        PowerCalCompleted,                     
        PowerCalAborted,                       
        PowerCalErased,            

        RecallingChar,
        RecallCharCompleted,

        KeepExistingCal,

        SetupCalInvalid,

        ReadError,

        /// <summary>
        /// Many operations come as an in-progress and a done pair (Presetting/PresetCompleted,
        /// Saving/SaveCompleted, Recalling/RecallCompleted), and some add a failure member such as
        /// SaveFailed.
        /// </summary>
        Presetting,                    
        PresetCompleted,
        Resetting,               
        ResetCompleted,

        Rebooting,
        BatteryLowWarning,
        ShutDownTempReached, 
        ShutDownBatteryLevelReached,

        ShuttingDown,          
        ExitApplication,
        Standby,
        TemperatureTooHigh,
        TemperatureNormal,

        Saving,
        SaveCompleted,
        /// <summary>
        /// SaveFailedProbeNotConnected and SaveFailedImageNotCaptured further down are separate,
        /// more specific save failures with their own codes.
        /// </summary>
        SaveFailed,   
        Recalling,
        RecallCompleted,
        RecallFailed,

        VerifyingEttFile,
        /// <summary>
        /// The three self-test kinds share the two outcome codes SelfTestPassed and SelfTestFailed.
        /// </summary>
        RunningNormalSelfTest,
        RunningExtendedSelfTest,
        RunningPowerOnSelfTest,
        SelfTestPassed,
        SelfTestFailed,

        MemoryBufferEmpty,
        MemoryTraceMismatch,          
        TraceCopied,
        MemoryTraceCleared,

        HardwareNotPresent,
        /// <summary>
        /// This presence pair is followed by similar Invalid/Valid pairs for InstaCal, the detector
        /// cal and the module serial number.
        /// </summary>
        HardwarePresent,            

        CollectingTDData,

        InvalidSetting,

        InstaCalCharacInvalid,
        InstaCalDateTimeInvalid,
        InstaCalCharacValid,
        InstaCalDateTimeValid,

        DetectorCalInvalid,
        DetectorCalValid,

        ModuleSnInvalid,
        ModuleSnValid,

        BadData,
        FilesCopiedToUSB,                  
        USBNotConnected,                   

        CopyTraceDataIntoMemory,           

        ModelMismatch,                     

        CorruptedFile,
        LoadingCableList,
        CableListLoaded,
        NotEnoughSpace,
        DeviceNotReady,
        LoadingUSBSensor,
        /// <summary>
        /// Connection and disconnection of USB sensors and of USB drives each have their own
        /// members.
        /// </summary>
        ConnectedUSBSensor,
        DisconnectedUSBSensor,
        SensorZeroing,
        SensorZeroed,
        SensorZeroFailed,
        CableLossMissingSensor,
        AutoScaleOutOfBounds,
        HardwareDriverFailure,
        ForwardRelativeOff,
        ReverseRelativeOff,
        LoadingWaveguideList,
        WaveguideListLoaded,
        MeasurementDataCorrupt,
        CircularGraphLimitNotAvailable,
        Measuring,
        ConnectedUSBDrive,
        DisconnectedUSBDrive,
        PeakTrackingOn,
        NumOfSegmentsExceedLimit,
        Processing,
        ProcessingCompleted,
        LiveToCapture,
        SaveFailedProbeNotConnected,
        SaveFailedImageNotCaptured,
        CableListUpdated,
        CableListReloaded,
        Adjusted_AlertShown,
        TrigctlBdLose,
        // Messages of the hardware layer (sensors, power calibration, sweep).
        SendCommandFailure,
        CommunicationContentError,
        SensorTimeout_NoUsb,
        MeasurementPower,
        OnSet,
        PowerMeasurement,
        ParamValueAdjustedToClosestAllowableValue,
        KeyInputZoomResults,
        ApplicationZoomApplied,
        MaxSegmentLimitReached,
        CharacIoFileNotfound,
        DataInitialFromDefaultAcd,
        FileExported,
        /// <summary>
        /// Information here and Warning below are message codes; they are separate from
        /// MessageTypeEnum.Info and Warning, which set severity.
        /// </summary>
        Information,
        InCharacInitialFromEeprom,
        InCharacInitialFromEepromCompleted,
        InstaCalCalStartedMsg,
        InstaCalFoundOSLCharac,
        InstaCalNoEEPROM,
        InstaCalNoOSLCharac,
        LegacyDataSaveFailure,
        LimitToLogErr,
        MarkerNotAvailable,
        MemoryBufferIsUsed,
        Memory_Settings_Defaulted,
        RFCalibration_eCalLogCompleted,
        RFCalibration_eCalLogFailed,
        RFCalibration_eCalStatusLog,
        S0003,
        S0004,
        TopBottomAdjusted,
        Warning,
        // Recall notices the GUI logs.
        MenuPowerStates,
        MenuPortMismatchWarning,
        LowBandwidthSettingBackupSettingRecalled,
        RecallingCalibrationAlgo,
        // Messages of the GUI (dialogs, status bar text, easy test tool recall, motor misstep).
        DefaultMessage,
        RecallErrorCalFileMissing,
        MOTORMISSTEP,
    };

    /// <summary>
    /// Names the parameter a message concerns; LogMessage's ParamEnum overload passes it and
    /// IMessage stores it. It also holds values that are not parameters, such as NaN, Infinity,
    /// SaveSetupFailed and InvalidValue.
    /// </summary>
    public enum ParamEnum
    {
        StartFreq,
        StopFreq,
        CWFreq,
        DataPoints,
        SweepAveraging,
        Top,
        Bottom,
        Resolution,
        ReferenceValue,
        ReferenceLine,
        NumberOfDivision,
        CalMethod,
        LineType,
        CalType,
        ReflectionType,
        PortSelection,
        IsFlexCal,
        LCDBrightness,
        LimitLine,
        ChannelNumber,
        NumberOfChannel,
        ChannelLayout,
        Start,
        Stop,
        NumberOfTrace,
        TraceNumber,
        LineLoss,
        PropVelocity,
        DeltaMarker1,
        NaN,
        Infinity,
        SaveSetup,
        SaveSetupFailed,
        SaveSetupCompleted,
        /// <summary>
        /// The numbers in these four names are part of the names only; the enum values are still
        /// positions, so BatteryTenPercent is not 10.
        /// </summary>
        BatteryTenPercent,
        BatteryTwoPercent,
        TemperatureEightyFive,
        TemperatureNinty,
        FileNotRecalled,
        PmFileNotRecalled,
        CableList,
        KeyboardSetting,
        LastSetup,
        ShortcutIcon,
        MinAmplitude,
        MaxAmplitude,
        Frequency,
        LowerLimit,
        UpperLimit,
        WaveguideList,
        CutoffFreq,
        ActiveDisplay,
        Aperture,
        Parameter,
        Open,
        Short,
        Load,
        Thru,
        Isolation,
        Short1,
        Short2,
        Port1,
        Port2,
        Port12,

        Distance,
        Loss,
        PhaseOffset,
        TARGET_FREQUENCY,
        FrequencyRangeLimited,
        DisplayMarkerSettings,
        InvalidValue,
    }

    /// <summary>
    /// Severity of a message. LogDebugMessage's string overload defaults to Info, and ShowMessage
    /// requires it.
    /// </summary>
    public enum MessageTypeEnum
    {
        Error,
        Warning,
        Info,
        Debug
    }

    /// <summary>
    /// Where ShowMessage puts text. StatusBar is member 0 and ShowMessage's default; None and All
    /// come last.
    /// </summary>
    public enum DisplayLocationEnum
    {
        StatusBar,
        NumericEntry,
        Dialog,
        GraphArea,
        PowerUpProgressBar,
        MessageBox,
        None, 
        All,
    }

    /// <summary>
    /// The message-box members carry their time only in the name. Their values follow position, so
    /// ElevenSecMessageBox is 3 and ZeroSecMessageBox is 7, and neither equals its seconds.
    /// </summary>
    public enum DisplayModeEnum
    {
        Always,
        Transient,
        Never,
        ElevenSecMessageBox, 
        SevenSecMessageBox,
        FiveSecMessageBox,
        ThreeSecMessageBox,
        ZeroSecMessageBox,
    }

    /// <summary>
    /// One message record. Source, SourceEnum, ParamEnum, MessageEnum and MessageStr match the
    /// arguments of the LogMessage overloads, and Exception matches those of LogDebugMessage; every
    /// property is settable.
    /// </summary>
    public interface IMessage
    {
        object Source { get; set; }
        SourceEnum SourceEnum { get; set; }
        ParamEnum ParamEnum { get; set; }
        MessageEnum MessageEnum { get; set; }
        string MessageStr { get; set; }
        Exception Exception { get; set; }
    }
}
