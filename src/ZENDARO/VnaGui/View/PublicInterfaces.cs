#region Namespace Imports

using System;
using System.Collections.Generic;
using System.Drawing;
using ZENDARO.Core;
using ZENDARO.Core.View;
using ZENDARO.SysServices;
using ZENDARO.Vna;
using ZENDARO.VnaApp;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaApp.Datas;
using ZENDARO.Common.Events;
using ZENDARO.Common;
using CoreGuiEnum = ZENDARO.Core.View.CoreGuiEnum;
using MTEnum = ZENDARO.Core.MTEnum;

#endregion

namespace ZENDARO.VnaGui.View
{
    #region Interfaces

    public interface ISystemControl : IView, ICloneable
    {
        #region System
        
        IFile File { get; set; }

        /// <summary>
        /// Read-only information about the system, such as version, serial number, options installed, hours of operation.
        /// </summary>
        ISystemLog SystemLog { get; set; }

        /// <summary>
        /// For doing system log operations, such as querying system information and accessing system logs.
        /// </summary>
        IEventLogOperator EventLogOperator { get; set; }

        /// <summary>
        /// For getting the battery status.
        /// </summary>
        IBattery BatteryStatus { get; set; }

        /// <summary>
        /// LCD screen brightness as a percentage value.
        /// </summary>
        int LCDBrightness { get; set; }

        /// <summary>
        /// System audio volume level as a percentage value.
        /// </summary>
        int Volume { get; set; }

        /// <summary>
        /// System date and time.
        /// </summary>
        DateTime SystemTime { get; set; }

        /// <summary>
        /// Skin look and feel.
        /// </summary>
        GuiEnum.SkinType SkinType { get; set; }

        /// <summary>
        /// Color scheme.
        /// </summary>
        GuiEnum.ColorScheme ColorScheme { get; set; }

        /// <summary>
        /// System language selected.
        /// </summary>
        GuiEnum.LanguageChoice LanguageChoice { get; set; }


        /// <summary>
        /// Lock debug mode
        /// </summary>
        bool DebugModeLocked { get; set; }
        
		/// <summary>
        /// System operation mode - Normal or Factory.
        /// </summary>
        GuiEnum.OperationMode SystemOperatingMode { get; set; }

        /// <summary>
        /// For getting the oven status.
        /// </summary>
        IOvenMonitor OvenMonitor { get; set; }
        /// <summary>
        /// Interfaces with no summary are exposed as settable members alongside the other
        /// subsystems.
        /// </summary>
        IHidController HidController { get; set; }
        IDebug Debug { get; set; }

        /// <summary>
        /// For LAN and GPIB controllers.
        /// </summary>
        INetworkConnectivity NetworkConnectivity { get; set; }
        
        /// <summary>
        /// Enable or Disable sound output from the speaker.
        /// </summary>
        CoreGuiEnum.OnOffStatus AudioOutput { get; set; }

        /// <summary>
        /// This structure identifies what should happen when instrument control is recalled from remote.
        /// </summary>
        IResetCondition ResetConditions { get; }

        /// <summary>
        /// GPS Settings.
        /// </summary>
        IGPSView GPSView { get; }

        /// <summary>
        /// For Super Test Label functionality, to show any super test file
        /// save to USB, "Comp_*" file name will show up on the label, display
        /// the failed limite line segment info.
        /// </summary>
        ISuperTest SuperTest { get; }

        /// <summary>
        /// For Easy Test Tool
        /// </summary>
        IEasyTestTool EasyTestTool { get; }
        
        /// <summary>
        /// For setting the remote time out value.
        /// </summary>
        string RemoteTimeOut { set; get; }

        /// <summary>
        /// For setting the warning temperature value.
        /// </summary>
        string WarningTemperature { get; set; }

        /// <summary>
        /// For setting the shut down temperature
        /// </summary>
        string ShutDownTemperature { get; set; }

        /// <summary>
        /// For setting the fan control object
        /// </summary>
        IFanControl FanControl { get; set; }

