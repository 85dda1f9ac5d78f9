using System;

namespace ZENDARO.Ham.PowerSensor
{
    /// <summary>
    /// Numeric values are fixed; High is 1 and Low is 3, so a larger number does not mean higher
    /// accuracy.
    /// </summary>
    public enum SensorAccuracy
    {
        Default = 0,
        High = 1,
        Medium = 2,
        Low = 3
    }

    /// <summary>
    /// USB power sensor access; the events track the device life cycle from loading to detach.
    /// </summary>
    public interface IPowerSensorMeasurement
    {
        // Will be raised when the usb device is found and driver starts to load.
        event EventHandler DeviceLoadingEvent;

        // Will be raised when the USB device is attached and ready for use.
        event EventHandler DeviceAttachedEvent;

        // Will be raised when the USB cable is yanked
        event EventHandler DeviceDetachedEvent;

        // Will be raised when the zero event has completed
        event EventHandler<Common.Events.OneParamEventArg<bool>> ZeroCompleteEvent;
        
        /// <summary>
        /// These values are refreshed by UpdateSensorInfo.
        /// </summary>
        string SensorModelNumber { get; }
        string SensorSerialNumber { get; }
        string SensorFWVersion { get; }
        /// <summary>
        /// Readings outside DynamicRangeLower to DynamicRangeUpper fall outside the sensor's rated
        /// range.
        /// </summary>
        float DynamicRangeUpper { get; }
        float DynamicRangeLower { get; }
        double MaxFreq { get; }
        double MinFreq { get; }
        SensorAccuracy ReadingAccuracy { get; set; }
        double TargetFrequency { get; set; }

        /// <summary>
        /// Call this after attach to refresh the model, serial number, firmware and range values.
        /// </summary>
        void UpdateSensorInfo();
        /// <summary>
        /// Returns false when no sensor answers.
        /// </summary>
        bool TryConnectingToSensor();
        
        /// <summary>
        /// GetReading returns the current value; TriggerReading starts a fresh measurement first.
        /// </summary>
        float GetReading();
        float TriggerReading();

        /// <summary>
        /// Triggers the sensor to zero
        /// </summary>
        /// <param name="showWaitBar">Set to true to display a status box to the user, false otherwise</param>
        bool ZeroSensor(bool showWaitBar);

        /// <summary>
        /// Auto lets the sensor pick its range; the other modes fix it.
        /// </summary>
        void SetDetectorMode(DetectorRangeMode range);
        void ResetSensor();
        void SetReadingAccuracy(SensorAccuracy accuracy);
        // aperture value is in milli sec.
        void SetAperture(int apertureInMilliSec);

        /// <summary>
        /// Skips waiting for the sensor to echo the new frequency.
        /// </summary>
        void SetFrequencyIgnoreFeedback(double freq);
        void GetSensorStatus();
    }
}
