/*
 * Builds the channel's frequency sweep along with the validators that bound its start, stop and
 * point count, and keeps the frequency limits in step with the system's maximum frequency. Each
 * BuildObjects call rebuilds the validators from the current system limits and parameters. It then
 * hands them, with a bypass pair, to a new LinearFrequencySweep. WithBypassValidators must run
 * before BuildObjects for its pair to be used; otherwise the build makes a bypass pair that shares
 * the normal validators' specs. The maximum-frequency handler edits whichever validators the last
 * build left in the fields.
 */
using ZENDARO.Common.Generic;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Validations;
using ZENDARO.VnaApp.Sweeps;
using VnaEnum = ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Factory
{
	internal class SweepCreator : LazyObjectCreator<VnaEnum.SweepTypeEnum, ISweep>
	{
		private readonly ISweepContext _sweepContext;
		private readonly ZENDARO.Core.MessageQueues.IRawMessageQueue _messageQueue;

		/// <summary>
		/// Read once per creator; its MinStep sets the start and stop precision, and its Min is
		/// passed to the sweep validator.
		/// </summary>
		private readonly IParameter<double> _freqSpanParam = ParameterFactory.GetParameters().GetDouble("FreqSpan");
		private readonly IParameter<int> _numPtsParam = ParameterFactory.GetParameters().GetInt("DataPoints");

		/// <summary>
		/// The validator fields stay null until BuildFreqSweepValidators runs, and each build
		/// replaces them.
		/// </summary>
		private IValidator<int> _numPointsValidator;
		private IValidator<int> _cwPointsValidator;
		private ISweepValidator<double> _sweepValidator;
		private IValidator<int> _numPointsValidatorBypass;
		private ISweepValidator<double> _sweepValidatorBypass;
		/// <summary>
		/// Set only when WithBypassValidators received both validators; it stops later builds from
		/// overwriting the caller's pair.
		/// </summary>
		private bool _callerBypassValidators;

		public SweepCreator(ISweepContext sweepContext, ZENDARO.Core.MessageQueues.IRawMessageQueue messageQueue)
		{
			_sweepContext = sweepContext;
			_messageQueue = messageQueue;

			// A later change of the system maximum frequency then moves the upper limit of the
			// validators currently held in the fields.
			Configurable.ConfigurableNotification.Instance.MaxSystemFreqChanged += new System.EventHandler(SystemConfigurableMaxSystemFreqChanged);
		}

		private void SystemConfigurableMaxSystemFreqChanged(object sender, System.EventArgs e)
		{
			// The null checks cover the time before the first build; when the specs are shared,
			// the same spec objects are simply set twice.
			if (_sweepValidator != null)
			{
				_sweepValidator.StartValidationSpec.Max = Configurable.SystemConfigurable.MaxSystemFreq;
				_sweepValidator.StopValidationSpec.Max = Configurable.SystemConfigurable.MaxSystemFreq;
			}

			if (_sweepValidatorBypass != null)
			{
				_sweepValidatorBypass.StartValidationSpec.Max = Configurable.SystemConfigurable.MaxSystemFreq;
				_sweepValidatorBypass.StopValidationSpec.Max = Configurable.SystemConfigurable.MaxSystemFreq;
			}
		}

		/// <summary>
		/// This overload passes the supplied collection to the base, but sets no message queue and
		/// does not subscribe to the maximum-frequency notification.
		/// </summary>
		public SweepCreator(ISweepContext sweepContext, IObjectCollection<VnaEnum.SweepTypeEnum, ISweep> sweeps)
			: base(sweeps)
		{
			_sweepContext = sweepContext;
		}

		public SweepCreator WithBypassValidators(ISweepValidator<double> sweepValidatorBypass, IValidator<int> numPointsValidatorBypass)
		{
			// If either argument is null, the call changes nothing and any earlier bypass pair
			// stays in place.
			if (sweepValidatorBypass != null && numPointsValidatorBypass != null)
			{
				_sweepValidatorBypass = sweepValidatorBypass;
				_numPointsValidatorBypass = numPointsValidatorBypass;
				_callerBypassValidators = true;
			}

			// Returns the creator so the call can be chained right after construction.
			return this;
		}

		/// <summary>
		/// The requested type is never read: every call yields a LinearFrequencySweep with freshly
		/// built validators and a new SweepConfiguration.
		/// </summary>
		public override ISweep BuildObjects(VnaEnum.SweepTypeEnum value)
		{
			BuildFreqSweepValidators();

			ISweep sweep = new ZENDARO.VnaApp.Sweeps.LinearFrequencySweep(_sweepValidator, _numPointsValidator, _cwPointsValidator, _sweepContext, _messageQueue).
				WithBypassValidators(_sweepValidatorBypass, _numPointsValidatorBypass);
			(sweep as LinearFrequencySweep).SweepConfig = new SweepConfiguration(_sweepContext);

			return sweep;
		}

		public override ISweep CreateDefaultObject()
		{
			// Records the linear sweep as the current type before building it.
			CurrentType = VnaEnum.SweepTypeEnum.LinearFrequencySweep;
			return BuildObjects(CurrentType);
		}

		private void BuildFreqSweepValidators()
		{
			// Build the range validator.
			var rangeActionFlagList = new System.Collections.Generic.List<IntMTConstants.ActionFlag>
				{
					IntMTConstants.ActionFlag.FrequcneyListChanged,
					IntMTConstants.ActionFlag.SweepChanged
				};

			// Both specs allow the whole system range in MinStep increments and share one
			// action-flag list. The start defaults to the minimum and the stop to the maximum, so
			// a new sweep covers the full range.
			IValidationSpec<double> rangeStartValidationSpec = new SweepValidationSpecWithActions<IntMTConstants.ActionFlag, double>(Configurable.SystemConfigurable.MinSystemFreq, Configurable.SystemConfigurable.MaxSystemFreq, _freqSpanParam.MinStep, rangeActionFlagList);
			rangeStartValidationSpec.DefaultVal = Configurable.SystemConfigurable.MinSystemFreq;

			IValidationSpec<double> rangeStopValidationSpec = new SweepValidationSpecWithActions<IntMTConstants.ActionFlag, double>(Configurable.SystemConfigurable.MinSystemFreq, Configurable.SystemConfigurable.MaxSystemFreq, _freqSpanParam.MinStep, rangeActionFlagList);
			rangeStopValidationSpec.DefaultVal = Configurable.SystemConfigurable.MaxSystemFreq;

			// Unless the caller supplied bypass validators, the normal validator and the bypass
			// validator share the same two specs, so a limit change made through either one applies to both.
			_sweepValidator = new SweepAndPrecisionValidator<double>(rangeStartValidationSpec, rangeStopValidationSpec, _freqSpanParam.Min);
			if (!_callerBypassValidators)
			{
				_sweepValidatorBypass = new SweepValidatorBypass<double>(rangeStartValidationSpec, rangeStopValidationSpec);
			}

			// Build the points validator.
			var numPtsActionFlagList = new System.Collections.Generic.List<IntMTConstants.ActionFlag>
				{
					IntMTConstants.ActionFlag.FrequcneyListChanged,
					IntMTConstants.ActionFlag.SweepChanged
				};

			// The swept points range is the DataPoints parameter's Min to Max.
			IValidationSpec<int> numPtsValidationSpec = new ValidationSpecWithActions<IntMTConstants.ActionFlag, int>(_numPtsParam.Min, _numPtsParam.Max, numPtsActionFlagList);
			numPtsValidationSpec.DefaultVal = _numPtsParam.DefaultVal;
			_numPointsValidator = new RangeValidator<int>(numPtsValidationSpec);

			// The CW points spec differs only in its lower bound of 1, and it gets no bypass
			// counterpart.
			IValidationSpec<int> cwNumPtsValidationSpec = new ValidationSpecWithActions<IntMTConstants.ActionFlag, int>(1, _numPtsParam.Max, numPtsActionFlagList);
			cwNumPtsValidationSpec.DefaultVal = _numPtsParam.DefaultVal;
			_cwPointsValidator = new RangeValidator<int>(cwNumPtsValidationSpec);

			if (!_callerBypassValidators)
			{
				// The bypass points validator wraps the same spec object as the normal points
				// validator.
				_numPointsValidatorBypass = new ValidatorBypass<int>(numPtsValidationSpec);
			}
		}
	}
}
