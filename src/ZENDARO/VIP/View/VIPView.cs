/*
 * Holds the state of one VIP view, namely its measurement, setup and report settings plus the
 * current video status, and turns commands into events. Preset, StopSweep and ResumeSweep do no
 * work themselves; they only raise PresetEvent, StopSweepEvent or ResumeSweepEvent for whatever
 * has subscribed, while SetVideoStatus raises VideoStatusChangedEvent. Connection state is not
 * stored but read from the manager on each DeviceConnected call.
 */
using System;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.View;
using ZENDARO.VIP.App;
using static ZENDARO.VIP.App.VIPEnum;

namespace ZENDARO.VIP.View
{
    /// <summary>
    /// VIP StudioApp View
    /// </summary>
    /// CreateDate: 2021/12/07
    /// UpdateDate: 2022/07/13 .. 2022/07/18
    internal class VIPView : IVIPPresenterView
    {
        #region Constructor
        internal VIPView(Core.View.CoreGuiEnum.ApplicationEnum appType, IVipManager vipManager)
        {
            ApplicationType = appType;
            VipManager = vipManager;
        }
        #endregion

        #region Class member variables        
        /// <summary>
        /// Holds the enum's default value until SetVideoStatus is first called; only that method
        /// writes it, so every change goes through its change check.
        /// </summary>
        private App.VIPEnum.VideoStatus _videoStatus;

        // Application Events
        public event EventHandler VideoStatusChangedEvent;
        public event EventHandler StopSweepEvent;
        public event EventHandler ResumeSweepEvent;
        public event EventHandler PresetEvent;
        #endregion

        internal IVipManager VipManager { get; private set; }

        #region IApplicationView Members
        public Core.View.CoreGuiEnum.ApplicationEnum ApplicationType { get; private set; }

        public App.VIPEnum.VideoStatus VideoStatus { get { return _videoStatus; } }

        public IMeasurement Measurement { get; set; }

        public ISetup Setup { get; set; }

        public IReport Report { get; set; }


        public bool DeviceConnected
        {
            // Evaluated on every read, so it follows the manager's connection status without any
            // caching here.
            get { return VipManager.ConnectionManager.ConnectionStatus == SysServices.SSEnum.ConnectionStatus.Connected; }
        }
        #endregion

        #region Application method Members
        public void Preset()
        {
            PresetEvent.Fire(this);
        }
        #endregion

        #region ICloneable Members
        public object Clone()
        {
            return VIPViewClone.Clone(this);
        }

        /// <summary>
        /// Set new VideoStatus
        /// </summary>
        public void SetVideoStatus(App.VIPEnum.VideoStatus status)
        {
            // Setting the same status again returns early, so subscribers are notified only of
            // real changes.
            if (_videoStatus == status)
                return;
            _videoStatus = status;
            VideoStatusChangedEvent.Fire(this);
        }
        #endregion

        #region Application Events
        public void StopSweep()
        {
            StopSweepEvent.Fire(this);
        }
        public void ResumeSweep()
        {
            ResumeSweepEvent.Fire(this);
        }
        #endregion
    }
}
