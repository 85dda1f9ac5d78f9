using System;
using System.Collections.Generic;
using SonicHWLib.SonicVnaCommon;
using SonicHWLib.Sonic_RFVna;

namespace SonicHWLib
{

	/// <summary>
	/// Hardware I/O library on which the application is to be build.
	/// </summary>
	public enum FpgaEnum
	{
		SonicHwIO, KittyHawkHwIO, KittyHawkNiosHwIO
	}

    /// <summary>
    /// The numeric values are explicit and may be stored or sent, so do not reorder them.
    /// </summary>
    public enum CalComponent {Open=0, Load=1, Short=2, OPEN = Open, LOAD = Load, SHORT = Short };

    /// <summary>
    /// Gains are given at 280 kHz and 3.5 MHz IF, in forward and reverse direction, with separate
    /// entries for the values that carry the _i suffix.
    /// </summary>
    public struct IFCalGainRatioData
    {
        public float if280K_Fwd;
        public float if280K_Fwd_i;
        public float if280K_Rev;
        public float if280K_Rev_i;
        public float if3p5M_Fwd;
        public float if3p5M_Fwd_i;
        public float if3p5M_Rev;
        public float if3p5M_Rev_i;
    }

    public interface IHidControl
    {
        /// <summary>
        /// Turn on/turn off the display cursor.
        /// </summary>
        bool EnableCursor { set; }

        /// <summary>
        /// Turn on/off the touch panel.
        /// </summary>
        bool EnableTouchPanel { set; }
    }

    /// <summary>
    /// Every query returns its result through a ref parameter, and the bool return reports success.
    /// Check that bool before using the ref value.
    /// </summary>
    public interface IHwPowerMonitor
    {
        bool GetBatteryCharge(ref int Charge);
        bool GetPowerMonitorStatus(ref PowerMonitorStruct pmStruct);
        bool GetPowerMonitorStatus_Manufacturing(ref PowerMonitorStruct pmStruct);
        bool IsBatteryCharging(ref bool bCharging);
        bool IsExtSupplyPresent(ref bool bExtSupply);
        bool TriggerOSShutdown(OS_ShutdownExtent extent);
        bool SetSleepIntervalPriorToSuspend(int sleepInterval);
        bool PauseResumePowerMonitor(PowerMonPauseResume pauseResume);
        bool ReadMemoryKeyCombination(ref UInt32 keyCombination);
        bool GetSmartBatteryInfo(ref SmartBatteryInfoStruct smartBatteryInfo);
        bool SetBootStatusVariable(byte value);

        event EventHandler PowerMonitorStatusChanged;
        event EventHandler PowerButtonPressed;
        event EventHandler Suspend_OS;
        event EventHandler Resume_OS;
        event EventHandler ExternalReferenceStatusChanged;
    }
    /// <summary>
    /// Threshold getters return their value through ref with a bool success flag, while the
    /// gain-ranging override getter returns its value directly.
    /// </summary>
    public interface IKittyhawkHWDebug
    {
         bool GetSensitiveThreshold(ref UInt32 thresholdValue);
         bool SetSensitiveThreshold(UInt32 thresholdValue);
         bool GetNormalThreshold(ref UInt32 thresholdValue);
         bool SetNormalThreshold(UInt32 thresholdValue);
         void SetGainRangingOverride(UInt32 gainRangingMode);
         UInt32 GetGainRangingOverride();
    }

    public interface ISonicBspInfo
    {
        /// <summary>
        /// Get BSP version info, identified by the BSP GUID.
        /// </summary>
        /// <param name="bspInfo">Reference to the struicture that receives the result.</param>
        /// <returns>'true' if successful.</returns>
        bool GetBspVersionInfo(ref BSPVersionStruct bspInfo);
    }

    /// <summary>
    /// Interface defines the functionality provided by the Instrument Hardware (Corvette interface to USB VNA Hardware Interface)
    /// </summary>
    public interface ISonicHW
    {
        /// <summary>
        /// Returns the class name
        /// </summary>
        string Identifier { get; }

        /// <summary>
        /// Whether or not running with headless mode of operation.
        /// </summary>
        bool HeadlessMode { get; }

        /// <summary>
        /// Returns whether the system is busy.
        /// </summary>
        /// <param name="CurrentState">The internal nios "state of inactivity"</param>
        /// <returns>True is Busy, False if not busy.</returns>
        bool Busy(ref int CurrentState);

        /// <summary>
        /// Closes the USB bulk/control communication interface to the USB driver.
        /// </summary>
        void CloseConnection();

