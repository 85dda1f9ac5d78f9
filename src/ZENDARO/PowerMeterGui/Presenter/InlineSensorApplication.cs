/*
 * Connects an inline power sensor's view to its measurement application and to a separate
 * power-meter display. The constructor reads duty-cycle and CCDF-threshold limits from the
 * parameter collection, registers per-property callbacks that copy view edits into the
 * application, and subscribes to view events. Incoming sensor data arrives through
 * FinalDataHandlerForInLineSensor, which fills the per-mode reading tables, then writes labelled
 * readings, reference levels and limit flags to the display. Relative mode stores a reference
 * value in the application, and that value is subtracted or added when readings and limits are
 * shown. Twiddle steps nudge the duty cycle or CCDF threshold and clamp the result to the
 * parameter limits.
 */
namespace ZENDARO.PowerMeterGui.Presenter
{
    #region Using Directives

    using System;
    using ZENDARO.Common;
    using ZENDARO.Common.Calculator;
    using ZENDARO.Common.Events;
    using ZENDARO.Common.Extensions;
    using ZENDARO.Common.MessageCenters;
    using static ZENDARO.Common.PowerMeterTerminator;
    using ZENDARO.Common.Parameters;
    using ZENDARO.Core.Interfaces.Common.Constants;
    using ZENDARO.Core.Presenter;
    using ZENDARO.Common.Utilities;
    using ZENDARO.Core.View.LinqExressionExtension;
    using ZENDARO.PowerMeter.App;
    using ZENDARO.PowerMeter.View;
    using ZENDARO.PwrGui.View;
    using MskTerminatorType = ZENDARO.Common.Terminator.TerminatorType;

    #endregion

#pragma warning disable 1587
    /// <summary>
    /// <see cref="PropertyContainer{TView,TApp}"/>
    /// </summary>
#pragma warning restore 1587
    internal class InlineSensorApplication : PropertyContainer<IPresenterInLineSensor, IPowerMeasurementInline>
    {
        #region Constructor

#pragma warning disable 1591
        /// <summary>
        /// Parameter limits are read once here, so later changes to "PM_CCDFThreshold" or
        /// "PM_DutyCycle" in the collection do not reach the clamp helpers. Each Register call ties
        /// a view property name to a callback that receives the view and the application.
        /// </summary>
        internal InlineSensorApplication(IPowerMeterView parentView, IPresenterInLineSensor view, IPowerMeasurementInline app, IDisplayPowerMeter dcPowerMeter, IParameterCollection parameters) : base(view, app)
#pragma warning restore 1591
        {
            _parentView = parentView;
            _inlineView = view;
            _dcPowerMeter = dcPowerMeter;
            MaxThreshold = parameters.GetFloat("PM_CCDFThreshold").Max;
            MinThreshold = parameters.GetFloat("PM_CCDFThreshold").Min;
            MaxDutyCycle = parameters.GetFloat("PM_DutyCycle").Max;
            MinDutyCycle = parameters.GetFloat("PM_DutyCycle").Min;

            // Each of these callbacks copies one view property straight into the matching
            // application property when that view property changes.
            Register(view.GetPropertyName(i => i.ModulationType), (v, a) => a.Modulation = v.ModulationType);

            // Duty cycle and CCDF threshold are registered through helpers rather than inline
            // because the twiddle handlers unregister and re-register them around their own view
            // writes.
            RegistrateDutyCycle(view);

            Register(view.GetPropertyName(i => i.VBW), (v, a) => a.VBW = v.VBW);

            RegistrateCCDFThreshold(view);

            Register(view.GetPropertyName(i => i.ForwardDisplayMode), (v, a) => a.ForwardMode = v.ForwardDisplayMode);

            Register(view.GetPropertyName(i => i.ReverseDisplayMode), (v, a) => a.ReverseMode = v.ReverseDisplayMode);
            
            // The relative-mode callbacks ignore their view and app arguments and recompute the
            // stored reference value from the parent view's current reading instead.
            Register(view.GetPropertyName(i => i.FowardRelativeMode), (v, a) => UpdateForwardRelativeValue());

            Register(view.GetPropertyName(i => i.ReverseRelativeMode), (v, a) => UpdateReverseRelativeValue());

            // These handlers are detached in Dispose through _inlineView, which holds the same
            // view instance that is passed here.
            view.UpdateReadingsEvent += View_UpdateReadingsEvent;
            view.SetDataCollectionModeEvent += View_SetDataCollectionModeEvent;

            view.ForwardDisplayModeChangedEvent += View_ForwardDisplayModeChangedEvent;
            view.ReverseDisplayModeChangedEvent += View_ReverseDisplayModeChangedEvent;
            
            // Sets up the twiddler step used by the two twiddle overrides below.
            SetNonFrequencyTwiddlerStep();
        }

