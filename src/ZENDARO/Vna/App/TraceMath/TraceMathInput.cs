/*
 * Adapts one trace to the shared trace-math input interface. Its sync object, in/out data, raw
 * memory data, memory buffer, display mode and response type are read from the wrapped trace on
 * every access.
 */
using System.Collections.Generic;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.Traces;

namespace ZENDARO.Vna.App.TraceMath
{
    internal class TraceMathInput : Shared.TraceMath.ITraceMathInput
    {
        private readonly ITrace Trace;

        public TraceMathInput(ITrace trace) { this.Trace = trace; }

        #region ITraceMathInput Members

        public object DataSyncObject => this.Trace.DataSyncObject;

        public IList<FloatComplex> InOutData => this.Trace.InOutData;

        public IList<FloatComplex> MemoryRawData => this.Trace.MemoryRawBuf;

        public Datas.IMemoryBuffer MemoryBuffer => this.Trace.MemoryBuffer;

        /// <summary>
        /// The cast throws InvalidCastException if the wrapped trace does not implement IITrace.
        /// </summary>
        public ITraceDisplayMode DisplayMode => ((IITrace)this.Trace).DisplayMode;

        public VnaApp.VnaEnum.ResponseEnum ResponseType => this.Trace.ResponseType;

       #endregion
    }
}