        /// <summary>
        /// Opens the USB bulk/control communication interface to the USB driver.
        /// </summary>
        /// <returns>Returns the status of the connection</returns>
        bool ConnectToSonic();

        /// <summary>
        /// This function returns the ID of the hardware as reported by its EEPROM.
        /// </summary>
        /// <param name="BoardID">Returned as a positive integer.  -1 returned if USB read fails.</param>
        /// <returns>true/false</returns>
        bool GetBoardID(ref int BoardID);

        /// <summary>
        /// This function returns a hex string of the mainboard's ID as reported in the EEPROM.
        /// </summary>
        /// <returns></returns>
        string GetMainboardIdString();

        /// <summary>
        /// This function returns the USB driver ID. 
        /// </summary>
        /// <returns>Driver ID reported by the driver as an integer</returns>
        int GetDriverID();
        
        /// <summary>
        /// This function returns the specified temperature reading from the <param>Location</param>
        /// </summary>
        /// <param name="Location">Location to read</param>
        /// <param name="Temperature">Returned value</param>
        /// <returns>True if successful.  False if the read fails.</returns>
        bool GetTemperatureReading(TemperatureMonitorLocation Location, ref int Temperature);

        /// <summary>
        /// This function returns the specified temperature reading from the <param>Location</param>
        /// </summary>
        /// <param name="Location">Location to read</param>
        /// <param name="Temperature">Returned value</param>
        /// <returns>True if successful.  False if the read fails.</returns>
        bool GetTemperatureReading(TemperatureMonitorLocation Location, ref float Temperature);

        /// <summary>
        /// Requests the current voltage monitor readings from the base across bulk transfer.
        /// <param name="DataBuffer">Buffer to read sysconfig data into.</param>
        /// <param name="NumberOfBytes">Number of bytes to write</param>
        /// </summary>
        /// <returns>True if successfully obtained.  False if all data could not be read.</returns>
        /// <remarks>** NOT USED BY SonicApps ** </remarks>
        bool GetVoltageMonitorReadings(ref byte[] DataBuffer, int NumberOfBytes);

        /// <summary>
        /// Get a list of voltage monitor readings from the instrument.
        /// </summary>
        /// <param name="AdcMonList">starting address of the list that contains
        /// the raw ADC readings.</param>
        /// <returns>true if successful</returns>
        bool GetVoltageMonitorReadings(ref System.Collections.Generic.List<clsADCMonItem> AdcMonList);
        /// <summary>
        /// set the brightness for backlight LCD
        /// </summary>
        /// <param name="value">brightness value.</param>
        /// <returns></returns>
        bool SetLcdBrightness(Int16 value);
        /// <summary>
        /// Read the brightness value for backlight LCD 
        /// </summary>
        /// <param name="value">brightness value</param>
        /// <returns></returns>
        bool GetLcdBrightness(ref Int16 value);

        /// <summary>
        /// Read the DacValue from the EEPROM
        /// </summary>
        /// <param name="DacVal">The returned DAC Value</param>
        /// <returns>True if successful.  False if the read fails.</returns>
        bool ReadFosDacValue(ref UInt16 DacVal);

        /// <summary>
        /// Read the DacValue from the EEPROM
        /// </summary>
        /// <param name="DacVal">The returned DAC Value</param>
        /// <returns>True if successful.  False if the read fails.</returns>
        bool ReadFRefDacValue(ref UInt16 DacVal);

           /// <summary>
        /// This function returns the version numbers for the hardware
        /// </summary>
		/// <param name="USBVersion">USB version reported by the hardware</param>
		/// <param name="RainbowVersion">FPGA version reported by the hardware</param>
        /// <returns>True if successful, false if unsuccessful</returns>
        bool GetVersionNumbers(ref int USBVersion, ref int RainbowVersion);

        /// <summary>
        /// Writes the fos dac value into the EEPROM
        /// </summary>
        /// <param name="DacVal">DAC value to be written</param>
        /// <returns>True if successful.  False if the write fails.</returns>
        bool WriteFosDacValue(UInt16 DacVal);

        /// <summary>
        /// Writes the fref dac value into the EEPROM
        /// </summary>
        /// <param name="DacVal">DAC value to be written</param>
        /// <returns>True if successful.  False if the write fails.</returns>
        bool WriteFRefDacValue(UInt16 DacVal);

        /// <summary>
        /// This call initiates a shutdown at the indicated extent.
        /// <param name="extent">The extent of the power-down to execute</param>
        /// </summary>
        /// <returns>True if successful.  False if the write fails.</returns>
        bool SystemPowerDown(PowerDownEnum extent);

        /// <summary>
        /// Program the debug values to the EEPROM
        /// </summary>
        /// <returns>True if successful.  False if the write fails.</returns>
        bool ProgramDebugValues();

