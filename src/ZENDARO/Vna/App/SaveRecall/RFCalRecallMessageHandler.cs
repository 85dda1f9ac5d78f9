/*
 * Decides which calibration message to show after a state recall by comparing the instrument's
 * calibration before the recall with the calibration that came from the file. Init must run first
 * against the current calibration: it clears RecallCalMessage and records whether the instrument
 * had no active user calibration, a flex calibration or a standard one. After the recall, the
 * caller sets DoesRecalledFileSerialNumberMatch and calls PrepareMessageToBeShownAfterRecall. That
 * method picks one of three rules by the recorded state and leaves the outcome in
 * RecallCalMessage.
 */
using System;
using System.Linq;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Utilities;
using ZENDARO.VnaGui.View;

namespace ZENDARO.Vna.App.SaveRecall
{
    internal class RFCalRecallMessageHandler
    {
        #region Constructor

        public RFCalRecallMessageHandler(ZENDARO.SysServices.TemperatureMonitors.ITemperatureMonitor temperatureMonitor)
        {
            TemperatureMonitor = temperatureMonitor;
        }
        #endregion
        #region Private properties
        ZENDARO.SysServices.TemperatureMonitors.ITemperatureMonitor TemperatureMonitor { get; set; }
        CalStateEnum InstrumentCalState { get; set; }
        #endregion Private properties
        
        public void Init(IRFCal current)
        {
            RecallCalMessage = SysServices.SaveRecall.SaveRecallMessage.None;

            // A user calibration that exists but is switched off counts the same as no
            // calibration.
            if (!current.UserCalExist || current.UserCalStatus == Core.View.CoreGuiEnum.OnOffStatus.Off)
            {
                InstrumentCalState = CalStateEnum.None;
                return;
            }

            // Any FlexCal value other than Off is treated as a flex calibration.
            InstrumentCalState = current.ExistingCal.FlexCal == Core.View.CoreGuiEnum.OnOffStatus.Off ? 
                CalStateEnum.Standard : CalStateEnum.Flex;
        }

        public void PrepareMessageToBeShownAfterRecall(IRFCal current, IRFCal recalled,
            IFrequency recalledFrequency, ISweep recalledSweep)
        {
            // If Init was never called, InstrumentCalState keeps its default, None, which is the
            // first enum member, so the no-calibration rule runs.
            switch (InstrumentCalState)
            {
                case CalStateEnum.None:
                    RecallCalMessage = ProcessNoCalibrationState(recalled);
                    break;
                case CalStateEnum.Flex:
                    RecallCalMessage = ProcessFlexCalibrationState(recalled);
                    break;
                case CalStateEnum.Standard:
                    RecallCalMessage = ProcessStandardCalibrationState(current, recalled, recalledFrequency,
                        recalledSweep);
                    break;
                #region Default case
                default:
                    throw new ArgumentOutOfRangeException();
                    #endregion
            }

            
        }

        /// <summary>
        /// It can only be set from outside and is false by default. Unless the caller sets it to
        /// true, no rule can return ValidCalActivationAndCompensationSuggestion.
        /// </summary>
        public Boolean DoesRecalledFileSerialNumberMatch { private get; set; }

        public SysServices.SaveRecall.SaveRecallMessage RecallCalMessage { get; private set; }

        SysServices.SaveRecall.SaveRecallMessage ProcessNoCalibrationState(IRFCal recalledCalibration)
        {
            // With a recalled user calibration the result is at least ValidCalibration. Without
            // one it is None, and the temperature and serial checks are skipped.
            var message = SysServices.SaveRecall.SaveRecallMessage.ValidCalibration;
            if (recalledCalibration.UserCalExist)
            {
                if (IsTemperatureValid(recalledCalibration) && DoesRecalledFileSerialNumberMatch)
                {
                    message = SysServices.SaveRecall.SaveRecallMessage.ValidCalActivationAndCompensationSuggestion;
                }
            }
            else
            {
                message = SysServices.SaveRecall.SaveRecallMessage.None;
            }
            return message;
        }

