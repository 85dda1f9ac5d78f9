/*
 * Typed sweep with start, stop, the list of sweep values with their indexes, and single-point
 * options. Range, start and stop changes each raise an event typed by T.
 */
using ZENDARO.Common.Events;
using System;
using System.Collections.Generic;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.VnaApp.Sweeps
{
    public interface ISweep<T> : ISweep
    {
        bool IsSingleFrequencySweep { get; }
        bool AllowSinglePointSweep { get; set; }
        T Start { get; set; }
        T Stop { get; set; }

        List<int> SweepIndexList { get; }
        List<T> SweepList { get; }

        void InitializeFreqListAndIndexes();
        event EventHandler<ZENDARO.VnaApp.Events.SweepRangeEventArgs<T>> SweepRangeChangeEvent;
        event EventHandler<OneParamEventArg<T>> StartChangedEvent;
        event EventHandler<OneParamEventArg<T>> StopChangedEvent;
    }
}
