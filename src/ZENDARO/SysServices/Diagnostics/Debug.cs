using ZENDARO.Ham;
using ZENDARO.SysServices.SystemLogs;
using static ZENDARO.Core.Ham.DspConst;
using ZENDARO.Core.CrossCutting;

namespace ZENDARO.SysServices.Diagnostics
{
    internal class Debug : IDebug
    {
        private ISonicHamSystem _sysHam;

        internal Debug( ISonicHamSystem sysHam )
        {
            _sysHam = sysHam;
        }

        internal ISystemLog SystemLog { get; set; }

        /// <summary>
        /// Send Power LED control command to Ham layer
        /// </summary>
        /// <param name="state"></param>
        public void SetPowerLED( ZENDARO.SysServices.SSEnum.LEDStateEnum state )
        {
            _sysHam.SetPowerLED((LEDState)state);
        }

        /// <summary>
        /// Send Charging LED command to Ham layer
        /// </summary>
        /// <param name="color"></param>
        public void SetChargingLED( ZENDARO.SysServices.SSEnum.LEDColorEnum color )
        {
            _sysHam.SetChargingLED((LEDColor)color);
        }

        /// <summary>
        /// Send Backlight LED control command to Ham layer
        /// </summary>
        /// <param name="isOn"></param>
        public void SetBackLight(bool isOn)
        {
            // true becomes 1 and false becomes 0, cast to LEDState.
            _sysHam.SetBacklightLED((LEDState)System.Convert.ToInt16(isOn));
        }

        /// <summary>
        /// Pause Battery Monitor Serivce to stop updating the LED during the LED Test Screen
        /// </summary>
        public void PauseForLEDTest()
        {
            // The power monitor is paused first so it does not overwrite the LEDs that are then
            // switched off for the test.
            _sysHam.PausePowerMonitorService();
            SetBackLight(false);
            SetPowerLED(SSEnum.LEDStateEnum.Off);
            SetChargingLED(SSEnum.LEDColorEnum.Off);
        }

        /// <summary>
        /// Resume Battery Monitor Serivce after trigger the LED during the LED Test Screen
        /// </summary>
        public void ResumeAfterLEDTest()
        {
            SetBackLight(true);
            // Resumes only after the backlight is restored. The power and charging LEDs are left
            // to the monitor service.
            _sysHam.ResumePowerMonitorService();
        }

        public void TriggerFPGAFactoryReconfiguration()
        {
            _sysHam.TriggerFpgaFactoryReconfiguration();
            SystemLog.RefreshFpgaVersion();
        }

        public void TriggerFPGAUserReconfiguration()
        {
            _sysHam.TriggerFpgaUserReconfiguration();
            SystemLog.RefreshFpgaVersion();
        }

        /// <summary>
        /// Programming plus the version scan below runs within a 240 s timeout.
        /// </summary>
        [Timeout(240)]
        public bool ProgramFpgaConfiguration(string filepath, SSEnum.FpgaConfiguration configuration)
        {
            // Stays true when the board does not allow an update, so "not allowed" cannot be told
            // apart from success.
            bool result = true;

            if (_sysHam.IsFpgaUpdateAllowed(SystemLog.BoardID))
            {
                if (configuration == SSEnum.FpgaConfiguration.User)
                {
                    result = _sysHam.ProgramFpgaUserConfiguration(filepath);
                }
                else
                {
                    result = _sysHam.ProgramFpgaFactoryConfiguration(filepath);
                }
                // This reconfigures the FPGA into the factory image and then the user image. The
                // device is left running the user image.
                SaveFpgaVersionsToLogFile();
            }
            return result;
        }

        /// <summary>
        /// This function toggle between Factory and User Configuration
        /// to get the FPGA version of both configurations
        /// and save it to a Txt file in the Tablet
        /// </summary>
        public void SaveFpgaVersionsToLogFile()
        {
            // "0" is written to the file only if reading a version does not overwrite it.
            string factoryVersion = "0";
            string UserVersion = "0";

            _sysHam.TriggerFpgaFactoryReconfiguration();
            SystemLog.RefreshFpgaVersion();
            factoryVersion = SystemLog.RunningFPGAVersionProperty;
            _sysHam.TriggerFpgaUserReconfiguration();
            SystemLog.RefreshFpgaVersion();
            UserVersion = SystemLog.RunningFPGAVersionProperty;
            SaveFpgaVersionsToFile(factoryVersion, UserVersion);
        }

        /// <summary>
        /// This method will determine what is the current FPGA configuration (User or Factory)
        /// </summary>
        /// <returns>FpgaConfiguration Enum</returns>
        public SSEnum.FpgaConfiguration GetCurrentFpgaImageType()
        {
            // A nonzero value means the user image is running, and zero means the factory image.
            if(_sysHam.GetCurrentFPGAImageRunning() != 0)
                return SSEnum.FpgaConfiguration.User;

            return SSEnum.FpgaConfiguration.Factory;
        }



        /// <summary>
        /// Save the Factory and User FPGA versions to a text file in the tablet
        /// </summary>
        /// <param name="FactoryVersion"></param>
        /// <param name="UserVersion"></param>
        private void SaveFpgaVersionsToFile(string FactoryVersion, string UserVersion)
        {
            // The false argument overwrites the file each time, keeping only the latest pair of
            // versions.
            using (System.IO.StreamWriter writer = new System.IO.StreamWriter("\\YAFFS_PART1\\FPGAVersions.txt", false))
            {
                writer.WriteLine("Factory Version: " + FactoryVersion);
                writer.WriteLine("User Version:" + UserVersion);
                writer.Flush();
            }
        }

        public bool IsRev2Hw()
        {
            return _sysHam.IsRev2Hw();
        }
    }
}
