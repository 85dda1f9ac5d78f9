using SonicHWLib;
using SonicVnaCommon = SonicHWLib.SonicVnaCommon;
using System;
using SonicHWLib.Sonic_RFVna;

namespace SonicControlPanelCE
{
    /// <summary>
    /// Common constants used throughout the application.
    /// </summary>
    class Constants
    {
        /// <summary>
        /// Trailing backslash lets subdirectory names be appended directly.
        /// </summary>
        public const string SystemDirectory = @"\YAFFS_PART1\";

        /// <summary>
        /// Gets S331L root directory.
        /// </summary>
        /// <value>The S331L root directory.</value>
        public static string S33LRootDirectory
        {
            // Creates the directory on first access, so callers can rely on it existing; a storage
            // failure throws from this getter.
            get
            {
                string dir1 = SystemDirectory + @"S331L\";
                if (!System.IO.Directory.Exists(dir1))
                {
                    System.IO.Directory.CreateDirectory(dir1);
                }
                return dir1;
            }
        }
        /// <summary>
        /// Gets S820E root directory.
        /// </summary>
        /// <value>The S820E root directory.</value>
        public static string S820ERootDirectory
        {
            // Same create-on-demand rule as S33LRootDirectory.
            get
            {
                string dir1 = SystemDirectory + @"S820E\";
                if (!System.IO.Directory.Exists(dir1))
                {
                    System.IO.Directory.CreateDirectory(dir1);
                }
                return dir1;
            }
        }

        /// <summary>
        /// Compared as a version string, so it stays in major.minor form.
        /// </summary>
        public const string Option401MinimumSWVersion = "1.16";
    }

    public class LED_ControlBytes
    {
        private string _SettingValue;
        private string _SettingName;

        public LED_ControlBytes(string strSettingName, string strSettingValue)
        {
            _SettingName = strSettingName;
            _SettingValue = strSettingValue;
        }
        /// <summary>
        /// LED Control string "Setting Name" Property
        /// Gets the Setting Name portion of the string
        /// </summary>
        public string SettingName
        {
            get { return _SettingName; }
        }
        /// <summary>
        /// LED Control string "Setting Value" Property
        /// Gets the Setting Value portion of the string
        /// </summary>
        public string SettingValue
        {
            get { return _SettingValue; }
        }
        public override string ToString()
        {
            // For example, name "Mode" and value "On" display as "Mode - On".
            return _SettingName + " - " + _SettingValue;
        }
    }

    public struct CMPLX
    {
        public float real;
        public float imag;
    };
    
    /// <summary>
    /// Calibration State enummeration
    /// </summary>
    public enum CalibrationState
    {
        /// <summary>
        /// Order covers open, short, load and through reads, then the same for port 2, ending with
        /// the 12-term step, so new members should not be inserted in the middle.
        /// </summary>
        NoCalibration,
        ReadOpenData,
        ReadShortData,
        ReadLoadData,
        ReadThroughData,
        CalibrateMeasurement,
        ReadOpenDataP2,
        ReadShortDataP2,
        ReadLoadDataP2,
        ReadThroughDataP2,
        CalibrateMeasurement12Term
    }

    /// <summary>
    /// Type of calibration enummeration
    /// </summary>
    public enum CalibrationTypeEnum
    {
        /// <summary>
        /// None is 0, so a default-initialised value means no calibration.
        /// </summary>
        None = 0,
        ThreeTermCal,
        ThreeTermCalWithRotation,
        FiveTermCal,
        FiveTermCalWithRotation,
        TwelveTermCal
    }


    /// <summary>
    /// Structure for DebugAttenStruct
    /// </summary> 
    public struct DebugAttenStruct                  //This struct is for debugging of Attenuator calibration. Read from HW
    {
        public ushort AttenA_Value;
        public ushort AttenB_Value;
        public ushort LfLvlDac;
    }
    /// <summary>
    /// Structure for gain threshold debug parameters
    /// </summary> 
    public struct DebugGainThresholdStruct
    {
        /// <summary>
        /// Raw fixed-point value as read from the device; convert before comparing with other
        /// units.
        /// </summary>
        public uint NormalThreshold;                  // 11.5 format
        public uint SensitiveThreshold;
    }



