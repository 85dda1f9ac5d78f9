/*
 * Drives one sensor model over the HiPM USB link, overriding SimpleSensor with fixed frequency
 * limits, a START-based initialization, status-flag decoding and a two-level aperture. Commands
 * are built with HiPMCommandLookup and sent through HamComm. HamComm's per-thread Data holds the
 * trimmed reply, which the parsing methods read right after their query on the same thread. On the
 * sensor the aperture is only HAT or LAT; the millisecond value the caller asked for is kept in a
 * field and handed back by GetApertureTime without asking the sensor.
 */
using System;
using System.Threading;
using System.Globalization;

namespace ZENDARO.Ham.HiPM
{
    internal class MA24106A : SimpleSensor
    {
        /// <summary>
        /// Bit flags decoded from the integer STATUS reply; several can be set at once, e.g. a
        /// reply of 6 reads as TempOverRange | DetectorAOverRange.
        /// </summary>
        [Flags]
        public enum ErrorCodeMA24106A
        {
            None = 0x00,
            NotUsed = 0x01,
            TempOverRange = 0x02,
            DetectorAOverRange = 0x04,
            ZeroDetectorA = 0x08,
            ZeroDetectorB = 0x10,
            TempBeyondOperatingRange = 0x20,
        };

        /// <summary>
        /// Last aperture requested through SetAperture, or 100 after initialization; the sensor is
        /// never queried for it.
        /// </summary>
        private int _aperatureInMilliSeconds;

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

        public override float MaxPowerRange
        {
            get { return 23.0f; }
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
        /// The lock and IsInitialized check make repeat or concurrent calls return true after the
        /// first success without resending START. The single USBComm.Read after START consumes its
        /// reply, whose content is discarded.
        /// </summary>
        public override bool InitializeSensor()
        {
            lock (SensorInitializeLock)
            {
                if (IsInitialized)
                {
                    return true;
                }
                if (!SendStart(4))
                {
                    return false;
                }
                USBComm.Read();
                IsInitialized = true;
            }
            // Runs after the lock is released and only on the call that initialized: it sends HAT
            // and resets the stored aperture to 100, while later calls that return early inside
            // the lock keep whatever aperture was set since.
            SetToAccurateReading();
            _aperatureInMilliSeconds = 100;
            return true;
        }

        public override bool GetErrorStatus(out bool hasErrors, out object errorCode)
        {
            var status = ErrorCodeMA24106A.None;
            errorCode = status;
            hasErrors = false;
            // If the query is not CMD_OK, or its reply is not an integer, the method returns false
            // with hasErrors false and errorCode None.
            var hipmStatus = HamComm.WriteQueryReadData(HiPMCommand.Status.QueryForm());
            if (hipmStatus != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }
            int intStatus;
            try
            {
                intStatus = Int32.Parse(HamComm.Data);
                status = (ErrorCodeMA24106A)intStatus;
                hasErrors = (status != ErrorCodeMA24106A.None);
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

        public override void SetToFastReading()
        {
          HamComm.WriteCommandReadStatus(HiPMCommand.LowApertureTime.InstructionForm(String.Empty));
        }

        public override void SetToAccurateReading()
        {
            HamComm.WriteCommandReadStatus(HiPMCommand.HighApertureTime.InstructionForm(String.Empty));
        }

        /// <summary>
        /// Tells the HiPM Power Sensor which Aperature for the programmable settings.
        /// Below 25 ms sets the sensor to it's fast mode.
        /// 25ms and above sets it to accurate mode. 
        /// </summary>
        /// <param name="apertureInMilliSec">Number of milliseconds to set the aperature</param>
        public override void SetAperture(int apertureInMilliSec)
        {
            // The 25 ms threshold only picks between the two modes: 10 sends LAT, while 25 or 100
            // send HAT. The requested number is stored as given either way, so after
            // SetAperture(10) GetApertureTime reports 10. The command status is not checked.
            if (apertureInMilliSec < 25)
            {
                SetToFastReading();
            }
            else
            {
                SetToAccurateReading();
            }
            _aperatureInMilliSeconds = apertureInMilliSec;
        }

        /// <summary>
        /// returns an aperture time for the device
        /// that has been set programmatically.
        /// </summary>
        /// <param name="apertureTimeInMilliseconds"></param>
        /// <returns></returns>
        public override bool GetApertureTime(ref int apertureTimeInMilliseconds)
        {
            apertureTimeInMilliseconds = _aperatureInMilliSeconds;
            return true;
        }

        /// <summary>
        /// Sends nothing to the sensor and reports success for every range.
        /// </summary>
        public override bool SetDetectorRange(DetectorRange detectorRange)
        {
            return true;
        }

        /// <summary>
        /// Writes START directly through USBComm without reading a reply and stops at the first
        /// successful write; after a failed write it sleeps 200 ms unless that was the last try.
        /// With numTimes 4, at most four writes and 600 ms of sleep occur before false is returned.
        /// </summary>
        private bool SendStart(int numTimes)
        {

            for (var attemptCounter = 1; attemptCounter <= numTimes; attemptCounter++)
            {
                bool isSuccess;
                isSuccess = USBComm.Write(HiPMCommand.Start.InstructionForm(String.Empty));
                if (isSuccess)
                {
                    break;
                }
                if (attemptCounter == numTimes)
                {
                    return false;
                }
                Thread.Sleep(200);
            }
            return true;
        }

        public override bool TriggerPowerReading(out object reading)
        {
            reading = float.NaN;

            // Queries NPWR with a read delay of 0 ms instead of HamComm's 80 ms default; on
            // success reading is a boxed float, and it stays NaN whenever false is returned.
            var status = HamComm.WriteQueryReadData(HiPMCommand.NewPower.QueryForm(), 0);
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

        public override bool SetFrequencyIgnoreFeedback(double frequencyInGHz)
        {
            // Frequency is formatted with at most four decimals, e.g. 2.456789 becomes FREQ
            // 2.4568. HamComm.WriteCommand reads no reply and returns CMD_OK after writing, so
            // this reports true unless the write throws.
            return HamComm.WriteCommand(HiPMCommand.Frequency.InstructionForm(frequencyInGHz.ToString("0.####", CultureInfo.InvariantCulture))) == HIPMCmdStatusEnum.CMD_OK;
        }

    }
}
