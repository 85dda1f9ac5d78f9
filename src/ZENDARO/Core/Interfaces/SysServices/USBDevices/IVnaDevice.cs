/*
 * An attached VNA device's connection state and events, its model and option strings, and its
 * numeric serial number.
 */
using System;

namespace ZENDARO.Core.Interfaces.SysServices.USBDevices
{
    public interface IVnaDevice
    {
        event EventHandler DeviceConnectedEvent;
        event EventHandler DeviceDisconnectedEvent;

        Boolean IsConnected();

        String DeviceModel { get; }

        String DeviceOption { get; }

        UInt32 SerialNumber { get; }
    }
}