        /// <summary>
        /// Program the FRPLL register values to the EEPROM (Rev-1 Hardware)
        /// </summary>
        /// <returns>True if successful.  False if the write fails.</returns>
        bool ProgramFRPLL();

        /// <summary>
        /// Program the optput values to the EEPROM (Rev-1 Hardware)
        /// </summary>
        /// <returns>True if successful.  False if the write fails.</returns>
        bool ProgramOutputValues();

        /// <summary>
        /// Provide the instrument's device driver the path to the FPGA file used for programming
        /// the FPGAs SRAM at star up.
        /// </summary>
        /// <param name="qualifiedPath">Qualified path and filename.</param>
        /// <returns>true if successful</returns>
        bool ProgramFPGA(string qualifiedPath);

        /// <summary>
        /// Allows the writing of arbitrary data to the Serial Port
        /// </summary>
        /// <remarks>This really should be the function that allows us to write a test PLL program.</remarks>
        /// <param name="message">The data to write to the serial port</param>
        void WriteToSerialPort(string message);
        
        /// <summary>
        /// Returns the requested queriable data.  this is called generically even though it is
        /// primarily used to pass down data from the nios level since it i cannot be set.
        /// </summary>
        /// <param name="regLocation">The parameter back ID</param>
        /// <param name="Data">Returned data as a byte array.  MUST initialize the array to the required size.</param>
        /// <param name="NumberOfBytes">Number of bytes in to read from device</param>
        /// <returns>True if successful. False if register does not exist</returns>
        bool ReadRegisterData(QueriableDataEnum regLocation, ref byte[] Data, ref int NumberOfBytes);

        /// <summary>
        /// This function returns the specific frequency list referenced by FreqListEnum (@enum == QueriableDataEnum)
        /// </summary>
        /// <param name="freqListEnum">the enumerated name of the list.</param>
        /// <param name="freqList">if successful the list lives on this parameter</param>
        /// <returns>true if successful.</returns>
        bool GetFrequencyList(QueriableDataEnum freqListEnum, ref double[] freqList);

        /// <summary>
        /// Store the passed values into EEPROM
        /// </summary>
        /// <param name="Fields">Values to save to the EEPROM storage</param>
        void SaveConfigToEEPROM(ConfigInfo Fields, SYSCONFIG_UPDATE_EXTENT extent);

        /// <summary>
        /// Allows reading of the Configuration data from the Mainboard's embedded EEPROM
        /// </summary>
        /// <param name="Fields">structure containing the configuration data</param>
        /// <returns>true if successful.</returns>
        ConfigInfo GetConfigFromEEPROM();
        /// <summary>
        /// Save Hours of Operation value into EEPROM
        /// </summary>
        /// <param name="hoursOfOper">the value into EEPROM.</param>
        void SaveHoursOfOperation(uint hoursOfOper);

        /// <summary>
        /// Save the reference DAC value in EEPROM
        /// </summary>
        /// <param name="refDacValue"></param>
        void SaveReferenceDACValue(uint refDacValue);

        /// <summary>
        /// This method is used to enable disable the external reference configuration.
        /// </summary>
        /// <param name="referenceSelect">the type referencing selection input</param>
        /// <returns>true if successful</returns>
        bool ExternalReferenceSelect(ReferenceSelectEnum referenceSelect);

        /// <summary>
        /// This methods does the job of returning whether or not the external 
        /// reference cable is detected.
        /// </summary>
        /// <returns>true if connected or else false.</returns>
        bool IsExternalReferenceConnected();
        /// <summary>
        /// Overload that also reports a status code through ref.
        /// </summary>
        bool IsExternalReferenceConnected(ref int status);

        /// <summary>
        /// Sets state to unconfigured; sends message to user to restart sonic and refer to Customer Service.
        /// All hardware resources are disabled.
        /// </summary>
        /// <returns>true if successful</returns>
        bool SendDataCorruptMessage();

        /// <summary>
        /// The state is read by the sweep restore code when it computes frequency lists.
        /// </summary>
        bool Port1IsOnLeft { get; set; }
        /// <summary>
        /// Used to provide debug or other log message to the running hardware core.
        /// This isn't possible from any other class without hacking in access to the underlying class'
        /// serial port to communicate with corvette.
        /// </summary>
        /// <param name="message">Message to log from the ISonicHW interface</param>
        void LogMessage(string message);

        /// <summary>
        /// Returns a controller status code.
        /// </summary>
        int Status();
        /// <summary>
        /// This call is used to trigger the fpga factory based software reconfiguration
        /// </summary>
        /// <returns>boolean status of success or failure.</returns>
        bool TriggerFpgaFactoryReconfiguration();

