/*
 * Presents a VNA channel's sweep settings. It keeps a view of point count, sweep type and state,
 * RF immunity, RF-on-in-hold, source power and averaging in step with the app sweep, the channel
 * hold controller, the sweep configuration and an optional averaging object. View-to-app changes
 * go through handlers registered per view property name, which InitApp replays in a fixed order
 * while _inInitialization holds back the hold and unhold side effects of the sweep type.
 * App-to-view changes arrive through the event handlers attached in SubscribeAppEvents. The
 * sweep-state handler is added or dropped as the sweep type changes, so that outside InitApp, hold
 * and run edits are not sent to the channel in external trigger mode.
 */
using System;
using ZENDARO.Common.Events;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaApp.Sweeps;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaGui.View;
using SweepType = ZENDARO.VnaGui.View.GuiEnum.SweepType;
using SweepState = ZENDARO.VnaGui.View.GuiEnum.SweepState;
using RFImmunityState = ZENDARO.VnaGui.View.GuiEnum.RFImmunityState;
using ISweep = ZENDARO.VnaApp.Sweeps.ISweep;
using IDisplayTraceCollection = ZENDARO.VnaGui.View.IDisplayTraceCollection;

namespace ZENDARO.VnaGui.Presenter
{
    public class Sweep : PropertyContainer<ISweepPresenter, ISweep>
    {
        private readonly IHold _channelHold;
        private readonly ISweepConfiguration _sweepConfig;
        private readonly IAveraging _averaging;
        /// <summary>
        /// True from construction until the end of InitApp. While it is set, the sweep type handler
        /// skips holding or unholding the channel, so the SweepState replay decides the run state.
        /// </summary>
        private bool _inInitialization;
        /// <summary>
        /// May stay null when no trace collection is given, and UpdateDCDownSamplingState then does
        /// nothing.
        /// </summary>
        private IDisplayTraceCollection _dc;
        private Action _appRestartSweepDelegate;
        /// <summary>
        /// Guards RegisterSweepState and UnregisterSweepState so the SweepState handler is never
        /// registered twice or removed when absent.
        /// </summary>
        private bool _sweepStateRegistered;

        internal Sweep(ISweepPresenter view, ISweep app, IHold channelHold, ISweepConfiguration sweepConfig, IAveraging averaging, IDisplayTraceCollection dc, Action commitDelegate,
            Action appRestartSweepDelegate)
            : base(view, app, commitDelegate)
        {
            if (dc != null)
            {
                _dc = dc;
            }

           _inInitialization = true;

            _channelHold = channelHold;
            _sweepConfig = sweepConfig;
            _averaging = averaging;
           _appRestartSweepDelegate = appRestartSweepDelegate;

            // Each Register ties a view property name to a lambda that writes the view value into
            // the matching app-side object. The second lambda argument is not used in these
            // handlers.
            Register(view.GetPropertyName(i => i.DataPoints), (v, a) => { app.NumPoints = v.DataPoints; });
            // Each sweep type first sets the hold function, then adds or drops the SweepState
            // handler, and outside initialization starts or holds the channel. Continuous and
            // Single unhold at once. ExternalTrigger holds the channel and removes the SweepState
            // handler, so a later hold or run edit in the view no longer reaches the channel.
            Register(view.GetPropertyName(i => i.SweepType), (v, a) =>
                                                                 {
                                                                     switch (v.SweepType)
                                                                     {
                                                                         case SweepType.Continuous:
                                                                             channelHold.ContinueChannel();
                                                                             RegisterSweepState();
                                                                             if (!_inInitialization)
                                                                                 channelHold.UnHoldChannel();
                                                                             break;
                                                                         case SweepType.Single:
                                                                             channelHold.SingleSweepHoldChannel();
                                                                             RegisterSweepState();
                                                                             if (!_inInitialization)
                                                                                 channelHold.UnHoldChannel();
                                                                             break;
                                                                         case SweepType.ExternalTrigger:
                                                                             channelHold.ExternalTrigger();
                                                                             UnregisterSweepState();
                                                                             if (!_inInitialization)
                                                                                channelHold.HoldChannel();
                                                                             break;
                                                                     }
                                                                 });

            // The constructor registers only the SweepType handler and does not run it, so the
            // SweepState handler is added here directly. The flag stops a later Continuous or
            // Single selection from adding it a second time.
            RegisterSweepState();
            // Only High turns immunity on, and any other view value turns it off.
            Register(view.GetPropertyName(i => i.RFImmunityState), (v, a) => { sweepConfig.RFImmunityOn = v.RFImmunityState == RFImmunityState.High; });
            Register(view.GetPropertyName(i => i.RFInHold), (v, a) => { channelHold.IsRFOnInHold = v.RFInHold == CoreGuiEnum.OnOffStatus.On; });
            Register(view.GetPropertyName(i => i.SourcePower), (v, a) => { sweepConfig.SourcePower = v.SourcePower; });

            // Without an averaging object the SweepAveraging property gets no handler, and the
            // averaging events are never attached.
            if (averaging != null)
            {
                Register(view.GetPropertyName(i => i.SweepAveraging), (v, a) => { averaging.AveragingFactor = v.SweepAveraging; });
            }

            // The restart request is attached here for the object's lifetime and detached in
            // Dispose, apart from the app events.
            view.RestartSweepEvent += ViewRestartSweepEvent;
        }

