namespace ZENDARO.Core.Ham
{
    /// <summary>
    /// Encapsulates the different types of USB peripherals that are supported.
    /// </summary>
    public enum USBDeviceType
    {
        /// <summary>
        /// This is the default value, used for devices that are not recognized.
        /// </summary>
        Unknown,
        GPSReceiver,
        PowerSensor,
        FlashDrive,
        VnaDevice,
        // The smart battery's port, which the system ham also listens on.
        SmartBattery
    }
}
