// Stand-in for the instrument hardware: SonicFpga, the hardware interface the factory hands out
// for every model but KittyHawk. Besides what SonicHwStandIn answers it carries the InstaCal
// module (option board) and the debug access. The module's EEPROM keeps what is written to it
// (its detector table starts calibrated, its OSL characterization holds its standards as
// InstrumentModel gives them); a standard selected on the powered module is measured on port 1
// (see InstrumentModel). Its power detector reads the source level that was
// set, and the debug memory, registers, EEPROM and PLL overrides read back what was written.
using System;
using System.Collections.Generic;
using SonicHWLib.SonicVnaCommon;
using SonicHWLib.Sonic_RFVna;

namespace SonicHWLib
{
    public class SonicFpga : SonicHwStandIn, ISonicHWInstaCal, ISonicHWInternalModuleBoard, ISonicInstaCalModuleDebug, ISonicHWDebug
    {
        private const int MainboardEepromSize = 0x10000;

        private static SonicFpga _instance;
        private static readonly object instanceLock = new object();

        private ConfigInfo _optionConfig = BlankConfig();
        private OSLCalHeader _oslHeader = new OSLCalHeader { DateTimeStamp = "2000-01-01,00:00".PadRight(32, '\0').ToCharArray(), TemperatureMB = 25, TemperatureOPT = 25 };
        private List<OptionBoardOSLCalStruct> _oslCal = PlainOslCal();
        private List<OptionBoardDetectorCalStruct> _detectorCal = PlainDetectorCal();
        private readonly Dictionary<UInt32, UInt32> _memory = new Dictionary<UInt32, UInt32>();
        private readonly Dictionary<PLL_IDs, structPLLRegisters> _pllOverrides = new Dictionary<PLL_IDs, structPLLRegisters>();
        private readonly byte[] _mainboardEeprom = new byte[MainboardEepromSize];

        protected SonicFpga()
        {
            EraseMB_EEPROM();
        }

        public static SonicFpga Instance
        {
            get
            {
                lock (instanceLock)
                {
                    return _instance ?? (_instance = new SonicFpga());
                }
            }
        }

        public override string Identifier
        {
            get { return "SonicFpga"; }
        }

        public override int GetDriverID()
        {
            return 1;
        }

        protected override double[] FactoryCalFrequencyList
        {
            get { return ModelConfiguration.VnaConfiguration.Instance.FactoryCalFrequencyList; }
        }

        protected override double[] FactoryCalBandswitchFrequencyList
        {
            get { return ModelConfiguration.VnaConfiguration.Instance.FactoryCalBandswitchFrequencyList; }
        }

        public override void SaveConfigToEEPROM(ConfigInfo Fields, SYSCONFIG_UPDATE_EXTENT extent)
        {
            base.SaveConfigToEEPROM(Fields, extent);
            if (extent != SYSCONFIG_UPDATE_EXTENT.Main_Board_Only)
            {
                lock (SyncRoot)
                {
                    _optionConfig.OptionBoardID = Fields.OptionBoardID == null ? null : (char[])Fields.OptionBoardID.Clone();
                    _optionConfig.OptionBoardSerialNumber = Fields.OptionBoardSerialNumber;
                }
            }
        }

        #region InstaCal module
        public bool EnableOptionBoard(bool bEnable)
        {
            Model.OptionBoardEnabled = bEnable;
            if (!bEnable)
            {
                Model.CalStandard = null;
            }
            return true;
        }

        public bool SetOptionBoardCalComponent(CalComponent calComponent)
        {
            Model.CalStandard = calComponent;
            return true;
        }

        public ConfigInfo GetConfigFromOptionEEPROM()
        {
            lock (SyncRoot)
            {
                return Copy(_optionConfig);
            }
        }

        public void SaveConfigToOptionEEPROM(ConfigInfo Fields)
        {
            lock (SyncRoot)
            {
                _optionConfig = Copy(Fields);
            }
        }

        public void EraseAllOptionBoardEEPROM()
        {
            lock (SyncRoot)
            {
                _optionConfig = BlankConfig();
                _oslHeader = new OSLCalHeader { DateTimeStamp = new char[32] };
                _oslCal = new List<OptionBoardOSLCalStruct>();
                _detectorCal = new List<OptionBoardDetectorCalStruct>();
            }
        }

