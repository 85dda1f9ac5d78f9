/*
 * Builds detached copies of a system-control view model and of its screen-capture settings by
 * creating new objects and copying values from the source. CreateSystemView copies battery, file,
 * HID, GPS, network and EasyTestTool values into fresh instances, while the event log, system log,
 * oven monitor, fan control and debug parts start out new. SuperTest and several scalar settings
 * are assigned as-is, and SuperTest is then linked to the clone's EasyTestTool. SelfTest and
 * SystemConfig do no hardware work: their command methods raise events for subscribers to act on.
 */
using System;
using System.Collections.Generic;

using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Configurable;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.Interfaces.Common;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.SysServices;
using static ZENDARO.SysServices.SSEnum;
using EasyTestTool = ZENDARO.VnaGui.View.EasyTestTool;

namespace ZENDARO.VnaGui.View
{
    public static class SystemControlViewClone
    {
        /// <summary>
        /// Extension entry point; the whole copy is done by CreateSystemView.
        /// </summary>
        public static ISystemControl Clone(this ISystemControl source)
        {
            return CreateSystemView(source);
        }

        public static IScreenCapture Clone(this IScreenCapture source)
        {
            return CreateScreenCapture(source);
        }

        /// <summary>
        /// Copies each capture setting property by property onto a new ScreenCapture. CaptureImage
        /// and GPSInfo are assigned directly, unlike the GPSView infos below, which go through
        /// Clone.
        /// </summary>
        private static IScreenCapture CreateScreenCapture(this IScreenCapture source)
        {
            IScreenCapture target = new ScreenCapture();
            target.AreaSelection = source.AreaSelection;
            target.ColorMode = source.ColorMode;
            target.LabelLocation = source.LabelLocation;
            target.ModelString = source.ModelString;
            target.SerialNumber = source.SerialNumber;
            target.ImageType = source.ImageType;
            target.CaptureImage = source.CaptureImage;
            target.GPSInfo = source.GPSInfo;
            return target;
        }

        /// <summary>
        /// The source must have non-null BatteryStatus, File, File.ScreenCaptureSetup,
        /// HidController, GPSView with both infos, NetworkConnectivity and EasyTestTool. Any null
        /// here throws NullReferenceException while the initializer runs.
        /// </summary>
        private static ISystemControl CreateSystemView(ISystemControl sysControl)
        {
            IBattery battery = sysControl.BatteryStatus;
            IFile file = sysControl.File;
            IScreenCapture screenCapture = file.ScreenCaptureSetup;
            IHidController hidCon = sysControl.HidController;
            // Serves both as the list capacity and as the fill count below. A capacity only
            // reserves space, so the list starts empty; a negative value makes the List
            // constructor throw.
            var batteriesCount = SysServicesConfigurable.MaxNumberOfBatteries;


            // Fan control is not copied from the source; it always starts unfaulted at speed "50".
            SystemControl target = new SystemControl
            {
                BatteryStatus = new Battery
                {
                    BatteryLevel = battery.BatteryLevel,
                    BatteryLowWarning = battery.BatteryLowWarning,
                    IsCharging = battery.IsCharging,
                    NumOfBattery = battery.NumOfBattery,
                    PowerConnected = battery.PowerConnected,
                    BatteryFaultState = battery.BatteryFaultState,
                    BatteryLevelCritical = battery.BatteryLevelCritical
                },

                EventLogOperator = new EventLogOperator(),
                SystemLog = new SystemLog(),
                OvenMonitor = new OvenMonitor(),
                FanControl = new FanControl() { IsFaulted = false,Speed="50"},

                DebugModeLocked = sysControl.DebugModeLocked,

                Debug = new ZENDARO.VnaGui.View.Debug
                    {
                        SystemConfig = new SystemConfig(),
                        Batteries = new List<IBatteryDiagnostics>(batteriesCount),
                        SelfTest = new SelfTest(),
                    },

                AudioOutput = sysControl.AudioOutput,
                LCDBrightness = sysControl.LCDBrightness,
                Volume = sysControl.Volume,
                RemoteTimeOut = sysControl.RemoteTimeOut,

                File = new File
                    {
                        DirectoryPath = file.DirectoryPath,
                        FileName = file.FileName,
                        SortOrder = file.SortOrder,
                        SortType = file.SortType,
                        ScreenCaptureSetup = CreateScreenCapture(screenCapture)
                    },

                SystemOperatingMode = sysControl.SystemOperatingMode,
                SkinType = sysControl.SkinType,
                ColorScheme = sysControl.ColorScheme,
                LanguageChoice = sysControl.LanguageChoice,
                WarningTemperature = sysControl.WarningTemperature,
                ShutDownTemperature = sysControl.ShutDownTemperature,

                HidController = new HidController
                {
                    EnableCursor = hidCon.EnableCursor,
                    EnableTouchPanel = hidCon.EnableTouchPanel,
                    IsCursorWrapAround = hidCon.IsCursorWrapAround
                },

                GPSView = new GPSView()
                {
                    LastInfo = sysControl.GPSView.LastInfo.Clone() as IGPSInfo,
                    CurrentInfo = sysControl.GPSView.CurrentInfo.Clone() as IGPSInfo
                },

                NetworkConnectivity = new NetworkConnectivity
                {
                    StaticIPAddress = sysControl.NetworkConnectivity.CurrentIPAddress,
                    StaticSubnetMask = sysControl.NetworkConnectivity.CurrentSubnetMask,
                    StaticGateway = sysControl.NetworkConnectivity.CurrentGateway,
                    IPAddressType = sysControl.NetworkConnectivity.IPAddressType
                },

                SuperTest = sysControl.SuperTest,

                EasyTestTool = new EasyTestTool()
                    {
                        FullPath = sysControl.EasyTestTool.FullPath,
                        FileName = sysControl.EasyTestTool.FileName,
                        DefaultResultDirectory = sysControl.EasyTestTool.DefaultResultDirectory,
                        SaveResultPath = sysControl.EasyTestTool.SaveResultPath,
                        StepInProcess = sysControl.EasyTestTool.StepInProcess,
                        NextStep = sysControl.EasyTestTool.NextStep==null?null:(EttStep)sysControl.EasyTestTool.NextStep.Clone(),
                        InEttState = sysControl.EasyTestTool.InEttState
                    },

                SensorId = string.Empty
            };
            // This runs after the initializer because the clone's EasyTestTool exists only once
            // target is built. It points SuperTest at the new tool rather than the source's.
            target.SuperTest.EasyTestTool = target.EasyTestTool;

            // Gives the debug view one fresh BatteryDiagnostics per configured battery slot. For
            // example, a maximum of 2 yields two entries, and 0 leaves the list empty.
            for (int i = 0; i < batteriesCount; i++)
            {
                target.Debug.Batteries.Add(new BatteryDiagnostics());
            }
       
            return target;

        }
    }

