using System;
using System.Collections.Generic;
using ZENDARO.Core.Ham;
using ZENDARO.Common;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Interfaces.Common.Events;
using PInvoke;


namespace ZENDARO.Ham.USBDevices
{

    /// <summary>
    /// USB Sensor Class
    /// Handles monitoring of USB devices and translations of USB events to a standard API across all USB devices
    /// Is a singleton and every call to ZENDARO.Core.Ham.HamDevices.VSWR will reference this class
    /// </summary>
    internal class USBSensor : IHamUSBDevice, IUSBSetup, IDisposable
    {
        #region Variables (9)

        private IntPtr hEventSensorAttached = IntPtr.Zero;
        private IntPtr hEventSensorDetached = IntPtr.Zero;

        private static USBSensor _instance;

        #endregion Variables

        #region Properties (3)

        public bool IsConnected { get; private set; }

        public String ID { get; internal set; }

        internal String ComPort { get; set; }

        public static IHamUSBDevice Instance
        {
            get
            {
                // Lazily created and not synchronized, so two threads on first access could each
                // construct an instance.
                return _instance ?? (_instance = new USBSensor());
            }
        }

        #endregion Properties

        #region EventHandlers (2)

        public event EventHandler DeviceAttachedEvent;
        public event EventHandler DeviceDetachedEvent;

        #endregion EventHandlers

        #region Methods (9)

        // Public Methods (3) 

        public void Dispose()
        {

        }

        /// <summary>
        /// This function long running "background" operations in the HIF in case there was an error loading the driver
        /// </summary>
        public void LoadDevice()
        {
            // Runs the same path as a real attach event, so a sensor plugged in before startup is
            // still found and reported.
            OnSensorAttached();
        }

        /// <summary>
        /// Interface method.  Gets the specific HamUSBDevice, Event Handlers.
        /// </summary>
        /// <returns></returns>
        public Dictionary<IntPtr, Action> GetEventHandlers()
        {
            // Named auto-reset events, initially unset, that are signalled by name on sensor
            // attach and detach. Each call creates fresh handles and overwrites the stored ones.
            hEventSensorAttached = cPInvoke.CreateEvent(IntPtr.Zero, false, false, "PSENSOR-ATTACHED");
            hEventSensorDetached = cPInvoke.CreateEvent(IntPtr.Zero, false, false, "PSENSOR-DETACHED");

            var eventHandlers = new Dictionary<IntPtr, Action>();
            eventHandlers.Add(hEventSensorAttached, OnSensorAttached);
            eventHandlers.Add(hEventSensorDetached, OnSensorDetached);

            return eventHandlers;
        }

        // Internal Methods (1) 

        internal void OnSensorAttached()
        {
            // With no subscriber nothing is probed and no state changes, so attaches that come
            // before subscription are not recorded.
            if (DeviceAttachedEvent != null)
            {
                // Check if there is a valid COM port
                // The COM port will be sufficient to confirm if the module is already attached
                if (!string.IsNullOrEmpty(ComPort))
                {
                    return;
                }

                try
                {
                    String modelNumber;
                    String comPort;
                    if (FindSensor(out modelNumber, out comPort))
                    {
                        IsConnected = true;
                        ID = modelNumber;
                        ComPort = comPort;

                        // The connect state is passed as an int, 1 here, and the ID carries the
                        // model number read from the registry.
                        var eventArgs = new UsbCdcConnectEventArgs(Convert.ToInt32(IsConnected), UsbCdcConnectEventArgs.DeviceTypeEnum.VSWR_SENSOR, ID);
                        DeviceAttachedEvent(this, eventArgs);
                    }
                    else
                    {
                        ID = string.Empty;
                        ComPort = string.Empty;
                    }
                }
                catch (Exception e)
                {
                    MessageCenter.Instance.LogDebugMessage("USBSensor::OnSensorAttached", e);
                }
            }
        }

        // Private Methods (2) 

        private void OnSensorDetached()
        {
            if (DeviceDetachedEvent != null)
            {
                try
                {
                    //When the usb event fires the registry can't be read right away, it can take some time for the registry to be flushed out,
                    //3, sometimes creates problem so it was increased to 5.
                    WaitOnSensorDetachRegistryFlush();

                    String modelNumber;
                    String comPort;
                    if (!FindSensor(out modelNumber, out comPort))
                    {
                        IsConnected = false;
                        ID = string.Empty;
                        ComPort = string.Empty;

                        var eventArgs = new UsbCdcConnectEventArgs(Convert.ToInt32(IsConnected), UsbCdcConnectEventArgs.DeviceTypeEnum.VSWR_SENSOR, ID);
                        DeviceDetachedEvent(this, eventArgs);
                    } // there might be cases where the USB port was switched
                    else if (!ComPort.Equals(comPort))
                    {
                        var eventArgs = new UsbCdcConnectEventArgs(0, UsbCdcConnectEventArgs.DeviceTypeEnum.VSWR_SENSOR, ID);
                        DeviceDetachedEvent(this, eventArgs);
                        // Clearing the port is required because OnSensorAttached returns early
                        // whenever ComPort is non-empty, and the re-attach would otherwise be
                        // ignored.
                        ComPort = string.Empty;  // clear it so OnSensorAttached won't skip processing
                        OnSensorAttached();
                    }
                }
                catch (Exception e)
                {
                    MessageCenter.Instance.LogDebugMessage("USBSensor::OnSensorDetached", e);
                }
            }
        }

        private bool FindSensor(out string modelNumber, out string comPort)
        {
            // A null result means no power sensor port is registered. Both outputs are then set to
            // empty so callers never see null.
            PortInfo? sensorPortInfo = RegistryHelper.GetComPortInfoFromRegistry(DeviceType.PowerSensor);
            if (!sensorPortInfo.HasValue)
            {
                modelNumber = string.Empty;
                comPort = string.Empty;
                return false;
            }
            
            modelNumber = sensorPortInfo.Value.DeviceID;
            comPort = sensorPortInfo.Value.PortName;
            return true;
        }

        private void WaitOnSensorDetachRegistryFlush()
        {
            const int sleepTime = 100;
            const int sleepAttempMax = 50;

            string modelNumber;
            string comPort;

            int sleepAttempts = 0;

            // Polls every 100 ms for at most 50 attempts, about 5 seconds. If the sensor still
            // shows after that, it returns anyway and the caller's own FindSensor decides.
            while (FindSensor(out modelNumber, out comPort))
            {
                System.Threading.Thread.Sleep(sleepTime);
                if (++sleepAttempts > sleepAttempMax)  // waited max time
                {
                    return;
                }
            }
        }

        public void StopBackgroundServices()
        {
            
        }
        #endregion Methods
    }
}