        public void SaveOSLCalHeaderInfoToEEPROM(OSLCalHeader Header)
        {
            lock (SyncRoot)
            {
                _oslHeader = Header;
                _oslHeader.DateTimeStamp = Header.DateTimeStamp == null ? new char[32] : (char[])Header.DateTimeStamp.Clone();
            }
        }

        public OSLCalHeader ReadOSLCalHeaderInfoFromEEPROM()
        {
            lock (SyncRoot)
            {
                OSLCalHeader header = _oslHeader;
                header.DateTimeStamp = (char[])_oslHeader.DateTimeStamp.Clone();
                return header;
            }
        }

        public void SaveOSLCalToOptBoardEEPROM(List<OptionBoardOSLCalStruct> ReadingsList)
        {
            lock (SyncRoot)
            {
                _oslCal = new List<OptionBoardOSLCalStruct>(ReadingsList);
            }
        }

        public List<OptionBoardOSLCalStruct> ReadOSlCalFromOptBoardEEPROM()
        {
            lock (SyncRoot)
            {
                return new List<OptionBoardOSLCalStruct>(_oslCal);
            }
        }

        public bool VerifyOSLCalState()
        {
            lock (SyncRoot)
            {
                return _oslCal.Count > 0;
            }
        }

        /// <summary>
        /// The module's OSL characterization as measured at the factory: the reflection of each of
        /// its standards at 41 frequencies from 2 MHz to 4 GHz.
        /// </summary>
        private static List<OptionBoardOSLCalStruct> PlainOslCal()
        {
            var table = new List<OptionBoardOSLCalStruct>();
            for (int i = 0; i <= 40; i++)
            {
                double frequency = 2e6 + i * (4e9 - 2e6) / 40;
                var open = InstrumentModel.StandardReflection(CalComponent.Open, frequency);
                var shortStandard = InstrumentModel.StandardReflection(CalComponent.Short, frequency);
                var load = InstrumentModel.StandardReflection(CalComponent.Load, frequency);
                table.Add(new OptionBoardOSLCalStruct
                {
                    Frequency = frequency, OpenReal = open.Real, OpenImag = open.Imaginary,
                    ShortReal = shortStandard.Real, ShortImag = shortStandard.Imaginary, LoadReal = load.Real, LoadImag = load.Imaginary
                });
            }
            return table;
        }
        #endregion InstaCal module

        #region Power detector on the module board
        public float GetPowerMonitorTemperatureReading()
        {
            float temperature = 0;
            GetTemperatureReading(TemperatureMonitorLocation.ModuleBoard, ref temperature);
            return temperature;
        }

        /// <summary>
        /// The detector sees the source level, in dBm.
        /// </summary>
        public float GetPowerMonitorReading()
        {
            return (float)Model.OutputDbm;
        }

        /// <summary>
        /// The module's detector table as calibrated: row 0 holds five reference levels across the
        /// meter's -80..+20 dBm, each later row a frequency in MHz (50 MHz and every GHz to 4 GHz)
        /// with the detector's readings at those levels, which are the levels themselves.
        /// </summary>
        private static List<OptionBoardDetectorCalStruct> PlainDetectorCal()
        {
            double[] frequencies = { 0, 50, 1000, 2000, 3000, 4000 };
            var table = new List<OptionBoardDetectorCalStruct>();
            for (uint i = 0; i < frequencies.Length; i++)
            {
                table.Add(new OptionBoardDetectorCalStruct
                {
                    Index = i, Frequency = frequencies[i],
                    PowerLevel1 = -80, PowerLevel2 = -55, PowerLevel3 = -30, PowerLevel4 = -5, PowerLevel5 = 20
                });
            }
            return table;
        }

        public bool VerifyDetectorCalState()
        {
            return IsDetectorCalDataValid();
        }

        public bool IsDetectorCalDataValid()
        {
            lock (SyncRoot)
            {
                return _detectorCal.Count > 0;
            }
        }

