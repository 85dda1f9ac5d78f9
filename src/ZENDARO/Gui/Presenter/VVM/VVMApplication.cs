/*
 * Top-level presenter for the VVM screen. It turns the view's preset, stop-sweep and resume-sweep
 * requests into application calls and mirrors the presence of an external frequency reference into
 * the view. InitApp, SubscribeAppEvents, UnSubscribeAppEvents and Dispose are each passed on to
 * its six child presenters, which are assigned after construction. Every one of those four calls
 * uses all six children, so all must be set first.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Presenter;
using ZENDARO.SysServices;
using ZENDARO.Vna.View.VVM;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaGui.Presenter;
using ZENDARO.VnaGui.View;
using RFCal = ZENDARO.VnaGui.Presenter.RFCal;
using Sweep = ZENDARO.VnaGui.Presenter.Sweep;

namespace ZENDARO.Gui.Presenter.VVM
{
    public class VVMApplication : PropertyContainer<IVVMViewPresenter, IVnaApplication>
    {
        private readonly ISystemServices _systemServices;

        /// <summary>
        /// The external-reference state is read once here so the view is right before any connect
        /// event arrives. Without an ExtReference, nothing is read or subscribed.
        /// </summary>
        internal VVMApplication(IVVMViewPresenter view, IVnaApplication app, ISystemServices systemServices, Action commitDelegate) : base(view, app, commitDelegate)
        {
            _systemServices = systemServices;
            view.PresetEvent += ViewPresetEvent;
            view.StopSweepEvent += ViewStopSweepEvent;
            view.ResumeSweepEvent += ViewResumeSweepEvent;

            if (systemServices.ExtReference != null)
            {
                view.ExternalReference.ExtFreqReferencePresent = systemServices.ExtReference.IsExtFreqReferenceConnected();
            }
        }

        private void ViewPresetEvent(object sender, EventArgs e)
        {
            const SSEnum.EventLogNameEnum eventLogName = SSEnum.EventLogNameEnum.System;
            // Logging to the System event log is suspended for the preset and resumed at the end
            // only when SuspendLogging returned true.
            var resume = MessageCenter.Instance.SuspendLogging(eventLogName);
            MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.Presetting);
            // Order matters: services are disabled and the sweep held before Preset, and services
            // are re-enabled only after the commit delegate runs. If any step throws, services
            // stay disabled and logging stays suspended.
            _systemServices.DisableAllServices();
            App.HoldSweep();
            App.Preset();
            CommitDelegate();
            _systemServices.EnableAllServices();
            MessageCenter.Instance.LogMessage(SourceEnum.Gui, MessageEnum.PresetCompleted);
            if (resume)
            {
                MessageCenter.Instance.ResumeLogging(eventLogName);
            }
        }

        private void ViewResumeSweepEvent(object sender, EventArgs e)
        {
            App.ResumeSweep();
        }

        private void ViewStopSweepEvent(object sender, EventArgs e)
        {
            App.HoldSweep();
        }

        /// <summary>
        /// Detaches the three view handlers and disposes each child. The external-reference handler
        /// is removed by UnSubscribeAppEvents, not here.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            View.PresetEvent -= ViewPresetEvent;
            View.StopSweepEvent -= ViewStopSweepEvent;
            View.ResumeSweepEvent -= ViewResumeSweepEvent;

            Frequency.Dispose();
            Measurement.Dispose();
            RFCal.Dispose();
            Sweep.Dispose();
            Sweep2.Dispose();
            Amplitude.Dispose();
        }

        #region IInitApp overloads

        /// <summary>
        /// Adds the connect handler only when ExtReference exists, the same test
        /// UnSubscribeAppEvents uses, then subscribes each child.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            base.SubscribeAppEvents();

            if (_systemServices.ExtReference != null)
            {
                _systemServices.ExtReference.ExtFreqReferenceConnectedEvent += ExtReferenceExtFreqReferenceConnectedEvent;
            }

            Frequency.SubscribeAppEvents();
            Measurement.SubscribeAppEvents();
            RFCal.SubscribeAppEvents();            
            Sweep.SubscribeAppEvents();
            Sweep2.SubscribeAppEvents();
            Amplitude.SubscribeAppEvents();
        }

        public override void UnSubscribeAppEvents()
        {
            base.UnSubscribeAppEvents();

            if (_systemServices.ExtReference != null)
            {
                _systemServices.ExtReference.ExtFreqReferenceConnectedEvent -= ExtReferenceExtFreqReferenceConnectedEvent;
            }

            Frequency.UnSubscribeAppEvents();
            Measurement.UnSubscribeAppEvents();
            RFCal.UnSubscribeAppEvents();
            Sweep.UnSubscribeAppEvents();
            Sweep2.UnSubscribeAppEvents();
            Amplitude.UnSubscribeAppEvents();
        }

        #endregion

        /// <summary>
        /// Stores the new connected state on the view, then raises the view's external-reference
        /// event with that same value through its presenter-side interface.
        /// </summary>
        private void ExtReferenceExtFreqReferenceConnectedEvent(object sender, OneParamEventArg<bool> e)
        {
            View.ExternalReference.ExtFreqReferencePresent = e.Arg1;
            ((IPresenterExternalReference)View.ExternalReference).FireExtFreqReferenceEvent(e.Arg1);
        }

        /// <summary>
        /// Children start after the base in a fixed order that matches the order used for
        /// subscribing, unsubscribing and disposal.
        /// </summary>
        public override void InitApp()
        {
            base.InitApp();

            Frequency.InitApp();
            Measurement.InitApp();
            RFCal.InitApp();
            Sweep.InitApp();
            Sweep2.InitApp();
            Amplitude.InitApp();
        }

        /// <summary>
        /// Child presenters are set by the creator after construction and are used without null
        /// checks.
        /// </summary>
        internal Frequency Frequency { get; set; }

        internal Measurement Measurement { get; set; }

        internal RFCal RFCal { get; set; }

        internal Sweep Sweep { get; set; }

        internal Sweep2 Sweep2 { get; set; }

        internal Amplitude Amplitude { get; set; }
    }
}
