/*
 * Holds the shared self-test vocabulary: the test identifiers, result codes, tolerance kinds,
 * units and result structs. It also holds a factory and two interfaces for running tests and
 * reading results. SelfTestFactory stores VnaSelfTest.Instance in a static field and hands back
 * that cached object afterwards. Results come back as a formatted string, as an array of raw
 * numeric records, or as a SelfTestResultStruct whose item array is marshaled with a fixed length
 * of MAX_NUM_SELFTEST_RESULTS.
 */
using System;

namespace Vna_Self_Test
{
    public class SelfTestConst
    {
        /// <summary>
        /// Sets the SizeConst of SelfTestResultStruct.SelfTestResults, so changing it changes the
        /// marshaled size of that struct.
        /// </summary>
        public const int MAX_NUM_SELFTEST_RESULTS = 100;

        public enum TestIDEnum : byte
        {
            /// <summary>
            /// Members number upward from 0, so Band1 is 7 and Band12 is 18; inserting or
            /// reordering a member shifts every later byte value stored in TestID.
            /// </summary>
            p3v3D = 0,
            p5v0D,
            p4v0A,
            p5v6A,
            VSys,
            VBatt1,
            VBatt2,
            Band1,
            Band2,
            Band3,
            Band4,
            Band5,
            Band6,
            Band7,
            Band8,
            Band9,
            Band10,
            Band11,
            Band12,
            VCO_Cal,
            USB_Test,
            EEPROM_Test,
            Display_Test,
            RealTimeClock_Test,
            Battery_Test,
            Temperature_Sensor,
            KeypadBoard_Test,
            ModuleBoard_ID_Test,
            ModuleBoard_Temperature_Test,
            ModuleBoard_EEPROM_Test,
            OMAP_Temperature_Test
        }
        /// <summary>
        /// Failed gets 0 implicitly, NotImplemented 1 and Passed 255, so a zero-filled result reads
        /// as Failed.
        /// </summary>
        public enum TestResultEnum : byte { Failed, Passed = 255, NotImplemented = 1 }
        /// <summary>
        /// Enumeration of test types with C-code
        /// </summary>
        public enum TestTypeEnum : byte
        {
            /// <summary>
            /// Numbering starts at 1, so None is 15 and PowerMeterTest is 20, and a zero byte
            /// matches no member.
            /// </summary>
            PowerSupply = 0x01,
            VCOCal,
            FactoryFrequencySweep,
            RandomFrequencySweep,
            EEPROM,
            HWCalCheck,
            Temperature,
            USB,
            RTC,
            Display,
            Battery,
            PowerLevels,
            KeypadController,
            BoardId,
            None,
            RFOutputIncidentTest,
            IFOutputRefTest,
            IFOutputMeasTest,
            MeasurementADCTest,
            PowerMeterTest
        }

        /// <summary>
        /// N_A is 0, the value a default-initialized raw result carries in ToleranceBounds.
        /// </summary>
        public enum ToleranceBoundsEnum : byte
        {
            N_A,
            PlusMinus,
            GreaterThan,
            GreaterThanAndEqual,
            LessThan,
            LessThanAndEqual,
            Equals
        }



        public enum ValueUnitsEnum : byte
        {
            mVolts,
            Volts,
            Degrees,
            mDegrees,
            None
        }

        /// <summary>
        /// All eight fields are 4-byte integers, two of them signed (_maxLow, _maxHigh,
        /// _selftestVal2 are int-sized signed; the rest unsigned).
        /// </summary>
        public struct SelfTestInfoHw
        {
            public UInt32 _hwType;
            public UInt32 _testName;
            public int _maxLow;
            public int _maxHigh;
            public UInt32 _selftestVal;
            public Int32 _selftestVal2;
            public UInt32 _selftestVal3;
            public UInt32 _selftestVal4;
        }

