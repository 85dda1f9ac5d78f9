/*
 * Describes the binary message exchanged with the DSP, along with the values used for channels,
 * LEDs and self-test. A PCMSG is a 48-byte PCMSG_HEADER followed by a payload of 2223 32-bit
 * words. Both types use sequential layout, so the marshaler copies their fields in declaration
 * order. The size constants must stay consistent with those layouts: 48 is the header size and
 * 8892 is 2223 * 4. ChannelEnum takes its numbers from CHANNEL_TYPE, and most other enums feed
 * header fields or the self-test structures.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Linq;

namespace ZENDARO.Core.Ham
{
    // This DLL provides the client of HAMLIB with the methods to load a HAM application, 
    // and send messages to and recieve messages from the HAM

/// <summary>
/// Constants declared for DSP
/// </summary>
    public class DspConst
    {
        #region Constants declared for the HAM'n'Go generation of DSPs

        /// <summary>
        /// Fixes the marshaled length of SelfTestResultStruct.SelfTestResults, so changing it
        /// changes the unmanaged size of that struct.
        /// </summary>
        public const Int32 MAX_NUM_SELFTEST_RESULTS = 100;

        public const Int32 TracePerPointNumByte = 44;       // one point only contains 11 32-bit numbers
        /// <summary>
        /// Must equal PCMSG_HEADER_SIZE and the marshaled size of PCMSG_HEADER.
        /// </summary>
        public const Int32 TraceHeadByteNumByte = 48;       // total 12 32-bit number defined in PCMSG.Header.
        /// <summary>
        /// Payload bytes of one PCMSG; together with the 48-byte header, a whole message marshals
        /// to 8940 bytes.
        /// </summary>
        public const Int32 M_SEGMENT_NUMBYTE = 8892;        // == 2223 * 4
        public const Int32 DataPointSizeInUnsignedInt = 2223; // sizeof(m_Segment) / sizeof(uint);  (8916 - 48) / 4;
        public const Int32 MAX_DMA_TRANSFER_WSIZE = 80;        // number of 32-bit words per DMA txfr;  Not currently used.  
        public const Int32 PCMSG_HEADER_SIZE = 48;
        public const Int32 MAX_DMA_SEGMENT_SIZE = 32;
        public const Int32 DMA_SEGMENT_SIZE = 28;

    
        /// <summary>
        /// A reference type with sequential layout, which Marshal.StructureToPtr and
        /// Marshal.PtrToStructure treat as the header followed by the payload array. When
        /// marshaled, m_Segment must hold exactly DataPointSizeInUnsignedInt elements, because the
        /// marshaler rejects an embedded array whose length does not match SizeConst.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class PCMSG
        {
            public PCMSG_HEADER pcmsg_header;

            // must make it with fixed length = 2223   for 2223 * 4 = 8892 bytes,  NumSegments = 16
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = DataPointSizeInUnsignedInt)]
            public UInt32[] m_Segment;
        }
 
        /// <summary>
        /// Each member takes its number from CHANNEL_TYPE: Ch1 is 0, Ch16 is 15 and System is 16,
        /// so casts between the two enums keep the channel. These numbers differ from
        /// MTEnum.ChannelEnum, where System is 2.
        /// </summary>
        public enum ChannelEnum
        {
            Ch1 = CHANNEL_TYPE.CHANNEL1,
            Ch2 =  CHANNEL_TYPE.CHANNEL2,
            Ch3 =  CHANNEL_TYPE.CHANNEL3,
            Ch4 =  CHANNEL_TYPE.CHANNEL4,
            Ch5 =  CHANNEL_TYPE.CHANNEL5,
            Ch6 =  CHANNEL_TYPE.CHANNEL6,
            Ch7 =  CHANNEL_TYPE.CHANNEL7,
            Ch8 =  CHANNEL_TYPE.CHANNEL8,
            Ch9 =  CHANNEL_TYPE.CHANNEL9,
            Ch10 = CHANNEL_TYPE.CHANNEL10,
            Ch11 = CHANNEL_TYPE.CHANNEL11,
            Ch12 = CHANNEL_TYPE.CHANNEL12,
            Ch13 = CHANNEL_TYPE.CHANNEL13,
            Ch14 = CHANNEL_TYPE.CHANNEL14,
            Ch15 = CHANNEL_TYPE.CHANNEL15,
            Ch16 = CHANNEL_TYPE.CHANNEL16,
            System = CHANNEL_TYPE.MAX_CHANNEL
        }

        /// <summary>
        /// Message types of PCMSG_HEADER.m_Type.
        /// </summary>
        public enum DSP_CMDs
        {
            /// <summary>
            /// The only named message type. m_Type is a uint, so compare it against
            /// (uint)DSP_CMDs.TYPE_DSP_DATA.
            /// </summary>
            TYPE_DSP_DATA = 4
        }

        /// <summary>
        /// Stored in PCMSG_HEADER.m_Value_Type, running from NO_TYPE = 0 to DOUBLE_TYPE = 3.
        /// </summary>
        public enum DSP_DATA_TYPE
        {
            NO_TYPE,
            INT_TYPE,
            FLOAT_TYPE,
            DOUBLE_TYPE
        }

        public enum CHANNEL_TYPE
        {
            CHANNEL1 = 0,
            CHANNEL2,
            CHANNEL3,
            CHANNEL4,
            CHANNEL5,
            CHANNEL6,
            CHANNEL7,
            CHANNEL8,
            CHANNEL9,
            CHANNEL10,
            CHANNEL11,
            CHANNEL12,
            CHANNEL13,
            CHANNEL14,
            CHANNEL15,
            CHANNEL16,
            /// <summary>
            /// Equals 16, the number of channels, because CHANNEL1 starts at 0.
            /// </summary>
            MAX_CHANNEL
        }

        public enum LEDState
        {
            Off,
            On,
            Blinking
        }

        public enum LEDColor
        {
            Off,
            Yellow,
            Green
        }

        /// <summary>
        /// Marshals to 48 bytes: four uints at offsets 0 to 15, m_Value at 16 to 23, the int-sized
        /// enum at 24 to 27, four more uints at 28 to 43 and Keep_Spare at 44 to 47. The fixed
        /// buffer is why the struct must be declared unsafe.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public unsafe struct PCMSG_HEADER //12 totoal
        {
            public uint m_Type;
            public uint m_Id;
            public uint m_Status;
            public uint m_SubStatus;
            public double m_Value;              // type double cause 8 bytes
            public DspConst.DSP_DATA_TYPE m_Value_Type;
            public uint m_channel_Num;          // linear channel number based VNA channel for sweep segment
            public uint m_Segment_Words;        // number of points in this segment, can be variable length
            public uint m_Start_Segment;        // start of segment counter, equals to current point
            public uint m_Remain_Segment_Words; // number of points left in a complete sweep

            /// <summary>
            /// Pads the header from 44 to 48 bytes; removing it breaks the match with
            /// PCMSG_HEADER_SIZE.
            /// </summary>
            public fixed uint Keep_Spare[1];
        }

        /// <summary>
        /// Ordinals 0 to 3 line up with SSEnum.SelfTestType (Normal, PowerOn, Extended, NoTSC2007).
        /// </summary>
        public enum SELF_TEST_LEVEL
        {
           SELFTEST_LEVEL_NORMAL,
           SELFTEST_LEVEL_POST,
           SELFTEST_LEVEL_EXTENDED,
           N_TSC2007_SELF_TEST
        }

        public enum SELF_TEST_RESULT_FORMAT
        {
           STD_FORMAT,
           CTRL_PNL_FORMAT,
           SCPI_FORMAT
        }

        public enum SELF_TEST_TYPE {
           HARDWARE_ST,
           APPLICATION_ST,
           EXTENDED_APPLICATION_ST,
           POST_ST }

        /// <summary>
        /// Byte-sized so it fits SelfTestResultStruct_Raw.TestID; its values run without gaps from
        /// 0 to 26.
        /// </summary>
        public enum TestIDEnum : byte
        {
            p3v3D = 0,
            p5v0D = 1,          // 0x01
            p4v0A = 2,          // 0x02
            p5v6A = 3,          // 0x03
            VSys = 4,           // 0x04
            VBatt1 = 5,         // 0x05
            VBatt2 = 6,         // 0x06
            Band1 = 7,          // 0x07
            Band2 = 8,          // 0x08
            Band3 = 9,          // 0x09
            Band4 = 10,         // 0x0A
            Band5 = 11,         // 0x0B
            Band6 = 12,         // 0x0C
            Band7 = 13,         // 0x0D
            Band8 = 14,         // 0x0E
            Band9 = 15,         // 0x0F
            Band10 = 16,        // 0x10
            Band11 = 17,        // 0x11
            Band12 = 18,        // 0x12
            VCO_Cal = 19,       // 0x13
            USB_Test = 20,      // 0x14
            EEPROM_Test = 21,   // 0x15
            Display_Test = 22,  // 0x16
            RealTimeClock_Test = 23,    // 0x17
            Battery_Test = 24,  // 0x18
            Temperature_Test = 25,  // 0x19
            KeypadBoard_Test = 26   // 0x1A
        };

        public enum ToleranceBoundsEnum : byte
        {
            N_A,
            PlusMinus,
            GreaterThan,
            GreaterThanAndEqual,
            LessThan,
            LessThanAndEqual,
            Equals
        };

        /// <summary>
        /// Values are not ordered by outcome (Passed is 0xFF, NotImplemented is 1), so test them
        /// with equality, not ranges.
        /// </summary>
        public enum TestResultEnum : byte
        {
            Failed = 0x00,  // 0
            Passed = 0xFF,
            NotImplemented = 0x01
        };

        /// <summary>
        /// Numbering starts at 1, so a zero-initialized field, such as TestType in a new
        /// SelfTestResultStruct_Raw, holds a value with no name.
        /// </summary>
        public enum TestTypeEnum : byte
        {
            PowerSupplyTest = 1,
            VCOCalTest = 2,
            FactoryFrequencySweep = 3,
            RandomFrequencySweep = 4,
            EepromTest = 5,
            HWCalCheck = 6,
            Temperature = 7,
            USB = 8,
            RTC = 9,
            Display = 10,
            Battery = 11,
            PowerLevels = 12,
            KeypadController = 13,
            None = 14
        };

        public enum ValueUnitsEnum : byte
        {
            mVolts = 0,
            Volts = 1,
            Degrees = 2,
            mDegrees = 3,
            None = 4
        };

        public struct SelfTestItem
        {
            public string TestType;
            public string TestName;
            public string NominalValue;
            public string Tolerance;
            public string MeasuredValue;
            public string Result;
            public string ErrorCode;
        };

       /// <summary>
       /// SizeConst only takes effect when the struct is marshaled; in managed code,
       /// SelfTestResults stays null until it is assigned an array of any length.
       /// </summary>
       public struct SelfTestResultStruct
       {
          public string OverallResult;
          public uint ByteResult;

          [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_NUM_SELFTEST_RESULTS)]
          public SelfTestItem[] SelfTestResults;
       };

       /// <summary>
       /// With default sequential layout this struct is 32 bytes: three floats at 0 to 11, five
       /// byte fields at 12 to 17, ErrorCode at 18 and three floats at 20 to 31.
       /// </summary>
       public struct SelfTestResultStruct_Raw
       {
           public float MeasuredValue;         // 3071.0f;

           public float NominalValue;          // 3000.0f;

           public float Tolerance;             // 2.5f;

           public ValueUnitsEnum ValueUnits;

           public ToleranceBoundsEnum ToleranceBounds;

           public TestResultEnum Result;

           public TestTypeEnum TestType;

           public TestIDEnum TestID;

           public byte BoardID;
                   
           /// <summary>
           /// Two-byte alignment puts this field at offset 18, leaving one padding byte after
           /// BoardID.
           /// </summary>
           public ushort ErrorCode;
           
           public float SwpStartFreq;
           
           public float SwpStopFreq;

           public float FailedFreq;
       };
       #endregion

    }
}
