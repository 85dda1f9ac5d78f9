/*
 * Averaging state: an on flag, a settable factor, a count with a reset, and events for factor
 * changes and count updates.
 */
using ZENDARO.Common.Events;
using System;

namespace ZENDARO.VnaApp.Sweeps
{
    public interface IAveraging
    {
        bool IsAveragingOn { get; }
        int AveragingFactor { get; set; }
        int AveragingCount { get; }
        void ResetAveragingCount();

        event EventHandler<OneParamEventArg<int>> AveragingFactorChangedEvent;
        event EventHandler<OneParamEventArg<int>> AveragingCountUpdatedEvent;
    }
}
