/*
 * Drives a programmable-aperture sensor model over the HiPM USB link and is the base for MA24118A,
 * MA24126A and MA24240A, which override only frequency limits. Initialization sends START, drains
 * replies, forces an average count of 1 and a 20 ms channel aperture, then reads the aperture back
 * into ApertureTimeInMilliseconds. That field drives UpdatePowerReading, which sleeps for it
 * before each reading, so each aperture change updates it alongside the command sent. Commands
 * come from HiPMCommandLookup and go through HamComm, and parsing methods read HamComm.Data on the
 * calling thread right after their query.
 */
using System;
using System.Globalization;
using System.Threading;
using ZENDARO.Common.MessageCenters;


namespace ZENDARO.Ham.HiPM
{
    internal class MA24108A : SimpleSensor
    {
        /// <summary>
        /// Flags decoded from the integer STATUS reply; the bit layout differs from the MA24106A
        /// and PSN50 enums, e.g. 0x04 here is ZeroDetectorA, and a reply of 17 reads as
        /// TempChangeSinceZero | DetectorAOverRange.
        /// </summary>
        [Flags]
        public enum ErrorCodeMA24108A
        {
            None = 0x00,
            TempChangeSinceZero = 0x01,
            OperatingTempOverRange = 0x02,
            ZeroDetectorA = 0x04,
            ZeroDetectorB = 0x08,
            DetectorAOverRange = 0x10,
        };

        public override double DefaultFrequency
        {
            get { return 10000000.0; }
        }

        public override double MinFrequency
        {
            get { return 10000000.0; }
        }

        public override double MaxFrequency
        {
            get { return 1.8E10; }
        }

