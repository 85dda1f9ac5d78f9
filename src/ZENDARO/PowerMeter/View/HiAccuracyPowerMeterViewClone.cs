/*
 * Copies a power meter view into a new view for the high-accuracy power meter application. Scalar
 * values, the sensor info and the in-line sensor section are copied into new objects, and the mode
 * lists, readings and display setups are rebuilt, so the copy shares none of these containers with
 * the source. The sensor type is always set to high-accuracy. The model name comes from a new
 * registry lookup, and serial number and firmware are reset to "--" instead of being copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Core.Interfaces.Common.Constants;

namespace ZENDARO.PowerMeter.View
{
    /// <summary>
    /// The extension of clone IHiAccuracyPowerMeter
    /// </summary>
    internal static class HiAccuracyPowerMeterViewClone
    {
        /// <summary>
        /// Clone by copy constructor
        /// </summary>
        /// <param name="source">The power meter view instance</param>
        /// <returns>Clone data of hi-accuracy power meter view</returns>
        public static IPowerMeterView Clone(this IPowerMeterView source)
        {
            // Extension entry point; all of the copying happens in CreatePowerMeterView.
            return CreatePowerMeterView(source);
        }

        private static IPowerMeterView CreatePowerMeterView(IPowerMeterView pmView)
        {
            // The source's in-line sensor is dereferenced throughout, so a source without one
            // throws on its first member access.
            var inLineSensor = pmView.InLineSensor;

            // The mode lists are copied into new lists. The three dictionaries start empty, with
            // capacity set to the source counts, and are filled by the loops below.
            var pmViewCopy = new PowerMeterView(Core.View.CoreGuiEnum.ApplicationEnum.HiAccuracyPM)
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
                CurrentSensorType = pmView.CurrentSensorType,
                ZeroState = pmView.ZeroState,
                SensorInfo = new SensorInfoView
                {
                    Model = pmView.SensorInfo.Model,
                    SerialNumber = pmView.SensorInfo.SerialNumber,
                    FirmwareVersion = pmView.SensorInfo.FirmwareVersion
                },
                InLineSensor = new InLineSensorView
                {
                    ModulationType = inLineSensor.ModulationType,
                    VBW = inLineSensor.VBW,
                    DutyCycle = inLineSensor.DutyCycle,
                    CCDFThreshold = inLineSensor.CCDFThreshold,
                    FowardRelativeMode = inLineSensor.FowardRelativeMode,
                    ReverseRelativeMode = inLineSensor.ReverseRelativeMode,
                    ForwardDisplayModes = new List<MeasurementModeEnum>(inLineSensor.ForwardDisplayModes),
                    ReverseDisplayModes = new List<MeasurementModeEnum>(inLineSensor.ReverseDisplayModes),
                    DisplaySetups = new Dictionary<MeasurementModeEnum, IInlineSensorDisplayView>(inLineSensor.DisplaySetups.Count),
                    ForwardReadings = new Dictionary<MeasurementModeEnum, string>(inLineSensor.ForwardReadings.Count),
                    ReverseReadings = new Dictionary<MeasurementModeEnum, string>(inLineSensor.ReverseReadings.Count),
                    ForwardDisplayMode = inLineSensor.ForwardDisplayMode,
                    ReverseDisplayMode = inLineSensor.ReverseDisplayMode,
                    ForwardRelativeValue = inLineSensor.ForwardRelativeValue,
                    ReverseRelativeValue = inLineSensor.ReverseRelativeValue,
                    Unit = inLineSensor.Unit,
                },
            };
            // The final power value is not in the initializer; it is carried over through
            // SetFinalPowerValue.
            pmViewCopy.SetFinalPowerValue(pmView.FinalPowerValue);

            // The registry is checked again instead of copying the source model, so the copy
            // reflects the COM port entry at the time it is cloned.
            var info = RegistryHelper.GetComPortInfoFromRegistry(DeviceType.PowerMeter);
            // Unlike the default factory, a missing registry entry does not switch to the in-line
            // sensor type; only the model name changes.
            pmViewCopy.CurrentSensorType = SensorType.HiAccuracySensor;

            if (info.HasValue)
            {
                pmViewCopy.SensorInfo.Model = info.Value.DeviceID;
            }
            else
            {
                pmViewCopy.SensorInfo.Model = "--";
            }
            // Serial number and firmware version are not taken from the source.
            pmViewCopy.SensorInfo.SerialNumber = "--";
            pmViewCopy.SensorInfo.FirmwareVersion = "--";

            // The final forward and reverse readings are also outside the initializer and are
            // copied through their setter methods.
            pmViewCopy.InLineSensor.SetFinalForwardReading(inLineSensor.FinalForwardReading);
            pmViewCopy.InLineSensor.SetFinalReverseReading(inLineSensor.FinalReverseReading);

            ((InLineSensorView)pmViewCopy.InLineSensor).SetUnitType(pmViewCopy.InLineSensor.ForwardDisplayMode);
            ((InLineSensorView)pmViewCopy.InLineSensor).SetUnitType(pmViewCopy.InLineSensor.ReverseDisplayMode);

            // Each setup is rebuilt as a new display view from the source value's own DisplayMode
            // and stored under the source key, so later edits to either view's setups do not
            // affect the other.
            foreach (var setup in inLineSensor.DisplaySetups)
            {
                var displaySetup = new InlineSensorDisplayView(setup.Value.DisplayMode)
                {
                    MaxAmplitude = setup.Value.MaxAmplitude,
                    MinAmplitude = setup.Value.MinAmplitude,
                    UpperLimit = setup.Value.UpperLimit,
                    LowerLimit = setup.Value.LowerLimit,
                    RelativeValue = setup.Value.RelativeValue,
                };
                pmViewCopy.InLineSensor.DisplaySetups.Add(setup.Key, displaySetup);
            }
            // The readings are strings, so adding each key and value gives the copy its own
            // dictionary with the same entries, for example VSWR mapped to "--".
            foreach (var reading in inLineSensor.ForwardReadings)
            {
                pmViewCopy.InLineSensor.ForwardReadings.Add(reading.Key, reading.Value);
            }
            foreach (var reading in inLineSensor.ReverseReadings)
            {
                pmViewCopy.InLineSensor.ReverseReadings.Add(reading.Key, reading.Value);
            }
            // Assigns the same display modes again after the setups and readings are in place.
            pmViewCopy.InLineSensor.ForwardDisplayMode = inLineSensor.ForwardDisplayMode;
            pmViewCopy.InLineSensor.ReverseDisplayMode = inLineSensor.ReverseDisplayMode;
            

            // The returned object is new and is not stored in any cache.
            return pmViewCopy;
        }
    }
}
