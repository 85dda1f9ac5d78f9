/*
 * Lazily creates one shared CoreFactory and, on that first creation, fills the application object
 * container. Each per-channel factory is registered with the channel count, and then a factory for
 * IApplication is registered under the application name. GetCoreControl builds a fresh system
 * control on every call by way of CoreBuilder.
 */
using System;
using ZENDARO.Common.Extensions;
using ZENDARO.Configurable;
using ZENDARO.Core.Channels;
using ZENDARO.Core.DataQueues;
using ZENDARO.Core.Ham;
using ZENDARO.Core.JobQueue;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.Validations;
using Funq;
using ZENDARO.ObjectContainer;
using ZENDARO.Core.StateMachine;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Core.Actions;

namespace ZENDARO.Core
{
    public class CoreFactory : AbstractFactory
    {
        private static CoreFactory _coreFactory;
        /// <summary>
        /// Name under which the IApplication and the state, action and processing controllers it
        /// needs are resolved.
        /// </summary>
        private String appName = "CORE_APP";
        /// <summary>
        /// RawTraceDataQueueFactory uses this count to register one queue per channel index from 0
        /// to maxChan - 1.
        /// </summary>
        private Int32 maxChan = SystemConfigurable.MaxNumChannels;

        protected CoreFactory()
        {
        }


        /// <summary>
        /// Singleton method that returns the current instance of type CoreFactory.
        /// </summary>
        /// <returns></returns>
        public static CoreFactory Instance()
        {
            if (_coreFactory == null)
            {
                _coreFactory = new CoreFactory();
                // Registration runs once, right after the stored instance is created. Later calls
                // return that instance without registering again.
                _coreFactory.RegistrateDependencies();
            }
            return _coreFactory;
        }

        public ISystemControl GetCoreControl(IHamSystem hamSystem)
        {
            var builder = new CoreBuilder();
            // A new builder and system control are made on every call, but CoreBuilder puts only
            // the first control into the container.
            var sc = builder.Build(hamSystem);
            return (sc);
        }

        protected override void OnRegistrateDependencies()
        {
            // The per-channel factories are registered before the application so that the
            // application's registration can resolve the controllers by name.
            new RawTraceDataQueueFactory(maxChan).RegistrateDependencies();
            new ZENDARO.Core.MessageQueues.RawMessageQueueFactory(maxChan).RegistrateDependencies();
            new StateControllerFactory(maxChan).RegistrateDependencies();
            new ActionControllerFactory(maxChan).RegistrateDependencies();
            new PostProcessingFactory(maxChan).RegistrateDependencies();

            Container container = ObjectRepository.GetAppObjectStoreContainer();
            container.Register<ZENDARO.Core.Channels.IApplication>(appName,
                c =>
                {
                    // The registration is a factory lambda, so the named dependencies are resolved
                    // only when IApplication is resolved.
                    return new ZENDARO.Core.Channels.Application(
                        c.ResolveNamed<ZENDARO.Core.StateMachine.IStateController>(appName),
                        c.ResolveNamed<IActionController>(appName),
                        c.ResolveNamed<IApplicationProcessingController>(appName),
                        MTEnum.ApplicationEnum.CoreTemplate);
                }
            );
        }

        public override void RegistrateDependencies()
        {
            // A subclass that overrides OnRegistrateDependencies changes what this call registers.
            this.OnRegistrateDependencies();
        }
    }
}
