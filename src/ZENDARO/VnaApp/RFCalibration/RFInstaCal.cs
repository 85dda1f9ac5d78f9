/*
 * Runs a one-port scalar SOLT calibration on port 1, using an InstaCal module that switches open,
 * short and load standards in hardware. BeginCal checks the hardware and its characterization,
 * queues three measurement steps, subscribes to calibrator events and runs the first step; each
 * CalMeasureTableEvent then dequeues the next step. Once the calibrator reports every needed
 * measurement complete, characterization data is written into the current cal and completion
 * finishes on a thread pool thread. A failed CalCompleteEvent clears the queue instead.
 * ApplyCharacterization switches between the loaded characterization and the default one.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Ham.Vna;
using ZENDARO.VnaApp.RFCalibration.Characterization;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.Calibrations.Core;
using ZENDARO.VnaApp.Events;
using ZENDARO.Common.Extensions;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal class RFInstaCal : IRFInstaCal
    {
        private readonly IInstaCalModule _instaCalHWCtrl;
        private readonly IInstaCalCharacterization _instaCalCharac;
        private readonly IRFCalibrator _rfCalibrator;
        private readonly ICalAccess _calAccess;
        /// <summary>
        /// Shared by BeginCal, which runs the first step, and the table event handler, which runs
        /// each later step; a failed completion clears it.
        /// </summary>
        private readonly Queue<Action> _calSteps;
        /// <summary>
        /// Invoked after each measurement and again when the run ends.
        /// </summary>
        private readonly Action _commitDelegate;
        /// <summary>
        /// Result of LoadCharacterizationData, which picks the branch in CallBack.
        /// </summary>
        private bool _characterizationLoaded;
        /// <summary>
        /// Reset by BeginCal, set by a failed CalCompleteEvent and read by CallBack.
        /// </summary>
        private bool _calAborted;
        /// <summary>
        /// Sweep settings captured at the last characterization load; ClearCal nulls it, and
        /// SetupMatches needs it to be non-null.
        /// </summary>
        private InstalCalSetup _lastSetup;
        private readonly ISweepContext _sweepContext;
        /// <summary>
        /// Keeps the handlers from being attached twice or removed when not attached.
        /// </summary>
        private bool _subscribed;
        private bool _applyCharacterization = true;

        internal RFInstaCal(IInstaCalModule instaCalHWCtrl, IInstaCalCharacterization instaCalCharac,
                        IRFCalibrator rfCalibrator, ICalAccess calAccess, Action commitDelegate, ISweepContext sweepContext)
        {
            _instaCalHWCtrl = instaCalHWCtrl;
            _instaCalCharac = instaCalCharac;
            _rfCalibrator = rfCalibrator;
            _calAccess = calAccess;
            _calSteps = new Queue<Action>();
            _commitDelegate = commitDelegate;
            _sweepContext = sweepContext;
        }

        /// <summary>
        /// Fetched on each access, so characterization data goes into whichever cal is current at
        /// that moment.
        /// </summary>
        internal IRfCalCore BaseCal
        {
            get { return _calAccess.GetCurrentCal(); }
        }

        /// <summary>
        /// The calibrator settings are forced to one-port scalar on port 1 before anything is
        /// measured. If the hardware check fails, no steps are queued and the run does not start.
        /// </summary>
        public void BeginCal()
        {
            _rfCalibrator.CalSetting.IsInstalCal = true;
            _rfCalibrator.CalSetting.CalType = CalType.OnePortScalar;
            _rfCalibrator.CalSetting.PortSelection = PortNumberEnum.Port1;
            _rfCalibrator.CalSetting.CalMethod = CalMethod.SOLT;

            var statusMsg = string.Empty;
            _calAborted = false;
            // Logs and refreshes the characterization here. A false return cancels the run.
            if (!CheckForHWMatch(ref statusMsg))
            {
                _rfCalibrator.CalSetting.IsInstalCal = false;
                return;
            }
            // Steps are queued and handlers attached before the first step runs, so the table
            // event raised by that measurement advances to the next step.
            SetupCalStep();
            SubscribeCalEvent();
            if (_calSteps.Count > 0)
            {
                _calSteps.Dequeue().Invoke();
            }
            else
            {
                AbortCal();
            }
        }

        private void RFCalibratorCompleteNeededMeasurementEvent(object sender, EventArgs e)
        {
            // The cast throws InvalidCastException for any other EventArgs type; a false value
            // leaves the run going.
            var complete = ((OneParamEventArg<bool>)e).Arg1;
            if (!complete) return;
            _characterizationLoaded = LoadCharacterizationData();
            // Handlers are detached before the thread pool work is queued, so the completion steps
            // run once, off the thread that raised the event.
            UnsubscribeCalEvent();
            System.Threading.ThreadPool.QueueUserWorkItem(CallBack);
        }

        private void CallBack(object bal)
        {
            try
            {
                // An aborted run skips both branches, but IsInstalCal is still cleared.
                if (!_calAborted)
                {
                    if (_characterizationLoaded)
                    {
                        // Marks the cal complete, parks the module on load and only then commits.
                        _rfCalibrator.SetCalComplete();
                        ExitInstaCal();
                        _commitDelegate.Invoke();
                    }
                    else
                    {
                        _rfCalibrator.AbortCal();
                        ExitInstaCal();
                        _commitDelegate.Invoke();
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.CalAborted);
                    }
                }
                _rfCalibrator.CalSetting.IsInstalCal = false;
            }
                        catch (ObjectDisposedException)
                        {}
        }

        private void RFCalibratorCalMeasureTableEvent(object sender, CalMeasurementEventArgs e)
        {
            // Each table event advances exactly one step; after the load step the queue is empty
            // and later events do nothing.
            if (_calSteps.Count > 0)
            {
                _calSteps.Dequeue().Invoke();
            }
        }

        public void AbortCal()
        {
            _rfCalibrator.AbortCal();
        }

        public void TerminateCal()
        {
            _rfCalibrator.TerminateCal();
        }

        private void SubscribeCalEvent()
        {
            if(_subscribed)
                return;
            _rfCalibrator.CalMeasureTableEvent += RFCalibratorCalMeasureTableEvent;
            _rfCalibrator.CompleteNeededMeasurementEvent += RFCalibratorCompleteNeededMeasurementEvent;
            _rfCalibrator.CalCompleteEvent += RFCalibratorCalCompleteEvent;
            _subscribed = true;
        }

        private void UnsubscribeCalEvent()
        {
            if(!_subscribed)
                return;
            _rfCalibrator.CalMeasureTableEvent -= RFCalibratorCalMeasureTableEvent;
            _rfCalibrator.CompleteNeededMeasurementEvent -= RFCalibratorCompleteNeededMeasurementEvent;
            _rfCalibrator.CalCompleteEvent -= RFCalibratorCalCompleteEvent;
            _subscribed = false;
        }

        private void RFCalibratorCalCompleteEvent(object sender, OneParamEventArg<bool> e)
        {
            // Only a false result acts: the queue is cleared so no further steps run, the handlers
            // are detached and the module is parked on load.
            if (!e.Arg1)
            {
                _rfCalibrator.CalSetting.IsInstalCal = false;
                _calAborted = true;
                _calSteps.Clear();
                UnsubscribeCalEvent();
                ExitInstaCal();
            }
        }

        /// <summary>
        /// Three checks run in order: hardware present, OSL characterization available and true,
        /// and an EEPROM timestamp readable. Each failure logs its own message and returns false.
        /// When the module's timestamp differs from the stored characterization's TimeStamp, the
        /// characterization is re-read from EEPROM before the run starts.
        /// </summary>
        private bool CheckForHWMatch(ref string status)
        {
            if (!_instaCalHWCtrl.QueryHWPresent())
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.HardwareNotPresent);
                return false;
            }
            bool osl;
            if (!_instaCalCharac.QueryOSLCharacStatus(out osl) || !osl)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.InstaCalNoOSLCharac);
                return false;
            }
            DateTime timestamp;
            if (!_instaCalCharac.QueryEEPROMCharacTimeStamp(out timestamp))
            {
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.InstaCalNoEEPROM);
                return false;
            }
            if (!timestamp.Equals(_instaCalCharac.TimeStamp))
            {
                _instaCalCharac.InitializeFromEEPROM();
                MessageCenter.Instance.LogDebugMessage(this, "New Module Detected. Characterization file updated.");
            }

            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.InstaCalFoundOSLCharac);
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.InstaCalCalStartedMsg);
            return true;
        }

        private void SetupCalStep()
        {
            // Clearing first keeps steps from an earlier run out of the open, short, load order.
            _calSteps.Clear();
            _calSteps.Enqueue(MeasureOpen);
            _calSteps.Enqueue(MeasureShort);
            _calSteps.Enqueue(MeasureLoad);
        }

        private void MeasureOpen()
        {
            // A failed switch returns without measuring, so no table event arrives to dequeue the
            // next step.
            if (!SwitchToOpen())
            {
                return;
            }

            _rfCalibrator.Measure(PortNumberEnum.Port1,
                CalMeasurementType.Open);
            _commitDelegate.Invoke();
        }

        private void MeasureShort()
        {
            if (!SwitchToShort())
            {
                return;
            }

            _rfCalibrator.Measure(PortNumberEnum.Port1,
                CalMeasurementType.Short);
            _commitDelegate.Invoke();
        }

        private void MeasureLoad()
        {
            if (!SwitchToLoad())
            {
                return;
            }

            _rfCalibrator.Measure(PortNumberEnum.Port1,
                CalMeasurementType.Load);
            _commitDelegate.Invoke();
        }

        private bool LoadCharacterizationData()
        {
            // The data is sent before the sweep snapshot is taken; this method always returns
            // true.
            SendCharacData();
            _lastSetup = new InstalCalSetup
            {
                StartFreq = _sweepContext.StartFreq,
                StopFreq = _sweepContext.StopFreq,
                NumPts = _sweepContext.NumPoints,
                UseFactoryFreqList = _rfCalibrator.CalSetting.FlexCal,
            };
            return true;
        }

        public void ClearCal()
        {
            _lastSetup = null;
        }

        private bool SetupMatches()
        {
            // Frequencies use EssentiallyEqual rather than exact equality; the point count and the
            // FlexCal flag must match exactly.
            return Comparison.EssentiallyEqual(_sweepContext.StartFreq, _lastSetup.StartFreq) &&
                   Comparison.EssentiallyEqual(_sweepContext.StopFreq, _lastSetup.StopFreq) &&
                   _sweepContext.NumPoints == _lastSetup.NumPts &&
                   _rfCalibrator.CalSetting.FlexCal == _lastSetup.UseFactoryFreqList;
        }

        private void SendCharacData()
        {
            // Frequencies are set first, then the open, short and load data for port 1.
            BaseCal.SetCharFreq(_instaCalCharac.Frequencies);
            BaseCal.SetCharData(CalMeasurementType.Open,
                PortNumberEnum.Port1, _instaCalCharac.Open);
            BaseCal.SetCharData(CalMeasurementType.Short,
                PortNumberEnum.Port1, _instaCalCharac.Short);
            BaseCal.SetCharData(CalMeasurementType.Load,
                PortNumberEnum.Port1, _instaCalCharac.Load);
        }

        private void ExitInstaCal()
        {
            // Leaves the module connected to the load standard; the switch result is ignored.
            SwitchToLoad();

        }

        public bool SwitchToOpen()
        {
            // All three connect calls pass the same argument, 1.
            return _instaCalHWCtrl.ConnectOpen(1);
        }

        public bool SwitchToShort()
        {
            return _instaCalHWCtrl.ConnectShort(1);
        }

        public bool SwitchToLoad()
        {
            return _instaCalHWCtrl.ConnectLoad(1);
        }
        /// <summary>
        /// Reloads the characterization data and fires the event.
        /// If set to false the default characterization data will be loaded.
        /// </summary>
        public bool ApplyCharacterization
        {
            get { return _applyCharacterization; }
            set
            {
                // Setting the current value does nothing, and no event fires.
                if (value == _applyCharacterization) return;
                try
                {
                    _applyCharacterization = value;
                    if (_applyCharacterization)
                    {
                        LoadCharacterizationData();
                    }
                    else
                    {
                        // The default load's result is ignored; if ReadDefaultCharacterization
                        // fails, nothing is sent to the cal.
                        LoadDefaultCharacterization();
                    }
                }
                finally
                {
                    // Inside finally, so the event fires even when loading throws.
                    ApplyCharacterizationEvent.Fire(_applyCharacterization);
                }

            }
        }
        /// <summary>
        /// Explicit load of characterization.
        /// </summary>
        /// <param name="filename">Absolute Filename</param>
        public void LoadCharacterization(string filename)
        {
            _instaCalCharac.LoadCharacterization(filename);
        }

        public IInstaCalCharacterization Characterization
        {
            get { return _instaCalCharac; }
        }
        /// <summary>
        /// This event is fired when the ApplyCharacterization value is changed.
        /// </summary>
        public event EventHandler ApplyCharacterizationEvent;

        private bool LoadDefaultCharacterization()
        {
            // Nothing is sent to the cal when the default characterization cannot be read.
            if (!_instaCalCharac.ReadDefaultCharacterization()) return false;
            SendCharacData();
            return true;
        }
    }
    /// <summary>
    /// Snapshot of sweep settings compared by SetupMatches; UseFactoryFreqList stores the
    /// calibrator's FlexCal flag.
    /// </summary>
    internal class InstalCalSetup
    {
        internal double StartFreq { get; set; }
        internal double StopFreq { get; set; }
        internal int NumPts { get; set; }
        internal bool UseFactoryFreqList { get; set; }

    }
}