        #endregion

        #region Event handlers

#pragma warning disable 1591
        /// <summary>
        /// Calls the base Dispose first, then detaches the four view events that the constructor
        /// attached.
        /// </summary>
        public override void Dispose()
#pragma warning restore 1591
        {
            base.Dispose();
            _inlineView.UpdateReadingsEvent -= View_UpdateReadingsEvent;
            _inlineView.SetDataCollectionModeEvent -= View_SetDataCollectionModeEvent;
            _inlineView.ForwardDisplayModeChangedEvent -= View_ForwardDisplayModeChangedEvent;
            _inlineView.ReverseDisplayModeChangedEvent -= View_ReverseDisplayModeChangedEvent;
        }

#pragma warning disable 1591
        /// <summary>
        /// Adds the two relative-value listeners on top of the base subscriptions.
        /// UnSubscribeAppEvents must remove the same pair.
        /// </summary>
        public override void SubscribeAppEvents()
#pragma warning restore 1591
        {
            base.SubscribeAppEvents();
            App.ForwardRelativeValueChanged += App_ForwardRelativeValueChanged;
            App.ReverseRelativeValueChanged += App_ReverseRelativeValueChanged;
        }

#pragma warning disable 1591
        public override void UnSubscribeAppEvents()
#pragma warning restore 1591
        {
            base.UnSubscribeAppEvents();
            App.ForwardRelativeValueChanged -= App_ForwardRelativeValueChanged;
            App.ReverseRelativeValueChanged -= App_ReverseRelativeValueChanged;
        }

#pragma warning disable 1591
        /// <summary>
        /// Step-down handler: sender is the name of the field to change. Names other than
        /// "CCDFThreshold" and "DutyCycle" fall through the switch and change nothing. The twiddler
        /// step is fetched before the name is checked.
        /// </summary>
        protected override void OnTwiddleBackward(object sender)
#pragma warning restore 1591
        {
            var field = (string) sender;
            var twiddleValue = Twiddler.TwiddleBackward().Invoke();

            if (field == null)
            {
                return;
            }
            switch (field)
            {
                case "CCDFThreshold":
                    {
                        // The threshold text is parsed as Watts and passed through ToWatt, then
                        // the step is subtracted and the result is clamped to [MinThreshold,
                        // MaxThreshold].
                        var thresholdFieldVal = View.CCDFThreshold.ToFloat(TerminatorType.Watts).ToWatt();
                        thresholdFieldVal -= (float) twiddleValue;
                        
                        // The field's registration is removed before the view write and restored
                        // afterward, so the registered view-to-app callback is absent while the
                        // presenter itself sets the view value.
                        UnRegister("CCDFThreshold");
                        View.CCDFThreshold = TmUtilities.Format(ValidateCCDFThreshold(thresholdFieldVal), MskTerminatorType.Watt);
                        RegistrateCCDFThreshold(View);
                    }
                    break;
                case "DutyCycle":
                    {
                        // The duty cycle is handled in percent. For example, with hypothetical
                        // limits of 1 and 99, a field of 1.5 stepped down by 1 gives 0.5, which is
                        // clamped to 1.
                        var dutyCycleField = View.DutyCycle.ToFloat(TerminatorType.Percent);
                        dutyCycleField -= (float)twiddleValue;

                        UnRegister("DutyCycle");
                        View.DutyCycle = ValidateDutyCycle(dutyCycleField).ToViewFormat(TerminatorType.Percent);
                        RegistrateDutyCycle(View);
                    }
                    break;
            }
        }

#pragma warning disable 1591
        /// <summary>
        /// Step-up counterpart of OnTwiddleBackward. It adds the twiddler step instead of
        /// subtracting it and follows the same unregister, write and re-register order.
        /// </summary>
        protected override void OnTwiddleForWard(object sender)
#pragma warning restore 1591
        {
            var field = (string) sender;
            var twiddleValue = Twiddler.TwiddleForWard().Invoke();

            if (field == null)
            {
                return;
            }
            switch (field)
            {
                case "CCDFThreshold":
                    {
                        var thresholdFieldVal = View.CCDFThreshold.ToFloat(TerminatorType.Watts).ToWatt();
                        thresholdFieldVal += (float)twiddleValue;

                        UnRegister("CCDFThreshold");
                        View.CCDFThreshold = TmUtilities.Format(ValidateCCDFThreshold(thresholdFieldVal), MskTerminatorType.Watt);
                        RegistrateCCDFThreshold(View);
                    }
                    break;
                case "DutyCycle":
                    {
                        var dutyCycleField = View.DutyCycle.ToFloat(TerminatorType.Percent);
                        dutyCycleField += (float)twiddleValue;

                        UnRegister("DutyCycle");
                        View.DutyCycle = ValidateDutyCycle(dutyCycleField).ToViewFormat(TerminatorType.Percent);
                        RegistrateDutyCycle(View);
                    }
                    break;
            }
        }