        /// <summary>
        /// DisplayStatus is read-only; changes go through SetDisplayStatus, and
        /// DisplayStatusChangeEvent carries the new on/off value.
        /// </summary>
        CoreGuiEnum.OnOffStatus DisplayStatus { get; }
        void SetDisplayStatus(CoreGuiEnum.OnOffStatus value);

        /// <summary>
        /// Four separate reset levels are exposed; each is its own call with no parameters.
        /// </summary>
        void MasterReset();
        void FactoryReset();
        void SystemReset();
        void UserReset();

        /// <summary>
        /// Erases only the file group given by type.
        /// </summary>
        void EraseFiles(CoreGuiEnum.FileGroup type);

        void UpdateFirmare();

        /// <summary>
        /// Shut down the system - power off the system.
        /// </summary>
        /// <param name="saveSetting">When true, save the setting before performing shut down.</param>
        void ShutDown(bool saveSetting);

        /// <summary>
        /// Restart OS.
        /// </summary>
        void RestartOS();

        /// <summary>
        /// Exit the application.
        /// </summary>
        void ExitApplication();

        /// <summary>
        /// Notify the system control of the setting save complete.
        /// </summary>
        void SetSaveSettingComplete(SSEnum.ShutDownSrc shutDownSrc);

        /// <summary>
        /// Counterpart of OnAppExitSettingSavedEvent, as SetSaveSettingComplete is of
        /// OnShutDownSettingSavedEvent.
        /// </summary>
        void SetReadyExitApplication();
        
        /// <summary>
        /// Enter stand by mode.
        /// </summary>
        /// <param name="saveSetting">When true, save the setting before entering stand by mode.</param>
        void Standby(bool saveSetting);

        /// <summary>
        /// Standby takes a saveSetting flag; this call takes none.
        /// </summary>
        void SetToStandByMode();
        
        event EventHandler<OneParamEventArg<GuiEnum.SkinType>> SkinTypeChangedEvent;
        /// <summary>
        /// Carries the shut-down source given to SetSaveSettingComplete, so a handler can tell
        /// which path asked for the save.
        /// </summary>
        event EventHandler<OneParamEventArg<SSEnum.ShutDownSrc>> OnShutDownSettingSavedEvent;
        event EventHandler OnAppExitSettingSavedEvent;
        event EventHandler<OneParamEventArg<GuiEnum.OperationMode>> OperatingModeChangedEvent;
        /// <summary>
        /// Raised without arguments; handlers query the control for any state they need.
        /// </summary>
        event EventHandler StandByModeTriggeredEvent;

        #endregion
        
        #region Remote
        /// <summary>
        /// To enter or exit remote mode.
        /// </summary>
        /// <param name="inRemote">True to enter remote mode, false to exit remote mode.</param>
        /// <param name="isSync">Applicable to exit remote only.  True for exit remote in sync mode, false for exit remote in async mode.</param>
        void Remote(bool inRemote, bool isSync);

        /// <summary>
        /// Paired with ExitedRemoteModeEvent; Remote(true, ...) enters and Remote(false, ...)
        /// exits, and isSync only matters on exit.
        /// </summary>
        event EventHandler EnteredRemoteModeEvent;
        event EventHandler ExitedRemoteModeEvent;
        #endregion

        #region Service
        
        /// <summary>
        /// To export debug files.
        /// </summary>
        void ExportDebugFiles();

        /// <summary>
        /// For performing warm reboot and get the saved data from warm reboot 
        /// which is stored during post calibration data generate.
        /// </summary>
        void WarmReboot(); 
        #endregion

        #region GetSensorID
        /// <summary>
        /// For Performing the get sensor ID
        /// </summary>
        string GetSensorID();
        /// <summary>
        /// Event raised without arguments; the ID itself is the return value of GetSensorID.
        /// </summary>
        event EventHandler GetSensorIdEvent;
        #endregion

        #region Display
        /// <summary>
        /// Hold and resume act on all channels together and take no channel argument.
        /// </summary>
        void HoldAllChannels();
        void ResumeAllChannels();
        void EnablePowerButton();
        event EventHandler<OneParamEventArg<CoreGuiEnum.OnOffStatus>> DisplayStatusChangeEvent;
        #endregion