        /// <summary>
        /// Adds the SweepState handler at most once. Hold holds the channel, and every other state,
        /// Run included, unholds it.
        /// </summary>
        private void RegisterSweepState()
        {
            if (_sweepStateRegistered)
            {
                return;
            }
            Register(View.GetPropertyName(i => i.SweepState), (v, a) =>
                                                                   {
                                                                       switch (v.SweepState)
                                                                       {
                                                                           case SweepState.Hold:
                                                                               _channelHold.HoldChannel();
                                                                               break;
                                                                           default:
                                                                               _channelHold.UnHoldChannel();
                                                                               break;
                                                                       }
                                                                   });
            _sweepStateRegistered = true;
        }

        /// <summary>
        /// Removes the SweepState handler only if it is present, leaving view SweepState edits with
        /// no effect on the channel.
        /// </summary>
        private void UnregisterSweepState()
        {
            if (_sweepStateRegistered == false)
            {
                return;
            }
            UnRegister(View.GetPropertyName(i => i.SweepState));
            _sweepStateRegistered = false;
        }

        internal IRFCal RFCalView { get; set; }

        /// <summary>
        /// Detaches the restart event attached in the constructor once the base disposal has run.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            View.RestartSweepEvent -= ViewRestartSweepEvent;
        }

        /// <summary>
        /// Attaches the app-to-view handlers, the averaging ones only when an averaging object was
        /// given. Calling this twice without UnSubscribeAppEvents in between would attach each
        /// handler twice.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            App.NumPointsChangeEvent += AppNumPointsChangeEvent;
            _channelHold.HoldFunctionEvent += ChannelHoldHoldFunctionEvent;
            _channelHold.SweepStateEvent += ChannelHoldSweepStateEvent;
            _channelHold.RFInHoldChangedEvent += ChannelHoldRFInHoldChangedEvent;

            _sweepConfig.RFImmunityChangeEvent += SweepConfigRFImmunityChangeEvent;
            _sweepConfig.SourcePowerChangedEvent += SweepConfigSourcePowerChangedEvent;

