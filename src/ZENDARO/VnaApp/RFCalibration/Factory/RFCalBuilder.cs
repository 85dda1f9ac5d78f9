/*
 * Builds the RF calibration object graph for one application name and channel. Callers configure
 * the shared builder with the With* methods and then call Build, which reads those inputs. Build
 * creates the sweep and point-count validators, a calibration context, standard and interpolated
 * repositories, a state controller, the cal access and a processing control. It adds a factory cal
 * stage only on KittyHawk and an InstaCal object only when that application is available. The
 * builder also listens for changes to the maximum system frequency and raises the upper limits of
 * the interpolated sweep validator to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Validations;
using ZENDARO.Configurable;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.PostProcessings;
using ZENDARO.Ham.Vna;
using ZENDARO.VnaApp.Calibrations.Core;
using ZENDARO.VnaApp.CalKits;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.RFCalibration.Characterization;
using ZENDARO.VnaApp.RFCalibration.StateController;
using ZENDARO.VnaApp.RFCalibration.Validations;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Vna.App.Components.RFCalibration.Validations;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;

namespace ZENDARO.VnaApp.RFCalibration.Factory
{
    internal class RFCalBuilder : IRFCalBuilder
    {
        string _appName;
        ChannelEnum _channelNum;
        /// <summary>
        /// The shared builder returned by Instance(); it is created on the first call.
        /// </summary>
        static IRFCalBuilder _instance;
        readonly IParameter<double> _freqSpanParam = ParameterFactory.GetParameters().GetDouble("FreqSpan");

        internal RFCalBuilder()
        {
            // The handler stays subscribed for the builder's lifetime and acts on the validators
            // made by the most recent Build.
            ConfigurableNotification.Instance.MaxSystemFreqChanged += SystemConfigurableMaxSystemFreqChanged;
        }

        void SystemConfigurableMaxSystemFreqChanged(object sender, EventArgs e)
        {
            // The interpolated validator exists only after Build has run CreateSweepValidators, so
            // earlier notifications are ignored.
            if (InterpolatedCalSweepValidator == null)
                return;

            // Only the interpolated start and stop limits follow the new maximum; the fixed and
            // adjustable specs are not touched here.
            InterpolatedCalSweepValidator.StartValidationSpec.Max = SystemConfigurable.MaxSystemFreq;
            InterpolatedCalSweepValidator.StopValidationSpec.Max = SystemConfigurable.MaxSystemFreq;
        }

        IRFCalInput RFCalInput { get; set; }

        IInstaCalModule InstaCalHWControl { get; set; }

        public static IRFCalBuilder Instance()
        {
            return _instance ?? (_instance = new RFCalBuilder());
        }

        ISweepValidator<double> FixedCalOnSweepValidator { get; set; }
        ISweepValidator<double> AdjustableCalOnSweepValidator { get; set; }
        ISweepValidator<double> InterpolatedCalSweepValidator { get; set; }
        IValidator<int> FixedCalOnNumPointsValidator { get; set; }
        IValidator<int> AdjustableCalOnNumPointsValidator { get; set; }
        IValidator<int> InterpolatedNumPointsValidator { get; set; }
        List<ActionFlag> CalOnActions { get; set; }

        public IRFCalOutput Build()
        {
            var moduleCreator = new CalModuleCreator(_appName, _channelNum);
            var calSetting = new RFCalSetting(RFCalInput.MaxPortAvailable, moduleCreator);
            // Must run before the context is built, because the With*Validator calls below read
            // the properties this sets.
            CreateSweepValidators();

            var calContext = new RFCalContext(RFCalInput,
                    new StandardCal(RFCalInput, RFCalInput.SweepContext),
                    new FlexCal(RFCalInput, RFCalInput.SweepContext))
                .WithFixedCalOnValidator(FixedCalOnSweepValidator, FixedCalOnNumPointsValidator, CalOnActions)
                .WithAdjustableCalOnValidator(AdjustableCalOnSweepValidator, AdjustableCalOnNumPointsValidator)
                .WithInterpolationValidator(InterpolatedCalSweepValidator, InterpolatedNumPointsValidator)
                .WithFactoryCal(RFCalInput.HwQuery);

            var standardCalRepositry = new CalRepositryStandard(RFCalInput, moduleCreator, calSetting, calContext);
            var flexCalRepositry = new CalRepositryInterpolated(RFCalInput, moduleCreator, calSetting, calContext);

            var stateController = CreateCalStateController(standardCalRepositry, flexCalRepositry);
            // calSetting was created before the repositories existed, so its state controller is
            // attached afterwards.
            calSetting.StateController = stateController;

            var calAccess = CalFactory.GetBaseCal(_appName, _channelNum, new CalCoreInput(RFCalInput, calContext, calSetting));
            // moduleCreator was created before calAccess existed, so the link is set here once
            // both are available.
            moduleCreator.CalAccess = calAccess;

            // On KittyHawk this creates a factory cal; elsewhere it is null. That null decides
            // both the processing-control type below and whether getActionContexts includes a
            // factory cal.
            FactoryCal factoryCal = SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk
                ? new FactoryCal(calAccess, calContext, RFCalInput.SweepContext)
                : null;

            IPostProcessingControl processingControl;
            if (factoryCal == null)
            {
                processingControl = new RFCalProcessingControl(RFCalInput, calAccess, calContext);
            }
            else
            {
                var twoStageControl = new RFCalTwoStageProcessingControl(RFCalInput, calAccess, calContext);
                twoStageControl.FactoryCal = factoryCal;
                processingControl = twoStageControl;
            }

            // The temperature tolerance comes from the parameter's default value, not from any
            // value a user has set.
            var temperatureMonitor = new CalTemperatureMonitor(RFCalInput.TemperatureAccess,
                ParameterFactory.GetParameters().GetFloat("RFCalTemperatureTolerance").DefaultVal);

            var calibrator = new RFCalibrator(stateController, moduleCreator, processingControl, temperatureMonitor, calContext, factoryCal)
            {
                CalSetting = calSetting,
                CalKitAccess = CalKitFactory.GetCalKits(_appName)
            };

            // The initial calibration is SOLT full one-port on port 1, and the module creator's
            // current cal is set to match.
            calAccess.OrderCal(CalMethod.SOLT, CalType.FullOnePort, PortNumberEnum.Port1, false, false);
            moduleCreator.SetCurrentCal(CalMethod.SOLT, LineType.Coaxial, PortNumberEnum.Port1,
                CalConst.CalTypeSubEnum.Reflection, CalMeasurementType.Normal, false, false);

            standardCalRepositry.CalAccess = calAccess;
            flexCalRepositry.CalAccess = calAccess;

            RFInstaCal instaCal = null;
            if (SystemConfigurable.AvailableApplications.ContainsKey(ApplicationBitMask.InstaCal))
            {
                var characterization = new InstaCalCharacterization(ZENDARO.Common.Utilities.Constants.InstaCalDirectory, InstaCalHWControl);
                // Copied into a local so the Commit lambda keeps the input seen at Build time,
                // even if WithModuleInput later replaces the property.
                var rfCalInput = RFCalInput;
                instaCal = new RFInstaCal(InstaCalHWControl, characterization, calibrator, calAccess,
                    () => rfCalInput.Commit(), rfCalInput.SweepContext);
            }

            Func<List<IRFCalActionContext>> getActionContexts;
            if (factoryCal != null)
            {
                // Evaluated on every call, so calibrator.Interpolation is read at call time. For
                // example, with interpolation on, the list is [flexCalRepositry, factoryCal].
                getActionContexts = () =>
                {
                    var contexts = new List<IRFCalActionContext>();
                    if (calibrator.Interpolation)
                        contexts.Add(flexCalRepositry);
                    else
                        contexts.Add(standardCalRepositry);
                    contexts.Add(factoryCal);
                    return contexts;
                };
            }
            else
            {
                getActionContexts = () =>
                {
                    var contexts = new List<IRFCalActionContext>();
                    if (calibrator.Interpolation)
                        contexts.Add(flexCalRepositry);
                    else
                        contexts.Add(standardCalRepositry);
                    return contexts;
                };
            }

            return new RfCalOutput(calibrator, processingControl, instaCal) { GetRFCalActionContext = getActionContexts };
        }

        public IRFCalBuilder WithNameInfo(string appName, ChannelEnum chanNum)
        {
            _appName = appName;
            _channelNum = chanNum;
            return this;
        }

        public IRFCalBuilder WithModuleInput(IRFCalInput rfCalInput)
        {
            RFCalInput = rfCalInput;
            return this;
        }

        public IRFCalBuilder WithInstaCalHWControl(IInstaCalModule instaCalModule)
        {
            InstaCalHWControl = instaCalModule;
            return this;
        }

        /// <summary>
        /// Registers the four states; the standard repository is the base, and the interpolated
        /// repository is added through WithInterpolatedCal.
        /// </summary>
        ICalStateController CreateCalStateController(ICalRepositry standardCalRepo, ICalRepositry flexCalRepo)
        {
            var states = new Dictionary<CalStateEnum, ICalState>
            {
                { CalStateEnum.MeasurementState, new MeasurementState() },
                { CalStateEnum.CalibrationState, new CalibrationState(RFCalInput.PostProcessingParam, RFCalInput.MessageQueue) },
                { CalStateEnum.CalOnState, new CalOnState() },
                { CalStateEnum.CalOffState, new CalOffState() }
            };
            return new CalStateController(states, standardCalRepo).WithInterpolatedCal(flexCalRepo);
        }

        void CreateSweepValidators()
        {
            var sweepValidator = RFCalInput.SweepContext.SweepValidator;
            // These casts require each spec to implement IValidationActions<ActionFlag>; if one
            // does not, the cast throws InvalidCastException.
            var startActions = ((IValidationActions<ActionFlag>)sweepValidator.StartValidationSpec).ActionNeeded;
            var stopActions = ((IValidationActions<ActionFlag>)sweepValidator.StopValidationSpec).ActionNeeded;
            var numPointsActions = ((IValidationActions<ActionFlag>)RFCalInput.SweepContext.NumPointsValidator.ValidationSpec).ActionNeeded;

            // On KittyHawk no extra actions are added. Other instruments also add CalOffRequired
            // and CalInvalidated to every start, stop and point-count action list.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk)
                CalOnActions = new List<ActionFlag>();
            else
                CalOnActions = new List<ActionFlag>(2) { ActionFlag.CalOffRequired, ActionFlag.CalInvalidated };

            var startWithCalOn = ConcatAction(CalOnActions, startActions);
            var stopWithCalOn = ConcatAction(CalOnActions, stopActions);
            var numPointsWithCalOn = ConcatAction(CalOnActions, numPointsActions);

            var startSpec = new StartValidationSpecWithCalOn(startWithCalOn);
            var stopSpec = new StopValidationSpecWithCalOn(stopWithCalOn);
            // This one spec instance is shared by the adjustable and fixed validators, so its
            // point-count limits apply to both.
            var numPointsSpec = new DataPointsValidationSpecWithCalOn(numPointsWithCalOn)
            {
                Min = VnaConfigurable.MinNumPoints,
                Max = VnaConfigurable.MaxNumPoints
            };

            AdjustableCalOnNumPointsValidator = new DataPointsValidatorWithCalOn(numPointsSpec);
            AdjustableCalOnSweepValidator = new AdjustableFreqSweepValidatorWithCalOn(startSpec, stopSpec, numPointsSpec);
            FixedCalOnNumPointsValidator = new RangeValidator<int>(numPointsSpec);
            FixedCalOnSweepValidator = new FixedFreqSweepValidatorWithCalOn(startSpec, stopSpec, numPointsSpec);

            // The interpolated specs span the full system frequency range, and their maximum is
            // later updated by the frequency-change handler. The step is FreqSpan's minimum step,
            // and the minimum span is FreqSpan's minimum.
            var interpolatedStartSpec = new SweepValidationSpecWithActions<ActionFlag, double>(
                SystemConfigurable.MinSystemFreq, SystemConfigurable.MaxSystemFreq, _freqSpanParam.MinStep, startWithCalOn);
            var interpolatedStopSpec = new SweepValidationSpecWithActions<ActionFlag, double>(
                SystemConfigurable.MinSystemFreq, SystemConfigurable.MaxSystemFreq, _freqSpanParam.MinStep, stopWithCalOn);
            InterpolatedCalSweepValidator = new SweepAndPrecisionValidator<double>(interpolatedStartSpec, interpolatedStopSpec, _freqSpanParam.Min);

            var interpolatedNumPointsSpec = new ValidationSpecWithActions<ActionFlag, int>(
                VnaConfigurable.MinNumPoints, VnaConfigurable.MaxNumPoints, numPointsWithCalOn);
            InterpolatedNumPointsValidator = new RangeValidator<int>(interpolatedNumPointsSpec);
        }

        List<ActionFlag> ConcatAction(IEnumerable<ActionFlag> actions, IEnumerable<ActionFlag> targetList)
        {
            // Returns a new list holding the target's items first, then any actions not already
            // present. For example, target [X, CalOffRequired] plus actions [CalOffRequired,
            // CalInvalidated] gives [X, CalOffRequired, CalInvalidated]. Neither input list is
            // modified.
            var rtnList = new List<ActionFlag>(targetList);
            foreach (var action in actions.Where(action => !rtnList.Contains(action)))
            {
                rtnList.Add(action);
            }
            return rtnList;
        }
    }
}
