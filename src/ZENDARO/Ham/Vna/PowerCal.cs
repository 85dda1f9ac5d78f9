/*
 * Runs a per-port factory output-power calibration. For each factory frequency it drives the
 * source at a fixed power level, reads an external power sensor and steers a step attenuator until
 * the reading falls inside a target window, then stores the chosen attenuator codes in hardware.
 * RunPowerCal is the entry point: it erases the port's old data, calls StartPowerCalLoop once for
 * the high and once for the low power level into one shared list of codes, and writes the codes
 * with a calibration stamp only when the run ends Completed or ProcessNotCompleted. CalStatus is
 * the shared state: the loops keep running only while it is Starting, and a sensor detach or
 * PendingAbortRequest changes it to stop them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using ZENDARO.Common.Extensions;
using SonicHWLib;
using SonicHWLib.Sonic_uWaveVnaNios;
using SonicHWLib.SonicVnaCommon;

using ZENDARO.Ham.PowerSensor;
using ZENDARO.Common.MessageCenters;

using ZENDARO.Common.Events;
using ZENDARO.Ham.Vna;
using ZENDARO.Ham.HiPM;
using ZENDARO.VnaHam.ManagedDspTypes;


namespace ZENDARO.Ham.Vna
{
    /// <summary>
    /// Reached only through Instance, because the constructor is private; the hardware interfaces
    /// are fixed when the instance is built.
    /// </summary>
    public class PowerCal : IPowerCal
    {
        //Progress Values NOTE: Progress value for power level High starts at 2
        private const uint OutputPowerHigh = 2, OutputPowerLow = 3, OutputPowerMax = 4;
        /// <summary>
        /// Readings below this value, in dBm, count toward invalidReadingCount in
        /// StartPowerCalLoop, and only on the first eight frequencies of a loop.
        /// </summary>
        private const float ReadingThreshold = -35.0f;
        private const int SensorReadDelayMilliseconds = 20;
        private const short SensorID_Unknown = 0, SensorID_SC8268 = 9, SensorID_MA24126A = 6;

        /// <summary>
        /// Expected number of codes per power level; StartPowerCalLoop pads powerCalValues up to
        /// this count.
        /// </summary>
        private int _numberOfCalPoints;

        private IPowerSensorMeasurement _powerSensor;
        public IPowerSensorMeasurement PowerSensor
        {
            // For compatibility reasons, do not change out the implementation of this class. 
            // ie PowerSensor_MA24600 to PowerSensor_MA24106 can not function without having
            // the data stamping to change to accommodate it. There would be no way to trace 
            // the data back to the physical device if the device is changed out.  
            private get
            {
                // Any use of the sensor after a detach throws here; RunPowerCal catches that
                // InvalidOperationException and keeps the Disconnected status instead of replacing
                // it with Aborted.
                if (CalStatus == eStatus.Disconnected)
                    throw new InvalidOperationException("Power Sensor was disconnected");
                return _powerSensor;
            }
            set
            {
                // The old sensor is unhooked first, so a detach from a replaced sensor can no
                // longer change CalStatus.
                if (_powerSensor != null)
                {
                    _powerSensor.DeviceDetachedEvent -= PowerSensor_DeviceDetachedEvent;
                }
                _powerSensor = value;
                if (_powerSensor != null)
                {
                    _powerSensor.DeviceDetachedEvent += PowerSensor_DeviceDetachedEvent;
                }
            }
        }

        private readonly ISonicHWSystem _sonicHW;
        private readonly IVnaConfiguration VnaConfig;
        private readonly ISonicHW _kh3Hw;

        private readonly List<PowerCalDataPoint> _powerCalData;

        private bool _calValidFlag = true;
        private int _portNum;
        private uint _powerLevel;

        /// <summary>
        /// Frequencies at which StartPowerCalLoop waits 3 ms and discards one sensor reading before
        /// taking the one it keeps; each is matched by exact double equality against the factory
        /// list.
        /// </summary>
        private List<double> _bandswitchFrequencyList;

        /// <summary>
        /// Per port, the PowerCalRecord list from the latest saved calibration;
        /// SavePowerCalRecordsAfterCal replaces the list whole, and the dictionary is created on
        /// first access.
        /// </summary>
        private Dictionary<int, List<PowerCalRecord>> _failedFrequenciesAfterCal;
        public Dictionary<int, List<PowerCalRecord>> PowerCalRecords
        {
            get
            {
                if (_failedFrequenciesAfterCal == null)
                    _failedFrequenciesAfterCal = new Dictionary<int, List<PowerCalRecord>>();

                return _failedFrequenciesAfterCal;
            }
        }

        public bool CalValidFlag
        {
            get { return _calValidFlag; }
            set { _calValidFlag = value; }
        }

        private int ModuleSN = 0;

        public int ModuleSerialNumber
        {
            get { return ModuleSN; }
            set { ModuleSN = value; }
        }

        public Action PowerCalProgressUpdated { private get; set; }

        public List<PowerCalDataPoint> PowerCalData
        {
            get
            {
                return _powerCalData;
            }
        }

        private List<float> PowerCalFromEEPROM = new List<float>();

        public void SetPortToCalibrate(int portNumber)
        {
            _portNum = portNumber;
        }

        /// <summary>
        /// Must run after the sensor is connected. An empty model number, or the one model constant
        /// tested here, gets AUTO detector range and every other model gets LOWER; that model's ID
        /// is also passed to FreqListComputation, and reading accuracy is set to High for every
        /// model.
        /// </summary>
        private void EstablishCalibrationSensor()
        {
            if (PowerSensor.SensorModelNumber == PowerSensorModels.SC8268 ||
                PowerSensor.SensorModelNumber == string.Empty)
            {
                this.PowerSensor.SetDetectorMode(DetectorRangeMode.AUTO);
            }
            else
            {
                this.PowerSensor.SetDetectorMode(DetectorRangeMode.LOWER);
            }

            if (PowerSensor.SensorModelNumber == PowerSensorModels.SC8268)
            {
                FreqListComputation.Instance.PowerCalSensorID = (byte)SensorID_SC8268;
            }
            this.PowerSensor.ReadingAccuracy = SensorAccuracy.High;
        }

        public void RunPowerCal()
        {
            double[] frequencyList = VnaConfig.FactoryCalFrequencyList;
            var powerCalRecords = new List<PowerCalRecord>();

            var powerCalValues = new List<ushort>();
            PowerCalStamp calStamp = default(PowerCalStamp);
            PowerCalStamp_HW calStamp_hw = default(PowerCalStamp_HW);

            // Starting is the only state in which the loops run, and the state from which the
            // result is judged afterwards.
            CalStatus = eStatus.Starting;
            try
            {
                // A failed connect leaves Disconnected, skips straight to the exit event, and
                // saves nothing.
                if (!PowerSensor.TryConnectingToSensor())
                {
                    CalStatus = eStatus.Disconnected;
                }
                else
                {
                    EstablishCalibrationSensor();

                    PendingAbortRequest = false;

                    // The port's stored calibration is erased and its cached stamp removed before
                    // measuring; nothing is written back unless the run ends Completed or
                    // ProcessNotCompleted.
                    ErasePowerCalFromEeprom((byte)_portNum);

                    _sonicHW.PrepareForPowerCal();
                    // The current output level is saved so the finally block restores it whatever
                    // happens in the loops.
                    _powerLevel = _kh3Hw.ReadOutputLevel();
                    // If the high-level loop changes CalStatus, the low-level loop's for condition
                    // fails at once, so that call adds nothing.
                    try
                    {
                        //Calibrate output power level high 
                        StartPowerCalLoop(_portNum, powerCalValues, powerCalRecords, frequencyList, OutputPowerHigh);

                        //Calibrate output power level low 
                        StartPowerCalLoop(_portNum, powerCalValues, powerCalRecords, frequencyList, OutputPowerLow);
                    }
                    finally
                    {
                        _kh3Hw.WriteOutputLevel(_powerLevel);
                    }

                    // Only a run whose status was never changed is judged here; a full run holds
                    // one record per frequency per level, e.g. 10 factory frequencies give 20
                    // records.
                    if (CalStatus == eStatus.Starting)
                    {
                        //just power cal, no maxi + power cal
                        if (powerCalRecords.Count == frequencyList.Length * 2)
                        {
                            CalStatus = eStatus.Completed;
                        }
                        else
                        {
                            CalStatus = eStatus.ProcessNotCompleted;
                        }
                    }
                }
            }
            catch (InvalidOperationException)
            {
                // Disconnected arrives as an InvalidOperationException from the PowerSensor
                // getter, so it is kept rather than overwritten with Aborted.
                if (CalStatus != eStatus.Disconnected)
                    CalStatus = eStatus.Aborted;
            }
            catch (Exception)
            {
                CalStatus = eStatus.Aborted;
            }
            try
            {
                // The sensor is always returned to the LOWER range; after a detach the getter
                // throws, and this step is skipped.
                PowerSensor.SetDetectorMode(DetectorRangeMode.LOWER);
            }
            catch (InvalidOperationException)
            {

            }
            // ProcessNotCompleted is saved as well, with a stamp marked valid.
            if (CalStatus == eStatus.Completed || CalStatus == eStatus.ProcessNotCompleted)
            {
                calStamp.CalValidFlag = true;
                calStamp.Date = DateTime.Now;
                calStamp.FreqRange.StartFrequency = frequencyList[0];
                calStamp.FreqRange.StopFrequency = frequencyList[frequencyList.Length - 1];
                calStamp.Port = _portNum;

                // Temperature is read from the hardware diode ADC at save time and kept in the
                // stamp.
                int temperature = 0;
                ((ISonicHW)_sonicHW).GetTemperatureReading(TemperatureMonitorLocation.HW_DIODE_ADC, ref temperature);
                calStamp.Temperature = temperature;

                calStamp_hw.CalValidFlag = calStamp.CalValidFlag;
                calStamp_hw.Date = calStamp.Date;
                calStamp_hw.FreqRange.StartFrequency = calStamp.FreqRange.StartFrequency;
                calStamp_hw.FreqRange.StopFrequency = calStamp.FreqRange.StopFrequency;
                calStamp_hw.Port = calStamp.Port;
                calStamp_hw.Temperature = calStamp.Temperature;
                // The byte model code from GetSensorID goes only into the hardware stamp;
                // ReadPowerCalStamp later turns it back into a name.
                calStamp_hw.SensorID = GetSensorID();

                // Order of the save: hardware codes and stamp, attenuation update from the same
                // codes, cached stamp and records, and finally RefreshPowerCalStamps, which
                // re-reads both ports from hardware and replaces the cache that was set just
                // before.
                _sonicHW.SavePowerCal(calStamp_hw, powerCalValues, (byte)_portNum);
                _calValidFlag = true;
                _sonicHW.UpdateAttenAfterPowerCal(ref powerCalValues, _portNum);
                SetCalStamp(_portNum, ref calStamp);
                SavePowerCalRecordsAfterCal(_portNum, ref powerCalRecords);
                RefreshPowerCalStamps();
            }

            // Fired on every exit path, including a failed connect, with the final status.
            PowerCalExitingEvent.Fire(this, CalStatus);
        }

        /// <summary>
        /// Attenuation limits in dB; each StartPowerCalLoop call resets them to 0 and 31, and
        /// AdjustAttenuation clamps to them.
        /// </summary>
        private double MaxAttenuation { get; set; }

        private double MinAttenuation { get; set; }

        /// <summary>
        /// Tolerance window set as a side effect of GetTargetLevel; it must be set before
        /// IsMeasurementOutOFTolerance runs for each frequency.
        /// </summary>
        private double TargetValMin { get; set; }

        private double TargetValMax { get; set; }

        /// <summary>
        /// Records one attempt; DeltaReading is the absolute distance from the target, which
        /// GetClosestAttenuationToTarget minimises.
        /// </summary>
        private void AddDataPointInfo(ref List<PowerCalDataPoint> dataPointInfoArray, double frequency, float reading,
            float attenuationSetting, float deltaReading)
        {
            var dataPoint = new PowerCalDataPoint
            {
                Frequency = frequency,
                Reading = reading,
                CurrAttenuation = attenuationSetting,
                DeltaReading = deltaReading
            };
            dataPointInfoArray.Add(dataPoint);
        }

        /// <summary>
        /// Calibrates one power level over freqList and appends one attenuator code and one record
        /// per frequency to the caller's lists. Codes are tenths of a dB, e.g. 17.5 dB becomes 175.
        /// </summary>
        private void StartPowerCalLoop(int portNumber, List<ushort> powerCalValues,
            List<PowerCalRecord> powerCalRecords, double[] freqList, uint powerLevel)
        {
            const int InvalidReadingCap = 50;
            // At most eight corrections per frequency, so up to nine kept readings counting the
            // first.
            const int RecalibratePowerMaxRetry = 8;

            float reading;
            double targetVal;
            int retryCount;
            int invalidReadingCount = 0;

            // Starting attenuation for the first frequency only; each later frequency starts from
            // the attenuation chosen for the frequency before it.
            double currentAttenuation = 15.0;

            MaxAttenuation = 31.0;
            MinAttenuation = 0.0;

            bool isBandSwtichFrequency = false;
            List<PowerCalDataPoint> dataPointInfoArray = new List<PowerCalDataPoint>();

            _sonicHW.InitForSetSingleFrequencyForCal(powerLevel, (uint)portNumber);

            // Stops early as soon as CalStatus leaves Starting, for example after a detach or an
            // abort.
            for (int frequencyIndex = 0; frequencyIndex < freqList.Length && CalStatus == eStatus.Starting; frequencyIndex++)
            {
                // This call also sets TargetValMax and TargetValMin for this frequency.
                targetVal = GetTargetLevel(powerLevel, freqList[frequencyIndex]);
                dataPointInfoArray.Clear();
                retryCount = 0;

                isBandSwtichFrequency = _bandswitchFrequencyList.Contains(freqList[frequencyIndex]);

                PowerSensor.TargetFrequency = freqList[frequencyIndex];

                // Attenuation is sent to hardware in tenths of a dB.
                _sonicHW.SetSingleFrequencyForCal(powerLevel, freqList[frequencyIndex], Math.Abs(currentAttenuation) * 10, (uint)portNumber);

                // At a band-switch frequency the first reading after the switch is discarded.
                if (isBandSwtichFrequency)
                {
                    Thread.Sleep(3);
                    PowerSensor.GetReading();
                }

                reading = PowerSensor.GetReading();

                // Very low readings on the first eight frequencies are counted; the counter is
                // cleared whenever a frequency ends in tolerance, and reaching InvalidReadingCap
                // sets Disconnected.
                if (reading < ReadingThreshold && frequencyIndex < 8)
                {
                    invalidReadingCount++;
                    if (invalidReadingCount == InvalidReadingCap)
                    {
                        CalStatus = eStatus.Disconnected;
                    }
                }

                AddDataPointInfo(ref dataPointInfoArray, freqList[frequencyIndex], reading, (float)currentAttenuation, (float)Math.Abs(targetVal - reading));

                // Corrections continue until the reading is in tolerance, the retries are used up,
                // or the status changes.
                while (IsMeasurementOutOFTolerance(reading, TargetValMax, TargetValMin))
                {
                    if (retryCount >= RecalibratePowerMaxRetry || CalStatus != eStatus.Starting)
                    {
                        break;
                    }
                    // See AdjustAttenuation: the attenuation moves by the whole error, e.g. from
                    // 15 to 17 dB for a reading 2 dB above the target.
                    currentAttenuation = AdjustAttenuation(reading, targetVal, currentAttenuation);
                    _sonicHW.SetSingleFrequencyForCal(powerLevel, freqList[frequencyIndex], Math.Abs(currentAttenuation) * 10, (uint)portNumber);
                    if (isBandSwtichFrequency)
                    {
                        Thread.Sleep(3);
                        PowerSensor.GetReading();
                    }

                    reading = PowerSensor.GetReading();
                    AddDataPointInfo(ref dataPointInfoArray, freqList[frequencyIndex], reading, (float)currentAttenuation, (float)Math.Abs(targetVal - reading));
                    // Abort is checked after each corrective reading as well as after each
                    // frequency.
                    if (PendingAbortRequest)
                    {
                        CalStatus = eStatus.Aborted;
                        break;
                    }
                    retryCount++;
                }
                if (!IsMeasurementOutOFTolerance(reading, TargetValMax, TargetValMin))
                {
                    invalidReadingCount = 0;
                }

                // When several attempts were made, the one with the smallest error is kept rather
                // than the last one, e.g. deltas 2.0, 0.3 and 0.5 keep the second; that
                // attenuation also seeds the next frequency.
                if (dataPointInfoArray.Count > 1)
                {
                    var data = GetClosestAttenuationToTarget(dataPointInfoArray);
                    currentAttenuation = data.CurrAttenuation;
                    reading = data.Reading;
                }

                if (PendingAbortRequest)
                {
                    CalStatus = eStatus.Aborted;
                    break;
                }

                // Convert.ToUInt16 rounds to the nearest integer, e.g. 17.46 dB gives 174.6, which
                // becomes 175.
                var attenSetting = Convert.ToUInt16(currentAttenuation * 10);

                // IsFailed is true exactly when retryCount reached RecalibratePowerMaxRetry; the
                // stored reading and code come from the best attempt, not the last one.
                PowerCalRecord record = new PowerCalRecord
                {
                    Frequency = freqList[frequencyIndex],
                    AttenValueSet = Convert.ToUInt16(attenSetting),
                    SourcePower = powerLevel,
                    TargetValue = targetVal,
                    IsFailed = retryCount == RecalibratePowerMaxRetry,
                    PowerReading = reading,
                    RetryCount = retryCount
                };
                powerCalRecords.Add(record);

                powerCalValues.Add(attenSetting);

                UpdateCalProgress(frequencyIndex, powerLevel, freqList[frequencyIndex] / 1E9, reading);
            }

            // After a level that was not interrupted, the list is padded with 9999 up to the
            // expected total: the point count after the high level, and twice that after the low
            // level, because both levels share powerCalValues with the high codes first.
            if (CalStatus == eStatus.Starting)
            {
                ushort missingValue = 9999;
                int totalNumberofCalFrequencies = (powerLevel == OutputPowerHigh)
                                                      ? _numberOfCalPoints
                                                      : _numberOfCalPoints * 2;
                while (powerCalValues.Count < totalNumberofCalFrequencies)
                {
                    powerCalValues.Add(missingValue);
                }

                try
                {
                    // Debug dump that pairs each code with a frequency; the index wraps with
                    // modulo, so padded entries reuse frequencies from the start of the list.
                    var x = 0;
                    foreach (ushort y in powerCalValues)
                    {
                        System.Diagnostics.Trace.WriteLine(freqList[x % freqList.GetLength(0)] + " , " + y);
                        ++x;
                    }

                }
                catch (Exception e)
                {
                    MessageCenter.Instance.LogDebugMessage(SourceEnum.HAM, e.Message,
                                                                      MessageTypeEnum.Info);

                }

            }
        }

        /// <summary>
        /// Chooses the window by hardware revision; both variants set TargetValMax and TargetValMin
        /// as a side effect and return the centre value.
        /// </summary>
        private double GetTargetLevel(uint powerLevel, double frequency)
        {
            if (VnaConfig.IsRev2HW)
            {
                return GetRev2HWTargetLevel(powerLevel, frequency);
            }
            return GetRev1HWTargetLevel(powerLevel);
        }

        /// <summary>
        /// High level: -3 dBm ±0.4. Any other level: -20 dBm ±1.
        /// </summary>
        private double GetRev1HWTargetLevel(uint powerLevel)
        {
            double targetVal;
            if (powerLevel == OutputPowerHigh)
            {
                TargetValMax = -2.6;
                TargetValMin = -3.4;
                targetVal = -3.0;
            }
            else
            {
                TargetValMax = -19;
                TargetValMin = -21;
                targetVal = -20;
            }
            return targetVal;
        }

        /// <summary>
        /// Same as GetRev1HWTargetLevel, except that the high level targets 5 dBm ±0.4 up to and
        /// including 8 GHz (frequency &lt; 8E9 + 1) and -3 dBm ±0.4 above that.
        /// </summary>
        private double GetRev2HWTargetLevel(uint powerLevel, double frequency)
        {
            double targetVal;
            if (powerLevel == OutputPowerHigh)
            {
                if (frequency < 8E9 + 1)
                {
                    TargetValMax = 5.4;
                    TargetValMin = 4.6;
                    targetVal = 5.0;
                }
                else
                {
                    TargetValMax = -2.6;
                    TargetValMin = -3.4;
                    targetVal = -3.0;
                }
            }
            else
            {
                TargetValMax = -19;
                TargetValMin = -21;
                targetVal = -20;
            }
            return targetVal;
        }

        /// <summary>
        /// Returns the first point with the smallest DeltaReading, so a tie keeps the earlier
        /// attempt; the list must not be empty.
        /// </summary>
        private PowerCalDataPoint GetClosestAttenuationToTarget(List<PowerCalDataPoint> dataPointInfoArray)
        {
            float currentTarget;
            int iArr = 0;
            currentTarget = dataPointInfoArray[iArr].DeltaReading;

            for (int i = 0; i < dataPointInfoArray.Count; i++)
            {
                // find nearest target to initial target
                if (dataPointInfoArray[i].DeltaReading < currentTarget)
                {
                    currentTarget = dataPointInfoArray[i].DeltaReading;
                    iArr = i;
                }
            }

            return dataPointInfoArray[iArr];
        }

        /// <summary>
        /// The window bounds themselves count as in tolerance.
        /// </summary>
        private bool IsMeasurementOutOFTolerance(float reading, double targetValMax, double targetValMin)
        {
            return (reading > targetValMax || reading < targetValMin);
        }

        /// <summary>
        /// Moves the attenuation by the full error in dB: a reading above the target adds
        /// attenuation and a reading below removes it, then the result is clamped to
        /// [MinAttenuation, MaxAttenuation]. E.g. current 15, target -3, reading -1 gives 15 + 2 =
        /// 17; current 30 with a reading 2 dB high gives 32, clamped to 31. A reading equal to the
        /// target changes nothing.
        /// </summary>
        private double AdjustAttenuation(float reading, double targetVal, double currentAttenuation)
        {
            double retVal = currentAttenuation;
            if (reading > targetVal)
            {
                if (Math.Abs(retVal) >= MaxAttenuation)
                {
                    retVal = MaxAttenuation;
                }
                else
                {
                    retVal = retVal + Math.Abs(reading - targetVal);
                }
            }
            else if (reading < targetVal)
            {
                if (Math.Abs(retVal) <= MinAttenuation)
                {
                    retVal = MinAttenuation;
                }
                else
                {
                    retVal = retVal - Math.Abs(targetVal - reading);
                }
            }

            // recheck current attenuation for any limit
            if (retVal >= MaxAttenuation)
            {
                retVal = MaxAttenuation;
            }
            else if (retVal <= MinAttenuation)
            {
                retVal = MinAttenuation;
            }
            return retVal;
        }
        /// <summary>
        /// Progress treats the high level as the first half and the low level as the second. With
        /// 100 factory frequencies, low-level index 50 gives (100 + 50) / 200 = 75%; the result is
        /// truncated, so the last low-level frequency shows 99%.
        /// </summary>
        private void UpdateCalProgress(int calProgressIndex, uint powerLevel, double freqGhz, float reading)
        {
            const string OuputHigh = "High   ", OuputLow = "Low   ";
            string output = powerLevel == OutputPowerHigh ? OuputHigh : OuputLow;

            int totalNumberofCalFrequencies = (VnaConfig.FactoryCalFrequencyList.Length * 2);
            int realFrequencyProgress = (powerLevel == OutputPowerHigh)
                                            ? calProgressIndex
                                            : (totalNumberofCalFrequencies / 2) + calProgressIndex;

            float percentageComplete = (realFrequencyProgress / (float)totalNumberofCalFrequencies);
            CalProgressIndex = (int)(percentageComplete * 100.0);

            string msg = CalProgressIndex + "%   Output: " + output + freqGhz.ToString("0.000") + " GHz   " + reading.ToString("0.00") + " dBm";
            MessageCenter.Instance.LogMessage(SourceEnum.HAM, msg, MessageEnum.MeasurementPower);
        }



        /// <summary>
        /// Copies the hardware stamp into the managed stamp and turns the byte sensor ID into a
        /// SensorModelEnum name; when the hardware read fails it returns false and leaves calStamp
        /// untouched.
        /// </summary>
        private bool ReadPowerCalStamp(byte portNumber, ref PowerCalStamp calStamp)
        {
            PowerCalStamp_HW calStamp_hw = default(PowerCalStamp_HW);
            bool returnStatus = _sonicHW.ReadPowerCalStamp(portNumber, ref calStamp_hw);
            if (returnStatus == false)
            {
                return false;
            }
            calStamp.CalValidFlag = calStamp_hw.CalValidFlag;
            calStamp.Date = calStamp_hw.Date;
            calStamp.FreqRange.StartFrequency = calStamp_hw.FreqRange.StartFrequency;
            calStamp.FreqRange.StopFrequency = calStamp_hw.FreqRange.StopFrequency;
            calStamp.Port = calStamp_hw.Port;
            calStamp.Temperature = calStamp_hw.Temperature;

            try
            {
                calStamp.SensorID = ((SensorModelEnum)calStamp_hw.SensorID).ToString();
            }
            catch (Exception)
            {
                calStamp.SensorID = SensorModelEnum.Unknown.ToString();
            }
            return returnStatus;
        }

        /// <summary>
        /// Affects only a calibration in progress: the loops see Disconnected and stop, and later
        /// PowerSensor access throws.
        /// </summary>
        void PowerSensor_DeviceDetachedEvent(object sender, EventArgs e)
        {
            if (CalStatus == eStatus.Starting)
            {
                CalStatus = eStatus.Disconnected;
            }
        }

        private void SavePowerCalRecordsAfterCal(int portNumber, ref List<PowerCalRecord> powerCalRecords)
        {
            if (PowerCalRecords.ContainsKey(portNumber))
            {
                PowerCalRecords[portNumber] = powerCalRecords;
            }
            else
            {
                PowerCalRecords.Add(portNumber, powerCalRecords);
            }
        }

        private Dictionary<int, PowerCalStamp> _calStamps;
        /// <summary>
        /// Loaded from hardware on first access, and again after ErasePowerCalFromEeprom() clears
        /// it; it holds only ports whose stamp could be read.
        /// </summary>
        public Dictionary<int, PowerCalStamp> CalStamps
        {
            get
            {
                if (_calStamps == null)
                {
                    RefreshPowerCalStamps();
                }

                return _calStamps;
            }
        }
        /// <summary>
        /// Re-reads ports 1 and 2 only; a port whose read fails is left out of the new dictionary.
        /// </summary>
        private void RefreshPowerCalStamps()
        {
            var calStamps = new Dictionary<int, PowerCalStamp>();

            PowerCalStamp calStamp = default(PowerCalStamp);
            if (ReadPowerCalStamp(1, ref calStamp))
            {
                calStamps.Add(1, calStamp);
            }

            calStamp = default(PowerCalStamp);
            if (ReadPowerCalStamp(2, ref calStamp))
            {
                calStamps.Add(2, calStamp);
            }

            _calStamps = calStamps;
        }

        private void SetCalStamp(int portNumber, ref PowerCalStamp calStamp)
        {
            if (CalStamps.ContainsKey(portNumber))
            {
                CalStamps[portNumber] = calStamp;
            }
            else
            {
                CalStamps.Add(portNumber, calStamp);
            }
        }
        public bool EstablishAttenuationDelegate(bool useDefault)
        {
            _sonicHW.EstablishInterpolationDelegate(useDefault);
            return true;
        }
        public void UpdatePowerCalFlag(bool flag)
        {
            _sonicHW.UpdatePowerCalValid(flag);
        }
        public void TriggerInitializeOfPowerCalInFpga()
        {
            _sonicHW.TriggerInitializeOfPowerCalInFpga();
        }
        /// <summary>
        /// Erases every port and drops the cache, so the next CalStamps access reloads from
        /// hardware.
        /// </summary>
        public void ErasePowerCalFromEeprom()
        {
            _sonicHW.ErasePowerCal();
            _calStamps = null;
        }
        /// <summary>
        /// Accessing CalStamps here may first load the cache from hardware, and then this port is
        /// removed from it.
        /// </summary>
        private void ErasePowerCalFromEeprom(byte portNumber)
        {
            _sonicHW.ErasePowerCal(portNumber);
            CalStamps.Remove(portNumber);

        }
        /// <summary>
        /// The validity flag from hardware is discarded; only the codes are returned.
        /// </summary>
        public List<ushort> ReadPowerCal(int portNumber)
        {
            bool calIsValid = false;
            var powerCalValues = new List<ushort>();
            _sonicHW.ReadPowerCal(ref calIsValid, ref powerCalValues, (byte)portNumber);
            return powerCalValues;
        }

        public int CalProgressIndex { get; set; }

        public bool PendingAbortRequest { get; set; }

        public event EventHandler<OneParamEventArg<eStatus>> PowerCalExitingEvent;

        public eStatus CalStatus { get; set; }

        /// <summary>
        /// Maps the connected sensor's model string to the byte stored in the hardware stamp; a
        /// model without a case here, including the enum entries 13 to 18, is stored as Unknown
        /// (0).
        /// </summary>
        private byte GetSensorID()
        {
            byte iSensorID = 0;

            switch (PowerSensor.SensorModelNumber)
            {
                case PowerSensorModels.PSN50:
                    iSensorID = (byte)SensorModelEnum.PSN50;
                    break;
                case PowerSensorModels.MA24106A:
                    iSensorID = (byte)SensorModelEnum.MA24106A;
                    break;
                case PowerSensorModels.MA24104A:
                    iSensorID = (byte)SensorModelEnum.MA24104A;
                    break;
                case PowerSensorModels.MA24118A:
                    iSensorID = (byte)SensorModelEnum.MA24118A;
                    break;
                case PowerSensorModels.MA24108A:
                    iSensorID = (byte)SensorModelEnum.MA24108A;
                    break;
                case PowerSensorModels.MA24126A:
                    iSensorID = (byte)SensorModelEnum.MA24126A;
                    break;
                case PowerSensorModels.SC8268:
                    iSensorID = (byte)SensorModelEnum.SC8268;
                    break;
                case PowerSensorModels.MA24240A:
                    iSensorID = (byte)SensorModelEnum.MA24240A;
                    break;
                case PowerSensorModels.MA24105A:
                    iSensorID = (byte)SensorModelEnum.MA24105A;
                    break;
                case PowerSensorModels.MA24140A:
                    iSensorID = (byte)SensorModelEnum.MA24140A;
                    break;
                case PowerSensorModels.MA24208A:
                    iSensorID = (byte)SensorModelEnum.MA24208A;
                    break;
                case PowerSensorModels.MA24218A:
                    iSensorID = (byte)SensorModelEnum.MA24218A;
                    break;
                default:
                    iSensorID = (byte)SensorModelEnum.Unknown;
                    break;

            }
            return iSensorID;
        }

        /// <summary>
        /// Created on first access.
        /// </summary>
        private static PowerCal _instance;
        public static PowerCal Instance
        {
            get
            {
                return _instance ?? (_instance = new PowerCal());
            }
        }

        private PowerCal()
        {
            _numberOfCalPoints = 496; //496 frequency Points

            _sonicHW = SonicHWLibFactory.GetSonicHwSystemInterface();
            VnaConfig = VnaConfiguration_KH.Instance;
            _kh3Hw = SonicHWLibFactory.GetSonicHwInterface();

            _powerCalData = new List<PowerCalDataPoint>();

            _bandswitchFrequencyList = new List<double>
                {1e6, 10000001, 46875001, 100000001, 137500001, 187500001, 255000001, 375000001,
                 550000001, 750000001, 1100000001, 1500000001, 2200000001U, 3000000001U, 4400000001U,
                 6000000001U, 8000000001U, 10000000001U, 12600000001U, 14000000001U, 16000000001U, 20000000001U, 25200000001U, 30000000001U, 32000000001U, 35200000001U};
            // The configured maximum replaces the value set above, and it is the count used for
            // padding.
            _numberOfCalPoints = VnaConfig.MaxFactoryPoints;
        }
    }
}
