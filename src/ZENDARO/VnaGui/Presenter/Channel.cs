/*
 * Presents one measurement channel: it records the channel number from the app channel and builds
 * an ApplicationCollection presenter over the view's application collection, the app channel and
 * the system control view. Dispose releases the base container, then whatever was assigned to
 * Active, then the application collection.
 */
using System;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using ZENDARO.VnaGui.View;
using IChannelView = ZENDARO.Core.View.IChannel;
using IChannelApp = ZENDARO.Core.Channels.IChannel;

namespace ZENDARO.VnaGui.Presenter
{
    public class Channel : PropertyContainer<IChannelView, IChannelApp>
    {
        public Channel(IChannelView view, IChannelApp app, ISystemControl viewSystemControl) : base(view, app)
        {
            ChannelNumber = app.ChannelNum;
            ApplicationCollection = new ApplicationCollection((IIApplicationViewCollection)view.ApplicationCollection, app, viewSystemControl);
        }

        public override void Dispose()
        {
            base.Dispose();
            Active.Dispose();
            ApplicationCollection.Dispose();
        }

        public ChannelEnum ChannelNumber { get; private set; }

        public IDisposable Active { get; set; }

        internal ApplicationCollection ApplicationCollection { get; private set; }
    }
}
