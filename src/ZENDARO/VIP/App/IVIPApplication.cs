using ZENDARO.Core.Channels;
using ZENDARO.SysServices;
using System;

namespace ZENDARO.VIP.App
{
    /// <summary>
    /// VIP application that can be run or held.
    /// </summary>
    public interface IVIPApplication : IApplication
    { 
        void Run();
        void Hold();
    }

    /// <summary>
    /// Tracks the VIP probe connection and raises an event on each change.
    /// </summary>
    public interface IVipMonitor
    {
        SSEnum.ConnectionStatus ConnectionStatus { get; }

        /// <summary>
        /// Raised when the VIP Device is Connected
        /// </summary>
        event EventHandler VIPConnectedEvent;

        /// <summary>
        /// Raised when the VIP Device is Disconnected
        /// </summary>
        event EventHandler VIPDisconnectedEvent;
    }
}
