/*
 * Presents the display settings of one inline power sensor direction, forward or reverse, chosen
 * by a constructor flag. Edits to the view's amplitude range and limit properties arrive through
 * registered callbacks or twiddle steps. Each edit is parsed in the direction's current unit,
 * validated, logged if adjusted or out of range, and written back to the view as a formatted
 * string. Only the forward container pushes accepted values to the display power meter. The
 * IsUpdatingView flag is shared by all setters so that writing a value back to the view does not
 * re-enter validation. Limit changes also recompute pass/fail flags for both directions from the
 * parent view.
 */
using System;
using System.Linq.Expressions;
using ZENDARO.Common.Extensions;
using static ZENDARO.Common.PowerMeterTerminator;
using ZENDARO.Common.Validations;
using ZENDARO.Core.View.LinqExressionExtension;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Presenter;
using ZENDARO.PowerMeter.App;
using ZENDARO.PowerMeter.View;
using ZENDARO.PwrGui.View;

namespace ZENDARO.PowerMeterGui.Presenter
{
    internal class InLineSensorDisplaySetupContainer : PropertyContainer<IPresenterInLineSensorDisplay, IPowerMeasurementInline>
    {
        /// <summary>
        /// Parent view; it supplies the inline sensor view whose readings, units and both direction
        /// setups are read on every use.
        /// </summary>
        private readonly IPowerMeterView _parentView;
        private readonly IDisplayPowerMeter _dcPowerMeter;
        private readonly IPresenterInLineSensorDisplay _inLineView;
        private readonly bool _isForwardMeasurement;

        internal InLineSensorDisplaySetupContainer(
            IPowerMeterView parentView,
            IPresenterInLineSensorDisplay view, IPowerMeasurementInline app, IDisplayPowerMeter dcPowerMeter, 
            bool isForwardMeasurement, IAmplitudeValidator ampValidator, IValidator<float> limitValidator)
            : base(view, app)
        {
            _parentView = parentView;
            _dcPowerMeter = dcPowerMeter;
            _isForwardMeasurement = isForwardMeasurement;
            _inLineView = view;
            AmplitudeValidator = ampValidator;
            LimitValidator = limitValidator;

            RegisterViewSettings(_inLineView);
            
            SetNonFrequencyTwiddlerStep();
        }


        IInLineSensorView InlineView { get { return _parentView.InLineSensor; } }
        /// <summary>
        /// Unit of this direction, read live from the parent view, so a unit change takes effect on
        /// the next parse or format without re-registering.
        /// </summary>
        TerminatorType UnitType { get { return _isForwardMeasurement ? InlineView.FwdUnitType : InlineView.RevUnitType; } }
        internal IAmplitudeValidator AmplitudeValidator { get; private set; }
        internal IValidator<float> LimitValidator { get; private set; }

        public override void Dispose()
        {
            base.Dispose();

            _inLineView.FullScaleEvent -= ViewFullScaleEvent;
        }

        /// <summary>
        /// Each Registrate method binds one view property name to a callback that parses the new
        /// text and runs it through the matching setter.
        /// </summary>
        internal void RegisterViewSettings(IPresenterInLineSensorDisplay view)
        {
            RegistrateMaxAmplitude(view);
            RegistrateMinAmplitude(view);
            RegistrateUpperLimit(view);
            RegistrateLowerLimit(view);
            RegistrateRelativeValue(view);
            view.FullScaleEvent += ViewFullScaleEvent;
        }
        /// <summary>
        /// Resets the view's amplitude range to the validator's absolute bounds, formatted in the
        /// current unit.
        /// </summary>
        void ViewFullScaleEvent(object sender, EventArgs e)
        {
            View.MaxAmplitude = ConvertResultToViewString(AmplitudeValidator.MaxValidationSpec.Max);
            View.MinAmplitude = ConvertResultToViewString(AmplitudeValidator.MinValidationSpec.Min);
        }

