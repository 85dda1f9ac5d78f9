/*
 * Declares GPS monitoring: last and current IGPSInfo, read-only GPS and data states, and commands
 * to get, reset, start and stop. The update and reset events carry an IGPSInfo, and the status
 * event carries no data.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Core.Interfaces.Common.Events;

namespace ZENDARO.VnaGui.View
{
    public interface IGPSView
    {
        event EventHandler<OneParamEventArg<IGPSInfo>> GPSInfoUpdatedEvent;
        event EventHandler<OneParamEventArg<IGPSInfo>> GPSInfoResettedEvent;
        event EventHandler GPSStatusChangedEvent;

        IGPSInfo LastInfo { get; set; }

        IGPSInfo CurrentInfo { get; set; }

        GuiEnum.GPSState GPSState { get; }

        GuiEnum.DataState DataState { get; }
        
        void GetGPSInfo();

        void ResetGPSInfo();

        void StartGPSInfoMonitor();

        void StopGPSInfoMonitor();
    }
}
