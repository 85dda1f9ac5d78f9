/*
 * Top-level VIP presenter that wires view commands for preset, stop sweep and resume sweep to the
 * app. It passes subscribe, unsubscribe, init and dispose calls down to its Measurement and Setup
 * child presenters. It also answers probe connect and disconnect notices from the manager's
 * connection manager by starting or holding measurement and setting the video status. Measurement
 * and Setup are plain settable properties and must be assigned before SubscribeAppEvents, InitApp
 * or Dispose runs, since those call into them directly.
 */
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Presenter;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;
using ZENDARO.SysServices;

namespace ZENDARO.Gui.Presenter.VIP
{
    internal class VIPApplication: PropertyContainer<IVIPPresenterView, IVIPApplication>
    {
        private readonly IVipManager _vipManager;
        private readonly ISystemServices _systemServices;
        internal VIPApplication(IVIPPresenterView view, IVIPApplication app, IVipManager vipManager, 
            ISystemServices systemServices) 
            : base(view, app)
        {
            _vipManager = vipManager;
            _systemServices = systemServices;
            // View handlers are attached once here and removed only in Dispose, apart from the app
            // subscriptions, which can be toggled.
            view.PresetEvent += ViewPresetEvent;
            view.StopSweepEvent += ViewStopSweepEvent;
            view.ResumeSweepEvent += ViewResumeSweepEvent;
        }

        private void ViewResumeSweepEvent(object sender, System.EventArgs e)
        {
            App.ResumeSweep();
        }

        private void ViewStopSweepEvent(object sender, System.EventArgs e)
        {
            App.HoldSweep();
        }

        private void ViewPresetEvent(object sender, System.EventArgs e)
        {
            // The returned flag decides whether System logging is resumed at the end, so a log
            // that was already suspended stays suspended.
            var isServiceLogging = MessageCenter.Instance.SuspendLogging(SSEnum.EventLogNameEnum.System);
            MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.Presetting);

            // Services stay off while the sweep is held and the app presets, and come back on only
            // after the preset returns.
            _systemServices.DisableAllServices();
            App.HoldSweep();
            App.Preset();
            _systemServices.EnableAllServices();

            MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.PresetCompleted);
            if (isServiceLogging)
            {
                MessageCenter.Instance.ResumeLogging(SSEnum.EventLogNameEnum.System);
            }
        }

        public Measurement Measurement { get; set; }

        public Setup Setup { get; set; }

        public override void Dispose()
        {
            View.PresetEvent -= ViewPresetEvent;
            View.StopSweepEvent -= ViewStopSweepEvent;
            View.ResumeSweepEvent -= ViewResumeSweepEvent;
            base.Dispose();
            // The child presenters are disposed after this presenter's own handlers and base
            // state.
            Measurement.Dispose();
            Setup.Dispose();
        }

        public override void SubscribeAppEvents()
        {
            // Connect notices are subscribed before the base and child subscriptions.
            _vipManager.ConnectionManager.VIPConnectedEvent += ConnectionManagerVIPConnectedEvent;
            _vipManager.ConnectionManager.VIPDisconnectedEvent += ConnectionManagerVIPDisconnectedEvent;
            base.SubscribeAppEvents();
            Measurement.SubscribeAppEvents();
            Setup.SubscribeAppEvents();
        }

        private void ConnectionManagerVIPDisconnectedEvent(object sender, System.EventArgs e)
        {
            // Only a live video is held and marked NoVideo; any other status is left unchanged.
            if (View.VideoStatus == VIPEnum.VideoStatus.Live)
            {
                Measurement.Hold();
                View.SetVideoStatus(VIPEnum.VideoStatus.NoVideo);
            }
        }

        private void ConnectionManagerVIPConnectedEvent(object sender, System.EventArgs e)
        {
            // The probe is initialized again on every connect.
            _vipManager.InitVIP();
            // After a disconnect from live video, the status is NoVideo, so this branch restarts
            // the measurement on reconnect even when the measurement type is not Live.
            if (View.Measurement.MeasurementType == VIPEnum.MeasurementType.Live ||
                View.VideoStatus == VIPEnum.VideoStatus.NoVideo)
            {
                Measurement.Run();
                View.SetVideoStatus(VIPEnum.VideoStatus.Live);
            }
            // Execute _vipManager.Start() and _vipManager.Stop() sequence to turn off video streaming hardware. 
            else
            {
                _vipManager.Start();
                _vipManager.Stop();
            }
        }

        public override void UnSubscribeAppEvents()
        {
            // Mirrors SubscribeAppEvents so no connection handler stays attached.
            _vipManager.ConnectionManager.VIPConnectedEvent -= ConnectionManagerVIPConnectedEvent;
            _vipManager.ConnectionManager.VIPDisconnectedEvent -= ConnectionManagerVIPDisconnectedEvent;
            base.UnSubscribeAppEvents();
            Measurement.UnSubscribeAppEvents();
            Setup.UnSubscribeAppEvents();
        }

        public override void InitApp()
        {
            // The probe is initialized here whether or not it is connected: one that connected
            // before this presenter subscribed (plugged in at start) sends no connect notice to it.
            _vipManager.InitVIP();
            // The base and child presenters initialize after the probe.
            base.InitApp();
            Measurement.InitApp();
            Setup.InitApp();
        }

    }
}
