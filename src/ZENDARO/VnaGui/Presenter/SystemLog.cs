/*
 * Fills the system-information view from the system-log application. This covers configuration and
 * version data, serial numbers, motherboard and option-board temperatures in Celsius and
 * Fahrenheit, battery, operating hours and power-on count. The view asks for fresh data through
 * four query events, and the log and config queries first reload configuration from EEPROM. When a
 * USB VNA device is given, its connect and disconnect events trigger those same two reloads, and
 * it supplies the connected flag. The view is also filled once during construction.
 */
using System;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.Interfaces.SysServices.USBDevices;
using ZENDARO.Core.Presenter;
using ISystemLogApp = ZENDARO.SysServices.SystemLogs.ISystemLog;
using ISystemLogView = ZENDARO.VnaGui.View.ISystemLog;

namespace ZENDARO.VnaGui.Presenter
{
    public class SystemLog : PropertyContainer<ISystemLogView, ISystemLogApp>
    {
        private readonly IVnaDevice _vnaDevice;
        
        /// <summary>
        /// vnaDevice may be null. In that case no device events are subscribed, and
        /// UpdateViewSystemConfig reports the device as absent.
        /// </summary>
        internal SystemLog(ISystemLogView view, ISystemLogApp app, IVnaDevice vnaDevice) : base(view, app)
        {
            if (vnaDevice != null)
            {
                _vnaDevice = vnaDevice;
                _vnaDevice.DeviceConnectedEvent += VnaDeviceConnectionChangedEvent;
                _vnaDevice.DeviceDisconnectedEvent += VnaDeviceConnectionChangedEvent;
            }

            View.QuerySystemLogEvent += ViewQuerySystemLogEvent;
            View.QuerySystemConfigEvent += ViewQuerySystemConfigEvent;
            View.QueryTemperatureInfoEvent += ViewQueryTemperatureInfoEvent;
            View.QueryOptionBoardTemperatureEvent += ViewQueryOptionBoardTemperatureEvent;
            
            // First fill uses the application's current values with no EEPROM reload.
            UpdateViewWithMTValues();
        }

        /// <summary>
        /// One handler serves both connect and disconnect. It runs the log and config query
        /// handlers, so each change reads EEPROM twice.
        /// </summary>
        private void VnaDeviceConnectionChangedEvent(object sender, EventArgs e)
        {
            ViewQuerySystemLogEvent(sender, e);
            ViewQuerySystemConfigEvent(sender, e);
        }

        /// <summary>
        /// Detaches every handler the constructor attached, the device handlers only when a device
        /// was given.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            View.QuerySystemLogEvent -= ViewQuerySystemLogEvent;
            View.QuerySystemConfigEvent -= ViewQuerySystemConfigEvent;
            View.QueryTemperatureInfoEvent -= ViewQueryTemperatureInfoEvent;
            View.QueryOptionBoardTemperatureEvent -= ViewQueryOptionBoardTemperatureEvent;

            if (_vnaDevice != null)
            {
                _vnaDevice.DeviceConnectedEvent -= VnaDeviceConnectionChangedEvent;
                _vnaDevice.DeviceDisconnectedEvent -= VnaDeviceConnectionChangedEvent;
            }
        }

        private void ViewQueryOptionBoardTemperatureEvent(object sender, EventArgs e)
        {
            UpdateOptBrdTemperatureInfo();
        }

        private void ViewQueryTemperatureInfoEvent(object sender, EventArgs e)
        {
            UpdateMBTemperatureInfo();
        }

        /// <summary>
        /// Reloads, then refreshes every field, including temperatures and battery. The config
        /// query below refreshes only the configuration fields.
        /// </summary>
        private void ViewQuerySystemLogEvent(object sender, EventArgs e)
        {
            App.QuerySystemConfigFromEEPROM();
            UpdateViewWithMTValues();
        }

        private void ViewQuerySystemConfigEvent(object sender, EventArgs e)
        {
            App.QuerySystemConfigFromEEPROM();
            UpdateViewSystemConfig();
        }

        internal string SystemVoltageProperty
        {
            // Formats the raw voltage with volt units, using the decimal places predefined in
            // UnitConversion.
            get { return UnitConversion.GetDisplayValueAndUnitsWPredefinedDecimal(App.SystemVoltageProperty, TerminatorType.VoltUnit); }
        }

        private void UpdateViewWithMTValues()
        {
            UpdateViewSystemConfig();
            UpdateMBTemperatureInfo();
            UpdateOptBrdTemperatureInfo();

            // Battery is shown as the raw value plus a percent sign. Hours and power-on count are
            // shown through ToString.
            View.BatteryStatusProperty = App.BatteryStatusProperty + " %"; 
            View.HoursOfOperationProperty = App.HoursOfOperationProperty.ToString();
            View.NumberOfPowerOn = App.NumberOfPowerOnsProperty.ToString();
        }

        private void UpdateViewSystemConfig()
        {
            View.BSPVersionProperty = App.BSPVersionProperty;
            View.ExternalSerialNumberProperty = (int)App.ExternalSerialNumberProperty;
            View.RunningFPGAVersionProperty = App.RunningFPGAVersionProperty;
            View.UserFPGAVersionProperty = App.UserFPGAVersionProperty;
            View.FactoryFPGAVersionProperty = App.FactoryFPGAVersionProperty;
            View.InternalSerialNumberProperty = (int)App.InternalSerialNumberProperty;
            View.ModelNumberProperty = App.ModelNumberProperty;

            // Without a device it reads as not connected.
            View.IsUSBVnaDeviceConnected = _vnaDevice != null && _vnaDevice.IsConnected();
            View.OptionsInstalledProperty = App.OptionsInstalledProperty;
            View.PackageInfoProperty = App.PackageInfoProperty;
            View.SystemVoltageProperty = SystemVoltageProperty;
            View.BoardID = App.BoardID;
            View.ApplicationVersionProperty = App.ApplicationVersionProperty;
            View.OptionBoardID = App.OptionBoardID;
            View.OptionBoardSerialNumber = (int)App.OptionBoardSerialNumber;
            View.KeypadBoardID = App.KeypadBoardID;
            View.KeypadBoardMicroControllerVersion = App.KeypadBoardMicroControllerVersion;
            View.CPLVersion = App.CPLVersion;
        }

        private void UpdateMBTemperatureInfo()
        {
            // Read once and shown twice, so the Celsius and Fahrenheit strings come from the same
            // reading. For example, 25 °C is shown as 77 °F.
            var tempCelcuis = App.TemperatureProperty;
            View.TemperatureProperty = TmUtilities.Format(tempCelcuis, TerminatorType.TemperatureCelcuis);
            View.TemperatureInFarenheit = TmUtilities.Format(UnitConversion.ConvertCelcuisToFarenheit(tempCelcuis), TerminatorType.F);
        }

        private void UpdateOptBrdTemperatureInfo()
        {
            // Without an option board, both option-board fields show N/A and the application's
            // option-board temperature is not read.
            if (Configurable.SystemConfigurable.OptionBoardAvailable)
            {
                var tempCelcuis = App.OptionBoardTemperatureProperty;
                View.OptionBoardTemperature = TmUtilities.Format(tempCelcuis, TerminatorType.TemperatureCelcuis);
                View.OptionBoardTemperatureInFarenheit = TmUtilities.Format(UnitConversion.ConvertCelcuisToFarenheit(tempCelcuis), TerminatorType.F);
            }
            else
            {
                View.OptionBoardTemperature = "N/A";
                View.OptionBoardTemperatureInFarenheit = "N/A";
            }
        }

    }
}