        #region Create Registry File
        /// <summary>
        /// CreateRegistryFileEvent is raised without arguments.
        /// </summary>
        void CreateRegistryFile();
        event EventHandler CreateRegistryFileEvent;
        #endregion

        #region Super Test Files

        /// <summary>
        /// Searches the file system for Super Test Files.
        /// </summary>
        void SearchForSuperTestFile();

        /// <summary>
        /// Super test files found since last search.
        /// </summary>
        event EventHandler<SuperTestEventArgs> SuperTestFileDetectedEvent;
        #endregion

        /// <summary>
        /// Raises HeapPitchEvent; the event has no arguments.
        /// </summary>
        void FireHeapPitchEvent();

        event EventHandler HeapPitchEvent;

    }

    public interface ISystemLog
    {
        /// <summary>
        /// Battery status here is text, separate from the IBattery object on ISystemControl.
        /// </summary>
        string BatteryStatusProperty { get; set; }

        /// <summary>
        /// BSP binary version
        /// </summary>
        string BSPVersionProperty { get; set; }

        /// <summary>
        /// Running FPGA binary version
        /// </summary>
        string RunningFPGAVersionProperty { get; set; }
        
        /// <summary>
        /// External version
        /// </summary>
        int ExternalSerialNumberProperty { get; set; }

        /// <summary>
        /// User FPGA binary version
        /// </summary>
        string UserFPGAVersionProperty { get; set; }

        /// <summary>
        /// Factory FPGA binary version
        /// </summary>
        string FactoryFPGAVersionProperty { get; set; }
        
        /// <summary>
        /// OnTime: Hours the analyzer has been powered on.   
        /// OnBatteryTime: Hours the analyzer has been powered on.
        /// WarrantyPrepTime: Hours the analyzer has been powered on.			
        /// </summary>
        string HoursOfOperationProperty { get; set; }

        /// <summary>
        /// Product Version number
        /// </summary>
        int InternalSerialNumberProperty { get; set; }

        string ModelNumberProperty { get; set; }
        string OptionsInstalledProperty { get; set; }
        string PackageInfoProperty { get; set; }
        string SystemVoltageProperty { get; set; }
        string TemperatureProperty { get; set; }
        /// <summary>
        /// Fahrenheit readings are kept as separate strings beside the base temperature, so both
        /// must be updated together.
        /// </summary>
        string TemperatureInFarenheit { get; set; }
        string BoardID { get; set; }
        string NumberOfPowerOn { get; set; }
        string ApplicationVersionProperty { get; set; }
        string OptionBoardTemperature { get; set; }
        string OptionBoardTemperatureInFarenheit { get; set; }
        string OptionBoardID { get; set; }
        /// <summary>
        /// Option board serial is an int, while the option board ID is text.
        /// </summary>
        int OptionBoardSerialNumber { get; set; }
        string KeypadBoardID { get; set; }
        string KeypadBoardMicroControllerVersion { get; set; }
        string CPLVersion { get; set; }
        /// <summary>
        /// Mirrors IUsbVnaDeviceView.IsConnected as a plain flag in the system log.
        /// </summary>
        bool IsUSBVnaDeviceConnected { get; set; }

        /// <summary>
        /// Each Query method has an event of the same name; listeners that need the queried values
        /// subscribe to it.
        /// </summary>
        void QuerySystemLog();

        void QuerySystemConfig();

        void QueryTemperatureInfo();

        void QueryOptionBoardTemperature();

        event EventHandler QuerySystemLogEvent;

        event EventHandler QuerySystemConfigEvent;

        event EventHandler QueryTemperatureInfoEvent;

        event EventHandler QueryOptionBoardTemperatureEvent;
        

    }
    /// <summary>
    /// Colors an oven status indicator can take, plus Off.
    /// </summary>
    public enum OvenMonitorKeyCode
    {
        Off,
        Red,
        Green,
        DarkGray
    }

    public interface IUsbVnaDeviceView
    {
        string DeviceModel { get; set; }
        string DeviceSerialNumber { get; set; }
        bool IsConnected { get; set; }

