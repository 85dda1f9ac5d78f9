/*
 * Builds the power meter view used by the high-accuracy power meter application from the stored
 * parameter collection. GetView creates the view once, keeps it in a static field and then returns
 * that shared object, while GetNewInstance builds a separate one on each call.
 * CreatePowerMeterView fills the top-level power settings and an in-line sensor section from named
 * parameters. It then picks the sensor type from a registry lookup, seeds every listed forward and
 * reverse reading with "--", and adds a display setup for each measurement mode. The configured
 * display modes are applied last.
 */
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.Parameters;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.Core.View;
using EnumExtension = ZENDARO.Common.Extensions.EnumExtension;

namespace ZENDARO.PowerMeter.View
{
    /// <summary>
    /// The static factory of hi-accuracy PowerMeterView
    /// </summary>
    internal static class HiAccuracyPowerMeterDefaultView
    {
        /// <summary>
        /// Cached view for GetView; it stays null until the first GetView call, and every later
        /// call returns this same object, so changes made through it are seen by all callers.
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
            // The null-coalescing assignment builds the view only when nothing is cached yet, so
            // parameters are read once for the shared view.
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
            // Reads the parameters again and builds a view that is neither stored in nor affected
            // by the cached one.
            return CreatePowerMeterView(ParameterFactory.GetParameters());
        }

        /// <summary>
        /// The order of steps matters: readings and setups are added to dictionaries that the
        /// initializer below creates empty, and the display modes read from parameters are assigned
        /// only after that.
        /// </summary>
        private static IPowerMeterView CreatePowerMeterView(IParameterCollection paramColl)
        {
            // The forward and reverse relative modes both come from the same "PM_RelativeMode"
            // parameter, and both relative values come from "PM_RelativeValue". CurrentSensorType
            // and the sensor model set here are replaced by the registry check further down.
            var pmView = new PowerMeterView(Core.View.CoreGuiEnum.ApplicationEnum.HiAccuracyPM)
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
                CurrentSensorType = SensorType.HiAccuracySensor,
                ZeroState = ZeroStateEnum.Off,
                SensorInfo = new SensorInfoView
                {
                    Model = "--",
                    SerialNumber = "--",
                    FirmwareVersion = "--"
                },
                InLineSensor = new InLineSensorView
                {
                    ModulationType = paramColl.GetEnum<ModulationEnum>("PM_Modulation").DefaultVal,
                    VBW = paramColl.GetEnum<VBWEnum>("PM_VBW").DefaultVal,
                    DutyCycle = paramColl.GetFloat("PM_DutyCycle").ToDefaultString(),
                    CCDFThreshold = paramColl.GetFloat("PM_CCDFThreshold").ToDefaultString(),
                    FowardRelativeMode = paramColl.GetBoolean("PM_RelativeMode").DefaultVal,
                    ReverseRelativeMode = paramColl.GetBoolean("PM_RelativeMode").DefaultVal,
                    DisplaySetups = new Dictionary<MeasurementModeEnum, IInlineSensorDisplayView>(),
                    ForwardDisplayModes = new List<MeasurementModeEnum> 
                    { 
                        MeasurementModeEnum.FwdAveragePower,
                        MeasurementModeEnum.PeakEnvelopePower,
                        MeasurementModeEnum.FwdMaxPeakPower,
                        MeasurementModeEnum.FwdMinPeakPower,
                        MeasurementModeEnum.FwdWaveform,
                        MeasurementModeEnum.CCDF,
                    },
                    ReverseDisplayModes = new List<MeasurementModeEnum> 
                    { 
                        MeasurementModeEnum.RevAveragePower,
                        MeasurementModeEnum.ReflectionCoeff,
                        MeasurementModeEnum.RevPeakPower,
                        MeasurementModeEnum.VSWR,
                    },
                    ForwardReadings = new Dictionary<MeasurementModeEnum, string>(),
                    ReverseReadings = new Dictionary<MeasurementModeEnum, string>(), 
                    ForwardDisplayMode = MeasurementModeEnum.FwdAveragePower,
                    ReverseDisplayMode = MeasurementModeEnum.RevAveragePower,
                    ForwardRelativeValue = paramColl.GetFloat("PM_RelativeValue").ToDefaultString(),
                    ReverseRelativeValue = paramColl.GetFloat("PM_RelativeValue").ToDefaultString(),
                    Unit = Common.PowerMeterTerminator.TerminatorType.AbsolutePower
                },
            };
            // The final power value starts at the same "PM_AbsolutePowerBottom" value that sets
            // MinAmplitude, which is the bottom of the absolute power scale.
            pmView.SetFinalPowerValue(paramColl.GetFloat("PM_AbsolutePowerBottom").ToDefaultString());