        /// <summary>
        /// Pushes the application's stored forward reference back into the view, formatted as
        /// absolute power.
        /// </summary>
        private void App_ForwardRelativeValueChanged(object sender, EventArgs e)
        {
            View.ForwardRelativeValue = App.ForwardRelativeValue.ToViewFormat(TerminatorType.AbsolutePower);
        }

        private void App_ReverseRelativeValueChanged(object sender, EventArgs e)
        {
            View.ReverseRelativeValue = App.ReverseRelativeValue.ToViewFormat(TerminatorType.AbsolutePower);
        }

        /// <summary>
        /// Any change of display mode turns relative mode off, because the stored reference was
        /// captured for the previous mode's reading.
        /// </summary>
        private void View_ForwardDisplayModeChangedEvent(object sender, OneParamEventArg<MeasurementModeEnum> e)
        {
            DisableForwardRelative();
        }

        private void View_ReverseDisplayModeChangedEvent(object sender, OneParamEventArg<MeasurementModeEnum> e)
        {
            DisableReverseRelative();
        }

        private void View_SetDataCollectionModeEvent(object sender, OneParamEventArg<bool> e)
        {
            App.SetSummaryDataMode(e.Arg1);
        }

        /// <summary>
        /// App.UpdateReadings returns a nullable value. When it is null the view is left unchanged;
        /// otherwise every measurement mode's reading is refreshed.
        /// </summary>
        private void View_UpdateReadingsEvent(object sender, EventArgs e)
        {
            var result = App.UpdateReadings();
            if (!result.HasValue)
            {
                return;
            }
            var sensorReadings = result.Value;

            // UpdateViewReading throws on a mode it has no case for, so this loop needs every enum
            // member to be handled there.
            foreach (var measMode in EnumExtension.GetAllItems<MeasurementModeEnum>())
            {
                UpdateViewReading(measMode, sensorReadings);
            }
        }

        #endregion

        #region Public interface

#pragma warning disable 1591
        /// <summary>
        /// Entry point for each new measurement. The data is stored first so that RefreshDisplay
        /// can redraw from it later.
        /// </summary>
        public void FinalDataHandlerForInLineSensor(IInLineSensorFinalData sensorData)
#pragma warning restore 1591
        {
            _currentSensorData = sensorData;

            // In summary collection mode every mode's reading is refreshed and data-ready is
            // raised, but the display labels and limit flags are not updated.
            if (View.SummaryCollectionMode)
            {
                foreach (var measMode in EnumExtension.GetAllItems<MeasurementModeEnum>())
                {
                    UpdateViewReading(measMode, sensorData.InLineData);
                }
                View.FireDataReadyEvent();
                return;
            }

            // If either selected mode's post-processed value is NaN, the whole update is skipped,
            // including the data-ready event, so the display keeps its previous values.
            if (float.IsNaN(GetForwardReadingFromFinalData(View.ForwardDisplayMode, sensorData.PostInLineData)) || float.IsNaN(GetReverseReadingFromFinalData(View.ReverseDisplayMode, sensorData.PostInLineData)))
            {
                return;
            }

            // Only the two selected modes are refreshed here, and they come from InLineData, while
            // the display labels below use PostInLineData.
            UpdateViewReading(View.ForwardDisplayMode, sensorData.InLineData);
            UpdateViewReading(View.ReverseDisplayMode, sensorData.InLineData);

            UpdateDisplayControlReadings(sensorData);
            UpdateLimitDisplay();
            View.FireDataReadyEvent();
        }

