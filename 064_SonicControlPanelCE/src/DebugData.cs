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
