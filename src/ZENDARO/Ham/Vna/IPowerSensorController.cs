/*
 * Receives a sensor through a set-only property, initializes and zeros it, and reports zero
 * completion through ZeroCompleteEvent.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Ham.PowerSensor;
using ZENDARO.VnaHam.ManagedDspTypes;

namespace ZENDARO.Ham.Vna
{
    public interface IPowerSensorController
    {
        IPowerSensorMeasurement PowerSensor{ set; }
        
        void InitSensor();
        
        event EventHandler<OneParamEventArg<bool>> ZeroCompleteEvent;

        bool ZeroSensor();
    }
}
