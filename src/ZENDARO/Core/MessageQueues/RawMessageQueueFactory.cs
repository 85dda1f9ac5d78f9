using ZENDARO.ObjectContainer;

namespace ZENDARO.Core.MessageQueues
{
    /// <summary>
    /// Registers the system queue and one queue and handler per channel in the application
    /// container.
    /// </summary>
    internal class RawMessageQueueFactory : AbstractFactory
    {
        internal RawMessageQueueFactory(int numOfChannels)
        {
            NumOfChannels = numOfChannels;
        }

        internal int NumOfChannels { get; private set; }

        private string appName = "CORE_APP";
        private string chanName = "CORE_APP";

        public override void RegistrateDependencies()
        {
            OnRegistrateDependencies();
        }

        protected override void OnRegistrateDependencies()
        {
            var appContainer = ObjectRepository.GetAppObjectStoreContainer();
            // The system queue is built eagerly, so its background thread starts at registration
            // time.
            appContainer.Register<IRawMessageHandler>(appName, new SystemMessageHandler());
            appContainer
            .Register<IRawMessageQueue>(appName,
                        new RawMessageQueue(appContainer.ResolveNamed<IRawMessageHandler>(appName)));

            for (int i=0;i<NumOfChannels;i++)
            {
                // One name per channel, "CORE_APP" plus the channel string, as the channels are
                // registered; resolvers build names the same way.
                chanName = appName + MTConstants.ChannelString[i];
                // Copied into a local so each factory lambda resolves its own channel's handler
                // rather than the last name.
                var channelName = chanName;
                appContainer.Register<IRawMessageHandler>(chanName, // not comfortable with this name convention
                                (c) => new ChannelMessageHandler());

                appContainer
                .Register<IRawMessageQueue>(chanName, // not comfortable with this name convention
                            (c) => new RawMessageQueue(
                            c.ResolveNamed<IRawMessageHandler>(channelName)));
            }
        }
    }
}
