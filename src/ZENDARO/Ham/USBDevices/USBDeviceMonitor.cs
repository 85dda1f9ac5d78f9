/*
 * Runs a background thread that waits on the event handles of the GPS receiver, power sensor and
 * flash drive singletons and calls the matching handler when one is signaled. The constructor
 * first registers the three devices. It then gathers every device's handles into two parallel
 * arrays, resetting each event, and appends one extra event that exists only to end the thread.
 * The devices are loaded only after the thread has started, so events raised during loading are
 * already being waited on. The finalizer signals the stop event and disposes each device.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using PInvoke;
using ZENDARO.Core.Ham;

namespace ZENDARO.Ham.USBDevices
{
    internal class USBDeviceMonitor
    {
        private readonly IntPtr[] hUSBEvents;
        private readonly Action[] handlers;
        private readonly Thread thr;
        private readonly int numEvents;
        private bool continueListening;
        private readonly Dictionary<USBDeviceType, IHamUSBDevice> devices = new Dictionary<USBDeviceType, IHamUSBDevice>();

        public USBDeviceMonitor()
        {
            InitUSBDeviceObjects();

            Dictionary<IntPtr, Action> dict = GetAllNamedEventHandlers();
            this.numEvents = dict.Count;
            // One slot longer than handlers, because the last handle is the stop event: its index
            // equals numEvents and it has no handler.
            hUSBEvents = new IntPtr[this.numEvents + 1];
            handlers = new Action[this.numEvents];

            int i = 0;
            foreach (var pair in dict)
            {
                hUSBEvents[i] = pair.Key;
                handlers[i] = pair.Value;
                cPInvoke.ResetCoreEvent(pair.Key);
                ++i;
            }
            // At this point i equals numEvents, so the stop event lands in the final slot.
            hUSBEvents[i] = cPInvoke.CreateEvent(IntPtr.Zero, false, false, null);

            continueListening = true;
            thr = new Thread(ListenForUSBDevices);
            thr.IsBackground = true;
            thr.Name = "USBDeviceMonitorThread";
            thr.Start();

            LoadDevices();
        }

        private void ListenForUSBDevices()
        {
            while ( continueListening )
            {
                // Waits without a timeout for any single handle. The returned index selects the
                // handler at the same position, because both arrays were filled in the same loop
                // order.
                int signaledIndex = (int)cPInvoke.WaitForMultipleObjects( (uint)hUSBEvents.Length, hUSBEvents, false, uint.MaxValue );
                // Index numEvents is the stop event, which the finalizer signals.
                if ( signaledIndex == numEvents ) break;
                handlers[signaledIndex].Invoke();
            }
        }

        ~USBDeviceMonitor()
        {
            cPInvoke.SetCoreEvent( hUSBEvents[hUSBEvents.Length - 1] );
            Thread.Sleep( 0 );

            foreach ( var pair in devices )
            {
                ((IUSBSetup) pair.Value).Dispose();
            }
        }

        // private helper methods
        private void InitUSBDeviceObjects()
        {
            devices.Add( USBDeviceType.GPSReceiver, GPSReceiver.Instance );
            devices.Add( USBDeviceType.PowerSensor, USBSensor.Instance );
            devices.Add( USBDeviceType.FlashDrive, USBStorage.Instance );
        }

        private void LoadDevices()
        {
            foreach ( var pair in devices )
            {
                ((IUSBSetup) pair.Value).LoadDevice();
            }
        }

        private Dictionary<IntPtr, Action> GetAllNamedEventHandlers()
        {
            var result = new Dictionary<IntPtr, Action>();
            foreach ( var pair in devices )
            {
                var dict = ((IUSBSetup) pair.Value).GetEventHandlers();
                // Handles must differ across devices, because Dictionary.Add throws on a duplicate
                // key, and that would abort the constructor.
                foreach ( var pair2 in dict ) result.Add( pair2.Key, pair2.Value );
            }
            return result;
        }

        // public helper methods
        public IUSBSetup GetUSBDevice( USBDeviceType deviceType )
        {
            if ( !devices.ContainsKey(deviceType)) return null;
            else return (IUSBSetup) devices[deviceType];
        }

        public void StopBackgroundServices()
        {
            // Only the flash drive has its background services stopped here.
            devices[USBDeviceType.FlashDrive].StopBackgroundServices();
        }
    }
}
