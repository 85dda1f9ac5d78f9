/*
 * Bridges GPS requests and results: the four request methods only raise events for whatever does
 * the GPS work, and the Fire methods let that side announce new or reset GPS info and status
 * changes to listeners.
 */
using System;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Events;
using ZENDARO.Core.Interfaces.Common.Events;
using GuiEnum = ZENDARO.VnaGui.View.GuiEnum; 

namespace ZENDARO.VnaGui.View
{
    public class GPSView : IPresenterGPS, IGPSView
    {
        #region Events
        public event EventHandler<OneParamEventArg<IGPSInfo>> GPSInfoUpdatedEvent;
        public event EventHandler<OneParamEventArg<IGPSInfo>> GPSInfoResettedEvent;

        public event EventHandler GPSStatusChangedEvent;
        #endregion Events

        #region GPSInfo
        /// <summary>
        /// LastInfo, CurrentInfo and the two state values are set from outside and changed by no
        /// method here, so they only hold what a caller stored.
        /// </summary>
        public IGPSInfo LastInfo { get; set; }
        public IGPSInfo CurrentInfo { get; set; }
        public GuiEnum.GPSState GPSState { get; set; }
        public GuiEnum.DataState DataState { get; set; }
        #endregion GPSInfo

        public event EventHandler GetGPSInfoEvent;
        public event EventHandler ResetGPSInfoEvent;
        public event EventHandler StartGPSInfoMonitorEvent;
        public event EventHandler StopGPSInfoMonitorEvent;
        
        #region IPresenterGPS Members
        //Get GPS Info
        public void GetGPSInfo()
        {
            GetGPSInfoEvent.Fire(this);
        }

        //Reset GPS Info on Screen
        public void ResetGPSInfo()
        {
            ResetGPSInfoEvent.Fire(this);
        }

        public void StartGPSInfoMonitor()
        {
            StartGPSInfoMonitorEvent.Fire(this);
        }

        public void StopGPSInfoMonitor()
        {
            StopGPSInfoMonitorEvent.Fire(this);
        }
        #endregion

        public void FireGPSInfoUpdatedEvent(IGPSInfo gpsInfo)
        {
            // The info passed in rides along as the event parameter; CurrentInfo is not updated by
            // this call.
            GPSInfoUpdatedEvent.Fire(this, gpsInfo);
        }

        public void FireGPSInfoResettedEvent(IGPSInfo gpsInfo)
        {
            GPSInfoResettedEvent.Fire(this, gpsInfo);
        }

        public void FireGPSStatusChangedEvent()
        {
            GPSStatusChangedEvent.Fire(this);
        }
    }
}
