using System;
using System.Collections.Generic;
using System.Threading;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Core.Ham;
using OptionManager;

namespace ZENDARO.Ham
{
    /// <summary>
    /// Mock Ham implementation for SonicHW Hardware platform.
    /// </summary>
    public class MokeSystemHam : HamSystem, ISonicHamSystem
    {
        //Private Member to decide fake state
        private Dictionary<GPSState, IGPSInfo> _mockGPSInfoStates = new Dictionary<GPSState, IGPSInfo>(4);

        /// <summary>
        /// Board identifiers reported in the system configuration as OptionBoardID, BoardID and
        /// KeypadBoardID; only the configuration built by CreateDefaultSystemConfig uses them.
        /// </summary>
        private const string OptionBoardNumber = "71057-3";

        private const string MainBoardNumber = "71019-3";

        private const string KeypadBoardNumber = "71367-3";

        /// <summary>
        /// Index into GPSState for the next timer tick. It starts at 1 because the constructor
        /// already shows the NotConnected state, so the first tick moves to ConnectedNotValid.
        /// </summary>
        private int _count = 1;

        /// <summary>
        /// Only stored and returned; no backlight hardware is driven.
        /// </summary>
        private int _lcdBrightness = 10;

        private Timer _gpsTimer;

        /// <summary>
        /// Fake Mock System will update it's reference gps information by itself,
        /// the first time after 60 seconds and then every 10 seconds.
        /// -- The LocalGPSInfo is initial connection false and valid false.
        /// -- Time up, the connection state to true, and the valid is still false, a connection gain message is sent.
        /// -- Time up, the valid state to true.
        /// -- Time up, the connection state stays true and the valid state to false, as the signal is lost.
        /// -- Time up, the connection state to false and valid false, a connection loss message is sent.
        /// -- The cycle then starts again.
        /// </summary>
        public MokeSystemHam()
        {
            // Keys are GPSState values, and TimerElapsed casts _count (0 to 3) straight to
            // GPSState, so all four states must be present or the lookup throws
            // KeyNotFoundException.
            _mockGPSInfoStates.Add(GPSState.NotConnected, new GPSInfo
            {
                //Not Connected and Invalid
                IsConnected = false,
                IsValid = false,
                FixAvailable = GPSEnums.FixType.TwoD,
                TrackedSatellite = 0,
                SatelliteIDs = new List<int>(1),
                Latitude = new GeoCoordinate { RefDirection = 'Z', Degrees = -1, Minutes = -1, Seconds = -1 },
                Longitude = new GeoCoordinate { RefDirection = 'Z', Degrees = -1, Minutes = -1, Seconds = -1 },

                Altitude = 0,
                UTC = DateTime.Now
            });

            _mockGPSInfoStates.Add(GPSState.ConnectedNotValid, new GPSInfo
            {
                //Connected but not valid
                IsConnected = true,
                IsValid = false,
                FixAvailable = GPSEnums.FixType.TwoD,
                TrackedSatellite = 0,
                SatelliteIDs = new List<int>(),
                Latitude = new GeoCoordinate { RefDirection = 'Z', Degrees = -1, Minutes = -1, Seconds = -1 },
                Longitude = new GeoCoordinate { RefDirection = 'Z', Degrees = -1, Minutes = -1, Seconds = -1 },

                Altitude = 0,
                UTC = DateTime.Now
            });

            // The only state with IsValid true, a 3D fix and real coordinates. Latitude carries
            // 'N' and longitude 'W'; these are the values the simulated position reports.
            _mockGPSInfoStates.Add(GPSState.ConnectedValid, new GPSInfo
            {
                //Connected and Valid
                IsConnected = true,
                IsValid = true,
                FixAvailable = GPSEnums.FixType.ThreeD,
                TrackedSatellite = 11,
                SatelliteIDs = new List<int> { 12, 29, 9 },
                Latitude = new GeoCoordinate { RefDirection = 'N', Degrees = 37, Minutes = 8, Seconds = 48.0f },
                Longitude = new GeoCoordinate { RefDirection = 'W', Degrees = 121, Minutes = 39, Seconds = 23.0f },

                Altitude = 115.1f,
                UTC = DateTime.Now
            });

            // Keeps the last altitude but drops satellites and coordinates, so consumers see a
            // connected receiver without a fix.
            _mockGPSInfoStates.Add(GPSState.ConnectedLosted, new GPSInfo
            {
                //Connected but signal lost
                IsConnected = true,
                IsValid = false,
                FixAvailable = GPSEnums.FixType.TwoD,
                TrackedSatellite = 0,
                SatelliteIDs = new List<int>(),
                Latitude = new GeoCoordinate { RefDirection = 'Z', Degrees = -1, Minutes = -1, Seconds = -1 },
                Longitude = new GeoCoordinate { RefDirection = 'Z', Degrees = -1, Minutes = -1, Seconds = -1 },

                Altitude = 115.1f,
                UTC = DateTime.Now
            });

            // The first tick comes after 60000 ms and later ticks every 10000 ms. The callback
            // runs on a thread-pool thread, so LocalGPSInfo and _count change off the caller's
            // thread.
            _gpsTimer = new Timer(this.TimerElapsed, this, 60000, 10000);

            // The starting state is a clone, while later ticks assign the shared dictionary
            // instance directly, so only this first value is detached from the template.
            this.LocalGPSInfo = _mockGPSInfoStates[GPSState.NotConnected].Clone() as IGPSInfo;
        }

