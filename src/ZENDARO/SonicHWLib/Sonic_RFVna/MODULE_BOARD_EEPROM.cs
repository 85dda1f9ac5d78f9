/*
 * An EEPROM transfer request: an address, a byte count, and an unsafe pointer that the caller must
 * keep valid.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace SonicHWLib.Sonic_RFVna
{    
    
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct MODULE_BOARD_EEPROM
    {
        public UInt32 Address;
        public UInt32 NumberOfBytes;
        public unsafe byte* pData;
    }
}