        /// <summary>
        /// This call is used to program the user FPGA Configuration.
        /// </summary>
        /// <param name="filepath">The string representation of the data file to be processed.</param>
        /// <returns>boolean status of success or failure.</returns>
        bool ProgramFpgaUserConfiguration(String filepath);

        /// <summary>
        /// This call is used to trigger the fpga user based software reconfiguration
        /// </summary>
        /// <returns>boolean status of success or failure.</returns>
        bool TriggerFpgaUserReconfiguration();

        /// <summary>
        /// This call is used to trigger the fpga user based software reconfiguration
        /// </summary>
        /// <returns>boolean status of success or failure.</returns>
        bool TriggerEraseUserConfiguration();

        /// <summary>
        /// This is called to set the data transfer bus. It also implicitly sets
        /// the effected device as the receiver of the settings. For example,
        /// Spi is for Option board and Parallel I/O is for VNA bus.
        /// </summary>
        /// <param name="busConfig">the bus type.</param>
        /// <returns></returns>
        bool SetDataTransferBus(IoConfiguration busConfig);

        /// <summary>
        /// This method is used to know the configuration image currently running in the download controller
        /// on the peripheral's mainboard.
        /// </summary>
        /// <returns>UNUSED. Ignore.</returns>
        int CurrentFpgaImageRunning();

        /// <summary>
        /// This is used to enable/disable the spur avoidance.
        /// </summary>
        bool SpurAvoidanceEnabled { get; set; }

        /// <summary>
        /// This methos is used to enable / disable the external-trigger mode
        /// of sweeping the VNA Sonata instrument. Depending upon the value the
        /// driver changes the way the method method workes.. if enabled the
        /// the method will block until the external trigger is delivered and
        /// return synchronously to the caller.
        /// </summary>
        bool ExternalTriggerEnabled { set; }

        /// <summary>
        /// This method is used to read the spi bus configuration information in the FPGA
        /// related to the BIAS setting on the MW470 device.
        /// </summary>
        /// <param name="numBytes">the number of bytes to read.</param>
        /// <param name="dataOut">[out} the returned data</param>
        /// <returns>SUCCESS , FAILED_ERROR</returns>
        int ReadSpiBus(UInt32 numBytes, ref Int32[] dataOut);

        /// <summary>
        /// This methods is used to terminate the wait for external trigger if
        /// the library is still in wait external trigger mode.
        /// </summary>
        void TerminateWaitOnExternalTrigger();

        /// <summary>
        /// This is used to signal the readiness to execute the next sweep on the hardware.
        /// This is the extenral trigger input.
        /// </summary>
        System.Threading.AutoResetEvent ExternalTriggerEvent { get; }

        /// <summary>
        /// Get the A2D max
        /// </summary>
        int ADCMax { get; }
        /// <summary>
        /// This is used to know if the hardware is a rev2 board.
        /// </summary>
        bool IsRev2HW { get; }

        /// <summary>
        /// This is used to validate V2 controlsw board numbers to avoid firmware
        /// corruption at the hardware board level.
        /// </summary>
        /// <param name="boardIdString">the board id's string</param>
        /// <returns>true if update can proceed</returns>
        bool IsFpgaUpdateAllowed(string boardIdString);

        #region UNNECESSARY METHODS.

        /// <summary>
        /// Returns the instrument configuration number.  instrument number can be ECal or model ID
        /// in the future)
        /// </summary>
        /// <param name="InstrConfig">Returned instrument configuration</param>
        /// <returns>True if instrument was accessible</returns>
        /// <remarks>This isn't used in the app, need a way for someone else to handle the data.</remarks>
        bool GetInstrumentConfiguration(ref InstrumentConfiguration InstrConfig);

        /// <summary>
        /// Requests the device driver to read the latest measurement data frame from device.
        /// </summary>
        /// <param name="Data">Buffer to read sysconfig data into.</param>
        /// <param name="NumberOfBytes">Number of bytes to write</param>
        /// <returns>True if data has been successfully read</returns>
        bool GetMeasurementData(ref byte[] Data, ref int NumberOfBytes);
        /// <summary>
        /// Overload that writes into unmanaged memory. The caller must supply a buffer of at least
        /// NumberOfBytes.
        /// </summary>
        bool GetMeasurementData(IntPtr Data, ref int NumberOfBytes);

        /// <summary>
        /// Takes an unmanaged buffer, like the IntPtr form of GetMeasurementData, so the caller
        /// must supply the memory.
        /// </summary>
        bool GetVvmMeasurementData(IntPtr Data, ref int NumberOfBytes);

