/*
 * Registers three named states and a named state controller per channel index in the application
 * object container, so each channel resolves its own controller wired to its own states and data
 * queue. RegistrateDependencies must run before any channel controller is resolved by name.
 */
using ZENDARO.ObjectContainer;
using Funq;

namespace ZENDARO.Core.StateMachine
{
    public class StateControllerFactory : AbstractFactory
    {
        private string chanName = "CORE_APP";

        /// <summary>
        /// The channel count is fixed here and sets how many groups of registrations are made.
        /// </summary>
        internal StateControllerFactory(int numOfChannels)
        {
            NumOfChannels = numOfChannels;
        }

        internal int NumOfChannels { get; private set; }

        public override void RegistrateDependencies()
        {
            OnRegistrateDependencies();
        }

        protected override void OnRegistrateDependencies()
        {
            var container = ObjectRepository.GetAppObjectStoreContainer();

            container = ObjectRepository.GetAppObjectStoreContainer();
            for (int i = 0; i < NumOfChannels; i++)
            {
                // Declared inside the loop, so each factory lambda below captures its own
                // channel's name rather than the last one; with two channels, the second
                // controller resolves names built from ChannelString[1]. ChannelString needs an
                // entry for every index below NumOfChannels.
                var chanName = MTConstants.CoreAppName + MTConstants.ChannelString[i];

                container.Register<IState>(string.Format("{0}PostProcessingState", chanName), c => new PostProcessingState());
                container.Register<IState>(string.Format("{0}CommandProcessingState", chanName), c => new CommandProcessingState());
                container.Register<IState>(string.Format("{0}IdleState", chanName), c => new IdleState());
                // The controller also resolves the data queue registered under the bare channel
                // name, so a queue must be registered under that same name before this controller
                // is resolved.
                container.Register<IStateController>(chanName, c =>
                {
                    return new StateController(
                        c.ResolveNamed<IState>(string.Format("{0}PostProcessingState", chanName)),
                        c.ResolveNamed<IState>(string.Format("{0}CommandProcessingState", chanName)),
                        c.ResolveNamed<IState>(string.Format("{0}IdleState", chanName)),
                        c.ResolveNamed<DataQueues.IRawTraceDataQueue>(chanName)
                        );
                });
            }
        }
    }
}
