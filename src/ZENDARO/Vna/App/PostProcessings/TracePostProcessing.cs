/*
 * Forwards each processing pass to the trace's own post-processing controller: the parameterless
 * overload runs it without a range, and the ranged one passes start and stop through unchanged.
 */
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.Traces;

namespace ZENDARO.Vna.App.PostProcessings
{
    internal class TracePostProcessing : PostProcessingControl
    {
        #region Members

        private readonly IITrace _trace;

        #endregion

        #region Constructors

        public TracePostProcessing(IPostProcessingParam postProcessingParam, IITrace trace)
            : base(postProcessingParam, true)
        {
            _trace = trace;
        }

        #endregion

        #region Public Members

        public override void PerformProcessing()
        {
            _trace.TraceProcessingController.PostProcessingController.Execute();
        }

        public override void PerformProcessing(int start, int stop)
        {
            _trace.TraceProcessingController.PostProcessingController.Execute(start, stop);
        }

        #endregion
    }
}
