/*
 * A limit line segment between read-only Start and Stop points, with a settable Enabled flag
 * announced through EnableChanged.
 */
using System;
using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.LimitLines
{
    public interface ILimitLineSegment
    {
        bool Enabled { get; set; }
        ILimitLinePoint Start { get; }
        ILimitLinePoint Stop { get; }

        event EventHandler<OneParamEventArg<bool>> EnableChanged;
        ILimitLineSegment Clone();
    }
}
