/*
 * Bundles the read-only inputs of a calibration core: post-processing parameters, S-parameter
 * data, sweep context, RF cal coefficients and cal settings.
 */
using ZENDARO.VnaApp.Datas;
using ZENDARO.VnaApp.PostProcessings;
using ZENDARO.VnaApp.RFCalibration;
using ZENDARO.VnaApp.Sweeps;

namespace ZENDARO.VnaApp.Calibrations.Core
{
    public interface ICalCoreInput
    {
        IVnaPostProcessingParam PostProcessingParam { get; }

        ISParamDataCollection SParamData { get; }

        ISweepContext SweepContext { get; }

        IRFCalCoefficientCollection RFCalCoefficients { get; }

        IRFCalSetting CalSetting { get; }
    }
}
