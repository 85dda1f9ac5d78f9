/*
 * Combines the power meter, application, calibration and cloneable contracts, adding sensor info,
 * an internal-sensor no-signal flag with its setter, and two scaling events.
 */
using System;
using ZENDARO.Core.View;

namespace ZENDARO.PowerMeter.View
{
    public interface IPresenterPowerMeter : IPowerMeterView, IApplicationView, ICloneable, IPowerMeterCal
    {
        ISensorInfoView SensorInfo { get; set; }

        bool InternalSensorNoSignal { get; }

        void SetInternalSensorNoSignal(bool hasSignal);

        event EventHandler AutoScalingHandler;
        event EventHandler FullScaleHandler;
    }
}
