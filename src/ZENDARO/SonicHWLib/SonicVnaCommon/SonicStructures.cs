using System.Runtime.InteropServices;
using System;
using System.Linq;

namespace SonicHWLib.SonicVnaCommon
{
    #region HW structure Conversion
        /// <summary>
        /// Pack=4 fixes the unmanaged layout of this structure, so the field order and types must
        /// match the driver exactly.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=4)]    
        public struct EEPROM
        {
            public uint Address;                

            public uint Data;                   

            public uint NumberOfBytes; 

            public ushort Dummy;           
        }


        
        /// <summary>
        /// The ByValArray sizes fix the byte layout stored in the EEPROM; changing any SizeConst
        /// shifts every later field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct ConfigInfo
        {
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 18)]
            public char[] ModelNumber;

            public uint ExternalSerialNumber;

            public uint InternalSerialNumber;

            public uint NumberOfPowerOns;

            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 4)]
            public char[] BoardID;
            
            public uint HoursOfOperation;
            
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] OptionsInstalled;

            public uint OptionBoardSerialNumber;

            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 4)]
            public char[] OptionBoardID;

            public UInt32 KeypadBoardID;

            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 3)]
            public char[] KeypadMControllerVersion;

            /// <summary>
            /// Unlike its neighbours, this string has no ByValArray size, so it marshals as a
            /// pointer rather than inline characters.
            /// </summary>
            public string KeypadBoardIDStr;
            [MarshalAsAttribute(UnmanagedType.ByValArray, SizeConst = 3)]
            public char[] CPLVersion;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FrequencyRange_HW
        {
            public double StartFrequency;
            public double StopFrequency;
        }

        /// <summary>
        /// Port and CalValidFlag are kept together with the frequency range, so one stamp describes
        /// one port's cal.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct PowerCalStamp_HW
        {
            // The <see cref="Date"/> on which the power cal was performed
            public DateTime Date;

            // The frequency range over which the power cal was performed
            public FrequencyRange_HW FreqRange;

            // The temperature at which the power cal was performed
            public Int32 Temperature;

            // The port number corresponding to the power cal
            public Int32 Port;

            /// <summary>
            /// The reserved fields keep the layout fixed; they must stay in place even though no
            /// value is read from them.
            /// </summary>
            public Int32 Reserved1;
            public Int16 Reserved2;

            // indicates that the power cal data is valid
            public bool CalValidFlag;

            // Serial number of connected sensor
            public byte SensorID;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct HardwareConfig
        {
            // Minimum Frequency a HW module can sweep
            public double   MinFreq;

            // Maximum Frequency a HW module can sweep
            public double   MaxFreq;
        }

        /// <summary>
        /// Byte-sized flags hold 0 or 1, so they match the native layout rather than using bool.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SweepConfigStruct_base
        {
            public double StartFrequency;

            public double StopFrequency;

            public double FrequencyStep;

            public UInt32 NumberOfPoints;

            public UInt32 SamplesPerPoint;

            /// <summary>
            /// If true sweep will trigger a A N sweep to golden values and remain there until
            /// reasserted to a 1
            /// </summary>
            public byte SingleSweep;

            /// <summary>
            /// If true this will create a de-spur struct file, which will cause the firmware
            /// to dither the data, i.e. remove the spurs due to the math we use in NIOS
            /// </summary>
            public byte DitherEnable;

            public byte HiResolutionEnable;

            /// <summary>
            /// if 0 re-uses cal from last sweep. We know this works for the first cal, but may be good within a band.
            /// If writing IF values to the analyzer, this must be 0 or the values will be overwritten..
            /// </summary>
            public byte DoIfCal;

            public byte IncdIFGainOverride;

            /// <summary>
            /// Indicates whether or not to use the factory frequencies on sweep. if 0, then
            /// normal freq swept. A 1 indicates swept with factory frequencies. Usually only 
            /// used in factory cal routines to calculate the cal constants and save them.
            /// </summary>
            public byte SweepFactoryFrequencies;

            public UInt16 DitherTableSize;
        }

        /// <summary>
        /// SweepConfigStruct wraps the base config as its first field, so the base's bytes come
        /// first in the native image.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SweepConfigStruct
        {
            /// <summary>
            /// Base class of structure.
            /// </summary>		
            public SweepConfigStruct_base baseConfig;

            /// <summary>
            /// Defines the transmission level when a transmission measurement is made.  Usually
            /// will be Hi Mid or Low
            /// </summary>
            public UInt32 TransGainSetting;

            /// <summary>
            /// Not used. 
            /// </summary>
            public UInt16 SweepType;

            public UInt16 reserved1;
        
            public UInt16   FlatnessAtten;

            public UInt16   ExtraAtten;

            public UInt16   SweepCount;

            public UInt16   reserved2;

        }

        /// <summary>
        /// The frequency limits are UInt64 values, here whole numbers, while the sweep config uses
        /// double.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct InstrumentDefaultsStruct
        {
            public UInt64   LowerFrequencyLimit;

            public UInt64   UpperFrequencyLimit;

            public UInt64   DefaultStartFrequency;

            public UInt64   DefaultStopFrequency;

            public UInt32   MaxPoints;

            public UInt32 DummyField1;

            public UInt32 DummyField2;

            public UInt32 DummyField3;

        }

        /// <summary>
        /// NumBands times NumPoints bounds the size of the factory cal table.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FactoryCalStruct
        {
            public UInt32   NumBands;
            public UInt32   NumArrayColumns;
            public UInt32   NumPoints;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct InstrumentConfiguration
        {

            public SweepConfigStruct        SweepConfig;
            public FactoryCalStruct         FactoryConfig;
            public InstrumentDefaultsStruct MaxMinSettings;
        };

        /// <summary>
        /// bool here marshals as a 4-byte Win32 BOOL under default marshalling, not as 1 byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MEAS_CONFIG
        {
            /// <summary>
            /// RF collector state during hold mode.
            /// </summary>
            public UInt32 RFInHold;			

            /// <summary>
            /// Indicates if a power meter measurement is to be performed.
            /// </summary>
            public bool IncludePMReading;			

            /// <summary>
            /// Power meter source power level
            /// </summary>
            public UInt32 SourcePower;		

            public VnaMeasurementMode  MeasurementMode;
        };

        /// <summary>
        /// Each record carries its PointNumber, so the order of points is recovered from the data
        /// rather than from arrival order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct VNAMeasurementData_base
        {
            /// <summary>
            /// Point number for this measurement
            /// </summary>
            public UInt16 PointNumber;

            /// <summary>
            /// Indicates whether the PLLs failed
            /// </summary>
            public UInt16 LockFail;

            /// <summary>
            /// State of the RF Gain
            /// </summary>
            public UInt16 RFGainBitmap;

            public UInt16 IFGainValue;

            /// <summary>
            /// Incident channel real part
            /// </summary>
            public Int32 IncdReal;
            public Int32 IncdImag;
            public Int32 ReflReal;
            public Int32 ReflImag;
            /// <summary>
            /// If we are do a A through B or B through A measurement
            /// </summary>
            public UInt16 MeasurementDirection;
            /// <summary>
            /// Reserved pads the structure to a 4-byte boundary after MeasurementDirection.
            /// </summary>
            public UInt16 Reserved;
        };

        [StructLayout(LayoutKind.Sequential)]
        public struct VNAMeasurementData
        {
            /// <summary>
            /// The base comes first so the native bytes can be read in either layout.
            /// </summary>
            public VNAMeasurementData_base MeasBase;

            /// <summary>
            /// Measurement quality flags
            /// </summary>
            public UInt16 Meas_Good;

            /// <summary>
            /// State of the transmission amp and a couple of cals
            /// </summary>
            public UInt16 GainSetting;

            /// <summary>
            /// Transmission real part
            /// </summary>
            public Int32 TransReal;

            public Int32 TransImag;

            public UInt32 InvertPhase;

            /// <summary>
            /// Frequency of measurement
            /// </summary>
            public UInt64 Frequency;  
        };

        // Sonic Instaboot version
        [StructLayout(LayoutKind.Sequential)]
        public struct VNAMeasurementData_KH
        {
            /// <summary>
            /// Point number for this measurement
            /// </summary>
            public UInt16 PointNumber;

            /// <summary>
            /// Indicates whether the PLLs failed
            /// </summary>
            public UInt16 LockFail;

            /// <summary>
            /// Incident channel real part
            /// </summary>
            public Int32 IncdReal;
            public Int32 IncdImag;
            // for 2 port
            public Int32 ReflReal;
            public Int32 ReflImag;
            /// <summary>
            /// Transmission real part
            /// </summary>
            public Int32 TransReal;
            public Int32 TransImag;
            public UInt16 IFGainValue;
            /// <summary>
            /// If we are do a A through B or B through A measurement
            /// </summary>
            public UInt16 MeasurementDirection;
             /// <summary>
            /// State of the transmission amp and a couple of cals
            /// </summary>
            public UInt16 GainSetting;
            /// <summary>
            /// Only this layout carries a Checksum field, so record integrity can be checked on
            /// this record type alone.
            /// </summary>
            public UInt16 Checksum;
            public UInt32 InvertPhase;
            /// <summary>
            /// Frequency of measurement
            /// </summary>
            public UInt64 Frequency;    
        };

        /// <summary>
        /// The char fields are 1-byte ANSI characters under Sequential default marshalling; the
        /// string is not in the native data and is filled in afterwards.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct KeypadVersionID
        {
            public char HWID;
            public char HWRev;
            public char vMajor;
            public char vMinor;
            public char revision;
            public string BoardIDStr; // populate after initial connection
        }

        public enum ReferenceSelectEnum
        {
            Internal,
            External
        }
        
        /// <summary>
        /// Pack=8 differs from the other structures; every field is Int32, and each flag holds a
        /// nonzero value for true.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8)]
        public struct PowerMonitorStruct
        {
            public Int32 ExtSupplyPresent;
            public Int32 ExtSupplyFault;
            public Int32 Batt1Charging;
            public Int32 Batt1Fault;
            public Int32 Batt2Charging;
            public Int32 Batt2Fault;
            public Int32 Batt1Installed;
            public Int32 Batt2Installed;
            public Int32 PercentChargeRemaining1;
            public Int32 PercentChargeRemaining2;
        }

        public enum PowerDownEnum
        {
            ResetSystem,
            PowerDownSystem
        };


        public enum QueriableDataEnum
        {
            FrequencyStruct,
            ParameterStruct,      
            IFCalData,            
            VCOCalData,           
            LockDetectData,       
            FrequencyList,        
            FactoryCalBandswitchPoints,
            FactoryFrequencyList, 
            InstrumentConfiguration,
            FactoryIFCalData,     
            FactoryIFGainRatioData,
            ProductData,
            TestPadData,
            TestPadLockDetectData,
            // The names the hams give these lists and tables.
            Frequency_List = FrequencyList,
            HWSweepFrequencyList = FrequencyList,
            FactoryCalFrequencyList = FactoryFrequencyList,
            BandSwitchFrequencyList = FactoryCalBandswitchPoints,
            IFGainCalData = IFCalData,
            FactoryIFGainCalData = FactoryIFCalData,
            IFGainRatioVals = FactoryIFGainRatioData,
            // The names the control panel gives them.
            eFreqList = FrequencyList,
            FREQ_LIST = FrequencyList,
            eFactoryFreqList = FactoryFrequencyList,
            QUERY_ID_FACTORY_FREQUENCY_LIST = FactoryFrequencyList,
            eBandswitch = FactoryCalBandswitchPoints,
            eInstrumentConfig = InstrumentConfiguration,
            eFactoryCalTable = IFCalData,
            IF_CAL_DATA = IFCalData,
            eFactoryCalTableTwoByte = FactoryIFCalData,
            FACTORY_IF_CAL_DATA = FactoryIFCalData,
            eLockTable = LockDetectData
        }

        public enum CalibrationDataTypes
        {
            FactoryIFGainData,
            VCOCalData,
            LevelCalData
        }


        #endregion HW structure conversion
}

namespace SonicHWLib
{
        /// <summary>
        /// The values are sparse, 0 and 3, so they must match the board ID the hardware reports
        /// exactly.
        /// </summary>
        public enum MainboardIdentities
        {
            S331L__71019 = 0,
            S331L__75650 = 3,
        }

        public enum KeyCombination
        {
            None,
            EscOn,
            SysOn,
            HeadlessMode
        }

        public enum IoConfiguration
        {
            UsbConfigured,
            GpmcConfigured,
            DataTransferOff
        }


        [StructLayout(LayoutKind.Sequential)]
        public struct SmartBatteryInfoStruct
        {
            public Int32 Installed;

            public Int32 Temperature;
            
            public Int32 Voltage;
            
            public Int32 Current;

            public Int32 RelativeCharge;
            
            public Int32 AbsoluteCharge;

            public Int32 TimeToEmpty;

            public Int32 CycleCount;
            
            public Int32 MaxErrors;

            public Int32 RemainingCapacity;

            public Int32 FullChargeCapacity;

            public Int32 DesignCapacity;

            public Int32 BatteryStatus;
            public Int32 BatteryCal;
            public Int32 BatterySerialNumber;
            public Int32 BatteryMfgDate;
        }

        /// <summary>
        /// Numbering starts at 1, so 0 means no PLL; self-test results report failures by these
        /// values.
        /// </summary>
        public enum PLL_IDs
        {
            REF_Pll = 1,
            RF_Pll, //2
            LO_Pll, //3
            OS_Pll,  //4
            PLL_2 = LO_Pll
        }

        public enum OS_ShutdownExtent
        {
            FullShutdown,
            Suspend,
            Restart,
            CancelOperation,
            AllVnaDetectorsOff,
            Shutdown_OS = FullShutdown,
            Standby = Suspend,
            Restart_OS = Restart,
            ResetPowerButton = CancelOperation,
            SoftShutdown = FullShutdown,
            PreserveContextAndSuspend = Suspend,
            Reset = Restart,
            msdFullReboot = Restart
        }

        public enum PowerMonPauseResume
        {
            Pause,
            Resume,
            Pause_PM = Pause,
            Resume_PM = Resume,
            PauseMode = Pause,
            ResumeMode = Resume,
            PauseMonitor = Pause,
            ResumeMonitor = Resume,
            ePause = Pause,
            eResume = Resume
        }

        public enum RfPowerLevelEnum
        {
            RfOff,
            LowPower,
            HighPower,
            RF_PWR_OFF = RfOff,
            RF_PWR_LOW = LowPower,
            RF_PWR_HIGH = HighPower
        }

        public enum TemperatureMonitorLocation
        {
            MainBoard,
            ModuleBoard,
            OMAP_SOM,
            OMAP = OMAP_SOM,
            OptionBoard = ModuleBoard,
            HW_DIODE_ADC = 5,
            Chamber,
            PowerAmp
        };
}