        /// <summary>
        /// These literal names, like the switch cases in the twiddle handlers, must match the
        /// property names registered in RegisterViewSettings.
        /// </summary>
        internal void UnregisterViewSettings()
        {
            UnRegister("MinAmplitude");
            UnRegister("MaxAmplitude");
            UnRegister("UpperLimit");
            UnRegister("LowerLimit");
            UnRegister("RelativeValue");
        }

        private void RegistrateMaxAmplitude(IInlineSensorDisplayView view)
        {
            Register(view.GetPropertyName(i => i.MaxAmplitude), (v, a) =>
            {
                SetMaxAmplitude(PowerMeterHelper.ToFloat(UnitType, v.MaxAmplitude));
            });
        }

        private void RegistrateMinAmplitude(IInlineSensorDisplayView view)
        {
            Register(view.GetPropertyName(i => i.MinAmplitude), (v, a) =>
            {
                SetMinAmplitude(PowerMeterHelper.ToFloat(UnitType, v.MinAmplitude));
            });
        }

        private void RegistrateUpperLimit(IInlineSensorDisplayView view)
        {
            Register(view.GetPropertyName(i => i.UpperLimit), (v, a) =>
            {
                SetUpperLimit(PowerMeterHelper.ToFloat(UnitType, v.UpperLimit));
            });
        }

        private void RegistrateLowerLimit(IInlineSensorDisplayView view)
        {
            Register(view.GetPropertyName(i => i.LowerLimit), (v, a) =>
            {
                SetLowerLimit(PowerMeterHelper.ToFloat(UnitType, v.LowerLimit));
            });
        }

        private void RegistrateRelativeValue(IInlineSensorDisplayView view)
        {
            Register(view.GetPropertyName(i => i.RelativeValue), (v, a) =>
            {
            });
        }

        /// <summary>
        /// The sender carries the name of the property being stepped. The step is subtracted from
        /// the value currently shown and sent through the normal setter, so validation and the
        /// re-entry guard still apply. For example, an UpperLimit of "10" with a step of 0.5
        /// becomes 9.5 before validation.
        /// </summary>
        protected override void OnTwiddleBackward(object sender)
        {
            var propertyName = (string)sender;

            // The step is taken from the twiddler before the null check, so it is consumed even
            // when no property is named.
            double media = Twiddler.TwiddleBackward()();

            if (propertyName == null)
                return;

            switch (propertyName)
            {
              case "UpperLimit":
                    var upperLimit = PowerMeterHelper.ToFloat(UnitType, View.UpperLimit);
                    float newValueupper = upperLimit - (float)media;
                    SetUpperLimit(newValueupper);

                    break;

                case "LowerLimit":
                    var lowerLimit = PowerMeterHelper.ToFloat(UnitType, View.LowerLimit);
                   float newValuelower = lowerLimit - (float)media;
                   SetLowerLimit(newValuelower);
                    break;

                case "MaxAmplitude":
                    var maxAmp = PowerMeterHelper.ToFloat(UnitType, View.MaxAmplitude);
                    float newValuemaxAmp = maxAmp - (float)media;
                    SetMaxAmplitude(newValuemaxAmp);
                    break;

                case "MinAmplitude":
                    var minAmp = PowerMeterHelper.ToFloat(UnitType, View.MinAmplitude);
                    float newValueminAmp = minAmp - (float)media;
                    SetMinAmplitude(newValueminAmp);
                    break;
            }
        }

        /// <summary>
        /// Mirror of OnTwiddleBackward that adds the step instead of subtracting it; unknown
        /// property names fall through the switch and change nothing.
        /// </summary>
        protected override void OnTwiddleForWard(object sender)
        {
            var propertyName = (string)sender;
            double media = Twiddler.TwiddleForWard()();

            if (propertyName == null)
                return;

            switch (propertyName)
            {
              case "UpperLimit":
                var upperLimit = PowerMeterHelper.ToFloat(UnitType, View.UpperLimit);
                float newValueupper = upperLimit + (float)media;
                SetUpperLimit(newValueupper);
                break;

                case "LowerLimit":
                    var lowerLimit = PowerMeterHelper.ToFloat(UnitType, View.LowerLimit);
                    float newValuelower = lowerLimit + (float) media;
                    SetLowerLimit(newValuelower);
                    break;

                case "MaxAmplitude":
                    var maxAmp = PowerMeterHelper.ToFloat(UnitType, View.MaxAmplitude);
                    float newValuemaxAmp = maxAmp + (float) media;
                    SetMaxAmplitude(newValuemaxAmp);
                    break;

                case "MinAmplitude":
                    var minAmp = PowerMeterHelper.ToFloat(UnitType, View.MinAmplitude);
                    float newValueminAmp = minAmp + (float) media;
                    SetMinAmplitude(newValueminAmp);
                    break;
            }
        }

