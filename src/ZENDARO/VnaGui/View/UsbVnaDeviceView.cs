/*
 * Holds a USB VNA device's model, serial number and connection flag, and raises a change event
 * passing a model and serial number, with this view as sender.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;

namespace ZENDARO.VnaGui.View
{
    public class UsbVnaDeviceView : IIUsbVnaDeviceView
    {
        public string DeviceModel { get; set; }
        public string DeviceSerialNumber { get; set; }
        public bool IsConnected { get; set; }

        public event EventHandler<TwoParamEventArgs<string, string>> DeviceChangedEvent;

        /// <summary>
        /// The arguments go only to subscribers; the stored properties are not updated here.
        /// </summary>
        public void FireVnaDeviceChangedEvent(string model, string serialNo)
        {
            DeviceChangedEvent.Fire(this, model, serialNo);
        }
    }
}
