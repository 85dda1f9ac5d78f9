/*
 * Runs each displayed trace's own post-processing chain as one block of the channel's processing.
 * Before each run it sets IsLastTraceOfChannel on the shared params, so the trace's processing can
 * tell whether it is the last displayed trace. One overload handles the whole sweep and the other
 * handles a start to stop index range.
 */
using System;
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.PostProcessings
{
    internal class TracesPostProcessing : PostProcessingControl
    {
        private readonly ITraceCollection _traceCollection;

        public TracesPostProcessing(IPostProcessingParam postProcessingParam, ITraceCollection traceCollection)
            : base(postProcessingParam, true)
        {
            _traceCollection = traceCollection;
        }



        public override void PerformProcessing()
        {
            // The last displayed trace has index count minus one. For example, 4 displayed traces
            // give 3, and only a trace whose TraceNum casts to 3 sees IsLastTraceOfChannel as
            // true.
            int lastTraceIndex = _traceCollection.NumberOfDisplayTrace - 1;
            ProcessTraces(_traceCollection.DisplayedTraceCollection.ProcessTraces,lastTraceIndex);
        }

        private void ProcessTraces(IEnumerable<ITrace> traces,int lastTraceIndex)
        {
            foreach (ITrace trace in traces)
            {
                IITrace iTrace;
                try
                {
                    iTrace = trace as IITrace;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    return;
                }
                catch (IndexOutOfRangeException e)
                {
                    return;
                }

                // Traces that do not implement IITrace are skipped. The flag is set on the shared
                // params just before Execute, so each trace reads its own value.
                if(iTrace != null)
                {
                    ((IVnaPostProcessingParam)ProcessingParams).IsLastTraceOfChannel = (int)iTrace.TraceNum == lastTraceIndex;
                    iTrace.TracePostProcessing.Execute();
                }
            }
        }

        public override void PerformProcessing(int start, int stop)
        {
            int lastTraceIndex = _traceCollection.NumberOfDisplayTrace - 1;
            ProcessTraces(_traceCollection.DisplayedTraceCollection.ProcessTraces, lastTraceIndex, start, stop);
        }

        private void ProcessTraces(IEnumerable<ITrace> traces, int lastTraceIndex, int startIndex, int stopIndex)
        {
            foreach (ITrace trace in traces)
            {
                IITrace iTrace;
                try
                {
                    iTrace = trace as IITrace;
                }
                catch (ArgumentOutOfRangeException e)
                {
                    return;
                }
                catch (IndexOutOfRangeException e)
                {
                    return;
                }

                if (iTrace != null)
                {
                    ((IVnaPostProcessingParam)ProcessingParams).IsLastTraceOfChannel = (int)iTrace.TraceNum == lastTraceIndex;
                    // Passes the range straight through, so the trace processes only the points
                    // from startIndex to stopIndex.
                    iTrace.TracePostProcessing.Execute(startIndex, stopIndex); 
                }
            }
        }
    }
}
