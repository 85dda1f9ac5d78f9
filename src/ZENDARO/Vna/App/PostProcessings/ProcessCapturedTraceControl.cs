/*
 * Plays a captured trace back by copying a whole stored buffer into the Normal trace buffer.
 */
using System.Linq;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.PostProcessings;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.PostProcessings
{
    internal class ProcessCapturedTraceControl : PostProcessingControl
    {
        #region Members

        private ITraceDataBufferCollection _traceBuffers;
        private TraceDataBuffEnum _sourceBuffer;

        #endregion

        #region Constructors

        public ProcessCapturedTraceControl(IVnaPostProcessingParam postProcessingParam, ITraceDataBufferCollection traceBuffers, TraceDataBuffEnum sourceBufferName)
            :base(postProcessingParam, false)
        {
            _traceBuffers = traceBuffers;
            _sourceBuffer = sourceBufferName;
        }

        #endregion

        #region Public Members

        public override void PerformProcessing()
        {
            // The caller's range is replaced with the source buffer's full extent: a 401-point
            // buffer gives 0 through 400, so every captured point is copied whichever pass
            // triggered the call.
            StartProcessIndex = 0;
            StopProcessIndex = _traceBuffers[_sourceBuffer].Data.Count() - 1;

            _traceBuffers.CopyBufferFromTo(_sourceBuffer, TraceDataBuffEnum.Normal, 
                StartProcessIndex, StopProcessIndex);
        }

        #endregion
    }
}
