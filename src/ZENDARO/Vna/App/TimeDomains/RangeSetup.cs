/*
 * Keeps a start/stop range for a sweep, checks each new bound through a shared sweep validator,
 * and rebuilds an evenly spaced point list whenever a bound is accepted. The validator's specs are
 * swapped between the original pair, which allows negative values, and a derived non-negative
 * pair. The Start and Stop setters, UpdateStopMax and AllowNegativeValue all act on the current
 * specs. Each accepted change rebuilds SweepList, then raises SweepListChangedEvent and the
 * matching bound event. SweepContext must be assigned before any bound is set, because every
 * update reads its NumPoints.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Events;
using ZENDARO.Common.Validations;
using ZENDARO.VnaApp.Sweeps;

namespace ZENDARO.Vna.App.TimeDomains
{
    internal class RangeSetup : IRangeSetup, IValidationMessage
    {
        /// <summary>
        /// Only the ValidateAndUpdate methods change these two fields. Each passes the opposite
        /// bound to the validator by ref, so validating one bound can also move the other.
        /// </summary>
        private double _start;
        private double _stop;
        private ISweepValidator<double> _sweepValidator;

        /// <summary>
        /// The validator's original specs are kept here so that AllowNegativeValue can restore
        /// them.
        /// </summary>
        private IValidationSpec<double> _startSpecAllowNegative;
        private IValidationSpec<double> _stopSpecAllowNegative;
        /// <summary>
        /// These are the non-negative specs. Start may go down to 0 and stop down to one start
        /// step, and both keep the original max, step size and default.
        /// </summary>
        private IValidationSpec<double> _startSpec;
        private IValidationSpec<double> _stopSpec;
        private readonly double _tolerance = double.Epsilon;
        private bool _allowNegativeValue;

        internal RangeSetup(ISweepValidator<double> sweepValidator)
        {
            SweepValidator = sweepValidator;

            _startSpecAllowNegative = sweepValidator.StartValidationSpec;
            _stopSpecAllowNegative = sweepValidator.StopValidationSpec;

            // Example: an original start spec of -100 to 500 with step 1 gives a start spec of 0
            // to 500 and a stop minimum of 1.
            _startSpec = new ValidationSpec<double>(0, sweepValidator.StartValidationSpec.Max,
                                                   sweepValidator.StartValidationSpec.StepSize)
                             {DefaultVal = sweepValidator.StartValidationSpec.DefaultVal};
            _stopSpec = new ValidationSpec<double>(sweepValidator.StartValidationSpec.StepSize, sweepValidator.StopValidationSpec.Max,
                                                   sweepValidator.StopValidationSpec.StepSize)
                            {DefaultVal = sweepValidator.StopValidationSpec.DefaultVal};

            if (sweepValidator.StartValidationSpec != null)
            {
                _tolerance = sweepValidator.StartValidationSpec.StepSize;
            }

            // Must update the validation spec in case the override spec is used.
            _sweepValidator.StartValidationSpec = _startSpec;
            _sweepValidator.StopValidationSpec = _stopSpec;
        }

        public double Start
        {
            get { return _start; }
            set
            {
                // A value essentially equal to the current one is ignored, so it raises no events.
                // Any other value may be clamped by validation.
                if (!value.EssentiallyEqual(_start))
                {
                    ValidateAndUpdateStart(value);       
                }
            }
        }

        public double Stop
        {
            get { return _stop; }
            set
            {
                if (!value.EssentiallyEqual(_stop))
                {
                    ValidateAndUpdateStop(value);
                }
            }
        }

        public bool AllowNegativeValue
        {
            get { return _allowNegativeValue; }
            // Only the specs change here. The stored Start and Stop are not checked again until a
            // setter or UpdateStopMax runs.
            set
            {
                _allowNegativeValue = value;
                if (_allowNegativeValue)
                {
                    SweepValidator.StartValidationSpec = _startSpecAllowNegative;
                    SweepValidator.StopValidationSpec = _stopSpecAllowNegative;
                }
                else
                {
                    SweepValidator.StartValidationSpec = _startSpec;
                    SweepValidator.StopValidationSpec = _stopSpec;
                }
            }
        }
        
        /// <summary>
        /// Each update assigns a freshly built list, so readers never see one that is partly
        /// filled. The property stays null until the first update.
        /// </summary>
        public List<double> SweepList { get; private set ; }

        /// <summary>
        /// Rebuilds the list from the stored bounds with the caller's point count, for example
        /// after the number of points changes.
        /// </summary>
        public void UpdateSweepList(int numOfPts)
        {
            UpdateSweepList(_start, _stop, numOfPts);
        }

        private void UpdateSweepList(double start, double stop, int numOfPts)
        {
            // Example: start 0, stop 10 and 5 points give a step of 2.5, so the list is 0, 2.5, 5,
            // 7.5, 10.
            // The list is built whole before it replaces the shown one: the application's task
            // thread and the presenters both update it, and filling the shared list from both at
            // once doubled it or failed out of range.
            var sweepList = new List<double>(numOfPts);

            double stepSize = (stop - start) / (numOfPts - 1);
            for (int index = 0; index < numOfPts; index++)
            {
                sweepList.Add(start + stepSize*index);
            }

            // Always set the last number to stop. No need to check for off by 1 error.
            sweepList[numOfPts - 1] = stop;
            // Handlers of SweepListChangedEvent only ever see the finished list.
            SweepList = sweepList;

            SweepListChangedEvent.Fire(this);
        }

        public bool UpdateStopMax(double max)
        {
            // This changes Max only on the spec that is active now. The other pair keeps its old
            // Max until it is set again.
            _sweepValidator.StopValidationSpec.Max = max;
            // Start is checked before stop, which gives start priority. The method returns true
            // when either check was not Valid, even if neither value moved.
            var isStartChanged = ValidateAndUpdateStart(_start);
            var isStopChanged = ValidateAndUpdateStop(_stop);

            return isStartChanged || isStopChanged;
        }

        public event EventHandler<OneParamEventArg<double>> StartChangedEvent;
        public event EventHandler<OneParamEventArg<double>> StopChangedEvent;
        public event EventHandler SweepListChangedEvent;
        internal ISweepValidator<double> SweepValidator
        {
            get { return _sweepValidator; }
            set { _sweepValidator = value; }
        }

        /// <summary>
        /// Both ValidateAndUpdate methods read NumPoints from this context.
        /// </summary>
        internal ISweepContext SweepContext
        {
            get; set;
        }

        /// <summary>
        /// Handle Required Infinite Loop Logic
        /// Start is given higher priority.
        /// </summary>
        private bool ValidateAndUpdateStart(double newStart)
        {
            double start;
            bool isValidationChanged = false;
            // The validator may change _stop through the ref. When the result is
            // InfiniteLoopPecentage, StopChangedEvent reports that new stop before the start
            // itself is stored.
            var result = _sweepValidator.ValidateStart(newStart, ref _stop, out start);
            if (result != ValidationResult.Valid)
            {
                if (MessageIsOn)
                {
                    var message = result.ToMessage();
                    // An Information result is logged as Information only when the corrected start
                    // lands on the spec minimum. Otherwise it is logged as Warning.
                    if (message == MessageEnum.Information)
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.StartFreq,
                                                          start.EssentiallyEqual(
                                                              _sweepValidator.StartValidationSpec.Min)
                                                              ? MessageEnum.Information
                                                              : MessageEnum.Warning);
                    else if (message != MessageEnum.None) MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.StartFreq, message);
                }
                isValidationChanged = true;

                if (result == ValidationResult.InfiniteLoopPecentage)
                {
                    StopChangedEvent.Fire(this, _stop);
                }
            }

            // A result that is not Valid always republishes start, even when the corrected value
            // equals the old one. Listeners can then replace a rejected input with the stored
            // value.
            if (!start.EssentiallyEqual(_start) || isValidationChanged)
            {
                _start = start;
                UpdateSweepList(_start, _stop, SweepContext.NumPoints);
                StartChangedEvent.Fire(this, _start);
            }

            return isValidationChanged;
        }

        /// <summary>
        /// Handle Required Infinite Loop Logic
        /// Start is given higher priority.
        /// </summary>
        private bool ValidateAndUpdateStop(double newStop)
        {

            double stop;
            bool isValidationChanged = false;
            // This mirrors start validation. The validator may move _start through the ref, and
            // InfiniteLoopPecentage then raises StartChangedEvent.
            var result = _sweepValidator.ValidateStop(newStop, ref _start, out stop);
            if (result != ValidationResult.Valid)
            {     
                if (MessageIsOn)
                {
                    var message = result.ToMessage();
                    // For stop, an Information result is always logged as a Warning.
                    if (message == MessageEnum.Information)
                        MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.StopFreq,
                                                          MessageEnum.Warning);
                    else if (message != MessageEnum.None) MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.StopFreq, message);
                }
                isValidationChanged = true;

                if (result == ValidationResult.InfiniteLoopPecentage)
                {
                    StartChangedEvent.Fire(this, _start);
                }
            }

            // A result that is not Valid always rebuilds the list and raises StopChangedEvent,
            // even when stop did not change.
            if (!stop.EssentiallyEqual(_stop) || isValidationChanged)
            {
                _stop = stop;
                UpdateSweepList(_start, _stop, SweepContext.NumPoints);
                StopChangedEvent.Fire(this, _stop);
            }

            return isValidationChanged;
        }

        /// <summary>
        /// This is false until it is set, so validation results are not logged before then.
        /// </summary>
        public bool MessageIsOn { get; set; }
    }
}