        /// <summary>
        /// Get the voltage and temperature monitor values from Super I/O.
        /// </summary>
        /// <returns>true if voltage monitor reading is obtained</returns>
        /// <remarks>New implementation is immediate using nios to super I/O</remarks>
        bool GetSingleReading();

        /// <summary>
        /// Run factory IF calibration.
        /// </summary>
        /// <returns>true if successful.</returns>
        /// <remarks>Not invoked from application. fpgaController.RunFactoryIFCal</remarks>
        bool RunFactoryIFCal();

        /// <summary>
        /// Sets the hardware to a single frequency.
        /// </summary>
        /// <returns>true if successful.</returns>
        bool SetSingleFrequency();

        /// <summary>
        /// Saves the IF gain calibration.
        /// </summary>
        /// <returns>true if successful.</returns>
        bool SaveIFGainCal();

        /// <summary>
        /// Erases the IF gain calibration.
        /// </summary>
        /// <returns>true if successful.</returns>
        bool EraseIFGainCal();

        /// <summary>
        /// Instructs the KH hardware to sweep between the start and stop frequency using the configuration
        /// specified.  This operation is designed for use with external synchronization sources.  The host
        /// is required to provide an external trigger when the sweep is allowed to start.
        /// 
        /// </summary>
        /// <returns>True if hardware sweep is initiated successfully</returns>
        bool StartSynchronousSweep();
        
        /// <summary>
        /// Starts a frequency list sweep.
        /// </summary>
        /// <returns></returns>
        bool StartListSweep();

        /// <summary>
        /// Start VCO Cal
        /// </summary>
        /// <returns>true if successful</returns>
        /// <remarks> This isn't implemented... no one is sure exactly what needs to be accomplished.</remarks>
        bool StartVCOCal();

        /// <summary>
        /// Stops the present sweep
        /// </summary>
        /// <returns>True if hardware sweep is stopped successfully</returns>
        /// <remarks>VOID return type is deprected.</remarks>
        bool StopSweep();

        /// <summary>
        /// Provides an interface to create an instlement configuration to be sent to hardware.
        /// </summary>
        /// <param name="StartFrequency">Start frequency</param>
        /// <param name="StopFrequency">Stop frequency</param>
        /// <param name="FrequencyStep">frequency spacing between points</param>
        /// <param name="NumberOfPoints">number of frequency sweep points</param>
        /// <param name="SamplesPerPoint">Averages per point</param>
        /// <param name="SingleSweep">if true, only a single sweep is made, if false,
        /// continuous sweep.</param>
        /// <param name="bytDithering">for hardware reflection detector settling. [Kittyhawk 1 ONLY] 
        ///     Only valid for KH2 Mainboard]</param>
        /// <param name="bytHiResolution">This byte indicates whether 
        /// hardware is Hi-Res or CW only [Kittyhawk 1 ONLY] 
        /// 		- Only valid for KH2 Mainboard</param>
        /// <returns></returns>
        bool WriteConfiguration(UInt32 StartFrequency, UInt32 StopFrequency, UInt32 FrequencyStep,
                                UInt32 NumberOfPoints, UInt32 SamplesPerPoint,
                                bool SingleSweep, byte bytDithering, byte bytHiResolution);

        /// <summary>
        /// Take a sweep configuration structure and send the structure data down to
        /// hardware.
        /// </summary>
        /// <param name="sweepConfig">See <see cref="SweepConfigStruct"/></param>
        /// <returns>SUCCESS on configuration send successfully</returns>
        /// <remarks>Method not deprecated</remarks>
        bool WriteConfiguration(SweepConfigStruct sweepConfig);

        /// <summary>
        /// Set IF Calibration ON or OFF.
        /// </summary>
        /// <param name="DoIFCal">bool to set IF Calibration On</param>
        /// <returns>True if command is successfully sent to hardware.</returns>
        /// <remarks>No one implements this for anybody, never been called in application.</remarks>
        bool WriteDoIFCal(byte DoIFCal);
        #endregion
        /// <summary>
        /// Control hold on a sweep.  When hold is activated, the sweep stops and maintains the single
        /// frequency currently displayed.
        /// </summary>
        /// <remarks>In 3po1one contains logic to handle mousePanned Event. Communicates with CSoftKeyPad.com
        /// Not necessray. Also this is the implementation taht supports the Synchronous mesaure and hold
        /// mode.</remarks>
        void Hold();
        /// <summary>
        /// Resumes the sweep after Hold.
        /// </summary>
        void UnHold();

