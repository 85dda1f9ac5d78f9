/*
 * Bundles an IFinalData and an IScaling for ITraceContext as settable properties; both stay null
 * until set.
 */
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;

namespace ZENDARO.CommonGui.SharedComponents
{
    public class TraceContext : ITraceContext
    { 
        public TraceContext() { }
        public IFinalData ViewFinalData { get; set; }
        public IScaling Scaling { get; set; }
    }
}
