/*
 * Smooths trace data over a window whose width is a percentage of the sweep's point count, and
 * tracks which index range of the smoothed data may be displayed. Setting the percentage validates
 * it, converts it to an odd point count of at least 3 and resizes the processor's window. Turning
 * smoothing on subscribes to sweep point-count changes so the count is recomputed when the sweep
 * changes. PerformProcessing hands the processing range and the shared SmoothingSetups to the
 * processor, which writes back the displayable start and stop indices.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Vna.App.Components.Calibrations.Core;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Vna.App.Smoothing.Factory;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Actions;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Traces;
using ZENDARO.Common.Validations;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.Common.Comparison;

namespace ZENDARO.Vna.App.Smoothing
{
    internal class Smoothing : PostProcessingControl, ISmoothing, INotifyAction
    {
        private bool _smoothingStateSaved;
        private float _smoothingPct;
        private int _smoothingPoints;
        #region Members
        private readonly ISmoothingProcessor _smthProcessor;
        private readonly SmoothingSetups _smoothingSetups;

        private int _displayStart;
        private int _displayStop;

        #endregion

        #region Properties

        internal int SmoothingPoints
        {
            get { return _smoothingPoints; }
            set
            {
                // An equal count returns early and leaves the processor running; any real change
                // aborts it, clears the display range and rebuilds the window for the new count
                // before the next PerformProcessing.
                if (value == _smoothingPoints)
                    return;

                ResetBuffers();
                _smoothingPoints = value;
                _smoothingSetups.PointsToCollect = _smoothingPoints;
                _smoothingSetups.SmthWindow = _smthProcessor.CalcSmoothingWindow(_smoothingPoints);
            }
        }
        /// <summary>
        /// Smoothing % all traces
        /// </summary>
        public float SmoothingPercentage
        {
            get { return _smoothingPct; }
            set
            {
                if (!value.EssentiallyEqual(_smoothingPct))
                {
                    float valOut;
                    // The validator's output, not the raw input, is stored, so an out-of-range or
                    // too-precise percentage is replaced by the value it returns.
                    SmoothingValidator.Validate(value, out valOut);
                    _smoothingPct = valOut;
                    SmoothingPoints = CalculateSmoothingPoints();
                    // Listeners are asked to act only while smoothing is on; SmoothingChangedEvent
                    // below fires in both states.
                    if (IsOn)
                        ActionNeededEvent.Fire(this, ((IValidationActions<ActionFlag>)SmoothingValidator.ValidationSpec).ActionNeeded);

                    SmoothingChangedEvent.Fire(this, _smoothingPct);
                }
            }
        }

        public bool SmoothingOn
        {
            get { return IsOn; }
            set
            {
                if (value == IsOn)
                    return;

                IsOn = value;
                
                if (value)
                {
                    SweepContext.NumPointsChangeEvent += SweepContextNumPointsChangeEvent;
                    // Recomputed on turning on because the sweep point count may have changed
                    // while the handler was detached.
                    SmoothingPoints = CalculateSmoothingPoints();
                }
                else
                    SweepContext.NumPointsChangeEvent -= SweepContextNumPointsChangeEvent;

                // both ON and OFF cases, updates need to be done to get back smoothed traces or not.
                ActionNeededEvent.Fire(this, ((IValidationActions<ActionFlag>)SmoothingValidator.ValidationSpec).ActionNeeded);
                SmoothingOnEvent.Fire(this);
            }
        }

        public void SuspendSmoothing()
        {
            // A second call before ResumeSmoothing records false, since smoothing is already off
            // by then; calling ResumeSmoothing without a prior suspend turns smoothing off.
            _smoothingStateSaved = SmoothingOn;
            SmoothingOn = false;
        }

        public void ResumeSmoothing()
        {
            SmoothingOn = _smoothingStateSaved;
        }

        public IValidator<float> SmoothingValidator { get; set; }

        public event EventHandler<OneParamEventArg<float>> SmoothingChangedEvent;

        public event EventHandler SmoothingOnEvent;

        #endregion

        #region Methods

        private int CalculateSmoothingPoints()
        {
            // Example: 201 points at 5% gives floor(10.05) = 10, which is even and drops to 9; at
            // 1% the result is 2, which the check below keeps and the minimum then raises to 3.
            // The result is always odd and at least 3.
            int points = (int) Math.Floor(SweepContext.NumPoints*(_smoothingPct*0.01));
            if (points != 2)
            {
                if (IsNumEven(points) && points > 1)
                    points--;
            }
            return (points < 3) ? 3 : points;
        }

        private bool IsNumEven(int val)
        {
            return val % 2 == 0;
        }

        /// <summary>
        /// Calculate changed number of points for smoothing
        /// </summary>
        private void SweepContextNumPointsChangeEvent(object sender, OneParamEventArg<int> e)
        {
            // ResetBuffers runs again here because the setter skips its own reset when the point
            // count comes out unchanged, yet the sweep length itself has changed.
            SmoothingPoints = CalculateSmoothingPoints();
            ResetBuffers();
        }
        #endregion

        #region Publishers

        public event EventHandler ActionNeededEvent;

        #endregion

        #region Constructor

        public Smoothing(IVnaPostProcessingParam postProcessingParam, List<FloatComplex> inOutData, ISweep<double> sweep) : base(postProcessingParam, true)
        {
            // SweepContext must be assigned first because CalculateSmoothingPoints reads its point
            // count; with the percentage still 0 the initial count is 3.
            SweepContext = sweep;
            _smthProcessor = new SmoothingProcessor();
            // The same list is given as both arguments; the window is not built here but by the
            // SmoothingPoints setter once a percentage is set or smoothing is turned on.
            _smoothingSetups = new SmoothingSetups(inOutData, inOutData)
                                   {
                                       PointsToCollect = CalculateSmoothingPoints(), 
                                   };
        }

        #endregion

        #region Control Overrides

        public override void PerformProcessing()
        {
            try
            {
                base.PerformProcessing();
                _smoothingSetups.TotalNumOfPoints = ((IVnaPostProcessingParam)ProcessingParams).ApplicationNumPoints;
                _smoothingSetups.GroupDelayOn = GroupDelay.GroupDelayOn;
                // The processor updates _displayStart and _displayStop through ref, and they are
                // then copied into the processing parameters' StartIndex and StopIndex.
                _smthProcessor.PerformSmoothing(ref _displayStart, ref _displayStop, StartProcessIndex, StopProcessIndex, _smoothingSetups);
                ProcessingParams.StartIndex = DisplayStart;
                ProcessingParams.StopIndex = DisplayStop;
            }
            catch (Exception ex)
            {
                // A cancel request ends processing without logging; every other exception is
                // logged as a debug message and not rethrown.
                if (ex is ZENDARO.Core.CrossCutting.CanelRequestException) return;
                ZENDARO.Common.MessageCenters.MessageCenter.Instance.LogDebugMessage(this, ex);
            }
        }

        #endregion

        public int DisplayStart
        {
            get { return _displayStart; }
            set { _displayStart = value; }
        }

        public int DisplayStop
        {
            get { return _displayStop; }
            set { _displayStop = value; }
        }

        #region ISmoothing Members

        internal IGroupDelay GroupDelay { private get; set; }

        private ISweep<double> SweepContext { get; set; }

        private void ResetBuffers()
        {
            _smthProcessor.Abort();
            _displayStart = 0;
            _displayStop = 0;
        }
        #endregion
    }
}
