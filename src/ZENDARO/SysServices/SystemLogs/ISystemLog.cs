namespace ZENDARO.SysServices.SystemLogs
{
    /// <summary>
    /// Read access to hardware and software identity, versions, serial numbers, usage counters and
    /// board temperatures. Internal and external serial numbers, the model number and the option
    /// seeds are settable and hold values that identify this unit. SaveHoursOfOperation takes an
    /// object state argument, the shape of a timer callback.
    /// </summary>
    public interface ISystemLog
    {
        /// <summary>
        /// Gets the Battery Status Value
        /// </summary>
        uint BatteryStatusProperty { get; }
        
        /// <summary>
        /// Gets BSP version number from the file
        /// </summary>
        string BSPVersionProperty { get; }
        
        /// <summary>
        /// Gets and set the serial number associated with the external module
        /// </summary>
        uint ExternalSerialNumberProperty { get; set; }
        
        /// <summary>
        /// Gets FPGA version number of Running version
        /// </summary>
        string RunningFPGAVersionProperty { get; }
        
        /// <summary>
        /// Gets FPGA version number of User from the file
        /// </summary>
        string UserFPGAVersionProperty { get; }
        
        /// <summary>
        /// Gets FPGA version number of Factory from the file
        /// </summary>
        string FactoryFPGAVersionProperty { get; }
        
        /// <summary>
        /// Gets the version number of Application
        /// </summary>
        string ApplicationVersionProperty { get; }
        
        /// <summary>
        /// Gets hour of operations
        /// </summary>
        double HoursOfOperationProperty { get; }
        
        /// <summary>
        /// Gets the analyzer's serial number from eeprom
        /// </summary>
        uint InternalSerialNumberProperty { get; set; }
        
        /// <summary>
        /// Gets and sets the Model Number from the FPGA
        /// </summary>
        string ModelNumberProperty { get; set; }
        
        /// <summary>
        /// Gets Application (Enabled) and UIE (Disabled) options controlled by CAL Codes.
        /// </summary>
        string OptionsInstalledProperty { get; }
        
        /// <summary>
        /// Gets options seeds from file specified by FPGA
        /// </summary>
        ulong[] SystemOptions { get; set; }
        
        /// <summary>
        /// Gets package version number from the file
        /// </summary>
        string PackageInfoProperty { get; }

        /// <summary>
        /// The call back event to update sys log when battery is singal
        /// </summary>
        /// <param name="stateInfo">resource lock</param>  
        void SaveHoursOfOperation(object stateInfo);

        /// <summary>
        /// Gets the measured system supply voltage.
        /// </summary>
        double SystemVoltageProperty { get; }

        /// <summary>
        /// Gets temperature value
        /// </summary>
        float TemperatureProperty { get; }

        /// <summary>
        /// Gets number of power on
        /// </summary>
        uint NumberOfPowerOnsProperty { get; }

        /// <summary>
        /// Gets the identifier of the main board.
        /// </summary>
        string BoardID { get; }

        /// <summary>
        /// Gets or sets temperature value of external option board.
        /// </summary>
        float OptionBoardTemperatureProperty { get; }

        /// <summary>
        /// Gets or sets the serial number of external option board.
        /// </summary>
        uint OptionBoardSerialNumber { get; set; }

        /// <summary>
        /// Gets the id number of external option board.
        /// </summary>
        string OptionBoardID { get; }

        /// <summary>
        /// Gets the board id of keypad.
        /// </summary>
        string KeypadBoardID { get; }

        /// <summary>
        /// Gets the version number of keypad mcu.
        /// </summary>
        string KeypadBoardMicroControllerVersion { get; }

        /// <summary>
        /// Gets the CPL version number.
        /// </summary>
        string CPLVersion { get; }

        /// <summary>
        /// Applies the stored serial number to the USB identity.
        /// </summary>
        void SetUSBSerialNum();
        /// <summary>
        /// Reloads the system configuration from EEPROM.
        /// </summary>
        void QuerySystemConfigFromEEPROM();
        /// <summary>
        /// Rereads the FPGA version strings so the version properties reflect the current images.
        /// </summary>
        void RefreshFpgaVersion();
    }
}