        /// <summary>
        /// Writes six label slots on the selected layout: 0 and 2 hold the forward and reverse
        /// captions, 1 and 3 the readings, and 4 and 5 the reference-level lines, which stay empty
        /// when relative mode is off. The forward result in dB is then passed to SetPowerValue.
        /// </summary>
        internal void UpdateDisplayControlReadings(IInLineSensorFinalData sensorData)
        {
            var fwdMode = View.ForwardDisplayMode;
            var revMode = View.ReverseDisplayMode;

            float fwdAbsReading = GetForwardReadingFromFinalData(fwdMode, sensorData.PostInLineData);
            float revAbsReading = GetReverseReadingFromFinalData(revMode, sensorData.PostInLineData);

            var fwdLabelString = MeasurementModeLookup.ToDisplayStringForward(fwdMode, View.FowardRelativeMode) + " = ";
            var revLabelString = MeasurementModeLookup.ToDisplayStringReverse(revMode, View.ReverseRelativeMode) + " = ";

            _dcPowerMeter.SelectedLayout.SetLabelText(0, fwdLabelString);
            _dcPowerMeter.SelectedLayout.SetLabelText(2, revLabelString);

            var fwdRefString = string.Empty;
            var revRefString = string.Empty;

            float result;
            TerminatorType updatedViewFormFwdUnitType;
            TerminatorType updatedViewFormRevUnitType;

            // In forward relative mode with a Watts unit, the reading is converted to dBm, the
            // reference offset is added, and the shown value is that sum over the reference, both
            // in watts, times 100, displayed as a percent.
            if (View.FowardRelativeMode)
            {
                float refOffset = App.ForwardRelativeValue;

                if (View.FwdUnitType == TerminatorType.Watts)
                {
                    float dBmVal = fwdAbsReading.ToDBm();
                    result = dBmVal + refOffset;
                    float reading = (_calc.Multiple(_calc.Divide(result.ToWatt(), refOffset.ToWatt()), 100));
                    updatedViewFormFwdUnitType = TerminatorType.Percent;
                    View.SetFinalForwardReading(reading.ToViewFormat(updatedViewFormFwdUnitType));
                }
                else
                {
                    //Always xx dB
                    float dBmVal = fwdAbsReading;
                    result = dBmVal + refOffset;

                    updatedViewFormFwdUnitType = TerminatorType.Power;
                    View.SetFinalForwardReading(fwdAbsReading.ToViewFormat(updatedViewFormFwdUnitType));
                }

                var refOffsetString = ToViewFormFwd(refOffset);
                // The reference line uses the forward unit type, formatted through ToViewFormFwd.
                fwdRefString = "Reference Level: " + GetReadingForDisplay(refOffsetString, View.FwdUnitType);
            }
            else
            {
                // Without relative mode, the power value for the display is recovered by parsing
                // the freshly formatted forward reading as absolute power in dB.
                updatedViewFormFwdUnitType = View.FwdUnitType;
                View.SetFinalForwardReading(fwdAbsReading.ToViewFormat(View.FwdUnitType));
                result = (float)TmUtilities.MSKParse(View.FinalForwardReading.View_ConvertPowerString(TerminatorType.AbsolutePower), MskTerminatorType.dB);
            }
            

            float reverseResult;
            // The reverse side mirrors the forward relative logic, but it computes no separate dB
            // result for the display, because only the forward result reaches SetPowerValue.
            if (View.ReverseRelativeMode)
            {
                float refOffset = App.ReverseRelativeValue;

                if (View.RevUnitType == TerminatorType.Watts)
                {
                    float dBmVal = revAbsReading.ToDBm();
                    reverseResult = dBmVal + refOffset;
                    float reading = (_calc.Multiple(_calc.Divide(reverseResult.ToWatt(), refOffset.ToWatt()), 100));
                    updatedViewFormRevUnitType = TerminatorType.Percent;
                    View.SetFinalReverseReading(reading.ToViewFormat(updatedViewFormRevUnitType));
                }
                else
                {
                    updatedViewFormRevUnitType = TerminatorType.Power;
                    View.SetFinalReverseReading(revAbsReading.ToViewFormat(updatedViewFormRevUnitType));
                }

                var refOffsetString = refOffset.ToViewFormat(TerminatorType.AbsolutePower).View_ConvertPowerString(View.RevUnitType);
                revRefString = "Reference Level: " + GetReadingForDisplay(refOffsetString, View.RevUnitType);

            }
            else
            {
                updatedViewFormRevUnitType = View.RevUnitType;
                View.SetFinalReverseReading(revAbsReading.ToViewFormat(updatedViewFormRevUnitType));
            }

            // The parent view receives the forward reading as formatted text after the relative
            // handling above.
            _parentView.SetFinalPowerValue(View.FinalForwardReading);

            string reading1 = GetReadingForDisplay(View.FinalForwardReading, updatedViewFormFwdUnitType);
            string reading2 = GetReadingForDisplay(View.FinalReverseReading, updatedViewFormRevUnitType);
            
            _dcPowerMeter.SelectedLayout.SetLabelText(1, reading1);
            _dcPowerMeter.SelectedLayout.SetLabelText(3, reading2);
            _dcPowerMeter.SelectedLayout.SetLabelText(4, fwdRefString);
            _dcPowerMeter.SelectedLayout.SetLabelText(5, revRefString);
            _dcPowerMeter.SetPowerValue(result);
        }

