/*
 * Drives the PSN50 sensor over the HiPM USB link as a SimpleSensor with fixed frequency limits,
 * status-flag decoding, and its own power and frequency commands built from the PowerPSN50 and
 * FrequencyPSN50 keys. Initialization only sends identity queries and drains one reply. Aperture,
 * fast and accurate modes are empty, and detector range always reports failure. Readings and
 * settings go through HamComm, and each parser reads HamComm.Data on the calling thread right
 * after its query.
 */
using System;
using System.Globalization;
using System.Threading;

namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// HiPM PSN50 Power Sensor
    /// </summary>
    internal class PSN50 : SimpleSensor
    {
        /// <summary>
        /// Same bit layout as the MA24106A flags; a STATUS reply of 10 decodes to TempOverRange |
        /// ZeroDetectorA.
        /// </summary>
        [Flags]
        public enum ErrorCodePSN50
        {
            None = 0x00,
            NotUsed = 0x01,
            TempOverRange = 0x02,
            DetectorAOverRange = 0x04,
            ZeroDetectorA = 0x08,
            ZeroDetectorB = 0x10,
            TempBeyondOperatingRange = 0x20,
        };

        public override double DefaultFrequency
        {
            get { return 50000000.0; }
        }

        public override double MinFrequency
        {
            get { return 50000000.0; }
        }

        public override double MaxFrequency
        {
            get { return 6000000000.0; }
        }

        public override int FrequencyGHzResolution
        {
            get { return 6; }
        }

        public override float MinPowerRange
        {
            get { return -30.0f; }
        }

        public override int ZeroingDuration
        {
            get { return 20; }
        }

        public override int MaxZeroLevel
        {
            get { return -30; }
        }

        /// <summary>
        /// Repeat or concurrent calls return true once IsInitialized is set; the USBComm.Read after
        /// the identity queries drains a pending reply without using it.
        /// </summary>
        public override bool InitializeSensor()
        {
            lock (SensorInitializeLock)
            {
                if (IsInitialized)
                {
                    return true;
                }
                if (!SendStart(2))
                {
                    return false; 
                }
                USBComm.Read();
                IsInitialized = true;
            }
            return true;
        }

        public override bool GetErrorStatus(out bool hasErrors, out object errorCode)
        {
            var status = ErrorCodePSN50.None;
            errorCode = status;
            hasErrors = false;
            // A failed query or a non-integer reply returns false with hasErrors false and
            // errorCode None.
            var hipmStatus = HamComm.WriteQueryReadData(HiPMCommand.Status.QueryForm());
            if (hipmStatus != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }
            int intStatus;
            try
            {
                intStatus = Int32.Parse(HamComm.Data);
                status = (ErrorCodePSN50)intStatus;
                hasErrors = (status != ErrorCodePSN50.None);
                errorCode = status;
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        public override bool ZeroSensor()
        {
           return ZeroSensor(ZeroingDuration);
        }

        /// <summary>
        /// This method, SetToAccurateReading and SetAperture do nothing for this model, so they
        /// send no command and change no state.
        /// </summary>
        public override void SetToFastReading()
        {
        }

        public override void SetToAccurateReading()
        {
        }

        public override void SetAperture(int apertureInMilliSec)
        {
        }

        public override bool SetDetectorRange(DetectorRange detectorRange)
        {
            // Reports false for every range without contacting the sensor.
            return false;
        }

        public override bool UpdatePowerReading(out object reading)
        {
            reading = float.NaN;
            // Queries POW with an explicit 80 ms read delay; a failed query or unparsable reply
            // returns false with reading left NaN, otherwise reading is a boxed float.
            var status = HamComm.WriteQueryReadData(HiPMCommand.PowerPSN50.QueryForm(), 80);
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }
            try
            {
                reading = float.Parse(HamComm.Data, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        public override bool GetFrequency(ref double frequencyInGHz)
        {
            var status = HamComm.WriteQueryReadData(HiPMCommand.FrequencyPSN50.QueryForm());
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }
            try
            {
                // The value is stored as the sensor reports it, with no unit conversion; the ref
                // argument is left unchanged when false is returned.
                frequencyInGHz = Double.Parse(HamComm.Data, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        public override bool SetFrequency(double frequencyInGHz)
        {
            // Uses the default invariant ToString rather than a fixed decimal format, so 2.45 is
            // sent as CFFREQ 2.45 plus terminator; success needs HamComm to judge the reply
            // CMD_OK.
            var status = HamComm.WriteCommandReadStatus(HiPMCommand.FrequencyPSN50.InstructionForm(frequencyInGHz.ToString(CultureInfo.InvariantCulture)));
            return status == HIPMCmdStatusEnum.CMD_OK;
        }


        /// <summary>
        /// Sends the IDN query numTimes times with a 100 ms pause after each, ignores every status,
        /// and always returns true; with 2 this takes at least 200 ms.
        /// </summary>
        private bool SendStart(int numTimes)
        {
            for (var attemptCounter = 1; attemptCounter <= numTimes; attemptCounter++)
            {
                HamComm.WriteQueryReadData(HiPMCommand.Identity.QueryForm());
                Thread.Sleep(100);
            }
            return true;
        }
    }
}
