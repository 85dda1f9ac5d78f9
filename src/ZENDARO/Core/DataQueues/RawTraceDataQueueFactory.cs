using System;
using ZENDARO.Common.Generic;
using ZENDARO.Common.Utilities;
using ZENDARO.ObjectContainer;
using Funq;
using ZENDARO.Core.Ham;

namespace ZENDARO.Core.DataQueues
{
    /// <summary>
    /// This factory class supports dependency injection for RawTraceDataQueue and FormattedDataQueue type.
    /// This method instantiates the rtdq and initialized it with the application context for injection.
    /// </summary>
    public class RawTraceDataQueueFactory : AbstractFactory
    {
        internal RawTraceDataQueueFactory(Int32 numOfChannels)
        {
            this.NumOfChannels = numOfChannels;
        }

        internal Int32 NumOfChannels { get; private set; }
        
        String chanName = "CORE_APP";

        public override void RegistrateDependencies()
        {
            this.OnRegistrateDependencies();
        }

        protected override void OnRegistrateDependencies()
        {
           
            var container = ObjectRepository.GetAppObjectStoreContainer();
            for (Int32 i = 0; i < this.NumOfChannels; i++)
            {
                // One name per channel, as the channels are registered. The lambdas read the
                // field chanName, so the queue is resolved below while it names this channel.
                chanName = MTConstants.CoreAppName + MTConstants.ChannelString[i];

                container.Register<IApplicationContext>(
                    chanName,
                    c => 
                        { 
                           return new ApplicationContext();
                        }); 

                container.Register<IRawTraceDataQueue>(
                    chanName,
                    c =>
                    {
                        return new RawTraceDataQueue<ZENDARO.Core.Ham.IRawMeasurementData>
                        { 
                            ApplicationContext = c.ResolveNamed<IApplicationContext>(this.chanName)
                        };
                    }
                );
                // Resolving right away and registering the instance makes later resolves by this
                // name return that one instance.
                container.Register<IRawTraceDataQueue>(
                    chanName,
                    container.ResolveNamed<IRawTraceDataQueue>(chanName)
                    );
            }
        }
    }
}