        /// <summary>
        /// Format in which to format the self test results
        /// </summary>
        public enum SELF_TEST_RESULT_FORMAT
        {
            STD_FORMAT, /// <summary>A standard format used by the internal Self-Test implementation, scripting considers this SCPI legacy code</summary>
            CTRL_PNL_FORMAT, /// <summary>For use with the control panel GUI</summary>
            SCPI_FORMAT /// <summary>Meant as a remote programming interface, this formats the SelfTest results using the SCPI API</summary>
        }

        public enum SELF_TEST_TYPE
        {
            HARDWARE_ST,
            APPLICATION_ST,
            EXTENDED_APPLICATION_ST,
            POST_ST
        }
        /// <summary>
        /// Level At which to run the Self-Test 
        /// </summary>
        public enum SELF_TEST_LEVEL
        {
            SELFTEST_LEVEL_NORMAL,
            SELFTEST_LEVEL_POST,
            SELFTEST_LEVEL_EXTENDED
        }

        /// <summary>
        /// The ByValArray attribute only affects marshaling; in managed code SelfTestResults is
        /// null until assigned and its length is not checked against the constant.
        /// </summary>
        public struct SelfTestResultStruct
        {
            public string OverallResult;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = SelfTestConst.MAX_NUM_SELFTEST_RESULTS)]
            public SelfTestItem[] SelfTestResults;
        }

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

        /// <summary>
        /// Enum fields are one byte each because their enums derive from byte, so this record mixes
        /// 4-byte floats, single bytes and a 2-byte ErrorCode.
        /// </summary>
        public struct SelfTestResultStruct_Raw //used in realtime plot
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

        
            /// <summary>
            /// Values run from 0 (P3V3Vd) to 10 (Eeprom); BoardId here is 9, unrelated to
            /// TestTypeEnum.BoardId, which is 14.
            /// </summary>
            public enum PowerSupplyTestEnum : byte
            {
                // Using the same enumeration as the C code
                P3V3Vd,
                P3V3Va,
                P5Va,
                P5V8A,
                PVsys,
                P1V8Vd,
                N5Va,
                P4Va,
                P2V5A,
                BoardId,
                Eeprom
            }
    }

    public class SelfTestFactory
    {
        /// <summary>
        /// Cached result of VnaSelfTest.Instance, shared by all callers of GetVnaSelfTest; access
        /// is not synchronized.
        /// </summary>
        private static VnaSelfTest vnaST;


        public static VnaSelfTest GetVnaSelfTest()
        {
            // After the first non-null read the cached object is returned; while it stays null,
            // each call reads VnaSelfTest.Instance again.
            if (vnaST != null)
                return vnaST;

            vnaST = VnaSelfTest.Instance;


            return vnaST;
        }
    }


    public interface IVnaSelfTest
    {
        int RunSelfTest(SelfTestConst.SELF_TEST_LEVEL Level, ref Byte OverallResult);
        void GetSelfTestResults(ref string strSelfTestResults, SelfTestConst.SELF_TEST_RESULT_FORMAT format, Boolean Verbose);
        event EventHandler SelfTestResultsReady;
        /// <summary>
        /// The array is passed by ref so the implementation can replace it with one of a different
        /// length.
        /// </summary>
        Boolean GetSelfTestResults_Raw(ref SelfTestConst.SelfTestResultStruct_Raw[] RawResults);
        Boolean GetSelfTestResults(ref SelfTestConst.SelfTestResultStruct SelfTestResults);
    }

    public interface IVnaSelfTestHW
    {
        /// <summary>
        /// Result bytes are passed by ref so the implementation can allocate or resize the caller's
        /// array.
        /// </summary>
        Boolean RunVnaSelfTest(SelfTestConst.SELF_TEST_LEVEL enumSelfTestLevel, ref Byte[] byteDataOut);
        Boolean GetSelfTestResults(ref SelfTestConst.SelfTestResultStruct SelfTestResults);
    }
}
