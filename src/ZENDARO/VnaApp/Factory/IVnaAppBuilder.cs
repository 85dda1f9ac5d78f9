/*
 * Contract for a builder: GetVnaApp assembles an IVnaApplication from one named channel, its ham
 * channel, raw message queue, system unit and USB device, and StartApplication is a separate start
 * step.
 */
#region Using
using ZENDARO.Core.Channels;
using ZENDARO.Core.Interfaces.SysServices.USBDevices;
using ZENDARO.Core.MessageQueues;
using ZENDARO.Ham.Vna;
using ZENDARO.SysServices.SystemUnits;
using ZENDARO.VnaApp.Channels;
using IChannel = ZENDARO.Core.Channels.IChannel;
#endregion Using
namespace ZENDARO.VnaApp.Factory
{
    internal interface IVnaAppBuilder
    {
        IVnaApplication GetVnaApp(string chanName, IChannel channel, IVnaHamChannel hamChannel, IRawMessageQueue messageQueue,  ISystemUnit systemUnit,IVnaDevice usbVna);
        void StartApplication();
    }
}