        /// <summary>
        /// Operation that does the job of starting measuring a frequency location and
        /// combines the hold and un-hold methods to make it appear as a synchronous operation.
        /// </summary>
        /// <returns>true if successful.</returns>
        /// <remarks>calls hold and un-hold in tandem.</remarks>
        bool SynchronousMeasureAndHold();

        /// <summary>
        /// Takes measurement configuration structure and sends it down to
        /// hardware. This is all we need to set the hardware functionality.
        /// </summary>
        /// <param name="measConfig">structure containing the configuration settings.</param>
        /// <returns>true if successful</returns>
        bool WriteMeasurementConfiguration(MEAS_CONFIG measConfig);

        /// <summary>
        /// Using discrete frequencies is an all or nothing prospect!! AutoTuneMethod (Stepped)
        /// should be used if one point is not available in the DL set.  Uses SetFreqList as an interface but instead 
        /// of writing to the Sysconfig Memory space, it writes directly to the Nios2 Frequency List Pointer.
        /// </summary>
        /// <param name="discreteList">A freq List that corresponds to download logger frequencies</param>
        void SetDiscreteFreqList(double[] discreteList);

        /// <summary>
        /// This method is used to send a pre-amble message to the hw before sending
        /// the large 24K worth of data. It's task is to ensure that the Nios hardware
        /// saves other pending command flags until the transfer is complete.
        /// </summary>
        /// <returns></returns>
        bool PrepareForFreqListSend();
        /// <summary>
        /// Invoked right before starting the stored sweep.
        /// </summary>
        /// <param name="ConfigStruct">The inforamtion required to execute the
        /// configration data on the hardware.</param>
        /// <returns>true if successful</returns>
        /// <remarks>"SingleSweep" value is not used and is deprecated.</remarks>
        bool PrepareForStartSweep(SweepConfigStruct ConfigStruct);



        /// <summary>
        /// Instructs the hardware to perform a particular type of measurement with every
        /// frequency point.
        /// </summary>
        /// <param name="MeasurementType">Enumerated value. 
        ///    Bit 0: S21. 0=reverse, 1=forward
        ///    Bit 1: CW Only
        ///    Bit 2: FlatP
        ///    Bit 3: EqualP</param>
        /// <returns>True if message is sent successfully.</returns>
        bool WriteMeasurementType(byte MeasurementType);

        /// <summary>
        /// Instructs the hardware to perform the number of dither ramps to settle at
        /// tall RF old frequency points.
        /// </summary>
        /// <param name="MeasurementType">Enumerated value.</param>
        /// <returns>True if message is sent successfully.</returns>
        bool WriteNumberOfDitherRampSteps(byte NumDitherSteps);

        /// <summary>
        /// Sets the RF Output power level
        /// </summary>
        /// <param name="Level">RF Output level in dBm * 100 &lt;ie. A value of 1033 = 10.33 dBm&gt;</param>
        /// <returns>False if the the requested output level is greater than the upper limit as configured.</returns>
        /// return type is being depricated.
        bool WriteOutputLevel(UInt32 Level);

        /// <summary>
        /// Reads the RF Output Power Level
        /// </summary>
        /// <returns>Returns current amplitude level in dBm*100 
        /// ie, a value of 1033 = 10.33 dBm</returns>
        UInt32 ReadOutputLevel();

        /// <summary>
        /// Reads the Factory FREF DAC Calibration Value.
        /// </summary>
        /// <param name="DacVal">This Read-only data</param>
        /// <returns>true if sucessful</returns>
        bool GetFRefCalValue(ref UInt16 DacVal);

        /// <summary>
        /// Takes the calibration value from the instrument and re-tunes the PLL
        /// to nominal frequency.
        /// </summary>
        /// <param name="DacVal">the fref dac value.</param>
        /// <returns>true if the operation is successful</returns>
        /// <remarks>Read this carefully. The method is not a setter... it merely performs the operation</remarks>
        bool SetFRefCalValue(UInt16 DacVal);

        /// <summary>
        /// Set the synchronous sweep mode call and return.
        /// </summary>
        /// <param name="setState">true for enable or false</param>
        void SetSynchronousSweepMode(bool setState);

        /// <summary>
        /// Initialize the power cal data
        /// </summary>
        void InitPowerCalData();

        /// <summary>
        /// Get the 4 byte option board configuration stored at 0x82
        /// </summary>
        /// <param name="value">the returned value</param>
        /// <returns>true of successful</returns>
        bool GetOptionRegValue(ref UInt32 value);

