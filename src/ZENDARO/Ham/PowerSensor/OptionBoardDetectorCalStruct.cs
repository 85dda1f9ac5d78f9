/*
 * Holds one calibration row as public fields: an index, a frequency and five power-level values.
 */
using System;

namespace ZENDARO.Ham.PowerSensor
{
    public class OptionBoardDetectorCalStruct
    {
        public uint Index;
        public float Frequency;
        public float PowerLevel1;
        public float PowerLevel2;
        public float PowerLevel3;
        public float PowerLevel4;
        public float PowerLevel5;
    }
}
