/*
 * Show and hide meter handlers, shaped to subscribe directly to EventHandler events.
 */
using System;

namespace ZENDARO.PowerMeter.View
{
    public interface IPowerMeterEventHandler
    {
        void ShowMeter(object sender, EventArgs e);
        void HideMeter(object sender, EventArgs e);
    }
}
