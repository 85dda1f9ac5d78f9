/*
 * Presenter that ties a measurement view to the VIP manager and application. It switches the video
 * between live, captured and analyzed states when the view's measurement type changes, pushes the
 * overlay and result-table settings to the manager, and runs analysis when the view asks for it.
 * Handlers for view property changes are registered in the constructor, and InitApp replays them
 * once with _initialzation set. A shared _processing flag makes measurement-type changes and
 * analyze requests return at once while another is running. Manager events, attached by
 * SubscribeAppEvents and detached by UnSubscribeAppEvents, are passed on to the view as view
 * events or property updates.
 */
using System;
using System.Collections.Generic;

using ZENDARO.Common;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.SysServices;
using ZENDARO.VIP;
using ZENDARO.VIP.App;
using ZENDARO.VIP.View;

namespace ZENDARO.Gui.Presenter.VIP
{
    internal class Measurement : PropertyContainer<IMeasurementPresenter, IVIPApplication>
    {
        #region Fields

        private readonly IVIPPresenterView _vipView;
        /// <summary>
        /// True only for the duration of InitApp, so replaying a Live measurement type there does
        /// not log the HardwareNotPresent message.
        /// </summary>
        private bool _initialzation;
        /// <summary>
        /// Re-entry guard shared by the measurement-type handler and ViewAnalyzeEvent; each of
        /// their return paths clears it again.
        /// </summary>
        private bool _processing;
        private readonly IVipManager _vipManager;

        #endregion

        #region Constructor

        internal Measurement(IMeasurementPresenter view, IVIPApplication app, IVIPPresenterView vipView, IVipManager vipManager)
            : base(view, app)
        {
            _vipManager = vipManager;
            _vipView = vipView;

            // Computed before any handler is registered, so the view's initial tabular flag
            // already reflects AutoResultTable and IsAnalyzed.
            UpdateDisplayTabularInspectionResultStatus();

            View.DisplayOverallInspectionResult = _vipManager.IsAnalyzed;

            Register(LinqExressionExtension.GetPropertyName(view, i => i.MeasurementType), (v, a) =>
            {
                // While a switch is running, further measurement-type changes are ignored,
                // including the fall-back to Live assigned in the capture-failure branch below.
                if (_processing) return;
                _processing = true;

                // Live needs a connection; when disconnected, the handler shows NoVideo and ends
                // without calling Run or firing the live-completed event.
                if (_vipManager.ConnectionManager.ConnectionStatus == SSEnum.ConnectionStatus.Disconnected && v.MeasurementType == VIPEnum.MeasurementType.Live)
                {
                    if (!_initialzation) MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.HardwareNotPresent);
                    _processing = false;
                    vipView.SetVideoStatus(VIPEnum.VideoStatus.NoVideo);

                    return;
                }

                if (v.MeasurementType == VIPEnum.MeasurementType.Live)
                {
                    // Run calls the manager's Live before App.Run; only then are the status and
                    // the completed event updated.
                    Run();
                    _processing = false;
                    vipView.SetVideoStatus(VIPEnum.VideoStatus.Live);
                    view.FireLiveCompletedEvent();
                    return;
                }

                if (v.MeasurementType == VIPEnum.MeasurementType.Captured)
                {
                    // Capture reports success as MS_CODE.None; any other code is turned into
                    // message text by VipMessage.GetMs.
                    MS_CODE result = _vipManager.Capture();
                    // Refreshed after every capture attempt, whatever its result, so the tabular
                    // flag matches IsAnalyzed at this point.
                    UpdateDisplayTabularInspectionResultStatus();

                    if (result != MS_CODE.None)
                    {
                        MessageCenter.Instance.ShowMessageBox("Capture Failed!", VipMessage.GetMs(result), 0, new List<string> { "Dismiss" });
                        // A failed capture puts the view back to Live and fires the completed
                        // event with false. _processing is still true when this assignment
                        // happens.
                        _vipView.Measurement.MeasurementType = VIPEnum.MeasurementType.Live;
                        _processing = false;
                        _vipView.SetVideoStatus(VIPEnum.VideoStatus.Live);
                        view.FireCaptureCompletedEvent(false);
                    }
                    else
                    {
                        App.Hold();
                        _processing = false;
                        _vipView.SetVideoStatus(VIPEnum.VideoStatus.Captured);
                        view.FireCaptureCompletedEvent(true);
                    }
                }
                else
                {
                    // Any type other than Live or Captured is treated as analyzed. The app is held
                    // and the status is set, with no manager call.
                    _processing = false;
                    App.Hold();
                    _vipView.SetVideoStatus(VIPEnum.VideoStatus.Analyzed);
                    return;
                }
            });

            Register(LinqExressionExtension.GetPropertyName(view, i => i.OverlayStatus), (v, a) =>
            {
                // Maps the view's On/Off setting to the manager's boolean; any other status counts
                // as off.
                _vipManager.DrawOverlay = v.OverlayStatus == CoreGuiEnum.OnOffStatus.On;
            });

            Register(LinqExressionExtension.GetPropertyName(view, p => p.AutoResultTable), (v, a) =>
            {
                UpdateDisplayTabularInspectionResultStatus();
                // The table flag is recomputed first, so listeners to this event see the updated
                // DisplayTabularInspectionResult.
                View.FireAutoResultTableChangedEvent(v.AutoResultTable);
            });

            View.AnalyzeEvent += ViewAnalyzeEvent;
        }

        #endregion

