// Stand-in for the instrument hardware: what the two hardware interface classes SonicFpga and
// KH_Fpga_Nios share. It answers with plain values (versions, board IDs, temperatures, voltages,
// battery and supply states), keeps what is written to it so that it reads back, and passes the
// sweep settings to the simulated analyzer (InstrumentModel), which computes the receiver data.
// The main board EEPROM starts blank, which the system ham reads as "use defaults". It reports no
// installed options: the option fields written to it are not kept and the option register reads 0.
// The detector debug access (IKittyhawkHWDebug, which the diagnostics module asks every model for)
// reads back the thresholds and gain-ranging override that were written.
// Power-down, shutdown and FPGA programming calls change nothing on this machine; an OS restart
// ends the program, after asking the launcher for a warm restart (which starts it again). Its
// touch panel is calibrated (the registry says so once the hardware is opened).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using SonicHWLib.SonicVnaCommon;

namespace SonicHWLib
{
    public abstract class SonicHwStandIn : ISonicHW, ISonicHWSystem, IHwPowerMonitor, ISonicPeripheralControl, ISonicBspInfo, IHidControl, IKittyhawkHWDebug
    {
        private const int ConfigModelNumberLength = 18;
        /// <summary>
        /// The option bytes: 256 option bits, as the system ham (4 x 64 bits) and the control
        /// panel (byte 17) read them; all clear.
        /// </summary>
        private const int ConfigOptionsLength = 32;

        private UInt32 _sensitiveThreshold;
        private UInt32 _normalThreshold;
        private UInt32 _gainRangingOverride;

        public bool GetSensitiveThreshold(ref UInt32 thresholdValue)
        {
            thresholdValue = _sensitiveThreshold;
            return true;
        }

        public bool SetSensitiveThreshold(UInt32 thresholdValue)
        {
            _sensitiveThreshold = thresholdValue;
            return true;
        }

        public bool GetNormalThreshold(ref UInt32 thresholdValue)
        {
            thresholdValue = _normalThreshold;
            return true;
        }

        public bool SetNormalThreshold(UInt32 thresholdValue)
        {
            _normalThreshold = thresholdValue;
            return true;
        }

        public void SetGainRangingOverride(UInt32 gainRangingMode)
        {
            _gainRangingOverride = gainRangingMode;
        }

        public UInt32 GetGainRangingOverride()
        {
            return _gainRangingOverride;
        }

        private readonly object _lock = new object();
        private readonly AutoResetEvent _externalTriggerEvent = new AutoResetEvent(false);
        private readonly Dictionary<QueriableDataEnum, byte[]> _registers = new Dictionary<QueriableDataEnum, byte[]>();
        private readonly Dictionary<byte, PowerCalStamp_HW> _powerCalStamps = new Dictionary<byte, PowerCalStamp_HW>();
        private readonly Dictionary<byte, List<UInt16>> _powerCals = new Dictionary<byte, List<UInt16>>();
        private ConfigInfo _config = BlankConfig();
        private bool _connected;
        private Int16 _lcdBrightness = 200;
        private UInt16 _fosDac = 2048;
        // The frequency reference DAC takes 0 to 1023 (the application's and the control panel's range); it starts at mid-scale.
        private UInt16 _frefDac = 512;
        private UInt16 _frefCalDac = 512;
        private ReferenceSelectEnum _referenceSelect = ReferenceSelectEnum.Internal;
        private IoConfiguration _bus = IoConfiguration.GpmcConfigured;
        private bool _powerCalValid;
        private int _sleepInterval;
        private byte _bootStatus;
        private KeypadLEDBacklightValues _keypadLed = KeypadLEDBacklightValues.Power_On__Charge_Off;
        private uint _keypadBacklightPwm = 128;
        private bool _keypadBacklightOn = true;
        private uint _fanControl;
        private bool _cursorEnabled;
        private bool _touchPanelEnabled = true;
        private byte _measurementType;
        private byte _ditherRampSteps;
        private byte _doIfCal;
        private bool _synchronousSweepMode;
        private bool _externalTriggerEnabled;
        private string _rootFileSystemPath;

