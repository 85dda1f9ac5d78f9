/*
 * Adds a full-scale event to the in-line sensor display view contract.
 */
using System;

namespace ZENDARO.PowerMeter.View
{
    public interface IPresenterInLineSensorDisplay : IInlineSensorDisplayView
    {
        event EventHandler FullScaleEvent;
    }
}
