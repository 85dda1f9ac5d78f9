/*
 * Exposes a trace's data buffers, sync objects and graph type to graph type conversions through a
 * narrower interface. Every property reads through to the trace at the time of access, so callers
 * see the trace's current buffers rather than values captured at construction.
 */
using System.Collections.Generic;
using ZENDARO.Vna.App.Datas;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.GraphTypeConversions
{
    internal class GraphTypeConversionInput : IGraphTypeConversionInput
    {
        internal GraphTypeConversionInput(ITrace trace)
        {
            Trace = trace;
        }

        private ITrace Trace { get; set; }

        public object DataSyncObject
        {
            get { return Trace.DataSyncObject; }
        }

        public object MemoryBuffSyncObject
        {
            get { return Trace.MemoryBuffSyncObject; }
        }

        public IFinalData FinalData
        {
            get { return Trace.FinalData; }
        }

        public IMemoryBuffer MemoryBuffer
        {
            get { return Trace.MemoryBuffer; }
        }

        public GraphTypeEnum GraphType
        {
            get { return Trace.GraphType; }
        }

        public IList<FloatComplex> InOutData
        {
            get { return Trace.InOutData; }
        }

        /// <summary>
        /// Maps to the trace's MemoryRawBuf under a different name.
        /// </summary>
        public IList<FloatComplex> MemoryRawData
        {
            get { return Trace.MemoryRawBuf; }
        }
    }
}