    /// <summary>
    /// PLL Data specific to Sonic
    /// This struct is for debugging parameters that are specific to SONIC, and hence they are altogether in new structure
    /// New structure is same in terms of how it is defined, but the approach has been taken to avoid conflictions because
    /// the offsets for some parameters is not trivial
    /// If the Fixed Element union value is 0xFFFFFE, it's R1825/'f' R1826/Integer counters
    /// If the uFixedElement/'f' VAlue is 0x800000, means R1 R2 values for FREF Programming info struct
    /// Based on the uFractElementStatus value, the frequency points are either multiplied by 1 (when 0)
    /// or divided by 10 when value is 0xFFFFFFFF
    /// </summary>
    public unsafe struct DebugParameterStructSonic
    {
        /// <summary>
        /// Field order and sizes set the byte layout, so reordering or resizing fields shifts every
        /// later offset.
        /// </summary>
        public fixed uint SRCProgrammingData[6];	// 24 bytes
        public fixed uint LOProgrammingData[6];		// 24 bytes
        public fixed uint FREFProgrammingData[6];	// 24 bytes
        public fixed uint VRProgrammingData[8];		// 32 bytes

        /// <summary>
        /// Six 2-byte fields, the last a filler, make 12 bytes, so the three UInt32 registers after
        /// them start on a 4-byte boundary.
        /// </summary>
        public UInt16 LO_Divider;
        public UInt16 FOSPresteerDAC;
        public UInt16 FREFPresteerDAC;
        public UInt16 IncdIFLevelDAC;
        public UInt16 ReflectIFLevelDAC;
        public UInt16 DummyField;
        public UInt32 VNA1ControlRegister;
        public UInt32 VNA2ControlRegister;
        public UInt32 OptionControlRegister;
    }


    /// <summary>
    /// Structure for DebugTimebaseCalStruct
    /// </summary> 
    public struct DebugTimebaseCalStruct
    {
        public byte RR;			// 45.15 MHz oscillator coarse range
        public byte GR;			// 45.15 MHz oscillator fine range
        public UInt16 NRW;		// 45.15 MHz oscillator fine numerator threshold
        public UInt32 NRF;		// nominal fixed final "pull_x2" value
        public UInt32 DRF;		// actual "pull_x2" final value
    }
    // Display Response Type for Magnitude and Phase display
    public enum DisplayResponseType
    { None = 0, Response_S11 = 1, Response_APhase, Response_S22, Response_S11S21, Response_S22S12, Response_RawFwd, Response_RawRev, Response_FwdRev, Response_A1_Raw, Response_B1_Raw, Response_B1_B2, Response_B2_B1 };
    /// <summary>
    /// Log Phase Data structure
    /// </summary>
    /// <remarks>
    /// </remarks>
    public struct LogPhaseData						// log mag/phase data format
    {				
        public double Frequency;
        public float LogData;
        public float PhaseData;
    };
    /// <summary>
    /// Frequency point display format
    /// </summary>
    /// <remarks>
    /// </remarks>
    public struct FreqPointStruct
    {
        /// <summary>
        /// Each point embeds a full DebugFrequencyStruct, so the 16001-entry array in DebugData is
        /// large.
        /// </summary>
        public double dFreq;
        // this is used only for debugging, and it isnt destroyed (in release mode)
        public DebugFrequencyStruct DFStruct;
    };


    /// <summary>
    /// Option_OSL_ComponentSelect enummeration
    /// </summary>
    public enum Option_OSL_ComponentSelect
    {
        OpenEnable = 0,
        LoadEnable,
        ShortEnable
    }

