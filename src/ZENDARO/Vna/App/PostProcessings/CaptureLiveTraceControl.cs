/*
 * Captures the live trace by copying the Normal trace buffer into a chosen destination buffer over
 * the index range of the current processing pass.
 */
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.PostProcessings;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.PostProcessings
{
    internal class CaptureLiveTraceControl : PostProcessingControl
    {
        #region Members

        private ITraceDataBufferCollection _traceBuffers;
        private TraceDataBuffEnum _destinationBuffer;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="traceBuffers">The trace buffers.</param>
        /// <param name="destinationBufferName">The buffer that will be used to capure the trace.</param>
        public CaptureLiveTraceControl(IVnaPostProcessingParam postProcessingParam, ITraceDataBufferCollection traceBuffers, TraceDataBuffEnum destinationBufferName)
            : base(postProcessingParam, false)
        {
            _traceBuffers = traceBuffers;
            _destinationBuffer = destinationBufferName;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Only StartProcessIndex through StopProcessIndex is copied, so points outside this range
        /// keep whatever the destination held before.
        /// </summary>
        public override void PerformProcessing()
        {
            _traceBuffers.CopyBufferFromTo(TraceDataBuffEnum.Normal, _destinationBuffer,
                StartProcessIndex, StopProcessIndex);
        }
        #endregion
    }
}
