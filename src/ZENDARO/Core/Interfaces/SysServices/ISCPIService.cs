/*
 * Sends SCPI command strings, returning success as a bool, and gives query results by event and
 * through QueryReturn.
 */
using System;

using ZENDARO.Common.Events;

namespace ZENDARO.Core.Interfaces.SysServices
{
    public interface ISCPIService
    {
        event EventHandler<OneParamEventArg<String>> QueryResultReadyEvent;

        String QueryReturn { get; }

        Boolean SendCommand(String commandString);
    }
}