    /// <summary>
    /// SettableClearableDataEnum enummeration
    /// </summary>
    public enum SettableClearableDataEnum
    {
        FactoryIFCalData_ToHW = 0,
        DeleteFactoryIFCalData_FromHW,
        FactoryIFCalData_ToEEPROM,
        DeleteFactoryIFCalData_FromEEPROM
    }

    /// <summary>
    /// ProgrammingInfoStruct
    /// </summary>
    public unsafe struct ProgrammingInfo
    {
        /// <summary>
        /// Field order defines the byte layout, so fields must not be reordered or resized.
        /// </summary>
        public ulong Frequency;
        public UInt16 PointNumber;
        public UInt16 Direction;
        public UInt16 FOSPresteerDAC;
        public UInt16 FREFPresteerDAC;
        public fixed uint SRCProgrammingData[6];		// 24 bytes
        public fixed uint LOProgrammingData[6];			// 24 bytes
        public fixed uint FREFProgrammingData[6];		// 24 bytes
        public fixed uint VRProgrammingData[8];			// 32 bytes
        public UInt16 LODivider;
        /// <summary>
        /// Holds bits that control how the PLL data is shifted out.
        /// </summary>
        public UInt16 PLLProgramBitmap;		// extra data associated with PLLs INCL BITS TO SHIFT DATA OUT CORRECTLY
        public UInt16 IncdIFLevelDAC;
        public UInt16 ReflectIFLevelDAC;
        public Byte DitherEnable;
        public Byte DitherTableSize;
        public UInt16 FOS_DitherLow;
        public UInt16 FOS_DitherHigh;
        /// <summary>
        /// Filler keeps the following UInt32 register fields on a 4-byte boundary.
        /// </summary>
        public UInt16 DummyVal1;
        public UInt32 VNA1ControlRegisterSets;
        public UInt32 VNA1ControlRegisterClears;
        public UInt32 SysControlRegisterSets;
        public UInt32 SysControlRegisterClears;
    }



    /// <summary>
    /// VoltageMonitorStruct structure
    /// </summary>
    public struct VoltageMonitorStruct
    {
        public short p3V3VNA;	// 0
        public short p2V5R;		// 1
        public short p12VNA;	//2
        public short p22VNA;	// 3
        public short p5SW;	// 4
        public short p5VNA;	// 5
        public short P1VMon;	// 6
        public short P1IMon;	// 7
        public short VT1Mon;	// 8
        public short VT2Mon;	// 9
        public short BoardID;	//10
        public short VicVMon;	// 11
        public short VicIMon;	// 12
        public short IntBiasVMon;	// 13
        public short IntBiasIMon;	// 14
        public short P2VMon;
        public short P2IMon;
        public short Spare;
        public short m5VNA;
    }
    /// <summary>
    /// Five shorts make 10 bytes, the size GetVoltageMonitorReadings copies; adding a field
    /// requires updating SIZEOF_VoltageMonitorStructSonic.
    /// </summary>
    public struct VoltageMonitorStructSonic
    {
        public short p3V3VD;
        public short p3V3VA;
        public short p5VNA;
        public short BoardID;
        public short VMon_VTR;
    }
    /// <summary>
    /// Measurement Trace structure
    /// </summary>
    /// <remarks>
    /// Used to hold the traces to plot for each frequency
    /// </remarks>
    public struct TRACE_PER_POINT
    {
        public CMPLX a1;
        public CMPLX a2;
        public CMPLX b1;
        public CMPLX b2;
        public float pm;
        public float dc2;
        /// <summary>
        /// 0 means a low-to-high measurement and 1 means high-to-low.
        /// </summary>
        public ushort measurementDirection;	// 0 = L->H, 1 = H->L
        public ushort gainSettingBitmap;
    }
    /// <summary>
    /// hold the Dataobtained from the VNA
    /// </summary>
    /// <remarks>
    /// Contains both raw and log/phase data
    /// </remarks>
    public struct SweepData
    {
        public SonicVnaCommon.VNAMeasurementData[] RawData;
        public LogPhaseData[] LogMagNPhase;
    };

}
