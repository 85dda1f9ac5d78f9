/*
 * Settings of one line medium: a read-only LineType, and settable LineLoss and
 * PropVelOrCutOffFreq, each with a change event carrying the new double. ActionNeededEvent comes
 * from INotifyAction.
 */
using System;
using ZENDARO.Common.Events;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.Vna.App.LineMediaSetup
{
    public interface ILineMedia : ZENDARO.VnaApp.Actions.INotifyAction
    {
        LineType LineType { get; }

        double LineLoss { get; set; }

        double PropVelOrCutOffFreq { get; set; }

        event EventHandler<OneParamEventArg<double>> LineLossChangedEvent;
        event EventHandler<OneParamEventArg<double>> PropVelOrCutOffFreqChangedEvent;
    }
}
