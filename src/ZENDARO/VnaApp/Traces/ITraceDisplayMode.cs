/*
 * Declares the sweep that a trace is shown over: start, stop, the active point list and the
 * domain. Only the domain event carries data, the new domain. The list events pass plain
 * EventArgs, so listeners must read the properties again.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Traces
{
    public interface ITraceDisplayMode
    {
        double SweepStart { get; }
        double SweepStop { get; }
        List<double> ActiveSweepList { get; }
        SweepDomainEnum SweepDomain { get; }

        event EventHandler<OneParamEventArg<SweepDomainEnum>> SweepDomainChangedEvent;
        event EventHandler ActiveSweepListChangedEvent;
        event EventHandler ActiveFreqListChangedEvent;
        event EventHandler ActiveDistanceListChangedEvent;
        event EventHandler ActiveTimeListChangeEvent;
    }
}
