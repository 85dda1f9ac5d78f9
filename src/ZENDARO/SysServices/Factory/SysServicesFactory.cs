/*
 * Static entry point that configures the shared builder and keeps the services it builds, so later
 * calls such as registering save/recall handlers act on that same instance.
 */
using System.Collections.Generic;
using ZENDARO.Core;
using ZENDARO.Core.MessageQueues;
using ZENDARO.SysServices.EventLogs;
using ZENDARO.Ham;
using ZENDARO.SysServices.SaveRecall;
using ZENDARO.Core.View;

namespace ZENDARO.SysServices.Factory
{
    public class SysServicesFactory
    {
        /// <summary>
        /// Only GetSystemServices sets this, and AddSaveRecallAppHandler dereferences it, so that
        /// call must come first or a NullReferenceException follows.
        /// </summary>
        private static ISystemServices _sysServices;

        public static ISystemServices GetSystemServices(string appName, ISonicHamSystem sysHam, IRawMessageQueue messageQueue, ISystemControl systemControl)
        {
            // The builder is a process-wide singleton, so values from earlier calls stay set until
            // they are overwritten.
            ISystemServiceBuilder builder = SystemServiceBuilder.Instance;
            _sysServices = builder
                                .WithAppName(appName)
                                .WithHAM(sysHam)
                                .WithMessageQueue(messageQueue)
                                .WithSystemControl(systemControl)
                                .Build();
            return _sysServices;
        }

        public static IEventLogManager GetEventLogs(string appName)
        {
            ISystemServiceBuilder builder = SystemServiceBuilder.Instance;
            return builder.WithAppName(appName).BuildEventLogs();
        }

        /// <summary>
        /// The cast needs the handler to be the concrete SaveRecallHandler, and any other
        /// implementation makes it throw.
        /// </summary>
        public static void AddSaveRecallAppHandler(SSEnum.FileType fileType, Dictionary<CoreGuiEnum.ApplicationEnum, IAppSaveRecall> handlers)
        {
            ((SaveRecallHandler)_sysServices.SaveRecallHandler).SetAppHandlers(fileType, handlers);
        }
    }
}