        /// <summary>
        /// Both event values are strings and match the DeviceModel and DeviceSerialNumber
        /// properties, which are strings too.
        /// </summary>
        event EventHandler<TwoParamEventArgs<string, string>> DeviceChangedEvent;
    }

    public interface IVnaView : IApplicationView, ICloneable
    {
        #region Measurement type

        /// <summary>
        /// Applicable to Vna and DTF applications only.  
        /// Built in extended option is applicable to Vna only.
        /// </summary>
        GuiEnum.MeasurementType MeasurementType { get; set; }
        #endregion

        #region Meas properties

        IFrequency Frequency { get; set; }
        IDistance Distance { get; set; }
        ITimeDomain TimeDomain { get; set; }
        ISweep Sweep { get; set; }
        ITraceCollection LiveTraces { get; set; }
        IRFCal RFCal { get; set; }
        IDiagnostics Diagnostics { get; set; }
        IInstaCalVerification InstaCalVerification { get; set; }
        GuiEnum.MarkerReadout MarkerReadout { get; set; }
        #endregion

        /// <summary>
        /// Buffered S-parameter data, kept apart from the per-trace raw and final data.
        /// </summary>
        ISParamDataCollection SparamBuffer { get; set; }

        IExternalReference ExternalReference { get; }
        /// <summary>
        /// Reference impedance is an integer.
        /// </summary>
        int RefImpedance { get; set; }
        IReferencePlane ReferencePlane { get; set; }
        IUsbVnaDeviceView UsbVnaDevice { get; set; }

        /// <summary>
        /// Sweep time is reported in whole milliseconds as a long;
        /// SweepTimeInMilliSecondsUpdatedEvent carries the same unit.
        /// </summary>
        long GetSweepTimeInMilliSeconds();

        /// <summary>
        /// StopSweep and ResumeSweep are a pair; a stopped sweep stays stopped until ResumeSweep.
        /// </summary>
        void StopSweep();
        void ResumeSweep();
        event EventHandler<OneParamEventArg<long>> SweepTimeInMilliSecondsUpdatedEvent;

    }

    public interface ITrace
    {
        GuiEnum.TraceTypeEnum TraceType { get; set; }
        VnaEnum.ResponseEnum ResponseType { get; set; }
        VnaEnum.ParamDefEnum Numerator { get; set; }
        VnaEnum.ParamDefEnum Denominator { get; set; }
        MTEnum.PortNumberEnum DrivingPort { get; set; }
        VnaEnum.SweepDomainEnum SweepDomain { get; set; }
        VnaEnum.GraphTypeEnum GraphType { get; set; }
        IRawData RawData { get; set; }
        IFinalData FinalData { get; set; }
        ZENDARO.Vna.View.IMemoryBuffer MemoryBuffer { get; set; }
        IRawData MemoryRawData { get; set; }
        IAmplitudeCollection AmplitudeCollection { get; set; }
        string TraceColor { get; set; }
        string TraceLineWidth { get; set; }
        /// <summary>
        /// Trace number is fixed for the life of the trace and has no setter.
        /// </summary>
        VnaEnum.TraceEnum TraceNumber { get; }
        IGraphType GraphObject { get; set; }
        IMarkerCollection Markers { get; set; }
        /// <summary>
        /// Markers are kept in three collections, a general one, one for frequency and one for DTF,
        /// each set independently.
        /// </summary>
        IMarkerCollection FreqMarkers { get; set; }
        IMarkerCollection DTFMarkers { get; set; }
        ILimitLineController LimitLineController { get; set; }
        GuiEnum.TracesShown ViewTraceMode { get; set; }
        GuiEnum.TraceMathOperation TraceMathOperation { get; set; }
        GuiEnum.DataMathOperation DataMathOperation { get; set; }
        ZENDARO.Vna.View.ITimeDomainTraceSetup TimeDomainTraceSetup { get; set; }
        /// <summary>
        /// Read-only flag, while SmoothingPercentage is a settable string.
        /// </summary>
        bool IsSmoothingEnabled { get; }
        string SmoothingPercentage { get; set; }
        string AverageCableLoss { get; set; }
        CoreGuiEnum.UserCalStatus TraceCalStatus { get; }
        /// <summary>
        /// Set directly or filled by GetActiveSweepList.
        /// </summary>
        List<double> ActiveSweepList { get; set; }

