/*
 * Writes the header block of a saved text file, with every line starting with "!". It writes
 * identification lines, then a three-column table that compares the current instrument settings
 * with those of the stored calibration. WriteHeader picks the table rows by taking a full label
 * dictionary and removing or relabelling entries for the application type and the configured
 * instrument. It then queries the system log and has GatherCalibrationInformation fill one value
 * per row for each column. GetValidWindowTemperature turns the stored calibration temperature and
 * its tolerances into a Celsius and Fahrenheit range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ZENDARO.Common;
using static ZENDARO.Common.Terminator;
using ZENDARO.Common.Utilities;
using ZENDARO.Configurable;
using static ZENDARO.Core.MTEnum;
using ZENDARO.Core.View;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaApp.CalKits;
using ZENDARO.VnaGui.View;
using static ZENDARO.VnaGui.View.GuiEnum;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;
using LineType = ZENDARO.VnaApp.VnaEnum.LineType;

namespace ZENDARO.Vna.App.SaveRecall
{
    public static class VnaSaveRecallTextHeader
    {
        /// <summary>
        /// Returns false without writing anything when the writer, system log or calibration view
        /// is null. Otherwise it returns true after every line is written. headerInfo, sweepView
        /// and freqView are not checked here and are dereferenced later. headerInfo.Format is used
        /// with three arguments: row label, current value and calibration value.
        /// </summary>
        public static bool WriteHeader(TextWriter file, string filename, ISystemLog systemLog, IRFCal rfCalView, ISweep sweepView, IFrequency freqView, ITextHeaderInfo headerInfo)
        {
            if (file == null || systemLog == null || rfCalView == null)
            {
                return false;
            }

            file.WriteLine("! Contoso Site Analyzer:     " + headerInfo.TabChar + "Model: " + systemLog.ModelNumberProperty);
            file.WriteLine("! SN:     " + headerInfo.TabChar + systemLog.ExternalSerialNumberProperty);
            file.WriteLine("! " + filename);
			file.WriteLine("! Existing Calibration Information:");

            // Uses the same three-slot format as the data rows, so the column titles line up with
            // the values below them.
            var calSettingHeader = string.Format(headerInfo.Format, "! TYPE", "CURRENT SETTINGS", "ACTIVE CAL SETTINGS");
            file.WriteLine(calSettingHeader);

            // Holds every possible row label keyed by CalInfoEnum. The switch below only removes
            // or relabels entries, so the remaining keys decide which rows are written and which
            // values GatherCalibrationInformation computes.
            var calSettingHeaderDict = new Dictionary<CalInfoEnum, string>();
            calSettingHeaderDict.Add(CalInfoEnum.DateTime, "! DATE/TIME:");
            calSettingHeaderDict.Add(CalInfoEnum.InternalTemp, "! INTERNAL TEMP:");
            calSettingHeaderDict.Add(CalInfoEnum.ValidCalWindow, "! VALID CAL WINDOW:");
            calSettingHeaderDict.Add(CalInfoEnum.CalType, "! CAL TYPE:");
            calSettingHeaderDict.Add(CalInfoEnum.CalMethod, "! CAL METHOD:");
            calSettingHeaderDict.Add(CalInfoEnum.CalLineType, "! CAL LINE TYPE:");
            calSettingHeaderDict.Add(CalInfoEnum.CalKitPort1, "! CAL KIT PORT1:");
            calSettingHeaderDict.Add(CalInfoEnum.CalKitPort2, "! CAL KIT PORT2:");
            calSettingHeaderDict.Add(CalInfoEnum.Points, "! # POINTS:");
            calSettingHeaderDict.Add(CalInfoEnum.StartFreq, "! START FREQ:");
            calSettingHeaderDict.Add(CalInfoEnum.StopFreq, "! STOP FREQ:");
            calSettingHeaderDict.Add(CalInfoEnum.SourcePower, "! SOURCE POWER:");
            calSettingHeaderDict.Add(CalInfoEnum.IFBW, "! IFBW:");
            calSettingHeaderDict.Add(CalInfoEnum.Interpolation, "! INTERPOLATION:");
            calSettingHeaderDict.Add(CalInfoEnum.AVGFactor, "! AVG FACTOR:");
            calSettingHeaderDict.Add(CalInfoEnum.ReferencePlane1, "! REF PLANE 1:");
            calSettingHeaderDict.Add(CalInfoEnum.ReferencePlane2, "! REF PLANE 2:");
            calSettingHeaderDict.Add(CalInfoEnum.CalStatus, "! CAL STATUS:");
            // Application types without a case here (VNA, for example) keep all eighteen rows.
            switch (headerInfo.ApplicationType)
            {
                // OSA
                case CoreGuiEnum.ApplicationEnum.psnOSA:
                    // OSA keeps a single measurement frequency. The stop-frequency row goes and
                    // the start-frequency row is relabelled below, while its value still comes
                    // from the StartFreq entry (CW frequency when CW is on).
                    calSettingHeaderDict.Remove(CalInfoEnum.Points);
                    calSettingHeaderDict.Remove(CalInfoEnum.StopFreq);
                    calSettingHeaderDict.Remove(CalInfoEnum.Interpolation);
                    calSettingHeaderDict.Remove(CalInfoEnum.ReferencePlane1);
                    calSettingHeaderDict.Remove(CalInfoEnum.ReferencePlane2);
                    calSettingHeaderDict.Remove(CalInfoEnum.CalKitPort2);
                    calSettingHeaderDict[CalInfoEnum.StartFreq] = "! MEASUREMENT FREQUENCY:";
                    break;

                case CoreGuiEnum.ApplicationEnum.psnCableAntenna:
                    // For cable and antenna, SideArm drops the method row, and every other
                    // instrument drops the interpolation row instead.
                    if (SystemConfigurable.InstrumentName == InstrumentEnum.SideArm)
                    {
                        calSettingHeaderDict.Remove(CalInfoEnum.CalMethod);
                    }
                    else
                    {
                        calSettingHeaderDict.Remove(CalInfoEnum.Interpolation);
                    }
                    // The unset (default) instrument value is treated like SonicUSB here, and both
                    // lose the port 1 cal kit row.
                    if (SystemConfigurable.InstrumentName == InstrumentEnum.SonicUSB || SystemConfigurable.InstrumentName == default(InstrumentEnum))
                    {
                        calSettingHeaderDict.Remove(CalInfoEnum.CalKitPort1);
                    }
                    calSettingHeaderDict.Remove(CalInfoEnum.CalKitPort2);
                    calSettingHeaderDict.Remove(CalInfoEnum.ReferencePlane1);
                    calSettingHeaderDict.Remove(CalInfoEnum.ReferencePlane2);
                    break;

                // FOPA
                case CoreGuiEnum.ApplicationEnum.psnFOPA:
                    // FOPA follows the cable and antenna rules, except that interpolation is
                    // removed for every instrument.
                    if (SystemConfigurable.InstrumentName == InstrumentEnum.SideArm)
                    {
                        calSettingHeaderDict.Remove(CalInfoEnum.CalMethod);
                    }
                    if (SystemConfigurable.InstrumentName == InstrumentEnum.SonicUSB || SystemConfigurable.InstrumentName == default(InstrumentEnum))
                    {
                        calSettingHeaderDict.Remove(CalInfoEnum.CalKitPort1);
                    }
                    calSettingHeaderDict.Remove(CalInfoEnum.CalKitPort2);
                    calSettingHeaderDict.Remove(CalInfoEnum.ReferencePlane1);
                    calSettingHeaderDict.Remove(CalInfoEnum.ReferencePlane2);
                    calSettingHeaderDict.Remove(CalInfoEnum.Interpolation);
                    break;
            }
            
            // Runs after the application switch, so for SonicUSB these removals and the relabelled
            // status row apply on top of whatever the application case left.
            if (SystemConfigurable.InstrumentName == InstrumentEnum.SonicUSB)
            {
                RemoveHeaderItemsForS331P(ref calSettingHeaderDict);
                calSettingHeaderDict[CalInfoEnum.CalStatus] = "! USER CAL STATUS:";
            }

            var activeCalSettingDict = new Dictionary<CalInfoEnum, string>();
            var currentCalSettingDict = new Dictionary<CalInfoEnum, string>();

            // The log is queried before any values are gathered, so the temperature values read
            // during gathering come after this query.
            systemLog.QuerySystemLog();
            // The two result dictionaries are passed in crossed order relative to the parameter
            // names. The local activeCalSettingDict therefore receives what the method builds as
            // current settings, and currentCalSettingDict receives the calibration's values. The
            // format call below puts each in the matching column, current first and active second.
            GatherCalibrationInformation(systemLog, rfCalView, sweepView, freqView, headerInfo, calSettingHeaderDict, ref currentCalSettingDict, ref activeCalSettingDict);

            // GatherCalibrationInformation adds an entry to both result dictionaries for every key
            // it meets in this dictionary. The lookups below therefore find a value for each row;
            // a new CalInfoEnum row needs a matching case there, or the lookup throws.
            foreach (var info in calSettingHeaderDict)
            {
                var calInfo = info.Key;
                calSettingHeader = string.Format(headerInfo.Format, info.Value, activeCalSettingDict[calInfo], currentCalSettingDict[calInfo]);
                file.WriteLine(calSettingHeader);
            }

            return true;
        }

        /// <summary>
        /// Strips the power, averaging and IFBW rows that SonicUSB does not report.
        /// </summary>
        private static void RemoveHeaderItemsForS331P(ref Dictionary<CalInfoEnum, string> calSettingHeaderDict)
        {
            calSettingHeaderDict.Remove(CalInfoEnum.SourcePower);
            calSettingHeaderDict.Remove(CalInfoEnum.AVGFactor);
            calSettingHeaderDict.Remove(CalInfoEnum.IFBW);
        }

        /// <summary>
        /// Expects temp and tolerance as "number,unit" text; only the first field of tolerance is
        /// used, and the unit comes from temp. The factor is added to the low end and subtracted
        /// from the high end. With temp "25,C", tolerance "10" and factor 0 the result is "15 to 35
        /// C". With temp "77,F", tolerance "50" and factor 32 it is 59 to 95. Text without a comma
        /// or with an unparsable number throws, and parsing uses the current culture.
        /// </summary>
        private static string GetValidWindowTemperature(string temp, string tolerance, int convertionFactor)
        {
            var temps = temp.Split(',');
            var tolerances = tolerance.Split(',');
            var low = Single.Parse(temps[0]) - Single.Parse(tolerances[0]) + convertionFactor;
            var high = Single.Parse(temps[0]) + Single.Parse(tolerances[0]) - convertionFactor;
            return low + " to " + high + " " + temps[1];
        }

        /// <summary>
        /// Returns "--" when no user calibration exists. Otherwise it returns the Celsius window, "
        /// / ", then the Fahrenheit window.
        /// </summary>
        private static string GetValidWindowTemperature(IRFCal rfCalView)
        {
            var validTemp = "--";
            if (rfCalView.UserCalExist)
            {
                var presentationString = rfCalView.ExistingCal.Temperature.ToPresentationString();
                // The Celsius range uses the tolerance as given, with no offset correction.
                validTemp = GetValidWindowTemperature(presentationString, rfCalView.TemperatureToleranceInCelcuis, 0);
                var tempArr = rfCalView.ExistingCal.Temperature.Split(',');
                // The Fahrenheit centre is converted from the raw stored Celsius value, not from
                // the presentation string, and formatted with round-up terminator handling before
                // the 32 offset correction is applied.
                var tempInF = TmUtilities.Format(UnitConversion.ConvertCelcuisToFarenheit(Single.Parse(tempArr[0])), TerminatorType.RoundUp).ToPresentationString();
                validTemp += " / " + GetValidWindowTemperature(tempInF, rfCalView.TemperatureToleranceInFarenheit, 32);
            }

            return validTemp;
        }

        /// <summary>
        /// Fills both result dictionaries with one entry per key of headerDict, so each row gets a
        /// current value and a calibration value. "--" marks a value that does not exist or is not
        /// reported. Keys without a case below get no entries.
        /// </summary>
        public static void GatherCalibrationInformation(ISystemLog systemLog, IRFCal rfCalView, ISweep sweepView, IFrequency frequencyView, ITextHeaderInfo headerInfo,
            Dictionary<CalInfoEnum, string> headerDict, ref Dictionary<CalInfoEnum, string> activeCalSettingDict, ref Dictionary<CalInfoEnum, string> currentCalSettingDict)
        {
            // Clearing first lets the caller reuse dictionaries. Because Add is used below,
            // leftover keys from an earlier call would otherwise throw.
            activeCalSettingDict.Clear();
            currentCalSettingDict.Clear();
            
            foreach (var info in headerDict)
            {
                switch (info.Key)
                {
                    case CalInfoEnum.DateTime:
                        // The current column shows when the file is written. The month name and
                        // separators follow the current culture.
                        currentCalSettingDict.Add(CalInfoEnum.DateTime, DateTime.Now.ToString("dd MMM yyyy / HH:mm:ss"));
                        if (rfCalView.UserCalExist)
                        {
                            activeCalSettingDict.Add(CalInfoEnum.DateTime, rfCalView.ExistingCal.CalCoefficients.TimeStamp.ToString("dd MMM yyyy / HH:mm:ss"));
                        }
                        else
                        {
                            // Without a user calibration, the ReadyCal timestamp is shown when one
                            // exists, otherwise "--".
                            activeCalSettingDict.Add(CalInfoEnum.DateTime, rfCalView.ReadyCalExist ? rfCalView.ReadyCal.CalCoefficients.TimeStamp.ToString("dd MMM yyyy / HH:mm:ss") : "--");
                        }
                        break;

                    case CalInfoEnum.InternalTemp:
                        // The current temperature is shown as Celsius and Fahrenheit from the
                        // system log, as queried by WriteHeader before this call.
                        var temp = systemLog.TemperatureProperty.ToPresentationFormat();
                        var tempInF = systemLog.TemperatureInFarenheit.ToPresentationFormat();
                        currentCalSettingDict.Add(CalInfoEnum.InternalTemp, temp + " / " + tempInF);
                        if (rfCalView.UserCalExist)
                        {
                            temp = rfCalView.ExistingCal.Temperature.ToPresentationFormat();
                            var tempArr = rfCalView.ExistingCal.Temperature.Split(',');
                            // The stored temperature's first comma field is parsed as Celsius and
                            // converted, giving the same "C / F" pair as the current column.
                            tempInF = TmUtilities.Format(UnitConversion.ConvertCelcuisToFarenheit(Single.Parse(tempArr[0])), TerminatorType.RoundUp).ToPresentationFormat();
                            activeCalSettingDict.Add(CalInfoEnum.InternalTemp, temp + " / " + tempInF);
                        }
                        else
                        {
                            activeCalSettingDict.Add(CalInfoEnum.InternalTemp, "--");
                        }
                        break;

                    case CalInfoEnum.ValidCalWindow:
                        // The valid window only describes the stored calibration, so the current
                        // column is always "--".
                        currentCalSettingDict.Add(CalInfoEnum.ValidCalWindow, "--");
                        activeCalSettingDict.Add(CalInfoEnum.ValidCalWindow, GetValidWindowTemperature(rfCalView));
                        break;

                    case CalInfoEnum.CalType:
                        var calTye = rfCalView.CalType;
                        // The short-form table acts as the membership test. CalTypeNamesVna and
                        // CalTypeNames must hold every key it holds, or the lookups below throw.
                        if (CalTypeNamesShortForm.ContainsKey(calTye))
                        {
                            if (headerInfo.ApplicationType == CoreGuiEnum.ApplicationEnum.psnVNA)
                            {
                                currentCalSettingDict.Add(CalInfoEnum.CalType, "\"" + CalTypeNamesVna[calTye] + "\"");
                            }
                            else
                            {
                                currentCalSettingDict.Add(CalInfoEnum.CalType, "\"" + CalTypeNames[calTye] + "\"");
                            }
                        }
                        else
                        {
                            currentCalSettingDict.Add(CalInfoEnum.CalType, "--");
                        }
                        if (rfCalView.UserCalExist)
                        {
                            calTye = rfCalView.ExistingCal.CalType;
                            if (headerInfo.ApplicationType == CoreGuiEnum.ApplicationEnum.psnVNA)
                            {
                                activeCalSettingDict.Add(CalInfoEnum.CalType, CalTypeNamesShortForm.ContainsKey(calTye) ? "\"" + CalTypeNamesVna[calTye] + "\"" : "--");
                            }
                            else
                            {
                                activeCalSettingDict.Add(CalInfoEnum.CalType, CalTypeNamesShortForm.ContainsKey(calTye) ? "\"" + CalTypeNames[calTye] + "\"" : "--");
                            }
                        }
                        else
                        {
                            activeCalSettingDict.Add(CalInfoEnum.CalType, "--");
                        }
                        break;

                    case CalInfoEnum.CalMethod:
                        // VNA shows the method enum name in upper case. Other applications map
                        // SonicCalMethod to display labels.
                        if (headerInfo.ApplicationType == CoreGuiEnum.ApplicationEnum.psnVNA)
                        {
                            currentCalSettingDict.Add(CalInfoEnum.CalMethod, rfCalView.CalMethod.ToString().ToUpper());
                            if (rfCalView.UserCalExist)
                            {
                                activeCalSettingDict.Add(CalInfoEnum.CalMethod, rfCalView.ExistingCal.CalMethod.ToString().ToUpper());
                            }
                            else
                            {
                                activeCalSettingDict.Add(CalInfoEnum.CalMethod, rfCalView.ReadyCalExist ? "1-Port ReadyCal" : "--");
                            }
                        }
                        else
                        {
                            string calMode;
                            switch (rfCalView.SonicCalMethod)
                            {
                                // Any method not listed falls to " OSL". The leading spaces in
                                // these labels are part of the written text.
                                case SonicCalMethod.Instacal:
                                    calMode = "  InstaCal";
                                    break;
                                case SonicCalMethod.TransExternalSensor:
                                    calMode = " Transmission (Ext. Sensor)";
                                    break;
                                case SonicCalMethod.OnePathTwoPortForwardSensor:
                                    calMode = " OSL + Transmission (Ext. Sensor)";
                                    break;
                                default:
                                    calMode = " OSL";
                                    break;
                            }
                            currentCalSettingDict.Add(CalInfoEnum.CalMethod, calMode);
                            if (rfCalView.UserCalExist)
                            {
                                // The stored calibration keeps no SonicCalMethod, so one is
                                // derived from its cal type and mode, then mapped to the same
                                // labels as the current value.
                                switch (GuiEnum.ToSonicCalMethod(rfCalView.ExistingCal.CalType, rfCalView.ExistingCal.CalMode))
                                {
                                    case SonicCalMethod.Instacal:
                                        calMode = "  InstaCal";
                                        break;
                                    case SonicCalMethod.TransExternalSensor:
                                        calMode = " Transmission (Ext. Sensor)";
                                        break;
                                    case SonicCalMethod.OnePathTwoPortForwardSensor:
                                        calMode = " OSL + Transmission (Ext. Sensor)";
                                        break;
                                    default:
                                        calMode = " OSL";
                                        break;
                                }
                                activeCalSettingDict.Add(CalInfoEnum.CalMethod, calMode);
                            }
                            else
                            {
                                // As in the VNA branch, a ReadyCal with no user calibration is
                                // reported as "1-Port ReadyCal".
                                activeCalSettingDict.Add(CalInfoEnum.CalMethod, rfCalView.ReadyCalExist ? "1-Port ReadyCal" : "--");
                            }
                        }
                        break;

                    case CalInfoEnum.CalLineType:
                        // Every line type other than Coaxial is written as "Waveguide".
                        var lineType = rfCalView.LineType == LineType.Coaxial ? "Coax" : "Waveguide";
                        currentCalSettingDict.Add(CalInfoEnum.CalLineType, lineType);
                        if (rfCalView.UserCalExist)
                        {
                            lineType = rfCalView.ExistingCal.LineType == LineType.Coaxial ? "Coax" : "Waveguide";
                            activeCalSettingDict.Add(CalInfoEnum.CalLineType, lineType);
                        }
                        else
                        {
                            activeCalSettingDict.Add(CalInfoEnum.CalLineType, "--");
                        }
                        break;

                    case CalInfoEnum.CalKitPort1:
                        var calKitName = rfCalView.GetCalKitName(ZENDARO.Core.MTEnum.PortNumberEnum.Port1);
                        currentCalSettingDict.Add(CalInfoEnum.CalKitPort1, calKitName);
                        // The stored cal kit is shown only when the user calibration recorded a
                        // kit for this port; its ID is resolved to a name through GetCalKitInfo.
                        if (rfCalView.UserCalExist && rfCalView.ExistingCal.CalKitSetups.ContainsKey(PortNumberEnum.Port1))
                        {
                            var calKitId = rfCalView.ExistingCal.CalKitSetups[PortNumberEnum.Port1];
                            calKitName = calKitId.ToCalKitName(rfCalView.GetCalKitInfo);
                            activeCalSettingDict.Add(CalInfoEnum.CalKitPort1, calKitName);
                        }
                        else
                        {
                            activeCalSettingDict.Add(CalInfoEnum.CalKitPort1, "--");
                        }
                        break;

                    case CalInfoEnum.CalKitPort2:
                        calKitName = rfCalView.GetCalKitName(ZENDARO.Core.MTEnum.PortNumberEnum.Port2);
                        currentCalSettingDict.Add(CalInfoEnum.CalKitPort2, calKitName);
                        if (rfCalView.UserCalExist && rfCalView.ExistingCal.CalKitSetups.ContainsKey(PortNumberEnum.Port2))
                        {
                            var calKitId = rfCalView.ExistingCal.CalKitSetups[PortNumberEnum.Port2];
                            calKitName = calKitId.ToCalKitName(rfCalView.GetCalKitInfo);
                            activeCalSettingDict.Add(CalInfoEnum.CalKitPort2, calKitName);
                        }
                        else
                        {
                            activeCalSettingDict.Add(CalInfoEnum.CalKitPort2, "--");
                        }
                        break;

                    case CalInfoEnum.Points:
                        // Invariant culture keeps the point count free of culture-specific digit
                        // grouping.
                        currentCalSettingDict.Add(CalInfoEnum.Points, sweepView.DataPoints.ToString(CultureInfo.InvariantCulture));
                        if (rfCalView.UserCalExist)
                        {
                            // A flex calibration stores no fixed point count, so "--" is shown.
                            activeCalSettingDict.Add(CalInfoEnum.Points, rfCalView.ExistingCal.FlexCal == CoreGuiEnum.OnOffStatus.On ? "--" : rfCalView.ExistingCal.NumOfPoints.ToPresentationFormat());
                        }
                        else
                        {
                            activeCalSettingDict.Add(CalInfoEnum.Points, "--");
                        }
                        break;

                    case CalInfoEnum.StartFreq:
                        var freqMethod = frequencyView.StartFrequency;
                        // With CW on, the CW frequency replaces the start frequency. The stop row
                        // does the same, so both rows show the same current value.
                        if (frequencyView.IsCWFreq)
                        {
                            freqMethod = frequencyView.CWFreq;
                        }
                        currentCalSettingDict.Add(CalInfoEnum.StartFreq, freqMethod.ToPresentationFormat());
                        activeCalSettingDict.Add(CalInfoEnum.StartFreq, rfCalView.UserCalExist ? rfCalView.ExistingCal.StartFreq.ToPresentationFormat() : "--");
                        break;

                    case CalInfoEnum.StopFreq:
                        freqMethod = frequencyView.StopFrequency;
                        if (frequencyView.IsCWFreq)
                        {
                            freqMethod = frequencyView.CWFreq;
                        }
                        currentCalSettingDict.Add(CalInfoEnum.StopFreq, freqMethod.ToPresentationFormat());
                        activeCalSettingDict.Add(CalInfoEnum.StopFreq, rfCalView.UserCalExist ? rfCalView.ExistingCal.StopFreq.ToPresentationFormat() : "--");
                        break;

                    case CalInfoEnum.SourcePower:
                        var source = "Low";
                        // Any level other than High is written as "Low", for both the current
                        // sweep and the stored calibration.
                        if (sweepView.SourcePower == PowerLevel.High)
                        {
                            source = "High";
                        }
                        currentCalSettingDict.Add(CalInfoEnum.SourcePower, source);
                        if (rfCalView.UserCalExist)
                        {
                            source = "Low";
                            if (rfCalView.ExistingCal.SrcPower == PowerLevel.High)
                            {
                                source = "High";
                            }
                            activeCalSettingDict.Add(CalInfoEnum.SourcePower, source);
                        }
                        else
                        {
                            activeCalSettingDict.Add(CalInfoEnum.SourcePower, "--");
                        }
                        break;

                    case CalInfoEnum.IFBW:
                        // sweepView must also implement ISweepControl, or the cast throws
                        // InvalidCastException. Commas in the IFBW text are replaced by spaces, so
                        // "10,kHz" becomes "10 kHz".
                        currentCalSettingDict.Add(CalInfoEnum.IFBW, ((ISweepControl)sweepView).IFBW.Replace(",", " "));
                        activeCalSettingDict.Add(CalInfoEnum.IFBW, rfCalView.UserCalExist ? rfCalView.ExistingCal.IFBW.Replace(",", " ") : "--");
                        break;

                    case CalInfoEnum.Interpolation:
                        currentCalSettingDict.Add(CalInfoEnum.Interpolation, rfCalView.Interpolation.ToString());
                        // Interpolation and averaging are reported only for the current settings;
                        // the calibration column is always "--".
                        activeCalSettingDict.Add(CalInfoEnum.Interpolation, "--");
                        break;

                    case CalInfoEnum.AVGFactor:
                        currentCalSettingDict.Add(CalInfoEnum.AVGFactor, sweepView.SweepAveraging + "");
                        activeCalSettingDict.Add(CalInfoEnum.AVGFactor, "--");
                        break;

                    case CalInfoEnum.ReferencePlane1:
                        // Reference planes are written as "--" in both columns.
                        currentCalSettingDict.Add(CalInfoEnum.ReferencePlane1, "--");
                        activeCalSettingDict.Add(CalInfoEnum.ReferencePlane1, "--");
                        break;

                    case CalInfoEnum.ReferencePlane2:
                        currentCalSettingDict.Add(CalInfoEnum.ReferencePlane2, "--");
                        activeCalSettingDict.Add(CalInfoEnum.ReferencePlane2, "--");
                        break;

                    case CalInfoEnum.CalStatus:
                        // With user calibration on, the status is "OK" when the calibration is
                        // valid and "X" otherwise. When it is off, "OFF" is shown if a user
                        // calibration exists, and "--" if none does. The calibration column is
                        // always "--".
                        if (rfCalView.UserCalStatus == CoreGuiEnum.OnOffStatus.On)
                        {
                            currentCalSettingDict.Add(CalInfoEnum.CalStatus, rfCalView.CalValidStatus == CalValidStatus.Ok ? "OK" : "X");
                        }
                        else
                        {
                            currentCalSettingDict.Add(CalInfoEnum.CalStatus, rfCalView.UserCalExist ? "OFF" : "--");
                        }
                        activeCalSettingDict.Add(CalInfoEnum.CalStatus, "--");
                        break;
                }
            }
        }
    }
}