        /// <summary>
        /// WARNING: It is the caller's responsibility to validate the value being sent.
        /// The option board configuration is stored at 0x82 in eeprom.
        /// </summary>
        /// <param name="Data">Size must be at least 2</param>
        /// <param name="NumBytes">number of bytes to write.</param>
        /// <returns>return true if written value is valid, false if writing the value fails outright.</returns>
        bool SetOptionRegValue(byte[] Data, int NumBytes);

        /// <summary>
        /// Abort / cancel remaining blocks
        /// </summary>
        /// <returns></returns>
        bool FlushMeasurementDataBuffer();

        /// <summary>
        /// Used to send the root file system path to the CRTL.SW ECal
        /// </summary>
        string RootFileSystemPath { set; }
    }

    /// <summary>
    /// Interface that is used by Sonic and Download Logger to perform Instacal (RF-NB Connectivity)
    /// </summary>
    public interface ISonicHWInstaCal
    {
        /// <summary>
        /// See if power monitor hardware is configured.
        /// </summary>
        /// <returns>True if the HW is configured</returns>
        /// <remarks>The first verse of all PowerMonitoring Hardware.</remarks>
        bool IsPowerMonitorHardwarePresent();

        /// <summary>
        /// Set the option board calibration component
        /// </summary>
        /// <param name="calComponent">Open Short or Load</param>
        /// <returns>whether it succeeded</returns>
        bool SetOptionBoardCalComponent(CalComponent calComponent);


        /// <summary>
        /// Allows reading of the Configuration data from the Mainboard's embedded EEPROM
        /// <param name="Fields">structure containing the configuration data</param>
        /// </summary>
        /// <returns>True if the EEPROM has been read, false if not accessable</returns>
        ConfigInfo GetConfigFromOptionEEPROM();
        /// <summary>
        /// Turns module board  on and off
        /// </summary>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        bool EnableOptionBoard(bool bEnable);

        /// <summary>
        /// Save the OSLCal header info 
        /// </summary>
        /// <param name="Header"></param>
        void SaveOSLCalHeaderInfoToEEPROM(OSLCalHeader Header);

        /// <summary>
        /// Save osl cal from module board eeprom
        /// </summary>
        /// <param name="ReadingsList"></param>
        void SaveOSLCalToOptBoardEEPROM(List<OptionBoardOSLCalStruct> ReadingsList);

        /// <summary>
        /// Read osl cal list 
        /// </summary>
        /// <returns></returns>
        List<OptionBoardOSLCalStruct> ReadOSlCalFromOptBoardEEPROM();

        /// <summary>
        /// Read OSL cal header info
        /// </summary>
        /// <returns></returns>
        OSLCalHeader ReadOSLCalHeaderInfoFromEEPROM();

        /// <summary>
        /// Read the cal info from module board
        /// </summary>
        /// <returns></returns>
        bool VerifyOSLCalState();

    }

    /// <summary>
    /// Interface used for performing functions associated with the
    /// external 10 dBM detector.
    /// </summary>
    public interface ISonicHWInternalModuleBoard
    {
        /// <summary>
        /// Enables the Module Board Hardware
        /// </summary>
        /// <param name="bEnable"></param>
        /// <returns></returns>
        bool EnableOptionBoard(bool bEnable);

        /// <summary>
        /// Should be called before the reading methods below, which depend on the detector
        /// hardware.
        /// </summary>
        bool IsPowerMonitorHardwarePresent();

        /// <summary>
        /// Returns the temperature reading from the PowerDetector
        /// </summary>
        /// <returns></returns>
        float GetPowerMonitorTemperatureReading();

        /// <summary>
        /// Returns the uncalibrated reading. Use CalibratedPowerMonitorReading for the
        /// frequency-corrected value.
        /// </summary>
        float GetPowerMonitorReading();

        /// <summary>
        /// Checks the state of the detector calibration.
        /// </summary>
        bool VerifyDetectorCalState();

        /// <summary>
        /// Reports whether the stored detector calibration data is valid.
        /// </summary>
        bool IsDetectorCalDataValid();

        /// <summary>
        /// Freq is the frequency that the correction is interpolated at.
        /// </summary>
        double CalibratedPowerMonitorReading(double Freq);

        /// <summary>
        /// Loads the detector calibration into memory for use by the calibrated readings.
        /// </summary>
        void PopulateDetectorCalListInHAM();

        /// <summary>
        /// StartingCalFlag selects how the read is used at the start of a calibration.
        /// </summary>
        List<OptionBoardDetectorCalStruct> ReadDetectorCalFromOptionBoard(bool StartingCalFlag);

        /// <summary>
        /// Writes the whole readings list to the option board EEPROM.
        /// </summary>
        void SaveDetectorCalToOptBoardEEPROM(List<OptionBoardDetectorCalStruct> ReadingsList);

