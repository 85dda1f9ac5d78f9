/*
 * Event data reporting a trace's graph type, sweep domain and response type together. All three
 * are set once by the constructor and cannot change afterwards, because their setters are private.
 */
using System;

namespace ZENDARO.VnaApp.Traces
{
    public class TraceTypeEventArgs : EventArgs
    {
        public TraceTypeEventArgs(VnaEnum.GraphTypeEnum graphType,
                                  VnaEnum.SweepDomainEnum sweepDomain, VnaEnum.ResponseEnum responseType)
        {
            GraphType = graphType;
            SweepDomain = sweepDomain;
            ResponseType = responseType;
        }

        public VnaEnum.GraphTypeEnum GraphType { get; private set; }
        public VnaEnum.SweepDomainEnum SweepDomain { get; private set; }
        public VnaEnum.ResponseEnum ResponseType { get; private set; }
    }
}
