/*
 * An external sensor known by SensorID, with a connection query and events for connect and
 * disconnect.
 */
using System;

using ZENDARO.Core.Interfaces.SysServices.ExternalStorage;

namespace ZENDARO.Core.Interfaces.SysServices.ExternalSensor
{
    public interface IExternalSensor
    {
        event EventHandler SensorConnectedEvent;
        event EventHandler SensorDisconnectedEvent;

        String SensorID { get; }

        Boolean IsSensorConnected();
    }
}
