/*
 * Declares the host-side command set for a NIOS-controlled VNA. It covers connection, sweep setup
 * and start/stop, measurement and self-test data, EEPROM-held calibration, FPGA images and board
 * controls. Most calls report success as a bool and return data through ref parameters, usually a
 * buffer paired with a byte count. Busy, Status and WaitOnNiosBusy let a caller poll the
 * controller between commands.
 */
using System;
using System.Collections.Generic;
using SonicHWLib.SonicVnaCommon;
using SonicHWLib.Sonic_RFVna;

namespace SonicHWLib.Sonic_uWaveVnaNios
{
    public interface INiosHWControl
    {
        /// <summary>
        /// HardwareConfig carries MinFreq and MaxFreq as doubles, whereas WriteModelConfig takes a
        /// bare UInt32 code.
        /// </summary>
        bool SetModelConfig(HardwareConfig hardwareConfig);
        bool ConnectToKittyHawk();
        void CloseConnection();
        bool WriteMeasurementType(byte MeasurementType);
        void ProgramFpga(string qualifiedPath);
        bool WriteGainRangingType(byte GainType);
        bool WriteSelfTestSweep(byte SelfTestSweep);
        bool WriteCalModeType( byte CalMode );
        bool WriteExtraAtten(UInt16 atten);
        bool WriteDoIFCal( byte DoIFCal );
        bool WriteFRefDACValueToEeprom(UInt16 DacVal);
        bool ReadFRefDACCalValue(ref UInt16 value);

        /// <summary>
        /// ReadConfiguration fills a whole SweepConfiguration in one call. WriteConfiguration
        /// instead takes the settings as separate arguments, with 64-bit frequencies and step, a
        /// bool for single sweep and raw bytes for dithering and resolution.
        /// </summary>
        bool ReadConfiguration(ref SweepConfiguration sweepConfiguration);
        bool WriteConfiguration( UInt64 StartFrequency,
                                 UInt64 StopFrequency,
                                 UInt64 FrequencyStep,
                                 UInt32 NumberOfPoints,
                                 UInt32 SamplesPerPoint,
                                 bool   SingleSweep,
                                 byte   bytDithering,
                                 byte   bytHiResolution  );

