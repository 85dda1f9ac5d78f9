/*
 * Drives a trace's own post-processing for time-domain use, holding the heavy work until the pass
 * that reaches the last application point. Partial passes only publish the trace's final data for
 * the delivered range, while the final pass runs the trace's controller over the whole range. An
 * abort outside hold state sets a flag that suppresses partial publishing until the next final
 * pass clears it.
 */
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.PostProcessings
{
    internal class TimeDomainTracePostProcessing : PostProcessingControl
    {
        #region Members

        private readonly IITrace _trace;
        /// <summary>
        /// Set by AbortProcessing; cleared only after a full-range run.
        /// </summary>
        private bool _processAborted;

        #endregion

        #region Constructors

        public TimeDomainTracePostProcessing(IPostProcessingParam postProcessingParam, IITrace trace)
            : base(postProcessingParam, true)
        {
            _trace = trace;
        }

        #endregion

        #region Internal Properties

        internal IVnaAppContext AppContext { get; set; }

        #endregion

        #region Public Members

        public override void PerformProcessing()
        {
            // Index of the last point: with 401 application points this is 400.
            var maxPoints = ((IVnaPostProcessingParam)ProcessingParams).ApplicationNumPoints - 1;

            if (StopProcessIndex == maxPoints)
            {
                _trace.FinalData.StartIndex = StartProcessIndex;
                _trace.FinalData.StopIndex = StopProcessIndex;
                // The whole trace is processed from index 0 even though only this pass's range was
                // delivered.
                _trace.TraceProcessingController.PostProcessingController.Execute(0, maxPoints);

                if (_processAborted)
                {
                    _processAborted = false;
                    return;
                }
            }
            else
            {
                // After an abort, partial passes publish nothing until a final pass runs.
                if (_processAborted)
                {
                    return;
                }

                // With no view trace mode there is nothing to publish for a partial pass.
                if (_trace.TraceMath.ViewTraceMode == ViewTraceEnum.None)
                {
                    return;
                }
                
                // Partial passes expose just the delivered range, for example 0 to 199 of 401
                // points, without running the trace's processing controller.
                _trace.FinalData.StartIndex = StartProcessIndex;
                _trace.FinalData.StopIndex = StopProcessIndex;
                ((IIFinalData)_trace.FinalData).FireDataReadyForViewEvent(_trace.FinalData.RealValues, StartProcessIndex, StopProcessIndex);
            }
        }

        public override void PerformProcessing(int start, int stop)
        {
            var maxPoints = ((IVnaPostProcessingParam)ProcessingParams).ApplicationNumPoints - 1;

            // Ranged calls ignore every chunk except the one ending at the last point.
            if (stop != maxPoints)
            {
                return;
            }

            _trace.TraceProcessingController.PostProcessingController.Execute(0, maxPoints);
        }

        public override void AbortProcessing()
        {
            // AppContext has to be assigned before an abort arrives; in hold state the abort is
            // ignored and no flag is set.
            if (AppContext.InHoldState)
            {
                return;
            }

            _processAborted = true;
            base.AbortProcessing();
            MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.Processing);
        }
        #endregion
    }
}
