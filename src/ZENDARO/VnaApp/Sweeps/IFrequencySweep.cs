/*
 * Frequency sweep over double values. It adds center and span to the start/stop sweep contract, a
 * combined start, stop and point-count update, and center/span and no-signal events.
 */
using ZENDARO.Common.Events;
using System;

namespace ZENDARO.VnaApp.Sweeps
{
    public interface IFrequencySweep : ISweep<double>, ISweep, ZENDARO.VnaApp.Actions.INotifyAction
    {
        double CenterFrequency { get; set; }
        double SpanFrequency { get; set; }
        void ValidateAndUpdateSweepRange(double start, double stop, int datapoints);

        event EventHandler<TwoParamEventArgs<double, double>> CenterSpanChanged;
        event EventHandler NoSignalDetectedEvent;
    }
}