    /// <summary>
    /// Relays self-test traffic both ways: StartSelfTest sends a request out as an event, and
    /// FireSelfTestResultEvent lets whoever ran the test push the result back to listeners.
    /// </summary>
    class SelfTest : ISelfTest
    {
        public void FireSelfTestResultEvent(SelfTestEventArgs e)
        {
            // Raising with no subscribers is skipped, so firing a result nobody listens for does
            // nothing.
            if (SelfTestResultEvent != null)
            {
                SelfTestResultEvent(this, e);
            }
        }
        public event EventHandler<SelfTestEventArgs> SelfTestResultEvent;

        [LogUserCalledMethod(AspectPriority = 2)]
        public void StartSelfTest(SelfTestType type)
        {
            // The test type is wrapped in a one-parameter event argument. With no handler
            // attached, the request is silently dropped.
            if (StartSelfTestEvent != null)
            {
                StartSelfTestEvent(this, new OneParamEventArg<SelfTestType>(type));
            }
        }

        public event EventHandler<OneParamEventArg<SelfTestType>> StartSelfTestEvent;
    }

    /// <summary>
    /// Holds board identity values in plain backing fields, and the setters store values without
    /// checks. SetUSBSerialNum and QuerySysConfigFromEEPROM only raise their events with this
    /// instance as sender, leaving handlers to do the work.
    /// </summary>
    [NotifyPropertyChanged]
    class SystemConfig : ISystemConfig
    {
        private string _BoardID;
        private string _Model;
        private int _SerialNum;
        private int _InternalSerialNum;
        private ulong[] _Options;
        private int _OptionBoardSerialNum;

        public string BoardID
        {
            get { return _BoardID; }
            set { _BoardID = value; }
        }
        public string Model
        {
            get { return _Model; }
            set { _Model = value; }
        }
        public int SerialNum
        {
            get { return _SerialNum; }
            set { _SerialNum = value; }
        }
        public int InternalSerialNum
        {
            get { return _InternalSerialNum; }
            set { _InternalSerialNum = value; }
        }
        public ulong[] Options
        {
            get { return _Options; }
            set { _Options = value; }
        }
        public int OptionBoardSerialNum
        {
            get { return _OptionBoardSerialNum; }
            set { _OptionBoardSerialNum = value; }
        }

        public void SetUSBSerialNum()
        {
            // Fire is an extension on the event, so the actual work depends on whoever subscribed
            // to SetUSBSerialNumEvent.
            SetUSBSerialNumEvent.Fire(this);
        }

        public void QuerySysConfigFromEEPROM()
        {
            QuerySysConfigFromEEPROMEvent.Fire(this);
        }

        public event EventHandler SetUSBSerialNumEvent;
        public event EventHandler QuerySysConfigFromEEPROMEvent;
    }
}