        protected SonicHwStandIn()
        {
            Port1IsOnLeft = true;
            // The touch panel comes calibrated from the factory; as the Windows CE touch driver does,
            // the instrument reports that in the registry (HKLM\HARDWARE\DEVICEMAP\TOUCH CalDataValid).
            PInvoke.cPInvoke.SetRegistry(2, @"HARDWARE\DEVICEMAP\TOUCH", "CalDataValid", 1);
        }

        internal static InstrumentModel Model
        {
            get { return InstrumentModel.Instance; }
        }

        protected object SyncRoot
        {
            get { return _lock; }
        }

        public abstract string Identifier { get; }

        public abstract int GetDriverID();

        public bool HeadlessMode
        {
            get { return false; }
        }

        #region Connection and status
        public virtual bool ConnectToSonic()
        {
            _connected = true;
            return true;
        }

        public void CloseConnection()
        {
            _connected = false;
        }

        /// <summary>
        /// The simulated controller finishes every command at once, so it is never busy.
        /// </summary>
        public bool Busy(ref int CurrentState)
        {
            CurrentState = 0;
            return false;
        }

        public int Status()
        {
            return _connected ? 0 : -1;
        }

        public bool SendDataCorruptMessage()
        {
            LogMessage("Data corrupt message sent.");
            return true;
        }

        public void LogMessage(string message)
        {
            Trace.WriteLine(message, Identifier);
        }

        public void WriteToSerialPort(string message)
        {
            Trace.WriteLine(message, Identifier + " serial");
        }
        #endregion Connection and status

        #region Identification and versions
        public bool GetBoardID(ref int BoardID)
        {
            BoardID = (int)MainboardIdentities.S331L__75650;
            return true;
        }

        public string GetMainboardIdString()
        {
            return ((int)MainboardIdentities.S331L__75650).ToString("X2");
        }

        public bool GetVersionNumbers(ref int USBVersion, ref int RainbowVersion)
        {
            USBVersion = 0x0102;
            RainbowVersion = 0x0204;
            return true;
        }

        public bool GetBspVersionInfo(ref BSPVersionStruct bspInfo)
        {
            bspInfo.vMajor = 1;
            bspInfo.vMinor = 2;
            bspInfo.vIncremental = 0;
            bspInfo.vDevBuild = 0;
            bspInfo.vDevBuildMinor = 0;
            return true;
        }

        public KeypadVersionID GetKeypadVersionIDInfo()
        {
            return new KeypadVersionID
            {
                HWID = '\u0001',
                HWRev = '\u0002',
                vMajor = '\u0002',
                vMinor = '\u0000',
                revision = '\u0007',
                BoardIDStr = "KP-01"
            };
        }

        public int CurrentFpgaImageRunning()
        {
            return 1;
        }

        public int ADCMax
        {
            get { return InstrumentModel.AdcMax; }
        }

        public bool IsRev2HW
        {
            get { return true; }
        }

        public bool IsFpgaUpdateAllowed(string boardIdString)
        {
            return boardIdString == GetMainboardIdString();
        }
        #endregion Identification and versions

        #region Monitors
        public bool GetTemperatureReading(TemperatureMonitorLocation Location, ref int Temperature)
        {
            float reading = 0;
            bool result = GetTemperatureReading(Location, ref reading);
            Temperature = (int)Math.Round(reading);
            return result;
        }

        public bool GetTemperatureReading(TemperatureMonitorLocation Location, ref float Temperature)
        {
            switch (Location)
            {
                case TemperatureMonitorLocation.MainBoard: Temperature = 38.5f; return true;
                case TemperatureMonitorLocation.ModuleBoard: Temperature = 35.0f; return true;
                case TemperatureMonitorLocation.OMAP_SOM: Temperature = 45.0f; return true;
                case TemperatureMonitorLocation.HW_DIODE_ADC: Temperature = 35.0f; return true;
                case TemperatureMonitorLocation.PowerAmp: Temperature = 41.5f; return true;
                default: return false;
            }
        }

        private static readonly KeyValuePair<string, double>[] SupplyRails =
        {
            new KeyValuePair<string, double>("+1.8V", 1.80),
            new KeyValuePair<string, double>("+3.3V", 3.30),
            new KeyValuePair<string, double>("+5V", 5.00),
            new KeyValuePair<string, double>("+12V", 12.00),
            new KeyValuePair<string, double>("Battery", 11.10)
        };

