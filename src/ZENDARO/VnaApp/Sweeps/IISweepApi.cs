/*
 * Defines a controller that hands out sweeps through a creator keyed by sweep type, and a
 * frequency sweep whose start, stop and point-count updates pass through swappable validators.
 */
using ZENDARO.Common.Generic;
using ZENDARO.Common.Validations;
using static ZENDARO.VnaApp.VnaEnum;

namespace ZENDARO.VnaApp.Sweeps
{
    public interface ISweepController 
    {
        ILazyObjectCreator<SweepTypeEnum, ISweep> Creator { get; }
    }

    public interface IIFrequencySweep : IFrequencySweep
    {
        ISweepValidator<double> SweepValidator
        {
            get;
            set;
        }

        IValidator<int> NumPointsValidator
        {
            get;
            set;
        }

        void ValidateAndUpdateStart(double value);
        void ValidateAndUpdateStop(double value);
        void ValidateAndUpdateDataPoints(int value);
    }
}