        void CopyTraceToMemory();
        void ClearMemoryTrace();
        void GetRawData();
        void GetMemoryRawData();
        void SetUserDefinedResponse();
        void GetActiveSweepList();
        void SetTraceTitle(string title);
        string GetTraceTitle();
        /// <summary>
        /// Carries the loss as a float, while AverageCableLoss is a string.
        /// </summary>
        event EventHandler<OneParamEventArg<float>> AverageCableLossUpdateEvent;
        event EventHandler MarkerCollectionChangedEvent;
    }

    public interface ITraceCollection
    {
        /// <summary>
        /// The active trace is picked by number; ActiveTrace is read-only and follows
        /// ActiveTraceNumber.
        /// </summary>
        VnaEnum.TraceEnum ActiveTraceNumber { get; set; }
        ITrace ActiveTrace { get; }
        CoreGuiEnum.DisplayLayout TraceLayout { get; set; }
        int NumOfDisplayTraces { get; set; }
        GuiEnum.DisplayFormat DisplayFormat { get; set; }
        /// <summary>
        /// Integer multiplier applied to data for SCPI output.
        /// </summary>
        int SCPIDataMultiplier { get; set; }
        IEnumerable<ITrace> Traces { get; }
        /// <summary>
        /// Raises ActiveTraceChangedEvent for the trace number given.
        /// </summary>
        void NotifyActiveTraceChanged(VnaEnum.TraceEnum traceNum);

        event EventHandler ActiveTraceChangedEvent;
    }

    public interface IVnaScale : IAmplitude
    {
        string Resolution { get; set; }
        string RefValue { get; set; }
        int RefLine { get; set; }
        /// <summary>
        /// Top and Bottom are read-only; they are governed by Resolution, RefValue and RefLine.
        /// </summary>
        string Top { get; }
        string Bottom { get; }
    }

    public interface IViewLimitLineCollection
    {
        /// <summary>
        /// Upper and Lower are both held; ActiveLimitType says which kind of limit test applies and
        /// cannot be set through this interface.
        /// </summary>
        VnaEnum.LimitTestType ActiveLimitType { get; }
        IViewLimitLine Upper { get; set; }
        IViewLimitLine Lower { get; set; }
    }

    public interface IViewLimitLine
    {
        List<IViewLimitLineSegment> Segments { get; set; }
    }

    public interface IViewLimitLineSegment
    {
        IViewLimitLinePoint Start { get; set; }
        IViewLimitLinePoint Stop { get; set; }
        /// <summary>
        /// Identifies the segment within its line, apart from its coordinates.
        /// </summary>
        string KeyId { get; set; }
    }

    public interface IViewLimitLinePoint
    {
        /// <summary>
        /// X is a double while Y is a float, so a point can hold full sweep-axis precision while
        /// the limit value is stored in single precision.
        /// </summary>
        double X { get; set; }
        float Y { get; set; }
    }

    /// <summary>
    /// Results a segment check can report: a segment whose start lies beyond its stop, or one that
    /// overlaps another segment of the same line.
    /// </summary>
    public enum LimitSegValidationResult
    {
        Valid,
        StartGreaterStop,
        OverlapAnotherSegment,
        NoError = Valid,
        StopLessThanStart = StartGreaterStop,
        RangeOverlap = OverlapAnotherSegment
    }

    public interface ITimeDomain : IDistance
    {
        /// <summary>
        /// The set of response types offered is supplied by the presenter through
        /// SetAvailableResponseType, not chosen by the view.
        /// </summary>
        IList<VnaEnum.TDResponseType> AvailableResponseType { get; }
        bool AutoOn { get; set; }
        /// <summary>
        /// DistanceList and TimeList are replaced through SetDistanceList and SetTimeList, each
        /// with its own change event.
        /// </summary>
        IList<double> DistanceList { get; }
        IList<double> TimeList { get; }
        string TMax { get; set; }
        string TResolution { get; set; }

