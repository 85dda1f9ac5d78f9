/*
 * Traces currently shown, split into forward, reverse, process and simulate lists. It carries
 * sweep direction, measurement mode, scalar and time-domain flags, a lock object, and SetTraces to
 * replace the list.
 */
using System.Collections.Generic;

namespace ZENDARO.VnaApp.Traces
{
    public interface IDisplayTraceCollection
    {
        List<ITrace> Traces { get; }
        VnaEnum.SweepDirEnum DisplaySweepDir { get; }
        VnaEnum.MeasurementMode MeasurementMode { get; }
        bool AnyScalarTrace { get; }
        bool AnyTimeDomainTrace { get; }
        List<ITrace> FwdTraces { get; }
        List<ITrace> RevTraces { get; }
        List<ITrace> ProcessTraces { get; set; }
        List<ITrace> SimulateTraces { get; set; }
        VnaEnum.SweepDirEnum SweepDir { get; set; }
        object SyncLock { get; }
  
        void SetTraces(List<ITrace> traces);
    }
}
