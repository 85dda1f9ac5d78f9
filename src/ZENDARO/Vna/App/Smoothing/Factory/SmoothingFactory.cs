/*
 * Builds the smoothing post-processing object for a trace, but only when the configured instrument
 * is Sonic; any other instrument gets null. The range-and-precision validator for the smoothing
 * percentage is built from the "Smoothing" parameter and kept in a static field, so every
 * Smoothing object created here shares it.
 */
using System.Collections.Generic;
using ZENDARO.Common.Parameters;
using ZENDARO.Common.Validations;
using ZENDARO.Configurable;
using ZENDARO.VnaApp.CMath;
using static ZENDARO.VnaApp.IntMTConstants;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.Sweeps;
using ZENDARO.VnaApp.Traces;

namespace ZENDARO.Vna.App.Smoothing.Factory
{
    internal class SmoothingFactory
    {
        private static IValidator<float> _validator;

        public static ISmoothing GetSmoothing(IVnaPostProcessingParam postProcessingParam, List<FloatComplex> inOutData, IGroupDelay groupDelay, ISweep<double> freqSweep)
        {
            if (SystemConfigurable.InstrumentName == InstrumentEnum.Sonic)
            {
                // Built on the first Sonic request and reused afterwards, so the parameter's
                // limits are read only once.
                if (_validator == null)
                {
                    IParameter<float> param = ParameterFactory.GetParameters().GetFloat(@"Smoothing");
                    float min = param.Min;
                    float max = param.Max;
                    float minStep = param.MinStep;
                    float defVal = param.DefaultVal;
                    List<ActionFlag> actionFlags = new List<ActionFlag>(1) { ActionFlag.Smoothing };
                    _validator = new RangeAndPrecisionValidator<float>(new ValidationSpecWithActions<ActionFlag, float>(min, max, minStep, defVal, actionFlags));
                }
                return new Smoothing(postProcessingParam, inOutData, freqSweep) { GroupDelay = groupDelay, SmoothingValidator = _validator };
            }
            return null;
        }
    }
}
