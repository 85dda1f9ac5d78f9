/*
 * Tracks connection of the Vna USB device by listening on a raw message queue for
 * UsbCdcConnectEventArgs of the VnaDevice type. On connect it copies the model number, external
 * serial number and installed options from the system configuration into SystemLog, then raises
 * DeviceConnectedEvent. On disconnect it zeroes the serial number and raises
 * DeviceDisconnectedEvent. The device properties read back through SystemLog, while IsConnected
 * asks the USB device object directly.
 */
using System;
using System.Runtime.CompilerServices;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Ham;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Core.Interfaces.SysServices.USBDevices;
using ZENDARO.Core.MessageQueues;
using ZENDARO.SysServices.SystemLogs;
using ZENDARO.Ham;
using ZENDARO.VnaHam.ManagedDspTypes;
using DspConst = ZENDARO.VnaHam.ManagedDspTypes.DspConst;

namespace ZENDARO.SysServices.USBDevices
{
    internal class VnaDevice : IVnaDevice
    {
        // from IUSBDevice
        private readonly IHamUSBDevice _device;
        /// <summary>
        /// Queried for the system configuration on each connect message.
        /// </summary>
        private readonly ISonicHamSystem _ham;

        // from IVnaDevice
        private event EventHandler deviceConnectedEvent;
        private event EventHandler deviceDisconnectedEvent;

        /// <summary>
        /// A null hamSystem or messageQueue throws NullReferenceException here.
        /// </summary>
        public VnaDevice(IRawMessageQueue messageQueue, ISonicHamSystem hamSystem)
        {
            // May be null, in which case IsConnected reports false.
            _device = hamSystem.GetUSBDevice(Core.Ham.USBDeviceType.VnaDevice);
            _ham = hamSystem;

            // register message queue event to be notified when the USB device driver
            // loads and unloads
            messageQueue.OnMessageEvent += RawMessageQueueOnMessageEvent;
        }

        // from IVnaDevice
        public ISystemLog SystemLog { get; internal set; }

        /// <summary>
        /// Ignores any message that is not a UsbCdcConnectEventArgs for the Vna device type.
        /// </summary>
        private void RawMessageQueueOnMessageEvent(object sender, EventArgs e)
        {
            UsbCdcConnectEventArgs usbDeviceEvent = e as UsbCdcConnectEventArgs;

            if ( null == usbDeviceEvent )
            {
                return;
            }

            if ( usbDeviceEvent.DeviceType != UsbCdcConnectEventArgs.DeviceTypeEnum.VnaDevice )
            {
                return;
            }

            if ( usbDeviceEvent.Connected )
            {
                // Without SystemLog the configuration is not read, but the connected event still
                // fires.
                if ( null != SystemLog )
                {
                    DspConst.SystemConfigFields SystemConfiguration = _ham.GetSystemConfiguration();
                    SystemLog.ModelNumberProperty = SystemConfiguration.ModelNumber;
                    SystemLog.ExternalSerialNumberProperty = SystemConfiguration.ExternalSerialNumber;
                    SystemLog.SystemOptions = SystemConfiguration.OptionsInstalled;
                }
                // Fired after SystemLog is updated, so handlers can already read DeviceModel and
                // SerialNumber.
                deviceConnectedEvent.Fire(this);
            }
            else
            {
                if ( null != SystemLog )
                {
                    // Only the serial number is cleared; model and options keep their last values.
                    SystemLog.ExternalSerialNumberProperty = 0;
                }
                deviceDisconnectedEvent.Fire(this);
            }
        }

        // IUSBDevice properties

        public string DeviceModel
        {
            get
            {
                // DeviceModel, DeviceOption and SerialNumber need SystemLog to be assigned, or
                // they throw NullReferenceException.
                return SystemLog.ModelNumberProperty;
            }
        }

        public string DeviceOption
        {
            get
            {
                return SystemLog.OptionsInstalledProperty;
            }
        }

        public uint SerialNumber
        {
            get
            {
                return SystemLog.ExternalSerialNumberProperty;
            }
        }

        // IUSBDevice methods

        public bool IsConnected()
        {
            // Live state from the USB device, independent of the last connect message.
            return ( null != _device ) && _device.IsConnected;
        }

        // IVnaDevice methods

        public event EventHandler DeviceConnectedEvent
        {
            // Synchronized locks on this instance, so concurrent add and remove calls do not lose
            // handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                deviceConnectedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                deviceConnectedEvent -= value;
            }
        }

        public event EventHandler DeviceDisconnectedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                deviceDisconnectedEvent += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                deviceDisconnectedEvent -= value;
            }
        }
    }
}
