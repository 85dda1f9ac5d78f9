/*
 * A start and stop range with a read-only SweepList, an UpdateSweepList call taking a point count,
 * an UpdateStopMax call returning bool, and change events. MessageIsOn comes from
 * IValidationMessage.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;

namespace ZENDARO.Vna.App.TimeDomains
{
    public interface IRangeSetup : IValidationMessage
    {
        double Start { get; set; }
        double Stop { get; set; }
        List<double> SweepList { get; }
        bool AllowNegativeValue { get; set; }
        void UpdateSweepList(int numOfPts);
        bool UpdateStopMax(double max);

        event EventHandler<OneParamEventArg<double>> StartChangedEvent;
        event EventHandler<OneParamEventArg<double>> StopChangedEvent;
        event EventHandler SweepListChangedEvent;
    }
}