        /// <summary>
        /// The rails as little-endian millivolts, two bytes each.
        /// </summary>
        public bool GetVoltageMonitorReadings(ref byte[] DataBuffer, int NumberOfBytes)
        {
            for (int i = 0; i < SupplyRails.Length && 2 * i + 1 < Math.Min(NumberOfBytes, DataBuffer.Length); i++)
            {
                var millivolts = (ushort)Math.Round(SupplyRails[i].Value * 1000.0);
                DataBuffer[2 * i] = (byte)(millivolts & 0xFF);
                DataBuffer[2 * i + 1] = (byte)(millivolts >> 8);
            }
            return true;
        }

        public bool GetVoltageMonitorReadings(ref List<clsADCMonItem> AdcMonList)
        {
            if (AdcMonList == null)
            {
                AdcMonList = new List<clsADCMonItem>();
            }
            foreach (KeyValuePair<string, double> rail in SupplyRails)
            {
                AdcMonList.Add(new clsADCMonItem(rail.Key, rail.Value.ToString("0.00")));
            }
            return true;
        }

        public bool GetSingleReading()
        {
            return true;
        }
        #endregion Monitors

        #region Display, keypad, fan, HID
        public bool SetLcdBrightness(Int16 value)
        {
            _lcdBrightness = value;
            return true;
        }

        public bool GetLcdBrightness(ref Int16 value)
        {
            value = _lcdBrightness;
            return true;
        }

        public bool SetKeypadLedValue(KeypadLEDBacklightValues value)
        {
            _keypadLed = value;
            return true;
        }

        public bool SetKeypadBacklightPWM_Value(uint value)
        {
            _keypadBacklightPwm = value;
            return true;
        }

        public bool SetKeypadBacklight_ON()
        {
            _keypadBacklightOn = true;
            return true;
        }

        public bool SetKeypadBacklight_OFF()
        {
            _keypadBacklightOn = false;
            return true;
        }

        public bool SetFanControl(uint value)
        {
            _fanControl = value;
            return true;
        }

        public bool EraseKeypadControllerTouchCalibration()
        {
            return true;
        }

        public bool EnableCursor
        {
            set { _cursorEnabled = value; }
        }

        public bool EnableTouchPanel
        {
            set { _touchPanelEnabled = value; }
        }
        #endregion Display, keypad, fan, HID

        #region DACs and reference
        public bool ReadFosDacValue(ref UInt16 DacVal)
        {
            DacVal = _fosDac;
            return true;
        }

        public bool WriteFosDacValue(UInt16 DacVal)
        {
            _fosDac = DacVal;
            return true;
        }

        public bool ReadFRefDacValue(ref UInt16 DacVal)
        {
            DacVal = _frefDac;
            return true;
        }

        public bool WriteFRefDacValue(UInt16 DacVal)
        {
            _frefDac = DacVal;
            return true;
        }

        public bool GetFRefCalValue(ref UInt16 DacVal)
        {
            DacVal = _frefCalDac;
            return true;
        }

        public bool SetFRefCalValue(UInt16 DacVal)
        {
            _frefDac = DacVal;
            return true;
        }

        public void SaveReferenceDACValue(uint refDacValue)
        {
            _frefCalDac = (UInt16)refDacValue;
        }

        public bool ExternalReferenceSelect(ReferenceSelectEnum referenceSelect)
        {
            _referenceSelect = referenceSelect;
            return true;
        }

        /// <summary>
        /// No external reference cable is connected.
        /// </summary>
        public bool IsExternalReferenceConnected()
        {
            return false;
        }

        public bool IsExternalReferenceConnected(ref int status)
        {
            status = 0;
            return false;
        }
        #endregion DACs and reference

        #region EEPROM configuration
        protected static ConfigInfo BlankConfig()
        {
            return new ConfigInfo
            {
                ModelNumber = new char[ConfigModelNumberLength],
                BoardID = new char[4],
                OptionsInstalled = new byte[ConfigOptionsLength],
                OptionBoardID = new char[4],
                KeypadMControllerVersion = new char[3],
                KeypadBoardIDStr = string.Empty,
                CPLVersion = new char[3]
            };
        }

