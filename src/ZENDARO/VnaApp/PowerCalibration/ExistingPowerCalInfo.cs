/*
 * Holds the details of a stored power calibration for one port: time, status, temperature and
 * frequency span. Setters are limited to the assembly, and a new instance reports CalNotExist
 * until filled in.
 */
using System;
using static ZENDARO.VnaApp.VnaEnum;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.PowerCalibration
{
    internal class ExistingPowerCalInfo : IExistingPowerCalInfo
    {        
        public ExistingPowerCalInfo()
        {
            CalStatus = CalStatus.CalNotExist;
        }

        public DateTime Timestamp { get; internal set; }
        
        public CalStatus CalStatus { get; internal set; }
        
        public int Temperature { get; internal set; }
        
        public PortNumberEnum Port { get; internal set; }
        
        public double StartFrequency { get; internal set; }
        
        public double StopFrequency { get; internal set; }
    }
}
