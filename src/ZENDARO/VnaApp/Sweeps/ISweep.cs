/*
 * Untyped sweep base: point count with a change event, sweep type, configuration, factory and
 * FlexCal list sizes, and next point-count values up or down by an acceleration amount.
 */
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.VnaApp.Sweeps
{
    public interface ISweep
    {
        int FactoryListNumPoints { get; }
        int FlexCalListNumPoints { get; }
        int NumPoints { get; set; }
        VnaEnum.SweepTypeEnum SweepType { get; set; }
        ISweepConfiguration SweepConfig {get;}

        int GetNextDataPointValueUp(int acceleration);
        int GetNextDataPointValueDown(int acceleration);

        event EventHandler<OneParamEventArg<int>> NumPointsChangeEvent;
    }
}
