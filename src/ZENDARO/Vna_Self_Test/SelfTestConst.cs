/*
 * Collects the enums, limits and structs shared by the self test code. SelfTestInfoHw mirrors the
 * 32-byte record that the FPGA self test returns and KH_SelfTests decodes. SelfTestItem is the
 * text row each test produces, and these rows are gathered into SelfTestResultStruct.
 * SelfTestResultStruct_Raw holds numeric results with unit, bound and ID codes.
 */
using System;
using System.Runtime.InteropServices;

namespace Vna_Self_Test
{
    public class SelfTestConst
    {
        /// <summary>
        /// Same count as the SizeConst on SelfTestResultStruct.SelfTestResults.
        /// </summary>
        public const Int32 MAX_NUM_SELFTEST_RESULTS = 100;

        public enum ToleranceBoundsEnum : byte
        {
            N_A = 0,
            PlusMinus = 1,
            GreaterThan = 2,
            GreaterThanAndEqual = 3,
            LessThan = 4,
            LessThanAndEqual = 5,
            Equals = 6
        };

        public enum ValueUnitsEnum : byte
        {
            mVolts = 0,
            Volts = 1,
            Degrees = 2,
            mDegrees = 3,
            None = 4
        };

        /// <summary>
        /// Test rows store the name of one of these values as TestType, not its number.
        /// </summary>
        public enum TestTypeEnum : byte
        {
            PowerSupply = 0x01,
            VCOCal = 0x02,
            FactoryFrequencySweep = 0x03,
            RandomFrequencySweep = 0x04,
            EEPROM = 0x05,
            HWCalCheck = 0x06,
            Temperature = 0x07,
            USB = 0x08,
            RTC = 0x09,
            Display = 0x0a,
            Battery = 0x0b,
            PowerLevels = 0x0c,
            KeypadController = 0x0d,
            BoardId = 0x0e,
            None = 0x0f
        };

        /// <summary>
        /// Passed and Failed match the bytes RunKh3SelfTest writes to byteDataOut[0]; row Result
        /// strings come from these names.
        /// </summary>
        public enum TestResultEnum : byte
        {
            Failed = 0x00,
            Passed = 0xff,
            NotImplemented = 0x01
        };

        /// <summary>
        /// Temperature_Sensor's name is used as the TestName of the temperature row.
        /// </summary>
        public enum TestIDEnum : byte
        {
            p3v3D = 0x00,	   // at VNA board
            p5v0D = 0x01,	   // at VNA board      
            p4v0A = 0x02,	   // at VNA board      
            p5v6A = 0x03,	   // at VNA board      
            VSys = 0x04,	   // at VNA board
            VBatt1 = 0x05,	   // at VNA board
            VBatt2 = 0x06,	   // at VNA board
            Band1 = 0x07,
            Band2 = 0x08,
            Band3 = 0x09,
            Band4 = 0x0A,
            Band5 = 0x0B,
            Band6 = 0x0C,
            Band7 = 0x0D,
            Band8 = 0x0E,
            Band9 = 0x0F,
            Band10 = 0x10,
            Band11 = 0x11,
            Band12 = 0x12,
            VCO_Cal = 0x13,
            USB_Test = 0x14,
            EEPROM_Test = 0x15,
            Display_Test = 0x16,
            RealTimeClock_Test = 0x17,
            Battery_Test = 0x18,
            Temperature_Sensor = 0x19,
            KeypadBoard_Test = 0x1A,
            ModuleBoard_ID_Test = 0x1B,
            ModuleBoard_Temperature_Test = 0x1C,
            ModuleBoard_EEPROM_Test = 0x1D,
            OMAP_Temperature_Test = 0x1E,
        };

        /// <summary>
        /// Values are positions in the FPGA record array: 0-8 supply rails, 9 board ID, 10 EEPROM,
        /// 11 records in all, matching MaxSelfTestInFpga.
        /// </summary>
        public enum PowerSupplyTestEnum : byte
        {
            P3V3Vd = 0x00,
            P3V3Va = 0x01,
            P5Va = 0x02,
            P5V8A = 0x03,
            PVsys = 0x04,
            P1V8Vd = 0x05,
            N5Va = 0x06,
            P4Va = 0x07,
            P2V5A = 0x08,
            BoardId = 0x09,
            Eeprom = 0x0A
        };

        public enum SELF_TEST_TYPE
        {
            HARDWARE_ST = 0x0,            // Hardware self test
            APPLICATION_ST = 0x1,         // Peripheral, Software based ST
            EXTENDED_APPLICATION_ST = 0x2,// Extended self test.
            /// <summary>
            /// Has no explicit value, so it is 3.
            /// </summary>
            POST_ST						// Power on Self Test
        };

        public enum SELF_TEST_RESULT_FORMAT
        {
            STD_FORMAT = 0x0,       // Standard format
            CTRL_PNL_FORMAT = 0x1,  // Control panel format   
            SCPI_FORMAT = 0x2    // SCPI panel format
        };

        public enum SELF_TEST_LEVEL
        {
            SELFTEST_LEVEL_NORMAL = 0x0,
            SELFTEST_LEVEL_POST = 0x1,
            SELFTEST_LEVEL_EXTENDED = 0x2
        }



        
        /// <summary>
        /// Field order and widths match the decoding order in RunPowerSupplyAndEepromTest: eight
        /// 4-byte little-endian fields, 32 bytes per record, with the limits and _selftestVal2
        /// signed.
        /// </summary>
        public struct SelfTestInfoHw
        {
            public uint _hwType;
            public uint _testName;
            public int _maxLow;
            public int _maxHigh;
            public uint _selftestVal;    // 0-Fail 1-Pass
            public int _selftestVal2;    // Value Measured
            public uint _selftestVal3;
            public uint _selftestVal4;
        }
        
        /// <summary>
        /// Sequential layout keeps the fields in declared order when marshaled; the five codes are
        /// byte-sized enums.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SelfTestResultStruct_Raw
        {
            public float MeasuredValue;
            public float NominalValue;
            public float Tolerance;
            public ValueUnitsEnum ValueUnits;
            public ToleranceBoundsEnum ToleranceBounds;
            public TestResultEnum Result;
            public TestTypeEnum TestType;
            public TestIDEnum TestID;
            public byte BoardID;
            public UInt16 ErrorCode;
            public float SwpStartFreq;
            public float SwpStopFreq;
            public float FailedFreq;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SelfTestResultStruct
        {
            public String OverallResult;
            
            /// <summary>
            /// SizeConst matters only when marshaling; in managed code GetSelfTestResults assigns
            /// an array of whatever length the run produced.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public SelfTestItem[] SelfTestResults;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SelfTestItem
        {
            public string TestType;
            public string TestName;
            public string NominalValue;
            public string Tolerance;
            public string MeasuredValue;
            public string Result;
            public string ErrorCode;
        }

    } // End of Class
} // End of Namespace
