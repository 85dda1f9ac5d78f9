/*
 * Builds a copy of a view so that the copy shares no channel or collection objects with the
 * source. Each source channel becomes a new Channel with the same number, and its applications are
 * cloned one by one into a new ApplicationCollection. The display settings are then copied over,
 * and the active channel is resolved against the new list.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using ZENDARO.Common.Extensions;
using static ZENDARO.Core.MTEnum;

namespace ZENDARO.Core.View
{
    public static class SystemViewClone
    {
        #region Public Method


        public static ISystemView Clone(this ISystemView source)
        {
            return CreateView(source);           
        }
        #endregion

        #region Private Method

        private static ISystemView CreateView(ISystemView source)
        {
            // this sets the view to be the default view
            List<IChannel> newChannels = new List<IChannel>();

            // Keeps the source channel order, since the active channel number indexes this list.
            foreach (IChannel aChannel in source.ChannelCollection.Channels)
            {
                newChannels.Add(AddApplicationCollection(new Channel(aChannel.ChannelNumber), aChannel.ApplicationCollection));
            }

            var tempView =  new SystemView()
            {
                ChannelCollection = new ChannelCollection(newChannels)
                {
                    ActiveChannelNumber = source.ChannelCollection.ActiveChannelNumber,
                    NumOfDisplayChannels = source.ChannelCollection.NumOfDisplayChannels,
                    ChannelLayout = source.ChannelCollection.ChannelLayout,
                },
                SystemControl = (IView)((ICloneable)source.SystemControl).Clone(),
            };          
            // The new collection starts with a null ActiveChannel, so this call points it at the
            // copied channel with the same number.
            tempView.ChannelCollection.NotifyActiveChannelChanged(tempView.ChannelCollection.ActiveChannelNumber);

            return tempView;
        }

        private static IChannel AddApplicationCollection(this IChannel channel, IApplicationViewCollection srcAppColl)
        {
            List<IApplicationView> applications = new List<IApplicationView>(srcAppColl.Applications.Count());            
            // Each application is cloned rather than shared, so changes to the copy do not reach
            // the source.
            applications.AddRange(srcAppColl.Applications.Select(app => (IApplicationView)app.Clone()));

            var newChAppColl = new ApplicationCollection(applications)
            {
                ActiveApplicationType = srcAppColl.ActiveApplicationType,
                LastApplicationType   = srcAppColl.LastApplicationType,
            };
            channel.ApplicationCollection = newChAppColl;
            return channel;
        }       

        #endregion
    }
}