            if (_averaging != null)
            {
                _averaging.AveragingFactorChangedEvent += AveragingAveragingFactorChangedEvent;
                _averaging.AveragingCountUpdatedEvent += AveragingAveragingCountUpdatedEvent;
            }
        }

        /// <summary>
        /// Removes exactly the set of handlers attached by SubscribeAppEvents, with the same null
        /// check on averaging.
        /// </summary>
        public override void UnSubscribeAppEvents()
        {
            App.NumPointsChangeEvent -= AppNumPointsChangeEvent;
            _channelHold.HoldFunctionEvent -= ChannelHoldHoldFunctionEvent;
            _channelHold.SweepStateEvent -= ChannelHoldSweepStateEvent;
            _channelHold.RFInHoldChangedEvent -= ChannelHoldRFInHoldChangedEvent;

            _sweepConfig.RFImmunityChangeEvent -= SweepConfigRFImmunityChangeEvent;
            _sweepConfig.SourcePowerChangedEvent -= SweepConfigSourcePowerChangedEvent;

            if (_averaging != null)
            {
                _averaging.AveragingFactorChangedEvent -= AveragingAveragingFactorChangedEvent;
                _averaging.AveragingCountUpdatedEvent -= AveragingAveragingCountUpdatedEvent;
            }
        }

        /// <summary>
        /// Pushes the whole view state into the app in a fixed order. RFInHold and DataPoints go
        /// first, then SweepType, which sets the hold function and adds or drops the SweepState
        /// handler, then SweepState, which relies on that handler. Because _inInitialization is
        /// set, the SweepType replay does not hold or unhold, so the final run state comes from the
        /// SweepState step. Ends with one commit and clears the flag.
        /// </summary>
        public override void InitApp()
        {
            _inInitialization = true;
            // The factory and FlexCal point lists are copied to the view before the DataPoints
            // replay.
            View.FactoryNumOfPoints = App.FactoryListNumPoints;
            View.FlexCalNumOfPoints = App.FlexCalListNumPoints;
            ResolveViewChange(View.GetPropertyName(i => i.RFInHold), View);
            ResolveViewChange(View.GetPropertyName(i => i.DataPoints), View);
            ResolveViewChange(View.GetPropertyName(i => i.SweepType), View);
            // In ExtArm the view is forced to show Holding before its value is replayed. The
            // SweepType replay has dropped the SweepState handler, so it is registered for this
            // replay and then dropped again so later SweepState edits have no effect.
            if (View.SweepType == SweepType.ExternalTrigger)
            {
                View.SweepState = SweepState.Hold;
                RegisterSweepState();
                ResolveViewChange(View.GetPropertyName(i => i.SweepState), View);
                UnregisterSweepState();
            }
            else
            {
                 // For Continuous and Single the handler is registered, so the current view state
                 // holds or unholds the channel.
                 ResolveViewChange(View.GetPropertyName(i => i.SweepState), View);
            }
            ResolveViewChange(View.GetPropertyName(i => i.RFImmunityState), View);
            ResolveViewChange(View.GetPropertyName(i => i.SourcePower), View);
            if (_averaging != null)
            {
                ResolveViewChange(View.GetPropertyName(i => i.SweepAveraging), View);
                // The view has no handler for the averaging on/off status, so it is read from the
                // averaging object here.
                View.SetAveragingStatus(_averaging.IsAveragingOn);
            }
            // One commit covers all the replayed changes above.
            CommitDelegate();
            _inInitialization = false;
        }

        /// <summary>
        /// After the base sync, down-sampling is re-applied for the app's current point count.
        /// </summary>
        public override void UpdateDCwithApp()
        {
            base.UpdateDCwithApp();
            UpdateDCDownSamplingState(App.NumPoints);
        }

        /// <summary>
        /// Restarts the sweep through the delegate, then commits.
        /// </summary>
        private void ViewRestartSweepEvent(object sender, EventArgs e)
        {
            _appRestartSweepDelegate();
            CommitDelegate();
        }

        private void AveragingAveragingCountUpdatedEvent(object sender, OneParamEventArg<int> e)
        {
            View.SetAveragingCount(e.Arg1);
        }

        /// <summary>
        /// Shows the new factor, then rereads the on/off status from the averaging object.
        /// </summary>
        private void AveragingAveragingFactorChangedEvent(object sender, OneParamEventArg<int> e)
        {
            View.SweepAveraging = e.Arg1;
            View.SetAveragingStatus(_averaging.IsAveragingOn);
        }

        private void ChannelHoldRFInHoldChangedEvent(object sender, EventArgs e)
        {
            // The arguments must be a OneParamEventArg<bool>, and any other type throws on the
            // cast.
            var rfOn = ((OneParamEventArg<bool>)e).Arg1;
            View.RFInHold = rfOn ? CoreGuiEnum.OnOffStatus.On : CoreGuiEnum.OnOffStatus.Off;
        }

        /// <summary>
        /// Maps the app hold function to the view sweep type. Because default shares the Continuous
        /// case, any unlisted value shows as Continuous.
        /// </summary>
        private void ChannelHoldHoldFunctionEvent(object sender, EventArgs e)
        {
            var holdFunctionEnum = ((OneParamEventArg<HoldFunctionEnum>)e).Arg1;
            switch (holdFunctionEnum)
            {
                case HoldFunctionEnum.Continuous:
                default:
                    View.SweepType = SweepType.Continuous;
                    break;
                case HoldFunctionEnum.SingleSweepAndHold:
                    View.SweepType = SweepType.Single;
                    break;
                case HoldFunctionEnum.ExternalTrigger:
                    View.SweepType = SweepType.ExternalTrigger;
                    break;
            }
        }

        /// <summary>
        /// Hold shows as Hold, and every other hold state shows as Run.
        /// </summary>
        private void ChannelHoldSweepStateEvent(object sender, EventArgs e)
        {
            var sweepState = ((OneParamEventArg<HoldStateEnum>)e).Arg1;
            switch (sweepState)
            {
                case HoldStateEnum.Hold:
                    View.SweepState = SweepState.Hold;
                    break;
                default:
                    View.SweepState = SweepState.Run;
                    break;
            }
        }

        /// <summary>
        /// Updates the point count in the view and re-applies down-sampling for the new count.
        /// </summary>
        private void AppNumPointsChangeEvent(object sender, OneParamEventArg<int> e)
        {
            View.DataPoints = e.Arg1;
            UpdateDCDownSamplingState(e.Arg1);
        }
        /// <summary>
        /// Sets the same flag on every display trace. For example, 4129 points or more turns
        /// down-sampling on, and 4128 or fewer turns it off.
        /// </summary>
        private void UpdateDCDownSamplingState(int numOfPoints)
        {
            if (_dc == null)
                return;
            var onOff = numOfPoints >= 4129;
            foreach (var displayTrace in _dc)
                displayTrace.IsDownSamplingOn = onOff;
        }

        private void SweepConfigSourcePowerChangedEvent(object sender, OneParamEventArg<PowerLevel> e)
        {
            View.SourcePower = e.Arg1;
        }

        private void SweepConfigRFImmunityChangeEvent(object sender, OneParamEventArg<bool> e)
        {
            // Shows the current RFImmunityOn value from the configuration rather than the event
            // argument.
            View.RFImmunityState = _sweepConfig.RFImmunityOn ? RFImmunityState.High : RFImmunityState.Low;
        }

        /// <summary>
        /// The accelerator is set before twiddling so the step comes from this class's bands. The
        /// Twiddler call returns a delegate that is invoked at once to yield the step. The sender
        /// is the view property name, and null or any other name leaves the view unchanged.
        /// Averaging subtracts the step directly, so 16 with step 2 becomes 14, while DataPoints
        /// asks the app for the next allowed value down.
        /// </summary>
        protected override void OnTwiddleBackward(object sender)
        {
            var senderString = (string)sender;
            SetDefaultStepForTwiddle();
            var twiddle = Twiddler.TwiddleBackward()();
            if (senderString == null)
                return;

            switch (senderString)
            {
                case "SweepAveraging":
                    View.SweepAveraging = View.SweepAveraging - (int)twiddle;
                    return;
                case "DataPoints":
                    View.DataPoints = App.GetNextDataPointValueDown((int)twiddle);
                    return;
            }
        }

        /// <summary>
        /// Mirrors OnTwiddleBackward. Averaging adds the step, so 16 with step 2 becomes 18, and
        /// DataPoints asks the app for the next allowed value up.
        /// </summary>
        protected override void OnTwiddleForWard(object sender)
        {
            var senderString = (string)sender;
            SetDefaultStepForTwiddle();
            var twiddle = Twiddler.TwiddleForWard()();
            if (senderString == null)
                return;

            switch (senderString)
            {
                case "SweepAveraging":
                    View.SweepAveraging = View.SweepAveraging + (int)twiddle;
                    return;
                case "DataPoints":
                    View.DataPoints = App.GetNextDataPointValueUp((int)twiddle);
                    return;
            }
        }

        /// <summary>
        /// Maps the accelerator level to a step size. Levels 2 to 10 give 1, each further band of
        /// ten up to 60 adds 1, 61 to 100 gives 7, and any level outside 2 to 100 gives 10. For
        /// example, level 15 gives 2 and level 150 gives 10.
        /// </summary>
        private void SetDefaultStepForTwiddle()
        {
            Twiddler.AcceleratorProc = level => level > 1 && level <= 10 ? 1 :
                                                        level > 10 && level <= 20 ? 2 :
                                                        level > 20 && level <= 30 ? 3 :
                                                        level > 30 && level <= 40 ? 4 :
                                                        level > 40 && level <= 50 ? 5 :
                                                        level > 50 && level <= 60 ? 6 :
                                                        level > 60 && level <= 100 ? 7 :
                                                        10;
        }
    }
}
