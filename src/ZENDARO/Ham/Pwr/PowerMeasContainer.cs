/*
 * Exposes the instrument's built-in power detector as a power sensor. It reads the detector
 * calibration table from the option board through the lazily created Fpga interface, lets a
 * calibration routine overwrite entries with live readings, and writes the table back. It also
 * streams calibrated power readings. A background thread built by the injected factory loops
 * forever but blocks on a ManualResetEvent that StartSweep sets and StopSweep resets, so
 * continuous readings flow only between those calls, while SingleSweep takes one reading on the
 * caller's thread. GetFrequencyPowerTable must fill ReadCalData and CalData before
 * PerformMeasurement or SaveCal use them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Threading;
using ZENDARO.Core;
using ZENDARO.Core.Ham;
using ZENDARO.Ham.PowerSensor;
using SonicHWLib;
using Sonic_RFVna = SonicHWLib.Sonic_RFVna;

namespace ZENDARO.Ham.Pwr
{
    public class PowerMeasContainer : IPowerSensorCal, IPowerMeasurementChannel, IHamChannel, IPowerMeasurement
    {      
        /// <summary>
        /// Created on first read of Fpga unless a board was assigned through the setter beforehand;
        /// every hardware call in this class goes through that property.
        /// </summary>
        private ISonicHWInternalModuleBoard _fpga;
        public ISonicHWInternalModuleBoard Fpga
        {
            get
            {
                if (_fpga == null)
                {
                    _fpga = SonicHWLibFactory.GetSonicHwInternalModuleBoardInterface();
                }
                return _fpga;
            }
            set
            {
                _fpga = value;
            }
        }
     
        /// <summary>
        /// Returns a DetectorCalValid value boxed as object, INVALID when the board reports the
        /// stored detector calibration as not valid.
        /// </summary>
        public object GetCalState()
        {
            if (!Fpga.VerifyDetectorCalState())
                return DetectorCalValid.INVALID;
            else
                return DetectorCalValid.VALID;
        }

        public object GetFrequencyPowerTable()
        {                        
            int j = 0;
            int k = 0;
            bool isValid = true;
            // The power levels in row 0 of this table are the reference levels that
            // PerformMeasurement matches against, and SaveCal writes that row back unchanged, so
            // the loop below starts at 1 and CalData gets one row fewer than ReadCalData, e.g. 11
            // read rows give 10 CalData rows.
            ReadCalData = Fpga.ReadDetectorCalFromOptionBoard(isValid);
            
            
                // Clearing first makes repeated calls rebuild the table rather than append to it;
                // the returned object is this same list, which PerformMeasurement later edits in
                // place.
                CalData.Clear();
                k = 1;
                for (; k < ReadCalData.Count; k++)
                {
                    OptionBoardDetectorCalStruct row = new OptionBoardDetectorCalStruct();
                    var data = ReadCalData[k];
                    row.Index = data.Index;
                    row.Frequency = (float) data.Frequency;
                    row.PowerLevel1 = (float) ReadCalData[j].PowerLevel1;
                    row.PowerLevel2 = (float) ReadCalData[j].PowerLevel2;
                    row.PowerLevel3 = (float) ReadCalData[j].PowerLevel3;
                    row.PowerLevel4 = (float) ReadCalData[j].PowerLevel4;
                    row.PowerLevel5 = (float) ReadCalData[j].PowerLevel5;

                    CalData.Add(row);
                }
                return CalData;
        }

        /// <summary>
        /// Row of CalData that the next PerformMeasurement writes; it advances once per call and
        /// returns to 0 whenever the caller's index is a multiple of CalData.Count.
        /// </summary>
        int RowIndex = 0;
        /// <summary>
        /// Takes one raw power-monitor reading, stores it in the current CalData row under the
        /// column chosen from referencePowerLevel, and returns the reading.
        /// </summary>
        public float PerformMeasurement(float _frequency, float referencePowerLevel, int index)
        {
            float averageValue = 0.0f;
            int colIndex = index;
            averageValue = Fpga.GetPowerMonitorReading();
            
            // The hardware reading has already been taken, so a negative index still costs one
            // read but then throws without touching CalData.
            if (colIndex < 0)
                throw new IndexOutOfRangeException("Could not find the frequency entry");

            // With 4 CalData rows, indexes 0, 1, 2, 3 write rows 0 to 3 and index 4 restarts at
            // row 0; an empty CalData makes this modulo throw DivideByZeroException, and indexes
            // that skip a multiple can push RowIndex past the last row so the indexer throws.
            if ((colIndex % CalData.Count) == 0)
                RowIndex = 0;

            // The first column whose row-0 level lies strictly within 0.1 of referencePowerLevel
            // wins, e.g. levels 0, -10, -20, -30, -40 and a reference of -10.05 store into
            // PowerLevel2; with no match nothing is stored, yet the row still advances.
            if ((referencePowerLevel - ReadCalData[0].PowerLevel1 < 0.1) && (referencePowerLevel - ReadCalData[0].PowerLevel1 > -0.1))
                CalData[RowIndex].PowerLevel1 = averageValue;
            else if ((referencePowerLevel - ReadCalData[0].PowerLevel2 < 0.1) && (referencePowerLevel - ReadCalData[0].PowerLevel2 > -0.1))
                CalData[RowIndex].PowerLevel2 = averageValue;
            else if ((referencePowerLevel - ReadCalData[0].PowerLevel3 < 0.1) && (referencePowerLevel - ReadCalData[0].PowerLevel3 > -0.1))
                CalData[RowIndex].PowerLevel3 = averageValue;
            else if ((referencePowerLevel - ReadCalData[0].PowerLevel4 < 0.1) && (referencePowerLevel - ReadCalData[0].PowerLevel4 > -0.1))
                CalData[RowIndex].PowerLevel4 = averageValue;
            else if ((referencePowerLevel - ReadCalData[0].PowerLevel5 < 0.1) && (referencePowerLevel - ReadCalData[0].PowerLevel5 > -0.1))
                CalData[RowIndex].PowerLevel5 = averageValue;

            RowIndex++;
            return averageValue;
        }

        /// <summary>
        /// Needs GetFrequencyPowerTable first, since an empty ReadCalData makes the row-0 access
        /// throw. Sends one list to the option-board EEPROM: ReadCalData[0] unchanged first, then
        /// every CalData row in order, keeping the layout that was read.
        /// </summary>
        public void SaveCal()
        {
            int j = 0;
            System.Collections.Generic.List<Sonic_RFVna.OptionBoardDetectorCalStruct> MasterDetectorTest = new System.Collections.Generic.List<Sonic_RFVna.OptionBoardDetectorCalStruct>();
            Sonic_RFVna.OptionBoardDetectorCalStruct dataSet;
            dataSet = default(Sonic_RFVna.OptionBoardDetectorCalStruct);
            dataSet.Index = ReadCalData[0].Index;
            dataSet.Frequency = ReadCalData[0].Frequency;
            dataSet.PowerLevel1 = ReadCalData[0].PowerLevel1;
            dataSet.PowerLevel2 = ReadCalData[0].PowerLevel2;
            dataSet.PowerLevel3 = ReadCalData[0].PowerLevel3;
            dataSet.PowerLevel4 = ReadCalData[0].PowerLevel4;
            dataSet.PowerLevel5 = ReadCalData[0].PowerLevel5;

            MasterDetectorTest.Add(dataSet);
            j = 0;
            for (; j < CalData.Count; j++)
            {
                dataSet.Index = CalData[j].Index;
                dataSet.Frequency = CalData[j].Frequency;
                dataSet.PowerLevel1 = CalData[j].PowerLevel1;
                dataSet.PowerLevel2 = CalData[j].PowerLevel2;
                dataSet.PowerLevel3 = CalData[j].PowerLevel3;
                dataSet.PowerLevel4 = CalData[j].PowerLevel4;
                dataSet.PowerLevel5 = CalData[j].PowerLevel5;
                MasterDetectorTest.Add(dataSet);
            }
            Fpga.SaveDetectorCalToOptBoardEEPROM(MasterDetectorTest);
        }

        /// <summary>
        /// Editable calibration rows, one per ReadCalData row after row 0; its element type must be
        /// a class, because PerformMeasurement assigns fields through the list indexer.
        /// </summary>
        List<OptionBoardDetectorCalStruct> CalData = new List<OptionBoardDetectorCalStruct>();

        /// <summary>
        /// Table as last read from the option board; row 0 supplies the reference levels and is
        /// never edited here.
        /// </summary>
        List<Sonic_RFVna.OptionBoardDetectorCalStruct> ReadCalData = new List<Sonic_RFVna.OptionBoardDetectorCalStruct>();

        #region IPowerSensor 

        /// <summary>
        /// Reading either limit throws NotSupportedException; the 50 MHz to 4 GHz range is enforced
        /// by TargetFrequency instead.
        /// </summary>
        public double MinSensorFrequency
        {
            get { throw new NotSupportedException(); }
        }

        public double MaxSensorFrequency
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Both sensor roles are served by this same object, so the getters return this and
        /// replacing either role throws.
        /// </summary>
        public IPowerMeasurement PowerMeasurement
        {
            get
            {
                return this;
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public IPowerSensorCal PowerSensorCal
        {
            get
            {
                return this;
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion




        #region IHamChannel Members

        public DspConst.CHANNEL_TYPE ChannelIndex { get; set; }
        public int NumPoints { get; set; }        

        #endregion

        #region ICoreMessages Members

        public System.EventHandler NotifyRawMeasurementData { get; set; }

        public System.EventHandler NotifyRawMessage { get; set; }

        public void EnterApplication()
        {
        }

        public void ExitApplication()
        {
        }

        public event System.EventHandler OnRawDisplayMessage;


        #endregion
        #region IPowerMeasurement Members

        /// <summary>
        /// The loop delegate is handed to the factory and started at once, but it blocks on
        /// _daqControl, which starts reset, so no readings are produced until StartSweep.
        /// </summary>
        public PowerMeasContainer(Func<Action, ISuspendableThread> daqThreadMiniFactory)
        {
            _suspendableThread = daqThreadMiniFactory(GetPowerMeasurement);
            _suspendableThread.Start();
            _suspendableThread.Name = "PowerMeasThread";
            OnRawDisplayMessage += NotifyRawMessage;
        }

        public virtual event EventHandler<GenericEventArgs> OnRawMeasurementData;

        private readonly ISuspendableThread _suspendableThread;

        /// <summary>
        /// Gate for the acquisition loop: set means read continuously, reset means the loop waits
        /// in WaitOne.
        /// </summary>
        private readonly ManualResetEvent _daqControl = new ManualResetEvent(false);

        /// <summary>
        /// Serialises StartSweep and StopSweep so that setting and resetting the gate, and the work
        /// done beside each, cannot interleave.
        /// </summary>
        private readonly object _syncObject = new object();

        public float RawPowerValue { get; private set; }

        private double _frequency = MinFrequency;

        private const double MinFrequency = 50.0e6;

        private const double MaxFrequency = 4.0e9;

        public double TargetFrequency
        {
            get { return _frequency; }    
            
            // Clamps to 50 MHz to 4 GHz and logs FrequencyRangeLimited only when clamping
            // occurred, e.g. 5e9 is stored as 4e9 with a message, while 1e9 is stored silently.
            set
            {
                double freqConstrained = value;
                bool freqLimited = false;
                if (freqConstrained < MinFrequency)
                {
                    freqConstrained = MinFrequency;
                    freqLimited = true;
                }
                else if (freqConstrained > MaxFrequency)
                {
                    freqConstrained = MaxFrequency;
                    freqLimited = true;
                }
                if (freqLimited)
                {
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.FrequencyRangeLimited, MessageEnum.OnSet);
                }
                _frequency = freqConstrained;
            }
        }

        /// <summary>
        /// Same clamping as the TargetFrequency setter but without logging the range-limited
        /// message.
        /// </summary>
        public void SetFrequencyIgnoreFeedback(double freq)
        {
            if (freq < MinFrequency)
            {
                freq = MinFrequency;
            }
            else if (freq > MaxFrequency)
            {
                freq = MaxFrequency;
            }
            _frequency = freq;
        }
        
        public bool Zero { get; set; }

        /// <summary>
        /// Resets the gate first so the background loop blocks at its next wait, then takes one
        /// reading synchronously on the caller's thread and raises OnRawMeasurementData.
        /// </summary>
        public void SingleSweep()
        {
            StopSweep();
            VerfiyCalibrationList();
            GetPowerAndSendout();
        }

        public void StartSweep()
        {
            lock (_syncObject)
            {
                // The detector calibration list has to be loaded into the hardware layer before
                // the loop's first calibrated reading.
                VerfiyCalibrationList();
                _daqControl.Set();
            }
        }

        public void StopSweep()
        {
            lock (_syncObject)
            {
                DebugStr.Clear();
                _daqControl.Reset();
            }
        }

        public bool QueryCalValidStatus()
        {
            return Fpga.VerifyDetectorCalState();
        }

        /// <summary>
        /// Returns true for an empty list, otherwise false as soon as one row fails
        /// IsDetectorCalDataValid.
        /// </summary>
        public bool QueryCalValidStatus(List<OptionBoardDetectorCalStruct> calData)
        {
            foreach (OptionBoardDetectorCalStruct detCalData in calData)
            {
                if (!IsDetectorCalDataValid(detCalData))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A row is rejected when its Index equals uint.MaxValue or any of its float fields is NaN
        /// or infinite; floats widen to double exactly, so the checks see the stored values.
        /// </summary>
        private bool IsDetectorCalDataValid(OptionBoardDetectorCalStruct calData)
        {
            // Check if index is the maximum value
            if (IsDataMax(calData.Index))
            {
                return false;
            }
            // Check if frequency is NaN or Infinity
            if (IsDataNaNOrInfinity(calData.Frequency))
            {
                return false;
            }
            // Check if PowerLevel1 is NaN or Infinity
            if (IsDataNaNOrInfinity(calData.PowerLevel1))
            {
                return false;
            }
            // Check if PowerLevel2 is NaN or Infinity
            if (IsDataNaNOrInfinity(calData.PowerLevel2))
            {
                return false;
            }
            // Check if PowerLevel3 is NaN or Infinity
            if (IsDataNaNOrInfinity(calData.PowerLevel3))
            {
                return false;
            }
            // Check if PowerLevel4 is NaN or Infinity
            if (IsDataNaNOrInfinity(calData.PowerLevel4))
            {
                return false;
            }
            // Check if PowerLevel5 is NaN or Infinity
            if (IsDataNaNOrInfinity(calData.PowerLevel5))
            {
                return false;
            }

            return true;
        }

        private bool IsDataNaNOrInfinity(double data)
        {
            if (double.IsNaN(data) || double.IsInfinity(data))
                return true;
            return false;
        }
        private bool IsDataMax(uint data)
        {
            if (data == uint.MaxValue)
                return true;
            return false;
        }
        /// <summary>
        /// Reads the table straight from EEPROM, bypassing ReadCalData and CalData, and converts
        /// each library row to the local row type, narrowing doubles to float; isValid is whatever
        /// the board call reports.
        /// </summary>
        public List<OptionBoardDetectorCalStruct> QueryDetectorCalData(out bool isValid)
        {
            List<Sonic_RFVna.OptionBoardDetectorCalStruct> retdata = Fpga.GetDetectorCalValuesFromEeprom(out isValid);
            List<OptionBoardDetectorCalStruct> rtnVal = new List<OptionBoardDetectorCalStruct>(retdata.Count);
            retdata.ForEach(pt => rtnVal.Add(new OptionBoardDetectorCalStruct
                                        {
                                            Index = pt.Index, 
                                            Frequency = (float)pt.Frequency,
                                            PowerLevel1 = (float)pt.PowerLevel1,
                                            PowerLevel2 = (float)pt.PowerLevel2,
                                            PowerLevel3 = (float)pt.PowerLevel3,
                                            PowerLevel4 = (float)pt.PowerLevel4,
                                            PowerLevel5 = (float)pt.PowerLevel5
                                        }));
            return rtnVal;
        }

        public bool VerifyCalData()
        {
            return Fpga.IsDetectorCalDataValid();
        }

        public void ResetSensor()
        {
        }

        /// <summary>
        /// Reads calibrated power for TargetFrequency passed in MHz, e.g. 1.5e9 Hz becomes 1500,
        /// keeps it in RawPowerValue and publishes it; runs on the acquisition thread during a
        /// sweep and on the caller's thread for SingleSweep.
        /// </summary>
        private void GetPowerAndSendout()
        {          
            double value = Fpga.CalibratedPowerMonitorReading(TargetFrequency / 1.0e6);
            RawPowerValue = (float)value;
            IRawMeasurementData power = new RawDataImp(value);
            // Invariant culture gives one decimal with a point whatever the locale, e.g. 1500.0
            // and -12.3.
            String Frequency_string = (TargetFrequency / 1e6).ToString("F1", CultureInfo.InvariantCulture);
            String PowerValue_string = value.ToString("F1", CultureInfo.InvariantCulture);
            DebugStr.Clear();
            DebugStr.WriteString(string.Format("{0}", Frequency_string), 5, false);
            DebugStr.WriteString(string.Format("{0}", PowerValue_string), 6, false);      

            // Notify data to subscribers
            if (OnRawMeasurementData != null)
            {
                OnRawMeasurementData(this, new GenericEventArgs { RawData = power });
            }  
        }

        #endregion
        #region Private Members

        /// <summary>
        /// Never returns: each pass honours suspension requests, sleeps 30 ms, then waits for the
        /// gate, so a running sweep yields about one reading per 30 ms plus the read time.
        /// </summary>
        private void GetPowerMeasurement()
        {
            while (true)
            {
                _suspendableThread.CheckForSuspension();
                Thread.Sleep(30);
                _daqControl.WaitOne();
                GetPowerAndSendout();
            }
        }

        private bool _populateCalList;

        /// <summary>
        /// Loads the calibration list into the hardware layer only on the first call per instance;
        /// the flag is set before the call, so a failing load is not attempted again.
        /// </summary>
        private void VerfiyCalibrationList()
        {
            if (!_populateCalList)
            {
                _populateCalList = true;
                Fpga.PopulateDetectorCalListInHAM();          
            }
        }
       
        #endregion
    }
}
