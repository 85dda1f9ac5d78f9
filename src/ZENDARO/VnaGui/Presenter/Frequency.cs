/*
 * Presents a frequency sweep's start, stop, center and span in a view and keeps them in step with
 * the sweep app. Text edited in the view is parsed as hertz and pushed to the app by handlers
 * registered with the base PropertyContainer. App change events flow back the other way: values
 * are formatted into the view, and the frequency start and stop trace labels are refreshed from
 * that view text. Twiddle gestures on the start or stop control compute a step scaled to the
 * current value and write the stepped value to the app. SubscribeAppEvents and
 * UnSubscribeAppEvents are meant to be called in pairs, and Dispose detaches the view's full-span
 * handler.
 */
using System;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaGui.View;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.Common.Utilities;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Events;
using ZENDARO.VnaApp.Events;
using ZENDARO.Common.Comparison;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaGui.Presenter
{
    /// <summary>
    ///     Presenter for the Frequency view and app
    /// </summary>
    public class Frequency : PropertyContainer<IFrequency, IFrequencySweep>
    {
        /// <summary>
        /// Every parse and format in this presenter uses hertz as the terminator, except
        /// ParseFrequencyValue.
        /// </summary>
        private const TerminatorType FreqTerminator = TerminatorType.Hz;

        internal TraceLabelManager TraceLabelManager;

        // Take a view and a sweep, registers with the various items to do populate and update.

        public Frequency(IFrequency view, IFrequencySweep app, TraceLabelManager traceLabelManager, Action commitDelegate)
            : base(view, app, commitDelegate)
        {
            TraceLabelManager = traceLabelManager;

            App.AllowSinglePointSweep = false;
            //Disallow single point

            Register(view.GetPropertyName(i => i.StopFrequency),
                     (IFrequency v, IFrequencySweep a) =>
                     {
                         double tmpStop = TmUtilities.MSKParse(v.StopFrequency, FreqTerminator);
                         // When the parsed stop essentially equals the app's stop, the app is left
                         // alone and only the view text is rewritten in canonical form. Otherwise
                         // the value goes to the app, and updating the view is left to the app's
                         // events subscribed in SubscribeAppEvents.
                         if (Comparison.EssentiallyEqual(tmpStop, a.Stop))
                             view.StopFrequency = TmUtilities.Format(tmpStop, FreqTerminator);
                         else
                             a.Stop = tmpStop;
                     });

            // Start is handled the same way as stop, through a separate registration helper.
            RegistrateViewStartFrequencyChanged(view);

            // Center and span are passed straight to the app, with no equality check like the one
            // used for start and stop.
            Register(view.GetPropertyName(i => i.CenterFrequency),
                     (IFrequency v, IFrequencySweep a) => { SetCenterFrequency(v.CenterFrequency); });

            Register(view.GetPropertyName(i => i.SpanFrequency),
                     (IFrequency v, IFrequencySweep a) => { SetSpanFrequency(v.SpanFrequency); });

            // Subscribed here and removed in Dispose.
            view.SetFullSpan += view1_SetFullSpan;
        }

        private void RegistrateViewStartFrequencyChanged(IFrequency fView)
        {
            Register(fView.GetPropertyName(i => i.StartFrequency),
                     ((v, a) =>
                     {
                         var tmpStart = TmUtilities.MSKParse(v.StartFrequency, FreqTerminator);
                         if (Comparison.EssentiallyEqual(tmpStart, a.Start))
                         {
                             fView.StartFrequency = TmUtilities.Format(tmpStart, FreqTerminator);
                         }
                         else
                         {
                             a.Start = tmpStart;
                         }
                     }));
        }

        /// <summary>
        ///     Validates the View's initial valid, and sets the intital values on the app.
        /// </summary>
        public override void InitApp()
        {
            // Both view strings are parsed and validated together with the app's current point
            // count. The range handler is then called directly, so the view and the trace labels
            // show the range the app accepted, which can differ from what the view held.
            var viewStart = TmUtilities.MSKParse(View.StartFrequency, FreqTerminator);
            var viewStop = TmUtilities.MSKParse(View.StopFrequency, FreqTerminator);

            App.ValidateAndUpdateSweepRange(viewStart, viewStop, App.NumPoints);
            AppSweepRangeChangeEvent(this, new SweepRangeEventArgs<double>(App.Start, App.Stop));
        }

        /// <summary>
        ///     Disposes of the Frequency view.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            View.SetFullSpan -= view1_SetFullSpan;
        }

        /// <summary>
        ///     Subscribes to the app's events.
        /// </summary>
        public override void SubscribeAppEvents()
        {
            App.SweepRangeChangeEvent += AppSweepRangeChangeEvent;
            App.StartChangedEvent += AppStartChangedEvent;
            App.StopChangedEvent += AppStopChangedEvent;
            App.CenterSpanChanged += AppCenterSpanChanged;
        }

        /// <summary>
        ///     Unsubscribes to the app's events
        /// </summary>
        public override void UnSubscribeAppEvents()
        {
            App.SweepRangeChangeEvent -= AppSweepRangeChangeEvent;
            App.StartChangedEvent -= AppStartChangedEvent;
            App.StopChangedEvent -= AppStopChangedEvent;
            App.CenterSpanChanged -= AppCenterSpanChanged;
        }

        /// <summary>
        /// Both labels are read from the view text, so the view must already hold the formatted
        /// start and stop.
        /// </summary>
        public override void UpdateDCwithApp()
        {
            UpdateDcStart();
            UpdateDcStop();
        }

        // App Event Handlers

        private void AppStopChangedEvent(object sender, OneParamEventArg<double> e)
        {
            // The view is set before the label because UpdateDcStop reads View.StopFrequency.
            View.StopFrequency = TmUtilities.Format(e.Arg1, FreqTerminator);
            UpdateDcStop();
        }

        private void AppStartChangedEvent(object sender, OneParamEventArg<double> e)
        {
            View.StartFrequency = TmUtilities.Format(e.Arg1, FreqTerminator);
            UpdateDcStart();
        }

        /// <summary>
        /// Center and span update only the view; trace labels track start and stop only.
        /// </summary>
        private void AppCenterSpanChanged(object sender, TwoParamEventArgs<double, double> e)
        {
            View.CenterFrequency = TmUtilities.Format(e.Arg1, FreqTerminator);
            View.SpanFrequency = TmUtilities.Format(e.Arg2, FreqTerminator);
        }

        private void AppSweepRangeChangeEvent(object sender, SweepRangeEventArgs<double> e)
        {
            View.StartFrequency = TmUtilities.Format(e.Start, FreqTerminator);
            View.StopFrequency = TmUtilities.Format(e.Stop, FreqTerminator);
            UpdateDCwithApp();
        }

        // End App Event Handlers

        // View event delegates

        private void SetCenterFrequency(string viewCenterFrequency)
        {
            App.CenterFrequency = TmUtilities.MSKParse(viewCenterFrequency, FreqTerminator);
        }

        private void SetSpanFrequency(string viewSpanFrequency)
        {
            App.SpanFrequency = TmUtilities.MSKParse(viewSpanFrequency, FreqTerminator);
        }

        private void view1_SetFullSpan(object sender, EventArgs e)
        {
        }

        // End view event delegates

        // Trace Label updating

        private void UpdateDcStart()
        {
            // The label comes from the view's formatted string, not the numeric app value.
            TraceLabelManager.StartLabels[SweepDomainEnum.Frequency] = View.StartFrequency.ToPresentationFormat();
            TraceLabelManager.UpdateTraceLabels();
        }

        private void UpdateDcStop()
        {
            TraceLabelManager.StopLabels[SweepDomainEnum.Frequency] = View.StopFrequency.ToPresentationFormat();
            TraceLabelManager.UpdateTraceLabels();
        }

        // End Trace Label updating

        private static double ParseFrequencyValue(string frequency)
        {
            // Parses with no terminator, unlike the hertz parsing used elsewhere in this class.
            return TmUtilities.MSKParse(frequency, TerminatorType.None);
        }

        protected override void OnTwiddleForWard(object sender)
        {
            #region Parameter check

            // The sender carries the control's name. A null name returns early, and a sender that
            // is not a string makes the cast throw.
            var controlName = (string)sender;
            if (controlName == null) return;

            #endregion

            // Get the current value.
            double oldValue;
            // Any name other than "StopFrequency" reads the start value. The assignment switch
            // below, however, acts only on "StartFrequency" or "StopFrequency", so other names
            // reset the accelerator without changing the app.
            switch (controlName)
            {
                case "StopFrequency":
                    oldValue = ParseFrequencyValue(View.StopFrequency);
                    break;
                default:
                    oldValue = ParseFrequencyValue(View.StartFrequency);
                    break;
            }

            // The accelerator has to be rebuilt from the current value before the twiddler is
            // asked for a step.
            SetDefaultFrequencyStepForTwiddle(oldValue);

            // TwiddleForWard returns a delegate, which is invoked at once. Its result is added to
            // the old value.
            var twiddleStep = Twiddler.TwiddleForWard()();

            // Assign step to app.
            switch (controlName)
            {
                case "StartFrequency":
                    App.Start = oldValue + twiddleStep;
                    break;
                case "StopFrequency":
                    App.Stop = oldValue + twiddleStep;
                    break;
            }
        }

        /// <summary>
        /// Mirrors OnTwiddleForWard, but subtracts the step.
        /// </summary>
        protected override void OnTwiddleBackward(object sender)
        {
            #region Parameter Check

            var controlName = (string)sender;
            if (controlName == null) return;

            #endregion

            // Get the current value.
            double oldValue;
            switch (controlName)
            {
                case "StopFrequency":
                    oldValue = ParseFrequencyValue(View.StopFrequency);
                    break;
                default:
                    oldValue = ParseFrequencyValue(View.StartFrequency);
                    break;
            }

            SetDefaultFrequencyStepForTwiddle(oldValue);

            // The returned delegate is invoked at once, and its result is subtracted below.
            var twiddleStep = Twiddler.TwiddleBackward()();

            // Assign step to app.
            switch (controlName)
            {
                case "StartFrequency":
                    App.Start = oldValue - twiddleStep;
                    break;
                case "StopFrequency":
                    App.Stop = oldValue - twiddleStep;
                    break;
            }
        }

        private void SetDefaultFrequencyStepForTwiddle(double currentValue)
        {
            // Remember the value.
            var freqValue = currentValue;

            // A value of 0 Hz is replaced by 1000 so that the step it scales is not zero.
            if (freqValue == 0.0)
                freqValue = 1000.0;

            // Maps the twiddle level to a step that is a fraction of the captured value. For
            // example, at 2e9 Hz a level of 30 gives 2e9/100 = 2e7, and a level of 90 gives 2e9.
            // Levels of 1 or less, or above 100, fall through to twice the value. The lambda
            // captures freqValue, so later calls keep using the value from this call until the
            // accelerator is set again.
            Twiddler.AcceleratorProc =
                level =>
                level > 1 && level <= 10
                    ? freqValue/10000.0
                    : level > 10 && level <= 25
                          ? freqValue/1000.0
                          : level > 25 && level <= 35
                                ? freqValue/100.0
                                : level > 35 && level <= 45
                                      ? freqValue/20.0
                                      : level > 45 && level <= 65
                                            ? freqValue/10.0
                                            : level > 65 && level <= 85
                                                  ? freqValue/2.0
                                                  : level > 85 && level <= 100 ? freqValue/1 : freqValue*2;
        }
    }
}
