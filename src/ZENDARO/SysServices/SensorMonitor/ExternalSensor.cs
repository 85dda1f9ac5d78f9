/*
 * Tracks a USB power sensor. It reads connection state and ID from the device object obtained at
 * construction, and turns power-sensor connect and disconnect messages from the raw message queue
 * into SensorConnectedEvent and SensorDisconnectedEvent.
 */
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Core.Interfaces.SysServices.ExternalSensor;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Ham;
using System;

namespace ZENDARO.SysServices.SensorMonitor
{
    internal class ExternalSensor : IExternalSensor
    {
        // -- members ------------------------------------
        private readonly IHamUSBDevice _sensor;

        public ExternalSensor(IRawMessageQueue messageQueue, IHamSystem hamSystem)
        {
            // Looked up once. If the hardware system returns null, IsSensorConnected reports false
            // and SensorID is empty for this object's whole life.
            _sensor = hamSystem.GetUSBDevice(USBDeviceType.PowerSensor);
            messageQueue.OnMessageEvent += RawMessageQueueOnMessageEvent;
        }

        // -- methods ------------------------------------
        #region IExternalSensor Members

        public bool IsSensorConnected()
        {
            return _sensor != null && _sensor.IsConnected;
        }

        public string SensorID
        {
            get
            {
                if (_sensor != null)
                    return _sensor.ID;

                return string.Empty;
            }
        }

        public event EventHandler SensorConnectedEvent;
        public event EventHandler SensorDisconnectedEvent;
        #endregion

        void RawMessageQueueOnMessageEvent(object sender, EventArgs e)
        {
            var message = e as UsbCdcConnectEventArgs;
            if (message == null)
            {
                return;
            }

            // The queue also carries USB messages for other device types; only power sensor
            // messages go on to raise an event.
            if (message.DeviceType != UsbCdcConnectEventArgs.DeviceTypeEnum.PowerSensorDevice)
            {
                return;
            }

            if (message.Connected)
            {
                SensorConnectedEvent.Fire(this);
            }
            else
            {
                SensorDisconnectedEvent.Fire(this);
            }
        }
    }
}
