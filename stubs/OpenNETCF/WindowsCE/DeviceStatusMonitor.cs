// Stand-in for OpenNETCF.WindowsCE.DeviceStatusMonitor, DeviceClass and DeviceNotificationArgs
// (Smart Device Framework): Windows CE's device attach/detach notices. The desktop sends the
// program no such notices. The one device the stand-ins have is the fibre inspection probe (the
// camera stand-in of stubs/VipNative), taken as plugged in at start: a monitor asked to report
// the devices already attached reports it as monitoring starts. Nothing is ever detached.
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
        internal DeviceNotificationArgs(string deviceName, bool deviceAttached, DeviceClass deviceClass, Guid deviceInterfaceGuid)
        {
            DeviceName = deviceName;
            DeviceAttached = deviceAttached;
            DeviceClass = deviceClass;
            DeviceInterfaceGUID = deviceInterfaceGuid;
        }

        public string DeviceName { get; private set; }
        public bool DeviceAttached { get; private set; }
        public DeviceClass DeviceClass { get; private set; }
        public Guid DeviceInterfaceGUID { get; private set; }
    }

    public class DeviceStatusMonitor
    {
        // The probe's capture driver: a camera device interface (DEVCLASS_CAMERA_GUID), a class
        // that DeviceClass does not name.
        private static readonly DeviceNotificationArgs[] AttachedDevices =
        {
            new DeviceNotificationArgs("CAM1:", true, (DeviceClass)(-1), new Guid("CB998A05-122C-4166-846A-933E4D7E3C86"))
        };

        private readonly bool _notifyAttached;

        public DeviceStatusMonitor(DeviceClass deviceClass, bool notifyAttached)
        {
            _notifyAttached = notifyAttached;
        }

        public event DeviceNotificationEventHandler DeviceNotification;

        public void StartStatusMonitoring()
        {
            if (!_notifyAttached || DeviceNotification == null)
                return;
            foreach (var device in AttachedDevices)
                DeviceNotification(this, device);
        }

        public void StopStatusMonitoring()
        {
        }
    }
}
