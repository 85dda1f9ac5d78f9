/*
 * Presents a single-point (CW) frequency sweep. An entered CW value is parsed in Hz, validated and
 * written as both start and stop of a one-point sweep, and the view's start, stop and center
 * fields then mirror it. Start-frequency changes in the application flow back to the CW field
 * through AppStartChangedEvent. That handler is detached while this presenter writes the sweep
 * itself and reattached afterwards. Twiddling steps the CW value by an amount scaled to the
 * current frequency and the twiddle level.
 */
using System;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Common.Validations;
using ZENDARO.Core.Presenter;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Gui.Presenter.VVM
{
    internal class Frequency : PropertyContainer<IFrequency, IFrequencySweep>
    {
        private const TerminatorType FreqTerminator = TerminatorType.Hz;

        public Frequency(IFrequency view, IFrequencySweep app, Action commitDelegate, IValidator<double> cwFreqValidator)
            : base(view, app, commitDelegate)
        {
            // Turned on here because the CW handler below always requests a sweep of exactly one
            // point.
            App.AllowSinglePointSweep = true;
            Register(
                view.GetPropertyName(i => i.CWFreq), 
                (v,a) =>
                      {
                          double cwFreqValue = TmUtilities.MSKParse(v.CWFreq, FreqTerminator);
                          // If the sweep is already one point at this frequency, nothing is sent
                          // to the application and only the view text is rewritten in the standard
                          // format.
                          if (a.NumPoints == 1 && a.Start.EssentiallyEqual(a.Stop) && 
                              cwFreqValue.EssentiallyEqual(a.Start))
                          {
                              // Removed first so the unconditional re-add at the end leaves a
                              // single subscription rather than two.
                              App.StartChangedEvent -= AppStartChangedEvent;
                              view.CWFreq = TmUtilities.Format(cwFreqValue, FreqTerminator);
                          }
                          else
                          {
                              double retValue;
                              // The validator returns the value to apply in retValue. On a
                              // rejected input, that value is shown in the CW field and the reason
                              // is logged, and the sweep is still set to retValue.
                              ValidationResult result = cwFreqValidator.Validate(cwFreqValue, out retValue);
                              if (result != ValidationResult.Valid)
                              {
                                  AppStartChangedEvent(this, new OneParamEventArg<double>(retValue));
                                  MessageCenter.Instance.LogMessage(SourceEnum.MT, ParamEnum.CWFreq, result.ToMessage());
                              }

                              // Detached while the range is written, so start changes raised by
                              // ValidateAndUpdateSweepRange do not write back into the CW field
                              // during the update.
                              App.StartChangedEvent -= AppStartChangedEvent;
                              // Equal start and stop with one point is what makes the sweep a CW
                              // sweep.
                              a.ValidateAndUpdateSweepRange(retValue, retValue, 1);
                          }


                          // In a one-point sweep, start, stop and center coincide, so all three
                          // copy the CW text whichever branch ran.
                          view.StartFrequency = view.CWFreq;
                          view.StopFrequency = view.CWFreq;
                          view.CenterFrequency = view.CWFreq;
                          // Reattached on both paths after the earlier removal, so later
                          // application start changes update the CW field again.
                          App.StartChangedEvent += AppStartChangedEvent;
                      });
        }

        /// <summary>
        /// Formats the application's new start value in Hz for the CW field.
        /// </summary>
        private void AppStartChangedEvent(object sender, OneParamEventArg<double> e)
        {
            View.CWFreq = TmUtilities.Format(e.Arg1, FreqTerminator);      
        }

        #region IInitApp overloads

        public override void SubscribeAppEvents()
        {
            base.SubscribeAppEvents();

            App.StartChangedEvent += AppStartChangedEvent;
        }

        public override void UnSubscribeAppEvents()
        {
            base.UnSubscribeAppEvents();

            App.StartChangedEvent -= AppStartChangedEvent;
        }

        #endregion

        #region Private Methods

        private static double ParseFrequencyValue(string frequency)
        {
            return TmUtilities.MSKParse(frequency, FreqTerminator);
        }

        #endregion
        
        #region ITwiddlable Members

        /// <summary>
        /// Only the CWFreq property twiddles; a null or any other property name does nothing. The
        /// step rule is rebuilt from the current value before each step, so the step size follows
        /// the frequency.
        /// </summary>
        protected override void OnTwiddleForWard(object sender)
        {
            var viewPropertyName = (string)sender;

            if (viewPropertyName == null)
            {
                return;
            }

            switch (viewPropertyName)
            {
                case "CWFreq":
                    {
                        var currentValue = ParseFrequencyValue(View.CWFreq);

                        SetDefaultFrequencyStepForTwiddle(currentValue);

                        // TwiddleForWard returns a delegate, which is invoked at once to get the
                        // step added to the current value.
                        var newValue = currentValue + Twiddler.TwiddleForWard()();
                        View.CWFreq = TmUtilities.Format(newValue, FreqTerminator);
                    }
                    break;
            }
        }

        /// <summary>
        /// Mirrors the forward handler, with the step subtracted instead of added.
        /// </summary>
        protected override void OnTwiddleBackward(object sender)
        {
            var viewPropertyName = (string)sender;

            if (viewPropertyName == null)
            {
                return;
            }

            switch (viewPropertyName)
            {
                case "CWFreq":
                    {
                        var currentValue = ParseFrequencyValue(View.CWFreq);

                        SetDefaultFrequencyStepForTwiddle(currentValue);

                        var newValue = currentValue - Twiddler.TwiddleBackward()();
                        View.CWFreq = TmUtilities.Format(newValue, FreqTerminator);
                    }
                    break;
            }
        }

        /// <summary>
        /// Define the twiddle frequency acceleration criteria. 
        /// The step is a fraction of the current frequency that grows with the twiddle level,
        /// up to twice the frequency above level 100. A zero frequency is treated as 1000 Hz.
        /// </summary>
        /// <param name="currentValue">Frequency.CW or Frequency value</param>
        private void SetDefaultFrequencyStepForTwiddle(double currentValue)
        {
            var freqValue = currentValue;

            // A zero frequency would make every step zero, so 1000 Hz is used as the base. At
            // level 5 this gives a step of 1000 / 10000 = 0.1 Hz.
            if (freqValue == 0)
            {
                freqValue = 1000;
            }

            // Example at 1 GHz: levels up to 10 step 100 kHz, 11 to 25 step 1 MHz, and above 100
            // step 2 GHz. Levels of 1 or below get the finest step, the same as levels 2 to
            // 10.
            Twiddler.AcceleratorProc = (level => (level <= 10) ? freqValue / 10000 :
                                                 (level > 10 && level <= 25) ? freqValue / 1000 :  
                                                 (level > 25 && level <= 35) ? freqValue / 100 :
                                                 (level > 35 && level <= 45) ? freqValue / 20 :
                                                 (level > 45 && level <= 65) ? freqValue / 10 :
                                                 (level > 65 && level <= 85) ? freqValue / 2 :
                                                 (level > 85 && level <= 100) ? freqValue : 
                                                  freqValue * 2);
        }
        #endregion
    }
}
