/*
 * Builds the view for the standard power meter application from the stored parameter collection.
 * GetView caches one shared instance in a static field, and GetNewInstance builds a new one on
 * each call. Only the top-level power settings are filled. Sensor info, the in-line sensor section
 * and the sensor type are left unset, and the zero state starts as Zeroed.
 */
using ZENDARO.Core.View;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Parameters;

using ZENDARO.Core.Interfaces.Common.Constants;

namespace ZENDARO.PowerMeter.View
{
    /// <summary>
    /// The static factory of PowerMeterView
    /// </summary>
    internal static class PowerMeterDefaultView
    {
        /// <summary>
        /// Shared view, created on the first GetView call and then returned unchanged.
        /// </summary>
        private static IPowerMeterView _view;

        /// <summary>
        /// Gets the default power meter view.
        /// </summary>
        /// <returns>
        /// Instance of IPowerMeter
        /// </returns>
        public static IPowerMeterView GetView()
        {
            // Builds and stores the view only while the field is null.
            return _view ?? (_view = CreatePowerMeterView(ParameterFactory.GetParameters()));
        }

        /// <summary>
        /// Gets the new instance of view.
        /// </summary>
        /// <returns>
        /// The instance of IPowerMeterView
        /// </returns>
        public static IPowerMeterView GetNewInstance()
        {
            // Every call reads the parameters again and returns an object that is separate from
            // the cached view.
            return CreatePowerMeterView(ParameterFactory.GetParameters());
        }

        private static IPowerMeterView CreatePowerMeterView(IParameterCollection paramColl)
        {
            // The parameter names match the absolute power set used by the high-accuracy factory.
            var pmView = new PowerMeterView(Core.View.CoreGuiEnum.ApplicationEnum.PowerMeter)
            {
                Unit = Common.PowerMeterTerminator.TerminatorType.AbsolutePower,
                TargetFrequency = paramColl.GetDouble("PM_TargetFreq").ToDefaultString(),
                MaxAmplitude = paramColl.GetFloat("PM_AbsolutePowerTop").ToDefaultString(),
                MinAmplitude = paramColl.GetFloat("PM_AbsolutePowerBottom").ToDefaultString(),
                UpperLimit = paramColl.GetFloat("PM_AbsolutePowerUpperLimit").ToDefaultString(),
                LowerLimit = paramColl.GetFloat("PM_AbsolutePowerLowerLimit").ToDefaultString(),
                OffsetValue = paramColl.GetFloat("PM_AbsolutePowerOffset").ToDefaultString(),
                RunMode = paramColl.GetBoolean("PM_RunMode").DefaultVal,
                RelativeValue = paramColl.GetFloat("PM_RelativeValue").DefaultVal.ToString(),
                RelativeMode = paramColl.GetBoolean("PM_RelativeMode").DefaultVal,
                RunningAverage = paramColl.GetInt("PM_RunningAverage").DefaultVal.ToString(),
                PowerOffsetUnit = paramColl.GetEnum<OffsetUnitEnum>("PM_PowerOffsetUnit").DefaultVal,
                ZeroState = ZeroStateEnum.Zeroed,
            };
            // The final power value starts at the bottom of the absolute power scale, the same
            // parameter that sets MinAmplitude.
            pmView.SetFinalPowerValue(paramColl.GetFloat("PM_AbsolutePowerBottom").ToDefaultString());
            
            return pmView;
        }
    }
}