        /// <summary>
        /// Redraws the display labels from the last stored sensor data. It does nothing for a Peak
        /// sensor or before any data has arrived.
        /// </summary>
        internal void RefreshDisplay()
        {
            if (_parentView.CurrentSensorType == SensorType.Peak)
            {
                return;
            }
            if (_currentSensorData == null)
            {
                return;
            }

            UpdateDisplayControlReadings(_currentSensorData);
        }

        /// <summary>
        /// Sets the forward display range around the selected mode's current reading. Either branch
        /// gives max = reading + 1 + 10% of |reading| and min = reading - 1 - 10% of |reading|,
        /// each rounded to one decimal. For example, a reading of -20 gives a max of -17.0 and a
        /// min of -23.0.
        /// </summary>
        internal void PerformAutoScale()
        {
            var reading = View.ForwardReadings[View.ForwardDisplayMode].ToFloat(View.FwdUnitType);

            var currAmplitude = View.ForwardDisplaySetup.MinAmplitude.ToFloat(View.FwdUnitType);
            
            float newMin, newMax;

            if (reading + 0.1*reading > currAmplitude)
            {
                var newMax1 = reading + 1 + 0.1f*Math.Abs(reading);
                newMax = (float) Math.Round(newMax1, 1);
                var newMin1 = reading - 1 - 0.1f*Math.Abs(reading);
                newMin = (float) Math.Round(newMin1, 1);
            }
            else
            {
                var newMin1 = reading - 1 - 0.1f*Math.Abs(reading);
                newMin = (float) Math.Round(newMin1, 1);
                var newMax1 = reading + 1 + 0.1f*Math.Abs(reading);
                newMax = (float) Math.Round(newMax1, 1);
            }

            // Both bounds are written back as text in the current forward unit through
            // ToViewFormFwd.
            View.ForwardDisplaySetup.MaxAmplitude = ToViewFormFwd(newMax);
            View.ForwardDisplaySetup.MinAmplitude = ToViewFormFwd(newMin);
        }

        /// <summary>
        /// Delegates to the forward display setup's own full-scale routine.
        /// </summary>
        internal void PerformFullScale()
        {
            View.ForwardDisplaySetup.FullScale();
        }

        #endregion

        #region Protected methods

        #endregion

        #region Private helper methods

        /// <summary>
        /// Sets the pass flags only while limits are enabled on the parent view. A reading passes
        /// when it lies within [lower, upper], both ends inclusive.
        /// </summary>
        private void UpdateLimitDisplay()
        {
            if (!_parentView.LimitOn)
            {
                return;
            }

            var fwdVal = View.FinalForwardReading.ToFloat(View.FwdUnitType);
            var revVal = View.FinalReverseReading.ToFloat(View.RevUnitType);

            var fwdUpperLimit = View.ForwardDisplaySetup.UpperLimit.ToFloat(View.FwdUnitType);
            var fwdLowerLimit = View.ForwardDisplaySetup.LowerLimit.ToFloat(View.FwdUnitType);
            var revUpperLimit = View.ReverseDisplaySetup.UpperLimit.ToFloat(View.RevUnitType);
            var revLowerLimit = View.ReverseDisplaySetup.LowerLimit.ToFloat(View.RevUnitType);

            float fwdPowerPreDisplay = fwdVal;
            float revPowerPreDisplay = revVal;
            
            // In relative mode the stored reference is added back before the comparison. For
            // example, a shown value of 1.5 with a reference of -12 is tested as -10.5.
            if (View.FowardRelativeMode)
            {
                fwdPowerPreDisplay = fwdVal + App.ForwardRelativeValue;
            }
            if (View.ReverseRelativeMode)
            {
                revPowerPreDisplay = revVal + App.ReverseRelativeValue;
            }

            if (fwdPowerPreDisplay < fwdLowerLimit || fwdPowerPreDisplay > fwdUpperLimit)
            {
                _dcPowerMeter.IsPrimaryReadingPassedLimits = false;
            }
            else
            {
                _dcPowerMeter.IsPrimaryReadingPassedLimits = true;
            }

            if (revPowerPreDisplay < revLowerLimit || revPowerPreDisplay > revUpperLimit)
            {
                _dcPowerMeter.IsSecondaryReadingPassedLimits = false;
            }
            else
            {
                _dcPowerMeter.IsSecondaryReadingPassedLimits = true;
            }
        }