        SysServices.SaveRecall.SaveRecallMessage ProcessFlexCalibrationState(IRFCal recalledCalibration)
        {
            // FixedFrequency stays unless the recalled calibration exists, is valid and is not
            // itself a flex calibration. In that case it becomes FrequencyChanged, or the
            // suggestion when the temperature and serial number also check out.
            var message = SysServices.SaveRecall.SaveRecallMessage.FixedFrequency;
            if (recalledCalibration.UserCalExist &&
                recalledCalibration.CalValidStatus == GuiEnum.CalValidStatus.Ok &&
                recalledCalibration.ExistingCal.FlexCal == Core.View.CoreGuiEnum.OnOffStatus.Off)
            {
                    message = SysServices.SaveRecall.SaveRecallMessage.
                                    FrequencyChanged;

                    if (IsTemperatureValid(recalledCalibration) && DoesRecalledFileSerialNumberMatch)
                    {
                        message = SysServices.SaveRecall.SaveRecallMessage.ValidCalActivationAndCompensationSuggestion;
                    }
            }
            return message;
        }

        SysServices.SaveRecall.SaveRecallMessage ProcessStandardCalibrationState(IRFCal currentCalibration,
            IRFCal recalledCalibration, IFrequency recalledFrequency,
            ISweep recalledSweep)
        {
            // Matching settings keep FixedFrequency. Only a mismatch leads to FrequencyChanged, or
            // to the suggestion for a valid recalled calibration with good temperature and serial.
            // This is the only rule that uses the current calibration.
            var message = SysServices.SaveRecall.SaveRecallMessage.FixedFrequency;
            if (!DoSettingsMatch(currentCalibration.ExistingCal, recalledFrequency, recalledSweep,
                    recalledCalibration))
            {
                message = SysServices.SaveRecall.SaveRecallMessage.FrequencyChanged;

                if (recalledCalibration.UserCalExist && recalledCalibration.CalValidStatus == GuiEnum.CalValidStatus.Ok
                    && IsTemperatureValid(recalledCalibration) && DoesRecalledFileSerialNumberMatch)
                {
                    message = SysServices.SaveRecall.SaveRecallMessage.ValidCalActivationAndCompensationSuggestion;
                }
            }
            return message;
        }

        bool DoSettingsMatch(IExistingRFCal currCal, IFrequency recalledFreq, ISweep recalledSweep,
             IRFCal recalledCalibration)
        {
            // Start and stop are stored as text, so they are parsed in GHz and compared as numbers
            // with a tolerance rather than as strings.
            var currCalStart = TmUtilities.MSKParse(currCal.StartFreq, ZENDARO.Common.Terminator.TerminatorType.GHz);
            var currCalStop = TmUtilities.MSKParse(currCal.StopFreq, ZENDARO.Common.Terminator.TerminatorType.GHz);
            var recalledFreqStart = TmUtilities.MSKParse(recalledFreq.StartFrequency, ZENDARO.Common.Terminator.TerminatorType.GHz);
            var recalledFreqStop = TmUtilities.MSKParse(recalledFreq.StopFrequency, ZENDARO.Common.Terminator.TerminatorType.GHz);
            var recalledPoints = recalledSweep.DataPoints;

            // The point count check: the current calibration needs at least as many frequency points
            // as the recalled sweep, and equal counts pass.
            return Comparison.EssentiallyEqual(currCalStart, recalledFreqStart) &&
                   Comparison.EssentiallyEqual(currCalStop, recalledFreqStop) &&
                   currCal.CalCoefficients.Frequency.Count() >= recalledPoints &&
                   currCal.SrcPower == recalledSweep.SourcePower &&
                   currCal.CalType == recalledCalibration.CalType &&
                   currCal.CalMethod == recalledCalibration.CalMethod &&
                   currCal.LineType == recalledCalibration.LineType;
        }

        bool IsTemperatureValid(IRFCal recalledCal)
        {
            var hotTemp = TmUtilities.MSKParse(recalledCal.ExistingCal.Temperature, ZENDARO.Common.Terminator.TerminatorType.Celcius);
            var currTemp = TemperatureMonitor.GetTemperature();

            // A reading equal to float.MinValue means no temperature is available. The check then
            // passes, so the calibration is not rejected for lack of data.
            if (Math.Abs(currTemp - float.MinValue) < 1e-10)
            {
                return true; // No temperature data
            }

            // The band is open at both ends. With a calibration temperature of 25 and a tolerance
            // of 2, a reading of 23.5 passes, while exactly 27 or 23 fails.
            var uniDirectHiTemp = hotTemp + recalledCal.TemperatureTolerance;
            var uniDirectLoTemp = hotTemp - recalledCal.TemperatureTolerance;
            return currTemp > uniDirectLoTemp && currTemp < uniDirectHiTemp;
        }

        enum CalStateEnum
        {
            None,
            Flex,
            Standard
        }
    }
}