        public override int FrequencyGHzResolution
        {
            get { return 4; }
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
        /// Everything runs under SensorInitializeLock, and IsInitialized is set only at the end, so
        /// a failure at any step leaves the sensor uninitialized and the next call repeats the
        /// whole sequence.
        /// </summary>
        public override bool InitializeSensor()
        {
            lock (SensorInitializeLock)
            {
                if (IsInitialized)
                {
                    return true;
                }
                if (!(USBComm.Write(HiPMCommand.Start.InstructionForm(String.Empty))))
                {
                    return false;
                }
                // The 50 ms pause gives the sensor time to answer START; the two reads then drain
                // pending replies, whose contents are not used.
                Thread.Sleep(50);
                USBComm.Read();
                USBComm.Read();
                if (!SetAverageCount(1))
                {
                    return false;
                }
                SetToAccurateReading();
                // SetToAccurateReading already reads the aperture back without checking the
                // result; this second read is the one whose failure stops initialization.
                if (!GetApertureTime(ref ApertureTimeInMilliseconds))
                {
                    return false;
                }
                IsInitialized = true;
            }
            return true;
        }

        public override bool GetErrorStatus(out bool hasErrors, out object errorCode)
        {
            var status = ErrorCodeMA24108A.None;
            errorCode = status;
            hasErrors = false;
            // A failed query or a non-integer reply returns false with hasErrors false and
            // errorCode None.
            HIPMCmdStatusEnum hipmStatus = HamComm.WriteQueryReadData(HiPMCommand.Status.QueryForm());
            if (hipmStatus != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }
            int intStatus;
            try
            {
                intStatus = Int32.Parse(HamComm.Data);
                status = (ErrorCodeMA24108A)intStatus;
                hasErrors = (status != ErrorCodeMA24108A.None);
                errorCode = status;
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Trigger power reading
        /// NOTE: Need to override so that the sensor waits for the aperture time before reading
        /// </summary>
        /// <param name="reading"></param>
        /// <returns></returns>
        public override bool UpdatePowerReading(out object reading)
        {
            //first wait the sennsor apperture 
            if (ApertureTimeInMilliseconds > 0)
            {
                // Sleeps the full aperture, e.g. 20 ms after SetToAccurateReading, before the base
                // class reads the power; an aperture of 0 skips the wait.
                Thread.Sleep(ApertureTimeInMilliseconds);          
            }
            return base.UpdatePowerReading(out reading);
        }

        public override bool ZeroSensor()
        {
            return ZeroSensor(ZeroingDuration);
        }

        public override void SetToFastReading()
        {
            // A failed average-count change stops here, before any aperture command is sent.
            if (!SetAverageCount(1))
            {
                return;
            }
            // The field is set to 1 before CHAPERT 1 is sent and whatever its status, so
            // UpdatePowerReading waits 1 ms even if the sensor rejected the change.
            ApertureTimeInMilliseconds = 1;
            HamComm.WriteCommandReadStatus(HiPMCommand.ChannelAperture.InstructionForm(ApertureTimeInMilliseconds.ToString(CultureInfo.InvariantCulture)));
        }

        public override void SetToAccurateReading()
        {
            SetAperture(20);
        }

        /// <summary>
        /// Tells the HiPM Power Sensor which Aperature for the programmable settings.
        /// When 0 is selected this mode is called zero seconds and fast channel apertures.
        /// Some speed tests show this sensor has an integration time of ~1.5ms.
        /// </summary>
        /// <param name="apertureInMilliSec">Number of milliseconds to set the aperature</param>
        public override void SetAperture(int apertureInMilliSec)
        {
            if (apertureInMilliSec == 0)
            {
                // Zero is sent as the text 0.01; the field becomes 0 only when the sensor's reply
                // is judged OK, which then removes the wait in UpdatePowerReading.
                const string secondZero = "0.01";
                var setChannelAperStatu = HamComm.WriteCommandReadStatus(HiPMCommand.ChannelAperture.InstructionForm(secondZero));
                if (setChannelAperStatu == HIPMCmdStatusEnum.CMD_OK)
                {
                    ApertureTimeInMilliseconds = 0;
                }
            }
            else
            {
                HamComm.WriteCommandReadStatus(HiPMCommand.ChannelAperture.InstructionForm(apertureInMilliSec.ToString(CultureInfo.InvariantCulture)));
                // Rather than storing the requested value, the field is refreshed through
                // GetApertureTime after the command, e.g. SetAperture(20) sends CHAPERT 20 and
                // then reads the aperture back; the send status is not checked.
                GetApertureTime(ref ApertureTimeInMilliseconds);
            }
        }

        public override bool SetDetectorRange(DetectorRange detectorRange)
        {
            int power;
            // Auto, Low and High map to 0, 2 and 1, so Low sends SETRNG 2; any other value throws
            // ArgumentOutOfRangeException before anything is sent.
            switch (detectorRange)
            {
                case DetectorRange.Auto:
                    power = 0;
                    break;
                case DetectorRange.Low:
                    power = 2;
                    break;
                case DetectorRange.High:
                    power = 1;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("detectorRange");
            }
            var status = HamComm.WriteCommandReadStatus(HiPMCommand.DetectorRange.InstructionForm(power.ToString(CultureInfo.InvariantCulture)));
            return (status == HIPMCmdStatusEnum.CMD_OK);
        }

        /// <summary>
        /// Sets the sensor to auto average mode. Auto average
        /// must be turned off before turning video bandwidth averaging on
        /// </summary>
        /// <param name="isOn"></param>
        /// <returns></returns>
        public bool SetAutoAverage(bool isOn)
        {
            // Sends AUTOAVG ON or AUTOAVG OFF and returns whether HamComm judged the reply CMD_OK.
            var onOff = isOn ? "ON" : "OFF";
            var status = HamComm.WriteCommandReadStatus(HiPMCommand.AutoAverage.InstructionForm(onOff.ToString(CultureInfo.InvariantCulture)));
            return (status == HIPMCmdStatusEnum.CMD_OK);
        }

        /// <summary>
        /// Returns the autoaverage setting.  
        /// </summary>
        /// <param name="isOn"></param>
        /// <returns></returns>
        public bool GetAutoAverage(ref bool isOn)
        {
            var status = HamComm.WriteQueryReadData(HiPMCommand.AutoAverage.QueryForm());
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }
            try
            {
                // Only a trimmed reply of exactly ON gives true; OFF or any other text gives false
                // while the method still returns true.
                isOn = (HamComm.Data == "ON");
            }
            catch (FormatException)
            {
                return false;
            }
            return true;
        }

        public override bool SetFrequencyIgnoreFeedback(double frequencyInGHz)
        {
            //The SC8268 requires a special condition, we will change the frequency to the closest
            //that the SC8268 supports.
            if (ModelNumber.Equals("SC8268") && frequencyInGHz < 0.01)
            {
                frequencyInGHz = 0.01;
            }
            HamComm.WriteCommand(HiPMCommand.Frequency.InstructionForm(frequencyInGHz.ToString("0.####", CultureInfo.InvariantCulture)));
            return true;
        }

    }
}