        /// <summary>
        /// Clears forward relative mode and logs a message only when it was on, so repeated calls
        /// log at most once per switch-off.
        /// </summary>
        private void DisableForwardRelative()
        {
            if (View.FowardRelativeMode)
            {
                View.FowardRelativeMode = false;
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.ForwardRelativeOff);
            }
        }

        private void DisableReverseRelative()
        {
            if (View.ReverseRelativeMode)
            {
                View.ReverseRelativeMode = false;
                MessageCenter.Instance.LogMessage(SourceEnum.MT, MessageEnum.ReverseRelativeOff);
            }
        }

        /// <summary>
        /// Captures the forward reference from the parent view's inline sensor reading for the
        /// current mode. A "--" reading leaves the stored reference unchanged.
        /// </summary>
        private void UpdateForwardRelativeValue()
        {
            var mode = _parentView.InLineSensor.ForwardDisplayMode;
            var reading = _parentView.InLineSensor.ForwardReadings[mode];
            if (reading == "--")
            {
                return;
            }

            switch (mode)
            {
                // Crest factor and CCDF cannot be relative. Relative mode is switched off, and the
                // assignment below then stores 0 if the mode reads as off.
                case MeasurementModeEnum.CrestFactor:
                case MeasurementModeEnum.CCDF:
                    DisableForwardRelative();
                    break;
                // Reverse-only modes are not valid forward display modes and throw here.
                case MeasurementModeEnum.RevAveragePower:
                case MeasurementModeEnum.ReflectionCoeff:
                case MeasurementModeEnum.ReturnLoss:
                case MeasurementModeEnum.VSWR:
                    throw new ArgumentOutOfRangeException();
            }
            // When relative mode is on, the reference is the reading minus the application offset,
            // for example -10 with an offset of 2 gives -12. When it is off, the reference becomes
            // 0.
            App.ForwardRelativeValue = View.FowardRelativeMode ? reading.ToFloat(_parentView.InLineSensor.FwdUnitType) - App.OffsetValue : 0;
        }

        /// <summary>
        /// Reverse counterpart of UpdateForwardRelativeValue. Reflection coefficient, return loss
        /// and VSWR disable relative mode, while forward-only modes throw.
        /// </summary>
        private void UpdateReverseRelativeValue()
        {
            var mode = _parentView.InLineSensor.ReverseDisplayMode;
            var reading = _parentView.InLineSensor.ReverseReadings[mode];
            if (reading == "--")
            {
                return;
            }

            switch (mode)
            {
                case MeasurementModeEnum.ReflectionCoeff:
                case MeasurementModeEnum.ReturnLoss:
                case MeasurementModeEnum.VSWR:
                    DisableReverseRelative();
                    break;
                case MeasurementModeEnum.FwdAveragePower:
                case MeasurementModeEnum.CrestFactor:
                case MeasurementModeEnum.BurstAverageManual:
                case MeasurementModeEnum.BurstAverageAuto:
                case MeasurementModeEnum.PeakEnvelopePower:
                case MeasurementModeEnum.CCDF:
                    throw new ArgumentOutOfRangeException();
            }
            App.ReverseRelativeValue = View.ReverseRelativeMode ? reading.ToFloat(_parentView.InLineSensor.RevUnitType) - App.OffsetValue : 0;
        }

