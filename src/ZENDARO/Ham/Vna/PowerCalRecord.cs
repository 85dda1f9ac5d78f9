using System;

namespace ZENDARO.Ham.Vna
{
    /// <summary>
    /// Record of one calibration step; one list of these exists per port in PowerCalRecords.
    /// </summary>
    public struct PowerCalRecord
    {
        public double Frequency;       // Target freq
        public ushort AttenValueSet;   // The value to QP_AttenSetting
        public double TargetValue;     // Could be target attenuation or a target power in dBm depending on open or closed loop
        /// <summary>
        /// True when the measured power did not match TargetValue within the allowed retries.
        /// </summary>
        public bool IsFailed;          // Indicates if the measurement power and target value matched
        public uint SourcePower;       // The source power if the value is closed loop
        public float PowerReading;     // Reading in volts from ADC by averaging PowerAveraging times
        public int RetryCount;         // How many times we did repetition before calling it a done deal either it failed or passed.
    }
    
    /// <summary>
    /// One measured point of the power calibration.
    /// </summary>
    public struct PowerCalDataPoint
    {
        public double Frequency;
        public float CurrAttenuation;
        public float Reading;
        /// <summary>
        /// Reading minus the expected value at this point.
        /// </summary>
        public float DeltaReading;
    }
    
    /// <summary>
    /// Records when, over what range, at what temperature and with which sensor a port was
    /// calibrated.
    /// </summary>
    public struct PowerCalStamp
    {
        public DateTime Date;
        public FrequencyRange FreqRange;
        public int Temperature;
        public int Port;
        /// <summary>
        /// False marks the stored calibration of this port as unusable.
        /// </summary>
        public bool CalValidFlag;
        public string SensorID;
    }
    
    /// <summary>
    /// Progress detail for one calibration point, looked up by Index.
    /// </summary>
    public struct PowerCalPointInfo
    {
        public int Index;
        public int CurrAttenuation;
        public float Reading;
        public float DeltaReading;
    }
    
    /// <summary>
    /// IN_PROGRESS is the only state that is not final.
    /// </summary>
    public enum eStatus
    {
        PASS = 0,
        FAIL = 1,
        ABORTED = 2,
        SENSOR_NOT_CONNECTED = 3,
        IN_PROGRESS = 4,
        // Names the power cal ham uses; ProcessNotCompleted: finished with some points missing.
        Starting = IN_PROGRESS,
        Completed = PASS,
        Aborted = ABORTED,
        Disconnected = SENSOR_NOT_CONNECTED,
        ProcessNotCompleted = 5,
        // Names the power cal controller uses.
        CalSuccessOutOfRange = ProcessNotCompleted,
        Abort = ABORTED,
        Failed = FAIL,
        CalSuccess = PASS
    }
}
