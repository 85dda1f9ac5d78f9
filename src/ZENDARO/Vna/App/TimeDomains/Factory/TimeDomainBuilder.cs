/*
 * Sets up time-domain processing for a channel. WithChanInputs stores the channel's buffers, sweep
 * context and per-trace delegates, and builds a channel setup with distance and time range setups.
 * Build creates the wrapper, and GetTimeDomainControl creates one trace setup per trace on first
 * request. Each trace setup is built from the stored inputs indexed by trace number, shares the
 * channel's range setups, and is appended to the channel setup's trace list. The calls must come
 * in the order WithChanInputs, Build, then GetTimeDomainControl, because a trace setup reads the
 * inputs and the wrapper when it is created.
 */
using System;
using System.Collections.Generic;
using ZENDARO.Configurable;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Validations;
using ZENDARO.VnaApp.CMath;
using ZENDARO.VnaApp.PostProcessings;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.Vna.App.LineMediaSetup;
using ZENDARO.Vna.App.Components.TimeDomains;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;

namespace ZENDARO.Vna.App.TimeDomains.Factory
{
    /// <summary>
    /// Instance returns a single shared instance for the process; TimeDomainFactory builds one per
    /// channel. Each call to WithChanInputs replaces the channel setup, while per-trace controls
    /// already cached keep the old inputs.
    /// </summary>
    class TimeDomainBuilder : ITimeDomainBuilder
    {
        private static ITimeDomainBuilder _instance;      
        private IVnaPostProcessingParam _postProcessingParam;
        private ISweepContext _sweepContext;
        private IList<IList<FloatComplex>> _traceInOutBuffers;
        private ITimeDomainSetup _channelSetup;
        private List<Action<bool>> _setTraceProcessingBlockDelegates;
        private TimeDomainWrapper _tdWrapper;
        public static ITimeDomainBuilder Instance()
        {
            return _instance ?? (_instance = new TimeDomainBuilder());
        }

        private readonly Dictionary<TraceEnum, ITimeDomainTraceSetup> _timeDomainControls = new Dictionary<TraceEnum, ITimeDomainTraceSetup>();

        /// <summary>
        /// Accepts a channel name but stores nothing; it returns this so the call can sit in a
        /// chain.
        /// </summary>
        public ITimeDomainBuilder WithChanName(string chanName)
        {
            return this;
        }

        public ITimeDomainBuilder WithChanInputs(IVnaPostProcessingParam postProcessingParam, ISweepContext sweepContext, ILineMediaSetup lineMediaSetup, IList<IList<FloatComplex>> traceInOutBuffers, List<Action<bool>> setTraceProcessingBlockDelegates)
        {
            _postProcessingParam = postProcessingParam;
            _sweepContext = sweepContext;
            _traceInOutBuffers = traceInOutBuffers;            
            _setTraceProcessingBlockDelegates = setTraceProcessingBlockDelegates;
            // The distance range uses a bypass validator stepping by double.Epsilon, while the
            // time range uses the normal sweep validator stepping by the parameter's MinStep. Both
            // read the DistStart and DistStop parameters and set AllowNegativeValue to false.
            _channelSetup = new TimeDomainSetup
            {
                SweepContext = _sweepContext,
                RangeSetups = new Dictionary<TDDisplayUnitEnum, IRangeSetup>
                            {
                                { TDDisplayUnitEnum.Distance, new RangeSetup(GetSweepBypassValidator("DistStart", "DistStop")) {SweepContext = _sweepContext,  AllowNegativeValue = false} },
                                { TDDisplayUnitEnum.Time, new RangeSetup(GetSweepValidator("DistStart", "DistStop")) {SweepContext = _sweepContext, AllowNegativeValue = false} },
                            },
                LineMediaSetup = lineMediaSetup,
                TDTraceSetups = new List<ITimeDomainTraceSetup>()
            };
            return this;
        }
        public ITimeDomainBuilder Build()
        {                        
            // The wrapper's flag is true only when the configured instrument is KittyHawk. Trace
            // setups receive whichever wrapper is stored when they are first created.
            _tdWrapper = new TimeDomainWrapper(SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk);
            return this;
        }

        public ITimeDomainSetup GetTimeDomainChanControl()
        {
            return _channelSetup;
        }

        public ITimeDomainTraceSetup GetTimeDomainControl(TraceEnum traceNum)
        {
            // Each trace is built once, and later calls return the same object.
            if (_timeDomainControls.ContainsKey(traceNum))
                return _timeDomainControls[traceNum];

            var tdControl = BuildTimeDomainControl(traceNum);
            _timeDomainControls.Add(traceNum, tdControl);
            return tdControl;
        }

        private ITimeDomainTraceSetup BuildTimeDomainControl(TraceEnum traceNum)
        {
            // (int)traceNum indexes both the buffer list and the delegate list, so both must be
            // long enough for every trace requested. The setup takes its range setups from the
            // current channel setup and is appended to that setup's trace list.
            // GetMessageShowStatus reads _channelSetup each time it is called, so after a later
            // WithChanInputs it reflects the new channel setup.
            var spec = new TimeDomainTrace(_postProcessingParam, _traceInOutBuffers[(int)traceNum], _setTraceProcessingBlockDelegates[(int)traceNum], _tdWrapper)
            {
                SweepContext = _sweepContext,
                RangeSetups = ((TimeDomainSetup)_channelSetup).RangeSetups,
                GetMessageShowStatus = () => _channelSetup.CalculateMessageActivated
            };

            ((TimeDomainSetup) _channelSetup).TDTraceSetups.Add(spec);
            return spec;
        }

        /// <summary>
        /// Builds start and stop limits from each named parameter's Min, Max, MinStep and default
        /// value, and also passes the start parameter's MinStep as the sweep step.
        /// </summary>
        private static ISweepValidator<double> GetSweepValidator(string startParamName, string stopParamName)
        {
            var startParameter = ParameterFactory.GetParameters().GetDouble(startParamName);
            var startValidation = new ValidationSpec<double>(startParameter.Min, startParameter.Max, startParameter.MinStep)
            {
                DefaultVal = startParameter.DefaultVal
            };
            var stopParameter = ParameterFactory.GetParameters().GetDouble(stopParamName);
            var stopValidation = new ValidationSpec<double>(stopParameter.Min, stopParameter.Max, stopParameter.MinStep)
            {
                DefaultVal = stopParameter.DefaultVal
            };
            return new SweepValidator<double>(startValidation, stopValidation, startParameter.MinStep);
        }

        /// <summary>
        /// Uses the same Min, Max and defaults as GetSweepValidator, but with double.Epsilon, the
        /// smallest positive double, as the step in place of MinStep. It returns a bypass sweep
        /// validator that takes no separate step.
        /// </summary>
        private static ISweepValidator<double> GetSweepBypassValidator(string startParamName, string stopParamName)
        {
            var startParameter = ParameterFactory.GetParameters().GetDouble(startParamName);
            var startValidation = new ValidationSpec<double>(startParameter.Min, startParameter.Max, double.Epsilon)
            {
                DefaultVal = startParameter.DefaultVal
            };
            var stopParameter = ParameterFactory.GetParameters().GetDouble(stopParamName);
            var stopValidation = new ValidationSpec<double>(stopParameter.Min, stopParameter.Max, double.Epsilon)
            {
                DefaultVal = stopParameter.DefaultVal
            };
            return new SweepValidatorBypass<double>(startValidation, stopValidation);
        }
    }
}