        bool WriteOutputAttenuation(uint AttenValA);
        bool WriteOutputLevel(uint Level);
        bool ReadOutputPowerLevel(ref uint Level);
        bool WriteModelConfig(UInt32 modelConfig);
        bool WriteApproxIFGainValues(ifGainRatioData gainData);
        bool ReadApproxIFGain(ref ifGainRatioData gainData);
        bool ReadIFGainValid();
        bool IsIFReceiverGainCalValid();
        double ReadTemperature();
        ConfigInfo_KH ReadConfigInfo();
        bool WriteConfigInfo(ConfigInfo_KH ConfigurationData);
        bool WriteExternalTriggerConfig(uint ExtTrigState);
        int GetEndOfSweepStatus();
        bool WriteTransIFGain(uint GainVal);
        bool WriteIncdReflIFGain(uint GainVal);
        bool WriteTransRFAmpOff(uint OnOff);         
        bool GetVersionNumbers(ref int USBVersion, ref int RainbowVersion);
        bool GetFactoryVersionNumbersRev2(ref int core, ref int nios);
        short GetFactoryCalResults(int CalIndex);
        /// <summary>
        /// The read takes its count by value, while the write passes both the buffer and the count
        /// by ref, which lets the implementation report a count back.
        /// </summary>
        bool ReadUSBData(UInt16 Address, ref Byte[] Data, int  NumberOfBytes);
        bool WriteUSBData(UInt16 Address, ref Byte[] Data, ref int NumberOfBytes);
        bool StartSweep();
        bool StartListSweep();
        bool StartSynchronousSweep();
        bool StopSweep();
        bool SynchronousMeasureAndHold();
        bool SetSingleFrequency();
        bool RefreshDebugData();
        bool GetSingleReading();
        bool ProgramFRPLL();
        bool ProgramDebugValues();
        bool ProgramOutputValues();
        bool UpdateVoltageMonitorValues();
        bool SaveFrefDACValToEeprom();
        bool SaveIfGainCalDataToEeprom();
        bool ResetUSBFifos();
        bool PrepareForFreqListSend();
        bool PrepareForFlatPowerCalDataSend();
        bool GetIfCalData(int factIfDacpotData, int numFactoryCalPoints);
        bool GetFactoryIfCalData(ref byte[] dataBuffer, int numberOfBytes);
        bool GetFactoryIfGainRatioData(ref ifGainRatioData gainRatioDataOut);
        /// <summary>
        /// The list is picked by QueriableDataEnum value. Aliases such as FREQ_LIST, eFreqList and
        /// HWSweepFrequencyList all equal FrequencyList, so they request the same list.
        /// </summary>
        bool GetFrequencyList(QueriableDataEnum SpecifiedList, ref byte[] DataBuffer, ref int NumberOfBytes);
        bool ConfigureIfGainRangingCal();
        bool Busy();
        int Status();
        bool BulkTransferInProgress();
        bool ResetKittyhawkUSB(byte ResetType);
        bool DownloadUSBFirmware();        
        /// <summary>
        /// There are two overloads: one fills a managed byte array, the other writes through an
        /// IntPtr. Both pass NumberOfBytes by ref.
        /// </summary>
        bool GetMeasurementData(ref byte[] Data, ref int NumberOfBytes);
        bool GetMeasurementData(ref IntPtr Data, ref int NumberOfBytes);
        bool StartSelfTest();
        bool GetSelfTestData(ref byte[] Data, ref int NumberOfBytes);
        bool GetSelfTestFreqData(ref int FailedPll, ref int FailedFreq, ref int Direction, ref int Result);
        bool GetGlobalSelfTestResult(ref byte Result);
        bool WriteSettingData(ref byte[] Data, ref int NumberOfBytes);
        bool RegisterRAMTest();
        bool SetCalMode(byte CalMode);
        bool SaveHoursOfOperation(UInt32 hours);        
        uint GetNumPointsInSweep();
        bool GetVoltageMonitorReadings(ref Int16[] readings);
        bool SetRfStateDuringHoldMode(byte rfState);
        /// <summary>
        /// FifoRead equals ClearN2HFifo (1) and FifoWrite equals ClearH2NFifo (0), so each alias
        /// selects exactly the same clear as its base name.
        /// </summary>
        bool ResetFifo(FifoOperation fifoOperation);
        bool HoldSweep();
        int NiosLastReceivedISR();
        bool ReadMacAddress();
        bool WriteMacAddress();
        int GetLastNiosError();
        int BusyValue();
        bool Port1IsOnLeft { get; set; }

        //---------------------------------------------------------------
        // Dead Beef Test
        
        bool StartDeadBeefTest();
        bool StopDeadBeefTest();
        /// <summary>
        /// Data is an IntPtr passed by value, so the caller owns the buffer; only the byte count
        /// travels back by ref.
        /// </summary>
        bool GetDeadBeefTestData(IntPtr Data, ref Int32 NumberOfBytes);
        /// <summary>
        /// This property is write-only, so the current setting cannot be read back through this
        /// interface.
        /// </summary>
        bool BatteryChargingEnabled {  set; }

        //---------------------------------------------------------------
        // Power Cal

        bool SavePowerCalToEEPROM(PowerCalStamp_HW TimeStamp, List<UInt16> CalValues, byte PortNum);

        /// <summary>
        /// This read returns void and reports success through the ref Status flag; the values come
        /// back in the ref list.
        /// </summary>
        void ReadPowerCalFromEEPROM(ref bool Status, ref List<UInt16> Values, byte PortNum);

        bool ReadPowerCalStamp(byte portNumber, ref PowerCalStamp_HW TimeStamp);

        bool ExternalReferenceSelect(ReferenceSelectEnum referenceSelect);

        bool IsExternalReferenceConnected();

