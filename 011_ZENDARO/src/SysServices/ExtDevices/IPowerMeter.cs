using System;
using ZENDARO.Common.Events;
using SSEnum = ZENDARO.SysServices.SysServicesEnumerations;

namespace ZENDARO.SysServices.ExtDevices
{
    /// <summary>
    /// External power meter: reports its type and raises errors with a display category.
    /// </summary>
    public interface IPowerMeter
    {
        event EventHandler<TwoParamEventArgs<SSEnum.PowerMeterError,
                         SSEnum.DisplayInfoType>> PowerMeterErrorEvent;

        SSEnum.PowerMeterTypeEnum GetPowerMeterType();
    }
}