        protected static ConfigInfo Copy(ConfigInfo fields)
        {
            ConfigInfo copy = fields;
            copy.ModelNumber = Clone(fields.ModelNumber);
            copy.BoardID = Clone(fields.BoardID);
            copy.OptionsInstalled = new byte[ConfigOptionsLength];
            copy.OptionBoardID = Clone(fields.OptionBoardID);
            copy.KeypadMControllerVersion = Clone(fields.KeypadMControllerVersion);
            copy.CPLVersion = Clone(fields.CPLVersion);
            return copy;
        }

        private static T[] Clone<T>(T[] array)
        {
            return array == null ? null : (T[])array.Clone();
        }

        public ConfigInfo GetConfigFromEEPROM()
        {
            lock (_lock)
            {
                return Copy(_config);
            }
        }

        /// <summary>
        /// Everything is kept but the installed options.
        /// </summary>
        public virtual void SaveConfigToEEPROM(ConfigInfo Fields, SYSCONFIG_UPDATE_EXTENT extent)
        {
            if (extent == SYSCONFIG_UPDATE_EXTENT.Module_Board_Only)
            {
                return;
            }
            lock (_lock)
            {
                _config = Copy(Fields);
            }
        }

        public void SaveHoursOfOperation(uint hoursOfOper)
        {
            lock (_lock)
            {
                _config.HoursOfOperation = hoursOfOper;
            }
        }

        public bool GetOptionRegValue(ref UInt32 value)
        {
            value = 0;
            return true;
        }

        public bool SetOptionRegValue(byte[] Data, int NumBytes)
        {
            return false;
        }

        /// <summary>
        /// What was written to the register; a register never written holds, for the sweep and
        /// factory frequency lists, their frequencies (8-byte little-endian Hz each), for the
        /// bandswitch points their frequencies as doubles, for the instrument configuration its
        /// structure, for the frequency structure the synthesizer words of the frequency tuned,
        /// and else nothing. NumberOfBytes asks for that many bytes; 0 asks for the
        /// whole register (as far as Data holds it) and answers its size.
        /// </summary>
        public bool ReadRegisterData(QueriableDataEnum regLocation, ref byte[] Data, ref int NumberOfBytes)
        {
            lock (_lock)
            {
                byte[] stored;
                if (!_registers.TryGetValue(regLocation, out stored))
                {
                    stored = RegisterOfModel(regLocation);
                }
                int count = Math.Min(NumberOfBytes > 0 ? NumberOfBytes : stored.Length, Data.Length);
                Array.Clear(Data, 0, count);
                Array.Copy(stored, Data, Math.Min(count, stored.Length));
                NumberOfBytes = count;
                return true;
            }
        }

