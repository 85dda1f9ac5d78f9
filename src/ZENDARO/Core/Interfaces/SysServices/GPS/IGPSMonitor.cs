/*
 * Watches a GPS receiver at a polling rate in milliseconds, which can be changed or read against
 * its default. It keeps the last and current readings, can read or reset the info on demand, and
 * raises events for connection, signal and each update or reset of the info.
 */
using System;

using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Common.Events;

namespace ZENDARO.Core.Interfaces.SysServices.GPS
{
    public interface IGPSMonitor
    {
        event EventHandler GPSConnectedEvent;
        event EventHandler GPSDisconnectedEvent;
        event EventHandler SignalDetectedEvent;
        event EventHandler SignalLostEvent;

        event EventHandler<OneParamEventArg<IGPSInfo>> GPSInfoUpdatedEvent;
        event EventHandler<OneParamEventArg<IGPSInfo>> GPSInfoResettedEvent;

        Int32 PollingRateInMs { get; set; }

        Int32 DefaultPollingRateInMs { get; }

        IGPSInfo LastInfo { get; }

        IGPSInfo CurrentInfo { get; }

        IGPSInfo ReadGPSInfo();

        void ResetGPSInfo();
    }
}
