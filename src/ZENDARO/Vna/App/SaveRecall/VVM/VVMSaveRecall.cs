/*
 * Saves a VVM application view to XML and reads it back. Two save/recall configurations use this:
 * one for measurement files and one for the active setup. The extension class builds nested
 * elements under "Application" for frequency, sweep, RF calibration, traces and amplitude. Its
 * To... readers write into existing target objects and keep the current values wherever an element
 * or child is missing. Numeric data values are stored as an invariant-culture number, a comma and
 * a terminator string. Both configuration classes reset their Include flags at the start of every
 * Save and Recall, so values a caller sets on those properties beforehand do not reach the
 * serializer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZENDARO.Common;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Extensions;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Core.View;
using static ZENDARO.Core.View.CoreGuiEnum;
using ZENDARO.SysServices.SaveRecall;
using static ZENDARO.SysServices.SSEnum;
using ZENDARO.SysServices.TemperatureMonitors;
using ZENDARO.Vna;
using ZENDARO.Vna.View.VVM;
using IAmplitude = ZENDARO.Vna.View.VVM.IAmplitude;
using ZENDARO.VnaApp;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;

namespace ZENDARO.Vna.App.SaveRecall.VVM
{
    /// <summary>
    /// Writers and readers come in matching pairs: every tag name and attribute written by a
    /// ToXElement method is the one looked up by the corresponding To... reader further down.
    /// </summary>
    internal static class VVMSaveRecallExtension
    {
        /// <summary>
        /// The Amplitude element is appended inside the Trace element rather than at root level.
        /// ToIApplication reads it back from LiveTraces/Trace/Amplitude, so the two paths must stay
        /// in step.
        /// </summary>
        public static XElement ToXElement(this IVVMView source, bool includeRFCalCoeff, bool includeData, bool includeUserCalKit)
        {
            var measurement = source.Measurement.ToXElement(includeData);
            measurement.Add(source.Amplitude.ToXElement());

            return new XElement("Application",
                new XElement("ApplicationType", source.ApplicationType),
                source.Frequency.ToXElement(),
                source.Sweep.ToXElement(),
                source.RFCal.ToXElement(includeRFCalCoeff, includeUserCalKit, source.ApplicationType),
                new XElement("LiveTraces", measurement));
        }

        /// <summary>
        /// Only the CW frequency goes into the Frequency element, under a "CW" child that
        /// ToIFrequency reads with the same name.
        /// </summary>
        public static XElement ToXElement(this IFrequency source)
        {
            var xElement = new XElement("Frequency");
            xElement.Add(source.CWFreq.ToXElement("CW"));

            return xElement;
        }

        /// <summary>
        /// Reference data is written only for measurement types whose FinalDataType is not Invalid.
        /// Each entry keeps raw values only and is tagged with its MeasurementType, so recall can
        /// route it back to the same collection entry. FinalData keeps absolute values only, and
        /// only when includeData is true.
        /// </summary>
        public static XElement ToXElement(this IMeasurement source, bool includeData)
        {
            var xElement = new XElement("Trace");
            xElement.Add(new XElement("MeasurementType", source.MeasurementType));
            xElement.Add(new XElement("MeasurementFormat", source.MeasurementFormat));
            xElement.Add(new XElement("TraceCalStatus", source.MeasurementCalStatus));

            foreach (var item in source.MeasurementCollection)
            {
                if (item.Value.FinalDataType != DataType.Invalid)
                {
                    var refData = item.Value.ReferenceData.ToXElement("RefData", saveRaw: true, saveAbsolute: false, saveRelative: false);
                    refData.Add(new XAttribute("MeasurementType", item.Key));
                    xElement.Add(refData);
                }
            }

            xElement.Add(new XElement("IsTableView", source.IsTableViewOn));
            xElement.Add(source.MeasurementCollection.ToElement(source.ActiveMeasurementNumber, "Table"));

            if (includeData)
            {
                xElement.Add(source.FinalData.ToXElement("FinalData", saveRaw: false, saveAbsolute: true, saveRelative:false));
            }

            return xElement;
        }

        /// <summary>
        /// Every measurement type gets a Memory element, even one with no stored measurements.
        /// Buffers are named by 1-based index: the third stored measurement is written with
        /// Name="3", and ToStoredMeasurements maps that back to index 2.
        /// </summary>
        public static XElement ToElement(this Dictionary<VVMMeasurementType, IMeasurementObject> measurementCollection, 
                                         int activeMeasurementNumber, 
                                         string tag)
        {
            var xElement = new XElement(tag);
            xElement.Add(new XAttribute("ActiveMeasurement", activeMeasurementNumber));

            foreach (var item in measurementCollection)
            {
                var memory = new XElement("Memory");
                memory.Add(new XAttribute("MeasurementType", item.Key));

                for (int i = 0; i < item.Value.StoredMeasurements.Count; i++)
                {
                    var memBuffer = item.Value.StoredMeasurements[i].ToXElement("MemoryBuffer", saveRaw: true, saveAbsolute: false, saveRelative: false);
                    memBuffer.Add(new XAttribute("Name", i + 1));
                    memory.Add(memBuffer);
                }

                xElement.Add(memory);
            }

            return xElement;
        }

        /// <summary>
        /// If no signal was detected, a NoSignal marker replaces every value. Otherwise each of
        /// raw, absolute and relative is written only when its flag is set and at least one of its
        /// real or imaginary parts has a value. This means the tag can end up with no children.
        /// </summary>
        public static XElement ToXElement(this IMeasurementData source, string tag, bool saveRaw, bool saveAbsolute, bool saveRelative)
        {
            var xElement = new XElement(tag);

            if (!source.SignalDetected)
            {
                xElement.Add(new XElement("NoSignal", true));
            }
            else
            {
                var data = source.Raw;
                if (saveRaw)
                {
                    if (data.Real.HasValue || data.Imag.HasValue)
                    {
                        xElement.Add(data.ToXElement("Raw"));
                    }
                }

                // The same local is reused for each representation; each block checks only the
                // flag that belongs to it.
                data = source.Absolute;
                if (saveAbsolute)
                {
                    if (data.Real.HasValue || data.Imag.HasValue)
                    {
                        xElement.Add(data.ToXElement("FinalAbs"));
                    }
                }

                data = source.Relative;
                if (saveRelative)
                {
                    if (data.Real.HasValue || data.Imag.HasValue)
                    {
                        xElement.Add(data.ToXElement("FinalRel"));
                    }
                }

            }

            return xElement;
        }

        /// <summary>
        /// Real and Imaginary are each written as the value, a comma and the terminator string, so
        /// 1.5 becomes "1.5" followed by a comma and that string. A part without a value is
        /// omitted.
        /// </summary>
        public static XElement ToXElement(this IData<float> data, string tag)
        {
            var xElement = new XElement(tag);

            if (data.Real.HasValue)
            {
                xElement.Add(FormatDataValue(data.Real.Value, data.Real.TerminatorString).ToXElement("Real"));
            }

            if (data.Imag.HasValue)
            {
                xElement.Add(FormatDataValue(data.Imag.Value, data.Imag.TerminatorString).ToXElement("Imaginary"));
            }

            return xElement;
        }

        /// <summary>
        /// InvariantCulture keeps a decimal point whatever the machine locale. This matches the
        /// InvariantCulture parsing in ParseValueString, so files read back the same on any locale.
        /// </summary>
        private static string FormatDataValue(float value, string terminatorString)
        {
            return value.ToString(CultureInfo.InvariantCulture) + "," + terminatorString;
        }

        public static XElement ToXElement(this IAmplitude source)
        {
            var xElement = new XElement("Amplitude");
            xElement.Add(new XElement("ReadoutResolution", source.ReadoutResolution));
            xElement.Add(new XElement("RefImpedance", source.RefImpedance));

            return xElement;
        }

        /// <summary>
        /// Restores in the order frequency, sweep, RF calibration, then measurement and amplitude
        /// from LiveTraces/Trace. If either LiveTraces or Trace is absent, the measurement and
        /// amplitude are left as they were. The same target instance is returned.
        /// </summary>
        public static IVVMView ToIApplication(this XElement source, IVVMView target, bool includeData, bool includeRFCalCoeff, bool includeUserCalKit)
        {
            source.Element("Frequency").ToIFrequency(target.Frequency);
            source.Element("Sweep").ToISweep(target.Sweep);
            source.Element("RFCalibration").ToIRFCal(target.RFCal, includeRFCalCoeff, includeRFCalCoeff, includeUserCalKit);
            
            var element = source.Element("LiveTraces");
            if (element != null)
            {
                var elemTrace = element.Element("Trace");
                if (elemTrace != null)
                {
                    elemTrace.ToIMeasurement(target.Measurement);
                    elemTrace.Element("Amplitude").ToIAmplitude(target.Amplitude);
                }
            }

            //Required by other apps (Pulsed S21), such that they do not use the final sweep data as if it contained complete data
            if (includeData)
            {
                target.Sweep.SweepState = SweepState.Compromised;
            }

            return target;
        }

        /// <summary>
        /// A missing Frequency element leaves the target untouched, and a missing CW child keeps
        /// the current CWFreq as the default.
        /// </summary>
        public static IFrequency ToIFrequency(this XElement source, IFrequency target)
        {
            if (source == null)
            {
                return target;
            }

            target.CWFreq = source.ElementToValueStr("CW", target.CWFreq);
            return target;
        }

        /// <summary>
        /// Measurement type and format fall back to the target's current values. References are
        /// then cleared for every type before the file's references are loaded, so types without a
        /// RefData entry end up with no reference.
        /// </summary>
        public static IMeasurement ToIMeasurement(this XElement source, IMeasurement target)
        {
            if (source == null)
            {
                return target;
            }

            target.MeasurementType = source.ElementToEnum("MeasurementType", target.MeasurementType);
            target.MeasurementFormat = source.ElementToEnum("MeasurementFormat", target.MeasurementFormat);

            var refDataElements = source.Elements("RefData");

            //clear all references
            foreach (var item in target.MeasurementCollection)
            {
                item.Value.ClearReference();
            }

            //save all the references
            foreach (var refElement in refDataElements)
            {
                // A RefData element with a missing or unreadable MeasurementType attribute is
                // treated as Transmission.
                var measType = refElement.AttributeToEnum("MeasurementType", VVMMeasurementType.Transmission);
                var refData = target.MeasurementCollection[measType].ReferenceData;

                // Only raw values are recalled for references, matching how they were saved. The
                // recalled raw real and imaginary values and the signal flag are then handed to
                // SaveReference.
                refElement.ToIMeasurementData(refData, true, false, false);
                target.MeasurementCollection[measType].SaveReference(refData.Raw.Real.Value, refData.Raw.Imag.Value, refData.SignalDetected);
            }

            target.IsTableViewOn = source.ElementToBoolean("IsTableView", target.IsTableViewOn);

            int activeMeasurementNumber;
            // The active measurement number comes back as 1 when the Table element or its
            // attribute is missing.
            source.Element("Table").ToStoredMeasurements(target.MeasurementCollection, out activeMeasurementNumber);

            target.ActiveMeasurementNumber = activeMeasurementNumber;

            // FinalData is recalled as absolute values only. If the file was saved without data
            // the element is absent, and the current FinalData is left unchanged.
            source.Element("FinalData").ToIMeasurementData(target.FinalData, false, true, false);

            return target;
        }

        /// <summary>
        /// Buffers are matched by their 1-based Name, and names outside 1..count of the current
        /// stored measurements are ignored. For example, with 4 slots, Name="2" fills index 1 and
        /// Name="5" is skipped. Buffers not mentioned in the file keep their existing contents.
        /// </summary>
        public static Dictionary<VVMMeasurementType, IMeasurementObject> ToStoredMeasurements(this XElement source, Dictionary<VVMMeasurementType, IMeasurementObject> target, out int activeMeasurementNumber)
        {
            if (source == null)
            {
                activeMeasurementNumber = 1;
                return target;
            }

            activeMeasurementNumber = source.AttributeToInt("ActiveMeasurement", 1);
            var memoryElements = source.Elements("Memory");

            foreach (var item in memoryElements)
            {
                var measurementType = item.AttributeToEnum("MeasurementType", VVMMeasurementType.Transmission);
                var memBuffers = item.Elements("MemoryBuffer");

                var storedMeasurementsCount = target[measurementType].StoredMeasurements.Count;
                foreach (var memBuffer in memBuffers)
                {
                    var name = memBuffer.AttributeToInt("Name", 1);
                    if (name >= 1 && name <= storedMeasurementsCount)
                    {
                        var measurement = target[measurementType].StoredMeasurements[name - 1];
                        memBuffer.ToIMeasurementData(measurement, true, false, false);
                    }
                }

            }

            return target;
        }

        /// <summary>
        /// A NoSignal child sets SignalDetected to false and skips all values, leaving the previous
        /// numbers in place. Otherwise the signal is marked detected and only the requested parts
        /// are read, each from its own tag.
        /// </summary>
        public static IMeasurementData ToIMeasurementData(this XElement source, IMeasurementData data, bool recallRaw, bool recallAbsolute, bool recallRelative)
        {
            if (source == null)
            {
                return data;
            }

            var noSignal = source.Element("NoSignal");
            if (noSignal != null)
            {
                data.SignalDetected = false;
            }
            else
            {
                data.SignalDetected = true;

                if (recallRaw)
                {
                    source.Element("Raw").ToIData(data.Raw);
                }

                if (recallAbsolute)
                {
                    source.Element("FinalAbs").ToIData(data.Absolute);
                }

                if (recallRelative)
                {
                    source.Element("FinalRel").ToIData(data.Relative);
                }
            }

            return data;
        }

        /// <summary>
        /// A missing or empty Real or Imaginary child leaves that part's value and terminator
        /// unchanged. Parsed values are read as double and then narrowed to float.
        /// </summary>
        public static IData<float> ToIData(this XElement source, IData<float> data)
        {
            if (source == null)
            {
                return data;
            }

            var defaultVal = string.Empty;
            var realString = source.ElementToValueStr("Real", defaultVal);
            if (!string.IsNullOrEmpty(realString))
            {
                TerminatorType terminatorType;
                var parsedValue = ParseValueString(realString, out terminatorType);
                data.Real.Value = (float)parsedValue;
                data.Real.Terminator = terminatorType;
            }

            var imagString = source.ElementToValueStr("Imaginary", defaultVal);
            if (!string.IsNullOrEmpty(imagString))
            {
                TerminatorType terminatorType;
                var parsedValue = ParseValueString(imagString, out terminatorType);
                data.Imag.Value = (float)parsedValue;
                data.Imag.Terminator = terminatorType;
            }

            return data;
        }

        /// <summary>
        /// For a string with a comma, the number is parsed from the text before the first comma,
        /// and the terminator type is derived from the whole string by GetTerminatorType. Without a
        /// comma the terminator is IsValid. Any exception, such as for "abc", yields NaN with
        /// IsValid instead of propagating.
        /// </summary>
        private static double ParseValueString(string valString, out TerminatorType terminatorType)
        {
            try
            {
                if (valString.Contains(","))
                {
                    var array = valString.Split(',');

                    terminatorType = valString.GetTerminatorType();
                    return Convert.ToDouble(array[0], CultureInfo.InvariantCulture);
                }

                terminatorType = TerminatorType.IsValid;
                return Convert.ToDouble(valString, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                terminatorType = TerminatorType.IsValid;
                return double.NaN;
            }
        }

        /// <summary>
        /// Both settings are read as integers, and each falls back to the target's current value
        /// when its element is missing or unreadable.
        /// </summary>
        public static IAmplitude ToIAmplitude(this XElement source, IAmplitude target)
        {
            if (source == null)
            {
                return target;
            }

            target.ReadoutResolution = source.ElementToInt("ReadoutResolution", target.ReadoutResolution);
            target.RefImpedance = source.ElementToInt("RefImpedance", target.RefImpedance);

            return target;
        }

    }

    /// <summary>
    /// Configuration for measurement files: sweep data is included, but RF calibration coefficients
    /// and the user cal kit are not.
    /// </summary>
    internal class VVMSaveRecallMeasurement : IAppSettingsSaveRecall, IVVMSaveRecallConfig
    {
        private readonly IViewController _viewController;

        internal VVMSaveRecallMeasurement(IViewController viewController)
        {
            _viewController = viewController;
            // The file type is fixed here and has no public setter.
            FileType = FileType.Measurement;
        }

        public FileType FileType { get; private set; }
        public bool EnableUserCalKitSave { get; set; }
        public bool UserCalKitSaved { get; private set; }
        public bool IsExtSerialNumberMatch { get; set; }

        public bool IncludeData { get; set; }
        public bool IncludeRFCal { get; set; }
        public bool IncludeUserCalKit { get; set; }

        public byte[] SaveLegacyData(object appView, string fileName)
        {
            return null;
        }

        /// <summary>
        /// UserCalKitSaved is reported as false because this configuration never writes the user
        /// cal kit.
        /// </summary>
        public XElement Save(object appView)
        {
            SetProperties();
            UserCalKitSaved = false;
            return (appView as IVVMView).ToXElement(IncludeRFCal, IncludeData, IncludeUserCalKit);
        }

        /// <summary>
        /// A single application element is all this configuration produces.
        /// </summary>
        public List<XElement> SaveMultiples(object appView)
        {
            var list = new List<XElement>();
            list.Add(Save(appView));
            return list;
        }

        /// <summary>
        /// After the file is applied, user calibration may be switched off if the recalled sweep no
        /// longer fits the existing calibration.
        /// </summary>
        public void Recall(XElement appElem, object recalledObject, bool debugEnabled, ref SaveRecallMessage message)
        {
            SetProperties();
            var vvmView = recalledObject as IVVMView;
            appElem.ToIApplication(vvmView, IncludeData, IncludeRFCal, IncludeUserCalKit);

            // The uncal check is skipped when there is no existing cal, when user cal is already
            // off, or when flex cal is on.
            if (vvmView.RFCal.ExistingCal == null ||
                vvmView.RFCal.UserCalStatus == OnOffStatus.Off ||
                vvmView.RFCal.ExistingCal.FlexCal == OnOffStatus.On)
            {
                return;
            }

            //Check for Uncal condition
            var startFreq = vvmView.Frequency.StartFrequency.MSKParse(TerminatorType.FreqUnit);
            var stopFreq = vvmView.Frequency.StopFrequency.MSKParse(TerminatorType.FreqUnit);
            var dataPoints = vvmView.Sweep.DataPoints;
            var freqCoeff = vvmView.RFCal.ExistingCal.CalCoefficients.Frequency.ToList();
            var srcPower = vvmView.Sweep.SourcePower;
            var calSrcPower = vvmView.RFCal.ExistingCal.SrcPower;

            // User cal is turned off when any of these holds: the start or stop frequency differs
            // from the first or last coefficient frequency; more data points are requested than
            // there are coefficient frequencies; or the source power differs from the cal's. For
            // example, 201 points against 101 coefficient frequencies turns cal off, while 51
            // points keeps it on.
            if (!Comparison.EssentiallyEqual(startFreq, freqCoeff[0]) ||
                !Comparison.EssentiallyEqual(stopFreq, freqCoeff[freqCoeff.Count - 1]) ||
                dataPoints > freqCoeff.Count ||
                srcPower != calSrcPower)
            {
                vvmView.RFCal.UserCalStatus = OnOffStatus.Off;
            } 
        }

        public bool RecallAllowed(XElement appElem, object recalledObject)
        {
            return true;
        }

        private void SetProperties()
        {
            IncludeData = true;
            IncludeRFCal = false;
            IncludeUserCalKit = false;
        }
    }

    /// <summary>
    /// Configuration for the active setup: calibration and user cal kit are included, but sweep
    /// data is not. On recall, a message handler decides how the stored calibration is treated.
    /// </summary>
    internal class VVMSaveRecallSetup : IAppSettingsSaveRecall, IVVMSaveRecallConfig
    {
        private readonly RFCalRecallMessageHandler _calMessageHandler;

        internal VVMSaveRecallSetup(ITemperatureMonitor temperatureMonitor)
        {
            FileType = FileType.ActiveAppSetup;
            // The handler is created once per instance and re-initialised with the view's RF cal
            // on every recall.
            _calMessageHandler = new RFCalRecallMessageHandler(temperatureMonitor);
        }

        public FileType FileType { get; private set; }
        public bool EnableUserCalKitSave { get; set; }
        public bool UserCalKitSaved { get; private set; }
        public bool IsExtSerialNumberMatch { get; set; }

        public bool IncludeData { get; set; }
        public bool IncludeRFCal { get; set; }
        public bool IncludeUserCalKit { get; set; }

        public byte[] SaveLegacyData(object appView, string fileName)
        {
            return null;
        }

        public XElement Save(object appView)
        {
            SetProperties();
            UserCalKitSaved = true; //We don't save user cal unless we are saving user cal kit as well
            // IncludeUserCalKit is always true after SetProperties, so in practice
            // EnableUserCalKitSave alone decides whether the user cal kit is written.
            var saveUserCal = IncludeUserCalKit && EnableUserCalKitSave;
            return (appView as IVVMView).ToXElement(IncludeRFCal, IncludeData, saveUserCal);
        }

        public List<XElement> SaveMultiples(object appView)
        {
            var list = new List<XElement>();
            list.Add(Save(appView));
            return list;
        }

        /// <summary>
        /// The file's RF cal, frequency and sweep are first read into clones of the live objects.
        /// This lets the handler compare the current calibration with the recalled settings without
        /// changing the live view before its decision is made.
        /// </summary>
        public void Recall(XElement appElem, object recalledObject, bool debugEnabled, ref SaveRecallMessage message)
        {
            SetProperties();
            var vvmView = (IVVMView)recalledObject;
            _calMessageHandler.Init(vvmView.RFCal);
            _calMessageHandler.DoesRecalledFileSerialNumberMatch = IsExtSerialNumberMatch;

            var rfCalExistingCalClone = (IRFCal)vvmView.RFCal.Clone();
            // The clone receives the recalled calibration with only the first of the three flags
            // set.
            appElem.Element("RFCalibration").ToIRFCal(rfCalExistingCalClone, true, false, false);

            var frequencyClone = (IFrequency)vvmView.Frequency.Clone();
            appElem.Element("Frequency").ToIFrequency(frequencyClone);

            var sweepClone = (ISweep)vvmView.Sweep.Clone();
            appElem.Element("Sweep").ToISweep(sweepClone);

            _calMessageHandler.PrepareMessageToBeShownAfterRecall(vvmView.RFCal, rfCalExistingCalClone, frequencyClone, sweepClone);

            // RF cal coefficients are applied from the file only when the handler reports
            // UserCalDeleted; in every other case IncludeRFCal is turned back off for this recall.
            IncludeRFCal = _calMessageHandler.RecallCalMessage == SaveRecallMessage.UserCalDeleted;
            var appView = (IVVMView)recalledObject;
            appElem.ToIApplication(appView, IncludeData, IncludeRFCal, IncludeUserCalKit);

            // For PresetUserCalWarning, the user cal is cleared after the file has been applied,
            // so the settings from the file remain while the cal does not.
            if (_calMessageHandler.RecallCalMessage == SaveRecallMessage.PresetUserCalWarning)
            {
                ((IIRFCal)appView.RFCal).OnClearUserCal();
            }

            // The handler's message is passed back through the ref parameter for the caller to
            // show after the recall.
            message = _calMessageHandler.RecallCalMessage;
        }

        public bool RecallAllowed(XElement appElem, object recalledObject)
        {
            return true;
        }

        /// <summary>
        /// These values overwrite whatever was set on the properties, so every save and recall of a
        /// setup uses the same choices.
        /// </summary>
        private void SetProperties()
        {
            IncludeData = false; 
            IncludeRFCal = true;
            IncludeUserCalKit = true;
        }

    }
    
}
