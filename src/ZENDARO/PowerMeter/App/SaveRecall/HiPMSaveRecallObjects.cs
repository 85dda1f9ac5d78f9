/*
 * Converts the power meter view to and from XML for the settings save/recall service, and supplies
 * two IAppSettingsSaveRecall handlers that differ only in whether readings are saved. On save,
 * ToHiPMXElement builds an Application element from three parts: the sensor description, the
 * settings shared by both sensor kinds, and a section per sensor kind. It hands the smaller
 * ToXElement overloads the sensor info, in-line readings and display setups. On recall,
 * GetSensorModel lets RecallAllowed reject a file made with a different sensor model, then
 * ToHiPMIApplication writes the stored values back into the existing view objects in place,
 * passing each current value as the second argument of the element helpers. Element names written
 * on save must match those read on recall.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;
using ZENDARO.Common;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Core.Interfaces.Common.Constants;
using ZENDARO.Core.MeasurementService;
using ZENDARO.Core.View;
using ZENDARO.PowerMeter.View;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;

namespace ZENDARO.PowerMeter.App.SaveRecall {
    #region Extension

    /// <summary>
    /// Save and recall share element names such as Amplitude, Limit, Relative, Top, Bottom and
    /// State, so renaming one side without the other breaks recall.
    /// </summary>
    internal static class HiPMSaveRecallExtension {
        /// <summary>
        /// With includeData true, only the connected sensor's section is written, with its
        /// readings. NrpdxIn1 and NrpIn1 get only the application type and sensor description. With
        /// includeData false, both the high-accuracy and in-line sections are written without
        /// readings, whatever sensor is connected, so a setup file carries settings for either
        /// kind.
        /// </summary>
        public static XElement ToHiPMXElement(this IPowerMeterView source, bool includeData) {
            var root = new XElement("Application",
                                    new XElement("ApplicationType", source.ApplicationType),
                                    source.SensorInfo.ToXElement(source.CurrentSensorType)
                );

            if (includeData) {
                switch (source.CurrentSensorType) {
                    case SensorType.NrpdxIn1:
                    case SensorType.NrpIn1:
                        //No data is stored
                        break;
                    case SensorType.HiAccuracySensor:
                        AddCommomSettings(source, root);
                        var highAccuracySensorElem = CreateHighAccuracySensorElem(source, true);
                        root.Add(highAccuracySensorElem);
                        break;
                    case SensorType.InLineSensor:
                        AddCommomSettings(source, root);
                        // The in-line section is written only when an in-line view exists.
                        if (source.InLineSensor != null) {
                            var inLineSensorElem = source.InLineSensor.ToXElement(true, source.LimitOn);
                            root.Add(inLineSensorElem);
                        }
                        break;
                    default:
                        break;
                }
            }
            else {
                AddCommomSettings(source, root);

                var highAccuracySensorElem = CreateHighAccuracySensorElem(source, false);
                root.Add(highAccuracySensorElem);

                var inLineSensorElem = source.InLineSensor.ToXElement(false, source.LimitOn);
                root.Add(inLineSensorElem);
            }

            return root;
        }

        /// <summary>
        /// Writes the shared settings as direct children of root, which is where ToHiPMIApplication
        /// looks for Frequency, Unit, Offset, Averaging, MaxHold and Sweep.
        /// </summary>
        public static void AddCommomSettings(IPowerMeterView source, XElement root) {
            root.Add(source.TargetFrequency.ToXElement("Frequency"));
            root.Add(new XElement("Unit", source.Unit));
            // The unit attribute on Offset comes from a fixed entry of
            // Terminator.TerminatorTypeString rather than from the view.
            root.Add(new XElement("Offset", new XAttribute("Unit", Terminator.TerminatorTypeString[4]), source.OffsetValue));
            root.Add(source.RunningAverage.ToXElement("Averaging"));
            root.Add(new XElement("MaxHold", source.MaxHold.ToString()));
            // Sweep type and state are saved as text. Recall sets SingleMode only when Type is
            // exactly "Single" and RunMode only when State is exactly "Run", so any other text
            // maps to false.
            root.Add(new XElement("Sweep",
                                  new XElement("Type", source.SingleMode ? "Single" : "Continuos"),
                                  new XElement("State", source.RunMode ? "Run" : "Hold")
                                 ));
        }

        /// <summary>
        /// The element is named by the enum name, so it matches the
        /// SensorType.HiAccuracySensor.ToString() lookup in ToHiPMIApplication. Limit and Relative
        /// each carry their on/off state next to their values.
        /// </summary>
        public static XElement CreateHighAccuracySensorElem(IPowerMeterView source, bool includeData) {
            XName xName = SensorType.HiAccuracySensor.ToString();

            XElement returnXElement = new XElement(xName, new XElement("Amplitude",
                                                                       source.MaxAmplitude.ToXElement("Top"),
                                                                       source.MinAmplitude.ToXElement("Bottom")),
                                                   new XElement("Limit", source.UpperLimit.ToXElement("Top"),
                                                                source.LowerLimit.ToXElement("Bottom"),
                                                                new XElement("State", source.LimitOn.ToString())),
                                                   new XElement("Relative", source.RelativeValue.ToXElement("Value"),
                                                                new XElement("State", source.RelativeMode.ToString())));

            // The final power reading is appended only when data is included; ToHiAccuracySensor
            // does not read Power back.
            if (includeData) {
                returnXElement.Add(source.FinalPowerValue.ToXElement("Power"));
            }
            return returnXElement;
        }
        /// <summary>
        /// The Type child holds the sensor type name, which recall parses from the Sensor element's
        /// Value. That Value is the concatenated child text and leaves out attributes. NrpdxIn1
        /// gets no model, serial or firmware attributes.
        /// </summary>
        public static XElement ToXElement(this ISensorInfoView source, SensorType sensorType) {
            if (sensorType == SensorType.NrpdxIn1) {
                //Sensor XElement
                return new XElement("Sensor",
                                    new XElement("Type", sensorType));
            }
            //Sensor XElement
            return new XElement("Sensor",
                                new XAttribute("Model", source.Model),
                                new XAttribute("SerialNum", source.SerialNumber),
                                new XAttribute("FWVersion", source.FirmwareVersion),
                                new XElement("Type", sensorType));
        }

        /// <summary>
        /// The InLineSensor section holds the in-line settings, then Forward and Reverse elements
        /// naming the selected display mode of each direction, then a DisplayModes block that
        /// ToInLineSensor reads back entry by entry.
        /// </summary>
        public static XElement ToXElement(this IInLineSensorView source, bool includeData, bool limitOn) {
            var returnXElement = new XElement(SensorType.InLineSensor.ToString(),
                        new XElement("Modulation", source.ModulationType),
                                            source.DutyCycle.ToXElement("DutyCycle"),
                        new XElement("VBW", source.VBW),
                                            source.CCDFThreshold.ToXElement("CCDFThreshold"));
            var forwardXElement = new XElement("Forward", new XElement("Type", source.ForwardDisplayMode));
            var reverseXElement = new XElement("Reverse", new XElement("Type", source.ReverseDisplayMode));
            XElement displayModes;
            if (includeData) {
                //Pull readings from the presenter for each display mode
                source.GetInlineDataSummary();

                // These reads follow GetInlineDataSummary so that the summary is refreshed before
                // the readings are copied into the file.
                forwardXElement.Add(source.ForwardReadings.ToXElement(true));
                reverseXElement.Add(source.ReverseReadings.ToXElement(false));

                //Display Modes
                displayModes = new XElement("DisplayModes");
                // With data, only the setups of the current forward and reverse modes are written,
                // each tagged with its direction and the matching relative state.
                displayModes.Add(source.DisplaySetups[source.ForwardDisplayMode].ToXElement(true, limitOn, source.FowardRelativeMode));
                displayModes.Add(source.DisplaySetups[source.ReverseDisplayMode].ToXElement(false, limitOn, source.ReverseRelativeMode));
            }
            else {
                //Display Modes
                displayModes = source.DisplaySetups.ToXElement(source, limitOn);
            }
            returnXElement.Add(forwardXElement);
            returnXElement.Add(reverseXElement);
            returnXElement.Add(displayModes);
            return returnXElement;
        }

        /// <summary>
        /// Picks a fixed set of readings per direction, six forward and four reverse, each under
        /// its own element name inside FinalData. Every listed key must be present, because the
        /// IDictionary indexer throws KeyNotFoundException for a missing key.
        /// </summary>
        public static XElement ToXElement(this IDictionary<MeasurementModeEnum, string> source, bool isForward) {
            if (isForward) {
                return new XElement("FinalData",
                                           source[MeasurementModeEnum.FwdAveragePower].ToXElement("AvgPower"),
                                           source[MeasurementModeEnum.CrestFactor].ToXElement("CrestFactor"),
                                           source[MeasurementModeEnum.BurstAverageManual].ToXElement("BurstAvgManual"),
                                           source[MeasurementModeEnum.BurstAverageAuto].ToXElement("BurstAvgAuto"),
                                           source[MeasurementModeEnum.PeakEnvelopePower].ToXElement("PeakEnvelopPowr"),
                                           source[MeasurementModeEnum.CCDF].ToXElement("CCDF"));
            }
            else {
                return new XElement("FinalData",
                                           source[MeasurementModeEnum.RevAveragePower].ToXElement("AvgPower"),
                                           source[MeasurementModeEnum.ReflectionCoeff].ToXElement("ReflectionCoeff"),
                                           source[MeasurementModeEnum.ReturnLoss].ToXElement("ReturnLoss"),
                                           source[MeasurementModeEnum.VSWR].ToXElement("VSWR"));
            }
        }

        /// <summary>
        /// Writes every display setup in the dictionary. Direction comes from membership in
        /// ForwardDisplayModes, so any mode not in that list is treated as reverse: it is written
        /// without Amplitude and given ReverseRelativeMode.
        /// </summary>
        public static XElement ToXElement(this IDictionary<MeasurementModeEnum, IInlineSensorDisplayView> source,
                                          IInLineSensorView inLineSensorView, bool limitOn) {
            var displayModes = new XElement("DisplayModes");
            foreach (var dMode in source) {
                var isForward = inLineSensorView.ForwardDisplayModes.Contains(dMode.Key);
                var isRelative = isForward
                               ? inLineSensorView.FowardRelativeMode
                               : inLineSensorView.ReverseRelativeMode;
                displayModes.Add(dMode.Value.ToXElement(isForward, limitOn, isRelative));
            }
            return displayModes;
        }
        /// <summary>
        /// Reverse entries omit Amplitude, which is why ToSensorDisplayView treats Amplitude as
        /// optional. The limit and relative states come from the parameters, not the display view,
        /// so every entry written in one save carries the same limitOn.
        /// </summary>
        public static XElement ToXElement(this IInlineSensorDisplayView source, bool isForward, bool limitOn, bool relativeOn) {
            if (isForward) {
                return new XElement("DisplayMode", new XAttribute("Type", source.DisplayMode),
                                   new XElement("Amplitude", source.MaxAmplitude.ToXElement("Top"),
                                                source.MinAmplitude.ToXElement("Bottom")),
                                   new XElement("Limit", source.UpperLimit.ToXElement("Top"),
                                                source.LowerLimit.ToXElement("Bottom"),
                                                new XElement("State", limitOn)),
                                   new XElement("Relative", source.RelativeValue.ToXElement("Value"),
                                                new XElement("State", relativeOn)));
            }
            return new XElement("DisplayMode", new XAttribute("Type", source.DisplayMode),
                                new XElement("Limit", source.UpperLimit.ToXElement("Top"),
                                             source.LowerLimit.ToXElement("Bottom"),
                                             new XElement("State", limitOn)),
                                new XElement("Relative", source.RelativeValue.ToXElement("Value"),
                                             new XElement("State", relativeOn)));
        }
        /// <summary>
        /// Returns the Model attribute for high-accuracy and in-line sensors, "--" for other types
        /// or when the attribute is absent, and an empty string when there is no Sensor element.
        /// Example: a file saved with an NrpIn1 sensor yields "--", so RecallAllowed accepts it
        /// only if the connected model also reads "--".
        /// </summary>
        public static string GetSensorModel(this XElement source) {
            var sensor = source.Element("Sensor");
            if (sensor == null) {
                return string.Empty;
            }

            // As written by save, the Sensor element's only text is its Type child, so Value is
            // the type name.
            var sensorType = sensor.Value.ToEnum<SensorType>();
            if (sensorType == SensorType.HiAccuracySensor || sensorType == SensorType.InLineSensor) {
                var modelAttribute = sensor.Attribute("Model");
                if(modelAttribute != null)
                    return modelAttribute.Value;
            }
            return "--";
        }

        /// <summary>
        /// Writes recalled values into obj and returns that same object. It returns obj untouched
        /// when the XML is null, has no Sensor element, or names an NrpdxIn1 sensor. Every other
        /// type, NrpIn1 included, gets the shared settings. Only the section matching the recorded
        /// type is then applied, so a setup file holding both sections restores just one.
        /// </summary>
        public static IPowerMeterView ToHiPMIApplication(this XElement source, IPowerMeterView obj, bool includeData) {
            if (source == null) {
                return obj;
            }

            var sensor = source.Element("Sensor");
            if (sensor == null) {
                return obj;
            }
            var sensorType = sensor.Value.ToEnum<SensorType>();

            if (sensorType == SensorType.NrpdxIn1) {
                return obj;
            }

            // Each current value is passed as the second argument of its element helper.
            obj.TargetFrequency = source.ElementToValueStr("Frequency", obj.TargetFrequency);
            obj.Unit = source.ElementToEnum("Unit", obj.Unit);
            obj.OffsetValue = source.ElementToValueStr("Offset", obj.OffsetValue);
            obj.RunningAverage = source.ElementToString("Averaging", obj.RunningAverage);
            obj.MaxHold = source.ElementToBoolean("MaxHold", obj.MaxHold);

            var sweep = source.Element("Sweep");
            // The default text mirrors the current flag, so returning it leaves SingleMode as it
            // was; only the exact text "Single" sets it true.
            var defaultStr = obj.SingleMode ? "Single" : "Continuous";
            var elemStr = sweep.ElementToString("Type", defaultStr);
            obj.SingleMode = elemStr.Equals("Single");

            defaultStr = obj.RunMode ? "Run" : "Hold";
            elemStr = sweep.ElementToString("State", defaultStr);
            obj.RunMode = elemStr.Equals("Run");

            if (sensorType == SensorType.HiAccuracySensor) {
                var sensorXName = SensorType.HiAccuracySensor.ToString();
                var highAccuracySensor = source.Element(sensorXName);
                if (highAccuracySensor != null) {
                    // LimitOn and RelativeMode are read here from the section's Limit and Relative
                    // states. ToHiAccuracySensor then restores values and these states again from
                    // the same elements.
                    obj.LimitOn = highAccuracySensor.Element("Limit").ElementToBoolean("State", obj.LimitOn);
                    obj.RelativeMode = highAccuracySensor.Element("Relative").ElementToBoolean("State", obj.RelativeMode);
                    obj = source.Element(sensorXName).ToHiAccuracySensor(obj, includeData);
                }
                return obj;
            }

            if (sensorType == SensorType.InLineSensor) {
                var sensorXName = SensorType.InLineSensor.ToString();
                var inLineSensor = source.Element(sensorXName);
                if (inLineSensor != null) {
                    // ToInLineSensor updates obj.InLineSensor in place, so its return value is not
                    // used.
                    source.Element(sensorXName).ToInLineSensor(obj.InLineSensor, includeData);

                    // The sweep variable is reused here to hold the DisplayModes element.
                    sweep = inLineSensor.Element("DisplayModes");
                    if (sweep == null) {
                        return obj;
                    }
                    var displayMode = sweep.Element("DisplayMode");
                    if (displayMode == null) {
                        return obj;
                    }
                    // LimitOn is one flag for all display modes. Save writes the same limitOn into
                    // every DisplayMode, so the first entry's Limit State stands for all of them.
                    obj.LimitOn = displayMode.Element("Limit").ElementToBoolean("State", obj.LimitOn);
                }
                return obj;
            }
            return obj;
        }

        /// <summary>
        /// Restores the amplitude, limit and relative values and the limit and relative states.
        /// Each group is applied only if its element exists, so a missing group keeps the current
        /// values.
        /// </summary>
        public static IPowerMeterView ToHiAccuracySensor(this XElement source, IPowerMeterView obj, bool includeData) {
            var element = source.Element("Amplitude");
            if (element != null) {
                obj.MaxAmplitude = element.ElementToValueStr("Top", obj.MaxAmplitude);
                obj.MinAmplitude = element.ElementToValueStr("Bottom", obj.MinAmplitude);
            }
            element = source.Element("Limit");
            if (element != null) {
                obj.UpperLimit = element.ElementToValueStr("Top", obj.UpperLimit);
                obj.LowerLimit = element.ElementToValueStr("Bottom", obj.LowerLimit);
                obj.LimitOn = element.ElementToBoolean("State", obj.LimitOn);
            }
            element = source.Element("Relative");
            if (element != null) {
                obj.RelativeValue = element.ElementToValueStr("Value", obj.RelativeValue);
                obj.RelativeMode = element.ElementToBoolean("State", obj.RelativeMode);
            }
            return obj;
        }

        /// <summary>
        /// The forward and reverse display modes are restored before the DisplayModes loop, because
        /// the loop compares each entry's type with them to decide which relative-mode flag to set.
        /// </summary>
        public static IInLineSensorView ToInLineSensor(this XElement source, IInLineSensorView obj, bool includeData) {
            obj.ModulationType = source.ElementToEnum("Modulation", obj.ModulationType);
            obj.DutyCycle = source.ElementToValueStr("DutyCycle", obj.DutyCycle);
            obj.VBW = source.ElementToEnum("VBW", obj.VBW);
            obj.CCDFThreshold = source.ElementToValueStr("CCDFThreshold", obj.CCDFThreshold);

            var forward = source.Element("Forward");
            if (forward != null) {
                obj.ForwardDisplayMode = forward.ElementToEnum("Type", obj.ForwardDisplayMode);
            }
            var reverse = source.Element("Reverse");
            if (reverse != null) {
                obj.ReverseDisplayMode = reverse.ElementToEnum("Type", obj.ReverseDisplayMode);
            }
            var displayModes = source.Element("DisplayModes");
            if (displayModes != null) {
                var displayModeElems = displayModes.Elements("DisplayMode");
                foreach (var displayModeElem in displayModeElems) {
                    // FwdAveragePower is passed as the fallback for an entry's Type attribute. The
                    // resulting type selects which DisplaySetups entry is updated.
                    var measureModeEnum = displayModeElem.AttributeToEnum("Type", MeasurementModeEnum.FwdAveragePower);
                    displayModeElem.ToSensorDisplayView(obj.DisplaySetups[measureModeEnum]);
                    // Relative state is restored only for the entries matching the current forward
                    // or reverse mode. If both directions name the same mode, only
                    // FowardRelativeMode is set. Other entries get their values but no relative
                    // state.
                    if (measureModeEnum == obj.ForwardDisplayMode) {
                        obj.FowardRelativeMode = displayModeElem.Element("Relative").ElementToBoolean("State",
                                                                               obj.FowardRelativeMode);
                    } else if (measureModeEnum == obj.ReverseDisplayMode)  {
                        obj.ReverseRelativeMode = displayModeElem.Element("Relative").ElementToBoolean("State",
                                                                               obj.ReverseRelativeMode);
                    }
                }
            }
            return obj;
        }

        /// <summary>
        /// Copies values only; the states are handled by callers. Amplitude is optional because
        /// reverse entries are saved without it, while Limit and Relative are expected in every
        /// entry.
        /// </summary>
        public static IInlineSensorDisplayView ToSensorDisplayView(this XElement source, IInlineSensorDisplayView obj) {
            var element = source.Element("Amplitude");
            if (element != null) {
                obj.MaxAmplitude = element.ElementToValueStr("Top", obj.MaxAmplitude);
                obj.MinAmplitude = element.ElementToValueStr("Bottom", obj.MinAmplitude);
            }
            element = source.Element("Limit");
            obj.UpperLimit = element.ElementToValueStr("Top", obj.UpperLimit);
            obj.LowerLimit = element.ElementToValueStr("Bottom", obj.LowerLimit);
            element = source.Element("Relative");
            obj.RelativeValue = element.ElementToValueStr("Value", obj.RelativeValue);
            return obj;
        }
    }
    #endregion
    #region Settings
    /// <summary>
    /// Save/recall handler for measurement files. Save turns IncludeData on, so the file holds
    /// readings for the connected sensor only.
    /// </summary>
    internal class HiPMSettingsSaveRecallMeasurement : IAppSettingsSaveRecall {
        #region Constructor
        internal HiPMSettingsSaveRecallMeasurement() {
            FileType = FileType.DeviceSettingsFile;
        }
        #endregion
        #region IAppSettingsSaveRecall

        public FileType FileType { get; private set; }

        public bool EnableUserCalKitSave { get; set; }

        public bool UserCalKitSaved { get; private set; }

        public bool IncludeData { get; private set; }

        /// <summary>
        /// Called at the start of Save. IncludeData keeps its default false until then, and Recall
        /// passes whatever value it last held.
        /// </summary>
        private void SetProperties() {
            IncludeData = true;
        }
        #endregion
        #region IAppSaveRecall

        public bool IsExtSerialNumberMatch { get; set; }

        /// <summary>
        /// No legacy binary form is produced; callers get null.
        /// </summary>
        public byte[] SaveLegacyData(object appView, string fileName) {
            return null;
        }

        public XElement Save(object appView) {
            SetProperties();
            UserCalKitSaved = false;
            return (appView as IPowerMeterView).ToHiPMXElement(IncludeData);
        }

        public List<XElement> SaveMultiples(object appView) {
            // A save yields exactly one element, the one built by Save.
            var listXElement = new List<XElement> {Save(appView)}; //Any objects that have special handling should entered here

            return listXElement;
        }
        /// <summary>
        /// ToHiPMIApplication updates the view through its properties. Assigning its result to
        /// recalledObject only changes the local parameter, so the caller's reference is not
        /// replaced.
        /// </summary>
        public void Recall(XElement appElem, object recalledObject, bool debugEnabled, ref SaveRecallMessage message) {
            recalledObject = appElem.ToHiPMIApplication(recalledObject as IPowerMeterView, IncludeData);
        }

        /// <summary>
        /// Compares the model recorded in the file with the connected sensor's model. On a mismatch
        /// it shows a warning with a single Dismiss button and returns false, leaving the current
        /// setup as it is. Example: a file whose model reads "--" is rejected unless the connected
        /// model is also "--".
        /// </summary>
        public bool RecallAllowed(XElement appElem, object recalledObject) {

            var powerMeterView = recalledObject as IPowerMeterView;
            var saveRecallSensorModel = appElem.GetSensorModel();
            if (powerMeterView.SensorInfo.Model != saveRecallSensorModel) {
                MessageCenter.Instance.ShowMessageBox("Model Mismatch!",
                                                     "Cannot recall file - sensor model does not match. Existing setup is retained.\n  Model in File: " + saveRecallSensorModel+"\nModel Connected: "+powerMeterView.SensorInfo.Model,
                                                      MessageBoxType.Warning,
                                                      new List<string>() {MessageBoxReply.Dismiss.ToString()});
                return false;
            }
            return true;
        }

        #endregion
    }

    /// <summary>
    /// Setup-file counterpart of the measurement handler. It is identical except that Save clears
    /// IncludeData, so the file holds settings for both sensor kinds and no readings.
    /// </summary>
    internal class HiPMSettingsSaveRecallSetup : IAppSettingsSaveRecall {
        #region Constructor
        internal HiPMSettingsSaveRecallSetup() {
            FileType = FileType.DeviceSettingsFile;
        }
        #endregion
        #region IAppSettingsSaveRecall

        public FileType FileType { get; private set; }

        public bool EnableUserCalKitSave { get; set; }

        public bool UserCalKitSaved { get; private set; }

        public bool IncludeData { get; private set; }

        /// <summary>
        /// IncludeData is false both by default and after Save, so recall through this handler
        /// always passes false.
        /// </summary>
        private void SetProperties() {
            IncludeData = false;
        }
        #endregion
        #region IAppSaveRecall

        public bool IsExtSerialNumberMatch { get; set; }

        public byte[] SaveLegacyData(object appView, string fileName) {
            return null;
        }
        public XElement Save(object appView) {
            SetProperties();
            UserCalKitSaved = false;
            return (appView as IPowerMeterView).ToHiPMXElement(IncludeData);
        }

        public List<XElement> SaveMultiples(object appView) {
            var listXElement = new List<XElement> { Save(appView) }; //Any objects that have special handling should entered here

            return listXElement;
        }
        /// <summary>
        /// As in the measurement handler, recalled values reach the view through its properties,
        /// not through the reassigned parameter.
        /// </summary>
        public void Recall(XElement appElem, object recalledObject, bool debugEnabled, ref SaveRecallMessage message) {
            recalledObject = appElem.ToHiPMIApplication(recalledObject as IPowerMeterView, IncludeData);
        }

        /// <summary>
        /// Same model check as the measurement handler, so a setup file from one sensor model
        /// cannot be recalled onto another.
        /// </summary>
        public bool RecallAllowed(XElement appElem, object recalledObject) {

            var powerMeterView = recalledObject as IPowerMeterView;
            var saveRecallSensorModel = appElem.GetSensorModel();
            if (powerMeterView.SensorInfo.Model != saveRecallSensorModel) {
                MessageCenter.Instance.ShowMessageBox("Model Mismatch!",
                                                     "Cannot recall file - sensor model does not match. Existing setup is retained.\n  Model in File: " + saveRecallSensorModel + "\nModel Connected: " + powerMeterView.SensorInfo.Model,
                                                      MessageBoxType.Warning,
                                                      new List<string>() { MessageBoxReply.Dismiss.ToString() });
                return false;
            }
            return true;
        }

        #endregion
    }

    #endregion
}
