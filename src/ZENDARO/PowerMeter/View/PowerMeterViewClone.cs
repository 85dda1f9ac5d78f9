/*
 * Copies the top-level values of a power meter view into a new view for the standard power meter
 * application. Sensor info, the in-line sensor section, the sensor type and the relative mode are
 * not carried over.
 */
namespace ZENDARO.PowerMeter.View
{
    /// <summary>
    /// The extension of clone IPowerMeter
    /// </summary>
    public static class PowerMeterViewClone
    {

        /// <summary>
        /// Clone by copy constructor
        /// </summary>
        /// <param name="source">The power meter view instance</param>
        /// <returns>Clone data of power meter view</returns>
        public static IPowerMeterView Clone(this IPowerMeterView source)
        {
            // Extension entry point that passes the source to CreatePowerMeterView.
            return CreatePowerMeterView(source);
        }

        private static IPowerMeterView CreatePowerMeterView(IPowerMeterView pmView)
        {
            // The fields are assigned value by value; strings and enums need no further copying.
            var pmViewCopy = new PowerMeterView(Core.View.CoreGuiEnum.ApplicationEnum.PowerMeter)
            {
                Unit = pmView.Unit,
                TargetFrequency = pmView.TargetFrequency,
                MaxAmplitude = pmView.MaxAmplitude,
                MinAmplitude = pmView.MinAmplitude,
                UpperLimit = pmView.UpperLimit,
                LowerLimit = pmView.LowerLimit,
                OffsetValue = pmView.OffsetValue,
                RunMode = pmView.RunMode,
                RelativeValue = pmView.RelativeValue,
                RunningAverage = pmView.RunningAverage,
                PowerOffsetUnit = pmView.PowerOffsetUnit,
                ZeroState = pmView.ZeroState,
            };
            // The final power value is set through its setter method after construction, as in the
            // factory.
            pmViewCopy.SetFinalPowerValue(pmView.FinalPowerValue);

            return pmViewCopy;
        }
    }
}