            // Looks up the registry entry for a power meter COM port; the result is nullable, and
            // HasValue decides which sensor type the view reports.
            var info = RegistryHelper.GetComPortInfoFromRegistry(DeviceType.PowerMeter);

            // When an entry is found, the view reports a high-accuracy sensor and uses the device
            // ID as its model name.
            if (info.HasValue)
            {
                pmView.CurrentSensorType = SensorType.HiAccuracySensor;
                pmView.SensorInfo.Model = info.Value.DeviceID;
            }
            else
            {
                // With no entry, the view switches to the in-line sensor and keeps the placeholder
                // model "--".
                pmView.CurrentSensorType = SensorType.InLineSensor;
                pmView.SensorInfo.Model = "--";
            }
            // Serial number and firmware version are reset to "--" in both branches; nothing here
            // reads them from the device.
            pmView.SensorInfo.SerialNumber = "--";
            pmView.SensorInfo.FirmwareVersion = "--";

            ((InLineSensorView)pmView.InLineSensor).SetUnitType(pmView.InLineSensor.ForwardDisplayMode);
            ((InLineSensorView)pmView.InLineSensor).SetUnitType(pmView.InLineSensor.ReverseDisplayMode);

            // Each forward display mode gets a "--" reading. Dictionary.Add throws on a duplicate
            // key, so a mode must not appear twice in the list.
            foreach (var mode in pmView.InLineSensor.ForwardDisplayModes)
            {
                pmView.InLineSensor.ForwardReadings.Add(mode, "--");
            }

            // Same seeding for the reverse modes, for example VSWR starts as "--" until a reading
            // replaces it.
            foreach (var mode in pmView.InLineSensor.ReverseDisplayModes)
            {
                pmView.InLineSensor.ReverseReadings.Add(mode, "--");
            }

            // A setup is built once for every enum value (alias names share a value), forward and
            // reverse, not only for the listed display modes. Parameter names are a prefix plus a
            // suffix; for example VSWR reads "PM_VSWRTop", "PM_VSWRBottom" and so on, and modes not
            // named in the switch use the absolute power prefix.
            foreach (var mode in EnumExtension.GetAllItems<MeasurementModeEnum>().Distinct())
            {
                // Default prefix for every mode the switch does not name, such as FwdAveragePower,
                // which reads "PM_AbsolutePowerTop" and the other absolute power parameters.
                var pre = "PM_AbsolutePower";
                switch (mode)
                {
                    // Peak envelope power and reverse peak power share one prefix, so both read
                    // "PM_PowerTop", "PM_PowerBottom" and the other "PM_Power" parameters.
                    case MeasurementModeEnum.PeakEnvelopePower:
                    case MeasurementModeEnum.RevPeakPower:
                        pre = "PM_Power";
                        break;
                    case MeasurementModeEnum.VSWR:
                        pre = "PM_VSWR";
                        break;
                    case MeasurementModeEnum.CCDF:
                        pre = "PM_CCDF";
                        break;
                    // The relative value for each setup is read from the prefix plus "Offset", so
                    // ReflectionCoeff takes it from "PM_ReflectCoeffOffset".
                    case MeasurementModeEnum.ReflectionCoeff:
                        pre = "PM_ReflectCoeff";
                        break;
                }

                // Distinct in the loop keeps Add from getting a duplicate key. Because every enum
                // value gets a setup, any display mode assigned below already has an entry here.
                pmView.InLineSensor.DisplaySetups.Add(
                    mode, 
                    new InlineSensorDisplayView(mode)
                    {
                        MaxAmplitude = paramColl.GetFloat(pre + "Top").ToDefaultString(),
                        MinAmplitude = paramColl.GetFloat(pre + "Bottom").ToDefaultString(),
                        UpperLimit = paramColl.GetFloat(pre + "UpperLimit").ToDefaultString(),
                        LowerLimit = paramColl.GetFloat(pre + "LowerLimit").ToDefaultString(),
                        RelativeValue = paramColl.GetFloat(pre + "Offset").ToDefaultString(),
                    });
            }

            // Replaces the FwdAveragePower and RevAveragePower modes from the initializer with the
            // configured ones; both values come from the enum parameters.
            pmView.InLineSensor.ForwardDisplayMode = paramColl.GetEnum<MeasurementModeEnum>("PM_FwdDisplayMode").DefaultVal;
            pmView.InLineSensor.ReverseDisplayMode = paramColl.GetEnum<MeasurementModeEnum>("PM_RevDisplayMode").DefaultVal;

            // The returned object is either the shared cached view or a fresh one, depending on
            // the caller.
            return pmView;
        }
    }
}