        /// <summary>
        /// The numeric order is the cycle order. TimerElapsed walks it by casting the int counter,
        /// so reordering or inserting members changes the sequence.
        /// </summary>
        private enum GPSState
        {
            NotConnected,
            ConnectedNotValid,
            ConnectedValid,
            ConnectedLosted
        }

        public Core.Ham.IHamSelfTest SelfTest
        {
            get; internal set;
        }
        
        /// <summary>
        /// Gets the USB device.
        /// </summary>
        /// <param name="deviceType">The deviceType.</param>
        /// <returns></returns>
        public override IHamUSBDevice GetUSBDevice(USBDeviceType deviceType)
        {
            // No USB devices exist in mock mode, so callers must handle a null result.
            return null;
        }

        /// <summary>
        /// Triggers the OS shut down.
        /// </summary>
        public override void TriggerOSShutDown()
        {
            // No-Op when in mock state.
        }

        /// <summary>
        /// Triggers the standby.
        /// </summary>
        public override void TriggerStandby()
        {
            // No-Op when in mock state.
        }

        /// <summary>
        /// Triggers the OS restart.
        /// </summary>
        public override void TriggerOSRestart()
        {
            // No-Op when in mock state.
        }

        /// <summary>
        /// Triggers the application exit.
        /// </summary>
        public override void TriggerApplicationExit()
        {
            // No-Op when in mock state.
        }

        /// <summary>
        /// Erases the user partition.
        /// </summary>
        public override bool EraseUserPartition()
        {
            return true;
        }

        /// <summary>
        /// Powerups the reset requested.
        /// </summary>
        public override UInt32 PowerupResetRequested()
        {
            // Zero means no powerup reset request is reported.
            return 0;
        }

        public IBatteryHam GetBatteryInfo()
        {
            // A new full-battery object on every call, so repeated reads never change.
            return new MockBatteryHam();
        }

        public IBatteryHam GetBatteryInfo_Manufacturing()
        {
            return new MockBatteryHam();
        }

        public IExtPowerHam ExtPower
        {
            get; internal set;
        }

        public ITemperatureHam Temperature
        {
            get; internal set;
        }

        public int LCDBrightness
        {
            get
            {
                return _lcdBrightness;
            }
            set
            {
                _lcdBrightness = value;
            }
        }
        
        /// <summary>
        /// Gets the instrument's configuration.
        /// </summary>
        /// <returns>A com struct containing the instrument's configuration.</returns>
        public ZENDARO.VnaHam.ManagedDspTypes.DspConst.SystemConfigFields GetSystemConfiguration()
        {
            // Builds a fresh default every time. Nothing from SaveSystemConfiguration is kept, so
            // saved values are never read back.
            return CreateDefaultSystemConfig();
        }

        private static ZENDARO.VnaHam.ManagedDspTypes.DspConst.SystemConfigFields CreateDefaultSystemConfig()
        {
            var sysConfig = new ZENDARO.VnaHam.ManagedDspTypes.DspConst.SystemConfigFields
            {
                ExternalSerialNumber = 0,
                HoursOfOperation = 0,
                InternalSerialNumber = 0,
                ModelNumber = "S331L",
                NumberOfPowerOns = 0,
                OptionsInstalled = new ulong[4]
            };
            // Clears all four option words, so the mock reports no installed options.
            ClearOptions(sysConfig);
            sysConfig.OptionBoardSerialNumber = 0;
            sysConfig.KeypadMControllerVersion = "0.0.0";
            // The configuration reports these board IDs, while GetMainboardID returns "Unknown"
            // instead.
            sysConfig.BoardID = MainBoardNumber;
            sysConfig.OptionBoardID = OptionBoardNumber;
            sysConfig.KeypadBoardID = KeypadBoardNumber;
            return sysConfig;
        }

