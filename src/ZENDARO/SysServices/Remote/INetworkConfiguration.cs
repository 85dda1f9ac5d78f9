/*
 * Holds a settable instrument IP, kept as a string, and a TCP port, kept as an int, each with a
 * change event carrying its new value.
 */
using System;
using ZENDARO.Common.Events;

namespace ZENDARO.SysServices.Remote
{
    public interface INetworkConfiguration
    {
        string InstrumentIP { get; set; }

        int TcpPort { get; set; }
       
        event EventHandler<OneParamEventArg<string>> InstrumentIPChangedEvent;

        event EventHandler<OneParamEventArg<int>> TCPPortChangedEvent;
    }
}
