using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using OptionManager;
using ZENDARO.Configurable;
using ZENDARO.Ham;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.SysServices.SystemLogs
{
    /// <summary>
    /// The system log: the unit's identity, versions, counters and temperatures. The configuration
    /// comes from the EEPROM of the system hardware module and is written back there when a
    /// settable field changes; the FPGA image versions come from the file the FPGA programming
    /// leaves, the package version from the package file in \cpl\.
    /// </summary>
    internal class SystemLog : ISystemLog
    {
        private const string FpgaVersionsFile = "\\YAFFS_PART1\\FPGAVersions.txt";
        private const string FactoryVersionLabel = "Factory Version:";
        private const string UserVersionLabel = "User Version:";
        private const string PackageVersionFile = "PackageVersion.xml";

        private readonly ISonicHamSystem _sysHam;
        // Hours of operation are counted on from the EEPROM value read at power on.
        private readonly DateTime _powerOnTime = DateTime.Now;
        private readonly uint _powerOnHours;
        private DspConst.SystemConfigFields _config;
        private string _runningFpgaVersion;

        internal SystemLog(ISonicHamSystem sysHam)
        {
            _sysHam = sysHam;
            QuerySystemConfigFromEEPROM();
            _powerOnHours = _config.HoursOfOperation;
            RefreshFpgaVersion();
        }

        public uint BatteryStatusProperty
        {
            get { return (uint)_sysHam.GetBatteryInfo().ChargeLevel; }
        }

        public string BSPVersionProperty
        {
            get { return _sysHam.GetBSPVersion(); }
        }

        public uint ExternalSerialNumberProperty
        {
            get { return _config.ExternalSerialNumber; }
            set
            {
                _config.ExternalSerialNumber = value;
                SaveConfig(DspConst.SYSCONFIG_UPDATE_EXTENT.Main_Board_Only);
            }
        }

        public string RunningFPGAVersionProperty
        {
            get { return _runningFpgaVersion; }
        }

        public string UserFPGAVersionProperty
        {
            get { return ReadFpgaVersion(UserVersionLabel); }
        }

        public string FactoryFPGAVersionProperty
        {
            get { return ReadFpgaVersion(FactoryVersionLabel); }
        }

        public string ApplicationVersionProperty
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public double HoursOfOperationProperty
        {
            get { return _powerOnHours + (DateTime.Now - _powerOnTime).TotalHours; }
        }

        public uint InternalSerialNumberProperty
        {
            get { return _config.InternalSerialNumber; }
            set
            {
                _config.InternalSerialNumber = value;
                SaveConfig(DspConst.SYSCONFIG_UPDATE_EXTENT.Main_Board_Only);
            }
        }

        public string ModelNumberProperty
        {
            get { return _config.ModelNumber; }
            set
            {
                _config.ModelNumber = value;
                SaveConfig(DspConst.SYSCONFIG_UPDATE_EXTENT.Main_Board_Only);
            }
        }

        /// <summary>
        /// The option numbers of the model's options whose bits are set in the option seeds, e.g.
        /// "2,440"; empty when none is installed.
        /// </summary>
        public string OptionsInstalledProperty
        {
            get
            {
                if (_config.OptionsInstalled == null)
                {
                    return string.Empty;
                }
                var installed = new List<string>();
                foreach (var option in SystemConfigurable.AvailableOptions)
                {
                    if (_config.OptionsInstalled.IsOn(option))
                    {
                        installed.Add(option.OptionNumber);
                    }
                }
                return string.Join(",", installed.ToArray());
            }
        }

        public ulong[] SystemOptions
        {
            get { return _config.OptionsInstalled; }
            set
            {
                _config.OptionsInstalled = value;
                SaveConfig(DspConst.SYSCONFIG_UPDATE_EXTENT.Main_Board_Only);
            }
        }

        /// <summary>
        /// The version attribute of the package element, with a leading "V" as the package is
        /// named on the instrument, e.g. "V1.2.3"; without the package file, version 0.0.0, the
        /// numbers the SCPI version commands give then.
        /// </summary>
        public string PackageInfoProperty
        {
            get
            {
                var path = Common.Utilities.Constants.PackageInfoDir + PackageVersionFile;
                if (!File.Exists(path))
                {
                    return "V0.0.0";
                }
                var version = XDocument.Load(path).Descendants("package").First().Attribute("version");
                return version == null ? "V0.0.0" : "V" + version.Value;
            }
        }

        /// <summary>
        /// Writes the hours counted so far to the EEPROM; the signature is that of a timer
        /// callback.
        /// </summary>
        public void SaveHoursOfOperation(object stateInfo)
        {
            _sysHam.SaveHoursOfOperation((uint)HoursOfOperationProperty);
        }

        public double SystemVoltageProperty
        {
            get
            {
                double voltage = 0;
                _sysHam.GetSysVoltage(ref voltage);
                return voltage;
            }
        }

        public float TemperatureProperty
        {
            get { return _sysHam.Temperature.ReadTemperature(); }
        }

        public uint NumberOfPowerOnsProperty
        {
            get { return _config.NumberOfPowerOns; }
        }

        public string BoardID
        {
            get { return _config.BoardID; }
        }

        public float OptionBoardTemperatureProperty
        {
            get { return _sysHam.Temperature.ReadOptionBoardTemperature(); }
        }

        public uint OptionBoardSerialNumber
        {
            get { return _config.OptionBoardSerialNumber; }
            set
            {
                _config.OptionBoardSerialNumber = value;
                SaveConfig(DspConst.SYSCONFIG_UPDATE_EXTENT.Module_Board_Only);
            }
        }

        public string OptionBoardID
        {
            get { return _config.OptionBoardID; }
        }

        public string KeypadBoardID
        {
            get { return _config.KeypadBoardID; }
        }

        public string KeypadBoardMicroControllerVersion
        {
            get { return _config.KeypadMControllerVersion; }
        }

        public string CPLVersion
        {
            get { return _config.CPLVersion; }
        }

        /// <summary>
        /// The USB device serial number is the external serial number.
        /// </summary>
        public void SetUSBSerialNum()
        {
            _sysHam.SetUsbSerialNumber(_config.ExternalSerialNumber.ToString());
        }

        public void QuerySystemConfigFromEEPROM()
        {
            _config = _sysHam.GetSystemConfiguration();
        }

        public void RefreshFpgaVersion()
        {
            int major = 0, minor = 0;
            _runningFpgaVersion = _sysHam.GetFPGAVersion(ref major, ref minor) ? major + "." + minor : string.Empty;
        }

        private void SaveConfig(DspConst.SYSCONFIG_UPDATE_EXTENT extent)
        {
            _sysHam.SaveSystemConfiguration(_config, extent);
        }

        /// <summary>
        /// The text after the label on its line of the FPGA version file; empty without the file
        /// or the line.
        /// </summary>
        private static string ReadFpgaVersion(string label)
        {
            if (!File.Exists(FpgaVersionsFile))
            {
                return string.Empty;
            }
            var line = File.ReadAllLines(FpgaVersionsFile).FirstOrDefault(l => l.StartsWith(label));
            return line == null ? string.Empty : line.Substring(label.Length).Trim();
        }
    }
}
