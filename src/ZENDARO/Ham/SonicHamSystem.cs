/*
 * Exposes the Sonic hardware library's interfaces (all obtained from SonicHWLibFactory) through
 * the HAM system API. Power-monitor events (power button, suspend, resume, status change, external
 * reference) and USB attach/detach events are all re-raised through NotifyRawMessage. The other
 * members read or write EEPROM configuration, LCD brightness, keypad LEDs, the fan, versions and
 * shutdown modes. The instrument type read at construction sets the battery kind and port layout.
 * FPGA programming runs on a background thread: the caller captures sweep settings, blocks on an
 * auto-reset event until the worker signals completion, then restores the settings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZENDARO.Core.Ham;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Common;
using ZENDARO.Common.DebugTool;
using SystemConfigFields = ZENDARO.VnaHam.ManagedDspTypes.DspConst.SystemConfigFields;
using SYSCONFIG_UPDATE_EXTENT = ZENDARO.VnaHam.ManagedDspTypes.DspConst.SYSCONFIG_UPDATE_EXTENT;
using ZENDARO.Vna.Events;
using ZENDARO.Ham.USBDevices;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Configurable;
using OpenNETCF.Win32;

using SonicHWLib;
using SonicHWLib.SonicVnaCommon;
using PowerMonitorStatusChangeEventArgs = ZENDARO.Vna.Events.PowerMonitorStatusChangeEventArgs;
using Sonic_ExternalReference = SonicHWLib.Sonic_ExternalReference;
using Sonic_uWaveVnaNios = SonicHWLib.Sonic_uWaveVnaNios;


namespace ZENDARO.Ham
{
    /// <summary> 
    /// Sonic system modules (HAM) allow the application layer to access itw 
    /// physical electronic subsystems through a generic interface that hides the 
    /// hardware-specific capabilities of those sub-systems. 
    /// This class is for functions defined in ISystem (derived from IHamSystem and other interfaces)
    /// </summary>
    public class SonicHamSystem : HamSystem, ISonicHamSystem
    {
        /// <summary>
        /// Stored as the option board ID when CreateDefaultSystemConfig builds a default record.
        /// </summary>
        private const string OptionBoardNumber = "71057-3";
        private const string OptionBoardVersion = "P3";

        private readonly ISonicHWSystem _sonicHW = null;
        private readonly ISonicBspInfo _sonicBspInfo = null;
        private readonly IHwPowerMonitor _hwPowerMonitor;
        private readonly ISonicPeripheralControl _peripheralControl;
        private readonly ISonicHW _sonicHWInterface;

        /// <summary>
        /// Set only by the constructor from the instrument type. It decides whether
        /// GetBatteryInfo_Manufacturing also reads smart battery data.
        /// </summary>
        private bool _hasSmartBattery;
        /// <summary>
        /// Written by ThreadFpgaConfiguration before the worker thread starts. The worker reads it
        /// to know which file to program, so only one programming call may run at a time.
        /// </summary>
        private string _fpgaProgramFile = "";
        /// <summary>
        /// Holds the current programming worker while the caller waits for it, and is cleared once
        /// the wait ends.
        /// </summary>
        private Thread _threadLauncher = null;

        private EventWaitHandle _waitEvt = new EventWaitHandle(false, EventResetMode.AutoReset);   //used to notify the waiting thread that fpga programming has completed

        private USBDeviceMonitor _usbMonitor = null;

        /// <summary>
        /// Only code in this assembly can construct the class.
        /// </summary>
        internal SonicHamSystem()
        {
            _sonicHW = SonicHWLibFactory.GetSonicHwSystemInterface();
            _sonicBspInfo = SonicHWLibFactory.GetSonicBspInfoInterface();
            _hwPowerMonitor = SonicHWLibFactory.GetHwPowerMonitorInterface();
            _peripheralControl = SonicHWLibFactory.GetSonicPeripheralControlInterface();
            _sonicHWInterface = SonicHWLibFactory.GetSonicHwInterface();
            // The USB monitor must exist before SubscribeUSBDeviceEvents runs, because
            // GetUSBDevice reads it.
            _usbMonitor = new USBDeviceMonitor();

            // SCU and Sonic get a simple battery with port 1 not on the left. KittyHawk gets a
            // smart battery with port 1 on the left. Any other instrument keeps _hasSmartBattery
            // false and leaves Port1IsOnLeft as the hardware interface already has it.
            switch (SystemConfigurable.InstrumentName)
            {
                case InstrumentEnum.SCU:
                case InstrumentEnum.Sonic:
                    _hasSmartBattery = false;
                    _sonicHWInterface.Port1IsOnLeft = false;
                    break;
                case InstrumentEnum.KittyHawk:
                    _hasSmartBattery = true;
                    _sonicHWInterface.Port1IsOnLeft = true;
                    break;
            }

            // The handlers are attached before the sleep interval is set and the USB events are
            // subscribed, so hardware events raised during the rest of construction are already
            // forwarded.
            _hwPowerMonitor.PowerButtonPressed += HWPowerMonitorPowerButtonPressed;
            _hwPowerMonitor.Suspend_OS += HWPowerMonitorSuspendOS;
            _hwPowerMonitor.Resume_OS += HwPowerMonitorResumeOS;
            _hwPowerMonitor.PowerMonitorStatusChanged += HWPowerMonitorPowerMonitorStatusChanged;
            _hwPowerMonitor.ExternalReferenceStatusChanged += HwPowerMonitorExternalReferenceStatusChanged;

            _hwPowerMonitor.SetSleepIntervalPriorToSuspend(10000);

            SubscribeUSBDeviceEvents();
        }

        private void SubscribeUSBDeviceEvents()
        {
            // Each USB device forwards attach and detach through one handler, so subscribers tell
            // them apart by the event args. Devices for which GetUSBDevice returns no IUSBSetup are
            // skipped.
            IUSBSetup d = GetUSBDevice(USBDeviceType.GPSReceiver) as IUSBSetup;
            if (d != null)
            {
                d.DeviceAttachedEvent += USBDeviceConnectivityChangedEvent;
                d.DeviceDetachedEvent += USBDeviceConnectivityChangedEvent;
            }

            d = GetUSBDevice(USBDeviceType.PowerSensor) as IUSBSetup;
            if (d != null)
            {
                d.DeviceAttachedEvent += USBDeviceConnectivityChangedEvent;
                d.DeviceDetachedEvent += USBDeviceConnectivityChangedEvent;
            }

            d = GetUSBDevice(USBDeviceType.FlashDrive) as IUSBSetup;
            if (d != null)
            {
                d.DeviceAttachedEvent += USBDeviceConnectivityChangedEvent;
                d.DeviceDetachedEvent += USBDeviceConnectivityChangedEvent;
            }

            d = GetUSBDevice(USBDeviceType.SmartBattery) as IUSBSetup;
            if (d != null)
            {
                d.DeviceAttachedEvent += USBDeviceConnectivityChangedEvent;
                d.DeviceDetachedEvent += USBDeviceConnectivityChangedEvent;
            }
        }

        /// <summary>
        /// The cast assumes the power monitor raises this event with
        /// ExternalFrequencyReferenceArgs. Args of any other type make the cast throw
        /// InvalidCastException inside the event.
        /// </summary>
        private void HwPowerMonitorExternalReferenceStatusChanged(object sender, EventArgs e)
        {
            // Only the presence flag is carried into the event args sent to subscribers.
            NotifyRawMessage(this, new ExternalReferenceEventArgs(((Sonic_ExternalReference.ExternalFrequencyReferenceArgs)e).ExternalReferencePresent));
        }

        private void HwPowerMonitorResumeOS(object sender, EventArgs e)
        {
            NotifyRawMessage(this, new ResumeOSEventArgs());
        }

        ///---------------------------------------------------------------------
        private void HWPowerMonitorSuspendOS(object sender, EventArgs e)
        {
            NotifyRawMessage(this, new SuspendOSEventArgs());
        }

        ///---------------------------------------------------------------------
        private void HWPowerMonitorPowerMonitorStatusChanged(object sender, EventArgs e)
        {
            // The same cast rule applies here: the args must be the SonicHWLib
            // PowerMonitorStatusChangeEventArgs, not the ZENDARO type aliased above.
            PowerMonitorStruct pwrMonStatusStruct = ((SonicHWLib.PowerMonitorStatusChangeEventArgs)e).PwrMonStatusStruct;

            // The battery snapshot and the two supply flags come from the same status struct, so
            // subscribers receive one consistent reading.
            SimpleBatteryHam sb = new SimpleBatteryHam(pwrMonStatusStruct);
            NotifyRawMessage(this, new PowerMonitorStatusChangeEventArgs(sb, Convert.ToBoolean(pwrMonStatusStruct.ExtSupplyFault),
                                                                         Convert.ToBoolean(pwrMonStatusStruct.ExtSupplyPresent)));
        }

        ///---------------------------------------------------------------------
        private void HWPowerMonitorPowerButtonPressed(object sender, EventArgs e)
        {
            NotifyRawMessage(this, new PowerButtonPressedEventArgs());
        }

        ///---------------------------------------------------------------------
        public override IHamUSBDevice GetUSBDevice(USBDeviceType deviceType)
        {
            // Returns whatever the USB monitor holds for the type. SubscribeUSBDeviceEvents skips
            // any result that is not an IUSBSetup.
            return _usbMonitor.GetUSBDevice(deviceType);
        }

        /// <summary>
        /// Both attach and detach from every subscribed device land here. The original args are
        /// forwarded unchanged, so the args type is what tells subscribers which change happened.
        /// </summary>
        private void USBDeviceConnectivityChangedEvent(object sender, EventArgs e)
        {
            NotifyRawMessage(this, e);
        }
        ///---------------------------------------------------------------------
        public bool GetExtReferenceConnectionStatus(out bool isConnected)
        {
            // The method returns true in every case; the actual connection state comes back
            // through the out parameter.
            isConnected = _sonicHWInterface.IsExternalReferenceConnected();
            return true;
        }

        ///---------------------------------------------------------------------
        public IBatteryHam GetBatteryInfo()
        {
            PowerMonitorStruct status = new PowerMonitorStruct();

            // A failed read is only logged. The default-initialized struct still goes on to build
            // the returned battery, so callers always get an object back.
            if (!_hwPowerMonitor.GetPowerMonitorStatus(ref status))
            {
                MessageCenter.Instance.LogDebugMessage(this, "Fail to read power monitor status");
            }

            return new SimpleBatteryHam(status);
        }

        /// <summary>
        /// Get SmartBattery INfo
        /// </summary>
        public IBatteryHam GetBatteryInfo_Manufacturing()
        {
            PowerMonitorStruct status = new PowerMonitorStruct();

            if (!_hwPowerMonitor.GetPowerMonitorStatus_Manufacturing(ref status))
            {
                MessageCenter.Instance.LogDebugMessage(this, "Fail to read power monitor status manufacturing");
            }

            IBatteryHam battery;
            // Smart battery data is read only on instruments flagged in the constructor
            // (KittyHawk). Other instruments get a simple battery built from the manufacturing
            // status alone.
            if (_hasSmartBattery)
            {
                var smartInfo = new SmartBatteryInfoStruct();
                _hwPowerMonitor.GetSmartBatteryInfo(ref smartInfo);
                battery = new SmartBatteryHam(status, smartInfo);
            }
            else
            {
                battery = new SimpleBatteryHam(status);
            }

            return battery;
        }

        ///---------------------------------------------------------------------
        public IExtPowerHam ExtPower { get; internal set; }

        //-------------------------------------------------------------------------
        public SystemConfigFields GetSystemConfiguration()
        {
            // Field insertion at bottom of struct to support older file formats requires
            // default init addition to this function.
            var fields = new SystemConfigFields(); 

            // Reads the whole EEPROM record once; every field below is copied or converted from
            // this single snapshot.
            var info = _sonicHW.GetConfigFromEEPROM();
            // When the EEPROM has no options array, OptionsInstalled keeps whatever the new
            // SystemConfigFields struct starts with.
            if (info.OptionsInstalled != null)
            {
                fields.OptionsInstalled = info.OptionsInstalled.ToUInt64Array();
            }

            fields.HoursOfOperation = info.HoursOfOperation;
            fields.NumberOfPowerOns = info.NumberOfPowerOns;

            // The board ID is read live from the mainboard rather than taken from the EEPROM
            // record.
            fields.BoardID = GetMainboardID();
            // The EEPROM holds fixed-length char arrays, so trailing NUL padding is trimmed. For
            // example, {'A','B','\0','\0'} becomes "AB".
            fields.OptionBoardID = new string(info.OptionBoardID);
            fields.OptionBoardID = fields.OptionBoardID.TrimEnd('\0');

            fields.KeypadBoardID = info.KeypadBoardIDStr;
            // The keypad board ID read from the keypad controller replaces the value copied from
            // EEPROM on the line above.
            fields.KeypadBoardID = _sonicHW.GetKeypadVersionIDInfo().BoardIDStr;

            // Hours and power ons as zero indicates memory is clear.
            if (fields.HoursOfOperation == 0 && fields.NumberOfPowerOns == 0)
            {
                // In this case every field filled so far is dropped. The default record re-reads
                // the mainboard and keypad IDs itself.
                return CreateDefaultSystemConfig();
            }

            // These fields are filled only when the EEPROM holds real data, i.e. the hours and
            // power-on counts are not both zero.
            fields.ExternalSerialNumber = info.ExternalSerialNumber;
            fields.HoursOfOperation = info.HoursOfOperation;
            fields.InternalSerialNumber = info.InternalSerialNumber;
            fields.ModelNumber = new string(info.ModelNumber);
            fields.ModelNumber = fields.ModelNumber.TrimEnd('\0');
            fields.OptionBoardSerialNumber = info.OptionBoardSerialNumber;


            // FormatKeypadControllerVersion indexes three elements, so the EEPROM array must hold
            // at least three chars.
            fields.KeypadMControllerVersion = FormatKeypadControllerVersion(info.KeypadMControllerVersion);

            // The CPL version accepts two or three elements; any other length gives an empty
            // string.
            fields.CPLVersion = FormatSoftwareVersion(info.CPLVersion);

            return fields;
        }

        ///---------------------------------------------------------------------
        public void SaveSystemConfiguration(SystemConfigFields fields, SYSCONFIG_UPDATE_EXTENT extent)
        {
            // Structure insertion at bottom of struct to support older file formats requires
            // data copying to this function.
            ConfigInfo tempConfig = new ConfigInfo() {
                BoardID = fields.BoardID.ToCharArray(),
                ExternalSerialNumber = fields.ExternalSerialNumber,
                HoursOfOperation = fields.HoursOfOperation,
                InternalSerialNumber = fields.InternalSerialNumber,
                ModelNumber = fields.ModelNumber.ToCharArray(),
                NumberOfPowerOns = fields.NumberOfPowerOns,
                OptionsInstalled = fields.OptionsInstalled.ToByteArray(),
                OptionBoardID = fields.OptionBoardID.ToCharArray(),
                OptionBoardSerialNumber = fields.OptionBoardSerialNumber,
            };

            // Only the fields copied into tempConfig above are sent to the EEPROM; keypad IDs and
            // versions are not part of what is saved. The extent enum is cast between two
            // libraries' types, so their numeric values must stay aligned.
            _sonicHW.SaveConfigToEEPROM(tempConfig, (SonicHWLib.SYSCONFIG_UPDATE_EXTENT)extent);
        }

        public void SaveHoursOfOperation(uint hoursOfOper)
        {
            _sonicHW.SaveHoursOfOperation(hoursOfOper);
        }

        //-------------------------------------------------------------------------
        public ITemperatureHam Temperature { get; internal set; }

        //---------------------------------------------------------------------
        /// <summary>
        /// Getter - IHamSystem.LCDBrightness
        /// </summary>
        public int LCDBrightness
        {
            get
            {
                // Starts at zero, so a failed read returns 0 after logging.
                short brightness = 0;
                if (!_sonicHW.GetLcdBrightness(ref brightness))
                {
                    MessageCenter.Instance.LogDebugMessage(this, "Fail to read LCD brightness");
                }

                return brightness;
            }
            set
            {
                // The value is narrowed to short. In the default unchecked context a value outside
                // -32768..32767 wraps; for example, 40000 becomes -25536.
                if (!_sonicHW.SetLcdBrightness((short)(value)))
                {
                    MessageCenter.Instance.LogDebugMessage(this, "Fail to write LCD brightness");
                }
            }
        }

        ///---------------------------------------------------------------------
        /// <summary>
        /// Gets FPGA version numbers
        /// </summary>

        public bool GetFPGAVersion(ref int FPGAMajor, ref int FPGAMinor)
        {
            // Both version numbers come back through the ref parameters. The bool is the hardware
            // call's success flag, so check it before trusting the numbers.
            return _sonicHW.GetVersionNumbers(ref FPGAMajor, ref FPGAMinor);
        }

        // ---------------------------------------------------------------------
        public string GetMainboardID()
        {
           return _sonicHW.GetMainboardIdString();
        }

        // ---------------------------------------------------------------------
        public bool GetSysVoltage(ref double sysVoltage)
        {
            var ADCMonItemList = new List<clsADCMonItem>();

            // On a failed read the ref parameter is left untouched and false is returned.
            if (!_sonicHW.GetVoltageMonitorReadings(ref ADCMonItemList))
            {
                return false;
            }

            // Only the first monitored ADC item is treated as the system voltage, so a successful
            // read must return at least one item.
            sysVoltage = Convert.ToDouble(ADCMonItemList[0].Reading);

            return true;
        }

        // ---------------------------------------------------------------------
        public string GetBSPVersion()
        {
            var bspInfo = new BSPVersionStruct();
            // Unlike most getters here, which log and fall back to a default, a failed BSP read
            // throws.
            if (!_sonicBspInfo.GetBspVersionInfo(ref bspInfo))
            {
                throw new InvalidOperationException("Cannot get BSP Version");
            }

            // The five fields are joined with dots in a fixed order. For example, major 1, minor
            // 2, incremental 0, dev build 7 and dev minor 1 give "1.2.0.7.1".
            var bspVersionString = string.Concat(bspInfo.vMajor, ".", bspInfo.vMinor, ".", bspInfo.vIncremental, ".",
                                                 bspInfo.vDevBuild, ".", bspInfo.vDevBuildMinor);
            return bspVersionString;
        }

        // ---------------------------------------------------------------------
        public bool SetUsbSerialNumber(string serialNumberID)
        {          
            bool isSuccess = false;            
            // The TMC driver is reconnected only after the USB serial number change succeeds. The
            // result is false if either step fails.
            if (UsbFunctionDriver.cUsbFunctionDriver.Instance.SetUsbSerialNumber(serialNumberID))
            {
                isSuccess = TmcCommPortal.TmcCommPortalFactory.GetTmcCommPortal().ReconnectTmcDriver();
            }
           return isSuccess;
        }

        //---------------------------------------------------------------------
        public bool IsPowerMonitorHardwarePresent()
        {
            return  _sonicHW.IsPowerMonitorHardwarePresent();
        }

        //---------------------------------------------------------------------
        public override void TriggerOSShutDown()
        {
            DebugOutput.WriteLine("--ShutDown--", CategoryEnum.Test);
            // Shutdown, standby, restart and power-button reset all use this same power-monitor
            // call and differ only in the extent passed.
            _hwPowerMonitor.TriggerOSShutdown(OS_ShutdownExtent.Shutdown_OS);
        }

        //---------------------------------------------------------------------
        public override void TriggerStandby()
        {
            DebugOutput.WriteLine("--Standby--", CategoryEnum.Test);
            _hwPowerMonitor.TriggerOSShutdown(OS_ShutdownExtent.Standby);
        }

        //---------------------------------------------------------------------
        public override void TriggerOSRestart()
        {
            DebugOutput.WriteLine("--Restart--", CategoryEnum.Test);
            _hwPowerMonitor.TriggerOSShutdown(OS_ShutdownExtent.Restart_OS);
        }

        //---------------------------------------------------------------------
        public override void StopBackgroundServices()
        {
            // Only the USB monitor's background work is stopped here; the power-monitor
            // subscriptions made in the constructor stay attached.
            _usbMonitor.StopBackgroundServices();
        }

        //---------------------------------------------------------------------
        [Timeout(10)]
        public override void TriggerApplicationExit()
        {
            DebugOutput.WriteLine("--About to call Switch UFN Driver--", CategoryEnum.Test);
            // Switches the USB function driver to the state that turns the VNA managed driver off;
            // the debug lines around it mark when the switch starts and finishes.
            UsbFunctionDriver.cUsbFunctionDriver.Instance.SwitchUfnDriver(VnaHam.ManagedDspTypes.DspConst.UFNDriverEnum.VNAMANAGEDDRIVEROFF);
            DebugOutput.WriteLine("--Finish Switch UFN Driver--", CategoryEnum.Test);
        }
        
        public bool SetPowerLED(DspConst.LEDState state)
        {
            // Each keypad LED, backlight and fan setter reports false without touching hardware
            // when no peripheral control was obtained.
            if (_peripheralControl == null)
            {
                return false;
            }

            switch (state)
            {
                case DspConst.LEDState.On:
                    return _peripheralControl.SetKeypadLedValue(KeypadLEDBacklightValues.Power_On__Charge_Off);
                // The default label shares the Off branch, so any LEDState other than On or
                // Blinking turns every keypad LED off.
                default:
                case DspConst.LEDState.Off:
                    return _peripheralControl.SetKeypadLedValue(KeypadLEDBacklightValues.AllOff);
                case DspConst.LEDState.Blinking:
                    return _peripheralControl.SetKeypadLedValue(KeypadLEDBacklightValues.Power_Blink__Charge_Off);
            }
        }

        public bool SetChargingLED(DspConst.LEDColor color)
        {
            if (_peripheralControl == null)
            {
                return false;
            }

            switch (color)
            {
                case DspConst.LEDColor.Yellow:
                    return _peripheralControl.SetKeypadLedValue(KeypadLEDBacklightValues.Power_On__Charge_Yellow);
                case DspConst.LEDColor.Green:
                    return _peripheralControl.SetKeypadLedValue(KeypadLEDBacklightValues.Power_On__Charge_Green);
                default:
                    // Any colour other than Yellow or Green, including an out-of-range value,
                    // turns every keypad LED off.
                    return _peripheralControl.SetKeypadLedValue(KeypadLEDBacklightValues.AllOff);
            }
        }

        public bool SetBacklightLED(DspConst.LEDState state)
        {
            if (_peripheralControl == null)
            {
                return false;
            }

            // In both branches all keypad LEDs are turned off before the backlight changes, and
            // the result of that step is not checked. The return value reflects only the backlight
            // call.
            if (state == DspConst.LEDState.On)
            {
                _peripheralControl.SetKeypadLedValue(KeypadLEDBacklightValues.AllOff);
                return _peripheralControl.SetKeypadBacklight_ON();
            }
            else
            {
                _peripheralControl.SetKeypadLedValue(KeypadLEDBacklightValues.AllOff);
                return _peripheralControl.SetKeypadBacklight_OFF();
            }
        }

        public bool SetFanControlValue(uint Value)
        {
            if (_peripheralControl == null)
            {
                return false;
            }
            // The value is passed straight through with no range check on this side.
            return _peripheralControl.SetFanControl(Value);
        }

        public bool PausePowerMonitorService()
        {
            // Paused during FPGA reconfiguration and programming so the power monitor does not
            // touch the hardware while the FPGA is being changed.
            return _hwPowerMonitor.PauseResumePowerMonitor(PowerMonPauseResume.Pause_PM);
        }

        ///---------------------------------------------------------------------
        public bool ResumePowerMonitorService()
        {
            // In headless mode the power monitor is never resumed, and the call still reports
            // success so callers carry on as normal.
            if (RegistryHelper.IsHeadlessMode()) return true;

            return _hwPowerMonitor.PauseResumePowerMonitor(PowerMonPauseResume.Resume_PM);
        }

        //-------------------------------------------------------------------------
        private static string FormatSoftwareVersion(char[] versions)
        {
            string versionString="";
            // Three bytes give major.minor.build; for example, {1,2,3} becomes "1.2.3".
            if (versions.Length == 3)
            {
                var majNm = Convert.ToByte(versions[0]).ToString();         
                var minNm = Convert.ToByte(versions[1]).ToString();
                var build = Convert.ToByte(versions[2]).ToString();

                versionString = majNm + "." + minNm + "." + build;
            }
            else if (versions.Length == 2)
            {
                var majorNm = Convert.ToByte(versions[0]).ToString();
                var build = Convert.ToByte(versions[1]).ToString();

                // With two bytes, a one-digit build is padded to two digits: {2,5} becomes "2.05",
                // and {2,15} becomes "2.15". Any other array length returns an empty string.
                versionString = majorNm + "." + (build.Length == 1 ? "0" + build : build);
            }

            return versionString;
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// The version format for keypad controller varies depending on instrument model.
        /// S820E-3 look like majorNumber.minNumber.build
        /// S331x-5 look like majorNumber.build
        /// </summary>
        private static string FormatKeypadControllerVersion(char[] versions)
        {
            // All three elements are read whatever the instrument, so the array must hold at least
            // three entries.
            var majNm = Convert.ToByte(versions[0]).ToString(); 
            var minNm = Convert.ToByte(versions[1]).ToString();
            var build = Convert.ToByte(versions[2]).ToString();

            var versionString = "";
            // For example, {1,4,7} gives "1.4.7" on KittyHawk but "1.07" on other instruments,
            // where the middle element is ignored and a one-digit build is zero-padded.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk) // S820E-3
            {
                versionString = majNm + "." + minNm + "." + build;
            }
            else 					   // S3xxx-5
            {
                versionString = majNm + "." + (build.Length == 1 ? "0" + build : build);
            }

            return versionString;
        }

        //-------------------------------------------------------------------------
        private SystemConfigFields CreateDefaultSystemConfig()
        {
            MessageCenter.Instance.LogDebugMessage("ZENDARO.Ham.SonicHamSystem", "Creating Default System Config settings (SN, etc. defaulted to zero)",
                MessageTypeEnum.Info);

            // KittyHawk maps to "S820E" and Sonic to "S331L"; every other instrument, SCU
            // included, falls through to "S331P".
            var model = SystemConfigurable.InstrumentName == Configurable.InstrumentEnum.KittyHawk
                            ? "S820E"
                            : (SystemConfigurable.InstrumentName == Configurable.InstrumentEnum.Sonic ? "S331L" : "S331P");

            // Serial numbers and counters start at zero, so a record built here is again
            // recognized as empty by the zero-hours, zero-power-ons test in
            // GetSystemConfiguration.
            var defaultConfig = new SystemConfigFields
            {
                ExternalSerialNumber = 0,
                HoursOfOperation = 0,
                InternalSerialNumber = 0,
                ModelNumber = model,
                NumberOfPowerOns = 0,
                OptionsInstalled = new UInt64[4],
            }; 

            // Clears the four-element options array just allocated, so the default record starts
            // with no options installed.
            ClearOptions(defaultConfig);
            defaultConfig.OptionBoardSerialNumber = 0;
            defaultConfig.KeypadMControllerVersion = "0.0.0";

            defaultConfig.BoardID = GetMainboardID();
            // The option board ID is taken from the class constant, not from hardware; the board
            // and keypad IDs below are read live.
            defaultConfig.OptionBoardID = OptionBoardNumber;
            defaultConfig.KeypadBoardID = _sonicHW.GetKeypadVersionIDInfo().BoardIDStr;
            defaultConfig.CPLVersion = "0.0";
            return defaultConfig;
        }

        //-------------------------------------------------------------------------
        private static void ClearOptions(SystemConfigFields sysConfig)
        {
            OptionManager.OptionExtensions.ClearAll(sysConfig.OptionsInstalled);
        }

        //---------------------------------------------------------------------
        /// <summary>
        /// Erase user partition
        /// </summary>
        public override bool EraseUserPartition()
        {
            DebugOutput.WriteLine("--ErasePartition--", CategoryEnum.Test);
            return _sonicHW.EraseUserPartition();
        }

        //---------------------------------------------------------------------
        ///<summary>
        ///Get Memory key combination from FPGA.
        ///</summary>
        public override UInt32 PowerupResetRequested()
        {
           UInt32 combo = 0;

           // A failed read returns 0, the same value as no key combination, so callers cannot tell
           // the two apart.
           if (!_hwPowerMonitor.ReadMemoryKeyCombination(ref combo))
           {
               return 0;
           }

           return combo;
        }

        public override void ResetPowerButton()
        {
            _hwPowerMonitor.TriggerOSShutdown(OS_ShutdownExtent.ResetPowerButton);
        }

        public bool SendHardwareConfig(VnaHam.ManagedDspTypes.DspConst.HardwareConfig hwConfig)
        {
            // Only the frequency limits are carried into the hardware library's HardwareConfig.
            var hwInfo = new HardwareConfig()
            {
                MinFreq = hwConfig.MinFreq,
                MaxFreq = hwConfig.MaxFreq
            };
            
            return _sonicHW.WriteHardwareConfiguration(hwInfo);
        }

        public void ApplyDefaultPowerLevelCal()
        {
            // Forwards to the hardware library with the flag set to true; the class keeps no state
            // about the call.
            _sonicHW.EstablishInterpolationDelegate(true);
        }

        /// ---------------------------------------------------------
        public bool TriggerFpgaFactoryReconfiguration()
        {
            // The power monitor is paused and given three seconds before the FPGA is touched, then
            // resumed half a second before returning. The same pattern appears in the user variant
            // and both programming workers.
            PausePowerMonitorService();
            Thread.Sleep(3000);
            bool isSuccess;

            Sonic_uWaveVnaNios.VnaSettingCaptureRestore vnaSetup = Sonic_uWaveVnaNios.VnaSettingCaptureRestore.Instance;

            // The sweep settings are captured before reconfiguration and restored afterwards
            // whether or not it succeeded. Only the reconfiguration result is returned.
            vnaSetup.CaptureExistingSweepSettings();
            isSuccess = _sonicHW.TriggerFpgaFactoryReconfiguration();
            vnaSetup.RestoreSweepSettings();
            ResumePowerMonitorService();
            Thread.Sleep(500);
            return isSuccess;
        }

        /// ---------------------------------------------------------
        public bool TriggerFpgaUserReconfiguration()
        {
            // Same sequence as the factory variant; only the hardware reconfiguration call
            // differs.
            PausePowerMonitorService();
            Thread.Sleep(3000);
            bool isSuccess;

            Sonic_uWaveVnaNios.VnaSettingCaptureRestore vnaSetup = Sonic_uWaveVnaNios.VnaSettingCaptureRestore.Instance;

            vnaSetup.CaptureExistingSweepSettings();
            isSuccess = _sonicHW.TriggerFpgaUserReconfiguration();
            vnaSetup.RestoreSweepSettings();
            ResumePowerMonitorService();
            Thread.Sleep(500);
            return isSuccess;
        }

        /// ---------------------------------------------------------
        public bool ProgramFpgaUserConfiguration(string filepath)
        {
            // This method does not pause the power monitor itself; UpdateUserFpgaThread does that
            // on the worker thread.
            bool isSuccess;

            Sonic_uWaveVnaNios.VnaSettingCaptureRestore vnaSetup = Sonic_uWaveVnaNios.VnaSettingCaptureRestore.Instance;

            vnaSetup.CaptureExistingSweepSettings();
            // Blocks until the worker signals completion, so RestoreSweepSettings runs only after
            // programming finishes.
            isSuccess = ThreadFpgaConfiguration(filepath, new ThreadStart(UpdateUserFpgaThread));
            vnaSetup.RestoreSweepSettings();

            return isSuccess;
        }

        /// ---------------------------------------------------------
        public bool ProgramFpgaFactoryConfiguration(string filepath)
        {
            // After factory programming, a user reconfiguration runs with its own pause, capture
            // and restore cycle. Its result is ignored; only the programming result is returned.
            bool isSuccess = true;
            Sonic_uWaveVnaNios.VnaSettingCaptureRestore vnaSetup = Sonic_uWaveVnaNios.VnaSettingCaptureRestore.Instance;

            vnaSetup.CaptureExistingSweepSettings();
            isSuccess = ThreadFpgaConfiguration(filepath, new ThreadStart(UpdateFactoryFpgaThread));
            TriggerFpgaUserReconfiguration();
            vnaSetup.RestoreSweepSettings();

            return isSuccess;
        }

        ///--------------------------------------------------------- 
        private void NotifyOperationComplete()
        {
            // Sets the auto-reset event that ThreadFpgaConfiguration polls. This releases exactly
            // one waiting caller and resets the event.
            if (_waitEvt != null)
            {
                _waitEvt.Set();
            }
        }

        /// ---------------------------------------------------------
        private bool ThreadFpgaConfiguration(string binFilepath, ThreadStart threadUpdater)
        {
            // Returns false only when an exception is raised on the calling thread, for example
            // while starting the worker. Anything the hardware call reports on the worker thread
            // does not reach this result.
            bool ret = true;

            // save file name for use in other threads
            _fpgaProgramFile = binFilepath;

            try
            {
                // Clears any leftover signal so the wait below ends only on this run's
                // NotifyOperationComplete.
                _waitEvt.Reset();
                // create and start thread
                _threadLauncher = new Thread(threadUpdater);
                // As a background thread the worker does not keep the process alive on exit.
                _threadLauncher.IsBackground = true;
                // The caller then waits in 500 ms slices with no upper bound, so it resumes only
                // after the worker calls NotifyOperationComplete.
                _threadLauncher.Start();

                // pause application thread until configuration of fpga completes
                while (!_waitEvt.WaitOne(500, false)) ;

                // nullify the reference to the thread we started
                _threadLauncher = null;
            }
            catch (Exception)
            {
                ret = false;
            }

            return ret;
        }

        //---------------------------------------------
        private void UpdateFactoryFpgaThread()
        {
            // Runs on the worker thread started by ThreadFpgaConfiguration and reads the path from
            // _fpgaProgramFile.
            PausePowerMonitorService();
            Thread.Sleep(3000);
            _sonicHW.ProgramFPGA(_fpgaProgramFile);
            ResumePowerMonitorService();
            Thread.Sleep(500);
            // Signalling last means the waiting caller resumes only after the power monitor has
            // been resumed and the half-second wait has passed.
            NotifyOperationComplete();
        }

        //---------------------------------------------
        private void UpdateUserFpgaThread()
        {
            PausePowerMonitorService();
            // The user path waits five seconds after pausing, compared with three seconds in the
            // factory path.
            Thread.Sleep(5000);
            _sonicHW.ProgramFpgaUserConfiguration(_fpgaProgramFile);
            ResumePowerMonitorService();
            Thread.Sleep(500);
            NotifyOperationComplete();
        }

        //---------------------------------------------
        public int GetCurrentFPGAImageRunning()
        {
            // The integer identifying the running image is passed through from the hardware
            // library unchanged.
            return _sonicHW.CurrentFpgaImageRunning();
        }

        /// ---------------------------------------------------------
        /// <summary>
        /// Gets mainboard revision to determine PCB version
        /// </summary>
        /// <returns>true if mainboard revision is 2.0</returns>
        public bool IsRev2Hw()
        {
            // Reads the mainboard revision flag from the hardware interface.
            return _sonicHWInterface.IsRev2HW;
        }

        public bool IsFpgaUpdateAllowed(string boardIdString)
        {
            // The decision is made entirely by the hardware interface for the given board ID
            // string.
            return _sonicHWInterface.IsFpgaUpdateAllowed(boardIdString);
        }
    }
}