        public double CalibratedPowerMonitorReading(double Freq)
        {
            return GetPowerMonitorReading();
        }

        public DetectorCalcs CalibratedPowerMonitorDebug(double Freq)
        {
            double reading = GetPowerMonitorReading();
            return new DetectorCalcs
            {
                PMeasured = reading,
                PInterp1 = reading,
                PInterp2 = reading,
                Freq1 = Freq,
                Freq2 = Freq,
                Slope = 1.0,
                Intercept = 0.0,
                PActual = reading
            };
        }

        public void PopulateDetectorCalListInHAM()
        {
        }

        public List<OptionBoardDetectorCalStruct> ReadDetectorCalFromOptionBoard(bool StartingCalFlag)
        {
            lock (SyncRoot)
            {
                return new List<OptionBoardDetectorCalStruct>(_detectorCal);
            }
        }

        public void SaveDetectorCalToOptBoardEEPROM(List<OptionBoardDetectorCalStruct> ReadingsList)
        {
            lock (SyncRoot)
            {
                _detectorCal = new List<OptionBoardDetectorCalStruct>(ReadingsList);
            }
        }

        public List<OptionBoardDetectorCalStruct> GetDetectorCalValuesFromEeprom(out bool isValid)
        {
            lock (SyncRoot)
            {
                isValid = _detectorCal.Count > 0;
                return new List<OptionBoardDetectorCalStruct>(_detectorCal);
            }
        }
        #endregion Power detector on the module board

        #region Debug access
        public bool SetRF_Mute(bool enable)
        {
            Model.RfMuted = enable;
            return true;
        }

        public bool ReadMemoryLocation(UInt32 AddressOffset, UInt32 NumBytes, ref UInt32 returnValue)
        {
            lock (SyncRoot)
            {
                UInt32 value;
                _memory.TryGetValue(AddressOffset, out value);
                returnValue = NumBytes >= 4 ? value : value & ((1u << (int)(8 * NumBytes)) - 1);
                return true;
            }
        }

        public bool WriteMemoryLocation(UInt32 AddressOffset, UInt32 value, UInt32 NumBytes)
        {
            lock (SyncRoot)
            {
                _memory[AddressOffset] = NumBytes >= 4 ? value : value & ((1u << (int)(8 * NumBytes)) - 1);
                return true;
            }
        }

        public bool WriteRegisterData(QueriableDataEnum regLocation, ref byte[] Data, ref int NumberOfBytes)
        {
            StoreRegister(regLocation, Data, NumberOfBytes);
            return true;
        }

        public bool WriteToMB_EEPROM(UInt32 Address, byte[] Data)
        {
            lock (SyncRoot)
            {
                if (Address + Data.Length > _mainboardEeprom.Length)
                {
                    return false;
                }
                Array.Copy(Data, 0, _mainboardEeprom, Address, Data.Length);
                return true;
            }
        }

        public void ReadFromMB_EEPROM(UInt32 Address, ref byte[] Data, int BytesToBeRead)
        {
            lock (SyncRoot)
            {
                int count = (int)Math.Max(0, Math.Min(Math.Min(BytesToBeRead, Data.Length), _mainboardEeprom.Length - Address));
                Array.Copy(_mainboardEeprom, Address, Data, 0, count);
            }
        }

        public void EraseMB_EEPROM()
        {
            lock (SyncRoot)
            {
                for (int i = 0; i < _mainboardEeprom.Length; i++)
                {
                    _mainboardEeprom[i] = 0xFF;
                }
            }
        }

        public bool PutPllOverrides(ref structPLLRegisters PllRegs, PLL_IDs pllID)
        {
            lock (SyncRoot)
            {
                _pllOverrides[pllID] = PllRegs;
                return true;
            }
        }

        public bool GetPllOverrides(ref structPLLRegisters PllRegs, PLL_IDs pllID)
        {
            lock (SyncRoot)
            {
                structPLLRegisters stored;
                if (!_pllOverrides.TryGetValue(pllID, out stored))
                {
                    return false;
                }
                PllRegs = stored;
                return true;
            }
        }
        #endregion Debug access
    }
}
