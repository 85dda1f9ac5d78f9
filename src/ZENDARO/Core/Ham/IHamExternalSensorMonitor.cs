/*
 * Gives a sensor's model number, a connection query, and events for connect and disconnect.
 */
using System;

namespace ZENDARO.Core.Ham
{
    public interface IHamExternalSensorMonitor
    {
        event EventHandler SensorConnectedEvent;
        event EventHandler SensorDisconnectedEvent;

        String ModelNumber { get; }

        Boolean IsSensorConnected();
    }
}
