/*
 * Holds the sweep settings shared by the emulated controller and query code. SweepConfig stores
 * them, starting from the system frequency limits and the default point count, and
 * FakeSweepConfigStruct hands out one lazily created instance that SetConfiguration writes and the
 * frequency queries read.
 */
using System;
using ZENDARO.Configurable;

namespace ZENDARO.Ham.Vna
{
    public class SweepConfig
    {
        public SweepConfig()
        {
            // These defaults hold until SetConfiguration overwrites them.
            StartFrequency = SystemConfigurable.MinSystemFreq; 
			StopFrequency= SystemConfigurable.MaxSystemFreq;  
			NumberOfPoints = (uint)VnaConfigurable.DfltNumPoints;
        }
        public byte DitherEnable
        {
            get;
            set;
        }

        public UInt16 DitherTableSize
        {
            get;
            set;
        }

        public byte DoIfCal
        {
            get;
            set;
        }

        public double FrequencyStep
        {
            get;
            set;
        }

        public byte HiResolutionEnable
        {
            get;
            set;
        }

        public byte IncdIFGainOverride
        {
            get;
            set;
        }

        public UInt32 NumberOfPoints
        {
            get;
            set;
        }

        public UInt32 SamplesPerPoint
        {
            get;
            set;
        }

        public byte SingleSweep 
        {
            get; 
            set; 
        }

        public double StartFrequency
        {
            get;
            set;
        }

        public double StopFrequency
        {
            get;
            set;
        }

        public byte SweepFactoryFrequencies
        {
            get;
            set;
        }
    }

    static public class FakeSweepConfigStruct
    {
        static SweepConfig instance = null;
        static public SweepConfig GetInstance()
        {
            // Creates the instance on the first call and returns that same object on every later
            // call.
            return (instance != null ? instance : (instance = new SweepConfig()));
        }
    }
}
