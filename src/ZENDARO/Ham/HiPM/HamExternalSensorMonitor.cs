using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using ZENDARO.Common;
using ZENDARO.Core.Ham;
using ZENDARO.Common.Extensions;
using PInvoke;

namespace ZENDARO.Ham.HiPM
{
    /// <summary>
    /// Manages the process  for detecting when a power sensor is inserted and removed.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1049:TypesThatOwnNativeResourcesShouldBeDisposable", Justification = "This class has a finalizer so that the events can be terminated.")]
    public class HamExternalSensorMonitor : IHamExternalSensorMonitor
    {
        /// <summary>
        /// Static, so a second monitor instance replaces the handles created by the first.
        /// </summary>
        private static IntPtr _sensorAttachedEvent = IntPtr.Zero;
        private static IntPtr _sensorDetachedEvent = IntPtr.Zero;
        private static IntPtr _terminateEvent = IntPtr.Zero;
        private const string SensorAttachEventName = "PSENSOR-ATTACHED";
        private const string SensorDetachEventName = "PSENSOR-DETACHED";

        private readonly IntPtr[] _eventHandles = new IntPtr[NumEvents];
        /// <summary>
        /// Must match the number of slots filled in the constructor: attached, detached and
        /// terminate.
        /// </summary>
        private const int NumEvents = 3;
        private readonly Thread _powerSensorThread;

        /// <summary>
        /// Constructor - starts the thread monitoring the Power sensor events
        /// </summary>
        public HamExternalSensorMonitor()
        {
            // Auto-reset, initially unsignalled named events; the names must match those signalled
            // on sensor attach and detach.
            _sensorAttachedEvent = cPInvoke.CreateEvent(IntPtr.Zero, false, false, SensorAttachEventName);
            _sensorDetachedEvent = cPInvoke.CreateEvent(IntPtr.Zero, false, false, SensorDetachEventName);
            // Unnamed and used only internally, set by the finalizer to wake the listener thread.
            _terminateEvent = cPInvoke.CreateEvent(IntPtr.Zero, false, false, null);

            //Array of events that are used to determine which sensor
            _eventHandles[0] = _sensorAttachedEvent;
            _eventHandles[1] = _sensorDetachedEvent;
            _eventHandles[2] = _terminateEvent;

            var ts = new ThreadStart(ListenForUSBSensors);
            // A background thread, so it never keeps the process alive.
            _powerSensorThread = new Thread(ts) { IsBackground = true, Name = "MonitorForSensors" };
            _powerSensorThread.Start();
        }

        ~HamExternalSensorMonitor()
        {
            // Signals the terminate slot, but the listener's switch has no case for it and keeps
            // waiting.
            if (_eventHandles[2] != IntPtr.Zero)
            {
                cPInvoke.SetCoreEvent(_eventHandles[2]);
                Thread.Sleep(0);
            }
            USBComm.Disconnect();
        }

        /// <summary>
        /// The USB helper library has an event registration process that we aren't going to use because it requires message pumping
        /// Rather we will use named event in Kernel.
        /// </summary>
        private void ListenForUSBSensors()
        {
            while (true)
            {
                // Waits with no timeout; the return value is the index of the signalled event in
                // _eventHandles.
                var retValue = cPInvoke.WaitForMultipleObjects(NumEvents, _eventHandles, false, uint.MaxValue);
                switch (retValue)
                {
                    case 0:
                        // An attach that arrives while a port is already known is ignored.
                        if (!String.IsNullOrEmpty(ComPort)) //don't bother updating if we still have a sensor plugged in.
                        {
                            continue;
                        }
                        LookupRegistryForSensor();
                        break;
                    case 1: //Sensor Detached
                        // After a detach, the registry is read again to see whether any sensor
                        // remains.
                        PortInfo? info = RegistryHelper.GetComPortInfoFromRegistry(DeviceType.PowerSensor);
                        if (info == null)
                        {
                            DeviceID = String.Empty;
                            ComPort = String.Empty;
                            ModelNumber = String.Empty;
                            SensorDisconnectedEvent.Fire(this);
                            continue; //Nothing more to do there are no sensors
                        }
                        //If this message has been called once for a attach,
                        //but there is actually another device that has not initialized Serial Comm
                        //it may fire incorrectly.
                        if (ComPort != info.Value.PortName) //Another device still active keep that one
                        {
                            //Fire the current sensor event but then do the new device
                            SensorDisconnectedEvent.Fire(this);
                            FireSensorConnected(info);
                        }
                        //This event was fired twice for this device, nothing more to do.
                        break;
                }
            }
        }

        /// <summary>
        /// After a sensor has been detach event to finish the attach process
        /// </summary>
        public void LookupRegistryForSensor()
        {
            // A null registry result leaves the current port and device unchanged and fires no
            // event.
            PortInfo? info = RegistryHelper.GetComPortInfoFromRegistry(DeviceType.PowerSensor);
            FireSensorConnected(info);  
        }

        private void FireSensorConnected(PortInfo? info)
        {
            if (info == null)
            {
                return;
            }
            // Set before the event fires so handlers can read the new port and device.
            DeviceID = info.Value.DeviceID;
            ComPort = info.Value.PortName;
            SensorConnectedEvent.Fire(this);  //Fires the HamSensorManager Sensor Attach event ultimately 
        }

        internal string DeviceID { get; private set; }

        /// <summary>
        /// Gets the com port that the device is currently located on.
        /// </summary>
        internal string ComPort { get; private set; }

        /// <summary>
        /// Model Number of the currently attached power sensor or the current init power sensor type
        /// </summary>
        public string ModelNumber { get; internal set; }

        /// <summary>
        /// Sensor Connected Event, is fired when this object detects the powersensor has been plugged in.
        /// </summary>
        public event EventHandler SensorConnectedEvent;

        /// <summary>
        /// Sensor Disconnected Event, is fired when the powersensor has been removed.
        /// NOTE: That this is only called once, even if during the process of removing the power sensor it is restarted
        /// </summary>
        public event EventHandler SensorDisconnectedEvent;

        public bool IsSensorConnected()
        {
            // On the first check, or after a detach, the registry is read so a sensor that is
            // already plugged in is found without an event.
            if (String.IsNullOrEmpty(ComPort))
            {
                LookupRegistryForSensor();
            }
            return !String.IsNullOrEmpty(ComPort);
        }
    }
}
