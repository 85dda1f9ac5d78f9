/*
 * Adds a setter method for the read-only VideoStatus, plus stop and resume sweep events.
 */
using System;
using ZENDARO.VIP.App;
using ZENDARO.Core.View;

namespace ZENDARO.VIP.View
{
    public interface IVIPPresenterView : IVIPView
    {
        void SetVideoStatus(VIPEnum.VideoStatus status);

        event EventHandler StopSweepEvent;
        event EventHandler ResumeSweepEvent;
    }
}