        /// <summary>
        /// This overload also returns the lock status through a ref int, alongside the connection
        /// result.
        /// </summary>
        bool IsExternalReferenceConnected(ref int lockStatus);

        bool SetFrefDAC(UInt16 dacValue);

        bool SetLcdPwm(UInt16 pwmValue);

        bool GetLcdPwm(ref UInt16 pwmValue);

        bool FanFaultStatus();

        //----------------------------------------------------------------
        bool IsrBusy();
        int  IsrBusyValue();

        bool SendDataCorruptMessage();
        /// <summary>
        /// This call returns void, so a failed send gives no result here.
        /// </summary>
        void SendFactoryFrequencyListToNios(double[] factoryFreqList);

        //------------------------------------------------------------------
        // Firmware Update Methods

        bool TriggerFpgaFactoryReconfiguration();            
        bool GetBoardID(ref int BoardID);
        string GetMainboardIdString();
        /// <summary>
        /// NumBytes is passed separately from the array, so the two are not tied together by the
        /// signature.
        /// </summary>
        void UpdateUserFpgaImage(byte[] data, int NumBytes);
        bool TriggerFpgaUserReconfiguration();            
        bool TriggerEraseFpgaUserImage();
        int FpgaImageType();

        //-------------------------------------
        //Power Cal

        void UpdatePowerCalValidFlag(bool PowerCalValid);            
        void ReinitializePowerCalInFpga();            

        //-----------------------------------------
	    void SetFastMode();
	    bool ReadSweepCount(ref UInt16 sweepCount);
	    bool WriteSweepCount(UInt16 sweepCount);
        /// <summary>
        /// The caller supplies the number of calibration values to erase, as well as the port.
        /// </summary>
        bool ErasePowerCalFromEEPROM(int numCalValues, byte PortNum);

		//---------------------------------------------
		// Spur Dodge Methods - NIOS Specific
		        
		bool SpurAvoidanceEnabled  {  set; }
        /// <summary>
        /// The read fills the caller's spurDodogeCorrectionData by ref, and the write takes the
        /// same type by value.
        /// </summary>
        bool ReadSpurDodgeCorrectionDataFromEeprom(ref spurDodogeCorrectionData correctionData);
        bool WriteSpurDodgeCorrectionDataToEeprom(spurDodogeCorrectionData correctionData);

		//-------------------------------------------------
		// Headless Mode (NIOS Specific)        
        bool IsHeadlessMode();

		//----------------------------------
		// ExternalTrigger (NIOS Specific)        
		bool ExternalTriggerEnabled {get; set;}
		
		//-----------------------------------------
		// VVM Measurments

		bool GetVvmMeasurementData(ref IntPtr Data, ref int NumberOfBytes);

        /// <summary>
        /// Mode aliases share values: VVM, Vvm and VVM_INT all pass 3, and Vna, Normal and
        /// NETWORK_ANALYZER all pass 0.
        /// </summary>
        bool SetVnaMeasurementMode(VnaMeasurementMode mode);

        //-----------------------------------------
        //Dynamic Threshold Commands

        bool GetSensitiveThreshold(ref UInt32 thresholdValue);
        bool SetSensitiveThreshold(UInt32 thresholdValue);
        bool GetNormalThreshold(ref UInt32 thresholdValue);
        bool SetNormalThreshold(UInt32 thresholdValue);

        /// <summary>
        /// The RF and LO VCO calibration data come back as two separate byte arrays, both passed by
        /// ref.
        /// </summary>
        bool ReadVCOCalData(ref byte[] RFVCOCalData,ref byte[] LOVCOCalData);
        /// <summary>
        /// The timeout is a long in milliseconds, and the method returns void, so a timeout is not
        /// reported here.
        /// </summary>
        void WaitOnNiosBusy(long timeoutValue_ms);

		//------------------------------------------
		// FW Model Type
		
		bool IsRev2HW();
		
		/// <summary>
		/// Takes a board ID string, such as the one GetMainboardIdString returns.
		/// </summary>
		bool IsFpgaUpdateAllowed(string boardIdString);
    }
}
