/*
 * System-level hardware control. It finds USB devices by type, gives the self test, triggers OS
 * shutdown, standby, restart and application exit, erases the user partition, handles the power
 * button and stops background services.
 */
using System;
using ZENDARO.Core.Ham;

namespace ZENDARO.Core.Ham
{
    public interface IHamSystem
    {
        IHamUSBDevice GetUSBDevice(USBDeviceType deviceType);

        IHamSelfTest SelfTest { get; }

        void TriggerOSShutDown();

        void TriggerStandby();

        void TriggerOSRestart();

        void TriggerApplicationExit();

        Boolean EraseUserPartition();

        uint PowerupResetRequested();

        void ResetPowerButton();

        event EventHandler OnRawDisplayMessage;
        
        void StopBackgroundServices(); 
    }
}