        private unsafe byte[] RegisterOfModel(QueriableDataEnum regLocation)
        {
            var bytes = new List<byte>();
            switch (regLocation)
            {
                case QueriableDataEnum.FrequencyList:
                case QueriableDataEnum.FactoryFrequencyList:
                    double[] frequencies = regLocation == QueriableDataEnum.FrequencyList ? Model.FrequencyList : FactoryCalFrequencyList;
                    foreach (double frequency in frequencies)
                    {
                        bytes.AddRange(BitConverter.GetBytes((UInt64)Math.Round(frequency)));
                    }
                    break;
                case QueriableDataEnum.FactoryCalBandswitchPoints:
                    foreach (double frequency in FactoryCalBandswitchFrequencyList)
                    {
                        bytes.AddRange(BitConverter.GetBytes(frequency));
                    }
                    break;
                case QueriableDataEnum.FrequencyStruct:
                    var tuned = TunedFrequencySettings();
                    byte* t = (byte*)&tuned;
                    for (int i = 0; i < sizeof(Sonic_RFVna.DebugFrequencyStruct); i++)
                    {
                        bytes.Add(t[i]);
                    }
                    break;
                case QueriableDataEnum.InstrumentConfiguration:
                    var configuration = new InstrumentConfiguration();
                    GetInstrumentConfiguration(ref configuration);
                    byte* p = (byte*)&configuration;
                    for (int i = 0; i < sizeof(InstrumentConfiguration); i++)
                    {
                        bytes.Add(p[i]);
                    }
                    break;
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// The synthesizer words of the single frequency tuned (and the sweep's resolution and
        /// dithering), as 029's frequency list computation gives them for it; the words it does
        /// not give (FOSC1-3, FS, H) are 0. With no flatness table set up yet it takes the default.
        /// </summary>
        private unsafe Sonic_RFVna.DebugFrequencyStruct TunedFrequencySettings()
        {
            var computation = Sonic_uWaveVnaNios.FreqListComputation.Instance;
            if (Sonic_uWaveVnaNios.FreqListComputation.AttenDelegate == null)
            {
                computation.EstablishAttenInterpolationDelegate(true);
            }
            var c = new Sonic_uWaveVnaNios.ComputedSettingsStruct();
            SweepConfigStruct config = Model.Configuration;
            computation.ComputeFromFrequency(Model.SingleFrequency / 1e6, config.baseConfig.HiResolutionEnable, config.baseConfig.DitherEnable, &c);
            return new Sonic_RFVna.DebugFrequencyStruct
            {
                D1 = c.D1, D2 = c.D2, D3 = c.D3, D2PS1 = c.D2PS1,
                R1 = c.R1, G1 = c.G1, N1W = c.N1W, N1F = c.N1F, D1F = c.D1F,
                R2 = c.R2, G2 = c.G2, N2W = c.N2W, N2F = c.N2F, D2F = c.D2F,
                R3 = c.R3, G3 = c.G3, N3W = c.N3W, N3F = c.N3F, D3F = c.D3F,
                RR = c.RR, GR = c.GR, NRW = c.NRW, NRF = c.NRF, DRF = c.DRF
            };
        }

        protected void StoreRegister(QueriableDataEnum regLocation, byte[] Data, int NumberOfBytes)
        {
            lock (_lock)
            {
                var stored = new byte[Math.Min(NumberOfBytes, Data.Length)];
                Array.Copy(Data, stored, stored.Length);
                _registers[regLocation] = stored;
            }
        }

        public Byte[] ReadFactoryCal(ref int numBytesRead)
        {
            int size = 0;
            byte[] data = new byte[0];
            lock (_lock)
            {
                byte[] stored;
                if (_registers.TryGetValue(QueriableDataEnum.FactoryIFCalData, out stored))
                {
                    data = (byte[])stored.Clone();
                    size = data.Length;
                }
            }
            numBytesRead = size;
            return data;
        }

        public bool WriteHardwareConfiguration(HardwareConfig hwConfig)
        {
            Model.HardwareConfig = hwConfig;
            return true;
        }

        public bool GetInstrumentConfiguration(ref InstrumentConfiguration InstrConfig)
        {
            HardwareConfig limits = Model.HardwareConfig;
            InstrConfig.SweepConfig = Model.Configuration;
            InstrConfig.FactoryConfig = new FactoryCalStruct { NumBands = 1, NumArrayColumns = 1, NumPoints = 0 };
            InstrConfig.MaxMinSettings = new InstrumentDefaultsStruct
            {
                LowerFrequencyLimit = (UInt64)limits.MinFreq,
                UpperFrequencyLimit = (UInt64)limits.MaxFreq,
                DefaultStartFrequency = (UInt64)limits.MinFreq,
                DefaultStopFrequency = (UInt64)limits.MaxFreq,
                MaxPoints = 4001
            };
            return true;
        }

        public bool EraseUserPartition()
        {
            return YaffsIO.Instance.EraseUserPartition();
        }
        #endregion EEPROM configuration

        #region Power calibration
        public bool SetSingleFrequencyForCal(UInt32 OutputLevel, double Frequency, double Attenuation, UInt32 Port)
        {
            Model.OutputLevel = OutputLevel;
            Model.SingleFrequency = Frequency;
            return true;
        }

        public bool InitForSetSingleFrequencyForCal(UInt32 OutputLevel, UInt32 Port)
        {
            Model.OutputLevel = OutputLevel;
            return true;
        }

        public bool SavePowerCal(PowerCalStamp_HW CalStamp, List<UInt16> CalValues, byte PortNum)
        {
            lock (_lock)
            {
                _powerCalStamps[PortNum] = CalStamp;
                _powerCals[PortNum] = new List<UInt16>(CalValues);
            }
            return true;
        }

        public void ReadPowerCal(ref bool Status, ref List<UInt16> Values, byte PortNum)
        {
            lock (_lock)
            {
                List<UInt16> stored;
                Status = _powerCals.TryGetValue(PortNum, out stored);
                Values = Status ? new List<UInt16>(stored) : new List<UInt16>();
            }
        }

        public bool ReadPowerCalStamp(byte PortNum, ref PowerCalStamp_HW TimeStamp)
        {
            lock (_lock)
            {
                PowerCalStamp_HW stored;
                if (!_powerCalStamps.TryGetValue(PortNum, out stored))
                {
                    return false;
                }
                TimeStamp = stored;
                return true;
            }
        }

        public bool ErasePowerCal()
        {
            lock (_lock)
            {
                _powerCals.Clear();
                _powerCalStamps.Clear();
            }
            return true;
        }

        public bool ErasePowerCal(byte portNumber)
        {
            lock (_lock)
            {
                _powerCals.Remove(portNumber);
                _powerCalStamps.Remove(portNumber);
            }
            return true;
        }

        public virtual void EstablishInterpolationDelegate(bool useDefault)
        {
        }

        public void UpdatePowerCalValid(bool flag)
        {
            _powerCalValid = flag;
        }

        public void TriggerInitializeOfPowerCalInFpga()
        {
        }

        public void PrepareForPowerCal()
        {
        }

        public void UpdateAttenAfterPowerCal(ref List<UInt16> powerCalValues, int portNum)
        {
        }

        public void InitPowerCalData()
        {
        }
        #endregion Power calibration

        #region FPGA and firmware
        public bool ProgramFPGA(string qualifiedPath)
        {
            return File.Exists(qualifiedPath);
        }

        public bool ProgramFpgaUserConfiguration(String filepath)
        {
            return File.Exists(filepath);
        }

        public bool TriggerFpgaFactoryReconfiguration()
        {
            return true;
        }

        public bool TriggerFpgaUserReconfiguration()
        {
            return true;
        }

        public bool TriggerEraseUserConfiguration()
        {
            return true;
        }

        public bool ProgramDebugValues()
        {
            return true;
        }

        public bool ProgramFRPLL()
        {
            return true;
        }

        public bool ProgramOutputValues()
        {
            return true;
        }

        public bool SetDataTransferBus(IoConfiguration busConfig)
        {
            _bus = busConfig;
            return true;
        }

        public int ReadSpiBus(UInt32 numBytes, ref Int32[] dataOut)
        {
            if (dataOut == null || dataOut.Length < numBytes)
            {
                dataOut = new Int32[numBytes];
            }
            Array.Clear(dataOut, 0, (int)numBytes);
            return 0;
        }

        public bool RunFactoryIFCal()
        {
            return true;
        }

        public bool SaveIFGainCal()
        {
            return true;
        }

        public bool EraseIFGainCal()
        {
            return true;
        }

        public bool StartVCOCal()
        {
            return true;
        }
        #endregion FPGA and firmware

        #region Power
        public bool SystemPowerDown(PowerDownEnum extent)
        {
            LogMessage("Power down requested: " + extent);
            return true;
        }

        public bool IsPowerMonitorHardwarePresent()
        {
            return true;
        }

        public bool GetBatteryCharge(ref int Charge)
        {
            Charge = 85;
            return true;
        }

        /// <summary>
        /// The external supply is present and one battery, 85 % charged, is installed and not
        /// charging.
        /// </summary>
        public bool GetPowerMonitorStatus(ref PowerMonitorStruct pmStruct)
        {
            pmStruct = new PowerMonitorStruct
            {
                ExtSupplyPresent = 1,
                Batt1Installed = 1,
                PercentChargeRemaining1 = 85
            };
            return true;
        }

        public bool GetPowerMonitorStatus_Manufacturing(ref PowerMonitorStruct pmStruct)
        {
            return GetPowerMonitorStatus(ref pmStruct);
        }

        public bool IsBatteryCharging(ref bool bCharging)
        {
            bCharging = false;
            return true;
        }

        public bool IsExtSupplyPresent(ref bool bExtSupply)
        {
            bExtSupply = true;
            return true;
        }

        public bool TriggerOSShutdown(OS_ShutdownExtent extent)
        {
            LogMessage("OS shutdown requested: " + (int)extent);
            if (extent == OS_ShutdownExtent.Restart_OS)
            {
                // The restart ends the program unsaved; the launcher starts it again.
                ZENDARO.Common.Threading.LauncherProxy.NotifyWarmRestart();
                Environment.Exit(0);
            }
            return true;
        }

        public bool SetSleepIntervalPriorToSuspend(int sleepInterval)
        {
            _sleepInterval = sleepInterval;
            return true;
        }

        public bool PauseResumePowerMonitor(PowerMonPauseResume pauseResume)
        {
            return true;
        }

        public bool ReadMemoryKeyCombination(ref UInt32 keyCombination)
        {
            keyCombination = (UInt32)KeyCombination.None;
            return true;
        }

        public bool GetSmartBatteryInfo(ref SmartBatteryInfoStruct smartBatteryInfo)
        {
            smartBatteryInfo = new SmartBatteryInfoStruct
            {
                Installed = 1,
                Temperature = 25,
                Voltage = 11100,
                Current = -450,
                RelativeCharge = 85,
                AbsoluteCharge = 82,
                TimeToEmpty = 190,
                CycleCount = 12,
                RemainingCapacity = 5100,
                FullChargeCapacity = 6000,
                DesignCapacity = 6200,
                BatterySerialNumber = 1
            };
            return true;
        }

        public bool SetBootStatusVariable(byte value)
        {
            _bootStatus = value;
            return true;
        }

        public event EventHandler PowerMonitorStatusChanged;
        public event EventHandler PowerButtonPressed;
        public event EventHandler Suspend_OS;
        public event EventHandler Resume_OS;
        public event EventHandler ExternalReferenceStatusChanged;
        #endregion Power

        #region Sweep
        public bool Port1IsOnLeft { get; set; }

        public bool SpurAvoidanceEnabled { get; set; }

        public bool ExternalTriggerEnabled
        {
            set { _externalTriggerEnabled = value; }
        }

        public AutoResetEvent ExternalTriggerEvent
        {
            get { return _externalTriggerEvent; }
        }

        public void TerminateWaitOnExternalTrigger()
        {
            _externalTriggerEvent.Set();
        }

        public string RootFileSystemPath
        {
            set { _rootFileSystemPath = value; }
        }

        /// <summary>The factory calibration frequencies of the model's band plan, in Hz.</summary>
        protected abstract double[] FactoryCalFrequencyList { get; }

        /// <summary>The first frequency of each band after the first, in Hz.</summary>
        protected abstract double[] FactoryCalBandswitchFrequencyList { get; }

        /// <summary>
        /// The list of the configured sweep, or the factory lists of the model's band plan.
        /// </summary>
        public bool GetFrequencyList(QueriableDataEnum freqListEnum, ref double[] freqList)
        {
            switch (freqListEnum)
            {
                case QueriableDataEnum.FrequencyList:
                    freqList = Model.FrequencyList;
                    return true;
                case QueriableDataEnum.FactoryFrequencyList:
                    freqList = (double[])FactoryCalFrequencyList.Clone();
                    return true;
                case QueriableDataEnum.FactoryCalBandswitchPoints:
                    freqList = (double[])FactoryCalBandswitchFrequencyList.Clone();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The frequency step is implied by the start and stop frequencies and the point count.
        /// </summary>
        public bool WriteConfiguration(UInt32 StartFrequency, UInt32 StopFrequency, UInt32 FrequencyStep,
                                       UInt32 NumberOfPoints, UInt32 SamplesPerPoint,
                                       bool SingleSweep, byte bytDithering, byte bytHiResolution)
        {
            SweepConfigStruct config = Model.Configuration;
            config.baseConfig.StartFrequency = StartFrequency;
            config.baseConfig.StopFrequency = StopFrequency;
            config.baseConfig.FrequencyStep = FrequencyStep;
            config.baseConfig.NumberOfPoints = NumberOfPoints;
            config.baseConfig.SamplesPerPoint = SamplesPerPoint;
            config.baseConfig.SingleSweep = (byte)(SingleSweep ? 1 : 0);
            config.baseConfig.DitherEnable = bytDithering;
            config.baseConfig.HiResolutionEnable = bytHiResolution;
            return WriteConfiguration(config);
        }

        public bool WriteConfiguration(SweepConfigStruct sweepConfig)
        {
            Model.ApplyConfiguration(sweepConfig);
            return true;
        }

        public bool PrepareForStartSweep(SweepConfigStruct ConfigStruct)
        {
            return WriteConfiguration(ConfigStruct);
        }

        public bool PrepareForFreqListSend()
        {
            return true;
        }

        public void SetDiscreteFreqList(double[] discreteList)
        {
            Model.SetDiscreteList(discreteList);
        }

        public bool WriteMeasurementConfiguration(MEAS_CONFIG measConfig)
        {
            Model.MeasConfig = measConfig;
            return true;
        }

        public bool WriteMeasurementType(byte MeasurementType)
        {
            _measurementType = MeasurementType;
            return true;
        }

        public bool WriteNumberOfDitherRampSteps(byte NumDitherSteps)
        {
            _ditherRampSteps = NumDitherSteps;
            return true;
        }

        public bool WriteDoIFCal(byte DoIFCal)
        {
            _doIfCal = DoIFCal;
            return true;
        }

        /// <summary>
        /// Level is the output level code; the source follows it from the next point on.
        /// </summary>
        public bool WriteOutputLevel(UInt32 Level)
        {
            Model.OutputLevel = Level;
            return true;
        }

        public UInt32 ReadOutputLevel()
        {
            return Model.OutputLevel;
        }

        public void SetSynchronousSweepMode(bool setState)
        {
            _synchronousSweepMode = setState;
        }

        public bool StartListSweep()
        {
            Model.StartSweep();
            return true;
        }

        public bool StartSynchronousSweep()
        {
            Model.StartSweep();
            return true;
        }

        public bool StopSweep()
        {
            Model.StopSweep();
            return true;
        }

        public void Hold()
        {
            Model.Hold = true;
        }

        public void UnHold()
        {
            Model.Hold = false;
        }

        public bool SynchronousMeasureAndHold()
        {
            return true;
        }

        /// <summary>
        /// The single frequency is the start of the configured sweep.
        /// </summary>
        public bool SetSingleFrequency()
        {
            Model.SingleFrequency = Model.Configuration.baseConfig.StartFrequency;
            return true;
        }

        public bool FlushMeasurementDataBuffer()
        {
            return true;
        }

        /// <summary>
        /// Fills the buffer with as many whole measurement records of the running sweep as fit.
        /// </summary>
        public bool GetMeasurementData(ref byte[] Data, ref int NumberOfBytes)
        {
            int size = Marshal.SizeOf(typeof(VNAMeasurementData));
            IntPtr buffer = Marshal.AllocHGlobal(Math.Max(size, NumberOfBytes));
            try
            {
                bool result = GetMeasurementData(buffer, ref NumberOfBytes);
                Marshal.Copy(buffer, Data, 0, Math.Min(NumberOfBytes, Data.Length));
                return result;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        public bool GetMeasurementData(IntPtr Data, ref int NumberOfBytes)
        {
            int size = Marshal.SizeOf(typeof(VNAMeasurementData));
            int written = 0;
            var record = new VNAMeasurementData();
            while (written + size <= NumberOfBytes && Model.NextMeasurement(ref record))
            {
                Marshal.StructureToPtr(record, new IntPtr(Data.ToInt64() + written), false);
                written += size;
            }
            NumberOfBytes = written;
            return written > 0;
        }

        public bool GetVvmMeasurementData(IntPtr Data, ref int NumberOfBytes)
        {
            return GetMeasurementData(Data, ref NumberOfBytes);
        }
        #endregion Sweep
    }
}
