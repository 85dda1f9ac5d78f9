/*
 * Provides an integer brightness property with an event carrying the new integer value.
 */
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.SysServices.LCDBrightness
{
    public interface ILCDBrightness
    {
        int Brightness { get; set; }

        event EventHandler<OneParamEventArg<int>> BrightnessChangedEvent;
    }
}
