/*
 * One frequency's load, open and short readings, each as an integer real and imaginary pair.
 */
using System;

namespace SonicHWLib.Sonic_RFVna
{    
    public struct OSLTempStruct
    {
        public double Freq;
        public Int32 LoadReal;
        public Int32 LoadImag;
        public Int32 OpenReal;
        public Int32 OpenImag;
        public Int32 ShortReal;
        public Int32 ShortImag;
    }
}
