/*
 * For every channel, registers under the same channel name the builders that make up its
 * post-processing chain. The chain is a parameter object, a block that uses it, a controller whose
 * list holds that block, and an application controller that wraps the controller. Each builder
 * resolves the part below it by name, so resolving the application controller for a channel builds
 * the whole chain.
 */
using ZENDARO.ObjectContainer;
using System.Collections.Generic;

namespace ZENDARO.Core.PostProcessings
{
    public class PostProcessingFactory: AbstractFactory
    {
        internal PostProcessingFactory(int numOfChannels)
        {
            NumOfChannels = numOfChannels;
        }

        internal int NumOfChannels { get; private set; }

        private string chanName = "CORE_APP";

        public override void RegistrateDependencies()
        {
            OnRegistrateDependencies();
        }

        protected override void OnRegistrateDependencies()
        {
            var appContainer = ObjectRepository.GetAppObjectStoreContainer();
            for (int i = 0; i < NumOfChannels; i++)
            {
                // One name per channel, matching RawMessageQueueFactory, so the same name maps to
                // the same channel in both.
                chanName = MTConstants.CoreAppName + MTConstants.ChannelString[i];
                // The lambdas run later, when resolved, so they capture this per-iteration copy
                // instead of the chanName field, which holds the last channel's name once the loop
                // ends.
                var channelName = chanName;
                appContainer.Register<IPostProcessingParam>(chanName, // not comfortable with this name convention
                            (c) => new PostProcessingParam());

                appContainer
                .Register<IPostProcessingControl>(chanName, // not comfortable with this name convention
                            (c) => new PostProcessingControl(c.ResolveNamed<IPostProcessingParam>(channelName), false));

                appContainer.Register<IPostProcessingController>(chanName,
                            (c) =>
                            {
                                var result = new PostProcessingController();
                                result.ProcessingList = new List<IPostProcessingControl>
                            {
                                c.ResolveNamed<IPostProcessingControl>(channelName)
                            };
                                return result;
                            });

                appContainer.Register<IApplicationProcessingController>(chanName,
                            (c) => new ApplicationProcessingController(
                                c.ResolveNamed<IPostProcessingController>(channelName)));
            }
        }
    }
}
