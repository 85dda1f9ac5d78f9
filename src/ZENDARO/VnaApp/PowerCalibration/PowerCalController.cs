/*
 * Drives power calibration of two ports through the IPowerCal layer and mirrors the stored
 * calibration into per-port info records. PrepareForPowerCal moves state from Initial to
 * PreparedForPowerCal. RunPowerCal only raises ActionNeededEvent with the start flag, and the
 * layer's exiting event later moves state to Abort or AfterPowerCal; Reset returns it to Initial.
 * LoadPowerCalFromEEPROM runs at construction, after an erase and after a successful run. It reads
 * the calibration stamps, refreshes CalInfo and the completed-step code, and tells the layer
 * whether both ports hold a valid full-range calibration. A successful run also writes its records
 * to a per-port text file, which ExportPowerCalibration copies along with the other files it
 * finds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Diagnostics;
using ZENDARO.Common;
using ZENDARO.Common.Comparison;
using ZENDARO.Common.Events;
using ZENDARO.Common.Extensions;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Common.Utilities;
using static ZENDARO.Core.MTEnum;
using ZENDARO.VnaApp.Actions;
using ZENDARO.Ham.Vna;
using ZENDARO.VnaApp;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.Configurable;

namespace ZENDARO.VnaApp.PowerCalibration
{
    internal class PowerCalController : IPowerCalController, INotifyAction
    {
        #region IPowerCalController Members

        private IPowerCal PowerCalHam { get; set; }

        public PortNumberEnum CalibratingPort { get; private set; }

        public Dictionary<PortNumberEnum, IExistingPowerCalInfo> CalInfo { get; private set; }

        /// <summary>
        /// Encodes which ports hold a valid stamp: 0 none, 1 port 1 only, 2 port 2 only, 3 both.
        /// </summary>
        public int PowerCalStepCompleted { get; private set; }

        public PowerCalState State { get; private set; }

        public event EventHandler<OneParamEventArg<PortNumberEnum>> PowerCalCompleted;

        public event EventHandler PowerCalAborted;

        public event EventHandler PowerCalErased;

        public event EventHandler<OneParamEventArg<int>> PowerCalProgressUpdatedEvent;

        public event EventHandler<OneParamEventArg<int>> ExportCompletedEvent;

        public event EventHandler ActionNeededEvent;

        #endregion

        public PowerCalController(IPowerCal powerCalHam)
        {
            PowerCalHam = powerCalHam;

            // Entries for both ports exist from the start and are only updated in place, so a
            // caller holding an entry sees later updates.
            CalInfo = new Dictionary<PortNumberEnum, IExistingPowerCalInfo>
            {
                { PortNumberEnum.Port1, new ExistingPowerCalInfo { Port = PortNumberEnum.Port1 } },
                { PortNumberEnum.Port2, new ExistingPowerCalInfo { Port = PortNumberEnum.Port2 } }
            };

            PowerCalHam.PowerCalExitingEvent += PowerCalHam_PowerCalExitingEvent;
            // Progress is forwarded with the layer's current progress index.
            PowerCalHam.PowerCalProgressUpdated = () => PowerCalProgressUpdatedEvent.Fire(this, powerCalHam.CalProgressIndex);

            // Construction completes even if reading the stored calibration throws.
            try
            {
                LoadPowerCalFromEEPROM();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Backs to initial state
        /// </summary>
        public void Reset()
        {
            State = PowerCalState.Initial;
            CalibratingPort = PortNumberEnum.None;
            // Also clears any abort request left over from an earlier run.
            PowerCalHam.PendingAbortRequest = false;
        }

        /// <summary>
        /// Accepted only in Initial state and only for Port1 or Port2. Otherwise it returns false
        /// without changing anything.
        /// </summary>
        public bool PrepareForPowerCal(PortNumberEnum portNumber)
        {
            if (State != PowerCalState.Initial)
            {
                return false;
            }

            if (portNumber != PortNumberEnum.Port1 && portNumber != PortNumberEnum.Port2)
            {
                return false;
            }

            CalibratingPort = portNumber;

            // The layer receives the enum's numeric value plus one, the same conversion
            // SavePowerCalDataToFile uses to index stamps and records.
            PowerCalHam.SetPortToCalibrate((int)CalibratingPort + 1);

            State = PowerCalState.PreparedForPowerCal;

            return true;
        }

        public void RunPowerCal()
        {
            if (State != PowerCalState.PreparedForPowerCal)
            {
                return;
            }

            // State is not changed here; it changes only when the layer raises its exiting event.
            ActionNeededEvent.Fire(this, ZENDARO.VnaApp.IntMTConstants.ActionFlag.SetStartPowerCal);
        }

        public void AbortPowerCal()
        {
            // Only a prepared calibration can be aborted. The layer is signalled through its
            // pending-abort flag.
            if (State != PowerCalState.PreparedForPowerCal)
            {
                return;
            }

            State = PowerCalState.Abort;
            PowerCalHam.PendingAbortRequest = true;
        }

        public void ErasePowerCal()
        {
            // Refused while a calibration is prepared. Otherwise the stored calibration is erased
            // and reloaded, so CalInfo and the layer's flags reflect the cleared state before
            // listeners are notified.
            if (State == PowerCalState.PreparedForPowerCal)
            {
                return;
            }

            PowerCalHam.ErasePowerCalFromEeprom();
            LoadPowerCalFromEEPROM();
            PowerCalErased.Fire(this);
        }

        private void PowerCalHam_PowerCalExitingEvent(object sender, OneParamEventArg<eStatus> e)
        {
            // Any status other than these four leaves the state unchanged and raises no event.
            if (e.Arg1 == eStatus.Failed || e.Arg1 == eStatus.Abort)
            {
                State = PowerCalState.Abort;
                PowerCalAborted.Fire(this);
            }
            else if (e.Arg1 == eStatus.CalSuccess || e.Arg1 == eStatus.CalSuccessOutOfRange)
            {
                State = PowerCalState.AfterPowerCal;

                var calInfo = (ExistingPowerCalInfo)CalInfo[CalibratingPort];
                // The reload sets the port's status to CalGood, so the run's own status must be
                // written after it or it would be overwritten.
                LoadPowerCalFromEEPROM();
                calInfo.CalStatus = (e.Arg1 == eStatus.CalSuccess) ? CalStatus.CalPass : CalStatus.SuccessOutOfRangePoints;
                // The file is written before the completed event fires, so it already exists when
                // listeners handle that event.
                SavePowerCalDataToFile();
                PowerCalCompleted.Fire(this, CalibratingPort);
            }
        }

        public bool LoadPowerCalFromEEPROM()
        {
            var calStamps = PowerCalHam.CalStamps;
            UpdateCalInfo(ref calStamps);

            // A port counts as a non-fatal error if it has no stamp, an invalid stamp, or a stamp
            // not spanning the full system range. The || skips port 2 once port 1 fails.
            bool isNonFatalError = !ValidatePowerCalBeforeApplication(ref calStamps, 1) || !ValidatePowerCalBeforeApplication(ref calStamps, 2);
            // The result of the layer's attenuation setup is returned to the caller. The power-cal
            // flag is set only when both ports pass.
            bool result = PowerCalHam.EstablishAttenuationDelegate(isNonFatalError);

            PowerCalHam.UpdatePowerCalFlag(!isNonFatalError);
            PowerCalHam.TriggerInitializeOfPowerCalInFpga();
            // Indexing the stamps throws if a port has none, so the logging is guarded.
            try
            {
                Trace.WriteLine("LoadPowerCalFromEEPROM: Port 1 CalValidStatus: " + PowerCalHam.CalStamps[1].CalValidFlag);
                Trace.WriteLine("LoadPowerCalFromEEPROM: Port 2 CalValidStatus: " + PowerCalHam.CalStamps[2].CalValidFlag);
            }
            catch (Exception) { }
            return result;
        }

        private void UpdateCalInfo(ref Dictionary<int, PowerCalStamp> calStamps)
        {
            // Starts at 0. A valid port 1 sets it to 1; a valid port 2 then turns 0 into 2 or 1
            // into 3.
            PowerCalStepCompleted = 0;
            PowerCalStamp calStamp;
            var powerCalValue = (ExistingPowerCalInfo)CalInfo[PortNumberEnum.Port1];

            // A port without a valid stamp, or with none (erased), has its entry reset to the
            // default values.
            if (calStamps.TryGetValue(1, out calStamp) && calStamp.CalValidFlag)
            {
                powerCalValue.Port = PortNumberEnum.Port1;
                powerCalValue.CalStatus = CalStatus.CalGood;
                powerCalValue.StartFrequency = calStamp.FreqRange.StartFrequency;
                powerCalValue.StopFrequency = calStamp.FreqRange.StopFrequency;
                powerCalValue.Temperature = calStamp.Temperature;
                powerCalValue.Timestamp = calStamp.Date;
                PowerCalStepCompleted = 1;
            }
            else
            {
                ClearCalInfo(powerCalValue);
            }

            powerCalValue = (ExistingPowerCalInfo)CalInfo[PortNumberEnum.Port2];
            if (calStamps.TryGetValue(2, out calStamp) && calStamp.CalValidFlag)
            {
                powerCalValue.Port = PortNumberEnum.Port2;
                powerCalValue.CalStatus = CalStatus.CalGood;
                powerCalValue.StartFrequency = calStamp.FreqRange.StartFrequency;
                powerCalValue.StopFrequency = calStamp.FreqRange.StopFrequency;
                powerCalValue.Temperature = calStamp.Temperature;
                powerCalValue.Timestamp = calStamp.Date;
                PowerCalStepCompleted = (PowerCalStepCompleted == 0) ? 2 : 3;
            }
            else
            {
                ClearCalInfo(powerCalValue);
            }
        }

        private static void ClearCalInfo(ExistingPowerCalInfo info)
        {
            // Copies the defaults from a fresh instance but leaves Port untouched, so the entry
            // still names its port.
            var empty = new ExistingPowerCalInfo();
            info.CalStatus = empty.CalStatus;
            info.StartFrequency = empty.StartFrequency;
            info.StopFrequency = empty.StopFrequency;
            info.Temperature = empty.Temperature;
            info.Timestamp = empty.Timestamp;
        }

        private bool ValidatePowerCalBeforeApplication(ref Dictionary<int, PowerCalStamp> calStamps, int portNumber)
        {
            if (!calStamps.ContainsKey(portNumber))
            {
                return false;
            }

            var calStamp = calStamps[portNumber];

            if (!calStamp.CalValidFlag)
            {
                return false;
            }

            // The stamp must span the system's minimum to maximum frequency within comparison
            // tolerance, so a partial-range calibration is rejected.
            if (!calStamp.FreqRange.StartFrequency.EssentiallyEqual(SystemConfigurable.MinSystemFreq)
                || !calStamp.FreqRange.StopFrequency.EssentiallyEqual(SystemConfigurable.MaxSystemFreq))
            {
                return false;
            }

            return true;
        }

        public void ExportPowerCalibration(string destinationFolder)
        {
            // Source files sit in the PowerCal folder under the root directory. They are named
            // after the port enum, as SavePowerCalDataToFile writes them, plus the EEPROM data
            // file. destinationFolder is concatenated directly, so it needs a trailing separator.
            string path = Constants.S820ERootDirectory + @"PowerCal\";
            var port = PortNumberEnum.Port1;

            string f = port + ".txt";
            string sourceFile = path + f;
            string destinationFile = destinationFolder + f;
            // Counts the copied files, from 0 to 3. Existing destination files are overwritten.
            int i = 0;

            if (File.Exists(sourceFile))
            {
                i++;
                File.Copy(sourceFile, destinationFile, true);
            }

            port = PortNumberEnum.Port2;
            f = port + ".txt";
            sourceFile = path + f;
            destinationFile = destinationFolder + f;

            if (File.Exists(sourceFile))
            {
                i++;
                File.Copy(sourceFile, destinationFile, true);
            }

            f = "eepromPowerCalData.txt";
            sourceFile = path + f;
            destinationFile = destinationFolder + f;

            if (File.Exists(sourceFile))
            {
                i++;
                File.Copy(sourceFile, destinationFile, true);
            }

            if (i != 0)
            {
                Thread.Sleep(2000);
                // The logged path is the last one built, the EEPROM data file's destination,
                // regardless of which files were actually copied.
                MessageCenter.Instance.LogMessage(SourceEnum.MT, destinationFile, MessageEnum.FileExported);
            }

            // Raised even when nothing was copied, in which case the count is 0.
            ExportCompletedEvent.Fire(this, i);
        }

        #region Utilities

        private void SavePowerCalDataToFile()
        {
            // Nothing is written when the layer has no records.
            if (PowerCalHam.PowerCalRecords == null || PowerCalHam.PowerCalRecords.Count == 0)
            {
                return;
            }

            string path = Constants.S820ERootDirectory + @"PowerCal\";
            string file = path + CalibratingPort + ".txt";

            // Same plus-one conversion as in PrepareForPowerCal; stamps and records are keyed by
            // this number.
            int port = (int)CalibratingPort + 1;

            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // CreateText replaces any earlier file for this port. The file has a header of
                // stamp fields, then one comma-separated row per record: frequency with three
                // decimals, and Y or N from IsFailed in the MaxRetry column. Errors from creating
                // the directory or writing the file are swallowed.
                using (StreamWriter sw = File.CreateText(file))
                {
                    sw.WriteLine("Cal Date   : " + PowerCalHam.CalStamps[port].Date);
                    sw.WriteLine("Temperature: " + PowerCalHam.CalStamps[port].Temperature);
                    sw.WriteLine("Start Freq : " + PowerCalHam.CalStamps[port].FreqRange.StartFrequency);
                    sw.WriteLine("Stop Freq  : " + PowerCalHam.CalStamps[port].FreqRange.StopFrequency);
                    sw.WriteLine("Sensor     : " + PowerCalHam.CalStamps[port].SensorID);
                    sw.WriteLine();
                    sw.WriteLine("Frequency, Atten, Target, Reading, MaxRetry, Retries, SourcePower");

                    foreach (var item in PowerCalHam.PowerCalRecords[port])
                    {
                        sw.WriteLine(item.Frequency.ToString("F3") + ", " +
                                     item.AttenValueSet + ", " +
                                     item.TargetValue + ", " +
                                     item.PowerReading + ", " +
                                     (item.IsFailed ? "Y" : "N") + ", " +
                                     item.RetryCount + ", " +
                                     item.SourcePower);
                    }
                }
            }
            catch (Exception) { }
        }

        #endregion
    }
}
