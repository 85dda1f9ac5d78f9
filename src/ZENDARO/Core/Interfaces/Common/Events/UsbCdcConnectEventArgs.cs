using System;

namespace ZENDARO.Core.Interfaces.Common.Events
{
    /// <summary>
    /// Arguments for USB CDC Connection event
    /// </summary>
    public class UsbCdcConnectEventArgs : EventArgs
    {
        /// <summary>
        /// Specifies the Type of USB-CDC Device Connected
        /// </summary>
        public enum DeviceTypeEnum
        {
            /// <summary>
            /// Unknown CDC Device has been connected
            /// </summary>
            Unknown = 0,

            /// <summary>
            /// GPS USB CDC Connection
            /// </summary>
            GpsDevice,

            /// <summary>
            /// PowerSensor USB CDC Connection
            /// </summary>
            PowerSensorDevice,

            /// <summary>
            /// Flash drive USB CDC Connection
            /// </summary>
            FlashDrive,

            /// <summary>
            /// VNA USB CDC Connection
            /// </summary>
            VnaDevice,

            // The names the USB device hams use.
            GPS = GpsDevice,
            VSWR_SENSOR = PowerSensorDevice,
            Flash = FlashDrive
        }

        /// <summary>
        /// Constructor for default Unknown Device type
        /// </summary>
        /// <param name="connected">1 = Connected</param>
        public UsbCdcConnectEventArgs(int connected)
        {
            // Convert.ToBoolean treats any non-zero value as connected, not only 1, so -1 or 2
            // also count as connected.
            Connected = Convert.ToBoolean(connected);
            DeviceType = DeviceTypeEnum.Unknown;
            // Empty rather than null, so readers of DeviceID need no null check for unknown
            // devices.
            DeviceID = "";
        }

        /// <summary>
        /// Constructor for all device types
        /// </summary>
        /// <param name="connected">1 = Connected</param>
        /// <param name="type">Connected Device Type</param>
        /// <param name="deviceID">Connected Device ID</param>
        public UsbCdcConnectEventArgs(int connected, DeviceTypeEnum type, string deviceID)
        {
            Connected = Convert.ToBoolean(connected);
            DeviceType = type;
            // deviceID is stored as given and may be null.
            DeviceID = deviceID;
        }

        public bool Connected { get; private set; }

        public DeviceTypeEnum DeviceType { get; private set; }

        public string DeviceID { get; private set; }
    }
}