        /// <summary>
        /// Stores one mode's reading as text in the forward or reverse reading table. Power modes
        /// use the sensor's unit type, crest factor and return loss use Power, CCDF uses Percent,
        /// and reflection coefficient and VSWR are unitless.
        /// </summary>
        private void UpdateViewReading(MeasurementModeEnum measMode, InlineSensorMeasurements readings)
        {
            switch (measMode)
            {
                case MeasurementModeEnum.FwdAveragePower:
                case MeasurementModeEnum.BurstAverageManual:
                case MeasurementModeEnum.BurstAverageAuto:
                case MeasurementModeEnum.PeakEnvelopePower:
                    {
                        var reading = GetForwardReadingFromFinalData(measMode, readings);
                        View.ForwardReadings[measMode] = reading.ToViewFormat(_parentView.InLineSensor.FwdUnitType);
                    }
                    break;
                case MeasurementModeEnum.CrestFactor:
                    {
                        var reading = GetForwardReadingFromFinalData(measMode, readings);
                        View.ForwardReadings[measMode] = reading.ToViewFormat(TerminatorType.Power);
                    }
                    break;
                case MeasurementModeEnum.CCDF:
                    {
                        var reading = GetForwardReadingFromFinalData(measMode, readings);
                        View.ForwardReadings[measMode] = reading.ToViewFormat(TerminatorType.Percent);
                    }
                    break;

                case MeasurementModeEnum.RevAveragePower:
                    {
                        var reading = GetReverseReadingFromFinalData(measMode, readings);
                        View.ReverseReadings[measMode] = reading.ToViewFormat(_parentView.InLineSensor.RevUnitType);
                    }
                    break;
                case MeasurementModeEnum.ReflectionCoeff:
                case MeasurementModeEnum.VSWR:
                    {
                        var reading = GetReverseReadingFromFinalData(measMode, readings);
                        View.ReverseReadings[measMode] = reading.ToViewFormat(TerminatorType.Unitless);
                    }
                    break;
                case MeasurementModeEnum.ReturnLoss:
                    {
                        var reading = GetReverseReadingFromFinalData(measMode, readings);
                        View.ReverseReadings[measMode] = reading.ToViewFormat(TerminatorType.Power);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("measMode");
            }
        }

        /// <summary>
        /// Prepares view text for a label by turning commas into spaces. Percent text additionally
        /// has every space removed, so the number and unit run together. Any other terminator type
        /// throws.
        /// </summary>
        private string GetReadingForDisplay(string viewReading, TerminatorType termType)
        {
            switch (termType)
            {
                case TerminatorType.Watts:
                case TerminatorType.AbsolutePower:
                case TerminatorType.Power:
                case TerminatorType.Unitless:
                    return viewReading.Replace(",", " ");
                case TerminatorType.Percent:
                    return viewReading.Replace(",", " ").Replace(" ", "");
                default:
                    throw new ArgumentOutOfRangeException("termType");
            }
        }

        /// <summary>
        /// Picks the forward value for a mode. Power modes pass through ToWatt when the forward
        /// unit is Watts, while crest factor and CCDF are returned as stored. Reverse modes throw.
        /// </summary>
        private float GetForwardReadingFromFinalData(MeasurementModeEnum forwardMeasMode, InlineSensorMeasurements sensorData)
        {
            float reading;

            switch (forwardMeasMode)
            {
                case MeasurementModeEnum.FwdAveragePower:
                    reading = View.FwdUnitType == TerminatorType.Watts ? sensorData.ForwardAveragePower.ToWatt() : sensorData.ForwardAveragePower;
                    break;
                case MeasurementModeEnum.CrestFactor:
                    reading = sensorData.CrestFactor;
                    break;
                case MeasurementModeEnum.BurstAverageManual:
                    reading = View.FwdUnitType == TerminatorType.Watts ? sensorData.BurstAverageManual.ToWatt() : sensorData.BurstAverageManual;
                    break;
                case MeasurementModeEnum.BurstAverageAuto:
                    reading = View.FwdUnitType == TerminatorType.Watts ? sensorData.BurstAverageAuto.ToWatt() : sensorData.BurstAverageAuto;
                    break;
                case MeasurementModeEnum.PeakEnvelopePower:
                    reading = View.FwdUnitType == TerminatorType.Watts ? sensorData.PeakEnvelopePower.ToWatt() : sensorData.PeakEnvelopePower;
                    break;
                case MeasurementModeEnum.CCDF:
                    reading = sensorData.CCDF;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("forwardMeasMode");
            }
            return reading;
        }

        /// <summary>
        /// Picks the reverse value for a mode. Only reverse average power is converted to watts,
        /// and only when the reverse unit is Watts. Forward modes throw.
        /// </summary>
        private float GetReverseReadingFromFinalData(MeasurementModeEnum reverseMeasMode, InlineSensorMeasurements sensorData)
        {
            float reading;

            switch (reverseMeasMode)
            {
                case MeasurementModeEnum.RevAveragePower:
                    reading = View.RevUnitType == TerminatorType.Watts ? sensorData.ReverseAveragePower.ToWatt() : sensorData.ReverseAveragePower;
                    break;
                case MeasurementModeEnum.ReflectionCoeff:
                    reading = sensorData.ReflectionCoefficient;
                    break;
                case MeasurementModeEnum.ReturnLoss:
                    reading = sensorData.ReturnLoss;
                    break;
                case MeasurementModeEnum.VSWR:
                    reading = sensorData.StandingWaveRatio;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("reverseMeasMode");
            }
            return reading;
        }

        /// <summary>
        /// Clamps to [MinDutyCycle, MaxDutyCycle]. Values inside the range, including both ends,
        /// are returned unchanged.
        /// </summary>
        private float ValidateDutyCycle(float dutyCycle)
        {
            var ret = dutyCycle;
            if (dutyCycle < MinDutyCycle)
            {
                ret = MinDutyCycle;
            }
            else if (dutyCycle > MaxDutyCycle)
            {
                ret = MaxDutyCycle;
            }
            return ret;
        }
        
        /// <summary>
        /// Clamps to [MinThreshold, MaxThreshold] in the same way as ValidateDutyCycle.
        /// </summary>
        private float ValidateCCDFThreshold(float threshold)
        {
            var ret = threshold;
            if (threshold < MinThreshold)
            {
                ret = MinThreshold;
            }
            else if (threshold > MaxThreshold)
            {
                ret = MaxThreshold;
            }
            return ret;
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Builds a new formatter on each access, so it always converts with the forward unit type
        /// in effect at call time.
        /// </summary>
        private Func<float, string> ToViewFormFwd { get { return (p => p.ToViewFormat(TerminatorType.AbsolutePower).View_ConvertPowerString(View.FwdUnitType)); } }

        #endregion

        #region Inline sensor registration helpers

        /// <summary>
        /// Registered callback that parses the view duty cycle as a percent, clamps it, and stores
        /// it in the application. A view value outside the limits is therefore sent to the
        /// application clamped, while the view text itself is left as entered.
        /// </summary>
        private void RegistrateDutyCycle(IPresenterInLineSensor view)
        {
            Register(view.GetPropertyName(i => i.DutyCycle), (v, a) =>
                    {
                        var dutyCycle = ValidateDutyCycle(v.DutyCycle.ToFloat(TerminatorType.Percent));
                        a.DutyCycle = dutyCycle;
                    });

        }

        /// <summary>
        /// Registered callback that parses the view threshold as Watts, clamps it, and stores it in
        /// the application as Threshold.
        /// </summary>
        private void RegistrateCCDFThreshold(IPresenterInLineSensor view)
        {
            Register(view.GetPropertyName(i => i.CCDFThreshold), (v, a) =>
                    {
                        var threshold = ValidateCCDFThreshold(v.CCDFThreshold.ToFloat(TerminatorType.Watts));
                        a.Threshold = threshold;
                    });

        }
        #endregion

        #region Private fields
        /// <summary>
        /// Used for the sensor type check, the limit-enable flag, the inline sensor readings used
        /// by relative mode, and the final power text.
        /// </summary>
        private readonly IPowerMeterView _parentView;
        private readonly IPresenterInLineSensor _inlineView;
        /// <summary>
        /// Receives label text, the power value and the pass-limit flags.
        /// </summary>
        private readonly IDisplayPowerMeter _dcPowerMeter;
        /// <summary>
        /// Used only for the percent ratio in relative Watts mode.
        /// </summary>
        private readonly FloatCalculator _calc = new FloatCalculator();
        /// <summary>
        /// Null until the first call to FinalDataHandlerForInLineSensor, after which it holds the
        /// most recent data for RefreshDisplay.
        /// </summary>
        private IInLineSensorFinalData _currentSensorData;
        #endregion

        #region Protected fields
        ///<summary>
        /// Upper limit of the CCDF threshold. 
        ///</summary>
        protected readonly float MaxThreshold;
        
        ///<summary> 
        /// Lower limit of the CCDF threshold. 
        ///</summary>
        protected readonly float MinThreshold;

        ///<summary>
        /// Upper limit of the duty cycle. 
        ///</summary>
        protected readonly float MaxDutyCycle;

        ///<summary>
        /// Lower limit of the duty cycle. 
        ///</summary>
        protected readonly float MinDutyCycle;
        #endregion
    }
}
