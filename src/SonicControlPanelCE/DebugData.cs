using System;
using SonicHWLib;
using SonicHWLib.Sonic_RFVna;

namespace SonicControlPanelCE
{
    // This class is used to save values read from the device that are of interest only for debugging purposes
    // And these values are NOT persisted on a disk
    // Even though this is similar to the CalData, having it as a different class just because it is a different usage profile
    // and still is going to be a part of main DataModel like CalData. I assume that the developer will not meddle around 
    // with this class like CalDatamodel.cs as this is only used for specific debugging purposes , one should not be able to edit the
    // values in the grid

    internal class DebugData
    {
        // Structure sizes for the Debug Data
        private const int SIZEOF_DebugFrequencyStruct = 78;
        private const int SIZEOF_DebugParameterStructSonic = 124;
        private const int SIZEOF_VoltageMonitorStruct = 38;
        private const int SIZEOF_VoltageMonitorStructSonic = 10;
        private const int SIZEOF_DebugAttenStruct = 6;
        /// <summary>
        /// Three 4-byte unsigned values give 12 bytes.
        /// </summary>
        private const int SIZEOF_DebugOverrides = 12;	// (sizeof(unsigned int)*3)
        /// <summary>
        /// Two 4-byte values give 8 bytes, the layout of DebugGainThresholdStruct.
        /// </summary>
        public const int SIZEOF_GainThresholdStruct = 8;	// (sizeof(unsigned long)*2)
        /// <summary>
        /// Two 4-byte values plus two single bytes and a 2-byte value give 12 bytes, matching the
        /// DebugTimebaseCalStruct field order.
        /// </summary>
        public const int SIZEOF_DebugTimebaseCalStruct = 12;	// (sizeof(unsigned long)*2) + 2 + 2 + padding byte to make it "upto" byte word

        // Registers in the HW to store Override register values.
        // These values are used when Override Register bits are Set in Override Register. 
        private const int NACR1_VNA_EN = (0x0001);
        /// <summary>
        /// Single-bit masks, so several can be OR-ed into one control register value.
        /// </summary>
        private const int VNACR1_VNA_LB_PA = (0x0002);
        private const int VNACR1_VNA_LOOP_EN = (0x0004);
        private const int VNACR1_VNA_DBLR = (0x0008);
        private const int VNACR1_VNA_LB = (0x0010);

        //Address offsets in HW to Read out values 
        private const int FREFPROGDATA_ADDR = 300;
        private const int SRCPROGDATA_ADDR = 324;
        private const int LOPROGDATA_ADDR = 348;
        private const int RF_PRESTEERDAC_ADDR = 372;
        private const int FOS_PRESTEERDAC_ADDR = 374;
        private const int FREF_PRESTEERDAC_ADDR = 376;
        private const int IncdIFLevelDAC_ADDR = 378;
        private const int ReflIFLevelDAC_ADDR = 380;
        private const int VNA1ControlRegister_ADDR = 384;

        /// <summary>
        /// Offsets are hardware addresses; the program-data blocks sit 24 bytes apart, one six-uint
        /// array each.
        /// </summary>
        private const int VMON_ADDR = 437;
        public const ushort FOS_DEFAULT = 	0x1FF;

        public static DebugFrequencyStruct DebugFrequencyValues = new DebugFrequencyStruct();
        public static DebugParameterStructSonic DebugParameterValuesSonic = new DebugParameterStructSonic();
        public static ProgrammingInfo DebugProgrammingInfo = new ProgrammingInfo();
        public static DebugAttenStruct DebugAttenuatorValues = new DebugAttenStruct();
        public static VoltageMonitorStruct VoltageMonitorReadings = new VoltageMonitorStruct();
        public static VoltageMonitorStructSonic VoltageMonitorReadingsSonic = new VoltageMonitorStructSonic();
        /// <summary>
        /// Sized for 16001 points up front so sweeps up to that count need no reallocation.
        /// </summary>
        public static FreqPointStruct[] FrequencyPoints = new FreqPointStruct[16001];	// allocate max required	
        public static DebugGainThresholdStruct DebugThresholdValues = new DebugGainThresholdStruct();
        public static DebugTimebaseCalStruct DebugTimbeBaseCalValues = new DebugTimebaseCalStruct();
        /// <summary>
        /// Both presteer settings start at FOS_DEFAULT, 0x1FF, until a caller sets them.
        /// </summary>
        private static ushort FOS_Setting = FOS_DEFAULT;
        private static ushort FREF_Setting = FOS_DEFAULT;

