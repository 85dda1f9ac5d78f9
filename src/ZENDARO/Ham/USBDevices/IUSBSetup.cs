/*
 * Contract for a USB device wrapper that loads the device, exposes handlers keyed by native
 * handle, and raises attach and detach events.
 */
using System;
using System.Collections.Generic;

namespace ZENDARO.Ham.USBDevices
{
    internal interface IUSBSetup : IDisposable, Core.Ham.IHamUSBDevice
    {
        Dictionary<IntPtr, Action> GetEventHandlers();
        void LoadDevice();
        event EventHandler DeviceAttachedEvent;
        event EventHandler DeviceDetachedEvent;
    }
}
