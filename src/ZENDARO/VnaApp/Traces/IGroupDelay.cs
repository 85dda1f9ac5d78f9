/*
 * Holds a trace's group-delay aperture and on/off switch, and pairs each with an event whose
 * argument has the setting's type.
 */
using ZENDARO.Common.Events;
using System;

namespace ZENDARO.VnaApp.Traces
{
    /// <summary>
    /// Group-delay settings of a trace.
    /// </summary>
    public interface IGroupDelay : ZENDARO.VnaApp.Actions.INotifyAction
    {
        double Aperture { get; set; }
        Boolean GroupDelayOn { get; set; }

        event EventHandler<OneParamEventArg<double>> ApertureChangedEvent;
        event EventHandler<OneParamEventArg<Boolean>> GroupDelayIsOnEvent;
    }
}
