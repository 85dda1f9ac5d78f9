/*
 * Adds to the in-line sensor view a method and two events for presenter-side use.
 */
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.PowerMeter.View
{
    public interface IPresenterInLineSensor : IInLineSensorView
    {
        void FireDataReadyEvent();

        event EventHandler UpdateReadingsEvent;
        event EventHandler<OneParamEventArg<bool> > SetDataCollectionModeEvent;
    }
}