        /// <summary>
        /// isValid is always assigned, because it is an out parameter. Check it before using the
        /// returned list.
        /// </summary>
        List<OptionBoardDetectorCalStruct> GetDetectorCalValuesFromEeprom(out bool isValid);

        /// <summary>
        /// Returns the intermediate values of the calibrated reading for inspection.
        /// </summary>
        DetectorCalcs CalibratedPowerMonitorDebug(double Freq);
    }

    /// <summary>
    /// Intermediate values that are not required but can be used for debugging
    /// and analysis purpose. No one uses them to date.
    /// </summary>
    public struct DetectorCalcs
    {
        /// <summary>
        /// PMeasured is the raw reading. PInterp1 and PInterp2 are the calibration powers at Freq1
        /// and Freq2. Slope and Intercept define the correction line, and PActual is the corrected
        /// result.
        /// </summary>
        public double PMeasured;
        public double PInterp1;
        public double PInterp2;
        public double Freq1;
        public double Freq2;
        public double Slope;
        public double Intercept;
        public double PActual;
    }

    public interface ISonicHWDebug
    {
        /// <summary>
        /// Turns RF output mute on or off; returns true on success.
        /// </summary>
        bool SetRF_Mute(bool enable);

        /// <summary>
        /// Read the value stored in nios2 memory location
        /// </summary>
        /// <param name="AddressOffset">Where to read.</param>
        /// <param name="NumBytes">number of bytes from the offset.</param>
        /// <param name="returnValue">data returned</param>
        /// <returns>if data is valid... 
        /// DEPRECATED RETURN VALUE</returns>
        bool ReadMemoryLocation(UInt32 AddressOffset, UInt32 NumBytes, ref UInt32 returnValue);

        /// <summary>
        /// This is a special form of operation where an application can set the
        /// register value in Nios2 memory. However this is a bit dengerous operation
        /// as there is no overrange check... so the caller need to be careful.
        /// </summary>
        /// <param name="AddressOffset">the 32 bit address to write to.</param>
        /// <param name="value">the value to be written.</param>
        /// <param name="NumBytes">Number of bytes to write.</param>
        /// <returns>if successful</returns>
        bool WriteMemoryLocation(UInt32 AddressOffset, UInt32 value, UInt32 NumBytes);

        /// <summary>
        /// This call is used to write the Debug registers.
        /// </summary>
        /// <param name="regLocation">The enum parameter value</param>
        /// <param name="Data">the data to be written</param>
        /// <param name="NumberOfBytes">Number of bytes to write</param>
        /// <returns>True if successful. False if register does not exist or the data size is the wrong
        /// size for the location</returns>
        bool WriteRegisterData(QueriableDataEnum regLocation, ref byte[] Data, ref int NumberOfBytes);

        /// <summary>
        /// This writes a block of Data to the Mainboard's EEPROM
        /// </summary>
        /// <param name="Address"> the destination EEPROM Address</param>
        /// <param name="Data"> The Block of Data to write.--See EEPROM Memory Map</param>
        /// <returns>True if the data is successfully written. False if the send fails</returns>
        bool WriteToMB_EEPROM(UInt32 Address, byte[] Data);

        /// <summary>
        /// Reads generic EEPROM values from the Mainboard.
        /// </summary>
        /// <param name="Address">The Eeprom Address to read</param>
        /// <param name="Data">The Data already read from the EEPROM</param>
        /// <param name="BytesToBeRead">Number of bytes to read</param>
        void ReadFromMB_EEPROM(UInt32 Address, ref byte[] Data, int BytesToBeRead);

        /// <summary>
        /// Erase the entire EEPROM
        /// </summary>
        void EraseMB_EEPROM();

        /// <summary>
        /// Use this method to send PLL overrideds for debugging purpose to the Instrument.
        /// This is useful only for single reference source operation.
        /// </summary>
        /// <param name="PllRegs">PLL R, N, and P Count Override values</param>
        /// <param name="pllID">PLL ID for the override. Source, LO, or internal</param>
        /// <returns>true if successful</returns>
        bool PutPllOverrides(ref structPLLRegisters PllRegs, PLL_IDs pllID);

        /// <summary>
        /// Use this method to get PLL overrideds from the Instrument.
        /// </summary>
        /// <param name="PllRegs">PLL R, N, and P Count Override values</param>
        /// <param name="pllID">PLL ID for the override. Source, LO, or internal</param>
        /// <returns>true if successful</returns>
        /// <remarks>Null method</remarks>
        bool GetPllOverrides(ref structPLLRegisters PllRegs, PLL_IDs pllID);
    }
}
