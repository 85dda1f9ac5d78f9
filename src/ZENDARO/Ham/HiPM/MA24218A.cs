/*
 * Drives a power sensor on top of the SimpleSensor base: fixed frequency and zeroing limits,
 * initialization, aperture control and detector range selection. Each command string is built by
 * HiPMCommandLookup.InstructionForm and sent through HamComm. ApertureTimeInMilliseconds is the
 * shared state. Initialization and SetAperture read it back from the device, while the fast and
 * accurate modes set it locally. Every power reading first sleeps for that many milliseconds
 * before the base class reads.
 */
using System;
using System.Threading;
using System.Globalization;
using ZENDARO.Common;
using ZENDARO.Core.Ham;


namespace ZENDARO.Ham.HiPM
{
    internal class MA24218A : SimpleSensor
    {
        #region Public Properties and Methods
        #region Overriding Public Interfaces
        /// <summary>
        /// The subclasses here change only MaxFrequency, so these limits and zeroing settings hold
        /// for all of them.
        /// </summary>
        public override double DefaultFrequency { get { return 10000000; } }
        public override double MinFrequency { get { return 10000000; } }
        public override double MaxFrequency { get { return 18000000000; } }
        public override int FrequencyGHzResolution { get { return 4; } }
        public override int ZeroingDuration { get { return 20; } }
        public override int MaxZeroLevel { get { return -30; } }

        public override bool InitializeSensor()
        {
            lock (SensorInitializeLock)
            {
                // This wait runs before the IsInitialized check, so a repeat call still waits 750
                // ms while holding the lock.
                Thread.Sleep(750);
                
                if (IsInitialized)
                    return true;

                // Anything already buffered is dropped before commands are sent.
                USBComm.ClearInputBuffer();

                // Zeroed before the query, because UpdatePowerReading sleeps only while this value
                // is positive.
                ApertureTimeInMilliseconds = 0;

                if (!SetAverageCount(1))
                    return false;
                
                if (!GetApertureTime(ref ApertureTimeInMilliseconds))
                    return false;

                // Set only after both commands succeed. A failure returns false and leaves the
                // next call free to retry.
                IsInitialized = true;
            }
            return true;
        }

        /// <summary>
        /// Does not query the device: it always reports no errors, code None, and success.
        /// </summary>
        public override bool GetErrorStatus(out bool hasErrors, out object errorCode)
        {
            ErrorCodeMA24218A locErrorCode = ErrorCodeMA24218A.None;

            hasErrors = false;
            errorCode = locErrorCode;
            return true;
        }

        public override bool UpdatePowerReading(out object reading)
        {
            // One aperture elapses before the base read. For example, the accurate mode's 20 ms
            // adds 20 ms to every reading.
            if (ApertureTimeInMilliseconds > 0)
            {
                Thread.Sleep(ApertureTimeInMilliseconds);
            }
            return base.UpdatePowerReading(out reading);
        }

        /// <summary>
        /// Goes through the same aperture wait as UpdatePowerReading.
        /// </summary>
        public override bool TriggerPowerReading(out object reading)
        {
            return UpdatePowerReading(out reading);
        }

        public override bool ZeroSensor()
        {
            // Passes ZeroingDuration (20) to the base overload.
            return ZeroSensor(ZeroingDuration);
        }

        public override void SetToFastReading()
        {
            // If averaging cannot be set to 1, the aperture is left untouched.
            if (!SetAverageCount(1))
            {
                return;
            }

            // The local value is set before the command, whatever status the device returns.
            ApertureTimeInMilliseconds = 1;

            HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.ChannelAperture, ApertureTimeInMilliseconds.ToString(CultureInfo.InvariantCulture)));
        }

        public override void SetToAccurateReading()
        {
            ApertureTimeInMilliseconds = 20;

            HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.ChannelAperture, ApertureTimeInMilliseconds.ToString(CultureInfo.InvariantCulture)));
        }

        public override void SetAperture(int apertureInMilliSec)
        {
            // Zero is sent as a short 0.01 aperture. The field becomes 0, turning off the
            // per-reading sleep, only when the device answers CMD_OK.
            if (apertureInMilliSec == 0)
            {
                var cmd = "0.01"; //just send a short aperture
                if (HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.ChannelAperture, cmd)) ==
                    HIPMCmdStatusEnum.CMD_OK)
                {
                    ApertureTimeInMilliseconds = 0;
                }
            }
            else
            {
                HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.ChannelAperture, apertureInMilliSec.ToString(CultureInfo.InvariantCulture)));
                // Reads the aperture back, so the field holds the device's value rather than the
                // requested one.
                GetApertureTime(ref ApertureTimeInMilliseconds);
            }
        }

        public override bool SetDetectorRange(DetectorRange detectorRange)
        {

            int rangeValue;
            // Maps the enum to the device code: Auto 0, High 1, Mid 2, Low 3. Any other value
            // throws before anything is sent.
            switch (detectorRange)
            {
                case DetectorRange.Auto:
                    rangeValue = 0;
                    break;
                case DetectorRange.Low:
                    rangeValue = 3;
                    break;
                case DetectorRange.High:
                    rangeValue = 1;
                    break;
                case DetectorRange.Mid:
                    rangeValue = 2;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("detectorRange");
            }

            return (HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.DetectorRange, rangeValue.ToString(CultureInfo.InvariantCulture))) == HIPMCmdStatusEnum.CMD_OK);
        }

        /// <summary>
        /// Neither method talks to the device. Both return true, and GetAutoAverage leaves isOn
        /// unchanged.
        /// </summary>
        public bool SetAutoAverage(bool isOn)
        {
            return true;
        }

        public bool GetAutoAverage(ref bool isOn)
        {
            return true;
        }
        #endregion Overriding Public Interfaces

        /// <summary>
        /// Formats with up to four decimals, the same as FrequencyGHzResolution: 2.45678 becomes
        /// "2.4568" and 3 becomes "3". Unlike the other setters it uses WriteCommand, and it
        /// returns true only for CMD_OK.
        /// </summary>
        public override bool SetFrequencyIgnoreFeedback(double frequencyInGHz)
        {
            //frequency is in GHz for PowerMeter
            var res = HamComm.WriteCommand(HiPMCommandLookup.InstructionForm(HiPMCommand.Frequency,
                                    frequencyInGHz.ToString("0.####", CultureInfo.InvariantCulture)));
            return (res == HIPMCmdStatusEnum.CMD_OK);
        }

        #endregion Public Properties and Methods

        #region Sensor Communication
        /// <summary>
        /// Each flag is a distinct power of two, so several conditions can be combined in one code.
        /// </summary>
        [Flags]
        public enum ErrorCodeMA24218A
        {
            None = 0,
            TempChangeSinceZero = 1,
            OperatingTempOverRange = 2,
            ZeroDetectorA = 4,
            ZeroDetectorB = 8,
            DetectorAOverRange = 16
        }
        #endregion Sensor Communication
    }
}
