/*
 * A single limit line: a list of segments, its test type, a continuity flag, the latest result and
 * a Clone method. Enabled is read-only here, but changes to it are signalled through
 * EnableChanged.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.LimitLines
{
    public interface ILimitLine
    {
        bool Enabled { get; }
        bool IsContinuous { get; set; }
        LimitTestType LimitType { get; }
        List<ILimitLineSegment> Segments { get; }
        ILimitLineResult Result { get; set; }
        ILimitLine Clone();
        
        event EventHandler<OneParamEventArg<bool>> EnableChanged;
        event EventHandler<OneParamEventArg<bool>> IsContinuousChanged;

    }
}
