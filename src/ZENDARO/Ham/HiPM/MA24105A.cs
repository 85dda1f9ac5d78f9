/*
 * Drives an MA24105A inline power sensor through a command-and-reply link. Each operation sends a
 * query or instruction built by HiPMCommandLookup, checks the returned status, and parses the
 * reply text from HamComm.Data into enums, floats or an InlineSensorMeasurements record.
 * InitializeSensor must succeed first: it starts communication and caches the current forward and
 * reverse measurement modes. The power parsers and the parameter setters depend on that cached
 * state. Setters for video bandwidth, duty cycle, CCDF threshold and modulation switch the forward
 * mode to one that accepts the parameter, send it, then set the saved mode again.
 * UpdatePowerReading calls whichever reader InSummaryMode has selected, and a static lock
 * serializes several of the write/read pairs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using ZENDARO.Core.Interfaces.Common.Constants;

namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// MA24105A HiPM Power Sensor Class
    /// </summary>
    internal class MA24105A : SimpleSensor
    {
        #region Delegates (1)

        /// <summary>
        /// Common signature of TwoMeasurementsOnly and AllMeasurements, so UpdatePowerReading can
        /// call either. The reader fills the record passed by ref and returns the device or parse
        /// status.
        /// </summary>
        private delegate HIPMCmdStatusEnum ReadingsCollection(ref InlineSensorMeasurements readings);

        #endregion Delegates

        #region Types (1)

        /// <summary>
        /// Bit flags decoded from the integer reply to the Status query. Several conditions can be
        /// set at once; for example 0x81 is TempChangeSinceZero together with ForwardHighOverRange.
        /// </summary>
        [Flags]
        public enum ErrorCodeMA24105A
        {
            None = 0x00,
            TempChangeSinceZero = 0x01,
            OperatingTempOverRange = 0x02,
            ForwardLowZeroing = 0x04,
            ForwardHighZeroing = 0x08,
            ReverseZeroing = 0x10,
            PeakEnvPowerZeroing = 0x20,
            CCDFZeroing = 0x40,
            ForwardHighOverRange = 0x80,
            ReverseOverRange = 0x100,
            PeakEnvPowerOverRange = 0x200,
            FlashData = 0x400
        }

        #endregion Types

        #region Variables (5)

        /// <summary>
        /// Static, so it is shared by every instance of this class. It is taken around the
        /// forward-mode query and set and around power queries, so those replies cannot interleave
        /// on HamComm.Data.
        /// </summary>
        private static readonly Object WriteReadLock = new Object();
        private bool _inSummaryMode;
        /// <summary>
        /// Cached device state, loaded in InitializeSensor and updated only when a set succeeds.
        /// TwoMeasurementsOnly uses these two values to decide which fields the two reply values go
        /// into.
        /// </summary>
        private MeasurementModeEnum _currFwdMode;
        private MeasurementModeEnum _currRevMode;

        #endregion Variables

        #region Properties (3)

        /// <summary>
        /// Chosen by InSummaryMode; UpdatePowerReading always calls through this delegate.
        /// </summary>
        private ReadingsCollection PowerReader { get; set; }

        #endregion Properties

        #region Constructors (1)

        public MA24105A()
        {
            // Matches the default false of _inSummaryMode, so the two-value reader is used until
            // summary mode is turned on.
            PowerReader = TwoMeasurementsOnly;
        }

        #endregion Constructors

        #region Properties (3)

        public bool InSummaryMode
        {
            set
            {
                // Changing the flag swaps the reader, which takes effect on the next
                // UpdatePowerReading call.
                _inSummaryMode = value;

                if (_inSummaryMode)
                {
                    PowerReader = AllMeasurements;
                }
                else
                {
                    PowerReader = TwoMeasurementsOnly;
                }
            }
            get { return _inSummaryMode; }
        }

        #endregion Properties

        #region Methods (20)

        // Public Methods (18) 

        public override double DefaultFrequency
        {
            get { return 350000000; }
        }

        public override double MinFrequency
        {
            get { return 350000000; }
        }

        public override double MaxFrequency
        {
            // 4000000000 does not fit in Int32, but C# types it as a uint literal and converts it
            // to double, so no overflow occurs.
            get { return 4000000000; }
        }

        public override int FrequencyGHzResolution
        {
            get { return 4; }
        }

        public override float MinPowerRange
        {
            get { return 3; }
        }

        public override float MaxPowerRange
        {
            get { return 51.76f; }
        }

        public override int ZeroingDuration
        {
            // ZeroSensor() passes this value to the ZeroSensor overload.
            get { return 75; }
        }

        public override int MaxZeroLevel
        {
            get { return 8; }
        }

        public override bool InitializeSensor()
        {
            // Holding the initialize lock makes concurrent callers wait. The IsInitialized check
            // then turns every call after a success into a no-op that returns true.
            lock (SensorInitializeLock)
            {
                if (IsInitialized)
                {
                    return true;
                }

                // Step 1: Start Communication with the Sensor
                if (!USBComm.Write(HiPMCommandLookup.InstructionForm(HiPMCommand.Start, string.Empty)))
                {
                    return false;
                }

                // Waits 200 ms after Start. The two reads that follow consume whatever the sensor
                // sent, so a later query does not take it as its own reply.
                System.Threading.Thread.Sleep(200);

                // The results of both reads are ignored; only the mode queries below decide
                // success.
                USBComm.Read();
                USBComm.Read();
                // The modes must be cached before any power read, because TwoMeasurementsOnly
                // routes values by them.
                if (!GetForwardMode(ref _currFwdMode))
                {
                    return false;
                }

                if (!GetReverseMode(ref _currRevMode))
                {
                    return false;
                }

                if (!SetAverageCount(1))
                {
                    return false;
                }

                // Set only after every step succeeded, so any failure leaves the sensor
                // uninitialized and a later call retries the whole sequence.
                IsInitialized = true;
                return true;
            }
        }

        /// <summary>
        /// Get the Error Status 
        /// </summary>
        /// <param name="hasErrors"></param>
        /// <param name="errorCode"></param>
        /// <returns></returns>
        public override bool GetErrorStatus(out Boolean hasErrors, out Object errorCode)
        {
            ErrorCodeMA24105A error_code = ErrorCodeMA24105A.None;
            // The out values are assigned up front so the early returns hand back None and false.
            errorCode = error_code;
            hasErrors = false;

            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.Status));
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }

            try
            {
                // The reply is a decimal integer of flag bits. For example, "3" becomes
                // TempChangeSinceZero | OperatingTempOverRange and sets hasErrors to true.
                var errcode = Int32.Parse(HamComm.Data);
                error_code = (ErrorCodeMA24105A)errcode;
                errorCode = error_code;
                hasErrors = error_code != ErrorCodeMA24105A.None;
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the Puck and Inner Loop Temperatures.
        /// </summary>
        /// <param name="temperature"></param>
        /// <returns></returns>
        public override bool GetTemperature(ref List<float> temperature)
        {
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.Temperature));
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }
            
            try
            {
                // The reply is split on commas, and the first two fields become the two list
                // entries in reply order. The caller's list is replaced, not added to.
                var temps = HamComm.Data.Split(new Char[] { ',' });
                temperature = new List<float>(2) { Single.Parse(temps[0]), Single.Parse(temps[1]) };
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Update the power reading.
        /// </summary>
        /// <returns></returns>
        public override bool UpdatePowerReading(out Object reading)
        {
            // A fresh record per call: only the fields the chosen reader assigns get values, and
            // the rest keep their defaults.
            var measurements = new InlineSensorMeasurements();
            var status = PowerReader(ref measurements);

            // The record is handed out even when the status is not OK, so it may be partly filled;
            // the bool result tells the caller whether to trust it.
            reading = measurements;
            return status == HIPMCmdStatusEnum.CMD_OK;
        }

        /// <summary>
        /// Zero the Sensor
        /// </summary>
        /// <returns></returns>
        public override bool ZeroSensor()
        {
            return ZeroSensor(ZeroingDuration);
        }
        
        /// <summary>
        /// Set the Sensor to the fast reading mode.
        /// Unused.
        /// </summary>
        public override void SetToFastReading() { }

        /// <summary>
        /// Set the Sensor to the accurate reading mode
        /// Unused.
        /// </summary>
        public override void SetToAccurateReading() { }

        /// <summary>
        /// Unused.
        /// </summary>
        /// <param name="apertureInMilliSec"></param>
        public override void SetAperture(Int32 apertureInMilliSec){}

        public override bool SetDetectorRange(DetectorRange detectorRange)
        {
            int range;
            
            // Maps Auto, Low and High to the device codes 0, 1 and 2; any other enum value throws
            // before anything is sent.
            switch (detectorRange)
            {
                case DetectorRange.Auto:
                    range = 0;
                    break;
                case DetectorRange.Low:
                    range = 1;
                    break;
                case DetectorRange.High:
                    range = 2;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("detectorRange");
            }

            HIPMCmdStatusEnum status = HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.DetectorRange, range.ToString(CultureInfo.InvariantCulture)));
            return (status == HIPMCmdStatusEnum.CMD_OK);

        }

        /// <summary>
        /// Get the forward measurement mode.
        /// </summary>
        /// <param name="measMode"></param>
        /// <returns></returns>
        public Boolean GetForwardMode(ref MeasurementModeEnum measMode)
        {
            HIPMCmdStatusEnum status = HIPMCmdStatusEnum.CMD_FAILED;
            // At high data rates sometimes the CDC stack concatenates the read buffers. Retry in that case.
            lock (WriteReadLock)
            {
                // The status from this first attempt is kept unless the reply contained a comma,
                // in which case the retry's status replaces it.
                status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.ForwardMode));
            }
            // A comma means the mode reply was joined with other data. The query is repeated once,
            // and a second comma-bearing reply makes the method return false without updating
            // measMode.
            if (HamComm.Data.Contains(","))
            {
                lock (WriteReadLock)
                {
                    status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.ForwardMode));
                    if (HamComm.Data.Contains(","))
                    {
                        return false;
                    }
                }
            }
            
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }

            // The true flag selects forward-mode parsing; GetReverseMode passes false for the same
            // reply format.
            measMode = MeasurementModeLookup.StringToMode(HamComm.Data, true);

            return true;
        }

        /// <summary>
        /// Get the reverse measurement mode.
        /// </summary>
        /// <param name="measMode"></param>
        /// <returns></returns>
        public Boolean GetReverseMode(ref MeasurementModeEnum measMode)
        {
            // Unlike the forward query, this one takes no lock and does no comma retry.
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.ReverseMode));
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }

            measMode = MeasurementModeLookup.StringToMode(HamComm.Data, false);

            return true;
        }

        /// <summary>
        /// Get the Video Bandwidth setting.
        /// </summary>
        /// <param name="vbw"></param>
        /// <returns></returns>
        public Boolean GetVideoBandwidth(ref VBWEnum vbw)
        {
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.VideoBandwidth));
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }

            try
            {
                // Casting an int to an enum does not check the value, so any integer the device
                // returns is accepted here.
                vbw = (VBWEnum)Int32.Parse(HamComm.Data);
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the Duty Cycle parameter.
        /// </summary>
        /// <param name="dutyCycle"></param>
        /// <returns></returns>
        public Boolean GetDutyCycle(ref float dutyCycle)
        {
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.DutyCycle));
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }

            try
            {
                dutyCycle = Single.Parse(HamComm.Data);
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the CCDF Threshold.
        /// </summary>
        /// <param name="threshold"></param>
        /// <returns></returns>
        public Boolean GetCCDFThreshold(ref float threshold)
        {
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.CCDFThreshold));
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }

            try
            {
                threshold = Single.Parse(HamComm.Data);
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the Modulation Type.
        /// </summary>
        /// <param name="modType"></param>
        /// <returns></returns>
        public Boolean GetModulationType(ref ModulationEnum modType)
        {
            HIPMCmdStatusEnum status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.ModulationType));
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }

            try
            {
                modType = (ModulationEnum)Int32.Parse(HamComm.Data);
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set the forward measurement mode
        /// </summary>
        /// <param name="measMode"></param>
        /// <returns></returns>
        public Boolean SetForwardMode(MeasurementModeEnum measMode)
        {
            // Starts as failed, so if Monitor.Enter throws, the method returns false.
            HIPMCmdStatusEnum status = HIPMCmdStatusEnum.CMD_FAILED;

            bool lockTaken = false;
            try
            {
                // Monitor.Enter with lockTaken is the expanded form of lock; the finally block
                // releases only a lock that was actually taken.
                Monitor.Enter(WriteReadLock, ref lockTaken);

                status = HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.ForwardMode, 
                    MeasurementModeLookup.ToModeInteger(measMode).ToString(CultureInfo.InvariantCulture)));
                if (status == HIPMCmdStatusEnum.CMD_OK)
                {
                    // The cache is updated inside the lock and only when the device accepted the
                    // mode, so it follows the device on success.
                    _currFwdMode = measMode;
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(WriteReadLock);
                }
            }

            return (status == HIPMCmdStatusEnum.CMD_OK);
        }

        /// <summary>
        /// Set the reverse measurement mode
        /// </summary>
        /// <param name="measMode"></param>
        /// <returns></returns>
        public Boolean SetReverseMode(MeasurementModeEnum measMode)
        {
            // Sent without WriteReadLock, unlike SetForwardMode; the cached reverse mode changes
            // only when the device accepted the new mode.
            HIPMCmdStatusEnum status = HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.ReverseMode, 
                MeasurementModeLookup.ToModeInteger(measMode).ToString(CultureInfo.InvariantCulture)));
            if (status == HIPMCmdStatusEnum.CMD_OK)
            {
                _currRevMode = measMode;
            }

            return (status == HIPMCmdStatusEnum.CMD_OK);
        }

        /// <summary>
        /// Set the Video Bandwidth
        /// </summary>
        /// <param name="vbw"></param>
        /// <returns></returns>
        public Boolean SetVideoBandwidth(VBWEnum vbw)
        {
            //Switch the meas mode if it is in average mode
            MeasurementModeEnum currFwdMode = _currFwdMode;

            // In FwdAveragePower mode the forward mode is switched to CrestFactor before the
            // bandwidth is sent. The saved mode in currFwdMode is set again afterwards.
            if (_currFwdMode == MeasurementModeEnum.FwdAveragePower)
            {
                if (!SetForwardMode(MeasurementModeEnum.CrestFactor))
                {
                    return false;
                }
            }

            HIPMCmdStatusEnum status = HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.VideoBandwidth,
                ((int)vbw).ToString(CultureInfo.InvariantCulture)));
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }

            //Change the meas mode back to the previous one
            if (!SetForwardMode(currFwdMode))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set the Duty Cycle.
        /// </summary>
        /// <param name="dutyCycle"></param>
        /// <returns></returns>
        public Boolean SetDutyCycle(Single dutyCycle)
        {
            //Switch the meas mode if it is not in the burst avg manual mode
            MeasurementModeEnum currFwdMode = _currFwdMode;

            // The duty cycle is sent while the forward mode is BurstAverageManual; any other mode
            // is switched first and the saved mode is restored afterwards.
            if (_currFwdMode != MeasurementModeEnum.BurstAverageManual)
            {
                if (!SetForwardMode(MeasurementModeEnum.BurstAverageManual))
                {
                    return false;
                }
            }

            // Invariant culture keeps the decimal point a period regardless of the machine's
            // locale.
            HIPMCmdStatusEnum status = HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.DutyCycle, 
                dutyCycle.ToString(CultureInfo.InvariantCulture)));
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }

            //Change the meas mode back to previous one
            if (!SetForwardMode(currFwdMode))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set the CCDF Threshold.
        /// </summary>
        /// <param name="threshold"></param>
        /// <returns></returns>
        public Boolean SetCCDFThreshold(Single threshold)
        {
            //Switch the meas mode if it is not in the CCDF mode
            MeasurementModeEnum currFwdMode = _currFwdMode;

            // The threshold is sent in CCDF mode, so any other forward mode is switched first.
            if (_currFwdMode != MeasurementModeEnum.CCDF)
            {
                if (!SetForwardMode(MeasurementModeEnum.CCDF))
                {
                    return false;
                }
            }

            // Formatted with two decimals, so 7.5 is sent as "7.50".
            HIPMCmdStatusEnum status = HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.CCDFThreshold, 
                threshold.ToString("0.00", CultureInfo.InvariantCulture)));
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }

            //Revert back to previous measurement mode
            if (!SetForwardMode(currFwdMode))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set the Modulation Type.
        /// </summary>
        /// <param name="modType"></param>
        /// <returns></returns>
        public Boolean SetModulationType(ModulationEnum modType)
        {
            //Switch the meas mode if it is neither in crest factor nor in peak envelope mode
            MeasurementModeEnum currFwdMode = _currFwdMode;

            // Both CrestFactor and PeakEnvelopePower are left as they are; every other forward
            // mode is switched to CrestFactor first.
            if (_currFwdMode != MeasurementModeEnum.CrestFactor
                && _currFwdMode != MeasurementModeEnum.PeakEnvelopePower)
            {
                if (!SetForwardMode(MeasurementModeEnum.CrestFactor))
                {
                    return false;
                }
            }

            HIPMCmdStatusEnum status = HamComm.WriteCommandReadStatus(HiPMCommandLookup.InstructionForm(HiPMCommand.ModulationType, 
                ((int)modType).ToString(CultureInfo.InvariantCulture)));
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return false;
            }

            //Revert back to previous measurement mode
            if (!SetForwardMode(currFwdMode))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends the Power query with 50 as the second argument and expects exactly two
        /// comma-separated values. The first is read by the cached forward mode and the second by
        /// the cached reverse mode. For example, "10.5,1.2" with FwdAveragePower and VSWR sets
        /// ForwardAveragePower to 10.5 and StandingWaveRatio to 1.2.
        /// </summary>
        private HIPMCmdStatusEnum TwoMeasurementsOnly(ref InlineSensorMeasurements measurements)
        {
            var status = HIPMCmdStatusEnum.CMD_FAILED; 
            lock (WriteReadLock)
            {
                status = HamComm.WriteQueryReadData(HiPMCommandLookup.QueryForm(HiPMCommand.Power), 50);
            }
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return status;
            }

            var powers = HamComm.Data.Split(new Char[] { ',' });
            // Checking the count first means powers[1] can be read without going past the array;
            // "1,2,3" returns CMD_INVALID_DATA.
            if (powers.Length != 2)
            {
                return HIPMCmdStatusEnum.CMD_INVALID_DATA;
            }

            try
            {
                // assign forward measurement
                switch (_currFwdMode)
                {
                    case MeasurementModeEnum.FwdAveragePower:
                        // Parsed with invariant culture, so a period is the decimal separator
                        // whatever the machine's locale.
                        measurements.ForwardAveragePower = Single.Parse(powers[0], CultureInfo.InvariantCulture);
                        break;

                    case MeasurementModeEnum.CrestFactor:
                        measurements.CrestFactor = Single.Parse(powers[0], CultureInfo.InvariantCulture);
                        break;

                    case MeasurementModeEnum.BurstAverageManual:
                        measurements.BurstAverageManual = Single.Parse(powers[0], CultureInfo.InvariantCulture);
                        break;

                    case MeasurementModeEnum.PeakEnvelopePower:
                        measurements.PeakEnvelopePower = Single.Parse(powers[0], CultureInfo.InvariantCulture);
                        break;

                    case MeasurementModeEnum.BurstAverageAuto:
                        measurements.BurstAverageAuto = Single.Parse(powers[0], CultureInfo.InvariantCulture);
                        break;

                    case MeasurementModeEnum.CCDF:
                        measurements.CCDF = Single.Parse(powers[0], CultureInfo.InvariantCulture);
                        break;

                    default:
                        // A cached mode outside these cases throws ArgumentOutOfRangeException.
                        // The catch below handles only FormatException, so that exception reaches
                        // the caller.
                        throw new ArgumentOutOfRangeException();
                }

                // now parse the reverse measurement
                switch (_currRevMode)
                {
                    case MeasurementModeEnum.RevAveragePower:
                        measurements.ReverseAveragePower = Single.Parse(powers[1], CultureInfo.InvariantCulture);
                        break;

                    case MeasurementModeEnum.ReflectionCoeff:
                        measurements.ReflectionCoefficient = Single.Parse(powers[1], CultureInfo.InvariantCulture);
                        break;

                    case MeasurementModeEnum.ReturnLoss:
                        measurements.ReturnLoss = Single.Parse(powers[1], CultureInfo.InvariantCulture);
                        break;

                    case MeasurementModeEnum.VSWR:
                        measurements.StandingWaveRatio = Single.Parse(powers[1], CultureInfo.InvariantCulture);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (FormatException)
            {
                return HIPMCmdStatusEnum.CMD_INVALID_DATA;
            }

            return status;
        }

        /// <summary>
        /// Reads eight values with the AllMeasurements instruction, allowing one retry. It then
        /// switches the forward mode to BurstAverageAuto and then to CCDF, doing a two-value read
        /// in each to fill those fields, and finally sets the saved mode again. Each two-value read
        /// also rewrites the reverse field selected by the cached reverse mode.
        /// </summary>
        private HIPMCmdStatusEnum AllMeasurements(ref InlineSensorMeasurements measurements)
        {
            var status = HIPMCmdStatusEnum.CMD_FAILED;
            lock (WriteReadLock)
            {
                // Passes 800 as the second argument, where the two-value read passes 50.
                status = HamComm.WriteQueryReadData(HiPMCommandLookup.InstructionForm(HiPMCommand.AllMeasurements, string.Empty), 800);
            }
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return status;
            }

            var powers = HamComm.Data.Split(new Char[] { ',' });
            // Any count other than eight, for example from a joined reply, causes one repeat of
            // the instruction; a second wrong count returns CMD_INVALID_DATA.
            if (powers.Length != 8)
            {
                lock (WriteReadLock)
                {
                    status = HamComm.WriteQueryReadData(HiPMCommandLookup.InstructionForm(HiPMCommand.AllMeasurements, string.Empty), 800);
                }
                if (status != HIPMCmdStatusEnum.CMD_OK)
                {
                    return status;
                }

                powers = HamComm.Data.Split(new Char[] { ',' });
                if (powers.Length != 8)
                {
                    return HIPMCmdStatusEnum.CMD_INVALID_DATA;
                }
            }

            try
            {
                // The eight fields are fixed in order: forward average, crest factor, burst
                // average manual, peak envelope, reverse average, reflection coefficient, return
                // loss, VSWR.
                measurements.ForwardAveragePower = Single.Parse(powers[0], CultureInfo.InvariantCulture);
                measurements.CrestFactor = Single.Parse(powers[1], CultureInfo.InvariantCulture);
                measurements.BurstAverageManual = Single.Parse(powers[2], CultureInfo.InvariantCulture);
                measurements.PeakEnvelopePower = Single.Parse(powers[3], CultureInfo.InvariantCulture);
                measurements.ReverseAveragePower = Single.Parse(powers[4], CultureInfo.InvariantCulture);
                measurements.ReflectionCoefficient = Single.Parse(powers[5], CultureInfo.InvariantCulture);
                measurements.ReturnLoss = Single.Parse(powers[6], CultureInfo.InvariantCulture);
                measurements.StandingWaveRatio = Single.Parse(powers[7], CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return HIPMCmdStatusEnum.CMD_INVALID_DATA;
            }

            // Saved before the mode switches below so the final SetForwardMode can set it again.
            MeasurementModeEnum currFwdMode = _currFwdMode;

            // burst avg auto result
            if (SetForwardMode(MeasurementModeEnum.BurstAverageAuto) == false)
            {
                return HIPMCmdStatusEnum.CMD_INVALID_DATA;
            }

            // If the first read fails, a second is made and its status decides. If the first
            // succeeds, status keeps the OK from the eight-value read. For example, INVALID_DATA
            // then OK lets the method continue.
            if (TwoMeasurementsOnly(ref measurements) != HIPMCmdStatusEnum.CMD_OK)
            {
                status = TwoMeasurementsOnly(ref measurements);
            }
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return status;
            }

            // ccdf result
            if (SetForwardMode(MeasurementModeEnum.CCDF) == false)
            {
                return HIPMCmdStatusEnum.CMD_INVALID_DATA;
            }

            // In CCDF mode, the first value of the reply fills the CCDF field of the same record.
            status = TwoMeasurementsOnly(ref measurements);
            if (status != HIPMCmdStatusEnum.CMD_OK)
            {
                return status;
            }

            // Revert back to previous measurement mode
            if (SetForwardMode(currFwdMode) == false)
            {
                return HIPMCmdStatusEnum.CMD_INVALID_DATA;
            }

            // At this point status is OK from the CCDF read.
            return status;
        }

        #endregion Methods
    }
}
