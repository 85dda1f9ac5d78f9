/*
 * Host-side control of a NIOS-run measurement board over one shared INiosIO bus, which
 * ConnectToKittyHawk picks. Most methods combine three moves: writing little-endian values into
 * the 512-byte NIOS register RAM, writing a one-byte ISR command to the NiosIsr target, and bulk
 * transfers for large blocks. The usual order is parameters first, then the ISR, then polling a
 * busy register (BUSY, ISR_BUSY, EEPROM_BUSY or BULK_TRANSFER_BUSY) until it reads zero, then
 * reading results. ioLockObj serialises several multi-step exchanges, and IsFpgaUpdateInProgress
 * blocks measurement reads during an image upload. The measured board id selects the rev-2 version
 * and reconfiguration paths.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using System.Threading;

using SonicHWLib.DebugOutput;
using SonicHWLib.Sonic_uWaveVnaNios.DriverAccess;
using SonicHWLib.SonicVnaCommon;

namespace SonicHWLib.Sonic_uWaveVnaNios
{
    public partial class KH_HWLib : INiosHWControl
    {
        #region isr definitions
        /// <summary>
        /// Target code passed as the first IoWrite argument together with address 0 and a one-byte
        /// payload; the byte sent is then one of the ISR_ command codes below.
        /// </summary>
        private const byte NiosIsr = 253;
        /// <summary>
        /// Target code for plain register RAM writes; the second IoWrite argument is then a byte
        /// address in 0..REGISTER_RAM_MAX. Reads go through IoRead, which takes only the address.
        /// </summary>
        private const byte NiosRegisterRam = 254;
        private const byte CypressResetUsbFifos = 252;

        // nios error codes
        public const int ERROR_NO_ERROR = 0;
        public const int ERROR_EEPROM_WRITE_CHECKSUM_MISMATCH = 1;
        public const int INTEGRATOR_TIMEOUT = 2;
        public const int IF_CALIBRATION_IF_LEVEL_OOT = 4;
        public const int EEPROM_IF_GAIN_CHECKSUM_MISMATCH = 5;

        // nios isrs

        private const byte ISR_NOT_USED1 = 1;
        /// <summary>
        /// ISR command codes. Each is sent as the single payload byte of an IoWrite to NiosIsr.
        /// Several are followed by polling Busy, IsrBusy or EepromBusy before results are read.
        /// </summary>
        private const byte ISR_STOP_SWEEP = 2;
        private const byte ISR_RUN_VCO_CAL = 3;
        private const byte ISR_SET_SINGLE_FREQUENCY = 4;
        private const byte ISR_PROGRAM_DEBUG_VALUES = 5;
        private const byte ISR_DEBUG_READ_VOLTAGE_MONITOR = 6;
        private const byte ISR_DEBUG_PROGRAM_OUTPUT_VALUES = 7;
        private const byte ISR_READ_SINGLE_FREQUENCY = 8;
        private const byte ISR_OUT_DATA_READY = 9;
        private const byte ISR_START_LIST_SWEEP = 10;
        private const byte ISR_REFRESH_DEBUG_VALUES = 11;
        private const byte ISR_RETURN_IF_NORM_DATA = 12;
        private const byte ISR_PROGRAM_FR_PLL_DEBUG = 13;
        private const byte ISR_READ_FLAT_POWER_CAL_VALUES = 14;
        private const byte ISR_SAVE_FACTORY_IF_CAL_TO_EEPROM = 15;
        private const byte ISR_RETURN_FACTORY_IF_NORM_DATA = 16;
        private const byte ISR_SAVE_FREF_VAL_TO_EEPROM = 17;
        private const byte ISR_SAVE_APPROX_IF_GAIN_TO_EEPROM = 18;
        private const byte ISR_RUN_SELF_TEST = 19;
        private const byte ISR_READ_TEMPERATURE = 20;
        private const byte ISR_ENABLE_EXT_TRIG = 21;
        private const byte ISR_DISABLE_EXT_TRIG = 22;
        private const byte ISR_ENABLE_SOURCEONLY = 23;
        private const byte ISR_DISABLE_SOURCEONLY = 24;
        private const byte ISR_RETURN_FACTORY_FREQUENCY_LIST = 25;
        private const byte ISR_SETUP_IF_GAIN_RANGING_CAL = 26;
        private const byte ISR_RETURN_CURRENT_FREQUENCY_LIST = 27;
        private const byte ISR_WRITE_CONFIG_INFO = 28;
        private const byte ISR_H2N_FIFO_TEST = 29;
        private const byte ISR_SET_BULK_XFER_BUS = 30;
        private const byte ISR_CLEAR_H2N_FIFO = 31;
        private const byte ISR_CLEAR_N2H_FIFO = 32;
        private const byte ISR_UPDATE_H2N_FIFO_STATUS = 33;
        private const byte ISR_UPDATE_N2H_FIFO_STATUS = 34;
        private const byte ISR_SAVE_HOURS_OF_OPERATION = 35;
        private const byte ISR_READ_CONFIG_INFO = 36;
        private const byte ISR_TRIGGER_TESTBIT_1 = 37;
        private const byte ISR_HOLD_SWEEP = 38;
        private const byte ISR_SET_REF_TUNE_SEL = 39;
        private const byte ISR_SET_FREF_DAC_VALUE = 40;
        private const byte ISR_SAVE_POWER_CAL = 41; //came in 0504 software
        private const byte ISR_SET_OUTPUT_POWER_LEVEL = 43;
        private const byte ISR_PULL_IN_FACTORY_FREQ_LIST = 44;
        private const byte ISR_START_SYNCHRONOUS_SWEEP = 45;
        private const byte ISR_SYNCHRONOUS_MEASURE_AND_HOLD = 46;
        private const byte ISR_RECALL_POWER_CAL = 48; //came in 0504 software
        private const byte ISR_RECALL_POWER_CAL_STAMP = 49; //came in 0504 software


        private const byte ISR_GET_FPGA_SYSTEM_STATUS = 56;
        private const byte ISR_CORRUPT_DATA = 58;
        private const byte ISR_START_DEADBEEF_TEST = 59;
        private const byte ISR_STOP_DEADBEEF_TEST = 60;
        private const byte ISR_FPGA_REPROGRAM = 61;
        private const byte ISR_TRIGGER_RECONFIG = 62;
        private const byte ISR_TRIGGER_APPLICATION_RECONFIG = 63;
        private const byte ISR_TRIGGER_ERASE_APPLICATION_IMAGE = 64;
        private const byte ISR_REINIT_ATTEN_VALUES = 69;
        private const byte ISR_SET_FAST_MODE = 70;
        //ISRs for VVM measurements and spur dodging
        private const byte ISR_SET_SPUR_AVOID_ON = 71;
        private const byte ISR_SET_SPUR_AVOID_OFF = 72;
        private const byte ISR_SAVE_SPURDODGE_DATA_TO_EEPROM = 73;
        private const byte ISR_LOAD_SPURDODGE_DATA_TO_RAM = 74;
        private const byte ISR_VVM_MEASUREMENT = 75;
        private const byte ISR_VVM_CONFIGURATION = 76;
        private const byte ISR_VNA_CONFIGURATION_FLAG = 77;
        private const byte ISR_VVM_CONFIGURATION_FLAG = 78;
        private const byte ISR_ERASE_POWER_CAL_STAMP = 79;
        private const byte ISR_GET_VCO_CAL_VALUES = 80;
        #endregion // isr definitions

        #region isr-related constants

        /// <summary>
        /// Driver request codes, not ISR bytes: ResetFifo passes these to IoWriteDriver after
        /// sending the matching ISR_CLEAR_ FIFO command.
        /// </summary>
        private const byte TERMINIATE_BULK_READ = 210;
        private const byte TERMINIATE_BULK_WRITE = 211;

        /// <summary>
        /// Driver request codes that ReadMacAddress and WriteMacAddress pass through IoReadDriver
        /// and IoWriteDriver.
        /// </summary>
        private const byte READ_MAC = 250;
        private const byte WRITE_MAC = 251;

        #endregion isr-related defines

        #region nios ram items

        //this is for model configuration, for example, VNA has 1 measurement port and 1 source port passing from left to right.
        private const ushort REGISTER_RAM_MAX = 511;
        /// <summary>
        /// Register RAM byte addresses. A multi-byte value is stored least significant byte first
        /// at its _0 address. ReadConfiguration rebuilds the 48-bit start frequency from the four
        /// bytes at 0..3 plus the two bytes at START_FREQUENCY_4 and _5 (474, 475).
        /// </summary>
        private const ushort START_FREQUENCY_0 = 0;
        //note START_FREQUENCY 1,2 and 3 are reserved for frequency that is greather than 0xFFFFFFFF
        private const ushort START_FREQUENCY_1 = 1;
        private const ushort START_FREQUENCY_2 = 2;
        private const ushort START_FREQUENCY_3 = 3;
        private const ushort FREQUENCY_STEP_0 = 4;
        private const ushort FREQUENCY_STEP_1 = 5;	// FUTURE USE
        private const ushort FREQUENCY_STEP_2 = 6;	// FUTURE USE
        private const ushort FREQUENCY_STEP_3 = 7;	// FUTURE USE
        /// <summary>
        /// ReadConfiguration and GetNumPointsInSweep read this back as a 32-bit value.
        /// WriteConfiguration fills 8..11 as part of its 17-byte block starting at address 0.
        /// </summary>
        private const ushort NUMBER_POINTS_0 = 8;
        private const ushort NUMBER_POINTS_1 = 9;	// FUTURE USE
        private const ushort NUMBER_POINTS_2 = 10;	// FUTURE USE
        private const ushort NUMBER_POINTS_3 = 11;	// FUTURE USE
        private const ushort NUMBER_AVERAGES_0 = 12; // actually "samples per point"
        private const ushort NUMBER_AVERAGES_1 = 13;	// FUTURE USE
        private const ushort NUMBER_AVERAGES_2 = 14;	// FUTURE USE
        private const ushort NUMBER_AVERAGES_3 = 15;	// FUTURE USE
        /// <summary>
        /// Byte 16 closes WriteConfiguration's first block: 0xFF for a single sweep, 0x00
        /// otherwise.
        /// </summary>
        private const ushort SINGLE_SWEEP = 16;
        /// <summary>
        /// Holds the direction code plus the Port1IsOnLeft_Flag bit, as WriteMeasurementType writes
        /// them.
        /// </summary>
        private const ushort MEASUREMENT_TYPE = 17;
        private const ushort DO_IF_CAL = 18;
        /// <summary>
        /// GetRunningVersionNumbers reads 19 and 20 together: byte 19 becomes USBVersion and byte
        /// 20 RainbowVersion. On rev-2 boards, GetRunningVersionNumbersRev2 adds high bytes from
        /// 483 and 484.
        /// </summary>
        private const ushort VERSION_NUMBER_NIOS = 19;
        private const ushort VERSION_NUMBER_FPGA_CORE = 20;
        /// <summary>
        /// Low 32 bits of the stop frequency; bits 32..47 live at STOP_FREQUENCY_4 and _5 (478,
        /// 479).
        /// </summary>
        private const ushort STOP_FREQUENCY_0 = 21;
        private const ushort STOP_FREQUENCY_1 = 22;
        private const ushort STOP_FREQUENCY_2 = 23;
        private const ushort STOP_FREQUENCY_3 = 24;
        private const ushort DITHERING = 25;
        private const ushort HIRESOLUTION = 26;
        private const ushort RF_STATE_IN_SWEEP_HOLD = 27;
        /// <summary>
        /// Two-byte attenuation value written by both WriteExtraAtten and WriteOutputAttenuation,
        /// low byte at 28 and high byte at 29.
        /// </summary>
        private const ushort EXTRA_ATTEN_0 = 28;
        private const ushort EXTRA_ATTEN_1 = 29;
        private const ushort REF_TUNE_SEL = 30;
        private const ushort GAIN_RANGING = 32;
        private const ushort CAL_MODE = 33;
        /// <summary>
        /// WriteOutputLevel stores only one byte here. ReadConfiguration reads four bytes (34..37)
        /// as a 32-bit output level, while ReadOutputPowerLevel reads only byte 34.
        /// </summary>
        private const ushort OUTPUT_POWER_LEVEL_0 = 34;
        private const ushort OUTPUT_POWER_LEVEL_1 = 35;
        /// <summary>
        /// Receives the low byte of the hardware configuration enum from WriteModelConfig, which
        /// SetModelConfig calls.
        /// </summary>
        private const ushort MODEL_CONFIGURATION = 40;
        private const ushort BULK_XFER_BUS = 41;
        private const ushort H2N_FIFO_STATUS = 42;
        private const ushort N2H_FIFO_STATUS = 43;
        /// <summary>
        /// INCD_IF_GAIN and TRANS_IF_GAIN take a step index of 0..3 or 255. WriteIncdReflIFGain and
        /// WriteTransIFGain map the inputs 0, 10, 20, 30 and UInt32.MaxValue onto it.
        /// </summary>
        private const ushort INCD_IF_GAIN = 47;
        private const ushort TURN_OFF_RF_AMP = 48;
        private const ushort TRANS_IF_GAIN = 49;
        /// <summary>
        /// The normal and sensitive thresholds are 32-bit values, each spread little-endian over
        /// four bytes. SetNormalThreshold and SetSensitiveThreshold write them, and ConvertToUInt32
        /// rebuilds them on read.
        /// </summary>
        private const ushort NORMAL_THRESHOLD_0 = 50;
        private const ushort NORMAL_THRESHOLD_1 = 51;
        private const ushort NORMAL_THRESHOLD_2 = 52;
        private const ushort NORMAL_THRESHOLD_3 = 53;
        private const ushort SENSITIVE_THRESHOLD_0 = 54;
        private const ushort SENSITIVE_THRESHOLD_1 = 55;
        private const ushort SENSITIVE_THRESHOLD_2 = 56;
        private const ushort SENSITIVE_THRESHOLD_3 = 57;
        /// <summary>
        /// ReadIFGainValid and IsIFReceiverGainCalValid treat only the exact value 1 as valid.
        /// </summary>
        private const ushort IF_GAIN_VALID = 58;
        private const ushort IF_RECV_GAIN_VALID = 59;
        private const ushort ENABLE_DEBUG_VALUES = 64;
        /// <summary>
        /// The named constants cover addresses 66..97 as one block. WriteApproxIFGainValues and
        /// ReadApproxIFGain copy the raw bytes of ifGainRatioData starting here, so the struct's
        /// field order must match this layout.
        /// </summary>
        private const ushort SENS_FACTOR_280K_FWD_REAL_0 = 66; // start of actual if_gain ratio values used in NIOS cal and sweep
        private const ushort SENS_FACTOR_280K_FWD_REAL_1 = 67;
        private const ushort SENS_FACTOR_280K_FWD_REAL_2 = 68;
        private const ushort SENS_FACTOR_280K_FWD_REAL_3 = 69;
        private const ushort SENS_FACTOR_280K_FWD_IMAG_0 = 70;
        private const ushort SENS_FACTOR_280K_FWD_IMAG_1 = 71;
        private const ushort SENS_FACTOR_280K_FWD_IMAG_2 = 72;
        private const ushort SENS_FACTOR_280K_FWD_IMAG_3 = 73;
        private const ushort SENS_FACTOR_280K_REV_REAL_0 = 74; // NIOS stores these values in opposite order - 280K then 3500K
        private const ushort SENS_FACTOR_280K_REV_REAL_1 = 75;
        private const ushort SENS_FACTOR_280K_REV_REAL_2 = 76;
        private const ushort SENS_FACTOR_280K_REV_REAL_3 = 77;
        private const ushort SENS_FACTOR_280K_REV_IMAG_0 = 78;
        private const ushort SENS_FACTOR_280K_REV_IMAG_1 = 79;
        private const ushort SENS_FACTOR_280K_REV_IMAG_2 = 80;
        private const ushort SENS_FACTOR_280K_REV_IMAG_3 = 81;
        private const ushort SENS_FACTOR_3500K_FWD_REAL_0 = 82;
        private const ushort SENS_FACTOR_3500K_FWD_REAL_1 = 83;
        private const ushort SENS_FACTOR_3500K_FWD_REAL_2 = 84;
        private const ushort SENS_FACTOR_3500K_FWD_REAL_3 = 85;
        private const ushort SENS_FACTOR_3500K_FWD_IMAG_0 = 86;
        private const ushort SENS_FACTOR_3500K_FWD_IMAG_1 = 87;
        private const ushort SENS_FACTOR_3500K_FWD_IMAG_2 = 88;
        private const ushort SENS_FACTOR_3500K_FWD_IMAG_3 = 89;
        private const ushort SENS_FACTOR_3500K_REV_REAL_0 = 90;
        private const ushort SENS_FACTOR_3500K_REV_REAL_1 = 91;
        private const ushort SENS_FACTOR_3500K_REV_REAL_2 = 92;
        private const ushort SENS_FACTOR_3500K_REV_REAL_3 = 93;
        private const ushort SENS_FACTOR_3500K_REV_IMAG_0 = 94;
        private const ushort SENS_FACTOR_3500K_REV_IMAG_1 = 95;
        private const ushort SENS_FACTOR_3500K_REV_IMAG_2 = 96;
        private const ushort SENS_FACTOR_3500K_REV_IMAG_3 = 97;
        //readback only, can't write, NIOS controls
        private const ushort EXTERNAL_TRIGGER_ENABLE = 99;
        /// <summary>
        /// Nonzero while a bulk transfer is still being consumed. BulkTransferInProgress and
        /// UpdateUserFpgaImage poll it after IoBulkWrite.
        /// </summary>
        private const ushort BULK_TRANSFER_BUSY = 100;
        /// <summary>
        /// NiosLastReceivedISR returns this byte raw.
        /// </summary>
        private const ushort LAST_RECEIVED_ISR = 101;
        /// <summary>
        /// GetLastNiosError passes this number to IoReadDriver as a request code instead of reading
        /// it through IoRead.
        /// </summary>
        private const ushort LAST_ERROR = 102;
        private const ushort OPERATION_STATUS = 103;
        /// <summary>
        /// Polled by EepromBusy. WriteConfigInfo and the power-cal methods wait on this flag rather
        /// than on BUSY.
        /// </summary>
        private const ushort EEPROM_BUSY = 104;
        private const ushort LEGACY_FREQ_PLAN_26MHZ = 110;
        /// <summary>
        /// Selects which port the power-cal ISRs act on. Each power-cal method writes the port
        /// number here before it sends its ISR.
        /// </summary>
        private const ushort POWERCAL_CURRENT_PORT = 120;

        //debug registers, read only
        private const ushort MEASUREMENT_POINT_NUMBER_1 = 128;
        private const ushort MEASUREMENT_POINT_NUMBER_2 = 129;
        private const ushort MEASUREMENT_LOCK_FAIL_1 = 130;
        private const ushort MEASUREMENT_LOCK_FAIL_2 = 131;
        private const ushort MEASUREMENT_A1RealB_0 = 130;
        private const ushort MEASUREMENT_A1RealB_1 = 131;
        private const ushort MEASUREMENT_A1RealB_2 = 132;
        private const ushort MEASUREMENT_A1RealB_3 = 133;
        private const ushort MEASUREMENT_A1ImagB_0 = 134;
        private const ushort MEASUREMENT_A1ImagB_1 = 135;
        private const ushort MEASUREMENT_A1ImagB_2 = 136;
        private const ushort MEASUREMENT_A1ImagB_3 = 137;
        /// <summary>
        /// GetFactoryCalResults reads one byte at this address plus its CalIndex, so index 0 is 148
        /// and index 5 is 153.
        /// </summary>
        private const ushort MEASUREMENT_IFGAINDACB_0 = 148;
        private const ushort MEASUREMENT_IFGAINDACB_1 = 149;
        private const ushort MEASUREMENT_IFGAINDACB_2 = 150;
        private const ushort MEASUREMENT_IFGAINDACB_3 = 151;
        private const ushort MEASUREMENT_IFGAINDACA_0 = 152;
        private const ushort MEASUREMENT_IFGAINDACA_1 = 153;
        private const ushort MEASUREMENT_IFGAINDACA_2 = 154;
        private const ushort MEASUREMENT_IFGAINDACA_3 = 155;
        private const ushort MEASUREMENT_Mode = 156;
        private const ushort MEASUREMENT_Direction = 157;

        // FREF DAC addr
        private const ushort FREF_DAC_ADDR = 158;

        //fpga system status
        private const ushort FPGA_SYS_STATUS_0 = 166;
        /// <summary>
        /// FPGA_SYS_STATUS_0 and _1 form a sixteen-bit status word, low byte first, refreshed by
        /// ISR_GET_FPGA_SYSTEM_STATUS. GetExternalReferenceStatus masks it with REF_DET and
        /// REF_LCK, and FanFaultStatus tests bit 1 (0x02) of the low byte.
        /// </summary>
        private const ushort FPGA_SYS_STATUS_1 = 167;

        // fpga version numbers
        private const ushort FPGA_FACTORY_VER_NIOS_H = 187;
        /// <summary>
        /// GetFactoryVersionNumbersRev2 reads 187..190 as one 4-byte block. Each pair is high byte
        /// first, unlike the little-endian registers elsewhere.
        /// </summary>
        private const ushort FPGA_FACTORY_VER_NIOS_L = 188;
        private const ushort FPGA_FACTORY_VER_CORE_H = 189;
        private const ushort FPGA_FACOTRY_VER_CORE_L = 190;

        //the configuration area for KittyHawk, SIZEOF_CONFIG_STRUCT bytes, does not include inexpensive tag data
        //NOTE: The Tag data serial number is overwritten by USB download because the Config data is not included.
        private const ushort CONFIG_INFO = 200;
        /// <summary>
        /// 232 is CONFIG_INFO plus 32, the offset of the hours-of-operation field in the 72-byte
        /// config block. This lets SaveHoursOfOperation update just those four bytes.
        /// </summary>
        private const ushort CONFIG_INFO_HOURS_OF_OPERATION = 232;

        // PORTAL SPACE Preprocessor definitions
        //above 255, all readbacks and write except
        private const ushort DATA_TRANSFER_PORTAL = 300;
        /// <summary>
        /// DATA_TRANSFER_PORTAL, DEBUG_PARAM_START and SRCPROGDATA_ADDR all name address 300.
        /// WriteSpurDodgeCorrectionDataToEeprom writes through the portal, and spur-dodge and VVM
        /// results are read back from it.
        /// </summary>
        private const ushort DEBUG_PARAM_START = 300;
        //this next data is 6 bytes per frequency point, each byte for one of the six clocks, Debug only
        private const ushort SRCPROGDATA_ADDR = 300;
        //this next data is 6 bytes per frequency point, each byte for one of the six clocks, Debug only
        private const ushort LOPROGDATA_ADDR = 324;
        //this next data is 4 bytes per frequency fref only prog data clock, Debug only
        private const ushort FREFPROGDATA_ADDR = 348;
        //this is 8 bytes per frequency point, Debug only
        private const ushort VRPROGDATA_ADDR = 372;
        //next value after vr debug prog values, Debug only (needed for display in MD) 
        private const ushort LO_DIVIDER_ADDR = 404;
        //NIOS address for 6 values, DAC Write Transactions 
        private const ushort FOS_PRESTEERDAC_ADDR = 406;
        //handles the updated fref dac values
        private const ushort FREF_PRESTEERDAC_ADDR = 408;
        //this is the IF Incidence Level DAC value
        private const ushort IncdIFLevelDAC_ADDR = 410;
        //this is the IF Reflected Level DAC value
        private const ushort ReflIFLevelDAC_ADDR = 412;
        //this is the IF Transmission Level DAC value
        private const ushort TransIFLevelDAC_ADDR = 414;
        //this is the control register, 32 bits
        private const ushort VNA1ControlRegister_ADDR = 416;
        /// <summary>
        /// Eleven two-byte readings occupy 420..441, from VMON_p3V3VD_0 through VMON_BOARDID_1.
        /// GetVoltageMonitorReadings reads all 22 bytes in one call, in this order.
        /// </summary>
        private const ushort VMON_p3V3VD_0 = 420;
        private const ushort VMON_p3V3VD_1 = 421;
        private const ushort VMON_p3VA_0 = 422;
        private const ushort VMON_p3VA_1 = 423;
        private const ushort VMON_p5VA_0 = 424;
        private const ushort VMON_p5VA_1 = 425;
        private const ushort VMON_p5V8A_0 = 426;
        private const ushort VMON_p5V8A_1 = 427;
        private const ushort VMON_pVSYS_0 = 428;
        private const ushort VMON_pVSYS_1 = 429;
        private const ushort VMON_p1V8VD_0 = 430;
        private const ushort VMON_p1V8VD_1 = 431;
        private const ushort VMON_n5VA_0 = 432;
        private const ushort VMON_n5VA_1 = 433;
        private const ushort VMON_p4VA_0 = 434;
        private const ushort VMON_p4VA_1 = 435;
        private const ushort VMON_p2V5A_0 = 436;
        private const ushort VMON_p2V5A_1 = 437;

        private const ushort VMON_NOT_USED_0 = 438;
        private const ushort VMON_NOT_USED_1 = 439;

        /// <summary>
        /// GetBoardID reads these two bytes low first. The value is then matched against the board
        /// id constants with a ±5% tolerance.
        /// </summary>
        private const ushort VMON_BOARDID_0 = 440;
        private const ushort VMON_BOARDID_1 = 441;

        //self test
        private const ushort SELF_TEST_RESULT = 442;
        /// <summary>
        /// Written by WriteSelfTestSweep. GetSelfTestFreqData reads the PLL, frequency, direction
        /// and sweep-result bytes that follow one at a time.
        /// </summary>
        private const ushort SELF_TEST_SWEEP = 443;
        private const ushort SELF_TEST_PLL_FAIL = 444;
        private const ushort SELF_TEST_FREQ_FAIL = 445;
        private const ushort SELF_TEST_DIR_FAIL = 446;
        private const ushort SELF_TEST_FREQ_SWEEP_RESULT = 447;

        /// <summary>
        /// Two bytes; ReadTemperature keeps the low 10 bits as a signed value and scales it by
        /// 0.25.
        /// </summary>
        private const ushort TEMPERATURE_READING = 448;

        //debug registers
        private const ushort RR_ADR_DEBUG = 450;
        private const ushort GR_ADDR_DEBUG = 451;
        private const ushort NRW_ADDR_DEBUG = 452;
        private const ushort NRF_ADDR_DEBUG = 454;
        private const ushort DRF_ADDR_DEBUG = 458;


        // Which sweep mode should be used: normal or source only sweeps
        private const ushort SOURCEONLY_MODE = 462;
        //Set by NIOS to indicate that sweep is finished
        private const ushort END_OF_SWEEP_FLAG = 463;
        //Used in context with ext trigger.  Stuffs this address prior to registering that data is ready from NIOS to PC.
        private const ushort IFCAL_NUMPOINTS_0 = 464;
        //Count how many bytes that we are sending to NIOS to reprogram the FPGA. We've got a lot of data and need
        //a way to tell the NIOS when we are done.  The probe will send the number + the full image
        private const ushort FPGA_REPROGRAM_NUMBYTES_0 = 468;
        //This address will tell whether we're running a new image ( > 128k)
        private const ushort FPGA_IMAGE_RUNNING = 472;
        /// <summary>
        /// UpdatePowerCalValidFlag writes 1 or 0 here.
        /// </summary>
        private const ushort POWER_CAL_VALID = 473;
        /// <summary>
        /// Upper bytes of the start frequency. Together with FREQUENCY_STEP_4/5 and
        /// STOP_FREQUENCY_4/5 these extend the 32-bit fields at 0, 4 and 21.
        /// </summary>
        private const ushort START_FREQUENCY_4 = 474;
        private const ushort START_FREQUENCY_5 = 475;
        private const ushort FREQUENCY_STEP_4 = 476;
        private const ushort FREQUENCY_STEP_5 = 477;
        private const ushort STOP_FREQUENCY_4 = 478;
        private const ushort STOP_FREQUENCY_5 = 479;
        //Get the sweep count
        private const ushort SWEEP_COUNT_0 = 480;
        private const ushort SWEEP_COUNT_1 = 481; //SweepCount occupies 480 and 481
        //Headless mode, no display is connected.
        private const ushort HEADLESS_MODE = 482;

        // major version numbers for NIOS and FPGA CORE
        private const ushort VERSION_NUMBER_NIOS_HB = 483;
        private const ushort VERSION_NUMBER_FPGA_CORE_HB = 484;

        //busy flags
        private const ushort ISR_BUSY = 509;
        private const ushort STATUS = 510;
        /// <summary>
        /// BUSY (511) is the general flag that Busy polls after most ISRs, ISR_BUSY (509) is polled
        /// by IsrBusy, and Status reads STATUS (510) raw. The poll helpers treat a failed read as
        /// not busy, so a bus fault ends a wait loop instead of hanging it.
        /// </summary>
        private const ushort BUSY = 511;

        /// <summary>
        /// These values equal the literal request codes 202 and 203 that SetLcdPwm and GetLcdPwm
        /// pass to the driver calls. They are used as driver codes, not register RAM addresses.
        /// </summary>
        private const ushort SET_LCD_BACKLIGHT_DUTY_CYCLE = 202;
        private const ushort GET_LCD_BACKLIGHT_DUTY_CYCLE = 203;

        #endregion nios ram addresses

        #region defines
        //To indicate which port is connected/located on the left side of the VNA
        const bool _Port1IsOnLeft = true;

        //this byte is what the pc sends to niosii to tell it which power calibration setup value to use 36/37
        //it is xmitted with the register value for IF_CALIBRATION_POWER found at index 18, the _DoIFCal value
        public const int IFGAIN_CAL_POWER_LEVEL = 36;

        //----- Define Configuration Structure -----
        const int SIZEOF_CONFIG_STRUCT = 72;	// 72 bytes, indexed 0 - 71

        /// <summary>
        /// Direction codes for WriteMeasurementType. ForwardReverseSweep (3) passes through
        /// unchanged, while 1 and 2 are swapped when port 1 is on the left.
        /// </summary>
        private const byte ForwardSweepOnly = 1;	// NIOS expects swp direction as 1 and 2
        private const byte ReverseSweepOnly = 2;
        private const byte ForwardReverseSweep = 3;

        /// <summary>
        /// OR-ed into the measurement type byte when Port1IsOnLeft is true; 128 is bit 7.
        /// </summary>
        private const byte Port1IsOnLeft_Flag = 128; // (1 shf lft 7) - NIOS uses the most significant bit (position 7) to indicate port one is on left

        // Reference board clock values.
        private const int REF_LCK = 0x100;        //REF_LCK
        /// <summary>
        /// Bit masks into the FPGA_SYS_STATUS word: REF_DET (0x04) sits in the low byte and REF_LCK
        /// (0x100) is bit 0 of the high byte. Their sum, 0x104, asks for both bits at once.
        /// </summary>
        private const int REF_DET = 0x04;        //REF_DET
        #endregion defines


        #region definitions
        /// <summary>
        /// Held around exchanges that must not interleave with other locked bus traffic, such as
        /// ISR-then-read sequences and bulk reads. Many single-register methods do not take it, so
        /// it only orders the callers that lock.
        /// </summary>
        private object ioLockObj = new object(); //lock for IO dma thread

        /// <summary>
        /// Backing field for Port1IsOnLeft; the constructor seeds it from the _Port1IsOnLeft
        /// constant, which is true.
        /// </summary>
        private bool _port1IsOnLeft;

        /// <summary>
        /// Relative path of the report that RegisterRAMTest writes; any existing file there is
        /// deleted first.
        /// </summary>
        private string FilePath = ".//RAMTestResults.txt";

        /// <summary>
        /// Stores the configuration in the VnaConfiguration_KH singleton first, so that its
        /// HardwareConfigEnum reflects the new value before that enum is sent to
        /// MODEL_CONFIGURATION.
        /// </summary>
        public bool SetModelConfig(HardwareConfig hardwareConfig)
        {
            VnaConfiguration_KH.Instance.HardwareConfig = hardwareConfig;
            WriteModelConfig((UInt32)VnaConfiguration_KH.Instance.HardwareConfigEnum);
            return true;
        }

        #endregion definitions

        //Constructor
        public KH_HWLib()
        {
            // Each construction replaces the static singleton, so Instance returns the most
            // recently built object. ExpectUserConfigurationVersionInfo starts true, which makes
            // GetVersionNumbers read the running versions on rev-2 boards until
            // TriggerFpgaFactoryReconfiguration clears it.
            m_Instance = this;
            Port1IsOnLeft = _Port1IsOnLeft;

            IsFpgaUpdateInProgress = false;

            // Assume external config info for the default Kittyhawk config
            ExpectUserConfigurationVersionInfo = true;
        }

        /// <summary>
        /// Singleton Instance
        /// </summary>
        public static KH_HWLib Instance
        {
            get
            {
                // Created lazily on first access when no constructor has run yet.
                if (m_Instance == null)
                {
                    m_Instance = new KH_HWLib();
                }
                return m_Instance;
            }
        }

        #region public methods

        #region method ConnectToKittyhawk
        public bool ConnectToKittyHawk()
        {
            // Chooses the bus implementation from the static _ioConfiguration (GPMC when
            // configured so, USB otherwise) and stores it in the static _buss that all I/O methods
            // use. This must run first, because _buss starts null and the other methods use it
            // without a null check.
            if (_ioConfiguration == IoConfiguration.GpmcConfigured)
            {
                _buss = DriverAccess.GpmcIO.Instance;
            }
            else
            {
                _buss = DriverAccess.UsbIo.Instance;
            }

            if (_buss == null)
            {
                return false;
            }

            return _buss.Connect();
        }

        #endregion method ConnectToKittyhawk 

        /// <summary>
        /// Closes the shared bus. The _buss reference is kept, so later calls reach the closed
        /// connection until ConnectToKittyHawk runs again.
        /// </summary>
        public void CloseConnection()
        {
            _buss.CloseConnection();
        }

        /// <summary>
        /// Set only by UpdateUserFpgaImage for the length of an upload. Both GetMeasurementData
        /// overloads and GetVvmMeasurementData return false while it is set.
        /// </summary>
        private bool IsFpgaUpdateInProgress { get; set; }

        /// <summary>
        /// Write-only: setting it sends ISR_SET_SPUR_AVOID_ON or _OFF immediately, and no value is
        /// stored to read back.
        /// </summary>
        public bool SpurAvoidanceEnabled { set { EnableSpurAvoidance(value); } }

        
        #region ProgramFpga
        /// <summary>
        /// Hands the whole image load to the bus object. Unlike UpdateUserFpgaImage, it neither
        /// sets IsFpgaUpdateInProgress nor takes ioLockObj.
        /// </summary>
        public void ProgramFpga(String qualifiedPath)
        {
            _buss.ProgramKittyHawkFpga(qualifiedPath);
        }
        #endregion ProgramFpga

        #region UpdateUserFpgaImage
        /// <summary>
        /// Uploads an FPGA image through the NIOS in four steps. The byte count goes to
        /// FPGA_REPROGRAM_NUMBYTES_0, ISR_FPGA_REPROGRAM arms the firmware, the image follows as
        /// one bulk write, and the method then spins until BULK_TRANSFER_BUSY reads zero. The
        /// exchange runs under ioLockObj with IsFpgaUpdateInProgress set, so measurement reads are
        /// refused meanwhile.
        /// </summary>
        public void UpdateUserFpgaImage(byte[] data, int NumBytes)
        {
            // Send the per packet tracer
            int CountofDataDwords = 4;
            byte[] NumberOfBytes = new byte[CountofDataDwords];
            byte[] niosIsrBusy = new byte[1]; //place to read back the nios isr busy flag

            // The length is split little-endian: for example, NumBytes = 0x00012345 gives the
            // bytes 45 23 01 00.
            NumberOfBytes[0] = (byte)(NumBytes);
            NumberOfBytes[1] = (byte)(NumBytes >> 8);
            NumberOfBytes[2] = (byte)(NumBytes >> 16);
            NumberOfBytes[3] = (byte)(NumBytes >> 24);

            try
            {
                IsFpgaUpdateInProgress = true;
                lock (ioLockObj)
                {
                    //Write the NumberOfBytes to NIOS so it can check against actual
                    _buss.IoWrite(NiosRegisterRam, FPGA_REPROGRAM_NUMBYTES_0, ref NumberOfBytes, ref CountofDataDwords);

                    //Write the isr to set a flag high to setup NIOS for reprogramming KH via USB
                    CountofDataDwords = 1;
                    // The same 4-byte buffer is reused with a count of 1, so only its first byte,
                    // the ISR code, is sent.
                    NumberOfBytes[0] = ISR_FPGA_REPROGRAM;
                    _buss.IoWrite(NiosIsr, 0, ref NumberOfBytes, ref CountofDataDwords);
                    // Gives the ISR a millisecond before the bulk data starts.
                    Thread.Sleep(1);

                    //Write the full image via bulk mode
                    _buss.IoBulkWrite(ref data, ref NumBytes);

                    //Wait for bulk write to finish
                    do
                    {
                        // Spins with no pause or timeout until BULK_TRANSFER_BUSY reads zero,
                        // while the lock is still held.
                        _buss.IoRead(BULK_TRANSFER_BUSY, ref niosIsrBusy, 1);
                    } while (niosIsrBusy[0] != 0);
                }//lock
            }
            catch (Exception)
            {
                // Passed on, so the caller learns that the image was not fully written and does
                // not go on to load it.
                throw;
            }
            finally
            {
                // Cleared both on success and when an exception propagates, so a failed upload
                // does not leave measurement reads blocked.
                IsFpgaUpdateInProgress = false;
            }
        }//UpdateFpgaImage
        #endregion

        /// <summary>
        /// Decides whether WriteMeasurementType swaps directions and adds the port flag. The setter
        /// only stores the value and sends nothing to the hardware.
        /// </summary>
        public bool Port1IsOnLeft
        {
            get
            {
                return _port1IsOnLeft;
            }
            set
            {
                _port1IsOnLeft = value;
            }
        }

        /// <summary>
        /// Translates the caller's direction code into the byte the firmware stores at
        /// MEASUREMENT_TYPE, with no ISR afterwards.
        /// </summary>
        public bool WriteMeasurementType(byte MeasurementType)
        {
            if (Port1IsOnLeft == true)
            {
                if (MeasurementType != ForwardReverseSweep) // NIOS expects the translation, during DLL the sweeps are reversed
                {
                    // With port 1 on the left, forward and reverse swap: 1 becomes 2 and 2 becomes
                    // 1, while 3 stays 3. Any other value becomes 1.
                    MeasurementType = (MeasurementType == ForwardSweepOnly) ? ReverseSweepOnly : ForwardSweepOnly;
                }
                // Bit 7 then marks the orientation, so a forward request of 1 is sent as 2 | 128 =
                // 130, and 3 is sent as 131. With port 1 not on the left, the code goes out
                // unchanged.
                MeasurementType = (byte)(MeasurementType | Port1IsOnLeft_Flag);
            }

            //Directly to EEPROM
            Int32 CountofDataDwords = 1;	// KH HW can't support more bytes than the max payload
            byte[] MeasTypeArray = new byte[CountofDataDwords];

            MeasTypeArray[0] = MeasurementType;
            return _buss.IoWrite(NiosRegisterRam, MEASUREMENT_TYPE, ref MeasTypeArray, ref CountofDataDwords);

        }

        /// <summary>
        /// Stores the gain ranging byte in register RAM only; no ISR is sent.
        /// </summary>
        public bool WriteGainRangingType(byte GainType)
        {
            //Only directions in ram
            Int32 CountofDataDwords = 1;	// KH HW can't support more bytes than the max payload
            byte[] GainTypeArray = new byte[CountofDataDwords];

            GainTypeArray[0] = GainType;
            return _buss.IoWrite(NiosRegisterRam, GAIN_RANGING, ref GainTypeArray, ref CountofDataDwords);
        }

        /// <summary>
        /// Writes one byte to SELF_TEST_SWEEP; StartSelfTest is a separate call that sends
        /// ISR_RUN_SELF_TEST.
        /// </summary>
        public bool WriteSelfTestSweep(byte SelfTestSweep)
        {
            Int32 CountofDataBytes = 1;
            byte[] SelfTestSweepArray = new byte[CountofDataBytes];

            SelfTestSweepArray[0] = SelfTestSweep;
            return _buss.IoWrite(NiosRegisterRam, SELF_TEST_SWEEP, ref SelfTestSweepArray, ref CountofDataBytes);
        }

        /// <summary>
        /// Performs the same register write as SetCalMode: one byte at CAL_MODE, with no ISR.
        /// </summary>
        public bool WriteCalModeType(byte CalMode)
        {
            Int32 CountofCalModeType = 1;
            byte[] CalModeTypeArray = new byte[CountofCalModeType];

            CalModeTypeArray[0] = CalMode;

            return _buss.IoWrite(NiosRegisterRam, CAL_MODE, ref CalModeTypeArray, ref CountofCalModeType);
        }


        /// <summary>
        /// Writes the 16-bit value low byte first to EXTRA_ATTEN_0/1; for example, 0x0203 is sent
        /// as 03 02. WriteOutputAttenuation writes the same two addresses.
        /// </summary>
        public bool WriteExtraAtten(ushort atten)
        {
            bool retval;
            Int32 CountofAttenBytes = 2;
            byte[] AttenuationValsArray = new byte[CountofAttenBytes];

            // Now store port A Atten
            AttenuationValsArray[0] = (byte)(atten & 0xFF);
            AttenuationValsArray[1] = (byte)((atten >> 8) & 0xFF);
            retval = _buss.IoWrite(NiosRegisterRam, EXTRA_ATTEN_0, ref AttenuationValsArray, ref CountofAttenBytes);
            return retval;
        }

        /// <summary>
        /// Stores the selector byte at DO_IF_CAL (18) without sending an ISR.
        /// </summary>
        public bool WriteDoIFCal(byte DoIFCal)
        {
            Int32 CountofDataDwords = 1;	// KH HW can't support more bytes than the max payload
            byte[] DoIFCalArray = new byte[CountofDataDwords];

            DoIFCalArray[0] = DoIFCal;
            return _buss.IoWrite(NiosRegisterRam, DO_IF_CAL, ref DoIFCalArray, ref CountofDataDwords);
        }
        #region write Reference tune value
        /// <summary>
        /// Two-step save. The DAC value goes into FREF_PRESTEERDAC_ADDR little-endian, and only if
        /// that write succeeds is ISR_SAVE_FREF_VAL_TO_EEPROM sent. The method does not wait for
        /// the EEPROM write, and the value returned reflects the register write only.
        /// </summary>
        public bool WriteFRefDACValueToEeprom(ushort DacVal)
        {
            bool retVal;
            Int32 numBytes = 2;
            byte[] DacValArray = new byte[numBytes];

            DacValArray[0] = (byte)(DacVal & 0xFF);
            DacValArray[1] = (byte)((DacVal >> 8) & 0xFF);
            retVal = _buss.IoWrite(NiosRegisterRam, FREF_PRESTEERDAC_ADDR, ref DacValArray, ref numBytes);
            if (retVal)
            {
                SaveFrefDACValToEeprom();
            }
            return retVal;

        }
        #endregion write Reference tune value
        #region read Reference tune value
        /// <summary>
        /// Reads two bytes from FREF_PRESTEERDAC_ADDR and stores them into value whether or not the
        /// read succeeded.
        /// </summary>
        public unsafe bool ReadFRefDACCalValue(ref ushort value)
        {
            bool retVal = false;
            Int32 numBytes = 2;
            byte[] DacValArray = new byte[numBytes];

            retVal = _buss.IoRead(FREF_PRESTEERDAC_ADDR, ref DacValArray, numBytes);

            // The bytes are copied into value's own memory. On a little-endian host the first byte
            // lands in the low half, matching how WriteFRefDACValueToEeprom and SetFrefDAC lay the
            // value out.
            fixed (UInt16* p = &value)
            {
                byte* pByte = (byte*)p;
                for (int i = 0; i < numBytes; i++)
                {
                    pByte[i] = DacValArray[i];
                }
            }

            return retVal;
        }
        #endregion read Reference tune value

        #region ExternalReferenceSelect
        /// <summary>
        /// Writes the selection enum as one byte to REF_TUNE_SEL, then sends ISR_SET_REF_TUNE_SEL
        /// only if that write succeeded. The result is false if either step fails.
        /// </summary>
        public bool ExternalReferenceSelect(ReferenceSelectEnum referenceSelect)
        {
            bool retVal;
            Int32 numBytes = 1;
            //FREF TUNE, TAG 0, REF CLOCK SELECT 2, and REF SENSE DETECT AND LOCK = 4 for 1100
            byte[] dataArray = new byte[numBytes];

            dataArray[0] = (byte)referenceSelect;
            retVal = _buss.IoWrite(NiosRegisterRam, REF_TUNE_SEL, ref dataArray, ref numBytes);
            if (retVal)
            {
                numBytes = 1;
                dataArray[0] = ISR_SET_REF_TUNE_SEL;
                retVal = _buss.IoWrite(NiosIsr, 0, ref dataArray, ref numBytes);
            }
            return retVal;
        }
        #endregion

        /// <summary>
        /// Returns false at once when REF_DET is not set. Otherwise it waits in
        /// CheckReferenceDetectAndLockState, which can take up to 20 × 500 ms = 10 s, and then
        /// reports whether REF_DET and REF_LCK are both set.
        /// </summary>
        public bool IsExternalReferenceConnected()
        {
            if (IsExternalReferencePresent() == false)
            {
                return false;
            }

            CheckReferenceDetectAndLockState(); //wait for good state/stable
            return IsExternalReferenceLocked();
        }

        /// <summary>
        /// Performs the same check and also sets lockStatus to the status word masked with 0x104:
        /// 0x104 means detected and locked, 0x004 detected only, and 0 neither. An exception
        /// returns false.
        /// </summary>
        public bool IsExternalReferenceConnected(ref Int32 lockStatus)
        {
            try
            {
                bool refPresentAndLocked = IsExternalReferenceConnected(); //waits for good state/stable
                lockStatus = GetExternalReferenceStatus(REF_LCK + REF_DET);

                return refPresentAndLocked;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region gets schmoo for registers pll_lckd and ref_det
        /// <summary>
        /// True only when both masked bits are present: status 0x0104 passes and 0x0004 fails.
        /// Exceptions from the bus count as not locked.
        /// </summary>
        private bool IsExternalReferenceLocked()
        {
            try
            {
                int doesMatch = REF_LCK + REF_DET;
                return (GetExternalReferenceStatus(doesMatch) == doesMatch);
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion gets schmoo for registers pll_lckd and ref_det
        #region gets schmoo for register ref_det
        /// <summary>
        /// Tests REF_DET alone, so status 0x0004 or 0x0104 counts as present.
        /// </summary>
        private bool IsExternalReferencePresent()
        {
            try
            {
                int doesMatch = REF_DET;
                return (GetExternalReferenceStatus(doesMatch) == doesMatch);
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion gets schmoo for register ref_det
        #region gets schmoo for register ref_det and pll_lckd
        /// <summary>
        /// Asks the firmware to refresh FPGA_SYS_STATUS with ISR_GET_FPGA_SYSTEM_STATUS, waits 10
        /// ms and then until IsrBusy clears, reads the two status bytes and returns the word ANDed
        /// with lockMask. Unlike FanFaultStatus, which sends the same ISR, it does not take
        /// ioLockObj.
        /// </summary>
        private int GetExternalReferenceStatus(int lockMask)
        {
            int refLck;
            Int32 numBytes = 2;
            byte[] dataArray = new byte[numBytes];

            numBytes = 1;
            dataArray[0] = ISR_GET_FPGA_SYSTEM_STATUS;
            _buss.IoWrite(NiosIsr, 0, ref dataArray, ref numBytes);
            Thread.Sleep(10);
            do { } while (IsrBusy());

            numBytes = 2;
            _buss.IoRead(FPGA_SYS_STATUS_0, ref dataArray, numBytes);

            // Low byte first: the bytes 04 01 give 0x0104, and with lockMask 0x104 the result is
            // 0x104.
            refLck = dataArray[0] | (dataArray[1] << 8);
            return refLck & lockMask;
        }
        #endregion gets schmoo for register ref_det and pll_lckd

        //Ensures that  a detect or lock was done, counts 3 times present and 3 times locked or time out
        #region wait until sensed and lock detected readable from register ref_det and pll_lckd
        private void CheckReferenceDetectAndLockState()
        {
            // found counts locked readings and is never reset; lost counts consecutive absent
            // readings and is reset by any present reading. The loop ends after 3 locked reads, 3
            // absences in a row, or 20 passes of 500 ms each, whichever comes first. It returns
            // nothing, so callers re-read the status afterwards.
            int found = 0;
            int lost = 0;
            int lockCount = 0;

            while (found < 3 && lost < 3 && lockCount++ < 20)
            {
                Thread.Sleep(500);
                if (IsExternalReferencePresent() == false)
                {
                    lost++;
                    continue;
                }
                else
                {
                    lost = 0; //reset counters on transitions
                }
                if (IsExternalReferenceLocked())
                {
                    found++;
                }
            }
        }
        #endregion wait until sensed and lock detected readable from register ref_det and pll_lckd

        #region ReadConfiguration
        /// <summary>
        /// Reads the sweep setup back from register RAM one field at a time. Each read overwrites
        /// RetVal, so the flag returned is the result of the final read, of GAIN_RANGING.
        /// </summary>
        public bool ReadConfiguration(ref SweepConfiguration sweepConfiguration)
        {
            bool RetVal = false;
            Int32 CountofDataDwords = 4;
            byte[] ReadBackData = new byte[CountofDataDwords];
            CountofDataDwords = 4; //32 bits

            RetVal = _buss.IoRead(START_FREQUENCY_0, ref ReadBackData, CountofDataDwords);
            // The start frequency is 48 bits: the four bytes at 0..3 form bits 0..31, and the two
            // bytes at 474..475 add bits 32..47. For example, bytes 00 F9 02 95 followed by 01 00
            // give 0x9502F900 + (1 << 32) = 6,794,967,296.
            sweepConfiguration.iStartFrequency =
                ((UInt64)ReadBackData[3] << 24) +
                ((UInt64)ReadBackData[2] << 16) +
                ((UInt64)ReadBackData[1] << 8) +
                ReadBackData[0];
            CountofDataDwords = 2; //16 bits
            RetVal = _buss.IoRead(START_FREQUENCY_4, ref ReadBackData, CountofDataDwords);
            sweepConfiguration.iStartFrequency =
                sweepConfiguration.iStartFrequency +
                ((UInt64)ReadBackData[1] << 40) +
                ((UInt64)ReadBackData[0] << 32);

            CountofDataDwords = 4;
            RetVal = _buss.IoRead(STOP_FREQUENCY_0, ref ReadBackData, CountofDataDwords);
            sweepConfiguration.iStopFrequency =
                ((UInt64)ReadBackData[3] << 24) +
                ((UInt64)ReadBackData[2] << 16) +
                ((UInt64)ReadBackData[1] << 8) +
                ReadBackData[0];

            CountofDataDwords = 2;
            RetVal = _buss.IoRead(STOP_FREQUENCY_4, ref ReadBackData, CountofDataDwords);
            sweepConfiguration.iStopFrequency =
                sweepConfiguration.iStopFrequency +
                ((UInt64)ReadBackData[1] << 40) +
                ((UInt64)ReadBackData[0] << 32);

            CountofDataDwords = 4;
            RetVal = _buss.IoRead(NUMBER_POINTS_0, ref ReadBackData, CountofDataDwords);
            sweepConfiguration.NumPoints =
                ((UInt32)ReadBackData[3] << 24) +
                ((UInt32)ReadBackData[2] << 16) +
                ((UInt32)ReadBackData[1] << 8) +
                ReadBackData[0];

            CountofDataDwords = 4;
            RetVal = _buss.IoRead(NUMBER_AVERAGES_0, ref ReadBackData, CountofDataDwords);
            sweepConfiguration.SamplesPerPoint =
                ((UInt32)ReadBackData[3] << 24) +
                ((UInt32)ReadBackData[2] << 16) +
                ((UInt32)ReadBackData[1] << 8) +
                ReadBackData[0];

            CountofDataDwords = 4;
            RetVal = _buss.IoRead(OUTPUT_POWER_LEVEL_0, ref ReadBackData, CountofDataDwords);
            sweepConfiguration.OutputLevel =
                ((UInt32)ReadBackData[3] << 24) +
                ((UInt32)ReadBackData[2] << 16) +
                ((UInt32)ReadBackData[1] << 8) +
                ReadBackData[0];

            CountofDataDwords = 2;
            // Two bytes are read from address 17, so the DO_IF_CAL byte at 18 becomes the high
            // byte of MeasurementType.
            RetVal = _buss.IoRead(MEASUREMENT_TYPE, ref ReadBackData, CountofDataDwords);
            sweepConfiguration.MeasurementType =
                (UInt16)((ReadBackData[1] << 8) +
                ReadBackData[0]);

            CountofDataDwords = 1;
            RetVal = _buss.IoRead(SINGLE_SWEEP, ref ReadBackData, CountofDataDwords);
            sweepConfiguration.SingleSweep = ReadBackData[0];

            CountofDataDwords = 1;
            RetVal = _buss.IoRead(DITHERING, ref ReadBackData, CountofDataDwords);
            sweepConfiguration.Dithering = ReadBackData[0];

            CountofDataDwords = 1;
            RetVal = _buss.IoRead(CAL_MODE, ref ReadBackData, CountofDataDwords);
            sweepConfiguration.CalMode = ReadBackData[0];

            CountofDataDwords = 1;
            RetVal = _buss.IoRead(GAIN_RANGING, ref ReadBackData, CountofDataDwords);
            sweepConfiguration.GainRanging = ReadBackData[0];

            return RetVal;
        }
        #endregion ReadConfiguration
        #region WriteConfiguration
        /// <summary>
        /// Writes a sweep setup in stages: a 17-byte block at address 0, then the stop frequency's
        /// low 32 bits at 21, then the upper bytes of start, step and stop at 474, 476 and 478,
        /// then the dithering and high-resolution bytes. Each stage runs only if every earlier one
        /// succeeded, so a failure leaves the later registers holding their old values.
        /// </summary>
        public bool WriteConfiguration(UInt64 StartFrequency,
            UInt64 StopFrequency,
            UInt64 FrequencyStep,
            UInt32 NumberOfPoints,
            UInt32 SamplesPerPoint,
            Boolean SingleSweep,
            byte bytDithering,
            byte bytHiResolution)
        {
            Int32 CountofDataDwords = 17; //Max dwords per transfer
            byte[] BytesToSend = new byte[CountofDataDwords];
            bool bRetVal = false;

            //For KittyHawk, maybe we only allow fixed point to keep it simple
            BytesToSend[0] = (byte)(StartFrequency & 0xFFFF);
            BytesToSend[1] = (byte)((StartFrequency >> 8) & 0xFF);
            BytesToSend[2] = (byte)((StartFrequency >> 16) & 0xFF);
            BytesToSend[3] = (byte)((StartFrequency >> 24) & 0xFF);

            BytesToSend[4] = (byte)(FrequencyStep & 0xFF);
            BytesToSend[5] = (byte)((FrequencyStep >> 8) & 0xFF);
            BytesToSend[6] = (byte)((FrequencyStep >> 16) & 0xFF);
            BytesToSend[7] = (byte)((FrequencyStep >> 24) & 0xFF);

            BytesToSend[8] = (byte)(NumberOfPoints & 0xFF);
            BytesToSend[9] = (byte)((NumberOfPoints >> 8) & 0xFF);
            BytesToSend[10] = (byte)((NumberOfPoints >> 16) & 0xFF);
            BytesToSend[11] = (byte)((NumberOfPoints >> 24) & 0xFF);

            BytesToSend[12] = (byte)(SamplesPerPoint & 0xFF);
            BytesToSend[13] = (byte)((SamplesPerPoint >> 8) & 0xFF);
            BytesToSend[14] = (byte)((SamplesPerPoint >> 16) & 0xFF);
            BytesToSend[15] = (byte)((SamplesPerPoint >> 24) & 0xFF);
            // Byte 16 lands at SINGLE_SWEEP: 0xFF means a single sweep and 0x00 the other case.
            if (SingleSweep == true)
            {
                BytesToSend[16] = 0xFF;
            }
            else
            {
                BytesToSend[16] = 0x00;
            }
            //Write frequency range, arrays, count and averages, first part
            bRetVal = _buss.IoWrite(NiosRegisterRam, START_FREQUENCY_0, ref BytesToSend, ref CountofDataDwords);

            //Stop frequency - 1st part
            if (bRetVal == true)
            {
                // The 17-byte buffer is reused. Only the first CountofDataDwords bytes are sent,
                // so leftover bytes beyond that count do not matter.
                BytesToSend[0] = (byte)(StopFrequency & 0xFF);
                BytesToSend[1] = (byte)((StopFrequency >> 8) & 0xFF);
                BytesToSend[2] = (byte)((StopFrequency >> 16) & 0xFF);
                BytesToSend[3] = (byte)((StopFrequency >> 24) & 0xFF);

                CountofDataDwords = 4;
                bRetVal = _buss.IoWrite(NiosRegisterRam, STOP_FREQUENCY_0, ref BytesToSend, ref CountofDataDwords);
            }

            // START_FREQUENCY_4
            if (bRetVal == true)
            {
                BytesToSend[0] = (byte)((StartFrequency >> 32) & 0xFF);
                BytesToSend[1] = (byte)((StartFrequency >> 48) & 0xFF);
                CountofDataDwords = 2;
                bRetVal = _buss.IoWrite(NiosRegisterRam, START_FREQUENCY_4, ref BytesToSend, ref CountofDataDwords);
            }

            // FREQUENCY_STEP_4
            if (bRetVal == true)
            {
                BytesToSend[0] = (byte)((FrequencyStep >> 32) & 0xFF);
                BytesToSend[1] = (byte)((FrequencyStep >> 48) & 0xFF);
                CountofDataDwords = 2;
                bRetVal = _buss.IoWrite(NiosRegisterRam, FREQUENCY_STEP_4, ref BytesToSend, ref CountofDataDwords);
            }

            // STOP_FREQUENCY_4
            if (bRetVal == true)
            {
                BytesToSend[0] = (byte)((StopFrequency >> 32) & 0xFF);
                BytesToSend[1] = (byte)((StopFrequency >> 48) & 0xFF);
                CountofDataDwords = 2;
                bRetVal = _buss.IoWrite(NiosRegisterRam, STOP_FREQUENCY_4, ref BytesToSend, ref CountofDataDwords);
            }

            //Dithering
            if (bRetVal == true)
            {
                BytesToSend[0] = bytDithering;
                CountofDataDwords = 1;
                bRetVal = _buss.IoWrite(NiosRegisterRam, DITHERING, ref BytesToSend, ref CountofDataDwords);
            }

            //Hi-Resolution
            if (bRetVal == true)
            {
                BytesToSend[0] = bytHiResolution;
                CountofDataDwords = 1;
                bRetVal = _buss.IoWrite(NiosRegisterRam, HIRESOLUTION, ref BytesToSend, ref CountofDataDwords);
            }

            // Pauses for _settlingTime (10 ms) before returning, even after a failed write.
            System.Threading.Thread.Sleep(_settlingTime);
            return bRetVal;
        }
        #endregion WriteConfiguration

        #region External trigger
        /// <summary>
        /// Milliseconds that WriteConfiguration sleeps before it returns.
        /// </summary>
        int _settlingTime = 10;  // general in ms used at end of write config
        bool _extTrigEnabled = false;
        /// <summary>
        /// The getter returns the cached value only. The setter caches the value and writes 1 or 0
        /// to EXTERNAL_TRIGGER_ENABLE without checking the result. WriteExternalTriggerConfig
        /// writes the same register but does not update this cache.
        /// </summary>
        public bool ExternalTriggerEnabled
        {
            get
            {
                return _extTrigEnabled;
            }
            set
            {
                _extTrigEnabled = value;

                int NumberOfBytes = 1;
                byte[] bytes = new byte[NumberOfBytes];
                bytes[0] = _extTrigEnabled == true ? (byte)1 : (byte)0;
                _buss.IoWrite(NiosRegisterRam, EXTERNAL_TRIGGER_ENABLE, ref bytes, ref NumberOfBytes);
            }
        }
        #endregion

        #region WriteOutputAttenuation
        /// <summary>
        /// Writes the low 16 bits of AttenValA to EXTRA_ATTEN_0/1, exactly as WriteExtraAtten does.
        /// Bits above 15 are dropped; for example, 0x12345 is sent as 45 23.
        /// </summary>
        public bool WriteOutputAttenuation(UInt32 AttenValA)
        {
            bool RetVal = false;
            Int32 CountofDataDwords = 2;
            byte[] AttenuationValsArray = new byte[CountofDataDwords];

            //Only one atten value for KittyHawk, just use value in EXTRA_ATTEN_0
            AttenuationValsArray[0] = (byte)(AttenValA & 0xFF);
            AttenuationValsArray[1] = (byte)((AttenValA >> 8) & 0xFF);
            RetVal = _buss.IoWrite(NiosRegisterRam, EXTRA_ATTEN_0, ref AttenuationValsArray, ref CountofDataDwords);

            return RetVal;
        }
        #endregion WriteOutputAttenuation

        #region Write Output Level
        /// <summary>
        /// Stores only the low byte of Level, so 300 is sent as 44. If that write succeeds, it then
        /// sends ISR_SET_OUTPUT_POWER_LEVEL, reusing the one-byte buffer.
        /// </summary>
        public bool WriteOutputLevel(UInt32 Level)
        {
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];
            bool retVal = false;

            Data[0] = (byte)(Level & 0xFF);
            retVal = _buss.IoWrite(NiosRegisterRam, OUTPUT_POWER_LEVEL_0, ref Data, ref CountofDataDwords);
            if (retVal)
            {
                Data[0] = ISR_SET_OUTPUT_POWER_LEVEL;
                retVal = _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);
            }
            return retVal;
        }
        // read back output power
        public bool ReadOutputPowerLevel(ref UInt32 Level)
        {
            bool bRet = false;
            Int32 CountofDataDwords = 1;
            byte[] readback = new byte[CountofDataDwords];

            // Only byte 34 is read, so the level returned is in 0..255. Level is left untouched
            // when the read fails.
            if (_buss.IoRead(OUTPUT_POWER_LEVEL_0, ref readback, CountofDataDwords))
            {
                bRet = true;
                Level = readback[0];
            }
            return bRet;

        }
        #endregion Write Output Level

        #region Write Sweep Count
        /// <summary>
        /// Writes the 16-bit count little-endian to SWEEP_COUNT_0/1 (480, 481), with no ISR.
        /// </summary>
        public bool WriteSweepCount(ushort sweepCount)
        {
            Int32 CountofDataDwords = 2;
            byte[] Data = new byte[CountofDataDwords];
            bool retVal;

            Data[0] = (byte)(sweepCount & 0xFF);
            Data[1] = (byte)((sweepCount >> 8) & 0xFF);
            retVal = _buss.IoWrite(NiosRegisterRam, SWEEP_COUNT_0, ref Data, ref CountofDataDwords);
            return retVal;
        }
        // read back sweep count
        public bool ReadSweepCount(ref ushort sweepCount)
        {
            bool bRet = false;
            Int32 CountofDataDwords = 2;
            byte[] readback = new byte[CountofDataDwords];

            if (_buss.IoRead(SWEEP_COUNT_0, ref readback, CountofDataDwords))
            {
                bRet = true;
                // The bytes 2C 01 give 0x012C = 300. sweepCount keeps its old value on a failed
                // read.
                sweepCount = (ushort)((readback[1] << 8) + readback[0]);
            }
            return bRet;
        }

        #endregion Sweep Level

        #region Model configuration
        /// <summary>
        /// Only the low byte of modelConfig is sent; for example, 0x0102 goes out as 0x02.
        /// </summary>
        public bool WriteModelConfig(UInt32 modelConfig)
        {
            Int32 CountofDataDwords = 1;	// KH HW can't support more bytes than the max payload
            byte[] MeasTypeArray = new byte[CountofDataDwords];

            MeasTypeArray[0] = (byte)(modelConfig & 0xFF); // Only 1 byte
            Boolean bRetVal = _buss.IoWrite(NiosRegisterRam, MODEL_CONFIGURATION, ref MeasTypeArray, ref CountofDataDwords);

            return bRetVal;
        }
        #endregion Model configuration

        #region approx IF Gain
        //directly to EEPROM
        public unsafe bool WriteApproxIFGainValues(ifGainRatioData gainData)
        {
            bool retVal = false;
            // The byte count is the struct's unmanaged size, and the struct's raw memory is copied
            // byte for byte, so its layout defines what lands at addresses 66 onward.
            Int32 CountofDataDwords = sizeof(ifGainRatioData);
            byte[] gainRatioValues = new byte[CountofDataDwords];
            byte[] isrCommand = new byte[1];
            byte* gainBytes = (byte*)(&gainData);

            for (int i = 0; i < CountofDataDwords; i++)
            {
                gainRatioValues[i] = gainBytes[i];
            }
            retVal = _buss.IoWrite(NiosRegisterRam, SENS_FACTOR_280K_FWD_REAL_0, ref gainRatioValues, ref CountofDataDwords);
            CountofDataDwords = 1;
            isrCommand[0] = ISR_SAVE_APPROX_IF_GAIN_TO_EEPROM;
            // Wait for completeness before return OR ELSE!
            retVal = _buss.IoWrite(NiosIsr, 0, ref isrCommand, ref CountofDataDwords);
            // Spins without a pause or timeout until BUSY reads zero or the read fails. The value
            // returned is the ISR write's result, not the register write's.
            do { } while (Busy()); // wait for nios isr to clear

            return retVal;
        }
        #endregion Approx IF Gain

        #region read Approx_IF_Gain
        //directly to EEPROM
        public unsafe bool ReadApproxIFGain(ref ifGainRatioData gainData)
        {
            bool retVal = false;
            Int32 CountofDataDwords = sizeof(ifGainRatioData);
            byte[] received = new byte[CountofDataDwords];

            // The struct is filled from the received bytes even when the read failed, so check the
            // returned value before trusting it.
            retVal = _buss.IoRead(SENS_FACTOR_280K_FWD_REAL_0, ref received, CountofDataDwords);

            // Convert it back
            fixed (ifGainRatioData* p = &gainData)
            {
                byte* pByte = (byte*)p;
                for (int i = 0; i < CountofDataDwords; i++)
                {
                    pByte[i] = received[i];
                }
            }
            return retVal;
        }
        #endregion read Approx_IF_Gain

        #region Spurdodge correction data
        /// <summary>
        /// Sends the struct's raw bytes to the data portal and asks the firmware to save them with
        /// ISR_SAVE_SPURDODGE_DATA_TO_EEPROM. The struct is passed by value, so the pointer refers
        /// to this method's own copy for the length of the synchronous call.
        /// </summary>
        public unsafe bool WriteSpurDodgeCorrectionDataToEeprom( spurDodogeCorrectionData correctionData )
        {
            Int32 numBytes = sizeof( spurDodogeCorrectionData );
            byte* pData = (byte*)( &correctionData );
            return WriteDataToEeprom( pData, numBytes, DATA_TRANSFER_PORTAL, ISR_SAVE_SPURDODGE_DATA_TO_EEPROM );
        }        

        /// <summary>
        /// Shared write-then-commit helper. It copies numBytes from pByte into a managed array,
        /// writes that at registerID, sends isrID, waits until BUSY clears and then sleeps 100 ms.
        /// pByte must be valid for numBytes bytes. The value returned is the ISR write's, because
        /// it overwrites the register write's result.
        /// </summary>
        private unsafe bool WriteDataToEeprom( byte* pByte, int numBytes, ushort registerID, byte isrID )
        {
            bool retVal = false;
            byte[] bytesOut = new byte[numBytes];
            byte[] isrCommand = new byte[1];

            for ( int i = 0; i < numBytes; i++ )
            {
                bytesOut[i] = pByte[i];
            }

            retVal = _buss.IoWrite( NiosRegisterRam, registerID, ref bytesOut, ref numBytes );

            numBytes = 1;
            isrCommand[0] = isrID;
            retVal = _buss.IoWrite( NiosIsr, 0, ref isrCommand, ref numBytes );

            // Wait for completeness before return OR ELSE!
            do { } while ( Busy() ); // wait for nios isr to clear
            Thread.Sleep( 100 ); // add settle time, the written values get written too soon after region of EEPROM operations

            return retVal;
        }

        /// <summary>
        /// Reverse of the save. ISR_LOAD_SPURDODGE_DATA_TO_RAM is sent, the method waits on BUSY,
        /// and then it reads sizeof(spurDodogeCorrectionData) bytes from the portal into the
        /// struct. The struct is overwritten even if the read failed.
        /// </summary>
        public unsafe bool ReadSpurDodgeCorrectionDataFromEeprom( ref spurDodogeCorrectionData correctionData )
        {
            bool retVal = false;
            Int32 numBytes = 1;
            byte[] ByteToSend = new byte[] { ISR_LOAD_SPURDODGE_DATA_TO_RAM };

            retVal = _buss.IoWrite( NiosIsr, 0, ref ByteToSend, ref numBytes );

            // Wait for completeness before return OR ELSE!
            do { } while ( Busy() ); // wait for nios isr to clear

            numBytes = sizeof( spurDodogeCorrectionData );
            byte[] received = new byte[numBytes];
            retVal = _buss.IoRead( DATA_TRANSFER_PORTAL, ref received, numBytes );

            // Convert it back
            fixed ( spurDodogeCorrectionData* p = &correctionData )
            {
                byte* pByte = (byte*)p;
                for ( int i = 0; i < numBytes; i++ )
                {
                    pByte[i] = received[i];
                }
            }
            return retVal;
        }
        #endregion

        #region IsIFGainValid
        //directly to EEPROM
        public Boolean ReadIFGainValid()
        {
            Int32 CountofDataDwords = 1;
            byte[] ReceivedData = new byte[CountofDataDwords];
            Boolean bIFGainValid = false;

            // The flag counts as set only when the byte is exactly 1; 0, 0xFF or any other value
            // reads as not valid.
            _buss.IoRead(IF_GAIN_VALID, ref ReceivedData, CountofDataDwords);

            //Check to see if flag set to indicate cal data present
            if (ReceivedData[0] == 1)
            {
                bIFGainValid = true;
            }
            else
            {
                bIFGainValid = false;
            }

            return bIFGainValid;
        }
        #endregion IsIFGainValid

        #region IsIFReceiverGainCalValid
        //directly to EEPROM
        public Boolean IsIFReceiverGainCalValid()
        {
            Int32 CountofDataDwords = 1;
            byte[] ReceivedData = new byte[CountofDataDwords];
            Boolean bIFReceiverGainValid = false;

            // An exception from the read is traced and swallowed, and the flag is then judged from
            // the buffer as it stands.
            try
            {
                _buss.IoRead(IF_RECV_GAIN_VALID, ref ReceivedData, CountofDataDwords);
            }
            catch (Exception Err)
            {
                Trace.WriteLine(Err.Message);
            }
            // Check to see if flag set to indicate cal data present
            if (ReceivedData[0] == 1)
            {
                bIFReceiverGainValid = true;
            }
            else
            {
                bIFReceiverGainValid = false;
            }

            return bIFReceiverGainValid;
        }
        #endregion IsIFReceiverGainCalValid

        #region mgnTemp
        /// <summary>
        /// Requests a fresh reading with ISR_READ_TEMPERATURE under ioLockObj, spins until IsrBusy
        /// clears, then decodes the two bytes at TEMPERATURE_READING.
        /// </summary>
        public double ReadTemperature()
        {

            Int32 CountofDataDwords = 2;
            byte[] ReadBackData = new byte[CountofDataDwords];
            double calcTemperature = 0.0;
            UInt16 signedData = 0;
            lock (ioLockObj)
            {
                CountofDataDwords = 1;
                ReadBackData[0] = ISR_READ_TEMPERATURE;
                _buss.IoWrite(NiosIsr, 0, ref ReadBackData, ref CountofDataDwords);
                do { } while (IsrBusy());

                CountofDataDwords = 2;
                _buss.IoRead(TEMPERATURE_READING, ref ReadBackData, CountofDataDwords);

                // Only the low 2 bits of the high byte are kept, giving a 10-bit raw value in
                // 0..0x3FF.
                signedData = ReadBackData[0];
                signedData += (UInt16)((ReadBackData[1] & 0x03) << 8);
                calcTemperature = 0;
                // Values from 0x200 upward are negative in 10-bit two's complement. For example,
                // 0x3FC gives 1020 - 1024 = -4, returned as -1.0 after the 0.25 scale, and 0x064
                // gives 100, returned as 25.0.
                if (signedData >= 0x200)
                {
                    calcTemperature = signedData - 0x400;
                }
                else
                {
                    calcTemperature = signedData;
                }
            }//lock
            return calcTemperature * 0.25;
        }
        #endregion temp
        //voltage mon is bytes 420-439 in Memory Map, readback starts at 420, offset zero
        // dac val write at 406-415



        #region Config info
        #region read internal config info
        public ConfigInfo_KH ReadConfigInfo()
        {
            // Reads the 72-byte configuration block at CONFIG_INFO and unpacks it: serial number
            // (0..3), model text (4..15), power-on count (16..19), board id text (20..31), hours
            // (32..35), 32 option bytes (36..67) and external serial number (68..71). All numbers
            // are little-endian.
            int dataCount = SIZEOF_CONFIG_STRUCT;
            int i = 0;
            byte[] data = new byte[dataCount];
            ConfigInfo_KH configData = new ConfigInfo_KH();
            configData.OptionsInstalled = new byte[32];
            Encoding enc = Encoding.ASCII;
            char[] charsToTrim = new char[] { '$' };

            Int32 CountofDataDwords = 1;
            byte[] NumberOfBytes = new byte[CountofDataDwords];

            lock (ioLockObj)
            {

                // The byte sent is 36, the same value as ISR_READ_CONFIG_INFO, so it goes out as
                // that ISR command before the block is read.
                NumberOfBytes[0] = IFGAIN_CAL_POWER_LEVEL;  //issue with header versions on alternate kits, do this each time
                // The ISR is skipped when BUSY is already set, and the block is then read as it
                // currently stands. Otherwise the method waits in 1 ms steps for BUSY to clear.
                if (!Busy())
                {
                    _buss.IoWrite(NiosIsr, 0, ref NumberOfBytes, ref CountofDataDwords);
                    while (Busy())
                    {
                        Thread.Sleep(1);
                    }
                }
                _buss.IoRead(CONFIG_INFO, ref data, dataCount);
            }

            int checkSum = 0;
            for (i = 0; i < dataCount; i++)
            {
                checkSum = checkSum + data[i];
            }
            // ASCII text with any padding still attached; the $ trimming below removes it.
            configData.ModelNumber = enc.GetString(data, 4, 12); //starts at offset 4 after the serial number and is 12 bytes
            configData.BoardID = enc.GetString(data, 20, 12);
            // Little-endian: the bytes 78 56 34 12 give 0x12345678.
            configData.SerialNumber = ((UInt32)data[3 + 0] << 24) + ((UInt32)data[2 + 0] << 16) + ((UInt32)data[1 + 0] << 8) + data[0 + 0];


            configData.NumberOfPowerOns = ((UInt32)data[3 + 16] << 24) + ((UInt32)data[2 + 16] << 16) + ((UInt32)data[1 + 16] << 8) + data[0 + 16];
            configData.HoursOfOperation = ((UInt32)data[3 + 32] << 24) + ((UInt32)data[2 + 32] << 16) + ((UInt32)data[1 + 32] << 8) + data[0 + 32];
            i = 0;//32 bytes for options
            for (; i < 32; i++)
            {
                // IFGAIN_CAL_POWER_LEVEL (36) serves here as the starting offset of the options,
                // matching where WriteConfigInfo places OptionsInstalled[0].
                configData.OptionsInstalled[i] = data[i + IFGAIN_CAL_POWER_LEVEL];
            }
            configData.ExternalSerialNumber = ((UInt32)data[3 + 68] << 24) + ((UInt32)data[2 + 68] << 16) + ((UInt32)data[1 + 68] << 8) + data[0 + 68];
            #region remove $ in config info
            // TrimEnd removes only trailing $ characters, the padding WriteConfigInfo adds; a $
            // inside the text is kept.
            if (configData.ModelNumber.Contains( "$" )) //remove from model string
            {
                configData.ModelNumber = configData.ModelNumber.TrimEnd(charsToTrim);
            }
            if (configData.BoardID.Contains("$")) //remove from Board ID string
            {
                configData.BoardID = configData.BoardID.TrimEnd(charsToTrim);
            }
            #endregion remove $ in config info

            return configData;
        }
        #endregion read internal config info
        #region write internal config info
        /// <summary>
        /// Builds the same 72-byte layout that ReadConfigInfo parses, writes it to CONFIG_INFO,
        /// sends ISR_WRITE_CONFIG_INFO and waits in 1 ms steps until EEPROM_BUSY clears.
        /// OptionsInstalled must hold at least 32 bytes, or the copy throws
        /// IndexOutOfRangeException. The value returned is the ISR write's.
        /// </summary>
        public bool WriteConfigInfo(ConfigInfo_KH ConfigurationData)
        {
            bool bRet = false;
            int dataCount = SIZEOF_CONFIG_STRUCT;
            int i = 0;
            int isrCount = 1;
            Encoding enc = Encoding.ASCII;
            // 72 / 6 = 12, the width of both text fields.
            byte[] model = new byte[dataCount / 6];
            byte[] board = new byte[dataCount / 6];
            byte[] submitData = new byte[dataCount];
            byte[] NumberOfBytes = new byte[ isrCount];
            byte[] gblModel = enc.GetBytes(ConfigurationData.ModelNumber);
            byte[] gblBoard = enc.GetBytes(ConfigurationData.BoardID);

            i = 0;
            for (; i < 12; i++) //model number is buffer size
            {
                if (i < gblModel.Length)
                {
                    model[i] = gblModel[i];
                }
                else
                {
                    // Short strings are padded with 36, the ASCII code of $, which ReadConfigInfo
                    // trims off again. For example, "AB12" is stored as AB12 followed by eight $
                    // characters. Text longer than 12 bytes is cut at 12.
                    model[i] = IFGAIN_CAL_POWER_LEVEL;
                }
            }
            i = 0;
            for (; i < 12; i++)// Board ID is 12 characters max
            {
                if (i < gblBoard.Length)
                {
                    board[i] = gblBoard[i];
                }
                else
                {
                    board[i] = IFGAIN_CAL_POWER_LEVEL;
                }
            }
            // Numbers are packed little-endian, the inverse of the shifts in ReadConfigInfo.
            submitData[0] = (byte)ConfigurationData.SerialNumber;
            submitData[1] = (byte)((ConfigurationData.SerialNumber >> 8) & 0xFF);
            submitData[2] = (byte)((ConfigurationData.SerialNumber >> 16) & 0xFF);
            submitData[3] = (byte)((ConfigurationData.SerialNumber >> 24) & 0xFF);
            submitData[4] = model[0];
            submitData[5] = model[1];
            submitData[6] = model[2];
            submitData[7] = model[3];
            submitData[8] = model[4];
            submitData[9] = model[5];
            submitData[10] = model[6];
            submitData[11] = model[7];
            submitData[12] = model[8];
            submitData[13] = model[9];
            submitData[14] = model[10];
            submitData[15] = model[11];
            submitData[16] = (byte)ConfigurationData.NumberOfPowerOns;
            submitData[17] = (byte)((ConfigurationData.NumberOfPowerOns >> 8) & 0xFF);
            submitData[18] = (byte)((ConfigurationData.NumberOfPowerOns >> 16) & 0xFF);
            submitData[19] = (byte)((ConfigurationData.NumberOfPowerOns >> 24) & 0xFF);
            submitData[20] = board[0];
            submitData[21] = board[1];
            submitData[22] = board[2];
            submitData[23] = board[3];
            submitData[24] = board[4];
            submitData[25] = board[5];
            submitData[26] = board[6];
            submitData[27] = board[7];
            submitData[28] = board[8];
            submitData[29] = board[9];
            submitData[30] = board[10];
            submitData[31] = board[11];
            submitData[32] = (byte)ConfigurationData.HoursOfOperation;
            submitData[33] = (byte)((ConfigurationData.HoursOfOperation >> 8) & 0xFF);
            submitData[34] = (byte)((ConfigurationData.HoursOfOperation >> 16) & 0xFF);
            submitData[35] = (byte)((ConfigurationData.HoursOfOperation >> 24) & 0xFF);
            submitData[36] = ConfigurationData.OptionsInstalled[0];
            submitData[37] = ConfigurationData.OptionsInstalled[1];
            submitData[38] = ConfigurationData.OptionsInstalled[2];
            submitData[39] = ConfigurationData.OptionsInstalled[3];
            submitData[40] = ConfigurationData.OptionsInstalled[4];
            submitData[41] = ConfigurationData.OptionsInstalled[5];
            submitData[42] = ConfigurationData.OptionsInstalled[6];
            submitData[43] = ConfigurationData.OptionsInstalled[7];
            submitData[44] = ConfigurationData.OptionsInstalled[8];
            submitData[45] = ConfigurationData.OptionsInstalled[9];
            submitData[46] = ConfigurationData.OptionsInstalled[10];
            submitData[47] = ConfigurationData.OptionsInstalled[11];
            submitData[48] = ConfigurationData.OptionsInstalled[12];
            submitData[49] = ConfigurationData.OptionsInstalled[13];
            submitData[50] = ConfigurationData.OptionsInstalled[14];
            submitData[51] = ConfigurationData.OptionsInstalled[15];
            submitData[52] = ConfigurationData.OptionsInstalled[16];
            submitData[53] = ConfigurationData.OptionsInstalled[17];
            submitData[54] = ConfigurationData.OptionsInstalled[18];
            submitData[55] = ConfigurationData.OptionsInstalled[19];
            submitData[56] = ConfigurationData.OptionsInstalled[20];
            submitData[57] = ConfigurationData.OptionsInstalled[21];
            submitData[58] = ConfigurationData.OptionsInstalled[22];
            submitData[59] = ConfigurationData.OptionsInstalled[23];
            submitData[60] = ConfigurationData.OptionsInstalled[24];
            submitData[61] = ConfigurationData.OptionsInstalled[25];
            submitData[62] = ConfigurationData.OptionsInstalled[26];
            submitData[63] = ConfigurationData.OptionsInstalled[27];
            submitData[64] = ConfigurationData.OptionsInstalled[28];
            submitData[65] = ConfigurationData.OptionsInstalled[29];
            submitData[66] = ConfigurationData.OptionsInstalled[30];
            submitData[67] = ConfigurationData.OptionsInstalled[31];
            submitData[68] = (byte)ConfigurationData.ExternalSerialNumber;
            submitData[69] = (byte)((ConfigurationData.ExternalSerialNumber >> 8) & 0xFF);
            submitData[70] = (byte)((ConfigurationData.ExternalSerialNumber >> 16) & 0xFF);
            submitData[71] = (byte)((ConfigurationData.ExternalSerialNumber >> 24) & 0xFF);
            #region write from local array to hardware
            // The whole block goes out in one register write of 72 bytes starting at address 200.
            bRet = _buss.IoWrite(NiosRegisterRam, CONFIG_INFO, ref submitData, ref dataCount);
            #endregion write from local array to hardware

            #region reset data
            isrCount = 1;
            NumberOfBytes[0] = ISR_WRITE_CONFIG_INFO;
            // The ISR write's result replaces the block write's result. The method then blocks
            // until the EEPROM write finishes.
            bRet = _buss.IoWrite(NiosIsr, 0, ref NumberOfBytes, ref isrCount);
            #endregion reset data
            // Wait for completeness before return OR ELSE!
            while (EepromBusy())
            {
                Thread.Sleep(1);
            } // wait for nios isr to clear
            return bRet;
        }
        #endregion write internal config info

        #region write back hours of operation
        /////Save Hours of Op By Itself
        public bool SaveHoursOfOperation(UInt32 hours)
        {
            // Updates only the four hours bytes at 232 and commits them with
            // ISR_SAVE_HOURS_OF_OPERATION under ioLockObj. The ISR is sent only if the register
            // write succeeded, and the method then spins until IsrBusy clears.
            Int32 CountofDataDwords = 4;
            byte[] NumberOfBytes = new byte[CountofDataDwords];
            Boolean bRetVal = false;

            NumberOfBytes[0] = (byte)(hours);
            NumberOfBytes[1] = (byte)((hours >> 8) & 0xFF);
            NumberOfBytes[2] = (byte)((hours >> 16) & 0xFF);
            NumberOfBytes[3] = (byte)((hours >> 24) & 0xFF);
            lock (ioLockObj)
            {
                bRetVal = _buss.IoWrite(NiosRegisterRam, CONFIG_INFO_HOURS_OF_OPERATION, ref NumberOfBytes, ref CountofDataDwords);

                if (bRetVal == true)
                {
                    CountofDataDwords = 1;
                    NumberOfBytes[0] = ISR_SAVE_HOURS_OF_OPERATION;
                    bRetVal = _buss.IoWrite(NiosIsr, 0, ref NumberOfBytes, ref CountofDataDwords);

                    do
                    {
                    }
                    while (IsrBusy());
                }
            }//lock
            return bRetVal;
        }
        #endregion write back hours of operation
        #endregion Config info

        #region write external trigger config
        /// <summary>
        /// Writes the low byte of ExtTrigState to EXTERNAL_TRIGGER_ENABLE; the
        /// ExternalTriggerEnabled cache is not updated.
        /// </summary>
        public bool WriteExternalTriggerConfig(UInt32 ExtTrigState)
        {
            bool bRet = false;
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            Data[0] = (byte)ExtTrigState;
            bRet = _buss.IoWrite(NiosRegisterRam, EXTERNAL_TRIGGER_ENABLE, ref Data, ref CountofDataDwords);
            return bRet;
        }
        #endregion write external trigger config
        #region end of sweep status
        /// <summary>
        /// Returns the raw END_OF_SWEEP_FLAG byte (0..255) read through IoRead. EndOfSweep reads
        /// the same address through the driver path and reports only whether it equals 1.
        /// </summary>
        public int GetEndOfSweepStatus()
        {
            Int32 CountofDataDwords = 1;
            Int32 Data;
            byte[] ReadBackData = new byte[CountofDataDwords];
            _buss.IoRead(END_OF_SWEEP_FLAG, ref ReadBackData, CountofDataDwords);
            Data = Convert.ToInt32(ReadBackData[0]);
            return Data;
        }
        #endregion end of sweep status

        #region attens
        /// <summary>
        /// Maps the requested gain to a step index: 0, 10, 20 and 30 become 0..3, UInt32.MaxValue
        /// becomes 255, and any other value, such as 15, becomes 0.
        /// </summary>
        public bool WriteTransIFGain(UInt32 GainVal)
        {
            bool bRet = false;
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            switch (GainVal)
            {
                case 0:
                    Data[0] = 0;
                    break;
                case 10:
                    Data[0] = 1;
                    break;
                case 20:
                    Data[0] = 2;
                    break;
                case 30:
                    Data[0] = 3;
                    break;
                case UInt32.MaxValue:
                    Data[0] = 255;
                    break;
                default:
                    Data[0] = 0;
                    break;
            }

            bRet = _buss.IoWrite(NiosRegisterRam, TRANS_IF_GAIN, ref Data, ref CountofDataDwords);
            return bRet;
        }
        /// <summary>
        /// Uses the same mapping as WriteTransIFGain, written to INCD_IF_GAIN (47).
        /// </summary>
        public bool WriteIncdReflIFGain(UInt32 GainVal)
        {
            bool bRet = false;
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            switch (GainVal)
            {
                case 0:
                    Data[0] = 0;
                    break;
                case 10:
                    Data[0] = 1;
                    break;
                case 20:
                    Data[0] = 2;
                    break;
                case 30:
                    Data[0] = 3;
                    break;
                case UInt32.MaxValue:
                    Data[0] = 255;
                    break;
                default:
                    Data[0] = 0;
                    break;
            }

            bRet = _buss.IoWrite(NiosRegisterRam, INCD_IF_GAIN, ref Data, ref CountofDataDwords);
            return bRet;
        }
        /// <summary>
        /// Only the input 1 writes 1 to TURN_OFF_RF_AMP; any other input, including 2, writes 0.
        /// </summary>
        public bool WriteTransRFAmpOff(UInt32 OnOff)
        {
            bool bRet = false;
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            if (OnOff == 1)
            {
                Data[0] = 1;
            }
            else
            {
                Data[0] = 0;
            }
            bRet = _buss.IoWrite(NiosRegisterRam, TURN_OFF_RF_AMP, ref Data, ref CountofDataDwords);
            return bRet;
        }
        #endregion attens

        #region version numbers

        /// <summary>
        /// Chooses where the versions come from. Boards not recognised as rev 2 read the running
        /// versions at 19/20. Rev-2 boards read running versions with high bytes while
        /// ExpectUserConfigurationVersionInfo is true, and the factory versions otherwise.
        /// </summary>
        public bool GetVersionNumbers(ref int USBVersion, ref int RainbowVersion)
        {
            if (false == IsRev2HW())
            {
                return GetRunningVersionNumbers(ref USBVersion, ref RainbowVersion);
            }

            if (ExpectUserConfigurationVersionInfo)
            {
                return GetRunningVersionNumbersRev2(ref USBVersion, ref RainbowVersion);
            }

            // Note the argument order: the factory core version lands in RainbowVersion and the
            // factory NIOS version in USBVersion.
            return GetFactoryVersionNumbersRev2(ref RainbowVersion, ref USBVersion);
        }

        /// <summary>
        /// Byte 19 goes to USBVersion and byte 20 to RainbowVersion, each in 0..255; both outputs
        /// become 0 when the read fails.
        /// </summary>
        private bool GetRunningVersionNumbers(ref int USBVersion, ref int RainbowVersion)
        {
            byte[] VersionNumbers = new byte[2];
            bool bRetVal = ReadUSBData(VERSION_NUMBER_NIOS, ref VersionNumbers, 2);
            if (bRetVal)
            {
                USBVersion = VersionNumbers[0];
                RainbowVersion = VersionNumbers[1];
            }
            else
            {
                USBVersion = 0;
                RainbowVersion = 0;
            }
            return bRetVal;
        }

        /// <summary>
        /// Combines the low bytes at 19/20 with the high bytes at 483/484. The high-byte read's
        /// result is not checked; only the low-byte read decides success.
        /// </summary>
        private bool GetRunningVersionNumbersRev2(ref int USBVersion, ref int RainbowVersion)
        {
            byte[] VersionNumbersL = new byte[2];
            byte[] VersionNumbersH = new byte[2];

            bool bRetVal = ReadUSBData(VERSION_NUMBER_NIOS, ref VersionNumbersL, 2);
            ReadUSBData(VERSION_NUMBER_NIOS_HB, ref VersionNumbersH, 2);

            if (bRetVal)
            {
                // For example, low bytes 05 03 and high bytes 01 00 give USBVersion 0x0105 = 261
                // and RainbowVersion 3.
                USBVersion = VersionNumbersL[0] + (VersionNumbersH[0] << 8);
                RainbowVersion = VersionNumbersL[1] + (VersionNumbersH[1] << 8);
            }
            else
            {
                USBVersion = 0;
                RainbowVersion = 0;
            }
            
            return bRetVal;
        }
        
        /// <summary>
        /// Reads the four factory version bytes at 187..190 in one call; each value is stored high
        /// byte first.
        /// </summary>
        public bool GetFactoryVersionNumbersRev2(ref int core, ref int nios)
        {
            int count = 4;
            byte[] VersionNumbers = new byte[count];
            bool bRetVal = ReadUSBData(FPGA_FACTORY_VER_NIOS_H, ref VersionNumbers, count);

            if (bRetVal)
            {
                // For example, the bytes 01 02 00 14 give nios 0x0102 = 258 and core 0x0014 = 20.
                nios = VersionNumbers[1] + (VersionNumbers[0] << 8);
                core = VersionNumbers[3] + (VersionNumbers[2] << 8);

            }
            else
            {
                core = 0;
                nios = 0;
            }

            return bRetVal;

        }
        /// <summary>
        /// Reads the two-byte measured board id low byte first, or sets BoardID to 0 when the read
        /// fails.
        /// </summary>
        public bool GetBoardID(ref int BoardID)
        {
            int count = 2;
            byte[] BoardData = new byte[count];
            bool bRetVal = _buss.IoRead(VMON_BOARDID_0, ref BoardData, count);
            if (bRetVal)
            {
                BoardID = BoardData[0] | (BoardData[1] << 8);
            }
            else
            {
                BoardID = 0;
            }

            return bRetVal;
        }

        /// <summary>
        /// Accepts a measured id within ±5% of the nominal id, so for 609 anything from 578.55 to
        /// 639.45 matches. The bands around the five board ids do not overlap; the closest pair,
        /// 609 and 683, top out at 639.45 and start at 648.85. So at most one entry matches.
        /// </summary>
        private bool IsSameBoardID(int potentialBoardId, int measuredBoardId)
        {
            if ((measuredBoardId <= (potentialBoardId * BoardIdUpperToleranceFactor)))
            {
                if (measuredBoardId >= (potentialBoardId * BoardIdLoweToleranceFactor))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns "Unknown" when the read fails or no id is within tolerance, and otherwise the
        /// name of the matching entry.
        /// </summary>
        public string GetMainboardIdString()
        {
            int boardId = -1;
            string boardName = "Unknown";

            if (GetBoardID(ref boardId))
            {
                foreach (KeyValuePair<int, string> entry in BoardIdStringLookup)
                {
                    if (IsSameBoardID(entry.Key, boardId))
                    {
                        boardName = entry.Value;
                        break;
                    }
                }
            }

            return boardName;
        }

        /// <summary>
        /// True when the measured id falls within tolerance of any Rev2HwIds entry; a failed board
        /// id read counts as not rev 2. Each call reads the hardware again.
        /// </summary>
        public bool IsRev2HW()
        {
            int boardId = -1;

            if (GetBoardID(ref boardId))
            {
                foreach (int id in Rev2HwIds)
                {
                    if (IsSameBoardID(id, boardId))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares by name string, not by id, so the two ids mapped to "82164-3" are both covered
        /// by that one string.
        /// </summary>
        public bool IsFpgaUpdateAllowed(string boardIdString)
        {
            return BoardIdStringLookup.ContainsValue(boardIdString);
        }
        #endregion version numbers
        #region FR9 factory cal results
        //this function will be called for n cal points where n is read from the EEPROM
        //factory cal is setting of FOS and attens and normalizing at 82.5 and then
        //using these normalized values at other frequencies 6GHz+
        //check this data and resend as needed for normalization
        //transmission should be weighted by the forward and reverse incd and refl
        //VA/VR,VC/VR  to each side of the VNA and each direction
        //this will be one of the cal values in ram for normalization of the attens
        public short GetFactoryCalResults(int CalIndex)
        {
            byte[] readData = new byte[1];
            short retVal = -1;
            // Returns the byte at MEASUREMENT_IFGAINDACB_0 + CalIndex as 0..255, or -1 when the
            // read fails; for example, CalIndex 3 reads address 151.
            if (_buss.IoRead((ushort)(MEASUREMENT_IFGAINDACB_0 + CalIndex), ref readData, 1))
            {
                retVal = readData[0];
            }
            return retVal;

        }
        #endregion FR9 factory cal results
        #region NIOS RAM Read and Write
        #region Get Num Points (manual prediction of sweep time)
        /// <summary>
        /// Rebuilds the little-endian point count at 8..11. It returns 0 on a failed read, which
        /// callers cannot tell apart from a stored count of zero.
        /// </summary>
        public UInt32 GetNumPointsInSweep()
        {
            UInt32 retVal = 0;
            Int32 CountofDataDwords = 4;
            byte[] ReadBackData = new byte[CountofDataDwords];

            if (ReadUSBData(NUMBER_POINTS_0, ref ReadBackData, CountofDataDwords))
            {
                retVal =
                    ((UInt32)ReadBackData[3] << 24) +
                    ((UInt32)ReadBackData[2] << 16) +
                    ((UInt32)ReadBackData[1] << 8) +
                    ReadBackData[0];
            }
            return retVal;
        }
        #endregion Get Num Points (manual prediction of sweep time)

        #region NIOS RAM Read of voltage monitors values
        /// <summary>
        /// readings array indexed by 
        /// 0  VMON_p3V3VD
        /// 1  VMON_p3VA
        /// 2  VMON_p5VA
        /// 3  VMON_p5V8A
        /// 4  VMON_pVSYS
        /// 5  VMON_p1V8VD
        /// 6  VMON_n5VA
        /// 7  VMON_p4VA
        /// 8  VMON_p2V5A
        /// 9  VMON_NOT_USED
        /// 10 VMON_BOARDID;
        /// </summary>
        /// <param name="readings"></param>
        /// <returns></returns>
        public unsafe bool GetVoltageMonitorReadings(ref short[] readings)
        {
            // Asks the firmware to refresh the monitors with ISR_DEBUG_READ_VOLTAGE_MONITOR, then
            // waits in 20 ms steps until BUSY clears before reading.
            bool bRetVal = UpdateVoltageMonitorValues();
            if (bRetVal == false)
            {
                return false;
            }

            while (Busy())
            {
                Thread.Sleep(20);
            }	// wait for completeness before returning values in RAM

            int i;
            int count = 11;
            // The caller's array is replaced by a new one of 11 entries, one for each two-byte
            // reading listed above.
            readings = new short[count];

            fixed (short* pShort = readings)
            {
                byte* pByte = (byte*)pShort;
                int numberOfBytes = count * 2;
                byte[] data = new byte[numberOfBytes];
                // All 22 bytes from 420..441 are read in one call and copied into the array's
                // memory, even if the read failed. Each short is formed in the host's byte order
                // from two consecutive register bytes, so on a little-endian host the bytes 34 12
                // become 0x1234.
                bRetVal = ReadUSBData(VMON_p3V3VD_0, ref data, numberOfBytes);
                for (i = 0; i < numberOfBytes; i++)
                {
                    *pByte++ = data[i];
                }
            }
            return bRetVal;
        }
        #endregion NIOS RAM Read of voltage monitors values

        #region Read NIOS RAM
        // Read counts bytes from a NIOS RAM offset
        public bool ReadUSBData(UInt16 Address, ref byte[] Data, int NumberOfBytes)
        {
            // Thin pass-through to the bus read; WriteUSBData is the write counterpart and uses
            // the register RAM target.
            bool bRet = _buss.IoRead(Address, ref Data, NumberOfBytes);

            return bRet;
        }
        #endregion Read NIOS Ram

        #region Write NIOS RAM
        // WriteUSBData - writes bytes to NIOS RAM	
        public bool WriteUSBData(UInt16 Address, ref byte[] Data, ref int NumberOfBytes)
        {
            return _buss.IoWrite(NiosRegisterRam, Address, ref Data, ref NumberOfBytes);
        }
        #endregion Write NIOS Ram
        #endregion NIOS RAM Read and WRite

        #region NIOS ISRs
        #region Start sweep
        // This sets the isr to start the sweep with the finished array of complex points
        // (frequencies and numbers)

        public bool StartSweep()
        {
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            // Sends ISR_TRIGGER_TESTBIT_1 (37) as the start command, without waiting.
            Data[0] = ISR_TRIGGER_TESTBIT_1;	//Start sweep - call AF vs AC
            return _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);
        }
        #endregion Start sweep
        #region nios list sweep
        /// <summary>
        /// Sends ISR_START_LIST_SWEEP under ioLockObj, so it cannot interleave with a locked
        /// exchange already in progress.
        /// </summary>
        public bool StartListSweep()
        {
            bool RetVal = false;
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_START_LIST_SWEEP;
            lock (ioLockObj)
            {
                RetVal = _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
            }//lock
            return RetVal;
        }
        #endregion nios list sweep


        /// <summary>
        /// Sends ISR_START_SYNCHRONOUS_SWEEP and returns the write's result without waiting for
        /// BUSY.
        /// </summary>
        public bool StartSynchronousSweep()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_START_SYNCHRONOUS_SWEEP;
            return _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
        }

        /// <summary>
        /// Sends ISR_STOP_SWEEP and returns at once without waiting for BUSY.
        /// </summary>
        public bool StopSweep()
        {
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            Data[0] = ISR_STOP_SWEEP;	//Stop sweep - call AF vs AC
            return _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);
        }

        /// <summary>
        /// Sends ISR_HOLD_SWEEP and returns the write's result without waiting.
        /// </summary>
        public bool HoldSweep()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_HOLD_SWEEP;
            bool retVal = _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);

            return retVal;
        }
        /// <summary>
        /// Bounded form of the busy wait. A non-positive timeout returns at once; otherwise it
        /// polls Busy with 1 ms waits until Busy clears or the StopWatch built from timeoutValue_ms
        /// reports TimedOut. The caller is not told which of the two happened.
        /// </summary>
        public void WaitOnNiosBusy(long timeoutValue_ms)
        {
            if (timeoutValue_ms <= 0)
                return;
            StopWatch sw = new StopWatch(timeoutValue_ms);
            sw.Go();
            while (Busy())
            {
                sw.Wait(1);
                if (sw.TimedOut())
                    return;
            }
        }
        public bool SynchronousMeasureAndHold()
        {
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            Data[0] = ISR_SYNCHRONOUS_MEASURE_AND_HOLD;
            return _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);
        }
        /// <summary>
        /// Sends ISR_SET_SINGLE_FREQUENCY and returns without waiting.
        /// </summary>
        public bool SetSingleFrequency()
        {
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            Data[0] = ISR_SET_SINGLE_FREQUENCY;	//set single frequency - call AF vs AC
            return _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);
        }
        public bool RefreshDebugData()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_REFRESH_DEBUG_VALUES;
            return _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
        }

        /// <summary>
        /// Only sends ISR_READ_SINGLE_FREQUENCY; the value returned is the write's result, not a
        /// reading.
        /// </summary>
        public bool GetSingleReading()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_READ_SINGLE_FREQUENCY;
            return _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
        }
        #endregion NIOS ISRs

        /// <summary>
        /// Sends ISR_START_DEADBEEF_TEST without waiting; StopDeadBeefTest sends the matching stop
        /// code.
        /// </summary>
        public bool StartDeadBeefTest()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_START_DEADBEEF_TEST;
            return _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
        }
        public bool StopDeadBeefTest()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_STOP_DEADBEEF_TEST;
            return _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
        }

        #region Get sweep data whether it be results of a sweep or a list of frequencies
        /// <summary>
        /// Bulk reads up to NumberOfBytes into the memory behind Data under ioLockObj, so that
        /// memory must hold at least that many bytes. Unlike GetMeasurementData, it does not check
        /// IsFpgaUpdateInProgress.
        /// </summary>
        public bool GetDeadBeefTestData(IntPtr Data, ref Int32 NumberOfBytes)
        {
            bool bRetVal = false;

            lock (ioLockObj)
            {
                bRetVal = _buss.IoBulkRead(ref Data, ref NumberOfBytes);
            }


            return bRetVal;
        }

        #region debug isrs
        /// <summary>
        /// Each debug trigger below sends one command byte and returns the write's result without
        /// waiting for BUSY.
        /// </summary>
        public bool ProgramFRPLL()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_PROGRAM_FR_PLL_DEBUG;
            return _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
        }

        public bool ProgramDebugValues()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_PROGRAM_DEBUG_VALUES;
            return _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
        }

        public bool ProgramOutputValues()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_DEBUG_PROGRAM_OUTPUT_VALUES;
            return _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
        }

        /// <summary>
        /// Refreshes the VMON registers. GetVoltageMonitorReadings calls this and then waits on
        /// BUSY before it reads.
        /// </summary>
        public bool UpdateVoltageMonitorValues()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_DEBUG_READ_VOLTAGE_MONITOR;
            return _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
        }

        /// <summary>
        /// Sends ISR_SAVE_FREF_VAL_TO_EEPROM. WriteFRefDACValueToEeprom calls it after writing the
        /// value to FREF_PRESTEERDAC_ADDR.
        /// </summary>
        public bool SaveFrefDACValToEeprom()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_SAVE_FREF_VAL_TO_EEPROM;
            return _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
        }

        public bool SetFrefDAC(ushort dacValue)
        {
            Int32 CountofDataDwords = 2;
            byte[] ToSend = new byte[CountofDataDwords];

            // Values above 1023 are clamped, so 1500 is sent as 1023 (bytes FF 03) before
            // ISR_SET_FREF_DAC_VALUE. The ISR is sent even if the register write failed, and its
            // result is the one returned.
            if (dacValue > 1023)
            {
                dacValue = 1023;
            }
            ToSend[0] = (byte)(dacValue & 0xFF);
            ToSend[1] = (byte)((dacValue >> 8) & 0xFF);
            bool retVal = _buss.IoWrite(NiosRegisterRam, FREF_PRESTEERDAC_ADDR, ref ToSend, ref CountofDataDwords);

            CountofDataDwords = 1;
            ToSend = new byte[CountofDataDwords];
            ToSend[0] = ISR_SET_FREF_DAC_VALUE;
            retVal = _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
            return retVal;
        }

        /// <summary>
        /// Sends ISR_SAVE_FACTORY_IF_CAL_TO_EEPROM without waiting for the save to finish.
        /// </summary>
        public bool SaveIfGainCalDataToEeprom()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = ISR_SAVE_FACTORY_IF_CAL_TO_EEPROM;
            return _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);
        }
        #endregion debug isrs

        /// <summary>
        /// Fetches data by bulk read into a managed array under ioLockObj; NumberOfBytes passes the
        /// requested size to the bus by reference. It returns false without reading while an FPGA
        /// image upload is running.
        /// </summary>
        public bool GetMeasurementData(ref byte[] Data, ref Int32 NumberOfBytes)
        {
            bool bRetVal = false;

            if (this.IsFpgaUpdateInProgress)
            {
                return false;
            }

            lock (ioLockObj)
            {
                bRetVal = _buss.IoBulkRead(ref Data, ref NumberOfBytes);
            }


            return bRetVal;
        }

        /// <summary>
        /// Pointer overload with the same refusal and locking; the memory behind Data must hold
        /// NumberOfBytes bytes.
        /// </summary>
        public bool GetMeasurementData(ref IntPtr Data, ref Int32 NumberOfBytes)
        {
            bool bRetVal = false;

            if (this.IsFpgaUpdateInProgress)
            {
                return false;
            }

            lock (ioLockObj)
            {
                bRetVal = _buss.IoBulkRead(ref Data, ref NumberOfBytes);
            }

            return bRetVal;
        }
        #endregion
        #region GetVvmMeasurementData
        // Isr 75 triggers the measurement
        public unsafe bool GetVvmMeasurementData(ref IntPtr Data, ref Int32 NumberOfBytes)
        {
            // Triggers one VVM measurement with ISR_VVM_MEASUREMENT, spins until BUSY clears,
            // reads sizeof(VNAMeasurementData_KH) bytes from the data portal and copies them to
            // Data. The whole exchange holds ioLockObj, and Data must point to at least that many
            // bytes.
            bool bRetVal = false;

            if (this.IsFpgaUpdateInProgress)
            {
                return false;
            }

            lock (ioLockObj)
            {
                Int32 CountofDataDwords = 1;
                byte[] ToSend = new byte[] { ISR_VVM_MEASUREMENT };
                bRetVal = _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);

                // Wait for completeness before return OR ELSE!
                do { } while (Busy()); // wait for nios isr to clear

                CountofDataDwords = sizeof(VNAMeasurementData_KH);
                byte[] received = new byte[CountofDataDwords];
                bRetVal = _buss.IoRead(DATA_TRANSFER_PORTAL, ref received, CountofDataDwords);

                byte* pByte = (byte*)Data;
                for (int i = 0; i < CountofDataDwords; i++)
                {
                    pByte[i] = received[i];
                }
            }


            return bRetVal;
        }

        // Isr 76 commits the measurement configuration
        private bool CommitVvmMeasurementConfiguration()
        {
            // Sends ISR_VVM_CONFIGURATION and spins without a timeout until BUSY clears.
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[] { ISR_VVM_CONFIGURATION };
            bool bRetVal = _buss.IoWrite(NiosIsr, 0, ref ToSend, ref CountofDataDwords);

            // Wait for completeness before return OR ELSE!
            do { } while (Busy()); // wait for nios isr to clear

            return bRetVal;
        }
        #endregion
        #region self test
        /// <summary>
        /// Sends ISR_RUN_SELF_TEST without waiting.
        /// </summary>
        public bool StartSelfTest()
        {
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            Data[0] = ISR_RUN_SELF_TEST;
            return _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);
        }
        /// <summary>
        /// Bulk read under ioLockObj, with no check of IsFpgaUpdateInProgress.
        /// </summary>
        public bool GetSelfTestData(ref byte[] Data, ref Int32 NumberOfBytes)
        {
            bool bRetVal = false;

            lock (ioLockObj)
            {
                bRetVal = _buss.IoBulkRead(ref Data, ref NumberOfBytes);
            }

            return bRetVal;
        }

        /// <summary>
        /// Reads four single bytes, 444..447, into the outputs. Each read overwrites bRetVal, so
        /// the flag returned reflects the last read.
        /// </summary>
        public bool GetSelfTestFreqData(ref Int32 FailedPll, ref Int32 FailedFreq, ref Int32 Direction, ref Int32 Result)
        {
            byte[] ReadBackData = new byte[1];
            bool bRetVal = _buss.IoRead(SELF_TEST_PLL_FAIL, ref ReadBackData, 1);
            FailedPll = Convert.ToInt32(ReadBackData[0]);

            bRetVal = _buss.IoRead(SELF_TEST_FREQ_FAIL, ref ReadBackData, 1);
            FailedFreq = Convert.ToInt32(ReadBackData[0]);

            bRetVal = _buss.IoRead(SELF_TEST_DIR_FAIL, ref ReadBackData, 1);
            Direction = Convert.ToInt32(ReadBackData[0]);

            bRetVal = _buss.IoRead(SELF_TEST_FREQ_SWEEP_RESULT, ref ReadBackData, 1);
            Result = Convert.ToInt32(ReadBackData[0]);

            return bRetVal;
        }

        /// <summary>
        /// Reads the single SELF_TEST_RESULT byte; Result is set even if the read fails.
        /// </summary>
        public bool GetGlobalSelfTestResult(ref byte Result)
        {
            byte[] ReadBackData = new byte[1];
            bool bRetVal = _buss.IoRead(SELF_TEST_RESULT, ref ReadBackData, 1);
            Result = ReadBackData[0];
            return bRetVal;
        }
        #endregion self test
        #region write settings
        /// <summary>
        /// Bulk writes a settings block under ioLockObj and spins until BULK_TRANSFER_BUSY clears
        /// before releasing the lock. The value returned is the bulk write's result.
        /// </summary>
        public bool WriteSettingData(ref byte[] Data, ref int NumberOfBytes)
        {
            // writes out the complex sorted list
            bool bRet;
            lock (ioLockObj)
            {
                bRet = WriteBulkData(ref Data, ref NumberOfBytes);

                do { } while (BulkTransferInProgress());
            }
            return bRet;
        }

        // Sends a block to the NIOS over the bulk channel.
        private bool WriteBulkData(ref byte[] Data, ref int NumberOfBytes)
        {
            // No locking or waiting here; SendFactoryFrequencyListToNios and WriteSettingData wait
            // on BulkTransferInProgress themselves.
            return _buss.IoBulkWrite(ref Data, ref NumberOfBytes);
        }

        // set the lcd pwm value
        public bool SetLcdPwm(ushort pwmValue)
        {
            // 202 is sent as a driver request code, not through the ISR path, and the duty value
            // goes low byte first.
            ushort isr = 202;
            int count = 2;
            byte[] bytes = new byte[count];

            bytes[0] = (byte)(pwmValue & 0xFF);
            bytes[1] = (byte)((pwmValue >> 8) & 0xFF);

            return _buss.IoWriteDriver(isr, ref bytes, ref count);
        }

        // get the current pwm value
        public bool GetLcdPwm(ref ushort pwmValue)
        {
            bool success = false;
            ushort isr = 203;
            int count = 2;
            byte[] bytes = new byte[count];

            // The buffer starts with the caller's value and then goes to the driver read. pwmValue
            // is rebuilt little-endian from it, e.g. the bytes 80 00 give 128, even when the read
            // fails.
            bytes[0] = (byte)(pwmValue & 0xFF);
            bytes[1] = (byte)((pwmValue >> 8) & 0xFF);

            success = _buss.IoReadDriver(isr, ref bytes, count);

            pwmValue = (ushort)((bytes[1] << 8) + bytes[0]);

            return success;
        }
        #endregion write settings

        #region system information
        // This function wipes out data in the audit log. Used for testing purpose only. Not intended to be used in production
        public bool SendDataCorruptMessage()
        {
            return SendISR(ISR_CORRUPT_DATA);
        }
        /// <summary>
        /// Generic one-byte ISR sender used by SendDataCorruptMessage; the other ISR methods build
        /// the same one-byte write inline.
        /// </summary>
        private bool SendISR(byte isrCommand)
        {
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            Data[0] = isrCommand;
            return _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);
        }
        #endregion system information

        #region Test code
        //this function is test-only originated to stress the register memory map for read/write fail detect issues
        //it is never called by the probe or the kitty connection utility. only for validation purpose only
        public bool RegisterRAMTest()
        {
            // Tests register RAM in place. It saves all 512 bytes, runs a forward and a reverse
            // pass of paired writes and read-backs, logs each mismatch to FilePath, restores the
            // saved bytes, and returns false if any read-back differed.
            ushort myCounter_A = 0;			// used to create an increasing forward series of registers to Ram_Top value
            ushort myCounter_B = 0;			// used to create an decreasing "backward" series of registers to Ram_Top value
            byte myDataSetOne = 0x55;	// used to store the set of data used for forward made write cycles
            byte myDataSetTwo = 0xAA;	// used to store the set of data used for "reverse" mode write cycles
            ushort counter = 0;			// used for various for loops
            bool bReadVerify = true;		// used to determine individual write verification at any given register
            bool bRunVerify = true;		// used to determine entire test run verification - all  registers in a given test pattern set
            Int32 CountofBytes = 1;		// sets size fo the single data value which is written at any given instant

            byte[] WriteDataBytes = new byte[1];
            byte[] ReadBackData = new byte[1];
            // Holds the original value of each address 0..511 so that the restore loop can put the
            // register RAM back as it was.
            byte[] UndoArray = new byte[ REGISTER_RAM_MAX + 1];
            if (System.IO.File.Exists(FilePath))
            {
                System.IO.File.Delete(FilePath);
            }

            using (StreamWriter AddressWrite = new StreamWriter(FilePath))
            {
                AddressWrite.WriteLine("Memory Test Results.....");
                //undo is directly to hardware no write cycles afterwords
                for (counter = 0; counter <= REGISTER_RAM_MAX; counter++)
                {
                    _buss.IoRead(counter, ref ReadBackData, CountofBytes);
                    UndoArray[counter] = ReadBackData[0];
                }
                //write is backed up by the writecycle

                myCounter_A = 0; //always start forward from 0
                // Two cursors move toward each other. Step 0 writes 0x55 at 0 and 0xAA at 511, and
                // step 255 writes at 255 and 256. From step 256 on they have crossed and overwrite
                // each other's earlier pattern.
                myCounter_B = REGISTER_RAM_MAX; //always backward from the top of the ram

                for (counter = 0; counter <= REGISTER_RAM_MAX; counter++)
                {
                    bReadVerify = true;

                    //Write the first data set
                    WriteDataBytes[0] = myDataSetOne;
                    _buss.IoWrite(NiosRegisterRam, myCounter_A, ref WriteDataBytes, ref CountofBytes);

                    //write data set 2
                    WriteDataBytes[0] = myDataSetTwo;
                    _buss.IoWrite(NiosRegisterRam, myCounter_B, ref WriteDataBytes, ref CountofBytes);

                    //verify data set one
                    ReadBackData[0] = 0x33;
                    // The buffer is preset to 0x33, which neither pattern uses, so a read that
                    // leaves the buffer untouched is logged as a mismatch.
                    _buss.IoRead(myCounter_A, ref ReadBackData, CountofBytes);
                    if (ReadBackData[0] != myDataSetOne)
                    {
                        bReadVerify = false;
                        bRunVerify = false;
                    }
                    if (bReadVerify == false)
                    {
                        AddressWrite.WriteLine("FAILED at Address: " + myCounter_A.ToString() +
                                    " WriteData: " + myDataSetOne.ToString("x") +
                                    " ReadData: " + ReadBackData[0].ToString("x"));
                    }

                    //verify data set two
                    ReadBackData[0] = 0x33;
                    _buss.IoRead(myCounter_B, ref ReadBackData, CountofBytes);
                    if (ReadBackData[0] != myDataSetTwo)
                    {
                        bReadVerify = false;
                        bRunVerify = false;
                    }
                    if (bReadVerify == false)
                    {
                        AddressWrite.WriteLine("FAILED at Address: " + myCounter_B.ToString() +
                                    " WriteData: " + myDataSetTwo.ToString("x") +
                                    " ReadData: " + ReadBackData[0].ToString("x"));
                    }

                    myCounter_A++;
                    myCounter_B--;
                }
                // Repeat test in reverse operation
                myCounter_A = 0; //always start forward from 0
                myCounter_B = REGISTER_RAM_MAX; //always backward from the top of the ram
                AddressWrite.WriteLine("************************************************");
                AddressWrite.WriteLine("### Reverse ###");
                // The reverse pass swaps the patterns: 0x55 now goes to the descending cursor and
                // 0xAA to the ascending one.
                for (counter = 0; counter <= REGISTER_RAM_MAX; counter++)
                {
                    bReadVerify = true;

                    //Write the first data set
                    WriteDataBytes[0] = myDataSetOne;
                    _buss.IoWrite(NiosRegisterRam, myCounter_B, ref WriteDataBytes, ref CountofBytes);

                    //write data set 2
                    WriteDataBytes[0] = myDataSetTwo;
                    _buss.IoWrite(NiosRegisterRam, myCounter_A, ref WriteDataBytes, ref CountofBytes);

                    //verify data set one
                    ReadBackData[0] = 0x33;
                    _buss.IoRead(myCounter_B, ref ReadBackData, 1);
                    if (ReadBackData[0] != myDataSetOne)
                    {
                        bReadVerify = false;
                        bRunVerify = false;
                    }
                    if (bReadVerify == false)
                    {
                        AddressWrite.WriteLine("FAILED at Address: " + myCounter_B.ToString() +
                                    " WriteData: " + myDataSetOne.ToString("x") +
                                    " ReadData: " + ReadBackData[0].ToString("x"));
                    }

                    //verify data set two
                    ReadBackData[0] = 0x33;
                    _buss.IoRead(myCounter_A, ref ReadBackData, CountofBytes);
                    if (ReadBackData[0] != myDataSetTwo)
                    {
                        bReadVerify = false;
                        bRunVerify = false;
                    }
                    if (bReadVerify == false)
                    {
                        AddressWrite.WriteLine("FAILED at Address: " + myCounter_A.ToString() +
                                    " WriteData: " + myDataSetTwo.ToString("x") +
                                    " ReadData: " + ReadBackData[0].ToString("x"));
                    }

                    myCounter_A++;
                    myCounter_B--;
                }//for

                //undo is directly to hardware no write cycles afterwords
                for (counter = 0; counter <= REGISTER_RAM_MAX; counter++)
                {
                    // Writes every saved byte back, in address order, after both passes and before
                    // the overall result is logged.
                    ReadBackData[0] = UndoArray[counter];
                    _buss.IoWrite(NiosRegisterRam, counter, ref ReadBackData, ref CountofBytes);
                }
                if (bRunVerify)
                {
                    AddressWrite.WriteLine("Overall Result: PASSED");
                }
                else
                {
                    AddressWrite.WriteLine("Overall Result: FAILED");
                }
            }
            return bRunVerify;
        }
        /// <summary>
        /// Writes the same CAL_MODE byte as WriteCalModeType, with no ISR.
        /// </summary>
        public bool SetCalMode(byte CalMode)
        {
            Int32 CountofCalModeType = 1;
            byte[] CalModeTypeArray = new byte[CountofCalModeType];

            CalModeTypeArray[0] = CalMode;

            return _buss.IoWrite(NiosRegisterRam, CAL_MODE, ref CalModeTypeArray, ref CountofCalModeType);
        }
        #endregion

        //This function allows the remaining system to determine if the sweep should hold or reset the analog value to 0.
        public bool SetRfStateDuringHoldMode(byte rfState)
        {
            // Stores the byte at RF_STATE_IN_SWEEP_HOLD (27) without an ISR.
            Int32 CountofDataDwords = 1;
            byte[] RfOptionArray = new byte[CountofDataDwords];

            RfOptionArray[0] = rfState;	// Send rfState True/False for Hold

            return _buss.IoWrite(NiosRegisterRam, RF_STATE_IN_SWEEP_HOLD, ref RfOptionArray, ref CountofDataDwords);
        }

        //this function sets the measurement mode of the firmware (VNA or VVM configuration)
        public bool SetVnaMeasurementMode(VnaMeasurementMode mode)
        {
            Int32 CountofDataDwords = 1;
            byte[] modeArray = new byte[CountofDataDwords];

            // VNA_Measurement and VVM_Measurement_Int both select ISR_VNA_CONFIGURATION_FLAG, and
            // VVM_Measurement_Ext selects ISR_VVM_CONFIGURATION_FLAG. Any other mode returns false
            // without touching the bus.
            if (mode == VnaMeasurementMode.VNA_Measurement || mode == VnaMeasurementMode.VVM_Measurement_Int)
            {
                modeArray[0] = ISR_VNA_CONFIGURATION_FLAG;
            }
            else if (mode == VnaMeasurementMode.VVM_Measurement_Ext)
            {
                modeArray[0] = ISR_VVM_CONFIGURATION_FLAG;
            }
            else
            {
                return false;
            }

            return _buss.IoWrite(NiosIsr, 0, ref modeArray, ref CountofDataDwords);
        }


        //This function allows the NIOS to set a backwards compatible flag to ignore any powercal request
        //as the present system not supporting power cal will have issues polling for power cal data
        //to validat the memory location 473, sent as zero or one.
        public void UpdatePowerCalValidFlag(bool PowerCalValid)
        {
            Int32 CountofDataDwords = 1;
            byte[] powerCalValidFlag = new byte[CountofDataDwords];

            // Writes 1 for true and 0 for false to POWER_CAL_VALID (473); the write's result is
            // not returned.
            powerCalValidFlag[0] = PowerCalValid == true ? (byte)1 : (byte)0;
            _buss.IoWrite(NiosRegisterRam, POWER_CAL_VALID, ref powerCalValidFlag, ref CountofDataDwords);
        }

        /// <summary>
        /// Sends ISR_REINIT_ATTEN_VALUES and spins without a timeout until BUSY clears.
        /// </summary>
        public void ReinitializePowerCalInFpga()
        {
            Int32 CountofDataDwords = 1;
            byte[] tosend = new byte[CountofDataDwords];

            tosend[0] = ISR_REINIT_ATTEN_VALUES;
            _buss.IoWrite(NiosIsr, 0, ref tosend, ref CountofDataDwords);

            // Wait for completeness before return
            do { } while (Busy()); // wait for nios isr to clear
        }

        // Send fast mode command to NIOS
        public void SetFastMode()
        {
            Int32 CountofDataDwords = 1;
            byte[] tosend = new byte[CountofDataDwords];

            // ISR_SET_FAST_MODE is sent, and nothing is waited for or returned.
            tosend[0] = ISR_SET_FAST_MODE; 
            _buss.IoWrite(NiosIsr, 0, ref tosend, ref CountofDataDwords);
            
        }

        /// <summary>
        /// Sends driver request READ_MAC with one zero byte. The driver call's result is not used,
        /// and true is returned.
        /// </summary>
        public bool ReadMacAddress()
        {
            Int32 countOfDataDwords = 1;
            byte[] tosend = new byte[countOfDataDwords];

            tosend[0] = 0;
            _buss.IoReadDriver(READ_MAC, ref tosend, countOfDataDwords);
            return true;
        }
        /// <summary>
        /// Sends driver request WRITE_MAC with one zero byte. The driver call's result is not used,
        /// and true is returned.
        /// </summary>
        public bool WriteMacAddress()
        {
            Int32 countOfDataDwords = 1;
            byte[] tosend = new byte[countOfDataDwords];

            tosend[0] = 0;
            _buss.IoWriteDriver(WRITE_MAC, ref tosend, ref countOfDataDwords);
            return true;
        }

        /// <summary>
        /// True only when HEADLESS_MODE reads exactly 1.
        /// </summary>
        public bool IsHeadlessMode()
        {
            Int32 CountofDataDwords = 1;
            byte[] ReadBackData = new byte[CountofDataDwords];

            _buss.IoRead(HEADLESS_MODE, ref ReadBackData, CountofDataDwords);

            return (ReadBackData[0] == 1);
        }

        /// <summary>
        /// Reads through IoReadDriver with LAST_ERROR as the request code. The buffer starts at 0,
        /// and its first byte is returned after the call.
        /// </summary>
        public int GetLastNiosError()
        {
            Int32 CountofDataDwords = 1;
            byte[] LastError = new byte[CountofDataDwords];
            LastError[0] = 0;	// Send as OUTPUT

            _buss.IoReadDriver(LAST_ERROR, ref LastError, CountofDataDwords);
         
            return LastError[0];
        }

        /// <summary>
        /// Driver-path read of END_OF_SWEEP_FLAG; only the value 1 counts as ended.
        /// </summary>
        public bool EndOfSweep()
        {
            Int32 CountofDataDwords = 1;
            byte[] SweepEnded = new byte[CountofDataDwords];
            SweepEnded[0] = 0;	// Send as OUTPUT

            _buss.IoReadDriver(END_OF_SWEEP_FLAG, ref SweepEnded, CountofDataDwords);
            
            return (SweepEnded[0] == 1);
        }

        /// <summary>
        /// Uses the same refresh sequence as GetExternalReferenceStatus, but under ioLockObj and
        /// without the 10 ms pause, and it reads only the low status byte.
        /// </summary>
        public bool FanFaultStatus()
        {
            bool faultStatus = false;                           //Bit = 0 when no fault

            Int32 CountofDataDwords = 1;
            byte[] toRead = new byte[CountofDataDwords];

            lock (ioLockObj)
            {
                //1st cmd nios to update fan status.
                CountofDataDwords = 1;                                      //1 byte payload.
                toRead[0] = ISR_GET_FPGA_SYSTEM_STATUS;                     //1 byte of data per transfer
                _buss.IoWrite(NiosIsr, 0, ref toRead, ref CountofDataDwords);

                //wait until completed
                do
                {} while (IsrBusy());            //Inner loop to cycle until nios isr busy flag == false

                // 2nd grab updated fan status
                CountofDataDwords = 1;        //byte wide for expansion, only fill out bit zero now
                _buss.IoRead(FPGA_SYS_STATUS_0, ref toRead, CountofDataDwords);      //toR[0] contains status

                // Bit 1 (0x02) set means a fault, so status byte 0x06 gives true and 0x04 gives
                // false.
                faultStatus = ((toRead[0] & 0x2) != 0) ? true : false;   //bit 1 = 0000 0010
            }
            
            return faultStatus;
        }

        /// <summary>
        /// Reads ISR_BUSY (509), where nonzero means busy. A failed read returns false, so spin
        /// loops on IsrBusy end when the bus fails instead of waiting forever.
        /// </summary>
        public bool IsrBusy()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            if (_buss.IoRead(ISR_BUSY, ref ToSend, CountofDataDwords))
            {

                if (ToSend[0] != 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        #region public types and debug methods
        //this function gets isr busy as would be displayed
        public int IsrBusyValue()
        {
            Int32 CountofDataDwords = 1;
            byte[] ToSend = new byte[CountofDataDwords];

            // 509 is ISR_BUSY. Returns the raw byte, or 0 when the read fails.
            if (_buss.IoRead(509, ref ToSend, CountofDataDwords))
            {
                return ToSend[0];
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Empty body, so messages passed here are discarded.
        /// </summary>
        void LogMessage(string message)
        {
        }

        #region Public Methods

        #region UWaveVnaCalibration thresholds
        /// <summary>
        /// Writes the 32-bit threshold little-endian to 50..53; for example, 0x00010203 is sent as
        /// 03 02 01 00.
        /// </summary>
        public bool SetNormalThreshold(UInt32 thresholdValue)
        {
            Int32 CountofDataDwords = 4;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = (byte)(thresholdValue & 0xFF);	//add 0-3 data
            ToSend[1] = (byte)((thresholdValue >> 8) & 0xFF);	//add 4 - 7 data
            ToSend[2] = (byte)((thresholdValue >> 16) & 0xFF);	//add 8 - 11 data
            ToSend[3] = (byte)((thresholdValue >> 24) & 0xFF);	//add 12 - 15 data

            return _buss.IoWrite(NiosRegisterRam, NORMAL_THRESHOLD_0, ref ToSend, ref CountofDataDwords);

        }

        /// <summary>
        /// Same packing as SetNormalThreshold, written to 54..57.
        /// </summary>
        public bool SetSensitiveThreshold(UInt32 thresholdValue)
        {
            Int32 CountofDataDwords = 4;
            byte[] ToSend = new byte[CountofDataDwords];

            ToSend[0] = (byte)(thresholdValue & 0xFF);	//add 0-3 data
            ToSend[1] = (byte)((thresholdValue >> 8) & 0xFF);	//add 4 - 7 data
            ToSend[2] = (byte)((thresholdValue >> 16) & 0xFF);	//add 8 - 11 data
            ToSend[3] = (byte)((thresholdValue >> 24) & 0xFF);	//add 12 - 15 data

            return _buss.IoWrite(NiosRegisterRam, SENSITIVE_THRESHOLD_0, ref ToSend, ref CountofDataDwords);
        }

        public bool GetNormalThreshold(ref uint thresholdValue)
        {
            Int32 CountofDataDwords = 4;
            byte[] ReadBackData = new byte[CountofDataDwords];

            bool RetVal = _buss.IoRead(NORMAL_THRESHOLD_0, ref ReadBackData, CountofDataDwords);
            // The value is decoded even when the read failed.
            thresholdValue = ConvertToUInt32(ReadBackData);

            return RetVal;
        }

        public bool GetSensitiveThreshold(ref uint thresholdValue)
        {
            Int32 CountofDataDwords = 4;
            byte[] ReadBackData = new byte[CountofDataDwords];

            bool RetVal = _buss.IoRead(SENSITIVE_THRESHOLD_0, ref ReadBackData, CountofDataDwords);

            thresholdValue = ConvertToUInt32(ReadBackData);

            return RetVal;
        }

        /// <summary>
        /// Converts the byte array to a UInt32.  Assumes that data was captured in litte-endian format.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private UInt32 ConvertToUInt32(byte[] data)
        {
            // Any buffer that is not exactly four bytes long yields 0 instead of throwing.
            if (data.GetLength(0) != 4)
            {
                return 0;
            }

            return ((UInt32)data[3] << 24) + ((UInt32)data[2] << 16) + ((UInt32)data[1] << 8) + data[0];
        }
        #endregion UWaveVnaCalibration thresholds
        
        #region get rev C VCO CalData
        /// <summary>
        /// Reads two VCO calibration blocks. After ISR_GET_VCO_CAL_VALUES and a 1 ms-step wait on
        /// BUSY, it bulk reads 3002 bytes into each caller array under ioLockObj, the second only
        /// if the first succeeded. Both arrays must hold at least 3002 bytes.
        /// </summary>
        public bool ReadVCOCalData( ref byte[] RFVCOCalData, ref byte[] LOVCOCalData )
        {
            // ResetUSBFifos performs no bus I/O and returns true, so this check always passes.
            bool bRetVal = ResetUSBFifos();
            if( !bRetVal )
            {
                return false;
            }
            Int32 NumOfBytes = 1;
            byte[] SendIsr = new byte[NumOfBytes];
            SendIsr[0] = ISR_GET_VCO_CAL_VALUES;

            bRetVal = _buss.IoWrite( NiosIsr, 0, ref SendIsr, ref NumOfBytes );

            // Wait for completeness before return
            while( Busy() )
            {
                Thread.Sleep( 1 );
            } // wait for nios isr to clear

            Int32 NumberOfBytes;
            lock( ioLockObj )
            {
                NumberOfBytes = 3002;  //Include tag
                bRetVal = _buss.IoBulkRead( ref RFVCOCalData, ref NumberOfBytes );
                if( bRetVal )
                {
                    NumberOfBytes = 3002;  //Include tag
                    bRetVal = _buss.IoBulkRead( ref LOVCOCalData, ref NumberOfBytes );
                }
            }//lock

            return bRetVal;
        }
        #endregion get rev C VCO CalData

        #endregion Public Methods

        #region Private Fields
        /// <summary>
        /// Static, so the GPMC-or-USB choice made in ConnectToKittyHawk is shared by all instances.
        /// </summary>
        private static IoConfiguration _ioConfiguration = IoConfiguration.GpmcConfigured;  //Default interface is GPMC
        /// <summary>
        /// Static bus shared by all instances; it stays null until ConnectToKittyHawk assigns it.
        /// </summary>
        private static INiosIO _buss = null;
        #endregion

        #endregion public types and debug methods

        #region private methods
        //these functions provide the flow control for byte values sent in
        private double BytesToDoubleConverter(byte[] ReadInBytes, int StartIndex)
        {
            int i = 0;
            byte[] BytesArray = new byte[8];

            //Fill new byte array with size 8
            for (i = 0; i < 8; i++)
            {
                BytesArray[i] = ReadInBytes[StartIndex + i];
            }

            // Reads 8 bytes starting at StartIndex in the host's byte order; StartIndex + 8 must
            // not exceed the array length.
            return BitConverter.ToDouble(BytesArray, 0);
        }
        #endregion private methods

        #region public busy functions

        /// <summary>
        /// Reads BUSY (511), where nonzero means busy. A failed read returns false, which ends
        /// every spin loop that polls this method.
        /// </summary>
        public bool Busy()
        {
            byte[] ReadBackData = new byte[1];

            if (_buss.IoRead(BUSY, ref ReadBackData, 1))
            {

                if (ReadBackData[0] != 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        public int BusyValue()
        {
            byte[] ReadBackData = new byte[1];

            if (_buss.IoRead(BUSY, ref ReadBackData, 1))
            {
                return ReadBackData[0];
            }
            else
            {
                return 0;
            }

        }

        /// <summary>
        /// Reads EEPROM_BUSY (104). As with Busy, a failed read reports not busy.
        /// </summary>
        public bool EepromBusy()
        {
            byte[] ReadBackData = new byte[1];

            if (_buss.IoRead(EEPROM_BUSY, ref ReadBackData, 1))
            {

                if (ReadBackData[0] != 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the raw STATUS byte from 510, or 0 when the read fails.
        /// </summary>
        public Int32 Status()
        {
            byte[] ReadBackData = new byte[1];

            if (_buss.IoRead(STATUS, ref ReadBackData, 1))
            {
                return ReadBackData[0];
            }
            else
            {
                return 0;
            }

        }


        /// <summary>
        /// Returns the raw LAST_RECEIVED_ISR byte, or 0 when the read fails; 0 matches none of the
        /// ISR codes above.
        /// </summary>
        public int NiosLastReceivedISR()
        {
            byte[] ReadBackData = new byte[1];

            if (_buss.IoRead(LAST_RECEIVED_ISR, ref ReadBackData, 1))
            {
                return ReadBackData[0];
            }
            else
            {
                return 0;
            }

        }


        /// <summary>
        /// Reads BULK_TRANSFER_BUSY (100); a failed read reports not busy.
        /// </summary>
        public bool BulkTransferInProgress()
        {
            byte[] ReadBackData = new byte[1];

            if (_buss.IoRead(BULK_TRANSFER_BUSY, ref ReadBackData, 1))
            {

                if (ReadBackData[0] != 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        #endregion public busy functions

        #region Reset
        /// <summary>
        /// Passes the caller's reset type straight to the bus.
        /// </summary>
        public bool ResetKittyhawkUSB(byte ResetType)
        {
            return _buss.ResetKittyhawkUSB(ResetType);
        }
        #endregion Reset

        #region USB Firmware
        /// <summary>
        /// Connects first, which reassigns _buss, and returns false without downloading if the
        /// connection fails.
        /// </summary>
        public bool DownloadUSBFirmware()
        {
            if (!ConnectToKittyHawk())
            {
                return false;
            }

            return _buss.DownloadUSBFirmware();
        }
        #endregion USB Firmware

        #region method ResetUsbFifos
        /// <summary>
        /// Performs no I/O and reports success.
        /// </summary>
        public bool ResetUSBFifos()
        {
            bool RetVal = true;

            return RetVal;
        }
        #endregion method ResetUsbFifos

        /// <summary>
        /// Resets the Fifo specified.
        /// </summary>
        /// <param name="fifoOperation">Can be ClearN2HFifo (Clears the Nios to Host FIfo), 
        /// or ClearH2NFifo (Clears the Host to NIOS Fifo)</param>
        /// <returns></returns>
        public bool ResetFifo(FifoOperation fifoOperation)
        {
            bool result = false;                    //assume a failure unless proven otherwise.       
            Int32 numOfBytes = 1;
            Byte[] isr = new Byte[numOfBytes];

            // Each branch sends the matching ISR to the firmware and then the matching terminate
            // request to the driver; the value returned is the driver call's result. Any other
            // FifoOperation value sends nothing and returns false.
            if (fifoOperation == FifoOperation.ClearH2NFifo)
            {
                isr[0] = ISR_CLEAR_H2N_FIFO;

                result = _buss.IoWrite(NiosIsr, 0, ref isr, ref numOfBytes);
                
                numOfBytes = 1;
                isr[0] = 0;
                result = _buss.IoWriteDriver(TERMINIATE_BULK_WRITE, ref isr, ref numOfBytes);

                DriverLog.WriteLine( "Cleared HOST-to-NIOS FIFO. (H2N)", CategoryEnum.uWaveVna );
            }
            else if (fifoOperation == FifoOperation.ClearN2HFifo)
            {
                isr[0] = ISR_CLEAR_N2H_FIFO;
                result = _buss.IoWrite(NiosIsr, 0, ref isr, ref numOfBytes);
                numOfBytes = 1;
                isr[0] = 0;
                result = _buss.IoWriteDriver(TERMINIATE_BULK_READ, ref isr, ref numOfBytes);
                DriverLog.WriteLine( "Cleared NIOS-to-HOST FIFO.  (N2H)", CategoryEnum.uWaveVna );
            }

            return result;
        }

        /// <summary>
        /// Driver request code 7, which BatteryChargingEnabled passes to IoWriteDriver.
        /// </summary>
        private ushort ENABLE_BATTERY_CHARGING = 0x07;
        #region batterty charging

        /// <summary>
        /// Write-only; sends 1 or 0 through IoWriteDriver and ignores the result.
        /// </summary>
        public bool BatteryChargingEnabled
        {
            set
            {
                Int32 numOfBytes = 1;
                byte[] number = new byte[numOfBytes];
                number[0] = (byte)(value == true ? 1 : 0);

                _buss.IoWriteDriver(ENABLE_BATTERY_CHARGING, ref number, ref numOfBytes);
            }
        }
        #endregion


        #region method PrepareForFreqListSend
        /// <summary>
        /// Does NOT send the list, this function triggers NIOS to start a sweep at the 
        /// current setup of start, stop, etc. and the bytes are then fetched from the NIOS when 
        /// available
        /// </summary>
        /// <returns></returns>
        public bool PrepareForFreqListSend()
        {
            bool result;

            Int32 NumberOfBytes = 1;
            byte[] isr = new byte[NumberOfBytes];

            // The host-to-NIOS FIFO is cleared before ISR_OUT_DATA_READY is sent.
            ResetFifo(FifoOperation.ClearH2NFifo);

            isr[0] = ISR_OUT_DATA_READY;
            result = _buss.IoWrite(NiosIsr, 0, ref isr, ref NumberOfBytes);

            return result;
        }
        #endregion method PrepareForFreqListSend

        /// <summary>
        /// Sends ISR_READ_FLAT_POWER_CAL_VALUES without clearing a FIFO first.
        /// </summary>
        public bool PrepareForFlatPowerCalDataSend()
        {
            bool result;

            Int32 NumberOfBytes = 1;
            byte[] isr = new byte[NumberOfBytes];

            isr[0] = ISR_READ_FLAT_POWER_CAL_VALUES;
            result = _buss.IoWrite(NiosIsr, 0, ref isr, ref NumberOfBytes);

            return result;
        }

        /// <summary>
        /// Clears the host-to-NIOS FIFO, then sends ISR_PULL_IN_FACTORY_FREQ_LIST;
        /// SendFactoryFrequencyListToNios calls it as the second step.
        /// </summary>
        private bool PrepareForFactoryFreqListSend()
        {
            bool result;

            Int32 NumberOfBytes = 1;
            byte[] isr = new byte[NumberOfBytes];

            ResetFifo(FifoOperation.ClearH2NFifo);

            isr[0] = ISR_PULL_IN_FACTORY_FREQ_LIST; //pull in data from user nios then send to probe with n2h fifo reset
            result = _buss.IoWrite(NiosIsr, 0, ref isr, ref NumberOfBytes);

            return result;
        }

        #region method SendFactoryFrequencyListToNios
        /// <summary>
        /// Sends the number of factory points and then the factory frequency list
        /// (8 bytes per point) to the NIOS through a bulk transfer
        /// </summary>
        public void SendFactoryFrequencyListToNios(double[] factoryFreqList)
        {
            Int32 numOfBytes = 4;
            Byte[] number = new Byte[numOfBytes];
            // The point count goes little-endian to IFCAL_NUMPOINTS_0 before the ISR; for example,
            // 2031 points are sent as EF 07 00 00.
            number[0] = (Byte)factoryFreqList.GetLength(0);
            number[1] = (Byte)(factoryFreqList.GetLength(0) >> 8);
            number[2] = (Byte)(factoryFreqList.GetLength(0) >> 16);
            number[3] = (Byte)(factoryFreqList.GetLength(0) >> 24);
            _buss.IoWrite(NiosRegisterRam, IFCAL_NUMPOINTS_0, ref number, ref numOfBytes);
            PrepareForFactoryFreqListSend();
            Thread.Sleep(1);	// 1ms min

            // After a 1 ms pause, the method spins until BUSY clears and only then builds and
            // sends the list.
            do { } while (Busy());

            numOfBytes = factoryFreqList.GetLength(0) * 8;		// 8 bytes per frequency point, 2 dwords
            Byte[] fix64 = new Byte[numOfBytes];
            UInt64 fix64data;

            Int32 i = 0;
            Int32 j = 0;
            while (i < factoryFreqList.GetLength(0))
            {
                // Each frequency is truncated to a whole UInt64 and stored as 8 little-endian
                // bytes: 2.5e9 becomes 0x9502F900, sent as 00 F9 02 95 00 00 00 00. A list of 3
                // points therefore sends 24 bytes.
                fix64data = (UInt64)factoryFreqList[i];
                fix64[j] = (Byte)(fix64data & 0xFF);
                fix64[j + 1] = (Byte)((fix64data >> 8) & 0xFF);
                fix64[j + 2] = (Byte)((fix64data >> 16) & 0xFF);
                fix64[j + 3] = (Byte)((fix64data >> 24) & 0xFF);
                fix64[j + 4] = (Byte)((fix64data >> 32) & 0xFF);
                fix64[j + 5] = (Byte)((fix64data >> 40) & 0xFF);
                fix64[j + 6] = (Byte)((fix64data >> 48) & 0xFF);
                fix64[j + 7] = (Byte)((fix64data >> 56) & 0xFF);
                i++;
                j = j + 8;
            }

            // Bulk write without ioLockObj, followed by a spin until BULK_TRANSFER_BUSY clears.
            WriteBulkData(ref fix64, ref numOfBytes);
            do { } while (BulkTransferInProgress());
        }
        #endregion method SendFactoryFrequencyListToNios

        /// <summary>
        /// Writes numFactoryCalPoints little-endian to IFCAL_NUMPOINTS_0 and sends the data ISR. It
        /// does not read any data back.
        /// </summary>
        public bool GetIfCalData(Int32 DataSet, Int32 numFactoryCalPoints)
        {
            Int32 NumberofBytes = 4;
            byte[] number = new byte[NumberofBytes];

            number[0] = (byte)numFactoryCalPoints;
            number[1] = (byte)(numFactoryCalPoints >> 8);
            number[2] = (byte)(numFactoryCalPoints >> 16);
            number[3] = (byte)(numFactoryCalPoints >> 24);

            _buss.IoWrite(NiosRegisterRam, IFCAL_NUMPOINTS_0, ref number, ref NumberofBytes);

            NumberofBytes = 1;
            byte[] isrp = new byte[NumberofBytes];

            //This function will trigger NIOS to send cal data, then present this data.  It is meant to send both
            //clean and dirty cal data.  Before you call it though, set start,stop, numpoints arrays, avg, count
            //and measurement type (measurement type may be tampered with by Nios).  You must also call this
            //function with the appropriate flag to identify either a clean or dirty result.

            if (DataSet == 1)
            {
                // DataSet 1 selects ISR_RETURN_IF_NORM_DATA; every other value, including 0 and 2,
                // selects ISR_RETURN_FACTORY_IF_NORM_DATA.
                isrp[0] = ISR_RETURN_IF_NORM_DATA;
            }
            else
            {
                isrp[0] = ISR_RETURN_FACTORY_IF_NORM_DATA;
            }

            bool bRetVal = _buss.IoWrite(NiosIsr, 0, ref isrp, ref NumberofBytes);

            return bRetVal;
        }

        #region GetFactoryCalData
        /// <summary>
        /// Clears the NIOS-to-host FIFO, sends ISR_RETURN_FACTORY_IF_NORM_DATA, and if that write
        /// succeeded bulk reads numberOfBytes into dataBuffer through GetMeasurementData.
        /// </summary>
        public bool GetFactoryIfCalData(ref byte[] dataBuffer, Int32 numberOfBytes)
        {
            bool bRetVal = false;

            Int32 CountofDataDwords = 1;
            byte[] FRTag = new byte[CountofDataDwords];
            FRTag[0] = ISR_RETURN_FACTORY_IF_NORM_DATA; //ISR_RETURN_FACTORY_IF_NORM_DATA is the ISR (16)
            ResetFifo( FifoOperation.ClearN2HFifo );
            bRetVal = _buss.IoWrite(NiosIsr, 0, ref FRTag, ref CountofDataDwords);
            if (bRetVal == true)
            {//Get the response from the hardware, it should contain the factory data
                bRetVal = GetMeasurementData(ref dataBuffer, ref numberOfBytes);
            }
            return bRetVal;
        }

        /// <summary>
        /// Reads the register block at 66 through ReadApproxIFGain; gainRatioDataOut is replaced
        /// only when the read succeeds.
        /// </summary>
        public bool GetFactoryIfGainRatioData(ref ifGainRatioData gainRatioDataOut)
        {
            bool bRetVal = false;

            ifGainRatioData receivedGainRatioDataInBlockForm = new ifGainRatioData();

            bRetVal = ReadApproxIFGain(ref receivedGainRatioDataInBlockForm);
            if (bRetVal == true)
            {
              // Send out the returned values 
                gainRatioDataOut = receivedGainRatioDataInBlockForm;
            }

            return bRetVal;
        }

        // Takes a type of dataset to grab.  One of the queriableDataEnum subsets are required. 
        // All functions are read only at this time.
        /// <summary>
        /// Triggers the NIOS to return the specified list and reads it back
        /// </summary>
        /// <returns></returns>
        public bool GetFrequencyList(QueriableDataEnum SpecifiedList,
									 ref byte[] DataBuffer,
									 ref Int32 NumberOfBytes)
        {
            bool bRetVal = false;
            Int32 CountofDataDwords;

            // A null buffer returns false without any bus traffic.
            if (DataBuffer != null)	// This parameter must not be NULL
            {
                ResetUSBFifos();	// Clean the setup in case of prior actions not completed

                //Always reset nios to pc fifo and send isr
                ResetFifo(FifoOperation.ClearN2HFifo);
                CountofDataDwords = 1;
                byte[] isr = new byte[CountofDataDwords];

                // Each supported list maps to its return ISR. The reply is then bulk read through
                // GetMeasurementData, which refuses during an FPGA upload.
                switch (SpecifiedList)
                {
                    case QueriableDataEnum.FrequencyList:
                        isr[0] = ISR_RETURN_CURRENT_FREQUENCY_LIST;
                        break;
                    case QueriableDataEnum.FactoryFrequencyList:
                        isr[0] = ISR_RETURN_FACTORY_FREQUENCY_LIST;
                        break;
                    case QueriableDataEnum.FactoryIFCalData:
                        isr[0] = ISR_RETURN_FACTORY_IF_NORM_DATA;
                        break;
                }//switch

                bRetVal = _buss.IoWrite(NiosIsr, 0, ref isr, ref CountofDataDwords);
                if (bRetVal == true)
                {
                    //Get the response from the hardware
                    bRetVal = GetMeasurementData(ref DataBuffer, ref NumberOfBytes);
                }
            }
            return bRetVal;
        }
        #endregion GetFactoryCalData

        #region IF gain ranging cal
        /// <summary>
        /// Sends ISR_SETUP_IF_GAIN_RANGING_CAL and returns without waiting.
        /// </summary>
        public bool ConfigureIfGainRangingCal()
        {
            //this function will set the NIOS to expect 3 sets of data from the PC
            //which consists of the max and min and norm values for each of the parameters
            //VA/VR, VC/VR, VB VR, VD VR, so we assume that the FOS, and FR board was set
            //appropriately.  note the numpoints array is set to 1.

            //Setup the aux memory regs with the pass fail thresholds, but they will be hard coded in the aux regs
            // for now, 20 dB / 30 dB

            Int32 CountofDataDwords = 1;	// KH HW can't support more bytes than the max payload
            byte[] Data = new byte[CountofDataDwords];
            Data[0] = ISR_SETUP_IF_GAIN_RANGING_CAL;

            bool bRetVal = _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);

            return bRetVal;
        }
        #endregion ConfigureIfCal
        #region Power Cal Stamps and CalValues

        /// <summary>
        /// Saves one port's power calibration. It selects the port at POWERCAL_CURRENT_PORT, packs
        /// the cal values and the stamp into one buffer, clears the host-to-NIOS FIFO, sends
        /// ISR_SAVE_POWER_CAL, and bulk writes the buffer. It then waits for the bulk transfer, the
        /// EEPROM and a further 1000 ms. The value returned is the ISR write's.
        /// </summary>
        public unsafe bool SavePowerCalToEEPROM(PowerCalStamp_HW TimeStamp, List<UInt16> CalValues, Byte PortNum)
        {
            bool bRet = false;
            Int32 NumberOfOutputs = 1;
            Int32 index = 0;
            int i = 0;

            byte[] Data = new byte[NumberOfOutputs];
            byte[] opBytes = new byte[NumberOfOutputs];
            opBytes[0] = PortNum;  //database index (DI) for the power meter that will be used.

            _buss.IoWrite(NiosRegisterRam, POWERCAL_CURRENT_PORT, ref opBytes, ref NumberOfOutputs);

            int numBytes = 0;

            byte* p = (byte*)&TimeStamp;

            // Layout: two little-endian bytes per cal value, followed by the stamp bytes. For
            // example, 3 values give 6 bytes, then sizeof(PowerCalStamp_HW) stamp bytes.
            byte[] CalValueBytes = new byte[(CalValues.Count * 2) + sizeof(PowerCalStamp_HW)];

            //convert double date to OADate first
            double doubleDate = TimeStamp.Date.ToOADate();
            // The stamp's first 8 bytes are replaced by the bytes of the date as an OLE Automation
            // double, which ReadPowerCalStamp decodes with DateTime.FromOADate.
            byte* pNonOaDate = (byte*)&doubleDate;

            ResetFifo(FifoOperation.ClearH2NFifo);

            for (i = 0; i < CalValues.Count; i++)
            {
                // For example, 0x1234 is stored as 34 12.
                CalValueBytes[index] = (byte)(CalValues[i] & 0xFF);
                CalValueBytes[index + 1] = (byte)(CalValues[i] >> 8 & 0xFF);
                index = index + 2;
            }

            // Bytes 0..7 come from the OADate double and the rest from the stamp's memory. Both
            // pointers advance together, so the offsets stay aligned with the layout
            // ReadPowerCalStamp parses.
            for (i = 0; i < sizeof(PowerCalStamp_HW); i++)
            {
                if (i < 8)
                    CalValueBytes[index] = (byte)(*pNonOaDate & 0xFF);//raw date must be nonoa converted
                else
                    CalValueBytes[index] = (byte)(*p & 0xFF);
                p++;
                pNonOaDate++;
                index++;
            }

            numBytes = ((CalValues.Count * 2) + sizeof(PowerCalStamp_HW));

            NumberOfOutputs = 1;
            Data[0] = ISR_SAVE_POWER_CAL;

            bRet = _buss.IoWrite(NiosIsr, 0, ref Data, ref NumberOfOutputs);

            //Save the power cal data
            _buss.IoBulkWrite(ref CalValueBytes, ref numBytes);
            do { } while (BulkTransferInProgress());

            while (EepromBusy())
            {
                Thread.Sleep(1);
            }

            //need to wait until nios writes the crc and completes extra processing or else power cal will fail from the
            //memory not being ready to read as per the crc
            Thread.Sleep(1000);
            return bRet;
        }

        //Algorithm:
        //The max number of cal pointsthat we might be dealing with is MAX_FACTORY_POINTS (2031).
        //Since we send 16 bit (2 byte) values across, we need 4062 bytes for the 2031 cal points.
        //The NIOS handles relocating staring and evenly spread EEPROM locations
        //set a byte value of 255 in all of the CalValues, this essentially clears the CRC when the NIOS
        //looks for it.
        public bool ErasePowerCalFromEEPROM(Int32 numCalValues, byte PortNum)
        {
            // Overwrites one port's stored power cal with 0xFF bytes through the same
            // ISR_SAVE_POWER_CAL path, sending 2 bytes per cal value, so 2031 values send 4062
            // bytes. It waits for the bulk transfer, then for EEPROM_BUSY in 1 ms steps (at least
            // once), then 1000 ms more.
            bool bRet = false;
            Int32 NumberOfOutputs = 1;

            byte[] Data = new byte[NumberOfOutputs];
            byte[] opBytes = new byte[NumberOfOutputs];
            opBytes[0] = PortNum;

            _buss.IoWrite(NiosRegisterRam, POWERCAL_CURRENT_PORT, ref opBytes, ref NumberOfOutputs);

            NumberOfOutputs = numCalValues * 2;	// Bytes				

            byte[] CalValues = new byte[NumberOfOutputs];

            Int32 index;
            ResetFifo(FifoOperation.ClearH2NFifo);
            for (index = 0; index < NumberOfOutputs; index++)
            {
                CalValues[index] = 0xff;
            }

            NumberOfOutputs = 1;
            Data[0] = ISR_SAVE_POWER_CAL;

            bRet = _buss.IoWrite(NiosIsr, 0, ref Data, ref NumberOfOutputs);

            NumberOfOutputs = numCalValues * 2;	// Bytes					
            bRet = _buss.IoBulkWrite(ref CalValues, ref NumberOfOutputs);
            do { } while (BulkTransferInProgress());

            //need to wait until nios writes the crc and completes extra processing or else power cal will fail from the
            //memory not being ready to read as per the crc
            do
            {
                Thread.Sleep(1);
            } while (EepromBusy());

            Thread.Sleep(1000);
            Data[0] = ISR_ERASE_POWER_CAL_STAMP;

            return bRet;
        }

        /// <summary>
        /// Recalls one port's power cal. It selects the port, sends ISR_RECALL_POWER_CAL under
        /// ioLockObj, waits for EEPROM_BUSY, then bulk reads MaxFactoryPoints × 2 × 2 bytes. Values
        /// are appended to the caller's list, which is not cleared first.
        /// </summary>
        public void ReadPowerCalFromEEPROM(ref bool Status, ref List<UInt16> Values, Byte PortNum)
        {
            UInt16 RealValue = 0;
            UInt16 ImagValue = 0;
            UInt16 CalValue = 0;
            int numElems = 2;

            // For example, if MaxFactoryPoints is 2031, this gives 2031 × 2 × 2 = 8124 bytes,
            // decoded into 4062 values.
            Int32 NumberOfCalValues = ((VnaConfiguration_KH.Instance.MaxFactoryPoints * 2) * numElems);
            Int32 ElemNum = 1;
            int i = 0;

            byte[] opBytes = new byte[ElemNum];
            opBytes[0] = PortNum;

            _buss.IoWrite(NiosRegisterRam, POWERCAL_CURRENT_PORT, ref opBytes, ref ElemNum);

            //recall the power cal for this port, then read real point, imag point
            byte[] isr = new byte[ElemNum];
            isr[0] = ISR_RECALL_POWER_CAL;


            byte[] ReceivedData = new byte[NumberOfCalValues];
            bool readOk = false;
            lock (ioLockObj)
            {
                _buss.IoWrite(NiosIsr, 0, ref isr, ref ElemNum);

                while (EepromBusy())
                {
                    Thread.Sleep(1);
                }

                readOk = _buss.IoBulkRead(ref ReceivedData, ref NumberOfCalValues);  //pull up the data
            }//lock

            RealValue = 0;
            ImagValue = 0;

            for (i = 0; readOk && i < NumberOfCalValues; i = i + 2)
            {
                // Each pair is one little-endian 16-bit value despite the variable names: the
                // bytes 34 12 give RealValue 0x1200 plus ImagValue 0x34, which is 0x1234.
                RealValue = (ushort)((ReceivedData[i + 1] << 8) & 0xFFFF);
                ImagValue = (ushort)(ReceivedData[i] & 0xFFFF);
                CalValue = (ushort)(RealValue + ImagValue);
                Values.Add(CalValue);
            }
            // Status reports whether the bulk read succeeded.
            Status = readOk;
        }

        /// <summary>
        /// Reads one port's power-cal stamp. It selects the port, sends ISR_RECALL_POWER_CAL_STAMP
        /// under ioLockObj, waits for EEPROM_BUSY (sleeping at least 1 ms first), bulk reads
        /// sizeof(PowerCalStamp_HW) bytes, and parses them by fixed offsets.
        /// </summary>
        public unsafe bool ReadPowerCalStamp(Byte portNumber, ref PowerCalStamp_HW TimeStamp)
        {
            Int32 NumberOfOutputs = 1;
            byte[] Data = new byte[NumberOfOutputs];
            byte[] opBytes = new byte[NumberOfOutputs];
            Int32 i = 0;
            opBytes[0] = portNumber;

            _buss.IoWrite(NiosRegisterRam, POWERCAL_CURRENT_PORT, ref opBytes, ref NumberOfOutputs);

            Data[0] = ISR_RECALL_POWER_CAL_STAMP;
            Int32 NumberOfBytes = sizeof(PowerCalStamp_HW);

            byte[] ReceivedData = new byte[NumberOfBytes];
            lock (ioLockObj)
            {
                _buss.IoWrite(NiosIsr, 0, ref Data, ref NumberOfOutputs);

                do
                {
                    Thread.Sleep(1);
                } while (EepromBusy());

                _buss.IoBulkRead(ref ReceivedData, ref NumberOfBytes);
            }//lock

            //an all ff date block marks a bad or erased cal
            for (i = 0; i < 8; i++)
            {
                // Eight 0xFF bytes at the start mark an erased or bad cal; the method then returns
                // false and leaves TimeStamp unchanged.
                if ((ReceivedData[i] & 0xFF) != 0xFF) break;
            }
            if (i == 8) return false; //all ff is a bad cal marker

            //parse the cal into positional zones
            try
            {
                // Offsets: 0..7 OADate double, 8..15 start frequency, 16..23 stop frequency,
                // 24..27 temperature and 28..31 port as little-endian ints, 38 valid flag and 39
                // sensor id. DateTime.FromOADate throws on out-of-range values, and the catch
                // turns that into false.
                TimeStamp.Date = DateTime.FromOADate(BytesToDoubleConverter(ReceivedData, 0)); // date is 8 bytes
                TimeStamp.FreqRange.StartFrequency = BytesToDoubleConverter(ReceivedData, 8);
                TimeStamp.FreqRange.StopFrequency = BytesToDoubleConverter(ReceivedData, 16);
                TimeStamp.Temperature = (ReceivedData[27] << 24) + (ReceivedData[26] << 16) + (ReceivedData[25] << 8) + ReceivedData[24];// temperature is 4
                TimeStamp.Port = (ReceivedData[31] << 24) + (ReceivedData[30] << 16) + (ReceivedData[29] << 8) + ReceivedData[28];	// port is 4
                TimeStamp.SensorID = ReceivedData[39];
            }
            catch (Exception)
            {
                return false;
            }

            // Only a flag byte of exactly 1 marks the cal valid; the other fields are already
            // filled by this point.
            if (ReceivedData[38] == 1)
                TimeStamp.CalValidFlag = true;
            else
                TimeStamp.CalValidFlag = false;

            return true;
        }
        #endregion Power Cal Stamps and CalValues
        /// <summary>
        /// Chooses between the running and factory version registers on rev-2 boards. The
        /// constructor and TriggerFpgaUserReconfiguration set it true, and
        /// TriggerFpgaFactoryReconfiguration sets it false.
        /// </summary>
        private bool ExpectUserConfigurationVersionInfo { get; set; }

        /// <summary>
        /// On rev-2 boards no ISR is sent; the method only switches GetVersionNumbers to the
        /// factory registers and returns true. Otherwise it sends ISR_TRIGGER_RECONFIG and, if that
        /// write succeeded, polls the versions every 50 ms for up to 3000 ms while the first value
        /// is 0 or 19. It then sleeps 500 ms whether or not the write succeeded.
        /// </summary>
        public bool TriggerFpgaFactoryReconfiguration()
        {
            // Rev 2 hardware does not require the reconfiguration isr
            if (IsRev2HW())
            {
                ExpectUserConfigurationVersionInfo = false;
                return true;
            }

            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];
            Data[0] = ISR_TRIGGER_RECONFIG;

            bool result = _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);

            if (result == true)
            {
                int factoryCore = 0;
                int factoryNios = 0;
                StopWatch sw = new StopWatch(3000);
                sw.Go();
                // The first GetVersionNumbers argument is its USBVersion output, so on non-rev-2
                // boards factoryNios holds the byte read from register 19.
                while ((factoryNios == 0 || factoryNios == 19) && (false == sw.TimedOut()))
                {
                    Thread.Sleep(50);
                    GetVersionNumbers(ref factoryNios, ref factoryCore);
                }
            }

            // Finalization time for the reconfiguration
            Thread.Sleep(500);

            return result;
        }

        /// <summary>
        /// Mirror of the factory trigger. Rev-2 boards only switch back to the running version
        /// registers. Other boards get ISR_TRIGGER_APPLICATION_RECONFIG, and if that write
        /// succeeded, a 100 ms pause, the same polling and a 500 ms pause.
        /// </summary>
        public bool TriggerFpgaUserReconfiguration()
        {
            // Rev 2 hardware does not require the reconfiguration isr
            if (IsRev2HW())
            {
                ExpectUserConfigurationVersionInfo = true;
                return true;
            }

            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            Data[0] = ISR_TRIGGER_APPLICATION_RECONFIG;

            bool result = _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);

            if (result == true)
            {
                Thread.Sleep(100);

                int userCore = 0;
                int userNios = 0;
                StopWatch sw = new StopWatch(3000);
                sw.Go();
                while ((userNios == 0 || userNios == 19) && (false == sw.TimedOut()))
                {
                    Thread.Sleep(50);
                    GetVersionNumbers(ref userNios, ref userCore);
                }

                // Finalization time for the reconfiguration
                Thread.Sleep(500);
            }

            return result;
        }

        /// <summary>
        /// Sends ISR_TRIGGER_ERASE_APPLICATION_IMAGE without waiting for or confirming the erase.
        /// </summary>
        public bool TriggerEraseFpgaUserImage()
        {
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];
            Data[0] = ISR_TRIGGER_ERASE_APPLICATION_IMAGE;

            bool retVal = _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);

            return retVal;
        }

        /// <summary>
        /// Backs the SpurAvoidanceEnabled setter: true sends ISR_SET_SPUR_AVOID_ON and false sends
        /// ISR_SET_SPUR_AVOID_OFF.
        /// </summary>
        private bool EnableSpurAvoidance(bool enable)
        {
            Int32 CountofDataDwords = 1;
            byte[] Data = new byte[CountofDataDwords];

            if (enable)
                Data[0] = ISR_SET_SPUR_AVOID_ON;
            else
                Data[0] = ISR_SET_SPUR_AVOID_OFF;

            return _buss.IoWrite(NiosIsr, 0, ref Data, ref CountofDataDwords);
        }

        /// <summary>
        /// Returns 1 only when FPGA_IMAGE_RUNNING reads exactly 1, and 0 for any other byte.
        /// </summary>
        public Int32 FpgaImageType()
        {
            Int32 CountofDataDwords = 1;
            Int32 Value = 0;
            byte[] Data = new byte[CountofDataDwords];

            _buss.IoRead(FPGA_IMAGE_RUNNING, ref Data, CountofDataDwords);

            Value = (Data[0] == 1) ? 1 : 0;
            return Value;
        }

        #endregion public methods

        private const int MEMORY_SIZE = 511;
        private const int SIZE_AT_EACH_ADDRESS = 8;

        #region hw types

        /// <summary>
        /// Board ids that IsRev2HW treats as rev 2, each matched with IsSameBoardID's ±5%
        /// tolerance.
        /// </summary>
        private readonly List<int> Rev2HwIds = new List<int>
        {
            S820E_BOARD_ID_82164_3,
            S820E_BOARD_ID_82164_3_J,
            S820E_BOARD_ID_82164_4
        };

        /// <summary>
        /// Names reported by GetMainboardIdString and accepted by IsFpgaUpdateAllowed; two ids
        /// share the name "82164-3".
        /// </summary>
        private readonly Dictionary<int, string> BoardIdStringLookup = new Dictionary<int, string>
        {
            {S820E_BOARD_ID_76227_3, "76227-3"},
            {S820E_BOARD_ID_80132_3, "80132-3"},
            {S820E_BOARD_ID_82164_3, "82164-3"},
            {S820E_BOARD_ID_82164_3_J, "82164-3"},
            {S820E_BOARD_ID_82164_4, "82164-4"}
        };
        #endregion hw types


        #region hw defined

        /// <summary>
        /// Set by every constructor call, and by Instance when it constructs lazily.
        /// </summary>
        private static KH_HWLib m_Instance = null;

        /// <summary>
        /// Multipliers for the board id match: nominal × 0.95 ≤ measured ≤ nominal × 1.05.
        /// </summary>
        private const float BoardIdUpperToleranceFactor = 1.05f;
        private const float BoardIdLoweToleranceFactor = 0.95f;

        /// <summary>
        /// Nominal board id readings from VMON_BOARDID. Each is compared with the measured value
        /// through the tolerance band, so 327 accepts 310.65 to 343.35.
        /// </summary>
        private const int S820E_BOARD_ID_76227_3 = 327;
        private const int S820E_BOARD_ID_80132_3 = 469;
        private const int S820E_BOARD_ID_82164_3 = 609;
        private const int S820E_BOARD_ID_82164_3_J = 683;
        private const int S820E_BOARD_ID_82164_4 = 793;

        #endregion hw defined
    }
}
