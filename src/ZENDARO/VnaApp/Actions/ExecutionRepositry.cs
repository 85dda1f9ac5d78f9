/*
 * Carries out the VNA application's action requests by forwarding each one to the configuration
 * repository, the DSP channel interfaces or the application context, then writing a debug line in
 * the ActionQueue category. Flex-cal lists are rebuilt at construction, whenever the device
 * reports a connection, and after a factory IF calibration. Each rebuild reads the instrument's
 * bandswitch and factory frequency lists and derives flex-cal frequency and bandswitch lists,
 * which are stored in the shared sweep context before the factory cal is updated. When the
 * instrument is KittyHawk, steps in the forward coarse IF amplifier data add transition points
 * around each gain change; on other instruments the factory lists pass through unchanged. Start,
 * stop, hold and unhold requests change the application sweep state before the hardware command is
 * sent. A small extension totals the inner queues held in a list of queue-of-queues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENDARO.Common.DebugTool;
using ZENDARO.Common.MessageCenters;
using ZENDARO.Configurable;
using ZENDARO.Core.Actions;
using ZENDARO.Core.Interfaces.SysServices;
using ZENDARO.Core.Interfaces.SysServices.USBDevices;
using ZENDARO.Ham.Vna;
using ZENDARO.VnaApp.Channels;
using ZENDARO.VnaApp.Traces;
using static ZENDARO.VnaApp.VnaEnum;
using ZENDARO.VnaHam.ManagedDspTypes;
using InstrumentEnum = ZENDARO.Configurable.InstrumentEnum;

namespace ZENDARO.VnaApp.Actions
{
    internal class ExecutionRepositry : IExecutionRepositry
    {
        private readonly IVnaConfigurationRepositry _config;
        private readonly IVnaHamChannel _hamChannel;
        private readonly IActionContext _actionContext;
        /// <summary>
        /// Null except on the KittyHawk instrument; ConfigFlexCalSweepList treats null as having no
        /// gain steps and returns the factory lists unchanged.
        /// </summary>
        private readonly Func<List<int>> _getFwdCoarseAmpDelegate;
        /// <summary>
        /// Each call queries the instrument again and builds a new list, so repeated calls see the
        /// current factory frequencies.
        /// </summary>
        private readonly Func<List<double>> _getFactoryFreqListDelegate;
        /// <summary>
        /// Kept only so the finalizer can unsubscribe; it stays null when no device is passed in.
        /// </summary>
        private IVnaDevice _vnaDevice;

        #region Constructors
        
        /// <summary> Constructor </summary>
        public ExecutionRepositry(IVnaConfigurationRepositry config,
                                  IVnaHamChannel hamChannel,
                                  IVnaDevice vnaDevice)
        {
            _config = config;
            // Taken from config once here; the later calls go through this object to the
            // VnaAppContext whose SweepContext receives the computed lists.
            _actionContext = config.ActionContext;
            _hamChannel = hamChannel;
            // Must run before UpdateFlexCalParameters below, which reads
            // SweepContext.BandswitchFreqList.
            updateBandswitchFreqList();
            config.SetIFFrequency(hamChannel.IHamQuery);

            //Frequency List (Factory Frequencies)
            uint factoryNumPoints = 630;
            // 630 is only the initial value of the ref argument; the query may overwrite it with
            // the instrument's count.
            hamChannel.IHamQuery.GetFactoryNumPoints(ref factoryNumPoints);
            _actionContext.VnaAppContext.SweepContext.FactoryNumPoints = (int)factoryNumPoints;

            if (SystemConfigurable.InstrumentName == InstrumentEnum.KittyHawk)
            {
                /// Setup our function pointer for a delegate to get the FWD Ifamp state from the instrument
                _getFwdCoarseAmpDelegate = () =>
                {
                    List<byte>[] byteFwdCoarseAmp = null;
                    // Element 1 of the returned array supplies the forward coarse amplifier
                    // values; each byte becomes one int in the same order.
                    hamChannel.IHamQuery.GetFactoryIFGainCalibrationData(ref byteFwdCoarseAmp);

                    //Copy byte to int
                    var intAmpList = new List<int>(byteFwdCoarseAmp[1].Count);
                    intAmpList.AddRange((byteFwdCoarseAmp[1]).Select(b => (int)b));

                    return intAmpList;
                };
            }
            else
            {
                _getFwdCoarseAmpDelegate = null;
            }
            
            /// Seutp our function pointer for a dellegate to get the factory frequency list from the instrument
            _getFactoryFreqListDelegate = () =>
                                            {
                                                var freqList = new DspConst.FREQ_LIST();
                                                hamChannel.IHamQuery.GetFactoryFrequencyList(ref freqList);
                                                // A missing frequency array yields an empty list
                                                // rather than null, so callers can always read
                                                // Count.
                                                if (freqList.Freq != null)
                                                {
                                                    var list = new List<double>(freqList.Freq.Length);
                                                    list.AddRange(freqList.Freq);
                                                    return list;
                                                }
                                                return new List<double>();
                                            };

            // Placed after both delegates are assigned because it invokes them.
            UpdateFlexCalParameters();

            // Without a device no handlers are attached, so the lists are rebuilt only here and in
            // StartFactoryIFCal.
            if (vnaDevice != null)
            {
                _vnaDevice = vnaDevice;
                vnaDevice.DeviceConnectedEvent += VnaDeviceDeviceConnectedEvent;
                vnaDevice.DeviceDisconnectedEvent += VnaDeviceDeviceDisconnectedEvent;
            }
        }

        /// <summary>
        /// Detaches the handlers so the device stops calling into this instance; this runs only
        /// when the garbage collector finalizes the object.
        /// </summary>
        ~ExecutionRepositry()
        {
            if (_vnaDevice == null)
                return;
            _vnaDevice.DeviceConnectedEvent -= VnaDeviceDeviceConnectedEvent;
            _vnaDevice.DeviceDisconnectedEvent -= VnaDeviceDeviceDisconnectedEvent;
        }

        #endregion

        #region VnaDevice Status Changed Event

        void VnaDeviceDeviceConnectedEvent(object sender, EventArgs e)
        {
            // The bandswitch list is refreshed first because the flex-cal computation copies it.
            updateBandswitchFreqList();
            UpdateFlexCalParameters();
        }

        void VnaDeviceDeviceDisconnectedEvent(object sender, EventArgs e)
        {
            // Factory cal is turned off while the instrument is absent; the next connect rebuilds
            // the lists.
            _actionContext.VnaAppContext.ForceFactoryCalOff();
        }

        #endregion

        #region Bandswitch/FlexCal calculations
        private void updateBandswitchFreqList()
        {
            _actionContext.VnaAppContext.SweepContext.BandswitchFreqList = _config.GetBandswitchFreqList(_hamChannel.IHamQuery);
        }
        
        #region Flex Cal calculations
        private void UpdateFlexCalParameters()
        {
            List<double> flexCalBandswitchFreqList;
            // Uses the bandswitch list currently stored in SweepContext, so
            // updateBandswitchFreqList must have run before this.
            var flexCalFreqList = ConfigFlexCalSweepList(_getFwdCoarseAmpDelegate, _getFactoryFreqListDelegate, _actionContext.VnaAppContext.SweepContext.BandswitchFreqList, out flexCalBandswitchFreqList);
            _actionContext.VnaAppContext.SweepContext.FlexCalNumPoints = flexCalFreqList.Count;
            _actionContext.VnaAppContext.SweepContext.FlexCalBandswitchFreqList = flexCalBandswitchFreqList;
            _actionContext.VnaAppContext.SweepContext.FlexCalFreqList = flexCalFreqList;
            
            // Called only after all three sweep-context values have been stored.
            _actionContext.VnaAppContext.UpdateFactoryCal();
        }

        public List<double> ConfigFlexCalSweepList(Func<List<int>> getFwdCoarseAmpDelegate, 
                                                   Func<List<double>> getFactoryFreqListDelegate, 
                                                   List<double> bandswitchFreqList,
                                                   out List<double> flexCalBandSwitchFreqList)
        {
            // Without amplifier data, the given bandswitch list itself, not a copy, is handed back
            // and the factory frequencies are returned unchanged.
            if (getFwdCoarseAmpDelegate == null)
            {
                flexCalBandSwitchFreqList = bandswitchFreqList;
                return getFactoryFreqListDelegate();
            }

            var factoryFreqList = getFactoryFreqListDelegate();
            var flexCalList = new List<double>(factoryFreqList);
            // Copies are made so the inserts below leave the factory list and the caller's
            // bandswitch list untouched.
            flexCalBandSwitchFreqList = new List<double>(bandswitchFreqList);
            // Amplifier entries are matched to factory frequencies by index, so factoryFreqList
            // needs at least as many entries as fwdAmps.
            var fwdAmps = getFwdCoarseAmpDelegate();
            // Carries the position of the last insert forward, so each search starts there instead
            // of at 0; this relies on transitions being found in rising frequency order.
            var insertIndex = 0;
            
            // Example of a rise: amps [0,0,1] with freqs [100,200,300]. Pair (0,0) adds nothing.
            // Pair (0,1) rises, so 299 goes before 300, giving [100,200,299,300], and 300 is
            // already present. The bandswitch list gains 300 and loses 299.
            for(var i=0; i<fwdAmps.Count; i++)
            {
                // Only adjacent pairs are compared, so n amps give n-1 comparisons, and an empty
                // or one-element list adds no points.
                if (i + 1 >= fwdAmps.Count)
                {
                    break;
                }

                //amp increase on next pt?
                if (fwdAmps[i] < fwdAmps[i + 1])
                {
                    //Since amp is increasing
                    //a) Add a transition pt (hold pt) before the higher power pt
                    //b) Add a transition pt (over pt) directly on the higher power pt
                    double factoryFreqVal = factoryFreqList[i + 1];
                    
                    // a)
                    InsertFreq(factoryFreqVal - 1, flexCalList, insertIndex, out insertIndex); //hold pt
                    // b)
                    InsertFreq(factoryFreqVal, flexCalList, insertIndex, out insertIndex); // over pt (normal usage)
                    
                    //always add bandswitch for higher power
                    //remove hold pt from BSW freq list if it exists
                    if (flexCalBandSwitchFreqList.Contains(factoryFreqVal - 1))
                    {
                        // The hold point one unit below must not switch bands; only the
                        // higher-power point carries the bandswitch.
                        flexCalBandSwitchFreqList.Remove(factoryFreqVal - 1);
                    }
                    //add normal pt to BSW if it doesn't exists
                    InsertBandswitch(factoryFreqVal, flexCalBandSwitchFreqList);
                }
                // amp decrease on next pt?
                else if (fwdAmps[i] > fwdAmps[i + 1])
                {
                    //Since amp is decreasing
                    //a) Add a transitio point (over pt) directly on the higher power current    
                    //b) Add a transition pt (hold pt) after the higher power pt current
                    double factoryFreqVal = factoryFreqList[i];

                    // a)
                    InsertFreq(factoryFreqVal, flexCalList, insertIndex, out insertIndex); // over pt (normal usage)
                    // b)
                    InsertFreq(factoryFreqVal + 1, flexCalList, insertIndex, out insertIndex); //hold pt

                    //always add bandswitch back for higher power
                    //remove normal pt from BSW freq list if it exists
                    if (flexCalBandSwitchFreqList.Contains(factoryFreqVal))
                    {
                        // Example of a fall: amps [1,0] with freqs [100,200] give the flex list
                        // [100,101,200]. 100 leaves the bandswitch list and 101 joins it, so the
                        // switch happens just after the last higher-power point.
                        flexCalBandSwitchFreqList.Remove(factoryFreqVal);
                    }
                    //add hold pt if it doesn't exists
                    InsertBandswitch(factoryFreqVal+1, flexCalBandSwitchFreqList);
                }
            }
            // Holds the factory frequencies plus any transition points; its Count becomes
            // FlexCalNumPoints.
            return flexCalList;
        }

        /// <summary>
        /// Inserts freq before the first larger entry found from startIndex on and reports that
        /// position in insertIndex. If freq already exists, nothing is inserted and insertIndex is
        /// the existing index. Duplicates are decided by exact double equality.
        /// </summary>
        private void InsertFreq(double freq, List<double> freqList, int startIndex, out int insertIndex)
        {
            // IndexOf searches the whole list, not only from startIndex, so a value before
            // startIndex still counts as present.
            var index = freqList.IndexOf(freq);
            insertIndex = startIndex;
            if (index == -1)
            {
                //insert in sorted order
                for (var i = startIndex; i<freqList.Count; i++)
                {
                    if (freq < freqList[i])
                    {
                        freqList.Insert(i, freq);
                        insertIndex = i;
                        return;
                    }
                }
            }
            else
            {
                insertIndex = index;
            }
        }

        /// <summary>
        /// Same sorted insert as InsertFreq but searching from index 0; a value above every
        /// existing entry, or any value into an empty list, is appended at the end.
        /// </summary>
        private void InsertBandswitch(double freq, List<double> bandswitchFreqList)
        {
            // A value that is already present leaves the list unchanged, so a bandswitch point is
            // never duplicated.
            var index = bandswitchFreqList.IndexOf(freq);
            if (index == -1)
            {
                //insert in sorted order
                for (var i=0; i<bandswitchFreqList.Count; i++)
                {
                    if (freq < bandswitchFreqList[i])
                    {
                        bandswitchFreqList.Insert(i, freq);
                        return;
                    }
                }
                bandswitchFreqList.Add(freq);
            }
        }
        #endregion
        #endregion

        #region IExecutionRepositry Members

        /// <summary>
        /// Support commands for common action requests
        /// </summary>
        #region Common actions
        public void ResetChannelSync()
        {
            // Reset to In Sync State
            _config.ResetChannelInSyncWithHardware();
            DebugOutput.WriteLine("--ResetChannelSync--", CategoryEnum.ActionQueue);
        }

        public void ClearDataBuffer()
        {
            // The sweep count is reset before the queue is emptied; ClearDataQueue relies on the
            // delegate assigned on the action context.
            _config.ResetSweepCount();
            _actionContext.ClearDataQueue();
            DebugOutput.WriteLine("--ClearDataBuffer--", CategoryEnum.ActionQueue);
        }

        public void ReconfigureDataBuffer()
        {
            // Setup queue, send config to dsp
            _config.ConfigDataBuffers(_hamChannel);
            DebugOutput.WriteLine("--ReconfigDataBuffer--", CategoryEnum.ActionQueue);
        }
        #endregion
        #region Handle changing the frequency list

        public void RegeneratePCFromZero()
        {
            _config.HandleRegeneratePCFromZero();
            DebugOutput.WriteLine("--RegeneratePCFromZero--", CategoryEnum.ActionQueue);
        }
        #endregion

        /// <summary>
        /// Support commands for meas config requests
        /// </summary>
        #region MeasConfig actions
        public void SendSweepConfig()
        {
            DspConst.SWEEP_CONFIG sweepConfig = _config.GetSweepConfig();
            // The configuration goes to the DSP before the channel's point count and processing
            // points are updated.
            _hamChannel.IHamConfig.SweepConfig(sweepConfig);
            // NumPoints is set on the channel before the channel is passed to
            // UpdatePointsToProcess.
            _hamChannel.NumPoints = (int)sweepConfig.NumberOfPoints;
            _config.UpdatePointsToProcess(_hamChannel);

            DebugOutput.WriteLine("--SendSweepConfig--", CategoryEnum.ActionQueue);
            // These name/value pairs only feed the ActionQueue debug output and do not affect the
            // hardware.
            var dict = new Dictionary<string,string>();
            dict.Add("Start", sweepConfig.StartFrequency.ToString());
            dict.Add("Stop", sweepConfig.StopFrequency.ToString());
            dict.Add("NumPts", sweepConfig.NumberOfPoints.ToString());
            dict.Add("SamplesPerPt", sweepConfig.SamplesPerPoint.ToString());
            dict.Add("FactorySweepOn", sweepConfig.SweepFactoryFrequencies.ToString());
            dict.Add("SweepDir", sweepConfig.SweepDir.ToString());
            dict.Add("SweepType", sweepConfig.SweepType.ToString());
            DebugOutput.WriteNameValues(dict, CategoryEnum.ActionQueue);
        }

        public void SendNonFreqConfig()
        {
            // Same sequence as SendSweepConfig, but using the non-frequency sweep configuration
            // and logging fewer fields.
            DspConst.SWEEP_CONFIG sweepConfig = _config.GetNonFreqSweepConfig();
            _hamChannel.IHamConfig.SweepConfig(sweepConfig);
            _hamChannel.NumPoints = (int)sweepConfig.NumberOfPoints; 
            _config.UpdatePointsToProcess(_hamChannel);

            DebugOutput.WriteLine("--SendNonFreqConfig--", CategoryEnum.ActionQueue);
            var dict = new Dictionary<string, string>();
            dict.Add("SamplePerPoint", sweepConfig.SamplesPerPoint.ToString());
            dict.Add("SweepType", sweepConfig.SweepType.ToString());
            dict.Add("FactorySweepOn", sweepConfig.SweepFactoryFrequencies.ToString());
            dict.Add("SweepDir", sweepConfig.SweepDir.ToString());
         
            DebugOutput.WriteNameValues(dict, CategoryEnum.ActionQueue);
        }

        public void StartFactoryIFCal()
        {
            // The two status messages bracket the calibration call, so the second one is logged
            // only if StartFactoryIFCal returns without throwing.
            MessageCenter.Instance.LogMessage(SourceEnum.MT,MessageEnum.S0003);
            _hamChannel.IHamExec.StartFactoryIFCal();
            MessageCenter.Instance.LogMessage(SourceEnum.MT,MessageEnum.S0004);

            // Rebuilds the flex-cal lists from instrument data read after the IF calibration.
            UpdateFlexCalParameters();
            DebugOutput.WriteLine("--StartIFCal--", CategoryEnum.ActionQueue);
        }

        public void StartPowerLevelCal()
        {
            _hamChannel.VnaControl.PowerCal.RunPowerCal();
            DebugOutput.WriteLine("--RanPowerLevelCal--", CategoryEnum.ActionQueue);
        }

        public void SendHoldSweep()
        {
            // The application sweep state stops before the hardware hold is sent.
            _config.ActionContext.VnaAppContext.StopSweep();
            _hamChannel.IHamExec.Hold();
            DebugOutput.WriteLine("--HoldSweep--", CategoryEnum.ActionQueue);
        }
        #endregion

        #region PlatformConfig actions

        public void SendMeasConfig()
        {
            DspConst.MEAS_CONFIG measConfig = _config.GetMeasConfig();

            _hamChannel.IHamConfig.MeasConfig(measConfig);

            DebugOutput.WriteLine("--SendMeasConfig--", CategoryEnum.ActionQueue);
            var dict = new Dictionary<string, string>();
            dict.Add("SrcPwr", measConfig.SourcePower.ToString());

            DebugOutput.WriteNameValues(dict,CategoryEnum.ActionQueue);
        }
        #endregion
        #region Execution actions

        /// <summary>
        /// Send a start command to the Hardware
        /// </summary>
        public void SendStartSweep()
        {
            // Averaging restarts on every start request, even when the hardware command below is
            // skipped.
            _actionContext.VnaAppContext.ResetAveragingCount();
            _config.ActionContext.VnaAppContext.StartSweep();

            // In the hold state only the application state changes; SendUnHoldSweep resumes the
            // hardware with UnHold instead of Start.
            if (!_config.ActionContext.VnaAppContext.InHoldState)
            {
                _hamChannel.IHamExec.Start(DspConst.START_FUNCTION.START_MEASURE_STATE);
                DebugOutput.WriteLine("--SendStartSweep--", CategoryEnum.ActionQueue);
            }
        }

        /// <summary>
        /// Send a stop command to the Hardware
        /// </summary>
        public void SendStopSweep()
        {
            // As in SendHoldSweep, the application state stops before the hardware command.
            _config.ActionContext.VnaAppContext.StopSweep();
            _hamChannel.IHamExec.Stop(DspConst.STOP_FUNCTION.DEFAULT_STOP);
            DebugOutput.WriteLine("--SendStopSweep--", CategoryEnum.ActionQueue);
        }

        /// <summary>
        /// Sends an un-hold command to the Hardware
        /// </summary>
        public void SendUnHoldSweep()
        {
            // Same preparation as SendStartSweep but without the hold check, because UnHold is the
            // command that leaves the hold state.
            _actionContext.VnaAppContext.ResetAveragingCount();
            _config.ActionContext.VnaAppContext.StartSweep();
            _hamChannel.IHamExec.UnHold();

            DebugOutput.WriteLine("--UnHoldSweep--", CategoryEnum.ActionQueue);
        }


        #endregion

        #region Update data

        /// <summary>
        /// Execute appropriate steps to update the frequency list
        /// </summary>
        public void UpdateFreqList()
        {
            _config.HandleUpdateFreqList(_hamChannel.IHamQuery);

            DebugOutput.WriteLine("--UpdateFreqList--", CategoryEnum.ActionQueue);
        }

        public void UpdateFreqIndex()
        {
            _config.HandleUpdateFreqIndex();
            DebugOutput.WriteLine("--UpdateFreqIndex--", CategoryEnum.ActionQueue);
        }

        /// <summary>
        /// Update the time list 
        /// </summary>
        public void UpdateTimeList()
        {
            _config.UpdateTimeList();
            DebugOutput.WriteLine("--UpdateTimeList--", CategoryEnum.ActionQueue);
        }

        #endregion

        #region SetFreqRefDacValue

        public void SetFreqRefDACValue()
        {
            int freqRefDACValue = _config.ActionContext.VnaAppContext.FreqRefDACValue;
            // The cast to ushort keeps only the low 16 bits in the default unchecked context; for
            // example, 65536 would reach the hardware as 0.
            _hamChannel.IHamConfig.FreqRefDAC((ushort)freqRefDACValue);

            DebugOutput.WriteLine("--SetFreqRefDacValue--", CategoryEnum.ActionQueue);
        }

        #endregion 

        #region Setup applications

        public void SendTimeDomainConfig()
        {
            DspConst.TimeDomainParams tdSetup = _config.GetTDSetup();
            // Every trace context gets the same setup, then the processing flags are recomputed
            // from the displayed traces.
            foreach (var trace in _config.ActionContext.VnaAppContext.TraceContexts)
            {
                trace.TimeDomainTrace.TimeDomainSetup = tdSetup;
            }
            SetTimeDomainProcessSetupFlag();
        }

        public void SetTimeDomainProcessSetupFlag()
        {
            // Reads DisplayedTraceCollection rather than TraceContexts, so only displayed traces
            // decide the mode.
            var traces = _config.ActionContext.VnaAppContext.DisplayedTraceCollection;
            var requiresIndividual = false;

            // The scan and all flag writes share one lock section, so other code that locks
            // SyncLock sees the flags only after they are all set.
            lock (traces.SyncLock)
            {
                // Compares every ordered pair of distinct time-domain traces. The break leaves
                // only the inner loop, but once requiresIndividual is true it stays true.
                for (var i = 0; i < traces.Traces.Count; i++)
                {
                    var tdTrace1 = traces.Traces[i].TimeDomainTrace;
                    if (tdTrace1.IsTimeDomainOn)
                    {
                        for (var j = 0; j < traces.Traces.Count; j++)
                        {
                            var tdTrace2 = traces.Traces[j].TimeDomainTrace;
                            if (i != j && tdTrace2.IsTimeDomainOn)
                            {
                                if (tdTrace1.IsSetupDifferent(tdTrace2))
                                {
                                    requiresIndividual = true;
                                    break;
                                }
                            }
                        }
                    }
                }

                //reset to normal mode
                if (!requiresIndividual)
                {
                    // Shared-setup mode: every flag is cleared, then only the first trace whose
                    // sweep domain is not Frequency is marked to update, so the common setup is
                    // processed once rather than per trace.
                    traces.Traces.ForEach(t =>
                                                    {
                                                        t.TimeDomainTrace.UpdateSetup = false;
                                                        t.TimeDomainTrace.ProcessSetupEverySweep = false;
                                                    });
                    if (traces.Traces.Count > 0)
                    {
                        if (traces.Traces.Any(t => t.SweepDomain != SweepDomainEnum.Frequency))
                            traces.Traces.First(t => t.SweepDomain != SweepDomainEnum.Frequency).TimeDomainTrace.UpdateSetup = true;
                    }
                }
                else
                {
                    // Setups differ, so every displayed trace recomputes its own setup on each
                    // sweep.
                    foreach (var trace in traces.Traces)
                    {
                        trace.TimeDomainTrace.UpdateSetup = true;
                        trace.TimeDomainTrace.ProcessSetupEverySweep = true;
                    }
                }
            }
        }
        #endregion

        #region RFCalibration applications

        /// <summary>
        /// Order of actions in Base cal list
        /// 1 - perform base cal
        /// 2 - interpolate cals
        /// </summary>
        public void InitializeBaseCal()
        {
            // The base-cal operations use only the first RF cal context, so RFCalContext must hold
            // at least one entry; an empty list makes the index throw.
            _config.RFCalContext[0].InitializeBaseCal();
            DebugOutput.WriteLine("--InitializeBaseCal--", CategoryEnum.ActionQueue);
        }

        public void PerformCal()
        {
            _config.RFCalContext[0].PerformCal();
            DebugOutput.WriteLine("--PerformCal--", CategoryEnum.ActionQueue);
        }

        public void PerformInterpCal()
        {
            // Unlike the base-cal calls, interpolation runs on every RF cal context, and no debug
            // line is written.
            foreach (var calContext in _config.RFCalContext)
            {
                calContext.PerformInterpolation();
            }
        }

        public void AppFreqChange()
        {
            _config.RFCalContext[0].AppFreqChange();
            DebugOutput.WriteLine("--AppFreqChange--", CategoryEnum.ActionQueue);
        }

        public void RecallBaseCal()
        {
            _config.RFCalContext[0].RecallCal();
            DebugOutput.WriteLine("--RecallBaseCal--", CategoryEnum.ActionQueue);
        }

        #endregion

        #region Get/Process data applications

        /// <summary>
        /// process any updates out of desired state
        /// </summary>
        public void RefreshTraceProcessingList()
        {
            var contexts = _config.ActionContext.VnaAppContext.TraceContexts;
            foreach (var context in contexts)
            {
                context.RefreshTraceProcessingList();
            }
            DebugOutput.WriteLine("--RefreshProcessList--", CategoryEnum.ActionQueue);
        }

        /// <summary>
        /// Reset the count to start counting again
        /// </summary>
        public void UpdateSweepAveraging()
        {
            _config.UpdateSweepAveraging();
            DebugOutput.WriteLine("--UpdateSweepAveraging--", CategoryEnum.ActionQueue);
        }
        #endregion

        #region Sensor Application

        public void ZeroSensor()
        {
            // A false return from ZeroSensor aborts the calibration; the debug line is written
            // either way.
            if (!_hamChannel.IHamExec.ZeroSensor())
            {
                _config.ActionContext.VnaAppContext.AbortCal();
            }
            DebugOutput.WriteLine("--ZeroSensor--", CategoryEnum.ActionQueue);
        }
        #endregion

        #region Update Response

        public void UpdateResponses()
        {
            _config.UpdateResponses();
            DebugOutput.WriteLine("--UpdateResponses--", CategoryEnum.ActionQueue);
        }

        #endregion

        #region Reference Plane

        public void CalculateRotation()
        {
            _config.ActionContext.VnaAppContext.CalculateRefPlaneRotation();
            DebugOutput.WriteLine("--CalculateRotation--", CategoryEnum.ActionQueue);
        }

        public void ReferencePlaneDispose()
        {
            _config.ActionContext.VnaAppContext.RefPlaneDispose();
            DebugOutput.WriteLine("--RefPlaneDispose--", CategoryEnum.ActionQueue);
        }

        #endregion
        
        #region Inversion Abort

        /// <summary>
        /// Returns only the first trace context's AbortTDProcessing, bound to that trace's
        /// TimeDomainTrace; with no trace contexts the result is null.
        /// </summary>
        public Action GetAbortTDDelegate()
        {
            Action abortDelegate = null;
            foreach (var trace in _config.ActionContext.VnaAppContext.TraceContexts)
            {
                abortDelegate = trace.TimeDomainTrace.AbortTDProcessing;
                break;
            }
            return abortDelegate;
        }
        #endregion
        #endregion
    }

    internal static class QueuesExtension
    {
        /// <summary>
        /// Sums the number of inner queues in each outer queue; the action items inside them are
        /// not counted. For example, entries holding 2 and 3 inner queues give 5, and an empty list
        /// gives 0.
        /// </summary>
        public static int Count(this List<Queue<Queue<IActionItem>>> queueOfqueue)
        {
            var totalCount = 0;
            queueOfqueue.ForEach(q => totalCount += q.Count());
            return totalCount;
        }
    }
}
