/*
 * Runs the ratio-parameter post-processing step for a channel and keeps its averaging state.
 * PerformProcessing computes every response over the current processing range, has the ratio input
 * assign trace buffers, and then has each simulate trace broadcast its final data. Averaging is
 * switched on by a factor above 1. It then hooks the end-of-sweep delegate and the final-data
 * event on the shared processing parameters, so each sweep raises the count toward the factor and
 * reports it.
 */
namespace ZENDARO.VnaApp.RatioParamProcessing
{
    using System;

    using Common.Events;
    using Common.Extensions;

    using Core.PostProcessings;

    using Datas;

    using PostProcessings;

    using Responses;

    using Sweeps;

    using Traces;

    internal class RatioParamProcessing : PostProcessingControl, IAveraging
    {
        #region Fields

        private readonly IResponseController _responseController;

        private readonly IRatioParamProcessingInput _ratioParamInput;

        private bool _isAveragingOn;

        private int _averagingFactor;

        #endregion

        internal RatioParamProcessing(IVnaPostProcessingParam param, IResponseController responseController, IRatioParamProcessingInput ratioParamInput)
            : base(param, false)
        {
            this._responseController = responseController;
            this._ratioParamInput = ratioParamInput;

            this._averagingFactor = 1;

            // A count of 1 with a factor of 1 matches the averaging-off state that
            // ResetAveragingCount produces.
            this.AveragingCount = 1;
        }

        #region Public Methods and Operators

        public override void PerformProcessing()
        {
            try
            {
                // This is the index of the last displayed trace, not a count. With three displayed
                // traces it is 2, and only the simulate trace numbered 2 is flagged as the
                // channel's last.
                int traceCount = this._responseController.DisplayedTraceCollection.Traces.Count - 1;

                foreach (var resp in this._responseController.ProcessResponseCollection)
                {
                    var r = (IIResponse)resp;

                    // Every response receives the current count before computing, so all of them
                    // use the same averaging progress within one pass.
                    r.AveragingCount = this.AveragingCount;
                    r.CalculateResponse(this.StartProcessIndex, this.StopProcessIndex);
                }

                // Runs after all responses are computed and before any final-data broadcast.
                this._ratioParamInput.AssignTraceInOutBuffer(this.StartProcessIndex, this.StopProcessIndex);

                var simulateTraces = this._responseController.DisplayedTraceCollection.SimulateTraces;
                if(simulateTraces == null)
                {
                    return;
                }

                foreach(var simulateTrace in simulateTraces)
                {
                    ((IVnaPostProcessingParam)this.ProcessingParams).IsLastTraceOfChannel = ((int)simulateTrace.TraceNum == traceCount);

                    simulateTrace.BroadcastFinalDataEvent(this.StartProcessIndex, this.StopProcessIndex);
                }
            }
            catch(Exception exc)
            {
                // Any failure is rethrown as a plain Exception that carries only the message text,
                // prefixed with this method's name.
                throw new Exception("Error in RatioParamProcessing: PerformProcessing(); " + exc.Message);
            }
        }

        #endregion

        #region Implementation of IAveraging

        public bool IsAveragingOn
        {
            get
            {
                return this._isAveragingOn;
            }

            set
            {
                // Returning early on an unchanged value keeps the end-of-sweep handler from being
                // subscribed twice.
                if(this._isAveragingOn == value)
                {
                    return;
                }

                this._isAveragingOn = value;
                if(this._isAveragingOn)
                {
                    ((IVnaPostProcessingParam)this.ProcessingParams).ChEndOfSweepDelegate = this.IncrementAveragingCount;
                    ((IVnaPostProcessingParam)this.ProcessingParams).FinalDataEndSweepEvent += this.RatioParamProcessingFinalDataEndSweepEvent;
                }
                else
                {
                    ((IVnaPostProcessingParam)this.ProcessingParams).ChEndOfSweepDelegate = null;
                    ((IVnaPostProcessingParam)this.ProcessingParams).FinalDataEndSweepEvent -= this.RatioParamProcessingFinalDataEndSweepEvent;
                }
            }
        }

        private void RatioParamProcessingFinalDataEndSweepEvent(object sender, EventArgs e)
        {
            this.AveragingCountUpdatedEvent.Fire(this, this.AveragingCount);
        }

        private void IncrementAveragingCount()
        {
            // Caps the count at the factor: with factor 4 and a count starting at 0, successive
            // sweeps give 1, 2, 3, 4, 4.
            if(this.AveragingCount < this.AveragingFactor)
            {
                ++this.AveragingCount;
            }
        }

        public int AveragingFactor
        {
            get
            {
                return this._averagingFactor;
            }

            set
            {
                this._averagingFactor = value;
                // A factor of 1 or less turns averaging off. The changed event fires on every set,
                // even when the value is unchanged.
                this.IsAveragingOn = this._averagingFactor > 1 ? true : false;
                this.AveragingFactorChangedEvent.Fire(this, this._averagingFactor);
            }
        }

        public int AveragingCount { get; set; }

        public void ResetAveragingCount()
        {
            // With averaging on, the count restarts at 0, so the next end of sweep makes it 1;
            // with averaging off it is set to 1.
            this.AveragingCount = this._isAveragingOn ? 0 : 1;
            this.AveragingCountUpdatedEvent.Fire(this, this.AveragingCount);
        }

        public event EventHandler<OneParamEventArg<int>> AveragingFactorChangedEvent;

        public event EventHandler<OneParamEventArg<int>> AveragingCountUpdatedEvent;

        #endregion
    }
}
