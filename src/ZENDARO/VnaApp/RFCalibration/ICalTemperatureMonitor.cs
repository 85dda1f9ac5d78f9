/*
 * SetCalOn takes a reference temperature and returns a bool; an event reports out-of-range
 * temperature.
 */
using System;

namespace ZENDARO.VnaApp.RFCalibration
{
    internal interface ICalTemperatureMonitor
    {
        bool SetCalOn(float refTemperature);        
        void SetCalOff();
        float GetTemperature();
        event EventHandler TemperatureOutOfRangeEvent;
    }
}
