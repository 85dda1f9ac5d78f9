// Stand-in for OpenNETCF.WindowsCE.DeviceStatusMonitor, DeviceClass and DeviceNotificationArgs
// (Smart Device Framework): Windows CE's device attach/detach notices. The desktop sends the
// program no such notices, so a monitor never raises DeviceNotification.
using System;

namespace OpenNETCF.WindowsCE
{
    public enum DeviceClass
    {
        NdisWan,
        PDD
    }

    public delegate void DeviceNotificationEventHandler(object sender, DeviceNotificationArgs e);

    public class DeviceNotificationArgs : EventArgs
    {
        public string DeviceName { get; private set; }
        public bool DeviceAttached { get; private set; }
        public DeviceClass DeviceClass { get; private set; }
        public Guid DeviceInterfaceGUID { get; private set; }
    }

    public class DeviceStatusMonitor
    {
        public DeviceStatusMonitor(DeviceClass deviceClass, bool notifyAttached)
        {
        }

        public event DeviceNotificationEventHandler DeviceNotification;

        public void StartStatusMonitoring()
        {
        }

        public void StopStatusMonitoring()
        {
        }
    }
}