        // Copies the voltage monitor read buffer byte by byte into the Sonic voltage monitor readings
        public static unsafe bool GetVoltageMonitorReadings()
        {
            // The buffer is freshly allocated and never filled from the device here, so the copy
            // always writes zeros into VoltageMonitorReadingsSonic and the method always returns
            // true.
            byte[] pReadBuffer = new byte[SIZEOF_VoltageMonitorStructSonic];
            // Pinning the static struct keeps the GC from moving it while the raw byte pointer
            // writes into it.
            fixed (VoltageMonitorStructSonic* pReadBufferStruct = &(VoltageMonitorReadingsSonic))
            {
                byte* pStructDataTarget = (byte*)pReadBufferStruct;
                // SIZEOF_VoltageMonitorStructSonic must equal the struct's byte size: five shorts
                // make 10 bytes, and a larger constant would write past the struct.
                for (int c = 0; c < SIZEOF_VoltageMonitorStructSonic; c++)
                {
                    *pStructDataTarget = pReadBuffer[c];
                    pStructDataTarget++;
                }
            }

            return true;
        }
        /// <summary>
        /// Reads the debug values of the hardware's current frequency: the synthesizer settings
        /// (the FrequencyStruct image, SIZEOF_DebugFrequencyStruct bytes) and, from the debug
        /// memory at the offsets above, the FREF, SRC and LO PLL programming words, the presteer
        /// and IF level DACs and the VNA1 control register; the option control register is the
        /// hardware's option register. The VR words and the VNA2 register have no debug offset and
        /// keep their values. False if the hardware has no debug access or a read fails.
        /// </summary>
        public static unsafe bool GetDebugData(ref ISonicHW SonicHW)
        {
            ISonicHWDebug debug = SonicHW as ISonicHWDebug;
            if (debug == null)
            {
                return false;
            }
            byte[] pReadBuffer = new byte[SIZEOF_DebugFrequencyStruct];
            int numBytes = pReadBuffer.Length;
            bool result = SonicHW.ReadRegisterData(SonicHWLib.SonicVnaCommon.QueriableDataEnum.FrequencyStruct, ref pReadBuffer, ref numBytes);
            fixed (DebugFrequencyStruct* pReadBufferStruct = &(DebugFrequencyValues))
            {
                byte* pStructDataTarget = (byte*)pReadBufferStruct;
                for (int c = 0; c < Math.Min(numBytes, sizeof(DebugFrequencyStruct)); c++)
                {
                    *pStructDataTarget = pReadBuffer[c];
                    pStructDataTarget++;
                }
            }
            for (int i = 0; i < 6; i++)
            {
                DebugParameterValuesSonic.FREFProgrammingData[i] = ReadMemory(debug, FREFPROGDATA_ADDR + (4 * i), 4, ref result);
                DebugParameterValuesSonic.SRCProgrammingData[i] = ReadMemory(debug, SRCPROGDATA_ADDR + (4 * i), 4, ref result);
                DebugParameterValuesSonic.LOProgrammingData[i] = ReadMemory(debug, LOPROGDATA_ADDR + (4 * i), 4, ref result);
            }
            DebugParameterValuesSonic.FOSPresteerDAC = (UInt16)ReadMemory(debug, FOS_PRESTEERDAC_ADDR, 2, ref result);
            DebugParameterValuesSonic.FREFPresteerDAC = (UInt16)ReadMemory(debug, FREF_PRESTEERDAC_ADDR, 2, ref result);
            DebugParameterValuesSonic.IncdIFLevelDAC = (UInt16)ReadMemory(debug, IncdIFLevelDAC_ADDR, 2, ref result);
            DebugParameterValuesSonic.ReflectIFLevelDAC = (UInt16)ReadMemory(debug, ReflIFLevelDAC_ADDR, 2, ref result);
            DebugParameterValuesSonic.VNA1ControlRegister = ReadMemory(debug, VNA1ControlRegister_ADDR, 4, ref result);
            UInt32 optionRegister = 0;
            result &= SonicHW.GetOptionRegValue(ref optionRegister);
            DebugParameterValuesSonic.OptionControlRegister = optionRegister;
            return result;
        }

        /// <summary>
        /// Sends the programming data to the hardware: the VNA1 control register with the sets
        /// and clears of DebugProgrammingInfo applied and the option control register (low 16
        /// bits), then has the debug values programmed. The system
        /// control register (VNA2) has no debug offset, so its sets and clears are not sent.
        /// False if the hardware has no debug access or a write fails.
        /// </summary>
        public static bool SendDebugParameters(ref ISonicHW SonicHW)
        {
            ISonicHWDebug debug = SonicHW as ISonicHWDebug;
            if (debug == null)
            {
                return false;
            }
            bool result = true;
            UInt32 vna1 = ReadMemory(debug, VNA1ControlRegister_ADDR, 4, ref result);
            vna1 = (vna1 | DebugProgrammingInfo.VNA1ControlRegisterSets) & ~DebugProgrammingInfo.VNA1ControlRegisterClears;
            result &= debug.WriteMemoryLocation(VNA1ControlRegister_ADDR, vna1, 4);
            UInt32 option = DebugParameterValuesSonic.OptionControlRegister;
            result &= SonicHW.SetOptionRegValue(new byte[] { (byte)option, (byte)(option >> 8) }, 2);
            result &= SonicHW.ProgramDebugValues();
            return result;
        }

        private static UInt32 ReadMemory(ISonicHWDebug debug, int address, UInt32 numBytes, ref bool result)
        {
            UInt32 value = 0;
            result &= debug.ReadMemoryLocation((UInt32)address, numBytes, ref value);
            return value;
        }

        // FOS Presteer DAC desired setting
        // It is a member of DebugParameterStructSonic
        public static UInt16 FOS_PresteerDAC_Setting
        {
            get
            {
                return FOS_Setting;
            }
            set
            {
                FOS_Setting = value;
            }
        }

        // FREF Presteer DAC desired setting
        // it is a member of DebugParameterStructSonic
        public static UInt16 FREF_PresteerDAC_Setting
        {
            get
            {
                return FREF_Setting;
            }
            set
            {
                FREF_Setting = value;
            }
        }
    }
}
