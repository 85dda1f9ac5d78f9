/*
 * Tracks which USB flash drive ports hold a drive and whether any drive is present. LoadDevice
 * scans drive roots through GetUSBFolders to seed the port list. After that, the named events from
 * GetEventHandlers drive OnFlashDriveAttached and OnFlashDriveDetached. Each adds or removes the
 * port number read from its event, recomputes IsConnected from the shared drivePortsUsed list and
 * notifies subscribers. Those handlers read event data from handles that stay zero until
 * GetEventHandlers has run.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZENDARO.Common;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Interfaces.Common.Events;
using ZENDARO.Core.Ham;
using PInvoke;


namespace ZENDARO.Ham.USBDevices
{  
    /// <summary>
    /// Tracks flash drives by port number, with \USB as port 1 and \USB2 as port 2.
    /// </summary>
    class USBStorage : IHamUSBDevice, IUSBSetup, IUSBFolderRetriever
    {
        #region Public Properties and Methods

        /// <summary>
        /// LoadDevice sets this from the folder count, while the handlers set it from the port
        /// count. A root such as \USB3 passes the folder filter but records no port, so this is
        /// true after LoadDevice and is reset by the next event.
        /// </summary>
        public bool IsConnected { get; private set; }
        public string ID { get { return String.Empty; } }
        /// <summary>
        /// Created on first access without a lock; the private constructor makes this the only way
        /// to get an instance.
        /// </summary>
        public static IHamUSBDevice Instance { get { return _instance ?? (_instance = new USBStorage()); } }

        public void Dispose()
        {
        }

        public void LoadDevice()
        {
            List<string> usbFolders = GetUSBFolders();

            // An empty folder list returns here with the port list unchanged; LoadDevice only adds
            // ports and never removes them.
            IsConnected = (usbFolders.Count > 0);

            if (!IsConnected) return;
            foreach (string usbFolder in usbFolders)
            {
                // Paths are compared exactly and are case-sensitive; other folders that contain
                // \USB count toward IsConnected but add no port number.
                if (usbFolder.Equals(@"\USB"))
                {
                    if (!drivePortsUsed.Contains(1))
                        drivePortsUsed.Add(1);
                }
                else if (usbFolder.Equals(@"\USB2"))
                {
                    if (!drivePortsUsed.Contains(2))
                        drivePortsUsed.Add(2);
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Holds distinct port numbers. For example, attach 1, attach 2, then detach 1 leaves [2],
        /// and IsConnected stays true.
        /// </summary>
        private readonly List<int> drivePortsUsed = new List<int>();

        private USBStorage()
        {     
        }

        private nint hEventFlashDriveAttached = 0;
        private nint hEventFlashDriveDetached = 0;

        private static IHamUSBDevice _instance = null;

        #endregion

        #region Implementing IHamUSBDevice

        private EventHandler deviceAttachedEvent;
        private EventHandler deviceDetachedEvent;

        public event EventHandler DeviceAttachedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { deviceAttachedEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { deviceAttachedEvent -= value; }
        }

        public event EventHandler DeviceDetachedEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { deviceDetachedEvent += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { deviceDetachedEvent -= value; }
        }

        public Dictionary<nint, Action> GetEventHandlers()
        {
            // Both are named auto-reset events created unsignalled; the returned map lets the
            // caller dispatch each handle to its handler.
            hEventFlashDriveAttached = cPInvoke.CreateEvent(System.IntPtr.Zero, false, false, "USB_Flash_Drive_Attached");
            hEventFlashDriveDetached = cPInvoke.CreateEvent(System.IntPtr.Zero, false, false, "USB_Flash_Drive_Detached");

            var res = new Dictionary<nint, Action>();
            res.Add(hEventFlashDriveAttached, OnFlashDriveAttached);
            res.Add(hEventFlashDriveDetached, OnFlashDriveDetached);
            return res;
        }

        #endregion

        #region Public Methods

        public List<string> GetUSBFolders()
        {
            var usbFolders = new List<string>();

            // The placeholder array of two entries is used only when GetDrives throws; unfilled
            // entries stay null and are skipped.
            OpenNETCF.IO.DriveInfo[] t_driveList = new OpenNETCF.IO.DriveInfo[2];
            try
            {
                // On success the full drive list replaces the placeholder array, and the loop
                // below filters it down to USB roots.
                t_driveList = OpenNETCF.IO.DriveInfo.GetDrives();
            }
            catch (Exception)
            {
                int count = 0;
                if (System.IO.Directory.Exists(@"\USB"))
                {
                    // The post-increment puts \USB2 at index 1 when \USB exists and at index 0
                    // when it does not.
                    t_driveList[count++] = new OpenNETCF.IO.DriveInfo(@"\USB");
                }

                if (System.IO.Directory.Exists(@"\USB2"))
                {
                    t_driveList[count] = new OpenNETCF.IO.DriveInfo(@"\USB2");
                }
            }

            foreach (var drive in t_driveList)
            {
                // Substring match, so both \USB and \USB2 pass the filter.
                if (drive == null || drive.RootDirectory == null || !drive.RootDirectory.FullName.Replace('/', '\\').Contains(@"\USB"))
                    continue;

                // Slashes are normalized so a root reported with '/' still matches the exact
                // comparisons in LoadDevice.
                usbFolders.Add(drive.RootDirectory.FullName.Replace('/', '\\'));
            }

            return usbFolders;
        }

        #endregion

        #region From MsgService - may or may not be correct

        private void OnFlashDriveAttached()
        {
            MessageCenter.Instance.ShowMessage("USB Flash Drive ", "Attached", MessageTypeEnum.Warning);

            // The event data carries the port number; duplicates are ignored so each port is
            // counted once.
            int portNumber = cPInvoke.GetEventData(hEventFlashDriveAttached);
            if (!drivePortsUsed.Contains(portNumber))
                drivePortsUsed.Add(portNumber);

            IsConnected = drivePortsUsed.Count > 0;

            if (deviceAttachedEvent != null)
            {
                // Convert.ToInt32 turns the connection state into 1 or 0 for the event data.
                var data = new UsbCdcConnectEventArgs(Convert.ToInt32(IsConnected),
                                                      UsbCdcConnectEventArgs.DeviceTypeEnum.Flash,
                                                      string.Empty);
                deviceAttachedEvent(this, data);
            }
        }

        private void OnFlashDriveDetached()
        {
            MessageCenter.Instance.ShowMessage("USB Flash Drive ", "Detached", MessageTypeEnum.Warning);

            int portNumber = cPInvoke.GetEventData(hEventFlashDriveDetached);
            // Removing a port that was never recorded has no effect.
            if (drivePortsUsed.Contains(portNumber))
                drivePortsUsed.Remove(portNumber);

            // Once the last recorded port is removed, the count is zero and subscribers receive 0.
            IsConnected = drivePortsUsed.Count > 0;

            if (deviceDetachedEvent != null)
            {
                var data = new UsbCdcConnectEventArgs(Convert.ToInt32(IsConnected),
                                                      UsbCdcConnectEventArgs.DeviceTypeEnum.Flash,
                                                      string.Empty);
                deviceDetachedEvent(this, data);
            }
        }

        #endregion

        /// <summary>
        /// Has nothing to stop, because this class starts no background work.
        /// </summary>
        public void StopBackgroundServices()
        {
        }
    }
}
