/*
 * Returns the attached power meter type on request and reports errors through an event that pairs
 * an error value with a display info type.
 */
using System;
using ZENDARO.Common.Events;
using MTEnum = ZENDARO.VnaApp.MTEnum;

namespace ZENDARO.SysServices.ExtDevices
{
    public interface IPowerMeter
    {
        event EventHandler<TwoParamEventArgs<MTEnum.PowerMeterError,
                         MTEnum.DisplayInfoType>> PowerMeterErrorEvent;

        MTEnum.PowerMeterTypeEnum GetPowerMeterType();
    }
}
