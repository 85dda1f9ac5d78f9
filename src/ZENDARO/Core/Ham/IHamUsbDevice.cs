/*
 * A USB device's connection state and ID, with a call that stops its background services.
 */
namespace ZENDARO.Core.Ham
{
    public interface IHamUSBDevice
    {
        bool IsConnected { get; }
        string ID { get; }

        void StopBackgroundServices();
    }
}