        private static void ClearOptions(ZENDARO.VnaHam.ManagedDspTypes.DspConst.SystemConfigFields sysConfig)
        {
            sysConfig.OptionsInstalled.ClearAll();
        }

        /// <summary>
        /// Discards the configuration; later reads still return the defaults.
        /// </summary>
        public void SaveSystemConfiguration(ZENDARO.VnaHam.ManagedDspTypes.DspConst.SystemConfigFields Fields, ZENDARO.VnaHam.ManagedDspTypes.DspConst.SYSCONFIG_UPDATE_EXTENT extent)
        {
        }

        public void SaveHoursOfOperation(uint hoursOfOper)
        {
        }

        /// <summary>
        /// Reads the current FPGA version.
        /// </summary>
        /// <param name="FPGAMajor">Latest FPGA major version reading.</param>
        /// <param name="FPGAMinor">Latest FPGA minor version reading.</param>
        /// <returns>True if version was successfully read.</returns>
        public bool GetFPGAVersion(ref int FPGAMajor, ref int FPGAMinor)
        {
            // Reports version 0.0 as a successful read, so callers that check only the return
            // value accept it.
            FPGAMajor = 0;
            FPGAMinor = 0;
            return true;
        }

        public string GetMainboardID()
        {
            return "Unknown";
        }

        /// <summary>
        /// Reads the system voltage.
        /// </summary>
        /// <param name="sysVoltage">Latest system voltage reading.</param>
        /// <returns>True if voltage was successfully read.</returns>
        public bool GetSysVoltage(ref double sysVoltage)
        {
            sysVoltage = 0.0;
            return true;
        }

        /// <summary>
        /// Sets the usb serial number id.
        /// </summary>
        /// <param name="serialNumberID">Name of the device.</param>
        /// <returns>True if succeeded else false</returns>
        public bool SetUsbSerialNumber(string serialNumberID)
        {
            return true;
        }

        /// <summary>
        /// Gets the BSP version.
        /// </summary>
        public string GetBSPVersion()
        {
            return "0.0.0";
        }

        /// <summary>
        /// Checks if power monitor hardware is present
        /// </summary>
        public bool IsPowerMonitorHardwarePresent()
        {
            return true;
        }

        /// <summary>
        /// The simulated source has no stored power level calibration to apply.
        /// </summary>
        public void ApplyDefaultPowerLevelCal()
        {
        }

        /// <summary>
        /// Sets the state of the power LED in the Vna front panel
        /// </summary>
        /// <param name="state">LED state (LEDState::On and LEDState:Off)</param>
        public bool SetPowerLED(ZENDARO.Core.Ham.DspConst.LEDState state)
        {
            return true;
        }

        /// <summary>
        /// Sets the Vna battery charging led color
        /// </summary>
        /// <param name="color">Color</param>
        public bool SetChargingLED(ZENDARO.Core.Ham.DspConst.LEDColor color)
        {
            return true;
        }

        /// <summary>
        /// Sets the state of the backlight LED in the Vna front panel
        /// </summary>
        /// <param name="state">LED state (LEDState::On and LEDState:Off)</param>
        public bool SetBacklightLED(ZENDARO.Core.Ham.DspConst.LEDState state)
        {
            return true;
        }

        /// <summary>
        /// Sets the fan control value
        /// </summary>
        /// <param name="Value">OFF/NORMAL/MAX</param>
        public bool SetFanControlValue(UInt32 Value)
        {
            return true;
        }

        /// <summary>
        /// Pauses power monitor service thread
        /// </summary>
        public bool PausePowerMonitorService()
        {
            return true;
        }

        /// <summary>
        /// Resume power monitor service thread
        /// </summary>
        public bool ResumePowerMonitorService()
        {
            return true;
        }

        /// <summary>
        /// Reset the power button press state to OFF
        /// </summary>
        public override void ResetPowerButton()
        {
        }

        /// <summary>
        /// Sends the Hardware configuration
        /// </summary>
        public bool SendHardwareConfig(ZENDARO.VnaHam.ManagedDspTypes.DspConst.HardwareConfig hwConfig)
        {
            return true;
        }

        /// <summary>
        /// Gets the external reference connection status.
        /// </summary>
        /// <param name="isConnected">Always false in mock state.</param>
        /// <returns>true</returns>
        public bool GetExtReferenceConnectionStatus(out bool isConnected)
        {
            // No external reference is ever detected, yet the query itself reports success.
            isConnected = false;
            return true;
        }

