/*
 * Fluent builder contract: each With call stores one dependency and returns the builder for
 * chaining, then Build yields the system services and BuildEventLogs yields the event log manager.
 */
using ZENDARO.Core;
using ZENDARO.Core.MessageQueues;
using ZENDARO.SysServices.EventLogs;
using ZENDARO.Ham;

namespace ZENDARO.SysServices.Factory
{
    internal interface ISystemServiceBuilder
    {
        ISystemServiceBuilder WithAppName(string appName);
        ISystemServiceBuilder WithHAM(ISonicHamSystem sysHam);
        ISystemServiceBuilder WithMessageQueue(IRawMessageQueue messageQueue);
        ISystemServiceBuilder WithSystemControl(ISystemControl systemControl);
        ISystemServices Build();
        IEventLogManager BuildEventLogs();
    }
}
