/*
 * Decides when the display control is redrawn, and keeps one shared instance that holds the root
 * drawable and its view. Redraws come from three sources: a 100 ms timer, data-ready events on the
 * live traces of the active VNA view, and explicit enable calls. Every redraw goes through
 * PerformRender, which does nothing until StartRender clears the _cancel flag.
 * InitializeApplication must run before any render or enable/disable path, because those paths use
 * the stored drawable and view. SubscribeEvents hooks view changes, display on/off status and
 * channel 0 application changes, so the trace subscriptions follow the active view and the
 * rendering state follows the display status.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using ZENDARO.Builder;
using ZENDARO.Common.Events;
using ZENDARO.Common.MessageCenters;
using ZENDARO.CommonGui.SharedComponents;
using ZENDARO.Core.CrossCutting;
using ZENDARO.Core.View;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using Timer = System.Windows.Forms.Timer;

namespace ZENDARO.CommonGui.DisplayControl
{
    public class UIComposer
    {
        #region Data Members

        /// <summary>
        /// Set the first time Instance() is called and returned on every later call.
        /// </summary>
        private static UIComposer _instance;

        /// <summary>
        /// Its Tick handler runs PerformRender; the timer stays stopped until one of the enable
        /// paths turns it on.
        /// </summary>
        private readonly Timer _backgroundRefreshTimer;

        /// <summary>
        /// When true, PerformRender skips drawing. It starts true in the constructor, StartRender
        /// clears it and StopRender sets it again.
        /// </summary>
        private bool _cancel;

        private IDrawable _displayControl;

        /// <summary>
        /// Backing field for the VnaView setter, which moves the data-ready subscriptions between
        /// views.
        /// </summary>
        private IVnaView _vnaView;

        /// <summary>
        /// True means the application type's display control is already set up. Spectrum starts
        /// as true, so it never gets the two full renders. Every type that can become active on
        /// channel 0 needs an entry, or the lookup in Ch0ActiveApplicationChangedEvent throws
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<CoreGuiEnum.ApplicationEnum, bool> _dcInitList = new Dictionary<CoreGuiEnum.ApplicationEnum, bool> {
            {CoreGuiEnum.ApplicationEnum.TransmissionReflection, false},
            {CoreGuiEnum.ApplicationEnum.Vna, false},
            {CoreGuiEnum.ApplicationEnum.TRClassic, false},
            {CoreGuiEnum.ApplicationEnum.Spectrum, true},
            {CoreGuiEnum.ApplicationEnum.Undefined, false},
            {CoreGuiEnum.ApplicationEnum.PowerMeter, false},
            {CoreGuiEnum.ApplicationEnum.HiAccuracyPM, false},
            {CoreGuiEnum.ApplicationEnum.VVM, false},
            {CoreGuiEnum.ApplicationEnum.VIP, false}
        };


        private IDisplayControlView _displayControlView;

        /// <summary>
        /// Set when the display status turns Off. While it is set, DisableRender and EnableRender
        /// leave the timer alone. It is cleared by status On or by a user request to turn rendering
        /// on.
        /// </summary>
        private bool _headLessMode;

        /// <summary>
        /// Counts how many data-ready events still do a full render instead of a single-trace
        /// update. When set to 2, the next two visible-trace events call PerformRender and the
        /// third calls Update(null). The count drops even when _cancel suppresses the draw.
        /// </summary>
        private int _initDisplayControlPending;

        /// <summary>
        /// Set when an application change in headless mode turned rendering on for a moment; the
        /// next StartRender sees it and turns rendering off again.
        /// </summary>
        private bool _pendingDisableRender;

        #endregion

        #region Construction

        protected UIComposer()
        {
            _cancel = true;
            TimingAspect.IsBenchMarkEnabled = false;

            // The interval is 100 ms, and the timer is created disabled.
            _backgroundRefreshTimer = new Timer { Interval = 100 };
            _backgroundRefreshTimer.Tick += BackgroundRefreshTimerTick;
        }

        #endregion

        #region Property

        public IDisplayChannelCollection DisplayChannelCollection { get; set; }

        private IViewController ViewController { get; set; }

        /// <summary>
        /// The setter first unsubscribes the old view's traces, so assigning the same view twice
        /// does not attach the handler twice. Only traces that are in LiveTraces at the time of
        /// assignment get subscribed.
        /// </summary>
        private IVnaView VnaView
        {
            set
            {
                if (_vnaView != null)
                {
                    _vnaView.LiveTraces.Traces.ForEach(t => t.FinalData.DataReadyEvent -= FinalDataDataReadyEvent);
                }
                _vnaView = value;
                if (_vnaView != null)
                {
                    _vnaView.LiveTraces.Traces.ForEach(t => t.FinalData.DataReadyEvent += FinalDataDataReadyEvent);
                }
            }
        }

        #endregion

        #region Private Mehtod

        private void FinalDataDataReadyEvent(object sender, EventArgs e)
        {
            // The cast throws if the args are not OneParamEventArg<TraceEnum>. The enum value is
            // used as the index into the trace repository.
            var traceNumber = (int)((OneParamEventArg<TraceEnum>)e).Arg1;

            if (TraceManager._traceRepositry == null)
            {
                return;
            }

            if (!TraceManager._traceRepositry[traceNumber].Visible)
            {
                return;
            }

            // While full renders are pending, the whole control is redrawn instead of just the
            // trace that raised the event.
            if (_initDisplayControlPending > 0)
            {
                PerformRender();
                _initDisplayControlPending--;
            }
            else
            {
                try
                {
                    // Exceptions from a trace update are logged and swallowed, so they don't
                    // propagate back to the raiser of the data-ready event.
                    TraceManager._traceRepositry[traceNumber].Update(null);
                }
                catch (Exception err)
                {
                    MessageCenter.Instance.LogDebugMessage(this, err);
                }
                // let UI squeeze in
                Thread.Sleep(0);
            }

        }

        /// <summary>
        /// InvalidOperationException is written to the trace output and IndexOutOfRangeException is
        /// silently ignored; no other exception is caught.
        /// </summary>
        [CrossThreadMethod(true)]
        private void PerformRender()
        {
            try
            {
                if (!_cancel)
                {
                    _displayControl.Render();
                }
            }
            catch (InvalidOperationException err)
            {
                Trace.WriteLine(err);
            }
            catch (IndexOutOfRangeException)
            {
            }
        }

        #endregion Private Method

        #region Public Method

        public static UIComposer Instance()
        {
            return _instance ?? (_instance = new UIComposer());
        }

        /// <summary>
        /// Throws if no channel exists yet, then stores the drawable and view that every render
        /// path uses.
        /// </summary>
        public void InitializeApplication(IDisplayControlView displayControlView, IDrawable displayControlRoot)
        {
            if (displayControlView.ChannelCollection.Count == 0)
                throw new InvalidOperationException("No channel available - need add channel before this call");

            _displayControl = displayControlRoot;
            _displayControlView = displayControlView;            

            displayControlView.SetRenderingOffHandler(OnUserRequestRenderingOn);
        }

        [Async]
        private void DeferredEnableRender()
        {
            _pendingDisableRender = false;
            // Nothing signals this event, so WaitOne works as a fixed one-second delay before
            // rendering is turned back on.
            var waitForApp = new AutoResetEvent(false);
            waitForApp.WaitOne(1000, false);
            ThreadSafeEnableRender();
        }

        [CrossThreadMethod(true)]
        private void ThreadSafeEnableRender()
        {
            // The view's RenderingOff flag is cleared first, then the timer is started and an
            // immediate render is run.
            _displayControlView.RenderingOff = false;
            _backgroundRefreshTimer.Enabled = true;
            PerformRender();
        }

        private void OnUserRequestRenderingOn(object sender, EventArgs e)
        {
            // The deferred enable is started before headless mode is cleared.
            DeferredEnableRender();
            _headLessMode = false;
        }

        public void SubscribeEvents(IViewController viewController)
        {
            ViewController = viewController;
            viewController.ViewChangedEvent += ViewControllerViewChangedEvent;
            ((ISystemControl)ViewController.CurrentView.SystemControl).DisplayStatusChangeEvent += DisplayStatusChangeEvent;
            // Only channel 0 of the current view is watched for application changes.
            ViewController.CurrentView.ChannelCollection.Channels.Select(0).ApplicationCollection.
                ActiveApplicationChangedEvent += Ch0ActiveApplicationChangedEvent;
            VnaView = VnaFactory.GetInstance().GetActiveChannelActiveAppView();
        }

        [CrossThreadMethod(true)]
        private void DisplayStatusChangeEvent(object sender, OneParamEventArg<CoreGuiEnum.OnOffStatus> e)
        {
            if (e.Arg1 == CoreGuiEnum.OnOffStatus.On)
            {
                _headLessMode = false;
                EnableRenderImp();
            }
            else
            {
                _headLessMode = true;
                DisableRenderImp();
            }
        }

        private void Ch0ActiveApplicationChangedEvent(object sender, EventArgs e)
        {

            // VnaView is reassigned only for TransmissionReflection, Vna and TRClassic; other
            // application types keep the previous view's trace subscriptions.
            if (ViewController.CurrentView.ChannelCollection.Channels.Select(0).ApplicationCollection.
                    ActiveApplicationType == CoreGuiEnum.ApplicationEnum.TransmissionReflection ||
                ViewController.CurrentView.ChannelCollection.Channels.Select(0).ApplicationCollection.
                    ActiveApplicationType == CoreGuiEnum.ApplicationEnum.Vna ||
                ViewController.CurrentView.ChannelCollection.Channels.Select(0).ApplicationCollection.
                    ActiveApplicationType == CoreGuiEnum.ApplicationEnum.TRClassic)
            {
                VnaView = VnaFactory.GetInstance().GetActiveChannelActiveAppView();
            }

            if (!_dcInitList[ViewController.CurrentView.ChannelCollection.Channels.Select(0).ApplicationCollection.
                    ActiveApplicationType])
            {
                _dcInitList[ViewController.CurrentView.ChannelCollection.Channels.Select(0).ApplicationCollection.
                    ActiveApplicationType] = true;
                // The first time a type becomes active, the next two visible data-ready events do
                // full renders.
                _initDisplayControlPending = 2;
            }

            // In headless mode rendering is turned on so the new application gets drawn, and the
            // flag makes the next StartRender turn it off again.
            if (_headLessMode)
            {
                EnableRenderImp();
                _pendingDisableRender = true;
            }
        }

        [Async]
        private void DeferredDisableRender()
        {
            _pendingDisableRender = false;
            ThreadSafeDisableRender();
        }

        [CrossThreadMethod(true)]
        private void ThreadSafeDisableRender()
        {
            _backgroundRefreshTimer.Enabled = false;
            _displayControlView.RenderingOff = true;
        }

        private void ViewControllerViewChangedEvent(object sender, EventArgs e)
        {
            // The channel-0 handler is moved from the previous view to the current one, so it only
            // fires for the view being shown.
            if (ViewController.LastView != null)
            {
                ViewController.LastView.ChannelCollection.Channels.Select(0).ApplicationCollection.
                    ActiveApplicationChangedEvent -= Ch0ActiveApplicationChangedEvent;
            }
            ViewController.CurrentView.ChannelCollection.Channels.Select(0).ApplicationCollection.
                ActiveApplicationChangedEvent += Ch0ActiveApplicationChangedEvent;

            VnaView = VnaFactory.GetInstance().GetActiveChannelActiveAppView();
        }

        public void StartRender()
        {
            // The pending disable runs before _cancel is cleared.
            if (_pendingDisableRender == true)
                DeferredDisableRender();
            _cancel = false;
        }

        private void BackgroundRefreshTimerTick(object sender, EventArgs e)
        {
            // The timer is stopped while a render runs, so ticks don't pile up behind a slow
            // render, and it is restarted afterwards.
            _backgroundRefreshTimer.Enabled = false;
            PerformRender();
            _backgroundRefreshTimer.Enabled = true;
        }

        public void StopRender()
        {
            _cancel = true;
        }

        [CrossThreadMethod(true)]
        public void EnableRenderImp()
        {
            // Unlike EnableRender, this ignores headless mode; the status-On handler and the
            // headless application-change path use it.
            _backgroundRefreshTimer.Enabled = true;
            PerformRender();
            _displayControlView.RenderingOff = false;
        }

        [CrossThreadMethod(true)]
        public void DisableRender()
        {
            // In headless mode the timer is left as it is, because the display status owns it.
            if (!_headLessMode)
            {
                _backgroundRefreshTimer.Enabled = false;
            }
        }

        [CrossThreadMethod(true)]
        public void EnableRender()
        {
            // Does nothing in headless mode; otherwise starts the timer and renders right away.
            if (!_headLessMode)
            {
                _backgroundRefreshTimer.Enabled = true;
                PerformRender();
            }
        }

        [CrossThreadMethod(true)]
        public void DisableRenderImp()
        {
            // Goes through DeferredDisableRender, which also clears any pending disable flag.
            DeferredDisableRender();
        }


        #endregion
    }
}
