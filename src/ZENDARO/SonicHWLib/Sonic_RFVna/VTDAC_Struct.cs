/*
 * Wraps eleven 16-bit values in an inline fixed buffer, whose elements can only be reached from
 * unsafe code.
 */
namespace SonicHWLib.Sonic_RFVna
{
    public class VTDAC_Struct
    {
        public const int NUM_VT_DAC_VALs = 11;

        public struct VTDAC_CAL_Data
        {
            public unsafe fixed short VTDac1[NUM_VT_DAC_VALs];
        }
    }
}