         /// <summary>
         /// Sends the limits currently shown through validation again, which also updates the meter
         /// for the forward direction and refreshes the pass/fail flags.
         /// </summary>
         internal void SetLimits()
        {
            SetUpperLimit(PowerMeterHelper.ToFloat(UnitType, View.UpperLimit));
            SetLowerLimit(PowerMeterHelper.ToFloat(UnitType, View.LowerLimit));
        }
        /// <summary>
        /// Returns at once while a value is being written back to the view. Otherwise the
        /// validator's result is shown whatever the outcome: an adjusted or out-of-range result is
        /// only logged, never rejected.
        /// </summary>
        private void SetUpperLimit(float newValueIndBm)
        {
            if (IsUpdatingView)
                return;

            ValidationResult eResult = LimitValidator.Validate(newValueIndBm, out var resulValue);

            if (eResult == ValidationResult.Adjusted)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.UpperLimit, MessageEnum.ParamValueAdjustedToClosestAllowableValue);
            }
            else if (eResult == ValidationResult.OutOfAbsoluteRange)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.UpperLimit, MessageEnum.OutOfAbsoluteRange);
            }

            // The guard is set around the write because assigning the view property can call the
            // registered callback, which would otherwise validate again.
            IsUpdatingView = true;
            View.UpperLimit = ConvertResultToViewString(resulValue);
            IsUpdatingView = false;

            // The meter's display limits follow the forward direction only; the reverse limits
            // affect only the pass/fail check below.
            if (_isForwardMeasurement)
                _dcPowerMeter.SetUpperDisplayLimit(resulValue, "");

            UpdateLimitDisplay();
        }

        private void SetLowerLimit(float newValueIndBm)
        {
            if (IsUpdatingView)
                return;

            ValidationResult eResult = LimitValidator.Validate(newValueIndBm, out var resulValue);

            if (eResult == ValidationResult.Adjusted)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.LowerLimit, MessageEnum.ParamValueAdjustedToClosestAllowableValue);
            }
            else if (eResult == ValidationResult.OutOfAbsoluteRange)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.LowerLimit, MessageEnum.OutOfAbsoluteRange);
            }

            IsUpdatingView = true;
            View.LowerLimit = ConvertResultToViewString(resulValue);
            IsUpdatingView = false;

            if (_isForwardMeasurement)
                _dcPowerMeter.SetLowerDisplayLimit(resulValue, "");

            UpdateLimitDisplay();
        }

        /// <summary>
        /// Validates a new maximum against the minimum currently shown in the view. That minimum is
        /// held in the local named max and passed by ref. When the result is Adjusted, the maximum
        /// is set to that minimum plus MinSeperation. For example, a shown minimum of -30 and a
        /// separation of 10 give -20.
        /// </summary>
        private void SetMaxAmplitude(float newValueIndBm)
        {
            if (IsUpdatingView)
                return;

            float max = PowerMeterHelper.ToFloat(UnitType, View.MinAmplitude);
            float min = max;

            ValidationResult eResult = AmplitudeValidator.ValidateMax(newValueIndBm, ref min, out var resulMax);

            if (eResult == ValidationResult.Adjusted)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.MaxAmplitude, MessageEnum.ParamValueAdjustedToClosestAllowableValue);
                resulMax = max + AmplitudeValidator.MinSeperation;
            }
            else if (eResult == ValidationResult.OutOfAbsoluteRange)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.MaxAmplitude, MessageEnum.OutOfAbsoluteRange);
            }

            var newMaxstr = ConvertResultToViewString(resulMax);

            IsUpdatingView = true;
            View.MaxAmplitude = newMaxstr;
            IsUpdatingView = false;

            if (_isForwardMeasurement)
                _dcPowerMeter.MaxAmplitude = resulMax;
        }

        /// <summary>
        /// Validates a new minimum against the maximum currently shown. When the result is
        /// Adjusted, the minimum is set to that maximum minus MinSeperation. For example, a maximum
        /// of 10 and a separation of 10 give 0. Out-of-range results are logged and then shown as
        /// returned by the validator.
        /// </summary>
        private void SetMinAmplitude(float newValueIndBm)
        {
            if (IsUpdatingView)
                return;

            float max = PowerMeterHelper.ToFloat(UnitType, View.MaxAmplitude);
            float min = max;

            ValidationResult eResult = AmplitudeValidator.ValidateMin(newValueIndBm, ref min, out var resulMin);

            if (eResult == ValidationResult.Adjusted)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.MinAmplitude, MessageEnum.ParamValueAdjustedToClosestAllowableValue);
                resulMin = max - AmplitudeValidator.MinSeperation;
            }
            else if (eResult == ValidationResult.OutOfAbsoluteRange)
            {
                MessageCenter.Instance.LogMessage(SourceEnum.Gui, ParamEnum.MinAmplitude, MessageEnum.OutOfAbsoluteRange);
            }

            IsUpdatingView = true;
            View.MinAmplitude = ConvertResultToViewString(resulMin);
            IsUpdatingView = false;

            if (_isForwardMeasurement)
                _dcPowerMeter.MinAmplitude = resulMin;
        }

        /// <summary>
        /// In Watts the value is converted with ToWatt before formatting; every other unit formats
        /// the value as it is.
        /// </summary>
        private string ConvertResultToViewString(float result)
        {
            if (UnitType == TerminatorType.Watts)
            {
                float value = result.ToWatt();
                return PowerMeterHelper.ToViewFormat(TerminatorType.Watts, value);
            }

            return PowerMeterHelper.ToViewFormat(UnitType, result);
        }

        /// <summary>
        /// Does nothing unless limits are switched on in the parent view. Both directions are
        /// checked, each in its own unit and against its own setup, whichever direction this
        /// container handles.
        /// </summary>
        private void UpdateLimitDisplay()
        {
            if (!_parentView.LimitOn) return;

            var forwardReading = PowerMeterHelper.ToFloat(InlineView.FwdUnitType, InlineView.FinalForwardReading);
            var reverseReading = PowerMeterHelper.ToFloat(InlineView.RevUnitType, InlineView.FinalReverseReading);

            var upperForward = PowerMeterHelper.ToFloat(InlineView.FwdUnitType, InlineView.ForwardDisplaySetup.UpperLimit);
            var lowerForward = PowerMeterHelper.ToFloat(InlineView.FwdUnitType, InlineView.ForwardDisplaySetup.LowerLimit);

            var upperReverse = PowerMeterHelper.ToFloat(InlineView.RevUnitType, InlineView.ReverseDisplaySetup.UpperLimit);
            var lowerReverse = PowerMeterHelper.ToFloat(InlineView.RevUnitType, InlineView.ReverseDisplaySetup.LowerLimit);

            // The bounds are inclusive, so a reading passes when lower <= reading <= upper. For
            // example, with lower 0 and upper 10, a reading of 10 passes and 10.5 fails.
            if (forwardReading < lowerForward || forwardReading > upperForward)
            {
                _dcPowerMeter.IsPrimaryReadingPassedLimits = false;
            }
            else
            {
                _dcPowerMeter.IsPrimaryReadingPassedLimits = true;
            }

            if (reverseReading < lowerReverse || reverseReading > upperReverse)
            {
                _dcPowerMeter.IsSecondaryReadingPassedLimits = false;
            }
            else
            {
                _dcPowerMeter.IsSecondaryReadingPassedLimits = true;
            }
        }
    }
}
