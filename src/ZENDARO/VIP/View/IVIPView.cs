/*
 * Top-level VIP view: it aggregates the measurement, setup and report parts, reports video status
 * and device connection, and offers sweep stop and resume. It can be copied through ICloneable.
 */
using System;
using ZENDARO.VIP.App;
using ZENDARO.Core.View;

namespace ZENDARO.VIP.View
{
    public interface IVIPView : IApplicationView, ICloneable
    {
        VIPEnum.VideoStatus VideoStatus { get; }
        IMeasurement Measurement { get; set; }
        ISetup Setup { get; set; }
        IReport Report { get; set; }
        bool DeviceConnected { get; }

        event EventHandler VideoStatusChangedEvent;

        void StopSweep();
        void ResumeSweep();
    }
}
