/*
 * Probe model, tip type and test profile settings, each with its own change event.
 */
using System;

namespace ZENDARO.VIP.App
{
    public interface IVipSetup
    {
        VIPEnum.ProbeModel ProbeModel { get; set; }
        VIPEnum.TipType TipType { get; set; }
        VIPEnum.TestProfile TestProfile { get; set; }

        event EventHandler TipTypeChangedEvent;
        event EventHandler TestProfileChangedEvent;
        event EventHandler ProbeModelChangedEvent;
    }
}