        /// <summary>
        /// Read-only here; it changes through ITimeDomainViewForPresenter.SetProcessingType, and
        /// listeners learn of it through ProcessingTypeChangedEvent.
        /// </summary>
        VnaEnum.TDResponseType ProcessingType { get; }

        event EventHandler ProcessingTypeChangedEvent;
        event EventHandler DistanceListChangedEvent;
        event EventHandler TimeListChangedEvent;
    }

    /// <summary>
    /// Presenter-side extension of ITimeDomain: the read-only members of ITimeDomain have no
    /// setters, so a presenter changes them through the Set methods here and raises the matching
    /// change events through the Fire methods.
    /// </summary>
    public interface ITimeDomainViewForPresenter : ITimeDomain
    {
        void SetProcessingType(VnaEnum.TDResponseType responseType);
        void SetAvailableResponseType(IList<VnaEnum.TDResponseType> responseTypes);
        void SetTimeList(IList<double> timeList);
        void SetDistanceList(IList<double> distanceList);
        void SetAutoOnOff(bool state);
        /// <summary>
        /// Setting a value and firing its event are separate calls, so a presenter can set several
        /// values before any listener reacts.
        /// </summary>
        void FireProcessingTypeChangedEvent();
        void FireDistanceListChangeEvent();
        void FireTimeListChangedEvent();
    }

    public enum TurnDirection
    {
        ClockWise,
        AntiClockWise
    }

    public interface IUserCalKit
    {
        ICalKit CalKit { get; set; }
        /// <summary>
        /// Kit coefficients are held as text, so they must be parsed before any arithmetic.
        /// </summary>
        string C0 { get; set; }
        string C1 { get; set; }
        string C2 { get; set; }
        string C3 { get; set; }
        string OpenLength { get; set; }
        string L0 { get; set; }
        string L1 { get; set; }
        string L2 { get; set; }
        string L3 { get; set; }
        string ShortLength { get; set; }
        string LL0 { get; set; }
        string LL1 { get; set; }
        string LL2 { get; set; }
        string LL3 { get; set; }
        string Short1Length { get; set; }
        string LLL0 { get; set; }
        string LLL1 { get; set; }
        string LLL2 { get; set; }
        string LLL3 { get; set; }
        string Short2Length { get; set; }
        /// <summary>
        /// Cutoff frequency of the kit, also kept as text.
        /// </summary>
        string CutoffFreq { get; set; }
        string ThruLength { get; set; }
    }

    public interface ITraceLabelManager
    {
        IDisplayTraceWindow DisplayWindow { get; set; }
        List<IDomainTextLabel> TraceLabels { get; }
        void SetStartText(string text);
        void SetStopText(string text);
        void SetDisTimeInfoText(string text);
        void SetMeasurementTitleText(string text);
        /// <summary>
        /// Only the application title takes a color; the other labels take text alone.
        /// </summary>
        void SetApplicationTitleText(string text, Color color);
        /// <summary>
        /// Each label has a matching on/off setter independent of its text.
        /// </summary>
        void SetStartOnOff(bool state);
        void SetStopOnOff(bool state);
        void SetDisTimeInfoOnOff(bool state);
        void SetMeasurementTitleOnOff(bool state);
        void SetApplicationTitleOnOff(bool state);
    }

    public enum PlacementEnum
    {
        BottomLeft,
        BottomCenter,
        BottomRight,
        TopLeft,
        TopCenter,
        TopRight,
        /// <summary>
        /// A second top-right slot beside TopRight.
        /// </summary>
        TopRight2
    }

    public interface ITouchControl
    {
        /// <summary>
        /// Touch is toggled by separate enable and disable calls; TouchEnablingChangedEvent has no
        /// arguments, so handlers must read the state elsewhere.
        /// </summary>
        void EnableTouch();
        void DisableTouch();

        event EventHandler TouchEnablingChangedEvent;
    }
    #endregion
}
