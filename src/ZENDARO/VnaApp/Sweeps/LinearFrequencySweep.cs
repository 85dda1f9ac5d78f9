/*
 * Models a linear frequency sweep as start, stop and point count, with center and span always
 * derived from start and stop. Every change goes through validators that may clamp the value.
 * These are either the primary pair given at construction or a bypass pair attached later, and
 * ValidateEnabled chooses between them. Accepted changes raise change events and
 * ActionNeededEvent. The shared sweep context holds the evenly spaced frequency list and index
 * list that InitializeFreqListAndIndexes builds from the current settings. A handler on the
 * message queue turns lock-failure messages into log entries and no-signal messages into
 * NoSignalDetectedEvent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Validations;
using ZENDARO.Configurable;
using ZENDARO.Core.Interfaces;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Core.MessageQueues;
using ZENDARO.VnaApp.Events;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.RFCalibration.Validations;
using static ZENDARO.VnaApp.VnaEnum;
using OptionManager;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;

namespace ZENDARO.VnaApp.Sweeps
{
    internal class LinearFrequencySweep : IIFrequencySweep
    {
        private int _numPoints;
        private double _startFreq, _stopFreq;
        private double _centerFrequency, _spanFrequency;
        /// <summary>
        /// Tolerance used when comparing the stored list's end frequencies with Start and Stop. It
        /// stays at double.Epsilon unless the start spec supplies a StepSize.
        /// </summary>
        private double _freqTolerance = double.Epsilon;
        private bool _validateEnabled = true;

        private readonly ISweepContext _sweepContext;
        private readonly ISweepValidator<double> _sweepValidator;
        private readonly IValidator<int> _numPointsValidator;
        private readonly IValidator<int> _cwPointsValidator;
        
        /// <summary>
        /// Optional bypass validators, null until WithBypassValidators is called. While they are
        /// null, ValidateEnabled cannot be turned off.
        /// </summary>
        private ISweepValidator<double> _sweepValidatorBypass;
        private IValidator<int> _numPointsValidatorBypass;
        private IValidator<int> _cwPointsValidatorBypass;

        public LinearFrequencySweep(ISweepValidator<double> sweepValidator, IValidator<int> numPointsValidator, IValidator<int> cwPointsValidator, ISweepContext sweepContext, IRawMessageQueue messageQueue)
        {
            _sweepValidator = sweepValidator;
            _numPointsValidator = numPointsValidator;
            _cwPointsValidator = cwPointsValidator;

            if (_sweepValidator.StartValidationSpec != null)
            {
                // With a StepSize of 1, list endpoints within 1 of Start and Stop count as
                // matching in InitializeFreqListAndIndexes.
                _freqTolerance = _sweepValidator.StartValidationSpec.StepSize;
            }

            // ValidateEnabled is true here, so this installs the primary pair as SweepValidator
            // and NumPointsValidator. The bypass pair is still null at this point.
            SetValidator(ValidateEnabled);

            SweepType = SweepTypeEnum.LinearFrequencySweep;

            _sweepContext = sweepContext;

            _startFreq = sweepValidator.StartValidationSpec.DefaultVal;
            _stopFreq = sweepValidator.StopValidationSpec.DefaultVal;
            _numPoints = numPointsValidator.ValidationSpec.DefaultVal;

            IsSingleFrequencySweep = false;
            AllowSinglePointSweep = false;

            // Example: defaults of start 10 and stop 20 give center 15 and span 10.
            _centerFrequency = (_startFreq + _stopFreq) / 2;
            _spanFrequency = _stopFreq - _startFreq;

            // Subscribes for the object's lifetime so that lock-failure and no-signal messages
            // reach messageQueue_OnMessageEvent.
            messageQueue.OnMessageEvent += messageQueue_OnMessageEvent;
        }

        /// <summary>
        /// Stores the bypass pair for chaining but does not switch to it. The switch happens only
        /// when ValidateEnabled is later set to false.
        /// </summary>
        public IIFrequencySweep WithBypassValidators(ISweepValidator<double> sweepValidatorBypass, IValidator<int> numPointsValidatorBypass)
        {
            _sweepValidatorBypass = sweepValidatorBypass;
            _numPointsValidatorBypass = numPointsValidatorBypass;
            _cwPointsValidatorBypass = numPointsValidatorBypass;
            return this;
        }

        #region Sweep Configuration

        public ISweepConfiguration SweepConfig { get; internal set; }

        #endregion Sweep Configuration

        #region IFrequencySweep

        public int FactoryListNumPoints
        {
            get { return _sweepContext.FactoryNumPoints; }
        }

        public int FlexCalListNumPoints
        {
            get { return _sweepContext.FlexCalNumPoints; }
        }

        public bool IsSingleFrequencySweep { get; set; }
        public bool AllowSinglePointSweep { get; set; }

        /// <summary>
        /// A new count passes through ValidateAndUpdateDataPoints, so the stored value may end up
        /// clamped rather than equal to what was assigned.
        /// </summary>
        public int NumPoints
        {
            get { return _numPoints; }
            set
            {
                if (value == _numPoints) return;
                // Any explicit point count clears both the factory and discrete sweep flags on the
                // context before the value is validated.
                _sweepContext.FactoryFreqSweepEnabled = false;
                _sweepContext.DiscreteSweepEnabled = false;
                ValidateAndUpdateDataPoints(value);
            }
        }

        /// <summary>
        /// Without a cal-on spec, or for a single-frequency sweep, this adds acceleration.
        /// Otherwise acceleration is ignored and the index spacing is searched instead.
        /// </summary>
        public int GetNextDataPointValueUp(int acceleration)
        {
            var validator = NumPointsValidator.ValidationSpec as IIValidationSpecWithCalOn;
            //if this is a validation spec without cal on, behave predictably.
            if (IsSingleFrequencySweep || validator == null)
                return NumPoints + acceleration;

            //calculate the freq list frequency indices, increasing like 5, 4, 3, 2, 1 until we find a difference in datapoint
            var currentIndex = validator.IndexSpacing;
            int nextDataPointVal = NumPoints;
            int sweepRangeLength = validator.MaxIndex - validator.MinIndex + 1;
            // Lowers the spacing one step at a time until Helper returns a count different from
            // NumPoints. If none differs by the time spacing reaches 1, the loop ends and
            // NumPoints is returned unchanged.
            while (nextDataPointVal == NumPoints && currentIndex > 1)
            {
                currentIndex--;
                nextDataPointVal = Helper.GetClosestDatapointsWithCalOn(sweepRangeLength, currentIndex);
            }
            return nextDataPointVal;
        }

        public int GetNextDataPointValueDown(int acceleration)
        {
            var validator = NumPointsValidator.ValidationSpec as IIValidationSpecWithCalOn;
            if (IsSingleFrequencySweep || validator == null)
                return NumPoints - acceleration;

            var currentIndex = validator.IndexSpacing;
            int nextDataPointVal = NumPoints;
            int sweepRangeLength = validator.MaxIndex - validator.MinIndex + 1;
            // This mirrors the upward search, raising the spacing until the count changes. The
            // search is bounded by the last index of CalibratedFreqs.
            while (nextDataPointVal == NumPoints && currentIndex < validator.CalibratedFreqs.Count - 1)
            {
                currentIndex++;
                nextDataPointVal = Helper.GetClosestDatapointsWithCalOn(sweepRangeLength, currentIndex);
            }
            return nextDataPointVal;
        }

        public double Start
        {
            get { return _startFreq; }
            set
            {

                // The equality guard skips validation and all events when the value is effectively
                // unchanged.
                if (Comparison.EssentiallyEqual(_startFreq, value)) return;
                _sweepContext.FactoryFreqSweepEnabled = false;
                _sweepContext.DiscreteSweepEnabled = false;
                ValidateAndUpdateStart(value);
                // This is recomputed after validation because the validator may have clamped start
                // onto stop.
                IsSingleFrequencySweep = Comparison.EssentiallyEqual(_startFreq, _stopFreq);
                UpdateCenterSpan();
            }
        }

        public double Stop
        {
            get { return _stopFreq; }
            set
            {
                if (Comparison.EssentiallyEqual(_stopFreq, value)) return;
                _sweepContext.FactoryFreqSweepEnabled = false;
                _sweepContext.DiscreteSweepEnabled = false;
                ValidateAndUpdateStop(value);
                IsSingleFrequencySweep = Comparison.EssentiallyEqual(_startFreq, _stopFreq);
                UpdateCenterSpan();
            }
        }

        /// <summary>
        /// The center setter keeps the current span and moves both edges. Example: span 10 with a
        /// new center 30 requests start 25 and stop 35.
        /// </summary>
        public double CenterFrequency
        {
            get
            {
                return _centerFrequency;
            }
            set
            {
                if (Comparison.EssentiallyEqual(_centerFrequency, value)) return;

                var start = value - _spanFrequency / 2.0;
                var stop = value + _spanFrequency / 2.0;

                // Start is validated first, so the stop check sees the start that was already
                // accepted. Neither step clears the factory or discrete flags.
                ValidateAndUpdateStart(start);
                ValidateAndUpdateStop(stop);

                UpdateCenterSpan();
            }
        }

        public double SpanFrequency
        {
            get { return _spanFrequency; }
            set
            {
                if (Comparison.EssentiallyEqual(_spanFrequency, value)) return;

                // The span setter keeps the current center. Example: center 15 with a new span 4
                // requests start 13 and stop 17.
                var start = _centerFrequency - value / 2.0;
                var stop = _centerFrequency + value / 2.0;

                ValidateAndUpdateStart(start);
                ValidateAndUpdateStop(stop);

                UpdateCenterSpan();
            }
        }

        /// <summary>
        /// Center and span are rebuilt from the validated edges, so they can differ from the value
        /// that was assigned. CenterSpanChanged fires on every call, even when nothing moved.
        /// </summary>
        private void UpdateCenterSpan()
        {
            _centerFrequency = (_startFreq + _stopFreq) / 2.0;
            _spanFrequency = _stopFreq - _startFreq;
            CenterSpanChanged.Fire(this, _centerFrequency, _spanFrequency);
        }

        public void ValidateAndUpdateDataPoints(int value)
        {
            int adjustedValue;

            // Single-point sweeps are checked with the CW validator instead of the active
            // NumPointsValidator.
            var numPtValidator = AllowSinglePointSweep ? _cwPointsValidator : NumPointsValidator;
            var result = numPtValidator.Validate(value, out adjustedValue);

            if (result != ValidationResult.Nominal)
            {
                var message = result.ToMessage();
                if (message != MessageEnum.None)
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.DataPoints, message);
                // When validation rejects the value and leaves the count as it was, subscribers
                // still get NumPointsChangeEvent carrying the unchanged count.
                if (adjustedValue == _numPoints) NumPointsChangeEvent.Fire(this, _numPoints);
            }

            if (adjustedValue == _numPoints) return;

            _numPoints = adjustedValue;
            // The action flag always comes from the active NumPointsValidator's spec, even when
            // the CW validator did the check.
            ActionNeededEvent.Fire(this, ((IValidationActions<ActionFlag>)NumPointsValidator.ValidationSpec).ActionNeeded);
            NumPointsChangeEvent.Fire(this, _numPoints);
        }

        /// <summary>
        /// This applies start, stop and points together. Validation results are not logged; only
        /// the adjusted values are used. Individual change events fire per field, and
        /// ActionNeededEvent fires at most once, at the end.
        /// </summary>
        public void ValidateAndUpdateSweepRange(double start, double stop, int datapoints)
        {
            var anyUpdate = false;
            double adjustedLimit;

            //Start first, because if start > Stop, star will not be uddated
            SweepValidator.ValidateStart(start, ref _stopFreq, out adjustedLimit);
            if (!Comparison.EssentiallyEqual(_startFreq, adjustedLimit))
            {
                _startFreq = adjustedLimit;
                anyUpdate = true;
                StartChangedEvent.Fire(this, _startFreq);
            }

            // Stop is checked against the start that was just adjusted.
            SweepValidator.ValidateStop(stop, ref _startFreq, out adjustedLimit);
            if (!Comparison.EssentiallyEqual(_stopFreq, adjustedLimit))
            {
                _stopFreq = adjustedLimit;
                anyUpdate = true;
                StopChangedEvent.Fire(this, _stopFreq);
            }

            IsSingleFrequencySweep = Comparison.EssentiallyEqual(_startFreq, _stopFreq);

            int adjustedNumPts;
            // The validation result is discarded here; only adjustedNumPts matters.
            if (!AllowSinglePointSweep)
                NumPointsValidator.Validate(datapoints, out adjustedNumPts);
            else
                _cwPointsValidator.Validate(datapoints, out adjustedNumPts);

            if (adjustedNumPts != _numPoints)
            {
                _numPoints = adjustedNumPts;
                anyUpdate = true;
                NumPointsChangeEvent.Fire(this, _numPoints);
            }

            UpdateCenterSpan();


            if (anyUpdate)
            {
                ActionNeededEvent.Fire(this, ((IValidationActions<ActionFlag>)NumPointsValidator.ValidationSpec).ActionNeeded);
                
            }
        }

        /// <summary>
        /// Stop is passed by ref, so the validator may change _stopFreq while checking the new
        /// start.
        /// </summary>
        public void ValidateAndUpdateStart(double value)
        {
            double adjustedLimit;
            var needToRaiseErrorMessage = false;
            var valResult = SweepValidator.ValidateStart(value, ref _stopFreq, out adjustedLimit);
            if (valResult != ValidationResult.Nominal)
            {
                var message = valResult.ToMessage();
                if (message != MessageEnum.None)
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.Start, message);
                // Out-of-range input reports the adjusted range through SweepRangeChangeEvent.
                // StartChangedEvent is then suppressed, which leaves the range event as the only
                // notice.
                FireSweepRangeChangeEvent(adjustedLimit, _stopFreq);
                needToRaiseErrorMessage = true;
            }

            if (Comparison.EssentiallyEqual(_startFreq, adjustedLimit)) return;

            _startFreq = adjustedLimit;
            // The flag is read from the primary validator's start spec even while the bypass
            // validators are active.
            ActionNeededEvent.Fire(this, ((IValidationActions<ActionFlag>)_sweepValidator.StartValidationSpec).ActionNeeded);
            //don't update if we already fired a SweepRangeChangeEvent.
            if (!needToRaiseErrorMessage) StartChangedEvent.Fire(this, _startFreq);
        }

        public void ValidateAndUpdateStop(double value)
        {
            double adjustedLimit;
            var needToRaiseErrorMessage = false;
            // Start is passed by ref, so validating stop may also shift _startFreq.
            var valResult = SweepValidator.ValidateStop(value, ref _startFreq, out adjustedLimit);

            if (valResult != ValidationResult.Nominal)
            {
                var message = valResult.ToMessage();
                if (message != MessageEnum.None)
                    MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.Stop, message);

                FireSweepRangeChangeEvent(_startFreq, adjustedLimit);
                needToRaiseErrorMessage = true;
            }

            if (Comparison.EssentiallyEqual(_stopFreq, adjustedLimit)) return;

            _stopFreq = adjustedLimit;

            ActionNeededEvent.Fire(this, ((IValidationActions<ActionFlag>)_sweepValidator.StopValidationSpec).ActionNeeded);
            //don't update if we already fired a SweepRangeChangeEvent.
            if (!needToRaiseErrorMessage) StopChangedEvent.Fire(this, _stopFreq);
        }
        #endregion IfrequencySweep

        #region ISweep

        /// <summary>
        /// Both lists are owned by the sweep context, not by this object.
        /// </summary>
        public List<int> SweepIndexList
        {
            get { return _sweepContext.FreqIndexes; }
        }

        /// <summary>
        /// A List of sweep frequency values.
        /// </summary>
        public List<double> SweepList
        {
            get { return _sweepContext.FreqList; }
        }

        public SweepTypeEnum SweepType { get; set; }

        public IValidator<int> NumPointsValidator { get; set; }

        public ISweepValidator<double> SweepValidator { get; set; }

        /// <summary>
        /// A count mismatch or a missing list rebuilds both the frequency list and the index list.
        /// With an equal count, only the frequency list is rebuilt, and only if either end drifts
        /// beyond _freqTolerance. Subscribers are informed in every case.
        /// </summary>
        public void InitializeFreqListAndIndexes()
        {
            if (_sweepContext.FreqList == null || _sweepContext.FreqList.Count != NumPoints)
            {
                _sweepContext.FreqList = ComputeFreqList(Start, Stop, NumPoints);
                _sweepContext.FreqIndexes = ComputeFreqIndexes(NumPoints);
            }
            else if (!Comparison.EqualTo(_sweepContext.FreqList[0], Start, _freqTolerance) ||
                !Comparison.EqualTo(_sweepContext.FreqList[_sweepContext.FreqList.Count - 1], Stop,
                                    _freqTolerance))
            {
                _sweepContext.FreqList = ComputeFreqList(Start, Stop, NumPoints);
            }
            _sweepContext.InformFreqListUpdated();
        }

        #endregion ISweep

        #region Events

        public event EventHandler<OneParamEventArg<int>> NumPointsChangeEvent;

        public event EventHandler<SweepRangeEventArgs<double>> SweepRangeChangeEvent;

        public event EventHandler<OneParamEventArg<double>> StartChangedEvent;

        public event EventHandler<OneParamEventArg<double>> StopChangedEvent;

        public event EventHandler<TwoParamEventArgs<double, double>> CenterSpanChanged;

        public event EventHandler NoSignalDetectedEvent;

        /// <summary>
        /// A null check is used because SweepRangeEventArgs has to be constructed and cannot go
        /// through the Fire extension.
        /// </summary>
        private void FireSweepRangeChangeEvent(double start, double stop)
        {
            if (SweepRangeChangeEvent != null)
                SweepRangeChangeEvent(this, new SweepRangeEventArgs<double>(start, stop));
        }
        #endregion Events

        #region INotifyAction

        public event EventHandler ActionNeededEvent;

        #endregion INotifyAction

        public bool ValidateEnabled
        {
            get
            {
                return _validateEnabled;
            }
            set
            {
                // The value is stored only when SetValidator succeeds. Setting false before bypass
                // validators exist therefore leaves ValidateEnabled true and the primary pair in
                // place.
                if (_validateEnabled == value) return;
                var isChanged = SetValidator(value);
                if (isChanged) _validateEnabled = value;
            }
        }

        #region Internal Member
        bool SetValidator(bool enable)
        {
            if(!enable)
                return SetValidator(_sweepValidatorBypass, _numPointsValidatorBypass);
            return SetValidator(_sweepValidator, _numPointsValidator);
        }

        /// <summary>
        /// Both validators must be non-null. If either is null, neither property changes and false
        /// is returned.
        /// </summary>
        bool SetValidator(ISweepValidator<double> sweepVal, IValidator<int> numPtVal)
        {
            if (sweepVal != null && numPtVal != null)
            {
                SweepValidator = sweepVal;
                NumPointsValidator = numPtVal;
                return true;
            }
            return false;
        }
        private void messageQueue_OnMessageEvent(object sender, EventArgs e)
        {
            var lockFailureArg = e as LockFailureEventArgs;
            if (lockFailureArg != null)
            {
                var locksFailed = GetLockErrors(lockFailureArg.LockFailFlag);
                // Indexes past the end of the current list are only logged as a debug message, so
                // the lookup of the failing frequency cannot run past the list.
                if (lockFailureArg.DatapointIndex < _sweepContext.FreqList.Count)
                {
                    MessageCenter.Instance.LogLockError(locksFailed, _sweepContext.FreqList[lockFailureArg.DatapointIndex]);
                }
                else
                {
                    MessageCenter.Instance.LogDebugMessage(this, "Bad datapoint index (" + lockFailureArg.DatapointIndex + ") for Lock Failure message");
                }
            }

            // The two argument types are checked independently rather than as alternatives.
            var noSigArg = e as NoSignalEventArgs;
            if (noSigArg != null)
            {
                NoSignalDetectedEvent.Fire(this);
            }
        }

        /// <summary>
        /// This mask is evaluated once, when the class is first used. 0x1F keeps the five low
        /// flags, and 0x9F also keeps 0x80.
        /// </summary>
        static int SumLockFailFlags = (SystemConfigurable.InstrumentName == InstrumentEnum.GainCompression) ? 0x1F : 0x9F;

        /// <summary>
        /// Each member name with its first three characters removed is the text that GetLockErrors
        /// reports, for example PLLIF becomes IF and ___INT becomes INT.
        /// </summary>
        [Flags]
        private enum LockErrorCode
        {
            PLL1 = 0x01,
            PLL2 = 0x02,
            PLL3 = 0x04,
            PLLIF = 0x08,
            PLLVr = 0x10,
            ___INT = 0x80
        }

        #region Helper Functions

        /// <summary>
        /// Example: flag 0x05 is masked to PLL1|PLL3, whose ToString is "PLL1, PLL3", and this
        /// yields "1,3". A masked value of 0 renders as "0", so Remove(0, 3) throws. The catch then
        /// logs ExecutionError and an empty string is returned.
        /// </summary>
        private static string GetLockErrors(ushort lockFailFlag)
        {
            string locksFailed = string.Empty;
            int intLockFailFlag = lockFailFlag;
            try
            {
                intLockFailFlag = intLockFailFlag & SumLockFailFlags;
                var errorCode = (LockErrorCode)intLockFailFlag;
                // Enum.ToString on a [Flags] value joins the set names with ", ". The Trim below
                // removes the spaces left after splitting on the comma.
                var failedPlls = errorCode.ToString().Split(',');
                for (int i = 0; i < failedPlls.Length; i++)
                {
                    failedPlls[i] = failedPlls[i].Trim();
                    locksFailed += failedPlls[i].Remove(0, 3) + ",";
                }
                locksFailed = locksFailed.TrimEnd(',');
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // The lock fail flag does not contain anything. It should be 0, 1, 2, 4, 8, 16 or 128. 
                // If it not any one of above number , we will ignore this exception.
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.ExecutionError);
            }

            return locksFailed;
        }

        /// <summary>
        /// Produces 0 to numOfPts−1. For example, 4 gives 0,1,2,3, and 0 gives an empty list.
        /// </summary>
        internal static List<int> ComputeFreqIndexes(int numOfPts)
        {
            var freqIndArrL = new List<int>(numOfPts);
            for (int i = 0; i < numOfPts; i++)
            {
                freqIndArrL.Add(i);
            }
            return freqIndArrL;
        }

        internal static List<double> ComputeFreqList(double start, double stop, int numOfPts)
        {
            var freqArrL = new List<double>(numOfPts);
            // A single point gets a step of 0, so the list holds only start. Example: start
            // 1,000,000, stop 2,000,000 and 3 points give a step of 500,000, producing 1,000,000,
            // 1,500,000 and 2,000,000.
            var stepFreq = numOfPts > 1 ? (stop - start) / (numOfPts - 1) : 0.0;
            for (int i = 0; i < numOfPts; i++)
            {
                // Each frequency is rounded to a whole number, using Math.Round's default to-even
                // rule at exact halves.
                var freq = Math.Round(start + stepFreq * i, 0);
                freqArrL.Add(freq);
            }
            return freqArrL;
        }

        #endregion Helper Functions

        #endregion Internal Member
    }
}
