/*
 * Declares the display surface. It holds the channel collection, reports touches with
 * ChannelCallBackInfo, and can switch rendering off, with a handler set through
 * SetRenderingOffHandler.
 */
using System;

namespace ZENDARO.VnaGui.View
{
    public interface IDisplayControlView
    {
        IDisplayChannelCollection ChannelCollection { get; set; }

        event EventHandler<ChannelCallBackInfo> Touched;

        bool RenderingOff { get; set; }

        void SetRenderingOffHandler(EventHandler handler);
    }
}
