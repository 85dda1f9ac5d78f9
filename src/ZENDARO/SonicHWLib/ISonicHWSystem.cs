// Sonic DLL - ISonicHWSystem.cs


using System.Collections.Generic;
using SonicHWLib.SonicVnaCommon;
using System;


namespace SonicHWLib
{
    /// <summary>
    /// Selects which EEPROMs SaveConfigToEEPROM writes; the main and module boards can be updated
    /// together or one at a time.
    /// </summary>
    public enum SYSCONFIG_UPDATE_EXTENT
    {
        Main_Board_and_Module_Board,
        Main_Board_Only,
        Module_Board_Only,
        BOTH_BOARDS_NO_CHASSIS_SN
    }

    /// <summary>
    /// System-level control of the instrument: connection, EEPROM configuration, power cal storage
    /// and FPGA images.
    /// </summary>
    public interface ISonicHWSystem
    {
        bool HeadlessMode { get; }

        bool IsPowerMonitorHardwarePresent();

        //----------------------------------------------------------------

        bool ConnectToSonic();
        
        ConfigInfo GetConfigFromEEPROM();

        bool EraseUserPartition();

        void SaveHoursOfOperation(UInt32 hoursOfOper);

        /// <summary>
        /// The value is an Int16, but only 0 through 255 is the documented range.
        /// </summary>
        bool SetLcdBrightness(Int16 value); // value = 0 -> 255

        bool GetLcdBrightness(ref Int16 value); // value = 0 -> 255

        string GetMainboardIdString();

        /// <summary>
        /// Both versions are returned through ref parameters; the bool reports whether the read
        /// succeeded.
        /// </summary>
        bool GetVersionNumbers(ref int USBVersion, ref int RainbowVersion); //needed for creating zip file for CO.

        bool GetVoltageMonitorReadings(ref List<clsADCMonItem> AdcMonList); //needed for creating zip file for CO.

        bool WriteHardwareConfiguration(HardwareConfig hwConfig);

        void SaveConfigToEEPROM( ConfigInfo Fields, SYSCONFIG_UPDATE_EXTENT extent);

        //----------------------------------------------------------------


        //
        // Note that the system calls back on the port number to disambiguate power cals
        //
        bool SetSingleFrequencyForCal(UInt32 OutputLevel, double Frequency, double Attenuation, UInt32 Port);

        // Before stimulating with a given frequency, prepare for setting frequency with
        // external test equipment.
        bool InitForSetSingleFrequencyForCal(UInt32 OutputLevel, UInt32 Port);

        // Save power cal at the given port.
        bool SavePowerCal(PowerCalStamp_HW CalStamp, List<UInt16> CalValues, byte PortNum);

        /// <summary>
        /// Status and Values are both out results passed by ref, so the caller supplies the list
        /// reference for the port's stored cal.
        /// </summary>
        void ReadPowerCal(ref bool Status, ref List<UInt16> Values, byte PortNum);

        void EstablishInterpolationDelegate(bool useDefault);

        void UpdatePowerCalValid(bool flag);

        void TriggerInitializeOfPowerCalInFpga();

        /// <summary>
        /// With no port argument this erases every port; the overload below erases one port only.
        /// </summary>
        bool ErasePowerCal();

        //--------------------------------------------------------------
        // Methods need for Production Calibration here

        // To Erase the power calibration EEPROM
        bool ErasePowerCal(byte portNumber);

        void PrepareForPowerCal();

        // Read the date, time and frequency range(start and stop) that is associated with the given port.
        bool ReadPowerCalStamp(byte PortNum, ref PowerCalStamp_HW TimeStamp);

        /// <summary>
        /// The cal list is passed by ref, so the attenuation update may change the values the
        /// caller holds.
        /// </summary>
        void UpdateAttenAfterPowerCal(ref List<UInt16> powerCalValues, int portNum);

        KeypadVersionID GetKeypadVersionIDInfo();

        //-------------------------------------------------------------------------
        // for MPCAL and Factory Diag Tests

        bool TriggerFpgaFactoryReconfiguration();

        bool ProgramFpgaUserConfiguration(string filepath);

        // Trigger MPCAL to Erase the Fpga user configuration on NOR flash
        bool TriggerEraseUserConfiguration();

        // Trigger MPCAL to reload the Fpga user configuration from NOR flash to the OMAP side of the SPI bus
        bool TriggerFpgaUserReconfiguration();

        bool ProgramFPGA(string qualifiedPath);

        int CurrentFpgaImageRunning();

        int ReadSpiBus(UInt32 numBytes, ref int[] dataOut);

        /// <summary>
        /// Returns the raw bytes, and numBytesRead reports how many of them are valid.
        /// </summary>
        Byte[] ReadFactoryCal(ref int numBytesRead);
    }

}
