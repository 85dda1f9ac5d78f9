/*
 * Holds the instrument's system-level settings as properties and turns each system command into an
 * event, so subscribers do the actual work. Command methods such as ShutDown, the resets, Remote
 * and EraseFiles do nothing themselves; they only pass their arguments to the Fire extension on
 * the matching event. SkinType, DisplayStatus and GetSensorID are the only members that tie state
 * to events. Because they hold all the logic, a command does nothing until a handler is attached
 * to its event, and the order in which events are raised is fixed by these methods.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using ZENDARO.SysServices;

namespace ZENDARO.VnaGui.View
{
    /// <summary>
    ///   View definition for System Control Settings and system level operations.
    /// </summary>
    [NotifyPropertyChanged]
    internal class SystemControl : IISystemControl
    {
        #region [ Variables ]

        /// <summary>
        /// Backing field for SkinType. Its setter compares against this value, so the field must
        /// hold the current skin.
        /// </summary>
        private GuiEnum.SkinType _skinType;
        /// <summary>
        /// Starts as On in the constructor. It is changed only through SetDisplayStatus, because
        /// DisplayStatus has no setter.
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
	    private CoreGuiEnum.OnOffStatus _displayStatus;
	    
        /// <summary>
        /// Plain backing field; writing DebugModeLocked raises no event.
        /// </summary>
        private bool _debugModeLocked;
        private GuiEnum.OperationMode _systemOperatingMode;

        #endregion

        #region [ Constructors ]

        internal SystemControl()
        {
            // Default reset plan: erase custom files, erase user files and reset system
            // parameters, but do not restart the application. Only code in this assembly can
            // replace it, because the setter is internal.
            ResetConditions = new ResetCondition
            {
                EraseCustomFiles = true,
                EraseUserFiles = true,
                ApplicationRestart = false,
                ResetSystemParams = true
            };
            _displayStatus = CoreGuiEnum.OnOffStatus.On;
        }

        /// <summary>
        /// The events below are the outputs of the command methods further down, and each method
        /// raises exactly one of them, apart from Remote.
        /// </summary>
        public event EventHandler SearchForSuperTestFileEvent;

        public event EventHandler CreateRegistryFileEvent;
        public event EventHandler MasterResetEvent;
        public event EventHandler FactoryResetEvent;
        public event EventHandler SystemResetEvent;
        public event EventHandler UserResetEvent;
        public event EventHandler<OneParamEventArg<bool>> ShutDownEvent;
        public event EventHandler RestartOSEvent;
        public event EventHandler ExitApplicationEvent;
        public event EventHandler<OneParamEventArg<bool>> StandbyEvent;
        public event EventHandler FirmwareUpdateEvent;
        public event EventHandler<TwoParamEventArgs<bool, bool>> RemoteModeChangedEvent;
        public event EventHandler<OneParamEventArg<CoreGuiEnum.FileGroup>> EraseFileEvent;
        public event EventHandler ExportDebugFilesEvent;
        public event EventHandler HoldAllChannelsEvent;
        public event EventHandler ResumeAllChannelsEvent;
        public event EventHandler EnablePowerButtonEvent;
        public event EventHandler WarmRebootEvent;
        public event EventHandler EnteredRemoteModeEvent;
        public event EventHandler ExitedRemoteModeEvent;
        public event EventHandler<OneParamEventArg<CoreGuiEnum.OnOffStatus>> DisplayStatusChangeEvent;
        public event EventHandler<OneParamEventArg<GuiEnum.SkinType>>
            ChangeSkinTypeEvent;
        public event EventHandler<OneParamEventArg<GuiEnum.SkinType>> SkinTypeChangedEvent;

        public event EventHandler HeapPitchEvent;

        public IFile File { get; set; }
        public ISystemLog SystemLog { get; set; }
        public IEventLogOperator EventLogOperator { get; set; }
        public IBattery BatteryStatus { get; set; }
        public IOvenMonitor OvenMonitor { get; set; }
        public INetworkConnectivity NetworkConnectivity { get; set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public int LCDBrightness { get; set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public int Volume { get; set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public DateTime SystemTime { get; set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public GuiEnum.SkinType SkinType
        {
            get { return _skinType; }
            set
            {
                // Setting the same skin again is a no-op, so no event fires. For example,
                // assigning Dark while _skinType is already Dark returns at once. Only a real
                // change stores the value and raises ChangeSkinTypeEvent.
                if (value == _skinType) return;

                _skinType = value;
                // ReSharper disable PossibleNullReferenceException
                ChangeSkinTypeEvent.Fire(this, _skinType);
                // ReSharper restore PossibleNullReferenceException	
            }
        }

        [LogUserSetProperty(AspectPriority = 3)]
        public GuiEnum.ColorScheme ColorScheme { get; set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public GuiEnum.LanguageChoice LanguageChoice { get; set; }

        public bool DebugModeLocked
        {
            get { return _debugModeLocked; }
            set { _debugModeLocked = value; }
        }

        /// <summary>
        /// The setter only stores the value. To announce a new mode, call OnOperatingModeChange,
        /// which raises OperatingModeChangedEvent but does not write _systemOperatingMode.
        /// </summary>
        [LogUserSetProperty(AspectPriority = 3)]
        public GuiEnum.OperationMode SystemOperatingMode {
            get { return _systemOperatingMode; }
            set { _systemOperatingMode = value; }
        }

        public IDebug Debug { get; set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public CoreGuiEnum.OnOffStatus AudioOutput { get; set; }

        /// <summary>
        /// Set in the constructor, so it is non-null from construction unless internal code clears
        /// it.
        /// </summary>
        public IResetCondition ResetConditions { get; internal set; }
        public IGPSView GPSView { get; internal set; }
        public ISuperTest SuperTest { get; internal set; }
        public IEasyTestTool EasyTestTool { get; internal set; }
        public string RemoteTimeOut { get; set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public String WarningTemperature { get; set; }

        [LogUserSetProperty(AspectPriority = 3)]
        public String ShutDownTemperature { get; set; }

        public IFanControl FanControl { get; set; }

        public CoreGuiEnum.OnOffStatus DisplayStatus
        {
            get { return _displayStatus; }
        }

        /// <summary>
        /// No equality check is made. Passing On while the status is already On still stores the
        /// value and raises DisplayStatusChangeEvent.
        /// </summary>
        public void SetDisplayStatus(CoreGuiEnum.OnOffStatus value)
        {
            _displayStatus = value;
            DisplayStatusChangeEvent.Fire(this, _displayStatus);
        }

        #endregion

        #region [ Public Methods ]

        [LogUserCalledMethod(AspectPriority = 2)]
        public void UpdateFirmare()
        {
            FirmwareUpdateEvent.Fire(this);
        }

        [LogUserCalledMethod(AspectPriority = 2)]
        public void ShutDown(bool saveSetting)
        {
            ShutDownEvent.Fire(this, saveSetting);
        }

        public void RestartOS()
        {
            RestartOSEvent.Fire(this);
        }

        [LogUserCalledMethod(AspectPriority = 2)]
        public void ExitApplication()
        {
            ExitApplicationEvent.Fire(this);
        }

        /// <summary>
        /// Works like ShutDown but raises StandbyEvent. It is separate from SetToStandByMode, which
        /// raises StandByModeTriggeredEvent.
        /// </summary>
        [LogUserCalledMethod(AspectPriority = 2)]
        public void Standby(bool saveSetting)
        {
            StandbyEvent.Fire(this, saveSetting);
        }

        [LogUserCalledMethod(AspectPriority = 2)]
        public void MasterReset()
        {
            MasterResetEvent.Fire(this);
        }

        [LogUserCalledMethod(AspectPriority = 2)]
        public void FactoryReset()
        {
            FactoryResetEvent.Fire(this);
        }

        [LogUserCalledMethod(AspectPriority = 2)]
        public void SystemReset()
        {
            SystemResetEvent.Fire(this);
        }

        [LogUserCalledMethod(AspectPriority = 2)]
        public void UserReset()
        {
            UserResetEvent.Fire(this);
        }

        /// <summary>
        /// The order is fixed: RemoteModeChangedEvent first, with both flags, then exactly one of
        /// Entered or Exited. For example, Remote(true, false) raises RemoteModeChangedEvent(true,
        /// false) and then EnteredRemoteModeEvent. Remote(false, true) ends with
        /// ExitedRemoteModeEvent.
        /// </summary>
        public void Remote(bool inRemote, bool isSync)
        {
            RemoteModeChangedEvent.Fire(this, inRemote, isSync);

            if (inRemote)
            {
                FireEnteredRemoteModeEvent();
                return;
            }
            FireExitedRemoteModeEvent();
        }

        [LogUserCalledMethod(AspectPriority = 2)]
        public void EraseFiles(CoreGuiEnum.FileGroup type)
        {
            EraseFileEvent.Fire(this, type);
        }

        public string SensorId { get; set; }

        public void ExportDebugFiles()
        {
            ExportDebugFilesEvent.Fire(this);
        }

        public void HoldAllChannels()
        {
            HoldAllChannelsEvent.Fire(this);
        }

        public void ResumeAllChannels()
        {
            ResumeAllChannelsEvent.Fire(this);
        }

        public object Clone()
        {
            // The copy is built entirely by SystemControlViewClone. No state is copied here.
            return SystemControlViewClone.Clone(this);
        }

        public void EnablePowerButton()
        {
            EnablePowerButtonEvent.Fire(this);
        }


        /// <summary>
        /// Raises GetSensorIdEvent and then reads SensorId. The result is whatever SensorId holds
        /// once the Fire call returns. If no handler writes SensorId, the previous value, or null
        /// if it was never set, comes back.
        /// </summary>
        public string GetSensorID()
        {
            GetSensorIdEvent.Fire(this);
            return SensorId;
        }

        #endregion

        public void CreateRegistryFile()
        {
            CreateRegistryFileEvent.Fire(this);
        }

        public void SearchForSuperTestFile()
        {
            SearchForSuperTestFileEvent.Fire(this);
        }

        /// <summary>
        /// This overload reports a finished save for a particular shutdown source through
        /// OnShutDownSettingSavedEvent. The overload without parameters uses
        /// OnSaveSettingCompletedEvent.
        /// </summary>
        public void SetSaveSettingComplete(SSEnum.ShutDownSrc shutDownSrc)
        {
            OnShutDownSettingSavedEvent.Fire(this, shutDownSrc);
        }

        /// <summary>
        /// Raises OnAppExitSettingSavedEvent. Unlike ExitApplication, it does not raise
        /// ExitApplicationEvent.
        /// </summary>
        public void SetReadyExitApplication()
        {
            OnAppExitSettingSavedEvent.Fire(this);
        }

        public void SetSaveSettingComplete()
        {
            OnSaveSettingCompletedEvent.Fire(this);
        }

        public void SetToStandByMode()
        {
            StandByModeTriggeredEvent.Fire(this);
        }

        /// <summary>
        /// Separate from the SkinType setter. It does not touch _skinType, compares nothing, and
        /// raises SkinTypeChangedEvent on every call, including for an unchanged skin.
        /// </summary>
        public void NotifySkinTypeChanged(GuiEnum.SkinType skinType)
        {
            SkinTypeChangedEvent.Fire(this, skinType);
        }

        /// <summary>
        /// These events are raised only by the Set… and On… methods above.
        /// </summary>
        public event EventHandler<OneParamEventArg<SSEnum.ShutDownSrc>> OnShutDownSettingSavedEvent;
        public event EventHandler OnAppExitSettingSavedEvent;
        public event EventHandler<OneParamEventArg<GuiEnum.OperationMode>> OperatingModeChangedEvent;
        public event EventHandler StandByModeTriggeredEvent;
        public event EventHandler OnSaveSettingCompletedEvent;

        public event EventHandler GetSensorIdEvent;

        /// <summary>
        /// Announces a mode change only. SystemOperatingMode keeps its old value unless it is set
        /// separately.
        /// </summary>
        public void  OnOperatingModeChange(GuiEnum.OperationMode mode)
        {
            OperatingModeChangedEvent.Fire(this, mode);
        }

        public IHidController HidController { get; set; }
        public void WarmReboot()
        {
            WarmRebootEvent.Fire(this);
        }

        /// <summary>
        /// Public so callers can raise the entered or exited notification without the
        /// RemoteModeChangedEvent that Remote raises first.
        /// </summary>
        public void FireEnteredRemoteModeEvent()
        {
            EnteredRemoteModeEvent.Fire(this);
        }

        public void FireExitedRemoteModeEvent()
        {
            ExitedRemoteModeEvent.Fire(this);
        }

        /// <summary>
        /// Copies the delegate to a local before the null check, so a handler removed on another
        /// thread between the check and the call cannot cause a null invocation. With no
        /// subscribers, nothing happens.
        /// </summary>
        public void FireSuperTestFileDetectedEvent(SuperTestEventArgs args)
        {
            var threadSafeEvent = SuperTestFileDetectedEvent;
            if (threadSafeEvent != null) threadSafeEvent(this, args);
        }

        /// <summary>
        /// Occurs when [super test file detected event].
        /// </summary>
        public event EventHandler<SuperTestEventArgs> SuperTestFileDetectedEvent;

        /// <summary>
        /// Raises HeapPitchEvent with no arguments. The work is done entirely by its subscribers.
        /// </summary>
        public void FireHeapPitchEvent()
        {
            HeapPitchEvent.Fire(this);
        }
    }
}
