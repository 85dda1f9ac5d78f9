#region

using System;
using MTEnum = ZENDARO.Core.MTEnum;

#endregion

namespace ZENDARO.VnaApp.PowerCalibration {
    /// <summary>
    /// The constant string used in CoSMOSDef.now, therefore, the #define can not be changed.. 
    /// pwrCal=,startFreq=,stopFreq=,startPower=,endPower=, numPoints=,level=,sweeps=,offset,
    /// calTime=,Status???
    /// </summary>
    public interface IExistingPowerCalInfo {
        /// <summary>
        /// Summary of a power calibration for one port, including its frequency range and
        /// temperature.
        /// </summary>
        DateTime Timestamp { get; }
        VnaEnum.CalStatus CalStatus { get; }
        
        int Temperature { get; } //The temperature at the time of power calibration
        MTEnum.PortNumberEnum Port { get; }
        double StartFrequency { get; }
        double StopFrequency { get; }
    }
}
