/*
 * Builds the system control. It creates one Channel for each channel number below maxChan, wraps
 * them in a ChannelCollection, and attaches that collection and the given hamSystem to a new
 * SystemControl. It then makes Ch1 active and registers the system, the collection and each
 * channel in the shared object container under the app name. Registration happens only when
 * nothing is yet registered under that name.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Core.Channels;
using ZENDARO.Core.DataQueues;
using ZENDARO.Core.Ham;
using ZENDARO.Core.Validations;
using ZENDARO.Configurable;
using ZENDARO.ObjectContainer;
using Funq;
using ZENDARO.Common.Generic;
using ZENDARO.Core.Actions;
using ZENDARO.Core.PostProcessings;
using System.Diagnostics.CodeAnalysis;
using ZENDARO.Core.StateMachine;
using ZENDARO.Core.MessageQueues;

namespace ZENDARO.Core
{   
    public class CoreBuilder : ICoreBuilder
    {
        #region For template
        private Int32 maxChan = SystemConfigurable.MaxNumChannels;
        private String appName = "CORE_APP";

        private Container container;

        private void RegistrateObject(ISystemControl systemControl)
        {
            container = ObjectRepository.GetAppObjectStoreContainer();
            // If a system control is already registered under appName, nothing is registered. A
            // later Build then returns a new system control while the container keeps the first
            // one.
            var systemC = container.TryResolveNamed<ISystemControl>(this.appName);
            if (systemC == null)
            {
                container.Register<ISystemControl>(this.appName, systemControl);
                container.Register<IChannelCollection>(this.appName, systemControl.ChannelCollection);

                foreach (var item in systemControl.ChannelCollection)
                {
                    // Each channel is registered under appName joined with the ChannelString entry
                    // for its channel number.
                    container.Register<IChannel>(
                        this.appName + MTConstants.ChannelString[(Int32)item.ChannelNum],
                        item
                        );
                }
            }
        }
#endregion
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1600:ElementsMustBeDocumented", Justification = "Reviewed. Suppression is OK here.")]
        public ISystemControl Build(IHamSystem hamSystem)
        {
            var list = new List<IChannel>(maxChan);
            
            // Channel numbers run from 0 to maxChan - 1 and match list positions.
            // ChannelCollection relies on this when it indexes ChannelList by casting a
            // ChannelEnum to Int32.
            for (Int32 i = 0; i < maxChan; i++)
            {
                list.Add(
                    new Channel((MTEnum.ChannelEnum)i)
                    );
            }

            var channelCollection = new ChannelCollection(list);

            var systemControl = new SystemControl()
            {
                HamSystem = hamSystem
            };
            systemControl.ChannelCollection = channelCollection;

            // set default Active Channel Number after channellist is present
            channelCollection.ActiveChannelNumber = MTEnum.ChannelEnum.Ch1;

            this.RegistrateObject(systemControl);

            return systemControl;
        }
    }
}