        /// <summary>
        /// Replaced by TimerElapsed on the timer thread, with no locking.
        /// </summary>
        private IGPSInfo LocalGPSInfo { get; set; }

        /// <summary>
        /// Update GPS information periodically.
        /// </summary>
        protected void TimerElapsed(object stateInfo)
        {
            //Loop state
            //state machine: NotConnected -> Connected & Not Valid -> Connected & Valid -> Connected & Lost
            if (_count > 3)
            {
                // After the ConnectedLosted tick (_count 4) the cycle wraps to NotConnected and
                // sends the connection-loss message (argument 0) before the state is swapped in.
                _count = 0;
                //just send loss;
                NotifyRawMessage(this, new UsbCdcConnectEventArgs(0));

            }
            // Example sequence: ticks at 60 s, 70 s, 80 s and 90 s show states 1, 2 and 3, then
            // wrap to 0, and at 100 s _count is 1 again.
            this.LocalGPSInfo = _mockGPSInfoStates[(GPSState)_count];

            // The connection-gain message (argument 1) is sent only on the move into
            // ConnectedNotValid, once per cycle.
            if (_count == 1)
            {
                //Connection Gain;
                NotifyRawMessage(this, new UsbCdcConnectEventArgs(1));
            }

            _count++;
        }

        /// <summary>
        /// Triggers Fpga factory reconfiguration
        /// </summary>
        /// <returns>false</returns>
        public bool TriggerFpgaFactoryReconfiguration()
        {
            // Reconfiguration and programming always report failure in mock mode.
            return false;
        }

        /// <summary>
        /// Triggers Fpga user reconfiguration
        /// </summary>
        /// <returns>false</returns>
        public bool TriggerFpgaUserReconfiguration()
        {
            return false;
        }

        /// <summary>
        /// Program Fpga user configuration.
        /// </summary>
        /// <param name="filepath">Path for the black box file for Fpga.</param>
        /// <returns>false</returns>
        public bool ProgramFpgaUserConfiguration(string filepath)
        {
            return false;
        }

        /// <summary>
        /// Program Fpga factory configuration.
        /// </summary>
        /// <param name="filepath">Path for the black box file for Fpga.</param>
        /// <returns>false</returns>
        public bool ProgramFpgaFactoryConfiguration(string filepath)
        {
            return false;
        }

        /// <summary>
        /// Gets the current fpga image that is running.
        /// </summary>
        /// <returns>1</returns>
        public int GetCurrentFPGAImageRunning()
        {
            // Always reports image 1 as the running FPGA image.
            return 1;
        }

        /// <summary>
        /// Get factory default calibration from flash.
        /// </summary>
        /// <param name="numBytesRead">Number of bytes read, always 0 in mock state.</param>
        /// <returns>null, no calibration data in mock state.</returns>
        public byte[] GetFactoryDefaultCalibration(ref int numBytesRead)
        {
            // Callers must treat a null result with zero bytes read as "no factory calibration".
            byte[] eepromData = null;

            numBytesRead = 0;

            return eepromData;
        }

        /// <summary>
        /// Determine whether it is Rev. 2 Hardware
        /// </summary>
        /// <returns></returns>
        public new bool IsRev2Hw()
        {
            return false;
        }

        /// <summary>
        /// Determine whether the fpga updates is allowed.
        /// </summary>
        /// <param name="boardIdString">main board id string.</param>
        /// <returns>True if it is allowed.</returns>
        public bool IsFpgaUpdateAllowed(string boardIdString)
        {
            // FPGA updates are always refused, whatever board ID is passed.
            return false;
        }

    }

    /// <summary>
    /// Battery is full
    /// </summary>
    internal class MockBatteryHam : IBatteryHam
    {
        /// <summary>
        /// Fixed values: full charge, not charging, no faults, two batteries.
        /// </summary>
        public int ChargeLevel
        {
            get { return 100; }
        }

        public bool IsCharging
        {
            get { return false; }
        }

        public bool IsTempFault
        {
            get { return false; }
        }

        public bool IsBatteryFault
        {
            get { return false; }
        }

        public int NumOfBattery
        {
            get { return 2; }
        }

        public int BatteryCount
        {
            get { return 2; }
        }

        public ISingleBatteryHam this[int key]
        {
            get { return new SingleBatteryHam { IsInstalled = true, RelativeCharge = 100, AbsoluteCharge = 100 }; }
        }
    }
}