        private void UpdateDisplayTabularInspectionResultStatus()
        {
            // Both conditions are needed. For example, AutoResultTable On with IsAnalyzed false
            // gives false.
            View.DisplayTabularInspectionResult = View.AutoResultTable == CoreGuiEnum.OnOffStatus.On && _vipManager.IsAnalyzed;
        }

        internal void Run()
        {
            _vipManager.Live();
            App.Run();
        }

        internal void Hold()
        {
            App.Hold();
        }

        private void ViewAnalyzeEvent(object sender, EventArgs e)
        {
            if (_processing) return;
            _processing = true;
            // Without a captured image, Analyze is not called; CD_0018 sends the request down the
            // same failure path as a failed analysis.
            MS_CODE result = _vipManager.ImageCaptured ? _vipManager.Analyze() : MS_CODE.CD_0018;

            if (result != MS_CODE.None)
            {
                MessageCenter.Instance.ShowMessageBox("Analyze Failed!", VipMessage.GetMs(result), 0, new List<string> { "Dismiss" });
                _processing = false;
                View.FireAnalyzeCompletedEvent(false);
            }
            else
            {
                // On success only the video status changes here; the result display flags follow
                // from the manager's IsAnalyzedChangedEvent.
                _vipView.SetVideoStatus(VIPEnum.VideoStatus.Analyzed);
                _processing = false;
                View.FireAnalyzeCompletedEvent(true);
            }
        }

        public override void InitApp()
        {
            _initialzation = true;
            // Only a Live type is replayed at startup, so a stored Captured type does not trigger
            // a new capture.
            if(View.MeasurementType == VIPEnum.MeasurementType.Live)
                ResolveViewChange(LinqExressionExtension.GetPropertyName(View, i => i.MeasurementType), View);
            ResolveViewChange(LinqExressionExtension.GetPropertyName(View, i => i.OverlayStatus), View);
            ResolveViewChange(LinqExressionExtension.GetPropertyName(View, i => i.AutoResultTable), View);
            _initialzation = false;
        }

        public override void Dispose()
        {
            base.Dispose();
            // The analyze handler attached in the constructor is detached here, after base
            // disposal.
            View.AnalyzeEvent -= ViewAnalyzeEvent;
        }

        public override void SubscribeAppEvents()
        {
            base.SubscribeAppEvents();
            // Each handler attached here must be detached in UnSubscribeAppEvents, or the manager
            // keeps calling this presenter.
            _vipManager.ImageCapturedEvent += VipManagerImageCapturedEvent;

            _vipManager.StillImageCreatedEvent += VipManagerStillImageCreatedEvent;

            _vipManager.FileStateChangedEvent += VipManagerFileStateChangedEvent;

            _vipManager.InspectionResultReadyEvent += VipManagerInspectionResultReadyEvent;

            _vipManager.OverlayStatusChangeEvent += VipManagerOverlayStatusChangeEvent;

            _vipManager.ZoomLevelChangedEvent += VipManagerZoomLevelChangedEvent;

            _vipManager.IsAnalyzedChangedEvent += VipManagerIsAnalyzedChangedEvent;
        }

        private void VipManagerZoomLevelChangedEvent(object sender, OneParamEventArg<int> e)
        {
            View.FireZoomLevelChangedEvent(e.Arg1);
        }

        private void VipManagerOverlayStatusChangeEvent(object sender, OneParamEventArg<bool> e)
        {
            // Converts the manager's boolean back to the view's On/Off status.
            View.OverlayStatus = e.Arg1 ? CoreGuiEnum.OnOffStatus.On : CoreGuiEnum.OnOffStatus.Off;
        }

        private void VipManagerFileStateChangedEvent(object sender, OneParamEventArg<VIPEnum.FileState> e)
        {
            View.FireFileStateChangedEvent(e.Arg1);
        }

        private void VipManagerInspectionResultReadyEvent(object sender, EventArgs e)
        {
            View.FireInspectionResultReadyEvent();
        }

        private void VipManagerIsAnalyzedChangedEvent(object sender, EventArgs e)
        {
            // Both result flags are refreshed together, so the tabular flag stays false whenever
            // IsAnalyzed is false.
            View.DisplayOverallInspectionResult = _vipManager.IsAnalyzed;
            UpdateDisplayTabularInspectionResultStatus();
        }

        private void VipManagerStillImageCreatedEvent(object sender, EventArgs e)
        {
            // Still images report true and live captures report false to the same view event.
            View.FireImageReadyEvent(true);
        }

        private void VipManagerImageCapturedEvent(object sender, EventArgs e)
        {
            View.FireImageReadyEvent(false);
        }

        public override void UnSubscribeAppEvents()
        {
            // Detaches exactly the set of handlers attached in SubscribeAppEvents.
            base.UnSubscribeAppEvents();
            _vipManager.ImageCapturedEvent -= VipManagerImageCapturedEvent;

            _vipManager.StillImageCreatedEvent -= VipManagerStillImageCreatedEvent;

            _vipManager.FileStateChangedEvent -= VipManagerFileStateChangedEvent;

            _vipManager.InspectionResultReadyEvent -= VipManagerInspectionResultReadyEvent;

            _vipManager.OverlayStatusChangeEvent -= VipManagerOverlayStatusChangeEvent;

            _vipManager.ZoomLevelChangedEvent -= VipManagerZoomLevelChangedEvent;

            _vipManager.IsAnalyzedChangedEvent -= VipManagerIsAnalyzedChangedEvent;

        }
    }
}
