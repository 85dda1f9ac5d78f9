/*
 * Defines the sequential records for option-board calibration, packed at 4 bytes: detector
 * readings at five power levels per frequency, and load, open and short readings per frequency. A
 * header holds a 32-char timestamp and two temperatures.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace SonicHWLib.Sonic_RFVna
{
    [StructLayout(LayoutKind.Sequential, Pack=4)]
    public struct OptionBoardDetectorCalStruct
    {
        public UInt32 Index;
        public UInt32 reserved1;
        public Double Frequency;
        public Double PowerLevel1;
        public Double PowerLevel2;
        public Double PowerLevel3;
        public Double PowerLevel4;
        public Double PowerLevel5;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct OSLCalHeader
    {
        /// <summary>
        /// When the struct is marshalled, the array must hold exactly 32 chars; an array of any
        /// other length makes marshalling throw.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] DateTimeStamp;
        
        public float TemperatureMB;

        public float TemperatureOPT;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct OptionBoardOSLCalStruct
    {
        public Double Frequency;
        public Double LoadReal;
        public Double LoadImag;
        public Double OpenReal;
        public Double OpenImag;
        public Double ShortReal;
        public Double ShortImag;
    }
}
