/*
 * Eight UInt32 fields, R0 to R7, laid out sequentially with 4-byte packing, so the struct marshals
 * as 32 contiguous bytes.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace SonicHWLib.Sonic_RFVna
{
    [StructLayout(LayoutKind.Sequential, Pack=4)]

    public struct structPLLRegisters
    {
        public UInt32 R0;
	    public UInt32 R1;
	    public UInt32 R2;
	    public UInt32 R3;
	    public UInt32 R4;
	    public UInt32 R5;
        public UInt32 R6;
        public UInt32 R7;
    };
}
